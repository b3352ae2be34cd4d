/*
 * Holds the work order list filter: a start-day offset, a servicing department code, an
 * assigned-to-me switch, an assignee filter and one flag per work order status. GetFromSettings
 * and SaveToSettings move these values to and from FieldSheetApp.FieldSheetSettings under keys
 * made from FILTER_CRITERIA_PREFIX_KEY plus each property name. Copy and the copy constructor move
 * them between instances. IsDefault compares the values with the field initializers, and
 * GetSelectedStatusCodes turns the true flags into status code strings. The UB flags join saving,
 * copying, default checks and code lists only when ARE_UB_SERVICES_PRESENT parses as true.
 */
using System;
using System.Collections.Generic;
using Ixrolia.Xamarin.Models;
using FieldSheet.Services;
using System.Threading.Tasks;
using static FieldSheet.Utilities.AssigneeSearchUtilities;

// Disable XML comment warnings
#pragma warning disable 1591

namespace FieldSheet.Models
{
    public class FilterCriteria : NotifyPropertyChangedBase
    {
        /// <summary>
        /// IsDefault treats exactly this value as the default offset, so any other value, 0
        /// included, makes the criteria non-default. A new instance starts with it.
        /// </summary>
        public const int DEFAULT_STARTING_DAY_OFFSET = int.MinValue;

        /// <summary>
        /// Copy carries this flag, but it is never saved, loaded or checked by IsDefault, so it
        /// lasts only as long as the instance.
        /// </summary>
        public bool IsDirty { get; set; }

        public int StartingDayOffset { get; set; } = DEFAULT_STARTING_DAY_OFFSET;

        /// <summary>
        /// Starts empty. IsDefault accepts any null, empty or whitespace-only code as default.
        /// </summary>
        public string ServicingDepartmentCode { get; set; } = "";

        /// <summary>
        /// Starts true, and IsDefault requires it to be true.
        /// </summary>
        public bool AssignedToMe { get; set; } = true;

        /// <summary>
        /// Each instance creates its own definition. Copy hands the destination's existing one to
        /// AssigneeSearchDefinition.Copy and never reassigns this reference.
        /// </summary>
        public AssigneeSearchDefinition AssigneeFilter { get; set; } = new AssigneeSearchDefinition(AssigneeSearchTypeEnum.Filter);

        public FilterCriteria() { }

        /// <summary>
        /// Starts from the field initializers and then overwrites them through Copy. A null source
        /// leaves an instance holding only default values.
        /// </summary>
        public FilterCriteria(FilterCriteria sourceFilterCriteria)
        {
            FilterCriteria.Copy(sourceFilterCriteria, this);
        }

        /// <summary>
        /// Only the status flags go through the base class's SetProperty. IsDirty,
        /// StartingDayOffset, ServicingDepartmentCode, AssignedToMe and AssigneeFilter are plain
        /// auto-properties. The flags initialized to true (Approved, InProgress, New, UBEntered,
        /// UBPrintedExported, CloseSubmitted) are exactly the ones IsDefault requires to be true,
        /// so initializers and IsDefault must change together.
        /// </summary>
        bool _accountingCompleteStatus;
        public bool AccountingCompleteStatus
        {
            get => _accountingCompleteStatus;
            set => SetProperty(ref _accountingCompleteStatus, value);
        }

        bool _approvedStatus = true;
        public bool ApprovedStatus
        {
            get => _approvedStatus;
            set => SetProperty(ref _approvedStatus, value);
        }

        bool _canceledStatus;
        public bool CanceledStatus
        {
            get => _canceledStatus;
            set => SetProperty(ref _canceledStatus, value);
        }

        bool _closedStatus;
        public bool ClosedStatus
        {
            get => _closedStatus;
            set => SetProperty(ref _closedStatus, value);
        }

        bool _inProgressStatus = true;
        public bool InProgressStatus
        {
            get => _inProgressStatus;
            set => SetProperty(ref _inProgressStatus, value);
        }

        bool _newStatus = true;
        public bool NewStatus
        {
            get => _newStatus;
            set => SetProperty(ref _newStatus, value);
        }

        bool _onHoldStatus;
        public bool OnHoldStatus
        {
            get => _onHoldStatus;
            set => SetProperty(ref _onHoldStatus, value);
        }

        bool _rejectedStatus;
        public bool RejectedStatus
        {
            get => _rejectedStatus;
            set => SetProperty(ref _rejectedStatus, value);
        }

