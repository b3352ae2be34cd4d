using Xamarin.Forms;

namespace Ixrolia.Xamarin.CustomControls
{
    /// <summary>
    /// An entry whose spell checking can be turned off (for addresses, user names and codes).
    /// </summary>
    public class CustomEntry : Entry
    {
        public static readonly BindableProperty UseSpellCheckerProperty =
            BindableProperty.Create(nameof(UseSpellChecker), typeof(bool), typeof(CustomEntry), true,
                propertyChanged: (bindable, oldValue, newValue) => ((CustomEntry)bindable).IsSpellCheckEnabled = (bool)newValue);

        public bool UseSpellChecker
        {
            get { return (bool)GetValue(UseSpellCheckerProperty); }
            set { SetValue(UseSpellCheckerProperty, value); }
        }
    }
}
