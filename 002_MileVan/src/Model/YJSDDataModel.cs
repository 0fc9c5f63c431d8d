namespace MileVan.Model
{
    /// <summary>
    /// Every field, including speeds, times and RunState, is a string. Parse before comparing or
    /// summing, since string order differs from numeric order: "10" sorts before "9".
    /// </summary>
    public class YJSDDataModel
    {
        public string DWSMode { get; set; }
        public string DevCode { get; set; }
        public string ForwardTime { get; set; }
        public string PauseTime { get; set; }
        public string ReversingTime { get; set; }
        public string RunState { get; set; }
        public string SMaxVal { get; set; }
        public string SMinVal { get; set; }
        public string SpeedDir { get; set; }
        public string SpeedMode { get; set; }
        public string SpeedPV { get; set; }
        public string SpeedSV { get; set; }
        public string TempDispFlag { get; set; }
        public string TempPV { get; set; }
        public string TimeUnit { get; set; }
        public string TotalRunTime { get; set; }
        public string TotalTimingTime { get; set; }
        public string UpdateTime { get; set; }
        public string curXZZT { get; set; }
        public string ybzt { get; set; }
    }
}
