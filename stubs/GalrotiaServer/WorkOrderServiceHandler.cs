// Stand-in for the Galrotia Mobile server: the operations of its WorkOrderService.svc (sign-in,
// reference data, work-order queries and updates). Entries, attachments, new work orders, assets
// and utility billing are in WorkOrderServiceHandler.EntriesAndUB.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services.Protocols;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;

namespace GalrotiaMobileServer
{
	/// <summary>
	/// The operations of WorkOrderService.svc. Each method has the parameters of the app's proxy
	/// method of the same name (SoapDispatcher matches them by signature) and works on the Store.
	/// Failures are answered the way the app reads them: a SOAP fault for bad credentials, a result
	/// containing "-1" (or non-blank text, where the app expects that) with the reason in the error
	/// out parameter otherwise. Calls probing for an operation (testMethodExists) change nothing.
	/// </summary>
	public partial class WorkOrderServiceHandler
	{
		const string AuthenticationFailure = "Authentication failure";
		const string NoWorkOrdersFound = "No work orders found, please adjust filters and try again.";
		const string Success = "0";
		const string Failure = "-1";

		readonly Store _store;

		/// <summary>
		/// Turns a bearer access token into the user name it was issued to (null: not valid).
		/// Servers from 2018.3 on sign users in with IxroliaID and the app then sends
		/// "Authorization: Bearer &lt;token&gt;"; the sign-in service stand-in sets this. Unset, only
		/// the user name and password in the request body count.
		/// </summary>
		public Func<string, string> BearerTokenUser { get; set; }

		public WorkOrderServiceHandler(Store store)
		{
			_store = store;
		}

		static SoapException Fault(string message)
		{
			return new SoapException(message, SoapException.ClientFaultCode);
		}

