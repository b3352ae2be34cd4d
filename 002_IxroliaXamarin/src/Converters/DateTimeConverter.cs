using System;
using System.Globalization;
using Xamarin.Forms;

namespace Ixrolia.Xamarin.Converters
{
    /// <summary>
    /// A date as MM/dd/yyyy, with the time of day as well when the parameter is true; no text for a date that is not set.
    /// </summary>
    public class DateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DateTime dateTime) || dateTime == DateTime.MinValue)
            {
                return "";
            }
            var withTime = parameter is bool boolean ? boolean : string.Equals(parameter?.ToString(), bool.TrueString, StringComparison.OrdinalIgnoreCase);
            return dateTime.ToString(withTime ? "MM/dd/yyyy h:mm tt" : "MM/dd/yyyy", CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
