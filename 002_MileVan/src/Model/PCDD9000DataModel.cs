/*
 * Status snapshot of auto-properties with no logic that mixes typed and text values. dtTime is a
 * DateTime while UpdateTime is a string, and the limits appear both as the shorts TempMaxVal and
 * TempMinVal and as the string wdMax. Units come as code and name pairs, TempUnit with
 * TempUnitName and TimeUnit with TimeUnitName, which nothing keeps in step. Unlike the other
 * models it has no StationNum.
 */
using System;

namespace MileVan.Model
{
    public class PCDD9000DataModel 
    {
        /// <summary>
        /// Holds DateTime.MinValue until assigned, since DateTime is a value type and no
        /// constructor here sets it.
        /// </summary>
        public DateTime dtTime
        {
            get;
            set;
        }

        public bool bDevRunStatus
        {
            get;
            set;
        }

        public string TempVal
        {
            get;
            set;
        }

        public string TimerLen
        {
            get;
            set;
        }

        public string DevName
        {
            get;
            set;
        }

        public string TempSettingVal
        {
            get;
            set;
        }

        public string TimeSettingVal
        {
            get;
            set;
        }

        public string ProductID
        {
            get;
            set;
        }

        public string DevCode
        {
            get;
            set;
        }

        public string wdyc
        {
            get;
            set;
        }

        /// <summary>
        /// 超温报警
        /// </summary>
        public string cwbj
        {
            get;
            set;
        }

        /// <summary>
        /// 欠温报警
        /// </summary>
        public string qwbj
        {
            get;
            set;
        }

        public string dswbj
        {
            get;
            set;
        }

        public string gswbj
        {
            get;
            set;
        }

        public string mzt
        {
            get;
            set;
        }

        public string jrsc
        {
            get;
            set;
        }

        public string RunState
        {
            get;
            set;
        }

        public string TempUnit
        {
            get;
            set;
        }

        public string TimeUnit
        {
            get;
            set;
        }

        public string TempUnitName
        {
            get;
            set;
        }

        public string TimeUnitName
        {
            get;
            set;
        }

        /// <summary>
        /// TempMaxVal is a short and wdMax is a string. Setting one does not change the other, so
        /// both need assigning when both are read.
        /// </summary>
        public short TempMaxVal
        {
            get;
            set;
        }

        public string wdMax
        {
            get;
            set;
        }

        public short TempMinVal
        {
            get;
            set;
        }

        /// <summary>
        /// MultipleBit is only stored; nothing in this class applies it to TempVal or the limits.
        /// </summary>
        public short MultipleBit
        {
            get;
            set;
        }

        public string UpdateTime { get; set; }

        public object DataContext
        {
            get;
            set;
        }

        
    }
}
