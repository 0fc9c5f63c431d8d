/*
 * Plain property bag with no behavior: every member is an auto-property with a public getter and
 * setter, and nothing checks or converts what is assigned. Apart from StationNum (byte), the run
 * flag (bool), DataContext (object) and the Int16 fields, values are held as strings, so any
 * numeric formatting has to happen before they are stored.
 */
using ValsaZa;
using System;
using MileVan.Model;
using System.Windows;
namespace MileVan.ProductProtocol
{
    public class P5130DataModel
    {
        public string ProductID { get; set; }
        public string DevName { get; set; }
        public string DevCode { get; set; }
        /// <summary>
        /// Typed as object, so any value can be attached and readers must cast it to use it.
        /// </summary>
        public object DataContext { get; set; }

        /// <summary>
        /// 台位数
        /// </summary>
        public byte StationNum { get; set; }
        public bool bDevRunStatus { get; set; }

        /// <summary>
        /// 展示的数据名称(相对湿度、用户自定义)
        /// </summary>
        public string DispDataType { get; set; }
        /// <summary>
        /// Kept as Int16 numbers, unlike the readings below, which are text.
        /// </summary>
        public Int16 sdBits { get; set; }
        public Int16 wdBits { get; set; }
        public string wdUnit { get; set; }

        /// <summary>
        /// 配置值
        /// </summary>
        /// 实时值

        public string wdMax { get; set; }
        public string wdMin { get; set; }
        public string sdMax { get; set; }
        public string sdMin { get; set; }
        public string wdPV { get; set; }
        public string wdSV { get; set; }
        public string sdPV { get; set; }
        public string sdSV { get; set; }
        public string tmHPV { get; set; }
        public string tmMPV { get; set; }
        public string tmHSV { get; set; }
        public string tmMSV { get; set; }
        public string rts { get; set; }
        public string crm { get; set; }
        public string csnPV { get; set; }

        public string ccnPV { get; set; }
        public string csnSV { get; set; }

        public string ccnSV { get; set; }

        public string zmOpen { get; set; }
        public string mjOpen { get; set; }
        public string tmPV { get; set; }
        public string tmSV { get; set; }

        public string bkOpen { get; set; }
        public string btime { get; set; }

        /// <summary>
        /// The booking date and time are split into separate Int16 parts; nothing here checks that
        /// they form a valid date, and the btime string is not kept in step with them.
        /// </summary>
        public Int16 iBookingYear { get; set; }
        public Int16 iBookingMonth { get; set; }
        public Int16 iBookingDay { get; set; }
        public Int16 iBookingHour { get; set; }
        public Int16 iBookingMin { get; set; }
        public string bjstatus { get; set; }

        public string operatelog { get; set; }
        public string zwyc { get; set; }
        public string mwyc { get; set; }
        public string zwcwbj { get; set; }
        public string zwqwbj { get; set; }
        public string kmbj { get; set; }
        public string mwcwbj { get; set; }

        public string hjwdyc { get; set; }
        public string glmkgz { get; set; }
        public string dz { get; set; }
        public string hecw { get; set; }
        public string mxqy { get; set; }
        public string mxgy { get; set; }
        public string djtxcw { get; set; }
        public string zmzt { get; set; }
        public string mjzt { get; set; }
        /// <summary>
        /// Held as text, so its format is whatever the writer chose; nothing in this class parses
        /// it.
        /// </summary>
        public string UpdateTime { get; set; }
    }
   
}
