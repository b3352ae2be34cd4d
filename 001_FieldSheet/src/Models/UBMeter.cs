/*
 * Holds one meter's description, filled either from a service DTO or by copying another UBMeter.
 * Both the DTO constructor and Clone set the same 21 properties in the same order, each through
 * its public setter. If a property is added, both lists must be updated or one copy path will
 * silently skip it. Derived classes such as UBAvailableMeter add their own fields, which neither
 * path sets.
 */
namespace FieldSheet.Models
{
    /// <summary>
    /// Abstract meter data; property setters raise change notifications, except GalrotiaId, which
    /// is a plain property.
    /// </summary>
    public abstract class UBMeter : Ixrolia.Xamarin.Models.NotifyPropertyChangedBase
    {
        /// <summary>
        /// Leaves every string null, every bool false and every int 0.
        /// </summary>
        public UBMeter()
        {
        }

        /// <summary>
        /// Copies field by field with no null check. Each notifying setter therefore runs during
        /// construction, before any listener could have subscribed.
        /// </summary>
        public UBMeter(FieldSheet.Droid.GalrotiaMobileWorkOrderService.UBMeterDTO source)
        {
            GalrotiaId = source.GalrotiaId;
            SerialNumber = source.SerialNumber;
            ManufacturerCode = source.ManufacturerCode;
            ManufacturerDescription = source.ManufacturerDescription;
            ServiceStatusCode = source.ServiceStatusCode;
            ServiceStatusDescription = source.ServiceStatusDescription;
            ServiceCategory = source.ServiceCategory;
            ServiceComment = source.ServiceComment;
            IsCumulativeDemandMeterEnabled = source.IsCumulativeDemandMeterEnabled;
            IsKilovarHourMeterEnabled = source.IsKilovarHourMeterEnabled;
            MeterDetailGalrotiaId = source.MeterDetailGalrotiaId;
            MeterTypeCode = source.MeterTypeCode;
            MeterTypeDescription = source.MeterTypeDescription;
            SizeCode = source.SizeCode;
            SizeDescription = source.SizeDescription;
            FlowTypeCode = source.FlowTypeCode;
            FlowTypeDescription = source.FlowTypeDescription;
            NumberOfDials = source.NumberOfDials;
            FixedZeros = source.FixedZeros;
            DemandPositions = source.DemandPositions;
            DemandDecimals = source.DemandDecimals;
        }

        /// <summary>
        /// Overwrites this instance in place rather than returning a new one. Properties declared
        /// in derived classes, such as a subclass key, keep their current values. Because the
        /// setters are used, bound listeners see each changed property.
        /// </summary>
        public void Clone(UBMeter source)
        {
            GalrotiaId = source.GalrotiaId;
            SerialNumber = source.SerialNumber;
            ManufacturerCode = source.ManufacturerCode;
            ManufacturerDescription = source.ManufacturerDescription;
            ServiceStatusCode = source.ServiceStatusCode;
            ServiceStatusDescription = source.ServiceStatusDescription;
            ServiceCategory = source.ServiceCategory;
            ServiceComment = source.ServiceComment;
            IsCumulativeDemandMeterEnabled = source.IsCumulativeDemandMeterEnabled;
            IsKilovarHourMeterEnabled = source.IsKilovarHourMeterEnabled;
            MeterDetailGalrotiaId = source.MeterDetailGalrotiaId;
            MeterTypeCode = source.MeterTypeCode;
            MeterTypeDescription = source.MeterTypeDescription;
            SizeCode = source.SizeCode;
            SizeDescription = source.SizeDescription;
            FlowTypeCode = source.FlowTypeCode;
            FlowTypeDescription = source.FlowTypeDescription;
            NumberOfDials = source.NumberOfDials;
            FixedZeros = source.FixedZeros;
            DemandPositions = source.DemandPositions;
            DemandDecimals = source.DemandDecimals;
        }

        /// <summary>
        /// Set first in both copy paths. UBAvailableMeter joins it with MeterDetailGalrotiaId to
        /// form its primary key.
        /// </summary>
        public string GalrotiaId { get; set; }

        /// <summary>
        /// Backing field for SerialNumber. Like every backing field here, it is written only
        /// through SetProperty.
        /// </summary>
        private string _serialNumber;

        public string SerialNumber
        {
            get => _serialNumber;
            set
            {
                SetProperty(ref _serialNumber, value);
            }
        }

        /// <summary>
        /// The code and description pairs that follow (manufacturer, service status, meter type,
        /// size, flow type) are stored as two independent strings. Nothing keeps a description in
        /// step with its code.
        /// </summary>
        private string _manufacturerCode;

