/*
 * Status snapshot of auto-properties with no logic. It groups four quantities, each with a unit
 * string, a short Bits value and string PV text, and with SV text for wd, co2 and o2 but not hd.
 * Values are stored exactly as assigned, so numeric formatting must be done by whoever fills them.
 */
namespace MileVan.Model
{
    public class P4610DataModel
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

        public string wdUnit
        {
            get;
            set;
        }

        /// <summary>
        /// Each Bits property is a short stored beside its unit and readings. Nothing here applies
        /// it to wdPV or wdSV, so any use of it happens outside this class.
        /// </summary>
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

        // 运行状态
        public string rts
        {
            get;
            set;
        }

        // 报警状态
        public string bjState
        {
            get;
            set;
        }

        /// <summary>
        /// Kept as text rather than DateTime, so its format is whatever the assigning code writes.
        /// </summary>
        public string UpdateTime { get; set; }
        

        
    }
}
