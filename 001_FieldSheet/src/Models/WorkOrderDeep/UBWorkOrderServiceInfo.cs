/*
 * Links one utility billing service to a work order, together with two pairs of meter records,
 * Read and Other. Each pair has a UBServiceMeter holding the previous values and a
 * UBWorkOrderServiceMeter for the work order. All of these are stored through cascading one-to-one
 * links. Restoring and snapshotting server values are passed on only to the two work-order meters.
 * The parent UBWorkOrderServiceInfos holds many of these records through
 * UBWorkOrderServiceInfosId.
 */
using FieldSheet.Droid;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace FieldSheet.Models.WorkOrderDeep
{
    public class UBWorkOrderServiceInfo
    {
        private UBWorkOrderServiceInfos _ubWorkOrderServiceInfos;

        /// <summary>
        /// Starts as a new empty UBService, so it is not null after the parameterless constructor.
        /// The DTO constructor replaces it.
        /// </summary>
        [OneToOne("UBServiceId", null, CascadeOperations = CascadeOperation.All)]
        public UBService UBService { get; set; } = new UBService();
        public UBWorkOrderServiceInfo()
        {
        }

        public UBWorkOrderServiceInfo(UBWorkOrderServiceInfoDTO source)
        {
            // The source must not be null. The meter constructors called below are given the DTO's
            // meter fields as they are.
            this.UBService = new UBService(source.UBService);
            this.IsPrimary = source.IsPrimary;
            // UBServiceMeter accepts a null DTO, so a missing meter still gives a non-null, empty
            // record.
            this.ReadServiceMeter = new UBServiceMeter(source.ReadServiceMeter);
            this.ReadWorkOrderServiceMeter = new UBWorkOrderServiceMeter(source.ReadWorkOrderServiceMeter);
            this.OtherServiceMeter = new UBServiceMeter(source.OtherServiceMeter);
            this.OtherWorkOrderServiceMeter = new UBWorkOrderServiceMeter(source.OtherWorkOrderServiceMeter);
        }

        /// <summary>
        /// Both work-order meters must be set, or a NullReferenceException is thrown. They are
        /// after the DTO constructor, but not after the parameterless one until they are loaded.
        /// The UBServiceMeter records have no restore step.
        /// </summary>
        public void RestoreValuesFromServer()
        {
            ReadWorkOrderServiceMeter.RestoreValuesFromServer();
            OtherWorkOrderServiceMeter.RestoreValuesFromServer();
        }

        #region Vars and Props

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public bool IsPrimary { get; set; }

        [ForeignKey(typeof(UBService))]
        public int UBServiceId { get; set; }

        [ForeignKey(typeof(UBServiceMeter))]
        public int ReadServiceMeterId { get; set; }
        /// <summary>
        /// The Read pair and the Other pair each use their own key properties, so the four links do
        /// not share a column.
        /// </summary>
        [OneToOne("ReadServiceMeterId", null, CascadeOperations = CascadeOperation.All)]
        public UBServiceMeter ReadServiceMeter { get; set; }

        [ForeignKey(typeof(UBWorkOrderServiceMeter))]
        public int ReadWorkOrderServiceMeterId { get; set; }
        [OneToOne("ReadWorkOrderServiceMeterId", null, CascadeOperations = CascadeOperation.All)]
        public UBWorkOrderServiceMeter ReadWorkOrderServiceMeter { get; set; }


        [ForeignKey(typeof(UBServiceMeter))]
        public int OtherServiceMeterId { get; set; }
        [OneToOne("OtherServiceMeterId", null, CascadeOperations = CascadeOperation.All)]
        public UBServiceMeter OtherServiceMeter { get; set; }

        [ForeignKey(typeof(UBWorkOrderServiceMeter))]
        public int OtherWorkOrderServiceMeterId { get; set; }
        [OneToOne("OtherWorkOrderServiceMeterId", null, CascadeOperations = CascadeOperation.All)]
        public UBWorkOrderServiceMeter OtherWorkOrderServiceMeter { get; set; }

        /// <summary>
        /// This is the opposite of RestoreValuesFromServer: the current meter values become the new
        /// server snapshot. The same non-null rule applies.
        /// </summary>
        public void SetFromServerValuesFromCurrentValues()
        {
            ReadWorkOrderServiceMeter.SetFromServerValuesFromCurrentValues();
            OtherWorkOrderServiceMeter.SetFromServerValuesFromCurrentValues();
        }

        [ForeignKey(typeof(UBWorkOrderServiceInfos))]
        public int UBWorkOrderServiceInfosId { get; set; }

        /// <summary>
        /// Unlike the tracked records, the setter does not set a Parent, since this class does not
        /// derive from RemoteDataSynchronizationTracker.
        /// </summary>
        [ManyToOne]
        public UBWorkOrderServiceInfos UBWorkOrderServiceInfos
        {
            get { return _ubWorkOrderServiceInfos; }
            set
            {
                _ubWorkOrderServiceInfos = value;
            }
        }
        #endregion
    }
}
