/*
 * Holds the completion details of a utility billing work order: reason code and description,
 * recorder, date, and start and end times. Most editable values have a _FromServer copy that
 * RestoreValuesFromServer copies back. Setters go through SetProperty for change notice. The Date
 * setter turns any date in the year 1900 into DateTime.MinValue.
 */
using FieldSheet.Droid;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using SQLite;
using System;
using Xamarin.Forms;

namespace FieldSheet.Models.WorkOrderDeep
{
    public class UBWorkOrderCompletionInfo : RemoteDataSynchronizationTracker
    {
        /// <summary>
        /// These backing fields are public, so code that writes them directly skips SetProperty and
        /// the year-1900 check on Date.
        /// </summary>
        public string _reasonCode;
        public string _reasonDescription;
        public string _recordedBy;
        public DateTime _date;
        public string _startTime;
        public string _endTime;

        public UBWorkOrderCompletionInfo()
        {
        }

        /// <summary>
        /// A null source returns at once. The record then keeps its defaults and is not flagged as
        /// saved.
        /// </summary>
        public UBWorkOrderCompletionInfo(UBWorkOrderCompletionInfoDTO source)
        {
            if (source == null)
                return;

            this.ReasonCode = source.ReasonCode;
            this.ReasonCode_FromServer = source.ReasonCode;
            // ReasonDescription has no server copy, so RestoreValuesFromServer leaves it
            // unchanged.
            this.ReasonDescription = source.ReasonDescription;

            this.RecordedBy = source.RecordedBy;
            this.RecordedBy_FromServer = source.RecordedBy;

            // The setter may change the value, e.g. 1900-01-01 is stored as DateTime.MinValue,
            // while Date_FromServer keeps the raw 1900 date.
            this.Date = source.Date;
            this.Date_FromServer = source.Date;

            this.StartTime = source.StartTime;
            this.StartTime_FromServer = source.StartTime;
            this.EndTime = source.EndTime;
            this.EndTime_FromServer = source.EndTime;

            IsSavedToServer = true;
        }

        /// <summary>
        /// Date is restored through its setter, so a raw 1900 server date becomes DateTime.MinValue
        /// again on restore.
        /// </summary>
        public void RestoreValuesFromServer()
        {
            ReasonCode = ReasonCode_FromServer;
            RecordedBy = RecordedBy_FromServer;
            Date = Date_FromServer;
            StartTime = StartTime_FromServer;
            EndTime = EndTime_FromServer;

            LastMobileAppError = string.Empty;
            MobileAppErrorCount = 0;
            IsSavedToServer = true;
        }

        #region Vars and Props

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string ReasonCode
        {
            get { return _reasonCode; }
            set { SetProperty(ref _reasonCode, value, nameof(ReasonCode)); }
        }
        public string ReasonCode_FromServer { get; set; }

        public string ReasonDescription
        {
            get { return _reasonDescription; }
            set { SetProperty(ref _reasonDescription, value, nameof(ReasonDescription)); }
        }

        public string RecordedBy
        {
            get { return _recordedBy; }
            set { SetProperty(ref _recordedBy, value, nameof(RecordedBy)); }
        }
        public string RecordedBy_FromServer { get; set; }

        public DateTime Date
        {
            get { return _date; }
            set
            {
                // Only the year is checked, so 1900-06-15 is also cleared. Any other year, e.g.
                // 1901-01-01, is kept unchanged.
                if (value.Year == 1900)
                {
                    SetProperty(ref  _date, DateTime.MinValue, nameof(Date));
                }
                else
                {
                    SetProperty(ref _date, value, nameof(Date));
                }
            }
        }

        public DateTime Date_FromServer { get; set; }

        public string StartTime
        {
            get { return _startTime; }
            set { SetProperty(ref _startTime, value, nameof(StartTime)); }
        }
        public string StartTime_FromServer { get; set; }

        public string EndTime
        {
            get { return _endTime; }
            set { SetProperty(ref _endTime, value, nameof(EndTime)); }
        }
        public string EndTime_FromServer { get; set; }
        #endregion
    }
}
