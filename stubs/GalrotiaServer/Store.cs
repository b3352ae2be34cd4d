// Stand-in for the Galrotia Mobile server: its database, an in-memory store loaded from a seed
// data file (SeedData.json) written in the client proxy's own data types.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using Newtonsoft.Json;

namespace GalrotiaMobileServer
{
	/// <summary>
	/// A user who can sign in, and the employee record behind the account.
	/// </summary>
	public class User
	{
		public string UserName { get; set; }
		public string Password { get; set; }
		/// <summary>
		/// Number of the employee (Store.Employees) the user is.
		/// </summary>
		public string EmployeeNumber { get; set; }
	}

	/// <summary>
	/// Stock of one inventory item at one item location, for one servicing department.
	/// </summary>
	public class StockItem
	{
		public string Code { get; set; }
		public string Description { get; set; }
		public string LocationCode { get; set; }
		public string DepartmentCode { get; set; }
		public double Quantity { get; set; }
	}

	/// <summary>
	/// A file attached to a work order.
	/// </summary>
	public class StoredAttachment
	{
		public int WorkOrderId { get; set; }
		public string Serial { get; set; }
		public string Document { get; set; }
		public int AttachmentTypeId { get; set; }
		public DateTime AddDate { get; set; }
		public byte[] Content { get; set; }
	}

	/// <summary>
	/// Everything the server knows. Public lists are the seed file's top-level members; the
	/// operations read and change them in place, so a later query returns what an earlier write did.
	/// </summary>
	public class Store
	{
		public List<User> Users { get; set; } = new List<User>();
		public List<EmployeeDefaultPayInfo> Employees { get; set; } = new List<EmployeeDefaultPayInfo>();
		public List<Department> Departments { get; set; } = new List<Department>();
		public List<Activity> Activities { get; set; } = new List<Activity>();
		public List<ActivityRequestingDepartment> ActivityRequestingDepartments { get; set; } = new List<ActivityRequestingDepartment>();
		public Dictionary<string, bool> Permissions { get; set; } = new Dictionary<string, bool>();
		public Dictionary<string, bool> BusinessRules { get; set; } = new Dictionary<string, bool>();
		public WorkOrderSettingsDTO WorkOrderSettings { get; set; } = new WorkOrderSettingsDTO();
		public List<ItemLocation> Locations { get; set; } = new List<ItemLocation>();
		public List<StockItem> Stock { get; set; } = new List<StockItem>();
		/// <summary>
		/// Inventory posting per servicing department code; "" is every other department's.
		/// </summary>
		public Dictionary<string, InventoryPostingConfiguration> InventoryPosting { get; set; } = new Dictionary<string, InventoryPostingConfiguration>();
		public List<Vendor> Vendors { get; set; } = new List<Vendor>();
		public List<EquipmentAsset> EquipmentAssets { get; set; } = new List<EquipmentAsset>();
		public List<Rate> EquipmentRates { get; set; } = new List<Rate>();
		public List<WorkOrderCustomFieldGroupDTO> CustomFieldGroups { get; set; } = new List<WorkOrderCustomFieldGroupDTO>();
		public List<WorkOrderCustomCodeActivityDTO> CustomCodeActivities { get; set; } = new List<WorkOrderCustomCodeActivityDTO>();
		public List<WorkOrderCustomCodeGlobalDTO> CustomCodeGlobals { get; set; } = new List<WorkOrderCustomCodeGlobalDTO>();
		public List<WorkOrderCustomCodeServicingDepartmentDTO> CustomCodeServicingDepartments { get; set; } = new List<WorkOrderCustomCodeServicingDepartmentDTO>();
		public List<WorkOrderCustomFieldActivityDTO> CustomFieldActivities { get; set; } = new List<WorkOrderCustomFieldActivityDTO>();
		public List<WorkOrderCustomFieldGlobalDTO> CustomFieldGlobals { get; set; } = new List<WorkOrderCustomFieldGlobalDTO>();
		public List<WorkOrderCustomFieldServicingDepartmentDTO> CustomFieldServicingDepartments { get; set; } = new List<WorkOrderCustomFieldServicingDepartmentDTO>();
		public List<ResolutionCodeDTO> ResolutionCodes { get; set; } = new List<ResolutionCodeDTO>();
		public List<ActivityResolutionCodeAssociationDTO> ActivityResolutionCodes { get; set; } = new List<ActivityResolutionCodeAssociationDTO>();
		public List<AssigneeEmployeeDTO> EmployeeAssignees { get; set; } = new List<AssigneeEmployeeDTO>();
		public List<AssigneeVendorDTO> VendorAssignees { get; set; } = new List<AssigneeVendorDTO>();
		public List<AssigneeCrewDTO> CrewAssignees { get; set; } = new List<AssigneeCrewDTO>();
		public List<AssigneeCustomDTO> CustomAssignees { get; set; } = new List<AssigneeCustomDTO>();
		public List<AssigneeUBTechDTO> UBTechAssignees { get; set; } = new List<AssigneeUBTechDTO>();
		/// <summary>
		/// The statuses a work order may move to, by its current status code.
		/// </summary>
		public Dictionary<int, int[]> StatusTransitions { get; set; } = new Dictionary<int, int[]>();
		public List<WorkOrderDTO> WorkOrders { get; set; } = new List<WorkOrderDTO>();
		public List<Asset> Assets { get; set; } = new List<Asset>();
		public List<StoredAttachment> Attachments { get; set; } = new List<StoredAttachment>();
		/// <summary>
		/// Utility-billing meters in stock, not yet installed at a service.
		/// </summary>
		public List<UBMeterDTO> UBAvailableMeters { get; set; } = new List<UBMeterDTO>();
		public Dictionary<string, string> UBMeterReasons { get; set; } = new Dictionary<string, string>();
		public Dictionary<string, string> UBWorkOrderReasons { get; set; } = new Dictionary<string, string>();
		public Dictionary<string, string> UBMeterReadCodes { get; set; } = new Dictionary<string, string>();
		public Dictionary<string, string> UBMeterStatuses { get; set; } = new Dictionary<string, string>();
		public Dictionary<string, string> UBServiceMeterStatuses { get; set; } = new Dictionary<string, string>();
		/// <summary>
		/// The next id handed out to anything new (work orders, tasks, comments, entries, attachments).
		/// </summary>
		public int NextId { get; set; } = 10000;