		/// <summary>
		/// The one place where a call's caller is established: from its bearer token when
		/// BearerTokenUser is set and the request carries one, otherwise from the user name and
		/// password in the body. Operations the app calls without credentials in the body pass
		/// bodyCredentials false and run for nobody in particular (null) unless a token names a user.
		/// Throws the "Authentication failure" fault.
		/// </summary>
		User Authenticate(string user, string password, bool bodyCredentials = true)
		{
			var authorization = SoapDispatcher.CurrentRequest?.Headers["Authorization"] ?? "";
			if (BearerTokenUser != null && authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
			{
				var tokenUser = _store.FindUser(BearerTokenUser(authorization.Substring("Bearer ".Length).Trim()));
				if (tokenUser == null)
				{
					throw Fault(AuthenticationFailure);
				}
				return tokenUser;
			}
			if (!bodyCredentials)
			{
				return null;
			}
			var account = _store.FindUser(user);
			if (account == null || account.Password != password)
			{
				throw Fault(AuthenticationFailure);
			}
			return account;
		}

		EmployeeDefaultPayInfo EmployeeOf(User user)
		{
			return user == null ? null : _store.FindEmployee(user.EmployeeNumber);
		}

		/// <summary>
		/// The assignee id of the user's employee record (0: none).
		/// </summary>
		int AssigneeIdOf(User user)
		{
			var employee = EmployeeOf(user);
			return employee != null && employee.ActualEmployee.UserIdSpecified ? employee.ActualEmployee.UserId : 0;
		}

		string NameOf(User user)
		{
			var employee = EmployeeOf(user)?.ActualEmployee;
			return employee == null ? user?.UserName ?? "" : $"{employee.FirstName} {employee.LastName}";
		}

		static T[] Append<T>(T[] items, T item, bool atFront = false)
		{
			var list = items.ToList();
			list.Insert(atFront ? 0 : list.Count, item);
			return list.ToArray();
		}

		static ArrayOfKeyValueOfstringbooleanKeyValueOfstringboolean[] Flags(Dictionary<string, bool> flags)
		{
			return flags.Select(f => new ArrayOfKeyValueOfstringbooleanKeyValueOfstringboolean { Key = f.Key, Value = f.Value }).ToArray();
		}

		#region Sign-in and reference data

		public void ValidateCredentials(string user, string password, out bool ValidateCredentialsResult, out bool ValidateCredentialsResultSpecified)
		{
			try
			{
				ValidateCredentialsResult = Authenticate(user, password) != null;
			}
			catch (SoapException)
			{
				ValidateCredentialsResult = false;
			}
			ValidateCredentialsResultSpecified = true;
		}

		public ActualEmployee GetUserInfo(string user, string password, out string errorMessage)
		{
			var account = Authenticate(user, password);
			var employee = EmployeeOf(account);
			errorMessage = employee == null ? $"No employee record for user {account.UserName}" : "";
			return employee?.ActualEmployee;
		}

		public Department[] GetDepartments(string user, string password)
		{
			Authenticate(user, password);
			return _store.Departments.ToArray();
		}

		public ArrayOfKeyValueOfstringbooleanKeyValueOfstringboolean[] GetPermissions(string user, string password)
		{
			Authenticate(user, password);
			return Flags(_store.Permissions);
		}

		public ArrayOfKeyValueOfstringbooleanKeyValueOfstringboolean[] GetBusinessRules(string user, string password)
		{
			Authenticate(user, password);
			return Flags(_store.BusinessRules);
		}

		public Activity[] GetActivities(string user, string password)
		{
			Authenticate(user, password);
			return _store.Activities.ToArray();
		}

		public ActivityRequestingDepartment[] GetWorkOrderActivitiesRequestingDepartments(string user, string password)
		{
			Authenticate(user, password);
			return _store.ActivityRequestingDepartments.ToArray();
		}

		public WorkOrderSettingsDTO GetWorkOrderSettings(string user, string password, bool forceRefresh, bool forceRefreshSpecified)
		{
			Authenticate(user, password);
			return _store.WorkOrderSettings;
		}

		public ItemLocation[] GetLocations(string user, string password)
		{
			Authenticate(user, password);
			return _store.Locations.ToArray();
		}

		public Vendor[] GetVendors(string user, string password, out string errorMessage)
		{
			Authenticate(user, password);
			errorMessage = "";
			return _store.Vendors.ToArray();
		}

		public EquipmentAsset[] GetEquipmentAssets(string user, string password)
		{
			Authenticate(user, password);
			return _store.EquipmentAssets.ToArray();
		}

		public Rate[] GetEquipmentRates(string user, string password)
		{
			Authenticate(user, password);
			return _store.EquipmentRates.ToArray();
		}

		public void GetWorkOrderCustomFields(out WorkOrderCustomFieldGroupDTO[] workOrderCustomFieldGroups, out WorkOrderCustomCodeActivityDTO[] workOrderCustomCodeActivities, out WorkOrderCustomCodeGlobalDTO[] workOrderCustomCodeGlobals, out WorkOrderCustomCodeServicingDepartmentDTO[] workOrderCustomCodeServicingDepartments, out WorkOrderCustomFieldActivityDTO[] workOrderCustomFieldActivities, out WorkOrderCustomFieldGlobalDTO[] workOrderCustomFieldGlobals, out WorkOrderCustomFieldServicingDepartmentDTO[] workOrderCustomFieldServicingDepartments)
		{
			Authenticate(null, null, false);
			workOrderCustomFieldGroups = _store.CustomFieldGroups.ToArray();
			workOrderCustomCodeActivities = _store.CustomCodeActivities.ToArray();
			workOrderCustomCodeGlobals = _store.CustomCodeGlobals.ToArray();
			workOrderCustomCodeServicingDepartments = _store.CustomCodeServicingDepartments.ToArray();
			workOrderCustomFieldActivities = _store.CustomFieldActivities.ToArray();
			workOrderCustomFieldGlobals = _store.CustomFieldGlobals.ToArray();
			workOrderCustomFieldServicingDepartments = _store.CustomFieldServicingDepartments.ToArray();
		}

		public void GetWorkOrderResolutionCodes(out ResolutionCodeDTO[] resolutionCodes, out ActivityResolutionCodeAssociationDTO[] activityResolutionCodeAssociations)
		{
			Authenticate(null, null, false);
			resolutionCodes = _store.ResolutionCodes.ToArray();
			activityResolutionCodeAssociations = _store.ActivityResolutionCodes.ToArray();
		}

		public void GetAllAvailableWorkOrderAssignees(out AssigneeEmployeeDTO[] employees, out AssigneeVendorDTO[] vendors, out AssigneeCrewDTO[] crews, out AssigneeCustomDTO[] customAssignees, out AssigneeUBTechDTO[] utilityBillingAssignees)
		{
			Authenticate(null, null, false);
			employees = _store.EmployeeAssignees.ToArray();
			vendors = _store.VendorAssignees.ToArray();
			crews = _store.CrewAssignees.ToArray();
			customAssignees = _store.CustomAssignees.ToArray();
			utilityBillingAssignees = _store.UBTechAssignees.ToArray();
		}

		#endregion

		#region Work-order queries

		public WorkOrderDTO[] GetWorkOrdersDeep(string user, string password, string woNumber, string startDate, string endDate, string[] statusCodes, bool closeSubmitted, bool closeSubmittedSpecified, string locationCode, string requestingDepartmentCode, string servicingDepartmentCode, bool includeAllAssignees, bool includeAllAssigneesSpecified, bool emergencyOnly, bool emergencyOnlySpecified, string sortField, bool sortAscending, bool sortAscendingSpecified, int maxRows, bool maxRowsSpecified)
		{
			var caller = Authenticate(user, password);
			var me = AssigneeIdOf(caller);
			Func<WorkOrderDTO, bool> assignee = w => includeAllAssignees || w.AssignedEmployee?.Id == me || (w.AssignedCrew != null && w.AssignedCrew.CrewLeaderId == me);
			return FindWorkOrders(woNumber, startDate, endDate, statusCodes, servicingDepartmentCode, emergencyOnly, assignee, sortField, sortAscending || !sortAscendingSpecified, maxRows);
		}

		public WorkOrderDTO[] GetWorkOrdersByAssignee(string user, string password, string woNumber, string startDate, string endDate, string[] statusCodes, bool closeSubmitted, bool closeSubmittedSpecified, string locationCode, string requestingDepartmentCode, string servicingDepartmentCode, bool emergencyOnly, bool emergencyOnlySpecified, string assigneeType, string assigneeId, string sortField, bool sortAscending, bool sortAscendingSpecified, int maxRows, bool maxRowsSpecified)
		{
			Authenticate(user, password);
			int id;
			var anyId = !int.TryParse(assigneeId, out id);
			Func<object, int?, bool> matches = (assigned, assignedId) => assigned != null && (anyId || assignedId == id);
			Func<WorkOrderDTO, bool> assignee;
			switch (assigneeType ?? "")
			{
				case "Employee": assignee = w => matches(w.AssignedEmployee, w.AssignedEmployee?.Id); break;
				case "Crew": assignee = w => matches(w.AssignedCrew, w.AssignedCrew?.Id); break;
				case "Vendor": assignee = w => matches(w.AssignedVendor, w.AssignedVendor?.Id); break;
				case "Custom": assignee = w => matches(w.AssignedCustom, w.AssignedCustom?.Id); break;
				case "UBTech":
				case "Utility Billing Assignee": assignee = w => matches(w.AssignedUBTech, w.AssignedUBTech?.Id); break;
				case "Unassigned": assignee = w => w.AssignedEmployee == null && w.AssignedCrew == null && w.AssignedVendor == null && w.AssignedCustom == null && w.AssignedUBTech == null; break;
				default: assignee = w => true; break;
			}
			return FindWorkOrders(woNumber, startDate, endDate, statusCodes, servicingDepartmentCode, emergencyOnly, assignee, sortField, sortAscending || !sortAscendingSpecified, maxRows);
		}

		/// <summary>
		/// Work orders by number, status codes, created-date range ("MM/dd/yyyy", blank: open),
		/// servicing department, emergency and assignee, sorted by the named WorkOrderDTO member,
		/// at most maxRows of them (0 or less: all). None found is the server's fault NoWorkOrdersFound.
		/// </summary>
		WorkOrderDTO[] FindWorkOrders(string woNumber, string startDate, string endDate, string[] statusCodes, string servicingDepartmentCode, bool emergencyOnly, Func<WorkOrderDTO, bool> assignee, string sortField, bool sortAscending, int maxRows)
		{
			var from = Store.ParseDate(startDate);
			var to = Store.ParseDate(endDate);
			var found = _store.WorkOrders.Where(w =>
				(string.IsNullOrWhiteSpace(woNumber) || string.Equals(w.Number, woNumber.Trim(), StringComparison.OrdinalIgnoreCase))
				&& (statusCodes == null || statusCodes.Length == 0 || statusCodes.Contains(w.StatusCode.ToString()))
				&& (from == null || w.CreatedDate.Date >= from.Value.Date)
				&& (to == null || w.CreatedDate.Date <= to.Value.Date)
				&& (string.IsNullOrWhiteSpace(servicingDepartmentCode) || w.ServicingDepartmentCode == servicingDepartmentCode)
				&& (!emergencyOnly || w.IsEmergency)
				&& assignee(w));
			var sortBy = typeof(WorkOrderDTO).GetProperty(string.IsNullOrWhiteSpace(sortField) ? "Number" : sortField) ?? typeof(WorkOrderDTO).GetProperty("Number");
			found = sortAscending ? found.OrderBy(w => sortBy.GetValue(w)) : found.OrderByDescending(w => sortBy.GetValue(w));
			if (maxRows > 0)
			{
				found = found.Take(maxRows);
			}
			var result = found.ToArray();
			if (result.Length == 0)
			{
				throw Fault(NoWorkOrdersFound);
			}
			return result;
		}

		#endregion

		#region Status, assignee and custom data

		public string ChangeWOStatus(string user, string password, string woNum, string toStatusNum, string reason)
		{
			string errorMessage;
			return ChangeStatus(Authenticate(user, password), woNum, toStatusNum, reason, null, out errorMessage);
		}

		public string UpdateWOStatus(string user, string password, string woNum, string toStatusNum, string reason, out string errorMessage)
		{
			return ChangeStatus(Authenticate(user, password), woNum, toStatusNum, reason, null, out errorMessage);
		}

		public string UpdateWOStatusAndResolution(bool testMethodExists, bool testMethodExistsSpecified, string user, string password, string woNum, string toStatusNum, string reason, string resolutionCodeId, out string errorMessage)
		{
			if (testMethodExists)
			{
				errorMessage = "";
				return Success;
			}
			return ChangeStatus(Authenticate(user, password), woNum, toStatusNum, reason, resolutionCodeId, out errorMessage);
		}

		/// <summary>
		/// Moves a work order to one of its available statuses, with an optional resolution code
		/// (required for Work Complete when its activity says so) and an optional reason, kept as a
		/// work-order comment.
		/// </summary>
		string ChangeStatus(User caller, string woNum, string toStatusNum, string reason, string resolutionCodeId, out string errorMessage)
		{
			errorMessage = "";
			var workOrder = _store.FindWorkOrder(woNum);
			int status, resolutionId = 0;
			if (workOrder == null)
			{
				errorMessage = $"Work order {woNum} not found";
			}
			else if (!int.TryParse(toStatusNum, out status) || (status != workOrder.StatusCode && !workOrder.AvailableActionStatusCodes.Contains(status)))
			{
				errorMessage = $"Work order {woNum} cannot be moved from status {workOrder.StatusCode} to status {toStatusNum}";
			}
			else if (!string.IsNullOrWhiteSpace(resolutionCodeId) && (!int.TryParse(resolutionCodeId, out resolutionId) || !_store.ResolutionCodes.Any(r => r.Id == resolutionId)))
			{
				errorMessage = $"Unknown resolution code {resolutionCodeId}";
			}
			else if (status == 7 && resolutionId == 0 && workOrder.ResolutionCodeId == null && workOrder.Tasks.Any(t => _store.ActivityResolutionCodes.Any(a => a.ActivityId.ToString() == t.ActivityId && a.RequireResolution)))
			{
				errorMessage = $"Work order {woNum} needs a resolution code to be completed";
			}
			else
			{
				workOrder.StatusCode = status;
				workOrder.AvailableActionStatusCodes = _store.StatusTransitions.ContainsKey(status) ? _store.StatusTransitions[status] : new int[0];
				if (resolutionId != 0)
				{
					workOrder.ResolutionCodeId = resolutionId;
					workOrder.ResolutionCodeIdSpecified = true;
				}
				if (!string.IsNullOrWhiteSpace(reason))
				{
					workOrder.Comments = Append(workOrder.Comments, Store.Specified(new WorkOrderCommentDTO { Id = _store.NewId(), ClerkName = NameOf(caller), Date = DateTime.Now, Text = reason }), true);
				}
				return Success;
			}
			return Failure;
		}

		public void UpdateWorkOrderAssignee(string workOrderHeaderId, string assigneeId, string assigneeType, out bool UpdateWorkOrderAssigneeResult, out bool UpdateWorkOrderAssigneeResultSpecified, out string errorMessage)
		{
			Authenticate(null, null, false);
			UpdateWorkOrderAssigneeResultSpecified = true;
			int workOrderId;
			var workOrder = int.TryParse(workOrderHeaderId, out workOrderId) ? _store.FindWorkOrder(workOrderId) : null;
			errorMessage = workOrder == null ? $"Work order {workOrderHeaderId} not found" : Assign(workOrder, assigneeType, assigneeId);
			UpdateWorkOrderAssigneeResult = string.IsNullOrEmpty(errorMessage);
		}

		/// <summary>
		/// Gives a work order to one assignee of the named kind ("None", "" or "Unassigned": nobody);
		/// returns an error text, or "" when done.
		/// </summary>
		string Assign(WorkOrderDTO workOrder, string assigneeType, string assigneeId)
		{
			int id;
			int.TryParse(assigneeId, out id);
			AssigneeEmployeeDTO employee = null;
			AssigneeCrewDTO crew = null;
			AssigneeVendorDTO vendor = null;
			AssigneeUBTechDTO ubTech = null;
			AssigneeCustomDTO custom = null;
			string firstName = null, lastName = null;
			switch (assigneeType ?? "")
			{
				case "Employee":
					employee = _store.EmployeeAssignees.FirstOrDefault(e => e.Id == id);
					firstName = employee?.FirstName;
					lastName = employee?.LastName;
					break;
				case "Crew":
					crew = _store.CrewAssignees.FirstOrDefault(c => c.Id == id);
					lastName = crew?.Name;
					break;
				case "Vendor":
					vendor = _store.VendorAssignees.FirstOrDefault(v => v.Id == id);
					lastName = vendor?.Name;
					break;
				case "UBTech":
				case "Utility Billing Assignee":
					ubTech = _store.UBTechAssignees.FirstOrDefault(u => u.Id == id);
					lastName = ubTech?.Description;
					break;
				case "Custom":
					custom = _store.CustomAssignees.FirstOrDefault(c => c.Id == id);
					lastName = custom?.Name;
					break;
				case "":
				case "None":
				case "Unassigned":
					break;
				default:
					return $"Unknown assignee type {assigneeType}";
			}
			if (lastName == null && employee == null && assigneeType != "" && assigneeType != "None" && assigneeType != "Unassigned")
			{
				return $"No {assigneeType} assignee with id {assigneeId}";
			}
			workOrder.AssignedEmployee = employee;
			workOrder.AssignedCrew = crew;
			workOrder.AssignedVendor = vendor;
			workOrder.AssignedUBTech = ubTech;
			workOrder.AssignedCustom = custom;
			workOrder.AssignedToFirstName = firstName;
			workOrder.AssignedToLastName = lastName;
			return "";
		}

		public string UpdateCustomData(string username, string password, int workOrderId, bool workOrderIdSpecified, WorkOrderCustomDataActivityDTO[] customDataActivityDTOs, WorkOrderCustomDataGlobalDTO[] customDataGlobalDTOs, WorkOrderCustomDataServicingDepartmentDTO[] customDataServicingDepartmentDTOs)
		{
			Authenticate(username, password);
			var workOrder = _store.FindWorkOrder(workOrderId);
			if (workOrder == null)
			{
				return $"Work order {workOrderId} not found";
			}
			SetCustomData(workOrder, customDataActivityDTOs, customDataGlobalDTOs, customDataServicingDepartmentDTOs);
			return "";
		}

		/// <summary>
		/// Replaces a work order's custom data with the given entries (left out = deleted).
		/// </summary>
		static void SetCustomData(WorkOrderDTO workOrder, WorkOrderCustomDataActivityDTO[] activities, WorkOrderCustomDataGlobalDTO[] globals, WorkOrderCustomDataServicingDepartmentDTO[] servicingDepartments)
		{
			workOrder.CustomDataActivities = activities ?? new WorkOrderCustomDataActivityDTO[0];
			workOrder.CustomDataGlobals = globals ?? new WorkOrderCustomDataGlobalDTO[0];
			workOrder.CustomDataServicingDepartments = servicingDepartments ?? new WorkOrderCustomDataServicingDepartmentDTO[0];
			foreach (var customData in workOrder.CustomDataActivities.Cast<WorkOrderCustomDataBaseDTO>().Concat(workOrder.CustomDataGlobals).Concat(workOrder.CustomDataServicingDepartments))
			{
				customData.WorkOrderId = workOrder.Id;
				customData.WorkOrderIdSpecified = true;
			}
		}

		#endregion

		#region Comments and checklists

		public string AddOrUpdateComment(string user, string password, string woNum, string taskNum, int commentId, bool commentIdSpecified, string date, string text)
		{
			var caller = Authenticate(user, password);
			var workOrder = _store.FindWorkOrder(woNum);
			var task = string.IsNullOrEmpty(taskNum) ? null : workOrder?.Tasks.FirstOrDefault(t => t.Number == taskNum);
			var when = Store.ParseDate(date) ?? DateTime.Now;
			if (workOrder == null || (task == null && !string.IsNullOrEmpty(taskNum)))
			{
				return Failure;
			}
			if (commentId > 0)
			{
				var workOrderComment = workOrder.Comments.FirstOrDefault(c => c.Id == commentId);
				var taskComment = workOrder.Tasks.SelectMany(t => t.Comments).FirstOrDefault(c => c.Id == commentId);
				if (workOrderComment != null)
				{
					workOrderComment.Text = text;
					workOrderComment.Date = when;
				}
				else if (taskComment != null)
				{
					taskComment.Text = text;
					taskComment.Date = when;
				}
				else
				{
					return Failure;
				}
				return commentId.ToString();
			}
			var id = _store.NewId();
			if (task == null)
			{
				workOrder.Comments = Append(workOrder.Comments, Store.Specified(new WorkOrderCommentDTO { Id = id, ClerkName = NameOf(caller), Date = when, Text = text }), true);
			}
			else
			{
				task.Comments = Append(task.Comments, Store.Specified(new TaskCommentDTO { Id = id, ClerkName = NameOf(caller), Date = when, Text = text }), true);
			}
			return id.ToString();
		}

		public string DeleteComment(string user, string password, int commentId, bool commentIdSpecified, out string errorMessage)
		{
			Authenticate(user, password);
			errorMessage = "";
			foreach (var workOrder in _store.WorkOrders)
			{
				if (workOrder.Comments.Any(c => c.Id == commentId))
				{
					workOrder.Comments = workOrder.Comments.Where(c => c.Id != commentId).ToArray();
					return Success;
				}
				foreach (var task in workOrder.Tasks.Where(t => t.Comments.Any(c => c.Id == commentId)))
				{
					task.Comments = task.Comments.Where(c => c.Id != commentId).ToArray();
					return Success;
				}
			}
			errorMessage = $"Comment {commentId} not found";
			return Failure;
		}

		ChecklistItemDTO FindChecklistItem(string checklistItemId)
		{
			return _store.Tasks.SelectMany(t => t.ChecklistItems).FirstOrDefault(c => c.Id.ToString() == checklistItemId);
		}

		/// <summary>
		/// Marks a checklist item done (status "7") or not done (any other).
		/// </summary>
		public string SetChecklist(string user, string password, string checklistItemId, string status)
		{
			Authenticate(user, password);
			var item = FindChecklistItem(checklistItemId);
			if (item == null)
			{
				return Failure;
			}
			SetChecklistStatus(item, status == "7" ? "PASS" : "INCOMPLETE");
			return Success;
		}

		public string UpdateChecklistItem(string user, string password, string checklistItemId, string taskId, string description, string completedStatus, string comment)
		{
			Authenticate(user, password);
			var item = FindChecklistItem(checklistItemId);
			if (item == null)
			{
				return Failure;
			}
			SetChecklistStatus(item, string.IsNullOrEmpty(completedStatus) ? "INCOMPLETE" : completedStatus);
			item.Comment = comment;
			return Success;
		}

		/// <summary>
		/// An item not completed carries the server's empty date, 12/30/1899.
		/// </summary>
		static void SetChecklistStatus(ChecklistItemDTO item, string completedStatus)
		{
			item.CompletedStatus = completedStatus;
			item.CompletedDate = completedStatus == "INCOMPLETE" ? new DateTime(1899, 12, 30) : DateTime.Now;
			item.CompletedDateSpecified = true;
		}

		#endregion
	}
}
