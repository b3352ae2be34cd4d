using System;

namespace Ixrolia.Xamarin.Models
{
    /// <summary>
    /// The server's version as its info service reports it: the text as shown to the user, the
    /// version number as "major.minor" (e.g. 2020.4) and the build date.
    /// </summary>
    public class GalrotiaMobileVersion
    {
        public string RawText { get; set; }
        public DateTime BuildDate { get; set; }
        public float VersionNumber { get; set; }
    }
}
