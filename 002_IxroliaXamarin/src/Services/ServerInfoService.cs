using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Ixrolia.Xamarin.Android.GalrotiaMobileInfoService;
using Ixrolia.Xamarin.Models;

namespace Ixrolia.Xamarin.Services
{
    /// <summary>
    /// Asks the server which Galrotia Mobile version it runs, through its info service, which sits
    /// next to the app's web service (same folder, InfoService.svc).
    /// </summary>
    public class ServerInfoService
    {
        public const string InfoServiceEndPointName = "InfoService.svc";

        static readonly ServerInfoService _instance = new ServerInfoService();

        /// <summary>
        /// "&lt;major&gt;.&lt;minor&gt;[.&lt;build&gt;...] (&lt;yyyy-MM-dd&gt;)", e.g. "2020.4.1187 (2020-11-16)".
        /// </summary>
        static readonly Regex VersionInfoPattern = new Regex(@"^\s*(\d+\.\d+)\S*\s*\((\d{4}-\d{2}-\d{2})\)");

        public static ServerInfoService Instance()
        {
            return _instance;
        }

        /// <summary>
        /// Reads the version of the server whose web service answers at webServiceUrl (the
        /// address of one of its .svc endpoints). Network errors, SOAP faults and version text it
        /// cannot read end the task with that exception.
        /// </summary>
        public Task<GalrotiaMobileVersion> GetGalrotiaMobileVersion(string webServiceUrl)
        {
            if (string.IsNullOrWhiteSpace(webServiceUrl) || webServiceUrl.LastIndexOf("/") < 0)
            {
                throw new ArgumentException($"Not a web service address: \"{webServiceUrl}\".", nameof(webServiceUrl));
            }
            var tcs = new TaskCompletionSource<GalrotiaMobileVersion>();
            var proxy = new InfoService
            {
                Url = webServiceUrl.Substring(0, webServiceUrl.LastIndexOf("/")) + "/" + InfoServiceEndPointName
            };
            proxy.GetVersionInfoCompleted += (sender, e) =>
            {
                proxy.Dispose();
                if (e.Error != null)
                {
                    tcs.TrySetException(e.Error);
                }
                else if (e.Cancelled)
                {
                    tcs.TrySetCanceled();
                }
                else
                {
                    try
                    {
                        tcs.TrySetResult(ParseVersionInfo(e.Result));
                    }
                    catch (Exception ex)
                    {
                        tcs.TrySetException(ex);
                    }
                }
            };
            proxy.GetVersionInfoAsync();
            return tcs.Task;
        }

        static GalrotiaMobileVersion ParseVersionInfo(string versionInfo)
        {
            var match = VersionInfoPattern.Match(versionInfo ?? "");
            if (!match.Success)
            {
                throw new FormatException($"The server reported an unreadable version: \"{versionInfo}\".");
            }
            return new GalrotiaMobileVersion
            {
                RawText = versionInfo.Trim(),
                VersionNumber = float.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture),
                BuildDate = DateTime.ParseExact(match.Groups[2].Value, "yyyy-MM-dd", CultureInfo.InvariantCulture)
            };
        }
    }
}
