/*
 * Shows a page that collects free text and, for some activities, a resolution code, then reports
 * the outcome both to the supplied callback and to the supplied TaskCompletionSource. The
 * constructor fills a view model that is bound to the page content, and the tap handlers read and
 * write that model. Cancel and submit share a flag that ignores further taps while a dialog or the
 * callback is awaited. Each handler calls the callback first, then completes the task, then pops
 * the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FieldSheet.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FieldSheet.ViewModels;
using FieldSheet.Models;

namespace FieldSheet.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromptForTextPage : BasePage
    {
        private PromptForTextViewModel _model;
        private TaskCompletionSource<bool> _taskCompletionSource;
        private Func<bool, string, int, Task<object>> _callback;
        private bool _disableNavigationControls;

        public PromptForTextPage(TaskCompletionSource<bool> taskCompletionSource, string promptText, bool isRequired, int maxTextLength, bool promptForResolutionCode, int activityId, Func<bool, string, int, Task<object>> callback) : base(false, false, true)
        {
            InitializeComponent();

            // IsResolutionRequired comes from the first association whose ActivityId matches. It
            // is false when that activity has no association, and always false when
            // promptForResolutionCode is false.
            _model = new PromptForTextViewModel
            {
                PromptText = promptText,
                IsTextRequired = isRequired,
                MaxEnteredTextLength = maxTextLength,
                PromptForResolutionCode = promptForResolutionCode,
                ActivityId = activityId,
                IsResolutionRequired = promptForResolutionCode && DataCache.ActivityResolutionCodeAssociations.Where(x => x.ActivityId == activityId).Select(y => y.RequireResolution).FirstOrDefault()
            };

            Content.BindingContext = _model;
            _callback = callback;
            _taskCompletionSource = taskCompletionSource;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            Editor.Focus();
        }

        private async void resolutionCodePseudoPickerLabel_Tapped(object sender, EventArgs e)
        {
            // Only codes linked to this model's activity are offered. The list is rebuilt on every
            // tap, so later changes to DataCache are picked up.
            _model.ResolutionCodeSearchResults = new System.Collections.ObjectModel.ObservableCollection<ResolutionCode>(DataCache.ResolutionCodes
                .Where(x => DataCache.ActivityResolutionCodeAssociations.Where(y => y.ActivityId == _model.ActivityId).Any(z => z.ResolutionCodeId == x.Id)));

            // "None" comes first so a chosen code can be cleared back to id 0, which submit treats
            // as no code.
            var possibleResolutionCodes = new List<string> {"None"};
            possibleResolutionCodes = possibleResolutionCodes.Concat(_model.ResolutionCodeSearchResults.Select(x => x.Code + " " + FieldSheetApp.FieldSeparator + " " + x.Description)).ToList();

            var actionText = await DisplayActionSheet("Select Resolution Code", "Cancel", null, possibleResolutionCodes.ToArray());

            // A dismissed sheet or Cancel keeps the previous selection.
            if (actionText == null || actionText == "Cancel")
                return;

            if (actionText == "None")
                _model.ResolutionCodeId =  0;
            else
            {
                // The code is the text before the first space, so "A1 - Done" yields "A1". If no
                // code matches, FirstOrDefault gives 0.
                _model.ResolutionCodeId = _model.ResolutionCodeSearchResults
                    .Where(x => x.Code == actionText.Substring(0, actionText.IndexOf(" "))).Select(y => y.Id).FirstOrDefault();
            }
        }

        private async void cancel_Tapped(object sender, EventArgs e)
        {
            KeyboardUtility.HideKeyboard();

            // Blocks a second tap while an earlier cancel or submit is still running.
            if (_disableNavigationControls)
                return;

            _disableNavigationControls = true;

            // Confirmation is asked only when non-blank text would be lost.
            if (!string.IsNullOrWhiteSpace(_model.EnteredText))
            {
                var answer = await DisplayAlert("", "Leave this screen and lose your entered text?", "Yes", "No");

                if (!answer)
                {
                    // Clears the flag so the user can keep editing or tap again.
                    _disableNavigationControls = false;
                    return;
                }
            }

            // The callback gets false together with the current text and code, and is awaited
            // before the page is popped.
            await _callback(false, _model.EnteredText, _model.ResolutionCodeId);
            // TrySetResult does nothing if the task is already completed, instead of throwing.
            _taskCompletionSource.TrySetResult(false);

            await Navigation.PopAsync();
        }

        private async void submit_Tapped(object sender, EventArgs e)
        {
            KeyboardUtility.HideKeyboard();

            if (_disableNavigationControls)
                return;

            _disableNavigationControls = true;

            if (_model.IsTextRequired && string.IsNullOrWhiteSpace(_model.EnteredText))
            {
                await DisplayAlert("", "Text is required.", "Ok");
                // Each failed check clears the flag so the user can correct the input and submit
                // again.
                _disableNavigationControls = false;
                return;
            }

            // ResolutionCodeId 0 means "None" or nothing picked.
            if (_model.IsResolutionRequired && _model.ResolutionCodeId == 0)
            {
                await DisplayAlert("", "Resolution Code is required for Work Orders of this Activity.", "Ok");
                _disableNavigationControls = false;
                return;
            }

            await _callback(true, _model.EnteredText, _model.ResolutionCodeId);
            _taskCompletionSource.TrySetResult(true);

            await Navigation.PopAsync();
        }
    }
}
