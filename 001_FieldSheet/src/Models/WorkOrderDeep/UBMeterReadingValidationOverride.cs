/*
 * Pairs a short override code with the text shown for it.
 */
namespace FieldSheet.Models.WorkOrderDeep
{
    public class UBMeterReadingValidationOverride
    {
        public string Code { get; set; }
        public string Description { get; set; }

        public UBMeterReadingValidationOverride()
        {

        }
    }
}
