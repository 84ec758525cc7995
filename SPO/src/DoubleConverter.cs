/*
 * Multi-binding converter that formats a numeric string for display according to a NumberFormat
 * value. On the way back it reparses edited text, always pairing the text with NumberFormat.None.
 */
namespace SPO
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    public class DoubleConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // An empty string or a missing format is returned unchanged, so nothing is
                // formatted until both bound values are present.
                if (string.IsNullOrEmpty((string)value[0]) || (value[1] == null))
                {
                    return value[0];
                }
                NumberFormat format = (NumberFormat)value[1];
                switch (format)
                {
                    case NumberFormat.Integer:
                        // Group separators with no decimals. With comma groups and point decimals,
                        // "1234567.8" shows as 1,234,568. Zero, including text that failed to
                        // parse, shows as an empty string.
                        return string.Format(culture, "{0:#,###}", CodeStringToDouble((string)value[0]));

                    case NumberFormat.Float:
                        // At most two decimals are kept, so 1234.5 shows as 1,234.5.
                        return string.Format(culture, "{0:#,###.##}", CodeStringToDouble((string)value[0]));

                    default:
                        return value[0];
                }
            }
            return value;
        }

        private decimal CodeStringToDouble(string value)
        {
            decimal num = 0M;
            // Parses with the current culture, not the converter's culture argument; text that
            // fails to parse yields 0.
            if (decimal.TryParse(value, out num))
            {
                return num;
            }
            return num;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return new object[] { null, NumberFormat.None };
            }
            string s = (string)value;
            // Strings of three or fewer characters come back unchanged.
            if (s.Length > 0x3)
            {
                decimal num;
                // Text ending in a comma is returned as typed. Otherwise a parsable value is
                // rewritten in current-culture form.
                if (!s.EndsWith(",") && decimal.TryParse(s, out num))
                {
                    return new object[] { string.Format(CultureInfo.CurrentCulture, "{0}", num), NumberFormat.None };
                }
                return new object[] { value, NumberFormat.None };
            }
            return new object[] { value, NumberFormat.None };
        }
    }
}
