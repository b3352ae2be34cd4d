/*
 * Extends SearchBar with four bindable settings. Only AutoCapitalization acts here: its change
 * callback replaces Keyboard with one built by CreateKeyboard for the chosen capitalization.
 * HideCancelText, SearchBarStyle and SearchTextDidChangeMinimumLength are only stored, for other
 * code to read.
 */
using Xamarin.Forms;

namespace Ixrolia.Xamarin.CustomControls
{
    /// <summary>
    /// A search bar with the platform look options the apps set and a keyboard capitalization
    /// choice.
    /// </summary>
    public class CustomSearchBar : SearchBar
    {
        /// <summary>
        /// Stored through SearchBarStyleProperty only; this class does not act on the style.
        /// </summary>
        public enum SearchBarStyleEnum
        {
            Default,
            Prominent,
            Minimal
        }

        public enum AutoCapitalizationEnum
        {
            None,
            Words,
            Sentences,
            Characters
        }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        public static readonly BindableProperty HideCancelTextProperty =
            BindableProperty.Create(nameof(HideCancelText), typeof(bool), typeof(CustomSearchBar), false);

        public static readonly BindableProperty SearchBarStyleProperty =
            BindableProperty.Create(nameof(SearchBarStyle), typeof(SearchBarStyleEnum), typeof(CustomSearchBar), SearchBarStyleEnum.Default);

        /// <summary>
        /// The callback runs only when the value actually changes. Until AutoCapitalization is set
        /// to something other than Sentences, the search bar keeps SearchBar's own Keyboard, and
        /// setting Sentences explicitly changes nothing.
        /// </summary>
        public static readonly BindableProperty AutoCapitalizationProperty =
            BindableProperty.Create(nameof(AutoCapitalization), typeof(AutoCapitalizationEnum), typeof(CustomSearchBar), AutoCapitalizationEnum.Sentences,
                propertyChanged: (bindable, oldValue, newValue) => ((CustomSearchBar)bindable).Keyboard = CreateKeyboard((AutoCapitalizationEnum)newValue));

        /// <summary>
        /// Defaults to 0 and is stored as given, without a range check.
        /// </summary>
        public static readonly BindableProperty SearchTextDidChangeMinimumLengthProperty =
            BindableProperty.Create(nameof(SearchTextDidChangeMinimumLength), typeof(int), typeof(CustomSearchBar), 0);

        public bool HideCancelText
        {
            get { return (bool)GetValue(HideCancelTextProperty); }
            set { SetValue(HideCancelTextProperty, value); }
        }

        public SearchBarStyleEnum SearchBarStyle
        {
            get { return (SearchBarStyleEnum)GetValue(SearchBarStyleProperty); }
            set { SetValue(SearchBarStyleProperty, value); }
        }

        public AutoCapitalizationEnum AutoCapitalization
        {
            get { return (AutoCapitalizationEnum)GetValue(AutoCapitalizationProperty); }
            set { SetValue(AutoCapitalizationProperty, value); }
        }

        public int SearchTextDidChangeMinimumLength
        {
            get { return (int)GetValue(SearchTextDidChangeMinimumLengthProperty); }
            set { SetValue(SearchTextDidChangeMinimumLengthProperty, value); }
        }

        /// <summary>
        /// Maps each choice to one capitalization flag. The default branch covers Sentences and any
        /// value cast from a number outside the enum, so it always returns a keyboard.
        /// </summary>
        static Keyboard CreateKeyboard(AutoCapitalizationEnum autoCapitalization)
        {
            switch (autoCapitalization)
            {
                case AutoCapitalizationEnum.None:
                    return Keyboard.Create(KeyboardFlags.CapitalizeNone);
                case AutoCapitalizationEnum.Words:
                    return Keyboard.Create(KeyboardFlags.CapitalizeWord);
                case AutoCapitalizationEnum.Characters:
                    return Keyboard.Create(KeyboardFlags.CapitalizeCharacter);
                default:
                    return Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            }
        }
    }
}
