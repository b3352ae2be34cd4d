using FieldSheet.Pages;
using System.Threading.Tasks;
using Xamarin.Forms;
using DroidResources = Android.Resource;
using FieldSheet.Droid;

namespace FieldSheet.Utilities
{
    /// <summary>
    /// Shows a text-entry page and holds what the user typed and the resolution code they picked.
    /// </summary>
    public class PromptForText
    {
        public string EnteredText { get; set; }
        public int ResolutionCodeId { get; set; }
        private bool DidUserClickSubmit { get; set; }

        /// <summary>
        /// The returned task completes when the page sets the completion source; the entered values
        /// are read from this object afterwards.
        /// </summary>
        public Task<bool> Display(INavigation navigation, string promptText,
            bool isRequired, bool promptForResolutionCode, int activityId, int maxTextLength=-1)
        {
            // Create a task completion source for later callback.
            var tcs = new TaskCompletionSource<bool>();

            // Cleared first so values from an earlier prompt are not read if the page is
            // cancelled.
            EnteredText = "";
            ResolutionCodeId = 0;

            // Display or push your view with all the information.
            // You must supply your own view for this.
            navigation.PushAsync(new PromptForTextPage(tcs, promptText, isRequired,
                maxTextLength, promptForResolutionCode, activityId,
                (didUserClickSubmit, enteredText, resolutionCodeId) => PromptForTextCallback(
                    didUserClickSubmit, enteredText, resolutionCodeId)));

            return tcs.Task;
        } // public Task<bool> Display(INavigation navigation, string promptText, bool isRequired, int maxTextLength=-1)

        /// <summary>
        /// Called by the page to store the user's choice and input on this object.
        /// </summary>
        public async Task<object> PromptForTextCallback(bool didUserClickSubmit, string enteredText,
            int resolutionCodeId)
        {
            // In your code you want to pass whether you or user cancelled the View,
            this.DidUserClickSubmit = didUserClickSubmit;
            this.EnteredText = enteredText;
            this.ResolutionCodeId = resolutionCodeId;

            return new TaskCompletionSource<object>();
        } // public Task<object> PromptForTextCallback(bool didUserClickSubmit)
    } // public class PromptForText
} // namespace FieldSheet.Utilities
