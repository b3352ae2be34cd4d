/*
 * Gets one photo from the camera or the photo library the first time the page appears, shrinks it
 * to a byte array, and shows it as a preview. Once the user saves, the photo is attached to a work
 * order. OnAppearing does the capture only once and passes the result to ParseAndResizeImage. That
 * method checks the file extension, copies the bytes into _imageAsBytes, reads JPEG EXIF data for
 * jpg and jpeg files, and sends everything to ImageUtilities.ResizeAndRotateImage.
 * savePhoto_Tapped stores the attachment locally and tries to upload it when online, while
 * cancel_Tapped and failed captures report null through the callback. Both tap handlers share
 * _disableNavigationControls so that repeated taps are ignored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Plugin.Media;
using Plugin.Media.Abstractions;


using ExifLib;
using FieldSheet.Services;
using FieldSheet.Models.WorkOrderDeep;

namespace FieldSheet.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPhotoPage : BasePage
    {
        private ViewModels.AddPhotoViewModel _model = null;

        /// <summary>
        /// Receives the saved attachment, or null when nothing was kept; it is awaited before the
        /// page pops itself.
        /// </summary>
        private Func<PhotoAttachment, Task<object>> _callback;

        /// <summary>
        /// Holds first the original photo bytes, then the resized bytes that replace them. Both the
        /// preview ImageSource and the saved attachment's Base64 contents read this field.
        /// </summary>
        private byte[] _imageAsBytes = null;

        /// <summary>
        /// Set at the start of either tap handler, so a tap made while an await is pending does
        /// nothing. It is reset only on paths where the page stays open.
        /// </summary>
        private bool _disableNavigationControls = false;

        public enum TakeNewOrUseExistingEnum { TakeNew, UseExisting }
        /// <summary>
        /// Fixed at construction; selects camera or picker in OnAppearing.
        /// </summary>
        private TakeNewOrUseExistingEnum _takeNewOrUseExistingEnum;

        public AddPhotoPage(WorkOrder workOrder, TakeNewOrUseExistingEnum takeNewOrUseExistingEnum, Func<PhotoAttachment, Task<object>> callback)
            : base(false, false, true)
        {
            // The constructor only stores its arguments; no media operation starts until
            // OnAppearing.
            InitializeComponent();

            _model = new ViewModels.AddPhotoViewModel { WorkOrder = workOrder };

            _callback = callback;

            _takeNewOrUseExistingEnum = takeNewOrUseExistingEnum;
        }

        private void WriteDiagnosticMessage(string message)
        {
            FieldSheetApp.WriteDiagnostic($"{nameof(AddPhotoPage)}: {message}");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The AddPhotoPage is loaded every time we appear. So to avoid
            // running the camera operation every time we appear, we check
            // whether BindingContext has been set. It should be set only once
            // (there's nothing else in OnAppearing that would set it).
            if (Content.BindingContext == null)
            {
                Content.BindingContext = _model;

                MediaFile mediaFile = null;

                long beforeCameraMemoryUse = System.GC.GetTotalMemory(false);

                try
                {
                    _model.ShowActivityIndicator = true;

                    switch (_takeNewOrUseExistingEnum)
                    {
                        case TakeNewOrUseExistingEnum.TakeNew:
                            // Cancelling the camera gives a null MediaFile, which the finally
                            // block treats as "no photo".
                            mediaFile = await CrossMedia.Current.TakePhotoAsync(
                                new StoreCameraMediaOptions
                                {
                                    SaveToAlbum = true,
                                    PhotoSize = PhotoSize.Full
                                });
                            break;
                        case TakeNewOrUseExistingEnum.UseExisting:
                            mediaFile = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions());
                            break;
                    }

                    long afterCameraMemoryUse = System.GC.GetTotalMemory(false);

                    // A photo that fails parsing is handled like a cancel: nulling mediaFile sends
                    // the finally block down the callback-null-and-pop path.
                    if (!ParseAndResizeImage(mediaFile))
                    {
                        mediaFile = null;
                    }
                }
                finally
                {
                    // Because this is a finally block, the indicator is cleared and the page still
                    // pops with a null callback if the media call throws.
                    _model.ShowActivityIndicator = false;

                    if (mediaFile == null)
                    {
                        // User cancelled so fall back to the previous page.
                        await _callback(null);
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        // Only disposed on success, because ParseAndResizeImage has already copied
                        // its bytes into _imageAsBytes.
                        mediaFile.Dispose();
                    }
                }
            }
        }

        private bool ParseAndResizeImage(MediaFile mediaFile)
        {
            if (mediaFile == null)
            {
                // User cancelled.
                return false;
            }

            // A path with no dot at all, such as "/photos/IMG_1", has no extension to go by and is
            // rejected.
            if (mediaFile.Path.LastIndexOf('.') == -1)
            {
                DisplayAlert(
                    "",
                    "Error determining photo type.",
                    "OK");
                _model.ImageSource = null;
                return false;
            }

            // For "/photos/IMG_1.JPG" this gives "JPG", lowercased below to "jpg". A path ending
            // in a dot gives an empty string, which the blank check catches.
            string fileExt = mediaFile.Path.Substring(mediaFile.Path.LastIndexOf('.') + 1);
            if (string.IsNullOrWhiteSpace(fileExt))
            {
                DisplayAlert(
                    "",
                    "Error determining photo type. The file extension is blank.",
                    "OK");
                _model.ImageSource = null;
                return false;
            }

            fileExt = fileExt.ToLower();

            // "hh" is a 12-hour clock with no AM/PM marker, so a photo taken at 14:30:15 gets the
            // time part 023015.
            _model.ImageFileNameNoPath = $"{DateTime.Now.ToString("yyyyMMdd_hhmmss")}.{fileExt}";

            JpegInfo jpegInfo = null;

            // Note: we're doing a lot of unnecessary heavy work here by making a
            // copy of the photo into memory (as a byte array) twice. But it's
            // necessary because if we use the "copy to file" approach, Android 8.0+
            // give a permissions error, and a "FileNotFoundException with message
            // 'open failed: ENOENT (No such file or directory)'" even if we download
            // the "External Storage" AndroidX extension.
            using (var memoryStream = new MemoryStream())
            {
                // Copy the original (unedited) photo into memory.
                // Note: tried passing the MediaFile, but it has a stream after disposal... and
                // wouldn't let us seek to the beginning to copy to memory then.
                mediaFile.GetStream().CopyTo(memoryStream);

                // ToArray copies the buffer, so the bytes stay valid after the MemoryStream is
                // disposed.
                _imageAsBytes = memoryStream.ToArray();
            }

            WriteDiagnosticMessage($"ParseAndResizeImage(): Photo size from MediaFile: {_imageAsBytes.Length}");

            // Reload the stream.
            using (var stream = mediaFile.GetStream())
            {
                switch (fileExt)
                {
                    case "jpg":
                    case "jpeg":
                        // Both branches end in break, so jpegInfo goes to the resizer exactly as
                        // read, even when it is null or reports no size.
                        jpegInfo = ExifReader.ReadJpeg(stream);
                        if (jpegInfo == null || jpegInfo.Width <= 0 || jpegInfo.Height <= 0)
                        {
                            // No usable EXIF data; continue as for the other formats.
                            break;
                        }
                        break;
                    // These formats are accepted with jpegInfo left null.
                    case "gif":
                    case "png":
                    case "bmp":
                        break;
                    // Any other extension, for example "heic", is rejected before any resizing.
                    default:
                        DisplayAlert(
                            "",
                            "Error determining photo type. Unknown file extension: " + fileExt,
                            "OK");
                        _model.ImageSource = null;
                        return false;
                }
            }

            // Maximum width and height
            var maxSize = new Size
            {
                Width = 1280,
                Height = 960
            };

            long beforeMemoryUse = System.GC.GetTotalMemory(false);

            // Failure is reported through a non-blank errorMessage, not through the return value.
            // On success the resized bytes overwrite the original copy.
            _imageAsBytes = FieldSheet.Utilities.ImageUtilities.ResizeAndRotateImage(
                _imageAsBytes, maxSize, jpegInfo, out string errorMessage);

            if (!string.IsNullOrWhiteSpace(errorMessage))
            {
                DisplayAlert("", errorMessage, "OK");
                _model.ImageSource = null;
                return false;
            }

            WriteDiagnosticMessage($"ParseAndResizeImage(): Photo size from after resizing: {_imageAsBytes.Length}");
            // The lambda builds a new MemoryStream on every call, so the preview can reread the
            // image. It reads the field when called, not when created.
            _model.ImageSource = ImageSource.FromStream(() => { return new MemoryStream(_imageAsBytes); });
            
            return true;
        }

        private async void savePhoto_Tapped(object sender, EventArgs e)
        {
            if (_disableNavigationControls)
            {
                return;
            }

            _disableNavigationControls = true;

            // The "offline_" prefix plus the tick count gives each local attachment a distinct
            // placeholder Id until the server assigns one.
            var photoAttachment = new PhotoAttachment
            {
                // Note: tried sending up without an Id. Acumatica gets:
                // Object reference not set to an instance of an object.

                // Temporary ID. Will get replaced once the serveer gets it.
                Id = "offline_" + DateTime.Now.Ticks.ToString(),
                Filename = _model.ImageFileNameNoPath,
                Contents = Convert.ToBase64String(_imageAsBytes),
                AddedDate = DateTime.Now.Date
            };

            photoAttachment.WorkOrder = _model.WorkOrder;
            photoAttachment.IsSavedToServer = false;
            _model.WorkOrder.PhotoAttachments.Add(photoAttachment);
            // Saved locally before any upload attempt, so the photo survives if there is no
            // network.
            DbManager.SaveWithChildren(_model.WorkOrder);
            photoAttachment.WorkOrder.IsInteractive = true;

            bool savedToServer = false;

            bool online = await LoggedInAndOnline(60);
            if (online)
            {
                _model.ShowActivityIndicator = true;

                // When online, the settings are refreshed first and then this work order's pending
                // upload is processed.
                await DataCache.RefreshWorkOrderSettings(true, true, true);
                savedToServer = await DataCache.ProcessWorkOrderNeedingUpload(_model.WorkOrder, true, false);

                _model.ShowActivityIndicator = false;


                // On a failed upload the attachment is taken off the work order and out of the
                // database, and the error is shown with LastMobileAppError appended. Controls are
                // re-enabled so the user can try again on the same page.
                if (!savedToServer)
                {
                    photoAttachment.IsSavedToServer = true;
                    _model.WorkOrder.PhotoAttachments.Remove(photoAttachment);
                    DbManager.Remove(photoAttachment);
                    DbManager.Update(_model.WorkOrder);

                    string message = "Error uploading photo";
                    if (!string.IsNullOrWhiteSpace(photoAttachment.LastMobileAppError))
                    {
                        message = $"{message}\n{photoAttachment.LastMobileAppError}";
                    }

                    await DisplayAlert("", message, "OK");
                    _disableNavigationControls = false;
                    return;
                }
            }
            else if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
            {
                // Offline but logged in, or with login deferred: the attachment stays stored
                // locally, and the page closes through the callback below.
                photoAttachment.WorkOrder.IsInteractive = false;
                await DisplayAlert("", "No network available. Photo will be automatically uploaded when back online.", "OK");
            }
            else
            {
                // Neither online nor logged in: the method returns with no alert and no callback.
                // The attachment saved above stays on the work order.
                _disableNavigationControls = false;
                return;
            }
            
            // Reached after a successful upload or an offline save; the callback gets the new
            // attachment.
            await _callback(photoAttachment);
            await Navigation.PopAsync();
        }

        private async void cancel_Tapped(object sender, EventArgs e)
        {
            if (_disableNavigationControls)
            {
                return;
            }

            _disableNavigationControls = true;

            // Cancelling reports null, the same as a failed capture in OnAppearing.
            await _callback(null);
            await Navigation.PopAsync();
        }
    }
}
