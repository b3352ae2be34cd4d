/*
 * Keeps an editable copy and a server snapshot of the read values for one service meter. The DTO
 * constructor fills each working property and its _FromServer twin from the same source value, and
 * builds two separate UBWorkOrderMeter objects from the same DTO meter. RestoreValuesFromServer
 * copies the snapshots back onto the working values and clears override codes and flags, which
 * discards edits. SetFromServerValuesFromCurrentValues does the reverse and makes the current
 * values the new baseline. Working properties go through SetProperty, while the snapshots are
 * plain auto-properties that never call it.
 */
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace FieldSheet.Models.WorkOrderDeep
{
    public class UBWorkOrderServiceMeter : Ixrolia.Xamarin.Models.NotifyPropertyChangedBase
    {
        public enum ReadOrOtherEnum
        {
            Read,
            Other
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Both keys point at UBWorkOrderMeter rows: this one at the working meter, the next one at
        /// the snapshot meter.
        /// </summary>
        [ForeignKey(typeof(UBWorkOrderMeter))]
        public int UBWorkOrderMeterId { get; set; }

        [ForeignKey(typeof(UBWorkOrderMeter))]
        public int UBWorkOrderMeterId_FromServer { get; set; }

        private bool? _doPostReadToServer;
        /// <summary>
        /// Null means no choice has been made. The DTO constructor and RestoreValuesFromServer both
        /// reset it to null, and SetFromServerValuesFromCurrentValues leaves it alone.
        /// </summary>
        public bool? DoPostReadToServer
        {
            get { return _doPostReadToServer; }
            set { SetProperty(ref _doPostReadToServer, value); }
        }

        /// <summary>
        /// CascadeOperation.All makes SQLite-Net Extensions read, insert and delete this meter
        /// together with the owning row.
        /// </summary>
        [OneToOne(nameof(UBWorkOrderMeterId), CascadeOperations = CascadeOperation.All)]
        public UBWorkOrderMeter UBWorkOrderMeter { get; set; } = new UBWorkOrderMeter();

        /// <summary>
        /// Both meters start as new empty objects, so the Clone calls in the restore and snapshot
        /// methods have a target even on a default-constructed instance.
        /// </summary>
        [OneToOne(nameof(UBWorkOrderMeterId_FromServer), CascadeOperations = CascadeOperation.All)]
        public UBWorkOrderMeter UBWorkOrderMeter_FromServer { get; set; } = new UBWorkOrderMeter();

        private int _reading;
        public int Reading
        {
            get { return _reading; }
            set { SetProperty(ref _reading, value); }
        }
        /// <summary>
        /// Snapshot twins like this one hold the value last received from the server or last
        /// accepted by SetFromServerValuesFromCurrentValues.
        /// </summary>
        public int Reading_FromServer { get; set; }
        /// <summary>
        /// This and the other two new-meter override codes have no snapshot.
        /// RestoreValuesFromServer resets each to an empty string, and the snapshot method leaves
        /// them unchanged.
        /// </summary>
        public string ReadingOverrideCode { get; set; }

        public double _demand;
        public double Demand
        {
            get { return _demand; }
            set { SetProperty(ref _demand, value); }
        }

        public double Demand_FromServer { get; set; }
        public string DemandOverrideCode { get; set; }

        public double _KVARH;
        public double KVARH
        {
            get { return _KVARH; }
            set { SetProperty(ref _KVARH, value); }
        }
        public double KVARH_FromServer { get; set; }
        public string KVARHOverrideCode { get; set; }

        public DateTime _readDate;
        public DateTime ReadDate
        {
            get { return _readDate; }
            // Any date in the year 1900 is stored as DateTime.MinValue, not just midnight on the
            // first day of that year. DateTimeNullIsGreaterThanComparer treats MinValue as empty
            // and sorts it last. For example, a date in mid-1900 becomes MinValue, while a date in
            // 1901 is stored as given.
            set
            {
                // Mitigate scenario where webserver sends 1900-01-01 00:00:00 for a timestamp
                if (value.Year == 1900)
                {
                    SetProperty(ref _readDate, DateTime.MinValue);
                }
                else
                {
                    SetProperty(ref _readDate, value);
                }
            }
        }
        /// <summary>
        /// The constructor writes the raw DTO date here, so this can still hold a 1900 date.
        /// Restoring passes it through the ReadDate setter, which maps it to MinValue again.
        /// </summary>
        public DateTime ReadDate_FromServer { get; set; }

        public string _reasonCode;
        public string ReasonCode
        {
            get { return _reasonCode; }
            set { SetProperty(ref _reasonCode, value); }
        }
        public string ReasonCode_FromServer { get; set; }

        public string _reasonDescription;
        public string ReasonDescription
        {
            get { return _reasonDescription; }
            set { SetProperty(ref _reasonDescription, value); }
        }
        public string ReasonDescription_FromServer { get; set; }

        private string _remoteId;
        public string RemoteId
        {
            get { return _remoteId; }
            set { SetProperty(ref _remoteId, value); }
        }
        public string RemoteId_FromServer { get; set; }

        public string _serviceStatusCode;
        public string ServiceStatusCode
        {
            get { return _serviceStatusCode; }
            set { SetProperty(ref _serviceStatusCode, value); }
        }
        public string ServiceStatusCode_FromServer { get; set; }

        public string _serviceStatusDescription;
        public string ServiceStatusDescription
        {
            get { return _serviceStatusDescription; }
            set { SetProperty(ref _serviceStatusDescription, value); }
        }
        public string ServiceStatusDescription_FromServer { get; set; }

        private string _serviceComment;
        public string ServiceComment
        {
            get { return _serviceComment; }
            set { SetProperty(ref _serviceComment, value); }
        }
        public string ServiceComment_FromServer { get; set; }

        public string _route;
        public string Route
        {
            get { return _route; }
            set { SetProperty(ref _route, value); }
        }
        public string Route_FromServer { get; set; }

        public int _readSequence;
        public int ReadSequence
        {
            get { return _readSequence; }
            set { SetProperty(ref _readSequence, value); }
        }
        public int ReadSequence_FromServer { get; set; }

        public string _readCode;
        /// <summary>
        /// ReadCode has no snapshot twin. The DTO constructor does not set it, and the restore and
        /// snapshot methods do not touch it.
        /// </summary>
        public string ReadCode
        {
            get { return _readCode; }
            set { SetProperty(ref _readCode, value); }
        }

        public int _oldMeterReading;
        public int OldMeterReading
        {
            get { return _oldMeterReading; }
            set { SetProperty(ref _oldMeterReading, value); }
        }
        public int OldMeterReading_FromServer { get; set; }

        public string _oldMeterReadingOverrideCode;
        /// <summary>
        /// The old-meter override codes also have no snapshots. Unlike the new-meter codes,
        /// RestoreValuesFromServer does not clear them.
        /// </summary>
        public string OldMeterReadingOverrideCode
        {
            get { return _oldMeterReadingOverrideCode; }
            set { SetProperty(ref _oldMeterReadingOverrideCode, value); }
        }

        public double _oldMeterDemand;
        public double OldMeterDemand
        {
            get { return _oldMeterDemand; }
            set { SetProperty(ref _oldMeterDemand, value); }
        }
        public double OldMeterDemand_FromServer { get; set; }

        public string _oldMeterDemandOverrideCode;
        public string OldMeterDemandOverrideCode
        {
            get { return _oldMeterDemandOverrideCode; }
            set { SetProperty(ref _oldMeterDemandOverrideCode, value); }
        }

        public double _oldMeterKVARH;
        public double OldMeterKVARH
        {
            get { return _oldMeterKVARH; }
            set { SetProperty(ref _oldMeterKVARH, value); }
        }
        public double OldMeterKVARH_FromServer { get; set; }

        public string _oldMeterKVARHOverrideCode;
        public string OldMeterKVARHOverrideCode
        {
            get { return _oldMeterKVARHOverrideCode; }
            set { SetProperty(ref _oldMeterKVARHOverrideCode, value); }
        }

        public DateTime _oldMeterReadDate;
        public DateTime OldMeterReadDate
        {
            get { return _oldMeterReadDate; }
            // Applies the same year-1900 mapping as ReadDate, here to the old meter's read date.
            set
            {
                // Mitigate scenario where webserver sends 1900-01-01 00:00:00 for a timestamp
                if (value.Year == 1900)
                {
                    SetProperty(ref _oldMeterReadDate, DateTime.MinValue);
                }
                else
                {
                    SetProperty(ref _oldMeterReadDate, value);
                }
            }
        }
        public DateTime OldMeterReadDate_FromServer { get; set; }

        public string _oldMeterStatusCode;
        public string OldMeterStatusCode
        {
            get { return _oldMeterStatusCode; }
            set { SetProperty(ref _oldMeterStatusCode, value); }
        }
        public string OldMeterStatusCode_FromServer { get; set; }

        public string _oldMeterStatusDescription;
        public string OldMeterStatusDescription
        {
            get { return _oldMeterStatusDescription; }
            set { SetProperty(ref _oldMeterStatusDescription, value); }
        }
        public string OldMeterStatusDescription_FromServer { get; set; }

        private bool? _oldMeterRemoveFlag;
        /// <summary>
        /// Like DoPostReadToServer, this flag and ConnectMeterFlag use null for not set. The
        /// constructor and RestoreValuesFromServer both reset them to null.
        /// </summary>
        public bool? OldMeterRemoveFlag
        {
            get { return _oldMeterRemoveFlag; }
            set { SetProperty(ref _oldMeterRemoveFlag, value); }
        }

        private bool? _connectMeterFlag;
        public bool? ConnectMeterFlag
        {
            get { return _connectMeterFlag; }
            set { SetProperty(ref _connectMeterFlag, value); }
        }

        public UBWorkOrderServiceMeter ()
		{

		}

		/// <summary>
		/// Assigning through the working setters normalises ReadDate and OldMeterReadDate, while
		/// their snapshots keep the DTO value. ReadingOverrideCode, DemandOverrideCode,
		/// KVARHOverrideCode and ReadCode stay null here.
		/// </summary>
		public UBWorkOrderServiceMeter (UBWorkOrderServiceMeterDTO source)
		{
            // Two separate constructor calls give the working meter and the snapshot meter
            // distinct objects, so editing one does not change the other.
            UBWorkOrderMeter  = new UBWorkOrderMeter (source.UBMeter);
            UBWorkOrderMeter_FromServer = new UBWorkOrderMeter(source.UBMeter);

            Reading = source.Reading;
            Reading_FromServer = source.Reading;

            Demand = source.Demand;
            Demand_FromServer = source.Demand;

			KVARH = source.KVARH;
            KVARH_FromServer = source.KVARH;


            ReadDate = source.ReadDate;
            ReadDate_FromServer = source.ReadDate;

			ReasonCode = source.ReasonCode;
            ReasonCode_FromServer = source.ReasonCode;

			ReasonDescription = source.ReasonDescription;
            ReasonDescription_FromServer = source.ReasonDescription;

			RemoteId = source.RemoteId;
            RemoteId_FromServer = source.RemoteId;

			ServiceStatusCode = source.ServiceStatusCode;
            ServiceStatusCode_FromServer = source.ServiceStatusCode;

			ServiceStatusDescription = source.ServiceStatusDescription;
            ServiceStatusDescription_FromServer = source.ServiceStatusDescription;

            ServiceComment = source.ServiceComment;
            ServiceComment_FromServer = source.ServiceComment;

            Route = source.Route;
            Route_FromServer = source.Route;

            ReadSequence = source.ReadSequence;
            ReadSequence_FromServer = source.ReadSequence;

            OldMeterReading = source.OldMeterReading;
            OldMeterReading_FromServer = source.OldMeterReading;

            OldMeterDemand = source.OldMeterDemand;
            OldMeterDemand_FromServer = source.OldMeterDemand;

            OldMeterKVARH = source.OldMeterKVARH;
            OldMeterKVARH_FromServer = source.OldMeterKVARH;

            OldMeterReadDate = source.OldMeterReadDate;
            OldMeterReadDate_FromServer = source.OldMeterReadDate;

            OldMeterStatusCode = source.OldMeterStatusCode;
            OldMeterStatusCode_FromServer = source.OldMeterStatusCode;
            
            OldMeterStatusDescription = source.OldMeterStatusDescription;
            OldMeterStatusDescription_FromServer = source.OldMeterStatusDescription;

            // Explicit nulls make these three flags start unset, which matches what
            // RestoreValuesFromServer sets.
            DoPostReadToServer = null;
            OldMeterRemoveFlag = null;
            ConnectMeterFlag = null;
        }

        /// <summary>
        /// Discards local edits by copying each snapshot back through the working setters. For
        /// example, Reading edited from 1200 to 1250 with ReadingOverrideCode M returns to Reading
        /// 1200 with an empty code.
        /// </summary>
        public void RestoreValuesFromServer()
        {
            // Clone copies into the existing working meter instead of replacing the reference, so
            // the working meter keeps its own object and Id.
            UBWorkOrderMeter.Clone(UBWorkOrderMeter_FromServer);

            Reading = Reading_FromServer;
            Demand = Demand_FromServer;
            KVARH = KVARH_FromServer;

            ReadDate = ReadDate_FromServer;

            ReasonCode = ReasonCode_FromServer;
            ReasonDescription = ReasonDescription_FromServer;

            RemoteId = RemoteId_FromServer;

            ServiceStatusCode = ServiceStatusCode_FromServer;
            ServiceStatusDescription = ServiceStatusDescription_FromServer;

            ServiceComment = ServiceComment_FromServer;

            Route = Route_FromServer;
            ReadSequence = ReadSequence_FromServer;

            OldMeterReading = OldMeterReading_FromServer;
            OldMeterDemand = OldMeterDemand_FromServer;
            OldMeterKVARH = OldMeterKVARH_FromServer;
            OldMeterReadDate = OldMeterReadDate_FromServer;

            OldMeterStatusCode = OldMeterStatusCode_FromServer;
            OldMeterStatusDescription = OldMeterStatusDescription_FromServer;

            // After a restore the override codes are empty strings, not null, while on a freshly
            // constructed instance they are null.
            ReadingOverrideCode = "";
            DemandOverrideCode = "";
            KVARHOverrideCode = "";
            DoPostReadToServer = null;

            OldMeterRemoveFlag = null;
            ConnectMeterFlag = null;
        }

        /// <summary>
        /// Accepts the current values as the new baseline, so a later RestoreValuesFromServer
        /// returns to them rather than to what the server sent. Override codes, ReadCode and the
        /// three nullable flags are not copied and keep their current values.
        /// </summary>
        public void SetFromServerValuesFromCurrentValues()
        {
            // Copies into the existing snapshot meter. Its Id stays as it is, because
            // UBWorkOrderMeter.Clone does not assign Id.
            UBWorkOrderMeter_FromServer.Clone(UBWorkOrderMeter);

            Reading_FromServer = Reading;
            Demand_FromServer = Demand;
            KVARH_FromServer = KVARH;

            // ReadDate has already been normalised, so a 1900 date never reaches the snapshot
            // through this path.
            ReadDate_FromServer = ReadDate;

            ReasonCode_FromServer = ReasonCode;
            ReasonDescription_FromServer = ReasonDescription;

            RemoteId_FromServer = RemoteId;

            ServiceStatusCode_FromServer = ServiceStatusCode;
            ServiceStatusDescription_FromServer = ServiceStatusDescription;

            ServiceComment_FromServer = ServiceComment;

            Route_FromServer = Route;
            ReadSequence_FromServer = ReadSequence;

            OldMeterReading_FromServer = OldMeterReading;
            OldMeterDemand_FromServer = OldMeterDemand;
            OldMeterKVARH_FromServer = OldMeterKVARH;
            OldMeterReadDate_FromServer = OldMeterReadDate;

            OldMeterStatusCode_FromServer = OldMeterStatusCode;
            OldMeterStatusDescription_FromServer = OldMeterStatusDescription;
        }

    }
}
