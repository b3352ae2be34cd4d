using Xamarin.Forms;

namespace Ixrolia.Xamarin.CustomControls
{
    /// <summary>
    /// The apps' picker; platform renderers style it.
    /// </summary>
    public class CustomPicker : Picker
    {
    }
}
