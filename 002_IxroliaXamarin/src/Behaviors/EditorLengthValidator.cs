using Xamarin.Forms;

namespace Ixrolia.Xamarin.Behaviors
{
    /// <summary>
    /// Keeps an editor's text at no more than MaxLength characters: longer input is cut to
    /// MaxLength.
    /// </summary>
    public class EditorLengthValidator : Behavior<Editor>
    {
        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(EditorLengthValidator), int.MaxValue);

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        protected override void OnAttachedTo(Editor bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += Editor_TextChanged;
        }

        protected override void OnDetachingFrom(Editor bindable)
        {
            bindable.TextChanged -= Editor_TextChanged;
            base.OnDetachingFrom(bindable);
        }

        void Editor_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue != null && e.NewTextValue.Length > MaxLength)
            {
                ((Editor)sender).Text = e.NewTextValue.Substring(0, MaxLength);
            }
        }
    }
}
