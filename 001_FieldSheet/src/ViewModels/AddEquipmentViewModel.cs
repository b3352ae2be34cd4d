/*
 * Drives an equipment entry form for a work order task. The caller loads equipment assets, rates
 * and department names, and the user then picks a department, an asset class, an equipment asset
 * and a rate, with each choice narrowing the next. Raw service lists are first grouped into
 * dictionaries keyed by strings such as "department|class" or "department|activity".
 * PopulateDepartments needs Task, the asset class map and both rate maps filled beforehand,
 * because it keeps only departments that have a usable rate. Each picker is a list of display
 * strings plus an index, where -1 means nothing is chosen, and setting an index cascades: a
 * department rebuilds asset classes, an asset class rebuilds equipment and rates, and a rate
 * decides how quantity is entered. The chosen department code is stored in app settings and
 * reselected the next time departments are loaded.
 */
using FieldSheet.Models;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Services;
using System;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Essentials;
using System.Collections.ObjectModel;

namespace FieldSheet.ViewModels
{
    public class AddEquipmentViewModel : BaseViewModel
    {
        /// <summary>
        /// Defaults to today with the time part at midnight.
        /// </summary>
        public DateTime Date { get; set; } = DateTime.Now.Date;

        public string Comment { get; set; } = string.Empty;

        /// <summary>
        /// Department code saved by the last department choice; read once in the constructor and
        /// used when Departments is assigned to preselect that department.
        /// </summary>
        private string _preferredDepartmentCode = "";

        public AddEquipmentViewModel() {
            _preferredDepartmentCode = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.PREFERED_DEPARTMENT_CODE_KEY);
        }

        public enum EditModeEnum
        {
            Add,
            Edit
        }
        public EditModeEnum EditMode { get; set; }

        /// <summary>
        /// "Add" in Add mode and "Update" in Edit mode.
        /// </summary>
        public string SubmitLinkText
        {
            get
            {
                var text = "";
                switch (EditMode)
                {
                    case EditModeEnum.Add:
                        text = "Add";
                        break;
                    case EditModeEnum.Edit:
                        text = "Update";
                        break;
                }
                return text;
            }
        }
        /// <summary>
        /// Same mode switch as SubmitLinkText, giving the page heading.
        /// </summary>
        public string PageSubtitleText
        {
            get
            {
                var text = "";
                switch (EditMode)
                {
                    case EditModeEnum.Add:
                        text = "Add Equipment";
                        break;
                    case EditModeEnum.Edit:
                        text = "Update Equipment";
                        break;
                }
                return text;
            }
        }

        /// <summary>
        /// Maps a department code to its asset classes; PopulateAssetClasses writes the field
        /// directly, so no change notification is raised for that load.
        /// </summary>
        private Dictionary<string, HashSet<AssetClass>> _assetClassesByDeparmentCode;
        public Dictionary<string, HashSet<AssetClass>> AssetClassesByDeparmentCode
        {
            get => _assetClassesByDeparmentCode;
            set => SetProperty(ref _assetClassesByDeparmentCode, value);
        }
        /// <summary>
        /// Builds one AssetClass per equipment item from its class fields and files it under the
        /// class's department; whether repeated class codes collapse into one set entry depends on
        /// how AssetClass compares. A null list leaves an empty map.
        /// </summary>
        public void PopulateAssetClasses(List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.EquipmentAsset> equipmentAssets)
        {
            // Replaced before the null check so a reload never keeps entries from an earlier load.
            _assetClassesByDeparmentCode = new Dictionary<string, HashSet<AssetClass>>();
            if (equipmentAssets == null)
            {
                return;
            }

            foreach (var equipment in equipmentAssets)
            {
                HashSet<AssetClass> assetClasses = null;
                if (!_assetClassesByDeparmentCode.TryGetValue(equipment.AssetClassDepartmentCode, out assetClasses))
                {
                    assetClasses = new HashSet<AssetClass>();
                    _assetClassesByDeparmentCode.Add(equipment.AssetClassDepartmentCode, assetClasses);
                }
                var assetClass = new AssetClass()
                {
                    Code = equipment.AssetClassCode,
                    DepartmentCode = equipment.AssetClassDepartmentCode,
                    Description = equipment.AssetClassDescription
                };
                assetClasses.Add(assetClass);
            }
        }

        private double _quantity;

