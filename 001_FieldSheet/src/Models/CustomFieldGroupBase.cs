/*
 * Builds a SQLite-stored custom field group from a service DTO, copying Id and Name and mapping a
 * priority of -1 to int.MaxValue.
 */
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using SQLite;

namespace FieldSheet.Models
{
    public class CustomFieldGroupBase
    {
        public CustomFieldGroupBase()
        {
        }

        public CustomFieldGroupBase(CustomFieldGroupBaseDTO source)
        {
            Id = source.Id;
            Name = source.Name;
            // A source priority of -1 becomes int.MaxValue, matching the property default; any
            // other value, such as 3, is copied unchanged.
            Priority = source.Priority == -1 ? int.MaxValue : source.Priority;
        }

        [PrimaryKey]
        public int Id { get; set; }
        public string Name { get; set; }
        public int Priority { get; set; } = int.MaxValue;
    }
}
