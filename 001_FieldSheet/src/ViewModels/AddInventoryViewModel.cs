/*
 * Backs an add-or-edit inventory page. The user picks a location, and that choice selects the
 * inventory items offered for the task's work order. A picker index into Locations is the shared
 * state: it maps to a location code, drives the item lookup, and clears the chosen item when it
 * changes. FilterInventoryItemsByLocationAndServicingDepartment fetches items for that code and
 * the work order's servicing department. It then publishes them both as a plain list and as search
 * results sorted by description. EditMode decides the captions shown for adding versus updating.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Services;

namespace FieldSheet.ViewModels
{
	public class AddInventoryViewModel : BaseViewModel
	{
		/// <summary>
		/// Defaults to midnight of the current local day, so the time part is zero unless a caller
		/// assigns another value.
		/// </summary>
		public DateTime AssignmentDate { get; set; } = DateTime.Now.Date;

		public AddInventoryViewModel()
		{
			// Writes the backing field directly from the stored app settings, so no
			// PreferredLocationCode change notification is raised during construction.
			_preferredLocationCode = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.PREFERED_LOCATION_CODE_KEY);
		}
		public EditModeEnum EditMode { get; set; }
		/// <summary>
		/// Button caption for the current mode: "Add" or "Update". Any other enum value gives an
		/// empty string.
		/// </summary>
		public string SubmitLinkText
		{
			get
			{
				string result = "";
				switch (EditMode)
				{
					case EditModeEnum.Add:
						result = "Add";
						break;
					case EditModeEnum.Edit:
						result = "Update";
						break;
					default:
						break;
				}
				return result;
			}
		}
		/// <summary>
		/// Page heading chosen the same way as SubmitLinkText, empty outside the two known modes.
		/// </summary>
		public string PageSubtitleText
		{
			get
			{
				string result = "";
				switch (EditMode)
				{
					case EditModeEnum.Add:
						result = "Add Inventory";
						break;
					case EditModeEnum.Edit:
						result = "Update Inventory";
						break;
					default:
						break;
				}
				return result;
			}
		}
		string _preferredLocationCode = "";
		public string PreferredLocationCode
		{
			get
			{
				return _preferredLocationCode;
			}
			set
			{
				SetProperty<string>(ref _preferredLocationCode, value, "PreferredLocationCode");
			}
		}
		public FieldSheet.Models.WorkOrderDeep.Task Task { get; set; }
		public InventoryPostingConfiguration InventoryPostingConfiguration { get; set; }
		public string Comment { get; set; } = string.Empty;
		public double Quantity { get; set; }
		InventoryItem _inventoryItem = new InventoryItem();
		public InventoryItem InventoryItem 
		{
			get
			{
				return _inventoryItem;
			}
			set
			{
                // Also raises CodeAndDescription, because that text is derived from the item held
                // here.
                SetProperty(ref _inventoryItem, value, "InventoryItem");
				NotifyPropertyChanged("CodeAndDescription");
			}
		}

		/// <summary>
		/// With Code "P100" and Description "Pipe", the result is "P100", the app's field
		/// separator, then "Pipe", separated by spaces. A null or blank code yields an empty string
		/// even when a description exists.
		/// </summary>
		public string CodeAndDescription
		{
			get
			{
				if (string.IsNullOrWhiteSpace(_inventoryItem.Code))
				{
					return "";
				}
				else
				{
					return $"{_inventoryItem.Code} {FieldSheetApp.FieldSeparator} {_inventoryItem.Description}";
				}
			}
		}

		List<ItemLocation> _locations;
		public List<ItemLocation> Locations
		{
			get
			{
				return _locations;
			}
			set
			{
				SetProperty(ref _locations, value, "Locations");
				NotifyPropertyChanged("LocationNames");
			}
		}

		/// <summary>
		/// Names kept in the same order as Locations, so a picker index maps straight back to an
		/// entry.
		/// </summary>
		List<string> _locationNames;
		public List<string> LocationNames
		{
			get
			{
				// Built on the first read once Locations is non-null, then returned as is on later
				// reads.
				if (Locations != null && _locationNames == null)
				{
					_locationNames = new List<string>();
					foreach (ItemLocation itemLocation in Locations)
					{
						_locationNames.Add(itemLocation.Location);
					}
				}
				return _locationNames;
			}
		}
		/// <summary>
		/// -1 means no location has been picked yet; LocationNamesIndexToCode depends on this
		/// value.
		/// </summary>
		int _locationNamesIndex = -1;
		public int LocationNamesIndex
		{
			get
			{
				return _locationNamesIndex;
			}
			set
			{
				if (value == _locationNamesIndex)
				{
					//When a location selection is changed after being previously
					//set, clear inventory item because it may no longer be valid
					//for the new selection. In the case of a new Inventory being
					//added, locationNamesIndex is initially -1, but ignore that.
					return;
				}
				// Only a change away from an earlier real selection resets the item; moving from
				// -1 to a first choice keeps it. Resetting through the property also refreshes
				// CodeAndDescription.
				if (_locationNamesIndex != -1)
				{
					InventoryItem = new InventoryItem(); 
				}
				_locationNamesIndex = value;
				NotifyPropertyChanged("LocationNamesIndex");
			}
		}

		List<InventoryItem> _inventoryItemsForLocation = new List<InventoryItem>();
		public List<InventoryItem> InventoryItemsForLocation
        {
			get
			{
				return _inventoryItemsForLocation;
			}
			set
			{
				SetProperty(ref _inventoryItemsForLocation, value, "InventoryItemsForLocation");
				NotifyPropertyChanged("InventoryItemsForLocationCount");
			}
        }
        public int InventoryItemsForLocationCount
        {
			get
			{
				if (_inventoryItemsForLocation != null)
				{
					return _inventoryItemsForLocation.Count;
				}
				else
				{
					return 0;
				}
			}
        }

		/// <summary>
		/// Requires Task and Task.WorkOrder to be set. The location code is empty when nothing has
		/// been picked, and the provider is called with that code and the work order's servicing
		/// department.
		/// </summary>
		public async Task<object> FilterInventoryItemsByLocationAndServicingDepartment()
        {
			// Empties the existing list object in place, which raises no count notification of its
			// own.
			InventoryItemsForLocation.Clear();
			IEnumerable<InventoryItem> inventoryItemsForLocationAndDepartment = await WorkOrderProvider.
				GetInventoryItemsByLocationAndServicingDepartment(LocationNamesIndexToCode(), Task.WorkOrder.ServicingDepartmentCode);

			List<InventoryItem> itemsForLocation = new List<InventoryItem>();
			foreach (InventoryItem inventoryItem in inventoryItemsForLocationAndDepartment)
			{
				itemsForLocation.Add(inventoryItem);
			}
			// Assigning through the property raises InventoryItemsForLocationCount for the new
			// list.
			InventoryItemsForLocation = itemsForLocation;

			IEnumerable<InventoryItem> inventoryItems = from inventoryItem in InventoryItemsForLocation
														orderby inventoryItem.Description
														select inventoryItem;

			// A new collection is assigned, so the view and InventoryItemsSearchResultsCount
			// refresh together.
			InventoryItemsSearchResults = new ObservableCollection<InventoryItem>(inventoryItems);

			return new System.Threading.Tasks.TaskCompletionSource<object>(); 
        }
        ObservableCollection<InventoryItem> _inventoryItemsSearchResults = new ObservableCollection<InventoryItem>();
		public ObservableCollection<InventoryItem> InventoryItemsSearchResults
		{
			get
			{
				return _inventoryItemsSearchResults;
			}
			set
			{
				SetProperty(ref _inventoryItemsSearchResults, value, "InventoryItemsSearchResults");
				NotifyPropertyChanged("InventoryItemsSearchResultsCount");
			}
		}

		public int InventoryItemsSearchResultsCount
		{
			get
			{
				if (_inventoryItemsSearchResults != null)
				{
					return _inventoryItemsSearchResults.Count;
				}
				else
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// With Locations [A, B] and index 1, this returns B's Code. Any index other than -1 must
		/// be within Locations.
		/// </summary>
		public string LocationNamesIndexToCode()
        {
			if (LocationNamesIndex == -1)
			{
				//New inventory, user has not selected from picker yet.
				return "";
			}
			else
			{
				return Locations[LocationNamesIndex].Code;
			}
		}

		/// <summary>
		/// Linear search that returns the position of the first exact Code match; for example, "B"
		/// in codes [A, B, B] gives 1. Returns -1 when there is no match or Locations is null,
		/// which LocationNamesIndex treats as no selection.
		/// </summary>
		public int LocationCodeToLocationNamesIndex(string locationCode)
        {
			if (Locations != null)
			{
				int locationIndex = 0;
				foreach (ItemLocation itemLocation in Locations)
				{
					if (itemLocation.Code == locationCode)
					{
						return locationIndex;
					}
					else
					{
						locationIndex++;
					}
				}
			} 
			return -1;
		}

		public enum EditModeEnum
		{
			Add,
			Edit
		}

		public InventoryEntry InventoryEntryToEdit { get; set; }

    }
}
