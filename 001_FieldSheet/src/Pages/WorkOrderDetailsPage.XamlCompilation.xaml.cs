using Xamarin.Forms.Xaml;

namespace FieldSheet.Pages
{
    /// <summary>
    /// The named elements of WorkOrderDetailsPage.xaml are fields that the XAML build generates,
    /// together with InitializeComponent. Compiled XAML also keeps the runtime loader
    /// (__InitComponentRuntime), which looks each field up by its x:Name with the element's exact
    /// type.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkOrderDetailsPage : BasePage
    {
    }
}
