/*
 * Shares the layout of PCDDataModel and adds circle and section counts and more bool flags. All
 * six history columns for device code 0273 have matching properties.
 */
using System;

namespace ValsaZa.Model
{
    public class SHRHDataModel
    {
        /// <summary>
        /// Circle and section counts are strings here, whereas LHRHDataModel keeps CurrentCicleNum
        /// and CurrentSectionNum as shorts.
        /// </summary>
        public string CurrentCicleNum { get; set; }
        public string CurrentSectionNum { get; set; }
        public bool RunState { get; set; }
        public short TempMaxVal { get; set; }
        public short TempMinVal { get; set; }
        public string TempSettingVal { get; set; }
        public string TempUnit { get; set; }
        public string TempVal { get; set; }
        public string TimeSettingVal { get; set; }
        public string TimeUnit { get; set; }
        public string TimerLen { get; set; }
        public string TotalCicleNum { get; set; }
        public string TotalSectionNum { get; set; }
        public string UpdateTime { get; set; }
        public bool bDefrostOpen { get; set; }
        public bool bFanOpen { get; set; }
        public bool bHighTempAlarm { get; set; }
        public bool bLightingOpen { get; set; }
        public bool bLowTempAlarm { get; set; }
        public bool bSolenoidOpen { get; set; }
        public bool bSterilizeOpen { get; set; }
        public bool bTempError { get; set; }
        public DateTime dtTime { get; set; }
    }
}
