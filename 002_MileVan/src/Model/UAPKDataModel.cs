namespace MileVan.Model
{
    /// <summary>
    /// All four readings and DevCode are held as strings.
    /// </summary>
    public class UAPKDataModel
    {
        public string DYVal { get; set; }
        public string DevCode { get; set; }
        public string MJVal { get; set; }
        public string TempVal { get; set; }
        public string UpdateTime { get; set; }
    }
}
