/*
 * Adds a bindable tint colour to ToolbarItem, white unless a page sets another. This class only
 * stores it for the code that draws the icon.
 */
using Xamarin.Forms;

namespace Ixrolia.Xamarin.CustomControls
{
    /// <summary>
    /// A toolbar item whose icon is tinted.
    /// </summary>
    public class CustomToolbarItem : ToolbarItem
    {
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(CustomToolbarItem), Color.White);

        public Color TintColor
        {
            get { return (Color)GetValue(TintColorProperty); }
            set { SetValue(TintColorProperty, value); }
        }
    }
}
