namespace MileVan.Model
{
    /// <summary>
    /// Every value is kept as a string except wdBits, a short, so any numeric scaling has to be
    /// applied before a value is stored here.
    /// </summary>
    public class PRD9000DataModel
    {
        public string DevCode { get; set; }
        public string UpdateTime { get; set; }
        public string csn { get; set; }
        public string ctsn { get; set; }
        public string cwbj { get; set; }
        public string dswbj { get; set; }
        public string gswbj { get; set; }
        public string jrsc { get; set; }
        public string mzt { get; set; }
        public string qwbj { get; set; }
        public string rts { get; set; }
        public string tmPV { get; set; }
        public string tmSV { get; set; }
        public string tmUnit { get; set; }
        public short wdBits { get; set; }
        public string wdMax { get; set; }
        public string wdMin { get; set; }
        public string wdPV { get; set; }
        public string wdSV { get; set; }
        public string wdUnit { get; set; }
        public string wdyc { get; set; }
    }
}
