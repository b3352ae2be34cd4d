/*
 * Turns any bound value into true when its text has a visible character; it works one way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Ixrolia.Xamarin.Converters
{
    /// <summary>
    /// true when the text is not blank.
    /// </summary>
    public class StringToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Every value goes through ToString, so the number 0 gives true, while null, "" and "
            // " give false.
            return !string.IsNullOrWhiteSpace(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
