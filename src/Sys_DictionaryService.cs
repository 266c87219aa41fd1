/*
 * Stores and edits data-dictionary rows and turns dictionaries into key/value lists for the front
 * end, caching each list under its DicNo through the injected cache service. AddData and
 * UpdateData wrap the base save and remove the cache entry for the saved DicNo. The public
 * GetVueDictionary loads the requested dictionaries from the repository, replaces the items of any
 * dictionary that has Sql text with that query's rows, and writes absent entries to the cache. It
 * then appends the enum-based lists named in the "dics" setting. The private overload builds those
 * enum-based lists by reflection over enum members and their Description attributes.
 */
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DORDEBEX_Core;
using DORDEBEX_Model.Models;
using DORDEBEX_ISystemService;
using DORDEBEX_ISystemRepository;
using DORDEBEX_Core.BaseServices;
using DORDEBEX_Core.BaseRepository;
using DORDEBEX_Core.Enums;
using DORDEBEX_Core.Helper;
using DORDEBEX_Core.Caches;
using DORDEBEX_DTO.System;
using DORDEBEX_Core.Utilities;
namespace ValvoTo
{
    /// <summary>
    /// Builds on ServiceBase, which performs the generic add and update of Sys_Dictionary rows
    /// through the repository passed to its constructor as BaseDal.
    /// </summary>
    public class Sys_DictionaryService : ServiceBase<Sys_Dictionary, ISys_DictionaryRepository>, ISys_DictionaryService
    {
        private readonly IUnitOfWorkManage _unitOfWorkManage;
        /// <summary>
        /// Cache used by GetVueDictionary and the save methods. Entries are keyed by DicNo, or by a
        /// name from the "dics" setting, and hold a serialized VueDictionaryDTO.
        /// </summary>
        private readonly ICacheService _cacheService;

        /// <summary>
        /// The repository goes to the base class, which keeps it as BaseDal. The unit-of-work
        /// manager and the cache service are kept in the fields above.
        /// </summary>
        public Sys_DictionaryService(ISys_DictionaryRepository BaseDal,
            IUnitOfWorkManage unitOfWorkManage,
            ICacheService cacheService) : base(BaseDal)
        {
            _unitOfWorkManage = unitOfWorkManage;
            _cacheService = cacheService;
        }
        /// <summary>
        /// Returns the same BaseDal instance the base class holds. GetVueDictionary reaches
        /// GetDictionaries and QueryDynamicDataBySql through this property.
        /// </summary>
        public ISys_DictionaryRepository Repository
        {
            get { return BaseDal; }
        }

        public override WebResponseContent AddData(SaveModel saveModel)
        {
            // MainData is converted here only to read DicNo for the cache key. The insert itself
            // is done by base.AddData from the untouched saveModel.
            var dictionary = saveModel.MainData.DicToModel<Sys_Dictionary>();
            // The cache is keyed by DicNo, so the entry is dropped before the save. The next
            // GetVueDictionary call then rebuilds it from the table instead of serving the old
            // list. The entry is removed even if the save fails; the next read just rebuilds it
            // unchanged. It is dropped again after the save, since a read during the save may
            // have cached the old list.
            _cacheService.Remove(dictionary.DicNo);

            // The base insert's response is returned to the caller unchanged, whether it reports
            // success or failure.
            WebResponseContent content = base.AddData(saveModel);
            _cacheService.Remove(dictionary.DicNo);
            return content;
        }

        public override WebResponseContent UpdateData(SaveModel saveModel)
        {
            // As in AddData, the converted model is used only for its DicNo. If an update changes
            // a row's DicNo, only the entry under the new number is removed here, and the entry
            // under the old number is left in the cache.
            var dictionary = saveModel.MainData.DicToModel<Sys_Dictionary>();
            // Same rule as AddData: the stale list for this DicNo is removed first, because
            // GetVueDictionary only adds cache entries that are absent and never overwrites one.
            // It is dropped again after the save as well.
            _cacheService.Remove(dictionary.DicNo);
           
            // The base update's response is passed back as is.
            WebResponseContent content = base.UpdateData(saveModel);
            _cacheService.Remove(dictionary.DicNo);
            return content;

        }

