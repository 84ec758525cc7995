/*
 * Converts a bool into a grid row or column size for WPF bindings: true gives an automatic size
 * that fits the content, and false gives zero pixels so the row or column takes no space.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace RALVOTRO.ControlLibraryGreen
{
    public class BooleanToGridHeighConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType,
              object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing throws if the bound value is null or not a bool.
            var para = (bool)value;
            if (para)
            {
                return GridLength.Auto;
            }
            else
            {
                return new GridLength(0, GridUnitType.Pixel);
            }
        }
        /// <summary>
        /// Only one-way bindings can use this converter, because any write back from the target
        /// throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType,
        object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
