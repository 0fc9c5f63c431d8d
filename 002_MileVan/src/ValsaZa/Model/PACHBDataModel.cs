/*
 * Holds readings as string properties only. Nineteen of the twenty history columns for device code
 * 4354 match properties here, and bLightEnable is the one without a property.
 */
namespace ValsaZa.Model
{
    public class PACHBDataModel
    {
        public string CurrentCircle { get; set; }
        public string CurrentMode { get; set; }
        public string CurrentSection { get; set; }
        /// <summary>
        /// Properties such as DevCode, GateState, LackWater and WaterLevel have no history column,
        /// so the column list for 4354 gives their values no place in the history table.
        /// </summary>
        public string DevCode { get; set; }
        public string GateState { get; set; }
        public string HighTemp { get; set; }
        public string HighTempProtect { get; set; }
        public string HumidityDown { get; set; }
        public string HumiditySettingVal { get; set; }
        public string HumidityUp { get; set; }
        public string HumidityVal { get; set; }
        public string LackWater { get; set; }
        public string LightLevel { get; set; }
        public string LightSettingVal { get; set; }
        public string LightUnit { get; set; }
        public string LightVal { get; set; }
        public string LowTemp { get; set; }
        public string LowTempProtect { get; set; }
        public string MaxTemp { get; set; }
        public string MinTemp { get; set; }
        public string RunState { get; set; }
        /// <summary>
        /// Running and RunState are separate strings, and only RunState is a history column.
        /// </summary>
        public string Running { get; set; }
        public string TempSettingVal { get; set; }
        public string TempUnit { get; set; }
        public string TempVal { get; set; }
        public string TimeSettingVal { get; set; }
        public string TimeUnit { get; set; }
        public string TimeVal { get; set; }
        public string TotalCircles { get; set; }
        public string TotalSections { get; set; }
        public string UpdateTime { get; set; }
        public string WaterLevel { get; set; }
    }
}
