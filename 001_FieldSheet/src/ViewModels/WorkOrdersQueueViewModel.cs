using System.Collections.ObjectModel;
using FieldSheet.Services;
using FieldSheet.Models.WorkOrderDeep;
using System.Linq;


namespace FieldSheet.ViewModels
{
    public class WorkOrdersQueueViewModel : BaseViewModel
    {
        private ObservableCollection<WorkOrder> _workOrders;

        public void LoadWorkOrders()
        {
            // Queued orders are those flagged for upload plus new ones (GalrotiaId zero or
            // negative) not yet saved to the server, even when the flag is off.
            WorkOrders = new ObservableCollection<WorkOrder>(DataCache.WorkOrders.Where(wo => wo.NeedsUpload || (wo.GalrotiaId <= 0 && !wo.IsSavedToServer)));
            
        }

        public ObservableCollection<WorkOrder> WorkOrders
        {
            get { return _workOrders; }
            set
            {
                // Replaces the whole collection and raises the change by name, so bound lists
                // rebind rather than update item by item.
                this._workOrders = value;
                NotifyPropertyChanged("WorkOrders");
            }
        }

        public WorkOrdersQueueViewModel()
        {

        }
    }
}
