/*
 * Backs a settings screen: the work-order retrieval count is snapped down to a multiple of 10 and
 * clamped to 10–300 before being stored, and any assignment marks the model dirty. The web service
 * URL is read through FieldSheetApp's settings on every get rather than cached. Other properties
 * are plain bindable values raised through SetProperty.
 */
using FieldSheet.Services;

namespace FieldSheet.ViewModels
{
    public class SettingsViewModel : BaseViewModel
    {
        #region Constants
        public const int WORK_ORDERS_TO_RETRIEVE_LOWER_LIMIT = 10;
        public const int WORK_ORDERS_TO_RETRIEVE_UPPER_LIMIT = 300;
        public const int WORK_ORDERS_TO_RETRIEVE_GRANULARITY = 10;
        #endregion



        
        #region Member Variables
        private int _maxWorkOrdersToRetrieve = Services.FieldSheetSettingsKeys.MAX_SEARCH_ROWS_TO_RETRIEVE_DEFAULT;
        private string _galrotiaMobileBuildNumber;
        private bool _isWebServiceURLExpanded;
        public int _baselineFontSize = 12;
        #endregion



        #region Properties
        /// <summary>
        /// Instance wrappers over the constants, used by the MaxWorkOrdersToRetrieve setter for
        /// clamping.
        /// </summary>
        public int WorkOrdersToRetrieveSliderLowerLimit { get { return WORK_ORDERS_TO_RETRIEVE_LOWER_LIMIT; } }
        public int WorkOrdersToRetrieveSliderUpperLimit { get { return WORK_ORDERS_TO_RETRIEVE_UPPER_LIMIT; } }

        public int MaxWorkOrdersToRetrieve
        {
            get => _maxWorkOrdersToRetrieve;
            set
            {
                // Integer division truncates toward zero: 157 becomes 150, and -5 becomes 0, which
                // the clamp then raises to 10.
                var newValue = value;

                //Round down to the granularity
                if(newValue % WORK_ORDERS_TO_RETRIEVE_GRANULARITY != 0)
                {
                    newValue = (newValue / WORK_ORDERS_TO_RETRIEVE_GRANULARITY) * WORK_ORDERS_TO_RETRIEVE_GRANULARITY;
                }

                // Clamping after rounding keeps the stored value a multiple of 10, since both
                // limits are; 350 becomes 300.
                if (newValue < WorkOrdersToRetrieveSliderLowerLimit)
                    _maxWorkOrdersToRetrieve = WorkOrdersToRetrieveSliderLowerLimit;
                else if (newValue > WorkOrdersToRetrieveSliderUpperLimit)
                    _maxWorkOrdersToRetrieve = WorkOrdersToRetrieveSliderUpperLimit;
                else
                    _maxWorkOrdersToRetrieve = newValue;

                // Set on every assignment, even when the resulting value equals the old one.
                IsDirty = true;
                NotifyPropertyChanged("MaxWorkOrdersToRetrieve");
            }
        }

        public string GalrotiaMobileBuildNumber
        {
            get => _galrotiaMobileBuildNumber;
            set =>SetProperty(ref _galrotiaMobileBuildNumber, value, "GalrotiaMobileBuildNumber");
        }

        public string WebServiceURL
        {
            // No backing field and no notification; each read queries the settings store for the
            // current value.
            get => FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetApp.FieldSheetSettingsKeys.WebServiceURIKey);
        }

        public bool IsWebServiceURLExpanded
        {
            get => _isWebServiceURLExpanded;
            set => SetProperty(ref _isWebServiceURLExpanded, value, "IsWebServiceURLExpanded");
        }

        /// <summary>
        /// Indicates whether there are pending changes that have not been saved.
        /// </summary>
        public bool IsDirty { get; set; }

        public int BaselineFontSize
        {
            get => _baselineFontSize;
            set => SetProperty(ref _baselineFontSize, value, "BaselineFontSize");
        }

        #endregion
    }
}
