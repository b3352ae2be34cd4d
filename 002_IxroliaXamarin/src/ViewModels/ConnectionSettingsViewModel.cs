using Ixrolia.Xamarin.Models;

namespace Ixrolia.Xamarin.ViewModels
{
    /// <summary>
    /// State of the connection settings page: the address being edited and the results of testing
    /// it.
    /// </summary>
    public class ConnectionSettingsViewModel : NotifyPropertyChangedBase
    {
        string _url;
        string _webServiceEndPointFixedName;
        bool _isDirty;
        bool _showActivityIndicator;
        bool _connectionTestPerformed;
        bool _connectionTestResults;
        string _galrotiaMobileBuildNumber;
        string _galrotiaMobileBuildNumberRetrieveError;

        /// <summary>
        /// Any change of the address marks the model dirty.
        /// </summary>
        public string Url
        {
            get { return _url; }
            set
            {
                // IsDirty is set only when SetProperty returns true, so assigning the same address
                // leaves it alone. This class never clears IsDirty. Filling Url from saved
                // settings into a new model therefore leaves IsDirty true until it is set back to
                // false.
                if (SetProperty(ref _url, value))
                {
                    IsDirty = true;
                }
            }
        }

        public string WebServiceEndPointFixedName
        {
            get { return _webServiceEndPointFixedName; }
            set { SetProperty(ref _webServiceEndPointFixedName, value); }
        }

        public bool IsDirty
        {
            get { return _isDirty; }
            set { SetProperty(ref _isDirty, value); }
        }

        public bool ShowActivityIndicator
        {
            get { return _showActivityIndicator; }
            set { SetProperty(ref _showActivityIndicator, value); }
        }

        /// <summary>
        /// Both flags start false, so a false ConnectionTestResults on its own cannot tell a failed
        /// test from one not yet run. Read it together with ConnectionTestPerformed.
        /// </summary>
        public bool ConnectionTestPerformed
        {
            get { return _connectionTestPerformed; }
            set { SetProperty(ref _connectionTestPerformed, value); }
        }

        public bool ConnectionTestResults
        {
            get { return _connectionTestResults; }
            set { SetProperty(ref _connectionTestResults, value); }
        }

        public string GalrotiaMobileBuildNumber
        {
            get { return _galrotiaMobileBuildNumber; }
            set { SetProperty(ref _galrotiaMobileBuildNumber, value); }
        }

        public string GalrotiaMobileBuildNumberRetrieveError
        {
            get { return _galrotiaMobileBuildNumberRetrieveError; }
            set { SetProperty(ref _galrotiaMobileBuildNumberRetrieveError, value); }
        }
    }
}
