using System;
using System.Collections.ObjectModel;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Models.WorkOrderDeep;
using Task = FieldSheet.Models.WorkOrderDeep.Task;

namespace FieldSheet.ViewModels
{
    /// <summary>
    /// Form values of the add/edit supply page and the vendor search results.
    /// </summary>
    public class AddSupplyViewModel : BaseViewModel
    {
        private Vendor _vendor;
        private ObservableCollection<Vendor> _vendorsSearchResults = new ObservableCollection<Vendor>();

        public enum EditModeEnum { Add, Edit }

        public EditModeEnum EditMode { get; set; }

        /// <summary>
        /// The task the entry is added to, or that holds the entry being edited.
        /// </summary>
        public Task Task { get; set; }

        /// <summary>
        /// Null when adding.
        /// </summary>
        public SupplyEntry SupplyEntryToEdit { get; set; }

        /// <summary>
        /// Defaults to midnight of the current local day.
        /// </summary>
        public DateTime AddedOnDate { get; set; } = DateTime.Now.Date;

        public string Description { get; set; } = string.Empty;

        public string PartNumber { get; set; } = string.Empty;

        public double Rate { get; set; }

        public double Quantity { get; set; }

        public string Comment { get; set; } = string.Empty;

        public Vendor Vendor
        {
            get => _vendor;
            set
            {
                SetProperty(ref _vendor, value);
                NotifyPropertyChanged(nameof(VendorCodeAndName));
            }
        }

        /// <summary>
        /// "CODE • Name" of the chosen vendor, or an empty string while none is chosen; the
        /// required-field check relies on the empty string.
        /// </summary>
        public string VendorCodeAndName
        {
            get
            {
                if (_vendor == null)
                {
                    return "";
                }
                return $"{_vendor.Code} {FieldSheetApp.FieldSeparator} {_vendor.Name}";
            }
        }

        public ObservableCollection<Vendor> VendorsSearchResults
        {
            get => _vendorsSearchResults;
            set => SetProperty(ref _vendorsSearchResults, value);
        }
    }
}
