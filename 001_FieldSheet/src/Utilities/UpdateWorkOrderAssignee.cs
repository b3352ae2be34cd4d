/*
 * Opens the assignee page and gives it a TaskCompletionSource plus a callback that records the
 * chosen type and id on this object.
 */
using FieldSheet.Pages;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FieldSheet.Utilities
{
    public class UpdateWorkOrderAssignee
    {
        public string AssigneeType { get; set; }
        public int? AssigneeId { get; set; }
        bool DidUserClickSubmit { get; set; }

        /// <summary>
        /// The returned task belongs to the source given to the page, so it finishes only when that
        /// source is completed. PushAsync is not awaited.
        /// </summary>
        public Task<bool> Display(INavigation navigation, string workOrderNumber, string departmentCode, int currentAssigneeId, string currentAssigneeType, bool showUBAssignees)
        {
            var tcs = new TaskCompletionSource<bool>();
            navigation.PushAsync(new UpdateWorkOrderAssigneePage(tcs, workOrderNumber, departmentCode, currentAssigneeId, currentAssigneeType, showUBAssignees, (didUserClickSubmit, assigneeType, assigneeId) => { return UpdateWorkOrderAssigneeCallback(didUserClickSubmit, assigneeType, assigneeId); }));

            return tcs.Task;
        }

        public async Task<object> UpdateWorkOrderAssigneeCallback(bool didUserClickSubmit, string assigneeType, int? assigneeId)
        {
            // Records the page's answer on this object. AssigneeId may be null.
            DidUserClickSubmit = didUserClickSubmit;
            AssigneeType = assigneeType;
            AssigneeId = assigneeId;

            return new TaskCompletionSource<object>();
        }
    }
}
