/*
 * A code paired with a description. Both properties start out null.
 */
namespace FieldSheet.Models
{
    public class UBServiceMeterStatus
    {
        public string Code { get; set; }

        public string Description { get; set; }

        public UBServiceMeterStatus()
        {
        }
    }
}
