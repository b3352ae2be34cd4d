/*
 * Builds and drives the photo gallery on the work order details page and switches between its
 * tabs. Photo attachments are decoded from base64 into paired preview and thumbnail views. These
 * sit in two stack layouts whose child positions match indexes into _model.Images, so a photo must
 * be added to _model.Images before AddPhotoToPage is called. Selection goes through
 * SelectImageAsync, which is reached from thumbnail taps, from snapping the scrolled previews to
 * the nearest page, and when the first photo loads. PhotosModeActivated waits for attachment
 * metadata before loading photos, while AddItem_Tapped opens the add page that fits the selected
 * tab.
 */
using Xamarin.Forms;
using FieldSheet.ViewModels;
using System;
using FieldSheet.Services;
using FieldSheet.Models.WorkOrderDeep;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using FieldSheet.Models;
using System.Collections.ObjectModel;
using System.IO;
using ExifLib;
using Ixrolia.Xamarin.Utilities;
using SQLiteNetExtensions.Extensions;
using System.Net.Http;
using System.Security.Authentication;
using System.Security;
using Task = System.Threading.Tasks.Task;

namespace FieldSheet.Pages
{
    public partial class WorkOrderDetailsPage : BasePage
    {
        /// <summary>
        /// Builds one preview page, with the caption in the auto-sized top row and the image
        /// filling the star row below. Its width, Width - 10, is the same page width
        /// ScrollPreviewImages divides by, so each preview is one snap step.
        /// </summary>
        private Grid CreatePhotoPreviewGrid(GalleryImage galleryImage)
        {
            Grid outerGrid = new Grid()
            {
                RowSpacing = 0.0,
                VerticalOptions = new LayoutOptions() { Alignment = LayoutAlignment.Fill, Expands = true },
                WidthRequest = Width - 10.0,
                RowDefinitions =
                {
                    new RowDefinition  { Height = GridLength.Auto },
                    new RowDefinition  { Height = GridLength.Star  }
                }
            };
            outerGrid.Children.Add(new Label()
                {
                    Text = galleryImage.CaptionText,
                    HorizontalOptions = new LayoutOptions() { Alignment = LayoutAlignment.Start },
                    Style = (Style)Application.Current.Resources["IxroliaDataBoldText"]
                }, 0, 1, 0, 1);
            outerGrid.Children.Add(new Image()
                {
                    VerticalOptions = new LayoutOptions() { Alignment = LayoutAlignment.Fill, Expands = true },
                    Source = galleryImage.PreviewImageSource
                }, 0, 1, 1, 2);
            return outerGrid;
        }

        /// <summary>
        /// Thumbnail shown while photos are loading. It has a single child, which is how
        /// thumbnailGalleryItemSelected tells it apart from real thumbnails and skips it.
        /// </summary>
        private StackLayout CreatePhotoLoadingThumbnailStackLayout()
        {
            StackLayout outerStackLayout = new StackLayout()
            {
                Spacing = 0.0,
                HeightRequest = 40.0,
                WidthRequest = 48.0,
            };
            outerStackLayout.Children.Add(new Image()
            {
                VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.Center,
                Source = ImageSource.FromFile("ic_timer_sand_grey600_24dp.png")
            });
            return outerStackLayout;
        }

        /// <summary>
        /// Real thumbnails have two children: a 4-unit BoxView used as the selection bar at index 0
        /// and the image at index 1. SelectImageAsync and thumbnailGalleryItemSelected rely on this
        /// order.
        /// </summary>
        private StackLayout CreatePhotoThumbnailStackLayout(int imageIndex, GalleryImage galleryImage)
        {
            StackLayout outerStackLayout = new StackLayout()
            {
                Spacing = 0.0,
                HeightRequest = 40.0,
                WidthRequest = 48.0,
            };
            outerStackLayout.Children.Add(new BoxView()
            {
                HeightRequest = 4.0,
            });
            outerStackLayout.Children.Add(new Image
            {
                HeightRequest = 36.0,
                Source = galleryImage.ThumbnailImageSource,
                Aspect = Aspect.AspectFit
            });
            TapGestureRecognizer tapGesture = new TapGestureRecognizer();
            // The tap selects the index fixed at creation, so if thumbnails shift position,
            // ResetThumbnailIndexPointers must rebind them.
            tapGesture.Tapped += async (s, e) => await SelectImageAsync(imageIndex);
            outerStackLayout.GestureRecognizers.Add(tapGesture);
            return outerStackLayout;
        }

