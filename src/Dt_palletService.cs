/*
 * Provides the service for pallet types, adding a distinct name-and-number list and an AddData
 * that rejects duplicates. AddData validates the incoming dictionary against the entity, then
 * assigns or removes the key and builds the model. It refuses a number or name already stored. It
 * then saves the row alone, or, when detail rows are sent, calls the generic AddDataIncludesDetail
 * by reflection with the detail type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SqlSugar;
using DORDEBEX_Core;
using DORDEBEX_Core.BaseServices;
using DORDEBEX_Core.Helper;
using DORDEBEX_ISystemRepository;
using DORDEBEX_ISystemService;
using DORDEBEX_Model.Models.System;
using Utilities = DORDEBEX_Core.Utilities;

namespace ValvoTo
{
    public class Dt_palletService : ServiceBase<Dt_pallet, IDt_palletRepository>, IDt_palletService
    {
        public Dt_palletService(IDt_palletRepository BaseDal) : base(BaseDal)
        {
        }
        public IDt_palletRepository Repository
        {
            get { return BaseDal; }
        }
        public WebResponseContent SetCacheList()
        {
            // Projects to name and number pairs and drops repeated pairs, so two rows with the
            // same pair appear once.
            var pallets = BaseDal.QueryData().Select(x => new { x.palletname, x.palletnumber }).Distinct().ToList();
            return WebResponseContent.Instance.OK(null, pallets);
        }

        /// <summary>
        /// 重写添加方法,先检查是否存在相同的托盘编号
        /// </summary>
        /// <param name="saveModel"></param>
        /// <returns></returns>
        public virtual WebResponseContent AddData(SaveModel saveModel)
        {
            try
            {
                if (saveModel?.MainData == null || saveModel.MainData.Count == 0)
                {
                    return WebResponseContent.Instance.Error("传参错误,参数不能为空");
                }

                // A non-empty message means the dictionary failed validation against the entity's
                // properties, and it is returned as the error.
                string msg = Utilities.EntityProperties.ValidateDicInEntity(typeof(Dt_pallet), saveModel.MainData, entityMustContainsProperty: base.TProperties);
                if (!string.IsNullOrEmpty(msg)) return WebResponseContent.Instance.Error(msg);

                PropertyInfo keyInfo = Utilities.EntityProperties.GetKeyProperty(typeof(Dt_pallet));
                if (keyInfo == null)
                {
                    return (WebResponseContent.Instance.Error("请先设置主键"));
                }
                else
                {
                    //为了保险，添加的时候清空主键,主键自动生成
                    if (keyInfo.PropertyType == typeof(Guid))
                    {
                        // Sets a fresh Guid under the key name, replacing any key the caller sent.
                        saveModel.MainData[keyInfo.Name] = Guid.NewGuid();
                    }
                    //如果主键类型为int类型,并且标识为自增，则清空
                    else if (keyInfo.PropertyType == typeof(int) || keyInfo.PropertyType == typeof(long))
                    {
                        SugarColumn sugarColumn = keyInfo.GetCustomAttribute<SugarColumn>();
                        // A key with no SugarColumn attribute counts as identity through the "??
                        // true" default, so its value is removed as well.
                        if (sugarColumn?.IsIdentity ?? true)
                        {
                            // Both capitalizations of the key name are removed, since the incoming
                            // dictionary may use either form.
                            saveModel.MainData.Remove(keyInfo.Name.FirstLetterToUpper());
                            saveModel.MainData.Remove(keyInfo.Name.FirstLetterToLower());
                        }
                    }
                }
                //检查是否添加相同的类型编号
                Dt_pallet model = saveModel.MainData.DicToModel<Dt_pallet>();

                // The number check runs before the name check, so a row clashing on both reports
                // only the number error.
                List<Dt_pallet> resultnumber = BaseDal.QueryData(x => x.palletnumber == model.palletnumber).ToList();
                if (resultnumber.Count > 0)
                {
                    return WebResponseContent.Instance.Error("已添加该类型编号！！！");
                }
                //检查是否添加相同的类型名称
                List<Dt_pallet> resultname = base.BaseDal.QueryData(x => x.palletname == model.palletname).ToList();
                if (resultname.Count > 0)
                {
                    return WebResponseContent.Instance.Error("已添加该类型名称！！！");
                }

                // With no detail rows, only the main row is saved.
                if (saveModel.DetailData == null || saveModel.DetailData.Count == 0)
                {
                    BaseDal.AddData(model);
                    return WebResponseContent.Instance.OK();
                }

                if (Utilities.EntityProperties.GetNavigatePro(typeof(Dt_pallet)) == null)
                {
                    return WebResponseContent.Instance.Error("未配置导航属性");
                }
                Type detailType = Utilities.EntityProperties.GetDetailType(typeof(Dt_pallet));
                // If no public method by this name exists, method is null, Invoke is skipped, and
                // the result returned is null rather than an error.
                var method = GetType().GetMethod("AddDataIncludesDetail")?.MakeGenericMethod(new Type[] { detailType });
                var resultd = method?.Invoke(this, new object[] { model, detailType, saveModel.DetailData });
                return resultd as WebResponseContent;
            }
            catch (Exception ex)
            {
                // Any exception during validation, conversion or saving comes back as an error
                // carrying its message.
                return WebResponseContent.Instance.Error(ex.Message);
            }
        }

    }
}
