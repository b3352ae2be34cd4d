namespace FieldSheet.Droid.GalrotiaMobileWorkOrderService {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class UBServiceDTO {
        
        private string codeField;
        
        private string descriptionField;
        
        private string idField;
        
        private bool isElectricField;
        
        private bool isElectricFieldSpecified;
        
        private bool isMeteredField;
        
        private bool isMeteredFieldSpecified;
        
        private string rateCodeField;
        
        private string rateDescriptionField;
        
        private int readSequenceField;
        
        private bool readSequenceFieldSpecified;
        
        private string routeField;
        
        private string serviceStatusCodeField;
        
        private string serviceStatusDescriptionField;
        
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
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public bool IsElectric {
            get {
                return this.isElectricField;
            }
            set {
                this.isElectricField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsElectricSpecified {
            get {
                return this.isElectricFieldSpecified;
            }
            set {
                this.isElectricFieldSpecified = value;
            }
        }
        
        public bool IsMetered {
            get {
                return this.isMeteredField;
            }
            set {
                this.isMeteredField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsMeteredSpecified {
            get {
                return this.isMeteredFieldSpecified;
            }
            set {
                this.isMeteredFieldSpecified = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string RateDescription {
            get {
                return this.rateDescriptionField;
            }
            set {
                this.rateDescriptionField = value;
            }
        }
        
        public int ReadSequence {
            get {
                return this.readSequenceField;
            }
            set {
                this.readSequenceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReadSequenceSpecified {
            get {
                return this.readSequenceFieldSpecified;
            }
            set {
                this.readSequenceFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Route {
            get {
                return this.routeField;
            }
            set {
                this.routeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ServiceStatusCode {
            get {
                return this.serviceStatusCodeField;
            }
            set {
                this.serviceStatusCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ServiceStatusDescription {
            get {
                return this.serviceStatusDescriptionField;
            }
            set {
                this.serviceStatusDescriptionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class UBWorkOrderServiceMeterDTO {
        
        private bool? connectMeterFlagField;
        
        private bool connectMeterFlagFieldSpecified;
        
        private double demandField;
        
        private bool demandFieldSpecified;
        
        private string demandOverrideCodeField;
        
        private double kVARHField;
        
        private bool kVARHFieldSpecified;
        
        private string kVARHOverrideCodeField;
        
        private double oldMeterDemandField;
        
        private bool oldMeterDemandFieldSpecified;
        
        private double oldMeterKVARHField;
        
        private bool oldMeterKVARHFieldSpecified;
        
        private System.DateTime oldMeterReadDateField;
        
        private bool oldMeterReadDateFieldSpecified;
        
        private int oldMeterReadingField;
        
        private bool oldMeterReadingFieldSpecified;
        
        private bool? oldMeterRemoveFlagField;
        
        private bool oldMeterRemoveFlagFieldSpecified;
        
        private string oldMeterStatusCodeField;
        
        private string oldMeterStatusDescriptionField;
        
        private string readCodeField;
        
        private System.DateTime readDateField;
        
        private bool readDateFieldSpecified;
        
        private int readSequenceField;
        
        private bool readSequenceFieldSpecified;
        
        private int readingField;
        
        private bool readingFieldSpecified;
        
        private string readingOverrideCodeField;
        
        private string reasonCodeField;
        
        private string reasonDescriptionField;

        private string remoteIdField;
        
        private string routeField;
        
        private string serviceCommentField;
        
        private string serviceStatusCodeField;
        
        private string serviceStatusDescriptionField;
        
        private UBMeterDTO uBMeterField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public bool? ConnectMeterFlag {
            get {
                return this.connectMeterFlagField;
            }
            set {
                this.connectMeterFlagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConnectMeterFlagSpecified {
            get {
                return this.connectMeterFlagFieldSpecified;
            }
            set {
                this.connectMeterFlagFieldSpecified = value;
            }
        }
        
        public double Demand {
            get {
                return this.demandField;
            }
            set {
                this.demandField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DemandSpecified {
            get {
                return this.demandFieldSpecified;
            }
            set {
                this.demandFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DemandOverrideCode {
            get {
                return this.demandOverrideCodeField;
            }
            set {
                this.demandOverrideCodeField = value;
            }
        }
        
        public double KVARH {
            get {
                return this.kVARHField;
            }
            set {
                this.kVARHField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KVARHSpecified {
            get {
                return this.kVARHFieldSpecified;
            }
            set {
                this.kVARHFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string KVARHOverrideCode {
            get {
                return this.kVARHOverrideCodeField;
            }
            set {
                this.kVARHOverrideCodeField = value;
            }
        }
        
        public double OldMeterDemand {
            get {
                return this.oldMeterDemandField;
            }
            set {
                this.oldMeterDemandField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OldMeterDemandSpecified {
            get {
                return this.oldMeterDemandFieldSpecified;
            }
            set {
                this.oldMeterDemandFieldSpecified = value;
            }
        }
        
        public double OldMeterKVARH {
            get {
                return this.oldMeterKVARHField;
            }
            set {
                this.oldMeterKVARHField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OldMeterKVARHSpecified {
            get {
                return this.oldMeterKVARHFieldSpecified;
            }
            set {
                this.oldMeterKVARHFieldSpecified = value;
            }
        }
        
        public System.DateTime OldMeterReadDate {
            get {
                return this.oldMeterReadDateField;
            }
            set {
                this.oldMeterReadDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OldMeterReadDateSpecified {
            get {
                return this.oldMeterReadDateFieldSpecified;
            }
            set {
                this.oldMeterReadDateFieldSpecified = value;
            }
        }
        
        public int OldMeterReading {
            get {
                return this.oldMeterReadingField;
            }
            set {
                this.oldMeterReadingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OldMeterReadingSpecified {
            get {
                return this.oldMeterReadingFieldSpecified;
            }
            set {
                this.oldMeterReadingFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public bool? OldMeterRemoveFlag {
            get {
                return this.oldMeterRemoveFlagField;
            }
            set {
                this.oldMeterRemoveFlagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OldMeterRemoveFlagSpecified {
            get {
                return this.oldMeterRemoveFlagFieldSpecified;
            }
            set {
                this.oldMeterRemoveFlagFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string OldMeterStatusCode {
            get {
                return this.oldMeterStatusCodeField;
            }
            set {
                this.oldMeterStatusCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string OldMeterStatusDescription {
            get {
                return this.oldMeterStatusDescriptionField;
            }
            set {
                this.oldMeterStatusDescriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ReadCode {
            get {
                return this.readCodeField;
            }
            set {
                this.readCodeField = value;
            }
        }
        
        public System.DateTime ReadDate {
            get {
                return this.readDateField;
            }
            set {
                this.readDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReadDateSpecified {
            get {
                return this.readDateFieldSpecified;
            }
            set {
                this.readDateFieldSpecified = value;
            }
        }
        
        public int ReadSequence {
            get {
                return this.readSequenceField;
            }
            set {
                this.readSequenceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReadSequenceSpecified {
            get {
                return this.readSequenceFieldSpecified;
            }
            set {
                this.readSequenceFieldSpecified = value;
            }
        }
        
        public int Reading {
            get {
                return this.readingField;
            }
            set {
                this.readingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReadingSpecified {
            get {
                return this.readingFieldSpecified;
            }
            set {
                this.readingFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ReadingOverrideCode {
            get {
                return this.readingOverrideCodeField;
            }
            set {
                this.readingOverrideCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ReasonCode {
            get {
                return this.reasonCodeField;
            }
            set {
                this.reasonCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ReasonDescription {
            get {
                return this.reasonDescriptionField;
            }
            set {
                this.reasonDescriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string RemoteId {
            get {
                return this.remoteIdField;
            }
            set {
                this.remoteIdField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Route {
            get {
                return this.routeField;
            }
            set {
                this.routeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ServiceComment {
            get {
                return this.serviceCommentField;
            }
            set {
                this.serviceCommentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ServiceStatusCode {
            get {
                return this.serviceStatusCodeField;
            }
            set {
                this.serviceStatusCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ServiceStatusDescription {
            get {
                return this.serviceStatusDescriptionField;
            }
            set {
                this.serviceStatusDescriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public UBMeterDTO UBMeter {
            get {
                return this.uBMeterField;
            }
            set {
                this.uBMeterField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class UBMeterDTO {
        
        private int demandDecimalsField;
        
        private bool demandDecimalsFieldSpecified;
        
        private int demandPositionsField;
        
        private bool demandPositionsFieldSpecified;
        
        private int fixedZerosField;
        
        private bool fixedZerosFieldSpecified;
        
        private string flowTypeCodeField;
        
        private string flowTypeDescriptionField;
        
        private string idField;
        
        private bool isCumulativeDemandMeterEnabledField;
        
        private bool isCumulativeDemandMeterEnabledFieldSpecified;
        
        private bool isKilovarHourMeterEnabledField;
        
        private bool isKilovarHourMeterEnabledFieldSpecified;
        
        private string manufacturerCodeField;
        
        private string manufacturerDescriptionField;
        
        private string meterDetailGalrotiaIdField;
        
        private string meterTypeCodeField;
        
        private string meterTypeDescriptionField;
        
        private string galrotiaIdField;
        
        private int numberOfDialsField;
        
        private bool numberOfDialsFieldSpecified;
        
        private string serialNumberField;
        
        private string serviceCategoryField;
        
        private string serviceCommentField;
        
        private string serviceStatusCodeField;
        
        private string serviceStatusDescriptionField;
        
        private string sizeCodeField;
        
        private string sizeDescriptionField;
        
        public int DemandDecimals {
            get {
                return this.demandDecimalsField;
            }
            set {
                this.demandDecimalsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DemandDecimalsSpecified {
            get {
                return this.demandDecimalsFieldSpecified;
            }
            set {
                this.demandDecimalsFieldSpecified = value;
            }
        }
        
        public int DemandPositions {
            get {
                return this.demandPositionsField;
            }
            set {
                this.demandPositionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DemandPositionsSpecified {
            get {
                return this.demandPositionsFieldSpecified;
            }
            set {
                this.demandPositionsFieldSpecified = value;
            }
        }
        
        public int FixedZeros {
            get {
                return this.fixedZerosField;
            }
            set {
                this.fixedZerosField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FixedZerosSpecified {
            get {
                return this.fixedZerosFieldSpecified;
            }
            set {
                this.fixedZerosFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string FlowTypeCode {
            get {
                return this.flowTypeCodeField;
            }
            set {
                this.flowTypeCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string FlowTypeDescription {
            get {
                return this.flowTypeDescriptionField;
            }
            set {
                this.flowTypeDescriptionField = value;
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
        
        public bool IsCumulativeDemandMeterEnabled {
            get {
                return this.isCumulativeDemandMeterEnabledField;
            }
            set {
                this.isCumulativeDemandMeterEnabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsCumulativeDemandMeterEnabledSpecified {
            get {
                return this.isCumulativeDemandMeterEnabledFieldSpecified;
            }
            set {
                this.isCumulativeDemandMeterEnabledFieldSpecified = value;
            }
        }
        
        public bool IsKilovarHourMeterEnabled {
            get {
                return this.isKilovarHourMeterEnabledField;
            }
            set {
                this.isKilovarHourMeterEnabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsKilovarHourMeterEnabledSpecified {
            get {
                return this.isKilovarHourMeterEnabledFieldSpecified;
            }
            set {
                this.isKilovarHourMeterEnabledFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ManufacturerCode {
            get {
                return this.manufacturerCodeField;
            }
            set {
                this.manufacturerCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ManufacturerDescription {
            get {
                return this.manufacturerDescriptionField;
            }
            set {
                this.manufacturerDescriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string MeterDetailGalrotiaId {
            get {
                return this.meterDetailGalrotiaIdField;
            }
            set {
                this.meterDetailGalrotiaIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string MeterTypeCode {
            get {
                return this.meterTypeCodeField;
            }
            set {
                this.meterTypeCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string MeterTypeDescription {
            get {
                return this.meterTypeDescriptionField;
            }
            set {
                this.meterTypeDescriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string GalrotiaId {
            get {
                return this.galrotiaIdField;
            }
            set {
                this.galrotiaIdField = value;
            }
        }
        
        public int NumberOfDials {
            get {
                return this.numberOfDialsField;
            }
            set {
                this.numberOfDialsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NumberOfDialsSpecified {
            get {
                return this.numberOfDialsFieldSpecified;
            }
            set {
                this.numberOfDialsFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string SerialNumber {
            get {
                return this.serialNumberField;
            }
            set {
                this.serialNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ServiceCategory {
            get {
                return this.serviceCategoryField;
            }
            set {
                this.serviceCategoryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ServiceComment {
            get {
                return this.serviceCommentField;
            }
            set {
                this.serviceCommentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ServiceStatusCode {
            get {
                return this.serviceStatusCodeField;
            }
            set {
                this.serviceStatusCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ServiceStatusDescription {
            get {
                return this.serviceStatusDescriptionField;
            }
            set {
                this.serviceStatusDescriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string SizeCode {
            get {
                return this.sizeCodeField;
            }
            set {
                this.sizeCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string SizeDescription {
            get {
                return this.sizeDescriptionField;
            }
            set {
                this.sizeDescriptionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class UBServiceMeterDTO {
        
        private double previousDemandField;
        
        private bool previousDemandFieldSpecified;
        
        private double previousKVARHField;
        
        private bool previousKVARHFieldSpecified;
        
        private int previousReadingField;
        
        private bool previousReadingFieldSpecified;
        
        private UBMeterDTO uBMeterField;
        
        public double PreviousDemand {
            get {
                return this.previousDemandField;
            }
            set {
                this.previousDemandField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PreviousDemandSpecified {
            get {
                return this.previousDemandFieldSpecified;
            }
            set {
                this.previousDemandFieldSpecified = value;
            }
        }
        
        public double PreviousKVARH {
            get {
                return this.previousKVARHField;
            }
            set {
                this.previousKVARHField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PreviousKVARHSpecified {
            get {
                return this.previousKVARHFieldSpecified;
            }
            set {
                this.previousKVARHFieldSpecified = value;
            }
        }
        
        public int PreviousReading {
            get {
                return this.previousReadingField;
            }
            set {
                this.previousReadingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PreviousReadingSpecified {
            get {
                return this.previousReadingFieldSpecified;
            }
            set {
                this.previousReadingFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public UBMeterDTO UBMeter {
            get {
                return this.uBMeterField;
            }
            set {
                this.uBMeterField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class UBWorkOrderServiceInfoDTO {
        
        private bool isPrimaryField;
        
        private bool isPrimaryFieldSpecified;
        
        private UBServiceMeterDTO otherServiceMeterField;
        
        private UBWorkOrderServiceMeterDTO otherWorkOrderServiceMeterField;
        
        private UBServiceMeterDTO readServiceMeterField;
        
        private UBWorkOrderServiceMeterDTO readWorkOrderServiceMeterField;
        
        private UBServiceDTO uBServiceField;
        
        public bool IsPrimary {
            get {
                return this.isPrimaryField;
            }
            set {
                this.isPrimaryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsPrimarySpecified {
            get {
                return this.isPrimaryFieldSpecified;
            }
            set {
                this.isPrimaryFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public UBServiceMeterDTO OtherServiceMeter {
            get {
                return this.otherServiceMeterField;
            }
            set {
                this.otherServiceMeterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public UBWorkOrderServiceMeterDTO OtherWorkOrderServiceMeter {
            get {
                return this.otherWorkOrderServiceMeterField;
            }
            set {
                this.otherWorkOrderServiceMeterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public UBServiceMeterDTO ReadServiceMeter {
            get {
                return this.readServiceMeterField;
            }
            set {
                this.readServiceMeterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public UBWorkOrderServiceMeterDTO ReadWorkOrderServiceMeter {
            get {
                return this.readWorkOrderServiceMeterField;
            }
            set {
                this.readWorkOrderServiceMeterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public UBServiceDTO UBService {
            get {
                return this.uBServiceField;
            }
            set {
                this.uBServiceField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class UBWorkOrderNoteDTO {
        
        private string textField;
        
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
    public partial class UBCustomerDTO {
        
        private string emailAddressField;
        
        private string nameField;
        
        private string numberField;
        
        private string phoneNumberField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string EmailAddress {
            get {
                return this.emailAddressField;
            }
            set {
                this.emailAddressField = value;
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
        public string Number {
            get {
                return this.numberField;
            }
            set {
                this.numberField = value;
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
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class UBWorkOrderCompletionInfoDTO {
        
        private System.DateTime dateField;
        
        private bool dateFieldSpecified;
        
        private string endTimeField;
        
        private string reasonCodeField;
        
        private string reasonDescriptionField;
        
        private string recordedByField;
        
        private string startTimeField;
        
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
        public string EndTime {
            get {
                return this.endTimeField;
            }
            set {
                this.endTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ReasonCode {
            get {
                return this.reasonCodeField;
            }
            set {
                this.reasonCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ReasonDescription {
            get {
                return this.reasonDescriptionField;
            }
            set {
                this.reasonDescriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string RecordedBy {
            get {
                return this.recordedByField;
            }
            set {
                this.recordedByField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string StartTime {
            get {
                return this.startTimeField;
            }
            set {
                this.startTimeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Ixrolia.Galrotia.Mobile.WebServices.Model.WorkOrderMo" +
        "del")]
    public partial class UBWorkOrderCommentsDTO {
        
        private string comment1Field;
        
        private string comment2Field;
        
        private string comment3Field;
        
        private string comment4Field;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Comment1 {
            get {
                return this.comment1Field;
            }
            set {
                this.comment1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Comment2 {
            get {
                return this.comment2Field;
            }
            set {
                this.comment2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Comment3 {
            get {
                return this.comment3Field;
            }
            set {
                this.comment3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Comment4 {
            get {
                return this.comment4Field;
            }
            set {
                this.comment4Field = value;
            }
        }
    }
}
