/*
 * Gives every entity its generic add and update from the posted form. ServiceBase checks the
 * SaveModel's main row, turns the field dictionary into an entity through JSON and hands it to the
 * repository. When detail rows are posted, adding switches by reflection to AddDataIncludesDetail
 * so the rows can be built as their own entity type. Updating finds the stored row by key, lays
 * the posted fields over it and writes the whole row back. Exceptions in AddData and UpdateData
 * are caught and returned as an error answer carrying the exception's message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using DORDEBEX_Core.BaseRepository;
using DORDEBEX_Core.Helper;
using DORDEBEX_Core.Utilities;
using Newtonsoft.Json;
using SqlSugar;

namespace DORDEBEX_Core.BaseServices
{
    public interface IService<T> where T : class
    {
        WebResponseContent AddData(SaveModel saveModel);
        WebResponseContent UpdateData(SaveModel saveModel);
    }

    /// <summary>
    /// The generic service of one entity over its repository: add and update from the generic form.
    /// </summary>
    public class ServiceBase<T, TRepository> : IService<T> where T : class where TRepository : IRepository<T>
    {
        public ServiceBase(TRepository BaseDal)
        {
            this.BaseDal = BaseDal;
        }

        public TRepository BaseDal { get; }

        public PropertyInfo[] TProperties => typeof(T).GetProperties();

        /// <summary>
        /// Why the posted main row can't be saved: it is empty, or names a field the entity lacks.
        /// </summary>
        private string ValidateMainData(SaveModel saveModel) =>
            saveModel?.MainData == null || saveModel.MainData.Count == 0
                ? "传参错误,参数不能为空"
                : EntityProperties.ValidateDicInEntity(typeof(T), saveModel.MainData, true, TProperties);

        public virtual WebResponseContent AddData(SaveModel saveModel)
        {
            try
            {
                // ValidateMainData passes removeNotContains as true, so unknown field names are
                // removed from MainData. A message comes back only for a null or empty main row.
                string message = ValidateMainData(saveModel);
                if (!string.IsNullOrEmpty(message))
                {
                    return WebResponseContent.Instance.Error(message);
                }
                // The key is the first property marked [Key]; without one nothing is saved.
                PropertyInfo keyPro = EntityProperties.GetKeyProperty(typeof(T));
                if (keyPro == null)
                {
                    return WebResponseContent.Instance.Error("请先设置主键");
                }
                if (keyPro.PropertyType == typeof(Guid))
                {
                    // A Guid key is made here, replacing any value posted under the property's
                    // exact name.
                    saveModel.MainData[keyPro.Name] = Guid.NewGuid();
                }
                else if (keyPro.PropertyType == typeof(int) || keyPro.PropertyType == typeof(long))
                {
                    SugarColumn column = keyPro.GetCustomAttribute<SugarColumn>();
                    // An int or long key counts as an identity unless a SugarColumn attribute sets
                    // IsIdentity false. With no attribute, the posted key is dropped and the
                    // database assigns it.
                    if (column?.IsIdentity ?? true)
                    {
                        // Only the two first-letter casings are removed; for Dic_ID that is Dic_ID
                        // and dic_ID.
                        saveModel.MainData.Remove(keyPro.Name.FirstLetterToUpper());
                        saveModel.MainData.Remove(keyPro.Name.FirstLetterToLower());
                    }
                }
                // DicToModel goes through JSON, so Json.NET converts each value to its property's
                // type and matches names in any case.
                T entity = saveModel.MainData.DicToModel<T>();
                if (saveModel.DetailData == null || saveModel.DetailData.Count == 0)
                {
                    BaseDal.AddData(entity);
                    return WebResponseContent.Instance.OK();
                }
                // Detail rows need a List<> property on the entity to hold them.
                if (EntityProperties.GetNavigatePro(typeof(T)) == null)
                {
                    return WebResponseContent.Instance.Error("未配置导航属性");
                }
                Type detailType = EntityProperties.GetDetailType(typeof(T));
                // AddDataIncludesDetail needs TDetail as a type argument, so it is closed over the
                // detail type found at run time and called by reflection. GetMethod finds it only
                // while it stays public.
                MethodInfo method = GetType().GetMethod("AddDataIncludesDetail")?.MakeGenericMethod(detailType);
                return method?.Invoke(this, new object[] { entity, detailType, saveModel.DetailData }) as WebResponseContent;
            }
            catch (Exception ex)
            {
                return WebResponseContent.Instance.Error(ex.Message);
            }
        }

        /// <summary>
        /// Saves the entity with its detail rows, whose keys are left to the database.
        /// </summary>
        public WebResponseContent AddDataIncludesDetail<TDetail>(T entity, Type detailType, List<Dictionary<string, object>> detailDics) where TDetail : class
        {
            PropertyInfo detailKey = EntityProperties.GetKeyProperty(detailType);
            List<TDetail> details = detailDics.Select(dic =>
            {
                // Unknown detail fields are dropped; the returned message is ignored because with
                // removeNotContains it is always empty.
                EntityProperties.ValidateDicInEntity(detailType, dic, true);
                // Every detail key is removed so the database assigns each one.
                dic.Remove(detailKey.Name.FirstLetterToUpper());
                dic.Remove(detailKey.Name.FirstLetterToLower());
                return dic.DicToModel<TDetail>();
            }).ToList();
            // With the list set on the entity, one AddData inserts the main row and its details
            // together, and EF fills each detail's foreign key from the main row's key.
            EntityProperties.GetNavigatePro(typeof(T)).SetValue(entity, details);
            BaseDal.AddData(entity);
            return WebResponseContent.Instance.OK();
        }

        /// <summary>
        /// Writes the posted fields onto the stored row that the key field names.
        /// </summary>
        public virtual WebResponseContent UpdateData(SaveModel saveModel)
        {
            try
            {
                string message = ValidateMainData(saveModel);
                if (!string.IsNullOrEmpty(message))
                {
                    return WebResponseContent.Instance.Error(message);
                }
                PropertyInfo keyPro = EntityProperties.GetKeyProperty(typeof(T));
                // The key value is found by the key property's name in any case. No key property
                // and no posted key value both end in the error below.
                object keyValue = saveModel.MainData.FirstOrDefault(x => x.Key.Equals(keyPro?.Name, StringComparison.OrdinalIgnoreCase)).Value;
                if (keyValue == null)
                {
                    return WebResponseContent.Instance.Error("请先设置主键");
                }
                ParameterExpression row = Expression.Parameter(typeof(T));
                // The posted value is re-serialized and read back as the key's type, because
                // Expression.Equal needs matching types. Example: a posted 5, which Json.NET gives
                // as a long, becomes int 5 for an int key.
                object key = JsonConvert.DeserializeObject(keyValue.Serialize(), keyPro.PropertyType);
                // The test is built as an expression, x => x.Key == key, so the repository can run
                // it in the database.
                var byKey = Expression.Lambda<Func<T, bool>>(Expression.Equal(Expression.Property(row, keyPro), Expression.Constant(key)), row);
                T entity = BaseDal.QueryFirst(byKey);
                if (entity == null)
                {
                    return WebResponseContent.Instance.Error("未找到要修改的数据");
                }
                // PopulateObject overwrites only the properties named in MainData; the rest keep
                // their stored values.
                JsonConvert.PopulateObject(saveModel.MainData.Serialize(), entity);
                // Update writes every column, so fields that were not posted are written back with
                // the values just read.
                BaseDal.UpdateData(entity);
                return WebResponseContent.Instance.OK();
            }
            catch (Exception ex)
            {
                return WebResponseContent.Instance.Error(ex.Message);
            }
        }
    }
}