        bool _submittedStatus;
        public bool SubmittedStatus
        {
            get => _submittedStatus;
            set => SetProperty(ref _submittedStatus, value);
        }

        bool _ubEnteredStatus = true;
        public bool UBEnteredStatus
        {
            get => _ubEnteredStatus;
            set => SetProperty(ref _ubEnteredStatus, value);
        }

        bool _ubPrintedExportedStatus = true;
        public bool UBPrintedExportedStatus
        {
            get => _ubPrintedExportedStatus;
            set => SetProperty(ref _ubPrintedExportedStatus, value);
        }

        bool _ubFieldCompleteStatus;
        public bool UBFieldCompleteStatus
        {
            get => _ubFieldCompleteStatus;
            set => SetProperty(ref _ubFieldCompleteStatus, value);
        }

        bool _ubThirdPartyCompleteStatus;
        public bool UBThirdPartyCompleteStatus
        {
            get => _ubThirdPartyCompleteStatus;
            set => SetProperty(ref _ubThirdPartyCompleteStatus, value);
        }

        bool _closeSubmittedStatus = true;
        public bool CloseSubmittedStatus
        {
            get => _closeSubmittedStatus;
            set => SetProperty(ref _closeSubmittedStatus, value);
        }

        /// <summary>
        /// Loads each value only when its key exists, so a missing key leaves the current value in
        /// place; on a fresh instance that is the field initializer. Keys are
        /// FILTER_CRITERIA_PREFIX_KEY followed by the property name from nameof. Renaming a
        /// property therefore changes its key, and values saved under the old name are no longer
        /// found.
        /// </summary>
        public async Task<object> GetFromSettings()
        {
            if (FieldSheetApp.FieldSheetSettings.SettingExists(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(StartingDayOffset)))
            {
                StartingDayOffset = FieldSheetApp.FieldSheetSettings.GetSettingIntValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(StartingDayOffset));
            }

            if (FieldSheetApp.FieldSheetSettings.SettingExists(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(ServicingDepartmentCode)))
            {
                ServicingDepartmentCode = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(ServicingDepartmentCode));
            }

