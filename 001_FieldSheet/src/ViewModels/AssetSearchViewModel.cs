using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Utilities;

namespace FieldSheet.ViewModels
{
    /// <summary>
    /// Search text and paged server results of the asset search page. Every asset that arrives,
    /// as a first page or appended later, is also kept in AssetSearchUtilities.Assets.
    /// </summary>
    public class AssetSearchViewModel : BaseViewModel
    {
        private string _searchString = "";
        private ObservableCollection<Asset> _searchResults;
        private int _totalRowsMatchedOnServer;
        private bool _searchResultsListViewIsRefreshing;

        public AssetSearchViewModel()
        {
            // The page reads SearchResults.Count before the first search has answered.
            SearchResults = new ObservableCollection<Asset>();
        }

        public string SearchString
        {
            get => _searchString;
            set => SetProperty(ref _searchString, value);
        }

        /// <summary>
        /// 0-based number of the last page asked from the server.
        /// </summary>
        public int LastRetrievedPageNumber { get; set; }

        public ObservableCollection<Asset> SearchResults
        {
            get => _searchResults;
            set
            {
                if (_searchResults != null)
                {
                    _searchResults.CollectionChanged -= SearchResults_CollectionChanged;
                }
                SetProperty(ref _searchResults, value);
                if (_searchResults != null)
                {
                    AssetSearchUtilities.AddAssets(_searchResults);
                    _searchResults.CollectionChanged += SearchResults_CollectionChanged;
                }
            }
        }

        public int TotalRowsMatchedOnServer
        {
            get => _totalRowsMatchedOnServer;
            set => SetProperty(ref _totalRowsMatchedOnServer, value);
        }

        public bool SearchResultsListViewIsRefreshing
        {
            get => _searchResultsListViewIsRefreshing;
            set => SetProperty(ref _searchResultsListViewIsRefreshing, value);
        }

        private void SearchResults_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                AssetSearchUtilities.AddAssets(e.NewItems.OfType<Asset>());
            }
        }
    }
}