        public string ManufacturerCode
        {
            get => _manufacturerCode;
            set
            {
                SetProperty(ref _manufacturerCode, value);
            }
        }

        private string _manufacturerDescription;

        public string ManufacturerDescription
        {
            get => _manufacturerDescription;
            set
            {
                SetProperty(ref _manufacturerDescription, value);
            }
        }

        private string _serviceStatusCode;

        public string ServiceStatusCode
        {
            get => _serviceStatusCode;
            set
            {
                SetProperty(ref _serviceStatusCode, value);
            }
        }

        private string _serviceStatusDescription;

        public string ServiceStatusDescription
        {
            get => _serviceStatusDescription;
            set
            {
                SetProperty(ref _serviceStatusDescription, value);
            }
        }

        /// <summary>
        /// Copied as-is from the DTO or the cloned meter, with no validation.
        /// </summary>
        private string _serviceCategory;

        public string ServiceCategory
        {
            get => _serviceCategory;
            set
            {
                SetProperty(ref _serviceCategory, value);
            }
        }

        private string _serviceComment;

        public string ServiceComment
        {
            get => _serviceComment;
            set
            {
                SetProperty(ref _serviceComment, value);
            }
        }

        /// <summary>
        /// The two flags default to false when built with the parameterless constructor.
        /// </summary>
        private bool _isCumulativeDemandMeterEnabled;

        public bool IsCumulativeDemandMeterEnabled
        {
            get => _isCumulativeDemandMeterEnabled;
            set
            {
                SetProperty(ref _isCumulativeDemandMeterEnabled, value);
            }
        }

        private bool _isKilovarHourMeterEnabled;

        public bool IsKilovarHourMeterEnabled
        {
            get => _isKilovarHourMeterEnabled;
            set
            {
                SetProperty(ref _isKilovarHourMeterEnabled, value);
            }
        }

        /// <summary>
        /// Besides being a displayed value, this is the second half of UBAvailableMeter's key.
        /// Changing it after construction does not update that key, which is computed only once in
        /// the subclass constructor.
        /// </summary>
        private string _meterDetailGalrotiaId;

        public string MeterDetailGalrotiaId
        {
            get => _meterDetailGalrotiaId;
            set
            {
                SetProperty(ref _meterDetailGalrotiaId, value);
            }
        }

        /// <summary>
        /// Meter type code, paired with MeterTypeDescription below.
        /// </summary>
        private string _meterTypeCode;

        public string MeterTypeCode
        {
            get => _meterTypeCode;
            set
            {
                SetProperty(ref _meterTypeCode, value);
            }
        }

        private string _meterTypeDescription;

        public string MeterTypeDescription
        {
            get => _meterTypeDescription;
            set
            {
                SetProperty(ref _meterTypeDescription, value);
            }
        }

        /// <summary>
        /// Size code, paired with SizeDescription below.
        /// </summary>
        private string _sizeCode;

        public string SizeCode
        {
            get => _sizeCode;
            set
            {
                SetProperty(ref _sizeCode, value);
            }
        }

        private string _sizeDescription;

        public string SizeDescription
        {
            get => _sizeDescription;
            set
            {
                SetProperty(ref _sizeDescription, value);
            }
        }

        /// <summary>
        /// Flow type code, paired with FlowTypeDescription below.
        /// </summary>
        private string _flowTypeCode;

        public string FlowTypeCode
        {
            get => _flowTypeCode;
            set
            {
                SetProperty(ref _flowTypeCode, value);
            }
        }

        private string _flowTypeDescription;

        public string FlowTypeDescription
        {
            get => _flowTypeDescription;
            set
            {
                SetProperty(ref _flowTypeDescription, value);
            }
        }

        /// <summary>
        /// The four integer fields that follow are copied unchanged, with no range checks. Each is
        /// 0 when the meter is built with the parameterless constructor.
        /// </summary>
        private int _numberOfDials;

        public int NumberOfDials
        {
            get => _numberOfDials;
            set
            {
                SetProperty(ref _numberOfDials, value);
            }
        }

        private int _fixedZeros;

        public int FixedZeros
        {
            get => _fixedZeros;
            set
            {
                SetProperty(ref _fixedZeros, value);
            }
        }

        private int _demandPositions;

        public int DemandPositions
        {
            get => _demandPositions;
            set
            {
                SetProperty(ref _demandPositions, value);
            }
        }

        /// <summary>
        /// Last property in both copy lists. Keep it mirrored in the constructor and in Clone.
        /// </summary>
        private int _demandDecimals;

        public int DemandDecimals
        {
            get => _demandDecimals;
            set
            {
                SetProperty(ref _demandDecimals, value);
            }
        }
    }
}
