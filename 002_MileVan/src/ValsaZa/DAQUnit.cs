/*
 * Holds a settable list of column index strings in one property.
 */
using System.Collections.Generic;

namespace ValsaZa
{
    public class DAQUnit
    {
        public List<string> lstColumnIndex { get; set; }
    }
}
