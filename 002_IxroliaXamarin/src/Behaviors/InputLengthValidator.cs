/*
 * Cuts an input view's text to a bindable maximum length whenever it changes, by handling the
 * view's TextChanged between attach and detach. The class is abstract, so a subclass fixes the
 * view type.
 */
using Xamarin.Forms;

namespace Ixrolia.Xamarin.Behaviors
{
    /// <summary>
    /// Keeps an input view's text at no more than MaxLength characters: longer input is cut to
    /// MaxLength.
    /// </summary>
    public abstract class InputLengthValidator<T> : Behavior<T> where T : InputView
    {
        /// <summary>
        /// Defaults to int.MaxValue, so no text is cut until a page sets a limit.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(InputLengthValidator<T>), int.MaxValue);

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += Input_TextChanged;
        }

        protected override void OnDetachingFrom(T bindable)
        {
            bindable.TextChanged -= Input_TextChanged;
            base.OnDetachingFrom(bindable);
        }

        void Input_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Null text is skipped. For example, with MaxLength 5 a pasted "abcdefg" becomes
            // "abcde", and that assignment raises TextChanged again, which then passes this check.
            if (e.NewTextValue != null && e.NewTextValue.Length > MaxLength)
            {
                ((T)sender).Text = e.NewTextValue.Substring(0, MaxLength);
            }
        }
    }
}
