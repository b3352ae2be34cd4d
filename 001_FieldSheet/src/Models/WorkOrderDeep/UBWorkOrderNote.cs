/*
 * Holds one text note for a utility billing work order, with a Text_FromServer copy.
 * RestoreValuesFromServer uses that copy to undo local edits and clear the inherited error state.
 */
using FieldSheet.Droid;
using SQLite;
using Xamarin.Forms;

namespace FieldSheet.Models.WorkOrderDeep
{
    public class UBWorkOrderNote : RemoteDataSynchronizationTracker
    {
        private string _text;

        public UBWorkOrderNote()
        {
        }

        /// <summary>
        /// The text is copied into both the editable value and the server snapshot, and the note
        /// starts as saved. The source must not be null.
        /// </summary>
        public UBWorkOrderNote(FieldSheet.Droid.GalrotiaMobileWorkOrderService.UBWorkOrderNoteDTO source)
        {
            this.Text = source.Text;
            this.Text_FromServer = source.Text;

            IsSavedToServer = true;
        }

        /// <summary>
        /// Restores only the text. IsMarkedForDelete is left as it is.
        /// </summary>
        public void RestoreValuesFromServer()
        {
            this.Text = Text_FromServer;

            LastMobileAppError = string.Empty;
            MobileAppErrorCount = 0;
            IsSavedToServer = true;
        }

        #region Vars and Props
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string Text
        {
            get { return _text; }
            set { SetProperty(ref _text, value, nameof(Text)); }
        }
        public string Text_FromServer { get; set; }
        #endregion

    }
}
