/*
 * Maps a bool to a ScrollViewer scroll bar setting: true lets the bar appear when the content
 * overflows, and false disables scrolling on that axis.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;

namespace RALVOTRO.ControlLibraryGreen
{
    public class BooleanToVisibleScrollViewConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
                  object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                var para = (bool)value;
                if (para)
                    return ScrollBarVisibility.Auto;
                else
                    return ScrollBarVisibility.Disabled;
            }
            // Only null reaches this line, and it is handed back to the binding as is.
            return value;
        }
        public object ConvertBack(object value, Type targetType,
        object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
