/*
 * Holds four free-text comment lines for a utility billing work order, each with a _FromServer
 * copy. The DTO constructor fills both copies and flags the record as saved. Edits go through
 * SetProperty so bound views refresh. RestoreValuesFromServer copies the server values back into
 * the editable lines and clears the inherited error state.
 */
using FieldSheet.Droid;
using SQLite;
using Xamarin.Forms;

namespace FieldSheet.Models.WorkOrderDeep
{
    public class UBWorkOrderComments : RemoteDataSynchronizationTracker
    {
        private string _comment1;
        private string _comment2;
        private string _comment3;
        private string _comment4;

        public UBWorkOrderComments()
        {
        }

        /// <summary>
        /// Each line is copied twice, once as the editable value and once as the server snapshot.
        /// The source must not be null, because it is read without a check.
        /// </summary>
        public UBWorkOrderComments(FieldSheet.Droid.GalrotiaMobileWorkOrderService.UBWorkOrderCommentsDTO source)
        {
            this.Comment1 = source.Comment1;
            this.Comment1_FromServer = source.Comment1;
            this.Comment2 = source.Comment2;
            this.Comment2_FromServer = source.Comment2;
            this.Comment3 = source.Comment3;
            this.Comment3_FromServer = source.Comment3;
            this.Comment4 = source.Comment4;
            this.Comment4_FromServer = source.Comment4;

            // The lines match the server right after loading, so the record starts out saved.
            IsSavedToServer = true;
        }

        /// <summary>
        /// Throws away local edits to all four lines. IsMarkedForDelete is left unchanged here,
        /// unlike in Comment.RestoreValuesFromServer.
        /// </summary>
        public void RestoreValuesFromServer()
        {
            this.Comment1 = Comment1_FromServer;
            this.Comment2 = Comment2_FromServer;
            this.Comment3 = Comment3_FromServer;
            this.Comment4 = Comment4_FromServer;

            // Clearing the error text and count lets a failed upload start again from a clean
            // state.
            LastMobileAppError = string.Empty;
            MobileAppErrorCount = 0;
            IsSavedToServer = true;
        }

        #region Vars and Props
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// The setter raises change notice, while the _FromServer properties are plain and do not.
        /// </summary>
        public string Comment1
        {
            get { return _comment1; }
            set { SetProperty(ref _comment1, value, nameof(Comment1)); }
        }
        public string Comment1_FromServer { get; set; }

        public string Comment2
        {
            get { return _comment2; }
            set { SetProperty(ref _comment2, value, nameof(Comment2)); }
        }
        public string Comment2_FromServer { get; set; }

        public string Comment3
        {
            get { return _comment3; }
            set { SetProperty(ref _comment3, value, nameof(Comment3)); }
        }
        public string Comment3_FromServer { get; set; }

        public string Comment4
        {
            get { return _comment4; }
            set { SetProperty(ref _comment4, value, nameof(Comment4)); }
        }
        public string Comment4_FromServer { get; set; }

        #endregion
    }
}