        /// <summary>
        /// Rebinds every thumbnail's tap to its current position in thumbnailImagesStackLayout, for
        /// example after a removal shifts later thumbnails down by one. A loading thumbnail, if
        /// present, also gets an index, which SelectImageAsync rejects as too large.
        /// </summary>
        private void ResetThumbnailIndexPointers()
        {
            int imageIndex = 0;
            foreach (StackLayout stackLayout in thumbnailImagesStackLayout.Children)
            {
                stackLayout.GestureRecognizers.Clear();
                TapGestureRecognizer tapGesture = new TapGestureRecognizer();
                // imageIndex is declared outside the loop, so lambdas capturing it directly would
                // all see its final value; the per-iteration copy gives each tap its own index.
                int clonedImageIndex = imageIndex;
                tapGesture.Tapped += async (s, e) => await SelectImageAsync(clonedImageIndex);
                stackLayout.GestureRecognizers.Add(tapGesture);
                ++imageIndex;
            }
        }

        /// <summary>
        /// Selects the photo at imageIndex in three places: the model, the thumbnail highlight and
        /// the preview scroll position. Indexes in _model.Images, the thumbnail children and the
        /// preview children must line up. Callers only rely on completion; the returned object
        /// carries no result.
        /// </summary>
        private async Task<object> SelectImageAsync(int imageIndex)
        {
            // An index past the last image, such as the loading thumbnail's slot, is logged and
            // ignored.
            if (imageIndex > _model.Images.Count - 1)
            {
                WriteDiagnosticMessage("SelectImageAsync(): Trying to show image with an imageIndex too large");
                return new TaskCompletionSource<object>();
            }
            _model.SelectedImageIndex = imageIndex;
            StackLayout thumbnailStackLayout = thumbnailImagesStackLayout.Children[imageIndex] as StackLayout;
            thumbnailGalleryItemSelected(thumbnailStackLayout.Children[1] as Image);
            // Centres the matching preview without animation.
            await previewImagesScrollView.ScrollToAsync(previewImagesStackLayout.Children[imageIndex], ScrollToPosition.Center, false);
            return new TaskCompletionSource<object>();
        }

        /// <summary>
        /// Adds a preview and a thumbnail for galleryImage. The thumbnail index is taken as
        /// _model.Images.Count - 1, so galleryImage must already be the last item in _model.Images.
        /// </summary>
        private void AddPhotoToPage(GalleryImage galleryImage, bool isNewPhoto)
        {
            Grid gridPreviewImage = CreatePhotoPreviewGrid(galleryImage);

            ScnViewGestures.Plugin.Forms.ViewGestures viewGesturesPreviewImage = new ScnViewGestures.Plugin.Forms.ViewGestures()
            {
                Content = gridPreviewImage,
                HorizontalOptions = LayoutOptions.Center
            };
            // The touch flag stops ScrollPreviewImages from selecting while a finger is on the
            // preview. When the touch ends, the flag is cleared first, so the snap call that
            // follows does select an image.
            viewGesturesPreviewImage.TouchBegan += (s, e) =>
            {
                _isPreviewImageBeingTouched = true;
            };
            viewGesturesPreviewImage.TouchEnded += (s, e) =>
            {
                if (_isPreviewImageBeingTouched)
                {
                    _isPreviewImageBeingTouched = false;
                    ScrollPreviewImages();
                }

            };
            viewGesturesPreviewImage.Tap += previewImage_Tapped;
            previewImagesStackLayout.Children.Add(viewGesturesPreviewImage);

            StackLayout stackLayoutThumbnail = CreatePhotoThumbnailStackLayout(_model.Images.Count - 1, galleryImage);
            // New photos go at the end. Photos loaded in bulk go just before the last child, the
            // loading thumbnail, which keeps it last so it can be removed with RemoveAt(Count -
            // 1). For example, with only the loading thumbnail present (count 1), the new
            // thumbnail is inserted at 0.
            if (isNewPhoto)
            {
                thumbnailImagesStackLayout.Children.Add(stackLayoutThumbnail);
            }
            else
            {
                thumbnailImagesStackLayout.Children.Insert(thumbnailImagesStackLayout.Children.Count - 1, stackLayoutThumbnail);
            }
        }

