/*
 * Lets the user pick one assignee of a single kind (employee, vendor, crew, custom or utility
 * billing) by filtering that kind's in-memory list as they type. The constructor builds a view
 * model for the given kind and department code, binds it to the page content, and keeps a
 * caller-supplied callback and TaskCompletionSource. Each text change rebuilds the result
 * collection for the active kind only. Tapping a result or cancel awaits the callback, completes
 * the TaskCompletionSource (true for a pick, false for cancel) and then pops the page, and a flag
 * stops repeated taps from running this twice.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using System.Collections.ObjectModel;
using Ixrolia.Xamarin.CustomControls;
using static FieldSheet.Utilities.AssigneeSearchUtilities;
using FieldSheet.ViewModels;
using FieldSheet.Models;

namespace FieldSheet.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssigneeSearchPage : BasePage
    {
        #region Class-Level Variables
        /// <summary>
        /// Set on the first OnAppearing, so later appearances (for example after returning from
        /// another page) skip the rest of that method.
        /// </summary>
        private bool _isPageLoaded;
        private AssigneeSearchPageViewModel _model;
        /// <summary>
        /// The caller awaits this to learn whether a result was picked. It is completed with
        /// TrySetResult, so only the first completion counts.
        /// </summary>
        private TaskCompletionSource<bool> _taskCompletionSource;
        /// <summary>
        /// Invoked as (true, 0) on cancel and as (false, selected Id) on a tap. It is awaited
        /// before the TaskCompletionSource is completed and before the page is popped.
        /// </summary>
        private Func<bool, int, Task<object>> _callback;
        /// <summary>
        /// Set by the first cancel or result tap and never cleared, so the page handles at most one
        /// closing action.
        /// </summary>
        private bool _disableNavigationControls;
        #endregion

        #region Constructors
        public AssigneeSearchPage(TaskCompletionSource<bool> taskCompletionSource, AssigneeTypeEnum assigneeType, string departmentCode,
                                  Func<bool, int, Task<object>> callback)
                                : base(false, false, true)
        {
            InitializeComponent();
            // All five result lists get the same kind of template, because every search fills its
            // list with SearchResult items that carry a prebuilt NameAndNumber string.
            employeeSearchResultsListView.ItemTemplate = CreateNameAndNumberItemTemplate();
            vendorSearchResultsCountListView.ItemTemplate = CreateNameAndNumberItemTemplate();
            crewSearchResultsListView.ItemTemplate = CreateNameAndNumberItemTemplate();
            customAssigneeSearchResultsListView.ItemTemplate = CreateNameAndNumberItemTemplate();
            utilityBillingAssigneeSearchResultsListView.ItemTemplate = CreateNameAndNumberItemTemplate();

            // The assignee kind chosen here decides which list and which results property
            // SearchAssignees works on for the life of the page.
            _model = new AssigneeSearchPageViewModel(assigneeType, departmentCode);
            // The binding is set on Content, not on the page itself.
            this.Content.BindingContext = _model;
            _callback = callback;
            _taskCompletionSource = taskCompletionSource;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Prefixes each message with the class name so this page's entries can be told apart in
        /// the shared diagnostic output.
        /// </summary>
        private void WriteDiagnosticMessage(string message)
        {
            FieldSheetApp.WriteDiagnostic($"{nameof(AssigneeSearchPage)}: {message}");
        }

        protected override async void OnAppearing()
        {
            WriteDiagnosticMessage($"OnAppearing(): enter. _isPageLoaded = {_isPageLoaded}");
            base.OnAppearing();

            if (_isPageLoaded)
                return;

            _isPageLoaded = true;
        }
        #endregion

        #region Private Methods - Search
        /// <summary>
        /// Upper-cases the text once and does a case-insensitive substring match against fields
        /// that depend on the assignee kind, sorting the matches. An empty or null search returns
        /// the whole list unsorted, in source order. Each branch assigns a new ObservableCollection
        /// to the matching results property instead of changing the old one. For example, searching
        /// "12" for employees matches numbers 123 and 512 and shows "(123) Ann Lee".
        /// </summary>
        private async void SearchAssignees(string searchString)
        {
            // A null NewTextValue becomes an empty string, so ToUpper cannot throw and the empty
            // case returns the full list.
            string searchStringUppered = (searchString ?? string.Empty).ToUpper();

            if (_model.AssigneeType == AssigneeTypeEnum.Employee)
            {
                IEnumerable<AssigneeSearchPageViewModel.SearchResult> searchResults;

                if (!string.IsNullOrEmpty(searchStringUppered))
                {
                    // Number is turned into a string, so typed digits match any part of the
                    // number, while names match any substring. For example, "ANN" matches the
                    // first name "Joanne".
                    searchResults = _model.EmployeeList
                                            .Where(x => x.FirstName.ToUpper().Contains(searchStringUppered) ||
                                                        x.LastName.ToUpper().Contains(searchStringUppered) ||
                                                        x.Number.ToString().ToUpper().Contains(searchStringUppered))
                                            .OrderBy(y => y.Number)
                                                .Select(z => new AssigneeSearchPageViewModel.SearchResult
                                                {
                                                    Id = z.Id,
                                                    NameAndNumber = $"({z.Number}) {z.FirstName} {z.LastName}",
                                                });
                }
                else
                {
                    // No OrderBy here, so an empty search lists employees in the order
                    // EmployeeList holds them, not by number.
                    searchResults = _model.EmployeeList.Select(z =>
                                                                new AssigneeSearchPageViewModel.SearchResult
                                                                {
                                                                    Id = z.Id,
                                                                    NameAndNumber = $"({z.Number}) {z.FirstName} {z.LastName}",
                                                                });
                }

                // The LINQ query is deferred. Building the collection here runs it right away
                // against the current EmployeeList.
                _model.EmployeeSearchResults = new ObservableCollection<AssigneeSearchPageViewModel.SearchResult>(searchResults);
            }
            else if (_model.AssigneeType == AssigneeTypeEnum.Vendor)
            {
                IEnumerable<AssigneeSearchPageViewModel.SearchResult> searchResults;

                if (!string.IsNullOrEmpty(searchStringUppered))
                {
                    // Vendors match on name or number and show as "(Number) Name".
                    searchResults = _model.VendorList
                                            .Where(x => x.Name.ToUpper().Contains(searchStringUppered) ||
                                                        x.Number.ToString().ToUpper().Contains(searchStringUppered))
                                            .OrderBy(y => y.Number)
                                                .Select(z => new AssigneeSearchPageViewModel.SearchResult
                                                {
                                                    Id = z.Id,
                                                    NameAndNumber = $"({z.Number}) {z.Name}",
                                                });
                }
                else
                {
                    searchResults = _model.VendorList.Select(z =>
                                                                new AssigneeSearchPageViewModel.SearchResult
                                                                {
                                                                    Id = z.Id,
                                                                    NameAndNumber = $"({z.Number}) {z.Name}",
                                                                });
                }

                _model.VendorSearchResults = new ObservableCollection<AssigneeSearchPageViewModel.SearchResult>(searchResults);
            }
            else if (_model.AssigneeType == AssigneeTypeEnum.Crew)
            {
                IEnumerable<AssigneeSearchPageViewModel.SearchResult> searchResults;

                if (!string.IsNullOrEmpty(searchStringUppered))
                {
                    // Crews have no number: matching, sorting and display use Name alone.
                    searchResults = _model.CrewList
                                            .Where(x => x.Name.ToUpper().Contains(searchStringUppered))
                                            .OrderBy(y => y.Name)
                                                .Select(z => new AssigneeSearchPageViewModel.SearchResult
                                                {
                                                    Id = z.Id,
                                                    NameAndNumber = z.Name,
                                                });
                }
                else
                {
                    searchResults = _model.CrewList.Select(z =>
                                                                new AssigneeSearchPageViewModel.SearchResult
                                                                {
                                                                    Id = z.Id,
                                                                    NameAndNumber = z.Name,
                                                                });
                }

                _model.CrewSearchResults = new ObservableCollection<AssigneeSearchPageViewModel.SearchResult>(searchResults);
            }
            else if (_model.AssigneeType == AssigneeTypeEnum.Custom)
            {
                IEnumerable<AssigneeSearchPageViewModel.SearchResult> searchResults;

                if (!string.IsNullOrEmpty(searchStringUppered))
                {
                    // Custom assignees behave like crews: Name only for matching, sorting and
                    // display.
                    searchResults = _model.CustomAssigneeList
                                            .Where(x => x.Name.ToUpper().Contains(searchStringUppered))
                                            .OrderBy(y => y.Name)
                                            .Select(z => new AssigneeSearchPageViewModel.SearchResult
                                            {
                                                Id = z.Id,
                                                NameAndNumber = z.Name,
                                            });
                }
                else
                {
                    searchResults = _model.CustomAssigneeList.Select(z =>
                                                                        new AssigneeSearchPageViewModel.SearchResult
                                                                        {
                                                                            Id = z.Id,
                                                                            NameAndNumber = z.Name,
                                                                        });
                }

                _model.CustomAssigneeSearchResults = new ObservableCollection<AssigneeSearchPageViewModel.SearchResult>(searchResults);
            }
            else if (_model.AssigneeType == AssigneeTypeEnum.UtilityBillingAssignee)
            {
                IEnumerable<AssigneeSearchPageViewModel.SearchResult> searchResults;

                if (!string.IsNullOrEmpty(searchStringUppered))
                {
                    // Utility billing entries match on code or description, are sorted by code,
                    // and show as "(Code) Description".
                    searchResults = _model.UtilityBillingAssigneeList
                                            .Where(x => x.Code.ToUpper().Contains(searchStringUppered) ||
                                                        x.Description.ToUpper().Contains(searchStringUppered))
                                            .OrderBy(y => y.Code)
                                            .Select(z => new AssigneeSearchPageViewModel.SearchResult
                                            {
                                                Id = z.Id,
                                                NameAndNumber = $"({z.Code}) {z.Description}",
                                            });
                }
                else
                {
                    searchResults = _model.UtilityBillingAssigneeList.Select(z =>
                                                                                new AssigneeSearchPageViewModel.SearchResult
                                                                                {
                                                                                    Id = z.Id,
                                                                                    NameAndNumber = $"({z.Code}) {z.Description}",
                                                                                });
                }

                _model.UtilityBillingAssigneeSearchResults = new ObservableCollection<AssigneeSearchPageViewModel.SearchResult>(searchResults);
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Runs on every keystroke and rebuilds the whole result collection each time. The filter
        /// is synchronous, so nothing here is awaited.
        /// </summary>
        private async void assigneeSearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            SearchAssignees(e.NewTextValue);
        }

        private async void assigneeSearchCancel_Tapped(object sender, EventArgs e)
        {
            // The keyboard is hidden even when the tap is then ignored as a duplicate.
            KeyboardUtility.HideKeyboard();

            //Prevent duplicate events if the user mashes.
            if (_disableNavigationControls)
                return;

            // The flag is set before the first await, so a second tap that arrives while the
            // callback is still running returns early.
            _disableNavigationControls = true;

            // When no callback was given, a completed task stands in for it so the await goes on
            // right away.
            await (_callback?.Invoke(true, 0) ?? Task.FromResult<object>(null));
            // False tells the awaiting caller that nothing was picked. The TaskCompletionSource is
            // completed before the page is popped.
            _taskCompletionSource.TrySetResult(false);

            await Navigation.PopAsync();
        }

        private async void assigneeSearchResultsListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            KeyboardUtility.HideKeyboard();

            //Prevent duplicate events if the user mashes.
            if (_disableNavigationControls)
                return;

            _disableNavigationControls = true;
            // The cast relies on every results list holding only SearchResult items, which
            // SearchAssignees guarantees for all five kinds.
            AssigneeSearchPageViewModel.SearchResult tappedResult = (AssigneeSearchPageViewModel.SearchResult)e.Item;
            // The selected assignee's Id goes to the callback along with false, meaning not
            // cancelled, and is awaited before the page closes.
            await (_callback?.Invoke(false, tappedResult.Id) ?? Task.FromResult<object>(null));
            // True tells the awaiting caller that an assignee was picked. The Id itself reaches
            // the caller only through the callback.
            _taskCompletionSource.TrySetResult(true);

            await Navigation.PopAsync();
        }
        #endregion
    }
}
