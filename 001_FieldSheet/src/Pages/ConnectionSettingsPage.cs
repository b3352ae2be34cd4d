/*
 * Specializes the shared connection settings page so that, before a new service URL is saved, the
 * user must confirm discarding any work order actions still waiting to upload.
 */
using System;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using FieldSheet.Services;
using Ixrolia.Xamarin;
using Ixrolia.Xamarin.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FieldSheet.Pages
{
    public class ConnectionSettingsPage : Ixrolia.Xamarin.Pages.ConnectionSettingsPage
    {
        public ConnectionSettingsPage()
            : base("WorkOrderService.svc")
        {
        }

        protected override async Task<bool> PromptBeforeSavingUrl()
        {
            var tcs = new TaskCompletionSource<bool>();

            // With no pending uploads the change goes ahead without asking.
            if (DataCache.AnyPendingUploads())
            {
                if (!await DisplayAlert("", "There are pending work order actions that haven't been uploaded yet to the current Url. Changing the Url will discard these pending actions. This change cannot be undone. Proceed?", "Yes", "No"))
                {
                    // A "No" answer keeps the current URL and points the user to where pending
                    // actions can be reviewed.
                    await DisplayAlert("", "The \"Pending Offline Activity\" screen is accessed via the \"...\" menu on the home screen", "OK");
                    return false;
                }
            }

            return true;
        }

        public override void ConfigurePageTitle()
        {
            BasePage.ConfigurePageTitle(this);
        }
    }
}
