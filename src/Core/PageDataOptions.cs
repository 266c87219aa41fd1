using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SqlSugar;

namespace DORDEBEX_Core
{
    /// <summary>
    /// Paging and sorting that a grid asks for.
    /// </summary>
    public class PageDataOptions
    {
        public int Page { get; set; }
        public int Rows { get; set; }
        public string Sort { get; set; }
        public string Order { get; set; }

        /// <summary>
        /// Keeps Page and Rows at least 1 and returns the where condition, which is empty: the
        /// options carry no search fields.
        /// </summary>
        public string ValidatePageOptions(PropertyInfo[] entityProperties)
        {
            Page = Math.Max(Page, 1);
            Rows = Math.Max(Rows, 1);
            return "";
        }

        /// <summary>
        /// The sort, when Sort names a property of the entity; "desc" sorts descending.
        /// </summary>
        public Dictionary<string, OrderByType> GetPageDataSort(PropertyInfo[] entityProperties)
        {
            var sort = new Dictionary<string, OrderByType>();
            PropertyInfo property = entityProperties.FirstOrDefault(x => x.Name.Equals(Sort, StringComparison.OrdinalIgnoreCase));
            if (property != null)
            {
                sort.Add(property.Name, "desc".Equals(Order, StringComparison.OrdinalIgnoreCase) ? OrderByType.Desc : OrderByType.Asc);
            }
            return sort;
        }
    }

    public class PageGridData<T>
    {
        public List<T> Rows { get; set; }
        public int Total { get; set; }
    }
}
