/*
 * Holds readings as fourteen string properties. Twelve of them match the history columns for
 * device code 4353, while RunMode and UpdateTime are not in that list.
 */
namespace ValsaZa.Model
{
    public class YPXDataModel
    {
        public string CurrentCircle { get; set; }
        public string CurrentSection { get; set; }
        public string HumiditySettingVal { get; set; }
        public string HumidityVal { get; set; }
        public string LightSettingVal { get; set; }
        public string LightVal { get; set; }
        public string RunMode { get; set; }
        public string TempSettingVal { get; set; }
        public string TempVal { get; set; }
        public string TimeSettingVal { get; set; }
        public string TimeVal { get; set; }
        public string UVSettingVal { get; set; }
        public string UVVal { get; set; }
        public string UpdateTime { get; set; }
    }
}
