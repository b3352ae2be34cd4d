#pragma warning disable 1591

namespace FieldSheet.Droid.IxroliaIdentityService {
    using System.Xml.Serialization;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="BasicHttpBinding_IIxroliaIdentityService", Namespace="http://tempuri.org/")]
    public partial class IxroliaIdentityService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetClientConfigurationOperationCompleted;
        
        private System.Threading.SendOrPostCallback RevokeTokenOperationCompleted;
        
        /// <remarks/>
        public IxroliaIdentityService() {
            this.Url = "http://127.0.0.1/IxroliaIdentityService.svc";
        }
        
        /// <remarks/>
        public event GetClientConfigurationCompletedEventHandler GetClientConfigurationCompleted;
        
        /// <remarks/>
        public event RevokeTokenCompletedEventHandler RevokeTokenCompleted;
        
        /// <remarks/>
        [return: System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IIxroliaIdentityService/GetClientConfiguration", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetClientConfiguration() {
            object[] results = this.Invoke("GetClientConfiguration", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetClientConfigurationAsync() {
            this.GetClientConfigurationAsync(null);
        }
        
        /// <remarks/>
        public void GetClientConfigurationAsync(object userState) {
            if ((this.GetClientConfigurationOperationCompleted == null)) {
                this.GetClientConfigurationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetClientConfigurationOperationCompleted);
            }
            this.InvokeAsync("GetClientConfiguration", new object[0], this.GetClientConfigurationOperationCompleted, userState);
        }
        
        private void OnGetClientConfigurationOperationCompleted(object arg) {
            if ((this.GetClientConfigurationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetClientConfigurationCompleted(this, new GetClientConfigurationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IIxroliaIdentityService/RevokeToken", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RevokeToken(out bool RevokeTokenResult, [System.Xml.Serialization.XmlIgnoreAttribute()] out bool RevokeTokenResultSpecified) {
            object[] results = this.Invoke("RevokeToken", new object[0]);
            RevokeTokenResult = ((bool)(results[0]));
            RevokeTokenResultSpecified = ((bool)(results[1]));
        }
        
        /// <remarks/>
        public void RevokeTokenAsync() {
            this.RevokeTokenAsync(null);
        }
        
        /// <remarks/>
        public void RevokeTokenAsync(object userState) {
            if ((this.RevokeTokenOperationCompleted == null)) {
                this.RevokeTokenOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRevokeTokenOperationCompleted);
            }
            this.InvokeAsync("RevokeToken", new object[0], this.RevokeTokenOperationCompleted, userState);
        }
        
        private void OnRevokeTokenOperationCompleted(object arg) {
            if ((this.RevokeTokenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RevokeTokenCompleted(this, new RevokeTokenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    public delegate void GetClientConfigurationCompletedEventHandler(object sender, GetClientConfigurationCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetClientConfigurationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetClientConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    public delegate void RevokeTokenCompletedEventHandler(object sender, RevokeTokenCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RevokeTokenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal RevokeTokenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public bool RevokeTokenResult {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
        
        /// <remarks/>
        public bool RevokeTokenResultSpecified {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }
}

#pragma warning restore 1591
