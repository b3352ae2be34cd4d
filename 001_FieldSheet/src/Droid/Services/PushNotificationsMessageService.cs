/*
 * Shows each incoming Firebase push notification as an in-app alert dialog. Nothing happens when
 * Google Play Services is unavailable or when the message has no notification payload. The dialog
 * is built on the main looper, owned by the activity in the foreground, and closed with its OK
 * button.
 */
using Firebase.Messaging;
using System.Diagnostics;
using Android.App;
using Android.Content;
using Android.OS;
using FieldSheet.Services;

namespace FieldSheet.Droid.Services
{
    [Service(Exported = true)]
    [IntentFilter(new []{"com.google.firebase.MESSAGING_EVENT"})]
    public class PushNotificationsMessageService : FirebaseMessagingService
    {
        /// <summary>
        /// Called when a new push message is received.
        /// </summary>
        /// <param name="message">Message.</param>
        public override void OnMessageReceived(RemoteMessage message)
        {
            
            if(IsPlayServicesAvailable())
            { 
                RemoteMessage.Notification notification = message.GetNotification();
                // Data-only messages have no notification part and are dropped here without any
                // UI.
                if(notification == null)
                {
                    return;
                }
                // Firebase delivers this callback off the UI thread. Posting to the main looper
                // makes the dialog get created and shown on the UI thread.
                using (var h = new Handler(Looper.MainLooper))
                {
                    h.Post(() =>
                    {
                        // The dialog is attached to whichever activity the CurrentActivity plugin
                        // reports as the one currently in use.
                        var alertDialogBuilder = new AlertDialog.Builder(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);
                        var alertDialog = alertDialogBuilder.Create();
                        // The title is set only when it has text. The body is always set, even
                        // when it is empty.
                        if (!string.IsNullOrEmpty(notification.Title))
                        {
                            alertDialog.SetTitle(notification.Title);
                        }
                        alertDialog.SetMessage(notification.Body);
                        alertDialog.SetButton("OK", (c, ev) =>
                        {
                            alertDialog.Hide();
                        });
                        alertDialog.Window.SetType(Android.Views.WindowManagerTypes.ApplicationPanel);
                        alertDialog.Show();
                        return;
                    });
                }
            }
        }

        /// <summary>
        /// Checks if Google Play Services are available on the device.
        /// </summary>
        /// <returns><c>true</c>, if play services available was ised, <c>false</c> otherwise.</returns>
        bool IsPlayServicesAvailable()
        {
            var resultCode = Android.Gms.Common.GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(Android.App.Application.Context);
            // Any result other than Success counts as unavailable, and the caller then ignores the
            // message.
            return resultCode == Android.Gms.Common.ConnectionResult.Success;
        }
    }
}
