/*
 * Wraps a SOAP work order web service in static, Task-returning methods. Each public method checks
 * the shared Url and credential settings, creates a fresh WorkOrderServiceExt pointed at Url, and
 * subscribes a Completed handler that settles a TaskCompletionSource. It then starts the
 * event-based ...Async call and returns the task at once. Every Completed handler first passes its
 * event args to CheckForAsyncError, which turns SOAP faults, HTTP 404s and socket or
 * name-resolution failures into task exceptions or cancellation; only when that returns false does
 * the handler read the result. Several methods choose between older and newer service operations
 * based on stored server version or build settings and on feature switches.
 */
using FieldSheet.Droid;
using GalrotiaMobileWorkOrderService = FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Models;
using FieldSheet.Models.WorkOrderDeep;
using Plugin.CurrentActivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Threading.Tasks;
using System.Timers;
using Ixrolia.Xamarin.Models;
using Ixrolia.Xamarin.Utilities;
using Xamarin.Essentials;

namespace FieldSheet.Services
{
	/// <summary>
	/// Holds no state apart from the three static settings. Each call builds its own service
	/// instance and completion source, so calls made at the same time do not share a handler or a
	/// task.
	/// </summary>
	public class WorkOrderProvider
	{
		#region Static Properties

		/// <summary>
		/// Endpoint copied onto every service instance before its call. ValidateSettingsArePresent
		/// throws when it is null or whitespace, so it must be set before any public method runs.
		/// </summary>
		public static string Url
		{
			get;
			set;
		}
		/// <summary>
		/// Passed as an argument to most service operations. It is required only when the stored
		/// server version number is below the identity provider's minimum; at or above that version
		/// it may be empty.
		/// </summary>
		public static string Username
		{
			get;
			set;
		}
		/// <summary>
		/// Paired with Username in the same calls and held to the same version-dependent
		/// requirement.
		/// </summary>
		public static string Password
		{
			get;
			set;
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Checks for null settings
		/// </summary>
		private static void ValidateSettingsArePresent()
		{
			// Credentials are checked only for servers whose stored version number is below
			// MinimumGalrotiaMobileVersionNumber. This runs synchronously before any task exists,
			// so the exception is thrown by the public method call itself rather than carried in
			// the returned task.
			if (FieldSheetApp.FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY) < FieldSheet.Services.Auth.IxroliaIdentityProvider.MinimumGalrotiaMobileVersionNumber)
			{
				if (string.IsNullOrWhiteSpace(Username) || string.IsNullOrWhiteSpace(Password))
				{
					// The message says only "missing" or "set" for each value, so neither the user
					// name nor the password text is written into it.
					throw new Exception(string.Format("Username and password are required. Username: {0}, Password: {1}", string.IsNullOrWhiteSpace(Username) ? "missing" : "set", string.IsNullOrWhiteSpace(Password) ? "missing" : "set"));
				}
			}
			// The URL is required in every case, including when the credential check above is
			// skipped.
			if (string.IsNullOrWhiteSpace(Url))
			{
				throw new Exception("Url is missing");
			}
		}

		/// <summary>
		/// Checks to see if the async command's e parameter has an error that needs to be bubbled up to the caller
		/// https://docs.microsoft.com/en-us/dotnet/api/system.threading.tasks.taskcompletionsource-1.trysetexception?view=netframework-4.8#System_Threading_Tasks_TaskCompletionSource_1_TrySetException
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="remoteServiceMethodName"></param>
		/// <param name="asyncCompletedEventArgs"></param>
		/// <param name="tcs"></param>
		/// <returns></returns>
		private static bool CheckForAsyncError<T>(string remoteServiceMethodName, AsyncCompletedEventArgs asyncCompletedEventArgs, TaskCompletionSource<T> tcs)
		{
			// A true return means tcs has already been completed with an exception or a
			// cancellation, and the Completed handler must stop. A false return means the handler
			// should read the result itself. Errors are tried in order: SOAP faults, the
			// WebException 404 case, then network connectivity failures. Anything left over is
			// passed through unchanged.
			if (asyncCompletedEventArgs.Error != null)
			{

				// SOAP faults are classified first by fault code name and then by exact Message
				// text. Any wording that differs even slightly falls to the final else and is
				// forwarded as-is.
				if (asyncCompletedEventArgs.Error is System.Web.Services.Protocols.SoapException)
				{
					var soapException = asyncCompletedEventArgs.Error as System.Web.Services.Protocols.SoapException;
					if (soapException.Code != null && soapException.Code.Name == "ActionNotSupported")
					{
						// Wraps the fault together with the calling operation's name. The
						// TestIs...Available probes end in this exception when the server does not
						// offer the operation they call.
						tcs.TrySetException(new ActionNotSupportedException(remoteServiceMethodName, soapException));
						return true;
					}
					else if (soapException.Message == "Authentication failure")
					{
						// Only this exact message becomes an AuthenticationException, so callers
						// can tell bad credentials apart from other SOAP faults.
						tcs.TrySetException(new AuthenticationException("Authentication failure"));
						return true;
					}
					else if (soapException.Message == "No work orders found, please adjust filters and try again.")
					{
						// This fault is not treated as an error. Returning false lets the
						// Completed handler run. GetWorkOrdersDeep checks for the same text and
						// resolves with an empty collection instead of reading Result.
						return false;
					}
					else
					{
						// Any other SOAP fault is forwarded unchanged and never reaches the
						// network classification below.
						tcs.TrySetException(asyncCompletedEventArgs.Error);
						return true;
					}
				}
				else if (asyncCompletedEventArgs.Error is WebException)
				{
					// A WebException that does not match the 404 test below is not returned here.
					// It falls through to the network checks, and after them to the generic
					// pass-through.
					var webException = asyncCompletedEventArgs.Error as WebException;
					var httpWebResponse = (HttpWebResponse)webException.Response;
					if (asyncCompletedEventArgs.Error is System.InvalidOperationException && httpWebResponse != null && httpWebResponse.StatusCode == HttpStatusCode.NotFound)
					{
						// Received 404 error
						tcs.TrySetException(new ActionNotSupportedException(remoteServiceMethodName, asyncCompletedEventArgs.Error));
						return true;
					}
				}

				// Reached by every non-SOAP error not already handled, for example a WebException
				// whose Status is NameResolutionFailure. The helper checks walk the InnerException
				// chain, so a socket error wrapped inside another exception still counts.
				string networkExceptionMessage = "";
				if (IsNetworkConnectivityException(asyncCompletedEventArgs.Error, out networkExceptionMessage))
				{
					// Side effect on shared state: one failed call clears the network test
					// singleton's connected flag, so other code that reads it sees the app as
					// offline until something sets it again.
					NetworkTestUtility.Instance.IsNetworkConnected = false;
					// Keeps the original error as the inner exception and uses the short text
					// chosen by IsNetworkConnectivityException as the message.
					var noNetworkException = new NoNetworkException(networkExceptionMessage, asyncCompletedEventArgs.Error);
					tcs.TrySetException(noNetworkException);
					return true;
				}

				// Errors that match none of the categories above complete the task with the
				// service's own exception object.
				tcs.TrySetException(asyncCompletedEventArgs.Error);
				return true;
			}
			else if (asyncCompletedEventArgs.Cancelled)
			{
				// Cancellation is only examined when Error is null, so an error that arrives
				// together with a cancellation is reported as an error.
				tcs.TrySetCanceled();
				return true;
			}
			// No error and no cancellation: the handler goes on to read Result and its out values.
			return false;
		}

		/// <summary>
		/// Runs four checks in a fixed order and reports the first match. For example, a
		/// WebException with Status ConnectFailure that wraps a SocketException with TimedOut
		/// yields "Network timed out". The timeout check walks the whole chain and runs before the
		/// connect-failure check.
		/// </summary>
		private static bool IsNetworkConnectivityException(Exception ex, out string message)
		{
			// The message is left empty whenever the method returns false.
			message = "";
			if (IsNetworkUnreachableException(ex))
			{
				message = "Network unreachable";
				return true;
			}
			else if (IsNetworkTimeoutException(ex))
			{
				message = "Network timed out";
				return true;
			}
			else if (IsNameResolutionFailureException(ex))
			{
				message = "Network name resolution failure";
				return true;
			}
			else if (IsConnectFailureException(ex))
			{
				message = "Network connect failure";
				return true;
			}
			return false;
		}
		/// <summary>
		/// Recursive walk down InnerException that ends at null. Only a SocketException whose
		/// SocketErrorCode is NetworkUnreachable matches, at any depth.
		/// </summary>
		private static bool IsNetworkUnreachableException(Exception ex)
		{
			if (ex == null)
			{
				return false;
			}
			else if (ex is SocketException)
			{
				var socketException = ex as SocketException;
				if (socketException.SocketErrorCode == SocketError.NetworkUnreachable)
				{
					return true;
				}
			}
			// A SocketException with another error code also reaches this line, so a matching
			// error deeper in the chain is still found.
			return IsNetworkUnreachableException(ex.InnerException);
		}
		/// <summary>
		/// Same recursive walk, matching a SocketException whose SocketErrorCode is TimedOut.
		/// </summary>
		private static bool IsNetworkTimeoutException(Exception ex)
		{
			if (ex == null)
			{
				return false;
			}
			else if (ex is SocketException)
			{
				var socketException = ex as SocketException;
				if (socketException.SocketErrorCode == SocketError.TimedOut)
				{
					return true;
				}
			}
			return IsNetworkTimeoutException(ex.InnerException);
		}
		/// <summary>
		/// Same walk, but it tests WebException.Status instead of a socket code, matching a host
		/// name the resolver could not look up.
		/// </summary>
		private static bool IsNameResolutionFailureException(Exception ex)
		{
			if (ex == null)
			{
				return false;
			}
			else if (ex is WebException)
			{
				var webException = ex as WebException;
				if (webException.Status == WebExceptionStatus.NameResolutionFailure)
				{
					return true;
				}
			}
			return IsNameResolutionFailureException(ex.InnerException);
		}
		/// <summary>
		/// Same walk, matching a WebException whose Status is ConnectFailure, where the name
		/// resolved but no connection could be opened.
		/// </summary>
		private static bool IsConnectFailureException(Exception ex)
		{
			if (ex == null)
			{
				return false;
			}
			else if (ex is WebException)
			{
				var webException = ex as WebException;
				if (webException.Status == WebExceptionStatus.ConnectFailure)
				{
					return true;
				}
			}
			return IsConnectFailureException(ex.InnerException);
		}

		#endregion

		#region Public Async Methods

		/// <summary>
		/// Checks Username and Password against the server's ValidateCredentials operation.
		/// Resolves true only when both the result and its Specified flag are true, so a response
		/// that leaves the result out reads as false.
		/// </summary>
		public static Task<bool> ValidatePreIxroliaIDCredentialsAsync()
		{
			// Throws synchronously when settings are absent, before the handler below is attached.
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<bool>();

			// Attached before ValidateCredentialsAsync starts, so the completion event cannot be
			// raised with no handler listening.
			workOrderService.ValidateCredentialsCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("ValidatePreIxroliaIDCredentials", e, tcs))
				{
					tcs.TrySetResult(e.ValidateCredentialsResult && e.ValidateCredentialsResultSpecified);
				}
			};

			// The credentials are sent as arguments. Only Url comes from the service instance.
			workOrderService.ValidateCredentialsAsync(Username, Password);

