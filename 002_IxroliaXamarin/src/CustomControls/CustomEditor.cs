/*
 * Adds two bindable settings to Editor, a border switch and a maximum width. This class only
 * stores them; it does not use them itself.
 */
using Xamarin.Forms;

namespace Ixrolia.Xamarin.CustomControls
{
    /// <summary>
    /// An editor that platform renderers can draw with a border and limit in width.
    /// </summary>
    public class CustomEditor : Editor
    {
        /// <summary>
        /// Defaults to false, so no border is asked for unless a page sets it.
        /// </summary>
        public static readonly BindableProperty ShowBorderProperty =
            BindableProperty.Create(nameof(ShowBorder), typeof(bool), typeof(CustomEditor), false);

        /// <summary>
        /// Defaults to -1 and is stored as given, without a range check.
        /// </summary>
        public static readonly BindableProperty MaximumPixelWidthProperty =
            BindableProperty.Create(nameof(MaximumPixelWidth), typeof(double), typeof(CustomEditor), -1d);

        public bool ShowBorder
        {
            get { return (bool)GetValue(ShowBorderProperty); }
            set { SetValue(ShowBorderProperty, value); }
        }

        public double MaximumPixelWidth
        {
            get { return (double)GetValue(MaximumPixelWidthProperty); }
            set { SetValue(MaximumPixelWidthProperty, value); }
        }
    }
}
