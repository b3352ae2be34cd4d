/*
 * Sends work-order creation requests to a SOAP service through the SoapHttpClientProtocol base
 * class. There are five request shapes: basic fields plus an asset, a reason code, an address with
 * contacts, custom data, and an explicit assignee. Each operation has a blocking method that calls
 * Invoke and unpacks the reply, two Async overloads that start InvokeAsync, and a private handler
 * that turns the base class's InvokeCompletedEventArgs into that operation's own event args and
 * raises its Completed event. The async path relies on a callback field for each operation,
 * created on first use and reused, and on the Completed event being subscribed before the reply
 * arrives. Every reply is read by position: slot 0 is the returned string, then woNumber, woID and
 * woIDSpecified.
 */
namespace FieldSheet.Droid.GalrotiaMobileWorkOrderService {
    
    
    public partial class WorkOrderService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Completion callback for the AddWorkOrder operation. The base class passes the finished
        /// call in as an object, and this method re-raises it as typed
        /// AddWorkOrderCompletedEventArgs with this proxy as sender, so one handler can tell proxy
        /// instances apart.
        /// </summary>
        private void OnAddWorkOrderOperationCompleted(object arg) {
            // With no subscriber the reply is dropped here, including any Error it carries, so
            // handlers must be attached before the async call starts or the outcome is lost.
            if ((this.AddWorkOrderCompleted != null)) {
                // The cast holds because the base class hands every SendOrPostCallback registered
                // through InvokeAsync an InvokeCompletedEventArgs instance.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are passed through unchanged; the typed
                // args are what exposes the reply values to the caller.
                this.AddWorkOrderCompleted(this, new AddWorkOrderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The first argument is the SOAPAction value sent with the request and must match what the
        /// service expects. Wrapped style makes every serialized parameter a child of one request
        /// element named after the method in the tempuri namespace. Literal use writes them as
        /// plain schema XML without SOAP encoding. IsNullable=true on the string parameters sends a
        /// null as an xsi:nil element instead of leaving it out.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/AddWorkOrderWithAsset", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AddWorkOrderWithAsset([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string username, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string woType, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string description, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string activity, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string requestingDept, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string servicingDept, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string startDate, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string endDate, bool assignToUser, [System.Xml.Serialization.XmlIgnoreAttribute()] bool assignToUserSpecified, int assetId, [System.Xml.Serialization.XmlIgnoreAttribute()] bool assetIdSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string woNumber, out int woID, [System.Xml.Serialization.XmlIgnoreAttribute()] out bool woIDSpecified) {
            // Blocks until the reply arrives, and SOAP faults surface as exceptions from Invoke.
            // The array must follow the declared parameter list exactly, Specified flags included,
            // because the base class binds slots to parameters by position. The XmlIgnore flags
            // are not sent themselves; a false flag only suppresses its partner, so assetId 0 with
            // assetIdSpecified false sends no assetId element at all.
            object[] results = this.Invoke("AddWorkOrderWithAsset", new object[] {
                        username,
                        password,
                        woType,
                        description,
                        activity,
                        requestingDept,
                        servicingDept,
                        startDate,
                        endDate,
                        assignToUser,
                        assignToUserSpecified,
                        assetId,
                        assetIdSpecified});
            // Slot 0 holds the return value and the out parameters follow in declared order. For a
            // reply unpacked as {"ok", "WO-7", 42, true}, woNumber becomes "WO-7", woID 42 and
            // woIDSpecified true.
            woNumber = ((string)(results[1]));
            // This is an unboxing cast, so the slot must hold an int. woID alone cannot show
            // whether the service returned a value or left it out, because both can read as 0.
            woID = ((int)(results[2]));
            // The flag that settles the ambiguity in woID: false means the reply carried no woID
            // element, so callers should check it before trusting the id.
            woIDSpecified = ((bool)(results[3]));
            // The return string is taken from slot 0 even though it is assigned last; its content
            // is defined by the service and returned untouched.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts AddWorkOrderWithAsset without a state object and returns at once; the work-order
        /// number and id reach the caller only through AddWorkOrderWithAssetCompleted.
        /// </summary>
        public void AddWorkOrderWithAssetAsync(string username, string password, string woType, string description, string activity, string requestingDept, string servicingDept, string startDate, string endDate, bool assignToUser, bool assignToUserSpecified, int assetId, bool assetIdSpecified) {
            // Forwarding with null userState means the completed event carries no token to match
            // it to this particular call when several run at once.
            this.AddWorkOrderWithAssetAsync(username, password, woType, description, activity, requestingDept, servicingDept, startDate, endDate, assignToUser, assignToUserSpecified, assetId, assetIdSpecified, null);
        }
        
        /// <summary>
        /// Non-blocking counterpart of AddWorkOrderWithAsset with no out parameters. userState
        /// comes back unchanged in the completed event args, letting the caller pair replies with
        /// requests.
        /// </summary>
        public void AddWorkOrderWithAssetAsync(string username, string password, string woType, string description, string activity, string requestingDept, string servicingDept, string startDate, string endDate, bool assignToUser, bool assignToUserSpecified, int assetId, bool assetIdSpecified, object userState) {
            // The callback is created once per proxy instance and kept in this field. Later calls
            // reuse the same delegate instead of allocating a new one.
            if ((this.AddWorkOrderWithAssetOperationCompleted == null)) {
                // The delegate points at the private handler below; this wiring is the only route
                // by which that handler is reached.
                this.AddWorkOrderWithAssetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddWorkOrderWithAssetOperationCompleted);
            }
            // Sends the same 13-element array as the blocking method, in the same order. The
            // callback is posted through the synchronization context captured when the call
            // starts, so on a UI thread the completed event is raised on that thread.
            this.InvokeAsync("AddWorkOrderWithAsset", new object[] {
                        username,
                        password,
                        woType,
                        description,
                        activity,
                        requestingDept,
                        servicingDept,
                        startDate,
                        endDate,
                        assignToUser,
                        assignToUserSpecified,
                        assetId,
                        assetIdSpecified}, this.AddWorkOrderWithAssetOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion callback for AddWorkOrderWithAsset, reached only through the cached delegate.
        /// It wraps the untyped reply in AddWorkOrderWithAssetCompletedEventArgs.
        /// </summary>
        private void OnAddWorkOrderWithAssetOperationCompleted(object arg) {
            // As with the other handlers, the call's result and error are discarded when nothing
            // is subscribed to AddWorkOrderWithAssetCompleted.
            if ((this.AddWorkOrderWithAssetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddWorkOrderWithAssetCompleted(this, new AddWorkOrderWithAssetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same action, namespace and wrapping rules as AddWorkOrderWithAsset. This operation takes
        /// those 13 leading parameters plus ubReasonCode, a nullable string, at the end, and
        /// returns the same four-slot reply.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/AddWorkOrderWithUBReason", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AddWorkOrderWithUBReason([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string username, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string woType, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string description, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string activity, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string requestingDept, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string servicingDept, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string startDate, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string endDate, bool assignToUser, [System.Xml.Serialization.XmlIgnoreAttribute()] bool assignToUserSpecified, int assetId, [System.Xml.Serialization.XmlIgnoreAttribute()] bool assetIdSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string ubReasonCode, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string woNumber, out int woID, [System.Xml.Serialization.XmlIgnoreAttribute()] out bool woIDSpecified) {
            // 14 entries: the AddWorkOrderWithAsset sequence followed by ubReasonCode. Because
            // binding is by position, adding a parameter means changing this array, the async
            // array and both Async signatures together. A mismatch compiles but sends values in
            // the wrong elements.
            object[] results = this.Invoke("AddWorkOrderWithUBReason", new object[] {
                        username,
                        password,
                        woType,
                        description,
                        activity,
                        requestingDept,
                        servicingDept,
                        startDate,
                        endDate,
                        assignToUser,
                        assignToUserSpecified,
                        assetId,
                        assetIdSpecified,
                        ubReasonCode});
            // Unpacked exactly as in AddWorkOrderWithAsset: return string at 0, then woNumber,
            // woID and woIDSpecified.
            woNumber = ((string)(results[1]));
            woID = ((int)(results[2]));
            woIDSpecified = ((bool)(results[3]));
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Entry point for AddWorkOrderWithUBReason with no state object; forwards to the overload
        /// below with userState set to null.
        /// </summary>
        public void AddWorkOrderWithUBReasonAsync(string username, string password, string woType, string description, string activity, string requestingDept, string servicingDept, string startDate, string endDate, bool assignToUser, bool assignToUserSpecified, int assetId, bool assetIdSpecified, string ubReasonCode) {
            this.AddWorkOrderWithUBReasonAsync(username, password, woType, description, activity, requestingDept, servicingDept, startDate, endDate, assignToUser, assignToUserSpecified, assetId, assetIdSpecified, ubReasonCode, null);
        }
        
        /// <summary>
        /// Unlike the blocking version there are no out parameters. woNumber, woID and
        /// woIDSpecified reach the caller only through AddWorkOrderWithUBReasonCompletedEventArgs.
        /// </summary>
        public void AddWorkOrderWithUBReasonAsync(string username, string password, string woType, string description, string activity, string requestingDept, string servicingDept, string startDate, string endDate, bool assignToUser, bool assignToUserSpecified, int assetId, bool assetIdSpecified, string ubReasonCode, object userState) {
            // The cached delegate belongs to this operation alone, so each Add operation keeps its
            // own callback and completion path.
            if ((this.AddWorkOrderWithUBReasonOperationCompleted == null)) {
                this.AddWorkOrderWithUBReasonOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddWorkOrderWithUBReasonOperationCompleted);
            }
            // The order must stay identical to the blocking method's array, with ubReasonCode
            // last, or values land in the wrong request elements without any compile-time error.
            this.InvokeAsync("AddWorkOrderWithUBReason", new object[] {
                        username,
                        password,
                        woType,
                        description,
                        activity,
                        requestingDept,
                        servicingDept,
                        startDate,
                        endDate,
                        assignToUser,
                        assignToUserSpecified,
                        assetId,
                        assetIdSpecified,
                        ubReasonCode}, this.AddWorkOrderWithUBReasonOperationCompleted, userState);
        }
        
        /// <summary>
        /// Routes the finished AddWorkOrderWithUBReason call to its own event. Replies from other
        /// operations do not come here, because each InvokeAsync call names its own callback.
        /// </summary>
        private void OnAddWorkOrderWithUBReasonOperationCompleted(object arg) {
            if ((this.AddWorkOrderWithUBReasonCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddWorkOrderWithUBReasonCompleted(this, new AddWorkOrderWithUBReasonCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Extends the reason-code request with location and contacts. Two leading flags,
        /// testMethodExists and its Specified partner, come first. After the earlier fields come
        /// six address strings, latitude and longitude each with a Specified flag, and a ContactDTO
        /// array. The array is written as one wrapper element whose items use their own XML
        /// namespace, separate from the tempuri request namespace.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/AddWorkOrderWithAddressAndContact", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AddWorkOrderWithAddressAndContact(bool testMethodExists, [System.Xml.Serialization.XmlIgnoreAttribute()] bool testMethodExistsSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string username, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string password, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string woType, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string description, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string activity, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string requestingDept, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string servicingDept, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string startDate, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string endDate, bool assignToUser, [System.Xml.Serialization.XmlIgnoreAttribute()] bool assignToUserSpecified, int assetId, [System.Xml.Serialization.XmlIgnoreAttribute()] bool assetIdSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string ubReasonCode, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string addressStreetNumber, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string addressStreetName, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string addressUnitApartmentNumber, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string addressCity, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string addressStateCode, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string addressZipCode, double latitude, [System.Xml.Serialization.XmlIgnoreAttribute()] bool latitudeSpecified, double longitude, [System.Xml.Serialization.XmlIgnoreAttribute()] bool longitudeSpecified, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="InspectorTest.Model.WorkOrderModel")] ContactDTO[] contacts, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string woNumber, out int woID, [System.Xml.Serialization.XmlIgnoreAttribute()] out bool woIDSpecified) {
            // 27 entries. latitude and longitude are doubles, so their Specified flags are what
            // tell a real 0.0 coordinate apart from no coordinate; latitudeSpecified false omits
            // the latitude element. A null contacts array goes out as a nil wrapper because of
            // IsNullable, while an empty array gives an empty wrapper.
            object[] results = this.Invoke("AddWorkOrderWithAddressAndContact", new object[] {
                        testMethodExists,
                        testMethodExistsSpecified,
                        username,
                        password,
                        woType,
                        description,
                        activity,
                        requestingDept,
                        servicingDept,
                        startDate,
                        endDate,
                        assignToUser,
                        assignToUserSpecified,
                        assetId,
                        assetIdSpecified,
                        ubReasonCode,
                        addressStreetNumber,
                        addressStreetName,
                        addressUnitApartmentNumber,
                        addressCity,
                        addressStateCode,
                        addressZipCode,
                        latitude,
                        latitudeSpecified,
                        longitude,
                        longitudeSpecified,
                        contacts});
            // The reply keeps the same four-slot layout as the simpler operations, so code reading
            // woNumber and woID can treat every Add variant alike.
            woNumber = ((string)(results[1]));
            woID = ((int)(results[2]));
            woIDSpecified = ((bool)(results[3]));
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Short async overload with 27 parameters; it supplies null for userState and returns
        /// before any reply.
        /// </summary>
        public void AddWorkOrderWithAddressAndContactAsync(bool testMethodExists, bool testMethodExistsSpecified, string username, string password, string woType, string description, string activity, string requestingDept, string servicingDept, string startDate, string endDate, bool assignToUser, bool assignToUserSpecified, int assetId, bool assetIdSpecified, string ubReasonCode, string addressStreetNumber, string addressStreetName, string addressUnitApartmentNumber, string addressCity, string addressStateCode, string addressZipCode, double latitude, bool latitudeSpecified, double longitude, bool longitudeSpecified, ContactDTO[] contacts) {
            this.AddWorkOrderWithAddressAndContactAsync(testMethodExists, testMethodExistsSpecified, username, password, woType, description, activity, requestingDept, servicingDept, startDate, endDate, assignToUser, assignToUserSpecified, assetId, assetIdSpecified, ubReasonCode, addressStreetNumber, addressStreetName, addressUnitApartmentNumber, addressCity, addressStateCode, addressZipCode, latitude, latitudeSpecified, longitude, longitudeSpecified, contacts, null);
        }
        
        /// <summary>
        /// Starts AddWorkOrderWithAddressAndContact without blocking. The outcome and the values
        /// the blocking method returns through out parameters come back in
        /// AddWorkOrderWithAddressAndContactCompletedEventArgs, tagged with userState.
        /// </summary>
        public void AddWorkOrderWithAddressAndContactAsync(bool testMethodExists, bool testMethodExistsSpecified, string username, string password, string woType, string description, string activity, string requestingDept, string servicingDept, string startDate, string endDate, bool assignToUser, bool assignToUserSpecified, int assetId, bool assetIdSpecified, string ubReasonCode, string addressStreetNumber, string addressStreetName, string addressUnitApartmentNumber, string addressCity, string addressStateCode, string addressZipCode, double latitude, bool latitudeSpecified, double longitude, bool longitudeSpecified, ContactDTO[] contacts, object userState) {
            // Created on the first async call of this operation on this proxy and kept for the
            // proxy's lifetime.
            if ((this.AddWorkOrderWithAddressAndContactOperationCompleted == null)) {
                this.AddWorkOrderWithAddressAndContactOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddWorkOrderWithAddressAndContactOperationCompleted);
            }
            // Mirrors the blocking array element for element, starting with testMethodExists and
            // ending with contacts; any reordering must be made in both places.
            this.InvokeAsync("AddWorkOrderWithAddressAndContact", new object[] {
                        testMethodExists,
                        testMethodExistsSpecified,
                        username,
                        password,
                        woType,
                        description,
                        activity,
                        requestingDept,
                        servicingDept,
                        startDate,
                        endDate,
                        assignToUser,
                        assignToUserSpecified,
                        assetId,
                        assetIdSpecified,
                        ubReasonCode,
                        addressStreetNumber,
                        addressStreetName,
                        addressUnitApartmentNumber,
                        addressCity,
                        addressStateCode,
                        addressZipCode,
                        latitude,
                        latitudeSpecified,
                        longitude,
                        longitudeSpecified,
                        contacts}, this.AddWorkOrderWithAddressAndContactOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the address-and-contact variant, using the same
        /// subscribe-or-discard rule as the other handlers.
        /// </summary>
        private void OnAddWorkOrderWithAddressAndContactOperationCompleted(object arg) {
            if ((this.AddWorkOrderWithAddressAndContactCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Builds AddWorkOrderWithAddressAndContactCompletedEventArgs from the four
                // base-class values, so subscribers see the result slots in the same order Invoke
                // would return them.
                this.AddWorkOrderWithAddressAndContactCompleted(this, new AddWorkOrderWithAddressAndContactCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends no username, password or woType, unlike the three operations above. It adds
        /// servicingDepartmentId with its Specified flag beside servicingDept, and three
        /// custom-data arrays after contacts. Those three item types share one data-contract
        /// namespace, separate from the contacts item namespace. The + joins two literals into one
        /// compile-time string, so the namespace value is unbroken.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/AddWorkOrderWithCustomData", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AddWorkOrderWithCustomData(bool testMethodExists, [System.Xml.Serialization.XmlIgnoreAttribute()] bool testMethodExistsSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string description, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string activity, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string requestingDept, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string servicingDept, int servicingDepartmentId, [System.Xml.Serialization.XmlIgnoreAttribute()] bool servicingDepartmentIdSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string startDate, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string endDate, bool assignToUser, [System.Xml.Serialization.XmlIgnoreAttribute()] bool assignToUserSpecified, int assetId, [System.Xml.Serialization.XmlIgnoreAttribute()] bool assetIdSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string ubReasonCode, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string addressStreetNumber, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string addressStreetName, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string addressUnitApartmentNumber, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string addressCity, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string addressStateCode, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string addressZipCode, double latitude, [System.Xml.Serialization.XmlIgnoreAttribute()] bool latitudeSpecified, double longitude, [System.Xml.Serialization.XmlIgnoreAttribute()] bool longitudeSpecified, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="InspectorTest.Model.WorkOrderModel")] ContactDTO[] contacts, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.W" +
            "orkOrderModel")] WorkOrderCustomDataActivityDTO[] customDataActivityDTOs, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.W" +
            "orkOrderModel")] WorkOrderCustomDataGlobalDTO[] customDataGlobalDTOs, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.W" +
            "orkOrderModel")] WorkOrderCustomDataServicingDepartmentDTO[] customDataServicingDepartmentDTOs, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string woNumber, out int woID, [System.Xml.Serialization.XmlIgnoreAttribute()] out bool woIDSpecified) {
            // 29 entries in declared order: servicingDepartmentId and its flag sit between
            // servicingDept and startDate, and the three custom-data arrays follow contacts. With
            // servicingDepartmentIdSpecified false the numeric id is left out and only the
            // servicingDept string is sent.
            object[] results = this.Invoke("AddWorkOrderWithCustomData", new object[] {
                        testMethodExists,
                        testMethodExistsSpecified,
                        description,
                        activity,
                        requestingDept,
                        servicingDept,
                        servicingDepartmentId,
                        servicingDepartmentIdSpecified,
                        startDate,
                        endDate,
                        assignToUser,
                        assignToUserSpecified,
                        assetId,
                        assetIdSpecified,
                        ubReasonCode,
                        addressStreetNumber,
                        addressStreetName,
                        addressUnitApartmentNumber,
                        addressCity,
                        addressStateCode,
                        addressZipCode,
                        latitude,
                        latitudeSpecified,
                        longitude,
                        longitudeSpecified,
                        contacts,
                        customDataActivityDTOs,
                        customDataGlobalDTOs,
                        customDataServicingDepartmentDTOs});
            // Same four-slot reply. When woIDSpecified comes back false, woID holds the int
            // default of 0 and should not be read as a real id.
            woNumber = ((string)(results[1]));
            woID = ((int)(results[2]));
            woIDSpecified = ((bool)(results[3]));
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Forwarding overload for the custom-data call that passes null as userState.
        /// </summary>
        public void AddWorkOrderWithCustomDataAsync(bool testMethodExists, bool testMethodExistsSpecified, string description, string activity, string requestingDept, string servicingDept, int servicingDepartmentId, bool servicingDepartmentIdSpecified, string startDate, string endDate, bool assignToUser, bool assignToUserSpecified, int assetId, bool assetIdSpecified, string ubReasonCode, string addressStreetNumber, string addressStreetName, string addressUnitApartmentNumber, string addressCity, string addressStateCode, string addressZipCode, double latitude, bool latitudeSpecified, double longitude, bool longitudeSpecified, ContactDTO[] contacts, WorkOrderCustomDataActivityDTO[] customDataActivityDTOs, WorkOrderCustomDataGlobalDTO[] customDataGlobalDTOs, WorkOrderCustomDataServicingDepartmentDTO[] customDataServicingDepartmentDTOs) {
            this.AddWorkOrderWithCustomDataAsync(testMethodExists, testMethodExistsSpecified, description, activity, requestingDept, servicingDept, servicingDepartmentId, servicingDepartmentIdSpecified, startDate, endDate, assignToUser, assignToUserSpecified, assetId, assetIdSpecified, ubReasonCode, addressStreetNumber, addressStreetName, addressUnitApartmentNumber, addressCity, addressStateCode, addressZipCode, latitude, latitudeSpecified, longitude, longitudeSpecified, contacts, customDataActivityDTOs, customDataGlobalDTOs, customDataServicingDepartmentDTOs, null);
        }
        
        /// <summary>
        /// Non-blocking counterpart; the caller gets woNumber and woID only through
        /// AddWorkOrderWithCustomDataCompleted.
        /// </summary>
        public void AddWorkOrderWithCustomDataAsync(bool testMethodExists, bool testMethodExistsSpecified, string description, string activity, string requestingDept, string servicingDept, int servicingDepartmentId, bool servicingDepartmentIdSpecified, string startDate, string endDate, bool assignToUser, bool assignToUserSpecified, int assetId, bool assetIdSpecified, string ubReasonCode, string addressStreetNumber, string addressStreetName, string addressUnitApartmentNumber, string addressCity, string addressStateCode, string addressZipCode, double latitude, bool latitudeSpecified, double longitude, bool longitudeSpecified, ContactDTO[] contacts, WorkOrderCustomDataActivityDTO[] customDataActivityDTOs, WorkOrderCustomDataGlobalDTO[] customDataGlobalDTOs, WorkOrderCustomDataServicingDepartmentDTO[] customDataServicingDepartmentDTOs, object userState) {
            // Lazy creation of this operation's callback, reused by every later custom-data call
            // on the same proxy.
            if ((this.AddWorkOrderWithCustomDataOperationCompleted == null)) {
                this.AddWorkOrderWithCustomDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddWorkOrderWithCustomDataOperationCompleted);
            }
            // Same 29-element order as the blocking method, with the three custom-data arrays last
            // before the callback and user state.
            this.InvokeAsync("AddWorkOrderWithCustomData", new object[] {
                        testMethodExists,
                        testMethodExistsSpecified,
                        description,
                        activity,
                        requestingDept,
                        servicingDept,
                        servicingDepartmentId,
                        servicingDepartmentIdSpecified,
                        startDate,
                        endDate,
                        assignToUser,
                        assignToUserSpecified,
                        assetId,
                        assetIdSpecified,
                        ubReasonCode,
                        addressStreetNumber,
                        addressStreetName,
                        addressUnitApartmentNumber,
                        addressCity,
                        addressStateCode,
                        addressZipCode,
                        latitude,
                        latitudeSpecified,
                        longitude,
                        longitudeSpecified,
                        contacts,
                        customDataActivityDTOs,
                        customDataGlobalDTOs,
                        customDataServicingDepartmentDTOs}, this.AddWorkOrderWithCustomDataOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the custom-data variant; it raises
        /// AddWorkOrderWithCustomDataCompleted only when a subscriber is attached.
        /// </summary>
        private void OnAddWorkOrderWithCustomDataOperationCompleted(object arg) {
            if ((this.AddWorkOrderWithCustomDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddWorkOrderWithCustomDataCompleted(this, new AddWorkOrderWithCustomDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Replaces the assignToUser flag of the other variants with explicit assignee fields.
        /// assigneeType comes first, then five nullable id strings for employee, crew, vendor,
        /// uBTech and custom assignee. Nothing here checks which ids fit a given assigneeType; all
        /// six strings are always sent, as nil elements when null.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IWorkOrderService/AddWorkOrderWithSpecifiedAssignee", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AddWorkOrderWithSpecifiedAssignee(bool testMethodExists, [System.Xml.Serialization.XmlIgnoreAttribute()] bool testMethodExistsSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string description, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string activity, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string requestingDept, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string servicingDept, int servicingDepartmentId, [System.Xml.Serialization.XmlIgnoreAttribute()] bool servicingDepartmentIdSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string startDate, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string endDate, int assetId, [System.Xml.Serialization.XmlIgnoreAttribute()] bool assetIdSpecified, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string ubReasonCode, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string addressStreetNumber, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string addressStreetName, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string addressUnitApartmentNumber, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string addressCity, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string addressStateCode, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string addressZipCode, double latitude, [System.Xml.Serialization.XmlIgnoreAttribute()] bool latitudeSpecified, double longitude, [System.Xml.Serialization.XmlIgnoreAttribute()] bool longitudeSpecified, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="InspectorTest.Model.WorkOrderModel")] ContactDTO[] contacts, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.W" +
            "orkOrderModel")] WorkOrderCustomDataActivityDTO[] customDataActivityDTOs, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.W" +
            "orkOrderModel")] WorkOrderCustomDataGlobalDTO[] customDataGlobalDTOs, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.W" +
            "orkOrderModel")] WorkOrderCustomDataServicingDepartmentDTO[] customDataServicingDepartmentDTOs, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string assigneeType, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string employeeId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string crewId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string vendorId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string uBTechId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string customAssigneeId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string woNumber, out int woID, [System.Xml.Serialization.XmlIgnoreAttribute()] out bool woIDSpecified) {
            // 33 entries: the custom-data layout without assignToUser and assignToUserSpecified,
            // then the six assignee strings at the end. Because assignToUser is gone, assetId
            // directly follows endDate, a shift to watch when copying argument lists from the
            // custom-data method.
            object[] results = this.Invoke("AddWorkOrderWithSpecifiedAssignee", new object[] {
                        testMethodExists,
                        testMethodExistsSpecified,
                        description,
                        activity,
                        requestingDept,
                        servicingDept,
                        servicingDepartmentId,
                        servicingDepartmentIdSpecified,
                        startDate,
                        endDate,
                        assetId,
                        assetIdSpecified,
                        ubReasonCode,
                        addressStreetNumber,
                        addressStreetName,
                        addressUnitApartmentNumber,
                        addressCity,
                        addressStateCode,
                        addressZipCode,
                        latitude,
                        latitudeSpecified,
                        longitude,
                        longitudeSpecified,
                        contacts,
                        customDataActivityDTOs,
                        customDataGlobalDTOs,
                        customDataServicingDepartmentDTOs,
                        assigneeType,
                        employeeId,
                        crewId,
                        vendorId,
                        uBTechId,
                        customAssigneeId});
            // The assignee variant still answers with the same return string, woNumber, woID and
            // woIDSpecified slots as every other Add operation here.
            woNumber = ((string)(results[1]));
            woID = ((int)(results[2]));
            woIDSpecified = ((bool)(results[3]));
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Forwarding overload with 33 parameters that supplies null for userState and returns
        /// immediately.
        /// </summary>
        public void AddWorkOrderWithSpecifiedAssigneeAsync(bool testMethodExists, bool testMethodExistsSpecified, string description, string activity, string requestingDept, string servicingDept, int servicingDepartmentId, bool servicingDepartmentIdSpecified, string startDate, string endDate, int assetId, bool assetIdSpecified, string ubReasonCode, string addressStreetNumber, string addressStreetName, string addressUnitApartmentNumber, string addressCity, string addressStateCode, string addressZipCode, double latitude, bool latitudeSpecified, double longitude, bool longitudeSpecified, ContactDTO[] contacts, WorkOrderCustomDataActivityDTO[] customDataActivityDTOs, WorkOrderCustomDataGlobalDTO[] customDataGlobalDTOs, WorkOrderCustomDataServicingDepartmentDTO[] customDataServicingDepartmentDTOs, string assigneeType, string employeeId, string crewId, string vendorId, string uBTechId, string customAssigneeId) {
            this.AddWorkOrderWithSpecifiedAssigneeAsync(testMethodExists, testMethodExistsSpecified, description, activity, requestingDept, servicingDept, servicingDepartmentId, servicingDepartmentIdSpecified, startDate, endDate, assetId, assetIdSpecified, ubReasonCode, addressStreetNumber, addressStreetName, addressUnitApartmentNumber, addressCity, addressStateCode, addressZipCode, latitude, latitudeSpecified, longitude, longitudeSpecified, contacts, customDataActivityDTOs, customDataGlobalDTOs, customDataServicingDepartmentDTOs, assigneeType, employeeId, crewId, vendorId, uBTechId, customAssigneeId, null);
        }
        
        /// <summary>
        /// Starts AddWorkOrderWithSpecifiedAssignee without blocking. Its out values arrive only in
        /// AddWorkOrderWithSpecifiedAssigneeCompletedEventArgs, and userState travels back
        /// unchanged.
        /// </summary>
        public void AddWorkOrderWithSpecifiedAssigneeAsync(bool testMethodExists, bool testMethodExistsSpecified, string description, string activity, string requestingDept, string servicingDept, int servicingDepartmentId, bool servicingDepartmentIdSpecified, string startDate, string endDate, int assetId, bool assetIdSpecified, string ubReasonCode, string addressStreetNumber, string addressStreetName, string addressUnitApartmentNumber, string addressCity, string addressStateCode, string addressZipCode, double latitude, bool latitudeSpecified, double longitude, bool longitudeSpecified, ContactDTO[] contacts, WorkOrderCustomDataActivityDTO[] customDataActivityDTOs, WorkOrderCustomDataGlobalDTO[] customDataGlobalDTOs, WorkOrderCustomDataServicingDepartmentDTO[] customDataServicingDepartmentDTOs, string assigneeType, string employeeId, string crewId, string vendorId, string uBTechId, string customAssigneeId, object userState) {
            // The same lazy, once-per-proxy callback setup as the other operations, using this
            // operation's own field.
            if ((this.AddWorkOrderWithSpecifiedAssigneeOperationCompleted == null)) {
                this.AddWorkOrderWithSpecifiedAssigneeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddWorkOrderWithSpecifiedAssigneeOperationCompleted);
            }
            // Must keep the blocking method's order, including the six assignee strings last,
            // since the base class binds them to parameters by position.
            this.InvokeAsync("AddWorkOrderWithSpecifiedAssignee", new object[] {
                        testMethodExists,
                        testMethodExistsSpecified,
                        description,
                        activity,
                        requestingDept,
                        servicingDept,
                        servicingDepartmentId,
                        servicingDepartmentIdSpecified,
                        startDate,
                        endDate,
                        assetId,
                        assetIdSpecified,
                        ubReasonCode,
                        addressStreetNumber,
                        addressStreetName,
                        addressUnitApartmentNumber,
                        addressCity,
                        addressStateCode,
                        addressZipCode,
                        latitude,
                        latitudeSpecified,
                        longitude,
                        longitudeSpecified,
                        contacts,
                        customDataActivityDTOs,
                        customDataGlobalDTOs,
                        customDataServicingDepartmentDTOs,
                        assigneeType,
                        employeeId,
                        crewId,
                        vendorId,
                        uBTechId,
                        customAssigneeId}, this.AddWorkOrderWithSpecifiedAssigneeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the assignee variant; like the others it is reached only through
        /// its cached delegate.
        /// </summary>
        private void OnAddWorkOrderWithSpecifiedAssigneeOperationCompleted(object arg) {
            if ((this.AddWorkOrderWithSpecifiedAssigneeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises the typed event with this proxy as sender. Error and Cancelled are passed
                // through, so subscribers should check them before reading the reply values.
                this.AddWorkOrderWithSpecifiedAssigneeCompleted(this, new AddWorkOrderWithSpecifiedAssigneeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
