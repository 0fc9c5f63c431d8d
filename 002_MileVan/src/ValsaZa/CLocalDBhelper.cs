/*
 * Builds the CREATE TABLE statement for a product's history table from a fixed map of device code
 * to space-separated column names. Every table starts with a SampTime column, and each mapped name
 * is added after it as a TEXT column, so all history values are stored as text. The device code
 * only selects the column list, while the product ID names the table as [productID-hdtable].
 */
using System.Collections.Generic;

namespace ValsaZa
{
    /// <summary>
    /// 本地数据库语句
    /// </summary>
    public class CLocalDBhelper
    {
        // 历史数据表的数据列：有历史插入语句的产品按其插入语句，其余按其界面显示的数据
        private static readonly Dictionary<string, string> mHDataColumns = new Dictionary<string, string>
        {
            { "4608", "TempUnit CO2Unit TimeUnit TempDigtalBit CO2DigtalBit MaxTemp MinTemp MaxCO2 MinCO2 TempVal CO2Val TimerVal TempSettingVal CO2SettingVal TimeSettingVal" },
            { "5122", "TempUnit MTemp STemp MSpeed SSpeed curSectionID TotalSections RunTimeH RunTimeM SRunTimeH SRunTimeM RunMode" },
            { "5377", "TempVal TimerVal AidTemp TempSettingVal TimerSettingVal CurrentSection CurrentCircle TotalSections TotalCircles RunMode" },
            { "5125", "PressVal TempVal SpeedVal TempVal2 TempSettingVal SpeedSettingVal TimerVal TimerSettingVal" },
            { "4354", "MaxTemp MinTemp TempUnit LightUnit TempVal TempSettingVal HumidityVal HumiditySettingVal LightVal LightSettingVal TimeUnit TimeVal TimeSettingVal RunState CurrentSection CurrentCircle CurrentMode TotalSections TotalCircles bLightEnable" },
            { "0256", "TempVal TempSettingVal TimerLen TimeSettingVal" },
            { "0257", "TempVal TempSettingVal TimerLen TimeSettingVal CurrentCicleNum CurrentSectionNum" },
            { "0273", "TempVal TempSettingVal TimerLen TimeSettingVal CurrentCicleNum CurrentSectionNum" },
            { "4353", "TempVal TempSettingVal HumidityVal HumiditySettingVal LightVal LightSettingVal UVVal UVSettingVal TimeVal TimeSettingVal CurrentCircle CurrentSection" },
            { "4352", "TempVal TempSettingVal HumidityVal HumiditySettingVal LightVal LightSettingVal TimeVal TimeSettingVal RunMode CurrentCircle CurrentSection" },
            { "4355", "TempVal TempSettingVal HumidityVal HumiditySettingVal LightVal LightSettingVal TimeVal TimeSettingVal RunMode CurrentCircle CurrentSection" },
            { "4609", "TempVal CO2Val SDVal TempSettingVal CO2SettingVal Running WarnState" },
            { "0048", "TempVal MJVal DYVal" },
            { "5248", "SpeedPV TotalRunTime curXZZT TempPV DWSMode SpeedDir SpeedSV TotalTimingTime ForwardTime PauseTime ReversingTime" },
            { "0258", "TempVal TempSettingVal TimerLen TimeSettingVal RunState" },
            { "0272", "wdPV wdSV tmPV tmSV rts ctsn csn" },
            { "0274", "wdPV wdSV tmPV tmSV bjstatus rts csn" },
            { "5126", "wdPV wdSV sdPV sdSV bhwdPV bhwdSV tmPV tmSV rts MotorDir csn" },
            { "0276", "wdPV wdSV tmPV tmSV bjState ctsn csn" },
            { "4610", "wdPV wdSV co2PV co2SV o2PV o2SV hdPV rts bjState" },
            { "4866", "wd1PV wd2PV wdSV" },
            { "0275", "wdPV wdSV rts bjstatus" },
            { "5129", "sdPV sdSV wdPV wdSV tmPV tmSV crsn rts bjstatus" },
            { "5130", "sdPV sdSV wdPV wdSV rts bjstatus" },
            { "4611", "wdPV wdSV co2PV" },
        };

        /// <summary>
        /// 历史数据表 [产品ID-hdtable] 的建表语句
        /// </summary>
        public static string GetHDataCreateSQL(string devCode, string productID)
        {
            // An unmapped device code leaves this empty, producing a table with SampTime alone
            // rather than an error.
            string columns = "";
            if (mHDataColumns.ContainsKey(devCode))
            {
                // Names are split on single spaces, so a doubled or trailing space in a map string
                // would add an entry with no name. For code 0256 and product P1 the result is
                // CREATE TABLE [P1-hdtable] (SampTime TEXT, TempVal TEXT, TempSettingVal TEXT,
                // TimerLen TEXT, TimeSettingVal TEXT).
                foreach (string column in mHDataColumns[devCode].Split(' '))
                    columns += ", " + column + " TEXT";
            }
            // Doubling any ] keeps the bracketed identifier closed where intended, so A]B becomes
            // [A]]B-hdtable]; a null product ID throws here.
            return string.Format("CREATE TABLE [{0}-hdtable] (SampTime TEXT{1})", productID.Replace("]", "]]"), columns);
        }
    }
}
