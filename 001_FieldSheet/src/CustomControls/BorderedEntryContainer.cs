using Xamarin.Forms;

namespace FieldSheet.CustomControls
{
    /// <summary>
    /// Holds one form input of the add supply page; the page's styles draw its frame.
    /// </summary>
    public class BorderedEntryContainer : ContentView
    {
    }
}
