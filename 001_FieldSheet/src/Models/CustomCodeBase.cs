/*
 * One selectable code of a custom field, copied from the service DTO. Unset values are marked by
 * double.MinValue, an empty string, TimeSpan.MinValue and DateTime.MinValue. The DTO constructor
 * copies every value except TimeValue unconditionally.
 */
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using SQLite;
using System;
using System.Xml;

namespace FieldSheet.Models
{
	public class CustomCodeBase
	{
		public CustomCodeBase()
		{
		}

		public CustomCodeBase(CustomCodeBaseDTO source)
		{
			this.CustomFieldName = source.CustomFieldName;
			this.Id = source.Id;
			this.Description = source.Description;
			this.NumericValue = source.NumericValue;
			this.StringValue = source.StringValue;
			// TimeValue arrives as an XML duration string, for example "PT1H30M" becomes 1:30:00.
			// A null or empty string leaves TimeSpan.MinValue.
			if (!String.IsNullOrEmpty(source.TimeValue))
			{
				this.TimeValue = XmlConvert.ToTimeSpan(source.TimeValue);
			}
			this.DateTimeValue = source.DateTimeValue;
		}

		public string CustomFieldName { get; set; }

        public int Id { get; set; }

		public string Description { get; set; }

		public double NumericValue { get; set; } = double.MinValue;

		public string StringValue { get; set; } = string.Empty;

		public TimeSpan TimeValue { get; set; } = TimeSpan.MinValue;

		public DateTime DateTimeValue { get; set; } = DateTime.MinValue;
	}
}
