using System;
using System.Collections.Generic;
using System.Linq;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Services;

namespace FieldSheet.ViewModels
{
    /// <summary>
    /// One service of a UB work order on the meter page: which parts of the read and other meter
    /// the order's type asks for, the picker choices (index 0 of every picker means nothing
    /// chosen), and the reading checks that call for an override reason. SetModelFromViewModel
    /// writes the picker choices into the service's meters before saving.
    /// </summary>
    public class UBMeterDetailsViewModel : BaseViewModel
    {
        public enum TabEnum { Null, ReadMeter, OtherMeter }

        /// <summary>
        /// Types that read the meter already on the service: turn on, turn off, read, final read,
        /// remove and replace.
        /// </summary>
        private static readonly string[] ExistingMeterTypeCodes = { "TON", "TOFF", "READ", "FINL", "REMV", "REPL" };

        /// <summary>
        /// Types that take the existing meter out; its last reading goes into the OldMeter fields.
        /// </summary>
        private static readonly string[] OldMeterTypeCodes = { "REMV", "REPL" };

        /// <summary>
        /// Types that put a new meter on the service: connect and replace.
        /// </summary>
        private static readonly string[] NewMeterTypeCodes = { "CON", "REPL" };

        /// <summary>
        /// Types whose reads are sent only when the user chooses to post them.
        /// </summary>
        private static readonly string[] PostReadTypeCodes = { "READ", "FINL" };

        /// <summary>
        /// Types that change the service's status.
        /// </summary>
        private static readonly string[] ServiceOnOffTypeCodes = { "TON", "TOFF" };

        private TabEnum _selectedTab = TabEnum.Null;
        private bool _areCompletionErrorsExpanded;
        private bool _isExistingReadMeterInputEnabled = true;
        private bool _showReadMeterReadingValidationOverridePicker;
        private bool _showReadMeterDemandValidationOverridePicker;
        private bool _showReadMeterKilovarHourValidationOverridePicker;
        private int _existingReadMeterReadCodeNamesIndex;
        private int _readReasonNamesIndex;
        private int _oldReadMeterStatusNamesIndex;
        private int _oldOtherMeterStatusNamesIndex;
        private int _readServiceMeterStatusNamesIndex;
        private int _readingMeterValidationOverrideNamesIndex;
        private int _demandMeterValidationOverrideNamesIndex;
        private int _kilovarHourMeterValidationOverrideNamesIndex;

        private readonly List<Tuple<string, string>> _readCodes;
        private readonly List<Tuple<string, string>> _reasons;
        private readonly List<Tuple<string, string>> _meterStatuses;
        private readonly List<Tuple<string, string>> _serviceMeterStatuses;
        private readonly List<Tuple<string, string>> _validationOverrides;

        public UBMeterDetailsViewModel(bool isCompletionMode, WorkOrder workOrder, int serviceInfoIndex)
        {
            IsCompletionMode = isCompletionMode;
            WorkOrder = workOrder;
            ServiceInfoIndex = serviceInfoIndex;
            UBWorkOrderServiceInfo = workOrder.UBWorkOrderServiceInfos.Items[serviceInfoIndex];

            _readCodes = DataCache.UBMeterReadCodes.Select(code => Tuple.Create(code.Code, code.Description)).ToList();
            _reasons = DataCache.UBMeterReasons.Select(reason => Tuple.Create(reason.Code, reason.Description)).ToList();
            _meterStatuses = DataCache.UBMeterStatuses.Select(status => Tuple.Create(status.Code, status.Description)).ToList();
            _serviceMeterStatuses = DataCache.UBServiceMeterStatuses.Select(status => Tuple.Create(status.Code, status.Description)).ToList();
            _validationOverrides = UBWorkOrderMeter.UBMeterReadingValidationOverrides.Select(validationOverride => Tuple.Create(validationOverride.Code, validationOverride.Description)).ToList();

            ReadCodeNames = PickerNames(_readCodes);
            ReasonNames = PickerNames(_reasons);
            MeterStatusNames = PickerNames(_meterStatuses);
            ServiceMeterStatusNames = PickerNames(_serviceMeterStatuses);
            ValidationOverrideNames = PickerNames(_validationOverrides);

            var readMeter = UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter;
            var otherMeter = UBWorkOrderServiceInfo.OtherWorkOrderServiceMeter;
            _existingReadMeterReadCodeNamesIndex = NamesIndexOf(_readCodes, readMeter.ReadCode);
            _readReasonNamesIndex = NamesIndexOf(_reasons, readMeter.ReasonCode);
            _oldReadMeterStatusNamesIndex = NamesIndexOf(_meterStatuses, readMeter.OldMeterStatusCode);
            _oldOtherMeterStatusNamesIndex = NamesIndexOf(_meterStatuses, otherMeter.OldMeterStatusCode);
            _readServiceMeterStatusNamesIndex = NamesIndexOf(_serviceMeterStatuses, readMeter.ServiceStatusCode);
            _readingMeterValidationOverrideNamesIndex = NamesIndexOf(_validationOverrides, readMeter.ReadingOverrideCode);
            _demandMeterValidationOverrideNamesIndex = NamesIndexOf(_validationOverrides, readMeter.DemandOverrideCode);
            _kilovarHourMeterValidationOverrideNamesIndex = NamesIndexOf(_validationOverrides, readMeter.KVARHOverrideCode);

            // Date pickers cannot show an unset date, so readings start as taken today.
            foreach (var serviceMeter in new[] { readMeter, otherMeter })
            {
                if (serviceMeter.ReadDate == DateTime.MinValue)
                {
                    serviceMeter.ReadDate = DateTime.Now.Date;
                }
                if (serviceMeter.OldMeterReadDate == DateTime.MinValue)
                {
                    serviceMeter.OldMeterReadDate = DateTime.Now.Date;
                }
            }

            RefreshIsExistingReadMeterInputEnabled();
        }

