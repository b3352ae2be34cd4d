/*
 * Holds the state for adding a photo to a work order. The work order and the image file name are
 * plain properties, while ImageSource goes through SetProperty so bound views can follow changes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Services;
using Xamarin.Forms;
using Action = System.Action;
using Task = System.Threading.Tasks.Task;

namespace FieldSheet.ViewModels
{
    public class AddPhotoViewModel: BaseViewModel
    {
        public WorkOrder WorkOrder { get; set; }
        public string ImageFileNameNoPath { get; set; }

        ImageSource _imageSource;
        public ImageSource ImageSource
        {
            get => _imageSource;
            set => SetProperty(ref _imageSource, value);
        }
    }
}