			return tcs.Task;
		}

		/// <summary>
		/// All the information provided by GalrotiaMobileWorkOrderService.WorkOrderDTO are retrieved.
		/// That means that for each work order, associated tasks, activities, customdatacodes,
		/// photo attachments, requesting department code,
		/// servicing department code, assets, inventory details, labor details, comments, equipment details, address, requestingEmployee,
		/// resolution code,
		/// reasoncode,
		/// status code,
		/// and contacts (all present and legacy fields) of work orders are included.
		/// </summary>
		/// <returns></returns>
		public static Task<ObservableCollection<WorkOrder>> GetWorkOrdersDeep(string workOrderNumber, DateTime startingDateTime, DateTime endingDateTime, List<string> statusCodes, bool closeSubmitted, string locationCode, string servicingDepartmentCode, bool isAssignedToMe, string assigneeType, string assigneeId, int maxRowsToRetrieve)
		{
			// Runs before any argument conversion, so bad settings are reported ahead of any other
			// problem.
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<ObservableCollection<WorkOrder>>();

			// DateTime.MinValue means "no bound" and becomes an empty string. Other values become
			// a month/day/year string with two-digit month and day. In .NET custom formats the '/'
			// is the current culture's date separator.
			string workOrderStartDate = "";
			if (startingDateTime != DateTime.MinValue)
			{
				workOrderStartDate = startingDateTime.ToString("MM/dd/yyyy");
			}
			string workOrderEndDate = "";
			if (endingDateTime != DateTime.MinValue)
			{
				workOrderEndDate = endingDateTime.ToString("MM/dd/yyyy");
			}
			// A null or empty list both produce an empty array, so the service never receives a
			// null status list.
			var statusCodesArray = new string[] { };
			if (statusCodes != null && statusCodes.Count > 0)
			{
				statusCodesArray = statusCodes.ToArray();
			}
			// -1 is the caller's way of asking for the configured default row limit. Any other
			// value, including 0, is sent as given.
			if (maxRowsToRetrieve == -1)
			{
				maxRowsToRetrieve = FieldSheetSettingsKeys.MAX_SEARCH_ROWS_TO_RETRIEVE_DEFAULT;
			}

			// Two search operations are used. With assignee search on, the server filters by
			// assigneeType and assigneeId, and isAssignedToMe is not sent. Otherwise
			// isAssignedToMe is sent, negated. Both handlers build the result the same way.
			if (FieldSheet.Utilities.AssigneeSearchUtilities.AssigneeSearchIsEnabled())
			{
				workOrderService.GetWorkOrdersByAssigneeCompleted += (s, e) =>
				{
					if (!CheckForAsyncError("GetWorkOrdersDeep", e, tcs))
					{
						ObservableCollection<WorkOrder> workOrders = new ObservableCollection<WorkOrder>();
						var noWorkOrdersFoundException = false;
						// An error can only be present here when CheckForAsyncError returned
						// false, which happens for the no-work-orders SOAP fault. Result is then
						// skipped and the task resolves with an empty collection.
						if (e.Error != null && e.Error is System.Web.Services.Protocols.SoapException)
						{
							var soapException = e.Error as System.Web.Services.Protocols.SoapException;
							if (soapException.Message == "No work orders found, please adjust filters and try again.")
							{
								noWorkOrdersFoundException = true;
							}
						}
						// A null Result also yields an empty collection, so callers always receive
						// a non-null collection on success.
						if (!noWorkOrdersFoundException && e.Result != null)
						{
							foreach (var workOrderDTO in e.Result)
							{
								// Each transfer object is wrapped in a WorkOrder in server order.
								// The WorkOrder constructor does the field mapping.
								workOrders.Add(new WorkOrder(workOrderDTO));
							}
						}
						tcs.TrySetResult(workOrders);
					}
				};
				// The literal true values that follow value-type arguments such as closeSubmitted
				// and maxRowsToRetrieve are the XmlSerializer-style Specified flags; without them
				// the values would be left out of the request. The remaining literals are fixed
				// option values for this search.
				workOrderService.GetWorkOrdersByAssigneeAsync(Username, Password, workOrderNumber, workOrderStartDate, workOrderEndDate, statusCodesArray,
					closeSubmitted, true, locationCode, "", servicingDepartmentCode, false, true, assigneeType, assigneeId, "Number", true, true, maxRowsToRetrieve, true);
			}
			else
			{
				workOrderService.GetWorkOrdersDeepCompleted += (s, e) =>
				{
					if (!CheckForAsyncError("GetWorkOrdersDeep", e, tcs))
					{
						ObservableCollection<WorkOrder> workOrders = new ObservableCollection<WorkOrder>();
						var noWorkOrdersFoundException = false;
						if (e.Error != null && e.Error is System.Web.Services.Protocols.SoapException)
						{
							var soapException = e.Error as System.Web.Services.Protocols.SoapException;
							if (soapException.Message == "No work orders found, please adjust filters and try again.")
							{
								noWorkOrdersFoundException = true;
							}
						}
						if (!noWorkOrdersFoundException && e.Result != null)
						{
							foreach (var workOrderDTO in e.Result)
							{
								workOrders.Add(new WorkOrder(workOrderDTO));
							}
						}
						tcs.TrySetResult(workOrders);
					}
				};
				// isAssignedToMe is inverted in this slot, so passing true sends false. The
				// assignee branch above ignores it and sends assigneeType and assigneeId instead.
				workOrderService.GetWorkOrdersDeepAsync(Username, Password, workOrderNumber, workOrderStartDate, workOrderEndDate, statusCodesArray,
					closeSubmitted, true, locationCode, "", servicingDepartmentCode, !isAssignedToMe, true, false, true, "Number", true, true, maxRowsToRetrieve, true);
			}

			// Returned before the server answers. One of the two handlers above settles it later.
			return tcs.Task;
		}

		/// <summary>
		/// Probes whether the server offers UpdateWOStatusAndResolution by calling it with
		/// placeholder arguments. Any error-free completion counts as available. A server without
		/// the operation surfaces as ActionNotSupportedException through CheckForAsyncError.
		/// </summary>
		public static Task<bool> TestIsUpdateWOStatusAndResolutionAvailable()
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<bool>();

			workOrderService.UpdateWOStatusAndResolutionCompleted += (s, e) =>
			{
				// When this is true, CheckForAsyncError has already completed the task, so
				// awaiting callers see that exception or cancellation, which is the first
				// completion.
				if (CheckForAsyncError("TestIsUpdateWOStatusAndResolutionAvailable", e, tcs))
				{
					tcs.TrySetResult(false);
					return;
				}

				// The response content is not inspected. Reaching the operation without a fault or
				// transport error is enough.
				tcs.TrySetResult(true);
			};

			TryUpdateWOStatusAndResolutionService(workOrderService);

			return tcs.Task;
		}

		private static void TryUpdateWOStatusAndResolutionService(WorkOrderServiceExt workOrderService)
		{
			// The first argument is true here, where UpdateStatus's real call passes false, and
			// every text field is empty. The probe only needs to reach the operation.
			workOrderService.UpdateWOStatusAndResolutionAsync(true, true, "", "", "", "", "", "");
		}

		/// <summary>
		/// Same probe pattern as the status probe, aimed at the specified-assignee add operation.
		/// </summary>
		public static Task<bool> TestIsAddWorkOrderWithSpecifiedAssigneeAvailable()
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<bool>();

			workOrderService.AddWorkOrderWithSpecifiedAssigneeCompleted += (s, e) =>
			{
				if (CheckForAsyncError("TestIsAddWorkOrderWithSpecifiedAssigneeAvailable", e, tcs))
				{
					tcs.TrySetResult(false);
					return;
				}

				tcs.TrySetResult(true);
			};

			TryAddWithSpecifiedAssigneeService(workOrderService);

			return tcs.Task;
		}

		private static void TryAddWithSpecifiedAssigneeService(WorkOrderServiceExt workOrderService)
		{
			// Placeholders only. Ids are -1, strings are empty, and the double.MinValue latitude
			// and longitude are paired with false Specified flags so they are left out. Empty
			// arrays stand in for contacts and the three custom data kinds. AddWorkOrder passes
			// false where this passes a leading true.
			workOrderService.AddWorkOrderWithSpecifiedAssigneeAsync(true, true, "", "", "", "", -1, false, "", "", -1, true, "", "", "", "", "", "", "", double.MinValue, false, double.MinValue, false, new GalrotiaMobileWorkOrderService.ContactDTO[] { }, new GalrotiaMobileWorkOrderService.WorkOrderCustomDataActivityDTO[] { }, new GalrotiaMobileWorkOrderService.WorkOrderCustomDataGlobalDTO[] { }, new GalrotiaMobileWorkOrderService.WorkOrderCustomDataServicingDepartmentDTO[] { }, "", "", "", "", "", "");
		}

		/// <summary>
		/// Same probe pattern, aimed at the custom-data add operation used by AddWorkOrder when
		/// assignee search is off.
		/// </summary>
		public static Task<bool> TestIsAddWorkOrderWithCustomDataAvailable()
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<bool>();

			workOrderService.AddWorkOrderWithCustomDataCompleted += (s, e) =>
			{
				if (CheckForAsyncError("TestIsAddWorkOrderWithCustomDataAvailable", e, tcs))
				{
					tcs.TrySetResult(false);
					return;
				}

				tcs.TrySetResult(true);
			};

			TryAddWithCustomDataService(workOrderService);

			return tcs.Task;
		}

		private static void TryAddWithCustomDataService(WorkOrderServiceExt workOrderService)
		{
			// Same placeholder shape as the specified-assignee probe, without the trailing
			// assignee strings.
			workOrderService.AddWorkOrderWithCustomDataAsync(true, true, "", "", "", "", -1, false, "", "", false, true, -1, true, "", "", "", "", "", "", "", double.MinValue, false, double.MinValue, false, new GalrotiaMobileWorkOrderService.ContactDTO[] { }, new GalrotiaMobileWorkOrderService.WorkOrderCustomDataActivityDTO[] { }, new GalrotiaMobileWorkOrderService.WorkOrderCustomDataGlobalDTO[] { }, new GalrotiaMobileWorkOrderService.WorkOrderCustomDataServicingDepartmentDTO[] { });
		}

		/// <summary>
		/// Same probe pattern for the address-and-contact add operation. Unlike the other probes,
		/// this one sends the real Username and Password.
		/// </summary>
		public static Task<bool> TestIsAddWorkOrderWithAddressAndContactAvailable()
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<bool>();

			workOrderService.AddWorkOrderWithAddressAndContactCompleted += (s, e) =>
			{
				if (CheckForAsyncError("TestIsAddWorkOrderWithAddressAndContactAvailable", e, tcs))
				{
					tcs.TrySetResult(false);
					return;
				}

				tcs.TrySetResult(true);
			};

			// Here the coordinate Specified flags are true, so the double.MinValue placeholders
			// are sent rather than omitted.
			workOrderService.AddWorkOrderWithAddressAndContactAsync(true, true, WorkOrderProvider.Username, WorkOrderProvider.Password, "", "", "", "", "", "", "", false, true, -1, true, "", "", "", "", "", "", "", double.MinValue, true, double.MinValue, true, new GalrotiaMobileWorkOrderService.ContactDTO[] { });

			return tcs.Task;
		}

		/// <summary>
		/// Creates a work order through one of five add operations, chosen in priority order by
		/// feature switches and settings. Resolves with a pair: when the service's Result text is
		/// non-blank it goes in Item1 and Item2 is empty; otherwise Item1 is empty and Item2 holds
		/// the woNumber out value. Only the first task's activity and asset are sent, so Tasks must
		/// contain at least one entry.
		/// </summary>
		public static Task<Tuple<string, string>> AddWorkOrder(WorkOrder workOrder)
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<Tuple<string, string>>();

			// These settings are stored as strings. Below they are parsed with bool.Parse only
			// when non-empty, which accepts "True" or "false" in any case. Any other text throws
			// FormatException synchronously from this method.
			var isAddWorkOrderWithAddressAndContactAvailable = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.IS_ADD_WORKORDER_WITH_ADDRESS_AND_CONTACT_AVAILABLE);
			var isAddWorkOrderWithUBInfoAvailable = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.ARE_UB_SERVICES_PRESENT);

			// Highest priority. When either switch is on, both the address-and-contact and UB
			// settings are ignored.
			if (FieldSheet.Utilities.CustomDataUtilities.CustomDataIsEnabled() || FieldSheet.Utilities.AssigneeSearchUtilities.AssigneeSearchIsEnabled())
			{

				// Contacts are copied field by field into transfer objects. A null or empty
				// Contacts list gives an empty array rather than null.
				var contactDTOList = new List<GalrotiaMobileWorkOrderService.ContactDTO>();
				if (workOrder.Contacts != null && workOrder.Contacts.Count > 0)
				{
					foreach (var contact in workOrder.Contacts)
					{
						var contactDTO = new GalrotiaMobileWorkOrderService.ContactDTO();
						contactDTO.Type = contact.Type;
						contactDTO.IsPrimary = contact.IsPrimary;
						contactDTO.Name = contact.Name;
						contactDTO.PreferredMethodCode = contact.PreferredMethodCode;
						contactDTO.EmailAddress = contact.EmailAddress;
						contactDTO.PhoneNumber = contact.PhoneNumber;
						contactDTO.MobilePhoneNumber = contact.MobilePhoneNumber;
						contactDTO.Other = contact.Other;
						contactDTOList.Add(contactDTO);
					}
				}

				// The three custom data collections are enumerated without a null check, so each
				// must be non-null on this path. Each item supplies its own ToDTO conversion.
				var workOrderCustomActivityDataDTOList = new List<GalrotiaMobileWorkOrderService.WorkOrderCustomDataActivityDTO>();
				foreach (var customDataActivity in workOrder.CustomDataActivities)
				{
					workOrderCustomActivityDataDTOList.Add(customDataActivity.ToDTO());
				}

				var workOrderCustomGlobalDataDTOList = new List<GalrotiaMobileWorkOrderService.WorkOrderCustomDataGlobalDTO>();
				foreach (var customDataGlobal in workOrder.CustomDataGlobals)
				{
					workOrderCustomGlobalDataDTOList.Add(customDataGlobal.ToDTO());
				}

				var workOrderCustomServiceDeptDataDTOList = new List<GalrotiaMobileWorkOrderService.WorkOrderCustomDataServicingDepartmentDTO>();
				foreach (var customDataServDept in workOrder.CustomDataServicingDepartments)
				{
					workOrderCustomServiceDeptDataDTOList.Add(customDataServDept.ToDTO());
				}

				// Custom data without assignee search uses the custom-data operation. Otherwise
				// the specified-assignee operation is used, which also carries the assignment
				// fields.
				if (!FieldSheet.Utilities.AssigneeSearchUtilities.AssigneeSearchIsEnabled())
				{
					workOrderService.AddWorkOrderWithCustomDataCompleted += (s, e) =>
					{
						if (!CheckForAsyncError("AddWorkOrder", e, tcs))
						{
							// Same rule in each of the five handlers. For example, Result "" with
							// woNumber "1234" resolves ("", "1234").
							if (!string.IsNullOrWhiteSpace(e.Result))
							{
								tcs.TrySetResult(new Tuple<string, string>(e.Result, ""));
							}
							else
							{
								tcs.TrySetResult(new Tuple<string, string>("", e.woNumber));
							}
						}
					};

					// Dates use the MinValue-to-empty rule. The asset id is -1 when the first task
					// has no asset. ServicingDepartmentId, AssignToMe, the asset id and both
					// coordinates are each followed by a true Specified flag.
					workOrderService.AddWorkOrderWithCustomDataAsync(false, true, workOrder.Description,
						workOrder.Tasks[0].ActivityId.ToString() ?? "", workOrder.RequestingDepartmentCode, workOrder.ServicingDepartmentCode, workOrder.ServicingDepartmentId, true,
						workOrder.RequestedStartDate == DateTime.MinValue ? "" : workOrder.RequestedStartDate.ToString("MM/dd/yyyy"), workOrder.RequestedEndDate == DateTime.MinValue ? "" : workOrder.RequestedEndDate.ToString("MM/dd/yyyy"),
						workOrder.AssignToMe, true,
						workOrder.Tasks[0].TaskAsset != null ? workOrder.Tasks[0].TaskAsset.GalrotiaAssetId : -1, true,
						workOrder.UBReasonCode, workOrder.AddressStreetNumber, workOrder.AddressStreetName, workOrder.AddressUnitApartmentNumber,
						workOrder.AddressCity, workOrder.AddressState, workOrder.AddressZip, workOrder.Latitude, true, workOrder.Longitude, true,
						contactDTOList.ToArray(), workOrderCustomActivityDataDTOList.ToArray(), workOrderCustomGlobalDataDTOList.ToArray(),
						workOrderCustomServiceDeptDataDTOList.ToArray()
					);
				}
				else
				{
					workOrderService.AddWorkOrderWithSpecifiedAssigneeCompleted += (s, e) =>
					{
						if (!CheckForAsyncError("AddWorkOrder", e, tcs))
						{
							if (!string.IsNullOrWhiteSpace(e.Result))
							{
								tcs.TrySetResult(new Tuple<string, string>(e.Result, ""));
							}
							else
							{
								tcs.TrySetResult(new Tuple<string, string>("", e.woNumber));
							}
						}
					};

					// Unlike the custom-data call, this one has no AssignToMe argument. It appends
					// the assignee type from AssigneeSyncTracker and five nullable ids. Each id is
					// sent as its number text when set, for example 57 becomes "57", and as ""
					// when null.
					workOrderService.AddWorkOrderWithSpecifiedAssigneeAsync(false, true, workOrder.Description,
						workOrder.Tasks[0].ActivityId.ToString() ?? "", workOrder.RequestingDepartmentCode, workOrder.ServicingDepartmentCode, workOrder.ServicingDepartmentId, true,
						workOrder.RequestedStartDate == DateTime.MinValue ? "" : workOrder.RequestedStartDate.ToString("MM/dd/yyyy"), workOrder.RequestedEndDate == DateTime.MinValue ? "" : workOrder.RequestedEndDate.ToString("MM/dd/yyyy"),
						workOrder.Tasks[0].TaskAsset != null ? workOrder.Tasks[0].TaskAsset.GalrotiaAssetId : -1, true,
						workOrder.UBReasonCode, workOrder.AddressStreetNumber, workOrder.AddressStreetName, workOrder.AddressUnitApartmentNumber,
						workOrder.AddressCity, workOrder.AddressState, workOrder.AddressZip, workOrder.Latitude, true, workOrder.Longitude, true,
						contactDTOList.ToArray(), workOrderCustomActivityDataDTOList.ToArray(), workOrderCustomGlobalDataDTOList.ToArray(),
						workOrderCustomServiceDeptDataDTOList.ToArray(), workOrder.AssigneeSyncTracker.AssigneeType, workOrder.AssignedEmployeeId.HasValue ? workOrder.AssignedEmployeeId.ToString() : "", workOrder.AssignedCrewId.HasValue ? workOrder.AssignedCrewId.ToString() : "",
						workOrder.AssignedVendorId.HasValue ? workOrder.AssignedVendorId.ToString() : "", workOrder.AssignedUBTechId.HasValue ? workOrder.AssignedUBTechId.ToString() : "", workOrder.CustomAssigneeId.HasValue ? workOrder.CustomAssigneeId.ToString() : ""
					);
				}
			}
			else if (!string.IsNullOrEmpty(isAddWorkOrderWithAddressAndContactAvailable) && bool.Parse(isAddWorkOrderWithAddressAndContactAvailable))
			{
				// Used when neither custom data nor assignee search is on and the stored setting
				// parses as true.
				workOrderService.AddWorkOrderWithAddressAndContactCompleted += (s, e) =>
				{
					if (!CheckForAsyncError("AddWorkOrder", e, tcs))
					{
						if (!string.IsNullOrWhiteSpace(e.Result))
						{
							tcs.TrySetResult(new Tuple<string, string>(e.Result, ""));
						}
						else
						{
							tcs.TrySetResult(new Tuple<string, string>("", e.woNumber));
						}
					}
				};

				// Built after the handler is attached but before the call starts, which is all the
				// ordering requires. The mapping matches the contact mapping above.
				var contactDTOList = new List<GalrotiaMobileWorkOrderService.ContactDTO>();
				if (workOrder.Contacts != null && workOrder.Contacts.Count > 0)
				{
					foreach (var contact in workOrder.Contacts)
					{
						var contactDTO = new GalrotiaMobileWorkOrderService.ContactDTO();
						contactDTO.Type = contact.Type;
						contactDTO.IsPrimary = contact.IsPrimary;
						contactDTO.Name = contact.Name;
						contactDTO.PreferredMethodCode = contact.PreferredMethodCode;
						contactDTO.EmailAddress = contact.EmailAddress;
						contactDTO.PhoneNumber = contact.PhoneNumber;
						contactDTO.MobilePhoneNumber = contact.MobilePhoneNumber;
						contactDTO.Other = contact.Other;
						contactDTOList.Add(contactDTO);
					}
				}

				// This variant and the two older ones below send credentials and
				// LegacyWorkOrderTypeCode, which the custom-data and specified-assignee variants
				// do not.
				workOrderService.AddWorkOrderWithAddressAndContactAsync(false, true,
					WorkOrderProvider.Username, WorkOrderProvider.Password, workOrder.LegacyWorkOrderTypeCode, workOrder.Description,
					workOrder.Tasks[0].ActivityId.ToString() ?? "", workOrder.RequestingDepartmentCode, workOrder.ServicingDepartmentCode,
					workOrder.RequestedStartDate == DateTime.MinValue ? "" : workOrder.RequestedStartDate.ToString("MM/dd/yyyy"), workOrder.RequestedEndDate == DateTime.MinValue ? "" : workOrder.RequestedEndDate.ToString("MM/dd/yyyy"),
					workOrder.AssignToMe, true,
					workOrder.Tasks[0].TaskAsset != null ? workOrder.Tasks[0].TaskAsset.GalrotiaAssetId : -1, true,
					workOrder.UBReasonCode, workOrder.AddressStreetNumber, workOrder.AddressStreetName, workOrder.AddressUnitApartmentNumber,
					workOrder.AddressCity, workOrder.AddressState, workOrder.AddressZip, workOrder.Latitude, true, workOrder.Longitude, true,
					contactDTOList.ToArray()
				);
			}
			else if (!string.IsNullOrEmpty(isAddWorkOrderWithUBInfoAvailable) && bool.Parse(isAddWorkOrderWithUBInfoAvailable))
			{
				// Used when the UB services setting is true. It sends the same fields as the asset
				// variant plus UBReasonCode.
				workOrderService.AddWorkOrderWithUBReasonCompleted += (s, e) =>
				{
					if (!CheckForAsyncError("AddWorkOrder", e, tcs))
					{
						if (!string.IsNullOrWhiteSpace(e.Result))
						{
							tcs.TrySetResult(new Tuple<string, string>(e.Result, ""));
						}
						else
						{
							tcs.TrySetResult(new Tuple<string, string>("", e.woNumber));
						}
					}
				};

				workOrderService.AddWorkOrderWithUBReasonAsync(WorkOrderProvider.Username, WorkOrderProvider.Password, workOrder.LegacyWorkOrderTypeCode, workOrder.Description,
					workOrder.Tasks[0].ActivityId.ToString() ?? "", workOrder.RequestingDepartmentCode, workOrder.ServicingDepartmentCode,
					workOrder.RequestedStartDate == DateTime.MinValue ? "" : workOrder.RequestedStartDate.ToString("MM/dd/yyyy"), workOrder.RequestedEndDate == DateTime.MinValue ? "" : workOrder.RequestedEndDate.ToString("MM/dd/yyyy"),
					workOrder.AssignToMe, true,
					workOrder.Tasks[0].TaskAsset != null ? workOrder.Tasks[0].TaskAsset.GalrotiaAssetId : -1, true, workOrder.UBReasonCode);
			}
			else if (workOrder.Tasks[0].TaskAsset != null)
			{
				// Chosen when no switch or setting applies and the first task has an asset, whose
				// GalrotiaAssetId is sent with its Specified flag.
				workOrderService.AddWorkOrderWithAssetCompleted += (s, e) =>
				{
					if (!CheckForAsyncError("AddWorkOrder", e, tcs))
					{
						if (!string.IsNullOrWhiteSpace(e.Result))
						{
							tcs.TrySetResult(new Tuple<string, string>(e.Result, ""));
						}
						else
						{
							tcs.TrySetResult(new Tuple<string, string>("", e.woNumber));
						}
					}
				};

				workOrderService.AddWorkOrderWithAssetAsync(WorkOrderProvider.Username, WorkOrderProvider.Password, workOrder.LegacyWorkOrderTypeCode, workOrder.Description,
					workOrder.Tasks[0].ActivityId.ToString() ?? "", workOrder.RequestingDepartmentCode, workOrder.ServicingDepartmentCode,
					workOrder.RequestedStartDate == DateTime.MinValue ? "" : workOrder.RequestedStartDate.ToString("MM/dd/yyyy"), workOrder.RequestedEndDate == DateTime.MinValue ? "" : workOrder.RequestedEndDate.ToString("MM/dd/yyyy"),
					workOrder.AssignToMe, true,
					workOrder.Tasks[0].TaskAsset != null ? workOrder.Tasks[0].TaskAsset.GalrotiaAssetId : -1, true);
			}
			else
			{
				// Fallback when nothing above applies. No asset, UB, address, contact or custom
				// data fields are sent.
				workOrderService.AddWorkOrderCompleted += (s, e) =>
				{
					if (!CheckForAsyncError("AddWorkOrder", e, tcs))
					{
						if (!string.IsNullOrWhiteSpace(e.Result))
						{
							tcs.TrySetResult(new Tuple<string, string>(e.Result, ""));
						}
						else
						{
							tcs.TrySetResult(new Tuple<string, string>("", e.woNumber));
						}
					}
				};

				workOrderService.AddWorkOrderAsync(WorkOrderProvider.Username, WorkOrderProvider.Password, workOrder.LegacyWorkOrderTypeCode, workOrder.Description,
					workOrder.Tasks[0].ActivityId.ToString() ?? "", workOrder.RequestingDepartmentCode, workOrder.ServicingDepartmentCode,
					workOrder.RequestedStartDate == DateTime.MinValue ? "" : workOrder.RequestedStartDate.ToString("MM/dd/yyyy"), workOrder.RequestedEndDate == DateTime.MinValue ? "" : workOrder.RequestedEndDate.ToString("MM/dd/yyyy"),
					workOrder.AssignToMe, true);
			}

			// The chosen handler settles this task. Exactly one operation is started per call.
			return tcs.Task;
		}

		/// <summary>
		/// Retrieves the attachment list of a work order and formats it into attachment metadata.
		/// </summary>
		/// <param name="workOrderID"></param>
		/// <returns></returns>
		public static Task<List<GalrotiaMobileWorkOrderService.Attachment>> GetAttachmentsMetadata(int workOrderID)
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<List<GalrotiaMobileWorkOrderService.Attachment>>();

			// Two chained calls on the same service instance share tcs. The list handler either
			// finishes the task itself or starts FormatAttachmentList, whose handler then finishes
			// it.
			workOrderService.GetAttachmentListCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetAttachmentList", e, tcs))
				{
					// A Result beginning with "-1" is a failure, reported with the e.error text. A
					// blank Result means no attachments and gives an empty list. Anything else is
					// handed to the server to be formatted into Attachment objects.
					if (e.Result.StartsWith("-1"))
					{
						var exception = new Exception(string.Format("Server returned: {0}", e.error));
						tcs.TrySetException(exception);
					}
					else if (string.IsNullOrWhiteSpace(e.Result))
					{
						tcs.TrySetResult(new List<GalrotiaMobileWorkOrderService.Attachment>());
					}
					else
					{
						// Begin asynchronous call to Web service method
						workOrderService.FormatAttachmentListAsync(e.Result);
					}
				}
			};

			// Must be attached before GetAttachmentListAsync is called, because the first handler
			// can start the second call as soon as the list arrives.
			workOrderService.FormatAttachmentListCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("FormatAttachmentList", e, tcs))
				{
					// Copies the formatted array into a new list, so callers can change it without
					// touching the event args.
					tcs.TrySetResult(new List<GalrotiaMobileWorkOrderService.Attachment>(e.Result));
				}
			};

			// The numeric id is sent as its decimal text, for example 812 becomes "812".
			workOrderService.GetAttachmentListAsync(WorkOrderProvider.Username, WorkOrderProvider.Password,
				workOrderID.ToString() ?? "");

			return tcs.Task;
		}

		/// <summary>
		/// Retrieves the contents of an attachment by its document serial.
		/// </summary>
		/// <param name="workOrderNumber"></param>
		/// <param name="docSerial"></param>
		/// <returns></returns>
		public static Task<string> GetAttachmentContents(string workOrderNumber, string docSerial)
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<string>();

			workOrderService.GetAttachmentByIdCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetAttachmentById", e, tcs))
				{
					// e.error counts as success when it is blank or exactly the server's success
					// sentence. Any other text faults the task. On success the attachment content
					// is the value field of Result.
					if (!string.IsNullOrWhiteSpace(e.error) && e.error != "Attachment retreive completed succesfully.")
					{
						var exception = new Exception(string.Format("Server returned: {0}", e.error));
						tcs.TrySetException(exception);
					}
					else
					{
						tcs.TrySetResult(e.Result.value);
					}
				}
			};

			// The argument order is docSerial then workOrderNumber, the reverse of this method's
			// parameters.
			workOrderService.GetAttachmentByIdAsync(WorkOrderProvider.Username, WorkOrderProvider.Password,
				docSerial, workOrderNumber);

			return tcs.Task;
		}

		public static Task<bool> AddAttachment(string workOrderID, string filename, byte[] bytes)
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<bool>();

			// -1 means no default attachment type is configured, so the untyped AttachFile
			// operation is used. Otherwise AttachFileWithType sends the type id with its Specified
			// flag.
			if (DataCache.WorkOrderSettings.DefaultFieldSheetTCMAttachmentTypeId == -1)
			{
				workOrderService.AttachFileCompleted += (s, e) =>
				{
					if (!CheckForAsyncError("AttachFile", e, tcs))
					{
						// A "-1" prefix marks failure, and the server's errcd out value becomes
						// the exception text. Any other Result resolves true.
						if (e.Result.StartsWith("-1"))
						{
							var exception = new Exception(string.Format("Server returned: {0}", e.errcd));
							tcs.TrySetException(exception);
						}
						else
						{
							tcs.TrySetResult(true);
						}
					}
				};

				// The file travels as Base64 text. For example, the bytes {1, 2, 3} become "AQID",
				// so the payload is about four thirds of the file size.
				string base64String = System.Convert.ToBase64String(bytes);

				workOrderService.AttachFileAsync(WorkOrderProvider.Username, WorkOrderProvider.Password,
					workOrderID, filename, base64String);
			}
			else
			{
				workOrderService.AttachFileWithTypeCompleted += (s, e) =>
				{
					if (!CheckForAsyncError("AttachFile", e, tcs))
					{
						if (e.Result.StartsWith("-1"))
						{
							var exception = new Exception(string.Format("Server returned: {0}", e.errcd));
							tcs.TrySetException(exception);
						}
						else
						{
							tcs.TrySetResult(true);
						}
					}
				};

				string base64String = System.Convert.ToBase64String(bytes);

				// Same upload as the untyped branch, with the configured attachment type id
				// inserted before the content.
				workOrderService.AttachFileWithTypeAsync(WorkOrderProvider.Username, WorkOrderProvider.Password,
					workOrderID, filename, DataCache.WorkOrderSettings.DefaultFieldSheetTCMAttachmentTypeId, true, base64String);
			}

			return tcs.Task;
		}

		/// <summary>
		/// The attachment's WorkOrder must be set, because the parent's GalrotiaId is sent alongside
		/// the attachment id and filename.
		/// </summary>
		public static Task<bool> DeleteAttachment(PhotoAttachment photoAttachment)
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<bool>();

			// Failure is a Result beginning with "-1", reported with errorMessage. Any other
			// Result means the attachment was removed.
			workOrderService.DeleteAttachmentCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("DeleteAttachment", e, tcs))
				{
					if (e.Result.StartsWith("-1"))
					{
						var exception = new Exception(string.Format("Server returned: {0}", e.errorMessage));
						tcs.TrySetException(exception);
					}
					else
					{
						tcs.TrySetResult(true);
					}
				}
			};

			// The parent is identified by WorkOrder.GalrotiaId, the attachment by its GalrotiaId
			// and Filename. A null WorkOrder throws NullReferenceException here, after the handler
			// is attached but before any request is sent.
			workOrderService.DeleteAttachmentAsync(
				WorkOrderProvider.Username,
				WorkOrderProvider.Password,
				photoAttachment.WorkOrder.GalrotiaId.ToString() ?? "",
				photoAttachment.GalrotiaId,
				photoAttachment.Filename);

			return tcs.Task;
		}

		public static Task<List<GalrotiaMobileWorkOrderService.Supply>> GetSupplies(string workOrderId)
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<List<GalrotiaMobileWorkOrderService.Supply>>();

			workOrderService.GetSuppliesCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetSupplies", e, tcs))
				{
					// A non-blank errorMessage faults the task even if Result holds data.
					// Otherwise the Supply array is copied into a list.
					if (!string.IsNullOrWhiteSpace(e.errorMessage))
					{
						var exception = new Exception(string.Format("Error retrieving supplies: {0}", e.errorMessage));
						tcs.TrySetException(exception);
					}
					else
					{
						tcs.TrySetResult(new List<GalrotiaMobileWorkOrderService.Supply>(e.Result));
					}
				}
			};

			workOrderService.GetSuppliesAsync(WorkOrderProvider.Username, WorkOrderProvider.Password,
				workOrderId);

			return tcs.Task;
		}

		/// <summary>
		/// Resolves with an empty string on success and the server's errorMessage on failure, so
		/// callers check the returned text rather than catching exceptions for server-side
		/// rejections.
		/// </summary>
		public static Task<string> AddOrUpdateSupply(SupplyEntry supplyEntry)
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<string>();

			workOrderService.AddSupplyCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("AddSupply", e, tcs))
				{
					// Contains matches "-1" anywhere in the Result text, unlike the attachment
					// methods, which test only the start. A null Result is also treated as
					// failure.
					if (e.Result == null || e.Result.Contains("-1"))
					{
						tcs.TrySetResult(e.errorMessage);
					}
					else
					{
						tcs.TrySetResult("");
					}
				}
			};

			var supply = new GalrotiaMobileWorkOrderService.Supply();

			// DetailId carries the existing GalrotiaId. The server decides whether this is an add or
			// an update, presumably from that id.
			supply.DetailId = supplyEntry.GalrotiaId;
			// Each value-type field is paired with a true Specified flag so the serializer
			// includes it in the request.
			supply.DetailIdSpecified = true;

			// The task is identified by Number here, while the work order in the call below is
			// identified by its GalrotiaId.
			supply.TaskNumber = supplyEntry.Task.Number;

			// Only the vendor Code is set. The rest of the Vendor object is left at its defaults.
			supply.Vendor = new GalrotiaMobileWorkOrderService.Vendor();
			supply.Vendor.Code = supplyEntry.VendorCode;

			supply.PartNumber = supplyEntry.PartNumber;
			supply.Description = supplyEntry.Description;

			supply.Rate = supplyEntry.Rate;
			supply.RateSpecified = true;

			supply.Quantity = supplyEntry.Quantity;
			supply.QuantitySpecified = true;

			supply.Date = supplyEntry.Date;
			supply.DateSpecified = true;

			supply.Comment = supplyEntry.Comment;

			workOrderService.AddSupplyAsync(WorkOrderProvider.Username, WorkOrderProvider.Password,
				supplyEntry.Task.WorkOrder.GalrotiaId.ToString() ?? "", supply);

			return tcs.Task;
		}

		public static Task<List<GalrotiaMobileWorkOrderService.Comment>> GetComments(string workOrderNumber)
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<List<GalrotiaMobileWorkOrderService.Comment>>();

			workOrderService.GetCommentsCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetComments", e, tcs))
				{
					// Copies the Comment array into a list. Only CheckForAsyncError can fault this
					// task.
					tcs.TrySetResult(new List<GalrotiaMobileWorkOrderService.Comment>(e.Result));
				}
			};

			workOrderService.GetCommentsAsync(WorkOrderProvider.Username, WorkOrderProvider.Password,
				workOrderNumber);

			return tcs.Task;
		}

		/// <summary>
		/// Sends either a task comment or a work order comment and resolves false, rather than
		/// faulting, when the server reports failure.
		/// </summary>
		public static Task<bool> AddOrUpdateComment(Comment comment)
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<bool>();

			workOrderService.AddOrUpdateCommentCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("AddOrUpdateComment", e, tcs))
				{
					if (e.Result == null || e.Result.Contains("-1"))
					{
						tcs.TrySetResult(false);
					}
					else
					{
						tcs.TrySetResult(true);
					}
				}
			};

			var workOrderNumber = string.Empty;
			var taskNumber = string.Empty;
			// A TaskComment sends both its work order number and task number. A work order comment
			// leaves taskNumber empty, which is how the two kinds are told apart in the request.
			if (comment is TaskComment)
			{
				var taskComment = comment as TaskComment;
				workOrderNumber = taskComment.Task.WorkOrder.Number;
				taskNumber = taskComment.Task.Number;
			}
			else
			{
				var workOrderComment = comment as WorkOrderComment;
				workOrderNumber = workOrderComment.WorkOrder.Number;
			}
			// The date is sent with a 24-hour time, for example 2:05:09 PM becomes "14:05:09"
			// after the date part. GalrotiaId is followed by a true Specified flag.
			workOrderService.AddOrUpdateCommentAsync(WorkOrderProvider.Username, WorkOrderProvider.Password,
				workOrderNumber, taskNumber,
				comment.GalrotiaId, true,
				comment.Date.ToString("MM/dd/yyyy HH:mm:ss"), comment.Text);

			return tcs.Task;
		}

		/// <summary>
		/// Deletes a comment by GalrotiaId. Resolves "" on success and the server's errorMessage on
		/// failure, the same convention as AddOrUpdateSupply.
		/// </summary>
		public static Task<string> DeleteComment(int galrotiaId)
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<string>();

			workOrderService.DeleteCommentCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("DeleteComment", e, tcs))
				{
					if (e.Result == null || e.Result.Contains("-1"))
					{
						tcs.TrySetResult(e.errorMessage);
					}
					else
					{
						tcs.TrySetResult("");
					}
				}
			};

			workOrderService.DeleteCommentAsync(WorkOrderProvider.Username, WorkOrderProvider.Password,
				galrotiaId, true);

			return tcs.Task;
		}

		public static Task<bool> SetChecklistItem(ChecklistItemDeep checklistItem)
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<bool>();

			// The stored server version picks the checklist operation: below
			// MIN_CHECKLIST_ITEMS_VERSION the older status-only call is used, otherwise the richer
			// update.
			float galrotiaMobileVersionNumber = FieldSheetApp.FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY);

			if (galrotiaMobileVersionNumber < FieldSheetSettingsKeys.MIN_CHECKLIST_ITEMS_VERSION)
			{
				workOrderService.SetChecklistCompleted += (s, e) =>
				{
					if (!CheckForAsyncError("SetChecklist", e, tcs))
					{
						if (e.Result == null || e.Result.Contains("-1"))
						{
							tcs.TrySetResult(false);
						}
						else
						{
							tcs.TrySetResult(true);
						}
					}
				};

				// The older operation receives only the item id and one of two fixed status
				// strings, chosen by IsCompleted. Description, comment and task id are not sent on
				// this path.
				workOrderService.SetChecklistAsync(WorkOrderProvider.Username, WorkOrderProvider.Password,
					string.Format("{0}", checklistItem.GalrotiaId), checklistItem.IsCompleted ? "7" : "0");
			}
			else
			{
				workOrderService.UpdateChecklistItemCompleted += (s, e) =>
				{
					if (!CheckForAsyncError("UpdateChecklistItem", e, tcs))
					{
						if (e.Result == null || e.Result.Contains("-1"))
						{
							tcs.TrySetResult(false);
						}
						else
						{
							tcs.TrySetResult(true);
						}
					}
				};

				// The newer operation carries the task id, description, completed status and
				// comment alongside the item id, which string.Format turns into its text form.
				workOrderService.UpdateChecklistItemAsync(WorkOrderProvider.Username, WorkOrderProvider.Password,
																							 string.Format("{0}", checklistItem.GalrotiaId),
																							 checklistItem.TaskId,
																							 checklistItem.Description,
																							 checklistItem.CompletedStatus,
																							 checklistItem.Comment);
			}
 
			return tcs.Task;
		}

		public static Task<List<GalrotiaMobileWorkOrderService.Department>> GetDepartments()
		{
			// Created before validation here. If validation throws, the unused completion source
			// is dropped and the exception still comes from the call itself.
			var tcs = new TaskCompletionSource<List<GalrotiaMobileWorkOrderService.Department>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetDepartmentsCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetDepartments", e, tcs))
				{
					// Department array copied into a list. Failures arrive only through
					// CheckForAsyncError.
					tcs.TrySetResult(new List<GalrotiaMobileWorkOrderService.Department>(e.Result));
				}
			};

			workOrderService.GetDepartmentsAsync(WorkOrderProvider.Username, WorkOrderProvider.Password);

			return tcs.Task;
		}

		public static Task<List<UserPermission>> GetUserPermissions()
		{
			var tcs = new TaskCompletionSource<List<UserPermission>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetPermissionsCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetUserPermissions", e, tcs))
				{
					var userPermissions = new List<UserPermission>();

					// Each key/value pair from the server becomes one UserPermission, with the key
					// as Code and the value as IsEnabled, in the server's order.
					foreach (var kvPair in e.Result)
					{
						userPermissions.Add(new UserPermission()
						{
							Code = kvPair.Key,
							IsEnabled = kvPair.Value
						});
					}

					tcs.TrySetResult(userPermissions);
				}
			};

			workOrderService.GetPermissionsAsync(WorkOrderProvider.Username, WorkOrderProvider.Password);

			return tcs.Task;
		}

		public static Task<GalrotiaMobileWorkOrderService.ActualEmployee> GetEmployeeInfo()
		{
			var tcs = new TaskCompletionSource<GalrotiaMobileWorkOrderService.ActualEmployee>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetUserInfoCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetEmployeeInfo", e, tcs))
				{
					// A non-blank errorMessage faults the task even when a Result is present.
					// Otherwise the ActualEmployee object is returned as received.
					if (!string.IsNullOrWhiteSpace(e.errorMessage))
					{
						var exception = new Exception(string.Format("Error retrieving user info: {0}", e.errorMessage));
						tcs.TrySetException(exception);
					}
					else
					{
						tcs.TrySetResult(e.Result);
					}
				}
			};

			workOrderService.GetUserInfoAsync(WorkOrderProvider.Username, WorkOrderProvider.Password);

			return tcs.Task;
		}

		/// <summary>
		/// Changes a work order's status through one of three operations, newest first. Resolution
		/// codes enabled uses UpdateWOStatusAndResolution. Otherwise a stored build date on or
		/// after a fixed cutoff uses UpdateWOStatus. Otherwise ChangeWOStatus is used. The two
		/// newer paths fault on failure; the oldest resolves false.
		/// </summary>
		public static Task<bool> UpdateStatus(string workOrderNumber, string galrotiaStatusCode, string reasonText, int? resolutionCodeId)
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<bool>();

			// Fixed cutoff compared against the server build date stored in settings, used only
			// when resolution codes are off.
			var introducedResolutionMethodsDate = new DateTime(2017, 11, 21);

			if (FieldSheet.Utilities.ResolutionCodeUtilities.ResolutionCodesAreEnabled())
			{
				var resolutionCode = "";
				// The nullable id becomes its number text, for example 42 becomes "42". A null id
				// sends an empty string.
				if (resolutionCodeId.HasValue)
				{
					resolutionCode = resolutionCodeId.ToString();
				}

				workOrderService.UpdateWOStatusAndResolutionCompleted += (s, e) =>
				{
					if (!CheckForAsyncError("UpdateWOStatusAndResolution", e, tcs))
					{
						if (e.Result == null || e.Result.Contains("-1"))
						{
							// The server's errorMessage becomes the exception text, so callers of
							// this path catch instead of testing a false result.
							var exception = new Exception(e.errorMessage);
							tcs.TrySetException(exception);
						}
						else
						{
							tcs.TrySetResult(true);
						}
					}
				};

				// Unlike the other status calls, credentials follow the two leading flags. The
				// trailing false is a fixed option value.
				workOrderService.UpdateWOStatusAndResolutionAsync(false, true, Username, Password, workOrderNumber, galrotiaStatusCode, reasonText, resolutionCode, false);
			}
			else if (FieldSheetApp.FieldSheetSettings.GetSettingDateTimeValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_BUILD_DATE_KEY) >= introducedResolutionMethodsDate)
			{
				// Reached when resolution codes are off and the stored build date is on or after
				// the cutoff. Failure faults the task the same way as the branch above.
				workOrderService.UpdateWOStatusCompleted += (s, e) =>
				{
					if (!CheckForAsyncError("UpdateWOStatus", e, tcs))
					{
						if (e.Result == null || e.Result.Contains("-1"))
						{
							var exception = new Exception(e.errorMessage);
							tcs.TrySetException(exception);
						}
						else
						{
							tcs.TrySetResult(true);
						}
					}
				};

				workOrderService.UpdateWOStatusAsync(WorkOrderProvider.Username, WorkOrderProvider.Password, workOrderNumber, galrotiaStatusCode, reasonText, false);
			}
			else
			{
				// Oldest operation. A null or "-1"-containing Result resolves false rather than
				// faulting, and no reason-code flag is sent.
				workOrderService.ChangeWOStatusCompleted += (s, e) =>
				{
					if (!CheckForAsyncError("ChangeWOStatus", e, tcs))
					{
						if (e.Result == null || e.Result.Contains("-1"))
						{
							tcs.TrySetResult(false);
						}
						else
						{
							tcs.TrySetResult(true);
						}
					}
				};

				workOrderService.ChangeWOStatusAsync(WorkOrderProvider.Username, WorkOrderProvider.Password,
					workOrderNumber, galrotiaStatusCode, reasonText);
			}

			return tcs.Task;
		}

		/// <summary>
		/// Sends no credentials, only the header id, assignee id and assignee type. A false
		/// UpdateWorkOrderAssigneeResult faults the task with the server's errorMessage.
		/// </summary>
		public static Task<bool> UpdateWorkOrderAssignee(string workOrderHeaderId, string assigneeId, string assigneeType)
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<bool>();

			workOrderService.UpdateWorkOrderAssigneeCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("UpdateWorkOrderAssignee", e, tcs))
				{
					if (!e.UpdateWorkOrderAssigneeResult)
					{
						var exception = new Exception(e.errorMessage);
						tcs.TrySetException(exception);
					}
					else
					{
						tcs.TrySetResult(true);
					}
				}
			};

			workOrderService.UpdateWorkOrderAssigneeAsync(workOrderHeaderId, assigneeId, assigneeType);

			return tcs.Task;
		}

		public static Task<bool> UpdateCustomData(WorkOrder workOrder)
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<bool>();

			workOrderService.UpdateCustomDataCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("UpdataCustomData", e, tcs))
				{
					// Here a non-blank Result is the server's error text and faults the task. A
					// blank Result means success.
					if (!string.IsNullOrWhiteSpace(e.Result))
					{
						var exception = new Exception(e.Result);
						tcs.TrySetException(exception);
					}
					else
					{
						tcs.TrySetResult(true);
					}
				}
			};

			var workOrderCustomDataActivitiesDTOList = new List<GalrotiaMobileWorkOrderService.WorkOrderCustomDataActivityDTO>();
			// Items marked for delete are left out of all three lists, so only the retained
			// entries are sent to the server.
			foreach (var customDataActivity in workOrder.CustomDataActivities.Where(cd => !cd.IsMarkedForDelete))
			{
				workOrderCustomDataActivitiesDTOList.Add(customDataActivity.ToDTO());
			}

			var workOrderCustomDataGlobalsDTOList = new List<GalrotiaMobileWorkOrderService.WorkOrderCustomDataGlobalDTO>();
			foreach (var customDataGlobal in workOrder.CustomDataGlobals.Where(cd => !cd.IsMarkedForDelete))
			{
				workOrderCustomDataGlobalsDTOList.Add(customDataGlobal.ToDTO());
			}

			var workOrderCustomDataServicingDepartmentsDTOList = new List<GalrotiaMobileWorkOrderService.WorkOrderCustomDataServicingDepartmentDTO>();
			foreach (var customDataServicingDepartment in workOrder.CustomDataServicingDepartments.Where(cd => !cd.IsMarkedForDelete))
			{
				workOrderCustomDataServicingDepartmentsDTOList.Add(customDataServicingDepartment.ToDTO());
			}

			// The work order is identified by GalrotiaId with its Specified flag, followed by the
			// three filtered arrays.
			workOrderService.UpdateCustomDataAsync(WorkOrderProvider.Username, WorkOrderProvider.Password,
				workOrder.GalrotiaId, true, workOrderCustomDataActivitiesDTOList.ToArray(), workOrderCustomDataGlobalsDTOList.ToArray(),
				workOrderCustomDataServicingDepartmentsDTOList.ToArray());

			return tcs.Task;
		}

		public static Task<List<GalrotiaMobileWorkOrderService.Activity>> GetActivities()
		{
			var tcs = new TaskCompletionSource<List<GalrotiaMobileWorkOrderService.Activity>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetActivitiesCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetActivities", e, tcs))
				{
					// Activity array copied into a list. Only CheckForAsyncError can fault this
					// task.
					tcs.TrySetResult(new List<GalrotiaMobileWorkOrderService.Activity>(e.Result));
				}
			};

			workOrderService.GetActivitiesAsync(WorkOrderProvider.Username, WorkOrderProvider.Password);

			return tcs.Task;
		}

		public static Task<List<GalrotiaMobileWorkOrderService.ActivityRequestingDepartment>> GetWorkOrderActivitiesRequestingDepartments()
		{
			var tcs = new TaskCompletionSource<List<GalrotiaMobileWorkOrderService.ActivityRequestingDepartment>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetWorkOrderActivitiesRequestingDepartmentsCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetWorkOrderActivitiesRequestingDepartments", e, tcs))
				{
					// Array of activity-to-requesting-department pairs copied into a list
					// unchanged.
					tcs.TrySetResult(new List<GalrotiaMobileWorkOrderService.ActivityRequestingDepartment>(e.Result));
				}
			};

			workOrderService.GetWorkOrderActivitiesRequestingDepartmentsAsync(WorkOrderProvider.Username, WorkOrderProvider.Password);

			return tcs.Task;
		}

		public static Task<WorkOrderSettings> GetWorkOrderSettings()
		{
			var tcs = new TaskCompletionSource<WorkOrderSettings>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetWorkOrderSettingsCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetWorkOrderSettings", e, tcs))
				{
					// The raw settings object is wrapped in the app's WorkOrderSettings model
					// before the task resolves.
					tcs.TrySetResult(new WorkOrderSettings(e.Result));
				}
			};

			workOrderService.GetWorkOrderSettingsAsync(WorkOrderProvider.Username, WorkOrderProvider.Password, false, true);

			return tcs.Task;
		}

		public static Task<List<BusinessRule>> GetBusinessRules()
		{
			var tcs = new TaskCompletionSource<List<BusinessRule>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetBusinessRulesCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetBusinessRules", e, tcs))
				{
					var businessRules = new List<BusinessRule>();

					// Same key/value mapping as GetUserPermissions: the key becomes Code and the
					// value becomes IsEnabled.
					foreach (var kvPair in e.Result)
					{
						businessRules.Add(new BusinessRule()
						{
							Code = kvPair.Key,
							IsEnabled = kvPair.Value
						});
					}

					tcs.TrySetResult(businessRules);
				}
			};

			workOrderService.GetBusinessRulesAsync(WorkOrderProvider.Username, WorkOrderProvider.Password);

			return tcs.Task;
		}

		public static Task<List<GalrotiaMobileWorkOrderService.ItemLocation>> GetLocations()
		{
			var tcs = new TaskCompletionSource<List<GalrotiaMobileWorkOrderService.ItemLocation>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetLocationsCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetLocations", e, tcs))
				{
					// Location array copied into a list. Only CheckForAsyncError can fault this
					// task.
					tcs.TrySetResult(new List<GalrotiaMobileWorkOrderService.ItemLocation>(e.Result));
				}
			};

			workOrderService.GetLocationsAsync(WorkOrderProvider.Username, WorkOrderProvider.Password);

			return tcs.Task;
		}

		public static Task<List<GalrotiaMobileWorkOrderService.Vendor>> GetVendors()
		{
			var tcs = new TaskCompletionSource<List<GalrotiaMobileWorkOrderService.Vendor>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetVendorsCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetVendors", e, tcs))
				{
					// A non-blank errorMessage faults the task. Otherwise the Vendor array is
					// copied into a list.
					if (!string.IsNullOrWhiteSpace(e.errorMessage))
					{
						var exception = new Exception(string.Format("Error retrieving vendors: {0}", e.errorMessage));
						tcs.TrySetException(exception);
					}
					else
					{
						tcs.TrySetResult(new List<GalrotiaMobileWorkOrderService.Vendor>(e.Result));
					}
				}
			};

			workOrderService.GetVendorsAsync(WorkOrderProvider.Username, WorkOrderProvider.Password);

			return tcs.Task;
		}

		public static Task<GalrotiaMobileWorkOrderService.InventoryPostingConfiguration> GetInventoryPostMethod(string departmentCode)
		{
			var tcs = new TaskCompletionSource<GalrotiaMobileWorkOrderService.InventoryPostingConfiguration>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetInventoryPostCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetInventoryPost", e, tcs))
				{
					// Returns the server's posting configuration object for the given department,
					// or faults on a non-blank errorMessage.
					if (!string.IsNullOrWhiteSpace(e.errorMessage))
					{
						var exception = new Exception(string.Format("Error retrieving inventory posting method: {0}", e.errorMessage));
						tcs.TrySetException(exception);
					}
					else
					{
						tcs.TrySetResult(e.Result);
					}
				}
			};

			workOrderService.GetInventoryPostAsync(WorkOrderProvider.Username, WorkOrderProvider.Password, departmentCode);

			return tcs.Task;
		}

		public static Task<List<GalrotiaMobileWorkOrderService.InventoryItem>> GetInventoryItemsByLocationAndServicingDepartment(string itemLocationCode, string servicingDepartmentCode)
		{
			var tcs = new TaskCompletionSource<List<GalrotiaMobileWorkOrderService.InventoryItem>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetInventoryByLocationAndServicingDepartmentCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetInventoryByLocationAndServicingDepartment", e, tcs))
				{
					// Items available for the given location and servicing department, copied from
					// the server array.
					var inventoryItems = new List<GalrotiaMobileWorkOrderService.InventoryItem>(e.Result);

					tcs.TrySetResult(inventoryItems);
				}
			};

			workOrderService.GetInventoryByLocationAndServicingDepartmentAsync(WorkOrderProvider.Username, WorkOrderProvider.Password, itemLocationCode, servicingDepartmentCode);

			return tcs.Task;
		}

		public static Task<bool> AddOrUpdateInventory(string workOrderNumber, string taskNumber, int detailId, string inventoryItemNumber, string locationCode, double quantity, string comment, DateTime assignmentDate)
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<bool>();

			workOrderService.AddOrUpdateInventoryCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("AddOrUpdateInventory", e, tcs))
				{
					// Failure is a null Result or one containing "-1" and resolves false, without
					// the server's error text.
					if (e.Result == null || e.Result.Contains("-1"))
					{
						tcs.TrySetResult(false);
					}
					else
					{
						tcs.TrySetResult(true);
					}
				}
			};

			// quantity.ToString() follows the current culture, so 2.5 may be sent as "2.5" or
			// "2,5". The date has no time part. detailId carries a true Specified flag.
			workOrderService.AddOrUpdateInventoryAsync(WorkOrderProvider.Username, WorkOrderProvider.Password, workOrderNumber, taskNumber, detailId, true, inventoryItemNumber, locationCode, quantity.ToString() ?? "", comment, assignmentDate.ToString("MM/dd/yyyy"), "", "");

			return tcs.Task;
		}

		public static Task<List<GalrotiaMobileWorkOrderService.EquipmentAsset>> GetEquipmentAssets()
		{
			var tcs = new TaskCompletionSource<List<GalrotiaMobileWorkOrderService.EquipmentAsset>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetEquipmentAssetsCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetEquipmentAssets", e, tcs))
				{
					// Equipment asset array copied into a list.
					tcs.TrySetResult(new List<GalrotiaMobileWorkOrderService.EquipmentAsset>(e.Result));
				}
			};

			workOrderService.GetEquipmentAssetsAsync(WorkOrderProvider.Username, WorkOrderProvider.Password);

			return tcs.Task;
		}

		public static Task<List<GalrotiaMobileWorkOrderService.Rate>> GetEquipmentRates()
		{
			var tcs = new TaskCompletionSource<List<GalrotiaMobileWorkOrderService.Rate>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetEquipmentRatesCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetEquipmentRates", e, tcs))
				{
					// Equipment rate array copied into a list.
					tcs.TrySetResult(new List<GalrotiaMobileWorkOrderService.Rate>(e.Result));
				}
			};

			workOrderService.GetEquipmentRatesAsync(WorkOrderProvider.Username, WorkOrderProvider.Password);

			return tcs.Task;
		}

		/// <summary>
		/// Sends no credentials and returns seven out arrays keyed by fixed strings. Values are
		/// dynamic, so callers must use these exact keys and cast to the expected array types
		/// themselves.
		/// </summary>
		public static Task<Dictionary<string, dynamic>> GetWorkOrderCustomFieldsCodesAndGroups()
		{
			var tcs = new TaskCompletionSource<Dictionary<string, dynamic>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetWorkOrderCustomFieldsCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetWorkOrderCustomFields", e, tcs))
				{
					// Each key matches the name of the event-args member it holds.
					var customFieldsCodesAndGroupsDictionary = new Dictionary<string, dynamic>();
					customFieldsCodesAndGroupsDictionary.Add("workOrderCustomFieldGroups", e.workOrderCustomFieldGroups);
					customFieldsCodesAndGroupsDictionary.Add("workOrderCustomCodeActivities", e.workOrderCustomCodeActivities);
					customFieldsCodesAndGroupsDictionary.Add("workOrderCustomCodeGlobals", e.workOrderCustomCodeGlobals);
					customFieldsCodesAndGroupsDictionary.Add("workOrderCustomCodeServicingDepartments", e.workOrderCustomCodeServicingDepartments);
					customFieldsCodesAndGroupsDictionary.Add("workOrderCustomFieldActivities", e.workOrderCustomFieldActivities);
					customFieldsCodesAndGroupsDictionary.Add("workOrderCustomFieldGlobals", e.workOrderCustomFieldGlobals);
					customFieldsCodesAndGroupsDictionary.Add("workOrderCustomFieldServicingDepartments", e.workOrderCustomFieldServicingDepartments);
					tcs.TrySetResult(customFieldsCodesAndGroupsDictionary);
				}
				else
				{
					tcs.TrySetResult(null);
				}
			};

			workOrderService.GetWorkOrderCustomFieldsAsync();

			return tcs.Task;
		}
		/// <summary>
		/// Sends no credentials and returns the five assignee lists under fixed keys: employees,
		/// vendors, crews, customAssignees and utilityBillingAssignees.
		/// </summary>
		public static Task<Dictionary<string, dynamic>> GetAllAvailableWorkOrderAssignees()
		{
			var tcs = new TaskCompletionSource<Dictionary<string, dynamic>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetAllAvailableWorkOrderAssigneesCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetAllAvailableWorkOrderAssignees", e, tcs))
				{
					// Values stay as the service's arrays, typed dynamic, so a misspelled key only
					// fails at run time where it is read.
					var assigneeDictionary = new Dictionary<string, dynamic>();
					assigneeDictionary.Add("employees", e.employees);
					assigneeDictionary.Add("vendors", e.vendors);
					assigneeDictionary.Add("crews", e.crews);
					assigneeDictionary.Add("customAssignees", e.customAssignees);
					assigneeDictionary.Add("utilityBillingAssignees", e.utilityBillingAssignees);
					tcs.TrySetResult(assigneeDictionary);
				}
				else
				{
					tcs.TrySetResult(null);
				}
			};

			workOrderService.GetAllAvailableWorkOrderAssigneesAsync();

			return tcs.Task;
		}

		/// <summary>
		/// Sends no credentials and returns the resolution codes and the
		/// activity-to-resolution-code associations under two fixed keys.
		/// </summary>
		public static Task<Dictionary<string, dynamic>> GetWorkOrderResolutionCodes()
		{
			var tcs = new TaskCompletionSource<Dictionary<string, dynamic>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetWorkOrderResolutionCodesCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetWorkOrderResolutionCodes", e, tcs))
				{
					var resolutionCodesDictionary = new Dictionary<string, dynamic>();
					resolutionCodesDictionary.Add("resolutionCodes", e.resolutionCodes);
					resolutionCodesDictionary.Add("activityResolutionCodeAssociations", e.activityResolutionCodeAssociations);
					tcs.TrySetResult(resolutionCodesDictionary);
				}
				else
				{
					tcs.TrySetResult(null);
				}
			};

			workOrderService.GetWorkOrderResolutionCodesAsync();

			return tcs.Task;
		}

		/// <summary>
		/// Sends one Equipment record inside a one-element array, as the service expects a batch.
		/// DetailId carries the existing GalrotiaId, as with supplies.
		/// </summary>
		public static Task<bool> AddOrUpdateEquipment(EquipmentEntry equipmentEntry)
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<bool>();

			// Failure is a null Result or one containing "-1" and resolves false. No error text is
			// passed back.
			workOrderService.AddEquipmentCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("AddOrUpdateEquipment", e, tcs))
				{
					if (e.Result == null || e.Result.Contains("-1"))
					{
						tcs.TrySetResult(false);
					}
					else
					{
						tcs.TrySetResult(true);
					}
				}
			};

			var equipment =
				new GalrotiaMobileWorkOrderService.Equipment()
				{
					DetailId = equipmentEntry.GalrotiaId,
					DetailIdSpecified = true,
					EquipmentId = equipmentEntry.EquipmentId,
					EquipmentIdSpecified = true,
					EquipmentCode = equipmentEntry.EquipmentCode,
					Department = equipmentEntry.DepartmentCode,
					AssetNum = equipmentEntry.EquipmentAssetNumber
				};

			// The asset class is sent as a nested object built from three flat fields of the
			// entry.
			equipment.ClassCode =
				new GalrotiaMobileWorkOrderService.ClassCode()
				{
					Code = equipmentEntry.EquipmentAssetClassCode,
					Department = equipmentEntry.EquipmentAssetClassDepartmentCode,
					Description = equipmentEntry.EquipmentAssetClassDescription
				};

			equipment.RateCode = equipmentEntry.EquipmentRateCode;

			equipment.Rate = equipmentEntry.EquipmentRateAmount;

			equipment.Calc = equipmentEntry.EquipmentRateCalculationCode;

			// String concatenation formats the number with the current culture, for example 3
			// becomes "3" and 1.5 may become "1,5".
			equipment.Quantity = "" + equipmentEntry.Quantity;

			equipment.Date = equipmentEntry.Date.ToString("MM/dd/yyyy");

			equipment.Comment = equipmentEntry.Comment;

			var equipments = new GalrotiaMobileWorkOrderService.Equipment[] { equipment };

			// The work order and task are identified by Number here, unlike supplies, which use
			// the work order's GalrotiaId.
			workOrderService.AddEquipmentAsync(WorkOrderProvider.Username, WorkOrderProvider.Password,
					equipmentEntry.Task.WorkOrder.Number, equipmentEntry.Task.Number, equipments);

			return tcs.Task;
		}

		public static Task<List<GalrotiaMobileWorkOrderService.EmployeeDefaultPayInfo>> GetEmployeeDefaultPayInfos(string workOrderId)
		{
			var tcs = new TaskCompletionSource<List<GalrotiaMobileWorkOrderService.EmployeeDefaultPayInfo>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetEmployeesWithDefaultPayInfoCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetEmployeesWithDefaultPayInfo", e, tcs))
				{
					// A non-blank errorMessage faults the task. Otherwise the pay info array for
					// the work order is copied into a list.
					if (!string.IsNullOrWhiteSpace(e.errorMessage))
					{
						var exception = new Exception(string.Format("Error retrieving employee default pay information: {0}", e.errorMessage));
						tcs.TrySetException(exception);
					}
					else
					{
						tcs.TrySetResult(new List<GalrotiaMobileWorkOrderService.EmployeeDefaultPayInfo>(e.Result));
					}
				}
			};

			workOrderService.GetEmployeesWithDefaultPayInfoAsync(WorkOrderProvider.Username, WorkOrderProvider.Password, workOrderId);

			return tcs.Task;
		}

		/// <summary>
		/// Adds one labor line. Resolves "" on success. On failure it resolves the server's error
		/// text, or "Unknown error" when that text is blank.
		/// </summary>
		public static Task<string> AddLabor(LaborEntry laborEntry)
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<string>();

			workOrderService.AddLaborCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("AddLabor", e, tcs))
				{
					if (e.Result == null || e.Result.Contains("-1"))
					{
						var errorMessage = "Unknown error";
						if (!string.IsNullOrWhiteSpace(e.error))
						{
							errorMessage = e.error;
						}
						tcs.TrySetResult(errorMessage);
					}
					else
					{
						tcs.TrySetResult("");
					}
				}
			};

			var employees = new List<GalrotiaMobileWorkOrderService.Employee>();
			// A single employee record built from the entry. Hours come from Quantity as text, the
			// class and pay type from the entry's pay info codes, and the rate calculation type is
			// a fixed literal.
			var employee =
				new GalrotiaMobileWorkOrderService.Employee()
				{
					Employeenumber = laborEntry.EmployeeNumber,
					LaborOrItemClass = new GalrotiaMobileWorkOrderService.LaborOrItemClass()
					{
						Code = laborEntry.PayInfoClassCode
					},
					Hours = laborEntry.Quantity.ToString(),
					Date = laborEntry.Date.ToString("MM/dd/yyyy"),
					Rate = new GalrotiaMobileWorkOrderService.Rate() { Calctype = "H" },
					PayType = laborEntry.PayInfoPayTypeCode,
					Comment = laborEntry.Comment
				};
			employees.Add(employee);

			// The array always has exactly one element, and the work order and task are identified
			// by their Numbers.
			workOrderService.AddLaborAsync(WorkOrderProvider.Username, WorkOrderProvider.Password,
				laborEntry.Task.WorkOrder.Number, laborEntry.Task.Number, employees.ToArray());

			return tcs.Task;
		}

		/// <summary>
		/// Updates an existing labor line by its GalrotiaId. The third argument, a time, is sent
		/// empty. Failures resolve as "Unknown error" because this event's error text is not read.
		/// </summary>
		public static Task<string> UpdateLabor(LaborEntry laborEntry)
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<string>();

			workOrderService.UpdateLaborWithCommentCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("UpdateLabor", e, tcs))
				{
					// Success is a non-null Result without "-1". The handler never reads an error
					// field.
					if (e.Result == null || e.Result.Contains("-1"))
					{
						var errorMessage = "Unknown error";
						tcs.TrySetResult(errorMessage);
					}
					else
					{
						tcs.TrySetResult("");
					}
				}
			};

			// The existing labor line is addressed by its GalrotiaId text. Quantity is formatted
			// with the current culture.
			workOrderService.UpdateLaborWithCommentAsync(WorkOrderProvider.Username, WorkOrderProvider.Password,
				laborEntry.GalrotiaId.ToString(), laborEntry.Date.ToString("MM/dd/yyyy"), string.Empty, laborEntry.Quantity.ToString(), laborEntry.Comment);

			return tcs.Task;
		}

		/// <summary>
		/// Update labor with clock punches
		/// </summary>
		/// <param name="workOrderDetailID"></param>
		/// <param name="datetime"></param>
		/// <param name="quantity"></param>
		/// <returns></returns>
		public static Task<bool> UpdateLabor(string workOrderDetailID, DateTime datetime, double quantity)
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<bool>();

			workOrderService.UpdateLaborCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("UpdateLabor", e, tcs))
				{
					if (e.Result == null || e.Result.Contains("-1"))
					{
						tcs.TrySetResult(false);
					}
					else
					{
						tcs.TrySetResult(true);
					}
				}
			};

			// One DateTime is split into a date and a 24-hour time, for example 2:05 PM becomes
			// "14:05". Failure resolves false.
			workOrderService.UpdateLaborAsync(WorkOrderProvider.Username, WorkOrderProvider.Password,
				workOrderDetailID, datetime.ToString("MM/dd/yyyy"), datetime.ToString("HH:mm"), quantity.ToString() ?? "");

			return tcs.Task;
		}

		/// <summary>
		/// Deletes a detail line by GalrotiaId. Resolves "" on success and the server's
		/// errorMessage on failure.
		/// </summary>
		public static Task<string> DeleteDetail(int galrotiaId)
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<string>();

			workOrderService.DeleteDetailCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("DeleteDetail", e, tcs))
				{
					if (e.Result == null || e.Result.Contains("-1"))
					{
						tcs.TrySetResult(e.errorMessage);
					}
					else
					{
						tcs.TrySetResult("");
					}
				}
			};

			workOrderService.DeleteDetailAsync(WorkOrderProvider.Username, WorkOrderProvider.Password, galrotiaId, true);

			return tcs.Task;
		}

		public static Task<List<GalrotiaMobileWorkOrderService.AssetCategory>> GetAssetCategories()
		{
			var tcs = new TaskCompletionSource<List<GalrotiaMobileWorkOrderService.AssetCategory>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetAssetCategoriesCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetAssetCategories", e, tcs))
				{
					// A non-blank errorMessage faults the task. Otherwise the category array is
					// copied into a list.
					if (!string.IsNullOrWhiteSpace(e.errorMessage))
					{
						var exception = new Exception(string.Format("Error retrieving Asset Categories: {0}", e.errorMessage));
						tcs.TrySetException(exception);
					}
					else
					{
						tcs.TrySetResult(new List<GalrotiaMobileWorkOrderService.AssetCategory>(e.Result));
					}
				}
			};

			workOrderService.GetAssetCategoriesAsync(WorkOrderProvider.Username, WorkOrderProvider.Password);

			return tcs.Task;
		}

		public static Task<List<GalrotiaMobileWorkOrderService.AssetType>> GetAssetTypesByCategoryAndDepartment(string assetCategoryCode, string departmentCode)
		{
			var tcs = new TaskCompletionSource<List<GalrotiaMobileWorkOrderService.AssetType>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetAssetTypesByCategoryAndDepartmentCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetAssetTypesByCategoryAndDepartment", e, tcs))
				{
					// Same rule as GetAssetCategories, for asset types filtered by category and
					// department codes.
					if (!string.IsNullOrWhiteSpace(e.errorMessage))
					{
						var exception = new Exception(string.Format("Error retrieving Asset Types: {0}", e.errorMessage));
						tcs.TrySetException(exception);
					}
					else
					{
						tcs.TrySetResult(new List<GalrotiaMobileWorkOrderService.AssetType>(e.Result));
					}
				}
			};

			workOrderService.GetAssetTypesByCategoryAndDepartmentAsync(WorkOrderProvider.Username, WorkOrderProvider.Password,
				assetCategoryCode, departmentCode);

			return tcs.Task;
		}

		public static Task<List<GalrotiaMobileWorkOrderService.Asset>> GetAssetsByTypeAndDepartment(string assetTypeCode, string departmentCode)
		{
			var tcs = new TaskCompletionSource<List<GalrotiaMobileWorkOrderService.Asset>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetAssetsByTypeAndDepartmentCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetAssetsByTypeAndDepartment", e, tcs))
				{
					// Same rule, for assets filtered by type and department codes.
					if (!string.IsNullOrWhiteSpace(e.errorMessage))
					{
						var exception = new Exception(string.Format("Error retrieving Assets: {0}", e.errorMessage));
						tcs.TrySetException(exception);
					}
					else
					{
						tcs.TrySetResult(new List<GalrotiaMobileWorkOrderService.Asset>(e.Result));
					}
				}
			};

			workOrderService.GetAssetsByTypeAndDepartmentAsync(WorkOrderProvider.Username, WorkOrderProvider.Password,
				assetTypeCode, departmentCode);

			return tcs.Task;
		}

		/// <summary>
		/// Returns one page of matching assets together with the server's total match count, so
		/// callers can work out how many pages exist.
		/// </summary>
		public static Task<Tuple<ObservableCollection<GalrotiaMobileWorkOrderService.Asset>, int>> GetAssets(string searchString, bool requireExactAssetCodeMatch, string sortField, string sortDirection, int resultsPageNumber, int resultsRowsPerPage)
		{
			var tcs = new TaskCompletionSource<Tuple<ObservableCollection<GalrotiaMobileWorkOrderService.Asset>, int>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetAssetsCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetAssets", e, tcs))
				{
					if (!string.IsNullOrWhiteSpace(e.errorMessage))
					{
						var exception = new Exception(string.Format("Error retrieving Assets: {0}", e.errorMessage));
						tcs.TrySetException(exception);
					}
					else
					{
						// totalMatchingRowsOnServer counts all matches, not just this page. For
						// example, 45 matches at 20 rows per page gives a count of 45 and three
						// pages.
						tcs.TrySetResult(new Tuple<ObservableCollection<GalrotiaMobileWorkOrderService.Asset>, int>(new ObservableCollection<GalrotiaMobileWorkOrderService.Asset>(e.Result), e.totalMatchingRowsOnServer));
					}
				}
			};

			// requireExactAssetCodeMatch, the page number and rows per page are each followed by a
			// true Specified flag, so all three are always sent.
			workOrderService.GetAssetsAsync(WorkOrderProvider.Username, WorkOrderProvider.Password,
																					searchString, requireExactAssetCodeMatch, true, sortField, sortDirection, resultsPageNumber, true, resultsRowsPerPage, true);

			return tcs.Task;
		}

		public static Task<List<UBAvailableMeter>> GetUBAvailableMeters(bool testMethodExistsOnly)
		{
			var tcs = new TaskCompletionSource<List<UBAvailableMeter>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			// The same lookup shape is shared by the UB methods below: CheckForAsyncError, then a
			// non-blank errorMessage as a fault, then mapping of the results.
			workOrderService.GetUBAvailableMetersCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetUBAvailableMeters", e, tcs))
				{
					if (!string.IsNullOrWhiteSpace(e.errorMessage))
					{
						var exception = new Exception(string.Format("Error retrieving available meters: {0}", e.errorMessage));
						tcs.TrySetException(exception);
					}
					else
					{
						var resultSet = new List<UBAvailableMeter>();
						foreach (var meter in e.Result)
						{
							// Each server meter is wrapped in the app's UBAvailableMeter model, in
							// server order.
							resultSet.Add(new UBAvailableMeter(meter));
						}
						tcs.TrySetResult(resultSet);
					}
				}
			};

			// testMethodExistsOnly is passed through unchanged with a true Specified flag. This
			// and the following UB lookups share that argument pattern.
			workOrderService.GetUBAvailableMetersAsync(WorkOrderProvider.Username, WorkOrderProvider.Password, testMethodExistsOnly, true);

			return tcs.Task;
		}

		public static Task<List<UBMeterReason>> GetUBMeterReasons(bool testMethodExistsOnly)
		{
			var tcs = new TaskCompletionSource<List<UBMeterReason>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetUBMeterReasonsCompleted += (s, e) =>
			{
				// This operation name is what ActionNotSupportedException reports if the server
				// lacks the operation.
				if (!CheckForAsyncError("GetUBUBMeterReasons", e, tcs))
				{
					if (!string.IsNullOrWhiteSpace(e.errorMessage))
					{
						var exception = new Exception(string.Format("Error retrieving UB meter reasons: {0}", e.errorMessage));
						tcs.TrySetException(exception);
					}
					else
					{
						var resultSet = new List<UBMeterReason>();
						// Each key/value pair becomes one UBMeterReason, with the key as Code and
						// the value as Description.
						foreach (var kvPair in e.Result)
						{
							resultSet.Add(new UBMeterReason()
							{
								Code = kvPair.Key,
								Description = kvPair.Value
							});
						}
						tcs.TrySetResult(resultSet);
					}
				}
			};

			workOrderService.GetUBMeterReasonsAsync(WorkOrderProvider.Username, WorkOrderProvider.Password, testMethodExistsOnly, true);

			return tcs.Task;
		}

		public static Task<List<UBWorkOrderReason>> GetUBWorkOrderReasons(bool testMethodExistsOnly)
		{
			var tcs = new TaskCompletionSource<List<UBWorkOrderReason>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetUBWorkOrderReasonsCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetUBWorkOrderReasons", e, tcs))
				{
					if (!string.IsNullOrWhiteSpace(e.errorMessage))
					{
						var exception = new Exception(string.Format("Error retrieving UB work order reasons: {0}", e.errorMessage));
						tcs.TrySetException(exception);
					}
					else
					{
						var resultSet = new List<UBWorkOrderReason>();
						// Same key/value mapping, into UBWorkOrderReason objects.
						foreach (var kvPair in e.Result)
						{
							resultSet.Add(new UBWorkOrderReason()
							{
								Code = kvPair.Key,
								Description = kvPair.Value
							});
						}
						tcs.TrySetResult(resultSet);
					}
				}
			};

			workOrderService.GetUBWorkOrderReasonsAsync(WorkOrderProvider.Username, WorkOrderProvider.Password, testMethodExistsOnly, true);

			return tcs.Task;
		}

		public static Task<List<UBMeterReadCode>> GetUBMeterReadCodes(bool testMethodExistsOnly)
		{
			var tcs = new TaskCompletionSource<List<UBMeterReadCode>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetUBMeterReadCodesCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetUBMeterReadCodes", e, tcs))
				{
					if (!string.IsNullOrWhiteSpace(e.errorMessage))
					{
						var exception = new Exception(string.Format("Error retrieving UB meter read codes: {0}", e.errorMessage));
						tcs.TrySetException(exception);
					}
					else
					{
						var resultSet = new List<UBMeterReadCode>();
						// Same key/value mapping, into UBMeterReadCode objects.
						foreach (var kvPair in e.Result)
						{
							resultSet.Add(new UBMeterReadCode()
							{
								Code = kvPair.Key,
								Description = kvPair.Value
							});
						}
						tcs.TrySetResult(resultSet);
					}
				}
			};

			workOrderService.GetUBMeterReadCodesAsync(WorkOrderProvider.Username, WorkOrderProvider.Password, testMethodExistsOnly, true);

			return tcs.Task;
		}

		public static Task<List<UBMeterStatus>> GetUBMeterStatuses(bool testMethodExistsOnly)
		{
			var tcs = new TaskCompletionSource<List<UBMeterStatus>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetUBMeterStatusesCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetUBMeterStatuses", e, tcs))
				{
					if (!string.IsNullOrWhiteSpace(e.errorMessage))
					{
						var exception = new Exception(string.Format("Error retrieving UB service meter statuses: {0}", e.errorMessage));
						tcs.TrySetException(exception);
					}
					else
					{
						var resultSet = new List<UBMeterStatus>();
						// Same key/value mapping, into UBMeterStatus objects.
						foreach (var kvPair in e.Result)
						{
							resultSet.Add(new UBMeterStatus()
							{
								Code = kvPair.Key,
								Description = kvPair.Value
							});
						}
						tcs.TrySetResult(resultSet);
					}
				}
			};

			workOrderService.GetUBMeterStatusesAsync(WorkOrderProvider.Username, WorkOrderProvider.Password, testMethodExistsOnly, true);

			return tcs.Task;
		}

		public static Task<List<UBServiceMeterStatus>> GetUBServiceMeterStatuses(bool testMethodExistsOnly)
		{
			var tcs = new TaskCompletionSource<List<UBServiceMeterStatus>>();

			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			workOrderService.GetUBServiceMeterStatusesCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("GetUBServiceMeterStatuses", e, tcs))
				{
					if (!string.IsNullOrWhiteSpace(e.errorMessage))
					{
						var exception = new Exception(string.Format("Error retrieving UB service meter statuses: {0}", e.errorMessage));
						tcs.TrySetException(exception);
					}
					else
					{
						var resultSet = new List<UBServiceMeterStatus>();
						// Same key/value mapping, into UBServiceMeterStatus objects.
						foreach (var kvPair in e.Result)
						{
							resultSet.Add(new UBServiceMeterStatus()
							{
								Code = kvPair.Key,
								Description = kvPair.Value
							});
						}
						tcs.TrySetResult(resultSet);
					}
				}
			};

			workOrderService.GetUBServiceMeterStatusesAsync(WorkOrderProvider.Username, WorkOrderProvider.Password, testMethodExistsOnly, true);

			return tcs.Task;
		}

		public static Task<bool> UpdateWorkOrderUBNote(WorkOrder workOrder)
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<bool>();

			workOrderService.UpdateWorkOrderUBNoteCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("UpdateWorkOrderUBNote", e, tcs))
				{
					// Failure is a null Result or one containing "-1" and resolves false.
					if (e.Result == null || e.Result.Contains("-1"))
					{
						tcs.TrySetResult(false);
					}
					else
					{
						tcs.TrySetResult(true);
					}
				}
			};

			// UBNote must be non-null. Only its Text is sent, keyed by the work order's
			// GalrotiaId.
			workOrderService.UpdateWorkOrderUBNoteAsync(WorkOrderProvider.Username, WorkOrderProvider.Password,
																									workOrder.GalrotiaId, true, workOrder.UBNote.Text);

			return tcs.Task;
		}

		public static Task<bool> UpdateWorkOrderUBComments(WorkOrder workOrder)
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<bool>();

			workOrderService.UpdateWorkOrderUBCommentsCompleted += (s, e) =>
			{
				if (!CheckForAsyncError("UpdateWorkOrderUBComments", e, tcs))
				{
					// Failure is a null Result or one containing "-1" and resolves false.
					if (e.Result == null || e.Result.Contains("-1"))
					{
						tcs.TrySetResult(false);
					}
					else
					{
						tcs.TrySetResult(true);
					}
				}
			};

			// All four comment slots are sent on every call, so a blank slot is sent as blank
			// rather than skipped. UBComments must be non-null.
			workOrderService.UpdateWorkOrderUBCommentsAsync(WorkOrderProvider.Username, WorkOrderProvider.Password,
																									workOrder.GalrotiaId, true, workOrder.UBComments.Comment1, workOrder.UBComments.Comment2, workOrder.UBComments.Comment3, workOrder.UBComments.Comment4);

			return tcs.Task;
		}

		/// <summary>
		/// Sends the UB work order completion info and its service meter info to the server.
		/// For READ and FINL work orders only the meters flagged for posting (or, without pending
		/// completion info, only the primary meter) are sent.
		/// </summary>
		/// <param name="workOrder"></param>
		/// <returns></returns>
		public static Task<Tuple<string, List<UBWorkOrderCompletionError>>> UpdateUBWorkOrder(WorkOrder workOrder)
		{
			ValidateSettingsArePresent();

			var workOrderService = new WorkOrderServiceExt();
			workOrderService.Url = WorkOrderProvider.Url;

			var tcs = new TaskCompletionSource<Tuple<string, List<UBWorkOrderCompletionError>>>();

			workOrderService.UpdateUBWorkOrderCompleted += (s, e) =>
			{
				// On success the task resolves to a pair: the failure text (or "") and the
				// per-item completion errors (or null).
				if (!CheckForAsyncError("UpdateUBWorkOrder", e, tcs))
				{
					// A "-1" prefix resolves ("error text", null) rather than faulting, so callers
					// must check Item1 before using Item2.
					if (e.Result.StartsWith("-1"))
					{
						tcs.TrySetResult(new Tuple<string, List<UBWorkOrderCompletionError>>(e.error, null));
					}
					else
					{
						// Otherwise Item1 is empty and each server completion error is wrapped in
						// the app model. An empty list means the server reported none.
						var ubWorkOrderCompletionErrors = new List<UBWorkOrderCompletionError>();
						foreach (var ubWorkOrderCompletionError in e.ubWorkOrderCompletionErrors)
						{
							ubWorkOrderCompletionErrors.Add(new UBWorkOrderCompletionError(ubWorkOrderCompletionError));
						}
						tcs.TrySetResult(new Tuple<string, List<UBWorkOrderCompletionError>>("", ubWorkOrderCompletionErrors));
					}
				}
			};

			// Stays null, and is sent as null, when there is no completion info or it is already
			// marked saved. This method never changes IsSavedToServer.
			GalrotiaMobileWorkOrderService.UBWorkOrderCompletionInfoDTO ubCompletionInfoDTO = null;
			var ubWorkOrderCompletionInfoIsDirty = false;
			if (workOrder.UBCompletionInfo != null && !workOrder.UBCompletionInfo.IsSavedToServer)
			{
				ubWorkOrderCompletionInfoIsDirty = true;
			}
			if (ubWorkOrderCompletionInfoIsDirty)
			{
				ubCompletionInfoDTO = new GalrotiaMobileWorkOrderService.UBWorkOrderCompletionInfoDTO()
				{
					RecordedBy = workOrder.UBCompletionInfo.RecordedBy,
					Date = workOrder.UBCompletionInfo.Date,
					DateSpecified = true,

					StartTime = workOrder.UBCompletionInfo.StartTime,
					EndTime = workOrder.UBCompletionInfo.EndTime,

					ReasonCode = workOrder.UBCompletionInfo.ReasonCode
				};
			}

			var ubWorkOrderServiceInfoDTOList = new List<GalrotiaMobileWorkOrderService.UBWorkOrderServiceInfoDTO>();
			// hack to determine whether to load all readwoservmeters, or just the one readwoservmeter whose isprimary = true
			foreach (var ubWorkOrderServiceInfo in workOrder.UBWorkOrderServiceInfos.Items)
			{
				// Filtering applies only to these two type codes. Every other type code sends all
				// service infos.
				if (workOrder.UBWorkOrderTypeCode == "READ" || workOrder.UBWorkOrderTypeCode == "FINL")
				{
					// For example, a READ order with unsaved completion info and three meters,
					// only one of which has DoPostReadToServer true, sends one entry. A null flag
					// counts as false.
					if (ubWorkOrderCompletionInfoIsDirty)
					{
						if (ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.DoPostReadToServer == null || ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.DoPostReadToServer == false)
						{
							continue;
						}
					}
					else
					{
						// Without unsaved completion info, each info whose IsPrimary is true is
						// sent, even if more than one qualifies.
						if (!ubWorkOrderServiceInfo.IsPrimary)
						{
							continue;
						}
					}
				}
				// The read meter is sent in full, each value field with its Specified flag. The
				// other meter sends only its identity, connect flag and old-meter status fields.
				// Both meter objects and their UBWorkOrderMeter must be non-null.
				var ubWorkOrderServiceInfoDTO =
					new GalrotiaMobileWorkOrderService.UBWorkOrderServiceInfoDTO()
					{
						UBService = new GalrotiaMobileWorkOrderService.UBServiceDTO()
						{
							Code = ubWorkOrderServiceInfo.UBService.Code
						},
						ReadWorkOrderServiceMeter = new GalrotiaMobileWorkOrderService.UBWorkOrderServiceMeterDTO()
						{
							UBMeter = new GalrotiaMobileWorkOrderService.UBMeterDTO()
							{
								SerialNumber = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.UBWorkOrderMeter.SerialNumber,
								ManufacturerCode = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.UBWorkOrderMeter.ManufacturerCode,
								FlowTypeCode = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.UBWorkOrderMeter.FlowTypeCode,
								MeterDetailGalrotiaId = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.UBWorkOrderMeter.MeterDetailGalrotiaId
							},
							ConnectMeterFlag = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.ConnectMeterFlag,
							ConnectMeterFlagSpecified = true,
							Reading = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.Reading,
							ReadingSpecified = true,
							ReadingOverrideCode = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.ReadingOverrideCode,
							Demand = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.Demand,
							DemandSpecified = true,
							DemandOverrideCode = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.DemandOverrideCode,
							KVARH = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.KVARH,
							KVARHSpecified = true,
							KVARHOverrideCode = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.KVARHOverrideCode,
							ReadDate = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.ReadDate,
							ReadDateSpecified = true,
							ReasonCode = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.ReasonCode,
							RemoteId = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.RemoteId,
							ServiceStatusCode = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.ServiceStatusCode,
							ServiceComment = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.ServiceComment,

							ReadSequence = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.ReadSequence,
							ReadSequenceSpecified = true,
							Route = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.Route,
							ReadCode = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.ReadCode,
							OldMeterReading = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.OldMeterReading,
							OldMeterReadingSpecified = true,
							OldMeterDemand = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.OldMeterDemand,
							OldMeterDemandSpecified = true,
							OldMeterKVARH = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.OldMeterKVARH,
							OldMeterKVARHSpecified = true,
							OldMeterReadDate = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.OldMeterReadDate,
							OldMeterReadDateSpecified = true,
							OldMeterStatusCode = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.OldMeterStatusCode,
							OldMeterRemoveFlag = ubWorkOrderServiceInfo.ReadWorkOrderServiceMeter.OldMeterRemoveFlag,
							OldMeterRemoveFlagSpecified = true
						},
						OtherWorkOrderServiceMeter = new GalrotiaMobileWorkOrderService.UBWorkOrderServiceMeterDTO()
						{
							UBMeter = new GalrotiaMobileWorkOrderService.UBMeterDTO()
							{
								SerialNumber = ubWorkOrderServiceInfo.OtherWorkOrderServiceMeter.UBWorkOrderMeter.SerialNumber,
								ManufacturerCode = ubWorkOrderServiceInfo.OtherWorkOrderServiceMeter.UBWorkOrderMeter.ManufacturerCode,
								FlowTypeCode = ubWorkOrderServiceInfo.OtherWorkOrderServiceMeter.UBWorkOrderMeter.FlowTypeCode,
								MeterDetailGalrotiaId = ubWorkOrderServiceInfo.OtherWorkOrderServiceMeter.UBWorkOrderMeter.MeterDetailGalrotiaId
							},
							ConnectMeterFlag = ubWorkOrderServiceInfo.OtherWorkOrderServiceMeter.ConnectMeterFlag,
							ConnectMeterFlagSpecified = true,
							OldMeterStatusCode = ubWorkOrderServiceInfo.OtherWorkOrderServiceMeter.OldMeterStatusCode,
							OldMeterRemoveFlag = ubWorkOrderServiceInfo.OtherWorkOrderServiceMeter.OldMeterRemoveFlag,
							OldMeterRemoveFlagSpecified = true
						}
					};
				ubWorkOrderServiceInfoDTOList.Add(ubWorkOrderServiceInfoDTO);
			}

			// Sends the type code, the optional completion info and the filtered service infos in
			// a single call, keyed by the work order's GalrotiaId.
			workOrderService.UpdateUBWorkOrderAsync(WorkOrderProvider.Username, WorkOrderProvider.Password, workOrder.GalrotiaId, true, workOrder.UBWorkOrderTypeCode, ubCompletionInfoDTO, ubWorkOrderServiceInfoDTOList.ToArray());

			return tcs.Task;
		}
		#endregion
	}
}
