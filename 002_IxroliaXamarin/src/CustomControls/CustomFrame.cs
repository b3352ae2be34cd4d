using Xamarin.Forms;

namespace Ixrolia.Xamarin.CustomControls
{
    /// <summary>
    /// A card that remembers whether it is shown for editing.
    /// </summary>
    public class CustomFrame : Frame
    {
        /// <summary>
        /// Off and on. The page parts name the two states differently; the names of one state
        /// share its value, so a state passed from one part is understood by the others.
        /// </summary>
        public enum EditModeEnum
        {
            Disabled = 0,
            NoEdit = 0,
            NotEditable = 0,
            Editing = 0,
            Enabled = 1,
            Edit = 1,
            Editable = 1
        }

        public EditModeEnum EditMode { get; set; }
    }
}
