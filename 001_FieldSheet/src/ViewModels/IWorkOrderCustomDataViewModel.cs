/*
 * View model contract with two settable flags about work order custom data.
 */
namespace FieldSheet.ViewModels
{
    public interface IWorkOrderCustomDataViewModel
    {
        bool DoShowCustomData { get; set; }
        bool HasDirtyCustomData { get; set; }
    }
}