        /// <summary>
        /// Returns one VueDictionaryDTO for each dictionary the repository finds for dicNos,
        /// followed by the enum lists named in the "dics" setting. Entries from the table or from
        /// Sql come first, and enum entries follow them. A null or empty array returns an empty
        /// list, and the configured enum lists are not added in that case.
        /// </summary>
        public List<VueDictionaryDTO> GetVueDictionary(string[] dicNos)
        {

            // This guard is the only path that skips both the repository query and the configured
            // enum lists.
            if (dicNos == null || dicNos.Count() == 0)
                return new List<VueDictionaryDTO>();
            var list = new List<VueDictionaryDTO>();
            //并且不等于参数里面的key
            //那么就是未找到的数据
            var cacheDicNos = new List<string> { };
            if (dicNos.Where(x => !cacheDicNos.Contains(x)).Count() > 0)
            {
                //那么未找到的数据,且未配置为写死的数据字典
                var serachNos = dicNos.Where(x => !cacheDicNos.Contains(x)).ToList();
                // The filtered numbers go to GetDictionaries. Each returned Sys_Dictionary brings
                // its DicList items, which feed the projection below. The list is materialized
                // once so that both loops below work on the same rows.
                var dics = Repository.GetDictionaries(serachNos, true).ToList();
                // Items are sorted by OrderNo from highest to lowest and exposed as {key =
                // DicValue, value = DicName}. For example, items with OrderNo 1, 5 and 3 come out
                // in the order 5, 3, 1.
                var vueDics = dics.Select(s => new VueDictionaryDTO()
                {
                    DicNo = s.DicNo,
                    Config = s.Config,
                    Data = s.DicList.OrderByDescending(o => o.OrderNo).Select(list => new { key = list.DicValue, value = list.DicName })
                }).ToList();

                //sql类型的数据字典
                foreach (var sys_Dictionary in dics)
                {

                    // When a dictionary has non-empty Sql, its table items are replaced by the
                    // rows that query returns, run with null parameters. The table-based entry is
                    // removed and the new one is appended, so Sql entries end up after the others.
                    // For A, B (with Sql) and C, the result order becomes A, C, B.
                    if (!string.IsNullOrEmpty(sys_Dictionary.Sql))
                    {
                        var tableDic = vueDics.FirstOrDefault(x => x.DicNo == sys_Dictionary.DicNo);
                        if (tableDic is not null)
                            vueDics.Remove(tableDic);
                        vueDics.Add(new VueDictionaryDTO
                        {
                            Config = sys_Dictionary.Config,
                            DicNo = sys_Dictionary.DicNo,
                            Data = Repository.QueryDynamicDataBySql(sys_Dictionary.Sql, null)
                        });
                    }



                }
                // Only keys that are absent are written. An existing entry is never overwritten
                // here, which is why AddData and UpdateData remove the entry for the DicNo they
                // save. The -1 argument is passed through to the cache service unchanged.
                foreach (var vueDic in vueDics)
                {
                    if (!_cacheService.Exists(vueDic.DicNo))
                    {
                        _cacheService.Add(vueDic.DicNo, vueDic.Serialize(), -1);
                    }
                }

                // The table and Sql entries are placed in the result before any configured enum
                // lists.
                list.AddRange(vueDics);
            }

            //为了兼容，会拼接多个数据字典，但是又写死了部分数据字典，这种情况
            try
            {
                // This is the same filter as above and passes for any non-empty dicNos. The
                // configured enum lists are therefore appended to every result, whichever numbers
                // were requested.
                if (dicNos.Where(x => !cacheDicNos.Contains(x)).Count() > 0)
                {
                    //默认会拼接的数据字典
                    var key = AppSettings.Configuration["dics"];
                    if (!string.IsNullOrEmpty(key))
                    {
                        // Empty names from doubled or trailing commas are kept as well. They match
                        // no case in the overload and return null.
                        List<string> dics = key.Split(",").ToList();
                        foreach (var dic in dics)
                        {
                            // Each name is trimmed before the lookup because the switch compares
                            // exact strings. Without the trim, " taskTypeEnum" would fall to
                            // default and return null.
                            var enumDic = GetVueDictionary(dic.Trim());
                            // A null result from an unknown name is skipped, so one bad name does
                            // not stop the names after it.
                            if (enumDic is not null)
                            {
                                list.Add(enumDic);
                                // The cache key here is dic as read from the setting, before Trim.
                                // A requested DicNo that is also listed in the setting can appear
                                // twice in the result: once from the table and once from the enum.
                                if (!_cacheService.Exists(dic))
                                {
                                    _cacheService.Add(dic, enumDic.Serialize(), -1);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            // Any exception in the configuration block is swallowed. The list then holds the table
            // and Sql entries plus whichever enum entries were added before the failure.
            return list;

        }

        /// <summary>
        /// Builds a dictionary from the enum that key names. Each member becomes {key, value},
        /// where key is the member's numeric value as text and value is its Description text. For
        /// example, a member equal to 3 with Description "Done" gives {key = "3", value = "Done"},
        /// and the same member without the attribute gives {key = "3", value = "3"}. Config is
        /// always the empty string. An unknown key, or any exception, returns null.
        /// </summary>
        private VueDictionaryDTO GetVueDictionary(string key)
        {
            VueDictionaryDTO value = null;
            try
            {
                // Keys are matched exactly and case-sensitively, so "InventoryMaterialType" starts
                // with a capital and "inboundState" does not.
                switch (key)
                {
                    case "inboundState":
                        var states = new List<object>();
                        // Cast<int> unboxes each member, which only succeeds when the enum's
                        // underlying type is int. Any other underlying type throws
                        // InvalidCastException, and the catch turns that into null. Members are
                        // listed in the order Enum.GetValues returns them.
                        var values = ((InboundStatusEnum[])Enum.GetValues(typeof(InboundStatusEnum))).Cast<int>().ToList();
                        foreach (var item in values)
                        {
                            // The field is looked up by the name that ToString gives for the
                            // value. If two members share a value, only the Description of the
                            // name ToString returns is read.
                            var memInfo = typeof(InboundStatusEnum).GetField(((InboundStatusEnum)item).ToString());
                            var attr = (System.ComponentModel.DescriptionAttribute)memInfo.GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute));
                            if (attr is not null)
                            {
                                states.Add(new { key = item.ToString(), value = attr.Description });
                            }
                            else
                            {
                                // The fallback is the numeric text again, not the member name.
                                states.Add(new { key = item.ToString(), value = item.ToString() });
                            }
                        };
                        value = new VueDictionaryDTO { DicNo = key, Config = "", Data = states };
                        break;
                    // Same build as inboundState, over OutboundStatusEnum.
                    case "outboundStatusEnum":
                        var outbound = new List<object>();
                        var outboundValues = ((OutboundStatusEnum[])Enum.GetValues(typeof(OutboundStatusEnum))).Cast<int>().ToList();
                        foreach (var item in outboundValues)
                        {
                            var memInfo = typeof(OutboundStatusEnum).GetField(((OutboundStatusEnum)item).ToString());
                            var attr = (System.ComponentModel.DescriptionAttribute)memInfo.GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute));
                            if (attr is not null)
                            {
                                outbound.Add(new { key = item.ToString(), value = attr.Description });
                            }
                            else
                            {
                                outbound.Add(new { key = item.ToString(), value = item.ToString() });
                            }
                        };
                        value = new VueDictionaryDTO { DicNo = key, Config = "", Data = outbound };
                        break;
                    // Same build as inboundState, over OutOrderTypeEnum.
                    case "outOrderType":
                        var outOrderType = new List<object>();
                        var outOrderTypeValues = ((OutOrderTypeEnum[])Enum.GetValues(typeof(OutOrderTypeEnum))).Cast<int>().ToList();
                        foreach (var item in outOrderTypeValues)
                        {
                            var memInfo = typeof(OutOrderTypeEnum).GetField(((OutOrderTypeEnum)item).ToString());
                            var attr = (System.ComponentModel.DescriptionAttribute)memInfo.GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute));
                            if (attr is not null)
                            {
                                outOrderType.Add(new { key = item.ToString(), value = attr.Description });
                            }
                            else
                            {
                                outOrderType.Add(new { key = item.ToString(), value = item.ToString() });
                            }
                        };
                        value = new VueDictionaryDTO { DicNo = key, Config = "", Data = outOrderType };
                        break;
                    // Same build as inboundState, over InOrderTypeEnum.
                    case "inOrderType":
                        var inOrderType = new List<object>();
                        var inOrderTypeValues = ((InOrderTypeEnum[])Enum.GetValues(typeof(InOrderTypeEnum))).Cast<int>().ToList();
                        foreach (var item in inOrderTypeValues)
                        {
                            var memInfo = typeof(InOrderTypeEnum).GetField(((InOrderTypeEnum)item).ToString());
                            var attr = (System.ComponentModel.DescriptionAttribute)memInfo.GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute));
                            if (attr is not null)
                            {
                                inOrderType.Add(new { key = item.ToString(), value = attr.Description });
                            }
                            else
                            {
                                inOrderType.Add(new { key = item.ToString(), value = item.ToString() });
                            }
                        };
                        value = new VueDictionaryDTO { DicNo = key, Config = "", Data = inOrderType };
                        break;
                    // Same build as inboundState, over TaskTypeEnum.
                    case "taskTypeEnum":
                        var taskType = new List<object>();
                        var taskTypeValues = ((TaskTypeEnum[])Enum.GetValues(typeof(TaskTypeEnum))).Cast<int>().ToList();
                        foreach (var item in taskTypeValues)
                        {
                            var memInfo = typeof(TaskTypeEnum).GetField(((TaskTypeEnum)item).ToString());
                            var attr = (System.ComponentModel.DescriptionAttribute)memInfo.GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute));
                            if (attr is not null)
                            {
                                taskType.Add(new { key = item.ToString(), value = attr.Description });
                            }
                            else
                            {
                                taskType.Add(new { key = item.ToString(), value = item.ToString() });
                            }
                        };
                        value = new VueDictionaryDTO { DicNo = key, Config = "", Data = taskType };
                        break;
                    // One list combining three enums in a fixed order: InTaskStatusEnum, then
                    // OutTaskStatusEnum, then AGVTaskStatusEnum. All their members are added to
                    // taskStatus.
                    case "taskStatusEnum":
                        var taskStatus = new List<object>();
                        var inTaskStatusValues = ((InTaskStatusEnum[])Enum.GetValues(typeof(InTaskStatusEnum))).Cast<int>().ToList();
                        foreach (var item in inTaskStatusValues)
                        {
                            var memInfo = typeof(InTaskStatusEnum).GetField(((InTaskStatusEnum)item).ToString());
                            var attr = (System.ComponentModel.DescriptionAttribute)memInfo.GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute));
                            if (attr is not null)
                            {
                                taskStatus.Add(new { key = item.ToString(), value = attr.Description });
                            }
                            else
                            {
                                taskStatus.Add(new { key = item.ToString(), value = item.ToString() });
                            }
                        };
                        // The members of OutTaskStatusEnum are appended after all the members of
                        // InTaskStatusEnum, using the same Description rule.
                        var outTaskStatusValues = ((OutTaskStatusEnum[])Enum.GetValues(typeof(OutTaskStatusEnum))).Cast<int>().ToList();

                        foreach (var item in outTaskStatusValues)
                        {
                            var memInfo = typeof(OutTaskStatusEnum).GetField(((OutTaskStatusEnum)item).ToString());
                            var attr = (System.ComponentModel.DescriptionAttribute)memInfo.GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute));
                            if (attr is not null)
                            {
                                taskStatus.Add(new { key = item.ToString(), value = attr.Description });
                            }
                            else
                            {
                                taskStatus.Add(new { key = item.ToString(), value = item.ToString() });
                            }
                        };
                        // The members of AGVTaskStatusEnum come last in the combined list.
                        var inAGVTaskValues = ((AGVTaskStatusEnum[])Enum.GetValues(typeof(AGVTaskStatusEnum))).Cast<int>().ToList();
                        foreach (var item in inAGVTaskValues)
                        {
                            var memInfo = typeof(AGVTaskStatusEnum).GetField(((AGVTaskStatusEnum)item).ToString());
                            var attr = (System.ComponentModel.DescriptionAttribute)memInfo.GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute));
                            if (attr is not null)
                            {
                                taskStatus.Add(new { key = item.ToString(), value = attr.Description });
                            }
                            else
                            {
                                taskStatus.Add(new { key = item.ToString(), value = item.ToString() });
                            }
                        };
                        // If two of the three enums share a numeric value, the list holds that key
                        // more than once, each with its own description.
                        value = new VueDictionaryDTO { DicNo = key, Config = "", Data = taskStatus };
                        break;
                    // Same build as inboundState, over StockStatusEmun. The case label uses that
                    // spelling.
                    case "stockStatusEmun":
                        var emun = new List<object>();
                        var stockStatusEmunValues = ((StockStatusEmun[])Enum.GetValues(typeof(StockStatusEmun))).Cast<int>().ToList();
                        foreach (var item in stockStatusEmunValues)
                        {
                            var memInfo = typeof(StockStatusEmun).GetField(((StockStatusEmun)item).ToString());
                            var attr = (System.ComponentModel.DescriptionAttribute)memInfo.GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute));
                            if (attr is not null)
                            {
                                emun.Add(new { key = item.ToString(), value = attr.Description });
                            }
                            else
                            {
                                emun.Add(new { key = item.ToString(), value = item.ToString() });
                            }
                        };
                        value = new VueDictionaryDTO { DicNo = key, Config = "", Data = emun };
                        break;
                    // Same build as inboundState, over StockChangeType.
                    case "stockChangeType":
                        var changeType = new List<object>();
                        var stockChangeTypeValues = ((StockChangeType[])Enum.GetValues(typeof(StockChangeType))).Cast<int>().ToList();
                        foreach (var item in stockChangeTypeValues)
                        {
                            var memInfo = typeof(StockChangeType).GetField(((StockChangeType)item).ToString());
                            var attr = (System.ComponentModel.DescriptionAttribute)memInfo.GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute));
                            if (attr is not null)
                            {
                                changeType.Add(new { key = item.ToString(), value = attr.Description });
                            }
                            else
                            {
                                changeType.Add(new { key = item.ToString(), value = item.ToString() });
                            }
                        };
                        value = new VueDictionaryDTO { DicNo = key, Config = "", Data = changeType };
                        break;
                    // Same build as inboundState, over CreateType.
                    case "createType":
                        var createType = new List<object>();
                        var createTypeValues = ((CreateType[])Enum.GetValues(typeof(CreateType))).Cast<int>().ToList();
                        foreach (var item in createTypeValues)
                        {
                            var memInfo = typeof(CreateType).GetField(((CreateType)item).ToString());
                            var attr = (System.ComponentModel.DescriptionAttribute)memInfo.GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute));
                            if (attr is not null)
                            {
                                createType.Add(new { key = item.ToString(), value = attr.Description });
                            }
                            else
                            {
                                createType.Add(new { key = item.ToString(), value = item.ToString() });
                            }
                        };
                        value = new VueDictionaryDTO { DicNo = key, Config = "", Data = createType };
                        break;
                    // Same build as inboundState, over EnableEnum.
                    case "enableEnum":
                        var enableEnums = new List<object>();
                        var enableEnumsValues = ((EnableEnum[])Enum.GetValues(typeof(EnableEnum))).Cast<int>().ToList();
                        foreach (var item in enableEnumsValues)
                        {
                            var memInfo = typeof(EnableEnum).GetField(((EnableEnum)item).ToString());
                            var attr = (System.ComponentModel.DescriptionAttribute)memInfo.GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute));
                            if (attr is not null)
                            {
                                enableEnums.Add(new { key = item.ToString(), value = attr.Description });
                            }
                            else
                            {
                                enableEnums.Add(new { key = item.ToString(), value = item.ToString() });
                            }
                        };
                        value = new VueDictionaryDTO { DicNo = key, Config = "", Data = enableEnums };
                        break;
                    // Same build as inboundState, over EnableStatusEnum.
                    case "enableStatusEnum":
                        var enableStatusEnum = new List<object>();
                        var enableStatusEnumValues = ((EnableStatusEnum[])Enum.GetValues(typeof(EnableStatusEnum))).Cast<int>().ToList();
                        foreach (var item in enableStatusEnumValues)
                        {
                            var memInfo = typeof(EnableStatusEnum).GetField(((EnableStatusEnum)item).ToString());
                            var attr = (System.ComponentModel.DescriptionAttribute)memInfo.GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute));
                            if (attr is not null)
                            {
                                enableStatusEnum.Add(new { key = item.ToString(), value = attr.Description });
                            }
                            else
                            {
                                enableStatusEnum.Add(new { key = item.ToString(), value = item.ToString() });
                            }
                        };
                        value = new VueDictionaryDTO { DicNo = key, Config = "", Data = enableStatusEnum };
                        break;
                    // Same build as inboundState, over LocationStatusEnum.
                    case "locationStatusEnum":
                        var locationStatusEnum = new List<object>();
                        var locationStatusEnumValues = ((LocationStatusEnum[])Enum.GetValues(typeof(LocationStatusEnum))).Cast<int>().ToList();
                        foreach (var item in locationStatusEnumValues)
                        {
                            var memInfo = typeof(LocationStatusEnum).GetField(((LocationStatusEnum)item).ToString());
                            var attr = (System.ComponentModel.DescriptionAttribute)memInfo.GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute));
                            if (attr is not null)
                            {
                                locationStatusEnum.Add(new { key = item.ToString(), value = attr.Description });
                            }
                            else
                            {
                                locationStatusEnum.Add(new { key = item.ToString(), value = item.ToString() });
                            }
                        };
                        value = new VueDictionaryDTO { DicNo = key, Config = "", Data = locationStatusEnum };
                        break;
                    // Same build as inboundState, over LocationTypeEnum.
                    case "locationTypeEnum":
                        var locationType = new List<object>();
                        var locationTypeValues = ((LocationTypeEnum[])Enum.GetValues(typeof(LocationTypeEnum))).Cast<int>().ToList();
                        foreach (var item in locationTypeValues)
                        {
                            var memInfo = typeof(LocationTypeEnum).GetField(((LocationTypeEnum)item).ToString());
                            var attr = (System.ComponentModel.DescriptionAttribute)memInfo.GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute));
                            if (attr is not null)
                            {
                                locationType.Add(new { key = item.ToString(), value = attr.Description });
                            }
                            else
                            {
                                locationType.Add(new { key = item.ToString(), value = item.ToString() });
                            }
                        };
                        value = new VueDictionaryDTO { DicNo = key, Config = "", Data = locationType };
                        break;
                    // Same build as inboundState, over OrderDetailStatusEnum.
                    case "orderDetailStatusEnum":
                        var orderDetailStatus = new List<object>();
                        var orderDetailStatusValues = ((OrderDetailStatusEnum[])Enum.GetValues(typeof(OrderDetailStatusEnum))).Cast<int>().ToList();
                        foreach (var item in orderDetailStatusValues)
                        {
                            var memInfo = typeof(OrderDetailStatusEnum).GetField(((OrderDetailStatusEnum)item).ToString());
                            var attr = (System.ComponentModel.DescriptionAttribute)memInfo.GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute));
                            if (attr is not null)
                            {
                                orderDetailStatus.Add(new { key = item.ToString(), value = attr.Description });
                            }
                            else
                            {
                                orderDetailStatus.Add(new { key = item.ToString(), value = item.ToString() });
                            }
                        };
                        value = new VueDictionaryDTO { DicNo = key, Config = "", Data = orderDetailStatus };
                        break;
                    // Same build as inboundState, over OutStockStatus.
                    case "outStockStatus":
                        var outStockStatus = new List<object>();
                        var outStockStatusValues = ((OutStockStatus[])Enum.GetValues(typeof(OutStockStatus))).Cast<int>().ToList();
                        foreach (var item in outStockStatusValues)
                        {
                            var memInfo = typeof(OutStockStatus).GetField(((OutStockStatus)item).ToString());
                            var attr = (System.ComponentModel.DescriptionAttribute)memInfo.GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute));
                            if (attr is not null)
                            {
                                outStockStatus.Add(new { key = item.ToString(), value = attr.Description });
                            }
                            else
                            {
                                outStockStatus.Add(new { key = item.ToString(), value = item.ToString() });
                            }
                        };
                        value = new VueDictionaryDTO { DicNo = key, Config = "", Data = outStockStatus };
                        break;
                    // Same build as inboundState, over InventoryMaterialType. The label starts
                    // with a capital letter.
                    case "InventoryMaterialType":
                        var inventoryMaterialType = new List<object>();
                        var inventoryMaterialTypeValues = ((InventoryMaterialType[])Enum.GetValues(typeof(InventoryMaterialType))).Cast<int>().ToList();
                        foreach (var item in inventoryMaterialTypeValues)
                        {
                            var memInfo = typeof(InventoryMaterialType).GetField(((InventoryMaterialType)item).ToString());
                            var attr = (System.ComponentModel.DescriptionAttribute)memInfo.GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute));
                            if (attr is not null)
                            {
                                inventoryMaterialType.Add(new { key = item.ToString(), value = attr.Description });
                            }
                            else
                            {
                                inventoryMaterialType.Add(new { key = item.ToString(), value = item.ToString() });
                            }
                        };
                        value = new VueDictionaryDTO { DicNo = key, Config = "", Data = inventoryMaterialType };
                        break;
                    // Same build as inboundState, over InventoryMaterialStatus.
                    case "InventoryMaterialStatus":
                        var inventoryMaterialStatus = new List<object>();
                        var inventoryMaterialStatusValues = ((InventoryMaterialStatus[])Enum.GetValues(typeof(InventoryMaterialStatus))).Cast<int>().ToList();
                        foreach (var item in inventoryMaterialStatusValues)
                        {
                            var memInfo = typeof(InventoryMaterialStatus).GetField(((InventoryMaterialStatus)item).ToString());
                            var attr = (System.ComponentModel.DescriptionAttribute)memInfo.GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute));
                            if (attr is not null)
                            {
                                inventoryMaterialStatus.Add(new { key = item.ToString(), value = attr.Description });
                            }
                            else
                            {
                                inventoryMaterialStatus.Add(new { key = item.ToString(), value = item.ToString() });
                            }
                        };
                        value = new VueDictionaryDTO { DicNo = key, Config = "", Data = inventoryMaterialStatus };
                        break;
                    // Any other name leaves value null, and the caller skips it.
                    default:
                        break;
                }
                return value;
            }
            catch (Exception ex)
            {
                // A reflection or cast failure is reported only as null. The caller treats that
                // like an unknown name and adds nothing for this key.
                return null;
            }
        }


    }
}
