/*
 * Keeps one field work order as a locally stored, observable record built from a server DTO, and
 * tracks which of its own fields and child records still have to be uploaded. The DTO constructor
 * copies scalar fields, child collections and the assignee, then marks the order as saved and
 * turns on upload checking. After that, a Status change compares against Status_FromServer to set
 * IsSavedToServer, and child changes reach SetTopParentNeedsUpload, which either sets NeedsUpload
 * or recomputes it through RecalcNeedsUpload. DiscardAllPendingChanges rolls local edits back
 * through DbManager. FormatPendingActivityIncludingChildren and
 * HasPendingActivityIncludingChildren report the pending edits, and Search with SearchField builds
 * highlighted match text for lists. Most of these paths branch on whether UBWorkOrderTypeCode is
 * empty: regular comments on one side, and UB note, comments, completion and service infos on the
 * other.
 */
using System.Collections.Generic;
using System.Linq;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Services;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using Ixrolia.Xamarin.Utilities;
using System.Collections.ObjectModel;
using System.Text;
using FieldSheet.Utilities;
using System.ComponentModel;
using FieldSheet.ViewModels;
using Xamarin.Forms;
using Esri.ArcGISRuntime.Geometry;

namespace FieldSheet.Models.WorkOrderDeep
{
    /// <summary>
    /// Members used here but not declared in this class, such as IsSavedToServer,
    /// IsMarkedForDelete, MobileAppErrorCount, LastMobileAppError, SetProperty and
    /// NotifyPropertyChanged, must come from RemoteDataSynchronizationTracker or its bases. The two
    /// overrides near the end hook child notifications into this order's pending-upload and error
    /// state.
    /// </summary>
    public class WorkOrder : RemoteDataSynchronizationTracker
    {
        /// <summary>
        /// Each numeric value is a server status code. The DTO constructor casts StatusCode and
        /// every AvailableActionStatusCodes entry straight to this type, so these numbers must stay
        /// equal to the codes the service sends.
        /// </summary>
        public enum StatusEnum
        {
            /// <summary>
            /// Starting value of both _status and _statusFromServer. The Status setter never
            /// changes IsSavedToServer when the new value is NullStatus.
            /// </summary>
            [Description("")]NullStatus = -1,

            /// <summary>
            /// Numbering starts at 1 and 0 has no member. A StatusCode of 0 cast by the constructor
            /// therefore becomes an unnamed enum value, not NullStatus, and the Status setter
            /// treats it like any real status.
            /// </summary>
            Rejected = 1,
            New = 2,
            Submitted = 3,
            Approved = 4,
            /// <summary>
            /// Description attributes hold text with spaces or slashes for members whose
            /// identifiers can't contain them.
            /// </summary>
            [Description("In Progress")] InProgress = 5,
            [Description("On Hold")] OnHold = 6,
            [Description("Work Complete")] WorkComplete = 7,
            [Description("Accounting Complete")] AccountingComplete = 8,
            Canceled = 9,
            Entered = 10,
            [Description("Field Complete")] FieldComplete = 11,
            [Description("Printed/Exported")] PrintedExported = 12,
            [Description("Third Party Complete")] ThirdPartyComplete = 13
        }

        /// <summary>
        /// Backing fields for the address properties below. Each of those setters goes through
        /// SetProperty, so bound views are notified of the change.
        /// </summary>
        private string _addressStreet;
        private string _addressStreetNumber;
        private string _addressStreetName;
        private string _addressUnitApartmentNumber;
        private string _addressCity;
        private string _addressState;
        private string _addressZip;
        /// <summary>
        /// -1 marks an order that has not been given a server id. Checks use GalrotiaId &lt;= 0 to
        /// find new orders.
        /// </summary>
        public int GalrotiaId { get; set; } = -1;
        /// <summary>
        /// Starts true, and nothing in this class changes it.
        /// </summary>
        public bool IsContainedInFilterResults { get; set; } = true;
        /// <summary>
        /// DateTime.MinValue is the unset marker for every date here until the DTO constructor
        /// overwrites it.
        /// </summary>
        public DateTime ScheduledStartDate { get; set; } = DateTime.MinValue;
        public DateTime ScheduledEndDate { get; set; } = DateTime.MinValue;
        /// <summary>
        /// Status and Status_FromServer are compared on every Status change. A difference marks the
        /// order as unsaved, and equality marks it as saved again.
        /// </summary>
        private StatusEnum _status = StatusEnum.NullStatus;
        private StatusEnum _statusFromServer = StatusEnum.NullStatus;
        /// <summary>
        /// Filled by the DTO constructor with one AvailableActionStatus per code the server sends,
        /// in the server's order.
        /// </summary>
        private List<AvailableActionStatus> _availableActionStatuses = new List<AvailableActionStatus>();

        /// <summary>
        /// -1 means the DTO did not specify a coordinate system, because the constructor writes -1
        /// whenever CoordinateWKIDSpecified is false.
        /// </summary>
        public int CoordinateWKID { get; set; } = -1;

        /// <summary>
        /// double.MinValue marks a latitude the DTO did not supply. Since this is a public field,
        /// writing it directly skips the change notification that the Latitude setter raises.
        /// </summary>
        public double _latitude = double.MinValue;

        /// <summary>
        /// Same sentinel and same bypass as _latitude, for the Longitude property.
        /// </summary>
        public double _longitude = double.MinValue;

        public DateTime CreatedDate { get; set; } = DateTime.MinValue;
        public DateTime RequestedStartDate { get; set; }= DateTime.MinValue;
        public DateTime RequestedEndDate { get; set; } = DateTime.MinValue;
        /// <summary>
        /// Defaults to true for both constructors. Nothing in this class reads or changes it.
        /// </summary>
        public bool AssignToMe { get; set; } = true;
        
        /// <summary>
        /// Backing fields for the UB child records. Each matching property setter also points the
        /// child's Parent at this order.
        /// </summary>
        private UBWorkOrderServiceInfos _UBWorkOrderServiceInfos;
        private UBWorkOrderCompletionInfo _UBCompletionInfo;
        private UBWorkOrderComments _UBComments;
        private UBWorkOrderNote _UBNote;
        /// <summary>
        /// Starts empty. DiscardAllPendingChanges clears it and saves the order when it holds any
        /// entries.
        /// </summary>
        private List<UBWorkOrderCompletionError> _UBCompletionErrors = new List<UBWorkOrderCompletionError>();

        /// <summary>
        /// Highlighted search lines for this order. PartialSearchMatchesFormattedString shows the
        /// first two, and SearchMatchesLinesCount counts them all.
        /// </summary>
        private List<FormattedString> _fullSearchMatchesFormattedStrings = new List<FormattedString>();
        private ObservableCollection<WorkOrderComment> _comments = new ObservableCollection<WorkOrderComment>();
        /// <summary>
        /// Tracks upload state and errors for custom data as a whole. Both the pending-activity
        /// text and the error checks read it.
        /// </summary>
        private CustomDataSyncTracker _customDataSyncTracker = new CustomDataSyncTracker();
        private ObservableCollection<CustomDataActivity> _customDataActivities = new ObservableCollection<CustomDataActivity>();
        private ObservableCollection<CustomDataGlobal> _customDataGlobals = new ObservableCollection<CustomDataGlobal>();
        private ObservableCollection<CustomDataServicingDepartment> _customDataServicingDepartments = new ObservableCollection<CustomDataServicingDepartment>();
        /// <summary>
        /// Stays empty when the DTO's Contacts is null, because the constructor replaces it before
        /// checking for null.
        /// </summary>
        private ObservableCollection<Contact> _contacts = new ObservableCollection<Contact>();

        /// <summary>
        /// Cascading with CascadeOperation.All means tasks are read, inserted, updated and deleted
        /// along with the order. Unlike the other collections, this is a plain auto-property, so
        /// replacing it raises no notification.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public ObservableCollection<Task> Tasks { get; set; } = new ObservableCollection<Task>();

        /// <summary>
        /// Photos are never copied from the DTO. The constructor resets this to an empty
        /// collection, so only photos added later appear here.
        /// </summary>
        private ObservableCollection<PhotoAttachment> _photoAttachments = new ObservableCollection<PhotoAttachment>();


        /// <summary>
        /// Records which kind of assignee the order has ("Crew", "Employee", "Vendor", "UBTech",
        /// "Custom" or "None") and the matching id, along with its own upload and error state.
        /// </summary>
        private AssigneeSyncTracker _assigneeSyncTracker = new AssigneeSyncTracker();

        /// <summary>
        /// Only creates the command, so all other state keeps its field defaults. Upload checking
        /// stays off here because _isNeedsUploadCheckingActive defaults to false, so Status changes
        /// won't touch IsSavedToServer until something turns checking on.
        /// </summary>
        public WorkOrder()
        {
            ShowSearchMatchesShowAllCommand = new Command(ShowSearchMatchesShowAll);
        }

