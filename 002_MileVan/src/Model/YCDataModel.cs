namespace MileVan.Model
{
    /// <summary>
    /// All fields are strings, including run times split into hours and minutes, so any arithmetic
    /// on them needs parsing first.
    /// </summary>
    public class YCDataModel
    {
        public string DevCode { get; set; }
        public string MSpeed { get; set; }
        public string MTemp { get; set; }
        public string RunMode { get; set; }
        public string RunTimeH { get; set; }
        public string RunTimeM { get; set; }
        public string SRunTimeH { get; set; }
        public string SRunTimeM { get; set; }
        public string SSpeed { get; set; }
        public string STemp { get; set; }
        public string TempUnit { get; set; }
        public string TotalSections { get; set; }
        public string UpdateTime { get; set; }
        public string curSectionID { get; set; }
    }
}
