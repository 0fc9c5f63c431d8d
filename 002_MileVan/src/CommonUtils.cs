/*
 * Holds a shared log4net logger and DataModel, a plain time-stamped record with three double
 * values.
 */
using System;
using System.Windows.Controls;
using log4net;

namespace MileVan
{
    public static class CommonUtils
    {
        public static readonly ILog log = LogManager.GetLogger("logerror");
    }
    public class DataModel
    {
        public DataModel()
        {
        }

        /// <summary>
        /// Only Date and Value1 are filled by the view code, as time and temperature.
        /// </summary>
        public DataModel( DateTime date, double value, double value1, double value2)
        {
            Date = date;
            Value = value;
            Value1 = value1;
            Value2 = value2;
        }

        public DateTime Date { get; set; }

        public double Value { get; set; }
        public double Value1 { get; set; }

        public double Value2 { get; set; }
    }

}
