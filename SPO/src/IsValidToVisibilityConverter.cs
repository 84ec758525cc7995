/*
 * Inverts a bool into visibility: true collapses the bound element and false shows it. A non-bool
 * value makes the cast throw, and ConvertBack throws, so bindings must be one-way.
 */
namespace SPO
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    public class IsValidToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isValid = (bool)value;
            return isValid ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
