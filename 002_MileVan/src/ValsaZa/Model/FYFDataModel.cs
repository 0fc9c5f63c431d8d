/*
 * Carries readings whose eight string properties match the history columns for device code 5125.
 * The Max/Min limits, PressMultipleBit and PressUnit are shorts and fall outside that column list.
 */
namespace ValsaZa.Model
{
    public class FYFDataModel
    {
        public short MaxSpeedVal { get; set; }
        public short MaxTempVal { get; set; }
        public short MinSpeedVal { get; set; }
        public short MinTempVal { get; set; }
        public short PressMultipleBit { get; set; }
        public short PressUnit { get; set; }
        public string PressUnitName { get; set; }
        public string PressVal { get; set; }
        public string SpeedSettingVal { get; set; }
        public string SpeedVal { get; set; }
        public string TempSettingVal { get; set; }
        public string TempVal { get; set; }
        public string TempVal2 { get; set; }
        public string TimerSettingVal { get; set; }
        public string TimerVal { get; set; }
        public string UpdateTime { get; set; }
    }
}
