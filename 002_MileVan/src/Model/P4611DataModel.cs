/*
 * Status snapshot holding unit and Bits pairs, PV and SV strings, open-state strings, a split
 * booking date and many separate status strings, all as auto-properties with no logic. Nothing
 * validates ranges or keeps related properties in step, so each value is stored exactly as the
 * filling code assigns it. Apart from StationNum, bDevRunStatus, the four Bits shorts, the five
 * iBooking shorts and the object DataContext, every property is a string that starts as null.
 */
namespace MileVan.Model
{
    public class P4611DataModel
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

        /// <summary>
        /// Typed as object, so readers must cast it back to whatever type was stored.
        /// </summary>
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

        public string wdUnit
        {
            get;
            set;
        }

        public short wdBits
        {
            get;
            set;
        }

        public string co2Unit
        {
            get;
            set;
        }

        public short co2Bits
        {
            get;
            set;
        }

        public string o2Unit
        {
            get;
            set;
        }

        public short o2Bits
        {
            get;
            set;
        }

        public string hdUnit
        {
            get;
            set;
        }

        public short hdBits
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

        public string co2PV
        {
            get;
            set;
        }

        public string co2SV
        {
            get;
            set;
        }

        public string o2PV
        {
            get;
            set;
        }

        public string o2SV
        {
            get;
            set;
        }

        public string hdPV
        {
            get;
            set;
        }

        /// <summary>
        /// Two time pairs coexist: tmHPV and tmMPV with tmHSV and tmMSV, and separately tmPV and
        /// tmSV further down. Nothing derives one pair from the other, so each has to be assigned
        /// on its own.
        /// </summary>
        public string tmHPV
        {
            get;
            set;
        }

        public string tmMPV
        {
            get;
            set;
        }

        public string tmHSV
        {
            get;
            set;
        }

        public string tmMSV
        {
            get;
            set;
        }

        public string rts
        {
            get;
            set;
        }

        public string crm
        {
            get;
            set;
        }

        /// <summary>
        /// csnPV, ccnPV, csnSV and ccnSV are independent strings, and no link between a PV and its
        /// SV is kept.
        /// </summary>
        public string csnPV
        {
            get;
            set;
        }

        public string ccnPV
        {
            get;
            set;
        }

        public string csnSV
        {
            get;
            set;
        }

        public string ccnSV
        {
            get;
            set;
        }

        public string zmOpen
        {
            get;
            set;
        }

        public string mjOpen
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

        public string bkOpen
        {
            get;
            set;
        }

        /// <summary>
        /// btime is a string that is independent of the five iBooking shorts, so setting either
        /// form leaves the other untouched.
        /// </summary>
        public string btime
        {
            get;
            set;
        }

        /// <summary>
        /// A short has room for a four-digit year. No property here is range-checked, so a month of
        /// 13 or a minute of 75 is stored as given.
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

        public string bjstatus
        {
            get;
            set;
        }

        /// <summary>
        /// From here on, each status is its own string rather than a bit of one value, so bjstatus
        /// is not recomputed when any of them changes.
        /// </summary>
        public string zwyc
        {
            get;
            set;
        }
        public string mwyc
        {
            get;
            set;
        }
        public string zwcwbj
        {
            get;
            set;
        }
        public string zwqwbj
        {
            get;
            set;
        }
        public string kmbj
        {
            get;
            set;
        }
        public string mwcwbj
        {
            get;
            set;
        }
        public string hjwdyc
        {
            get;
            set;
        }
        public string glmkgz
        {
            get;
            set;
        }
        public string dz
        {
            get;
            set;
        }
        public string hecw
        {
            get;
            set;
        }
        public string mxqy
        {
            get;
            set;
        }
        public string mxgy
        {
            get;
            set;
        }
        public string djtxcw
        {
            get;
            set;
        }
        public string zmzt
        {
            get;
            set;
        }
        public string mjzt
        {
            get;
            set;
        }



        /// <summary>
        /// As a string it carries no DateTime kind, and its format depends on the assigning code.
        /// </summary>
        public string UpdateTime { get; set; }

        
    }
}
