/*
 * Manages tray code records: it looks up an active tray by code, adds one tray from form values,
 * adds through the generic save path with optional detail rows, and bulk-imports trays from an
 * uploaded Excel file. Each add path first rejects a tray code that is already stored. The form
 * add and the import both set status 1, which is the status the lookup filters on. The import
 * turns the sheet's type column from a pallet name into that pallet's number through the injected
 * pallet service.
 */
using DORDEBEX_Core.BaseRepository;
using DORDEBEX_Core.BaseServices;
using DORDEBEX_Core.Helper;
using DORDEBEX_ISystemRepository;
using DORDEBEX_ISystemService;
using DORDEBEX_Model.Models.System;
using System;
using System.Collections.Generic;
using Magicodes.ExporterAndImporter.Excel;
using Microsoft.AspNetCore.Http;
using System.Linq;
using DORDEBEX_Core;
using DORDEBEX_Core.Utilities;
using Magicodes.ExporterAndImporter.Core.Models;
using System.IO;
using System.Reflection;
using System.Dynamic;
using SqlSugar;

namespace ValvoTo
{
    /// <summary>
    /// Sys_TraycodeinfoService
    /// </summary>	
    public class Sys_TraycodeinfoService : ServiceBase<Dt_traycodeinfo, ISys_TraycodeinfoRepository>, ISys_TraycodeinfoService
    {
        /// <summary>
        /// Used only by Import, to resolve a sheet row's type name to a pallet record.
        /// </summary>
        public readonly IDt_palletService _PalletService;
        public Sys_TraycodeinfoService(ISys_TraycodeinfoRepository BaseDal, IDt_palletService palletService)
        :base (BaseDal)
        {
            _PalletService = palletService;
        }

        /// <summary>
        /// Exposes the base class's data access object so that other services can query trays
        /// directly.
        /// </summary>
        public ISys_TraycodeinfoRepository Repository => BaseDal;

        public Dt_traycodeinfo GetInCacheList(string traycode_code)
        {
            // Returns null when no row has this code, and also when matching rows exist but none
            // has status 1.
            Dt_traycodeinfo info = Repository.QueryData(x=>x.traycode_code== traycode_code && x.traycode_staute ==1).FirstOrDefault();
            return info;
        }

        public WebResponseContent AddTenantInfo(SaveModel saveModel)
        {
            WebResponseContent content = new WebResponseContent();
            string barcode = saveModel.MainData["barcode"].ToString();
            // The cache number from the form is stored as the tray type, with no pallet lookup as
            // Import does.
            string cacheNo = saveModel.MainData["cacheNo"].ToString();
            // This duplicate check ignores status, so a stored record with any status blocks a new
            // one with the same code.
            var info = Repository.QueryData(x => x.traycode_code == barcode).FirstOrDefault();
            if (info != null)
            {
                return content.Error("已有该托盘信息，请误重复新增");
            }
            Dt_traycodeinfo dt_Traycodeinfo = new Dt_traycodeinfo
            {
                traycode_type = cacheNo,
                traycode_staute = 1, 
                traycode_code = barcode,
                traycode_createtime = DateTime.Now
            };
            Repository.AddData(dt_Traycodeinfo);
            return content.OK("新增成功");
        }

