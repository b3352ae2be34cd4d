/*
 * Changes who a work order is assigned to from the details page, either through an assignee picker
 * or by assigning it to the signed-in user. Both handlers snapshot the five assignee slots, set
 * the new assignee and point the AssigneeSyncTracker at it. They then save the work order locally
 * and, when online, upload it at once. If the upload fails, the old slots are restored and the
 * tracker is rebuilt from them by SetAssigneeSyncTrackerFromAssignees. Offline, the record is left
 * marked as not saved to the server.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FieldSheet.Pages
{
    public partial class WorkOrderDetailsPage : BasePage
    {
        /// <summary>
        /// Shows the assignee picker, seeded with the tracker's current assignee and with whether
        /// the work order has a utility billing type code, then applies whatever kind of assignee
        /// was picked.
        /// </summary>
        private async void updateWorkOrderAssignee()
        {
            // Snapshot of every slot, so the unknown-type branch and a failed upload can put the
            // work order back exactly as it was.
            Models.AssigneeEmployee oldAssignedEmployee = _model.WorkOrder.AssignedEmployee;
            Models.AssigneeCrew oldAssignedCrew = _model.WorkOrder.AssignedCrew;
            Models.AssigneeVendor oldAssignedVendor = _model.WorkOrder.AssignedVendor;
            Models.AssigneeUBTech oldAssignedUBTech = _model.WorkOrder.AssignedUBTech;
            Models.AssigneeCustom oldCustomAssignee = _model.WorkOrder.CustomAssignee;
            
            Utilities.UpdateWorkOrderAssignee updateWorkOrderAssignee = new Utilities.UpdateWorkOrderAssignee();
            bool frmSuccess = await updateWorkOrderAssignee.Display(Navigation,
                _model.WorkOrder.Number,
                _model.WorkOrder.ServicingDepartmentCode,
                _model.WorkOrder.AssigneeSyncTracker.AssigneeId,
                _model.WorkOrder.AssigneeSyncTracker.AssigneeType,
                !String.IsNullOrEmpty(_model.WorkOrder.UBWorkOrderTypeCode)
            );
            // A cancelled or failed picker leaves the work order untouched; nothing has been
            // cleared or saved yet.
            if (!frmSuccess) return;

            // All slots are cleared first so that after the switch only the chosen kind is set,
            // plus the crew leader in the employee slot for a crew.
            _model.WorkOrder.AssignedEmployee = null;
            _model.WorkOrder.AssignedCrew = null;
            _model.WorkOrder.AssignedVendor = null;
            _model.WorkOrder.AssignedUBTech = null;
            _model.WorkOrder.CustomAssignee = null;

            switch(updateWorkOrderAssignee.AssigneeType)
            {
                case "Employee":
                // "Assign to me" is stored as a plain employee assignment; the type is rewritten
                // to "Employee" so the tracker never records the picker's label.
                case "Assign to me":
                    _model.WorkOrder.AssignedEmployee = FieldSheet.Services.DataCache.EmployeeAssignees.Where(x => x.Id == updateWorkOrderAssignee.AssigneeId).FirstOrDefault();
                    updateWorkOrderAssignee.AssigneeType = "Employee";
                    break;
                case "Crew":
                    // For a crew the employee slot is filled too: a crew whose CrewLeaderId is 17
                    // sets AssignedCrew to that crew and AssignedEmployee to employee 17, while
                    // the tracker type stays "Crew".
                    _model.WorkOrder.AssignedCrew = FieldSheet.Services.DataCache.CrewAssignees.Where(x => x.Id == updateWorkOrderAssignee.AssigneeId).FirstOrDefault();
                    _model.WorkOrder.AssignedEmployee = FieldSheet.Services.DataCache.EmployeeAssignees.Where(x => x.Id == _model.WorkOrder.AssignedCrew.CrewLeaderId).FirstOrDefault();
                    break;
                case "Vendor":
                    _model.WorkOrder.AssignedVendor = FieldSheet.Services.DataCache.VendorAssignees.Where(x => x.Id == updateWorkOrderAssignee.AssigneeId).FirstOrDefault();
                    break;
                case "Utility Billing Assignee":
                    _model.WorkOrder.AssignedUBTech = FieldSheet.Services.DataCache.UBTechAssignees.Where(x => x.Id == updateWorkOrderAssignee.AssigneeId).FirstOrDefault();
                    break;
                case "Custom":
                    _model.WorkOrder.CustomAssignee = FieldSheet.Services.DataCache.CustomAssignees.Where(x => x.Id == updateWorkOrderAssignee.AssigneeId).FirstOrDefault();
                    break;
                // "None" leaves every slot null and the tracker gets an id of 0 below.
                case "None":
                    break;
                // Any other type string restores the snapshot and returns before anything is saved
                // or uploaded.
                default:
                    // error: restore old value
                    _model.WorkOrder.AssignedEmployee = oldAssignedEmployee;
                    _model.WorkOrder.AssignedCrew = oldAssignedCrew;
                    _model.WorkOrder.AssignedVendor = oldAssignedVendor;
                    _model.WorkOrder.AssignedUBTech = oldAssignedUBTech;
                    _model.WorkOrder.CustomAssignee = oldCustomAssignee;
                    return;
            }

            // The change is marked unsaved and written to the local database before the network
            // check, so it is kept locally whether or not an upload happens.
            _model.WorkOrder.IsInteractive = true;
            _model.WorkOrder.AssigneeSyncTracker.IsSavedToServer = false;
            // A null picker id, as with "None", is stored as 0.
            _model.WorkOrder.AssigneeSyncTracker.AssigneeId = updateWorkOrderAssignee.AssigneeId ?? default(int);
            _model.WorkOrder.AssigneeSyncTracker.AssigneeType = updateWorkOrderAssignee.AssigneeType;
            Services.DbManager.UpdateNoChildren(_model.WorkOrder);
            bool isOnline = await LoggedInAndOnline();
            if(isOnline) {
                detailsModeActivityIndicator.IsRunning = true;
                // The activity indicator runs only for the duration of the upload call.
                bool assigned = await Services.DataCache.ProcessWorkOrderNeedingUpload(_model.WorkOrder);
                detailsModeActivityIndicator.IsRunning = false;
                if(assigned) {
                    // On success the view's assignee display is rebuilt and writable features are
                    // switched back on.
                    _model.PopulateAssigneesForView();
                    _model.EnableWritableFeatures();
                } else {
                    string msg = "Error updating assignee";
                    // The tracker's last error text is appended on a new line when it has any.
                    if(!string.IsNullOrWhiteSpace(_model.WorkOrder.AssigneeSyncTracker.LastMobileAppError)) {
                        msg = $"{msg}\n{_model.WorkOrder.AssigneeSyncTracker.LastMobileAppError}";
                    }
                    await DisplayAlert("", msg, "OK");
                    // On failure the snapshot is restored and the tracker is marked saved with its
                    // error state cleared. The tracker is then rebuilt from the restored slots and
                    // saved, so the stored record no longer shows a pending change.
                    _model.WorkOrder.AssignedEmployee = oldAssignedEmployee;
                    _model.WorkOrder.AssignedCrew = oldAssignedCrew;
                    _model.WorkOrder.AssignedVendor = oldAssignedVendor;
                    _model.WorkOrder.AssignedUBTech = oldAssignedUBTech;
                    _model.WorkOrder.CustomAssignee = oldCustomAssignee;
                    _model.WorkOrder.AssigneeSyncTracker.IsSavedToServer = true;
                    _model.WorkOrder.AssigneeSyncTracker.LastMobileAppError = "";
                    _model.WorkOrder.AssigneeSyncTracker.MobileAppErrorCount = 0;
                    SetAssigneeSyncTrackerFromAssignees();
                    Services.DbManager.UpdateNoChildren(_model.WorkOrder);
                }
            } else {
                // Offline but logged in, or with login deferred, the work order is made
                // non-interactive and the user is told. The record stays marked unsaved with the
                // new assignee. With neither flag set, nothing more is done here.
                if(FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred) {
                    _model.WorkOrder.IsInteractive = false;
                    await DisplayAlert("", "No network available. Work order assignee will be automatically updated when back online.", "OK");
                }
            }
        }
        /// <summary>
        /// Points the assignee tracker at the assignee the slots now hold. Crew is checked before
        /// Employee because a crew assignment also fills the employee slot with the leader.
        /// Checking Employee first would record the wrong type.
        /// </summary>
        private void SetAssigneeSyncTrackerFromAssignees() {
            if(_model.WorkOrder.AssignedCrew != null) {
                _model.WorkOrder.AssigneeSyncTracker.AssigneeId = _model.WorkOrder.AssignedCrew.Id;
                _model.WorkOrder.AssigneeSyncTracker.AssigneeType = "Crew";
            } else if(_model.WorkOrder.AssignedEmployee != null) {
                _model.WorkOrder.AssigneeSyncTracker.AssigneeId = _model.WorkOrder.AssignedEmployee.Id;
                _model.WorkOrder.AssigneeSyncTracker.AssigneeType = "Employee";
            } else if(_model.WorkOrder.AssignedVendor != null) {
                _model.WorkOrder.AssigneeSyncTracker.AssigneeId = _model.WorkOrder.AssignedVendor.Id;
                _model.WorkOrder.AssigneeSyncTracker.AssigneeType = "Vendor";
            } else if(_model.WorkOrder.AssignedUBTech != null) {
                _model.WorkOrder.AssigneeSyncTracker.AssigneeId = _model.WorkOrder.AssignedUBTech.Id;
                _model.WorkOrder.AssigneeSyncTracker.AssigneeType = "UBTech";
            } else if(_model.WorkOrder.CustomAssignee != null) {
                _model.WorkOrder.AssigneeSyncTracker.AssigneeId = _model.WorkOrder.CustomAssignee.Id;
                _model.WorkOrder.AssigneeSyncTracker.AssigneeType = "Custom";
            } else {
                _model.WorkOrder.AssigneeSyncTracker.AssigneeId = 0;
                _model.WorkOrder.AssigneeSyncTracker.AssigneeType = "None";
            }
        }

        /// <summary>
        /// Same flow as updateWorkOrderAssignee without a picker: the current user becomes the
        /// employee assignee.
        /// </summary>
        private async void assignWorkOrderToMe() {
            Models.AssigneeEmployee oldAssignedEmployee = _model.WorkOrder.AssignedEmployee;
            Models.AssigneeCrew oldAssignedCrew = _model.WorkOrder.AssignedCrew;
            Models.AssigneeVendor oldAssignedVendor = _model.WorkOrder.AssignedVendor;
            Models.AssigneeUBTech oldAssignedUBTech = _model.WorkOrder.AssignedUBTech;
            Models.AssigneeCustom oldCustomAssignee = _model.WorkOrder.CustomAssignee;
            
            _model.WorkOrder.AssignedEmployee = null;
            _model.WorkOrder.AssignedCrew = null;
            _model.WorkOrder.AssignedVendor = null;
            _model.WorkOrder.AssignedUBTech = null;
            _model.WorkOrder.CustomAssignee = null;

            // If CurrentUserId is not in the cached employee list, the slot stays null while the
            // tracker still carries CurrentUserId as the assignee id.
            _model.WorkOrder.AssignedEmployee = FieldSheet.Services.DataCache.EmployeeAssignees.Where(x => x.Id == FieldSheet.Services.DataCache.CurrentUserId).FirstOrDefault();
            _model.WorkOrder.IsInteractive = true;
			_model.WorkOrder.AssigneeSyncTracker.IsSavedToServer = false;
			_model.WorkOrder.AssigneeSyncTracker.AssigneeId = FieldSheet.Services.DataCache.CurrentUserId;
			_model.WorkOrder.AssigneeSyncTracker.AssigneeType = "Employee";
			// Saved locally before the online check, as in updateWorkOrderAssignee.
			Services.DbManager.UpdateNoChildren(_model.WorkOrder);
            bool isOnline = await LoggedInAndOnline();
            if(isOnline) {
                detailsModeActivityIndicator.IsRunning = true;
                bool assigned = await Services.DataCache.ProcessWorkOrderNeedingUpload(_model.WorkOrder);
                detailsModeActivityIndicator.IsRunning = false;
                if(assigned) {
                    _model.PopulateAssigneesForView();
                    _model.EnableWritableFeatures();
                } else {
                    string msg = "Error updating assignee";
                    // Here the message uses the work order's own LastMobileAppError, not the
                    // tracker's.
                    if(!string.IsNullOrWhiteSpace(_model.WorkOrder.LastMobileAppError)) {
                        msg = $"{msg}\n{_model.WorkOrder.LastMobileAppError}";
                    }    
                    await DisplayAlert("", msg, "OK");
                    // Rollback mirrors updateWorkOrderAssignee. The work order's own error text
                    // and count are reset, and the tracker is marked saved and rebuilt from the
                    // restored slots.
                    _model.WorkOrder.AssignedEmployee = oldAssignedEmployee;
                    _model.WorkOrder.AssignedCrew = oldAssignedCrew;
                    _model.WorkOrder.AssignedVendor = oldAssignedVendor;
                    _model.WorkOrder.AssignedUBTech = oldAssignedUBTech;
                    _model.WorkOrder.CustomAssignee = oldCustomAssignee;
                    _model.WorkOrder.AssigneeSyncTracker.IsSavedToServer = true;
                    _model.WorkOrder.LastMobileAppError = "";
                    _model.WorkOrder.MobileAppErrorCount = 0;
                    SetAssigneeSyncTrackerFromAssignees();
                    Services.DbManager.UpdateNoChildren(_model.WorkOrder);
                }
            } else {
                // Offline handling matches updateWorkOrderAssignee: the unsaved change is kept and
                // the work order is made non-interactive.
                if(FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred) {
                    _model.WorkOrder.IsInteractive = false;
                    await DisplayAlert("", "No network available. Work order assignee will be automatically updated when back online.", "OK");
                }
            }
        }        
    }
}
