/*
 * The local value of one custom field. It keeps the editable value and a _FromServer copy of what
 * the server last sent, so RestoreValuesFromServer can put the server state back. Unset values are
 * marked by sentinels (-1, double.MinValue, an empty string, TimeSpan.MinValue,
 * DateTime.MinValue). IsValueSet tests these sentinels according to the field's definition. Rows
 * built from a DTO are marked as not local-only, and PopulateDTO writes the current values back
 * out to the service format.
 */
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using SQLite;
using System;
using System.Xml;

namespace FieldSheet.Models
{
	public class CustomDataBase : RemoteDataSynchronizationTracker
	{
		public CustomDataBase()
		{
		}

		public CustomDataBase(CustomDataBaseDTO source)
		{
			this.IsLocalOnly = false;

			this.CustomFieldName = source.CustomFieldName;

			// A type string that does not parse leaves CustomFieldType at its default,
			// AnyValueAllowed. Numeric strings also parse, which matches the "D" format that
			// PopulateDTO sends.
			if (Enum.TryParse(source.CustomFieldTypeString, out CustomFieldBase.TypeEnum customFieldType))
			{
				CustomFieldType = customFieldType;
			}

			this.CustomCodeId = source.CustomCodeId;
			this.CustomCodeId_FromServer = source.CustomCodeId;

			this.NumericValue = source.NumericValue;
			this.NumericValue_FromServer = source.NumericValue;

			this.StringValue = source.StringValue;
			this.StringValue_FromServer = source.StringValue;
			
			// Without a time from the server, both TimeValue and its server copy stay
			// TimeSpan.MinValue.
			if (!String.IsNullOrEmpty(source.TimeValue))
			{
                this.TimeValue = XmlConvert.ToTimeSpan(source.TimeValue);
                this.TimeValue_FromServer = this.TimeValue;
			}

			this.DateTimeValue = source.DateTimeValue;
			this.DateTimeValue_FromServer = source.DateTimeValue;
		}

		/// <summary>
		/// True for rows created on the device; the DTO constructor clears it.
		/// </summary>
		public bool IsLocalOnly { get; set; } = true;

		public string CustomFieldName { get; set; }

		public CustomFieldBase.TypeEnum CustomFieldType { get; set; }

		/// <summary>
		/// Minus one marks no code; IsValueSet treats both -1 and zero as not set.
		/// </summary>
		private int _customCodeId = -1;
		public int CustomCodeId
		{
			get { return _customCodeId; }
			set { SetProperty(ref _customCodeId, value); }
		}
		public int CustomCodeId_FromServer { get; set; } = -1;

		private double _numericValue = double.MinValue;
        public double NumericValue
        {
			get { return _numericValue; }
			set { SetProperty(ref _numericValue, value); }
		}
		public double NumericValue_FromServer { get; set; } = double.MinValue;
		public string _stringValue = string.Empty;
		public string StringValue
		{
			get { return _stringValue; }
			set { SetProperty(ref _stringValue, value); }
		}
		public string StringValue_FromServer { get; set; } = string.Empty;

		private TimeSpan _timeValue = TimeSpan.MinValue;
		public TimeSpan TimeValue
		{
			get { return _timeValue; }
			set { SetProperty(ref _timeValue, value); }
		}
		public TimeSpan TimeValue_FromServer { get; set; } = TimeSpan.MinValue;

		private DateTime _dateTimeValue = DateTime.MinValue;
		public DateTime DateTimeValue
		{
			get { return _dateTimeValue; }
			set { SetProperty(ref _dateTimeValue, value); }
		}
		public DateTime DateTimeValue_FromServer { get; set; } = DateTime.MinValue;

		/// <summary>
		/// Tests only the value that fits the field. For AnyValueAllowed, it checks the sentinel
		/// for the definition's DataTypeClassification, so 0 counts as a set ExactNumeric value and
		/// only double.MinValue is unset. A type or classification not listed counts as set.
		/// </summary>
		public bool IsValueSet(CustomFieldBase customField)
		{
			switch (CustomFieldType)
			{
				case CustomFieldBase.TypeEnum.AnyValueAllowed:
					switch (customField.DataTypeClassification)
					{
						case CustomFieldBase.DataTypeClassificationEnum.ApproximateNumeric:
						case CustomFieldBase.DataTypeClassificationEnum.ExactNumeric:
							if (NumericValue == double.MinValue)
							{
								return false;
							}
							break;
						case CustomFieldBase.DataTypeClassificationEnum.CharacterString:
							if (String.IsNullOrEmpty(StringValue))
							{
								return false;
							}
							break;
						case CustomFieldBase.DataTypeClassificationEnum.Date:
						case CustomFieldBase.DataTypeClassificationEnum.DateTime:
							if (DateTimeValue == DateTime.MinValue)
							{
								return false;
							}
							break;
						case CustomFieldBase.DataTypeClassificationEnum.Time:
							if (TimeValue == TimeSpan.MinValue)
							{
								return false;
							}
							break;
					}
					break;
				case CustomFieldBase.TypeEnum.OnlyCustomCodesAllowed:

					// Zero and the default -1 count as missing here.
					if (CustomCodeId == 0 || CustomCodeId == -1)
					{
						return false;
					}

					break;
			}

			return true;
		}

		/// <summary>
		/// Puts the last server values back and resets the inherited sync state, so the row counts
		/// as saved with no pending delete and no error.
		/// </summary>
		public void RestoreValuesFromServer()
		{
			this.CustomCodeId = this.CustomCodeId_FromServer;
			this.NumericValue = this.NumericValue_FromServer;
			this.StringValue = this.StringValue_FromServer;
			this.TimeValue = this.TimeValue_FromServer;
			this.DateTimeValue = this.DateTimeValue_FromServer;

			this.IsMarkedForDelete = false;
			this.LastMobileAppError = String.Empty;
			this.MobileAppErrorCount = 0;
			this.IsSavedToServer = true;
		}

		public void PopulateDTO(CustomDataBaseDTO dto)
		{
			dto.CustomFieldName = this.CustomFieldName;
			// The type is sent as its number, for example OnlyCustomCodesAllowed as "1".
			dto.CustomFieldTypeString = ((int)CustomFieldType).ToString("D");
			dto.CustomCodeId = CustomCodeId;
			// The Specified flags make the XML serializer include these values, so sentinels such
			// as double.MinValue are sent as they are.
			dto.CustomCodeIdSpecified = true;
			dto.NumericValue = this.NumericValue;
            dto.NumericValueSpecified = true;
            dto.StringValue = this.StringValue;
			// XmlConvert writes the duration form that XmlConvert.ToTimeSpan reads back, for
			// example 1:30:00 as "PT1H30M".
			dto.TimeValue = XmlConvert.ToString(this.TimeValue);
			dto.DateTimeValue = this.DateTimeValue;
            dto.DateTimeValueSpecified = true;
        }
	}
}
