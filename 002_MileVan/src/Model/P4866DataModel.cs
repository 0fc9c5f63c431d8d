/*
 * Status snapshot of auto-properties with no logic. Two PV readings share one wdSV, a second
 * quantity has its own unit, Bits, PV and SV, and a booking moment is split into five shorts
 * beside the string btime. Everything is stored exactly as assigned, with no range checks and no
 * link between related fields. Only StationNum, bDevRunStatus, ylBits, the iBooking shorts and
 * DataContext are not strings.
 */
namespace MileVan.Model
{
    public class P4866DataModel 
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

        public string ybTime
        {
            get;
            set;
        }

        public string tmUnit
        {
            get;
            set;
        }

        public string ylUnit
        {
            get;
            set;
        }

        /// <summary>
        /// wdMax and wdMin are strings, so any comparison with the PV readings requires parsing
        /// them first.
        /// </summary>
        public string wdMax
        {
            get;
            set;
        }

        public string wdMin
        {
            get;
            set;
        }

        /// <summary>
        /// wd1PV and wd2PV share the single wdSV below, and this class keeps no relation among the
        /// three strings.
        /// </summary>
        public string wd1PV
        {
            get;
            set;
        }

        public string wd2PV
        {
            get;
            set;
        }

        public string wdSV
        {
            get;
            set;
        }

        public string ylPV
        {
            get;
            set;
        }

        public string ylSV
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

        public string ccn
        {
            get;
            set;
        }

        public string rts
        {
            get;
            set;
        }


        public string btime
        {
            get;
            set;
        }

        public string crm
        {
            get;
            set;
        }

        public string crs
        {
            get;
            set;
        }

        public string ctcn
        {
            get;
            set;
        }

        public string ctsn
        {
            get;
            set;
        }

        /// <summary>
        /// ylBits is the only Bits field here and sits apart from ylUnit, ylPV and ylSV. Nothing in
        /// the class applies it to those strings.
        /// </summary>
        public short ylBits
        {
            get;
            set;
        }

        /// <summary>
        /// These five shorts have no range checks, so values such as month 0 or hour 25 are stored
        /// unchanged, and btime is not derived from them.
        /// </summary>
        public short iBookingYear
        {
            get;
            set;
        }

        public short iBookingMonth
        {
            get;
            set;
        }

        public short iBookingDay
        {
            get;
            set;
        }

        public short iBookingHour
        {
            get;
            set;
        }

        public short iBookingMin
        {
            get;
            set;
        }

        /// <summary>
        /// Each status from here down is a separate string, so setting one leaves the others
        /// untouched.
        /// </summary>
        public string wd1yc
        {
            get;
            set;
        }

        public string wd2yc
        {
            get;
            set;
        }

        public string wd1spc
        {
            get;
            set;
        }

        public string wd1xpc
        {
            get;
            set;
        }

        public string wd2spc
        {
            get;
            set;
        }

        public string wd2xpc
        {
            get;
            set;
        }

        public string ylyc
        {
            get;
            set;
        }

        public string ylbj
        {
            get;
            set;
        }


        public string UpdateTime { get; set; }
    }
}
