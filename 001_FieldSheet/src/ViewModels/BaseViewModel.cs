using Ixrolia.Xamarin.Models;

namespace FieldSheet.ViewModels
{
    /// <summary>
    /// Base of the app's view models: change notification comes from NotifyPropertyChangedBase,
    /// and every page shows its busy overlay while ShowActivityIndicator is true.
    /// </summary>
    public class BaseViewModel : NotifyPropertyChangedBase
    {
        private bool _showActivityIndicator;

        /// <summary>
        /// BaseContentPage binds its busy overlay to this name on the page's binding context, so
        /// the change must be raised.
        /// </summary>
        public bool ShowActivityIndicator
        {
            get => _showActivityIndicator;
            set => SetProperty(ref _showActivityIndicator, value);
        }
    }
}
