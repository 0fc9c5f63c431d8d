namespace MileVan.Model
{
    /// <summary>
    /// Every value is a string except wdBits, a short. It adds OrderTime, TimeSettingVal and the
    /// wdiMax/wdiMin pair alongside the wd and tm fields.
    /// </summary>
    public class PRHPDataModel
    {
        public string DevCode { get; set; }
        public string OrderTime { get; set; }
        public string TimeSettingVal { get; set; }
        public string UpdateTime { get; set; }
        public string bjstatus { get; set; }
        public string crm { get; set; }
        public string crs { get; set; }
        public string csn { get; set; }
        public string rts { get; set; }
        public string tmPV { get; set; }
        public string tmSV { get; set; }
        public string tmUnit { get; set; }
        public string tsn { get; set; }
        public short wdBits { get; set; }
        public string wdMax { get; set; }
        public string wdMin { get; set; }
        public string wdPV { get; set; }
        public string wdSV { get; set; }
        public string wdUnit { get; set; }
        public string wdiMax { get; set; }
        public string wdiMin { get; set; }
    }
}
