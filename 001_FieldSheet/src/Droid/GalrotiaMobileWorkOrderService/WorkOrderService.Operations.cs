namespace FieldSheet.Droid.GalrotiaMobileWorkOrderService {
    
    
    public partial class WorkOrderService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Blocking credential check. The SOAP action, request namespace and response namespace
        /// given here have to agree with the service contract, because the server routes on the
        /// action and the deserializer matches response elements by namespace. Wrapped style puts
        /// user and password inside one element named after the operation, and Literal means the
        /// body follows the schema with no SOAP encoding. The method returns void, so both outputs
        /// arrive through out parameters. The XmlIgnore on ValidateCredentialsResultSpecified keeps
        /// that flag off the wire; the serializer sets it only when the response actually contained
        /// the result element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/ValidateCredentials", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ValidateCredentials([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, out bool ValidateCredentialsResult, [System.Xml.Serialization.XmlIgnoreAttribute()] out bool ValidateCredentialsResultSpecified) {
            // Blocks the calling thread until the reply arrives. A SOAP fault surfaces as a
            // SoapException and a transport failure as a WebException, so the assignments below
            // only run on success. Invoke finds this method's SOAP metadata by the name string,
            // which must therefore equal the method name exactly.
            object[] results = this.Invoke("ValidateCredentials", new object[] {
                        user,
                        password});
            // The method is void, so slot 0 holds the first out value, not a return value; the
            // unboxing cast expects the deserializer to have put a bool there.
            ValidateCredentialsResult = ((bool)(results[0]));
            // Slot 1 is the presence flag for the result element. When it is false, the result
            // element was absent and ValidateCredentialsResult is only the default false, so
            // callers that must tell the two cases apart read this flag first.
            ValidateCredentialsResultSpecified = ((bool)(results[1]));
        }
        
        /// <summary>
        /// Starts the check with a null userState; the answer arrives later through the
        /// ValidateCredentialsCompleted event, never as a return value.
        /// </summary>
        public void ValidateCredentialsAsync(string user, string password) {
            this.ValidateCredentialsAsync(user, password, null);
        }
        
        /// <summary>
        /// Starts the request without blocking. userState comes back unchanged in the completion
        /// args, which lets a handler tell several calls in flight apart, and it is the token that
        /// CancelAsync takes to cancel this one call.
        /// </summary>
        public void ValidateCredentialsAsync(string user, string password, object userState) {
            // The callback delegate is built once and cached in the field, so later calls reuse it
            // instead of allocating a new delegate each time.
            if ((this.ValidateCredentialsOperationCompleted == null)) {
                this.ValidateCredentialsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnValidateCredentialsOperationCompleted);
            }
            // Lists the same values in the same order as the blocking overload, because
            // InvokeAsync serializes them against that method's parameter metadata; the out values
            // have no slots here, since they only appear in the results.
            this.InvokeAsync("ValidateCredentials", new object[] {
                        user,
                        password}, this.ValidateCredentialsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when the asynchronous call ends. The base class posts it to the
        /// SynchronizationContext that was current when ValidateCredentialsAsync was called, so a
        /// call started on a UI thread completes on that thread.
        /// </summary>
        private void OnValidateCredentialsOperationCompleted(object arg) {
            // If nothing has subscribed, the outcome is dropped without notice, and that includes
            // any error.
            if ((this.ValidateCredentialsCompleted != null)) {
                // The argument carries the raw result array, any exception, the cancellation flag
                // and the caller's userState.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // On this path failures are not thrown: the exception travels in Error, and the
                // typed args wrap the same Results array that the blocking method unpacks by
                // position.
                this.ValidateCredentialsCompleted(this, new ValidateCredentialsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Work-order query with twenty inputs covering filters, sorting and a row limit. The
        /// return attributes allow a nil array in the response, so the result can be null as well
        /// as empty, and item elements are read in the data-contract namespace given here; the
        /// items of statusCodes are written in the serialization arrays namespace instead. Each
        /// bool and int input is paired with a Specified flag that the XmlSerializer checks before
        /// writing the element, so with the flag false the service gets no value, whatever the bool
        /// or int holds.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.Work" +
            "OrderModel")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetWorkOrdersByAssignee", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WorkOrderDTO[] GetWorkOrdersByAssignee([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string woNumber, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string startDate, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string endDate, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")] string[] statusCodes, bool closeSubmitted, [System.Xml.Serialization.XmlIgnoreAttribute()] bool closeSubmittedSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string locationCode, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string requestingDepartmentCode, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string servicingDepartmentCode, bool emergencyOnly, [System.Xml.Serialization.XmlIgnoreAttribute()] bool emergencyOnlySpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string assigneeType, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string assigneeId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string sortField, bool sortAscending, [System.Xml.Serialization.XmlIgnoreAttribute()] bool sortAscendingSpecified, int maxRows, [System.Xml.Serialization.XmlIgnoreAttribute()] bool maxRowsSpecified) {
            // The count and order of slots must match the parameter list one to one. locationCode,
            // requestingDepartmentCode and servicingDepartmentCode are neighbouring strings, so a
            // swap would still compile and serialize but send each value under the wrong element.
            // The flags have slots of their own: maxRows = 50 with maxRowsSpecified = false leaves
            // the maxRows element out of the request, while the flag set to true sends 50.
            object[] results = this.Invoke("GetWorkOrdersByAssignee", new object[] {
                        user,
                        password,
                        woNumber,
                        startDate,
                        endDate,
                        statusCodes,
                        closeSubmitted,
                        closeSubmittedSpecified,
                        locationCode,
                        requestingDepartmentCode,
                        servicingDepartmentCode,
                        emergencyOnly,
                        emergencyOnlySpecified,
                        assigneeType,
                        assigneeId,
                        sortField,
                        sortAscending,
                        sortAscendingSpecified,
                        maxRows,
                        maxRowsSpecified});
            // Slot 0 is the return value. A nil or missing array comes through the cast as null,
            // so callers check for null before iterating.
            return ((WorkOrderDTO[])(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState, so every call made through this overload looks the same
        /// to a completion handler.
        /// </summary>
        public void GetWorkOrdersByAssigneeAsync(string user, string password, string woNumber, string startDate, string endDate, string[] statusCodes, bool closeSubmitted, bool closeSubmittedSpecified, string locationCode, string requestingDepartmentCode, string servicingDepartmentCode, bool emergencyOnly, bool emergencyOnlySpecified, string assigneeType, string assigneeId, string sortField, bool sortAscending, bool sortAscendingSpecified, int maxRows, bool maxRowsSpecified) {
            this.GetWorkOrdersByAssigneeAsync(user, password, woNumber, startDate, endDate, statusCodes, closeSubmitted, closeSubmittedSpecified, locationCode, requestingDepartmentCode, servicingDepartmentCode, emergencyOnly, emergencyOnlySpecified, assigneeType, assigneeId, sortField, sortAscending, sortAscendingSpecified, maxRows, maxRowsSpecified, null);
        }
        
        /// <summary>
        /// Takes the same twenty inputs as the blocking query plus userState and returns nothing;
        /// the WorkOrderDTO array arrives later in GetWorkOrdersByAssigneeCompleted.
        /// </summary>
        public void GetWorkOrdersByAssigneeAsync(string user, string password, string woNumber, string startDate, string endDate, string[] statusCodes, bool closeSubmitted, bool closeSubmittedSpecified, string locationCode, string requestingDepartmentCode, string servicingDepartmentCode, bool emergencyOnly, bool emergencyOnlySpecified, string assigneeType, string assigneeId, string sortField, bool sortAscending, bool sortAscendingSpecified, int maxRows, bool maxRowsSpecified, object userState) {
            // The completion delegate is created once and then reused for every later query on
            // this instance.
            if ((this.GetWorkOrdersByAssigneeOperationCompleted == null)) {
                this.GetWorkOrdersByAssigneeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetWorkOrdersByAssigneeOperationCompleted);
            }
            // Mirrors the blocking argument list slot for slot. A new filter needs the same
            // position in both arrays and in all three signatures, or the async path serializes
            // values under the wrong elements.
            this.InvokeAsync("GetWorkOrdersByAssignee", new object[] {
                        user,
                        password,
                        woNumber,
                        startDate,
                        endDate,
                        statusCodes,
                        closeSubmitted,
                        closeSubmittedSpecified,
                        locationCode,
                        requestingDepartmentCode,
                        servicingDepartmentCode,
                        emergencyOnly,
                        emergencyOnlySpecified,
                        assigneeType,
                        assigneeId,
                        sortField,
                        sortAscending,
                        sortAscendingSpecified,
                        maxRows,
                        maxRowsSpecified}, this.GetWorkOrdersByAssigneeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured synchronization context once the query finishes, fails or is
        /// cancelled.
        /// </summary>
        private void OnGetWorkOrdersByAssigneeOperationCompleted(object arg) {
            // Without a subscriber, nothing further happens.
            if ((this.GetWorkOrdersByAssigneeCompleted != null)) {
                // The raw result array is not unpacked here; the typed event args receive it
                // whole.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // A failed or cancelled query still raises this event, so handlers read Error and
                // Cancelled before using the result.
                this.GetWorkOrdersByAssigneeCompleted(this, new GetWorkOrdersByAssigneeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Second work-order query that shares the date, status, location, department, emergency,
        /// sort and row-limit inputs with GetWorkOrdersByAssignee but has no assigneeType or
        /// assigneeId. In their place it takes an includeAllAssignees flag, which sits after
        /// servicingDepartmentCode and before emergencyOnly. Return handling is the same: the array
        /// may be null, and items are expected in the data-contract namespace.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.Work" +
            "OrderModel")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetWorkOrdersDeep", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WorkOrderDTO[] GetWorkOrdersDeep([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string woNumber, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string startDate, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string endDate, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")] string[] statusCodes, bool closeSubmitted, [System.Xml.Serialization.XmlIgnoreAttribute()] bool closeSubmittedSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string locationCode, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string requestingDepartmentCode, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string servicingDepartmentCode, bool includeAllAssignees, [System.Xml.Serialization.XmlIgnoreAttribute()] bool includeAllAssigneesSpecified, bool emergencyOnly, [System.Xml.Serialization.XmlIgnoreAttribute()] bool emergencyOnlySpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string sortField, bool sortAscending, [System.Xml.Serialization.XmlIgnoreAttribute()] bool sortAscendingSpecified, int maxRows, [System.Xml.Serialization.XmlIgnoreAttribute()] bool maxRowsSpecified) {
            // Here includeAllAssignees and its flag sit between servicingDepartmentCode and
            // emergencyOnly, so an argument list copied unchanged from GetWorkOrdersByAssignee
            // would put every later value in the wrong slot. For example, includeAllAssignees =
            // true with includeAllAssigneesSpecified = false writes no element, and the true never
            // reaches the service.
            object[] results = this.Invoke("GetWorkOrdersDeep", new object[] {
                        user,
                        password,
                        woNumber,
                        startDate,
                        endDate,
                        statusCodes,
                        closeSubmitted,
                        closeSubmittedSpecified,
                        locationCode,
                        requestingDepartmentCode,
                        servicingDepartmentCode,
                        includeAllAssignees,
                        includeAllAssigneesSpecified,
                        emergencyOnly,
                        emergencyOnlySpecified,
                        sortField,
                        sortAscending,
                        sortAscendingSpecified,
                        maxRows,
                        maxRowsSpecified});
            // A nil array deserializes to null here as well.
            return ((WorkOrderDTO[])(results[0]));
        }
        
        /// <summary>
        /// Null-state shortcut; the result is delivered through GetWorkOrdersDeepCompleted.
        /// </summary>
        public void GetWorkOrdersDeepAsync(string user, string password, string woNumber, string startDate, string endDate, string[] statusCodes, bool closeSubmitted, bool closeSubmittedSpecified, string locationCode, string requestingDepartmentCode, string servicingDepartmentCode, bool includeAllAssignees, bool includeAllAssigneesSpecified, bool emergencyOnly, bool emergencyOnlySpecified, string sortField, bool sortAscending, bool sortAscendingSpecified, int maxRows, bool maxRowsSpecified) {
            this.GetWorkOrdersDeepAsync(user, password, woNumber, startDate, endDate, statusCodes, closeSubmitted, closeSubmittedSpecified, locationCode, requestingDepartmentCode, servicingDepartmentCode, includeAllAssignees, includeAllAssigneesSpecified, emergencyOnly, emergencyOnlySpecified, sortField, sortAscending, sortAscendingSpecified, maxRows, maxRowsSpecified, null);
        }
        
        /// <summary>
        /// Starts the deep query without waiting. userState comes back in the completion args and
        /// can be passed to CancelAsync to stop just this call.
        /// </summary>
        public void GetWorkOrdersDeepAsync(string user, string password, string woNumber, string startDate, string endDate, string[] statusCodes, bool closeSubmitted, bool closeSubmittedSpecified, string locationCode, string requestingDepartmentCode, string servicingDepartmentCode, bool includeAllAssignees, bool includeAllAssigneesSpecified, bool emergencyOnly, bool emergencyOnlySpecified, string sortField, bool sortAscending, bool sortAscendingSpecified, int maxRows, bool maxRowsSpecified, object userState) {
            // The callback field is filled on first use only.
            if ((this.GetWorkOrdersDeepOperationCompleted == null)) {
                this.GetWorkOrdersDeepOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetWorkOrdersDeepOperationCompleted);
            }
            // The same twenty values in the same order as the blocking call, since both paths
            // serialize against the blocking method's parameter metadata.
            this.InvokeAsync("GetWorkOrdersDeep", new object[] {
                        user,
                        password,
                        woNumber,
                        startDate,
                        endDate,
                        statusCodes,
                        closeSubmitted,
                        closeSubmittedSpecified,
                        locationCode,
                        requestingDepartmentCode,
                        servicingDepartmentCode,
                        includeAllAssignees,
                        includeAllAssigneesSpecified,
                        emergencyOnly,
                        emergencyOnlySpecified,
                        sortField,
                        sortAscending,
                        sortAscendingSpecified,
                        maxRows,
                        maxRowsSpecified}, this.GetWorkOrdersDeepOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion hook for the deep query; it passes the untyped result array to
        /// GetWorkOrdersDeepCompletedEventArgs instead of casting it itself.
        /// </summary>
        private void OnGetWorkOrdersDeepOperationCompleted(object arg) {
            // With no subscriber, results and errors alike are discarded.
            if ((this.GetWorkOrdersDeepCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raised for success, failure and cancellation alike, with the caller's userState
                // attached.
                this.GetWorkOrdersDeepCompleted(this, new GetWorkOrdersDeepCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Fetches a work order's attachment listing as a single string, with an error string
        /// beside it. IsNullable on the return and on the out parameter lets either one come back
        /// as null when the service sends nil or leaves the element out, so callers check both.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetAttachmentList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetAttachmentList([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string workOrderId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string error) {
            // Only the three inputs travel in the request; error is an out parameter and has no
            // slot here.
            object[] results = this.Invoke("GetAttachmentList", new object[] {
                        user,
                        password,
                        workOrderId});
            // Out values follow the return value, so slot 1 is error and slot 0 is the listing.
            error = ((string)(results[1]));
            // error is assigned before this return, so the method never returns normally with it
            // unset; if Invoke throws, the method ends before either value is read.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts the listing fetch with a null userState.
        /// </summary>
        public void GetAttachmentListAsync(string user, string password, string workOrderId) {
            this.GetAttachmentListAsync(user, password, workOrderId, null);
        }
        
        /// <summary>
        /// The out error string has no counterpart in this signature; it rides inside the results
        /// handed to GetAttachmentListCompletedEventArgs.
        /// </summary>
        public void GetAttachmentListAsync(string user, string password, string workOrderId, object userState) {
            // The callback is built once and then reused for later listing fetches.
            if ((this.GetAttachmentListOperationCompleted == null)) {
                this.GetAttachmentListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAttachmentListOperationCompleted);
            }
            // Three slots, the same as the blocking call; out values are never sent.
            this.InvokeAsync("GetAttachmentList", new object[] {
                        user,
                        password,
                        workOrderId}, this.GetAttachmentListOperationCompleted, userState);
        }
        
        /// <summary>
        /// Posted back to the starting thread's context when the fetch ends.
        /// </summary>
        private void OnGetAttachmentListOperationCompleted(object arg) {
            // Nothing is reported when no handler has subscribed.
            if ((this.GetAttachmentListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Handlers receive the listing and the error string through the typed args, and
                // failures through Error.
                this.GetAttachmentListCompleted(this, new GetAttachmentListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends a single string and gets back an array of Attachment. Unlike most operations here
        /// it sends no user or password. Its items are expected under a plain namespace string that
        /// differs from the data-contract namespace used by the work-order queries, so each kind of
        /// result is matched against its own namespace when it is deserialized.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/FormatAttachmentList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Attachment[] FormatAttachmentList([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string attachmentList) {
            // Any conversion happens on the service; on this side the method only sends
            // attachmentList and casts slot 0.
            object[] results = this.Invoke("FormatAttachmentList", new object[] {
                        attachmentList});
            // Null when the response carries a nil or missing array.
            return ((Attachment[])(results[0]));
        }
        
        /// <summary>
        /// Starts the call with a null userState.
        /// </summary>
        public void FormatAttachmentListAsync(string attachmentList) {
            this.FormatAttachmentListAsync(attachmentList, null);
        }
        
        /// <summary>
        /// Non-blocking variant; the Attachment array arrives in
        /// FormatAttachmentListCompletedEventArgs.
        /// </summary>
        public void FormatAttachmentListAsync(string attachmentList, object userState) {
            // The delegate is created the first time this operation is called asynchronously and
            // reused after that.
            if ((this.FormatAttachmentListOperationCompleted == null)) {
                this.FormatAttachmentListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFormatAttachmentListOperationCompleted);
            }
            // A single slot, matching the blocking overload.
            this.InvokeAsync("FormatAttachmentList", new object[] {
                        attachmentList}, this.FormatAttachmentListOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context when the call ends.
        /// </summary>
        private void OnFormatAttachmentListOperationCompleted(object arg) {
            // Without a subscriber, the result is dropped.
            if ((this.FormatAttachmentListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error and Cancelled travel alongside the raw results for the handler to inspect.
                this.FormatAttachmentListCompleted(this, new FormatAttachmentListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Retrieves one attachment's data, selected by docSerial and woNumber, as an
        /// AttachmentData object with an error string beside it. The return element is nullable, so
        /// a null AttachmentData is a possible outcome, and error is the place to look when it
        /// happens.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetAttachmentById", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AttachmentData GetAttachmentById([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string docSerial, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string woNumber, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string error) {
            // docSerial comes before woNumber in the request. Both are strings, so swapping them
            // would get past both the compiler and the serializer.
            object[] results = this.Invoke("GetAttachmentById", new object[] {
                        user,
                        password,
                        docSerial,
                        woNumber});
            // Slot 1 holds error, which follows the return value.
            error = ((string)(results[1]));
            // The attachment object comes from slot 0 and can be null.
            return ((AttachmentData)(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetAttachmentByIdAsync(string user, string password, string docSerial, string woNumber) {
            this.GetAttachmentByIdAsync(user, password, docSerial, woNumber, null);
        }
        
        /// <summary>
        /// Non-blocking fetch; the AttachmentData and the error string come back together in
        /// GetAttachmentByIdCompletedEventArgs.
        /// </summary>
        public void GetAttachmentByIdAsync(string user, string password, string docSerial, string woNumber, object userState) {
            // The delegate is built once per instance.
            if ((this.GetAttachmentByIdOperationCompleted == null)) {
                this.GetAttachmentByIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAttachmentByIdOperationCompleted);
            }
            // Four slots in the same order as the blocking call.
            this.InvokeAsync("GetAttachmentById", new object[] {
                        user,
                        password,
                        docSerial,
                        woNumber}, this.GetAttachmentByIdOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion runs on the context that was current when the fetch started.
        /// </summary>
        private void OnGetAttachmentByIdOperationCompleted(object arg) {
            // Ignored when there is no subscriber.
            if ((this.GetAttachmentByIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Handlers check Error and Cancelled before reading the attachment data.
                this.GetAttachmentByIdCompleted(this, new GetAttachmentByIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Uploads a file for a work order in one request: filename and the content string
        /// base64String travel as elements of the same message, so the whole content is held as one
        /// string in memory and sent at once. A result string and errcd come back separately, and
        /// either may be null.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/AttachFile", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AttachFile([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string workOrderId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string filename, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string base64String, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errcd) {
            // Five inputs in the order user, password, workOrderId, filename, base64String. Invoke
            // blocks until the whole upload has been sent and answered, so on a slow link the
            // calling thread waits for the full transfer.
            object[] results = this.Invoke("AttachFile", new object[] {
                        user,
                        password,
                        workOrderId,
                        filename,
                        base64String});
            // errcd comes from slot 1, after the return value in slot 0.
            errcd = ((string)(results[1]));
            // The service's result string, taken from slot 0.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts the upload with a null userState.
        /// </summary>
        public void AttachFileAsync(string user, string password, string workOrderId, string filename, string base64String) {
            this.AttachFileAsync(user, password, workOrderId, filename, base64String, null);
        }
        
        /// <summary>
        /// Keeps the calling thread free during the upload; the result and errcd arrive in
        /// AttachFileCompletedEventArgs.
        /// </summary>
        public void AttachFileAsync(string user, string password, string workOrderId, string filename, string base64String, object userState) {
            // The cached delegate is created on the first asynchronous upload.
            if ((this.AttachFileOperationCompleted == null)) {
                this.AttachFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAttachFileOperationCompleted);
            }
            // The same five values as the blocking overload, in the same order.
            this.InvokeAsync("AttachFile", new object[] {
                        user,
                        password,
                        workOrderId,
                        filename,
                        base64String}, this.AttachFileOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context once the upload ends, fails or is cancelled.
        /// </summary>
        private void OnAttachFileOperationCompleted(object arg) {
            // An upload that completes with no subscriber leaves no trace on this side.
            if ((this.AttachFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Handlers receive the upload outcome and any transport or fault exception through
                // the typed args.
                this.AttachFileCompleted(this, new AttachFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same upload as AttachFile with an attachmentTypeId between filename and base64String.
        /// attachmentTypeIdSpecified decides whether that id is written; when the flag is false the
        /// request carries no type element and the serializer ignores the value of
        /// attachmentTypeId.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/AttachFileWithType", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AttachFileWithType([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string workOrderId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string filename, int attachmentTypeId, [System.Xml.Serialization.XmlIgnoreAttribute()] bool attachmentTypeIdSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string base64String, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errcd) {
            // Seven slots, with the flag placed right after its value. For example,
            // attachmentTypeId = 3 with the flag true writes an element containing 3, and with the
            // flag false no type element is written at all.
            object[] results = this.Invoke("AttachFileWithType", new object[] {
                        user,
                        password,
                        workOrderId,
                        filename,
                        attachmentTypeId,
                        attachmentTypeIdSpecified,
                        base64String});
            // errcd is slot 1, as in AttachFile.
            errcd = ((string)(results[1]));
            // The result string from slot 0.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts the typed upload with a null userState.
        /// </summary>
        public void AttachFileWithTypeAsync(string user, string password, string workOrderId, string filename, int attachmentTypeId, bool attachmentTypeIdSpecified, string base64String) {
            this.AttachFileWithTypeAsync(user, password, workOrderId, filename, attachmentTypeId, attachmentTypeIdSpecified, base64String, null);
        }
        
        /// <summary>
        /// Non-blocking typed upload; the content string is sent the same way as in the blocking
        /// call.
        /// </summary>
        public void AttachFileWithTypeAsync(string user, string password, string workOrderId, string filename, int attachmentTypeId, bool attachmentTypeIdSpecified, string base64String, object userState) {
            // The delegate is created once and reused.
            if ((this.AttachFileWithTypeOperationCompleted == null)) {
                this.AttachFileWithTypeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAttachFileWithTypeOperationCompleted);
            }
            // Slot order matches the blocking method, with the id and its flag before
            // base64String.
            this.InvokeAsync("AttachFileWithType", new object[] {
                        user,
                        password,
                        workOrderId,
                        filename,
                        attachmentTypeId,
                        attachmentTypeIdSpecified,
                        base64String}, this.AttachFileWithTypeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion hook, posted to the context that was current when the upload started.
        /// </summary>
        private void OnAttachFileWithTypeOperationCompleted(object arg) {
            // No subscriber, no notification.
            if ((this.AttachFileWithTypeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args carry the result and errcd in the raw results, plus any error.
                this.AttachFileWithTypeCompleted(this, new AttachFileWithTypeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Removes an attachment identified by workOrderId, attachmentSerial and filename, all of
        /// them strings. A result string and errorMessage both come back, and either may be null.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/DeleteAttachment", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string DeleteAttachment([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string workOrderId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string attachmentSerial, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string filename, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errorMessage) {
            // Three identifying strings in a row: their positions, not their names, decide which
            // element each value lands in.
            object[] results = this.Invoke("DeleteAttachment", new object[] {
                        user,
                        password,
                        workOrderId,
                        attachmentSerial,
                        filename});
            // errorMessage is slot 1.
            errorMessage = ((string)(results[1]));
            // The result string from slot 0.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts the delete with a null userState.
        /// </summary>
        public void DeleteAttachmentAsync(string user, string password, string workOrderId, string attachmentSerial, string filename) {
            this.DeleteAttachmentAsync(user, password, workOrderId, attachmentSerial, filename, null);
        }
        
        /// <summary>
        /// Non-blocking delete; the outcome and errorMessage arrive in
        /// DeleteAttachmentCompletedEventArgs.
        /// </summary>
        public void DeleteAttachmentAsync(string user, string password, string workOrderId, string attachmentSerial, string filename, object userState) {
            // The delegate is built on first use.
            if ((this.DeleteAttachmentOperationCompleted == null)) {
                this.DeleteAttachmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteAttachmentOperationCompleted);
            }
            // The same five slots as the blocking call.
            this.InvokeAsync("DeleteAttachment", new object[] {
                        user,
                        password,
                        workOrderId,
                        attachmentSerial,
                        filename}, this.DeleteAttachmentOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context when the delete finishes.
        /// </summary>
        private void OnDeleteAttachmentOperationCompleted(object arg) {
            // Without a subscriber, the outcome is not reported.
            if ((this.DeleteAttachmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error and Cancelled come with the results for the handler to check first.
                this.DeleteAttachmentCompleted(this, new DeleteAttachmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Lists Supply items for one work order, with an errorMessage out value. Items are read
        /// under the same plain namespace string as FormatAttachmentList's results, and the array
        /// itself may be null.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetSupplies", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Supply[] GetSupplies([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string workOrderId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errorMessage) {
            // Three inputs; errorMessage is out only and is not sent.
            object[] results = this.Invoke("GetSupplies", new object[] {
                        user,
                        password,
                        workOrderId});
            // Slot 1 carries errorMessage.
            errorMessage = ((string)(results[1]));
            // The supplies array from slot 0, possibly null.
            return ((Supply[])(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetSuppliesAsync(string user, string password, string workOrderId) {
            this.GetSuppliesAsync(user, password, workOrderId, null);
        }
        
        /// <summary>
        /// Non-blocking fetch; the array and errorMessage arrive together in the typed completion
        /// args.
        /// </summary>
        public void GetSuppliesAsync(string user, string password, string workOrderId, object userState) {
            // The callback is cached after its first creation.
            if ((this.GetSuppliesOperationCompleted == null)) {
                this.GetSuppliesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSuppliesOperationCompleted);
            }
            // The same three slots as the blocking call.
            this.InvokeAsync("GetSupplies", new object[] {
                        user,
                        password,
                        workOrderId}, this.GetSuppliesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Posted to the starting context once the fetch ends.
        /// </summary>
        private void OnGetSuppliesOperationCompleted(object arg) {
            // Dropped when no handler is attached.
            if ((this.GetSuppliesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Failures come through Error, not as exceptions.
                this.GetSuppliesCompleted(this, new GetSuppliesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns the Comment items for woNum. This operation has no error out parameter, so the
        /// caller receives only the array, which may be null, or an exception from Invoke.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetComments", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Comment[] GetComments([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string woNum) {
            // user, password and woNum, in that order.
            object[] results = this.Invoke("GetComments", new object[] {
                        user,
                        password,
                        woNum});
            // Slot 0 is the only result.
            return ((Comment[])(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetCommentsAsync(string user, string password, string woNum) {
            this.GetCommentsAsync(user, password, woNum, null);
        }
        
        /// <summary>
        /// Non-blocking fetch of the comments.
        /// </summary>
        public void GetCommentsAsync(string user, string password, string woNum, object userState) {
            // The delegate is created once per instance.
            if ((this.GetCommentsOperationCompleted == null)) {
                this.GetCommentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCommentsOperationCompleted);
            }
            // Three slots, as in the blocking call.
            this.InvokeAsync("GetComments", new object[] {
                        user,
                        password,
                        woNum}, this.GetCommentsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context when the fetch completes.
        /// </summary>
        private void OnGetCommentsOperationCompleted(object arg) {
            // Skipped without subscribers.
            if ((this.GetCommentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The Comment array stays inside the raw results until the typed args expose it.
                this.GetCommentsCompleted(this, new GetCommentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Writes a comment for woNum and taskNum. commentId is sent only when commentIdSpecified
        /// is true, and whether an add or an update takes place is decided by the service from what
        /// it receives. date and text are passed as strings, with no formatting or checking on this
        /// side.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/AddOrUpdateComment", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AddOrUpdateComment([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string woNum, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string taskNum, int commentId, [System.Xml.Serialization.XmlIgnoreAttribute()] bool commentIdSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string date, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string text) {
            // Eight slots, with the flag right after commentId. For example, commentId = 0 with
            // commentIdSpecified = false writes no commentId element, while commentId = 17 with
            // the flag true writes 17.
            object[] results = this.Invoke("AddOrUpdateComment", new object[] {
                        user,
                        password,
                        woNum,
                        taskNum,
                        commentId,
                        commentIdSpecified,
                        date,
                        text});
            // The single result string from slot 0; there is no separate error output.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts the write with a null userState.
        /// </summary>
        public void AddOrUpdateCommentAsync(string user, string password, string woNum, string taskNum, int commentId, bool commentIdSpecified, string date, string text) {
            this.AddOrUpdateCommentAsync(user, password, woNum, taskNum, commentId, commentIdSpecified, date, text, null);
        }
        
        /// <summary>
        /// Non-blocking write; the result string arrives in AddOrUpdateCommentCompletedEventArgs.
        /// </summary>
        public void AddOrUpdateCommentAsync(string user, string password, string woNum, string taskNum, int commentId, bool commentIdSpecified, string date, string text, object userState) {
            // The delegate is built on the first asynchronous write.
            if ((this.AddOrUpdateCommentOperationCompleted == null)) {
                this.AddOrUpdateCommentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddOrUpdateCommentOperationCompleted);
            }
            // Same slot order as the blocking call, flag included.
            this.InvokeAsync("AddOrUpdateComment", new object[] {
                        user,
                        password,
                        woNum,
                        taskNum,
                        commentId,
                        commentIdSpecified,
                        date,
                        text}, this.AddOrUpdateCommentOperationCompleted, userState);
        }
        
        /// <summary>
        /// Posted to the starting context when the write finishes.
        /// </summary>
        private void OnAddOrUpdateCommentOperationCompleted(object arg) {
            // No subscriber means no report of success or failure.
            if ((this.AddOrUpdateCommentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Handlers see any fault in Error rather than as a thrown exception.
                this.AddOrUpdateCommentCompleted(this, new AddOrUpdateCommentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Deletes a comment by its numeric commentId. With commentIdSpecified false the id is not
        /// written, and the request reaches the service carrying only the credentials.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/DeleteComment", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string DeleteComment([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, int commentId, [System.Xml.Serialization.XmlIgnoreAttribute()] bool commentIdSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errorMessage) {
            // Four slots: the credentials, then the id and its flag.
            object[] results = this.Invoke("DeleteComment", new object[] {
                        user,
                        password,
                        commentId,
                        commentIdSpecified});
            // errorMessage is slot 1.
            errorMessage = ((string)(results[1]));
            // The result string from slot 0.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts the delete with a null userState.
        /// </summary>
        public void DeleteCommentAsync(string user, string password, int commentId, bool commentIdSpecified) {
            this.DeleteCommentAsync(user, password, commentId, commentIdSpecified, null);
        }
        
        /// <summary>
        /// Non-blocking delete; both strings come back in the typed completion args.
        /// </summary>
        public void DeleteCommentAsync(string user, string password, int commentId, bool commentIdSpecified, object userState) {
            // The delegate is created once.
            if ((this.DeleteCommentOperationCompleted == null)) {
                this.DeleteCommentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteCommentOperationCompleted);
            }
            // The same four slots as the blocking call.
            this.InvokeAsync("DeleteComment", new object[] {
                        user,
                        password,
                        commentId,
                        commentIdSpecified}, this.DeleteCommentOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context once the delete ends.
        /// </summary>
        private void OnDeleteCommentOperationCompleted(object arg) {
            // Nothing is raised without a subscriber.
            if ((this.DeleteCommentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args carry the raw results and any error.
                this.DeleteCommentCompleted(this, new DeleteCommentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sets a status on one checklist item. Both checklistItemId and status are strings, and a
        /// single result string is all that comes back.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/SetChecklist", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SetChecklist([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string checklistItemId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string status) {
            // Four string slots in parameter order; a null status is sent as a nil element because
            // of IsNullable.
            object[] results = this.Invoke("SetChecklist", new object[] {
                        user,
                        password,
                        checklistItemId,
                        status});
            // The result string from slot 0.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts the update with a null userState.
        /// </summary>
        public void SetChecklistAsync(string user, string password, string checklistItemId, string status) {
            this.SetChecklistAsync(user, password, checklistItemId, status, null);
        }
        
        /// <summary>
        /// Non-blocking status update.
        /// </summary>
        public void SetChecklistAsync(string user, string password, string checklistItemId, string status, object userState) {
            // The callback is cached after the first call.
            if ((this.SetChecklistOperationCompleted == null)) {
                this.SetChecklistOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetChecklistOperationCompleted);
            }
            // Slot order matches the blocking method.
            this.InvokeAsync("SetChecklist", new object[] {
                        user,
                        password,
                        checklistItemId,
                        status}, this.SetChecklistOperationCompleted, userState);
        }
        
        /// <summary>
        /// Posted to the starting context when the update ends.
        /// </summary>
        private void OnSetChecklistOperationCompleted(object arg) {
            // Ignored without a subscriber.
            if ((this.SetChecklistCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error and Cancelled reach the handler with the result.
                this.SetChecklistCompleted(this, new SetChecklistCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends a full checklist item edit: checklistItemId, taskId, description, completedStatus
        /// and comment, all strings and in that order. Each parameter is marked IsNullable, so a
        /// null string is written as a nil element rather than left out.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/UpdateChecklistItem", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UpdateChecklistItem([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string checklistItemId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string taskId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string description, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string completedStatus, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string comment) {
            // Seven string slots, so only their positions decide which element each value fills.
            object[] results = this.Invoke("UpdateChecklistItem", new object[] {
                        user,
                        password,
                        checklistItemId,
                        taskId,
                        description,
                        completedStatus,
                        comment});
            // The result string from slot 0.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts the edit with a null userState.
        /// </summary>
        public void UpdateChecklistItemAsync(string user, string password, string checklistItemId, string taskId, string description, string completedStatus, string comment) {
            this.UpdateChecklistItemAsync(user, password, checklistItemId, taskId, description, completedStatus, comment, null);
        }
        
        /// <summary>
        /// Non-blocking checklist edit.
        /// </summary>
        public void UpdateChecklistItemAsync(string user, string password, string checklistItemId, string taskId, string description, string completedStatus, string comment, object userState) {
            // The delegate is built on first use.
            if ((this.UpdateChecklistItemOperationCompleted == null)) {
                this.UpdateChecklistItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateChecklistItemOperationCompleted);
            }
            // The same seven slots as the blocking call.
            this.InvokeAsync("UpdateChecklistItem", new object[] {
                        user,
                        password,
                        checklistItemId,
                        taskId,
                        description,
                        completedStatus,
                        comment}, this.UpdateChecklistItemOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context when the edit finishes.
        /// </summary>
        private void OnUpdateChecklistItemOperationCompleted(object arg) {
            // Dropped without a subscriber.
            if ((this.UpdateChecklistItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The outcome and any exception are delivered through the typed args.
                this.UpdateChecklistItemCompleted(this, new UpdateChecklistItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns the Department list for the given credentials. Items are read under the plain
        /// namespace string, and a nil array gives null.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetDepartments", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Department[] GetDepartments([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password) {
            // Only the credentials are sent.
            object[] results = this.Invoke("GetDepartments", new object[] {
                        user,
                        password});
            // Slot 0 holds the department array.
            return ((Department[])(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetDepartmentsAsync(string user, string password) {
            this.GetDepartmentsAsync(user, password, null);
        }
        
        /// <summary>
        /// Non-blocking department fetch.
        /// </summary>
        public void GetDepartmentsAsync(string user, string password, object userState) {
            // The delegate is created once.
            if ((this.GetDepartmentsOperationCompleted == null)) {
                this.GetDepartmentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDepartmentsOperationCompleted);
            }
            // Two slots, matching the blocking call.
            this.InvokeAsync("GetDepartments", new object[] {
                        user,
                        password}, this.GetDepartmentsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Posted to the starting context on completion.
        /// </summary>
        private void OnGetDepartmentsOperationCompleted(object arg) {
            // Skipped when nothing has subscribed.
            if ((this.GetDepartmentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The department array reaches the handler inside the raw results.
                this.GetDepartmentsCompleted(this, new GetDepartmentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns key/value pairs, each item element named KeyValueOfstringboolean in the
        /// serialization arrays namespace. The item attribute marks entries as not nillable, while
        /// the array as a whole may be nil. The pairs arrive as a plain array: the client builds no
        /// lookup and does not merge repeated keys.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("KeyValueOfstringboolean", Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays", IsNullable=false)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetPermissions", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ArrayOfKeyValueOfstringbooleanKeyValueOfstringboolean[] GetPermissions([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password) {
            // Only the credentials are sent.
            object[] results = this.Invoke("GetPermissions", new object[] {
                        user,
                        password});
            // Slot 0 holds the pair array, or null.
            return ((ArrayOfKeyValueOfstringbooleanKeyValueOfstringboolean[])(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetPermissionsAsync(string user, string password) {
            this.GetPermissionsAsync(user, password, null);
        }
        
        /// <summary>
        /// Non-blocking fetch of the pairs.
        /// </summary>
        public void GetPermissionsAsync(string user, string password, object userState) {
            // The callback is cached on the first call.
            if ((this.GetPermissionsOperationCompleted == null)) {
                this.GetPermissionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPermissionsOperationCompleted);
            }
            // Two slots, as in the blocking call.
            this.InvokeAsync("GetPermissions", new object[] {
                        user,
                        password}, this.GetPermissionsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context when the fetch ends.
        /// </summary>
        private void OnGetPermissionsOperationCompleted(object arg) {
            // Nothing happens without a subscriber.
            if ((this.GetPermissionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Handlers check Error before reading the pairs.
                this.GetPermissionsCompleted(this, new GetPermissionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns the ActualEmployee record for the supplied credentials together with an
        /// errorMessage; either one may be null.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetUserInfo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ActualEmployee GetUserInfo([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errorMessage) {
            // The credentials are the only inputs; errorMessage is not sent.
            object[] results = this.Invoke("GetUserInfo", new object[] {
                        user,
                        password});
            // errorMessage is slot 1.
            errorMessage = ((string)(results[1]));
            // The employee object from slot 0.
            return ((ActualEmployee)(results[0]));
        }
        
        /// <summary>
        /// Starts the lookup with a null userState.
        /// </summary>
        public void GetUserInfoAsync(string user, string password) {
            this.GetUserInfoAsync(user, password, null);
        }
        
        /// <summary>
        /// Non-blocking user lookup.
        /// </summary>
        public void GetUserInfoAsync(string user, string password, object userState) {
            // The delegate is created once per instance.
            if ((this.GetUserInfoOperationCompleted == null)) {
                this.GetUserInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserInfoOperationCompleted);
            }
            // Two slots, matching the blocking overload.
            this.InvokeAsync("GetUserInfo", new object[] {
                        user,
                        password}, this.GetUserInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Posted to the starting context when the lookup completes.
        /// </summary>
        private void OnGetUserInfoOperationCompleted(object arg) {
            // Ignored without a subscriber.
            if ((this.GetUserInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The employee and errorMessage ride in the raw results.
                this.GetUserInfoCompleted(this, new GetUserInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns the Activity list for the credentials; the array may be null and its items use
        /// the plain namespace string.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetActivities", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Activity[] GetActivities([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password) {
            // Only user and password are sent.
            object[] results = this.Invoke("GetActivities", new object[] {
                        user,
                        password});
            // Slot 0 holds the activities.
            return ((Activity[])(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetActivitiesAsync(string user, string password) {
            this.GetActivitiesAsync(user, password, null);
        }
        
        /// <summary>
        /// Non-blocking activity fetch.
        /// </summary>
        public void GetActivitiesAsync(string user, string password, object userState) {
            // The delegate is built on first use.
            if ((this.GetActivitiesOperationCompleted == null)) {
                this.GetActivitiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetActivitiesOperationCompleted);
            }
            // Two slots, as in the blocking call.
            this.InvokeAsync("GetActivities", new object[] {
                        user,
                        password}, this.GetActivitiesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context on completion.
        /// </summary>
        private void OnGetActivitiesOperationCompleted(object arg) {
            // Dropped with no subscriber.
            if ((this.GetActivitiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args wrap the raw results and any error.
                this.GetActivitiesCompleted(this, new GetActivitiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns ActivityRequestingDepartment items for the credentials; the array may be null.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetWorkOrderActivitiesRequestingDepartments", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ActivityRequestingDepartment[] GetWorkOrderActivitiesRequestingDepartments([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password) {
            // Only the credentials are sent.
            object[] results = this.Invoke("GetWorkOrderActivitiesRequestingDepartments", new object[] {
                        user,
                        password});
            // Slot 0 holds the array.
            return ((ActivityRequestingDepartment[])(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetWorkOrderActivitiesRequestingDepartmentsAsync(string user, string password) {
            this.GetWorkOrderActivitiesRequestingDepartmentsAsync(user, password, null);
        }
        
        /// <summary>
        /// Non-blocking fetch.
        /// </summary>
        public void GetWorkOrderActivitiesRequestingDepartmentsAsync(string user, string password, object userState) {
            // The delegate is created once and kept in its field.
            if ((this.GetWorkOrderActivitiesRequestingDepartmentsOperationCompleted == null)) {
                this.GetWorkOrderActivitiesRequestingDepartmentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetWorkOrderActivitiesRequestingDepartmentsOperationCompleted);
            }
            // Two slots, matching the blocking call.
            this.InvokeAsync("GetWorkOrderActivitiesRequestingDepartments", new object[] {
                        user,
                        password}, this.GetWorkOrderActivitiesRequestingDepartmentsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Posted to the starting context when the fetch ends.
        /// </summary>
        private void OnGetWorkOrderActivitiesRequestingDepartmentsOperationCompleted(object arg) {
            // Nothing is reported without a subscriber.
            if ((this.GetWorkOrderActivitiesRequestingDepartmentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Errors arrive in the typed args' Error property.
                this.GetWorkOrderActivitiesRequestingDepartmentsCompleted(this, new GetWorkOrderActivitiesRequestingDepartmentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns a single WorkOrderSettingsDTO. forceRefresh is sent only when
        /// forceRefreshSpecified is true; otherwise the element is absent and the service works
        /// without it.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetWorkOrderSettings", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WorkOrderSettingsDTO GetWorkOrderSettings([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, bool forceRefresh, [System.Xml.Serialization.XmlIgnoreAttribute()] bool forceRefreshSpecified) {
            // Four slots. forceRefresh = true with forceRefreshSpecified = false writes no
            // forceRefresh element, so the true is lost; both must be true for the value to reach
            // the service.
            object[] results = this.Invoke("GetWorkOrderSettings", new object[] {
                        user,
                        password,
                        forceRefresh,
                        forceRefreshSpecified});
            // The settings object from slot 0, possibly null.
            return ((WorkOrderSettingsDTO)(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetWorkOrderSettingsAsync(string user, string password, bool forceRefresh, bool forceRefreshSpecified) {
            this.GetWorkOrderSettingsAsync(user, password, forceRefresh, forceRefreshSpecified, null);
        }
        
        /// <summary>
        /// Non-blocking settings fetch.
        /// </summary>
        public void GetWorkOrderSettingsAsync(string user, string password, bool forceRefresh, bool forceRefreshSpecified, object userState) {
            // The delegate is created on first use.
            if ((this.GetWorkOrderSettingsOperationCompleted == null)) {
                this.GetWorkOrderSettingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetWorkOrderSettingsOperationCompleted);
            }
            // The same four slots as the blocking call, flag after its value.
            this.InvokeAsync("GetWorkOrderSettings", new object[] {
                        user,
                        password,
                        forceRefresh,
                        forceRefreshSpecified}, this.GetWorkOrderSettingsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context when the fetch completes.
        /// </summary>
        private void OnGetWorkOrderSettingsOperationCompleted(object arg) {
            // Ignored without a subscriber.
            if ((this.GetWorkOrderSettingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The settings object travels in the raw results passed to the typed args.
                this.GetWorkOrderSettingsCompleted(this, new GetWorkOrderSettingsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same key/value pair shape as GetPermissions: items named KeyValueOfstringboolean in the
        /// serialization arrays namespace, returned as a plain and possibly null array.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("KeyValueOfstringboolean", Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays", IsNullable=false)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetBusinessRules", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ArrayOfKeyValueOfstringbooleanKeyValueOfstringboolean[] GetBusinessRules([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password) {
            // Only the credentials are sent.
            object[] results = this.Invoke("GetBusinessRules", new object[] {
                        user,
                        password});
            // Slot 0 holds the pairs.
            return ((ArrayOfKeyValueOfstringbooleanKeyValueOfstringboolean[])(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetBusinessRulesAsync(string user, string password) {
            this.GetBusinessRulesAsync(user, password, null);
        }
        
        /// <summary>
        /// Non-blocking fetch of the pairs.
        /// </summary>
        public void GetBusinessRulesAsync(string user, string password, object userState) {
            // The callback is cached after the first call.
            if ((this.GetBusinessRulesOperationCompleted == null)) {
                this.GetBusinessRulesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetBusinessRulesOperationCompleted);
            }
            // Two slots, as in the blocking overload.
            this.InvokeAsync("GetBusinessRules", new object[] {
                        user,
                        password}, this.GetBusinessRulesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Posted to the starting context on completion.
        /// </summary>
        private void OnGetBusinessRulesOperationCompleted(object arg) {
            // No subscriber, no event.
            if ((this.GetBusinessRulesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Handlers read Error and Cancelled before the pairs.
                this.GetBusinessRulesCompleted(this, new GetBusinessRulesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns ItemLocation entries for the credentials; the array may be null.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetLocations", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ItemLocation[] GetLocations([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password) {
            // Only the credentials are sent.
            object[] results = this.Invoke("GetLocations", new object[] {
                        user,
                        password});
            // Slot 0 holds the locations.
            return ((ItemLocation[])(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetLocationsAsync(string user, string password) {
            this.GetLocationsAsync(user, password, null);
        }
        
        /// <summary>
        /// Non-blocking location fetch.
        /// </summary>
        public void GetLocationsAsync(string user, string password, object userState) {
            // The delegate is built once.
            if ((this.GetLocationsOperationCompleted == null)) {
                this.GetLocationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLocationsOperationCompleted);
            }
            // Two slots, matching the blocking call.
            this.InvokeAsync("GetLocations", new object[] {
                        user,
                        password}, this.GetLocationsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context when the fetch ends.
        /// </summary>
        private void OnGetLocationsOperationCompleted(object arg) {
            // Dropped without a subscriber.
            if ((this.GetLocationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The locations reach the handler inside the raw results.
                this.GetLocationsCompleted(this, new GetLocationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns the Vendor list together with an errorMessage; either may be null.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetVendors", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Vendor[] GetVendors([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errorMessage) {
            // The credentials only; errorMessage is out and not sent.
            object[] results = this.Invoke("GetVendors", new object[] {
                        user,
                        password});
            // errorMessage is slot 1.
            errorMessage = ((string)(results[1]));
            // The vendor array from slot 0.
            return ((Vendor[])(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetVendorsAsync(string user, string password) {
            this.GetVendorsAsync(user, password, null);
        }
        
        /// <summary>
        /// Non-blocking vendor fetch.
        /// </summary>
        public void GetVendorsAsync(string user, string password, object userState) {
            // The delegate is created on the first call.
            if ((this.GetVendorsOperationCompleted == null)) {
                this.GetVendorsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetVendorsOperationCompleted);
            }
            // Two slots, as in the blocking call.
            this.InvokeAsync("GetVendors", new object[] {
                        user,
                        password}, this.GetVendorsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Posted to the starting context on completion.
        /// </summary>
        private void OnGetVendorsOperationCompleted(object arg) {
            // Ignored without a subscriber.
            if ((this.GetVendorsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args carry the vendors, errorMessage and any error.
                this.GetVendorsCompleted(this, new GetVendorsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns an InventoryPostingConfiguration for departmentCode, with an errorMessage beside
        /// it; the configuration element is nullable.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetInventoryPost", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public InventoryPostingConfiguration GetInventoryPost([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string departmentCode, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errorMessage) {
            // Three slots: the credentials, then departmentCode.
            object[] results = this.Invoke("GetInventoryPost", new object[] {
                        user,
                        password,
                        departmentCode});
            // errorMessage is slot 1.
            errorMessage = ((string)(results[1]));
            // The configuration object from slot 0.
            return ((InventoryPostingConfiguration)(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetInventoryPostAsync(string user, string password, string departmentCode) {
            this.GetInventoryPostAsync(user, password, departmentCode, null);
        }
        
        /// <summary>
        /// Non-blocking configuration fetch.
        /// </summary>
        public void GetInventoryPostAsync(string user, string password, string departmentCode, object userState) {
            // The delegate is built once per instance.
            if ((this.GetInventoryPostOperationCompleted == null)) {
                this.GetInventoryPostOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetInventoryPostOperationCompleted);
            }
            // The same three slots as the blocking call.
            this.InvokeAsync("GetInventoryPost", new object[] {
                        user,
                        password,
                        departmentCode}, this.GetInventoryPostOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context when the fetch ends.
        /// </summary>
        private void OnGetInventoryPostOperationCompleted(object arg) {
            // Nothing is reported without a subscriber.
            if ((this.GetInventoryPostCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The configuration and errorMessage are wrapped in the typed args.
                this.GetInventoryPostCompleted(this, new GetInventoryPostCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns InventoryItem entries filtered by itemLocationCode and servicingDepartmentCode.
        /// There is no error out value, so problems surface only as an exception from Invoke.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetInventoryByLocationAndServicingDepartment", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public InventoryItem[] GetInventoryByLocationAndServicingDepartment([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string itemLocationCode, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string servicingDepartmentCode) {
            // itemLocationCode comes before servicingDepartmentCode; both are strings, so only
            // their order keeps them in the right elements.
            object[] results = this.Invoke("GetInventoryByLocationAndServicingDepartment", new object[] {
                        user,
                        password,
                        itemLocationCode,
                        servicingDepartmentCode});
            // Slot 0 holds the inventory array, possibly null.
            return ((InventoryItem[])(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetInventoryByLocationAndServicingDepartmentAsync(string user, string password, string itemLocationCode, string servicingDepartmentCode) {
            this.GetInventoryByLocationAndServicingDepartmentAsync(user, password, itemLocationCode, servicingDepartmentCode, null);
        }
        
        /// <summary>
        /// Non-blocking inventory fetch.
        /// </summary>
        public void GetInventoryByLocationAndServicingDepartmentAsync(string user, string password, string itemLocationCode, string servicingDepartmentCode, object userState) {
            // The callback is cached after the first use.
            if ((this.GetInventoryByLocationAndServicingDepartmentOperationCompleted == null)) {
                this.GetInventoryByLocationAndServicingDepartmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetInventoryByLocationAndServicingDepartmentOperationCompleted);
            }
            // Four slots in the same order as the blocking overload.
            this.InvokeAsync("GetInventoryByLocationAndServicingDepartment", new object[] {
                        user,
                        password,
                        itemLocationCode,
                        servicingDepartmentCode}, this.GetInventoryByLocationAndServicingDepartmentOperationCompleted, userState);
        }
        
        /// <summary>
        /// Posted to the starting context on completion.
        /// </summary>
        private void OnGetInventoryByLocationAndServicingDepartmentOperationCompleted(object arg) {
            // Ignored without a subscriber.
            if ((this.GetInventoryByLocationAndServicingDepartmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The inventory array travels in the raw results.
                this.GetInventoryByLocationAndServicingDepartmentCompleted(this, new GetInventoryByLocationAndServicingDepartmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Writes an inventory line for woNum and taskNum. detailId is written only when
        /// detailIdSpecified is true, and whether a line is added or an existing one is updated is
        /// decided by the service. quantity, date, startTime and endTime are strings, so no numeric
        /// or date checks happen on this side and the service receives whatever text the caller
        /// built.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/AddOrUpdateInventory", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AddOrUpdateInventory([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string woNum, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string taskNum, int detailId, [System.Xml.Serialization.XmlIgnoreAttribute()] bool detailIdSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string itemNumber, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string locationCode, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string quantity, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string comment, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string date, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string startTime, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string endTime) {
            // Thirteen slots in parameter order, the flag right after detailId. For example,
            // detailId = 42 with detailIdSpecified = true writes 42, while detailId = 0 with the
            // flag false writes no detailId element.
            object[] results = this.Invoke("AddOrUpdateInventory", new object[] {
                        user,
                        password,
                        woNum,
                        taskNum,
                        detailId,
                        detailIdSpecified,
                        itemNumber,
                        locationCode,
                        quantity,
                        comment,
                        date,
                        startTime,
                        endTime});
            // The single result string from slot 0; there is no error out value.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts the write with a null userState.
        /// </summary>
        public void AddOrUpdateInventoryAsync(string user, string password, string woNum, string taskNum, int detailId, bool detailIdSpecified, string itemNumber, string locationCode, string quantity, string comment, string date, string startTime, string endTime) {
            this.AddOrUpdateInventoryAsync(user, password, woNum, taskNum, detailId, detailIdSpecified, itemNumber, locationCode, quantity, comment, date, startTime, endTime, null);
        }
        
        /// <summary>
        /// Non-blocking inventory write with the same thirteen inputs.
        /// </summary>
        public void AddOrUpdateInventoryAsync(string user, string password, string woNum, string taskNum, int detailId, bool detailIdSpecified, string itemNumber, string locationCode, string quantity, string comment, string date, string startTime, string endTime, object userState) {
            // The delegate is created once.
            if ((this.AddOrUpdateInventoryOperationCompleted == null)) {
                this.AddOrUpdateInventoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddOrUpdateInventoryOperationCompleted);
            }
            // Slot order must match the blocking method exactly; startTime and endTime are
            // adjacent strings and would swap silently.
            this.InvokeAsync("AddOrUpdateInventory", new object[] {
                        user,
                        password,
                        woNum,
                        taskNum,
                        detailId,
                        detailIdSpecified,
                        itemNumber,
                        locationCode,
                        quantity,
                        comment,
                        date,
                        startTime,
                        endTime}, this.AddOrUpdateInventoryOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context when the write finishes.
        /// </summary>
        private void OnAddOrUpdateInventoryOperationCompleted(object arg) {
            // No subscriber, no report.
            if ((this.AddOrUpdateInventoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The result string and any error reach the handler through the typed args.
                this.AddOrUpdateInventoryCompleted(this, new AddOrUpdateInventoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns EquipmentAsset entries for the credentials; the array may be null.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetEquipmentAssets", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EquipmentAsset[] GetEquipmentAssets([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password) {
            // Only the credentials are sent.
            object[] results = this.Invoke("GetEquipmentAssets", new object[] {
                        user,
                        password});
            // Slot 0 holds the asset array.
            return ((EquipmentAsset[])(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetEquipmentAssetsAsync(string user, string password) {
            this.GetEquipmentAssetsAsync(user, password, null);
        }
        
        /// <summary>
        /// Non-blocking equipment fetch.
        /// </summary>
        public void GetEquipmentAssetsAsync(string user, string password, object userState) {
            // The delegate is built on first use.
            if ((this.GetEquipmentAssetsOperationCompleted == null)) {
                this.GetEquipmentAssetsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetEquipmentAssetsOperationCompleted);
            }
            // Two slots, as in the blocking call.
            this.InvokeAsync("GetEquipmentAssets", new object[] {
                        user,
                        password}, this.GetEquipmentAssetsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Posted to the starting context on completion.
        /// </summary>
        private void OnGetEquipmentAssetsOperationCompleted(object arg) {
            // Ignored without a subscriber.
            if ((this.GetEquipmentAssetsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args wrap the raw results and any error.
                this.GetEquipmentAssetsCompleted(this, new GetEquipmentAssetsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Fetches seven related arrays in one call and returns nothing directly. The method takes
        /// no inputs at all, not even credentials, so the request body is just the empty wrapper
        /// element. Each out array carries its own nil-able array attribute, so any of the seven
        /// can come back null on its own, and items are read in the data-contract namespace.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetWorkOrderCustomFields", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void GetWorkOrderCustomFields([System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.Work" +
            "OrderModel")] out WorkOrderCustomFieldGroupDTO[] workOrderCustomFieldGroups, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.Work" +
            "OrderModel")] out WorkOrderCustomCodeActivityDTO[] workOrderCustomCodeActivities, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.Work" +
            "OrderModel")] out WorkOrderCustomCodeGlobalDTO[] workOrderCustomCodeGlobals, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.Work" +
            "OrderModel")] out WorkOrderCustomCodeServicingDepartmentDTO[] workOrderCustomCodeServicingDepartments, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.Work" +
            "OrderModel")] out WorkOrderCustomFieldActivityDTO[] workOrderCustomFieldActivities, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.Work" +
            "OrderModel")] out WorkOrderCustomFieldGlobalDTO[] workOrderCustomFieldGlobals, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.Work" +
            "OrderModel")] out WorkOrderCustomFieldServicingDepartmentDTO[] workOrderCustomFieldServicingDepartments) {
            // An empty argument array, since there are no request parameters; out parameters are
            // never sent.
            object[] results = this.Invoke("GetWorkOrderCustomFields", new object[0]);
            // With a void return, the results start at the first out parameter: index 0 is the
            // field groups, and indexes 1 to 6 follow the parameter list in order.
            workOrderCustomFieldGroups = ((WorkOrderCustomFieldGroupDTO[])(results[0]));
            // Index 1 holds the custom code activities.
            workOrderCustomCodeActivities = ((WorkOrderCustomCodeActivityDTO[])(results[1]));
            // Index 2 holds the custom code globals.
            workOrderCustomCodeGlobals = ((WorkOrderCustomCodeGlobalDTO[])(results[2]));
            // Index 3 holds the custom code servicing departments.
            workOrderCustomCodeServicingDepartments = ((WorkOrderCustomCodeServicingDepartmentDTO[])(results[3]));
            // Index 4 is the first of the three custom field sets, the activities.
            workOrderCustomFieldActivities = ((WorkOrderCustomFieldActivityDTO[])(results[4]));
            // Index 5 holds the custom field globals.
            workOrderCustomFieldGlobals = ((WorkOrderCustomFieldGlobalDTO[])(results[5]));
            // Index 6 is the last slot. A new output in the service contract needs a parameter and
            // a slot here in the same position, or every later index would read the wrong array.
            workOrderCustomFieldServicingDepartments = ((WorkOrderCustomFieldServicingDepartmentDTO[])(results[6]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetWorkOrderCustomFieldsAsync() {
            this.GetWorkOrderCustomFieldsAsync(null);
        }
        
        /// <summary>
        /// Non-blocking fetch; the seven arrays come back inside the Results given to
        /// GetWorkOrderCustomFieldsCompletedEventArgs.
        /// </summary>
        public void GetWorkOrderCustomFieldsAsync(object userState) {
            // The delegate is created once.
            if ((this.GetWorkOrderCustomFieldsOperationCompleted == null)) {
                this.GetWorkOrderCustomFieldsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetWorkOrderCustomFieldsOperationCompleted);
            }
            // An empty argument array, the same as the blocking call.
            this.InvokeAsync("GetWorkOrderCustomFields", new object[0], this.GetWorkOrderCustomFieldsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context when the fetch ends.
        /// </summary>
        private void OnGetWorkOrderCustomFieldsOperationCompleted(object arg) {
            // Dropped without a subscriber.
            if ((this.GetWorkOrderCustomFieldsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // All seven arrays sit in the raw results, in the same index order as the blocking
                // method reads them.
                this.GetWorkOrderCustomFieldsCompleted(this, new GetWorkOrderCustomFieldsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns five assignee arrays in one call, employees, vendors, crews, custom assignees
        /// and utility billing assignees, with no inputs and no credentials. Each out array may be
        /// null on its own.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetAllAvailableWorkOrderAssignees", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void GetAllAvailableWorkOrderAssignees([System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.Work" +
            "OrderModel")] out AssigneeEmployeeDTO[] employees, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.Work" +
            "OrderModel")] out AssigneeVendorDTO[] vendors, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.Work" +
            "OrderModel")] out AssigneeCrewDTO[] crews, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.Work" +
            "OrderModel")] out AssigneeCustomDTO[] customAssignees, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.Work" +
            "OrderModel")] out AssigneeUBTechDTO[] utilityBillingAssignees) {
            // No request parameters, so the argument array is empty.
            object[] results = this.Invoke("GetAllAvailableWorkOrderAssignees", new object[0]);
            // The void return means index 0 is the first out parameter, employees.
            employees = ((AssigneeEmployeeDTO[])(results[0]));
            // Index 1 holds the vendors.
            vendors = ((AssigneeVendorDTO[])(results[1]));
            // Index 2 holds the crews.
            crews = ((AssigneeCrewDTO[])(results[2]));
            // Index 3 holds the custom assignees.
            customAssignees = ((AssigneeCustomDTO[])(results[3]));
            // Index 4, the last, holds the utility billing assignees; the five indexes follow the
            // out parameters' declaration order.
            utilityBillingAssignees = ((AssigneeUBTechDTO[])(results[4]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetAllAvailableWorkOrderAssigneesAsync() {
            this.GetAllAvailableWorkOrderAssigneesAsync(null);
        }
        
        /// <summary>
        /// Non-blocking assignee fetch; the five arrays arrive in the typed completion args.
        /// </summary>
        public void GetAllAvailableWorkOrderAssigneesAsync(object userState) {
            // The delegate is built on first use.
            if ((this.GetAllAvailableWorkOrderAssigneesOperationCompleted == null)) {
                this.GetAllAvailableWorkOrderAssigneesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllAvailableWorkOrderAssigneesOperationCompleted);
            }
            // An empty argument array, matching the blocking call.
            this.InvokeAsync("GetAllAvailableWorkOrderAssignees", new object[0], this.GetAllAvailableWorkOrderAssigneesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Posted to the starting context on completion.
        /// </summary>
        private void OnGetAllAvailableWorkOrderAssigneesOperationCompleted(object arg) {
            // Ignored without a subscriber.
            if ((this.GetAllAvailableWorkOrderAssigneesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The five arrays stay in the raw results, in the same order as the blocking
                // method unpacks them.
                this.GetAllAvailableWorkOrderAssigneesCompleted(this, new GetAllAvailableWorkOrderAssigneesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns the resolution codes and their activity associations as two out arrays, with no
        /// inputs; either array can be null.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetWorkOrderResolutionCodes", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void GetWorkOrderResolutionCodes([System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.Work" +
            "OrderModel")] out ResolutionCodeDTO[] resolutionCodes, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.Work" +
            "OrderModel")] out ActivityResolutionCodeAssociationDTO[] activityResolutionCodeAssociations) {
            // No request parameters, so the argument array is empty.
            object[] results = this.Invoke("GetWorkOrderResolutionCodes", new object[0]);
            // The void return makes index 0 the first out parameter, the codes.
            resolutionCodes = ((ResolutionCodeDTO[])(results[0]));
            // Index 1 holds the activity-to-code associations.
            activityResolutionCodeAssociations = ((ActivityResolutionCodeAssociationDTO[])(results[1]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetWorkOrderResolutionCodesAsync() {
            this.GetWorkOrderResolutionCodesAsync(null);
        }
        
        /// <summary>
        /// Non-blocking fetch of both arrays.
        /// </summary>
        public void GetWorkOrderResolutionCodesAsync(object userState) {
            // The delegate is created once.
            if ((this.GetWorkOrderResolutionCodesOperationCompleted == null)) {
                this.GetWorkOrderResolutionCodesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetWorkOrderResolutionCodesOperationCompleted);
            }
            // An empty argument array, as in the blocking call.
            this.InvokeAsync("GetWorkOrderResolutionCodes", new object[0], this.GetWorkOrderResolutionCodesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context on completion.
        /// </summary>
        private void OnGetWorkOrderResolutionCodesOperationCompleted(object arg) {
            // Nothing is raised without a subscriber.
            if ((this.GetWorkOrderResolutionCodesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Both arrays travel in the raw results given to the typed args.
                this.GetWorkOrderResolutionCodesCompleted(this, new GetWorkOrderResolutionCodesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns EmployeeDefaultPayInfo entries for workOrderId with an errorMessage; either may
        /// be null.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetEmployeesWithDefaultPayInfo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EmployeeDefaultPayInfo[] GetEmployeesWithDefaultPayInfo([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string workOrderId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errorMessage) {
            // Three slots: the credentials, then workOrderId.
            object[] results = this.Invoke("GetEmployeesWithDefaultPayInfo", new object[] {
                        user,
                        password,
                        workOrderId});
            // errorMessage is slot 1.
            errorMessage = ((string)(results[1]));
            // The pay-info array from slot 0.
            return ((EmployeeDefaultPayInfo[])(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetEmployeesWithDefaultPayInfoAsync(string user, string password, string workOrderId) {
            this.GetEmployeesWithDefaultPayInfoAsync(user, password, workOrderId, null);
        }
        
        /// <summary>
        /// Non-blocking pay-info fetch.
        /// </summary>
        public void GetEmployeesWithDefaultPayInfoAsync(string user, string password, string workOrderId, object userState) {
            // The callback is cached after the first call.
            if ((this.GetEmployeesWithDefaultPayInfoOperationCompleted == null)) {
                this.GetEmployeesWithDefaultPayInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetEmployeesWithDefaultPayInfoOperationCompleted);
            }
            // The same three slots as the blocking call.
            this.InvokeAsync("GetEmployeesWithDefaultPayInfo", new object[] {
                        user,
                        password,
                        workOrderId}, this.GetEmployeesWithDefaultPayInfoOperationCompleted, userState);
        }
        
        /// <summary>
        /// Posted to the starting context when the fetch ends.
        /// </summary>
        private void OnGetEmployeesWithDefaultPayInfoOperationCompleted(object arg) {
            // Ignored without a subscriber.
            if ((this.GetEmployeesWithDefaultPayInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The array and errorMessage reach the handler through the typed args.
                this.GetEmployeesWithDefaultPayInfoCompleted(this, new GetEmployeesWithDefaultPayInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Updates a labor line identified by laborDetailId with date, time, quantity and comment,
        /// all strings in that order; a single result string comes back.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/UpdateLaborWithComment", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UpdateLaborWithComment([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string laborDetailId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string date, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string time, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string quantity, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string comment) {
            // Seven string slots, so only their order decides which element each value fills; date
            // and time are adjacent and would swap without any error.
            object[] results = this.Invoke("UpdateLaborWithComment", new object[] {
                        user,
                        password,
                        laborDetailId,
                        date,
                        time,
                        quantity,
                        comment});
            // The result string from slot 0.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts the update with a null userState.
        /// </summary>
        public void UpdateLaborWithCommentAsync(string user, string password, string laborDetailId, string date, string time, string quantity, string comment) {
            this.UpdateLaborWithCommentAsync(user, password, laborDetailId, date, time, quantity, comment, null);
        }
        
        /// <summary>
        /// Non-blocking labor update with comment.
        /// </summary>
        public void UpdateLaborWithCommentAsync(string user, string password, string laborDetailId, string date, string time, string quantity, string comment, object userState) {
            // The delegate is created on first use.
            if ((this.UpdateLaborWithCommentOperationCompleted == null)) {
                this.UpdateLaborWithCommentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateLaborWithCommentOperationCompleted);
            }
            // The same seven slots as the blocking call.
            this.InvokeAsync("UpdateLaborWithComment", new object[] {
                        user,
                        password,
                        laborDetailId,
                        date,
                        time,
                        quantity,
                        comment}, this.UpdateLaborWithCommentOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context on completion.
        /// </summary>
        private void OnUpdateLaborWithCommentOperationCompleted(object arg) {
            // Dropped without a subscriber.
            if ((this.UpdateLaborWithCommentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The result and any error come through the typed args.
                this.UpdateLaborWithCommentCompleted(this, new UpdateLaborWithCommentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same update as UpdateLaborWithComment without the comment; its identifier parameter is
        /// named workOrderDetailId, and the element is written under that name.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/UpdateLabor", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UpdateLabor([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string workOrderDetailId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string date, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string time, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string quantity) {
            // Six string slots in parameter order.
            object[] results = this.Invoke("UpdateLabor", new object[] {
                        user,
                        password,
                        workOrderDetailId,
                        date,
                        time,
                        quantity});
            // The result string from slot 0.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts the update with a null userState.
        /// </summary>
        public void UpdateLaborAsync(string user, string password, string workOrderDetailId, string date, string time, string quantity) {
            this.UpdateLaborAsync(user, password, workOrderDetailId, date, time, quantity, null);
        }
        
        /// <summary>
        /// Non-blocking labor update.
        /// </summary>
        public void UpdateLaborAsync(string user, string password, string workOrderDetailId, string date, string time, string quantity, object userState) {
            // The delegate is built once.
            if ((this.UpdateLaborOperationCompleted == null)) {
                this.UpdateLaborOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateLaborOperationCompleted);
            }
            // The same six slots as the blocking call.
            this.InvokeAsync("UpdateLabor", new object[] {
                        user,
                        password,
                        workOrderDetailId,
                        date,
                        time,
                        quantity}, this.UpdateLaborOperationCompleted, userState);
        }
        
        /// <summary>
        /// Posted to the starting context when the update ends.
        /// </summary>
        private void OnUpdateLaborOperationCompleted(object arg) {
            // Ignored without a subscriber.
            if ((this.UpdateLaborCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args carry the result string and any error.
                this.UpdateLaborCompleted(this, new UpdateLaborCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Deletes a detail line by numeric detailId. With detailIdSpecified false no id is
        /// written; a result string and errorMessage come back.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/DeleteDetail", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string DeleteDetail([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, int detailId, [System.Xml.Serialization.XmlIgnoreAttribute()] bool detailIdSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errorMessage) {
            // Four slots: the credentials, then the id and its flag.
            object[] results = this.Invoke("DeleteDetail", new object[] {
                        user,
                        password,
                        detailId,
                        detailIdSpecified});
            // errorMessage is slot 1.
            errorMessage = ((string)(results[1]));
            // The result string from slot 0.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts the delete with a null userState.
        /// </summary>
        public void DeleteDetailAsync(string user, string password, int detailId, bool detailIdSpecified) {
            this.DeleteDetailAsync(user, password, detailId, detailIdSpecified, null);
        }
        
        /// <summary>
        /// Non-blocking detail delete.
        /// </summary>
        public void DeleteDetailAsync(string user, string password, int detailId, bool detailIdSpecified, object userState) {
            // The callback is cached after the first call.
            if ((this.DeleteDetailOperationCompleted == null)) {
                this.DeleteDetailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteDetailOperationCompleted);
            }
            // The same four slots as the blocking call.
            this.InvokeAsync("DeleteDetail", new object[] {
                        user,
                        password,
                        detailId,
                        detailIdSpecified}, this.DeleteDetailOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context on completion.
        /// </summary>
        private void OnDeleteDetailOperationCompleted(object arg) {
            // No subscriber, no event.
            if ((this.DeleteDetailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Handlers get the result and errorMessage inside the typed args.
                this.DeleteDetailCompleted(this, new DeleteDetailCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns AssetCategory entries with an errorMessage; the array and the message may each
        /// be null.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetAssetCategories", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AssetCategory[] GetAssetCategories([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errorMessage) {
            // Only the credentials are sent.
            object[] results = this.Invoke("GetAssetCategories", new object[] {
                        user,
                        password});
            // errorMessage is slot 1.
            errorMessage = ((string)(results[1]));
            // The category array from slot 0.
            return ((AssetCategory[])(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetAssetCategoriesAsync(string user, string password) {
            this.GetAssetCategoriesAsync(user, password, null);
        }
        
        /// <summary>
        /// Non-blocking category fetch.
        /// </summary>
        public void GetAssetCategoriesAsync(string user, string password, object userState) {
            // The delegate is created once.
            if ((this.GetAssetCategoriesOperationCompleted == null)) {
                this.GetAssetCategoriesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAssetCategoriesOperationCompleted);
            }
            // Two slots, matching the blocking call.
            this.InvokeAsync("GetAssetCategories", new object[] {
                        user,
                        password}, this.GetAssetCategoriesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Posted to the starting context when the fetch ends.
        /// </summary>
        private void OnGetAssetCategoriesOperationCompleted(object arg) {
            // Ignored without a subscriber.
            if ((this.GetAssetCategoriesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The categories and errorMessage travel in the raw results.
                this.GetAssetCategoriesCompleted(this, new GetAssetCategoriesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns AssetType entries filtered by assetCategoryCode and departmentCode, with an
        /// errorMessage.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetAssetTypesByCategoryAndDepartment", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AssetType[] GetAssetTypesByCategoryAndDepartment([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string assetCategoryCode, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string departmentCode, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errorMessage) {
            // assetCategoryCode comes before departmentCode, both strings, so their order alone
            // keeps them apart.
            object[] results = this.Invoke("GetAssetTypesByCategoryAndDepartment", new object[] {
                        user,
                        password,
                        assetCategoryCode,
                        departmentCode});
            // errorMessage is slot 1.
            errorMessage = ((string)(results[1]));
            // The asset-type array from slot 0.
            return ((AssetType[])(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetAssetTypesByCategoryAndDepartmentAsync(string user, string password, string assetCategoryCode, string departmentCode) {
            this.GetAssetTypesByCategoryAndDepartmentAsync(user, password, assetCategoryCode, departmentCode, null);
        }
        
        /// <summary>
        /// Non-blocking asset-type fetch.
        /// </summary>
        public void GetAssetTypesByCategoryAndDepartmentAsync(string user, string password, string assetCategoryCode, string departmentCode, object userState) {
            // The delegate is built on first use.
            if ((this.GetAssetTypesByCategoryAndDepartmentOperationCompleted == null)) {
                this.GetAssetTypesByCategoryAndDepartmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAssetTypesByCategoryAndDepartmentOperationCompleted);
            }
            // The same four slots as the blocking call.
            this.InvokeAsync("GetAssetTypesByCategoryAndDepartment", new object[] {
                        user,
                        password,
                        assetCategoryCode,
                        departmentCode}, this.GetAssetTypesByCategoryAndDepartmentOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context on completion.
        /// </summary>
        private void OnGetAssetTypesByCategoryAndDepartmentOperationCompleted(object arg) {
            // Dropped without a subscriber.
            if ((this.GetAssetTypesByCategoryAndDepartmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args wrap the array, errorMessage and any error.
                this.GetAssetTypesByCategoryAndDepartmentCompleted(this, new GetAssetTypesByCategoryAndDepartmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns Asset entries filtered by assetTypeCode and departmentCode, with an
        /// errorMessage.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetAssetsByTypeAndDepartment", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Asset[] GetAssetsByTypeAndDepartment([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string assetTypeCode, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string departmentCode, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errorMessage) {
            // assetTypeCode comes before departmentCode in the request.
            object[] results = this.Invoke("GetAssetsByTypeAndDepartment", new object[] {
                        user,
                        password,
                        assetTypeCode,
                        departmentCode});
            // errorMessage is slot 1.
            errorMessage = ((string)(results[1]));
            // The asset array from slot 0.
            return ((Asset[])(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetAssetsByTypeAndDepartmentAsync(string user, string password, string assetTypeCode, string departmentCode) {
            this.GetAssetsByTypeAndDepartmentAsync(user, password, assetTypeCode, departmentCode, null);
        }
        
        /// <summary>
        /// Non-blocking asset fetch by type and department.
        /// </summary>
        public void GetAssetsByTypeAndDepartmentAsync(string user, string password, string assetTypeCode, string departmentCode, object userState) {
            // The delegate is created once.
            if ((this.GetAssetsByTypeAndDepartmentOperationCompleted == null)) {
                this.GetAssetsByTypeAndDepartmentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAssetsByTypeAndDepartmentOperationCompleted);
            }
            // The same four slots as the blocking call.
            this.InvokeAsync("GetAssetsByTypeAndDepartment", new object[] {
                        user,
                        password,
                        assetTypeCode,
                        departmentCode}, this.GetAssetsByTypeAndDepartmentOperationCompleted, userState);
        }
        
        /// <summary>
        /// Posted to the starting context when the fetch ends.
        /// </summary>
        private void OnGetAssetsByTypeAndDepartmentOperationCompleted(object arg) {
            // Ignored without a subscriber.
            if ((this.GetAssetsByTypeAndDepartmentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The assets and errorMessage arrive through the typed args.
                this.GetAssetsByTypeAndDepartmentCompleted(this, new GetAssetsByTypeAndDepartmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Searches assets by searchString, one page at a time. requireExactAssetCodeMatch,
        /// pageNumber and rowsPerPage are each written only when their Specified flag is true.
        /// Besides the page of Asset entries, the reply carries errorMessage and a total count of
        /// matching rows, which also has a presence flag.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetAssets", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Asset[] GetAssets([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string searchString, bool requireExactAssetCodeMatch, [System.Xml.Serialization.XmlIgnoreAttribute()] bool requireExactAssetCodeMatchSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string sortField, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string sortDirection, int pageNumber, [System.Xml.Serialization.XmlIgnoreAttribute()] bool pageNumberSpecified, int rowsPerPage, [System.Xml.Serialization.XmlIgnoreAttribute()] bool rowsPerPageSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errorMessage, out int totalMatchingRowsOnServer, [System.Xml.Serialization.XmlIgnoreAttribute()] out bool totalMatchingRowsOnServerSpecified) {
            // Eleven slots in parameter order, every flag right after its value; sortField and
            // sortDirection are adjacent strings.
            object[] results = this.Invoke("GetAssets", new object[] {
                        user,
                        password,
                        searchString,
                        requireExactAssetCodeMatch,
                        requireExactAssetCodeMatchSpecified,
                        sortField,
                        sortDirection,
                        pageNumber,
                        pageNumberSpecified,
                        rowsPerPage,
                        rowsPerPageSpecified});
            // Slot 1 is errorMessage, the first out value after the return.
            errorMessage = ((string)(results[1]));
            // Slot 2 is the total row count. With 120 matching rows and 25 rows per page, a caller
            // needs ceil(120 / 25) = 5 pages to see every row.
            totalMatchingRowsOnServer = ((int)(results[2]));
            // Slot 3 tells whether the total was present in the reply; when it is false,
            // totalMatchingRowsOnServer is just the default 0.
            totalMatchingRowsOnServerSpecified = ((bool)(results[3]));
            // The current page of assets from slot 0, possibly null.
            return ((Asset[])(results[0]));
        }
        
        /// <summary>
        /// Starts the search with a null userState.
        /// </summary>
        public void GetAssetsAsync(string user, string password, string searchString, bool requireExactAssetCodeMatch, bool requireExactAssetCodeMatchSpecified, string sortField, string sortDirection, int pageNumber, bool pageNumberSpecified, int rowsPerPage, bool rowsPerPageSpecified) {
            this.GetAssetsAsync(user, password, searchString, requireExactAssetCodeMatch, requireExactAssetCodeMatchSpecified, sortField, sortDirection, pageNumber, pageNumberSpecified, rowsPerPage, rowsPerPageSpecified, null);
        }
        
        /// <summary>
        /// Non-blocking search; the page, errorMessage, total and its flag all arrive inside the
        /// typed completion args.
        /// </summary>
        public void GetAssetsAsync(string user, string password, string searchString, bool requireExactAssetCodeMatch, bool requireExactAssetCodeMatchSpecified, string sortField, string sortDirection, int pageNumber, bool pageNumberSpecified, int rowsPerPage, bool rowsPerPageSpecified, object userState) {
            // The delegate is built once.
            if ((this.GetAssetsOperationCompleted == null)) {
                this.GetAssetsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAssetsOperationCompleted);
            }
            // The same eleven slots as the blocking call.
            this.InvokeAsync("GetAssets", new object[] {
                        user,
                        password,
                        searchString,
                        requireExactAssetCodeMatch,
                        requireExactAssetCodeMatchSpecified,
                        sortField,
                        sortDirection,
                        pageNumber,
                        pageNumberSpecified,
                        rowsPerPage,
                        rowsPerPageSpecified}, this.GetAssetsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context on completion.
        /// </summary>
        private void OnGetAssetsOperationCompleted(object arg) {
            // Ignored without a subscriber.
            if ((this.GetAssetsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The four result values sit in the raw results, in the same order as the blocking
                // method reads them.
                this.GetAssetsCompleted(this, new GetAssetsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns UBMeterDTO entries, read in the data-contract namespace, with an errorMessage.
        /// testMethodExistsOnly is written only when its Specified flag is true.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.Work" +
            "OrderModel")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetUBAvailableMeters", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UBMeterDTO[] GetUBAvailableMeters([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, bool testMethodExistsOnly, [System.Xml.Serialization.XmlIgnoreAttribute()] bool testMethodExistsOnlySpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errorMessage) {
            // Four slots: the credentials, then testMethodExistsOnly and its flag.
            object[] results = this.Invoke("GetUBAvailableMeters", new object[] {
                        user,
                        password,
                        testMethodExistsOnly,
                        testMethodExistsOnlySpecified});
            // errorMessage is slot 1.
            errorMessage = ((string)(results[1]));
            // The meter array from slot 0, possibly null.
            return ((UBMeterDTO[])(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetUBAvailableMetersAsync(string user, string password, bool testMethodExistsOnly, bool testMethodExistsOnlySpecified) {
            this.GetUBAvailableMetersAsync(user, password, testMethodExistsOnly, testMethodExistsOnlySpecified, null);
        }
        
        /// <summary>
        /// Non-blocking meter fetch.
        /// </summary>
        public void GetUBAvailableMetersAsync(string user, string password, bool testMethodExistsOnly, bool testMethodExistsOnlySpecified, object userState) {
            // The delegate is created on first use.
            if ((this.GetUBAvailableMetersOperationCompleted == null)) {
                this.GetUBAvailableMetersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUBAvailableMetersOperationCompleted);
            }
            // The same four slots as the blocking call.
            this.InvokeAsync("GetUBAvailableMeters", new object[] {
                        user,
                        password,
                        testMethodExistsOnly,
                        testMethodExistsOnlySpecified}, this.GetUBAvailableMetersOperationCompleted, userState);
        }
        
        /// <summary>
        /// Posted to the starting context when the fetch ends.
        /// </summary>
        private void OnGetUBAvailableMetersOperationCompleted(object arg) {
            // Dropped without a subscriber.
            if ((this.GetUBAvailableMetersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The meters and errorMessage travel in the raw results.
                this.GetUBAvailableMetersCompleted(this, new GetUBAvailableMetersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns string-to-string pairs whose item elements are named KeyValueOfstringstring in
        /// the serialization arrays namespace, with an errorMessage. The input shape,
        /// testMethodExistsOnly and its flag, is the same as GetUBAvailableMeters.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("KeyValueOfstringstring", Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays", IsNullable=false)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetUBMeterReasons", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ArrayOfKeyValueOfstringstringKeyValueOfstringstring[] GetUBMeterReasons([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, bool testMethodExistsOnly, [System.Xml.Serialization.XmlIgnoreAttribute()] bool testMethodExistsOnlySpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errorMessage) {
            // Four slots; testMethodExistsOnly is omitted from the request when its flag is false.
            object[] results = this.Invoke("GetUBMeterReasons", new object[] {
                        user,
                        password,
                        testMethodExistsOnly,
                        testMethodExistsOnlySpecified});
            // errorMessage is slot 1.
            errorMessage = ((string)(results[1]));
            // The pair array from slot 0; repeated keys, if any, are kept as separate entries.
            return ((ArrayOfKeyValueOfstringstringKeyValueOfstringstring[])(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetUBMeterReasonsAsync(string user, string password, bool testMethodExistsOnly, bool testMethodExistsOnlySpecified) {
            this.GetUBMeterReasonsAsync(user, password, testMethodExistsOnly, testMethodExistsOnlySpecified, null);
        }
        
        /// <summary>
        /// Non-blocking fetch of the pairs.
        /// </summary>
        public void GetUBMeterReasonsAsync(string user, string password, bool testMethodExistsOnly, bool testMethodExistsOnlySpecified, object userState) {
            // The callback is cached after the first call.
            if ((this.GetUBMeterReasonsOperationCompleted == null)) {
                this.GetUBMeterReasonsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUBMeterReasonsOperationCompleted);
            }
            // The same four slots as the blocking call.
            this.InvokeAsync("GetUBMeterReasons", new object[] {
                        user,
                        password,
                        testMethodExistsOnly,
                        testMethodExistsOnlySpecified}, this.GetUBMeterReasonsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context on completion.
        /// </summary>
        private void OnGetUBMeterReasonsOperationCompleted(object arg) {
            // Ignored without a subscriber.
            if ((this.GetUBMeterReasonsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The pairs and errorMessage reach the handler through the typed args.
                this.GetUBMeterReasonsCompleted(this, new GetUBMeterReasonsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same pair shape and inputs as GetUBMeterReasons, under a different operation name and
        /// SOAP action.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("KeyValueOfstringstring", Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays", IsNullable=false)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetUBWorkOrderReasons", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ArrayOfKeyValueOfstringstringKeyValueOfstringstring[] GetUBWorkOrderReasons([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, bool testMethodExistsOnly, [System.Xml.Serialization.XmlIgnoreAttribute()] bool testMethodExistsOnlySpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errorMessage) {
            // Four slots in the usual order: credentials, value, flag.
            object[] results = this.Invoke("GetUBWorkOrderReasons", new object[] {
                        user,
                        password,
                        testMethodExistsOnly,
                        testMethodExistsOnlySpecified});
            // errorMessage is slot 1.
            errorMessage = ((string)(results[1]));
            // The pair array from slot 0.
            return ((ArrayOfKeyValueOfstringstringKeyValueOfstringstring[])(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetUBWorkOrderReasonsAsync(string user, string password, bool testMethodExistsOnly, bool testMethodExistsOnlySpecified) {
            this.GetUBWorkOrderReasonsAsync(user, password, testMethodExistsOnly, testMethodExistsOnlySpecified, null);
        }
        
        /// <summary>
        /// Non-blocking fetch.
        /// </summary>
        public void GetUBWorkOrderReasonsAsync(string user, string password, bool testMethodExistsOnly, bool testMethodExistsOnlySpecified, object userState) {
            // The delegate is created once.
            if ((this.GetUBWorkOrderReasonsOperationCompleted == null)) {
                this.GetUBWorkOrderReasonsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUBWorkOrderReasonsOperationCompleted);
            }
            // The same four slots as the blocking call.
            this.InvokeAsync("GetUBWorkOrderReasons", new object[] {
                        user,
                        password,
                        testMethodExistsOnly,
                        testMethodExistsOnlySpecified}, this.GetUBWorkOrderReasonsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Posted to the starting context when the fetch ends.
        /// </summary>
        private void OnGetUBWorkOrderReasonsOperationCompleted(object arg) {
            // No subscriber, no event.
            if ((this.GetUBWorkOrderReasonsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args wrap the raw results and any error.
                this.GetUBWorkOrderReasonsCompleted(this, new GetUBWorkOrderReasonsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Another string-to-string pair list with the same inputs and error output as the other UB
        /// pair lookups.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("KeyValueOfstringstring", Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays", IsNullable=false)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetUBMeterReadCodes", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ArrayOfKeyValueOfstringstringKeyValueOfstringstring[] GetUBMeterReadCodes([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, bool testMethodExistsOnly, [System.Xml.Serialization.XmlIgnoreAttribute()] bool testMethodExistsOnlySpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errorMessage) {
            // Four slots; testMethodExistsOnly only reaches the service when its flag is true.
            object[] results = this.Invoke("GetUBMeterReadCodes", new object[] {
                        user,
                        password,
                        testMethodExistsOnly,
                        testMethodExistsOnlySpecified});
            // errorMessage is slot 1.
            errorMessage = ((string)(results[1]));
            // The pair array from slot 0, possibly null.
            return ((ArrayOfKeyValueOfstringstringKeyValueOfstringstring[])(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetUBMeterReadCodesAsync(string user, string password, bool testMethodExistsOnly, bool testMethodExistsOnlySpecified) {
            this.GetUBMeterReadCodesAsync(user, password, testMethodExistsOnly, testMethodExistsOnlySpecified, null);
        }
        
        /// <summary>
        /// Non-blocking fetch.
        /// </summary>
        public void GetUBMeterReadCodesAsync(string user, string password, bool testMethodExistsOnly, bool testMethodExistsOnlySpecified, object userState) {
            // The delegate is built on first use.
            if ((this.GetUBMeterReadCodesOperationCompleted == null)) {
                this.GetUBMeterReadCodesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUBMeterReadCodesOperationCompleted);
            }
            // The same four slots as the blocking call.
            this.InvokeAsync("GetUBMeterReadCodes", new object[] {
                        user,
                        password,
                        testMethodExistsOnly,
                        testMethodExistsOnlySpecified}, this.GetUBMeterReadCodesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context on completion.
        /// </summary>
        private void OnGetUBMeterReadCodesOperationCompleted(object arg) {
            // Ignored without a subscriber.
            if ((this.GetUBMeterReadCodesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The pairs and errorMessage travel in the raw results.
                this.GetUBMeterReadCodesCompleted(this, new GetUBMeterReadCodesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// String-to-string pair list with the same request and reply shape as the other UB pair
        /// lookups.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("KeyValueOfstringstring", Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays", IsNullable=false)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetUBMeterStatuses", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ArrayOfKeyValueOfstringstringKeyValueOfstringstring[] GetUBMeterStatuses([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, bool testMethodExistsOnly, [System.Xml.Serialization.XmlIgnoreAttribute()] bool testMethodExistsOnlySpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errorMessage) {
            // Four slots: credentials, value, flag.
            object[] results = this.Invoke("GetUBMeterStatuses", new object[] {
                        user,
                        password,
                        testMethodExistsOnly,
                        testMethodExistsOnlySpecified});
            // errorMessage is slot 1.
            errorMessage = ((string)(results[1]));
            // The pair array from slot 0.
            return ((ArrayOfKeyValueOfstringstringKeyValueOfstringstring[])(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetUBMeterStatusesAsync(string user, string password, bool testMethodExistsOnly, bool testMethodExistsOnlySpecified) {
            this.GetUBMeterStatusesAsync(user, password, testMethodExistsOnly, testMethodExistsOnlySpecified, null);
        }
        
        /// <summary>
        /// Non-blocking fetch.
        /// </summary>
        public void GetUBMeterStatusesAsync(string user, string password, bool testMethodExistsOnly, bool testMethodExistsOnlySpecified, object userState) {
            // The delegate is created once.
            if ((this.GetUBMeterStatusesOperationCompleted == null)) {
                this.GetUBMeterStatusesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUBMeterStatusesOperationCompleted);
            }
            // The same four slots as the blocking call.
            this.InvokeAsync("GetUBMeterStatuses", new object[] {
                        user,
                        password,
                        testMethodExistsOnly,
                        testMethodExistsOnlySpecified}, this.GetUBMeterStatusesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Posted to the starting context when the fetch ends.
        /// </summary>
        private void OnGetUBMeterStatusesOperationCompleted(object arg) {
            // Dropped without a subscriber.
            if ((this.GetUBMeterStatusesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args carry the pairs, errorMessage and any error.
                this.GetUBMeterStatusesCompleted(this, new GetUBMeterStatusesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The last of the UB string-to-string pair lookups; same inputs, same outputs, its own
        /// operation name.
        /// </summary>
        [return: System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("KeyValueOfstringstring", Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays", IsNullable=false)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/GetUBServiceMeterStatuses", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ArrayOfKeyValueOfstringstringKeyValueOfstringstring[] GetUBServiceMeterStatuses([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, bool testMethodExistsOnly, [System.Xml.Serialization.XmlIgnoreAttribute()] bool testMethodExistsOnlySpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string errorMessage) {
            // Four slots in the same order as its sibling lookups.
            object[] results = this.Invoke("GetUBServiceMeterStatuses", new object[] {
                        user,
                        password,
                        testMethodExistsOnly,
                        testMethodExistsOnlySpecified});
            // errorMessage is slot 1.
            errorMessage = ((string)(results[1]));
            // The pair array from slot 0.
            return ((ArrayOfKeyValueOfstringstringKeyValueOfstringstring[])(results[0]));
        }
        
        /// <summary>
        /// Starts the fetch with a null userState.
        /// </summary>
        public void GetUBServiceMeterStatusesAsync(string user, string password, bool testMethodExistsOnly, bool testMethodExistsOnlySpecified) {
            this.GetUBServiceMeterStatusesAsync(user, password, testMethodExistsOnly, testMethodExistsOnlySpecified, null);
        }
        
        /// <summary>
        /// Non-blocking fetch.
        /// </summary>
        public void GetUBServiceMeterStatusesAsync(string user, string password, bool testMethodExistsOnly, bool testMethodExistsOnlySpecified, object userState) {
            // The callback is cached after the first call.
            if ((this.GetUBServiceMeterStatusesOperationCompleted == null)) {
                this.GetUBServiceMeterStatusesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUBServiceMeterStatusesOperationCompleted);
            }
            // The same four slots as the blocking call.
            this.InvokeAsync("GetUBServiceMeterStatuses", new object[] {
                        user,
                        password,
                        testMethodExistsOnly,
                        testMethodExistsOnlySpecified}, this.GetUBServiceMeterStatusesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context on completion.
        /// </summary>
        private void OnGetUBServiceMeterStatusesOperationCompleted(object arg) {
            // Ignored without a subscriber.
            if ((this.GetUBServiceMeterStatusesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The pairs and errorMessage reach the handler through the typed args.
                this.GetUBServiceMeterStatusesCompleted(this, new GetUBServiceMeterStatusesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Stores a text note on a work order. Here workOrderId is an int with a Specified flag,
        /// unlike the string workOrderId of the attachment operations, so with the flag false the
        /// request names no work order at all.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/UpdateWorkOrderUBNote", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UpdateWorkOrderUBNote([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, int workOrderId, [System.Xml.Serialization.XmlIgnoreAttribute()] bool workOrderIdSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string text) {
            // Five slots: the credentials, the id and its flag, then text.
            object[] results = this.Invoke("UpdateWorkOrderUBNote", new object[] {
                        user,
                        password,
                        workOrderId,
                        workOrderIdSpecified,
                        text});
            // The single result string from slot 0.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts the update with a null userState.
        /// </summary>
        public void UpdateWorkOrderUBNoteAsync(string user, string password, int workOrderId, bool workOrderIdSpecified, string text) {
            this.UpdateWorkOrderUBNoteAsync(user, password, workOrderId, workOrderIdSpecified, text, null);
        }
        
        /// <summary>
        /// Non-blocking note update.
        /// </summary>
        public void UpdateWorkOrderUBNoteAsync(string user, string password, int workOrderId, bool workOrderIdSpecified, string text, object userState) {
            // The delegate is created on first use.
            if ((this.UpdateWorkOrderUBNoteOperationCompleted == null)) {
                this.UpdateWorkOrderUBNoteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateWorkOrderUBNoteOperationCompleted);
            }
            // The same five slots as the blocking call.
            this.InvokeAsync("UpdateWorkOrderUBNote", new object[] {
                        user,
                        password,
                        workOrderId,
                        workOrderIdSpecified,
                        text}, this.UpdateWorkOrderUBNoteOperationCompleted, userState);
        }
        
        /// <summary>
        /// Posted to the starting context when the update ends.
        /// </summary>
        private void OnUpdateWorkOrderUBNoteOperationCompleted(object arg) {
            // Ignored without a subscriber.
            if ((this.UpdateWorkOrderUBNoteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The result string and any error come through the typed args.
                this.UpdateWorkOrderUBNoteCompleted(this, new UpdateWorkOrderUBNoteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Writes four separate comment strings for an int workOrderId, which is only sent when
        /// workOrderIdSpecified is true. A null comment is written as a nil element, not left out.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/UpdateWorkOrderUBComments", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UpdateWorkOrderUBComments([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, int workOrderId, [System.Xml.Serialization.XmlIgnoreAttribute()] bool workOrderIdSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string comment1, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string comment2, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string comment3, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string comment4) {
            // Eight slots; comment1 to comment4 are four strings in a row, so only their order
            // decides which element each value fills.
            object[] results = this.Invoke("UpdateWorkOrderUBComments", new object[] {
                        user,
                        password,
                        workOrderId,
                        workOrderIdSpecified,
                        comment1,
                        comment2,
                        comment3,
                        comment4});
            // The single result string from slot 0.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts the update with a null userState.
        /// </summary>
        public void UpdateWorkOrderUBCommentsAsync(string user, string password, int workOrderId, bool workOrderIdSpecified, string comment1, string comment2, string comment3, string comment4) {
            this.UpdateWorkOrderUBCommentsAsync(user, password, workOrderId, workOrderIdSpecified, comment1, comment2, comment3, comment4, null);
        }
        
        /// <summary>
        /// Non-blocking comments update.
        /// </summary>
        public void UpdateWorkOrderUBCommentsAsync(string user, string password, int workOrderId, bool workOrderIdSpecified, string comment1, string comment2, string comment3, string comment4, object userState) {
            // The delegate is built once.
            if ((this.UpdateWorkOrderUBCommentsOperationCompleted == null)) {
                this.UpdateWorkOrderUBCommentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateWorkOrderUBCommentsOperationCompleted);
            }
            // The same eight slots as the blocking call.
            this.InvokeAsync("UpdateWorkOrderUBComments", new object[] {
                        user,
                        password,
                        workOrderId,
                        workOrderIdSpecified,
                        comment1,
                        comment2,
                        comment3,
                        comment4}, this.UpdateWorkOrderUBCommentsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context on completion.
        /// </summary>
        private void OnUpdateWorkOrderUBCommentsOperationCompleted(object arg) {
            // No subscriber, no event.
            if ((this.UpdateWorkOrderUBCommentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The typed args wrap the result string and any error.
                this.UpdateWorkOrderUBCommentsCompleted(this, new UpdateWorkOrderUBCommentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Submits a UB work order with structured data: a ubWorkOrderTypeCode, one
        /// UBWorkOrderCompletionInfoDTO and an array of UBWorkOrderServiceInfoDTO, whose items are
        /// written in the data-contract namespace. A nil completionInfo or serviceInfos is sent as
        /// a nil element. The reply has three parts: a result string, an error string and an array
        /// of UBWorkOrderCompletionErrorDTO, each of which may be null.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/UpdateUBWorkOrder", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UpdateUBWorkOrder([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string user, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, int workOrderId, [System.Xml.Serialization.XmlIgnoreAttribute()] bool workOrderIdSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string ubWorkOrderTypeCode, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] UBWorkOrderCompletionInfoDTO completionInfo, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.Work" +
            "OrderModel")] UBWorkOrderServiceInfoDTO[] serviceInfos, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string error, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.Work" +
            "OrderModel")] out UBWorkOrderCompletionErrorDTO[] ubWorkOrderCompletionErrors) {
            // Seven slots: the credentials, the int id and its flag, the type code, then the
            // completion object and the service array, which the XmlSerializer writes as nested
            // elements.
            object[] results = this.Invoke("UpdateUBWorkOrder", new object[] {
                        user,
                        password,
                        workOrderId,
                        workOrderIdSpecified,
                        ubWorkOrderTypeCode,
                        completionInfo,
                        serviceInfos});
            // Slot 1 is error, the first out value.
            error = ((string)(results[1]));
            // Slot 2 holds the completion error array, read in the data-contract namespace; a null
            // here only means the element was nil or absent.
            ubWorkOrderCompletionErrors = ((UBWorkOrderCompletionErrorDTO[])(results[2]));
            // The result string from slot 0, assigned after both out values.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts the submission with a null userState.
        /// </summary>
        public void UpdateUBWorkOrderAsync(string user, string password, int workOrderId, bool workOrderIdSpecified, string ubWorkOrderTypeCode, UBWorkOrderCompletionInfoDTO completionInfo, UBWorkOrderServiceInfoDTO[] serviceInfos) {
            this.UpdateUBWorkOrderAsync(user, password, workOrderId, workOrderIdSpecified, ubWorkOrderTypeCode, completionInfo, serviceInfos, null);
        }
        
        /// <summary>
        /// Non-blocking submission; the result string, error and completion error array all arrive
        /// in UpdateUBWorkOrderCompletedEventArgs.
        /// </summary>
        public void UpdateUBWorkOrderAsync(string user, string password, int workOrderId, bool workOrderIdSpecified, string ubWorkOrderTypeCode, UBWorkOrderCompletionInfoDTO completionInfo, UBWorkOrderServiceInfoDTO[] serviceInfos, object userState) {
            // The callback is created on the first asynchronous submission.
            if ((this.UpdateUBWorkOrderOperationCompleted == null)) {
                this.UpdateUBWorkOrderOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateUBWorkOrderOperationCompleted);
            }
            // The same seven slots as the blocking call, objects included.
            this.InvokeAsync("UpdateUBWorkOrder", new object[] {
                        user,
                        password,
                        workOrderId,
                        workOrderIdSpecified,
                        ubWorkOrderTypeCode,
                        completionInfo,
                        serviceInfos}, this.UpdateUBWorkOrderOperationCompleted, userState);
        }
        
        /// <summary>
        /// Posted to the starting context when the submission ends.
        /// </summary>
        private void OnUpdateUBWorkOrderOperationCompleted(object arg) {
            // Ignored without a subscriber.
            if ((this.UpdateUBWorkOrderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Handlers check Error and Cancelled before reading the three result values from
                // the typed args.
                this.UpdateUBWorkOrderCompleted(this, new UpdateUBWorkOrderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
