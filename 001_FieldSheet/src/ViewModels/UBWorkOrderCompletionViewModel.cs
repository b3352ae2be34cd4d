using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FieldSheet.Models;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Services;

namespace FieldSheet.ViewModels
{
    /// <summary>
    /// Completion info of a UB work order (recorded by, date, start and end time, reason). The
    /// model keeps the times as text, the page edits them as TimeSpans; SetModelFromPickerValues
    /// writes the page's values back.
    /// </summary>
    public class UBWorkOrderCompletionViewModel : BaseViewModel
    {
        /// <summary>
        /// How start and end times are written into UBCompletionInfo.
        /// </summary>
        public const string TimeFormat = "HH:mm";

        public const string SubmitLinkText = "SUBMIT";
        public const string NextLinkText = "NEXT";

        private bool _areCompletionErrorsExpanded;
        private TimeSpan _startTime;
        private TimeSpan _endTime;
        private int _reasonNamesIndex;
        private readonly List<UBWorkOrderReason> _reasons;

        public UBWorkOrderCompletionViewModel(WorkOrder workOrder)
        {
            WorkOrder = workOrder;
            if (WorkOrder.UBCompletionInfo == null)
            {
                WorkOrder.UBCompletionInfo = new UBWorkOrderCompletionInfo();
            }
            var completionInfo = WorkOrder.UBCompletionInfo;

            // The last non-blank "recorded by" is remembered across work orders.
            if (string.IsNullOrWhiteSpace(completionInfo.RecordedBy))
            {
                completionInfo.RecordedBy = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.UB_RECORDED_BY_KEY);
            }
            // A date picker cannot show an unset date, so the completion date starts as today.
            if (completionInfo.Date == DateTime.MinValue)
            {
                completionInfo.Date = DateTime.Now.Date;
            }

            StartTime = ParseTime(completionInfo.StartTime);
            EndTime = ParseTime(completionInfo.EndTime);

            _reasons = DataCache.UBWorkOrderReasons.ToList();
            ReasonNames = UBMeterDetailsViewModel.PickerNames(_reasons.Select(reason => Tuple.Create(reason.Code, reason.Description)));
            _reasonNamesIndex = _reasons.FindIndex(reason => reason.Code == completionInfo.ReasonCode) + 1;
        }

        public WorkOrder WorkOrder { get; }

        public bool AreCompletionErrorsExpanded
        {
            get => _areCompletionErrorsExpanded;
            set => SetProperty(ref _areCompletionErrorsExpanded, value);
        }

        /// <summary>
        /// "SUBMIT" saves on this page. A meter-related order goes on to one meter page per
        /// service ("NEXT"), and the last meter page saves.
        /// </summary>
        public string SubmitOrNextLinkText
        {
            get
            {
                if (WorkOrder.IsUBMeterRelatedWorkOrder && WorkOrder.UBWorkOrderServiceInfos?.Items?.Count > 0)
                {
                    return NextLinkText;
                }
                return SubmitLinkText;
            }
        }

        public TimeSpan StartTime
        {
            get => _startTime;
            set => SetProperty(ref _startTime, value);
        }

        public TimeSpan EndTime
        {
            get => _endTime;
            set => SetProperty(ref _endTime, value);
        }

        /// <summary>
        /// "CODE • Description" of each UB work order reason after an empty first entry, which
        /// stands for no reason.
        /// </summary>
        public IList<string> ReasonNames { get; }

        public int ReasonNamesIndex
        {
            get => _reasonNamesIndex;
            set => SetProperty(ref _reasonNamesIndex, value);
        }

        /// <summary>
        /// Copies the chosen reason and the two times into WorkOrder.UBCompletionInfo.
        /// </summary>
        public void SetModelFromPickerValues()
        {
            var completionInfo = WorkOrder.UBCompletionInfo;
            if (ReasonNamesIndex > 0 && ReasonNamesIndex <= _reasons.Count)
            {
                completionInfo.ReasonCode = _reasons[ReasonNamesIndex - 1].Code;
                completionInfo.ReasonDescription = _reasons[ReasonNamesIndex - 1].Description;
            }
            else
            {
                completionInfo.ReasonCode = "";
                completionInfo.ReasonDescription = "";
            }
            completionInfo.StartTime = FormatTime(StartTime);
            completionInfo.EndTime = FormatTime(EndTime);
        }

        /// <summary>
        /// Reads "14:30", "14:30:00" or "2:30 PM". Blank or unreadable text gives the current hour
        /// and minute, the same preset the custom-data time fields use.
        /// </summary>
        public static TimeSpan ParseTime(string text)
        {
            if (!string.IsNullOrWhiteSpace(text))
            {
                if (TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out TimeSpan timeSpan) && timeSpan >= TimeSpan.Zero && timeSpan.TotalDays < 1)
                {
                    return timeSpan;
                }
                if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.NoCurrentDateDefault, out DateTime dateTime))
                {
                    return new TimeSpan(dateTime.Hour, dateTime.Minute, dateTime.Second);
                }
            }
            var now = DateTime.Now;
            return new TimeSpan(now.Hour, now.Minute, 0);
        }

        public static string FormatTime(TimeSpan time)
        {
            return DateTime.MinValue.Add(time).ToString(TimeFormat, CultureInfo.InvariantCulture);
        }
    }
}
