using System.Collections.Generic;

namespace DORDEBEX_Core
{
    /// <summary>
    /// What the generic form posts: the main row and its detail rows, each as field name and value.
    /// </summary>
    public class SaveModel
    {
        public Dictionary<string, object> MainData { get; set; }
        public List<Dictionary<string, object>> DetailData { get; set; }
    }
}
