/*
 * Hides the soft keyboard while the list scrolls when a bindable switch is on, by calling the
 * platform's IKeyboardUtility from DependencyService on each Scrolled event.
 */
using Ixrolia.Xamarin.Utilities;
using Xamarin.Forms;

namespace Ixrolia.Xamarin.CustomControls
{
    /// <summary>
    /// A list view that can hide the soft keyboard when the user scrolls it.
    /// </summary>
    public class CustomListView : ListView
    {
        public static readonly BindableProperty HideKeyboardOnScrollProperty =
            BindableProperty.Create(nameof(HideKeyboardOnScroll), typeof(bool), typeof(CustomListView), false);

        public CustomListView()
        {
            Scrolled += (sender, e) =>
            {
                // The switch is read on every scroll event, so it can be changed at any time.
                if (HideKeyboardOnScroll)
                {
                    // If no platform implementation is registered, Get returns null and scrolling
                    // hides nothing.
                    DependencyService.Get<IKeyboardUtility>()?.HideKeyboard();
                }
            };
        }

        public bool HideKeyboardOnScroll
        {
            get { return (bool)GetValue(HideKeyboardOnScrollProperty); }
            set { SetValue(HideKeyboardOnScrollProperty, value); }
        }
    }
}
