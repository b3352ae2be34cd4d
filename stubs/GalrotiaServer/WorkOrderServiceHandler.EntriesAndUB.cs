// Stand-in for the Galrotia Mobile server: the operations of its WorkOrderService.svc for labor,
// equipment, supply and inventory entries, attachments, new work orders, assets and utility billing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;

namespace GalrotiaMobileServer
{
	public partial class WorkOrderServiceHandler
	{
		#region Labor, equipment, supplies, inventory

		public EmployeeDefaultPayInfo[] GetEmployeesWithDefaultPayInfo(string user, string password, string workOrderId, out string errorMessage)
		{
			var caller = Authenticate(user, password);
			errorMessage = "";
			return _store.Employees.Select(e => Store.Specified(new EmployeeDefaultPayInfo { ActualEmployee = e.ActualEmployee, PayInfo = e.PayInfo, IsCurrentUser = e.ActualEmployee.Number == caller.EmployeeNumber })).ToArray();
		}

		public string AddLabor(string user, string password, string woNum, string taskNum, Employee[] laborList, out string error)
		{
			Authenticate(user, password);
			var task = _store.FindTask(woNum, taskNum);
			error = task == null ? $"Task {taskNum} of work order {woNum} not found" : "";
			foreach (var labor in task == null ? new Employee[0] : laborList ?? new Employee[0])
			{
				var employee = _store.FindEmployee(labor.Employeenumber)?.ActualEmployee;
				var hours = Store.ParseNumber(labor.Hours);
				if (employee == null || hours == null)
				{
					error = employee == null ? $"Employee {labor.Employeenumber} not found" : $"Hours \"{labor.Hours}\" is not a number";
					return Failure;
				}
				task.LaborEntries = Append(task.LaborEntries, Store.Specified(new LaborEntryDTO { Id = _store.NewId(), Date = Store.ParseDate(labor.Date) ?? DateTime.Today, Quantity = hours.Value, EmployeeFullName = $"{employee.FirstName} {employee.LastName}", Comment = labor.Comment }));
			}
			return task == null ? Failure : Success;
		}

		public string UpdateLaborWithComment(string user, string password, string laborDetailId, string date, string time, string quantity, string comment)
		{
			Authenticate(user, password);
			var labor = _store.Tasks.SelectMany(t => t.LaborEntries).FirstOrDefault(l => l.Id.ToString() == laborDetailId);
			var hours = Store.ParseNumber(quantity);
			if (labor == null || hours == null)
			{
				return Failure;
			}
			labor.Date = Store.ParseDate(date) ?? labor.Date;
			labor.Quantity = hours.Value;
			labor.Comment = comment;
			return Success;
		}

		public string UpdateLabor(string user, string password, string workOrderDetailId, string date, string time, string quantity)
		{
			var labor = _store.Tasks.SelectMany(t => t.LaborEntries).FirstOrDefault(l => l.Id.ToString() == workOrderDetailId);
			return UpdateLaborWithComment(user, password, workOrderDetailId, date, time, quantity, labor?.Comment);
		}

		/// <summary>
		/// Removes a labor, equipment, supply or inventory entry; inventory goes back into stock.
		/// </summary>
		public string DeleteDetail(string user, string password, int detailId, bool detailIdSpecified, out string errorMessage)
		{
			Authenticate(user, password);
			errorMessage = "";
			foreach (var task in _store.Tasks)
			{
				var inventory = task.InventoryEntries.FirstOrDefault(i => i.Id == detailId);
				if (inventory != null)
				{
					TakeFromStock(inventory.InventoryCode, inventory.LocationCode, -inventory.Quantity);
				}
				var count = task.LaborEntries.Length + task.EquipmentEntries.Length + task.SupplyEntries.Length + task.InventoryEntries.Length;
				task.LaborEntries = task.LaborEntries.Where(e => e.Id != detailId).ToArray();
				task.EquipmentEntries = task.EquipmentEntries.Where(e => e.Id != detailId).ToArray();
				task.SupplyEntries = task.SupplyEntries.Where(e => e.Id != detailId).ToArray();
				task.InventoryEntries = task.InventoryEntries.Where(e => e.Id != detailId).ToArray();
				if (count != task.LaborEntries.Length + task.EquipmentEntries.Length + task.SupplyEntries.Length + task.InventoryEntries.Length)
				{
					return Success;
				}
			}
			errorMessage = $"Detail {detailId} not found";
			return Failure;
		}

