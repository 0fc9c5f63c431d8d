/*
 * Status snapshot made only of auto-properties, with no logic or validation. Unlike the other
 * model classes in this namespace, bDevRunStatus is a string rather than a bool, so code that
 * checks it must compare text instead of testing a flag. There are no Bits fields here, and wdMin,
 * wdMax, sdMin and sdMax are strings like the PV and SV values, so any numeric comparison requires
 * parsing first.
 */
namespace MileVan.Model
{
    public class P1406DataModel 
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

        public byte StationNum
        {
            get;
            set;
        }

        /// <summary>
        /// Because it is a string, a new instance holds null here instead of false, so a null check
        /// is needed before comparing.
        /// </summary>
        public string bDevRunStatus
        {
            get;
            set;
        }

        public string DispDataType
        {
            get;
            set;
        }

        public string ybzt
        {
            get;
            set;
        }


        public string wdUnit
        {
            get;
            set;
        }

        /// <summary>
        /// Each minimum and maximum has its own independent setter, so nothing stops wdMin from
        /// exceeding wdMax or sdMin from exceeding sdMax.
        /// </summary>
        public string wdMin
        {
            get;
            set;
        }


        public string wdMax
        {
            get;
            set;
        }

        public string sdMin
        {
            get;
            set;
        }


        public string sdMax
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

        public string csn
        {
            get;
            set;
        }

        public string bhwdPV
        {
            get;
            set;
        }

        public string csm
        {
            get;
            set;
        }

        public string sdSelected
        {
            get;
            set;
        }

        public string tmMode
        {
            get;
            set;
        }

        public string rts
        {
            get;
            set;
        }

        public string MotorDir
        {
            get;
            set;
        }


        public string bhwdSV
        {
            get;
            set;
        }

        public string UpdateTime { get; set; }

        
    }
}
