/*
 * Holds one user-facing message and one diagnostic message about a failed work order completion,
 * stored as a SQLite row linked to a work order.
 */
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace FieldSheet.Models.WorkOrderDeep
{
    public class UBWorkOrderCompletionError
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(WorkOrder))]
        public string WorkOrderId { get; set; }

        string _endUserMessage;
        public string EndUserMessage
        {
            get { return _endUserMessage; }
            set { _endUserMessage = value; }
        }

        string _diagnosticMessage;
        public string DiagnosticMessage
        {
            get { return _diagnosticMessage; }
            set { _diagnosticMessage = value; }
        }

        WorkOrder _workOrder;
        [ManyToOne]
        public WorkOrder WorkOrder
        {
            get { return _workOrder; }
            // This setter sets no Parent, because the class derives from no base that has one.
            set { _workOrder = value; }
        }

        public UBWorkOrderCompletionError()
        {
        }

        /// <summary>
        /// Copies only the two messages, so WorkOrderId and WorkOrder stay unset until the caller
        /// links the error to its work order.
        /// </summary>
        public UBWorkOrderCompletionError(UBWorkOrderCompletionErrorDTO source)
        {
            DiagnosticMessage = source.DiagnosticMessage;
            EndUserMessage = source.EndUserMessage;
        }
    }
}
