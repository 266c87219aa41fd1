using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DORDEBEX_Model.Models
{
    /// <summary>
    /// A lookup list: its items, or the rows of its Sql when that is set.
    /// </summary>
    public class Sys_Dictionary
    {
        [Key]
        public int Dic_ID { get; set; }
        public string DicNo { get; set; }
        public string Config { get; set; }
        public string Sql { get; set; }
        [ForeignKey(nameof(Sys_DictionaryList.Dic_ID))]
        public List<Sys_DictionaryList> DicList { get; set; }
    }

    public class Sys_DictionaryList
    {
        [Key]
        public int DicList_ID { get; set; }
        public int Dic_ID { get; set; }
        public string DicValue { get; set; }
        public string DicName { get; set; }
        public int? OrderNo { get; set; }
    }
}
