/*
 * Holds a work order contact, built from a server ContactDTO or loaded from SQLite with the
 * parameterless constructor. The DTO constructor keeps each raw code and also stores a readable
 * description for it. The contact is flagged as saved to the server and starts with its detail
 * panel collapsed. The expand command flips that flag on whichever Contact it receives, and the
 * change is raised through the inherited SetProperty. The WorkOrder setter keeps the inherited
 * Parent equal to the owning work order.
 */
using FieldSheet.Droid;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using Xamarin.Forms;

namespace FieldSheet.Models.WorkOrderDeep
{
    public class Contact : RemoteDataSynchronizationTracker
    {
        private bool _isContactDetailExpanded;
        private WorkOrder _workOrder;

        public int GalrotiaId { get; set; } = -1;

        public Contact()
        {
        }

        /// <summary>
        /// The source is read without a null check, so it must not be null.
        /// </summary>
        public Contact(FieldSheet.Droid.GalrotiaMobileWorkOrderService.ContactDTO source)
        {
            // The key is the server id as text, and GalrotiaId keeps the number.
            this.Id = source.Id + "";
            this.GalrotiaId = source.Id;
            // Maps the one-letter contact type to a label, e.g. "S" gives "Servicing" and "Z"
            // gives "Citizen". Type itself keeps the raw letter.
            switch (source.Type)
            {
                case "R":
                    this.TypeDescription = "Requesting";
                    break;
                case "S":
                    this.TypeDescription = "Servicing";
                    break;
                case "C":
                    this.TypeDescription = "Customer";
                    break;
                case "O":
                    this.TypeDescription = "Other";
                    break;
                case "Z":
                    this.TypeDescription = "Citizen";
                    break;
                case "V":
                    this.TypeDescription = "Vendor";
                    break;
                case "U":
                    this.TypeDescription = "3rd Party UB Customer";
                    break;
                // An unknown code, including null, is used as its own description, so "X" shows as
                // "X".
                default:
                    this.TypeDescription = source.Type;
                    break;
            }
            this.Type = source.Type;
            
            this.IsPrimary = source.IsPrimary;
            this.Name = source.Name;
            // Maps the preferred contact method code in the same way, e.g. "M" gives "Mobile
            // Phone". The raw code is kept in PreferredMethodCode.
            switch (source.PreferredMethodCode)
            {
                case "E":
                    PreferredMethodDescription = "Email";
                    break;
                case "M":
                    PreferredMethodDescription = "Mobile Phone";
                    break;
                case "O":
                    PreferredMethodDescription = "Other";
                    break;
                case "P":
                    PreferredMethodDescription = "Phone";
                    break;
                case "R":
                    PreferredMethodDescription = "Radio";
                    break;
                // An unknown or null method code is shown unchanged.
                default:
                    PreferredMethodDescription = source.PreferredMethodCode;
                    break;
            }
            PreferredMethodCode = source.PreferredMethodCode;
            this.EmailAddress = source.EmailAddress;
            this.PhoneNumber = source.PhoneNumber;
            this.MobilePhoneNumber = source.MobilePhoneNumber;
            this.Other = source.Other;
            this.AddressStreet = source.AddressStreet;
            this.AddressStreetNumber = source.AddressStreetNumber;
            this.AddressStreetName = source.AddressStreetName;
            this.AddressUnitApartmentNumber = source.AddressUnitApartmentNumber;
            this.AddressCity = source.AddressCity;
            this.AddressStateProvinceCode = source.AddressStateProvinceCode;
            this.AddressZipCode = source.AddressZipCode;
            // Each contact built from server data starts collapsed.
            IsContactDetailExpanded = false;
            // Server data is marked as already saved, so the new contact is not treated as a
            // pending local change.
            IsSavedToServer = true;
        }

        #region Vars and Props

        [PrimaryKey]
        public string Id { get; set; }

        public string Type { get; set; }
        public string TypeDescription { get; set; }

        public bool IsPrimary { get; set; }

        public string Name { get; set; }

        public string PreferredMethodCode { get; set; }
        public string PreferredMethodDescription { get; set; }

        public string EmailAddress { get; set; }

        public string PhoneNumber { get; set; }

        public string MobilePhoneNumber { get; set; }

        public string Other { get; set; }

        public string AddressStreet { get; set; }

        public string AddressStreetNumber { get; set; }

        public string AddressStreetName { get; set; }

        public string AddressUnitApartmentNumber { get; set; }

        public string AddressCity { get; set; }

        public string AddressStateProvinceCode { get; set; }

        public string AddressZipCode { get; set; }

        public bool IsContactDetailExpanded
        {
            get { return _isContactDetailExpanded; }
            // Goes through SetProperty, so a bound view updates when the detail panel is opened or
            // closed.
            set { SetProperty(ref _isContactDetailExpanded, value, nameof(IsContactDetailExpanded)); }
        }

        //Commands
        public Command expandContactDetail_Tapped
        {
            // A new Command is made on each read. It casts its parameter to Contact and toggles
            // that contact, which need not be this one. A parameter of another type throws
            // InvalidCastException.
            get { return new Command((p) => { Contact contact = (Contact)p; contact.IsContactDetailExpanded = !contact.IsContactDetailExpanded; }); }
        }
        #endregion

        /// <summary>
        /// This key and the ManyToOne property below link many contacts to one work order.
        /// </summary>
        [ForeignKey(typeof(WorkOrder))]
        public string WorkOrderId { get; set; }

        [ManyToOne]
        public WorkOrder WorkOrder
        {
            get { return _workOrder; }
            set
            {
                _workOrder = value;
                // Parent is kept pointing at the same object as WorkOrder, in the same way as the
                // other child records of a work order.
                this.Parent = _workOrder;
            }
        }
    }
}
