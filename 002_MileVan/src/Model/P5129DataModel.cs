/*
 * Status snapshot of auto-properties with no logic. It holds unit strings, PV and SV string pairs
 * for sd, wd and tm, and the strings crsn, rssn and resn. There are no Bits fields, so nothing
 * here carries scaling information alongside the readings. Only StationNum, bDevRunStatus and the
 * object DataContext are not strings.
 */
namespace MileVan.Model
{
    public class P5129DataModel
    {
        public string ProductID
        {
            get;
            set;
        }

        public string DevName
        {
            get;
            set;
        }

        public string DevCode
        {
            get;
            set;
        }

        public object DataContext
        {
            get;
            set;
        }

        /// <summary>
        /// A byte, so station numbers stay within 0 to 255.
        /// </summary>
        public byte StationNum
        {
            get;
            set;
        }

        public bool bDevRunStatus
        {
            get;
            set;
        }

        public string DispDataType
        {
            get;
            set;
        }

        public string sdUnit
        {
            get;
            set;
        }

        public string tmUnit
        {
            get;
            set;
        }

        public string sdPV
        {
            get;
            set;
        }

        public string sdSV
        {
            get;
            set;
        }

        public string wdPV
        {
            get;
            set;
        }

        public string wdSV
        {
            get;
            set;
        }

        public string tmPV
        {
            get;
            set;
        }

        public string tmSV
        {
            get;
            set;
        }

        public string crsn
        {
            get;
            set;
        }

        public string rssn
        {
            get;
            set;
        }

        public string resn
        {
            get;
            set;
        }

        // 运行状态
        public string rts
        {
            get;
            set;
        }

        // 报警状态
        public string bjstatus
        {
            get;
            set;
        }

        /// <summary>
        /// Text rather than DateTime, so its format is set by the assigning code.
        /// </summary>
        public string UpdateTime { get; set; }
        
        
    }
}
