/*
 * Turns a bound count into true where the noun takes its plural, for choosing between singular and
 * plural labels; one way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Ixrolia.Xamarin.Converters
{
    /// <summary>
    /// true for counts that take a plural noun: 0, 2, 3, ...
    /// </summary>
    public class IntIsZeroOrGreaterThanOneConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Convert.ToInt64 takes any numeric or enum value and turns null into 0, so null gives
            // true; a negative count such as -1 gives false.
            var count = System.Convert.ToInt64(value);
            return count == 0 || count > 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
