#pragma warning disable 1591

namespace FieldSheet.Droid.GalrotiaMobilePushNotificationsRegistrationService {
    using System.Xml.Serialization;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="BasicHttpBinding_IPushService", Namespace="http://tempuri.org/")]
    public partial class PushService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback IsPushConfigurationLoadedOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateOrUpdateRegistrationOperationCompleted;
        
        /// <remarks/>
        public PushService() {
            this.Url = "http://127.0.0.1/PushService.svc";
        }
        
        /// <remarks/>
        public event IsPushConfigurationLoadedCompletedEventHandler IsPushConfigurationLoadedCompleted;
        
        /// <remarks/>
        public event CreateOrUpdateRegistrationCompletedEventHandler CreateOrUpdateRegistrationCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IPushService/IsPushConfigurationLoaded", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void IsPushConfigurationLoaded(out bool IsPushConfigurationLoadedResult, [System.Xml.Serialization.XmlIgnoreAttribute()] out bool IsPushConfigurationLoadedResultSpecified) {
            object[] results = this.Invoke("IsPushConfigurationLoaded", new object[0]);
            IsPushConfigurationLoadedResult = ((bool)(results[0]));
            IsPushConfigurationLoadedResultSpecified = ((bool)(results[1]));
        }
        
        /// <remarks/>
        public void IsPushConfigurationLoadedAsync() {
            this.IsPushConfigurationLoadedAsync(null);
        }
        
        /// <remarks/>
        public void IsPushConfigurationLoadedAsync(object userState) {
            if ((this.IsPushConfigurationLoadedOperationCompleted == null)) {
                this.IsPushConfigurationLoadedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsPushConfigurationLoadedOperationCompleted);
            }
            this.InvokeAsync("IsPushConfigurationLoaded", new object[0], this.IsPushConfigurationLoadedOperationCompleted, userState);
        }
        
        private void OnIsPushConfigurationLoadedOperationCompleted(object arg) {
            if ((this.IsPushConfigurationLoadedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsPushConfigurationLoadedCompleted(this, new IsPushConfigurationLoadedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IPushService/CreateOrUpdateRegistration", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CreateOrUpdateRegistration([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string applicationId, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string platform, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string handle, [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)] [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")] string[] tags, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string existingRegistrationId) {
            object[] results = this.Invoke("CreateOrUpdateRegistration", new object[] {
                        applicationId,
                        platform,
                        handle,
                        tags,
                        existingRegistrationId});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void CreateOrUpdateRegistrationAsync(string applicationId, string platform, string handle, string[] tags, string existingRegistrationId) {
            this.CreateOrUpdateRegistrationAsync(applicationId, platform, handle, tags, existingRegistrationId, null);
        }
        
        /// <remarks/>
        public void CreateOrUpdateRegistrationAsync(string applicationId, string platform, string handle, string[] tags, string existingRegistrationId, object userState) {
            if ((this.CreateOrUpdateRegistrationOperationCompleted == null)) {
                this.CreateOrUpdateRegistrationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateOrUpdateRegistrationOperationCompleted);
            }
            this.InvokeAsync("CreateOrUpdateRegistration", new object[] {
                        applicationId,
                        platform,
                        handle,
                        tags,
                        existingRegistrationId}, this.CreateOrUpdateRegistrationOperationCompleted, userState);
        }
        
        private void OnCreateOrUpdateRegistrationOperationCompleted(object arg) {
            if ((this.CreateOrUpdateRegistrationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateOrUpdateRegistrationCompleted(this, new CreateOrUpdateRegistrationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    public delegate void IsPushConfigurationLoadedCompletedEventHandler(object sender, IsPushConfigurationLoadedCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class IsPushConfigurationLoadedCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal IsPushConfigurationLoadedCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public bool IsPushConfigurationLoadedResult {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
        
        /// <remarks/>
        public bool IsPushConfigurationLoadedResultSpecified {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    public delegate void CreateOrUpdateRegistrationCompletedEventHandler(object sender, CreateOrUpdateRegistrationCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CreateOrUpdateRegistrationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal CreateOrUpdateRegistrationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
}

#pragma warning restore 1591