        #region Work order and service

        public bool IsCompletionMode { get; }

        public WorkOrder WorkOrder { get; }

        public int ServiceInfoIndex { get; }

        public UBWorkOrderServiceInfo UBWorkOrderServiceInfo { get; }

        private string TypeCode => WorkOrder.UBWorkOrderTypeCode;

        public TabEnum SelectedTab
        {
            get => _selectedTab;
            set => SetProperty(ref _selectedTab, value);
        }

        public bool AreCompletionErrorsExpanded
        {
            get => _areCompletionErrorsExpanded;
            set => SetProperty(ref _areCompletionErrorsExpanded, value);
        }

        #endregion

        #region What the work order type shows

        /// <summary>
        /// The existing meter is being taken out, so its reading, date and out status are the
        /// OldMeter fields.
        /// </summary>
        public bool IsExistingMeterConsideredOldMeter => OldMeterTypeCodes.Contains(TypeCode);

        public bool ShowExistingReadMeter => ExistingMeterTypeCodes.Contains(TypeCode) && HasMeter(UBWorkOrderServiceInfo.ReadServiceMeter);

        public bool ShowExistingOtherMeter => ExistingMeterTypeCodes.Contains(TypeCode) && HasMeter(UBWorkOrderServiceInfo.OtherServiceMeter);

        public bool ShowRemoveMeterPrompt => OldMeterTypeCodes.Contains(TypeCode);

        /// <summary>
        /// Asked only while completing: a completed read order sends only the reads marked to post.
        /// </summary>
        public bool ShowPostReadToServerPrompt => IsCompletionMode && PostReadTypeCodes.Contains(TypeCode);

        public bool ShowReadCode => PostReadTypeCodes.Contains(TypeCode);

        public bool ShowExistingReadMeterReason => ServiceOnOffTypeCodes.Contains(TypeCode) || OldMeterTypeCodes.Contains(TypeCode);

        /// <summary>
        /// The out status of a meter being taken out.
        /// </summary>
        public bool ShowExistingMeterStatus => OldMeterTypeCodes.Contains(TypeCode);

        public bool ShowExistingServiceMeterStatus => ServiceOnOffTypeCodes.Contains(TypeCode);

        public bool ShowNewReadMeter => NewMeterTypeCodes.Contains(TypeCode);

        /// <summary>
        /// A connection may add an other meter; a replacement only replaces one that is there.
        /// </summary>
        public bool ShowNewOtherMeter => TypeCode == "CON" || (TypeCode == "REPL" && ShowExistingOtherMeter);

        public bool ShowConnectMeterPrompt => NewMeterTypeCodes.Contains(TypeCode);

        public bool ShowNewMeterServiceStatus => NewMeterTypeCodes.Contains(TypeCode);

        /// <summary>
        /// A replacement gives its reason with the old meter; only a connection asks it with the
        /// new meter.
        /// </summary>
        public bool ShowNewReadMeterReason => TypeCode == "CON";

