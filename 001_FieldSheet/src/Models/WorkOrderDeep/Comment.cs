/*
 * Holds a comment whose Date and Text can be edited, with a FromServer_ copy of each so local
 * edits can be discarded. RestoreValuesFromServer copies both copies back and resets the inherited
 * delete flag, error text, error count and saved flag.
 */
using FieldSheet.Droid;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using SQLite;
using System;

namespace FieldSheet.Models.WorkOrderDeep
{
    public class Comment : RemoteDataSynchronizationTracker
    {
        /// <summary>
        /// Starts at -1 until a server id is copied in, as the WorkOrderComment DTO constructor
        /// does.
        /// </summary>
        public int GalrotiaId { get; set; } = -1;

        public Comment()
        {
        }

        [PrimaryKey]
        public string Id { get; set; }

        public string ClerkName { get; set; }
        public DateTime Date { get; set; }
        public string Text { get; set; }
        public DateTime FromServer_Date { get; set; }
        public string FromServer_Text { get; set; }

        /// <summary>
        /// ClerkName has no server copy, so it keeps its current value.
        /// </summary>
        public void RestoreValuesFromServer()
        {
            Date = FromServer_Date;
            Text = FromServer_Text;

            IsMarkedForDelete = false;
            LastMobileAppError = string.Empty;
            MobileAppErrorCount = 0;
            IsSavedToServer = true;
        }
    }
}
