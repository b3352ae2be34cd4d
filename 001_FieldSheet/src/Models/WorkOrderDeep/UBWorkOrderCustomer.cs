/*
 * Holds a utility billing customer's number, name, phone and email as copied from a server DTO.
 * Null text fields are stored as empty strings. It does not take part in the sync tracking used by
 * its sibling records.
 */
using FieldSheet.Droid;
using SQLite;

namespace FieldSheet.Models.WorkOrderDeep
{
    public class UBWorkOrderCustomer
    {
        public UBWorkOrderCustomer()
        {
        }

        public UBWorkOrderCustomer(FieldSheet.Droid.GalrotiaMobileWorkOrderService.UBCustomerDTO source)
        {
            // Each null field becomes "", e.g. a null PhoneNumber is stored as "". The DTO itself
            // must not be null.
            this.Number = source.Number != null ? source.Number : "";
            this.Name = source.Name != null ? source.Name : "";
            this.PhoneNumber = source.PhoneNumber != null ? source.PhoneNumber : "";
            this.EmailAddress = source.EmailAddress != null ? source.EmailAddress : "";
        }

        #region Vars and Props

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string Number { get; set; }

        public string Name { get; set; }

        public string PhoneNumber { get; set; }

        public string EmailAddress { get; set; }

        #endregion
    }
}
