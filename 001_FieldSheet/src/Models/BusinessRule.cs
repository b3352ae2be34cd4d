/*
 * A business rule code with a flag telling whether that rule is enabled.
 */
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using SQLite;

namespace FieldSheet.Models
{
    public class BusinessRule
	{
        public string Code { get; set; }
        public bool IsEnabled { get; set; }

        public BusinessRule()
        {
        }
    }
}