		/// <summary>
		/// Adds equipment use to a task, or changes the entry whose id is the item's DetailId.
		/// </summary>
		public string AddEquipment(string user, string password, string woNum, string taskNum, Equipment[] equipmentitems, out string error)
		{
			Authenticate(user, password);
			var task = _store.FindTask(woNum, taskNum);
			error = task == null ? $"Task {taskNum} of work order {woNum} not found" : "";
			foreach (var item in task == null ? new Equipment[0] : equipmentitems ?? new Equipment[0])
			{
				var asset = _store.EquipmentAssets.FirstOrDefault(a => a.EquipmentCode == item.EquipmentCode);
				var quantity = Store.ParseNumber(item.Quantity);
				if (asset == null || quantity == null)
				{
					error = asset == null ? $"Equipment {item.EquipmentCode} not found" : $"Quantity \"{item.Quantity}\" is not a number";
					return Failure;
				}
				var entry = task.EquipmentEntries.FirstOrDefault(e => e.Id == item.DetailId);
				if (entry == null)
				{
					entry = Store.Specified(new EquipmentEntryDTO { Id = _store.NewId() });
					task.EquipmentEntries = Append(task.EquipmentEntries, entry);
				}
				entry.Date = Store.ParseDate(item.Date) ?? DateTime.Today;
				entry.Description = asset.Description;
				entry.EquipmentCode = asset.EquipmentCode;
				entry.DepartmentCode = item.Department ?? asset.Department;
				entry.EquipmentAssetClassCode = item.ClassCode?.Code ?? asset.AssetClassCode;
				entry.RateCode = item.RateCode;
				entry.Quantity = quantity.Value;
				entry.Comment = item.Comment;
			}
			return task == null ? Failure : Success;
		}

		/// <summary>
		/// Adds a supply (vendor part) to a work order's task, or changes the entry whose id is DetailId.
		/// </summary>
		public string AddSupply(string username, string password, string workOrderId, Supply supply, out string errorMessage, out int supplyId, out bool supplyIdSpecified)
		{
			Authenticate(username, password);
			int id;
			var workOrder = int.TryParse(workOrderId, out id) ? _store.FindWorkOrder(id) : null;
			var task = workOrder?.Tasks.FirstOrDefault(t => t.Number == supply?.TaskNumber);
			var vendor = _store.Vendors.FirstOrDefault(v => v.Code == supply?.Vendor?.Code);
			supplyId = 0;
			supplyIdSpecified = false;
			errorMessage = task == null ? $"Task {supply?.TaskNumber} of work order {workOrderId} not found" : vendor == null ? $"Vendor {supply.Vendor?.Code} not found" : "";
			if (errorMessage != "")
			{
				return Failure;
			}
			var entry = task.SupplyEntries.FirstOrDefault(e => e.Id == supply.DetailId);
			if (entry == null)
			{
				entry = Store.Specified(new SupplyEntryDTO { Id = _store.NewId() });
				task.SupplyEntries = Append(task.SupplyEntries, entry);
			}
			entry.Date = supply.DateSpecified ? supply.Date : DateTime.Today;
			entry.Description = supply.Description;
			entry.PartNumber = supply.PartNumber;
			entry.Quantity = supply.Quantity;
			entry.Rate = supply.Rate;
			entry.VendorCode = vendor.Code;
			entry.VendorName = vendor.Name;
			entry.Comment = supply.Comment;
			supplyId = entry.Id;
			supplyIdSpecified = true;
			return Success;
		}

		public Supply[] GetSupplies(string user, string password, string workOrderId, out string errorMessage)
		{
			Authenticate(user, password);
			int id;
			var workOrder = int.TryParse(workOrderId, out id) ? _store.FindWorkOrder(id) : null;
			errorMessage = workOrder == null ? $"Work order {workOrderId} not found" : "";
			return (workOrder?.Tasks ?? new TaskDTO[0]).SelectMany(t => t.SupplyEntries.Select(s => Store.Specified(new Supply { DetailId = s.Id, TaskNumber = t.Number, Vendor = new Vendor { Code = s.VendorCode, Name = s.VendorName }, PartNumber = s.PartNumber, Description = s.Description, Rate = s.Rate, Quantity = s.Quantity, Date = s.Date, Comment = s.Comment }))).ToArray();
		}

		public InventoryPostingConfiguration GetInventoryPost(string user, string password, string departmentCode, out string errorMessage)
		{
			Authenticate(user, password);
			errorMessage = "";
			InventoryPostingConfiguration posting;
			return _store.InventoryPosting.TryGetValue(departmentCode ?? "", out posting) || _store.InventoryPosting.TryGetValue("", out posting) ? posting : new InventoryPostingConfiguration { Method = "B" };
		}

		public InventoryItem[] GetInventoryByLocationAndServicingDepartment(string user, string password, string itemLocationCode, string servicingDepartmentCode)
		{
			Authenticate(user, password);
			return _store.Stock.Where(s => s.LocationCode == itemLocationCode && (string.IsNullOrEmpty(servicingDepartmentCode) || s.DepartmentCode == servicingDepartmentCode))
				.Select(s => new InventoryItem { Code = s.Code, Description = s.Description, Quantity = s.Quantity.ToString(CultureInfo.CurrentCulture) }).ToArray();
		}

