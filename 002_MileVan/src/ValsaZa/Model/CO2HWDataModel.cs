/*
 * Holds one set of readings as string properties, and fifteen of them match by name the
 * history-table columns listed for device code 4608.
 */
namespace ValsaZa.Model
{
    public class CO2HWDataModel
    {
        public string CO2DigtalBit { get; set; }
        public string CO2SettingVal { get; set; }
        public string CO2Unit { get; set; }
        public string CO2Val { get; set; }
        public string DevCode { get; set; }
        public string MaxCO2 { get; set; }
        public string MaxTemp { get; set; }
        public string MinCO2 { get; set; }
        public string MinTemp { get; set; }
        public string Running { get; set; }
        public string TempDigtalBit { get; set; }
        public string TempSettingVal { get; set; }
        public string TempUnit { get; set; }
        public string TempVal { get; set; }
        public string TimeSettingVal { get; set; }
        public string TimeUnit { get; set; }
        public string TimerVal { get; set; }
        /// <summary>
        /// UpdateTime is a string, not a DateTime, so its format is left to whatever code fills it.
        /// </summary>
        public string UpdateTime { get; set; }
        /// <summary>
        /// These lower-case properties, like DevCode, Running and UpdateTime, have no column in the
        /// 4608 history table.
        /// </summary>
        public string cnd { get; set; }
        public string dswbj { get; set; }
        public string gswbj { get; set; }
        public string mjkg { get; set; }
        public string mwcw { get; set; }
        public string mwyc { get; set; }
        public string mzt { get; set; }
        public string nwyc { get; set; }
        public string qnd { get; set; }
        public string zmkg { get; set; }
        public string zwcw { get; set; }
        public string zwqw { get; set; }
        public string zwyc { get; set; }
    }
}
