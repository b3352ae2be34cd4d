/*
 * Code-behind for a XAML resource dictionary whose constructor loads the resources declared in its
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FieldSheet.ResourceDictionaries
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class UBWorkOrderCompletionErrorsDataTemplate : ResourceDictionary
    {
        public UBWorkOrderCompletionErrorsDataTemplate()
        {
            // Without this call, the dictionary's markup-declared entries are never added.
            InitializeComponent ();
        }
    }
}
