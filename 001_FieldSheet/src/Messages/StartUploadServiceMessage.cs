/*
 * A data-free class; instances differ only by their type.
 */
using Xamarin.Forms;

namespace FieldSheet.Messages
{
    public class StartUploadServiceMessage
    {
        public StartUploadServiceMessage()
        {
        }
    }
}
