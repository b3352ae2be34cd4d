/*
 * Holds the assignee choice behind a work order filter or an assignment, for a picker whose
 * selected index is AssignedToType and whose labels come from AssigneeTypes. The label list is
 * rebuilt on every read from FilterOrAssignment and from whether custom assignees are available,
 * so each type check compares the stored index with IndexOf of a label. The AssignedToType setter
 * checks the choice against DataCache and refills AssignedToId from the ID remembered for that
 * type. The AssignedToId setter stores the ID back into the slot of the current type.
 * SaveToSettings and GetFromSettings keep the choice in app settings.
 */
using System;
using FieldSheet.Interfaces;
using FieldSheet.Utilities;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Ixrolia.Xamarin.Models;
using Xamarin.Forms;
using static FieldSheet.Utilities.AssigneeSearchUtilities;
using FieldSheet.Services;

namespace FieldSheet.Models
{
    public class AssigneeSearchDefinition : NotifyPropertyChangedBase
    {
        #region Constructors

        public AssigneeSearchDefinition()
        {
        }

        /// <summary>
        /// Picks the starting type: a filter with CurrentUserId 0 starts at AssignedToAnyone, and
        /// every other case starts at AssignedToMe. Either value passes through the AssignedToType
        /// setter's checks. DepartmentCode is still empty at that point, so no department check
        /// applies.
        /// </summary>
        public AssigneeSearchDefinition(AssigneeSearchTypeEnum filterOrAssignment)
        {
            this.FilterOrAssignment = filterOrAssignment;
            
            if (this.FilterOrAssignment == AssigneeSearchTypeEnum.Filter && DataCache.CurrentUserId == 0)
            {
                this.AssignedToType = (int)AssignedToTypeEnum.AssignedToAnyone;
            }
            else
            {
                this.AssignedToType = (int)AssignedToTypeEnum.AssignedToMe;
            }

            // Set after AssignedToType, so the setter ran with ShowUBAssignees still false. The
            // result is true only for filters.
            this.ShowUBAssignees = (FilterOrAssignment == AssigneeSearchTypeEnum.Filter);
        }

        /// <summary>
        /// DepartmentCode and ShowUBAssignees are assigned before AssignedToType, so the setter's
        /// department membership check and UB check both see them.
        /// </summary>
        public AssigneeSearchDefinition(AssigneeSearchTypeEnum filterOrAssignment, string departmentCode, bool showUBAssignees)
        {
            this.FilterOrAssignment = filterOrAssignment;
            this.DepartmentCode = departmentCode;
            this.ShowUBAssignees = showUBAssignees;

            if (this.FilterOrAssignment == AssigneeSearchTypeEnum.Filter && DataCache.CurrentUserId == 0)
            {
                this.AssignedToType = (int)AssignedToTypeEnum.AssignedToAnyone;
            }
            else
            {
                this.AssignedToType = (int)AssignedToTypeEnum.AssignedToMe;
            }
            
        }

        /// <summary>
        /// Copies the choice of another definition. A null source leaves every value at its
        /// default, with ShowUBAssignees false.
        /// </summary>
        public AssigneeSearchDefinition(AssigneeSearchDefinition sourceAssigneeSearchDefinition)
        {
            // Set before Copy, because Copy sets AssignedToType, and on an assignment the setter
            // rejects a UB type while ShowUBAssignees is false.
            this.ShowUBAssignees = sourceAssigneeSearchDefinition?.ShowUBAssignees ?? false;
            AssigneeSearchDefinition.Copy(sourceAssigneeSearchDefinition, this);
        }