		/// <summary>
		/// Reads a seed data file. Work orders get empty lists where the file leaves them out, as
		/// the server always sends them.
		/// </summary>
		public static Store Load(string path)
		{
			var store = JsonConvert.DeserializeObject<Store>(File.ReadAllText(path));
			foreach (var workOrder in store.WorkOrders)
			{
				Complete(workOrder);
			}
			return store;
		}

		public int NewId()
		{
			return NextId++;
		}

		public User FindUser(string userName)
		{
			return Users.FirstOrDefault(u => string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase));
		}

		public EmployeeDefaultPayInfo FindEmployee(string number)
		{
			return Employees.FirstOrDefault(e => string.Equals(e.ActualEmployee.Number, number, StringComparison.OrdinalIgnoreCase));
		}

		public WorkOrderDTO FindWorkOrder(string number)
		{
			return WorkOrders.FirstOrDefault(w => string.Equals(w.Number, number, StringComparison.OrdinalIgnoreCase));
		}

		public WorkOrderDTO FindWorkOrder(int id)
		{
			return WorkOrders.FirstOrDefault(w => w.Id == id);
		}

		public TaskDTO FindTask(string workOrderNumber, string taskNumber)
		{
			return FindWorkOrder(workOrderNumber)?.Tasks.FirstOrDefault(t => t.Number == taskNumber);
		}

		public IEnumerable<TaskDTO> Tasks
		{
			get { return WorkOrders.SelectMany(w => w.Tasks); }
		}

		/// <summary>
		/// Fills the lists a work order and its tasks are never sent without.
		/// </summary>
		public static void Complete(WorkOrderDTO workOrder)
		{
			workOrder.Comments = workOrder.Comments ?? new WorkOrderCommentDTO[0];
			workOrder.Tasks = workOrder.Tasks ?? new TaskDTO[0];
			workOrder.AvailableActionStatusCodes = workOrder.AvailableActionStatusCodes ?? new int[0];
			foreach (var task in workOrder.Tasks)
			{
				task.Comments = task.Comments ?? new TaskCommentDTO[0];
				task.ChecklistItems = task.ChecklistItems ?? new ChecklistItemDTO[0];
				task.EquipmentEntries = task.EquipmentEntries ?? new EquipmentEntryDTO[0];
				task.InventoryEntries = task.InventoryEntries ?? new InventoryEntryDTO[0];
				task.LaborEntries = task.LaborEntries ?? new LaborEntryDTO[0];
				task.SupplyEntries = task.SupplyEntries ?? new SupplyEntryDTO[0];
			}
			if (!string.IsNullOrEmpty(workOrder.UBWorkOrderTypeCode))
			{
				workOrder.UBCustomer = workOrder.UBCustomer ?? new UBCustomerDTO();
				workOrder.UBNote = workOrder.UBNote ?? new UBWorkOrderNoteDTO();
				workOrder.UBComments = workOrder.UBComments ?? new UBWorkOrderCommentsDTO();
			}
		}

		/// <summary>
		/// Marks every value-type member of a new record as present, so that it goes on the wire.
		/// </summary>
		public static T Specified<T>(T record)
		{
			foreach (var property in record.GetType().GetProperties().Where(p => p.Name.EndsWith("Specified") && p.PropertyType == typeof(bool)))
			{
				property.SetValue(record, true);
			}
			return record;
		}

		/// <summary>
		/// A date sent as text by the app ("MM/dd/yyyy", optionally with " HH:mm:ss"); blank or
		/// unreadable gives null.
		/// </summary>
		public static DateTime? ParseDate(string text)
		{
			DateTime date;
			if (DateTime.TryParseExact((text ?? "").Trim(), new[] { "MM/dd/yyyy", "MM/dd/yyyy HH:mm:ss", "MM/dd/yyyy HH:mm" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
			{
				return date;
			}
			return null;
		}

		/// <summary>
		/// A number sent as text by the app (written in the device's culture).
		/// </summary>
		public static double? ParseNumber(string text)
		{
			double number;
			if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out number) || double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			{
				return number;
			}
			return null;
		}
	}
}
