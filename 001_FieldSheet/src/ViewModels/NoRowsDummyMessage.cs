/*
 * Wraps one message string as a view model whose setter calls NotifyPropertyChanged, including
 * during construction.
 */
namespace FieldSheet.ViewModels
{
    public class NoRowsDummyMessage : BaseViewModel
    {
        private string _message;

        public NoRowsDummyMessage(string message)
        {
            this.Message = message;
        }

        public string Message
        {
            get
            {
                return _message;
            }

            set
            {
                this._message = value;
                // Fires on every assignment, even when the value is unchanged.
                NotifyPropertyChanged("Message");
            }
        }
    }
}
