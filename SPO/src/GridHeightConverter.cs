/*
 * Maps a bool to a grid row or column size: true gives Auto sizing and false gives zero pixels,
 * collapsing it. ConvertBack throws, so only one-way bindings work.
 */
namespace SPO
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    public class GridHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool expanded = (bool)value;
            return expanded ? GridLength.Auto : new GridLength(0, GridUnitType.Pixel);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
