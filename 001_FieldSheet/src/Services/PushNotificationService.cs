/*
 * Registers the device for push notifications with the server's push service once Google Play
 * Services, the stored server version and the server's own configuration all pass.
 * RegisterForPushNotifications runs those checks in that order and only then calls
 * CreateOrUpdateRegistration. That method reads the stored FCM token and the previously saved
 * registration id, sends them through PushNotificationsRegistrationProvider, and saves the id when
 * it changes. Both methods report a success flag and a message in a tuple rather than throwing.
 */
using System.Threading.Tasks;
using System;

namespace FieldSheet.Services
{
    public static class PushNotificationService
    {
        public static readonly float MinimumGalrotiaMobileVersionNumber = 2018.3f;
        /// <summary>
        /// Sent as the application id on each registration call.
        /// </summary>
        public static readonly string ApplicationID = "2";

        #region Platform-specifc members (must come before main logic)

        public static string LastPlatformRegistrationError { get; set; }
        public static string NotificationPlatform
        {
            get
            {
                // Using Google Cloud Messaging for backward compatibility.
                return "gcm";
            }
        }
        #endregion

        public static bool IsConfigurationLoaded { get; set; }
        /// <summary>
        /// Yields "True" or "False".
        /// </summary>
        public static string IsConfigurationLoadedAsString { get { return IsConfigurationLoaded.ToString() ?? ""; } }
        public static string IsConfigurationLoadedErrorMessage { get; set; }
        
        public static async Task<Tuple<bool, string>> RegisterForPushNotifications()
        {        
            // This returns an empty message, just like the version and configuration rejections
            // below, so a caller cannot tell these cases apart.
            if (IsPlayServicesAvailable() == false)
            {
                return new Tuple<bool, string>(false, "");
            }
            
            // A stored version of 2018.2 is below 2018.3, so registration stops here before any
            // network call.
            if (FieldSheetApp.FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY) < PushNotificationService.MinimumGalrotiaMobileVersionNumber)
            {
                return new Tuple<bool, string>(false, "");
            }

            try
            {
                // The provider completes this task from the proxy's completed event, and the
                // result is kept so other code can read it later.
                IsConfigurationLoaded = await PushNotificationsRegistrationProvider.IsPushConfigurationLoaded();
            }
            catch (Exception ex)
            {
                // A failure such as an unreachable service is recorded and returned, not rethrown.
                IsConfigurationLoadedErrorMessage = ex.Message;
                return new Tuple<bool, string>(false, ex.Message);
            }

            if (IsConfigurationLoaded)
            {
                return await CreateOrUpdateRegistration();
            }
            
            return new Tuple<bool, string>(false, "");
        }

        public static async Task<Tuple<bool, string>> CreateOrUpdateRegistration()
        {
            // With no stored token there is nothing to register, so the method fails without
            // calling the service.
            var fcmToken = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.PUSH_NOTIFICATIONS_FCM_TOKEN);

            if (string.IsNullOrEmpty(fcmToken))
                return new Tuple<bool, string>(false, "");

            try
            {
                var tags = new string[] { };
                // The saved id is sent along with the token and compared with the returned id
                // below to decide whether to store it.
                var existingRegistrationId = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.PUSH_NOTIFICATIONS_REGISTRATION_ID);
                
                var registrationId = await PushNotificationsRegistrationProvider.CreateOrUpdateRegistration(fcmToken, tags, existingRegistrationId);
                {
                    // The service can report errors inside the returned text, so an id is accepted
                    // only if it is non-empty, lacks "ERROR" and does not start with "-1". For
                    // example, "-1 failed" is rejected.
                    if (string.IsNullOrEmpty(registrationId) == false
                        && registrationId.Contains("ERROR") == false
                        && registrationId.StartsWith("-1") == false)
                    {
                        // The settings are written only when the server hands back a different id.
                        if (registrationId != existingRegistrationId)
                        {
                            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.PUSH_NOTIFICATIONS_REGISTRATION_ID, registrationId);
                        }
                        return new Tuple<bool, string>(true, "");
                    }
                    else
                    {
                        // The rejected text itself becomes the message, so server error text
                        // reaches the caller.
                        return new Tuple<bool, string>(false, 
                            String.IsNullOrEmpty(registrationId) ? "Returned push notification registration id is blank" : registrationId);
                    }
                }
            }
            catch (Exception ex)
            {
                return new Tuple<bool, string>(false, ex.Message);
            }
        }

        /// <summary>
        /// Anything other than Success, such as a required update, counts as unavailable.
        /// </summary>
        private static bool IsPlayServicesAvailable()
        {
            int resultCode = Android.Gms.Common.GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(Android.App.Application.Context);
            return resultCode == Android.Gms.Common.ConnectionResult.Success;
        }
    }
}
