/*
 * Contract with a single member that closes the running application.
 */
namespace FieldSheet.Utilities
{
    public interface IApplicationCloser
    {
        void CloseApplication();
    }
}