        public bool ShowNewRouteAndReadSequence => TypeCode == "CON";

        public bool HasNewReadMeter => HasSerialNumber(UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.UBWorkOrderMeter);

        public bool HasNewOtherMeter => HasSerialNumber(UBWorkOrderServiceInfo.OtherWorkOrderServiceMeter.UBWorkOrderMeter);

        /// <summary>
        /// The existing read meter's entries are open unless the order asks whether to post the
        /// read and the answer is not yes.
        /// </summary>
        public bool IsExistingReadMeterInputEnabled
        {
            get => _isExistingReadMeterInputEnabled;
            private set => SetProperty(ref _isExistingReadMeterInputEnabled, value);
        }

        public void RefreshIsExistingReadMeterInputEnabled()
        {
            IsExistingReadMeterInputEnabled = !ShowPostReadToServerPrompt || UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.DoPostReadToServer == true;
            RefreshShowReadMeterReadingValidationOverridePicker();
            RefreshShowReadMeterDemandValidationOverridePicker();
            RefreshShowReadMeterKilovarHourValidationOverridePicker();
        }

        /// <summary>
        /// After a meter was put into or removed from the read or other slot: the bound meter data
        /// and the checks that depend on it are refreshed.
        /// </summary>
        public void RefreshNewUBMeter(UBWorkOrderServiceMeter.ReadOrOtherEnum readOrOther)
        {
            NotifyPropertyChanged(nameof(UBWorkOrderServiceInfo));
            NotifyPropertyChanged(readOrOther == UBWorkOrderServiceMeter.ReadOrOtherEnum.Read ? nameof(HasNewReadMeter) : nameof(HasNewOtherMeter));
            RefreshIsExistingReadMeterInputEnabled();
        }

        #endregion

        #region Reading checks

        public bool ShowReadMeterReadingValidationOverridePicker
        {
            get => _showReadMeterReadingValidationOverridePicker;
            private set => SetProperty(ref _showReadMeterReadingValidationOverridePicker, value);
        }

        public bool ShowReadMeterDemandValidationOverridePicker
        {
            get => _showReadMeterDemandValidationOverridePicker;
            private set => SetProperty(ref _showReadMeterDemandValidationOverridePicker, value);
        }

        public bool ShowReadMeterKilovarHourValidationOverridePicker
        {
            get => _showReadMeterKilovarHourValidationOverridePicker;
            private set => SetProperty(ref _showReadMeterKilovarHourValidationOverridePicker, value);
        }

        /// <summary>
        /// A reading of the existing meter below its previous reading needs an override reason
        /// (meter run over, adjustment as credit, change meter reading). The choice is cleared when
        /// the picker goes away.
        /// </summary>
        public void RefreshShowReadMeterReadingValidationOverridePicker()
        {
            var serviceMeter = UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter;
            int reading = IsExistingMeterConsideredOldMeter ? serviceMeter.OldMeterReading : serviceMeter.Reading;
            ShowReadMeterReadingValidationOverridePicker = IsExistingReadChecked()
                && reading < UBWorkOrderServiceInfo.ReadServiceMeter.PreviousReading;
            if (!ShowReadMeterReadingValidationOverridePicker)
            {
                ReadingMeterValidationOverrideNamesIndex = 0;
            }
        }

        /// <summary>
        /// Only a cumulative demand meter must not go below its previous demand.
        /// </summary>
        public void RefreshShowReadMeterDemandValidationOverridePicker()
        {
            var serviceMeter = UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter;
            double demand = IsExistingMeterConsideredOldMeter ? serviceMeter.OldMeterDemand : serviceMeter.Demand;
            ShowReadMeterDemandValidationOverridePicker = IsExistingReadChecked()
                && UBWorkOrderServiceInfo.ReadServiceMeter.UBMeter.IsCumulativeDemandMeterEnabled
                && demand < UBWorkOrderServiceInfo.ReadServiceMeter.PreviousDemand;
            if (!ShowReadMeterDemandValidationOverridePicker)
            {
                DemandMeterValidationOverrideNamesIndex = 0;
            }
        }

