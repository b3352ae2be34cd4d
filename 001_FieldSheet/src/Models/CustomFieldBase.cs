/*
 * The definition of one custom field as sent by the service, stored in SQLite under the key from
 * GeneratePrimaryKey. It tells whether any value or only codes are allowed, and gives the data
 * type, its size and the defaults. The defaults use the same unset markers as the value records:
 * -1, double.MinValue, an empty string, TimeSpan.MinValue and DateTime.MinValue.
 */
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using SQLite;
using System;
using System.Xml;

namespace FieldSheet.Models
{
    public class CustomFieldBase
    {
        public CustomFieldBase()
        {
        }

        public CustomFieldBase(CustomFieldBaseDTO source)
        {
            this.Name = source.Name;
            // Enum strings that do not parse leave Type and DataTypeClassification at their first
            // members, AnyValueAllowed and ApproximateNumeric.
            if (Enum.TryParse(source.TypeString, out TypeEnum type))
            {
                this.Type = type;
            }
            // A server priority of -1 becomes int.MaxValue, the same as the default, so in
            // ascending order it ranks after every real priority.
            this.Priority = (source.Priority == -1) ? int.MaxValue : source.Priority;
            this.Description = source.Description;
            this.IsRequired = source.IsRequired;
            this.IsEnabled = source.IsEnabled;
            if (Enum.TryParse(source.DataTypeClassificationString, out DataTypeClassificationEnum dataTypeClassification))
            {
                this.DataTypeClassification = dataTypeClassification;
            }
            this.DataTypeLength = source.DataTypeLength;
            this.DataTypePrecision = source.DataTypePrecision;
            this.DataTypeScale = source.DataTypeScale;
            this.DefaultCustomCodeId = source.DefaultCustomCodeId;
            this.DefaultNumericValue = source.DefaultNumericValue;
            this.DefaultStringValue = source.DefaultStringValue;
            if (!String.IsNullOrEmpty(source.DefaultTimeValue))
            {
                this.DefaultTimeValue = XmlConvert.ToTimeSpan(source.DefaultTimeValue);
            }
            this.DefaultDateTimeValue = source.DefaultDateTimeValue;
        }

        /// <summary>
        /// Built on read through the virtual GeneratePrimaryKey. The setter discards any assigned
        /// value, so the key cannot drift from the fields.
        /// </summary>
        [PrimaryKey]
        public string PrimaryKey
        {
            get { return this.GeneratePrimaryKey(); }
            set { }
        }
        /// <summary>
        /// Returns Name alone here; a subclass can override it to build a composite key.
        /// </summary>
        public virtual string GeneratePrimaryKey()
        {
            return this.Name;
        }

        public string Name { get; set; }

        public TypeEnum Type { get; set; }

        public int Priority { get; set; } = int.MaxValue;

        public string Description { get; set; }

        public bool IsRequired { get; set; }

        public bool IsEnabled { get; set; }

        public DataTypeClassificationEnum DataTypeClassification { get; set; }
        /// <summary>
        /// -1 marks a length, precision or scale that was not given.
        /// </summary>
        public int DataTypeLength { get; set; } = -1;
        public int DataTypePrecision { get; set; } = -1;
        public int DataTypeScale { get; set; } = -1;

        public int DefaultCustomCodeId { get; set; } = -1;

        public double DefaultNumericValue { get; set; } = double.MinValue;

        public string DefaultStringValue { get; set; } = string.Empty;

        public TimeSpan DefaultTimeValue { get; set; } = TimeSpan.MinValue;

        public DateTime DefaultDateTimeValue { get; set; } = DateTime.MinValue;

        public enum DataTypeClassificationEnum
        {
            ApproximateNumeric,
            CharacterString,
            Date,
            DateTime,
            ExactNumeric,
            Time
        }

        public enum TypeEnum
        {
            AnyValueAllowed,
            OnlyCustomCodesAllowed
        }
    }
}
