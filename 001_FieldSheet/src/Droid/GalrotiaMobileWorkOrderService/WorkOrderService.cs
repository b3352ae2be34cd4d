#pragma warning disable 1591

namespace FieldSheet.Droid.GalrotiaMobileWorkOrderService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="BasicHttpBinding_IWorkOrderService", Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CustomCodeBaseDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CustomDataBaseDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CustomFieldBaseDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CustomFieldGroupBaseDTO))]
    public partial class WorkOrderService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetInventoryQuantityOperationCompleted;
        
        private System.Threading.SendOrPostCallback ChangeWOStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateWOStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateWOStatusAndResolutionOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateWorkOrderAssigneeOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateCustomDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddSupplyOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddEquipmentOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddLaborOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetEquipmentRatesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLaborCodesOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddWorkOrderOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddWorkOrderWithAssetOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddWorkOrderWithUBReasonOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddWorkOrderWithAddressAndContactOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddWorkOrderWithCustomDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddWorkOrderWithSpecifiedAssigneeOperationCompleted;
        
        private System.Threading.SendOrPostCallback ValidateCredentialsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWorkOrdersByAssigneeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWorkOrdersDeepOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAttachmentListOperationCompleted;
        
        private System.Threading.SendOrPostCallback FormatAttachmentListOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAttachmentByIdOperationCompleted;
        
        private System.Threading.SendOrPostCallback AttachFileOperationCompleted;
        
        private System.Threading.SendOrPostCallback AttachFileWithTypeOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteAttachmentOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSuppliesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCommentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddOrUpdateCommentOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteCommentOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetChecklistOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateChecklistItemOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDepartmentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPermissionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUserInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetActivitiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWorkOrderActivitiesRequestingDepartmentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWorkOrderSettingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetBusinessRulesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLocationsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetVendorsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetInventoryPostOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetInventoryByLocationAndServicingDepartmentOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddOrUpdateInventoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetEquipmentAssetsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWorkOrderCustomFieldsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllAvailableWorkOrderAssigneesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWorkOrderResolutionCodesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetEmployeesWithDefaultPayInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateLaborWithCommentOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateLaborOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteDetailOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAssetCategoriesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAssetTypesByCategoryAndDepartmentOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAssetsByTypeAndDepartmentOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAssetsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUBAvailableMetersOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUBMeterReasonsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUBWorkOrderReasonsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUBMeterReadCodesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUBMeterStatusesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUBServiceMeterStatusesOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateWorkOrderUBNoteOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateWorkOrderUBCommentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateUBWorkOrderOperationCompleted;
        
        public WorkOrderService() {
            this.Url = "http://127.0.0.1/WorkOrderService.svc";
        }
        
        public event GetInventoryQuantityCompletedEventHandler GetInventoryQuantityCompleted;
        
        public event ChangeWOStatusCompletedEventHandler ChangeWOStatusCompleted;
        
        public event UpdateWOStatusCompletedEventHandler UpdateWOStatusCompleted;
        
        public event UpdateWOStatusAndResolutionCompletedEventHandler UpdateWOStatusAndResolutionCompleted;
        
        public event UpdateWorkOrderAssigneeCompletedEventHandler UpdateWorkOrderAssigneeCompleted;
        
        public event UpdateCustomDataCompletedEventHandler UpdateCustomDataCompleted;
        
        public event AddSupplyCompletedEventHandler AddSupplyCompleted;
        
        public event AddEquipmentCompletedEventHandler AddEquipmentCompleted;
        
        public event AddLaborCompletedEventHandler AddLaborCompleted;
        
        public event GetEquipmentRatesCompletedEventHandler GetEquipmentRatesCompleted;
        
        public event GetLaborCodesCompletedEventHandler GetLaborCodesCompleted;
        
        public event AddWorkOrderCompletedEventHandler AddWorkOrderCompleted;
        
        public event AddWorkOrderWithAssetCompletedEventHandler AddWorkOrderWithAssetCompleted;
        
        public event AddWorkOrderWithUBReasonCompletedEventHandler AddWorkOrderWithUBReasonCompleted;
        
        public event AddWorkOrderWithAddressAndContactCompletedEventHandler AddWorkOrderWithAddressAndContactCompleted;
        
        public event AddWorkOrderWithCustomDataCompletedEventHandler AddWorkOrderWithCustomDataCompleted;
        
        public event AddWorkOrderWithSpecifiedAssigneeCompletedEventHandler AddWorkOrderWithSpecifiedAssigneeCompleted;
        
        public event ValidateCredentialsCompletedEventHandler ValidateCredentialsCompleted;
        
        public event GetWorkOrdersByAssigneeCompletedEventHandler GetWorkOrdersByAssigneeCompleted;
        
        public event GetWorkOrdersDeepCompletedEventHandler GetWorkOrdersDeepCompleted;
        
        public event GetAttachmentListCompletedEventHandler GetAttachmentListCompleted;
        
        public event FormatAttachmentListCompletedEventHandler FormatAttachmentListCompleted;
        
        public event GetAttachmentByIdCompletedEventHandler GetAttachmentByIdCompleted;
        
        public event AttachFileCompletedEventHandler AttachFileCompleted;
        
        public event AttachFileWithTypeCompletedEventHandler AttachFileWithTypeCompleted;
        
        public event DeleteAttachmentCompletedEventHandler DeleteAttachmentCompleted;
        
        public event GetSuppliesCompletedEventHandler GetSuppliesCompleted;
        
        public event GetCommentsCompletedEventHandler GetCommentsCompleted;
        
        public event AddOrUpdateCommentCompletedEventHandler AddOrUpdateCommentCompleted;
        
        public event DeleteCommentCompletedEventHandler DeleteCommentCompleted;
        
        public event SetChecklistCompletedEventHandler SetChecklistCompleted;
        
        public event UpdateChecklistItemCompletedEventHandler UpdateChecklistItemCompleted;
        
        public event GetDepartmentsCompletedEventHandler GetDepartmentsCompleted;
        
        public event GetPermissionsCompletedEventHandler GetPermissionsCompleted;
        
        public event GetUserInfoCompletedEventHandler GetUserInfoCompleted;
        
        public event GetActivitiesCompletedEventHandler GetActivitiesCompleted;
        
        public event GetWorkOrderActivitiesRequestingDepartmentsCompletedEventHandler GetWorkOrderActivitiesRequestingDepartmentsCompleted;
        
        public event GetWorkOrderSettingsCompletedEventHandler GetWorkOrderSettingsCompleted;
        
        public event GetBusinessRulesCompletedEventHandler GetBusinessRulesCompleted;
        
        public event GetLocationsCompletedEventHandler GetLocationsCompleted;
        
        public event GetVendorsCompletedEventHandler GetVendorsCompleted;
        
        public event GetInventoryPostCompletedEventHandler GetInventoryPostCompleted;
        
        public event GetInventoryByLocationAndServicingDepartmentCompletedEventHandler GetInventoryByLocationAndServicingDepartmentCompleted;
        
        public event AddOrUpdateInventoryCompletedEventHandler AddOrUpdateInventoryCompleted;
        
        public event GetEquipmentAssetsCompletedEventHandler GetEquipmentAssetsCompleted;
        
        public event GetWorkOrderCustomFieldsCompletedEventHandler GetWorkOrderCustomFieldsCompleted;
        
        public event GetAllAvailableWorkOrderAssigneesCompletedEventHandler GetAllAvailableWorkOrderAssigneesCompleted;
        
        public event GetWorkOrderResolutionCodesCompletedEventHandler GetWorkOrderResolutionCodesCompleted;
        
        public event GetEmployeesWithDefaultPayInfoCompletedEventHandler GetEmployeesWithDefaultPayInfoCompleted;
        
        public event UpdateLaborWithCommentCompletedEventHandler UpdateLaborWithCommentCompleted;
        
        public event UpdateLaborCompletedEventHandler UpdateLaborCompleted;
        
        public event DeleteDetailCompletedEventHandler DeleteDetailCompleted;
        
        public event GetAssetCategoriesCompletedEventHandler GetAssetCategoriesCompleted;
        
        public event GetAssetTypesByCategoryAndDepartmentCompletedEventHandler GetAssetTypesByCategoryAndDepartmentCompleted;
        
        public event GetAssetsByTypeAndDepartmentCompletedEventHandler GetAssetsByTypeAndDepartmentCompleted;
        
        public event GetAssetsCompletedEventHandler GetAssetsCompleted;
        
        public event GetUBAvailableMetersCompletedEventHandler GetUBAvailableMetersCompleted;
        
        public event GetUBMeterReasonsCompletedEventHandler GetUBMeterReasonsCompleted;
        
        public event GetUBWorkOrderReasonsCompletedEventHandler GetUBWorkOrderReasonsCompleted;
        
        public event GetUBMeterReadCodesCompletedEventHandler GetUBMeterReadCodesCompleted;
        
        public event GetUBMeterStatusesCompletedEventHandler GetUBMeterStatusesCompleted;
        
        public event GetUBServiceMeterStatusesCompletedEventHandler GetUBServiceMeterStatusesCompleted;
        
        public event UpdateWorkOrderUBNoteCompletedEventHandler UpdateWorkOrderUBNoteCompleted;
        
        public event UpdateWorkOrderUBCommentsCompletedEventHandler UpdateWorkOrderUBCommentsCompleted;
        
        public event UpdateUBWorkOrderCompletedEventHandler UpdateUBWorkOrderCompleted;
        
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetInventoryQuantity", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetInventoryQuantity([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string itemNumber, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string locationCode) {
            object[] results = this.Invoke("GetInventoryQuantity", new object[] {
                        user,
                        password,
                        itemNumber,
                        locationCode});
            return ((string)(results[0]));
        }
        
        public void GetInventoryQuantityAsync(string user, string password, string itemNumber, string locationCode) {
            this.GetInventoryQuantityAsync(user, password, itemNumber, locationCode, null);
        }
        
        public void GetInventoryQuantityAsync(string user, string password, string itemNumber, string locationCode, object userState) {
            if ((this.GetInventoryQuantityOperationCompleted == null)) {
                this.GetInventoryQuantityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetInventoryQuantityOperationCompleted);
            }
            this.InvokeAsync("GetInventoryQuantity", new object[] {
                        user,
                        password,
                        itemNumber,
                        locationCode}, this.GetInventoryQuantityOperationCompleted, userState);
        }

        /// <summary>
        /// Raises GetInventoryQuantityCompleted only when a handler is subscribed; with none, the
        /// finished call's outcome is dropped without error.
        /// </summary>
        private void OnGetInventoryQuantityOperationCompleted(object arg) {
            if ((this.GetInventoryQuantityCompleted != null)) {
                // The callback argument is always the InvokeCompletedEventArgs that
                // SoapHttpClientProtocol posts when a call started by InvokeAsync finishes, so
                // this cast holds for every callback wired through InvokeAsync.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error, Cancelled and UserState are passed through unchanged, so a handler has to
                // check Error and Cancelled before it reads any result.
                this.GetInventoryQuantityCompleted(this, new GetInventoryQuantityCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// The SOAPAction string and the tempuri.org request and response namespaces have to match
        /// the service contract exactly. With a wrapped, literal binding the parameters travel as
        /// child elements of a "ChangeWOStatus" element in that namespace, and a mismatch is
        /// rejected by the service or returns nothing usable.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/ChangeWOStatus", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ChangeWOStatus([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string woNum, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string toStatusNum, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string reason) {
            // The argument array is serialized by position against this method's parameter list,
            // so it must keep the signature's order. Swapping two strings here sends each value
            // under the other's element name without any compile error. Invoke blocks the calling
            // thread until the response arrives or Timeout elapses, and a SOAP fault comes back as
            // a thrown SoapException.
            object[] results = this.Invoke("ChangeWOStatus", new object[] {
                        user,
                        password,
                        woNum,
                        toStatusNum,
                        reason});
            // results[0] is always the return value. Because the return element is nillable, it
            // can come back as null.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Convenience overload that passes a null userState, so handlers cannot tell concurrent
        /// ChangeWOStatus calls apart by UserState.
        /// </summary>
        public void ChangeWOStatusAsync(string user, string password, string woNum, string toStatusNum, string reason) {
            this.ChangeWOStatusAsync(user, password, woNum, toStatusNum, reason, null);
        }
        
        /// <summary>
        /// Starts the call in the background and returns at once. The outcome is reported only
        /// through ChangeWOStatusCompleted, which is raised on the synchronization context that was
        /// current when this method was called, for example the UI thread if it was started there.
        /// </summary>
        public void ChangeWOStatusAsync(string user, string password, string woNum, string toStatusNum, string reason, object userState) {
            // The callback delegate is created on first use and then reused by every later call of
            // this operation.
            if ((this.ChangeWOStatusOperationCompleted == null)) {
                this.ChangeWOStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnChangeWOStatusOperationCompleted);
            }
            this.InvokeAsync("ChangeWOStatus", new object[] {
                        user,
                        password,
                        woNum,
                        toStatusNum,
                        reason}, this.ChangeWOStatusOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs once per call started by ChangeWOStatusAsync, including calls that failed or were
        /// cancelled.
        /// </summary>
        private void OnChangeWOStatusOperationCompleted(object arg) {
            if ((this.ChangeWOStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ChangeWOStatusCompleted(this, new ChangeWOStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same wire shape as ChangeWOStatus, but this operation also returns an errorMessage
        /// element next to the main result.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/UpdateWOStatus", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UpdateWOStatus([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string woNum, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string toStatusNum, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string reason, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errorMessage) {
            // The response array puts the return value first, followed by each out parameter in
            // signature order.
            object[] results = this.Invoke("UpdateWOStatus", new object[] {
                        user,
                        password,
                        woNum,
                        toStatusNum,
                        reason});
            // errorMessage is read from results[1]. If another out parameter is added to the
            // contract, every index after the return value shifts.
            errorMessage = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        public void UpdateWOStatusAsync(string user, string password, string woNum, string toStatusNum, string reason) {
            this.UpdateWOStatusAsync(user, password, woNum, toStatusNum, reason, null);
        }
        
        public void UpdateWOStatusAsync(string user, string password, string woNum, string toStatusNum, string reason, object userState) {
            if ((this.UpdateWOStatusOperationCompleted == null)) {
                this.UpdateWOStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateWOStatusOperationCompleted);
            }
            this.InvokeAsync("UpdateWOStatus", new object[] {
                        user,
                        password,
                        woNum,
                        toStatusNum,
                        reason}, this.UpdateWOStatusOperationCompleted, userState);
        }
        
        private void OnUpdateWOStatusOperationCompleted(object arg) {
            if ((this.UpdateWOStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateWOStatusCompleted(this, new UpdateWOStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The XmlIgnore "Specified" flag follows the XmlSerializer convention: testMethodExists
        /// goes on the wire only when testMethodExistsSpecified is true. When it is false, the
        /// element is left out and the service sees no value, not false.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/UpdateWOStatusAndResolution", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UpdateWOStatusAndResolution(bool testMethodExists, [System.Xml.Serialization.XmlIgnoreAttribute()] bool testMethodExistsSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string woNum, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string toStatusNum, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string reason, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string resolutionCodeId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errorMessage) {
            // testMethodExistsSpecified stays in this array so positions still line up with the
            // parameter list, but it is never written as an element of its own.
            object[] results = this.Invoke("UpdateWOStatusAndResolution", new object[] {
                        testMethodExists,
                        testMethodExistsSpecified,
                        user,
                        password,
                        woNum,
                        toStatusNum,
                        reason,
                        resolutionCodeId});
            // As in UpdateWOStatus, results[0] holds the returned string and results[1] holds
            // errorMessage.
            errorMessage = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Callers must still pass testMethodExistsSpecified = true if testMethodExists is meant to
        /// reach the service.
        /// </summary>
        public void UpdateWOStatusAndResolutionAsync(bool testMethodExists, bool testMethodExistsSpecified, string user, string password, string woNum, string toStatusNum, string reason, string resolutionCodeId) {
            this.UpdateWOStatusAndResolutionAsync(testMethodExists, testMethodExistsSpecified, user, password, woNum, toStatusNum, reason, resolutionCodeId, null);
        }
        
        /// <summary>
        /// Each call supplies its own userState, so results can be matched to requests when several
        /// are in flight.
        /// </summary>
        public void UpdateWOStatusAndResolutionAsync(bool testMethodExists, bool testMethodExistsSpecified, string user, string password, string woNum, string toStatusNum, string reason, string resolutionCodeId, object userState) {
            if ((this.UpdateWOStatusAndResolutionOperationCompleted == null)) {
                this.UpdateWOStatusAndResolutionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateWOStatusAndResolutionOperationCompleted);
            }
            this.InvokeAsync("UpdateWOStatusAndResolution", new object[] {
                        testMethodExists,
                        testMethodExistsSpecified,
                        user,
                        password,
                        woNum,
                        toStatusNum,
                        reason,
                        resolutionCodeId}, this.UpdateWOStatusAndResolutionOperationCompleted, userState);
        }
        
        private void OnUpdateWOStatusAndResolutionOperationCompleted(object arg) {
            if ((this.UpdateWOStatusAndResolutionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateWOStatusAndResolutionCompleted(this, new UpdateWOStatusAndResolutionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// This operation has no return value, so its result comes back through out parameters.
        /// Unlike the other operations here, it sends no user or password.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/UpdateWorkOrderAssignee", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateWorkOrderAssignee([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string workOrderHeaderId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string assigneeId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string assigneeType, out bool UpdateWorkOrderAssigneeResult, [System.Xml.Serialization.XmlIgnoreAttribute()] out bool UpdateWorkOrderAssigneeResultSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errorMessage) {
            // Only the three inputs are sent. All three outputs are read from the response array.
            object[] results = this.Invoke("UpdateWorkOrderAssignee", new object[] {
                        workOrderHeaderId,
                        assigneeId,
                        assigneeType});
            // The service result is mapped to the first out parameter and taken from results[0],
            // not returned. Unboxing to bool requires the array slot to hold a boolean.
            UpdateWorkOrderAssigneeResult = ((bool)(results[0]));
            // When this is false the response carried no result element, and
            // UpdateWorkOrderAssigneeResult is just the default false rather than an answer from
            // the service.
            UpdateWorkOrderAssigneeResultSpecified = ((bool)(results[1]));
            // errorMessage sits after the result and its Specified flag, so it is at index 2 here,
            // not 1.
            errorMessage = ((string)(results[2]));
        }
        
        public void UpdateWorkOrderAssigneeAsync(string workOrderHeaderId, string assigneeId, string assigneeType) {
            this.UpdateWorkOrderAssigneeAsync(workOrderHeaderId, assigneeId, assigneeType, null);
        }
        
        public void UpdateWorkOrderAssigneeAsync(string workOrderHeaderId, string assigneeId, string assigneeType, object userState) {
            if ((this.UpdateWorkOrderAssigneeOperationCompleted == null)) {
                this.UpdateWorkOrderAssigneeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateWorkOrderAssigneeOperationCompleted);
            }
            this.InvokeAsync("UpdateWorkOrderAssignee", new object[] {
                        workOrderHeaderId,
                        assigneeId,
                        assigneeType}, this.UpdateWorkOrderAssigneeOperationCompleted, userState);
        }
        
        private void OnUpdateWorkOrderAssigneeOperationCompleted(object arg) {
            if ((this.UpdateWorkOrderAssigneeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateWorkOrderAssigneeCompleted(this, new UpdateWorkOrderAssigneeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// workOrderId is an int with a Specified companion. Unless workOrderIdSpecified is true,
        /// the id is omitted and the service receives no work order id at all, not zero. Each array
        /// is nillable, so a null array goes as a nil element while an empty array goes as an
        /// element with no items.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/UpdateCustomData", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UpdateCustomData([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string username, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, int workOrderId, [System.Xml.Serialization.XmlIgnoreAttribute()] bool workOrderIdSpecified, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.Work" +
            "OrderModel")] WorkOrderCustomDataActivityDTO[] customDataActivityDTOs, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.Work" +
            "OrderModel")] WorkOrderCustomDataGlobalDTO[] customDataGlobalDTOs, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.Work" +
            "OrderModel")] WorkOrderCustomDataServicingDepartmentDTO[] customDataServicingDepartmentDTOs) {
            // The three DTO arrays are serialized with the data-contract namespace given in
            // XmlArrayItem above. If that namespace differs from the one the service expects, the
            // items are not matched, even though the call itself still succeeds.
            object[] results = this.Invoke("UpdateCustomData", new object[] {
                        username,
                        password,
                        workOrderId,
                        workOrderIdSpecified,
                        customDataActivityDTOs,
                        customDataGlobalDTOs,
                        customDataServicingDepartmentDTOs});
            // Only a single string comes back. This operation has no separate error output.
            return ((string)(results[0]));
        }
        
        public void UpdateCustomDataAsync(string username, string password, int workOrderId, bool workOrderIdSpecified, WorkOrderCustomDataActivityDTO[] customDataActivityDTOs, WorkOrderCustomDataGlobalDTO[] customDataGlobalDTOs, WorkOrderCustomDataServicingDepartmentDTO[] customDataServicingDepartmentDTOs) {
            this.UpdateCustomDataAsync(username, password, workOrderId, workOrderIdSpecified, customDataActivityDTOs, customDataGlobalDTOs, customDataServicingDepartmentDTOs, null);
        }
        
        public void UpdateCustomDataAsync(string username, string password, int workOrderId, bool workOrderIdSpecified, WorkOrderCustomDataActivityDTO[] customDataActivityDTOs, WorkOrderCustomDataGlobalDTO[] customDataGlobalDTOs, WorkOrderCustomDataServicingDepartmentDTO[] customDataServicingDepartmentDTOs, object userState) {
            if ((this.UpdateCustomDataOperationCompleted == null)) {
                this.UpdateCustomDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateCustomDataOperationCompleted);
            }
            this.InvokeAsync("UpdateCustomData", new object[] {
                        username,
                        password,
                        workOrderId,
                        workOrderIdSpecified,
                        customDataActivityDTOs,
                        customDataGlobalDTOs,
                        customDataServicingDepartmentDTOs}, this.UpdateCustomDataOperationCompleted, userState);
        }
        
        private void OnUpdateCustomDataOperationCompleted(object arg) {
            if ((this.UpdateCustomDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateCustomDataCompleted(this, new UpdateCustomDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The supply goes as one nillable element. Three outputs come back besides the returned
        /// string.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/AddSupply", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AddSupply([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string username, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string workOrderId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] Supply supply, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errorMessage, out int supplyId, [System.Xml.Serialization.XmlIgnoreAttribute()] out bool supplyIdSpecified) {
            // Four inputs are sent. Positions 1 to 3 of the response are the out parameters, in
            // signature order.
            object[] results = this.Invoke("AddSupply", new object[] {
                        username,
                        password,
                        workOrderId,
                        supply});
            // errorMessage comes right after the return value, at results[1].
            errorMessage = ((string)(results[1]));
            // supplyId is meaningful only when supplyIdSpecified is true. Otherwise it is the int
            // default of 0.
            supplyId = ((int)(results[2]));
            // Check this flag before using supplyId, since 0 cannot be told apart from a missing
            // id.
            supplyIdSpecified = ((bool)(results[3]));
            return ((string)(results[0]));
        }
        
        public void AddSupplyAsync(string username, string password, string workOrderId, Supply supply) {
            this.AddSupplyAsync(username, password, workOrderId, supply, null);
        }
        
        public void AddSupplyAsync(string username, string password, string workOrderId, Supply supply, object userState) {
            if ((this.AddSupplyOperationCompleted == null)) {
                this.AddSupplyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddSupplyOperationCompleted);
            }
            this.InvokeAsync("AddSupply", new object[] {
                        username,
                        password,
                        workOrderId,
                        supply}, this.AddSupplyOperationCompleted, userState);
        }
        
        private void OnAddSupplyOperationCompleted(object arg) {
            if ((this.AddSupplyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddSupplyCompleted(this, new AddSupplyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Equipment items are serialized under the "InspectorTest.Model.WorkOrderModel" item
        /// namespace, which must match what the service's contract declares for this array.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/AddEquipment", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AddEquipment([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string woNum, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string taskNum, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="InspectorTest.Model.WorkOrderModel")] Equipment[] equipmentitems, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string error) {
            // woNum and taskNum are strings here, while UpdateCustomData takes an int work order
            // id, so callers must pass the form each operation expects.
            object[] results = this.Invoke("AddEquipment", new object[] {
                        user,
                        password,
                        woNum,
                        taskNum,
                        equipmentitems});
            // This out parameter is named error, not errorMessage, but it is still the element
            // that follows the return value.
            error = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        public void AddEquipmentAsync(string user, string password, string woNum, string taskNum, Equipment[] equipmentitems) {
            this.AddEquipmentAsync(user, password, woNum, taskNum, equipmentitems, null);
        }
        
        public void AddEquipmentAsync(string user, string password, string woNum, string taskNum, Equipment[] equipmentitems, object userState) {
            if ((this.AddEquipmentOperationCompleted == null)) {
                this.AddEquipmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddEquipmentOperationCompleted);
            }
            this.InvokeAsync("AddEquipment", new object[] {
                        user,
                        password,
                        woNum,
                        taskNum,
                        equipmentitems}, this.AddEquipmentOperationCompleted, userState);
        }
        
        private void OnAddEquipmentOperationCompleted(object arg) {
            if ((this.AddEquipmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddEquipmentCompleted(this, new AddEquipmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same shape as AddEquipment, with a list of Employee items under the same item namespace.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/AddLabor", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AddLabor([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string woNum, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string taskNum, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="InspectorTest.Model.WorkOrderModel")] Employee[] laborList, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string error) {
            object[] results = this.Invoke("AddLabor", new object[] {
                        user,
                        password,
                        woNum,
                        taskNum,
                        laborList});
            error = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        public void AddLaborAsync(string user, string password, string woNum, string taskNum, Employee[] laborList) {
            this.AddLaborAsync(user, password, woNum, taskNum, laborList, null);
        }
        
        public void AddLaborAsync(string user, string password, string woNum, string taskNum, Employee[] laborList, object userState) {
            if ((this.AddLaborOperationCompleted == null)) {
                this.AddLaborOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddLaborOperationCompleted);
            }
            this.InvokeAsync("AddLabor", new object[] {
                        user,
                        password,
                        woNum,
                        taskNum,
                        laborList}, this.AddLaborOperationCompleted, userState);
        }
        
        private void OnAddLaborOperationCompleted(object arg) {
            if ((this.AddLaborCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddLaborCompleted(this, new AddLaborCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Both the nillable array and its item namespace apply to the returned array. A null
        /// result and an empty array are different outcomes.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetEquipmentRates", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Rate[] GetEquipmentRates([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password) {
            // Only credentials are sent, so the rates returned are not tied to any work order.
            object[] results = this.Invoke("GetEquipmentRates", new object[] {
                        user,
                        password});
            // Returns the deserialized array as received, which can be null when the service sends
            // a nil element.
            return ((Rate[])(results[0]));
        }
        
        public void GetEquipmentRatesAsync(string user, string password) {
            this.GetEquipmentRatesAsync(user, password, null);
        }
        
        public void GetEquipmentRatesAsync(string user, string password, object userState) {
            if ((this.GetEquipmentRatesOperationCompleted == null)) {
                this.GetEquipmentRatesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetEquipmentRatesOperationCompleted);
            }
            this.InvokeAsync("GetEquipmentRates", new object[] {
                        user,
                        password}, this.GetEquipmentRatesOperationCompleted, userState);
        }
        
        private void OnGetEquipmentRatesOperationCompleted(object arg) {
            if ((this.GetEquipmentRatesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetEquipmentRatesCompleted(this, new GetEquipmentRatesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Labor codes are scoped by work order, task and employee, and any of the three may be
        /// sent as nil.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetLaborCodes", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LaborCode[] GetLaborCodes([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string woNum, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string taskNum, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string employeeNum) {
            object[] results = this.Invoke("GetLaborCodes", new object[] {
                        user,
                        password,
                        woNum,
                        taskNum,
                        employeeNum});
            return ((LaborCode[])(results[0]));
        }
        
        public void GetLaborCodesAsync(string user, string password, string woNum, string taskNum, string employeeNum) {
            this.GetLaborCodesAsync(user, password, woNum, taskNum, employeeNum, null);
        }
        
        public void GetLaborCodesAsync(string user, string password, string woNum, string taskNum, string employeeNum, object userState) {
            if ((this.GetLaborCodesOperationCompleted == null)) {
                this.GetLaborCodesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLaborCodesOperationCompleted);
            }
            this.InvokeAsync("GetLaborCodes", new object[] {
                        user,
                        password,
                        woNum,
                        taskNum,
                        employeeNum}, this.GetLaborCodesOperationCompleted, userState);
        }
        
        private void OnGetLaborCodesOperationCompleted(object arg) {
            if ((this.GetLaborCodesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLaborCodesCompleted(this, new GetLaborCodesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// startDate and endDate are sent as plain strings, so this client does no date formatting
        /// or checking. assignToUser is sent only when assignToUserSpecified is true.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/AddWorkOrder", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AddWorkOrder([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string woType, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string description, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string activity, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string requestingDept, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string servicingDept, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string startDate, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string endDate, bool assignToUser, [System.Xml.Serialization.XmlIgnoreAttribute()] bool assignToUserSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string woNumber, out int woID, [System.Xml.Serialization.XmlIgnoreAttribute()] out bool woIDSpecified) {
            // Eleven inputs are serialized in signature order, including assignToUserSpecified,
            // which stays in the array only to keep positions aligned.
            object[] results = this.Invoke("AddWorkOrder", new object[] {
                        user,
                        password,
                        woType,
                        description,
                        activity,
                        requestingDept,
                        servicingDept,
                        startDate,
                        endDate,
                        assignToUser,
                        assignToUserSpecified});
            // The new work order number comes back as a string at results[1], separate from the
            // returned string at results[0].
            woNumber = ((string)(results[1]));
            // woID is valid only when woIDSpecified is true. Otherwise it is 0.
            woID = ((int)(results[2]));
            // Check woIDSpecified before treating woID as the id of a created work order.
            woIDSpecified = ((bool)(results[3]));
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Overload that passes a null userState. The outcome is still delivered only through the
        /// completion callback.
        /// </summary>
        public void AddWorkOrderAsync(string user, string password, string woType, string description, string activity, string requestingDept, string servicingDept, string startDate, string endDate, bool assignToUser, bool assignToUserSpecified) {
            this.AddWorkOrderAsync(user, password, woType, description, activity, requestingDept, servicingDept, startDate, endDate, assignToUser, assignToUserSpecified, null);
        }
        
        /// <summary>
        /// The background counterpart of AddWorkOrder. Its callback delegate is created once and
        /// reused across calls.
        /// </summary>
        public void AddWorkOrderAsync(string user, string password, string woType, string description, string activity, string requestingDept, string servicingDept, string startDate, string endDate, bool assignToUser, bool assignToUserSpecified, object userState) {
            if ((this.AddWorkOrderOperationCompleted == null)) {
                this.AddWorkOrderOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddWorkOrderOperationCompleted);
            }
            // The same positional rule as the blocking call applies. The outputs arrive only
            // through the completion callback, never as return values here.
            this.InvokeAsync("AddWorkOrder", new object[] {
                        user,
                        password,
                        woType,
                        description,
                        activity,
                        requestingDept,
                        servicingDept,
                        startDate,
                        endDate,
                        assignToUser,
                        assignToUserSpecified}, this.AddWorkOrderOperationCompleted, userState);
        }
    }
}

#pragma warning restore 1591
