using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FieldSheet.ResourceDictionaries
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkOrdersDataTemplate : ResourceDictionary
    {
        public WorkOrdersDataTemplate()
        {
            // Loads the compiled XAML, which also merges in the shared style library.
            InitializeComponent();
            // The XAML template is empty: the one under its key builds the cell in code.
            this["WorkOrdersDataTemplate"] = new DataTemplate(() => new WorkOrderCellLoader { parentValues = new object[] { this } }.LoadDataTemplate());
        }
    }
}
