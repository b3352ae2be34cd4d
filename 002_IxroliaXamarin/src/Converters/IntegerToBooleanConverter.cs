/*
 * Turns a bound number or enum into true when it is not zero; it works one way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Ixrolia.Xamarin.Converters
{
    /// <summary>
    /// true for a number or enum value other than 0.
    /// </summary>
    public class IntegerToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An enum converts through its underlying number, so its zero member gives false; null
            // gives false.
            return value != null && System.Convert.ToInt64(value) != 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
