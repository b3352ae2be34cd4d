/*
 * Opens an assignee search page from a tapped label and writes the chosen assignee id back into
 * the bound AssigneeSearchDefinition. A tap reads the assignee type and department from that
 * definition and pushes the search page with a completion source and a callback. The callback
 * stores the selected id unless the user cancelled.
 */
using FieldSheet.Models;
using FieldSheet.Pages;
using FieldSheet.Utilities;
using System;
using System.Threading.Tasks;
using Ixrolia.Xamarin.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FieldSheet.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkOrderAssigneePicker : ContentView
    {
        /// <summary>
        /// One-way bindable property, so the control reads the definition from its binding context
        /// and changes its members in place.
        /// </summary>
        public static readonly BindableProperty AssigneeSearchDefinitionProperty =
            BindableProperty.Create(nameof(AssigneeSearchDefinition),
            typeof(AssigneeSearchDefinition), typeof(WorkOrderAssigneePicker), default(AssigneeSearchDefinition), BindingMode.OneWay);

        public AssigneeSearchDefinition AssigneeSearchDefinition
        {
            get { return (AssigneeSearchDefinition)GetValue(AssigneeSearchDefinitionProperty); }
            set { SetValue(AssigneeSearchDefinitionProperty, value); }
        }

        public WorkOrderAssigneePicker()
        {
            InitializeComponent();
        }

        private async void assigneePseudoPickerLabel_Tapped(object sender, EventArgs e)
        {
            // The display name is chosen by indexing AssigneeTypes with AssignedToType, and its
            // spaces are removed so that Enum.Parse can match it to an AssigneeTypeEnum member
            // name.
            string assigneeType = AssigneeSearchDefinition.AssigneeTypes[AssigneeSearchDefinition.AssignedToType].Replace(" ", string.Empty);
            await DisplayAssigneeSelectionList(Navigation, assigneeType, AssigneeSearchDefinition.DepartmentCode);
        }

        /// <summary>
        /// Displays the Assignee Selection List
        /// </summary>
        public Task<bool> DisplayAssigneeSelectionList(INavigation navigation, string assigneeType, string departmentCode)
        {
            TaskCompletionSource<bool> assigneeSelectTaskCompletionSource = new TaskCompletionSource<bool>();

            if (AssigneeSearchDefinition.IsAssigneePickerEnabled)
            {
                // PushAsync is not awaited, so the method returns the completion source's task at
                // once; Enum.Parse throws if the type name matches no member.
                navigation.PushAsync(new AssigneeSearchPage(assigneeSelectTaskCompletionSource,
                          (AssigneeSearchUtilities.AssigneeTypeEnum)Enum.Parse(typeof(AssigneeSearchUtilities.AssigneeTypeEnum), assigneeType), departmentCode, (userClickedCancel, selectedAssigneeId) => AssigneeSearchCallback(userClickedCancel, selectedAssigneeId)));
            }

            // When the picker is disabled, no page receives the completion source, and nothing in
            // this method completes the task.
            return assigneeSelectTaskCompletionSource.Task;
        }

        public async Task<object> AssigneeSearchCallback(bool userClickedCancel, int selectedAssigneeId)
        {
            if (!userClickedCancel)
            {
                // A cancel leaves the current AssignedToId unchanged.
                AssigneeSearchDefinition.AssignedToId = selectedAssigneeId;
            }

            var taskCompletionSource = new TaskCompletionSource<object>();

            return taskCompletionSource;
        }
    }
}
