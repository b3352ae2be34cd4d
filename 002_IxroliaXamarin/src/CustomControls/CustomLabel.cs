using Xamarin.Forms;

namespace Ixrolia.Xamarin.CustomControls
{
    /// <summary>
    /// The apps' label, used where a label acts as a pseudo picker.
    /// </summary>
    public class CustomLabel : Label
    {
    }
}
