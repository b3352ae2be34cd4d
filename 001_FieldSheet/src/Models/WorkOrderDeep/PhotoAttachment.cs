/*
 * Maps an attachment received from the web service into a SQLite row tied to a work order. The
 * constructor copies the date, serial and document name, and leaves Contents and the work order
 * link for other code to fill.
 */
using System;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace FieldSheet.Models.WorkOrderDeep
{
    public class PhotoAttachment : RemoteDataSynchronizationTracker
    {
        public PhotoAttachment()
        {
        }

        public PhotoAttachment(Attachment source)
        {
            // DateTime.Parse uses the current culture and throws FormatException if AddDate cannot
            // be read, so no object is built.
            AddedDate = System.DateTime.Parse(source.AddDate);
            // The server serial is both the local key and GalrotiaId, so reloading the same
            // attachment targets the same row.
            Id = source.Serial;
            GalrotiaId = source.Serial;
            Filename = source.Document;
        }

        [PrimaryKey]
        public string Id { get; set; }
        public string GalrotiaId { get; set; }
        public DateTime AddedDate { get; set; }
        public string Filename { get; set; }
        public string Contents { get; set; }

        [ForeignKey(typeof(WorkOrder))]
        public string WorkOrderId { get; set; }

        WorkOrder _workOrder;
        [ManyToOne]
        public WorkOrder WorkOrder
        {
            get { return _workOrder; }
            // Setting the work order also sets the inherited Parent to the same object.
            set
            {
                _workOrder = value;
                Parent = _workOrder;
            }
        }
    }
}
