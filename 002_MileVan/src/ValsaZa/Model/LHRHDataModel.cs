/*
 * Holds readings of mixed types, with some counts and limits as shorts and the rest as strings.
 * Six of the ten history columns for device code 5377 match properties here, but CurrentSection,
 * CurrentCircle, TotalSections and TotalCircles do not.
 */
namespace ValsaZa.Model
{
    public class LHRHDataModel
    {
        public string AidTemp { get; set; }
        /// <summary>
        /// CurrentCicleNum (short) and currentCircleNum (string) are separate properties, as are
        /// the other paired section and circle counts, because C# names are case-sensitive and the
        /// spellings differ.
        /// </summary>
        public short CurrentCicleNum { get; set; }
        public short CurrentSectionNum { get; set; }
        public short MaxTempVal { get; set; }
        public short MinTempVal { get; set; }
        public short MultipleBit { get; set; }
        public string RunMode { get; set; }
        public string RunState { get; set; }
        public string TempSettingVal { get; set; }
        public string TempUnit { get; set; }
        public string TempVal { get; set; }
        public string TimeUnit { get; set; }
        public string TimerSettingVal { get; set; }
        public string TimerVal { get; set; }
        public short TotalCicleNum { get; set; }
        public short TotalSectionNum { get; set; }
        public string UpdateTime { get; set; }
        /// <summary>
        /// The b-prefixed flags are strings here, not bools.
        /// </summary>
        public string bAidTempError { get; set; }
        public string bCircleOpen { get; set; }
        public string bCoolingOpen { get; set; }
        public string bHeatingOpen { get; set; }
        public string bHeighPress { get; set; }
        public string bHeighWater { get; set; }
        public string bHighTemp { get; set; }
        public string bLowPress { get; set; }
        public string bLowTemp { get; set; }
        public string bLowWater { get; set; }
        public string bMixingOpen { get; set; }
        public string bSignalOne { get; set; }
        public string bSignalTwo { get; set; }
        public string bTempError { get; set; }
        public string currentCircleNum { get; set; }
        public string currentSectionNum { get; set; }
        /// <summary>
        /// iRunMode is a short held beside the string RunMode, and only RunMode is a 5377 history
        /// column.
        /// </summary>
        public short iRunMode { get; set; }
        public string totalCircleNum { get; set; }
        public string totalSectionNum { get; set; }
    }
}
