using System;
using System.Threading.Tasks;
using Ixrolia.Xamarin.Services;
#if __ANDROID__
using GALROTIAPushServiceProxy = FieldSheet.Droid.GalrotiaMobilePushNotificationsRegistrationService.PushService;
#endif
using System.Net;
using System.Web.Services;
using FieldSheet.Services.Auth;
using FieldSheet.Utilities;

namespace FieldSheet.Services
{
    [WebServiceBindingAttribute(Name = "BasicHttpBinding_IService1", Namespace = "http://tempuri.org")]
    public class PushServiceExt : GALROTIAPushServiceProxy
    {
        protected override WebRequest GetWebRequest(Uri uri)
        {
            var request = base.GetWebRequest(uri);

            var versionNumber = FieldSheetApp.FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY);
            if(versionNumber >= IxroliaIdentityProvider.MinimumGalrotiaMobileVersionNumber)
                HttpUtilities.AddAuthorizationHeader(request);

            return request;
        }
    }

    public class PushNotificationsRegistrationProvider
    {
        private static string Url {
            get
            {                
                string galrotiaMobileWorkorderServiceUrl = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetApp.FieldSheetSettingsKeys.WebServiceURIKey);
                return galrotiaMobileWorkorderServiceUrl.Substring(0,galrotiaMobileWorkorderServiceUrl.LastIndexOf("/")) + "/PushService.svc";
            }
        }
        public static Task<bool> IsPushConfigurationLoaded()
        {
            var proxy = new PushServiceExt();
            proxy.Url = Url;

            var tcs = new TaskCompletionSource<bool>();

            proxy.IsPushConfigurationLoadedCompleted += (s, e) => 
            {
                 if (e.Error != null) tcs.TrySetException(e.Error);
                 else tcs.TrySetResult(e.IsPushConfigurationLoadedResult);
            };

            proxy.IsPushConfigurationLoadedAsync();
            return tcs.Task;
        }
        public static Task<string> CreateOrUpdateRegistration(string handle, string[] tags, string existingRegistrationId = null)
        {
            var proxy = new PushServiceExt();
            proxy.Url = Url;

            var tcs = new TaskCompletionSource<string>();
            proxy.CreateOrUpdateRegistrationCompleted += (s, e) =>
            {
                if (e.Error != null) tcs.TrySetException(e.Error);
                else tcs.TrySetResult(e.Result);
            };

            proxy.CreateOrUpdateRegistrationAsync(PushNotificationService.ApplicationID, PushNotificationService.NotificationPlatform,
                                                    handle, tags, existingRegistrationId);

            return tcs.Task;
            
        }

    }
}
