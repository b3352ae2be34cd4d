using Xamarin.Forms;

namespace Ixrolia.Xamarin.Behaviors
{
    /// <summary>
    /// Keeps an entry's text at no more than MaxLength characters: longer input is cut to
    /// MaxLength.
    /// </summary>
    public class EntryLengthValidator : Behavior<Entry>
    {
        public int MaxLength { get; set; } = int.MaxValue;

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
            if (e.NewTextValue != null && e.NewTextValue.Length > MaxLength)
            {
                ((Entry)sender).Text = e.NewTextValue.Substring(0, MaxLength);
            }
        }
    }
}
