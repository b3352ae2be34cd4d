/*
 * Prepares the candidate assignees for a search page, drawn from DataCache for the single assignee
 * type given to the constructor. The constructor sorts the matching cached records and, for
 * employees and crews, limits them to a department when a non-blank code is given. It then
 * projects each record into a SearchResult holding the Id plus one line of display text. Only the
 * list and results for the chosen type are filled; the rest stay empty, and the Show flags let the
 * view display just the matching list. Full-list and result counts are read from the current
 * collections and re-raised whenever one is replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using FieldSheet.Models;
using FieldSheet.Services;
using FieldSheet.Utilities;

namespace FieldSheet.ViewModels 
{
    public class AssigneeSearchPageViewModel : BaseViewModel
    {
        /// <summary>
        /// One row of a results list: the cached assignee's Id and a single formatted line of text.
        /// </summary>
        public class SearchResult
        {
            public int Id { get; set; }
            public string NameAndNumber  { get; set; }
        }

        /// <summary>
        /// Fills no list, and AssigneeType keeps the enum's default value.
        /// </summary>
        public AssigneeSearchPageViewModel()
        { 
        }

        public AssigneeSearchPageViewModel(AssigneeSearchUtilities.AssigneeTypeEnum assigneeType, string departmentCode)
        {
            // Set before the branches below, because they test this property. It must also come
            // before the list assignments, whose setters raise TotalAssigneeCount, which reads it.
            AssigneeType = assigneeType;

            DepartmentCode = departmentCode;

            if (AssigneeType == AssigneeSearchUtilities.AssigneeTypeEnum.Employee)
            {
                // A null, empty or whitespace department code means no department filter.
                if(!String.IsNullOrWhiteSpace(departmentCode))
                {
                    // Keeps an employee when at least one cached association has this department
                    // code and that employee's Id. For example, an association of department PW
                    // with employee 7 keeps employee 7 for PW. Results are ordered by Number.
                    EmployeeList = (from x in DataCache.EmployeeAssignees
                                    where (from y in DataCache.EmployeeAssigneeDepartmentAssociations
                                            where y.DepartmentCode == departmentCode
                                            select y).Any(z => z.EmployeeId == x.Id)
                                    orderby x.Number
                                    select x).ToList();
                }
                else
                {
                    EmployeeList = (from x in DataCache.EmployeeAssignees
                                            orderby x.Number
                                            select x).ToList();
                }


                // Text reads "(Number) FirstName LastName", for example "(42) First Last".
                EmployeeSearchResults = new ObservableCollection<SearchResult>(from x in EmployeeList
                                                                   select new SearchResult { Id = x.Id, NameAndNumber = $"({x.Number}) {x.FirstName} {x.LastName}" });
            }
            else if (AssigneeType == AssigneeSearchUtilities.AssigneeTypeEnum.Vendor)
            {
                // Vendors are ordered by Number and never filtered by department; text reads
                // "(Number) Name".
                VendorList = (from x in DataCache.VendorAssignees
                                        orderby x.Number
                                        select x).ToList();

                VendorSearchResults = new ObservableCollection<SearchResult>(from x in VendorList
                                                                 select new SearchResult { Id = x.Id, NameAndNumber = $"({x.Number}) {x.Name}" });
            } 
            else if (AssigneeType == AssigneeSearchUtilities.AssigneeTypeEnum.Crew)
            {
                // Crews carry their own DepartmentCode and are matched on it directly; a blank
                // code keeps every crew.
                if (!string.IsNullOrWhiteSpace(departmentCode))
                {
                    CrewList = (from x in DataCache.CrewAssignees
                                where x.DepartmentCode == departmentCode
                                orderby x.Name
                                select x).ToList();
                }
                else
                {
                    CrewList = (from x in DataCache.CrewAssignees
                                orderby x.Name
                                select x).ToList();
                }

                // Crew rows show the name alone, in name order.
                CrewSearchResults = new ObservableCollection<SearchResult>(from x in CrewList
                                                               select new SearchResult { Id = x.Id, NameAndNumber = x.Name });
            }
            else if (AssigneeType == AssigneeSearchUtilities.AssigneeTypeEnum.Custom)
            {
                // Custom assignees are sorted by name, never filtered by department, and shown by
                // name only.
                CustomAssigneeList = (from x in DataCache.CustomAssignees
                                        orderby x.Name
                                        select x).ToList();

                CustomAssigneeSearchResults = new ObservableCollection<SearchResult>(from x in CustomAssigneeList
                                                                 select new SearchResult { Id = x.Id, NameAndNumber = x.Name });
            }           
            else if (AssigneeType == AssigneeSearchUtilities.AssigneeTypeEnum.UtilityBillingAssignee)
            {
                // Drawn from DataCache.UBTechAssignees and ordered by Code; text reads "(Code)
                // Description".
                UtilityBillingAssigneeList = (from x in DataCache.UBTechAssignees
                                      orderby x.Code
                                      select x).ToList();

                UtilityBillingAssigneeSearchResults = new ObservableCollection<SearchResult>(from x in UtilityBillingAssigneeList
                                                                 select new SearchResult { Id = x.Id, NameAndNumber = $"({x.Code}) {x.Description}" });
            }            
        }

        public AssigneeSearchUtilities.AssigneeTypeEnum AssigneeType { get; set; }

        /// <summary>
        /// Each Show flag is true only for the matching AssigneeType, so at most one list is
        /// visible at a time.
        /// </summary>
        public bool ShowEmployeeList 
        { 
            get
            {
                return AssigneeType == AssigneeSearchUtilities.AssigneeTypeEnum.Employee;
            }
        }
        
        public bool ShowVendorList 
        { 
            get
            {
                return AssigneeType == AssigneeSearchUtilities.AssigneeTypeEnum.Vendor;
            }
        }

        public bool ShowCrewList 
        { 
            get
            {
                return AssigneeType == AssigneeSearchUtilities.AssigneeTypeEnum.Crew;
            }
        }

        public bool ShowCustomAssigneeList 
        { 
            get
            {
                return AssigneeType == AssigneeSearchUtilities.AssigneeTypeEnum.Custom;
            }
        }

        public bool ShowUtilityBillingAssigneeList 
        { 
            get
            {
                return AssigneeType == AssigneeSearchUtilities.AssigneeTypeEnum.UtilityBillingAssignee;
            }
        }

        /// <summary>
        /// Full list before any searching. Every list setter re-raises TotalAssigneeCount,
        /// whichever type is active.
        /// </summary>
        List<AssigneeEmployee> _employeeList = new List<AssigneeEmployee>();
        public List<AssigneeEmployee> EmployeeList
        {
            get
            {
                return _employeeList;
            }
            set
            {
                SetProperty(ref _employeeList, value, "EmployeeList");
                NotifyPropertyChanged("TotalAssigneeCount");
            }
        }

        /// <summary>
        /// Rows bound to the view. Replacing the collection raises its count, while adds or removes
        /// inside the same collection do not raise it.
        /// </summary>
        ObservableCollection<SearchResult> _employeeSearchResults = new ObservableCollection<SearchResult>();
        public ObservableCollection<SearchResult> EmployeeSearchResults
        {
            get
            {
                return _employeeSearchResults;
            }
            set
            {
                SetProperty(ref _employeeSearchResults, value, "EmployeeSearchResults");
                NotifyPropertyChanged("EmployeeSearchResultsCount");
            }
        }

        /// <summary>
        /// Returns 0 if the results collection has been set to null; the other result counts behave
        /// the same way.
        /// </summary>
        public int EmployeeSearchResultsCount
        {
            get
            {
                if(_employeeSearchResults != null)
                {
                    return _employeeSearchResults.Count;
                }
                else
                {
                    return 0;
                }
            }
        }

        List<AssigneeVendor> _vendorList = new List<AssigneeVendor>();
        public List<AssigneeVendor> VendorList
        {
            get
            {
                return _vendorList;
            }
            set
            {
                SetProperty(ref _vendorList, value, "VendorList");
                NotifyPropertyChanged("TotalAssigneeCount");
            }
        }

        ObservableCollection<SearchResult> _vendorSearchResults = new ObservableCollection<SearchResult>();
        public ObservableCollection<SearchResult> VendorSearchResults
        {
            get
            {
                return _vendorSearchResults;
            }
            set
            {
                SetProperty(ref _vendorSearchResults, value, "VendorSearchResults");
                NotifyPropertyChanged("VendorSearchResultsCount");
            }
        }

        public int VendorSearchResultsCount
        {
            get
            {
                if (_vendorSearchResults != null)
                {
                    return _vendorSearchResults.Count;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Crew and custom lists are ordered by Name rather than by a number or code.
        /// </summary>
        List<AssigneeCrew> _crewList = new List<AssigneeCrew>();
        public List<AssigneeCrew> CrewList
        {
            get
            {
                return _crewList;
            }
            set
            {
                SetProperty(ref _crewList, value, "CrewList");
                NotifyPropertyChanged("TotalAssigneeCount");
            }
        }

        ObservableCollection<SearchResult> _crewSearchResults = new ObservableCollection<SearchResult>();
        public ObservableCollection<SearchResult> CrewSearchResults
        {
            get
            {
                return _crewSearchResults;
            }
            set
            {
                SetProperty(ref _crewSearchResults, value, "CrewSearchResults");
                NotifyPropertyChanged("CrewSearchResultsCount");
            }
        }

        public int CrewSearchResultsCount
        {
            get
            {
                if (_crewSearchResults != null)
                {
                    return _crewSearchResults.Count;
                }
                else
                {
                    return 0;
                }
            }
        }

        List<AssigneeCustom> _customAssigneeList = new List<AssigneeCustom>();
        public List<AssigneeCustom> CustomAssigneeList
        {
            get
            {
                return _customAssigneeList;
            }
            set
            {
                SetProperty(ref _customAssigneeList, value, "CustomAssigneeList");
                NotifyPropertyChanged("TotalAssigneeCount");
            }
        }

        ObservableCollection<SearchResult> _customAssigneeSearchResults = new ObservableCollection<SearchResult>();
        public ObservableCollection<SearchResult> CustomAssigneeSearchResults
        {
            get
            {
                return _customAssigneeSearchResults;
            }
            set
            {
                SetProperty(ref _customAssigneeSearchResults, value, "CustomAssigneeSearchResults");
                NotifyPropertyChanged("CustomAssigneeSearchResultsCount");
            }
        }

        public int CustomAssigneeSearchResultsCount
        {
            get
            {
                if (_customAssigneeSearchResults != null)
                {
                    return _customAssigneeSearchResults.Count;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Keeps the department code passed to the constructor, even when blank; the filters above
        /// use the parameter itself.
        /// </summary>
        public string DepartmentCode { get; set; }

        List<AssigneeUBTech> _utilityBillingAssigneeList = new List<AssigneeUBTech>();
        public List<AssigneeUBTech> UtilityBillingAssigneeList
        {
            get
            {
                return _utilityBillingAssigneeList;
            }
            set
            {
                SetProperty(ref _utilityBillingAssigneeList, value, "UtilityBillingAssigneeList");
                NotifyPropertyChanged("TotalAssigneeCount");
            }
        }

        ObservableCollection<SearchResult> _utilityBillingAssigneeSearchResults = new ObservableCollection<SearchResult>();
        public ObservableCollection<SearchResult> UtilityBillingAssigneeSearchResults
        {
            get
            {
                return _utilityBillingAssigneeSearchResults;
            }
            set
            {
                SetProperty(ref _utilityBillingAssigneeSearchResults, value, "UtilityBillingAssigneeSearchResults");
                NotifyPropertyChanged("UtilityBillingAssigneeSearchResultsCount");
            }
        }

        public int UtilityBillingAssigneeSearchResultsCount
        {
            get
            {
                if (_utilityBillingAssigneeSearchResults != null)
                {
                    return _utilityBillingAssigneeSearchResults.Count;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Size of the full list for the current type, not of the displayed results, and 0 for a
        /// type with no list here. The list is picked by AssigneeType when read, and that property
        /// raises no notification when it changes.
        /// </summary>
        public int TotalAssigneeCount
        {
            get
            {
                if (AssigneeType == AssigneeSearchUtilities.AssigneeTypeEnum.Employee)
                {
                    return _employeeList.Count();
                }
                else if (AssigneeType == AssigneeSearchUtilities.AssigneeTypeEnum.Vendor)
                {
                    return _vendorList.Count();
                }
                else if (AssigneeType == AssigneeSearchUtilities.AssigneeTypeEnum.Crew)
                {
                    return _crewList.Count();
                }
                else if (AssigneeType == AssigneeSearchUtilities.AssigneeTypeEnum.Custom)
                {
                    return _customAssigneeList.Count();
                }
                else if (AssigneeType == AssigneeSearchUtilities.AssigneeTypeEnum.UtilityBillingAssignee)
                {
                    return _utilityBillingAssigneeList.Count();
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
