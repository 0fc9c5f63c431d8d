/*
 * Holds one device's status snapshot as auto-properties with no logic, so values are stored
 * exactly as assigned and nothing checks or converts them. Most readings and states are strings,
 * so any scaling or formatting has to happen before assignment. Only StationNum, bDevRunStatus and
 * wdBits are numeric or boolean, and DataContext is an untyped object.
 */
namespace MileVan.Model
{
    public class P0275DataModel 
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


        public short wdBits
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

        public string rts
        {
            get;
            set;
        }

        public string bjstatus
        {
            get;
            set;
        }

        public string UpdateTime { get; set; }

        

        
    }
}
