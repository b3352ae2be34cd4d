using Xamarin.Forms;

namespace Ixrolia.Xamarin.Behaviors
{
    /// <summary>
    /// Keeps an entry's text at no more than MaxLength characters: longer input is cut to
    /// MaxLength.
    /// </summary>
    public class EntryLengthValidator : InputLengthValidator<Entry>
    {
    }
}
