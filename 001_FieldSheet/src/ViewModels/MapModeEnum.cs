/*
 * Two map display modes, Half and Full, declared in the view models namespace.
 */
namespace FieldSheet.ViewModels
{
    public enum MapModeEnum
    {
        Half,
        Full
    }
}
