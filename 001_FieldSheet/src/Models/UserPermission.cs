/*
 * A permission code with its on/off flag. The flag defaults to false.
 */
namespace FieldSheet.Models
{
    public class UserPermission
    {
        public string Code { get; set; }

        public bool IsEnabled { get; set; }
    }
}