            if (FieldSheetApp.FieldSheetSettings.SettingExists(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(AssignedToMe)))
            {
                AssignedToMe = FieldSheetApp.FieldSheetSettings.GetSettingBooleanValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(AssignedToMe));
            }

            if (FieldSheetApp.FieldSheetSettings.SettingExists(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(AccountingCompleteStatus)))
            {
                AccountingCompleteStatus = FieldSheetApp.FieldSheetSettings.GetSettingBooleanValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(AccountingCompleteStatus));
            }

            if (FieldSheetApp.FieldSheetSettings.SettingExists(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(ApprovedStatus)))
            {
                ApprovedStatus = FieldSheetApp.FieldSheetSettings.GetSettingBooleanValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(ApprovedStatus));
            }

            if (FieldSheetApp.FieldSheetSettings.SettingExists(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(CanceledStatus)))
            {
                CanceledStatus = FieldSheetApp.FieldSheetSettings.GetSettingBooleanValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(CanceledStatus));
            }

            if (FieldSheetApp.FieldSheetSettings.SettingExists(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(ClosedStatus)))
            {
                ClosedStatus = FieldSheetApp.FieldSheetSettings.GetSettingBooleanValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(ClosedStatus));
            }

            if (FieldSheetApp.FieldSheetSettings.SettingExists(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(InProgressStatus)))
            {
                InProgressStatus = FieldSheetApp.FieldSheetSettings.GetSettingBooleanValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(InProgressStatus));
            }

            if (FieldSheetApp.FieldSheetSettings.SettingExists(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(NewStatus)))
            {
                NewStatus = FieldSheetApp.FieldSheetSettings.GetSettingBooleanValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(NewStatus));
            }

            if (FieldSheetApp.FieldSheetSettings.SettingExists(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(OnHoldStatus)))
            {
                OnHoldStatus = FieldSheetApp.FieldSheetSettings.GetSettingBooleanValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(OnHoldStatus));
            }

            if (FieldSheetApp.FieldSheetSettings.SettingExists(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(RejectedStatus)))
            {
                RejectedStatus = FieldSheetApp.FieldSheetSettings.GetSettingBooleanValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(RejectedStatus));
            }

            if (FieldSheetApp.FieldSheetSettings.SettingExists(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(SubmittedStatus)))
            {
                SubmittedStatus = FieldSheetApp.FieldSheetSettings.GetSettingBooleanValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(SubmittedStatus));
            }

            // The four UB flags are read only when IsUBEnabled reports true. Otherwise they keep
            // their current values even if saved ones exist.
            bool uBEnabled = await FieldSheetApp.IsUBEnabled();

            if (uBEnabled)
            {
                if (FieldSheetApp.FieldSheetSettings.SettingExists(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(UBEnteredStatus)))
                {
                    UBEnteredStatus = FieldSheetApp.FieldSheetSettings.GetSettingBooleanValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(UBEnteredStatus));
                }

                if (FieldSheetApp.FieldSheetSettings.SettingExists(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(UBPrintedExportedStatus)))
                {
                    UBPrintedExportedStatus = FieldSheetApp.FieldSheetSettings.GetSettingBooleanValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(UBPrintedExportedStatus));
                }

                if (FieldSheetApp.FieldSheetSettings.SettingExists(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(UBFieldCompleteStatus)))
                {
                    UBFieldCompleteStatus = FieldSheetApp.FieldSheetSettings.GetSettingBooleanValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(UBFieldCompleteStatus));
                }

                if (FieldSheetApp.FieldSheetSettings.SettingExists(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(UBThirdPartyCompleteStatus)))
                {
                    UBThirdPartyCompleteStatus = FieldSheetApp.FieldSheetSettings.GetSettingBooleanValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(UBThirdPartyCompleteStatus));
                }
            }

            // CloseSubmittedStatus is likewise loaded only when enableWOCFilter reports true.
            bool WOCFilterEnabled = await FieldSheetApp.enableWOCFilter();

            if(WOCFilterEnabled)
            {
                if (FieldSheetApp.FieldSheetSettings.SettingExists(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(CloseSubmittedStatus)))
                {
                    CloseSubmittedStatus = FieldSheetApp.FieldSheetSettings.GetSettingBooleanValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(CloseSubmittedStatus));
                }
            }
            // The assignee filter loads its own saved state after the other values. It is awaited
            // so the whole filter is loaded before this method completes.
            await AssigneeFilter.GetFromSettings();

            // The returned object carries no filter data. Callers read the loaded values from this
            // instance after awaiting.
            return new TaskCompletionSource<object>();
        }

        /// <summary>
        /// Writes each value under the same prefix-plus-name keys that GetFromSettings reads, so
        /// the two methods must stay in step when a property is added or renamed. Unlike loading,
        /// it gates the UB and WOC groups on stored settings rather than the awaited FieldSheetApp
        /// checks, and it runs synchronously.
        /// </summary>
        public void SaveToSettings()
        {
            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(StartingDayOffset), this.StartingDayOffset);

            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(ServicingDepartmentCode), this.ServicingDepartmentCode);

            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(AssignedToMe), this.AssignedToMe);

            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(AccountingCompleteStatus), this.AccountingCompleteStatus);

            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(ApprovedStatus), this.ApprovedStatus);

            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(CanceledStatus), this.CanceledStatus);

            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(ClosedStatus), this.ClosedStatus);

            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(InProgressStatus), this.InProgressStatus);

            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(NewStatus), this.NewStatus);

            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(OnHoldStatus), this.OnHoldStatus);

            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(RejectedStatus), this.RejectedStatus);

            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(SubmittedStatus), this.SubmittedStatus);

            // The UB flags are written only when this setting holds text that bool.Parse reads as
            // true, such as "True" or "true". A null or empty value skips them, and text that is
            // neither true nor false makes bool.Parse throw.
            string uBServiceValue = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.ARE_UB_SERVICES_PRESENT);

            if (!string.IsNullOrEmpty(uBServiceValue) && bool.Parse(uBServiceValue))
            {
                FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(UBEnteredStatus), this.UBEnteredStatus);

                FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(UBPrintedExportedStatus), this.UBPrintedExportedStatus);

                FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(UBFieldCompleteStatus), this.UBFieldCompleteStatus);

                FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(UBThirdPartyCompleteStatus), this.UBThirdPartyCompleteStatus);
            }

            // CloseSubmittedStatus is saved only when ENABLE_WOC_FILTER reads as true. With it
            // false, this method leaves any earlier saved value as it was.
            var enableWOCFilter = FieldSheetApp.FieldSheetSettings.GetSettingBooleanValue(FieldSheetSettingsKeys.ENABLE_WOC_FILTER);

            if(enableWOCFilter)
            {
                FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(CloseSubmittedStatus), this.CloseSubmittedStatus);
            }


            // The assignee filter saves itself last, through its own SaveToSettings.
            AssigneeFilter.SaveToSettings();
        }

        /// <summary>
        /// A null source returns at once and leaves the destination unchanged.
        /// </summary>
        public static void Copy(FilterCriteria sourceFilterCriteria, FilterCriteria destinationFilterCriteria)
        {
            if (sourceFilterCriteria is null)
            {
                return;
            }

            // IsDirty travels with the copy, so a copy of a dirty filter is also dirty.
            destinationFilterCriteria.IsDirty = sourceFilterCriteria.IsDirty;

            destinationFilterCriteria.StartingDayOffset = sourceFilterCriteria.StartingDayOffset;
            destinationFilterCriteria.ServicingDepartmentCode = sourceFilterCriteria.ServicingDepartmentCode;
            destinationFilterCriteria.AssignedToMe = sourceFilterCriteria.AssignedToMe;

            destinationFilterCriteria.AccountingCompleteStatus = sourceFilterCriteria.AccountingCompleteStatus;
            destinationFilterCriteria.ApprovedStatus = sourceFilterCriteria.ApprovedStatus;
            destinationFilterCriteria.CanceledStatus = sourceFilterCriteria.CanceledStatus;
            destinationFilterCriteria.ClosedStatus = sourceFilterCriteria.ClosedStatus;
            destinationFilterCriteria.InProgressStatus = sourceFilterCriteria.InProgressStatus;
            destinationFilterCriteria.NewStatus = sourceFilterCriteria.NewStatus;
            destinationFilterCriteria.OnHoldStatus = sourceFilterCriteria.OnHoldStatus;
            destinationFilterCriteria.RejectedStatus = sourceFilterCriteria.RejectedStatus;
            destinationFilterCriteria.SubmittedStatus = sourceFilterCriteria.SubmittedStatus;
            // CloseSubmittedStatus is copied whether or not the WOC filter is enabled, unlike in
            // loading and saving.
            destinationFilterCriteria.CloseSubmittedStatus = sourceFilterCriteria.CloseSubmittedStatus;

            // Only make these settings if theyre enabled.
            string uBServiceValue = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.ARE_UB_SERVICES_PRESENT);

            // Uses the same gate as SaveToSettings. When it is closed, the destination keeps its
            // own UB values, so the copy can differ from its source in those four flags.
            if (!string.IsNullOrEmpty(uBServiceValue) && bool.Parse(uBServiceValue))
            {
                destinationFilterCriteria.UBEnteredStatus = sourceFilterCriteria.UBEnteredStatus;
                destinationFilterCriteria.UBPrintedExportedStatus = sourceFilterCriteria.UBPrintedExportedStatus;
                destinationFilterCriteria.UBFieldCompleteStatus = sourceFilterCriteria.UBFieldCompleteStatus;
                destinationFilterCriteria.UBThirdPartyCompleteStatus = sourceFilterCriteria.UBThirdPartyCompleteStatus;
            }
            // Passes both assignee definitions to AssigneeSearchDefinition.Copy. The destination
            // keeps its own AssigneeFilter reference.
            AssigneeSearchDefinition.Copy(sourceFilterCriteria.AssigneeFilter, destinationFilterCriteria.AssigneeFilter);
        }

        /// <summary>
        /// Determines if the FilterCriteria object currently represents the default filter critera.
        /// </summary>
        /// <returns>
        /// true if the FilterCriteria object currently represents the default filter critera; false otherwise.
        /// </returns>
        public bool IsDefault()
        {
            // Compares each value with its field initializer and returns false at the first
            // mismatch; the order of the checks does not change the result. Only the offset,
            // department code, AssignedToMe and the status flags are compared. For example, a
            // filter that differs from a new instance only in having OnHoldStatus set to true
            // returns false.
            if (this.StartingDayOffset != DEFAULT_STARTING_DAY_OFFSET)
            {
                return false;
            }

            // A code made only of spaces still counts as default here.
            if (!string.IsNullOrWhiteSpace(this.ServicingDepartmentCode))
            {
                return false;
            }

            if (!this.AssignedToMe)
            {
                return false;
            }

            if (this.AccountingCompleteStatus)
            {
                return false;
            }

            if (!this.ApprovedStatus)
            {
                return false;
            }

            if (this.CanceledStatus)
            {
                return false;
            }

            if (this.ClosedStatus)
            {
                return false;
            }

            if (!this.InProgressStatus)
            {
                return false;
            }

            if (!this.NewStatus)
            {
                return false;
            }

            if (this.OnHoldStatus)
            {
                return false;
            }

            if (this.RejectedStatus)
            {
                return false;
            }

            if (this.SubmittedStatus)
            {
                return false;
            }

            // CloseSubmittedStatus must be true whether or not the WOC filter is enabled.
            if (!this.CloseSubmittedStatus)
            {
                return false;
            }

            // Only check these settings if theyre enabled.
            string uBServiceValue = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.ARE_UB_SERVICES_PRESENT);

            // When UB services are absent, the four UB flags are skipped, so their values cannot
            // make the filter non-default.
            if (!string.IsNullOrEmpty(uBServiceValue) && bool.Parse(uBServiceValue))
            {
                if (!this.UBEnteredStatus)
                {
                    return false;
                }

                if (!this.UBPrintedExportedStatus)
                {
                    return false;
                }

                if (this.UBFieldCompleteStatus)
                {
                    return false;
                }

                if (this.UBThirdPartyCompleteStatus)
                {
                    return false;
                }
            }

            // Reached only when every checked value matches its initializer.
            return true;
        }

        /// <summary>
        /// Checks the nine non-UB flags in a fixed order, then the four UB flags when UB services
        /// are present, and appends a code for each true flag, so the list follows the check order.
        /// With default values and UB services present, the list holds the codes for Approved,
        /// InProgress, New, UBEntered and UBPrinted. With UB services absent, it holds only the
        /// first three.
        /// </summary>
        public List<string> GetSelectedStatusCodes()
        {
            var selectedStatusCodes = new List<string>();

            if (this.AccountingCompleteStatus)
            {
                // The cast yields the enum member's integer value, so the list holds numbers as
                // decimal text rather than member names.
                selectedStatusCodes.Add($"{(int)WorkOrderHeader.WorkOrderStatusCode.AccountingComplete}");
            }

            if (this.ApprovedStatus)
            {
                selectedStatusCodes.Add($"{(int)WorkOrderHeader.WorkOrderStatusCode.Approved}");
            }

            if(this.CanceledStatus)
            {
                selectedStatusCodes.Add($"{(int)WorkOrderHeader.WorkOrderStatusCode.Canceled}");
            }

            if (this.ClosedStatus)
            {
                selectedStatusCodes.Add($"{(int)WorkOrderHeader.WorkOrderStatusCode.Closed}");
            }

            if (this.InProgressStatus)
            {
                selectedStatusCodes.Add($"{(int)WorkOrderHeader.WorkOrderStatusCode.InProgress}");
            }

            if (this.NewStatus)
            {
                selectedStatusCodes.Add($"{(int)WorkOrderHeader.WorkOrderStatusCode.New}");
            }

            if (this.OnHoldStatus)
            {
                selectedStatusCodes.Add($"{(int)WorkOrderHeader.WorkOrderStatusCode.OnHold}");
            }

            if (this.RejectedStatus)
            {
                selectedStatusCodes.Add($"{(int)WorkOrderHeader.WorkOrderStatusCode.Rejected}");
            }

            if (this.SubmittedStatus)
            {
                selectedStatusCodes.Add($"{(int)WorkOrderHeader.WorkOrderStatusCode.Submitted}");
            }

            // Only make these settings if theyre enabled.
            string uBServiceValue = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.ARE_UB_SERVICES_PRESENT);

            // Uses the same gate as SaveToSettings, Copy and IsDefault. With UB services absent,
            // no UB code is added even when a UB flag is true.
            if (!string.IsNullOrEmpty(uBServiceValue) && bool.Parse(uBServiceValue))
            {
                if (this.UBEnteredStatus)
                {
                    selectedStatusCodes.Add($"{(int)WorkOrderHeader.WorkOrderStatusCode.UBEntered}");
                }

                if (this.UBPrintedExportedStatus)
                {
                    // UBPrintedExportedStatus maps to the UBPrinted code.
                    selectedStatusCodes.Add($"{(int)WorkOrderHeader.WorkOrderStatusCode.UBPrinted}");
                }

                if (this.UBFieldCompleteStatus)
                {
                    selectedStatusCodes.Add($"{(int)WorkOrderHeader.WorkOrderStatusCode.UBFieldComplete}");
                }

                if (this.UBThirdPartyCompleteStatus)
                {
                    // UBThirdPartyCompleteStatus maps to the UBThirdParty code.
                    selectedStatusCodes.Add($"{(int)WorkOrderHeader.WorkOrderStatusCode.UBThirdParty}");
                }
            }

            // Returns an empty list, not null, when no flag is true.
            return selectedStatusCodes;
        }


    }
}
