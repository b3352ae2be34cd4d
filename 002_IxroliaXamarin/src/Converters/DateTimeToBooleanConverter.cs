/*
 * Turns a bound date into whether it is set, with DateTime.MinValue as the unset mark; it works
 * one way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Ixrolia.Xamarin.Converters
{
    /// <summary>
    /// true for a date that is set (not DateTime.MinValue).
    /// </summary>
    public class DateTimeToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and values of any other type also give false.
            return value is DateTime dateTime && dateTime != DateTime.MinValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
