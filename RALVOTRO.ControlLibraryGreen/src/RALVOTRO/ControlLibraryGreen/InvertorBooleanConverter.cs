/*
 * Negates a bool in both directions, so a two-way binding shows the opposite of a flag and writes
 * the opposite back.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace RALVOTRO.ControlLibraryGreen
{
    public class InvertorBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
                  object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or non-bool input throws at the unboxing, in both methods.
            var para = (bool)value;
            return !para;
        }
        public object ConvertBack(object value, Type targetType,
                     object parameter, System.Globalization.CultureInfo culture)
        {
            var para = (bool)value;
            return !para;
        }
    }
}