        /// <summary>
        /// Copies only the mode, the type and the IDs; DepartmentCode and ShowUBAssignees are not
        /// copied. A null source returns without changing anything.
        /// </summary>
        public static void Copy(AssigneeSearchDefinition sourceAssigneeSearchDefinition, AssigneeSearchDefinition destinationAssigneeSearchDefinition)
        {
            if (sourceAssigneeSearchDefinition == null)
            {
                return;
            }

            // FilterOrAssignment goes first because it selects the label list that the index in
            // AssignedToType refers to. The type goes before AssignedToId, whose setter files the
            // ID under the current type. The per-type slots are copied last, so they end up equal
            // to the source's.
            destinationAssigneeSearchDefinition.FilterOrAssignment = sourceAssigneeSearchDefinition.FilterOrAssignment;
            destinationAssigneeSearchDefinition.AssignedToType = sourceAssigneeSearchDefinition.AssignedToType;
            destinationAssigneeSearchDefinition.AssignedToId = sourceAssigneeSearchDefinition.AssignedToId;
            destinationAssigneeSearchDefinition.AssignedToEmployeeId = sourceAssigneeSearchDefinition.AssignedToEmployeeId;
            destinationAssigneeSearchDefinition.AssignedToCrewId = sourceAssigneeSearchDefinition.AssignedToCrewId;
            destinationAssigneeSearchDefinition.AssignedToVendorId = sourceAssigneeSearchDefinition.AssignedToVendorId;
            destinationAssigneeSearchDefinition.AssignedToCustomId = sourceAssigneeSearchDefinition.AssignedToCustomId;
        }

        #endregion

        public AssigneeSearchTypeEnum FilterOrAssignment { get; set; }

        /// <summary>
        /// Empty means no department check when the current user is taken on an assignment.
        /// </summary>
        public string DepartmentCode { get; set; } = "";

        /// <summary>
        /// A new list is built on each read. AssignedToType is an index into it, so the order of
        /// labels is part of the stored value: "Employee" is at index 3 for a filter and at index 2
        /// for an assignment. "Custom" and "Utility Billing Assignee" never appear together, so
        /// IndexOf returns -1 for whichever one is absent.
        /// </summary>
        public ObservableCollection<string> AssigneeTypes
        {
            get
            {
                if (!CustomAssigneesAreAvailable())
                {
                    // Show List without Custom Assignee
                    if (FilterOrAssignment == AssigneeSearchTypeEnum.Filter)
                    {
                        return new ObservableCollection<string>
                        {
                            "Assigned to me",
                            "Assigned to anyone",
                            "Unassigned",
                            "Employee",
                            "Crew",
                            "Vendor",
                            "Utility Billing Assignee"
                        };
                    }
                    else
                    {
                        return new ObservableCollection<string>
                        {
                            "None",
                            "Assign to me",
                            "Employee",
                            "Crew",
                            "Vendor",
                            "Utility Billing Assignee"
                        };
                    }
                }

                // Show List with Custom Assignee
                if (FilterOrAssignment == AssigneeSearchTypeEnum.Filter)
                {
                    return new ObservableCollection<string>
                    {
                        "Assigned to me",
                        "Assigned to anyone",
                        "Unassigned",
                        "Employee",
                        "Crew",
                        "Vendor",
                        "Custom"
                    };
                }
                else
                {
                    return new ObservableCollection<string>
                    {
                        "None",
                        "Assign to me",
                        "Employee",
                        "Crew",
                        "Vendor",
                        "Custom"
                    };
                }
            }
        }

        /// <summary>
        /// Clears every remembered ID, then sets AssignedToId to null while the old type is still
        /// set. The type is reset last, through its setter and that setter's checks. The two
        /// notifications make bindings re-read both the list and the selected index.
        /// </summary>
        public void UpdateAssigneeTypes()
        {
            this.AssignedToEmployeeId = null;
            this.AssignedToCrewId = null;
            this.AssignedToVendorId = null;
            this.AssignedToCustomId = null;
            this.AssignedToId = null;
            this.AssignedToType = (int)AssignedToTypeEnum.AssignedToMe;

            NotifyPropertyChanged(nameof(AssigneeTypes));
            NotifyPropertyChanged(nameof(AssignedToType));
        }

