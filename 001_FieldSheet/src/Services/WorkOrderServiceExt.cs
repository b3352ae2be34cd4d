/*
 * Wraps the WorkOrderService proxy so each outgoing request gets an authorization header, but only
 * when the stored server version is at least the identity provider's minimum. Older servers
 * receive requests exactly as the base proxy builds them.
 */
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Services.Auth;
using FieldSheet.Utilities;
using System;
using System.Net;
using System.Web.Services;

namespace FieldSheet.Services
{
    [WebServiceBindingAttribute(Name = "BasicHttpBinding_IService1", Namespace = "http://tempuri.org")]
    public class WorkOrderServiceExt : WorkOrderService
    {
        protected override WebRequest GetWebRequest(Uri uri)
        {
            var request = base.GetWebRequest(uri);

            var versionNumber = FieldSheetApp.FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY);
            if (versionNumber >= IxroliaIdentityProvider.MinimumGalrotiaMobileVersionNumber)
                 HttpUtilities.AddAuthorizationHeader(request);

            return request;
        }
    }
}