        /// <summary>
        /// KVAR(H) accumulates, so a value below the previous one needs a reason.
        /// </summary>
        public void RefreshShowReadMeterKilovarHourValidationOverridePicker()
        {
            var serviceMeter = UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter;
            double kilovarHours = IsExistingMeterConsideredOldMeter ? serviceMeter.OldMeterKVARH : serviceMeter.KVARH;
            ShowReadMeterKilovarHourValidationOverridePicker = IsExistingReadChecked()
                && UBWorkOrderServiceInfo.ReadServiceMeter.UBMeter.IsKilovarHourMeterEnabled
                && kilovarHours < UBWorkOrderServiceInfo.ReadServiceMeter.PreviousKVARH;
            if (!ShowReadMeterKilovarHourValidationOverridePicker)
            {
                KilovarHourMeterValidationOverrideNamesIndex = 0;
            }
        }

        /// <summary>
        /// Readings are checked against the existing read meter only, and for a read order only
        /// when the read is going to be posted.
        /// </summary>
        private bool IsExistingReadChecked()
        {
            return ShowExistingReadMeter && IsExistingReadMeterInputEnabled;
        }

        /// <summary>
        /// Rounds a typed demand to the decimals of the meter it is read from.
        /// </summary>
        public string FormatMeterDemand(string demand)
        {
            int decimalPlaces = 0;
            if (new[] { "TON", "TOFF", "READ", "FINL" }.Contains(TypeCode))
            {
                decimalPlaces = UBWorkOrderServiceInfo.ReadServiceMeter?.UBMeter?.DemandDecimals ?? 0;
            }
            else if (NewMeterTypeCodes.Contains(TypeCode) && HasNewReadMeter)
            {
                decimalPlaces = UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.UBWorkOrderMeter.DemandDecimals;
            }
            return FormatDemand(demand, decimalPlaces);
        }

        /// <summary>
        /// Rounds a typed demand of the meter being taken out to that meter's decimals.
        /// </summary>
        public string FormatOldMeterDemand(string demand)
        {
            return FormatDemand(demand, UBWorkOrderServiceInfo.ReadServiceMeter?.UBMeter?.DemandDecimals ?? 0);
        }

        /// <summary>
        /// A meter without a decimals setting uses the system's 4 decimals, as the demand check
        /// does. Text that is not a number is returned unchanged.
        /// </summary>
        public static string FormatDemand(string demand, int decimalPlaces)
        {
            if (!double.TryParse(demand, out double value))
            {
                return demand;
            }
            if (decimalPlaces <= 0)
            {
                decimalPlaces = 4;
            }
            return value.ToString("F" + decimalPlaces);
        }

        #endregion

        #region Pickers

        public IList<string> ReadCodeNames { get; }

        public IList<string> ReasonNames { get; }

        public IList<string> MeterStatusNames { get; }

        public IList<string> ServiceMeterStatusNames { get; }

        public IList<string> ValidationOverrideNames { get; }

        public int ExistingReadMeterReadCodeNamesIndex
        {
            get => _existingReadMeterReadCodeNamesIndex;
            set => SetProperty(ref _existingReadMeterReadCodeNamesIndex, value);
        }

        /// <summary>
        /// One reason for the service, chosen with the read meter or the other meter.
        /// </summary>
        public int ReadReasonNamesIndex
        {
            get => _readReasonNamesIndex;
            set => SetProperty(ref _readReasonNamesIndex, value);
        }

        public int OldReadMeterStatusNamesIndex
        {
            get => _oldReadMeterStatusNamesIndex;
            set => SetProperty(ref _oldReadMeterStatusNamesIndex, value);
        }

        public int OldOtherMeterStatusNamesIndex
        {
            get => _oldOtherMeterStatusNamesIndex;
            set => SetProperty(ref _oldOtherMeterStatusNamesIndex, value);
        }

        /// <summary>
        /// The service's status, for the existing meter or the new one.
        /// </summary>
        public int ReadServiceMeterStatusNamesIndex
        {
            get => _readServiceMeterStatusNamesIndex;
            set => SetProperty(ref _readServiceMeterStatusNamesIndex, value);
        }

        public int ReadingMeterValidationOverrideNamesIndex
        {
            get => _readingMeterValidationOverrideNamesIndex;
            set => SetProperty(ref _readingMeterValidationOverrideNamesIndex, value);
        }

        public int DemandMeterValidationOverrideNamesIndex
        {
            get => _demandMeterValidationOverrideNamesIndex;
            set => SetProperty(ref _demandMeterValidationOverrideNamesIndex, value);
        }

        public int KilovarHourMeterValidationOverrideNamesIndex
        {
            get => _kilovarHourMeterValidationOverrideNamesIndex;
            set => SetProperty(ref _kilovarHourMeterValidationOverrideNamesIndex, value);
        }

