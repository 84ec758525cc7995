/*
 * Turns a bool into visibility: true shows the element and false collapses it, freeing its layout
 * space. A non-bool value fails the cast, and ConvertBack throws, so bindings must be one-way.
 */
namespace SPO
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    public class VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool expanded = (bool)value;
            return expanded ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
