/*
 * Collects the service info records of one work order into a tracked list stored through a
 * cascading one-to-many link. It passes the snapshot and restore calls on to each item, and sets
 * its own saved and error state itself.
 */
using FieldSheet.Droid;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;

namespace FieldSheet.Models.WorkOrderDeep
{
    public class UBWorkOrderServiceInfos : RemoteDataSynchronizationTracker
    {
        /// <summary>
        /// Starts as an empty list, so Items is not null unless the setter is given null.
        /// </summary>
        private List<UBWorkOrderServiceInfo> _items = new List<UBWorkOrderServiceInfo>();

        public UBWorkOrderServiceInfos()
        {
        }

        /// <summary>
        /// Builds one UBWorkOrderServiceInfo for each DTO, in array order. A null array throws when
        /// the foreach starts.
        /// </summary>
        public UBWorkOrderServiceInfos(FieldSheet.Droid.GalrotiaMobileWorkOrderService.UBWorkOrderServiceInfoDTO[] UBServiceInfos)
        {
            foreach (FieldSheet.Droid.GalrotiaMobileWorkOrderService.UBWorkOrderServiceInfoDTO info in UBServiceInfos)
            {
                this.Items.Add(new UBWorkOrderServiceInfo(info));
            }

            IsSavedToServer = true;
        }

        /// <summary>
        /// Call this once local values have been accepted, so that later restores go back to them.
        /// An empty list only sets the saved flag.
        /// </summary>
        public void SetFromServerValuesFromCurrentValues()
        {
            IsSavedToServer = true;

            foreach (UBWorkOrderServiceInfo info in Items)
            {
                info.SetFromServerValuesFromCurrentValues();
            }
        }


        /// <summary>
        /// Each item is restored first, then this record's error text and count are cleared and it
        /// is flagged as saved.
        /// </summary>
        public void RestoreValuesFromServer()
        {
            foreach (UBWorkOrderServiceInfo info in Items)
            {
                info.RestoreValuesFromServer();
            }

            LastMobileAppError = string.Empty;
            MobileAppErrorCount = 0;
            IsSavedToServer = true;
        }

        #region Vars and Props

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<UBWorkOrderServiceInfo> Items
        {
            get { return _items; }
            // Any list assigned here replaces the whole collection and is not copied.
            set { _items = value; }
        }

        #endregion
    }
}
