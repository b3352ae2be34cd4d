/*
 * Turns a bound count into true where the noun takes its singular form; it works one way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Ixrolia.Xamarin.Converters
{
    /// <summary>
    /// true for a count of exactly 1 (a singular noun).
    /// </summary>
    public class IntIsZeroOrGreaterThanOneNegatedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null converts to 0 and gives false; other numeric types and enums go through
            // Convert.ToInt64 as well.
            return System.Convert.ToInt64(value) == 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
