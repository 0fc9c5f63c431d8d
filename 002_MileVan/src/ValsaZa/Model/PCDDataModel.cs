/*
 * Holds readings whose four string values TempVal, TempSettingVal, TimerLen and TimeSettingVal are
 * the history columns for device code 0256. Flags are bools, temperature limits are shorts, and
 * time is kept both as the DateTime dtTime and as the string UpdateTime.
 */
using System;

namespace ValsaZa.Model
{
    public class PCDDataModel
    {
        public bool RunState { get; set; }
        public short TempMaxVal { get; set; }
        public short TempMinVal { get; set; }
        public string TempSettingVal { get; set; }
        public string TempUnit { get; set; }
        public string TempVal { get; set; }
        public string TimeSettingVal { get; set; }
        public string TimeUnit { get; set; }
        public string TimerLen { get; set; }
        public string UpdateTime { get; set; }
        public bool bHighTempAlarm { get; set; }
        public bool bHightWaterLevel { get; set; }
        public bool bLowTempAlarm { get; set; }
        public bool bLowWaterLevel { get; set; }
        public bool bTempError { get; set; }
        public DateTime dtTime { get; set; }
    }
}