        /// <summary>
        /// Clears the selection bar of every real thumbnail, then colours the bar above the
        /// selected one, found through the image's parent stack layout.
        /// </summary>
        private void thumbnailGalleryItemSelected(Image selectedThumbnailImage)
        {
            foreach (Xamarin.Forms.Element element in thumbnailImagesStackLayout.Children)
            {
                StackLayout stackLayout = element as StackLayout;
                // Single-child layouts are loading thumbnails with no BoxView.
                if (stackLayout.Children.Count != 1)
                {
                    BoxView boxView = stackLayout.Children[0] as BoxView;
                    boxView.Color = Color.Transparent;
                }
            }
            StackLayout parentStackLayout = selectedThumbnailImage.Parent as StackLayout;
            BoxView boxViewSelectedThumbnail = parentStackLayout.Children[0] as BoxView;
            boxViewSelectedThumbnail.Color = (Color)Application.Current.Resources["IxroliaAlternateSecondaryColor"];
        }

        /// <summary>
        /// Shows the Photos tab and, when needed, loads all photo attachments not marked for delete
        /// into the gallery. It returns early if the metadata query reported an error, if the
        /// network cannot be reached to repeat a query that ran offline, or if the user stops
        /// waiting for metadata.
        /// </summary>
        private async Task<object> PhotosModeActivated()
        {
            ActivateMode(WorkOrderDetailsViewModel.TabEnum.Photos);

            AddItemLabel.Text = "Add Photo";
            this.AddItemStackLayout.IsVisible = true;

            if (!string.IsNullOrWhiteSpace(_model.AttachmentsMetadataQueryErrorMessage))
            {
                return new TaskCompletionSource<object>();  // If the attachment metadata query failed, don't try to retrieve photos
            }

            // BeforeAttachmentsMetadataQueryUIActions clears this flag when the metadata query ran
            // without network, so the query is repeated here once the network can be reached.
            if (!_model.WasNetworkConnectedForAttachmentMetadataRetreival)
            {
                bool canReach = await LoggedInAndOnline(60);
                if (canReach)
                {
                    await AttachmentsMetadataQuery();
                }
                else
                {
                    // The method returns either way; the alert is only shown when
                    // FieldSheetApp.IsLoggedIn or IsOfflineLoginDeferred is set.
                    if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
                    {
                        await DisplayAlert("", "No network available. Existing photos are not available but new photos may be added. These will be automatically uploaded when back online.", "OK");
                        return new TaskCompletionSource<object>();
                    }
                    return new TaskCompletionSource<object>();
                }
            }

            // Wait until the photo attachment metadata has been retrieved
            _model.ShowActivityIndicator = true;
            // Polls every 4 seconds. After each wait without metadata the user is asked whether to
            // keep waiting, and answering No hides the activity indicator and gives up.
            while (!_model.HavePhotoAttachmentsMetadataBeenRetreived)
            {
                await Task.Delay(4000);
                if (!_model.HavePhotoAttachmentsMetadataBeenRetreived)
                {
                    WriteDiagnosticMessage("Photo tab clicked but data not available yet. Telling user to try again");
                    bool shouldWait = await DisplayAlert("", "Photo data not received yet.\nContinue waiting?", "Yes", "No");
                    if (!shouldWait)
                    {
                        _model.ShowActivityIndicator = false;
                        return new TaskCompletionSource<object>();
                    }
                }
            }
            _model.ShowActivityIndicator = false;
            // If not all images retrieved, need to do that
            if (!_model.HaveAllImagesBeenRetrieved || _model.Images == null || _model.Images.Count <
                _model.WorkOrder.PhotoAttachments.Where(x => x.IsMarkedForDelete == false).Count())
            {
                // Rebuilds the gallery when images are flagged as not all retrieved, are missing,
                // or number fewer than the attachments not marked for delete (for example, 2
                // images against 3 such attachments). Everything is cleared and reloaded rather
                // than topped up.
                try
                {
                    // clear existing images from UI
                    _model.Images = new ObservableCollection<GalleryImage>();
                    previewImagesStackLayout.Children.Clear();
                    thumbnailImagesStackLayout.Children.Clear();

                    // Add "loading more image" thumbnail
                    StackLayout stackLayoutLoadingThumbnail = CreatePhotoLoadingThumbnailStackLayout();
                    // The loading thumbnail stays last while photos are inserted before it, and it
                    // is removed after the loop.
                    thumbnailImagesStackLayout.Children.Add(stackLayoutLoadingThumbnail);

                    int photoAttachmentIndex = 0;
                    foreach (PhotoAttachment attachment in _model.WorkOrder.PhotoAttachments)
                        {
                        if (attachment.IsMarkedForDelete == false)
                        {
                            GalleryImage newImage = null;
                            // Missing contents are downloaded and saved with DbManager.Update;
                            // attachments whose Contents is already filled are not fetched again
                            // here.
                            if (string.IsNullOrWhiteSpace(attachment.Contents))
                            {
                                attachment.Contents = await WorkOrderProvider.GetAttachmentContents(_model.WorkOrder.Number, attachment.GalrotiaId);
                                DbManager.Update(attachment); 
                            }


                            WriteDiagnosticMessage(String.Format("PhotosModeActivated(): Photo size: {0}", attachment.Contents.Length));
                            // Each source wraps a factory, so the base64 text is decoded into a
                            // fresh MemoryStream whenever the source opens its stream, and preview
                            // and thumbnail decode separately. The caption is the attachment's
                            // added date as month/day/year.
                            newImage = new GalleryImage()
                                {
                                    PreviewImageSource = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(attachment.Contents))),
                                    ThumbnailImageSource = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(attachment.Contents))),
                                    CaptionText = attachment.AddedDate.ToString("MM/dd/yyyy")
                                };
                            // Adding to _model.Images before AddPhotoToPage gives the thumbnail
                            // the right index, and passing false inserts it ahead of the loading
                            // thumbnail.
                            _model.Images.Add(newImage);
                            AddPhotoToPage(newImage, false);
                            // The first loaded photo is selected straight away, so a highlight and
                            // a preview position exist while the rest load.
                            if (_model.Images.Count == 1)
                            {
                                await SelectImageAsync(0);
                            }
                            photoAttachmentIndex++;
                        }
                    }
                    // Remove "loading more image" thumbnail
                    thumbnailImagesStackLayout.Children.RemoveAt(thumbnailImagesStackLayout.Children.Count - 1);
                }
                catch (Exception e)
                {
                    // On any failure the exception is logged and its tree is shown to the user;
                    // photos already added stay in the gallery.
                    WriteDiagnosticMessage(String.Format("PhotosModeActivated(): Exception: {0}", e.ToString()));
                    string message = String.Format("Error retrieving photos\n{0}", Formatters.FormatExceptionTree(e));
                    await DisplayAlert("", message, "OK");
                }
            }

            return new TaskCompletionSource<object>();
        }

        /// <summary>
        /// Debounces scrolling. The first Scrolled event starts a one-shot timer of
        /// _previewImagesSwipeWaitTime, and later events are ignored until it fires; then the
        /// previews snap once to the nearest image.
        /// </summary>
        private void previewImagesScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            if (!_isScrollingPreviewImages)
            {
                _isScrollingPreviewImages = true; //prevent Scrolled from firing more until wait time is up
                Xamarin.Forms.Device.StartTimer(_previewImagesSwipeWaitTime, () =>
                {
                    ScrollPreviewImages();
                    _isScrollingPreviewImages = false;
                    return false; // False == to stop timer
                });
            }
        }

        /// <summary>
        /// Snaps the preview scroll to the nearest whole preview page and selects it. With a page
        /// width of 400, ScrollX 1000 gives step 2 with remainder 200, which is not over half, so
        /// image 2 is kept; ScrollX 1050 leaves 250 and moves to image 3, unless 2 is already the
        /// last preview.
        /// </summary>
        private void ScrollPreviewImages()
        {
            double scrollWidth = Width - 10.0;
            int normalStep = (int)(previewImagesScrollView.ScrollX / scrollWidth);
            int descretNewStep = 0;

            if (previewImagesScrollView.ScrollX % scrollWidth > (scrollWidth / 2.0))
            {
                // Rounding up never passes the last preview.
                if (normalStep >= previewImagesStackLayout.Children.Count - 1)
                {
                    descretNewStep = normalStep;
                }
                else
                {
                    descretNewStep = normalStep + 1;
                }
            }
            else
            {
                descretNewStep = normalStep;
            }

            // No selection is made while a preview is being touched; TouchEnded calls this method
            // again after clearing the flag. SelectImageAsync is not awaited, so its scroll
            // continues after this method returns.
            if (!_isPreviewImageBeingTouched)
            {
                SelectImageAsync(descretNewStep);
            }
        }

        /// <summary>
        /// The add button and the comments list are only offered when the work order has no
        /// UBWorkOrderTypeCode. Otherwise the add button is hidden and comments are not populated
        /// here.
        /// </summary>
        private void CommentsModeActivated()
        {
            ActivateMode(WorkOrderDetailsViewModel.TabEnum.Comments);

            if (string.IsNullOrEmpty(_model.WorkOrder.UBWorkOrderTypeCode))
            {
                this.AddItemStackLayout.IsVisible = true;
                AddItemLabel.Text = "Add Comment";
                PopulateComments();
            }
            else
            {
                this.AddItemStackLayout.IsVisible = false;
            }
        }

        /// <summary>
        /// The labor, equipment, inventory and supplies tabs follow the same steps: activate the
        /// tab, show the add button with a tab-specific label and fill its list.
        /// </summary>
        private void LaborModeActivated()
        {
            ActivateMode(WorkOrderDetailsViewModel.TabEnum.Labor);

            this.AddItemStackLayout.IsVisible = true;
            AddItemLabel.Text = "Add Time";
            PopulateLaborEntries();
        }

        private void EquipmentModeActivated()
        {
            ActivateMode(WorkOrderDetailsViewModel.TabEnum.Equipment);

            this.AddItemStackLayout.IsVisible = true;
            AddItemLabel.Text = "Add Equipment";
            PopulateEquipmentEntries();
        }

        private void InventoryModeActivated()
        {
            ActivateMode(WorkOrderDetailsViewModel.TabEnum.Inventory);

            this.AddItemStackLayout.IsVisible = true;
            AddItemLabel.Text = "Add Inventory";
            PopulateInventoryEntries();
        }

        private void SuppliesModeActivated()
        {
            ActivateMode(WorkOrderDetailsViewModel.TabEnum.Supplies);

            this.AddItemStackLayout.IsVisible = true;
            AddItemLabel.Text = "Add Supplies";
            PopulateSupplyEntries();
        }

        /// <summary>
        /// The checklist tab offers no add button.
        /// </summary>
        private void ChecklistModeActivated()
        {
            ActivateMode(WorkOrderDetailsViewModel.TabEnum.Checklist);

            this.AddItemStackLayout.IsVisible = false;
        }

        private void details_Tapped(object sender, EventArgs e)
        {
            DetailsModeActivated();
        }

        /// <summary>
        /// Opens the add page for the selected tab, each with a callback that receives the new
        /// item. Nothing happens when adding or editing is disabled for the tab. Tabs other than
        /// Photos parse _model.TaskIndex with int.Parse, which throws a FormatException if it is
        /// not an integer.
        /// </summary>
        private async void AddItem_Tapped(object sender, EventArgs e)
        {
            if (!_model.IsAddOrEditEnabledForSelectedTab)
            {
                return;
            }
            switch (_model.SelectedTab)
            {
                case WorkOrderDetailsViewModel.TabEnum.Photos:
                    // Photos need camera and gallery access first. The chosen action sheet button
                    // text decides whether AddPhotoPage takes a new photo or uses an existing one;
                    // any other result, such as Cancel, opens nothing.
                    var accessAllowed = await CanAccessCameraAndPhotoGallery();
                    if (accessAllowed == true)
                    {
                        string takePhotoOrSelectFromGalleryAction = await DisplayActionSheet("", "Cancel", null, "Use Existing Photo", "Take New Photo");
                        switch (takePhotoOrSelectFromGalleryAction)
                        {
                            case "Cancel":
                                break;
                            case "Use Existing Photo":
                                await Navigation.PushAsync(new AddPhotoPage(_model.WorkOrder, AddPhotoPage.TakeNewOrUseExistingEnum.UseExisting, 
                                    attachment => AddPhotoCallback(attachment)));
                                break;
                            case "Take New Photo":
                                await Navigation.PushAsync(new AddPhotoPage(_model.WorkOrder, AddPhotoPage.TakeNewOrUseExistingEnum.TakeNew,
                                    attachment => AddPhotoCallback(attachment)));
                                break;
                        }
                    }
                    else
                    {
                        await DisplayAlert("", "Unable to access camera and/or photo gallery.", "OK");
                    }
                    break;
                case WorkOrderDetailsViewModel.TabEnum.Comments:
                    // Comments get the whole work order plus the task index, while the tabs below
                    // get only the task at that index.
                    await Navigation.PushAsync(new AddCommentPage(null, _model.WorkOrder,
                        int.Parse(_model.TaskIndex),
                        comment => AddOrEditCommentCallback(comment)));
                    break;
                case WorkOrderDetailsViewModel.TabEnum.Labor:
                    await Navigation.PushAsync(new AddLaborPage(null,
                        _model.WorkOrder.Tasks[int.Parse(_model.TaskIndex)],
                        laborEntry => AddOrEditLaborCallback(laborEntry)));
                    break;
                case WorkOrderDetailsViewModel.TabEnum.Equipment:
                    await Navigation.PushAsync(new AddEquipmentPage(null,
                        _model.WorkOrder.Tasks[int.Parse(_model.TaskIndex)],
                        equipmentEntry => AddOrEditEquipmentCallback(equipmentEntry)));
                    break;
                case WorkOrderDetailsViewModel.TabEnum.Inventory:
                    await Navigation.PushAsync(new AddInventoryPage(null,
                        _model.WorkOrder.Tasks[int.Parse(_model.TaskIndex)],
                        wasInventoryAdded => AddOrEditInventoryCallback(wasInventoryAdded)));
                    break;
                case WorkOrderDetailsViewModel.TabEnum.Supplies:
                    WriteDiagnosticMessage(String.Format("AddItem_Tapped(): Pushing AddSupplPage for task {0} ", _model.TaskIndex));
                    await Navigation.PushAsync(new AddSupplyPage(null,
                        _model.WorkOrder.Tasks[int.Parse(_model.TaskIndex)],
                        editedSupplyEntry => AddOrEditSupplyCallback(editedSupplyEntry)));
                    break;
            }
            WriteDiagnosticMessage(String.Format("AddItem_Tapped(): Leaving"));
        }

        /// <summary>
        /// Opens or closes the bottom sheet menu and its overlay, using the stored sheet height.
        /// </summary>
        private async void fab_Clicked(object sender, EventArgs e)
        {
            ToggleBottomMenu(BottomSheetMenuContentView, BottomSheetMenuOverlayBackgroundContentView, _bottomSheetMenuHeight, 100);
        }

        /// <summary>
        /// Returns true only if the media plugin initialises, the device has a camera and supports
        /// taking and picking photos, and both camera and photos permissions end up granted.
        /// </summary>
        private async Task<bool> CanAccessCameraAndPhotoGallery()
        {
            bool success = await CrossMedia.Current.Initialize();
            if (!success)
            {
                WriteDiagnosticMessage(String.Format("CanAccessCameraAndPhotoGallery(): Call to CrossMedia.Current.Initialize() failed"));
                return false;
            }

            if (!CrossMedia.Current.IsCameraAvailable ||
                !CrossMedia.Current.IsTakePhotoSupported ||
                !CrossMedia.Current.IsPickPhotoSupported)
            {
                return false;
            }

            var cameraPermissionStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Camera);
            var photoGalleryPermissionStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);

            // If either permission is missing, both are requested in one call and the statuses are
            // read again from the returned results.
            if (cameraPermissionStatus != PermissionStatus.Granted || photoGalleryPermissionStatus != PermissionStatus.Granted)
            {
                var results = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera, Permission.Photos });
                cameraPermissionStatus = results[Plugin.Permissions.Abstractions.Permission.Camera];
                photoGalleryPermissionStatus = results[Permission.Photos];
            }

            if (cameraPermissionStatus != PermissionStatus.Granted || photoGalleryPermissionStatus != PermissionStatus.Granted)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks reachability before the attachment metadata query and completes tcs when the
        /// query may go ahead. When the network is unreachable but FieldSheetApp.IsLoggedIn or
        /// IsOfflineLoginDeferred is set, it records the offline state for PhotosModeActivated and
        /// still completes tcs. When neither is set, tcs is left incomplete, so anything awaiting
        /// its Task stays pending.
        /// </summary>
        private async Task BeforeAttachmentsMetadataQueryUIActions(TaskCompletionSource<object> tcs)
        {
            WriteDiagnosticMessage("BeforeAttachmentsMetadataQueryUIActions(): enter ");
            bool canReach = await LoggedInAndOnline(60);
            if (canReach == false)
            {
                if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
                {
                    WriteDiagnosticMessage(String.Format("No network or not logged in during AttachmentsMetadataQuery()"));
                    _model.WasNetworkConnectedForAttachmentMetadataRetreival = false;
                }
                else
                {
                    return;
                }
            }

            tcs.SetResult(new object());
        }
    }
}
