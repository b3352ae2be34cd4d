using System;
using Xamarin.Forms;

namespace Ixrolia.Xamarin.CustomControls
{
    /// <summary>
    /// A date picker that can hold "no date": the date MinValue, shown as a placeholder.
    /// </summary>
    public class CustomDatePicker : DatePicker
    {
        /// <summary>
        /// The "no date" value. It equals the picker's default MinimumDate, so assigning it is
        /// never changed by the picker's range check.
        /// </summary>
        public static readonly DateTime MinValue = new DateTime(1900, 1, 1);

        public static readonly BindableProperty PlaceholderColorProperty =
            BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(CustomDatePicker), Color.Default);

        public Color PlaceholderColor
        {
            get { return (Color)GetValue(PlaceholderColorProperty); }
            set { SetValue(PlaceholderColorProperty, value); }
        }
    }
}