        /// <summary>
        /// Only raises notifications, so bindings re-read the label list and the index; no value
        /// changes.
        /// </summary>
        public void RefreshAssigneeTypeDisplay()
        {
            NotifyPropertyChanged(nameof(AssigneeTypes));
            NotifyPropertyChanged(nameof(AssignedToType));
        }

        public string AssignToOrAssignedTo
        {
            get
            {
                if (this.FilterOrAssignment == AssigneeSearchTypeEnum.Filter)
                {
                    return "Assigned To";
                }
                else
                {
                    return "Assign To";
                }
            }
        }

        /// <summary>
        /// True for the types that need a specific assignee to be picked. The "me", anyone,
        /// unassigned and none entries carry no choosable ID.
        /// </summary>
        public bool IsAssigneePickerEnabled
        {
            get
            {
                if (AssignedToType == AssigneeTypes.IndexOf("Employee") || AssignedToType == AssigneeTypes.IndexOf("Crew") || AssignedToType == AssigneeTypes.IndexOf("Vendor") || AssignedToType == AssigneeTypes.IndexOf("Custom") || AssignedToType == AssigneeTypes.IndexOf("Utility Billing Assignee"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool ShowUBAssignees { get; set; }

        /// <summary>
        /// An index into AssigneeTypes, not a fixed code. Its meaning depends on the list that is
        /// current when it is read.
        /// </summary>
        private int _assignedToType = (int)AssignedToTypeEnum.AssignedToMe;

        public int AssignedToType
        {
            get { return _assignedToType; }
            set 
            {
                int previousValue = _assignedToType;
                // A negative value is replaced by AssignedToMe before any check.
                if (value < 0)
                {
                    _assignedToType = (int)AssignedToTypeEnum.AssignedToMe;
                }
                else
                {
                    _assignedToType = value;
                }

                // The "me" choice needs CurrentUserId to be non-zero. On an assignment with a
                // DepartmentCode, the user must also be among DataCache's employee assignees for
                // that department. Example: with department "WTR" and user 42 not associated with
                // "WTR", the type returns to its previous value and "User is not a valid
                // assignee." is sent with this object as sender; AssignedToId keeps its old value.
                if (_assignedToType == AssigneeTypes.IndexOf("Assigned to me") || _assignedToType == AssigneeTypes.IndexOf("Assign to me"))
                {
                    if (FilterOrAssignment == AssigneeSearchTypeEnum.Assignment)
                    {
                        if (DataCache.CurrentUserId != 0)
                        {
                            if (String.IsNullOrWhiteSpace(DepartmentCode) || DataCache.EmployeeAssigneeDepartmentAssociations.Where(x => x.DepartmentCode == DepartmentCode).Any(y => y.EmployeeId == DataCache.CurrentUserId))
                            {
                                AssignedToId = DataCache.CurrentUserId;
                            }
                            else
                            {
                                _assignedToType = previousValue;
                                MessagingCenter.Send<AssigneeSearchDefinition>(this, "User is not a valid assignee.");
                            }
                        }
                        else
                        {
                            _assignedToType = previousValue;
                            MessagingCenter.Send<AssigneeSearchDefinition>(this, "User is not a valid assignee.");
                        }
                    }
                    else
                    {
                        // A filter skips the department check and only needs a non-zero user.
                        if (DataCache.CurrentUserId != 0)
                        {
                            AssignedToId = DataCache.CurrentUserId;
                        }
                        else
                        {
                            _assignedToType = previousValue;
                            MessagingCenter.Send<AssigneeSearchDefinition>(this, "User is not a valid assignee.");
                        }

                    }
                }
                else if (_assignedToType == AssigneeTypes.IndexOf("Employee"))
                {
                    // Restores the ID last chosen for this type, so switching from Employee to
                    // Crew and back brings the earlier employee back.
                    AssignedToId = this.AssignedToEmployeeId;
                }
                else if (_assignedToType == AssigneeTypes.IndexOf("Crew"))
                {
                    AssignedToId = this.AssignedToCrewId;
                }
                else if (_assignedToType == AssigneeTypes.IndexOf("Vendor"))
                {
                    AssignedToId = this.AssignedToVendorId;
                }
                else if (_assignedToType == AssigneeTypes.IndexOf("Custom"))
                {
                    AssignedToId = this.AssignedToCustomId;
                }
                else if (_assignedToType == AssigneeTypes.IndexOf("Utility Billing Assignee"))
                {
                    // UB assignees share the AssignedToCustomId slot with Custom. On an assignment
                    // they are accepted only when ShowUBAssignees is true; otherwise the type
                    // reverts and a UB-specific message is sent.
                    if (FilterOrAssignment == AssigneeSearchTypeEnum.Assignment)
                    {
                        if (this.ShowUBAssignees)
                        {
                            AssignedToId = this.AssignedToCustomId;
                        }
                        else
                        {
                            _assignedToType = previousValue;
                            MessagingCenter.Send<AssigneeSearchDefinition>(this, "UB Assignees are not valid for this work order.");
                        }
                        
                    }
                    else
                    {
                        AssignedToId = this.AssignedToCustomId;
                    }
                }
                else
                {
                    // None, anyone and unassigned carry no ID. The AssignedToId setter leaves
                    // every per-type slot alone for them, so earlier picks survive.
                    AssignedToId = null;
                }

                // Only the picker flag is announced here. AssignedToNameAndNumber is announced by
                // the AssignedToId setter whenever an ID is assigned; a reverted choice assigns
                // none.
                NotifyPropertyChanged("IsAssigneePickerEnabled");
            }
        }

        private int? _assignedToId = null;
        /// <summary>
        /// Mirrors each new ID into the slot of the current type, which the type setter reads back
        /// later. For the "me" labels and the types without an ID, only the ID itself changes.
        /// </summary>
        public int? AssignedToId
        {
            get { return _assignedToId; }
            set 
            {
                _assignedToId = value;

                if (AssignedToType == AssigneeTypes.IndexOf("Employee"))
                {
                    this.AssignedToEmployeeId = value;
                }
                else if (AssignedToType == AssigneeTypes.IndexOf("Crew"))
                {
                    this.AssignedToCrewId = value;
                }
                else if (AssignedToType == AssigneeTypes.IndexOf("Vendor"))
                {
                    this.AssignedToVendorId = value;
                }
                else if (AssignedToType == AssigneeTypes.IndexOf("Custom") || AssignedToType == AssigneeTypes.IndexOf("Utility Billing Assignee"))
                {
                    this.AssignedToCustomId = value;
                }

                NotifyPropertyChanged(nameof(AssignedToNameAndNumber));
            }
        }
        /// <summary>
        /// The last ID chosen for each type. Custom and Utility Billing Assignee both use
        /// AssignedToCustomId.
        /// </summary>
        public int? AssignedToEmployeeId { get; set; } = null;
        public int? AssignedToCrewId { get; set; } = null;
        public int? AssignedToVendorId { get; set; } = null;
        public int? AssignedToCustomId { get; set; } = null;

        /// <summary>
        /// Display text for the current choice, read from the DataCache lists. A null or zero ID
        /// gives an empty string.
        /// </summary>
        public string AssignedToNameAndNumber
        {
            get
            {
                if (AssignedToId == null || AssignedToId == 0)
                {
                    return "";
                }

                if (AssignedToType == AssigneeTypes.IndexOf("Employee") || AssignedToType == AssigneeTypes.IndexOf("Assigned to me") || AssignedToType == AssigneeTypes.IndexOf("Assign to me"))
                {
                    // Employees and both "me" labels look up EmployeeAssignees: Number 1207 with
                    // name First Last gives "(1207) First Last". An unknown ID gives "() ".
                    string name = DataCache.EmployeeAssignees.Where(x => x.Id == AssignedToId).Select(y => y.FirstName + " " + y.LastName).FirstOrDefault();
                    string number = DataCache.EmployeeAssignees.Where(x => x.Id == AssignedToId).Select(y => y.Number.ToString()).FirstOrDefault();
                    return $"({number}) {name}";
                }
                else if (AssignedToType == AssigneeTypes.IndexOf("Crew"))
                {
                    // An unknown id gives an empty name, as the employee branch gives empty parts.
                    return DataCache.CrewAssignees.Find(x => x.Id == AssignedToId)?.Name ?? "";
                }
                else if (AssignedToType == AssigneeTypes.IndexOf("Vendor"))
                {
                    string name = DataCache.VendorAssignees.Find(x => x.Id == AssignedToId)?.Name;
                    int? number = DataCache.VendorAssignees.Find(x => x.Id == AssignedToId)?.Number;
                    // An unknown vendor gives a null number, whose ToString is empty, so the
                    // result is "() ".
                    string numberString = number.ToString();
                    return $"({numberString}) {name}";
                }
                else if (AssignedToType == AssigneeTypes.IndexOf("Custom"))
                {
                    return DataCache.CustomAssignees.Find(x => x.Id == AssignedToId)?.Name ?? "";
                }
                else if (AssignedToType == AssigneeTypes.IndexOf("Utility Billing Assignee"))
                {
                    // UB assignees show their Code alone, not the "Code - Description" text of
                    // ToAssigneeDescription.
                    return DataCache.UBTechAssignees.Find(x => x.Id == AssignedToId)?.Code ?? "";
                }

                return "";
            }
        }

        /// <summary>
        /// AssignedToType must be a valid index of the current AssigneeTypes, or the indexer throws
        /// ArgumentOutOfRangeException. Both "me" labels map to "Employee"; None and "Assigned to
        /// anyone" give an empty string.
        /// </summary>
        public string AssignedToTypeName
        {
            get
            {
                switch (AssigneeTypes[AssignedToType])
                {
                    case "Employee":
                    case "Assign to me":
                    case "Assigned to me":
                        return "Employee";
                    case "Crew":
                    case "Vendor":
                    case "Custom":
                    case "Unassigned":
                    case "Utility Billing Assignee":
                        return AssigneeTypes[AssignedToType];
                    default:
                        return "";
                }
            }
        }
        /// <summary>
        /// The type is loaded before the ID, because the ID setter uses the type. For "Assigned to
        /// me" the type's setter takes the current user's ID, so no stored ID (perhaps another
        /// user's) is read. The returned TaskCompletionSource is never completed.
        /// </summary>
        public async Task<object> GetFromSettings()
        {
            // Keys are FILTER_CRITERIA_PREFIX_KEY plus the property name, the same keys
            // SaveToSettings writes. A missing key keeps the value set by the constructor.
            if (FieldSheetApp.FieldSheetSettings.SettingExists(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(AssignedToType)))
            {
                this.AssignedToType = FieldSheetApp.FieldSheetSettings.GetSettingIntValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(AssignedToType));
            }

            // A stored ID goes through the AssignedToId setter, which files it in the slot for the
            // type just restored.
            if (FieldSheetApp.FieldSheetSettings.SettingExists(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(AssignedToId)) && this.AssignedToType != AssigneeTypes.IndexOf("Assigned to me"))
            {
                this.AssignedToId = FieldSheetApp.FieldSheetSettings.GetSettingIntValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(AssignedToId));
            }

            return new TaskCompletionSource<object>();
        }

        /// <summary>
        /// Writes the index and the ID, which may be null, under the keys GetFromSettings reads.
        /// The per-type slots are not saved.
        /// </summary>
        public void SaveToSettings()
        {
            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(AssignedToType), this.AssignedToType);
            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.FILTER_CRITERIA_PREFIX_KEY + nameof(AssignedToId), this.AssignedToId);
        }
    }
}