        /// <summary>
        /// Builds the local copy of a server work order. Upload checking is still off while Status
        /// is assigned, so the order ends up marked saved with equal current and server status.
        /// Checking is turned on near the end.
        /// </summary>
        public WorkOrder(WorkOrderDTO source)
        {
            ShowSearchMatchesShowAllCommand = new Command(ShowSearchMatchesShowAll);
            // Id, the SQLite primary key, is the decimal text of the server id, while GalrotiaId
            // keeps the number. For example, server id 4512 gives Id "4512" and GalrotiaId 4512.
            this.Id = source.Id.ToString() ?? "";
            this.GalrotiaId = source.Id;
            this.Number = source.Number;
            this.ServicingDepartmentCode = source.ServicingDepartmentCode;
            this.ServicingDepartmentId = source.ServicingDepartmentId;
            this.Description = source.Description;
            this.IsEmergency = source.IsEmergency;
            this.IsChecklistRequired = source.IsChecklistRequired;
            this.ScheduledStartDate = source.ScheduledStartDate;
            this.ScheduledEndDate = source.ScheduledEndDate;
            this.AssignedToFirstName = source.AssignedToFirstName;
            this.AssignedToLastName = source.AssignedToLastName;
            this.PriorityCode = source.PriorityCode;
            // The weighting falls back to the priority code when the DTO's weighting is blank. For
            // example, weighting "" with code "P2" stores "P2".
            if (!string.IsNullOrWhiteSpace(source.PriorityCodeWeighting))
            {
                this.PriorityCodeWeighting = source.PriorityCodeWeighting;
            }
            else if (!string.IsNullOrWhiteSpace(source.PriorityCode))
            {
                this.PriorityCodeWeighting = this.PriorityCode;
            }
            else
            {
                this.PriorityCodeWeighting = this.PriorityDescription;
            }
            this.PriorityDescription = source.PriorityDescription;
            // This runs while IsNeedsUploadCheckingActive is still false, so the setter only
            // stores the value and raises its notification.
            this.Status = (StatusEnum)source.StatusCode;
            // Status_FromServer is the baseline that the Status setter and RestoreValuesFromServer
            // compare against or restore from.
            this.Status_FromServer = (StatusEnum)source.StatusCode;
            // Each code is cast to StatusEnum without validation, so any code outside the enum
            // becomes an unnamed value.
            if (source.AvailableActionStatusCodes != null && source.AvailableActionStatusCodes.Count() > 0)
            {
                foreach (int availableStatusCode in source.AvailableActionStatusCodes)
                {
                    this.AvailableActionStatuses.Add(new AvailableActionStatus((WorkOrder.StatusEnum)availableStatusCode));
                }
            }
            this.PendingWorkFlowMessage = source.PendingWorkFlowMessage;
            // A street value of exactly "0" is stored as empty text. HasAddress then ignores it,
            // and Search never reports it as a match.
            if (source.AddressStreet == "0")
            {
                this.AddressStreet = "";
            }
            else
            {
                this.AddressStreet = source.AddressStreet;
            }
           
            this.AddressCity = source.AddressCity;
            this.AddressState = source.AddressState;
            this.AddressZip = source.AddressZip;
            // The WKID, latitude and longitude are copied only when their DTO Specified flag is
            // set. Otherwise the -1 or double.MinValue sentinel is stored.
            if (source.CoordinateWKIDSpecified)
            {
                this.CoordinateWKID = source.CoordinateWKID;
            }
            else
            {
                this.CoordinateWKID = -1;
            }
            if (source.LatitudeSpecified)
            {
                this.Latitude = source.Latitude;
            }
            else
            {
                this.Latitude = double.MinValue;
            }
            if (source.LongitudeSpecified)
            {
                this.Longitude = source.Longitude;
            }
            else
            {
                this.Longitude = double.MinValue;
            }
            // The three dates are copied as they are, with no Specified check, so they replace the
            // MinValue defaults.
            this.CreatedDate = source.CreatedDate;
            this.RequestedStartDate = source.RequestedStartDate;
            this.RequestedEndDate = source.RequestedEndDate;
            // When the DTO has no resolution code, ResolutionCodeId keeps its null default.
            if (source.ResolutionCodeId != null)
            {
                this.ResolutionCodeId = source.ResolutionCodeId;
            }
            this.LegacyWorkOrderTypeCode = source.LegacyWorkOrderTypeCode;


            // Comments are added in reverse of the DTO's order. A DTO list [a, b, c] becomes
            // Comments [c, b, a]. source.Comments and source.Tasks are iterated without a null
            // check, so the DTO must supply both lists.
            this.Comments = new ObservableCollection<WorkOrderComment>();
            foreach (WorkOrderCommentDTO comment in source.Comments.AsEnumerable().Reverse())
            {
                this.Comments.Add(new WorkOrderComment(comment));
            }

            // Contacts is reset to empty first, so a null DTO list leaves an empty collection
            // rather than null.
            this.Contacts = new ObservableCollection<Contact>();
            if (source.Contacts != null)
            {
                foreach (ContactDTO contact in source.Contacts)
                {
                    this.Contacts.Add(new Contact(contact));
                }
            }

            // Each custom data collection is replaced only when the DTO sends it. A null DTO list
            // leaves the empty collection created by the field initializer.
            if (source.CustomDataActivities != null)
            {
                this.CustomDataActivities = new ObservableCollection<CustomDataActivity>();
                foreach (WorkOrderCustomDataActivityDTO customDataActivity in source.CustomDataActivities)
                {
                    this.CustomDataActivities.Add(new CustomDataActivity(customDataActivity));
                }
            }
            if (source.CustomDataGlobals != null)
            {
                this.CustomDataGlobals = new ObservableCollection<CustomDataGlobal>();
                foreach (WorkOrderCustomDataGlobalDTO customDataGlobal in source.CustomDataGlobals)
                {
                    this.CustomDataGlobals.Add(new CustomDataGlobal(customDataGlobal));
                }
            }
            if (source.CustomDataServicingDepartments != null)
            {
                this.CustomDataServicingDepartments = new ObservableCollection<CustomDataServicingDepartment>();
                foreach (WorkOrderCustomDataServicingDepartmentDTO customDataServicingDepartment in source.CustomDataServicingDepartments)
                {
                    this.CustomDataServicingDepartments.Add(new CustomDataServicingDepartment(customDataServicingDepartment));
                }
            }

            this.PhotoAttachments = new ObservableCollection<PhotoAttachment>();

            // One Task per TaskDTO, in DTO order. Search later relies on Tasks[0] for activity
            // custom field keys.
            this.Tasks = new ObservableCollection<Task>();
            foreach (TaskDTO task in source.Tasks)
            {
                this.Tasks.Add(new Task(task));
            }

            // UB fields are filled only for orders with a UB type code. The same empty-or-not test
            // on UBWorkOrderTypeCode picks the UB branch in discard, search, error and
            // pending-upload code.
            if (!string.IsNullOrEmpty(source.UBWorkOrderTypeCode))
            {
                this.UBWorkOrderTypeCode = source.UBWorkOrderTypeCode;
                this.UBWorkOrderTypeDescription = source.UBWorkOrderTypeDescription;
                this.UBAccount = source.UBAccount;
                // Search reads UBCustomer.Name and its other fields without a null check, which
                // depends on this assignment for every UB order.
                this.UBCustomer = new UBWorkOrderCustomer(source.UBCustomer);
                this.UBReasonCode = source.UBReasonCode;
                this.UBReasonDescription = source.UBReasonDescription;

                // Completion info and service infos are set only when the DTO has them, and later
                // code null-checks them. UBNote and UBComments below are always built in this
                // branch, and most later code reads them without a null check.
                if (source.UBCompletionInfo != null)
                {
                    this.UBCompletionInfo = new UBWorkOrderCompletionInfo(source.UBCompletionInfo);
                }
                // Assigning through the property setter also sets the child's Parent to this
                // order.
                this.UBNote = new UBWorkOrderNote(source.UBNote);

                this.UBComments = new UBWorkOrderComments(source.UBComments);

                if (source.UBServiceInfos != null)
                {
                    this.UBWorkOrderServiceInfos = new UBWorkOrderServiceInfos(source.UBServiceInfos);
                }
            }

            // Marks the order as saved before checking is enabled, so the Status assignments above
            // cannot mark it unsaved.
            this.IsSavedToServer = true;

            // From here on, a Status change that differs from Status_FromServer sets
            // IsSavedToServer to false, and child notifications reach SetTopParentNeedsUpload.
            this.IsNeedsUploadCheckingActive = true;

            // The crew branch takes precedence over the others. An order with a crew and an
            // employee keeps both ids, but the tracker records only "Crew" and the crew id.
            if (source.AssignedCrew != null)
            {
                this.AssignedCrewId = source.AssignedCrew.Id;
                // Looks the assignee up in the cached list by id. If the cache lacks that id,
                // FirstOrDefault leaves the object null while AssignedCrewId still holds the id.
                this.AssignedCrew = DataCache.CrewAssignees.Where(x => x.Id == source.AssignedCrew.Id).FirstOrDefault();
                if (source.AssignedEmployee != null)
                {
                    this.AssignedEmployeeId = source.AssignedEmployee.Id;
                    this.AssignedEmployee = DataCache.EmployeeAssignees.Where(x => x.Id == source.AssignedEmployee.Id).FirstOrDefault();
                }
                this.AssigneeSyncTracker.AssigneeId = source.AssignedCrew.Id;
                this.AssigneeSyncTracker.AssigneeType = "Crew";
            }
            else if (source.AssignedEmployee != null)
            {
                // This branch is reached only when no crew was sent, so the employee becomes the
                // tracked assignee.
                this.AssignedEmployeeId = source.AssignedEmployee.Id;
                this.AssignedEmployee = DataCache.EmployeeAssignees.Where(x => x.Id == source.AssignedEmployee.Id).FirstOrDefault();
                this.AssigneeSyncTracker.AssigneeId = source.AssignedEmployee.Id;
                this.AssigneeSyncTracker.AssigneeType = "Employee";
            }
            else if (source.AssignedVendor != null)
            {
                // The vendor is used only when neither a crew nor an employee was sent. Its cache
                // lookup leaves AssignedVendor null when the id is unknown.
                this.AssignedVendorId = source.AssignedVendor.Id;
                this.AssignedVendor = DataCache.VendorAssignees.Where(x => x.Id == source.AssignedVendor.Id).FirstOrDefault();
                this.AssigneeSyncTracker.AssigneeId = source.AssignedVendor.Id;
                this.AssigneeSyncTracker.AssigneeType = "Vendor";
            }
            else if (source.AssignedUBTech != null)
            {
                // A UB tech is built straight from the DTO instead of being looked up in
                // DataCache.
                this.AssignedUBTechId = source.AssignedUBTech.Id;
                this.AssignedUBTech = new AssigneeUBTech(source.AssignedUBTech);
                this.AssigneeSyncTracker.AssigneeId = source.AssignedUBTech.Id;
                this.AssigneeSyncTracker.AssigneeType = "UBTech";
            }
            else if (source.AssignedCustom != null)
            {
                // Custom assignees come from DataCache.CustomAssignees, so an unknown id leaves
                // CustomAssignee null while CustomAssigneeId is kept.
                this.CustomAssigneeId = source.AssignedCustom.Id;
                this.CustomAssignee = DataCache.CustomAssignees.Where(x => x.Id == source.AssignedCustom.Id).FirstOrDefault();
                this.AssigneeSyncTracker.AssigneeId = source.AssignedCustom.Id;
                this.AssigneeSyncTracker.AssigneeType = "Custom";
            }
            else
            {
                // With no assignee of any kind, the tracker gets id 0 and type "None".
                this.AssigneeSyncTracker.AssigneeId = 0;
                this.AssigneeSyncTracker.AssigneeType = "None";
            }
        }

        /// <summary>
        /// The string form of the server id becomes the SQLite primary key, so two DTOs with the
        /// same Id map to the same row.
        /// </summary>
        [PrimaryKey]
        public string Id { get; set; }

        /// <summary>
        /// Rolls back only this order's own state: status, delete mark, error text and count, and
        /// the saved flag. Address, assignee and child records are left alone;
        /// DiscardAllPendingChanges handles the children.
        /// </summary>
        public void RestoreValuesFromServer()
        {
            this.Status = this.Status_FromServer;
            this.IsMarkedForDelete = false;
            this.LastMobileAppError = string.Empty;
            this.MobileAppErrorCount = 0;
            // Set explicitly because the Status setter leaves IsSavedToServer alone when upload
            // checking is off, as it is during a discard.
            this.IsSavedToServer = true;
        }

