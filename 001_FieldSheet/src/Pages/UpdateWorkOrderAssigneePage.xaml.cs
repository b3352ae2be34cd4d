/*
 * Lets the user choose a new assignee for a work order and hands the choice back to the caller.
 * The constructor subscribes to two rejection messages from AssigneeSearchDefinition, builds the
 * view model the page binds to, and keeps the caller's callback and TaskCompletionSource. Cancel
 * and submit share one flag that ignores repeated taps while a prompt or navigation is pending,
 * and each early return clears it. Both paths finish in the same order: await the callback with a
 * submitted flag, the selected type name and id, then complete the task and pop the page.
 */
using System;
using System.Threading.Tasks;
using Ixrolia.Xamarin.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FieldSheet.Models;
using FieldSheet.ViewModels;
using FieldSheet.Utilities;

namespace FieldSheet.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateWorkOrderAssigneePage : BasePage
    {
        #region Fields
        /// <summary>
        /// Its AssigneeSearchDefinition holds the selection as an index into AssigneeTypes plus an
        /// optional id.
        /// </summary>
        UpdateWorkOrderAssigneeViewModel _model;
        /// <summary>
        /// Completed with true on submit and false on cancel; TrySetResult does not throw if the
        /// task is already complete.
        /// </summary>
        TaskCompletionSource<bool> _taskCompletionSource;
        /// <summary>
        /// Receives the submitted flag, the name of the selected assignee type and the selected id,
        /// which may be null.
        /// </summary>
        Func<bool, string, int?, Task<object>> _callback;
        /// <summary>
        /// Set at the start of each handler and cleared on every early return, so further taps are
        /// ignored until the handler returns or the page is popped.
        /// </summary>
        bool _disableNavigationControls;
        #endregion

        #region Constructor
        public UpdateWorkOrderAssigneePage(TaskCompletionSource<bool> taskCompletionSource, string workOrderNumber, string departmentCode,
            int currentAssigneeId, string currentAssigneeType, bool showUBAssignees, 
            Func<bool, string, int?, Task<object>> callback) : base(false, false, true)
        {
            InitializeComponent();

            // The handler reads _model only when a message arrives, not when it subscribes, so
            // _model can still be unset at this point.
            MessagingCenter.Subscribe<AssigneeSearchDefinition>(this, "User is not a valid assignee.", async message =>
            {
                //Notify the user and update AssigneeSearchDefinition display.
                await DisplayAlert("", "Invalid Assignee.  User must have a valid employee record and be added to this work order's Servicing Department via the Crew and Labor Program.", "OK");
                _model.AssigneeSearchDefinition.RefreshAssigneeTypeDisplay();
            });

            MessagingCenter.Subscribe<AssigneeSearchDefinition>(this, "UB Assignees are not valid for this work order.", async message =>
            {
                //Notify the user and update AssigneeSearchDefinition display.
                await DisplayAlert("", "Invalid Assignee.  Utility Billing Assignees are not valid for work orders without a Utility Billing Activity.", "OK");
                _model.AssigneeSearchDefinition.RefreshAssigneeTypeDisplay();
            });

            // Each page gets its own search definition in Assignment mode for the work order's
            // department, with showUBAssignees passed through.
            _model = new UpdateWorkOrderAssigneeViewModel
            {
                AssigneeSearchDefinition = new AssigneeSearchDefinition(AssigneeSearchUtilities.AssigneeSearchTypeEnum.Assignment, departmentCode, showUBAssignees),
                WorkOrderNumber = workOrderNumber,
                CurrentAssigneeId = currentAssigneeId,
                CurrentAssigneeType = currentAssigneeType
            };

            // Only the Content is bound, so XAML bindings inside it resolve against the view
            // model.
            Content.BindingContext = _model;
            _callback = callback;
            _taskCompletionSource = taskCompletionSource;
        }
        #endregion

        #region Overridden Methods
        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }
        #endregion Overridden Methods

        #region Event Handlers
        private async void cancel_Tapped(object sender, EventArgs e)
        {
            // The keyboard is hidden even when the tap is then ignored.
            KeyboardUtility.HideKeyboard();

            if (_disableNavigationControls)
                return;

            _disableNavigationControls = true;

            //If user has selected an assignee, prompt them to confirm navigating away.
            if (_model.AssigneeSearchDefinition.AssignedToId != null)
            {
                // Declining leaves the page open and re-enables the buttons.
                bool confirmation = await DisplayAlert("", "Leave this screen and lose your selected assignee?", "Yes", "No");

                if (!confirmation)
                {
                    _disableNavigationControls = false;
                    return;
                }
            }

            //Return results to callback.
            await _callback(false, _model.AssigneeSearchDefinition.AssigneeTypes[_model.AssigneeSearchDefinition.AssignedToType], _model.AssigneeSearchDefinition.AssignedToId);
            // Runs only after the awaited callback has finished, so a caller awaiting the task
            // resumes after the callback's work.
            _taskCompletionSource.TrySetResult(false);
            // The flag is not cleared here because the page is leaving.
            await Navigation.PopAsync();
        }

        private async void submit_Tapped(object sender, EventArgs e)
        {
            KeyboardUtility.HideKeyboard();

            if (_disableNavigationControls)
                return;

            _disableNavigationControls = true;

            string currentAssigneeType;
            bool confirmation;

            //If no id selected, display a prompt.
            if (_model.AssigneeSearchDefinition.AssignedToId == null && _model.AssigneeSearchDefinition.AssignedToType != _model.AssigneeSearchDefinition.AssigneeTypes.IndexOf("None"))
            {
                // Reached when no id is chosen and the type is not "None"; "None" is the only type
                // accepted without an id, and it means unassign.
                await DisplayAlert("", "Please select an assignee.", "Ok");
                _disableNavigationControls = false;
                return;
            }

            // AssigneeTypes lists "Utility Billing Assignee" rather than the stored "UBTech", so
            // the type is mapped before the IndexOf lookup below.
            if (_model.CurrentAssigneeType == "UBTech")
            {
                //Revert "UBTech" type to "Utility Billing Assignee".
                currentAssigneeType = "Utility Billing Assignee";
            }
            else
            {
                currentAssigneeType = _model.CurrentAssigneeType;
            }

            //If the user has selected the existing assignee, display a prompt.
            if (_model.CurrentAssigneeId == _model.AssigneeSearchDefinition.AssignedToId)
            {
                // A matching id alone is not enough: the type must match too, or the user chose
                // "Assign to me" while the current type is "Employee". Example: current id 42 of
                // type Employee with id 42 selected through "Assign to me" is rejected as already
                // assigned.
                if (_model.AssigneeSearchDefinition.AssignedToType == _model.AssigneeSearchDefinition.AssigneeTypes.IndexOf(currentAssigneeType) ||
                   (_model.AssigneeSearchDefinition.AssignedToType == _model.AssigneeSearchDefinition.AssigneeTypes.IndexOf("Assign to me") && _model.CurrentAssigneeType == "Employee"))
                {
                    await DisplayAlert("", $"Work Order {_model.WorkOrderNumber} is already assigned to {_model.AssigneeSearchDefinition.AssignedToNameAndNumber}.", "Ok");
                    _disableNavigationControls = false;
                    return;
                }
            }

            //If selecting the "Unassign option for an unassigned Work Order...
            if (_model.AssigneeSearchDefinition.AssignedToType == _model.AssigneeSearchDefinition.AssigneeTypes.IndexOf("None") && _model.CurrentAssigneeType == "Unassigned")
            {
                // Choosing "None" when the current type is "Unassigned" would change nothing.
                await DisplayAlert("", $"Work Order {_model.WorkOrderNumber} is already unassigned.", "Ok");
                _disableNavigationControls = false;
                return;
            }

            //Confirm submission.
            if (_model.AssigneeSearchDefinition.AssignedToType == _model.AssigneeSearchDefinition.AssigneeTypes.IndexOf("None"))
            {
                //Confirm unassignment.
                confirmation = await DisplayAlert("", $"Unassign Work Order {_model.WorkOrderNumber}?", "Yes", "No");
            }
            else
            {
                // Any type other than "None" that reaches here is an assignment to the selected
                // name and number.
                confirmation = await DisplayAlert("", $"Assign Work Order {_model.WorkOrderNumber} to {_model.AssigneeSearchDefinition.AssignedToNameAndNumber}?", "Yes", "No");
            }

            //If submission isn't confirmed, don't do anything.
            if (!confirmation)
            {
                _disableNavigationControls = false;
                return;
            }

            //Return results to callback.
            await _callback(true, _model.AssigneeSearchDefinition.AssigneeTypes[_model.AssigneeSearchDefinition.AssignedToType], _model.AssigneeSearchDefinition.AssignedToId);
            // Submit completes the task with true, again only after the callback has finished.
            _taskCompletionSource.TrySetResult(true);
            await Navigation.PopAsync();
        }
        #endregion Event Handlers
    }
}
