/*
 * A WPF binding converter that turns a Color into a new SolidColorBrush, for one-way bindings
 * only.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace Abt.Controls.SciChart.Common
{
    public class ColorToBrushConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws if the bound value is null or not a Color.
            var color = (Color)value;
            var brush = new SolidColorBrush(color);
            return brush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Reverse conversion is refused, so a TwoWay binding that writes back through this
            // converter fails.
            throw new NotSupportedException();
        }

        #endregion
    }
}