        /// <summary>
        /// Writes the picker choices into the service's read and other meter. Override codes are
        /// blank when no override is chosen; the server has one set of them, which also covers a
        /// meter being taken out.
        /// </summary>
        public void SetModelFromViewModel()
        {
            var readMeter = UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter;
            var otherMeter = UBWorkOrderServiceInfo.OtherWorkOrderServiceMeter;

            readMeter.ReadCode = ChosenCode(_readCodes, ExistingReadMeterReadCodeNamesIndex, readMeter.ReadCode).Item1;

            var reason = ChosenCode(_reasons, ReadReasonNamesIndex, readMeter.ReasonCode, readMeter.ReasonDescription);
            readMeter.ReasonCode = reason.Item1;
            readMeter.ReasonDescription = reason.Item2;

            var oldReadMeterStatus = ChosenCode(_meterStatuses, OldReadMeterStatusNamesIndex, readMeter.OldMeterStatusCode, readMeter.OldMeterStatusDescription);
            readMeter.OldMeterStatusCode = oldReadMeterStatus.Item1;
            readMeter.OldMeterStatusDescription = oldReadMeterStatus.Item2;

            var oldOtherMeterStatus = ChosenCode(_meterStatuses, OldOtherMeterStatusNamesIndex, otherMeter.OldMeterStatusCode, otherMeter.OldMeterStatusDescription);
            otherMeter.OldMeterStatusCode = oldOtherMeterStatus.Item1;
            otherMeter.OldMeterStatusDescription = oldOtherMeterStatus.Item2;

            var serviceStatus = ChosenCode(_serviceMeterStatuses, ReadServiceMeterStatusNamesIndex, readMeter.ServiceStatusCode, readMeter.ServiceStatusDescription);
            readMeter.ServiceStatusCode = serviceStatus.Item1;
            readMeter.ServiceStatusDescription = serviceStatus.Item2;

            readMeter.ReadingOverrideCode = OverrideCode(ReadingMeterValidationOverrideNamesIndex);
            readMeter.DemandOverrideCode = OverrideCode(DemandMeterValidationOverrideNamesIndex);
            readMeter.KVARHOverrideCode = OverrideCode(KilovarHourMeterValidationOverrideNamesIndex);
            if (IsExistingMeterConsideredOldMeter)
            {
                readMeter.OldMeterReadingOverrideCode = readMeter.ReadingOverrideCode;
                readMeter.OldMeterDemandOverrideCode = readMeter.DemandOverrideCode;
                readMeter.OldMeterKVARHOverrideCode = readMeter.KVARHOverrideCode;
            }
        }

        private string OverrideCode(int namesIndex)
        {
            return namesIndex > 0 && namesIndex <= _validationOverrides.Count ? _validationOverrides[namesIndex - 1].Item1 : "";
        }

        /// <summary>
        /// The code and description at a picker index. Index 0 clears a code the list knows, but
        /// keeps one it does not know (the picker could not show it).
        /// </summary>
        private static Tuple<string, string> ChosenCode(List<Tuple<string, string>> codes, int namesIndex, string currentCode, string currentDescription = null)
        {
            if (namesIndex > 0 && namesIndex <= codes.Count)
            {
                return codes[namesIndex - 1];
            }
            if (codes.Any(code => code.Item1 == currentCode))
            {
                return Tuple.Create("", "");
            }
            return Tuple.Create(currentCode, currentDescription);
        }

        /// <summary>
        /// An empty first entry (nothing chosen), then "CODE • Description" per code.
        /// </summary>
        public static List<string> PickerNames(IEnumerable<Tuple<string, string>> codes)
        {
            var names = new List<string> { "" };
            names.AddRange(codes.Select(code => $"{code.Item1} {FieldSheetApp.FieldSeparator} {code.Item2}"));
            return names;
        }

        private static int NamesIndexOf(List<Tuple<string, string>> codes, string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return 0;
            }
            return codes.FindIndex(entry => entry.Item1 == code) + 1;
        }

        private static bool HasMeter(UBServiceMeter serviceMeter)
        {
            return serviceMeter?.UBMeter != null && HasSerialNumber(serviceMeter.UBMeter);
        }

        private static bool HasSerialNumber(Models.UBMeter meter)
        {
            return meter != null && !string.IsNullOrWhiteSpace(meter.SerialNumber);
        }

        #endregion
    }
}
