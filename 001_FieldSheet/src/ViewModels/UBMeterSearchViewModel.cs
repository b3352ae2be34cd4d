using System.Collections.Generic;
using System.Collections.ObjectModel;
using FieldSheet.Models;
using FieldSheet.Models.WorkOrderDeep;

namespace FieldSheet.ViewModels
{
    /// <summary>
    /// Search state of the UB meter search page. AllSearchResults holds every meter matching the
    /// search; SearchResults holds the pages of it shown so far.
    /// </summary>
    public class UBMeterSearchViewModel : BaseViewModel
    {
        private string _searchString = "";
        private bool _isLoadingAllAvailableMeters;
        private List<UBAvailableMeter> _allSearchResults;
        private ObservableCollection<UBAvailableMeter> _searchResults = new ObservableCollection<UBAvailableMeter>();
        private bool _searchResultsListViewIsRefreshing;

        public string SearchString
        {
            get => _searchString;
            set => SetProperty(ref _searchString, value);
        }

        /// <summary>
        /// True for the first search when the page was opened with a meter's serial number.
        /// </summary>
        public bool IsExactSerialNumberSearch { get; set; }

        public bool IsLoadingAllAvailableMeters
        {
            get => _isLoadingAllAvailableMeters;
            set => SetProperty(ref _isLoadingAllAvailableMeters, value);
        }

        /// <summary>
        /// Which slot of the service the chosen meter goes into; handed back to the caller.
        /// </summary>
        public UBWorkOrderServiceMeter.ReadOrOtherEnum ReadOrOther { get; set; }

        /// <summary>
        /// Null until the page has loaded the available meters for the first time.
        /// </summary>
        public List<UBAvailableMeter> AllSearchResults
        {
            get => _allSearchResults;
            set
            {
                _allSearchResults = value;
                NotifyPropertyChanged(nameof(AllSearchResults));
                NotifyPropertyChanged(nameof(TotalMatchingRowsCount));
            }
        }

        public ObservableCollection<UBAvailableMeter> SearchResults
        {
            get => _searchResults;
            set => SetProperty(ref _searchResults, value);
        }

        /// <summary>
        /// 0-based number of the last page of 100 rows moved into SearchResults.
        /// </summary>
        public int LastRetrievedPageNumber { get; set; }

        public bool SearchResultsListViewIsRefreshing
        {
            get => _searchResultsListViewIsRefreshing;
            set => SetProperty(ref _searchResultsListViewIsRefreshing, value);
        }

        public int TotalMatchingRowsCount => _allSearchResults?.Count ?? 0;
    }
}
