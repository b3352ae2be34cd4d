/*
 * Holds the login form state as bindable properties and derives a waiting-for-authentication
 * indicator from two inputs: the in-progress flag and a poll counter. Setting either input raises
 * change notifications for the derived properties that read it, so views bound to those computed
 * getters refresh. Nothing here advances the counter or runs the login; callers set these
 * properties.
 */
using System;
using System.Threading.Tasks;

namespace FieldSheet.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        #region Member Variables
        private string _username = "";
        private string _password = "";
        private bool _rememberMe;
        private bool _initialLoadComplete;
        private bool _loginAttemptInProgress;


        /// <summary>
        /// Timeout value in seconds after which we'll stop waiting for login results.
        /// The idea here is that failed logins often take a long time for the webserver to return to us.
        /// </summary>
        public const int MaxSecondsToWaitForLoginToComplete = 15;
        /// <summary>
        /// Compared against SecondsToWaitBeforeShowingWaitingForAuthMessage and used to compute the
        /// countdown shown in WaitingForAuthResultsMessage.
        /// </summary>
        private int _loginAttemptPollCounter;
        private const int SecondsToWaitBeforeShowingWaitingForAuthMessage = 5;


        private bool _showPreIxroliaIDFields;
        public TaskCompletionSource<bool> TaskCompletionSource { get; set; }
        #endregion


        #region Properties
        public string Username
        {
            get => _username;
            set { _username = value; NotifyPropertyChanged("Username"); }
        }

        public string Password
        {
            get => _password;
            set { _password = value; NotifyPropertyChanged("Password"); }
        }

        public bool RememberMe
        {
            get => _rememberMe;
            set { _rememberMe = value; NotifyPropertyChanged("RememberMe"); }
        }

        public bool InitialLoadComplete
        {
            get { return _initialLoadComplete; }
            set => SetProperty(ref _initialLoadComplete, value, "InitialLoadComplete");
        }

        public bool LoginAttemptInProgress
        {
            get { return _loginAttemptInProgress; }
            set
            {
                SetProperty(ref _loginAttemptInProgress, value, "LoginAttemptInProgress");
                // DoShowWaitingForAuthResults has no setter and reads this flag, so its
                // notification must be raised here or bound views keep the old value.
                NotifyPropertyChanged("DoShowWaitingForAuthResults");
                
            }
        }

        public int LoginAttemptPollCounter
        {
            get { return _loginAttemptPollCounter; }
            set
            {
                SetProperty(ref _loginAttemptPollCounter, value, "LoginAttemptPollCounter");
                NotifyPropertyChanged("DoShowWaitingForAuthResults");
                // Both computed properties read the counter, so each is notified on every change.
                NotifyPropertyChanged("WaitingForAuthResultsMessage");
            }
        }

        public bool DoShowWaitingForAuthResults
        {
            get
            {
                // True only while an attempt is in progress and the counter has reached 5; a
                // counter of 4 gives false.
                if(_loginAttemptInProgress == true && _loginAttemptPollCounter >= SecondsToWaitBeforeShowingWaitingForAuthMessage) return true;
                return false;

            }
        }

        public string WaitingForAuthResultsMessage
        {
            get
            {
                // This is the same condition as DoShowWaitingForAuthResults. The countdown is 15
                // minus (counter minus 1), so a counter of 5 shows 11 and 16 shows 0. Outside the
                // condition the message is empty.
                if (_loginAttemptInProgress == true && _loginAttemptPollCounter >= SecondsToWaitBeforeShowingWaitingForAuthMessage)
                    return String.Format("Waiting for authentication response... {0}", MaxSecondsToWaitForLoginToComplete - (LoginAttemptPollCounter-1));
                return "";
            }
        }

        public bool ShowPreIxroliaIDFields
        {
            get => _showPreIxroliaIDFields;
            set { SetProperty(ref _showPreIxroliaIDFields, value, "ShowPreIxroliaIDFields"); }
        }
        #endregion




        public LoginViewModel()
        {

        }
    }
}
