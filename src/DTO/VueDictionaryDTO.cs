namespace DORDEBEX_DTO.System
{
    /// <summary>
    /// A lookup list as the front end reads it.
    /// </summary>
    public class VueDictionaryDTO
    {
        public string DicNo { get; set; }
        public string Config { get; set; }
        public object Data { get; set; }
    }
}
