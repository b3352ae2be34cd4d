namespace FieldSheet.Droid.GalrotiaMobileWorkOrderService {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class Activity {
        
        private string codeField;
        
        private string deptField;
        
        private string descriptionField;
        
        private string idField;
        
        private bool isUtilityBillingField;
        
        private bool isUtilityBillingFieldSpecified;
        
        private string wOTypeField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Dept {
            get {
                return this.deptField;
            }
            set {
                this.deptField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public bool IsUtilityBilling {
            get {
                return this.isUtilityBillingField;
            }
            set {
                this.isUtilityBillingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsUtilityBillingSpecified {
            get {
                return this.isUtilityBillingFieldSpecified;
            }
            set {
                this.isUtilityBillingFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string WOType {
            get {
                return this.wOTypeField;
            }
            set {
                this.wOTypeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class ActivityRequestingDepartment {
        
        private string activityIdField;
        
        private string departmentIdField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ActivityId {
            get {
                return this.activityIdField;
            }
            set {
                this.activityIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DepartmentId {
            get {
                return this.departmentIdField;
            }
            set {
                this.departmentIdField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class ActivityResolutionCodeAssociationDTO {
        
        private int activityIdField;
        
        private bool activityIdFieldSpecified;
        
        private bool requireResolutionField;
        
        private bool requireResolutionFieldSpecified;
        
        private ResolutionBaseDTO[] resolutionCodesField;
        
        public int ActivityId {
            get {
                return this.activityIdField;
            }
            set {
                this.activityIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActivityIdSpecified {
            get {
                return this.activityIdFieldSpecified;
            }
            set {
                this.activityIdFieldSpecified = value;
            }
        }
        
        public bool RequireResolution {
            get {
                return this.requireResolutionField;
            }
            set {
                this.requireResolutionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RequireResolutionSpecified {
            get {
                return this.requireResolutionFieldSpecified;
            }
            set {
                this.requireResolutionFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public ResolutionBaseDTO[] ResolutionCodes {
            get {
                return this.resolutionCodesField;
            }
            set {
                this.resolutionCodesField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class ActualEmployee {
        
        private string defaultRequestingDepartmentCodeField;
        
        private string firstNameField;
        
        private string lastNameField;
        
        private string middleNameField;
        
        private string numberField;
        
        private int userIdField;
        
        private bool userIdFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DefaultRequestingDepartmentCode {
            get {
                return this.defaultRequestingDepartmentCodeField;
            }
            set {
                this.defaultRequestingDepartmentCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string FirstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string LastName {
            get {
                return this.lastNameField;
            }
            set {
                this.lastNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string MiddleName {
            get {
                return this.middleNameField;
            }
            set {
                this.middleNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Number {
            get {
                return this.numberField;
            }
            set {
                this.numberField = value;
            }
        }
        
        public int UserId {
            get {
                return this.userIdField;
            }
            set {
                this.userIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UserIdSpecified {
            get {
                return this.userIdFieldSpecified;
            }
            set {
                this.userIdFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class Asset {
        
        private string address1Field;
        
        private string address2Field;
        
        private AssetType assetTypeField;
        
        private string codeField;
        
        private string departmentCodeField;
        
        private string descriptionField;
        
        private string gISLinkField;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private double? latitudeField;
        
        private bool latitudeFieldSpecified;
        
        private double? longitudeField;
        
        private bool longitudeFieldSpecified;
        
        private string statusCodeField;
        
        private string statusDescriptionField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Address1 {
            get {
                return this.address1Field;
            }
            set {
                this.address1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Address2 {
            get {
                return this.address2Field;
            }
            set {
                this.address2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public AssetType AssetType {
            get {
                return this.assetTypeField;
            }
            set {
                this.assetTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DepartmentCode {
            get {
                return this.departmentCodeField;
            }
            set {
                this.departmentCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string GISLink {
            get {
                return this.gISLinkField;
            }
            set {
                this.gISLinkField = value;
            }
        }
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public double? Latitude {
            get {
                return this.latitudeField;
            }
            set {
                this.latitudeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LatitudeSpecified {
            get {
                return this.latitudeFieldSpecified;
            }
            set {
                this.latitudeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public double? Longitude {
            get {
                return this.longitudeField;
            }
            set {
                this.longitudeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LongitudeSpecified {
            get {
                return this.longitudeFieldSpecified;
            }
            set {
                this.longitudeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string StatusCode {
            get {
                return this.statusCodeField;
            }
            set {
                this.statusCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string StatusDescription {
            get {
                return this.statusDescriptionField;
            }
            set {
                this.statusDescriptionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class AssetCategory {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class AssetType {
        
        private string codeField;
        
        private string descriptionField;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class AssigneeCrewDTO {
        
        private int crewLeaderIdField;
        
        private bool crewLeaderIdFieldSpecified;
        
        private string departmentCodeField;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private string nameField;
        
        public int CrewLeaderId {
            get {
                return this.crewLeaderIdField;
            }
            set {
                this.crewLeaderIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CrewLeaderIdSpecified {
            get {
                return this.crewLeaderIdFieldSpecified;
            }
            set {
                this.crewLeaderIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DepartmentCode {
            get {
                return this.departmentCodeField;
            }
            set {
                this.departmentCodeField = value;
            }
        }
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class AssigneeCustomDTO {
        
        private string descriptionField;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private string nameField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class AssigneeEmployeeDTO {
        
        private string[] departmentCodesField;
        
        private string firstNameField;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private string lastNameField;
        
        private int numberField;
        
        private bool numberFieldSpecified;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")]
        public string[] DepartmentCodes {
            get {
                return this.departmentCodesField;
            }
            set {
                this.departmentCodesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string FirstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
            }
        }
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string LastName {
            get {
                return this.lastNameField;
            }
            set {
                this.lastNameField = value;
            }
        }
        
        public int Number {
            get {
                return this.numberField;
            }
            set {
                this.numberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NumberSpecified {
            get {
                return this.numberFieldSpecified;
            }
            set {
                this.numberFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class AssigneeUBTechDTO {
        
        private string codeField;
        
        private string descriptionField;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class AssigneeVendorDTO {
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private string nameField;
        
        private int numberField;
        
        private bool numberFieldSpecified;
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public int Number {
            get {
                return this.numberField;
            }
            set {
                this.numberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NumberSpecified {
            get {
                return this.numberFieldSpecified;
            }
            set {
                this.numberFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class Attachment {
        
        private string addDateField;
        
        private string documentField;
        
        private string serialField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AddDate {
            get {
                return this.addDateField;
            }
            set {
                this.addDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Document {
            get {
                return this.documentField;
            }
            set {
                this.documentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Serial {
            get {
                return this.serialField;
            }
            set {
                this.serialField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class AttachmentData {
        
        private string valueField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class AttachmentTypeDTO {
        
        private int idField;
        
        private bool idFieldSpecified;
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class ChecklistItemDTO {
        
        private string commentField;
        
        private System.DateTime completedDateField;
        
        private bool completedDateFieldSpecified;
        
        private string completedStatusField;
        
        private string descriptionField;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
        
        public System.DateTime CompletedDate {
            get {
                return this.completedDateField;
            }
            set {
                this.completedDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CompletedDateSpecified {
            get {
                return this.completedDateFieldSpecified;
            }
            set {
                this.completedDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CompletedStatus {
            get {
                return this.completedStatusField;
            }
            set {
                this.completedStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class ClassCode {
        
        private string codeField;
        
        private string departmentField;
        
        private string descriptionField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Department {
            get {
                return this.departmentField;
            }
            set {
                this.departmentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class Comment {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class ContactDTO {
        
        private string addressCityField;
        
        private string addressStateProvinceCodeField;
        
        private string addressStreetField;
        
        private string addressStreetNameField;
        
        private string addressStreetNumberField;
        
        private string addressUnitApartmentNumberField;
        
        private string addressZipCodeField;
        
        private string emailAddressField;
        
        private int idField;
        
        private bool isPrimaryField;
        
        private string mobilePhoneNumberField;
        
        private string nameField;
        
        private string otherField;
        
        private string phoneNumberField;
        
        private string preferredMethodCodeField;
        
        private string typeField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AddressCity {
            get {
                return this.addressCityField;
            }
            set {
                this.addressCityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AddressStateProvinceCode {
            get {
                return this.addressStateProvinceCodeField;
            }
            set {
                this.addressStateProvinceCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AddressStreet {
            get {
                return this.addressStreetField;
            }
            set {
                this.addressStreetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AddressStreetName {
            get {
                return this.addressStreetNameField;
            }
            set {
                this.addressStreetNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AddressStreetNumber {
            get {
                return this.addressStreetNumberField;
            }
            set {
                this.addressStreetNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AddressUnitApartmentNumber {
            get {
                return this.addressUnitApartmentNumberField;
            }
            set {
                this.addressUnitApartmentNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AddressZipCode {
            get {
                return this.addressZipCodeField;
            }
            set {
                this.addressZipCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string EmailAddress {
            get {
                return this.emailAddressField;
            }
            set {
                this.emailAddressField = value;
            }
        }
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public bool IsPrimary {
            get {
                return this.isPrimaryField;
            }
            set {
                this.isPrimaryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string MobilePhoneNumber {
            get {
                return this.mobilePhoneNumberField;
            }
            set {
                this.mobilePhoneNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Other {
            get {
                return this.otherField;
            }
            set {
                this.otherField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string PhoneNumber {
            get {
                return this.phoneNumberField;
            }
            set {
                this.phoneNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string PreferredMethodCode {
            get {
                return this.preferredMethodCodeField;
            }
            set {
                this.preferredMethodCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WorkOrderCustomCodeActivityDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WorkOrderCustomCodeGlobalDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WorkOrderCustomCodeServicingDepartmentDTO))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class CustomCodeBaseDTO {
        
        private string customFieldNameField;
        
        private System.DateTime dateTimeValueField;
        
        private bool dateTimeValueFieldSpecified;
        
        private string descriptionField;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private double numericValueField;
        
        private bool numericValueFieldSpecified;
        
        private string stringValueField;
        
        private string timeValueField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CustomFieldName {
            get {
                return this.customFieldNameField;
            }
            set {
                this.customFieldNameField = value;
            }
        }
        
        public System.DateTime DateTimeValue {
            get {
                return this.dateTimeValueField;
            }
            set {
                this.dateTimeValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateTimeValueSpecified {
            get {
                return this.dateTimeValueFieldSpecified;
            }
            set {
                this.dateTimeValueFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
        
        public double NumericValue {
            get {
                return this.numericValueField;
            }
            set {
                this.numericValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NumericValueSpecified {
            get {
                return this.numericValueFieldSpecified;
            }
            set {
                this.numericValueFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string StringValue {
            get {
                return this.stringValueField;
            }
            set {
                this.stringValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string TimeValue {
            get {
                return this.timeValueField;
            }
            set {
                this.timeValueField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WorkOrderCustomDataActivityDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WorkOrderCustomDataBaseDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WorkOrderCustomDataGlobalDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WorkOrderCustomDataServicingDepartmentDTO))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class CustomDataBaseDTO {
        
        private int customCodeIdField;
        
        private bool customCodeIdFieldSpecified;
        
        private string customFieldNameField;
        
        private string customFieldTypeStringField;
        
        private System.DateTime dateTimeValueField;
        
        private bool dateTimeValueFieldSpecified;
        
        private double numericValueField;
        
        private bool numericValueFieldSpecified;
        
        private string stringValueField;
        
        private string timeValueField;
        
        public int CustomCodeId {
            get {
                return this.customCodeIdField;
            }
            set {
                this.customCodeIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CustomCodeIdSpecified {
            get {
                return this.customCodeIdFieldSpecified;
            }
            set {
                this.customCodeIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CustomFieldName {
            get {
                return this.customFieldNameField;
            }
            set {
                this.customFieldNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CustomFieldTypeString {
            get {
                return this.customFieldTypeStringField;
            }
            set {
                this.customFieldTypeStringField = value;
            }
        }
        
        public System.DateTime DateTimeValue {
            get {
                return this.dateTimeValueField;
            }
            set {
                this.dateTimeValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateTimeValueSpecified {
            get {
                return this.dateTimeValueFieldSpecified;
            }
            set {
                this.dateTimeValueFieldSpecified = value;
            }
        }
        
        public double NumericValue {
            get {
                return this.numericValueField;
            }
            set {
                this.numericValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NumericValueSpecified {
            get {
                return this.numericValueFieldSpecified;
            }
            set {
                this.numericValueFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string StringValue {
            get {
                return this.stringValueField;
            }
            set {
                this.stringValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string TimeValue {
            get {
                return this.timeValueField;
            }
            set {
                this.timeValueField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WorkOrderCustomFieldActivityDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WorkOrderCustomFieldBaseDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WorkOrderCustomFieldGlobalDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WorkOrderCustomFieldServicingDepartmentDTO))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class CustomFieldBaseDTO {
        
        private string dataTypeClassificationStringField;
        
        private int dataTypeLengthField;
        
        private bool dataTypeLengthFieldSpecified;
        
        private int dataTypePrecisionField;
        
        private bool dataTypePrecisionFieldSpecified;
        
        private int dataTypeScaleField;
        
        private bool dataTypeScaleFieldSpecified;
        
        private int defaultCustomCodeIdField;
        
        private bool defaultCustomCodeIdFieldSpecified;
        
        private System.DateTime defaultDateTimeValueField;
        
        private bool defaultDateTimeValueFieldSpecified;
        
        private double defaultNumericValueField;
        
        private bool defaultNumericValueFieldSpecified;
        
        private string defaultStringValueField;
        
        private string defaultTimeValueField;
        
        private string descriptionField;
        
        private bool isEnabledField;
        
        private bool isEnabledFieldSpecified;
        
        private bool isRequiredField;
        
        private bool isRequiredFieldSpecified;
        
        private string nameField;
        
        private int priorityField;
        
        private bool priorityFieldSpecified;
        
        private string typeStringField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DataTypeClassificationString {
            get {
                return this.dataTypeClassificationStringField;
            }
            set {
                this.dataTypeClassificationStringField = value;
            }
        }
        
        public int DataTypeLength {
            get {
                return this.dataTypeLengthField;
            }
            set {
                this.dataTypeLengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DataTypeLengthSpecified {
            get {
                return this.dataTypeLengthFieldSpecified;
            }
            set {
                this.dataTypeLengthFieldSpecified = value;
            }
        }
        
        public int DataTypePrecision {
            get {
                return this.dataTypePrecisionField;
            }
            set {
                this.dataTypePrecisionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DataTypePrecisionSpecified {
            get {
                return this.dataTypePrecisionFieldSpecified;
            }
            set {
                this.dataTypePrecisionFieldSpecified = value;
            }
        }
        
        public int DataTypeScale {
            get {
                return this.dataTypeScaleField;
            }
            set {
                this.dataTypeScaleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DataTypeScaleSpecified {
            get {
                return this.dataTypeScaleFieldSpecified;
            }
            set {
                this.dataTypeScaleFieldSpecified = value;
            }
        }
        
        public int DefaultCustomCodeId {
            get {
                return this.defaultCustomCodeIdField;
            }
            set {
                this.defaultCustomCodeIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultCustomCodeIdSpecified {
            get {
                return this.defaultCustomCodeIdFieldSpecified;
            }
            set {
                this.defaultCustomCodeIdFieldSpecified = value;
            }
        }
        
        public System.DateTime DefaultDateTimeValue {
            get {
                return this.defaultDateTimeValueField;
            }
            set {
                this.defaultDateTimeValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultDateTimeValueSpecified {
            get {
                return this.defaultDateTimeValueFieldSpecified;
            }
            set {
                this.defaultDateTimeValueFieldSpecified = value;
            }
        }
        
        public double DefaultNumericValue {
            get {
                return this.defaultNumericValueField;
            }
            set {
                this.defaultNumericValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultNumericValueSpecified {
            get {
                return this.defaultNumericValueFieldSpecified;
            }
            set {
                this.defaultNumericValueFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DefaultStringValue {
            get {
                return this.defaultStringValueField;
            }
            set {
                this.defaultStringValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string DefaultTimeValue {
            get {
                return this.defaultTimeValueField;
            }
            set {
                this.defaultTimeValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public bool IsEnabled {
            get {
                return this.isEnabledField;
            }
            set {
                this.isEnabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsEnabledSpecified {
            get {
                return this.isEnabledFieldSpecified;
            }
            set {
                this.isEnabledFieldSpecified = value;
            }
        }
        
        public bool IsRequired {
            get {
                return this.isRequiredField;
            }
            set {
                this.isRequiredField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsRequiredSpecified {
            get {
                return this.isRequiredFieldSpecified;
            }
            set {
                this.isRequiredFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public int Priority {
            get {
                return this.priorityField;
            }
            set {
                this.priorityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PrioritySpecified {
            get {
                return this.priorityFieldSpecified;
            }
            set {
                this.priorityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string TypeString {
            get {
                return this.typeStringField;
            }
            set {
                this.typeStringField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WorkOrderCustomFieldGroupDTO))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class CustomFieldGroupBaseDTO {
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private string nameField;
        
        private int priorityField;
        
        private bool priorityFieldSpecified;
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public int Priority {
            get {
                return this.priorityField;
            }
            set {
                this.priorityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PrioritySpecified {
            get {
                return this.priorityFieldSpecified;
            }
            set {
                this.priorityFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class Department {
        
        private string codeField;
        
        private string defaultServicingDepartmentCodeField;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private string isRequestingDeptField;
        
        private string isServicingDeptField;
        
        private string nameField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DefaultServicingDepartmentCode {
            get {
                return this.defaultServicingDepartmentCodeField;
            }
            set {
                this.defaultServicingDepartmentCodeField = value;
            }
        }
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string IsRequestingDept {
            get {
                return this.isRequestingDeptField;
            }
            set {
                this.isRequestingDeptField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string IsServicingDept {
            get {
                return this.isServicingDeptField;
            }
            set {
                this.isServicingDeptField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class Employee {
        
        private string amountField;
        
        private string commentField;
        
        private string dateField;
        
        private string detailIDField;
        
        private string employeeLocationField;
        
        private string employeenameField;
        
        private string employeenumberField;
        
        private string endField;
        
        private string hoursField;
        
        private LaborOrItemClass laborOrItemClassField;
        
        private string payTypeField;
        
        private string quantityField;
        
        private Rate rateField;
        
        private string startField;
        
        private string taskField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DetailID {
            get {
                return this.detailIDField;
            }
            set {
                this.detailIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string EmployeeLocation {
            get {
                return this.employeeLocationField;
            }
            set {
                this.employeeLocationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Employeename {
            get {
                return this.employeenameField;
            }
            set {
                this.employeenameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Employeenumber {
            get {
                return this.employeenumberField;
            }
            set {
                this.employeenumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string End {
            get {
                return this.endField;
            }
            set {
                this.endField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Hours {
            get {
                return this.hoursField;
            }
            set {
                this.hoursField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public LaborOrItemClass LaborOrItemClass {
            get {
                return this.laborOrItemClassField;
            }
            set {
                this.laborOrItemClassField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string PayType {
            get {
                return this.payTypeField;
            }
            set {
                this.payTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Rate Rate {
            get {
                return this.rateField;
            }
            set {
                this.rateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Start {
            get {
                return this.startField;
            }
            set {
                this.startField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Task {
            get {
                return this.taskField;
            }
            set {
                this.taskField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class EmployeeDefaultPayInfo {
        
        private ActualEmployee actualEmployeeField;
        
        private bool isCurrentUserField;
        
        private bool isCurrentUserFieldSpecified;
        
        private PayInfo payInfoField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ActualEmployee ActualEmployee {
            get {
                return this.actualEmployeeField;
            }
            set {
                this.actualEmployeeField = value;
            }
        }
        
        public bool IsCurrentUser {
            get {
                return this.isCurrentUserField;
            }
            set {
                this.isCurrentUserField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsCurrentUserSpecified {
            get {
                return this.isCurrentUserFieldSpecified;
            }
            set {
                this.isCurrentUserFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public PayInfo PayInfo {
            get {
                return this.payInfoField;
            }
            set {
                this.payInfoField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class Equipment {
        
        private string assetNumField;
        
        private string calcField;
        
        private ClassCode classCodeField;
        
        private string commentField;
        
        private string dateField;
        
        private string departmentField;
        
        private int detailIdField;
        
        private bool detailIdFieldSpecified;
        
        private string equipmentCodeField;
        
        private int equipmentIdField;
        
        private bool equipmentIdFieldSpecified;
        
        private string quantityField;
        
        private string rateField;
        
        private string rateCodeField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AssetNum {
            get {
                return this.assetNumField;
            }
            set {
                this.assetNumField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Calc {
            get {
                return this.calcField;
            }
            set {
                this.calcField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ClassCode ClassCode {
            get {
                return this.classCodeField;
            }
            set {
                this.classCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Department {
            get {
                return this.departmentField;
            }
            set {
                this.departmentField = value;
            }
        }
        
        public int DetailId {
            get {
                return this.detailIdField;
            }
            set {
                this.detailIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DetailIdSpecified {
            get {
                return this.detailIdFieldSpecified;
            }
            set {
                this.detailIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string EquipmentCode {
            get {
                return this.equipmentCodeField;
            }
            set {
                this.equipmentCodeField = value;
            }
        }
        
        public int EquipmentId {
            get {
                return this.equipmentIdField;
            }
            set {
                this.equipmentIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipmentIdSpecified {
            get {
                return this.equipmentIdFieldSpecified;
            }
            set {
                this.equipmentIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Rate {
            get {
                return this.rateField;
            }
            set {
                this.rateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string RateCode {
            get {
                return this.rateCodeField;
            }
            set {
                this.rateCodeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class EquipmentAsset {
        
        private string assetClassField;
        
        private string assetClassCodeField;
        
        private string assetClassDepartmentCodeField;
        
        private string assetClassDescriptionField;
        
        private string assetNumberField;
        
        private string departmentField;
        
        private string descriptionField;
        
        private string equipmentCodeField;
        
        private int equipmentIdField;
        
        private bool equipmentIdFieldSpecified;
        
        private string meterUnitsField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AssetClass {
            get {
                return this.assetClassField;
            }
            set {
                this.assetClassField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AssetClassCode {
            get {
                return this.assetClassCodeField;
            }
            set {
                this.assetClassCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AssetClassDepartmentCode {
            get {
                return this.assetClassDepartmentCodeField;
            }
            set {
                this.assetClassDepartmentCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AssetClassDescription {
            get {
                return this.assetClassDescriptionField;
            }
            set {
                this.assetClassDescriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AssetNumber {
            get {
                return this.assetNumberField;
            }
            set {
                this.assetNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Department {
            get {
                return this.departmentField;
            }
            set {
                this.departmentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string EquipmentCode {
            get {
                return this.equipmentCodeField;
            }
            set {
                this.equipmentCodeField = value;
            }
        }
        
        public int EquipmentId {
            get {
                return this.equipmentIdField;
            }
            set {
                this.equipmentIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipmentIdSpecified {
            get {
                return this.equipmentIdFieldSpecified;
            }
            set {
                this.equipmentIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string MeterUnits {
            get {
                return this.meterUnitsField;
            }
            set {
                this.meterUnitsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class EquipmentEntryDTO {
        
        private string commentField;
        
        private System.DateTime dateField;
        
        private bool dateFieldSpecified;
        
        private string departmentCodeField;
        
        private string descriptionField;
        
        private string equipmentAssetClassCodeField;
        
        private string equipmentCodeField;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private double quantityField;
        
        private bool quantityFieldSpecified;
        
        private string rateCodeField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
        
        public System.DateTime Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateSpecified {
            get {
                return this.dateFieldSpecified;
            }
            set {
                this.dateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DepartmentCode {
            get {
                return this.departmentCodeField;
            }
            set {
                this.departmentCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string EquipmentAssetClassCode {
            get {
                return this.equipmentAssetClassCodeField;
            }
            set {
                this.equipmentAssetClassCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string EquipmentCode {
            get {
                return this.equipmentCodeField;
            }
            set {
                this.equipmentCodeField = value;
            }
        }
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
        
        public double Quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantitySpecified {
            get {
                return this.quantityFieldSpecified;
            }
            set {
                this.quantityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string RateCode {
            get {
                return this.rateCodeField;
            }
            set {
                this.rateCodeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class InventoryEntryDTO {
        
        private string commentField;
        
        private System.DateTime dateField;
        
        private bool dateFieldSpecified;
        
        private string descriptionField;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private string inventoryCodeField;
        
        private string locationCodeField;
        
        private string locationDescriptionField;
        
        private double quantityField;
        
        private bool quantityFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
        
        public System.DateTime Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateSpecified {
            get {
                return this.dateFieldSpecified;
            }
            set {
                this.dateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string InventoryCode {
            get {
                return this.inventoryCodeField;
            }
            set {
                this.inventoryCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string LocationCode {
            get {
                return this.locationCodeField;
            }
            set {
                this.locationCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string LocationDescription {
            get {
                return this.locationDescriptionField;
            }
            set {
                this.locationDescriptionField = value;
            }
        }
        
        public double Quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantitySpecified {
            get {
                return this.quantityFieldSpecified;
            }
            set {
                this.quantityFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class InventoryItem {
        
        private string codeField;
        
        private string descriptionField;
        
        private string quantityField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class InventoryPostingConfiguration {
        
        private bool canOverrideQuantityOnHandField;
        
        private bool canOverrideQuantityOnHandFieldSpecified;
        
        private string methodField;
        
        public bool CanOverrideQuantityOnHand {
            get {
                return this.canOverrideQuantityOnHandField;
            }
            set {
                this.canOverrideQuantityOnHandField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CanOverrideQuantityOnHandSpecified {
            get {
                return this.canOverrideQuantityOnHandFieldSpecified;
            }
            set {
                this.canOverrideQuantityOnHandFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Method {
            get {
                return this.methodField;
            }
            set {
                this.methodField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class Item {
        
        private string amountField;
        
        private string codeField;
        
        private string commentField;
        
        private string dateField;
        
        private string descriptionField;
        
        private string endField;
        
        private LaborOrItemClass laborOrItemClassField;
        
        private string quantityField;
        
        private Rate rateField;
        
        private string startField;
        
        private string taskField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string End {
            get {
                return this.endField;
            }
            set {
                this.endField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public LaborOrItemClass LaborOrItemClass {
            get {
                return this.laborOrItemClassField;
            }
            set {
                this.laborOrItemClassField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Rate Rate {
            get {
                return this.rateField;
            }
            set {
                this.rateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Start {
            get {
                return this.startField;
            }
            set {
                this.startField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Task {
            get {
                return this.taskField;
            }
            set {
                this.taskField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class ItemLocation {
        
        private string codeField;
        
        private string locationField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Location {
            get {
                return this.locationField;
            }
            set {
                this.locationField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class LaborCode {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class LaborEntryDTO {
        
        private string commentField;
        
        private System.DateTime dateField;
        
        private bool dateFieldSpecified;
        
        private string employeeFullNameField;
        
        private bool hasPayrollRecordField;
        
        private bool hasPayrollRecordFieldSpecified;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private double quantityField;
        
        private bool quantityFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
        
        public System.DateTime Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateSpecified {
            get {
                return this.dateFieldSpecified;
            }
            set {
                this.dateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string EmployeeFullName {
            get {
                return this.employeeFullNameField;
            }
            set {
                this.employeeFullNameField = value;
            }
        }
        
        public bool HasPayrollRecord {
            get {
                return this.hasPayrollRecordField;
            }
            set {
                this.hasPayrollRecordField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HasPayrollRecordSpecified {
            get {
                return this.hasPayrollRecordFieldSpecified;
            }
            set {
                this.hasPayrollRecordFieldSpecified = value;
            }
        }
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
        
        public double Quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantitySpecified {
            get {
                return this.quantityFieldSpecified;
            }
            set {
                this.quantityFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class LaborOrItemClass {
        
        private string codeField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class PayInfo {
        
        private string classCodeField;
        
        private string payCodeField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ClassCode {
            get {
                return this.classCodeField;
            }
            set {
                this.classCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string PayCode {
            get {
                return this.payCodeField;
            }
            set {
                this.payCodeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class Rate {
        
        private string activityField;
        
        private string amountField;
        
        private string calctypeField;
        
        private string classField;
        
        private string codeField;
        
        private string departmentField;
        
        private string descriptionField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Activity {
            get {
                return this.activityField;
            }
            set {
                this.activityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Calctype {
            get {
                return this.calctypeField;
            }
            set {
                this.calctypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Class {
            get {
                return this.classField;
            }
            set {
                this.classField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Department {
            get {
                return this.departmentField;
            }
            set {
                this.departmentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ResolutionCodeDTO))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class ResolutionBaseDTO {
        
        private string defaultMessageField;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DefaultMessage {
            get {
                return this.defaultMessageField;
            }
            set {
                this.defaultMessageField = value;
            }
        }
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class ResolutionCodeDTO : ResolutionBaseDTO {
        
        private bool activeField;
        
        private bool activeFieldSpecified;
        
        private string codeField;
        
        private string descriptionField;
        
        public bool Active {
            get {
                return this.activeField;
            }
            set {
                this.activeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActiveSpecified {
            get {
                return this.activeFieldSpecified;
            }
            set {
                this.activeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class Supply {
        
        private string commentField;
        
        private System.DateTime dateField;
        
        private bool dateFieldSpecified;
        
        private string descriptionField;
        
        private int detailIdField;
        
        private bool detailIdFieldSpecified;
        
        private string partNumberField;
        
        private double quantityField;
        
        private bool quantityFieldSpecified;
        
        private double rateField;
        
        private bool rateFieldSpecified;
        
        private string taskNumberField;
        
        private Vendor vendorField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
        
        public System.DateTime Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateSpecified {
            get {
                return this.dateFieldSpecified;
            }
            set {
                this.dateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public int DetailId {
            get {
                return this.detailIdField;
            }
            set {
                this.detailIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DetailIdSpecified {
            get {
                return this.detailIdFieldSpecified;
            }
            set {
                this.detailIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string PartNumber {
            get {
                return this.partNumberField;
            }
            set {
                this.partNumberField = value;
            }
        }
        
        public double Quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantitySpecified {
            get {
                return this.quantityFieldSpecified;
            }
            set {
                this.quantityFieldSpecified = value;
            }
        }
        
        public double Rate {
            get {
                return this.rateField;
            }
            set {
                this.rateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RateSpecified {
            get {
                return this.rateFieldSpecified;
            }
            set {
                this.rateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string TaskNumber {
            get {
                return this.taskNumberField;
            }
            set {
                this.taskNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Vendor Vendor {
            get {
                return this.vendorField;
            }
            set {
                this.vendorField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class SupplyEntryDTO {
        
        private string commentField;
        
        private System.DateTime dateField;
        
        private bool dateFieldSpecified;
        
        private string descriptionField;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private string partNumberField;
        
        private double quantityField;
        
        private bool quantityFieldSpecified;
        
        private double rateField;
        
        private bool rateFieldSpecified;
        
        private string vendorCodeField;
        
        private string vendorNameField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
        
        public System.DateTime Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateSpecified {
            get {
                return this.dateFieldSpecified;
            }
            set {
                this.dateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string PartNumber {
            get {
                return this.partNumberField;
            }
            set {
                this.partNumberField = value;
            }
        }
        
        public double Quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantitySpecified {
            get {
                return this.quantityFieldSpecified;
            }
            set {
                this.quantityFieldSpecified = value;
            }
        }
        
        public double Rate {
            get {
                return this.rateField;
            }
            set {
                this.rateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RateSpecified {
            get {
                return this.rateFieldSpecified;
            }
            set {
                this.rateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string VendorCode {
            get {
                return this.vendorCodeField;
            }
            set {
                this.vendorCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string VendorName {
            get {
                return this.vendorNameField;
            }
            set {
                this.vendorNameField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class TaskCommentDTO {
        
        private string clerkNameField;
        
        private System.DateTime dateField;
        
        private bool dateFieldSpecified;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private string textField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ClerkName {
            get {
                return this.clerkNameField;
            }
            set {
                this.clerkNameField = value;
            }
        }
        
        public System.DateTime Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateSpecified {
            get {
                return this.dateFieldSpecified;
            }
            set {
                this.dateFieldSpecified = value;
            }
        }
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class TaskDTO {
        
        private string activityCodeField;
        
        private string activityDescriptionField;
        
        private string activityIdField;
        
        private Asset assetField;
        
        private ChecklistItemDTO[] checklistItemsField;
        
        private TaskCommentDTO[] commentsField;
        
        private string descriptionField;
        
        private EquipmentEntryDTO[] equipmentEntriesField;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private InventoryEntryDTO[] inventoryEntriesField;
        
        private LaborEntryDTO[] laborEntriesField;
        
        private string numberField;
        
        private string subjectOfServiceCodeField;
        
        private string subjectOfServiceDescriptionField;
        
        private SupplyEntryDTO[] supplyEntriesField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ActivityCode {
            get {
                return this.activityCodeField;
            }
            set {
                this.activityCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ActivityDescription {
            get {
                return this.activityDescriptionField;
            }
            set {
                this.activityDescriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ActivityId {
            get {
                return this.activityIdField;
            }
            set {
                this.activityIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Asset Asset {
            get {
                return this.assetField;
            }
            set {
                this.assetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public ChecklistItemDTO[] ChecklistItems {
            get {
                return this.checklistItemsField;
            }
            set {
                this.checklistItemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public TaskCommentDTO[] Comments {
            get {
                return this.commentsField;
            }
            set {
                this.commentsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public EquipmentEntryDTO[] EquipmentEntries {
            get {
                return this.equipmentEntriesField;
            }
            set {
                this.equipmentEntriesField = value;
            }
        }
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public InventoryEntryDTO[] InventoryEntries {
            get {
                return this.inventoryEntriesField;
            }
            set {
                this.inventoryEntriesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public LaborEntryDTO[] LaborEntries {
            get {
                return this.laborEntriesField;
            }
            set {
                this.laborEntriesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Number {
            get {
                return this.numberField;
            }
            set {
                this.numberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string SubjectOfServiceCode {
            get {
                return this.subjectOfServiceCodeField;
            }
            set {
                this.subjectOfServiceCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string SubjectOfServiceDescription {
            get {
                return this.subjectOfServiceDescriptionField;
            }
            set {
                this.subjectOfServiceDescriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public SupplyEntryDTO[] SupplyEntries {
            get {
                return this.supplyEntriesField;
            }
            set {
                this.supplyEntriesField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class UBWorkOrderCompletionErrorDTO {
        
        private string diagnosticMessageField;
        
        private string endUserMessageField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DiagnosticMessage {
            get {
                return this.diagnosticMessageField;
            }
            set {
                this.diagnosticMessageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string EndUserMessage {
            get {
                return this.endUserMessageField;
            }
            set {
                this.endUserMessageField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
    public partial class Vendor {
        
        private string codeField;
        
        private string nameField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class WorkOrderCommentDTO {
        
        private string clerkNameField;
        
        private System.DateTime dateField;
        
        private bool dateFieldSpecified;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private string textField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ClerkName {
            get {
                return this.clerkNameField;
            }
            set {
                this.clerkNameField = value;
            }
        }
        
        public System.DateTime Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateSpecified {
            get {
                return this.dateFieldSpecified;
            }
            set {
                this.dateFieldSpecified = value;
            }
        }
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class WorkOrderCustomCodeActivityDTO : CustomCodeBaseDTO {
        
        private int activityIdField;
        
        private bool activityIdFieldSpecified;
        
        public int ActivityId {
            get {
                return this.activityIdField;
            }
            set {
                this.activityIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActivityIdSpecified {
            get {
                return this.activityIdFieldSpecified;
            }
            set {
                this.activityIdFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class WorkOrderCustomCodeGlobalDTO : CustomCodeBaseDTO {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class WorkOrderCustomCodeServicingDepartmentDTO : CustomCodeBaseDTO {
        
        private int servicingDepartmentIdField;
        
        private bool servicingDepartmentIdFieldSpecified;
        
        public int ServicingDepartmentId {
            get {
                return this.servicingDepartmentIdField;
            }
            set {
                this.servicingDepartmentIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ServicingDepartmentIdSpecified {
            get {
                return this.servicingDepartmentIdFieldSpecified;
            }
            set {
                this.servicingDepartmentIdFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class WorkOrderCustomDataActivityDTO : WorkOrderCustomDataBaseDTO {
        
        private int activityIdField;
        
        private bool activityIdFieldSpecified;
        
        public int ActivityId {
            get {
                return this.activityIdField;
            }
            set {
                this.activityIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActivityIdSpecified {
            get {
                return this.activityIdFieldSpecified;
            }
            set {
                this.activityIdFieldSpecified = value;
            }
        }
    }

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WorkOrderCustomDataActivityDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WorkOrderCustomDataGlobalDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WorkOrderCustomDataServicingDepartmentDTO))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class WorkOrderCustomDataBaseDTO : CustomDataBaseDTO {
        
        private int workOrderIdField;
        
        private bool workOrderIdFieldSpecified;
        
        public int WorkOrderId {
            get {
                return this.workOrderIdField;
            }
            set {
                this.workOrderIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WorkOrderIdSpecified {
            get {
                return this.workOrderIdFieldSpecified;
            }
            set {
                this.workOrderIdFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class WorkOrderCustomDataGlobalDTO : WorkOrderCustomDataBaseDTO {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class WorkOrderCustomDataServicingDepartmentDTO : WorkOrderCustomDataBaseDTO {
        
        private int servicingDepartmentIdField;
        
        private bool servicingDepartmentIdFieldSpecified;
        
        public int ServicingDepartmentId {
            get {
                return this.servicingDepartmentIdField;
            }
            set {
                this.servicingDepartmentIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ServicingDepartmentIdSpecified {
            get {
                return this.servicingDepartmentIdFieldSpecified;
            }
            set {
                this.servicingDepartmentIdFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class WorkOrderCustomFieldActivityDTO : WorkOrderCustomFieldBaseDTO {
        
        private int activityIdField;
        
        private bool activityIdFieldSpecified;
        
        public int ActivityId {
            get {
                return this.activityIdField;
            }
            set {
                this.activityIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActivityIdSpecified {
            get {
                return this.activityIdFieldSpecified;
            }
            set {
                this.activityIdFieldSpecified = value;
            }
        }
    }

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WorkOrderCustomFieldActivityDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WorkOrderCustomFieldGlobalDTO))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WorkOrderCustomFieldServicingDepartmentDTO))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class WorkOrderCustomFieldBaseDTO : CustomFieldBaseDTO {
        
        private int workOrderCustomFieldGroupIdField;
        
        private bool workOrderCustomFieldGroupIdFieldSpecified;
        
        public int WorkOrderCustomFieldGroupId {
            get {
                return this.workOrderCustomFieldGroupIdField;
            }
            set {
                this.workOrderCustomFieldGroupIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WorkOrderCustomFieldGroupIdSpecified {
            get {
                return this.workOrderCustomFieldGroupIdFieldSpecified;
            }
            set {
                this.workOrderCustomFieldGroupIdFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class WorkOrderCustomFieldGlobalDTO : WorkOrderCustomFieldBaseDTO {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class WorkOrderCustomFieldGroupDTO : CustomFieldGroupBaseDTO {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class WorkOrderCustomFieldServicingDepartmentDTO : WorkOrderCustomFieldBaseDTO {
        
        private int servicingDepartmentIdField;
        
        private bool servicingDepartmentIdFieldSpecified;
        
        public int ServicingDepartmentId {
            get {
                return this.servicingDepartmentIdField;
            }
            set {
                this.servicingDepartmentIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ServicingDepartmentIdSpecified {
            get {
                return this.servicingDepartmentIdFieldSpecified;
            }
            set {
                this.servicingDepartmentIdFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class WorkOrderDTO {
        
        private string addressCityField;
        
        private string addressStateField;
        
        private string addressStreetField;
        
        private string addressZipField;
        
        private AssigneeCrewDTO assignedCrewField;
        
        private AssigneeCustomDTO assignedCustomField;
        
        private AssigneeEmployeeDTO assignedEmployeeField;
        
        private string assignedToFirstNameField;
        
        private string assignedToLastNameField;
        
        private AssigneeUBTechDTO assignedUBTechField;
        
        private AssigneeVendorDTO assignedVendorField;
        
        private int[] availableActionStatusCodesField;
        
        private WorkOrderCommentDTO[] commentsField;
        
        private ContactDTO[] contactsField;
        
        private int coordinateWKIDField;
        
        private bool coordinateWKIDFieldSpecified;
        
        private System.DateTime createdDateField;
        
        private bool createdDateFieldSpecified;
        
        private WorkOrderCustomDataActivityDTO[] customDataActivitiesField;
        
        private WorkOrderCustomDataGlobalDTO[] customDataGlobalsField;
        
        private WorkOrderCustomDataServicingDepartmentDTO[] customDataServicingDepartmentsField;
        
        private string descriptionField;
        
        private int idField;
        
        private bool idFieldSpecified;
        
        private bool isChecklistRequiredField;
        
        private bool isChecklistRequiredFieldSpecified;
        
        private bool isEmergencyField;
        
        private bool isEmergencyFieldSpecified;
        
        private double latitudeField;
        
        private bool latitudeFieldSpecified;
        
        private string legacyWorkOrderTypeCodeField;
        
        private double longitudeField;
        
        private bool longitudeFieldSpecified;
        
        private string numberField;
        
        private string pendingWorkFlowMessageField;
        
        private string priorityCodeField;
        
        private string priorityCodeWeightingField;
        
        private string priorityDescriptionField;
        
        private System.DateTime requestedEndDateField;
        
        private bool requestedEndDateFieldSpecified;
        
        private System.DateTime requestedStartDateField;
        
        private bool requestedStartDateFieldSpecified;
        
        private int? resolutionCodeIdField;
        
        private bool resolutionCodeIdFieldSpecified;
        
        private System.DateTime scheduledEndDateField;
        
        private bool scheduledEndDateFieldSpecified;
        
        private System.DateTime scheduledStartDateField;
        
        private bool scheduledStartDateFieldSpecified;
        
        private string servicingDepartmentCodeField;
        
        private int servicingDepartmentIdField;
        
        private bool servicingDepartmentIdFieldSpecified;
        
        private int statusCodeField;
        
        private bool statusCodeFieldSpecified;
        
        private TaskDTO[] tasksField;
        
        private string uBAccountField;
        
        private UBWorkOrderCommentsDTO uBCommentsField;
        
        private UBWorkOrderCompletionInfoDTO uBCompletionInfoField;
        
        private UBCustomerDTO uBCustomerField;
        
        private UBWorkOrderNoteDTO uBNoteField;
        
        private string uBReasonCodeField;
        
        private string uBReasonDescriptionField;
        
        private UBWorkOrderServiceInfoDTO[] uBServiceInfosField;
        
        private string uBWorkOrderTypeCodeField;
        
        private string uBWorkOrderTypeDescriptionField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AddressCity {
            get {
                return this.addressCityField;
            }
            set {
                this.addressCityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AddressState {
            get {
                return this.addressStateField;
            }
            set {
                this.addressStateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AddressStreet {
            get {
                return this.addressStreetField;
            }
            set {
                this.addressStreetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AddressZip {
            get {
                return this.addressZipField;
            }
            set {
                this.addressZipField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public AssigneeCrewDTO AssignedCrew {
            get {
                return this.assignedCrewField;
            }
            set {
                this.assignedCrewField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public AssigneeCustomDTO AssignedCustom {
            get {
                return this.assignedCustomField;
            }
            set {
                this.assignedCustomField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public AssigneeEmployeeDTO AssignedEmployee {
            get {
                return this.assignedEmployeeField;
            }
            set {
                this.assignedEmployeeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AssignedToFirstName {
            get {
                return this.assignedToFirstNameField;
            }
            set {
                this.assignedToFirstNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AssignedToLastName {
            get {
                return this.assignedToLastNameField;
            }
            set {
                this.assignedToLastNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public AssigneeUBTechDTO AssignedUBTech {
            get {
                return this.assignedUBTechField;
            }
            set {
                this.assignedUBTechField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public AssigneeVendorDTO AssignedVendor {
            get {
                return this.assignedVendorField;
            }
            set {
                this.assignedVendorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")]
        public int[] AvailableActionStatusCodes {
            get {
                return this.availableActionStatusCodesField;
            }
            set {
                this.availableActionStatusCodesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public WorkOrderCommentDTO[] Comments {
            get {
                return this.commentsField;
            }
            set {
                this.commentsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="InspectorTest.Model.WorkOrderModel")]
        public ContactDTO[] Contacts {
            get {
                return this.contactsField;
            }
            set {
                this.contactsField = value;
            }
        }
        
        public int CoordinateWKID {
            get {
                return this.coordinateWKIDField;
            }
            set {
                this.coordinateWKIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CoordinateWKIDSpecified {
            get {
                return this.coordinateWKIDFieldSpecified;
            }
            set {
                this.coordinateWKIDFieldSpecified = value;
            }
        }
        
        public System.DateTime CreatedDate {
            get {
                return this.createdDateField;
            }
            set {
                this.createdDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CreatedDateSpecified {
            get {
                return this.createdDateFieldSpecified;
            }
            set {
                this.createdDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public WorkOrderCustomDataActivityDTO[] CustomDataActivities {
            get {
                return this.customDataActivitiesField;
            }
            set {
                this.customDataActivitiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public WorkOrderCustomDataGlobalDTO[] CustomDataGlobals {
            get {
                return this.customDataGlobalsField;
            }
            set {
                this.customDataGlobalsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public WorkOrderCustomDataServicingDepartmentDTO[] CustomDataServicingDepartments {
            get {
                return this.customDataServicingDepartmentsField;
            }
            set {
                this.customDataServicingDepartmentsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }
        
        public bool IsChecklistRequired {
            get {
                return this.isChecklistRequiredField;
            }
            set {
                this.isChecklistRequiredField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsChecklistRequiredSpecified {
            get {
                return this.isChecklistRequiredFieldSpecified;
            }
            set {
                this.isChecklistRequiredFieldSpecified = value;
            }
        }
        
        public bool IsEmergency {
            get {
                return this.isEmergencyField;
            }
            set {
                this.isEmergencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsEmergencySpecified {
            get {
                return this.isEmergencyFieldSpecified;
            }
            set {
                this.isEmergencyFieldSpecified = value;
            }
        }
        
        public double Latitude {
            get {
                return this.latitudeField;
            }
            set {
                this.latitudeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LatitudeSpecified {
            get {
                return this.latitudeFieldSpecified;
            }
            set {
                this.latitudeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string LegacyWorkOrderTypeCode {
            get {
                return this.legacyWorkOrderTypeCodeField;
            }
            set {
                this.legacyWorkOrderTypeCodeField = value;
            }
        }
        
        public double Longitude {
            get {
                return this.longitudeField;
            }
            set {
                this.longitudeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LongitudeSpecified {
            get {
                return this.longitudeFieldSpecified;
            }
            set {
                this.longitudeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Number {
            get {
                return this.numberField;
            }
            set {
                this.numberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string PendingWorkFlowMessage {
            get {
                return this.pendingWorkFlowMessageField;
            }
            set {
                this.pendingWorkFlowMessageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string PriorityCode {
            get {
                return this.priorityCodeField;
            }
            set {
                this.priorityCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string PriorityCodeWeighting {
            get {
                return this.priorityCodeWeightingField;
            }
            set {
                this.priorityCodeWeightingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string PriorityDescription {
            get {
                return this.priorityDescriptionField;
            }
            set {
                this.priorityDescriptionField = value;
            }
        }
        
        public System.DateTime RequestedEndDate {
            get {
                return this.requestedEndDateField;
            }
            set {
                this.requestedEndDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RequestedEndDateSpecified {
            get {
                return this.requestedEndDateFieldSpecified;
            }
            set {
                this.requestedEndDateFieldSpecified = value;
            }
        }
        
        public System.DateTime RequestedStartDate {
            get {
                return this.requestedStartDateField;
            }
            set {
                this.requestedStartDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RequestedStartDateSpecified {
            get {
                return this.requestedStartDateFieldSpecified;
            }
            set {
                this.requestedStartDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public int? ResolutionCodeId {
            get {
                return this.resolutionCodeIdField;
            }
            set {
                this.resolutionCodeIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResolutionCodeIdSpecified {
            get {
                return this.resolutionCodeIdFieldSpecified;
            }
            set {
                this.resolutionCodeIdFieldSpecified = value;
            }
        }
        
        public System.DateTime ScheduledEndDate {
            get {
                return this.scheduledEndDateField;
            }
            set {
                this.scheduledEndDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ScheduledEndDateSpecified {
            get {
                return this.scheduledEndDateFieldSpecified;
            }
            set {
                this.scheduledEndDateFieldSpecified = value;
            }
        }
        
        public System.DateTime ScheduledStartDate {
            get {
                return this.scheduledStartDateField;
            }
            set {
                this.scheduledStartDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ScheduledStartDateSpecified {
            get {
                return this.scheduledStartDateFieldSpecified;
            }
            set {
                this.scheduledStartDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ServicingDepartmentCode {
            get {
                return this.servicingDepartmentCodeField;
            }
            set {
                this.servicingDepartmentCodeField = value;
            }
        }
        
        public int ServicingDepartmentId {
            get {
                return this.servicingDepartmentIdField;
            }
            set {
                this.servicingDepartmentIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ServicingDepartmentIdSpecified {
            get {
                return this.servicingDepartmentIdFieldSpecified;
            }
            set {
                this.servicingDepartmentIdFieldSpecified = value;
            }
        }
        
        public int StatusCode {
            get {
                return this.statusCodeField;
            }
            set {
                this.statusCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StatusCodeSpecified {
            get {
                return this.statusCodeFieldSpecified;
            }
            set {
                this.statusCodeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public TaskDTO[] Tasks {
            get {
                return this.tasksField;
            }
            set {
                this.tasksField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string UBAccount {
            get {
                return this.uBAccountField;
            }
            set {
                this.uBAccountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public UBWorkOrderCommentsDTO UBComments {
            get {
                return this.uBCommentsField;
            }
            set {
                this.uBCommentsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public UBWorkOrderCompletionInfoDTO UBCompletionInfo {
            get {
                return this.uBCompletionInfoField;
            }
            set {
                this.uBCompletionInfoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public UBCustomerDTO UBCustomer {
            get {
                return this.uBCustomerField;
            }
            set {
                this.uBCustomerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public UBWorkOrderNoteDTO UBNote {
            get {
                return this.uBNoteField;
            }
            set {
                this.uBNoteField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string UBReasonCode {
            get {
                return this.uBReasonCodeField;
            }
            set {
                this.uBReasonCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string UBReasonDescription {
            get {
                return this.uBReasonDescriptionField;
            }
            set {
                this.uBReasonDescriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public UBWorkOrderServiceInfoDTO[] UBServiceInfos {
            get {
                return this.uBServiceInfosField;
            }
            set {
                this.uBServiceInfosField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string UBWorkOrderTypeCode {
            get {
                return this.uBWorkOrderTypeCodeField;
            }
            set {
                this.uBWorkOrderTypeCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string UBWorkOrderTypeDescription {
            get {
                return this.uBWorkOrderTypeDescriptionField;
            }
            set {
                this.uBWorkOrderTypeDescriptionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class WorkOrderSettingsDTO {
        
        private AttachmentTypeDTO defaultFieldSheetTCMAttachmentTypeField;
        
        private bool restrictActivitiesField;
        
        private bool restrictActivitiesFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public AttachmentTypeDTO DefaultFieldSheetTCMAttachmentType {
            get {
                return this.defaultFieldSheetTCMAttachmentTypeField;
            }
            set {
                this.defaultFieldSheetTCMAttachmentTypeField = value;
            }
        }
        
        public bool RestrictActivities {
            get {
                return this.restrictActivitiesField;
            }
            set {
                this.restrictActivitiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RestrictActivitiesSpecified {
            get {
                return this.restrictActivitiesFieldSpecified;
            }
            set {
                this.restrictActivitiesFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")]
    public partial class ArrayOfKeyValueOfstringbooleanKeyValueOfstringboolean {
        
        private string keyField;
        
        private bool valueField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        public bool Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")]
    public partial class ArrayOfKeyValueOfstringstringKeyValueOfstringstring {
        
        private string keyField;
        
        private string valueField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
}
