using System;
using Xamarin.Forms;

namespace Ixrolia.Xamarin.CustomControls
{
    /// <summary>
    /// A time picker that can hold "no time" (IsTimeDefined false, shown as the placeholder).
    /// </summary>
    public class CustomTimePicker : TimePicker
    {
        /// <summary>
        /// True by default, so a picker that is only given a Time shows it.
        /// </summary>
        public static readonly BindableProperty IsTimeDefinedProperty =
            BindableProperty.Create(nameof(IsTimeDefined), typeof(bool), typeof(CustomTimePicker), true);

        public static readonly BindableProperty ShowBorderProperty =
            BindableProperty.Create(nameof(ShowBorder), typeof(bool), typeof(CustomTimePicker), true);

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(CustomTimePicker), "");

        public static readonly BindableProperty PlaceholderColorProperty =
            BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(CustomTimePicker), Color.Default);

        public bool IsTimeDefined
        {
            get { return (bool)GetValue(IsTimeDefinedProperty); }
            set { SetValue(IsTimeDefinedProperty, value); }
        }

        public bool ShowBorder
        {
            get { return (bool)GetValue(ShowBorderProperty); }
            set { SetValue(ShowBorderProperty, value); }
        }

        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        public Color PlaceholderColor
        {
            get { return (Color)GetValue(PlaceholderColorProperty); }
            set { SetValue(PlaceholderColorProperty, value); }
        }

        /// <summary>
        /// Shows the time as a 12-hour clock time ("hh:mm AM/PM") instead of in Format.
        /// </summary>
        public bool UsesDateTimeFormat { get; set; }

        /// <summary>
        /// The text the control shows for Time.
        /// </summary>
        public string FormatControl()
        {
            return DateTime.Today.Add(Time).ToString(UsesDateTimeFormat ? "hh:mm tt" : Format);
        }
    }
}
