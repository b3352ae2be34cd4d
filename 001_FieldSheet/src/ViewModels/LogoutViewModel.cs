/*
 * Exposes one bindable end-session URL string, which starts empty and raises a change notification
 * on each assignment, even when the value is unchanged.
 */
namespace FieldSheet.ViewModels
{
    public class LogoutViewModel : BaseViewModel
    {
        #region Member Variables

        private string _endSessionUrl = "";

        #endregion




        #region Properties

        public string EndSessionUrl
        {
            get { return _endSessionUrl; }
            set
            {
                _endSessionUrl = value;
                NotifyPropertyChanged("EndSessionUrl");

            }
        }

        #endregion





        #region Constructor
        public LogoutViewModel()
        {

        }

        #endregion
    }
}