		public string GetInventoryQuantity(string user, string password, string itemNumber, string locationCode)
		{
			Authenticate(user, password);
			var stock = _store.Stock.FirstOrDefault(s => s.Code == itemNumber && s.LocationCode == locationCode);
			return stock == null ? Failure : stock.Quantity.ToString(CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Issues inventory from a location to a task (detailId -1: a new entry, otherwise the entry
		/// to change); the stock on hand goes down by what is issued.
		/// </summary>
		public string AddOrUpdateInventory(string user, string password, string woNum, string taskNum, int detailId, bool detailIdSpecified, string itemNumber, string locationCode, string quantity, string comment, string date, string startTime, string endTime)
		{
			Authenticate(user, password);
			var task = _store.FindTask(woNum, taskNum);
			var stock = _store.Stock.FirstOrDefault(s => s.Code == itemNumber && s.LocationCode == locationCode);
			var amount = Store.ParseNumber(quantity);
			var entry = task?.InventoryEntries.FirstOrDefault(e => e.Id == detailId);
			if (task == null || stock == null || amount == null || (detailId > 0 && entry == null))
			{
				return Failure;
			}
			if (entry == null)
			{
				entry = Store.Specified(new InventoryEntryDTO { Id = _store.NewId() });
				task.InventoryEntries = Append(task.InventoryEntries, entry);
			}
			else
			{
				TakeFromStock(entry.InventoryCode, entry.LocationCode, -entry.Quantity);
			}
			TakeFromStock(itemNumber, locationCode, amount.Value);
			entry.InventoryCode = stock.Code;
			entry.Description = stock.Description;
			entry.LocationCode = stock.LocationCode;
			entry.LocationDescription = _store.Locations.FirstOrDefault(l => l.Code == locationCode)?.Location;
			entry.Quantity = amount.Value;
			entry.Date = Store.ParseDate(date) ?? DateTime.Today;
			entry.Comment = comment;
			return entry.Id.ToString();
		}

		void TakeFromStock(string itemNumber, string locationCode, double quantity)
		{
			var stock = _store.Stock.FirstOrDefault(s => s.Code == itemNumber && s.LocationCode == locationCode);
			if (stock != null)
			{
				stock.Quantity -= quantity;
			}
		}

		#endregion

		#region Attachments

		public string AttachFile(string user, string password, string workOrderId, string filename, string base64String, out string errcd)
		{
			return AttachFileWithType(user, password, workOrderId, filename, -1, false, base64String, out errcd);
		}

		/// <summary>
		/// Stores a file on a work order; the result is the new attachment's serial.
		/// </summary>
		public string AttachFileWithType(string user, string password, string workOrderId, string filename, int attachmentTypeId, bool attachmentTypeIdSpecified, string base64String, out string errcd)
		{
			Authenticate(user, password);
			int id;
			var workOrder = int.TryParse(workOrderId, out id) ? _store.FindWorkOrder(id) : null;
			byte[] content = null;
			try
			{
				content = Convert.FromBase64String(base64String ?? "");
			}
			catch (FormatException)
			{
			}
			errcd = workOrder == null ? $"Work order {workOrderId} not found" : content == null ? "The file is not base64 text" : "";
			if (errcd != "")
			{
				return Failure;
			}
			var attachment = new StoredAttachment { WorkOrderId = id, Serial = _store.NewId().ToString(), Document = filename, AttachmentTypeId = attachmentTypeId, AddDate = DateTime.Now, Content = content };
			_store.Attachments.Add(attachment);
			return attachment.Serial;
		}

		/// <summary>
		/// The work order's attachments as the server lists them: one line per attachment,
		/// "serial|added (ISO 8601)|file name" ("" for none), read back by FormatAttachmentList.
		/// </summary>
		public string GetAttachmentList(string user, string password, string workOrderId, out string error)
		{
			Authenticate(user, password);
			int id;
			var workOrder = int.TryParse(workOrderId, out id) ? _store.FindWorkOrder(id) : null;
			error = workOrder == null ? $"Work order {workOrderId} not found" : "";
			return workOrder == null ? Failure : string.Join("\n", _store.Attachments.Where(a => a.WorkOrderId == id).Select(a => $"{a.Serial}|{a.AddDate:s}|{a.Document}"));
		}

		public Attachment[] FormatAttachmentList(string attachmentList)
		{
			Authenticate(null, null, false);
			return (attachmentList ?? "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(line => line.Split(new[] { '|' }, 3))
				.Where(parts => parts.Length == 3).Select(parts => new Attachment { Serial = parts[0], AddDate = parts[1], Document = parts[2] }).ToArray();
		}

		public AttachmentData GetAttachmentById(string user, string password, string docSerial, string woNumber, out string error)
		{
			Authenticate(user, password);
			var workOrder = _store.FindWorkOrder(woNumber);
			var attachment = _store.Attachments.FirstOrDefault(a => a.Serial == docSerial && a.WorkOrderId == workOrder?.Id);
			error = attachment == null ? $"Attachment {docSerial} of work order {woNumber} not found" : "Attachment retreive completed succesfully.";
			return attachment == null ? null : new AttachmentData { value = Convert.ToBase64String(attachment.Content) };
		}

		public string DeleteAttachment(string user, string password, string workOrderId, string attachmentSerial, string filename, out string errorMessage)
		{
			Authenticate(user, password);
			var removed = _store.Attachments.RemoveAll(a => a.WorkOrderId.ToString() == workOrderId && a.Serial == attachmentSerial);
			errorMessage = removed == 0 ? $"Attachment {attachmentSerial} of work order {workOrderId} not found" : "";
			return removed == 0 ? Failure : Success;
		}

		#endregion

		#region New work orders

		public string AddWorkOrder(string user, string password, string woType, string description, string activity, string requestingDept, string servicingDept, string startDate, string endDate, bool assignToUser, bool assignToUserSpecified, out string woNumber, out int woID, out bool woIDSpecified)
		{
			var caller = Authenticate(user, password);
			return NewWorkOrder(new WorkOrderDTO { LegacyWorkOrderTypeCode = woType, Description = description }, activity, servicingDept, startDate, endDate, -1, assignToUser ? "Employee" : "", AssigneeIdOf(caller).ToString(), out woNumber, out woID, out woIDSpecified);
		}

		public string AddWorkOrderWithAsset(string username, string password, string woType, string description, string activity, string requestingDept, string servicingDept, string startDate, string endDate, bool assignToUser, bool assignToUserSpecified, int assetId, bool assetIdSpecified, out string woNumber, out int woID, out bool woIDSpecified)
		{
			var caller = Authenticate(username, password);
			return NewWorkOrder(new WorkOrderDTO { LegacyWorkOrderTypeCode = woType, Description = description }, activity, servicingDept, startDate, endDate, assetId, assignToUser ? "Employee" : "", AssigneeIdOf(caller).ToString(), out woNumber, out woID, out woIDSpecified);
		}

		public string AddWorkOrderWithUBReason(string username, string password, string woType, string description, string activity, string requestingDept, string servicingDept, string startDate, string endDate, bool assignToUser, bool assignToUserSpecified, int assetId, bool assetIdSpecified, string ubReasonCode, out string woNumber, out int woID, out bool woIDSpecified)
		{
			var caller = Authenticate(username, password);
			return NewWorkOrder(new WorkOrderDTO { LegacyWorkOrderTypeCode = woType, Description = description, UBReasonCode = ubReasonCode }, activity, servicingDept, startDate, endDate, assetId, assignToUser ? "Employee" : "", AssigneeIdOf(caller).ToString(), out woNumber, out woID, out woIDSpecified);
		}

		public string AddWorkOrderWithAddressAndContact(bool testMethodExists, bool testMethodExistsSpecified, string username, string password, string woType, string description, string activity, string requestingDept, string servicingDept, string startDate, string endDate, bool assignToUser, bool assignToUserSpecified, int assetId, bool assetIdSpecified, string ubReasonCode, string addressStreetNumber, string addressStreetName, string addressUnitApartmentNumber, string addressCity, string addressStateCode, string addressZipCode, double latitude, bool latitudeSpecified, double longitude, bool longitudeSpecified, ContactDTO[] contacts, out string woNumber, out int woID, out bool woIDSpecified)
		{
			if (testMethodExists)
			{
				return Probe(out woNumber, out woID, out woIDSpecified);
			}
			var caller = Authenticate(username, password);
			var workOrder = WithAddress(new WorkOrderDTO { LegacyWorkOrderTypeCode = woType, Description = description, UBReasonCode = ubReasonCode, Contacts = contacts }, addressStreetNumber, addressStreetName, addressUnitApartmentNumber, addressCity, addressStateCode, addressZipCode, latitude, longitude);
			return NewWorkOrder(workOrder, activity, servicingDept, startDate, endDate, assetId, assignToUser ? "Employee" : "", AssigneeIdOf(caller).ToString(), out woNumber, out woID, out woIDSpecified);
		}

		public string AddWorkOrderWithCustomData(bool testMethodExists, bool testMethodExistsSpecified, string description, string activity, string requestingDept, string servicingDept, int servicingDepartmentId, bool servicingDepartmentIdSpecified, string startDate, string endDate, bool assignToUser, bool assignToUserSpecified, int assetId, bool assetIdSpecified, string ubReasonCode, string addressStreetNumber, string addressStreetName, string addressUnitApartmentNumber, string addressCity, string addressStateCode, string addressZipCode, double latitude, bool latitudeSpecified, double longitude, bool longitudeSpecified, ContactDTO[] contacts, WorkOrderCustomDataActivityDTO[] customDataActivityDTOs, WorkOrderCustomDataGlobalDTO[] customDataGlobalDTOs, WorkOrderCustomDataServicingDepartmentDTO[] customDataServicingDepartmentDTOs, out string woNumber, out int woID, out bool woIDSpecified)
		{
			if (testMethodExists)
			{
				return Probe(out woNumber, out woID, out woIDSpecified);
			}
			var caller = Authenticate(null, null, false);
			var workOrder = WithAddress(new WorkOrderDTO { Description = description, UBReasonCode = ubReasonCode, Contacts = contacts, CustomDataActivities = customDataActivityDTOs, CustomDataGlobals = customDataGlobalDTOs, CustomDataServicingDepartments = customDataServicingDepartmentDTOs }, addressStreetNumber, addressStreetName, addressUnitApartmentNumber, addressCity, addressStateCode, addressZipCode, latitude, longitude);
			return NewWorkOrder(workOrder, activity, servicingDept, startDate, endDate, assetId, assignToUser && caller != null ? "Employee" : "", AssigneeIdOf(caller).ToString(), out woNumber, out woID, out woIDSpecified);
		}

		public string AddWorkOrderWithSpecifiedAssignee(bool testMethodExists, bool testMethodExistsSpecified, string description, string activity, string requestingDept, string servicingDept, int servicingDepartmentId, bool servicingDepartmentIdSpecified, string startDate, string endDate, int assetId, bool assetIdSpecified, string ubReasonCode, string addressStreetNumber, string addressStreetName, string addressUnitApartmentNumber, string addressCity, string addressStateCode, string addressZipCode, double latitude, bool latitudeSpecified, double longitude, bool longitudeSpecified, ContactDTO[] contacts, WorkOrderCustomDataActivityDTO[] customDataActivityDTOs, WorkOrderCustomDataGlobalDTO[] customDataGlobalDTOs, WorkOrderCustomDataServicingDepartmentDTO[] customDataServicingDepartmentDTOs, string assigneeType, string employeeId, string crewId, string vendorId, string uBTechId, string customAssigneeId, out string woNumber, out int woID, out bool woIDSpecified)
		{
			if (testMethodExists)
			{
				return Probe(out woNumber, out woID, out woIDSpecified);
			}
			Authenticate(null, null, false);
			var workOrder = WithAddress(new WorkOrderDTO { Description = description, UBReasonCode = ubReasonCode, Contacts = contacts, CustomDataActivities = customDataActivityDTOs, CustomDataGlobals = customDataGlobalDTOs, CustomDataServicingDepartments = customDataServicingDepartmentDTOs }, addressStreetNumber, addressStreetName, addressUnitApartmentNumber, addressCity, addressStateCode, addressZipCode, latitude, longitude);
			var assigneeIds = new Dictionary<string, string> { { "Employee", employeeId }, { "Crew", crewId }, { "Vendor", vendorId }, { "UBTech", uBTechId }, { "Utility Billing Assignee", uBTechId }, { "Custom", customAssigneeId } };
			return NewWorkOrder(workOrder, activity, servicingDept, startDate, endDate, assetId, assigneeType, assigneeIds.ContainsKey(assigneeType ?? "") ? assigneeIds[assigneeType] : "", out woNumber, out woID, out woIDSpecified);
		}

		static string Probe(out string woNumber, out int woID, out bool woIDSpecified)
		{
			woNumber = "";
			woID = 0;
			woIDSpecified = false;
			return "";
		}

		static WorkOrderDTO WithAddress(WorkOrderDTO workOrder, string streetNumber, string streetName, string unit, string city, string state, string zip, double latitude, double longitude)
		{
			workOrder.AddressStreet = string.Join(" ", new[] { streetNumber, streetName, unit }.Where(part => !string.IsNullOrWhiteSpace(part)));
			workOrder.AddressCity = city;
			workOrder.AddressState = state;
			workOrder.AddressZip = zip;
			if (latitude != double.MinValue && longitude != double.MinValue)
			{
				workOrder.Latitude = latitude;
				workOrder.Longitude = longitude;
				workOrder.CoordinateWKID = 4326;
				workOrder.LatitudeSpecified = workOrder.LongitudeSpecified = workOrder.CoordinateWKIDSpecified = true;
			}
			return workOrder;
		}

		/// <summary>
		/// Files a new work order (status New, the next number) with one task for the activity
		/// (its id as text) on the asset (-1: none). Blank result and the new number on success,
		/// the reason otherwise.
		/// </summary>
		string NewWorkOrder(WorkOrderDTO workOrder, string activityId, string servicingDept, string startDate, string endDate, int assetId, string assigneeType, string assigneeId, out string woNumber, out int woID, out bool woIDSpecified)
		{
			Probe(out woNumber, out woID, out woIDSpecified);
			var activity = _store.Activities.FirstOrDefault(a => a.Id == activityId);
			var department = _store.Departments.FirstOrDefault(d => d.Code == servicingDept);
			var asset = _store.Assets.FirstOrDefault(a => a.Id == assetId);
			if (activity == null || department == null || (assetId > 0 && asset == null))
			{
				return activity == null ? $"Activity {activityId} not found" : department == null ? $"Servicing department {servicingDept} not found" : $"Asset {assetId} not found";
			}
			var error = Assign(workOrder, assigneeType, assigneeId);
			if (error != "")
			{
				return error;
			}
			workOrder.Id = _store.NewId();
			SetCustomData(workOrder, workOrder.CustomDataActivities, workOrder.CustomDataGlobals, workOrder.CustomDataServicingDepartments);
			workOrder.Number = (_store.WorkOrders.Select(w => { int n; return int.TryParse(w.Number, out n) ? n : 0; }).DefaultIfEmpty(0).Max() + 1).ToString();
			workOrder.StatusCode = 2;
			workOrder.AvailableActionStatusCodes = _store.StatusTransitions.ContainsKey(2) ? _store.StatusTransitions[2] : new int[0];
			workOrder.ServicingDepartmentCode = department.Code;
			workOrder.ServicingDepartmentId = department.Id;
			workOrder.CreatedDate = DateTime.Now;
			workOrder.RequestedStartDate = Store.ParseDate(startDate) ?? DateTime.Today;
			workOrder.RequestedEndDate = Store.ParseDate(endDate) ?? workOrder.RequestedStartDate;
			workOrder.ScheduledStartDate = workOrder.RequestedStartDate;
			workOrder.ScheduledEndDate = workOrder.RequestedEndDate;
			workOrder.UBReasonDescription = workOrder.UBReasonCode != null && _store.UBWorkOrderReasons.ContainsKey(workOrder.UBReasonCode) ? _store.UBWorkOrderReasons[workOrder.UBReasonCode] : null;
			workOrder.IdSpecified = workOrder.StatusCodeSpecified = workOrder.ServicingDepartmentIdSpecified = workOrder.CreatedDateSpecified = true;
			workOrder.RequestedStartDateSpecified = workOrder.RequestedEndDateSpecified = workOrder.ScheduledStartDateSpecified = workOrder.ScheduledEndDateSpecified = true;
			workOrder.Tasks = new[] { Store.Specified(new TaskDTO { Id = _store.NewId(), Number = "1", ActivityId = activity.Id, ActivityCode = activity.Code, ActivityDescription = activity.Description, Description = workOrder.Description, Asset = asset }) };
			Store.Complete(workOrder);
			_store.WorkOrders.Add(workOrder);
			woNumber = workOrder.Number;
			woID = workOrder.Id;
			woIDSpecified = true;
			return "";
		}

		#endregion

		#region Assets

		/// <summary>
		/// Assets whose code is the search text (exact) or whose code, description or address
		/// contains it, sorted by the named Asset member ("ascending"/"descending"), one page
		/// (numbered from 0) of them, with the number of all matches.
		/// </summary>
		public Asset[] GetAssets(string user, string password, string searchString, bool requireExactAssetCodeMatch, bool requireExactAssetCodeMatchSpecified, string sortField, string sortDirection, int pageNumber, bool pageNumberSpecified, int rowsPerPage, bool rowsPerPageSpecified, out string errorMessage, out int totalMatchingRowsOnServer, out bool totalMatchingRowsOnServerSpecified)
		{
			Authenticate(user, password);
			var search = (searchString ?? "").Trim();
			Func<string, bool> contains = text => text != null && text.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0;
			var matches = _store.Assets.Where(a => requireExactAssetCodeMatch ? string.Equals(a.Code, search, StringComparison.OrdinalIgnoreCase) : contains(a.Code) || contains(a.Description) || contains(a.Address1));
			var sortBy = typeof(Asset).GetProperty(string.IsNullOrWhiteSpace(sortField) ? "Code" : sortField) ?? typeof(Asset).GetProperty("Code");
			matches = string.Equals(sortDirection, "descending", StringComparison.OrdinalIgnoreCase) ? matches.OrderByDescending(a => sortBy.GetValue(a)) : matches.OrderBy(a => sortBy.GetValue(a));
			var all = matches.ToList();
			errorMessage = "";
			totalMatchingRowsOnServer = all.Count;
			totalMatchingRowsOnServerSpecified = true;
			return rowsPerPage > 0 ? all.Skip(Math.Max(0, pageNumber) * rowsPerPage).Take(rowsPerPage).ToArray() : all.ToArray();
		}

		public AssetCategory[] GetAssetCategories(string user, string password, out string errorMessage)
		{
			Authenticate(user, password);
			errorMessage = "";
			return new AssetCategory[0];
		}

		public AssetType[] GetAssetTypesByCategoryAndDepartment(string user, string password, string assetCategoryCode, string departmentCode, out string errorMessage)
		{
			errorMessage = "";
			return GetAssetsByTypeAndDepartment(user, password, null, departmentCode, out errorMessage).Where(a => a.AssetType != null).GroupBy(a => a.AssetType.Code).Select(g => g.First().AssetType).ToArray();
		}

		public Asset[] GetAssetsByTypeAndDepartment(string user, string password, string assetTypeCode, string departmentCode, out string errorMessage)
		{
			Authenticate(user, password);
			errorMessage = "";
			return _store.Assets.Where(a => (assetTypeCode == null || a.AssetType?.Code == assetTypeCode) && (string.IsNullOrEmpty(departmentCode) || a.DepartmentCode == departmentCode)).ToArray();
		}

		#endregion

		#region Utility billing

		public UBMeterDTO[] GetUBAvailableMeters(string user, string password, bool testMethodExistsOnly, bool testMethodExistsOnlySpecified, out string errorMessage)
		{
			errorMessage = "";
			if (testMethodExistsOnly)
			{
				return new UBMeterDTO[0];
			}
			Authenticate(user, password);
			return _store.UBAvailableMeters.ToArray();
		}

		ArrayOfKeyValueOfstringstringKeyValueOfstringstring[] Codes(string user, string password, bool testMethodExistsOnly, Dictionary<string, string> codes, out string errorMessage)
		{
			errorMessage = "";
			if (testMethodExistsOnly)
			{
				return new ArrayOfKeyValueOfstringstringKeyValueOfstringstring[0];
			}
			Authenticate(user, password);
			return codes.Select(c => new ArrayOfKeyValueOfstringstringKeyValueOfstringstring { Key = c.Key, Value = c.Value }).ToArray();
		}

		public ArrayOfKeyValueOfstringstringKeyValueOfstringstring[] GetUBMeterReasons(string user, string password, bool testMethodExistsOnly, bool testMethodExistsOnlySpecified, out string errorMessage)
		{
			return Codes(user, password, testMethodExistsOnly, _store.UBMeterReasons, out errorMessage);
		}

		public ArrayOfKeyValueOfstringstringKeyValueOfstringstring[] GetUBWorkOrderReasons(string user, string password, bool testMethodExistsOnly, bool testMethodExistsOnlySpecified, out string errorMessage)
		{
			return Codes(user, password, testMethodExistsOnly, _store.UBWorkOrderReasons, out errorMessage);
		}

		public ArrayOfKeyValueOfstringstringKeyValueOfstringstring[] GetUBMeterReadCodes(string user, string password, bool testMethodExistsOnly, bool testMethodExistsOnlySpecified, out string errorMessage)
		{
			return Codes(user, password, testMethodExistsOnly, _store.UBMeterReadCodes, out errorMessage);
		}

		public ArrayOfKeyValueOfstringstringKeyValueOfstringstring[] GetUBMeterStatuses(string user, string password, bool testMethodExistsOnly, bool testMethodExistsOnlySpecified, out string errorMessage)
		{
			return Codes(user, password, testMethodExistsOnly, _store.UBMeterStatuses, out errorMessage);
		}

		public ArrayOfKeyValueOfstringstringKeyValueOfstringstring[] GetUBServiceMeterStatuses(string user, string password, bool testMethodExistsOnly, bool testMethodExistsOnlySpecified, out string errorMessage)
		{
			return Codes(user, password, testMethodExistsOnly, _store.UBServiceMeterStatuses, out errorMessage);
		}

		WorkOrderDTO FindUBWorkOrder(int workOrderId)
		{
			var workOrder = _store.FindWorkOrder(workOrderId);
			return string.IsNullOrEmpty(workOrder?.UBWorkOrderTypeCode) ? null : workOrder;
		}

		public string UpdateWorkOrderUBNote(string user, string password, int workOrderId, bool workOrderIdSpecified, string text)
		{
			Authenticate(user, password);
			var workOrder = FindUBWorkOrder(workOrderId);
			if (workOrder == null)
			{
				return Failure;
			}
			workOrder.UBNote.Text = text;
			return Success;
		}

		public string UpdateWorkOrderUBComments(string user, string password, int workOrderId, bool workOrderIdSpecified, string comment1, string comment2, string comment3, string comment4)
		{
			Authenticate(user, password);
			var workOrder = FindUBWorkOrder(workOrderId);
			if (workOrder == null)
			{
				return Failure;
			}
			workOrder.UBComments = new UBWorkOrderCommentsDTO { Comment1 = comment1, Comment2 = comment2, Comment3 = comment3, Comment4 = comment4 };
			return Success;
		}

		/// <summary>
		/// The meter a work order's service meter has after the app sent it (the app sends only a
		/// meter's serial number, manufacturer, flow type and detail id): the one it had when the
		/// serial number is the same, else the available meter the app assigned, else what was sent
		/// (a removed meter is a blank one).
		/// </summary>
		UBMeterDTO AssignedMeter(UBMeterDTO stored, UBMeterDTO sent)
		{
			if (stored != null && stored.SerialNumber == sent?.SerialNumber)
			{
				return stored;
			}
			return _store.UBAvailableMeters.FirstOrDefault(m => m.SerialNumber == sent?.SerialNumber) ?? sent ?? new UBMeterDTO();
		}

		/// <summary>
		/// Records the meter readings of a utility-billing work order's services and, with
		/// completion info, completes it (status Field Complete). Each reading must fit the meter's
		/// dials and, unless overridden, not go below the previous reading. Without completion info
		/// a bad reading fails the call ("-1" and the error); with it, nothing is completed and the
		/// bad readings come back as completion errors.
		/// </summary>
		public string UpdateUBWorkOrder(string user, string password, int workOrderId, bool workOrderIdSpecified, string ubWorkOrderTypeCode, UBWorkOrderCompletionInfoDTO completionInfo, UBWorkOrderServiceInfoDTO[] serviceInfos, out string error, out UBWorkOrderCompletionErrorDTO[] ubWorkOrderCompletionErrors)
		{
			Authenticate(user, password);
			ubWorkOrderCompletionErrors = new UBWorkOrderCompletionErrorDTO[0];
			var workOrder = FindUBWorkOrder(workOrderId);
			error = workOrder == null ? $"Utility billing work order {workOrderId} not found" : "";
			if (workOrder == null)
			{
				return Failure;
			}
			var errors = new List<UBWorkOrderCompletionErrorDTO>();
			var updates = new List<Tuple<UBWorkOrderServiceInfoDTO, UBWorkOrderServiceInfoDTO>>();
			foreach (var sent in serviceInfos ?? new UBWorkOrderServiceInfoDTO[0])
			{
				var stored = workOrder.UBServiceInfos?.FirstOrDefault(s => s.UBService?.Code == sent.UBService?.Code);
				var reading = sent.ReadWorkOrderServiceMeter;
				if (stored == null || reading == null)
				{
					errors.Add(new UBWorkOrderCompletionErrorDTO { EndUserMessage = $"Service {sent.UBService?.Code} is not on this work order", DiagnosticMessage = $"No service {sent.UBService?.Code} on work order {workOrder.Number}" });
					continue;
				}
				var meter = reading.UBMeter = AssignedMeter(stored.ReadWorkOrderServiceMeter?.UBMeter, reading.UBMeter);
				var dials = meter.NumberOfDials;
				// The previous reading is the service's meter's; where that meter is taken out
				// (REMV, REPL) its last reading is the out reading, and Reading is the new meter's.
				var lastReading = ubWorkOrderTypeCode == "REMV" || ubWorkOrderTypeCode == "REPL" ? reading.OldMeterReading : reading.Reading;
				if (reading.ReadingSpecified && (reading.Reading < 0 || (dials > 0 && reading.Reading >= Math.Pow(10, dials))))
				{
					errors.Add(new UBWorkOrderCompletionErrorDTO { EndUserMessage = $"Reading {reading.Reading} does not fit the {dials} dials of meter {meter.SerialNumber}", DiagnosticMessage = $"Reading out of range for service {stored.UBService.Code}" });
				}
				else if (reading.ReadingSpecified && lastReading < (stored.ReadServiceMeter?.PreviousReading ?? 0) && string.IsNullOrEmpty(reading.ReadingOverrideCode))
				{
					errors.Add(new UBWorkOrderCompletionErrorDTO { EndUserMessage = $"Reading {lastReading} is below the previous reading {stored.ReadServiceMeter.PreviousReading} of meter {stored.ReadServiceMeter.UBMeter?.SerialNumber}", DiagnosticMessage = $"Low reading without override for service {stored.UBService.Code}" });
				}
				else
				{
					updates.Add(Tuple.Create(stored, sent));
				}
			}
			if (errors.Count > 0)
			{
				if (completionInfo == null)
				{
					error = string.Join("\n", errors.Select(e => e.EndUserMessage));
					return Failure;
				}
				ubWorkOrderCompletionErrors = errors.ToArray();
				return Success;
			}
			foreach (var update in updates)
			{
				update.Item1.ReadWorkOrderServiceMeter = update.Item2.ReadWorkOrderServiceMeter;
				if (update.Item2.OtherWorkOrderServiceMeter != null)
				{
					update.Item2.OtherWorkOrderServiceMeter.UBMeter = AssignedMeter(update.Item1.OtherWorkOrderServiceMeter?.UBMeter, update.Item2.OtherWorkOrderServiceMeter.UBMeter);
					update.Item1.OtherWorkOrderServiceMeter = update.Item2.OtherWorkOrderServiceMeter;
				}
			}
			if (completionInfo != null)
			{
				completionInfo.ReasonDescription = completionInfo.ReasonCode != null && _store.UBWorkOrderReasons.ContainsKey(completionInfo.ReasonCode) ? _store.UBWorkOrderReasons[completionInfo.ReasonCode] : null;
				workOrder.UBCompletionInfo = completionInfo;
				workOrder.StatusCode = 11;
				workOrder.AvailableActionStatusCodes = _store.StatusTransitions.ContainsKey(11) ? _store.StatusTransitions[11] : new int[0];
			}
			return Success;
		}

		#endregion
	}
}
