using Xamarin.Forms;

namespace Ixrolia.Xamarin.CustomControls
{
    /// <summary>
    /// The apps' button; platform renderers style it.
    /// </summary>
    public class CustomButton : Button
    {
    }
}
