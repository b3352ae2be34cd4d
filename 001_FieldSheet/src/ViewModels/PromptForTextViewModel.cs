using FieldSheet.Models;
using FieldSheet.Services;
using System;
using System.Collections.ObjectModel;

namespace FieldSheet.ViewModels
{
    /// <summary>
    /// Only EnteredText, ResolutionCodeId and the search results notify on change; the other
    /// settable members must be set before binding.
    /// </summary>
    class PromptForTextViewModel : BaseViewModel
    {
        #region Member Variables
        private string _enteredText = string.Empty;

        /// <summary>
        /// Set this to > 0 to ask the user to select a resolution code.
        /// </summary>
        private int _resolutionCodeId;

        private ObservableCollection<ResolutionCode> _resolutionCodeSearchResults = new ObservableCollection<ResolutionCode>();

        /// <summary>
        /// Maximum number of characters that the user can enter in for text.
        /// Defaults to 256 characters.
        /// </summary>
        public int MaxEnteredTextLength { get; set; } = 256;

        #endregion




        public bool IsTextRequired { get; set; }

        public bool IsResolutionRequired { get; set; }

        public bool PromptForResolutionCode { get; set; }

        public string RequiredOrOptionalText
        {
            get
            {
                // IsTextRequired does not notify, so this label is fixed by whatever value it held
                // when first read.
                if (IsTextRequired)
                    return "Required";
                return "Optional";
            }
        }

        public string RequiredOrOptionalResolution
        {
            get
            {
                if (IsResolutionRequired)
                    return "Required";
                return "Optional";
            }
        }

        public string PromptText { get; set; }

        public string EnteredText
        {
            get => _enteredText;
            set
            {
                _enteredText = value;
                NotifyPropertyChanged("EnteredText");
            }
        }

        public int ResolutionCodeId
        {
            get => _resolutionCodeId;
            set
            {
                _resolutionCodeId = value;
                // Only the derived display text is announced; a view bound to ResolutionCodeId
                // itself is not told it changed.
                NotifyPropertyChanged("ResolutionCodeAndDescription");
            }
        }

        public string ResolutionCodeAndDescription
        {
            get
            {
                // Zero means no code is selected and skips the cache lookup.
                if (_resolutionCodeId == 0)
                    return "None";
                // A nonzero id that is not in DataCache.ResolutionCodes is shown as no selection.
                var match = DataCache.ResolutionCodes.Find(x => x.Id == _resolutionCodeId);
                if (match == null)
                    return "None";
                var code = match.Code;
                // Both values come from one matching entry.
                var description = match.Description;
                return String.Format("{0} {1} {2}", code, FieldSheetApp.FieldSeparator, description); ;
            }
        }

        public ObservableCollection<ResolutionCode> ResolutionCodeSearchResults
        {
            get => _resolutionCodeSearchResults;
            set=> SetProperty(ref _resolutionCodeSearchResults, value, "ResolutionCodeSearchResults");
        }

        /// <summary>
        /// Activity ID needed for retrieving valid resolution codes
        /// </summary>
        public int ActivityId { get; set; }
    }
}