        /// <summary>
        /// The typed value is remembered in PerQuantityQuantity only while no rate or a "Q" rate is
        /// chosen. Example: enter 5 under a "Q" rate (stored 5), pick an "F" rate (Quantity becomes
        /// 1, stored stays 5), pick a "Q" rate again and RateNamesIndex restores 5.
        /// </summary>
        public double Quantity
        {
            get => _quantity;
            set
            {
                SetProperty(ref _quantity, value);

                // RateNamesIndex sets its index before assigning Quantity, so this already sees
                // the newly chosen rate.
                var rate = RateNamesIndexToRate();
                if (rate == null || (rate != null && rate.Calctype == "Q"))
                {
                    PerQuantityQuantity = Quantity;
                }
            }
        }

        /// <summary>
        /// Last quantity entered while quantity was editable; restored when the rate choice or rate
        /// list changes.
        /// </summary>
        public double PerQuantityQuantity { get; set; }

        /// <summary>
        /// Turned off only by choosing an "F" rate.
        /// </summary>
        private bool _isQuantityEnabled = true;

        public bool IsQuantityEnabled
        {
            get => _isQuantityEnabled;
            set => SetProperty(ref _isQuantityEnabled, value);
        }

        private List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.Department> _departments;
        public List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.Department> Departments
        {
            get => _departments;
            // Notifies the name list and then selects the stored preferred department, or -1 if
            // its code is not in the list. When that index differs from the current one the full
            // cascade runs, so Task and the rate and asset class maps must already be filled.
            set {
                _departments = value;
                NotifyPropertyChanged(nameof(DepartmentNames));
                DepartmentNamesIndex = DepartmentCodeToDepartmentNamesIndex(_preferredDepartmentCode);
            }
        }

        private List<string> _departmentNames;

        public List<string> DepartmentNames
        {
            get
            {
                // Built lazily on the first read after Departments is set, then cached; each entry
                // is code, separator, name.
                if (Departments != null && _departmentNames == null)
                {
                    _departmentNames = new List<string>();
                    foreach (var department in Departments)
                    {
                        _departmentNames.Add($"{department.Code} {FieldSheetApp.FieldSeparator} {department.Name}");
                    }
                }
                return _departmentNames;
            }
        }
        /// <summary>
        /// -1 means no department is chosen.
        /// </summary>
        private int _departmentNamesIndex = -1;

