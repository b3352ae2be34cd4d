/*
 * Gives the work order filter its own names for WorkOrder.StatusEnum values as compile-time
 * constants, so filter code reads in its own terms while the values stay those of the enum.
 */
using FieldSheet.Models.WorkOrderDeep;

namespace FieldSheet.Models
{
    /// <summary>
    /// The work order filter's names for the server's status codes. The codes are
    /// WorkOrder.StatusEnum's: Closed is WorkComplete, and the UB names are Entered,
    /// PrintedExported, FieldComplete and ThirdPartyComplete.
    /// </summary>
    public static class WorkOrderHeader
    {
        /// <summary>
        /// Being const, each value is copied into calling code at compile time, so a change to the
        /// enum member needs the callers rebuilt.
        /// </summary>
        public static class WorkOrderStatusCode
        {
            public const WorkOrder.StatusEnum Rejected = WorkOrder.StatusEnum.Rejected;
            public const WorkOrder.StatusEnum New = WorkOrder.StatusEnum.New;
            public const WorkOrder.StatusEnum Submitted = WorkOrder.StatusEnum.Submitted;
            public const WorkOrder.StatusEnum Approved = WorkOrder.StatusEnum.Approved;
            public const WorkOrder.StatusEnum InProgress = WorkOrder.StatusEnum.InProgress;
            public const WorkOrder.StatusEnum OnHold = WorkOrder.StatusEnum.OnHold;
            /// <summary>
            /// A filter using Closed selects orders in the WorkComplete state, and no other
            /// constant here maps to that member.
            /// </summary>
            public const WorkOrder.StatusEnum Closed = WorkOrder.StatusEnum.WorkComplete;
            public const WorkOrder.StatusEnum AccountingComplete = WorkOrder.StatusEnum.AccountingComplete;
            public const WorkOrder.StatusEnum Canceled = WorkOrder.StatusEnum.Canceled;
            public const WorkOrder.StatusEnum UBEntered = WorkOrder.StatusEnum.Entered;
            public const WorkOrder.StatusEnum UBFieldComplete = WorkOrder.StatusEnum.FieldComplete;
            public const WorkOrder.StatusEnum UBPrinted = WorkOrder.StatusEnum.PrintedExported;
            public const WorkOrder.StatusEnum UBThirdParty = WorkOrder.StatusEnum.ThirdPartyComplete;
        }
    }
}
