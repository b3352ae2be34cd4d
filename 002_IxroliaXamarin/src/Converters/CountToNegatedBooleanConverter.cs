/*
 * Turns a bound collection into true when it yields no item, for showing a view only on an empty
 * list; it works one way only.
 */
using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace Ixrolia.Xamarin.Converters
{
    /// <summary>
    /// true when the collection is empty or missing.
    /// </summary>
    public class CountToNegatedBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the first MoveNext is taken, so nothing is counted; null or a non-enumerable
            // value counts as empty, and a string counts by its characters.
            return !(value is IEnumerable enumerable && enumerable.GetEnumerator().MoveNext());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
