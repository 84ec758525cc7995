/*
 * Inverts a bool into a Visibility: false shows the element, and true hides it while keeping its
 * layout space, because it returns Hidden and not Collapsed.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace RALVOTRO.ControlLibraryGreen
{
    //Преобразование Bool в Visibility + инвертирование
    public class InvertorBoolAndVisibilityConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType,
                  object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or non-bool value makes the unboxing throw.
            var para = (bool)value;
            if (!para)
                return Visibility.Visible;
            else
                return Visibility.Hidden;
        }
        public object ConvertBack(object value, Type targetType,
        object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
