using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace Ixrolia.Xamarin.Behaviors
{
    /// <summary>
    /// Lets an entry hold only a number that fits a database decimal(precision, scale): an
    /// optional minus sign, at most precision - scale digits before the decimal separator and at
    /// most scale digits after it (no separator when scale is 0). Any other input is rejected and
    /// the previous text is put back.
    /// </summary>
    public class EntryNumericPrecisionAndScaleBehavior : Behavior<Entry>
    {
        public uint DataTypePrecision { get; set; }
        public uint DataTypeScale { get; set; }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += Entry_TextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= Entry_TextChanged;
            base.OnDetachingFrom(bindable);
        }

        void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!IsValid(e.NewTextValue))
            {
                ((Entry)sender).Text = e.OldTextValue;
            }
        }

        bool IsValid(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return true;
            }
            var number = text.StartsWith("-") ? text.Substring(1) : text;
            var parts = number.Split(new[] { CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator }, System.StringSplitOptions.None);
            if (parts.Length > (DataTypeScale > 0 ? 2 : 1) || !parts.All(part => part.All(c => c >= '0' && c <= '9')))
            {
                return false;
            }
            return parts[0].Length <= (int)DataTypePrecision - (int)DataTypeScale
                && (parts.Length == 1 || parts[1].Length <= DataTypeScale);
        }
    }
}
