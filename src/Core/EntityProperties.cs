using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace DORDEBEX_Core.Utilities
{
    public static class EntityProperties
    {
        /// <summary>
        /// Checks the posted field names against the entity's properties, in any case. A name that no
        /// property has is dropped with removeNotContains, else it is returned as the error.
        /// </summary>
        public static string ValidateDicInEntity(Type type, Dictionary<string, object> dic, bool removeNotContains = false, PropertyInfo[] entityMustContainsProperty = null)
        {
            PropertyInfo[] properties = entityMustContainsProperty ?? type.GetProperties();
            foreach (string key in dic.Keys.ToList())
            {
                if (properties.Any(x => x.Name.Equals(key, StringComparison.OrdinalIgnoreCase)))
                    continue;
                if (!removeNotContains)
                    return $"{type.Name}没有字段[{key}]";
                dic.Remove(key);
            }
            return "";
        }

        public static PropertyInfo GetKeyProperty(Type type) => type.GetProperties().FirstOrDefault(x => x.IsDefined(typeof(KeyAttribute)));

        /// <summary>
        /// The property that holds the detail rows: a list of another entity.
        /// </summary>
        public static PropertyInfo GetNavigatePro(Type type) => type.GetProperties().FirstOrDefault(x => x.PropertyType.IsGenericType && x.PropertyType.GetGenericTypeDefinition() == typeof(List<>));

        public static Type GetDetailType(Type type) => GetNavigatePro(type)?.PropertyType.GetGenericArguments()[0];
    }
}
