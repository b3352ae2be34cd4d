using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Utilities;
using Task = FieldSheet.Models.WorkOrderDeep.Task;

namespace FieldSheet.ViewModels
{
    /// <summary>
    /// Form values of the add/edit time page. Online, the employee is chosen from the servicing
    /// department's pay infos; offline, only the current user can be used.
    /// </summary>
    public class AddLaborViewModel : BaseViewModel
    {
        private bool _isOnline;
        private double _hours;
        private EmployeeDefaultPayInfo _employeeDefaultPayInfo;
        private List<EmployeeDefaultPayInfo> _employeeDefaultPayInfos;
        private ObservableCollection<EmployeeDefaultPayInfo> _employeeDefaultPayInfosSearchResults = new ObservableCollection<EmployeeDefaultPayInfo>();

        public enum EditModeEnum { Add, Edit }

        public EditModeEnum EditMode { get; set; }

        /// <summary>
        /// The task the entry is added to, or that holds the entry being edited.
        /// </summary>
        public Task Task { get; set; }

        /// <summary>
        /// Null when adding.
        /// </summary>
        public LaborEntry LaborEntryToEdit { get; set; }

        /// <summary>
        /// Defaults to midnight of the current local day.
        /// </summary>
        public DateTime Date { get; set; } = DateTime.Now.Date;

        public double Hours
        {
            get => _hours;
            set => SetProperty(ref _hours, value);
        }

        public string Comment { get; set; } = string.Empty;

        public bool IsOnline
        {
            get => _isOnline;
            set => SetProperty(ref _isOnline, value);
        }

        /// <summary>
        /// Null until the page has loaded the list from the server.
        /// </summary>
        public List<EmployeeDefaultPayInfo> EmployeeDefaultPayInfos
        {
            get => _employeeDefaultPayInfos;
            set => SetProperty(ref _employeeDefaultPayInfos, value);
        }

        public EmployeeDefaultPayInfo EmployeeDefaultPayInfo
        {
            get => _employeeDefaultPayInfo;
            set
            {
                SetProperty(ref _employeeDefaultPayInfo, value);
                NotifyPropertyChanged(nameof(EmployeeDefaultPayInfoEmployeeNameAndNumber));
            }
        }

        /// <summary>
        /// "Last, First Middle • Number" of the chosen employee, or an empty string while none is
        /// chosen; the page's required-field check relies on the empty string. An edited entry
        /// keeps its employee (the page gives it an empty pay info), so its stored name and number
        /// are shown.
        /// </summary>
        public string EmployeeDefaultPayInfoEmployeeNameAndNumber
        {
            get
            {
                if (_employeeDefaultPayInfo?.ActualEmployee == null && EditMode == EditModeEnum.Edit && LaborEntryToEdit != null)
                {
                    return $"{LaborEntryToEdit.EmployeeFullName} {FieldSheetApp.FieldSeparator} {LaborEntryToEdit.EmployeeNumber}";
                }
                return Formatters.FormatEmployeeDefaultPayInfoEmployeeNameAndNumber(_employeeDefaultPayInfo?.ActualEmployee);
            }
        }

        public ObservableCollection<EmployeeDefaultPayInfo> EmployeeDefaultPayInfosSearchResults
        {
            get => _employeeDefaultPayInfosSearchResults;
            set => SetProperty(ref _employeeDefaultPayInfosSearchResults, value);
        }
    }
}