        public virtual WebResponseContent AddData(SaveModel saveModel)
        {
            try
            {
                // A null model, a null main dictionary or an empty one all fail here before any
                // reflection or database work.
                if (saveModel == null || saveModel.MainData == null || saveModel.MainData.Count == 0)
                {
                    return WebResponseContent.Instance.Error("传参错误,参数不能为空");
                }
                // A non-empty return value is the validation message itself and is passed straight
                // back to the caller.
                string columns = EntityProperties.ValidateDicInEntity(typeof(Dt_traycodeinfo), saveModel.MainData, true, TProperties);
                if (!string.IsNullOrEmpty(columns))
                {
                    return WebResponseContent.Instance.Error(columns);
                }
                PropertyInfo keyPro = EntityProperties.GetKeyProperty(typeof(Dt_traycodeinfo));
                if (keyPro == null)
                {
                    return WebResponseContent.Instance.Error("请先设置主键");
                }
                // The key type decides the key handling: Guid keys get a fresh value and integer
                // keys may be dropped, while any other key type is left as sent.
                if (keyPro.PropertyType == typeof(Guid))
                {
                    // A Guid key is generated here, replacing any key the caller sent.
                    saveModel.MainData[keyPro.Name] = Guid.NewGuid();
                }
                else if (keyPro.PropertyType == typeof(int) || keyPro.PropertyType == typeof(long))
                {
                    //移除主键自增可能设置的value=0
                    SugarColumn column = keyPro.GetCustomAttribute<SugarColumn>();
                    // A key with no SugarColumn attribute counts as an identity column through the
                    // `?? true` default, so its value is removed as well.
                    if (column?.IsIdentity ?? true)
                    {
                        // Both casings are removed because the incoming dictionary may use either
                        // spelling of the key name.
                        saveModel.MainData.Remove(keyPro.Name.FirstLetterToUpper());
                        saveModel.MainData.Remove(keyPro.Name.FirstLetterToLower());
                    }

                }
                Dt_traycodeinfo entity = saveModel.MainData.DicToModel<Dt_traycodeinfo>();
                // The duplicate check runs on the converted entity, so it compares the tray code
                // after DicToModel has mapped it.
                var data = Repository.QueryData(x => x.traycode_code == entity.traycode_code).ToList();
                if (data.Count > 0)
                {
                    return WebResponseContent.Instance.Error("新增失败！！！已添加该托盘");
                }
                // With no detail rows, only the head record is saved.
                if (saveModel.DetailData == null || saveModel.DetailData.Count == 0)
                {
                    Repository.AddData(entity);
                    return WebResponseContent.Instance.OK();
                }
                PropertyInfo propertyInfo = EntityProperties.GetNavigatePro(typeof(Dt_traycodeinfo));
                if (propertyInfo == null)
                {
                    return WebResponseContent.Instance.Error("未配置导航属性");
                }
                Type detailType = EntityProperties.GetDetailType(typeof(Dt_traycodeinfo));
                // The detail save is reached by reflection and made generic over the configured
                // detail type. If no such public method resolves, the null-conditional calls make
                // this return a null response.
                MethodInfo method = GetType().GetMethod("AddDataIncludesDetail");
                method = method?.MakeGenericMethod(detailType);
                object result = method?.Invoke(this, new object[]
                {
                    entity,
                    detailType,
                    saveModel.DetailData
                });
                return result as WebResponseContent;
            }
            catch (Exception ex)
            {
                // Any exception, including one from the reflected call, is returned as an error
                // response holding its message.
                return WebResponseContent.Instance.Error(ex.Message);
            }

        }
        public virtual WebResponseContent Import(List<IFormFile> files)
        {
            try
            {
                if (files == null || files.Count == 0)
                {
                    // An empty upload returns Status true with a prompt message rather than an
                    // error.
                    return new WebResponseContent
                    {
                        Status = true,
                        Message = "请选择上传的文件"
                    };
                }

                // Only the first uploaded file is processed, and any others are ignored.
                var file = files[0];

                // 保存到指定目录
                string saveDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExcelImport", DateTime.Now.ToString("yyyyMMdd"));
                // Uploads are kept under ExcelImport in a subfolder named yyyyMMdd for the current
                // day.
                if (!Directory.Exists(saveDirectory))
                    Directory.CreateDirectory(saveDirectory);

                string fileName = Path.GetFileName(file.FileName ?? string.Empty);
                string fullSaveDirectory = Path.GetFullPath(saveDirectory);
                // GetFileName strips any directory part from the client's name, and the Guid
                // prefix keeps two uploads with the same name from overwriting each other.
                string filePath = Path.GetFullPath(Path.Combine(fullSaveDirectory, $"{Guid.NewGuid()}_{fileName}"));
                // The resolved path's parent must equal the save folder exactly, compared
                // ordinally with trailing separators trimmed. For example,
                // &lt;folder&gt;/&lt;guid&gt;_a.xlsx passes, while a path that resolves anywhere
                // else is rejected.
                if (!string.Equals(Path.GetDirectoryName(filePath), fullSaveDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), StringComparison.Ordinal))
                {
                    return WebResponseContent.Instance.Error("文件名无效");
                }

                using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
                {
                    file.CopyTo(fileStream);
                }

                var importer = new ExcelImporter();
                // Blocks on the asynchronous importer, which reads the saved copy rather than the
                // request stream.
                var result = importer.Import<Dt_traycodeinfo>(filePath).Result;
                if (result.HasError)
                {
                    return WebResponseContent.Instance.Error(result.TemplateErrors.Serialize());
                }

                // Rows are gathered first and saved in one call after the loop, so a failing row
                // returns before anything is written. The saved upload file stays on disk in that
                // case.
                var traycodeinfo = new List<Dt_traycodeinfo>();
                foreach (var item in result.Data)
                {
                    // Each row is checked against trays already in the database and the rows
                    // taken before it, since the rows are saved together after the loop.
                    var existing = Repository.QueryFirst(x => x.traycode_code == item.traycode_code);
                    if (existing != null || traycodeinfo.Any(x => x.traycode_code == item.traycode_code))
                    {
                        return WebResponseContent.Instance.Error($"添加失败！已有该托盘条码：{item.traycode_code}，请勿重复添加！");
                    }
                    // The sheet's type column holds a pallet name, and the stored type becomes
                    // that pallet's number as a string.
                    var pallet = _PalletService.Repository.QueryFirst(x => x.palletname == item.traycode_type);
                    if (pallet == null)
                    {
                        return WebResponseContent.Instance.Error($"添加失败！托盘条码：{item.traycode_code},未找到对应的类型");
                    } 
                    // 设置创建时间
                    Dt_traycodeinfo dt_Traycodeinfo = new Dt_traycodeinfo
                    {
                        traycode_type = pallet.palletnumber.ToString(),
                        traycode_createtime = DateTime.Now,
                        traycode_staute = 1,
                        traycode_code = item.traycode_code,
                    };
                    // Only code, type, status 1 and the current time are kept from each row, and
                    // any other imported columns are dropped.
                    traycodeinfo.Add(dt_Traycodeinfo);
                }

                // 保存数据
                Repository.AddData(traycodeinfo);

                // Reached only when every row passed the duplicate and pallet checks.
                return WebResponseContent.Instance.OK("导入成功");
            }
            catch (Exception ex)
            {
                return WebResponseContent.Instance.Error(ex.Message);
            }
        }

    }
}