        public int DepartmentNamesIndex
        {
            get => _departmentNamesIndex;
            set
            {
                // Returning on an unchanged value avoids rerunning the cascade and rewriting the
                // setting.
                if (value == _departmentNamesIndex)
                {
                    return;
                }

                _departmentNamesIndex = value;
                // Asset classes and rates are rebuilt before the setting is written and the change
                // announced, so the picker sees finished lists; at -1 the stored code is empty.
                DepartmentChanged();
                FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.PREFERED_DEPARTMENT_CODE_KEY, DepartmentNamesIndexToCode());
                NotifyPropertyChanged(nameof(DepartmentNamesIndex));
            }
        }
        /// <summary>
        /// Rebuilds the asset class list for the selected department. If the department has any
        /// rate for the task's activity, all its asset classes are offered; otherwise only classes
        /// that have a class-specific rate. Example: department "D1" with classes C1 and C2, a rate
        /// keyed "D1|C2" and no activity rate gives only C2.
        /// </summary>
        void DepartmentChanged()
        {
            var departmentCode = DepartmentNamesIndexToCode();

            if (string.IsNullOrWhiteSpace(departmentCode))
            {
                return;
            }
            var filteredAssetClasses = new HashSet<AssetClass>();

            if (_ratesByDepartmentAndActivity.ContainsKey(MakeActivitySpecificEquipmentRateKey(departmentCode, Task.ActivityCode)))
            {
                // The indexer throws if the code is absent from the asset class map; departments
                // are taken from that map's keys in PopulateDepartments, so they match while both
                // come from the same load.
                foreach (var assetClass in _assetClassesByDeparmentCode[departmentCode])
                {
                    filteredAssetClasses.Add(assetClass);
                }
            }
            foreach (var assetClass in _assetClassesByDeparmentCode[departmentCode])
            {
                if (_ratesByDepartmentAndAssetClass.ContainsKey(MakeAssetClassSpecificEquipmentRateKey(assetClass)))
                {
                    filteredAssetClasses.Add(assetClass);
                }
            }
            // Assigning AssetClasses resets the class names and index through their setters;
            // FilterRates then refreshes rates for the department even if no class index change
            // happened.
            AssetClasses = filteredAssetClasses.OrderBy(assetClass => assetClass.Description).ToList();
            FilterRates();
        }

        private List<AssetClass> _assetClasses;

        public List<AssetClass> AssetClasses
        {
            get => _assetClasses;
            set
            {
                // Sorted by description here so any assignment keeps the list in the same order as
                // AssetClassNames, which the index relies on; a null value throws in OrderBy.
                _assetClasses = value.OrderBy(assetClass => assetClass.Description).ToList();
                // Null goes through the private setter below, which clears the selection and
                // equipment and rebuilds the names from the new list.
                AssetClassNames = null;
            }
        }
        private List<string> _assetClassNames;
        public List<string> AssetClassNames
        {
            get
            {
                // Built lazily from AssetClasses as code, separator, description, then cached
                // until the setter clears it.
                if (AssetClasses != null && _assetClassNames == null)
                {
                    _assetClassNames = new List<string>();
                    foreach (var assetClass in AssetClasses)
                    {
                        _assetClassNames.Add($"{assetClass.Code} {FieldSheetApp.FieldSeparator} {assetClass.Description}");
                    }
                }
                return _assetClassNames;
            }
            private set
            {
                // Cleared while the old list is still in place; if it was not already -1, this
                // also empties the selected equipment and refilters rates with no asset class.
                AssetClassNamesIndex = -1;
                _assetClassNames = value;
                NotifyPropertyChanged(nameof(AssetClassNames));
                // An empty list means no equipment from the previous class stays on offer.
                EquipmentAssetsForDepartmentAndAssetClass = new List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.EquipmentAsset>();
                // A lone asset class is selected once the picker holds the new names, so the picker
                // shows it. That selection filters equipment, clears the chosen equipment and
                // refilters rates.
                if (AssetClassNames.Count == 1)
                {
                    AssetClassNamesIndex = 0;
                }
            }
        }

        private int _assetClassNamesIndex = -1;

        public int AssetClassNamesIndex
        {
            get => _assetClassNamesIndex;
            set
            {
                // Unchanged values return early, so equipment and rates are not refiltered
                // needlessly.
                if (value == _assetClassNamesIndex)
                {
                    return;
                }

                _assetClassNamesIndex = value;
                // Order matters: equipment is filtered for the new class, the selected equipment
                // is reset to an empty instance so its display text becomes empty, then rates are
                // filtered using the new class.
                FilterEquipmentAssetsByDepartmentAndAssetClass();
                EquipmentAsset = new FieldSheet.Droid.GalrotiaMobileWorkOrderService.EquipmentAsset();
                FilterRates();
                NotifyPropertyChanged(nameof(AssetClassNamesIndex));
            }
        }
        /// <summary>
        /// Starts as, and is reset to, an empty instance rather than null, so the display property
        /// can read EquipmentCode directly.
        /// </summary>
        private FieldSheet.Droid.GalrotiaMobileWorkOrderService.EquipmentAsset _equipmentAsset = new FieldSheet.Droid.GalrotiaMobileWorkOrderService.EquipmentAsset();
        public FieldSheet.Droid.GalrotiaMobileWorkOrderService.EquipmentAsset EquipmentAsset
        {
            get => _equipmentAsset;
            set
            {
                _equipmentAsset = value;
                NotifyPropertyChanged(nameof(EquipmentAssetEquipmentCodeAndDescription));
                NotifyPropertyChanged(nameof(EquipmentAsset));
            }
        }
        public string EquipmentAssetEquipmentCodeAndDescription
        {
            get
            {
                // A blank code means no equipment is chosen yet.
                if (string.IsNullOrWhiteSpace(_equipmentAsset.EquipmentCode))
                {
                    return "";
                }
                return $"{_equipmentAsset.EquipmentCode} {FieldSheetApp.FieldSeparator} {_equipmentAsset.Description}";
            }
        }

        /// <summary>
        /// Finds equipment for the chosen class under "department|class"; this matches the key
        /// PopulateEquipmentAssets builds, since AssetClass objects are made from the same asset
        /// fields. With no class chosen the current list is left as is; an unknown key gives an
        /// empty list.
        /// </summary>
        private void FilterEquipmentAssetsByDepartmentAndAssetClass()
        {
            var assetClass = AssetClassNamesIndexToAssetClass();

            if (assetClass == null)
            {
                return;
            }

            List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.EquipmentAsset> equipmentAssets = null;
            var dictionaryKey = MakeEquipmentAssetServicingDepartmentAndClassKey(assetClass);
            if (!_equipmentAssetsByDeparmentAndAssetClass.TryGetValue(dictionaryKey, out equipmentAssets))
            {
                equipmentAssets = new List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.EquipmentAsset>();
            }
            EquipmentAssetsForDepartmentAndAssetClass = equipmentAssets.OrderBy(equipment => equipment.Description).ToList();
        }

        private Dictionary<string, List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.EquipmentAsset>> _equipmentAssetsByDeparmentAndAssetClass;

        public Dictionary<string, List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.EquipmentAsset>> EquipmentAssetsByDeparmentAndAssetClass
        {
            // Write-only; the map is read through its field.
            set => SetProperty(ref _equipmentAssetsByDeparmentAndAssetClass, value);
        }
        /// <summary>
        /// Groups assets by class department and class code, so an asset with class department "D1"
        /// and class code "C2" goes under "D1|C2". A null list leaves an empty map.
        /// </summary>
        public void PopulateEquipmentAssets(List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.EquipmentAsset> equipmentAssets)
        {
            _equipmentAssetsByDeparmentAndAssetClass = new Dictionary<string, List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.EquipmentAsset>>();
            if (equipmentAssets == null)
            {
                return;
            }
            foreach (var equipment in equipmentAssets)
            {
                List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.EquipmentAsset> equipments = null;
                var dictionaryKey = MakeEquipmentAssetDepartmentAndClassKey(equipment);
                if (!_equipmentAssetsByDeparmentAndAssetClass.TryGetValue(dictionaryKey, out equipments))
                {
                    equipments = new List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.EquipmentAsset>();
                    _equipmentAssetsByDeparmentAndAssetClass.Add(dictionaryKey, equipments);
                }
                equipments.Add(equipment);
            }
        }
        static private string MakeEquipmentAssetDepartmentAndClassKey(FieldSheet.Droid.GalrotiaMobileWorkOrderService.EquipmentAsset equipmentAsset)
        {
            return $"{equipmentAsset.AssetClassDepartmentCode}|{equipmentAsset.AssetClassCode}";
        }
        static public string MakeEquipmentAssetServicingDepartmentAndClassKey(AssetClass assetClass)
        {
            return $"{assetClass.DepartmentCode}|{assetClass.Code}";
        }
        private Dictionary<string, List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.Rate>> _ratesByDepartmentAndAssetClass;

        public Dictionary<string, List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.Rate>> RatesByDepartmentAndAssetClass
        {
            // Read only inside this class; PopulateRateDictionaries fills the field directly.
            private get => _ratesByDepartmentAndAssetClass;
            set => SetProperty(ref _ratesByDepartmentAndAssetClass, value);
        }
        private Dictionary<string, List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.Rate>> _ratesByDepartmentAndActivity;
        public Dictionary<string, List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.Rate>> RatesByDepartmentAndActivity
        {
            private get => _ratesByDepartmentAndActivity;
            set => SetProperty(ref _ratesByDepartmentAndActivity, value);
        }
        /// <summary>
        /// Files each rate in both maps: by department and activity, and by department and class. A
        /// rate with Department "D1", Activity "A7" and Class "C2" lands under "D1|A7" in one map
        /// and "D1|C2" in the other; the maps are separate, so equal-looking keys never clash.
        /// </summary>
        public void PopulateRateDictionaries(List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.Rate> rates)
        {
            // Both maps are replaced before the null check, so a null list leaves them empty
            // rather than stale.
            _ratesByDepartmentAndActivity = new Dictionary<string, List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.Rate>>();
            _ratesByDepartmentAndAssetClass = new Dictionary<string, List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.Rate>>();
            if (rates == null)
            {
                return;
            }

            foreach (var rate in rates)
            {
                var dictionaryKey = MakeActivitySpecificEquipmentRateKey(rate);
                List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.Rate> specificRates = null;
                if (!_ratesByDepartmentAndActivity.TryGetValue(dictionaryKey, out specificRates))
                {
                    specificRates = new List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.Rate>();
                    _ratesByDepartmentAndActivity.Add(dictionaryKey, specificRates);
                }
                specificRates.Add(rate);

                dictionaryKey = MakeAssetClassSpecificEquipmentRateKey(rate);
                List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.Rate> equipmentRates = null;
                if (!_ratesByDepartmentAndAssetClass.TryGetValue(dictionaryKey, out equipmentRates))
                {
                    equipmentRates = new List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.Rate>();
                    _ratesByDepartmentAndAssetClass.Add(dictionaryKey, equipmentRates);
                }
                equipmentRates.Add(rate);
            }
        }

        static public string MakeActivitySpecificEquipmentRateKey(FieldSheet.Droid.GalrotiaMobileWorkOrderService.Rate rate)
        {
            return $"{rate.Department}|{rate.Activity}";
        }
        /// <summary>
        /// Same format as the rate overload, so keys built from a department and the task's
        /// activity code find entries built from rates.
        /// </summary>
        static public string MakeActivitySpecificEquipmentRateKey(string departmentCode, string activityCode)
        {
            return $"{departmentCode}|{activityCode}";
        }
        static public string MakeAssetClassSpecificEquipmentRateKey(FieldSheet.Droid.GalrotiaMobileWorkOrderService.Rate rate)
        {
            return $"{rate.Department}|{rate.Class}";
        }
        /// <summary>
        /// Same format as the rate overload and the equipment key, so one AssetClass finds both its
        /// rates and its equipment.
        /// </summary>
        static public string MakeAssetClassSpecificEquipmentRateKey(AssetClass assetClass)
        {
            return $"{assetClass.DepartmentCode}|{assetClass.Code}";
        }

        /// <summary>
        /// Offers only departments that have asset classes and at least one usable rate. Names come
        /// from the given map, with "Unknown" for codes it lacks. A department passes if it has a
        /// rate for the task's activity or any of its classes has a class rate; the result is
        /// sorted by name.
        /// </summary>
        public void PopulateDepartments(Dictionary<string, string> departmentNamesByCode)
        {
            var allDeptsWithRates = new List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.Department>();
            // Reads the asset class map, so PopulateAssetClasses must run first; a null map throws
            // here.
            foreach (var departmentCode in AssetClassesByDeparmentCode.Keys)
            {
                var name = "";
                if (!departmentNamesByCode.TryGetValue(departmentCode, out name))
                {
                    name = "Unknown";
                }
                var department = new FieldSheet.Droid.GalrotiaMobileWorkOrderService.Department()
                {
                    Code = departmentCode,
                    Name = name
                };
                allDeptsWithRates.Add(department);
            }

            var filteredRateDepts = new List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.Department>();
            foreach (var department in allDeptsWithRates)
            {
                // The activity check comes first and continue skips the class scan for a
                // department that already passed.
                if (RatesByDepartmentAndActivity.ContainsKey(MakeActivitySpecificEquipmentRateKey(department.Code, Task.ActivityCode)))
                {
                    filteredRateDepts.Add(department);
                    continue;
                }
                
                foreach (var assetClass in _assetClassesByDeparmentCode[department.Code])
                {
                    if (RatesByDepartmentAndAssetClass.ContainsKey(MakeAssetClassSpecificEquipmentRateKey(assetClass)))
                    {
                        filteredRateDepts.Add(department);
                        // Break keeps a department from being added once per matching class.
                        break;
                    }
                }
            }

            // Assigning Departments triggers the preferred-department selection and its cascade.
            Departments = filteredRateDepts.OrderBy(department => department.Name).ToList();
        }

        /// <summary>
        /// Supplies ActivityCode for rate keys; it must be set before departments load or the
        /// cascade runs.
        /// </summary>
        public FieldSheet.Models.WorkOrderDeep.Task Task { get; set; }

        /// <summary>
        /// Zero when no equipment list has been set.
        /// </summary>
        public int EquipmentAssetsForDepartmentAndAssetClassCount
        {
            get
            {
                if (_equipmentAssetsForDepartmentAndAssetClass != null)
                {
                    return _equipmentAssetsForDepartmentAndAssetClass.Count;
                }
                return 0;
            }
        }

        private List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.EquipmentAsset> _equipmentAssetsForDepartmentAndAssetClass;
        public List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.EquipmentAsset> EquipmentAssetsForDepartmentAndAssetClass
        {
            get => _equipmentAssetsForDepartmentAndAssetClass;
            set {
                _equipmentAssetsForDepartmentAndAssetClass = value;
                // Search results are rebuilt from the full list on every assignment, so a narrowed
                // search starts over; the value must not be null, as OrderBy throws on it.
                EquipmentAssetsSearchResults = new ObservableCollection<FieldSheet.Droid.GalrotiaMobileWorkOrderService.EquipmentAsset>(_equipmentAssetsForDepartmentAndAssetClass.OrderBy(equipment => equipment.Description));
                NotifyPropertyChanged(nameof(EquipmentAssetsForDepartmentAndAssetClass));
                NotifyPropertyChanged(nameof(EquipmentAssetsForDepartmentAndAssetClassCount));
            }
        }

        private ObservableCollection<FieldSheet.Droid.GalrotiaMobileWorkOrderService.EquipmentAsset> _equipmentAssetsSearchResults = new ObservableCollection<FieldSheet.Droid.GalrotiaMobileWorkOrderService.EquipmentAsset>();
        public ObservableCollection<FieldSheet.Droid.GalrotiaMobileWorkOrderService.EquipmentAsset> EquipmentAssetsSearchResults
        {
            get => _equipmentAssetsSearchResults;
            set
            {
                _equipmentAssetsSearchResults = value;
                NotifyPropertyChanged(nameof(EquipmentAssetsSearchResults));
                NotifyPropertyChanged(nameof(EquipmentAssetsSearchResultsCount));
            }
        }
        /// <summary>
        /// Zero when the search collection is null.
        /// </summary>
        public int EquipmentAssetsSearchResultsCount {
            get
            {
                if (_equipmentAssetsSearchResults != null)
                {
                    return _equipmentAssetsSearchResults.Count;
                }
                return 0;
            }
        }

        private List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.Rate> _rates;

        public List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.Rate> Rates
        {
            get => _rates;
            set
            {
                // Sorted by description so indexes into Rates line up with RateNames; assigning
                // RateNames null resets selection and quantity.
                _rates = value.OrderBy(rate => rate.Description).ToList();
                RateNames = null;
            }
        }

        private List<string> _rateNames;

        public List<string> RateNames
        {
            get
            {
                // Built lazily; a single rate is selected inside this getter, which runs the
                // RateNamesIndex setter and can change Quantity and IsQuantityEnabled during a
                // read.
                if (Rates != null && _rateNames == null)
                {
                    _rateNames = new List<string>();
                    foreach (var rate in Rates)
                    {
                        _rateNames.Add($"{rate.Code} {FieldSheetApp.FieldSeparator} {rate.Description}");
                    }
                    if (_rateNames.Count == 1)
                    {
                        RateNamesIndex = 0;
                    }
                }
                return _rateNames;
            }
            private set
            {
                // Clearing the index first re-enables quantity entry; Quantity is then restored
                // from PerQuantityQuantity, so a 1 forced by an "F" rate reverts to the last typed
                // value.
                RateNamesIndex = -1;
                _rateNames = value;
                NotifyPropertyChanged(nameof(RateNames));
                Quantity = PerQuantityQuantity;
            }
        }

        private int _rateNamesIndex = -1;

        public int RateNamesIndex
        {
            get => _rateNamesIndex;
            set
            {
                // Unchanged values return early, leaving quantity as it is.
                if (value == _rateNamesIndex)
                {
                    return;
                }

                _rateNamesIndex = value;
                NotifyPropertyChanged(nameof(RateNamesIndex));

                // Looked up after the index is stored, so it returns the new choice or null for
                // -1.
                var rate = RateNamesIndexToRate();
                if (rate != null)
                {
                    // A Calctype other than "Q" or "F" leaves quantity and its enable state
                    // unchanged.
                    switch (rate.Calctype)
                    {
                        case "Q":
                            IsQuantityEnabled = true;
                            Quantity = PerQuantityQuantity;
                            break;
                        case "F":
                            IsQuantityEnabled = false;
                            Quantity = 1;
                            break;
                    }
                }
                else
                {
                    IsQuantityEnabled = true;
                }
            }
        }
        /// <summary>
        /// Combines the class-specific rates for the selected asset class, if any, with the
        /// department's rates for the task's activity, sorted by description. Without a department
        /// it returns and leaves Rates as they were.
        /// </summary>
        private void FilterRates()
        {
            var departmentCode = DepartmentNamesIndexToCode();

            if (string.IsNullOrWhiteSpace(departmentCode))
            {
                return;
            }

            var filteredRates = new List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.Rate>();

            var assetClass = this.AssetClassNamesIndexToAssetClass();
            if (assetClass != null)
            {
                var assetClassSpecificRates = new List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.Rate>();
                var dictionaryKey = MakeAssetClassSpecificEquipmentRateKey(assetClass);
                if (_ratesByDepartmentAndAssetClass.TryGetValue(dictionaryKey, out assetClassSpecificRates))
                {
                    filteredRates.AddRange(assetClassSpecificRates);
                }
            }

            var activitySpecificRates = new List<FieldSheet.Droid.GalrotiaMobileWorkOrderService.Rate>();
            var activityRateKey = MakeActivitySpecificEquipmentRateKey(departmentCode, Task.ActivityCode);
            if (_ratesByDepartmentAndActivity.TryGetValue(activityRateKey, out activitySpecificRates))
            {
                filteredRates.AddRange(activitySpecificRates);
            }

            Rates = filteredRates.OrderBy(r => r.Description).ToList();
        }

        public FieldSheet.Models.WorkOrderDeep.EquipmentEntry EquipmentEntryToEdit { get; set; }

        /// <summary>
        /// At -1 returns an empty string; otherwise indexes Departments directly, so the index must
        /// be within that list.
        /// </summary>
        public string DepartmentNamesIndexToCode()
        {
            if (DepartmentNamesIndex == -1)
            {
                return "";
            }
            return Departments[DepartmentNamesIndex].Code;
        }

        /// <summary>
        /// Linear scan returning the first position whose code matches; -1 when the list is null or
        /// nothing matches.
        /// </summary>
        public int DepartmentCodeToDepartmentNamesIndex(string departmentCode)
        {
            if (Departments != null)
            {
                var i = 0;
                foreach (var department in Departments)
                {
                    if (department.Code == departmentCode)
                    {
                        return i;
                    }
                    i++;
                }
            }
            return -1;
        }

        /// <summary>
        /// Same pattern as DepartmentNamesIndexToCode, for AssetClasses.
        /// </summary>
        public string AssetClassNamesIndexToCode()
        {
            if (AssetClassNamesIndex == -1)
            {
                return "";
            }
            return AssetClasses[AssetClassNamesIndex].Code;
        }

        /// <summary>
        /// Null for no selection; otherwise the class at the index, which must be within
        /// AssetClasses.
        /// </summary>
        public AssetClass AssetClassNamesIndexToAssetClass()
        {
            if (AssetClassNamesIndex == -1)
            {
                return null;
            }
            return AssetClasses[AssetClassNamesIndex];
        }
        
        /// <summary>
        /// First matching position in AssetClasses, or -1 when the list is null or has no match.
        /// </summary>
        public int AssetClassCodeToAssetClassNamesIndex(string assetClassCode)
        {
            if (AssetClasses != null)
            {
                var i = 0;
                foreach (var assetClass in AssetClasses)
                {
                    if (assetClass.Code == assetClassCode)
                    {
                        return i;
                    }
                    i++;
                }
            }
            return -1;
        }

        /// <summary>
        /// Empty for no selection; otherwise the code of the rate at the index.
        /// </summary>
        public string RateNamesIndexToCode()
        {
            if (RateNamesIndex == -1)
            {
                return "";
            }
            return Rates[RateNamesIndex].Code;
        }

        /// <summary>
        /// Null for no selection, which Quantity and RateNamesIndex treat as freely editable
        /// quantity.
        /// </summary>
        public FieldSheet.Droid.GalrotiaMobileWorkOrderService.Rate RateNamesIndexToRate()
        {
            if (RateNamesIndex == -1)
            {
                return null;
            }
            return Rates[RateNamesIndex];
        }

        /// <summary>
        /// First matching position in Rates, or -1 when the list is null or has no match.
        /// </summary>
        public int RateCodeToRateNamesIndex(string rateCode)
        {
            if (Rates != null)
            {
                var i = 0;
                foreach (var rate in Rates)
                {
                    if (rate.Code == rateCode)
                    {
                        return i;
                    }
                    i++;
                }
            }
            return -1;
        }
    }
}
