using Xamarin.Forms;

namespace Ixrolia.Xamarin.Behaviors
{
    /// <summary>
    /// Keeps an editor's text at no more than MaxLength characters: longer input is cut to
    /// MaxLength.
    /// </summary>
    public class EditorLengthValidator : InputLengthValidator<Editor>
    {
    }
}