        public string Number { get; set; }
        public string RequestingDepartmentCode { get; set; }
        public string ServicingDepartmentCode { get; set; }
        public int ServicingDepartmentId { get; set; }
        public string Description { get; set; }
        public bool IsEmergency { get; set; }
        public bool IsChecklistRequired { get; set; }
        public string AssignedToFirstName { get; set; }
        public string AssignedToLastName { get; set; }
        public string PriorityCode { get; set; }
        /// <summary>
        /// The DTO constructor fills this from the DTO's weighting or falls back to PriorityCode.
        /// </summary>
        public string PriorityCodeWeighting { get; set; }
        public string PriorityDescription { get; set; }
        /// <summary>
        /// When upload checking is on, the saved flag follows whether Status equals
        /// Status_FromServer. For example, with server status Approved, setting InProgress marks
        /// the order unsaved, and setting Approved again marks it saved.
        /// </summary>
        public StatusEnum Status
        {
            get
            {
                return _status;
            }
            set
            {
                // Setting the current value again is ignored, so neither the notification nor the
                // saved-flag logic runs.
                if (_status != value)
                {
                    SetProperty(ref _status, value);
                    // NullStatus never affects IsSavedToServer, and neither does any change made
                    // while checking is off (during construction or a discard).
                    if (this.IsNeedsUploadCheckingActive && _status != StatusEnum.NullStatus)
                    {
                        if (_status != this.Status_FromServer)
                        {
                            this.IsSavedToServer = false;
                        }
                        else
                        {
                            this.IsSavedToServer = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Changing the server baseline doesn't recompute IsSavedToServer. Only the next Status
        /// change compares against it.
        /// </summary>
        public StatusEnum Status_FromServer
        {
            get
            {
                return _statusFromServer;
            }
            set
            {
                SetProperty(ref _statusFromServer, value);
            }
        }
        /// <summary>
        /// Statuses the server reports as available next for this order. Persisted as child rows
        /// with full cascade.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<AvailableActionStatus> AvailableActionStatuses
        {
            get
            {
                return _availableActionStatuses;
            }
            set
            {
                SetProperty(ref _availableActionStatuses, value);
            }
        }

        /// <summary>
        /// Copied from the DTO and not used anywhere else in this class.
        /// </summary>
        public string PendingWorkFlowMessage { get; set; }

        /// <summary>
        /// Only this part of the address comes from the DTO. Street number, street name and unit
        /// are never filled by the constructor.
        /// </summary>
        public string AddressStreet
        {
            get
            {
                return _addressStreet;
            }
            set
            {
                SetProperty(ref _addressStreet, value);
            }
        }

        public string AddressStreetNumber
        {
            get
            {
                return _addressStreetNumber;
            }
            set
            {
                SetProperty(ref _addressStreetNumber, value);
            }
        }

        public string AddressStreetName
        {
            get
            {
                return _addressStreetName;
            }
            set
            {
                SetProperty(ref _addressStreetName, value);
            }
        }

        public string AddressUnitApartmentNumber
        {
            get
            {
                return _addressUnitApartmentNumber;
            }
            set
            {
                SetProperty(ref _addressUnitApartmentNumber, value);
            }
        }

        public string AddressCity {
            get
            {
                return _addressCity;
            }
            set
            {
                SetProperty(ref _addressCity, value);
            }
        }

        public string AddressState
        {
            get
            {
                return _addressState;
            }
            set
            {
                SetProperty(ref _addressState, value);
            }
        }

        public string AddressZip
        {
            get
            {
                return _addressZip;
            }
            set
            {
                SetProperty(ref _addressZip, value);
            }
        }

        /// <summary>
        /// True when any one of street, city, state or zip holds non-whitespace text. For example,
        /// only city "Dayton" gives true, and all four blank or whitespace gives false. Street
        /// number, name and unit are not checked.
        /// </summary>
        [Ignore]
        public bool HasAddress
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(this.AddressStreet))
                {
                    return true;
                }
                else if (!string.IsNullOrWhiteSpace(this.AddressCity))
                {
                    return true;
                }
                else if (!string.IsNullOrWhiteSpace(this.AddressState))
                {
                    return true;
                }
                else if (!string.IsNullOrWhiteSpace(this.AddressZip))
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Holds double.MinValue when the DTO did not specify a latitude.
        /// </summary>
        public double Latitude
        {
            get
            {
                return _latitude;
            }
            set
            {
                SetProperty(ref _latitude, value);
            }
        }
        public double Longitude
        {
            get
            {
                return _longitude;
            }
            set
            {
                SetProperty(ref _longitude, value);
            }
        }
        /// <summary>
        /// Null unless the DTO sent a resolution code.
        /// </summary>
        public int? ResolutionCodeId { get; set; }

        /// <summary>
        /// An empty or null value marks a regular order, and a non-empty value marks a UB order.
        /// Many methods here branch on this test.
        /// </summary>
        public string UBWorkOrderTypeCode { get; set; }
        public string UBWorkOrderTypeDescription { get; set; }
        
        public string AssignedToUBCode { get; set; }
        public string AssignedToUBDescription { get; set; }

        public string UBAccount { get; set; }
        
        public string UBReasonCode { get; set; }
        public string UBReasonDescription { get; set; }

        /// <summary>
        /// Foreign key for the one-to-one link to UBCustomer. SQLite-Net Extensions fills it when
        /// the relation is written.
        /// </summary>
        [ForeignKey(typeof(UBWorkOrderCustomer))]
        public int UBWorkOrderCustomerId { get; set; }
        [OneToOne("UBWorkOrderCustomerId", CascadeOperations = CascadeOperation.All)]
        public UBWorkOrderCustomer UBCustomer { get; set; }

        [ForeignKey(typeof(UBWorkOrderServiceInfos))]
        public int UBWorkOrderServiceInfosId { get; set; }
        /// <summary>
        /// Cascades every operation to the service info record. The setter writes Parent on the
        /// assigned object, so it must be given a non-null value.
        /// </summary>
        [OneToOne("UBWorkOrderServiceInfosId", CascadeOperations = CascadeOperation.All)]
        public UBWorkOrderServiceInfos UBWorkOrderServiceInfos
        {
            get
            {
                return _UBWorkOrderServiceInfos;
            }
            set
            {
                SetProperty(ref _UBWorkOrderServiceInfos, value);
                _UBWorkOrderServiceInfos.Parent = this;
            }
        }

        /// <summary>
        /// Returns the first service info flagged IsPrimary, or null when there are no service
        /// infos or none is primary.
        /// </summary>
        [Ignore]
        public UBWorkOrderServiceInfo PrimaryUBWorkOrderServiceInfo
        {
            get
            {
                int primaryIndex = PrimaryUBWorkOrderServiceInfoIndex;
                if (primaryIndex == -1)
                {
                    return null;
                }
                else
                {
                    return UBWorkOrderServiceInfos.Items[primaryIndex];
                }
            }
        }

        /// <summary>
        /// Walks Items in order and returns the position of the first IsPrimary entry. For example,
        /// items [A, B(primary), C(primary)] give 1, and no primary or no service infos gives -1.
        /// </summary>
        [Ignore]
        public int PrimaryUBWorkOrderServiceInfoIndex
        {
            get
            {
                if (UBWorkOrderServiceInfos == null)
                {
                    return -1;
                }
                else
                {
                    int index = 0;

                    foreach(UBWorkOrderServiceInfo ubWorkOrderServiceInfo in UBWorkOrderServiceInfos.Items)
                    {
                        if (ubWorkOrderServiceInfo.IsPrimary)
                        {
                            return index;
                        }
                        index++;
                    }
                    return -1;
                }
            }
        }

        /// <summary>
        /// The same foreign-key and cascade pattern repeats for completion info, comments and note.
        /// Each setter also writes the child's Parent.
        /// </summary>
        [ForeignKey(typeof(UBWorkOrderCompletionInfo))]
        public int UBWorkOrderCompletionInfoId { get; set; }
        [OneToOne("UBWorkOrderCompletionInfoId", CascadeOperations = CascadeOperation.All)]
        public UBWorkOrderCompletionInfo UBCompletionInfo
        {
            get
            {
                return _UBCompletionInfo;
            }
            set
            {
                SetProperty(ref _UBCompletionInfo, value);

                _UBCompletionInfo.Parent = this;
            }
        }

        [ForeignKey(typeof(UBWorkOrderComments))]
        public int UBWorkOrderCommentsId { get; set; }
        [OneToOne("UBWorkOrderCommentsId", CascadeOperations = CascadeOperation.All)]
        public UBWorkOrderComments UBComments
        {
            get
            {
                return _UBComments;
            }
            set
            {
                SetProperty(ref _UBComments, value);

                _UBComments.Parent = this;
            }
        }

        [ForeignKey(typeof(UBWorkOrderNote))]
        public int UBWorkOrderNoteId { get; set; }
        [OneToOne("UBWorkOrderNoteId", CascadeOperations = CascadeOperation.All)]
        public UBWorkOrderNote UBNote
        {
            get
            {
                return _UBNote;
            }
            set
            {
                SetProperty(ref _UBNote, value);

                _UBNote.Parent = this;
            }
        }

        /// <summary>
        /// Completion errors stored as child rows. DiscardAllPendingChanges empties the list and
        /// saves the order.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<UBWorkOrderCompletionError> UBCompletionErrors
        {
            get
            {
                return _UBCompletionErrors;
            }
            set
            {
                SetProperty(ref _UBCompletionErrors, value);
            }
        }

        /// <summary>
        /// True only when the type code is one of the listed seven, a primary service info exists,
        /// and that info's UBService reports IsMetered. A null type code is not in the array, so it
        /// gives false.
        /// </summary>
        public bool IsUBMeterRelatedWorkOrder
        {
            get
            {
                if (new string[] { "TON", "TOFF", "CON", "REMV", "REPL", "READ", "FINL" }.Contains(UBWorkOrderTypeCode) && PrimaryUBWorkOrderServiceInfo != null && PrimaryUBWorkOrderServiceInfo.UBService.IsMetered)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Not filled by the constructor or read elsewhere in this class.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Undoes every unsent local change on this order and its children, then writes each change
        /// through DbManager. Records never uploaded are deleted, and records with server data are
        /// restored to it. Upload checking is switched off during the work and back on at the end.
        /// </summary>
        public void DiscardAllPendingChanges()
        {
            // Nothing is pending, so no rows are touched.
            if (this.NeedsUpload == false)
            {
                return;
            }

            // While checking is off, the Status setter and SetTopParentNeedsUpload leave
            // IsSavedToServer and NeedsUpload alone. Many child restores therefore don't recompute
            // NeedsUpload one by one; it is set once at the end.
            this.IsNeedsUploadCheckingActive = false;
            if (!this.IsSavedToServer)
            {
                this.RestoreValuesFromServer();
            }

            //Need to use a temp list because if we remove the entry from the list that we are iterating through, we get an error
            List<CustomDataActivity> tempCustomDataActivities = new List<CustomDataActivity>();
            // A local-only custom value is collected for deletion. Any other unsaved value is
            // rolled back to its server data and saved at once.
            foreach(CustomDataActivity cd in this.CustomDataActivities.Where(entry => entry.IsSavedToServer == false))
            {
                if (cd.IsLocalOnly)
                {
                    tempCustomDataActivities.Add(cd);
                }
                else
                {
                    cd.RestoreValuesFromServer();
                    DbManager.Update(cd);
                }
            }
            // Removes each collected value from both the database and the in-memory collection, so
            // the two stay in step.
            foreach (CustomDataActivity cd in tempCustomDataActivities)
            {
                DbManager.Remove(cd);
                this.CustomDataActivities.Remove(cd);
            }

            //Need to use a temp list because if we remove the entry from the list that we are iterating through, we get an error
            List<CustomDataGlobal> tempCustomDataGlobals = new List<CustomDataGlobal>();
            // Same delete-or-restore rule as for activity custom data, applied to global custom
            // data.
            foreach (CustomDataGlobal cd in this.CustomDataGlobals.Where(entry => entry.IsSavedToServer == false))
            {
                if (cd.IsLocalOnly)
                {
                    tempCustomDataGlobals.Add(cd);
                }
                else
                {
                    cd.RestoreValuesFromServer();
                    DbManager.Update(cd);
                }
            }
            foreach (CustomDataGlobal cd in tempCustomDataGlobals)
            {
                DbManager.Remove(cd);
                this.CustomDataGlobals.Remove(cd);
            }

            //Need to use a temp list because if we remove the entry from the list that we are iterating through, we get an error
            List<CustomDataServicingDepartment> tempCustomDataServicingDepartments = new List<CustomDataServicingDepartment>();
            // Same delete-or-restore rule, applied to servicing-department custom data.
            foreach (CustomDataServicingDepartment cd in this.CustomDataServicingDepartments.Where(entry => entry.IsSavedToServer == false))
            {
                if (cd.IsLocalOnly)
                {
                    tempCustomDataServicingDepartments.Add(cd);
                }
                else
                {
                    cd.RestoreValuesFromServer();
                    DbManager.Update(cd);
                }
            }
            foreach (CustomDataServicingDepartment cd in tempCustomDataServicingDepartments)
            {
                DbManager.Remove(cd);
                this.CustomDataServicingDepartments.Remove(cd);
            }

            // Regular orders roll back their comment list. UB orders roll back their UB child
            // records instead.
            if (string.IsNullOrEmpty(this.UBWorkOrderTypeCode))
            {
                //Need to use a temp list because if we remove the entry from the list that we are iterating through, we get an error
                List<Comment> tempComments = new List<Comment>();
                foreach (WorkOrderComment woc in Comments.Where(entry => entry.IsSavedToServer == false))
                {
                    // A GalrotiaId of zero or less marks a comment that was never uploaded, so it is
                    // deleted instead of restored.
                    if (woc.GalrotiaId <= 0)
                    {
                        tempComments.Add(woc);
                    }
                    else
                    {
                        woc.RestoreValuesFromServer();
                        DbManager.Update(woc);
                    }
                }
                foreach (WorkOrderComment woc in tempComments)
                {
                    DbManager.Remove(woc);
                    Comments.Remove(woc);
                }
            }
            else
            {
                // Each UB part is restored only when it exists and is unsaved. Completion info and
                // service infos may be null, but UBNote and UBComments are used as always present.
                if (this.UBWorkOrderServiceInfos != null && !this.UBWorkOrderServiceInfos.IsSavedToServer)
                {
                    this.UBWorkOrderServiceInfos.RestoreValuesFromServer();
                    DbManager.Update(this.UBWorkOrderServiceInfos);
                }

                if (this.UBCompletionInfo != null && !this.UBCompletionInfo.IsSavedToServer)
                {
                    UBCompletionInfo.RestoreValuesFromServer();
                    DbManager.Update(UBCompletionInfo);
                }

                // Errors from an earlier completion attempt are dropped. DbManager.Update(this)
                // then writes the emptied list through the order's cascade.
                if (this.UBCompletionErrors.Count > 0)
                {
                    this.UBCompletionErrors.Clear();
                    DbManager.Update(this);
                }

                if (!this.UBNote.IsSavedToServer)
                {
                    this.UBNote.RestoreValuesFromServer();
                    DbManager.Update(this.UBNote);
                }

                if (!this.UBComments.IsSavedToServer)
                {
                    this.UBComments.RestoreValuesFromServer();
                    DbManager.Update(this.UBComments);
                }
            }

            //Need to use a temp list because if we remove the entry from the list that we are iterating through, we get an error
            List<PhotoAttachment> tempPhotoAttachments = new List<PhotoAttachment>();
            // An unsent photo with no server id is deleted outright. One that has a server id and
            // is marked for delete is unmarked and marked saved. Any other unsaved photo is left
            // as is.
            foreach (PhotoAttachment photoAttachment in PhotoAttachments.Where(photo => photo.IsSavedToServer == false))
            {
                // Blank or whitespace text counts as no server id.
                if (string.IsNullOrWhiteSpace(photoAttachment.GalrotiaId))
                {
                    tempPhotoAttachments.Add(photoAttachment);
                }
                else if (photoAttachment.IsMarkedForDelete)
                {
                    // These four fields are reset by hand here, instead of through a restore
                    // method as other children are.
                    photoAttachment.IsMarkedForDelete = false;
                    photoAttachment.IsSavedToServer = true;
                    photoAttachment.MobileAppErrorCount = 0;
                    photoAttachment.LastMobileAppError = string.Empty;
                    DbManager.Update(photoAttachment);
                }
            }

            foreach (PhotoAttachment tempPhotoAttachment in tempPhotoAttachments)
            {
                DbManager.Remove(tempPhotoAttachment);
                this.PhotoAttachments.Remove(tempPhotoAttachment);
            }

            // Each task's comments and its equipment, labor and supply entries follow one rule. An
            // entry marked for delete is restored and kept, one with GalrotiaId of zero or less is
            // deleted, and any other is restored from server values.
            foreach (Task task in this.Tasks)
            {
                //Need to use a temp list because if we remove the entry from the list that we are iterating through, we get an error
                List<TaskComment> temp = new List<TaskComment>();
                // The delete mark is checked before the id. A never-uploaded comment that was
                // marked for delete is therefore restored, not removed.
                foreach (TaskComment taskComment in task.Comments.Where(entry => entry.IsSavedToServer == false))
                {
                    if (taskComment.IsMarkedForDelete)
                    {
                        taskComment.RestoreValuesFromServer();
                        DbManager.Update(taskComment);
                    }
                    else if (taskComment.GalrotiaId <= 0)
                    {
                        temp.Add(taskComment);
                    }
                    else
                    {
                        taskComment.RestoreValuesFromServer();
                        DbManager.Update(taskComment);
                    }
                }
                foreach (TaskComment taskComment in temp)
                {
                    DbManager.Remove(taskComment);
                    task.Comments.Remove(taskComment);
                }

                // Checklist items are only ever restored, never deleted. The restore happens only
                // when the completed value differs from the server's and the item is unsaved.
                foreach (ChecklistItemDeep checklistItem in task.ChecklistItems)
                {
                    if (checklistItem.IsCompletedValueDifferentThanServer && checklistItem.IsSavedToServer == false)
                    {
                        checklistItem.RestoreValuesFromServer();
                        DbManager.Update(checklistItem);
                    }
                }

                //Need to use a temp list because if we remove the entry from the list that we are iterating through, we get an error
                List<EquipmentEntry> temp2 = new List<EquipmentEntry>();
                // Same order of checks as for task comments: the delete mark first, then the
                // missing server id.
                foreach (EquipmentEntry equipmentEntry in task.EquipmentEntries.Where(entry => entry.IsSavedToServer == false))
                {
                    if (equipmentEntry.IsMarkedForDelete)
                    {
                        equipmentEntry.RestoreValuesFromServer();
                        DbManager.Update(equipmentEntry);
                    }
                    else if (equipmentEntry.GalrotiaId <= 0)
                    {
                        temp2.Add(equipmentEntry);
                    }
                    else
                    {
                        equipmentEntry.RestoreValuesFromServer();
                        DbManager.Update(equipmentEntry);
                    }
                }
                foreach (EquipmentEntry equipmentEntry in temp2)
                {
                    DbManager.Remove(equipmentEntry);
                    task.EquipmentEntries.Remove(equipmentEntry);
                }

                //Need to use a temp list because if we remove the entry from the list that we are iterating through, we get an error
                List<LaborEntry> temp3 = new List<LaborEntry>();
                // Labor entries follow the same restore-or-delete rule as equipment.
                foreach (LaborEntry laborEntry in task.LaborEntries.Where(entry => entry.IsSavedToServer == false))
                {
                    if (laborEntry.IsMarkedForDelete)
                    {
                        laborEntry.RestoreValuesFromServer();
                        DbManager.Update(laborEntry);
                    }
                    else if (laborEntry.GalrotiaId <= 0)
                    {
                        temp3.Add(laborEntry);
                    }
                    else
                    {
                        laborEntry.RestoreValuesFromServer();
                        DbManager.Update(laborEntry);
                    }
                }
                foreach (LaborEntry laborEntry in temp3)
                {
                    DbManager.Remove(laborEntry);
                    task.LaborEntries.Remove(laborEntry);
                }

                //Need to use a temp list because if we remove the entry from the list that we are iterating through, we get an error
                List<SupplyEntry> temp4 = new List<SupplyEntry>();
                // Supply entries follow the same restore-or-delete rule as equipment.
                foreach (SupplyEntry supplyEntry in task.SupplyEntries.Where(entry => entry.IsSavedToServer == false))
                {
                    if (supplyEntry.IsMarkedForDelete)
                    {
                        supplyEntry.RestoreValuesFromServer();
                        DbManager.Update(supplyEntry);
                    }
                    else if (supplyEntry.GalrotiaId <= 0)
                    {
                        temp4.Add(supplyEntry);
                    }
                    else
                    {
                        supplyEntry.RestoreValuesFromServer();
                        DbManager.Update(supplyEntry);
                    }
                }
                foreach (SupplyEntry supplyEntry in temp4)
                {
                    DbManager.Remove(supplyEntry);
                    task.SupplyEntries.Remove(supplyEntry);
                }
            }
            // Cleared before checking is re-enabled. Turning checking on does not recompute
            // anything by itself.
            this.NeedsUpload = false;
            this.IsNeedsUploadCheckingActive = true;
            // Saves the order row last, with NeedsUpload false and the restored status.
            DbManager.Update(this);
        }

        /// <summary>
        /// Raises change events for the two computed properties so bound views re-read the pending
        /// text and the error flag after a child's error state changes.
        /// </summary>
        protected override void SetTopParentHasErrors()
        {
            NotifyPropertyChanged("FormattedPendingActivityIncludingChildren");
            NotifyPropertyChanged("HasMobileAppErrorsIncludingChildren");
        }

        /// <summary>
        /// Bound view text: at most 4 lines of each error message, with an ellipsis added when an
        /// error was cut short.
        /// </summary>
        [Ignore]
        public string FormattedPendingActivityIncludingChildren
        {
            get
            {
                return FormatPendingActivityIncludingChildren(true, 4, true);
            }
        }

        /// <summary>
        /// Builds one line per pending change, each starting with FieldSheetApp.FieldSeparator, and
        /// puts any stored error text under the item it belongs to. The checks follow the same
        /// branches as HasPendingActivityIncludingChildren. With nothing pending, the result is
        /// "\nNo pending activity".
        /// </summary>
        public string FormatPendingActivityIncludingChildren(bool showError, int numberOfErrorLinesToShow, bool doAddElipsesIfErrorsTruncated)
        {
            StringBuilder sb = new StringBuilder();
            // A new, unsaved order reports a single "New work order" line plus its own error. None
            // of its children are listed.
            if (this.GalrotiaId <= 0 && !this.IsSavedToServer)
            {
                sb.Append($"{(sb.Length > 0 ? "\n" : "")}{FieldSheetApp.FieldSeparator} New work order");
                if (this.MobileAppErrorCount > 0)
                {
                    // numberOfErrorLinesToShow and doAddElipsesIfErrorsTruncated go to
                    // GetFirstLines, which trims long error text.
                    sb.Append($"\n\nError:\n************************\n{this.LastMobileAppError.GetFirstLines(numberOfErrorLinesToShow, doAddElipsesIfErrorsTruncated)}");
                }
            }
            else if (this.NeedsUpload)
            {
                // Only a status difference produces a line here. An unsaved order with equal
                // statuses shows just its error, if there is one.
                if (!this.IsSavedToServer)
                {
                    // The sb.Length test adds a newline only before the second and later items, so
                    // the text never starts with a blank line.
                    if (this.Status != this.Status_FromServer)
                    {
                        sb.Append($"{(sb.Length > 0 ? "\n" : "")}{FieldSheetApp.FieldSeparator} Change Status");
                    }
                    if (this.MobileAppErrorCount > 0)
                    {
                        sb.Append($"\n\nError:\n************************\n{this.LastMobileAppError.GetFirstLines(numberOfErrorLinesToShow, doAddElipsesIfErrorsTruncated)}");
                    }
                }
                // The assignee and custom data trackers are reported for both regular and UB
                // orders.
                if (!this.AssigneeSyncTracker.IsSavedToServer)
                {
                    sb.Append($"{(sb.Length > 0 ? "\n" : "")}{FieldSheetApp.FieldSeparator} Modified Assignment Data");
                    if (this.AssigneeSyncTracker.MobileAppErrorCount > 0)
                    {
                        sb.Append($"\n\nError:\n************************\n{this.AssigneeSyncTracker.LastMobileAppError.GetFirstLines(numberOfErrorLinesToShow, doAddElipsesIfErrorsTruncated)}");
                    }
                }
                if (!CustomDataSyncTracker.IsSavedToServer)
                {
                    sb.Append($"{(sb.Length > 0 ? "\n" : "")}{FieldSheetApp.FieldSeparator} Modified Custom Data");
                    if (CustomDataSyncTracker.MobileAppErrorCount > 0)
                    {
                        sb.Append($"\n\nError:\n************************\n{CustomDataSyncTracker.LastMobileAppError.GetFirstLines(numberOfErrorLinesToShow, doAddElipsesIfErrorsTruncated)}");
                    }
                }
                // Regular orders list their comments. UB orders list completion, meter readings,
                // note and comments instead.
                if (string.IsNullOrEmpty(this.UBWorkOrderTypeCode))
                {
                    // A comment marked for delete is listed as a delete whatever its id.
                    foreach (WorkOrderComment woc in this.Comments.Where(entry => entry.IsSavedToServer == false))
                    {
                        if (woc.IsMarkedForDelete)
                        {
                            sb.Append($"{(sb.Length > 0 ? "\n" : "")}{FieldSheetApp.FieldSeparator} Delete Comment");
                        }
                        else
                        {
                            // A negative GalrotiaId is shown as Add and anything else as Update. That
                            // differs from discard, which treats a GalrotiaId of zero as local as
                            // well.
                            sb.Append($"{(sb.Length > 0 ? "\n" : "")}{FieldSheetApp.FieldSeparator} {(woc.GalrotiaId < 0 ? "Add" : "Update")} Comment");
                        }
                        if (woc.MobileAppErrorCount > 0)
                        {
                            sb.Append($"\n\nError:\n************************\n{woc.LastMobileAppError.GetFirstLines(numberOfErrorLinesToShow, doAddElipsesIfErrorsTruncated)}");
                        }
                    }
                }
                else
                {
                    // These UB lines follow the same presence checks as the discard code:
                    // completion info and service infos may be null, note and comments are read
                    // directly.
                    if (this.UBCompletionInfo != null && !UBCompletionInfo.IsSavedToServer)
                    {
                        sb.Append($"{(sb.Length > 0 ? "\n" : "")}{FieldSheetApp.FieldSeparator} Mark work order complete");
                        if (UBCompletionInfo.MobileAppErrorCount > 0)
                        {
                            sb.Append($"\n\nError:\n************************\n{UBCompletionInfo.LastMobileAppError.GetFirstLines(numberOfErrorLinesToShow, doAddElipsesIfErrorsTruncated)}");
                        }
                    }

                    if (this.UBWorkOrderServiceInfos != null && !this.UBWorkOrderServiceInfos.IsSavedToServer)
                    {
                        sb.Append($"{(sb.Length > 0 ? "\n" : "")}{FieldSheetApp.FieldSeparator} Update meter readings");
                        if (this.UBWorkOrderServiceInfos.MobileAppErrorCount > 0)
                        {
                            sb.Append($"\n\nError:\n************************\n{this.UBWorkOrderServiceInfos.LastMobileAppError.GetFirstLines(numberOfErrorLinesToShow, doAddElipsesIfErrorsTruncated)}");
                        }
                    }

                    if (!this.UBNote.IsSavedToServer)
                    {
                        sb.Append($"{(sb.Length > 0 ? "\n" : "")}{FieldSheetApp.FieldSeparator} Update Note");
                        if (UBNote.MobileAppErrorCount > 0)
                        {
                            sb.Append($"\n\nError:\n************************\n{UBNote.LastMobileAppError.GetFirstLines(numberOfErrorLinesToShow, doAddElipsesIfErrorsTruncated)}");
                        }
                    }
                    if (!this.UBComments.IsSavedToServer)
                    {
                        sb.Append($"{(sb.Length > 0 ? "\n" : "")}{FieldSheetApp.FieldSeparator} Update Comments");
                        if (this.UBComments.MobileAppErrorCount > 0)
                        {
                            sb.Append($"\n\nError:\n************************\n{this.UBComments.LastMobileAppError.GetFirstLines(numberOfErrorLinesToShow, doAddElipsesIfErrorsTruncated)}");
                        }
                    }
                }


                // An unsaved photo that has a server id and isn't marked for delete produces no
                // line of its own, but its error text is still added.
                foreach (PhotoAttachment photoAttachment in PhotoAttachments.Where(photo => photo.IsSavedToServer == false))
                {
                    if (string.IsNullOrWhiteSpace(photoAttachment.GalrotiaId))
                    {
                        sb.Append($"{(sb.Length > 0 ? "\n" : "")}{FieldSheetApp.FieldSeparator} Add Photo");
                    }
                    else if (photoAttachment.IsMarkedForDelete)
                    {
                        sb.Append($"{(sb.Length > 0 ? "\n" : "")}{FieldSheetApp.FieldSeparator} Delete Photo");
                    }
                    if (photoAttachment.MobileAppErrorCount > 0)
                    {
                        sb.Append($"\n\nError:\n************************\n{photoAttachment.LastMobileAppError.GetFirstLines(numberOfErrorLinesToShow, doAddElipsesIfErrorsTruncated)}");
                    }
                }
                // Every task adds its own comments, changed checklist items, and equipment, time
                // and supply entries.
                foreach (Task task in this.Tasks)
                {
                    foreach (TaskComment taskComment in task.Comments.Where(entry => entry.IsSavedToServer == false))
                    {
                        if (taskComment.IsMarkedForDelete)
                        {
                            sb.Append($"{(sb.Length > 0 ? "\n" : "")}{FieldSheetApp.FieldSeparator} Delete Comment");
                        }
                        else
                        {
                            sb.Append($"{(sb.Length > 0 ? "\n" : "")}{FieldSheetApp.FieldSeparator} {(taskComment.GalrotiaId < 0 ? "Add" : "Update" )} Comment");
                        }
                        if (taskComment.MobileAppErrorCount > 0)
                        {
                            sb.Append($"\n\nError:\n************************\n{taskComment.LastMobileAppError.GetFirstLines(numberOfErrorLinesToShow, doAddElipsesIfErrorsTruncated)}");
                        }
                    }
                    // A checklist item is listed only when its completed value differs from the
                    // server's and it is unsaved, the same test the discard code uses.
                    foreach (ChecklistItemDeep checklistItem in task.ChecklistItems)
                    {
                        if (checklistItem.IsCompletedValueDifferentThanServer && checklistItem.IsSavedToServer == false)
                        {
                            sb.Append($"{(sb.Length > 0 ? "\n" : "")}{FieldSheetApp.FieldSeparator} Change Checklist Item");
                            if (checklistItem.MobileAppErrorCount > 0)
                            {
                                sb.Append($"\n\nError:\n************************\n{checklistItem.LastMobileAppError.GetFirstLines(numberOfErrorLinesToShow, doAddElipsesIfErrorsTruncated)}");
                            }
                        }
                    }
                
                    // An entry not marked for delete shows "Add" when GalrotiaId is negative and
                    // "Update" otherwise, so an id of 0 shows as "Update".
                    foreach (EquipmentEntry equipmentEntry in task.EquipmentEntries.Where(entry => entry.IsSavedToServer == false))
                    {
                        if (equipmentEntry.IsMarkedForDelete)
                        {
                            sb.Append($"{(sb.Length > 0 ? "\n" : "")}{FieldSheetApp.FieldSeparator} Delete Equipment");
                        }
                        else
                        {
                            sb.Append($"{(sb.Length > 0 ? "\n" : "")}{FieldSheetApp.FieldSeparator} {(equipmentEntry.GalrotiaId < 0 ? "Add" : "Update")} Equipment");
                        }
                        if (equipmentEntry.MobileAppErrorCount > 0)
                        {
                            sb.Append($"\n\nError:\n************************\n{equipmentEntry.LastMobileAppError.GetFirstLines(numberOfErrorLinesToShow, doAddElipsesIfErrorsTruncated)}");
                        }
                    }
                    foreach (LaborEntry laborEntry in task.LaborEntries.Where(entry => entry.IsSavedToServer == false))
                    {
                        if (laborEntry.IsMarkedForDelete)
                        {
                            sb.Append($"{(sb.Length > 0 ? "\n" : "")}{FieldSheetApp.FieldSeparator} Delete Time");
                        }
                        else
                        {
                            sb.Append($"{(sb.Length > 0 ? "\n" : "")}{FieldSheetApp.FieldSeparator} {(laborEntry.GalrotiaId < 0 ? "Add" : "Update")} Time");
                        }
                        if (laborEntry.MobileAppErrorCount > 0)
                        {
                            sb.Append($"\n\nError:\n************************\n{laborEntry.LastMobileAppError.GetFirstLines(numberOfErrorLinesToShow, doAddElipsesIfErrorsTruncated)}");
                        }
                    }
                    foreach (SupplyEntry supplyEntry in task.SupplyEntries.Where(entry => entry.IsSavedToServer == false))
                    {
                        if (supplyEntry.IsMarkedForDelete)
                        {
                            sb.Append($"{(sb.Length > 0 ? "\n" : "")}{FieldSheetApp.FieldSeparator} Delete Supply");
                        }
                        else
                        {
                            sb.Append($"{(sb.Length > 0 ? "\n" : "")}{FieldSheetApp.FieldSeparator} {(supplyEntry.GalrotiaId < 0 ? "Add" : "Update")} Supply");
                        }
                        if (supplyEntry.MobileAppErrorCount > 0)
                        {
                            sb.Append($"\n\nError:\n************************\n{supplyEntry.LastMobileAppError.GetFirstLines(numberOfErrorLinesToShow, doAddElipsesIfErrorsTruncated)}");
                        }
                    }
                }
            }
            else
            {
                // This line starts with a newline, unlike the item lines above.
                sb.Append("\nNo pending activity");
            }
            return sb.ToString();
        }


        /// <summary>
        /// Yes/no form of the pending check. It returns at the first pending item it finds and
        /// hands each task's check to Task.HasPendingActivity.
        /// </summary>
        public bool HasPendingActivityIncludingChildren()
        {
            // A new order that was never uploaded counts as pending even when NeedsUpload is
            // false.
            if (this.GalrotiaId <= 0 && !this.IsSavedToServer)
            {
                return true;
            }
            else if (this.NeedsUpload)
            {
                if (!this.IsSavedToServer)
                {
                    return true;
                }
                // For a regular order, any unsaved comment is enough.
                if (string.IsNullOrEmpty(this.UBWorkOrderTypeCode))
                {
                    // The loop returns on its first item, so it acts as an "any unsaved comment"
                    // test.
                    foreach (WorkOrderComment woc in this.Comments.Where(entry => entry.IsSavedToServer == false))
                    {
                        return true;
                    }
                }
                else
                {
                    if (this.UBCompletionInfo != null && !UBCompletionInfo.IsSavedToServer)
                    {
                        return true;
                    }

                    if (this.UBWorkOrderServiceInfos != null && !this.UBWorkOrderServiceInfos.IsSavedToServer)
                    {
                        return true;
                    }

                    if (!this.UBNote.IsSavedToServer)
                    {
                        return true;
                    }
                    if (!this.UBComments.IsSavedToServer)
                    {
                        return true;
                    }
                }
                // Returns on the first unsaved photo, whether it is new or marked for delete.
                foreach (PhotoAttachment photoAttachment in PhotoAttachments.Where(photo => photo.IsSavedToServer == false))
                {
                    return true;
                }
                foreach (Task task in this.Tasks)
                {
                    if (task.HasPendingActivity())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Resets the error count and text on the order, both trackers, the branch-specific
        /// children, every photo, and through each task its own children. Upload flags are not
        /// changed.
        /// </summary>
        public void ClearMobileAppErrorsIncludingChildren()
        {
            this.MobileAppErrorCount = 0;
            this.LastMobileAppError = string.Empty;
            this.AssigneeSyncTracker.MobileAppErrorCount = 0;
            this.AssigneeSyncTracker.LastMobileAppError = string.Empty;
            this.CustomDataSyncTracker.MobileAppErrorCount = 0;
            this.CustomDataSyncTracker.LastMobileAppError = string.Empty;
            // Like the other methods, it touches only the children that belong to the order's kind
            // (regular or UB).
            if (string.IsNullOrEmpty(this.UBWorkOrderTypeCode))
            {
                foreach (WorkOrderComment woc in this.Comments)
                {
                    woc.MobileAppErrorCount = 0;
                    woc.LastMobileAppError = string.Empty;
                }
            }
            else
            {
                if (this.UBCompletionInfo != null)
                {
                    this.UBCompletionInfo.MobileAppErrorCount = 0;
                    this.UBCompletionInfo.LastMobileAppError = string.Empty;
                }
                if (this.UBWorkOrderServiceInfos != null)
                {
                    this.UBWorkOrderServiceInfos.MobileAppErrorCount = 0;
                    this.UBWorkOrderServiceInfos.LastMobileAppError = string.Empty;
                }
                this.UBNote.MobileAppErrorCount = 0;
                this.UBNote.LastMobileAppError = string.Empty;
                this.UBComments.MobileAppErrorCount = 0;
                this.UBComments.LastMobileAppError = string.Empty;
            }
            foreach (PhotoAttachment photoAttachment in PhotoAttachments)
            {
                photoAttachment.MobileAppErrorCount = 0;
                photoAttachment.LastMobileAppError = string.Empty;
            }
            foreach (Task task in this.Tasks)
            {
                task.ClearMobileAppErrorsIncludingChildren();
            }
        }

        /// <summary>
        /// The number of search match lines shown before the "show all" link appears.
        /// </summary>
        public const int SearchMatchesPartialLinesToShow = 2;

        /// <summary>
        /// Not persisted. Nothing in this class sets it.
        /// </summary>
        [Ignore]
        public MapPoint MapPoint { get; set; }

        /// <summary>
        /// Counts every stored match line, not just the ones shown.
        /// </summary>
        [Ignore]
        public int SearchMatchesLinesCount
        {
            get
            {
                return this.FullSearchMatchesFormattedStrings.Count;
            }
        }

        /// <summary>
        /// True when there are more lines than the two shown. For example, 3 matches give true and
        /// 2 give false.
        /// </summary>
        [Ignore]
        public bool DoShowSearchMatchesShowAllLink
        {
            get
            {
                if (this.SearchMatchesLinesCount > SearchMatchesPartialLinesToShow)
                {
                    return true;
                }
                return false;
            }

        }

        /// <summary>
        /// Created in both constructors, so it is never null on a constructed order.
        /// </summary>
        [Ignore]
        public Command ShowSearchMatchesShowAllCommand { get; set; }

        /// <summary>
        /// Acts only when the command parameter is a HomeViewModel, passing it this order. Any
        /// other parameter is ignored.
        /// </summary>
        public void ShowSearchMatchesShowAll(Object obj)
        {
            if (obj is HomeViewModel)
            {
                ((HomeViewModel)obj).ShowAllSearchMatches(this);
            }
        }

        /// <summary>
        /// Not persisted. Assigning a new list also notifies the count and the partial text, since
        /// both are computed from it.
        /// </summary>
        [Ignore]
        public List<FormattedString> FullSearchMatchesFormattedStrings
        {
            get
            {
                return _fullSearchMatchesFormattedStrings;
            }
            set
            {
                SetProperty(ref _fullSearchMatchesFormattedStrings, value);
                NotifyPropertyChanged("SearchMatchesLinesCount");
                NotifyPropertyChanged("PartialSearchMatchesFormattedString");
            }
        }

        /// <summary>
        /// Builds a new FormattedString from the first two match lines, copying each span and
        /// adding a newline to the last span of each line. Copies are used so the added newlines
        /// don't change the spans in the full list.
        /// </summary>
        [Ignore]
        public FormattedString PartialSearchMatchesFormattedString
        {
            get
            {
                FormattedString fs = new FormattedString();

                // With no matches, an empty FormattedString is returned, not null.
                if (this.FullSearchMatchesFormattedStrings.Count > 0)
                {
                    int whichFormattedString = 0;

                    foreach (FormattedString entireFormattedString in this.FullSearchMatchesFormattedStrings)
                    {
                        // Counts from 1 so that it equals Spans.Count on the last span of the
                        // line.
                        int whichSpan = 1;
                        
                        foreach (Span entireSpan in entireFormattedString.Spans)
                        {
                            Span newSpan = new Span();
                            newSpan.Style = entireSpan.Style;
                            newSpan.Text = entireSpan.Text;
                            if (whichSpan == entireFormattedString.Spans.Count)
                            {
                                newSpan.Text += "\n";
                            }
                            fs.Spans.Add(newSpan);

                            whichSpan++;
                        }
                        // Stops after two lines. For example, five stored matches still give a
                        // two-line result.
                        whichFormattedString++;
                        if (whichFormattedString >= SearchMatchesPartialLinesToShow)
                        {
                            break;
                        }
                    }
                }
                
                
                return fs;
            }
        }

        /// <summary>
        /// Not persisted, and not changed anywhere else in this class.
        /// </summary>
        private bool _isLocalSearchMatch;
        [Ignore]
        public bool IsLocalSearchMatch
        {
            get
            {
                return _isLocalSearchMatch;
            }
            set
            {
                SetProperty(ref _isLocalSearchMatch, value);
            }
        }

        /// <summary>
        /// The match list is cleared in place, which doesn't run its setter. No change notification
        /// is raised for the list, the count or the partial text.
        /// </summary>
        public void ResetSearch()
        {
            this.IsLocalSearchMatch = false;
            this.FullSearchMatchesFormattedStrings.Clear();
        }

        /// <summary>
        /// Runs SearchField over the order's fields, custom data, comments, task children and, for
        /// UB orders, UB fields and meters. Matches are returned in that order. The result is null,
        /// not an empty list, when nothing matches.
        /// </summary>
        public List<FormattedString> Search(string searchStringMixedCase)
        {
            List<FormattedString> searchMatches = new List<FormattedString>();

            FormattedString fs;

            // Each SearchField call returns null on no match, so only fields that match add a
            // line.
            if ((fs = SearchField("Number", searchStringMixedCase, Number)) != null)
            {
                searchMatches.Add(fs);
            }
            if ((fs = SearchField("Description", searchStringMixedCase, Description)) != null)
            {
                searchMatches.Add(fs);
            }

            if ((fs = SearchField("Street", searchStringMixedCase, AddressStreet)) != null)
            {
                searchMatches.Add(fs);
            }
            if ((fs = SearchField("City", searchStringMixedCase, AddressCity)) != null)
            {
                searchMatches.Add(fs);
            }
            if ((fs = SearchField("Zip", searchStringMixedCase, AddressZip)) != null)
            {
                searchMatches.Add(fs);
            }

            // First and last names are joined with a space, so a search such as "n s" can match
            // across the two names.
            if ((fs = SearchField("Assigned To", searchStringMixedCase, AssignedToFirstName + " " + AssignedToLastName)) != null)
            {
                searchMatches.Add(fs);
            }

            // Pairs each stored custom value with its field definition from DataCache. A value
            // whose definition isn't cached is skipped.
            List<Tuple<CustomDataBase, WorkOrderCustomFieldBase>> customDataTuples = new List<Tuple<CustomDataBase, WorkOrderCustomFieldBase>>();

            foreach (CustomDataActivity customDataActivity in this.CustomDataActivities)
            {
                // The activity key is built from the first task's ActivityId, so this loop needs
                // at least one task whenever CustomDataActivities has entries.
                if (DataCache.WorkOrderCustomFieldActivitiesByPrimaryKey.ContainsKey(WorkOrderCustomFieldActivity.DeterminePrimaryKey(this.Tasks[0].ActivityId, customDataActivity.CustomFieldName)))
                {
                    WorkOrderCustomFieldActivity wocfa = DataCache.WorkOrderCustomFieldActivitiesByPrimaryKey[WorkOrderCustomFieldActivity.DeterminePrimaryKey(this.Tasks[0].ActivityId, customDataActivity.CustomFieldName)];
                    customDataTuples.Add(new Tuple<CustomDataBase, WorkOrderCustomFieldBase>(customDataActivity, wocfa));
                }
            }

            // Global definitions are keyed by field name alone, with no task or department part.
            foreach (CustomDataGlobal customDataGlobal in this.CustomDataGlobals)
            {
                if (DataCache.WorkOrderCustomFieldGlobalsByPrimaryKey.ContainsKey(customDataGlobal.CustomFieldName))
                {
                    WorkOrderCustomFieldGlobal wocfg = DataCache.WorkOrderCustomFieldGlobalsByPrimaryKey[customDataGlobal.CustomFieldName];
                    customDataTuples.Add(new Tuple<CustomDataBase, WorkOrderCustomFieldBase>(customDataGlobal, wocfg));
                }
            }

            // Servicing-department definitions are keyed by this order's ServicingDepartmentId
            // together with the field name.
            foreach (CustomDataServicingDepartment customDataServicingDepartment in this.CustomDataServicingDepartments)
            {
                if (DataCache.WorkOrderCustomFieldServicingDepartmentsByPrimaryKey.ContainsKey(WorkOrderCustomFieldServicingDepartment.DeterminePrimaryKey(ServicingDepartmentId, customDataServicingDepartment.CustomFieldName)))
                {
                    WorkOrderCustomFieldServicingDepartment wocfsd = DataCache.WorkOrderCustomFieldServicingDepartmentsByPrimaryKey[WorkOrderCustomFieldServicingDepartment.DeterminePrimaryKey(ServicingDepartmentId, customDataServicingDepartment.CustomFieldName)];
                    customDataTuples.Add(new Tuple<CustomDataBase, WorkOrderCustomFieldBase>(customDataServicingDepartment, wocfsd));
                }
            }

            foreach (Tuple<CustomDataBase, WorkOrderCustomFieldBase> tuple in customDataTuples)
            {
                CustomDataBase customData = tuple.Item1;
                WorkOrderCustomFieldBase wocf = tuple.Item2;

                // Free-entry values are searched only when the field holds character strings.
                // Coded values are searched by their code text (for character fields) and by
                // description. Other field types produce no match.
                switch (customData.CustomFieldType)
                {
                    case CustomFieldBase.TypeEnum.AnyValueAllowed:
                        if (wocf.DataTypeClassification == CustomFieldBase.DataTypeClassificationEnum.CharacterString)
                        {
                            if ((fs = SearchField(customData.CustomFieldName, searchStringMixedCase, customData.StringValue)) != null)
                            {
                                searchMatches.Add(fs);
                            }
                        }

                        break;
                    case CustomFieldBase.TypeEnum.OnlyCustomCodesAllowed:
                        IEnumerable<CustomCodeBase> customCodes = CustomDataUtilities.LookupCustomCodes(wocf);
                        // Finds the chosen code by CustomCodeId. If that id has no code, nothing
                        // is searched for this value.
                        CustomCodeBase cc = customCodes.Where(wocc => wocc.Id == customData.CustomCodeId).FirstOrDefault();
                        if (cc != null)
                        {
                            if (wocf.DataTypeClassification == CustomFieldBase.DataTypeClassificationEnum.CharacterString)
                            {
                                if ((fs = SearchField(customData.CustomFieldName, searchStringMixedCase, cc.StringValue)) != null)
                                {
                                    searchMatches.Add(fs);
                                }
                            }

                            // The code description is searched whatever the data type, so one
                            // value can add two match lines.
                            if ((fs = SearchField(customData.CustomFieldName, searchStringMixedCase, cc.Description)) != null)
                            {
                                searchMatches.Add(fs);
                            }
                        }
                        break;
                }
            }


            // Regular comments are searched for UB orders too. The constructor only fills them
            // from the DTO.
            foreach (WorkOrderComment comment in Comments)
            {
                if ((fs = SearchField("Comment", searchStringMixedCase, comment.Text)) != null)
                {
                    searchMatches.Add(fs);
                }
            }

            foreach (Task task in Tasks)
            {
                if ((fs = SearchField("Activity Code", searchStringMixedCase, task.ActivityCode)) != null)
                {
                    searchMatches.Add(fs);
                }
                if ((fs = SearchField("Activity", searchStringMixedCase, task.ActivityDescription)) != null)
                {
                    searchMatches.Add(fs);
                }
                // Task descriptions are searched only when there is more than one task.
                if (this.Tasks.Count > 1)
                {
                    if ((fs = SearchField("Description", searchStringMixedCase, task.Description)) != null)
                    {
                        searchMatches.Add(fs);
                    }
                }
                // The asset code and description are searched only when the task has an asset.
                if (task.TaskAsset != null)
                {
                    if ((fs = SearchField("Asset Code", searchStringMixedCase, task.TaskAsset.Code)) != null)
                    {
                        searchMatches.Add(fs);
                    }
                    if ((fs = SearchField("Asset", searchStringMixedCase, task.TaskAsset.Description)) != null)
                    {
                        searchMatches.Add(fs);
                    }
                }

                foreach (TaskComment taskComment in task.Comments)
                {
                    if ((fs = SearchField("Comment", searchStringMixedCase, taskComment.Text)) != null)
                    {
                        searchMatches.Add(fs);
                    }
                }

                foreach (ChecklistItemDeep checklistItem in task.ChecklistItems)
                {
                    if ((fs = SearchField("Checklist", searchStringMixedCase, checklistItem.Description)) != null)
                    {
                        searchMatches.Add(fs);
                    }
                }

                foreach (EquipmentEntry equipmentEntry in task.EquipmentEntries)
                {
                    if ((fs = SearchField("Equipment Asset Code", searchStringMixedCase, equipmentEntry.EquipmentAssetClassCode)) != null)
                    {
                        searchMatches.Add(fs);
                    }
                    if ((fs = SearchField("Equipment Asset", searchStringMixedCase, equipmentEntry.EquipmentAssetClassDescription)) != null)
                    {
                        searchMatches.Add(fs);
                    }
                    if ((fs = SearchField("Equipment", searchStringMixedCase, equipmentEntry.Description)) != null)
                    {
                        searchMatches.Add(fs);
                    }
                }

                foreach (InventoryEntry inventoryEntry in task.InventoryEntries)
                {
                    if ((fs = SearchField("Inventory", searchStringMixedCase, inventoryEntry.Description)) != null)
                    {
                        searchMatches.Add(fs);
                    }
                }

                foreach (LaborEntry laborEntry in task.LaborEntries)
                {
                    if ((fs = SearchField("Time Entry: Employee", searchStringMixedCase, laborEntry.EmployeeFullName)) != null)
                    {
                        searchMatches.Add(fs);
                    }
                    if ((fs = SearchField("Time Entry: Employee Number", searchStringMixedCase, laborEntry.EmployeeNumber)) != null)
                    {
                        searchMatches.Add(fs);
                    }
                }

                foreach (SupplyEntry supplyEntry in task.SupplyEntries)
                {
                    if ((fs = SearchField("Supply", searchStringMixedCase, supplyEntry.Description)) != null)
                    {
                        searchMatches.Add(fs);
                    }
                    if ((fs = SearchField("Supply: Part Number", searchStringMixedCase, supplyEntry.PartNumber)) != null)
                    {
                        searchMatches.Add(fs);
                    }
                    if ((fs = SearchField("Supply: Vendor Code", searchStringMixedCase, supplyEntry.VendorCode)) != null)
                    {
                        searchMatches.Add(fs);
                    }
                    if ((fs = SearchField("Supply: Vendor Name", searchStringMixedCase, supplyEntry.VendorName)) != null)
                    {
                        searchMatches.Add(fs);
                    }
                }
            }
           

            // UB fields are searched only on UB orders, and UBCustomer, UBNote and UBComments are
            // read without null checks here.
            if (!string.IsNullOrEmpty(this.UBWorkOrderTypeCode))
            {
                if ((fs = SearchField("UB Type Code", searchStringMixedCase, this.UBWorkOrderTypeCode)) != null)
                {
                    searchMatches.Add(fs);
                }
                if ((fs = SearchField("UB Type", searchStringMixedCase, this.UBWorkOrderTypeDescription)) != null)
                {
                    searchMatches.Add(fs);
                }
                if ((fs = SearchField("Account", searchStringMixedCase, this.UBAccount)) != null)
                {
                    searchMatches.Add(fs);
                }
                if ((fs = SearchField("Customer", searchStringMixedCase, this.UBCustomer.Name)) != null)
                {
                    searchMatches.Add(fs);
                }
                if ((fs = SearchField("Customer Email", searchStringMixedCase, this.UBCustomer.EmailAddress)) != null)
                {
                    searchMatches.Add(fs);
                }
                if ((fs = SearchField("Customer Phone", searchStringMixedCase, this.UBCustomer.PhoneNumber)) != null)
                {
                    searchMatches.Add(fs);
                }
                if ((fs = SearchField("Note", searchStringMixedCase, this.UBNote.Text)) != null)
                {
                    searchMatches.Add(fs);
                }

                if ((fs = SearchField("Comment", searchStringMixedCase, this.UBComments.Comment1)) != null)
                {
                    searchMatches.Add(fs);
                }
                if ((fs = SearchField("Comment", searchStringMixedCase, this.UBComments.Comment2)) != null)
                {
                    searchMatches.Add(fs);
                }
                if ((fs = SearchField("Comment", searchStringMixedCase, this.UBComments.Comment3)) != null)
                {
                    searchMatches.Add(fs);
                }
                if ((fs = SearchField("Comment", searchStringMixedCase, this.UBComments.Comment4)) != null)
                {
                    searchMatches.Add(fs);
                }

                // For each service info, the meter objects themselves are read directly, and only
                // the meter inside each is null-checked before its manufacturer and serial number
                // are searched.
                if (this.UBWorkOrderServiceInfos != null)
                { 
                    foreach (UBWorkOrderServiceInfo ubWorkOrderServiceInfo in this.UBWorkOrderServiceInfos.Items)
                    {
                        if (ubWorkOrderServiceInfo.ReadServiceMeter.UBMeter != null)
                        {
                            if ((fs = SearchField("Read Meter Manufacturer Code", searchStringMixedCase, ubWorkOrderServiceInfo.ReadServiceMeter.UBMeter.ManufacturerCode)) != null)
                            {
                                searchMatches.Add(fs);
                            }
                            if ((fs = SearchField("Read Meter Manufacturer", searchStringMixedCase, ubWorkOrderServiceInfo.ReadServiceMeter.UBMeter.ManufacturerDescription)) != null)
                            {
                                searchMatches.Add(fs);
                            }
                            if ((fs = SearchField("Read Meter Serial Number", searchStringMixedCase, ubWorkOrderServiceInfo.ReadServiceMeter.UBMeter.SerialNumber)) != null)
                            {
                                searchMatches.Add(fs);
                            }
                        }
                        if (ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.UBWorkOrderMeter != null)
                        {
                            if ((fs = SearchField("New Read Meter Manufacturer Code", searchStringMixedCase, ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.UBWorkOrderMeter.ManufacturerCode)) != null)
                            {
                                searchMatches.Add(fs);
                            }
                            if ((fs = SearchField("New Read Meter Manufacturer", searchStringMixedCase, ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.UBWorkOrderMeter.ManufacturerDescription)) != null)
                            {
                                searchMatches.Add(fs);
                            }
                            if ((fs = SearchField("New Read Meter Serial Number", searchStringMixedCase, ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.UBWorkOrderMeter.SerialNumber)) != null)
                            {
                                searchMatches.Add(fs);
                            }
                        }
                        if (ubWorkOrderServiceInfo.OtherServiceMeter.UBMeter != null)
                        {
                            if ((fs = SearchField("Other Meter Manufacturer Code", searchStringMixedCase, ubWorkOrderServiceInfo.OtherServiceMeter.UBMeter.ManufacturerCode)) != null)
                            {
                                searchMatches.Add(fs);
                            }
                            if ((fs = SearchField("Other Meter Manufacturer", searchStringMixedCase, ubWorkOrderServiceInfo.OtherServiceMeter.UBMeter.ManufacturerDescription)) != null)
                            {
                                searchMatches.Add(fs);
                            }
                            if ((fs = SearchField("Other Meter Serial Number", searchStringMixedCase, ubWorkOrderServiceInfo.OtherServiceMeter.UBMeter.SerialNumber)) != null)
                            {
                                searchMatches.Add(fs);
                            }
                        }
                        if (ubWorkOrderServiceInfo.OtherWorkOrderServiceMeter.UBWorkOrderMeter != null)
                        {
                            if ((fs = SearchField("New Other Meter Manufacturer Code", searchStringMixedCase, ubWorkOrderServiceInfo.OtherWorkOrderServiceMeter.UBWorkOrderMeter.ManufacturerCode)) != null)
                            {
                                searchMatches.Add(fs);
                            }
                            if ((fs = SearchField("New Other Meter Manufacturer", searchStringMixedCase, ubWorkOrderServiceInfo.OtherWorkOrderServiceMeter.UBWorkOrderMeter.ManufacturerDescription)) != null)
                            {
                                searchMatches.Add(fs);
                            }
                            if ((fs = SearchField("New Other Meter Serial Number", searchStringMixedCase, ubWorkOrderServiceInfo.OtherWorkOrderServiceMeter.UBWorkOrderMeter.SerialNumber)) != null)
                            {
                                searchMatches.Add(fs);
                            }
                        }
                    }
                }
            }

            // Returning null lets the caller treat "no matches" apart from a list.
            if (searchMatches.Count == 0)
            {
                return null;
            }
            return searchMatches;
        }

        /// <summary>
        /// Searches case-insensitively and builds spans that show the original text, with each
        /// non-overlapping match bold. For example, field "City", search "an", text "Banana" gives
        /// "City: ", "B", bold "an", "", bold "an", "a". It returns null when either string is
        /// empty or nothing matches.
        /// </summary>
        public FormattedString SearchField(string fieldName, string searchStringMixedCase, string stringToSearchMixedCase)
        {

            FormattedString fs = new FormattedString();

            // Null or empty input on either side returns null at once, so empty search text never
            // matches.
            if (string.IsNullOrEmpty(stringToSearchMixedCase) || string.IsNullOrEmpty(searchStringMixedCase))
            {
                return null;
            }

            // The match is found on lower-cased copies, while span text is cut from the original
            // at the same positions.
            string searchString = searchStringMixedCase.ToLower();
            string stringToSearch = stringToSearchMixedCase.ToLower();

            // Index in the text where the next search begins. It moves past each match.
            int substringStart = 0;
            
            do
            {
                string subString = stringToSearch.Substring(substringStart);
                string subStringMixedCase = stringToSearchMixedCase.Substring(substringStart);
                // Searches only the part after the previous match.
                int index = subString.IndexOf(searchString);
                if (index > -1)
                {
                    // The field label is added once, before the first match, and only when a label
                    // is given.
                    if (substringStart == 0 && !string.IsNullOrWhiteSpace(fieldName))
                    {
                        Span fieldNameSpan = new Span
                        {
                            Style = (Style)Application.Current.Resources["IxroliaSmallSpanText"],
                            Text = fieldName + ": "
                        };
                        fs.Spans.Add(fieldNameSpan);
                    }
                    // The text between the previous match (or the start) and this match. It is
                    // empty when two matches are adjacent.
                    Span normalSpan = new Span
                    {                        
                        Style = (Style)Application.Current.Resources["IxroliaDataSpan"],
                        Text = subStringMixedCase.Substring(0, index)
                    };
                    fs.Spans.Add(normalSpan);
                    Span boldSpan = new Span
                    {                        
                        Style = (Style)Application.Current.Resources["IxroliaDataBoldSpan"],
                        Text = subStringMixedCase.Substring(index, searchString.Length)
                    };
                    fs.Spans.Add(boldSpan);
                    // Moves past the match, so matches never overlap. For example, "aaa" searched
                    // for "aa" gives one bold "aa" and a trailing "a".
                    substringStart += normalSpan.Text.Length + boldSpan.Text.Length;
                }
                else
                {
                    // After at least one match, the rest of the text is added as a normal span. It
                    // may be empty when the text ends with a match.
                    if (substringStart > 0)
                    {
                        Span normalSpan = new Span
                        {
                            Style = (Style)Application.Current.Resources["IxroliaDataSpan"],
                            Text = subStringMixedCase
                        };
                        fs.Spans.Add(normalSpan);
                    }
                    break;
                }
            } while (true);

            // Reached with no spans only when the first search found nothing.
            if (fs.Spans.Count == 0)
            {
                return null;
            }
            return fs;
        }

        /// <summary>
        /// True when the order, either tracker, a child of the order's kind, any photo, or any task
        /// reports an error count above zero. It checks in that order and returns at the first hit.
        /// </summary>
        [Ignore]
        public bool HasMobileAppErrorsIncludingChildren
        {
            get
            {
                if (this.MobileAppErrorCount > 0)
                {
                    return true;
                }
                if (this.AssigneeSyncTracker.MobileAppErrorCount > 0)
                {
                    return true;
                }
                if (this.CustomDataSyncTracker.MobileAppErrorCount > 0)
                {
                    return true;
                }
                // For regular orders, every comment is checked, not only the unsaved ones.
                if (string.IsNullOrEmpty(this.UBWorkOrderTypeCode))
                {
                    foreach (WorkOrderComment woc in this.Comments)
                    {
                        if (woc.MobileAppErrorCount > 0)
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    if (this.UBCompletionInfo != null && UBCompletionInfo.MobileAppErrorCount > 0)
                    {
                        return true;
                    }

                    if (this.UBWorkOrderServiceInfos != null && this.UBWorkOrderServiceInfos.MobileAppErrorCount > 0)
                    {
                        return true;
                    }

                    if (this.UBNote.MobileAppErrorCount > 0)
                    {
                        return true;
                    }
                    if (this.UBComments.MobileAppErrorCount > 0)
                    {
                        return true;
                    }
                }
                foreach (PhotoAttachment photoAttachment in PhotoAttachments)
                {
                    if (photoAttachment.MobileAppErrorCount > 0)
                    {
                        return true;
                    }
                }
                foreach (Task task in this.Tasks)
                {
                    if (task.HasMobileAppErrorsIncludingChildren)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Not persisted, and its setter raises no change notification.
        /// </summary>
        private bool _isInteractive = false;

        [Ignore]
        public bool IsInteractive
        {
            get
            {
                return _isInteractive;
            }
            set
            {
                if (_isInteractive != value)
                {
                    _isInteractive = value;
                }
            }
        }

        /// <summary>
        /// A child that now needs upload sets the flag at once. A child that no longer does
        /// triggers a full recount, because other children may still be pending. Both are skipped
        /// while checking is off.
        /// </summary>
        protected override void SetTopParentNeedsUpload(bool childNeedsUpload)
        {
            if (this.IsNeedsUploadCheckingActive)
            {
                if (childNeedsUpload)
                {
                    NeedsUpload = true;
                }
                else
                {
                    RecalcNeedsUpload();
                }
            }
        }

        /// <summary>
        /// Sets NeedsUpload to true at the first unsaved item found in this order: itself, custom
        /// data, branch-specific children, photos, then tasks through Task.RecalcNeedsUpload. It
        /// sets false only when none is pending.
        /// </summary>
        private void RecalcNeedsUpload()
        {
            // Both of the first two branches reduce to "this order is unsaved", whether or not it
            // has a server id.
            if (this.GalrotiaId <= 0 && !this.IsSavedToServer)
            {
                NeedsUpload = true;
                return;
            }
            else if (!this.IsSavedToServer)
            {
                NeedsUpload = true;
                return;
            }
            // An unsaved custom value of any kind makes the order pending. The loop returns on its
            // first item.
            foreach (CustomDataActivity cd in this.CustomDataActivities.Where(entry => entry.IsSavedToServer == false))
            {
                NeedsUpload = true;
                return;
            }

            foreach (CustomDataGlobal cd in this.CustomDataGlobals.Where(entry => entry.IsSavedToServer == false))
            {
                NeedsUpload = true;
                return;
            }

            foreach (CustomDataServicingDepartment cd in this.CustomDataServicingDepartments.Where(entry => entry.IsSavedToServer == false))
            {
                NeedsUpload = true;
                return;
            }

            // Regular orders count unsaved comments. UB orders count their UB child records.
            if (string.IsNullOrEmpty(this.UBWorkOrderTypeCode))
            {
                foreach (WorkOrderComment woc in this.Comments)
                {
                    if (!woc.IsSavedToServer)
                    {
                        NeedsUpload = true;
                        return;
                    }
                }
            }
            else
            {
                if (this.UBCompletionInfo != null && !UBCompletionInfo.IsSavedToServer)
                {
                    NeedsUpload = true;
                    return;
                }
                if (this.UBWorkOrderServiceInfos != null && !this.UBWorkOrderServiceInfos.IsSavedToServer)
                {
                    NeedsUpload = true;
                    return;
                }
                // The note and comments are null-checked in this method, unlike in the discard and
                // formatting code.
                if (this.UBNote != null && !UBNote.IsSavedToServer)
                {
                    NeedsUpload = true;
                    return;
                }
                if (this.UBComments != null && !UBComments.IsSavedToServer)
                {
                    NeedsUpload = true;
                    return;
                }
            }
            // Every unsaved photo counts, whatever its id or delete mark.
            foreach (PhotoAttachment photoAttachment in PhotoAttachments)
            {
                if (!photoAttachment.IsSavedToServer)
                {
                    NeedsUpload = true;
                    return;
                }
            }
            // Task.RecalcNeedsUpload returns whether that task has anything pending.
            foreach (Task task in this.Tasks)
            {
                if (task.RecalcNeedsUpload())
                {
                    NeedsUpload = true;
                    return;
                }
            }
            // Reached only when nothing anywhere in the order is unsaved.
            NeedsUpload = false;
        }

        /// <summary>
        /// Persisted, so a reloaded order keeps its pending flag.
        /// </summary>
        private bool _needsUpload;

        /// <summary>
        /// Raises the pending-text notification only when SetProperty reports true, so setting an
        /// unchanged value doesn't refresh bound views.
        /// </summary>
        public bool NeedsUpload
        {
            get
            {
                return _needsUpload;
            }
            set
            {
                if (SetProperty(ref _needsUpload, value))
                {
                    NotifyPropertyChanged("FormattedPendingActivityIncludingChildren");
                }
            }
        }

        /// <summary>
        /// Defaults to false and isn't persisted, so an order created by the default constructor
        /// starts with checking off until something sets it. The DTO constructor sets it to true.
        /// </summary>
        private bool _isNeedsUploadCheckingActive;

        [Ignore]
        public bool IsNeedsUploadCheckingActive
        {
            get
            {
                return _isNeedsUploadCheckingActive;
            }
            set
            {
                _isNeedsUploadCheckingActive = value;
            }
        }

        /// <summary>
        /// Copied from the DTO and not read anywhere else here.
        /// </summary>
        public string LegacyWorkOrderTypeCode { get; set; }

        /// <summary>
        /// Only regular orders use this list in discard, pending, error and recount logic. UB
        /// orders use UBComments there, although Search reads both.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public ObservableCollection<WorkOrderComment> Comments
        {
            get
            {
                return _comments;
            }
            set
            {
                SetProperty(ref _comments, value);
            }
        }

        /// <summary>
        /// Its saved flag and errors feed the pending text and the error check. No method here
        /// restores it.
        /// </summary>
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public CustomDataSyncTracker CustomDataSyncTracker
        {
            get
            {
                return _customDataSyncTracker;
            }
            set
            {
                SetProperty(ref _customDataSyncTracker, value);
            }
        }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public ObservableCollection<CustomDataActivity> CustomDataActivities
        {
            get
            {
                return _customDataActivities;
            }
            set
            {
                SetProperty(ref _customDataActivities, value);
            }
        }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public ObservableCollection<CustomDataGlobal> CustomDataGlobals
        {
            get
            {
                return _customDataGlobals;
            }
            set
            {
                SetProperty(ref _customDataGlobals, value);
            }
        }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public ObservableCollection<CustomDataServicingDepartment> CustomDataServicingDepartments
        {
            get
            {
                return _customDataServicingDepartments;
            }
            set
            {
                SetProperty(ref _customDataServicingDepartments, value);
            }
        }

        /// <summary>
        /// Filled from the DTO and otherwise only persisted through cascade.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public ObservableCollection<Contact> Contacts
        {
            get
            {
                return _contacts;
            }
            set
            {
                SetProperty(ref _contacts, value);
            }
        }

        /// <summary>
        /// The setter is a plain assignment with no change notification, unlike the other
        /// collection properties.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public ObservableCollection<PhotoAttachment> PhotoAttachments
        {
            get
            {
                return _photoAttachments;
            }
            set
            {
                _photoAttachments = value;
            }
        }


        /// <summary>
        /// Nullable, so an order with no employee stores null. The DTO constructor sets it even
        /// when the cache lookup finds no matching object.
        /// </summary>
        [ForeignKey(typeof(AssigneeEmployee))]
        public int? AssignedEmployeeId { get; set; }
      
        /// <summary>
        /// Only reads and inserts cascade to the employee row. Updating or deleting an order leaves
        /// the employee record alone. The other assignee links below use the same rule.
        /// </summary>
        [OneToOne("AssignedEmployeeId", CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert)]
        public AssigneeEmployee AssignedEmployee { get; set; }

        [ForeignKey(typeof(AssigneeCrew))]
        public int? AssignedCrewId { get; set; }

        [OneToOne("AssignedCrewId", CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert)]
        public AssigneeCrew AssignedCrew { get; set; }

        [ForeignKey(typeof(AssigneeVendor))]
        public int? AssignedVendorId { get; set; }

        [OneToOne("AssignedVendorId", CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert)]
        public AssigneeVendor AssignedVendor { get; set; }

        [ForeignKey(typeof(AssigneeUBTech))]
        public int? AssignedUBTechId { get; set; }

        [OneToOne("AssignedUBTechId", CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert)]
        public AssigneeUBTech AssignedUBTech { get; set; }

        [ForeignKey(typeof(AssigneeCustom))]
        public int? CustomAssigneeId { get; set; }

        [OneToOne("CustomAssigneeId", CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert)]
        public AssigneeCustom CustomAssignee { get; set; }

        /// <summary>
        /// Cascades every operation, so the tracker's id, type and error state are stored and
        /// deleted with the order.
        /// </summary>
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public AssigneeSyncTracker AssigneeSyncTracker
        {
            get
            {
                return _assigneeSyncTracker;
            }
            set
            {
                SetProperty(ref _assigneeSyncTracker, value);
            }
        }
    }
}
