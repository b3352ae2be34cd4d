/*
 * Saves each non-empty Firebase Cloud Messaging token that Firebase issues into the app's settings
 * under the push-token key.
 */
using Android.App;
using Firebase.Iid;
using FieldSheet.Services;

namespace FieldSheet.Droid.Services
{
    [Service(Exported = true)]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class PushNotificationTokenService : FirebaseInstanceIdService
    {
        /// <summary>
        /// Called when a new refreshed FCM-Token is issued.
        /// </summary>
        public override void OnTokenRefresh()
        {
            // Because a null or empty token is skipped, a token stored earlier is never
            // overwritten with a blank value.
            if (!string.IsNullOrEmpty(FirebaseInstanceId.Instance.Token))
            {
                FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.PUSH_NOTIFICATIONS_FCM_TOKEN, FirebaseInstanceId.Instance.Token);
            }
        }
    }
}
