/*
 * Implements the event handlers and child-page callbacks of the work-order details page. Photo
 * attachment metadata is fetched in the background after main-thread preparation, saved locally,
 * and any error is shown afterwards on the main thread. Add and edit callbacks rebuild model
 * collections only for entries not yet saved to the server, then redraw the page lists. Photo
 * deletes and checklist edits share one sequence: mark the local record unsaved and write it to
 * the database, upload at once when logged in and online, and restore the earlier values with an
 * alert if the upload fails; offline, the change stays pending. The remaining handlers toggle
 * expandable sections, switch meter tabs, open pages, react to network changes, and hand off to an
 * external app after an optional confirmation dialog whose answer comes back through a shared
 * TaskCompletionSource field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Ixrolia.Xamarin.Utilities;
using FieldSheet.Utilities;
using FieldSheet.Services;
using FieldSheet.Droid;
using GalrotiaMobileWorkOrderService = FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using Plugin.CurrentActivity;
using Application = Xamarin.Forms.Application;
using CheckBox = Ixrolia.Xamarin.CustomControls.CheckBox;
using RadioButton = Plugin.InputKit.Shared.Controls.RadioButton;
using Ixrolia.Xamarin.CustomControls;
using Plugin.InputKit.Shared.Controls;
using System.Collections.ObjectModel;
using FieldSheet.Models;
using FieldSheet.ViewModels;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.CustomControls;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Task = System.Threading.Tasks.Task;
using Formatters = Ixrolia.Xamarin.Utilities.Formatters;

namespace FieldSheet.Pages
{
    public partial class WorkOrderDetailsPage : BasePage
    {
        /// <summary>
        /// Loads photo attachment metadata for the current work order. The main-thread preparation
        /// must finish before any network work starts. When the model already holds attachments, no
        /// query is made. Otherwise each server record becomes a PhotoAttachment, and the
        /// collection is saved locally. The retrieved flag and any error alert are settled in the
        /// finally block.
        /// </summary>
        private async Task AttachmentsMetadataQuery()
        {
            WriteDiagnosticMessage($"AttachmentsMetadataQuery(): enter ");
            // The await below finishes only when this tcs is completed, so the query waits on
            // whatever BeforeAttachmentsMetadataQueryUIActions does with it on the main thread.
            var tcs = new TaskCompletionSource<object>();
            Device.BeginInvokeOnMainThread(async () =>
            {

                await BeforeAttachmentsMetadataQueryUIActions(tcs);
                return;
            });

            await tcs.Task;


            // Attachments already in the model count as retrieved. This return comes before the
            // try, so the finally block does not run and no after-query alert is queued.
            if (_model.WorkOrder.PhotoAttachments.Count > 0)
            {
                _model.HavePhotoAttachmentsMetadataBeenRetreived = true;
                return;
            }
            try
            {
                // When offline, WasNetworkConnectedForAttachmentMetadataRetreival is set false and
                // the method returns. The finally block still runs, so the retrieved flag is then
                // set from whatever error message is stored.
                if (NetworkTestUtility.TestNetworkAvailability())
                {

                    WriteDiagnosticMessage($"AttachmentsMetadataQuery(): Running async retrieve of attachment metadata");

                    // Metadata is requested by the work order's server id; the call may throw, and
                    // the catch below turns that into a stored message.
                    List<GalrotiaMobileWorkOrderService.Attachment> attachmentsMetadataList = await WorkOrderProvider.GetAttachmentsMetadata(_model.WorkOrder.GalrotiaId);

                    // Each returned record is appended, so three metadata records add three
                    // PhotoAttachment entries, all saved together by the single SaveCollection
                    // call after the loop.
                    foreach (var p in attachmentsMetadataList)
                    {
                        _model.WorkOrder.PhotoAttachments.Add(new PhotoAttachment(p));
                    }
                    Services.DbManager.SaveCollection(_model.WorkOrder.PhotoAttachments);
                }
                else
                {
                    WriteDiagnosticMessage($"No network or not logged in during AttachmentsMetadataQuery()");
                    _model.WasNetworkConnectedForAttachmentMetadataRetreival = false;
                    return;
                }

            }
            catch (Exception e)
            {
                // The stored message always starts with "Error retrieving photo data"; the
                // formatted exception tree is added on a new line only when it is not blank.
                WriteDiagnosticMessage($"AttachmentsMetadataQuery(): Exception: {e.ToString()}");
                string errorString = "";

                errorString = Formatters.FormatExceptionTree(e);

                string retreiveAttachmentMetadataErrorMessage = $"Error retrieving photo data";

                if (!string.IsNullOrWhiteSpace(errorString))
                {
                    retreiveAttachmentMetadataErrorMessage = $"{retreiveAttachmentMetadataErrorMessage}\n{errorString}";
                }
                _model.AttachmentsMetadataQueryErrorMessage = retreiveAttachmentMetadataErrorMessage;

                return;
            }
            finally
            {
                // The finally block runs after success, after the offline return and after the
                // catch return. A non-blank stored error means not retrieved, and anything else
                // means retrieved. The alert is posted to the main thread because this code may be
                // running off it.
                WriteDiagnosticMessage($"AttachmentsMetadataQuery(): Finished");
                if (!string.IsNullOrWhiteSpace(_model.AttachmentsMetadataQueryErrorMessage))
                {
                    _model.HavePhotoAttachmentsMetadataBeenRetreived = false;
                }
                else
                {
                    _model.HavePhotoAttachmentsMetadataBeenRetreived = true;
                }
                Device.BeginInvokeOnMainThread(AfterAttachmentsMetadataQueryUIActions);
            }
        }

        /// <summary>
        /// Runs on the main thread after the query and shows the stored error message; a blank
        /// message shows nothing.
        /// </summary>
        private async void AfterAttachmentsMetadataQueryUIActions()
        {
            if (!string.IsNullOrWhiteSpace(_model.AttachmentsMetadataQueryErrorMessage))
            {
                await DisplayAlert("", _model.AttachmentsMetadataQueryErrorMessage, "OK");
            }
        }

        /// <summary>
        /// A null entry means the add or edit page returned nothing, so nothing is redrawn. The
        /// model's supply list is rebuilt only for an entry not yet saved to the server, while the
        /// page redraw runs for every non-null entry. The result value is a new
        /// TaskCompletionSource object.
        /// </summary>
        private async Task<object> AddOrEditSupplyCallback(SupplyEntry supplyEntry)
        {
            if (supplyEntry != null)
            {
                if (!supplyEntry.IsSavedToServer)
                {
                    _model.PopulateSupplyEntries();
                }
                PopulateSupplyEntries();
            }
            return new TaskCompletionSource<object>();
        }

        /// <summary>
        /// Follows the supply callback pattern for comments. The model list is rebuilt only for an
        /// unsaved comment, and the page redraw runs for every non-null comment.
        /// </summary>
        private async Task<object> AddOrEditCommentCallback(Comment comment)
        {
            if (comment != null)
            {
                if (!comment.IsSavedToServer)
                {
                    _model.PopulateComments();
                }
                PopulateComments();
            }
            return new TaskCompletionSource<object>();
        }

        /// <summary>
        /// Follows the same pattern for labor entries: a null entry is ignored, and the model
        /// rebuild happens only when the entry is not yet saved to the server.
        /// </summary>
        private async Task<object> AddOrEditLaborCallback(LaborEntry laborEntry)
        {
            if (laborEntry != null)
            {
                if (!laborEntry.IsSavedToServer)
                {
                    _model.PopulateLaborEntries();
                }
                PopulateLaborEntries();
            }
            return new TaskCompletionSource<object>();
        }

        /// <summary>
        /// Follows the same pattern for equipment entries: a null entry is ignored, and the model
        /// rebuild happens only when the entry is not yet saved to the server.
        /// </summary>
        private async Task<object> AddOrEditEquipmentCallback(EquipmentEntry equipmentEntry)
        {
            if (equipmentEntry != null)
            {
                if (!equipmentEntry.IsSavedToServer)
                {
                    _model.PopulateEquipmentEntries();
                }
                PopulateEquipmentEntries();
            }
            return new TaskCompletionSource<object>();
        }

        private async Task<object> AddOrEditInventoryCallback(bool wasInventoryAdded)
        {
            if (wasInventoryAdded)
            {
                await TestNetwork();
                // Order matters: TestNetwork refreshes IsNetworkConnected before it is read.
                // ReloadWorkOrder runs only when the two earlier conditions hold; it answers an
                // empty string on success, and an error message falls back to the local rebuild.
                if (!_model.WorkOrder.NeedsUpload && NetworkTestUtility.Instance.IsNetworkConnected && string.IsNullOrWhiteSpace(await DataCache.ReloadWorkOrder(_model.WorkOrder)))
                {
                    // Replaces the model's work order with the freshly reloaded cached copy that
                    // has the same Number; FirstOrDefault yields null if no cached order matches.
                    _model.WorkOrder = DataCache.WorkOrders.Where(workOrder => workOrder.Number == _model.WorkOrder.Number).FirstOrDefault();
                }
                else
                {
                    // This is used when the work order still has pending uploads, the device is
                    // offline, or the reload returned an error text. The inventory list is rebuilt
                    // from local data instead.
                    _model.PopulateInventoryEntries();
                }
                // The page inventory list is redrawn in both branches, from whichever work order
                // the model now holds.
                PopulateInventoryEntries();
            }
            return new TaskCompletionSource<object>();
        }

        /// <summary>
        /// Adds a newly captured photo to the gallery and selects it. Contents holds base64 text.
        /// Each image source decodes it into a fresh MemoryStream whenever the image is loaded, so
        /// the preview and the thumbnail never share a stream. The caption is the added date in
        /// MM/dd/yyyy form.
        /// </summary>
        private async Task<object> AddPhotoCallback(PhotoAttachment attachment)
        {
            if (attachment != null)
            {
                GalleryImage galleryImage = null;
                WriteDiagnosticMessage($"AddPhotoCallback(): Photo size: {attachment.Contents.Length}");
                galleryImage = new GalleryImage()
                {
                    PreviewImageSource = ImageSource.FromStream(() =>
                    {
                        return new MemoryStream(Convert.FromBase64String(attachment.Contents));
                    }),
                    ThumbnailImageSource = ImageSource.FromStream(() =>
                    {
                        return new MemoryStream(Convert.FromBase64String(attachment.Contents));
                    }),
                    CaptionText = attachment.AddedDate.ToString("MM/dd/yyyy")
                };
                // When the model had no image list yet, the preview layout is cleared too, so its
                // children match the new list that starts with this single image.
                if (_model.Images == null)
                {
                    _model.Images = new ObservableCollection<GalleryImage>();
                    previewImagesStackLayout.Children.Clear();
                }
                _model.Images.Add(galleryImage);
                AddPhotoToPage(galleryImage, true);
                previewImagesScrollView.ForceLayout();
                // The Scrolled handler is detached while the new image is selected, so the
                // scrolling done by SelectImageAsync does not reach
                // previewImagesScrollView_Scrolled; it is reattached once selection finishes.
                // Count - 1 is the image just added: with three images, index 2.
                previewImagesScrollView.Scrolled -= previewImagesScrollView_Scrolled;
                await SelectImageAsync(_model.Images.Count - 1);
                previewImagesScrollView.Scrolled += previewImagesScrollView_Scrolled;
            }
            return new TaskCompletionSource<object>();
        }

        private async Task<object> AddOrEditChecklistCommentCallback(string comment)
        {
            // A null comment means the edit was cancelled and nothing changes.
            if (comment != null)
            {
                PopulateChecklist();
            }
            return new TaskCompletionSource<object>();
        }

        /// <summary>
        /// Opens the preview image at the scroll-estimated index in a modal page, passing
        /// DeletePhotoCallback so a delete there acts on that same index.
        /// </summary>
        private async void previewImage_Tapped(Object sender, EventArgs args)
        {
            int imageIndex = GetPreviewImageIndex();
            await Navigation.PushModalAsync(new ImagePage(_model.Images[imageIndex].PreviewImageSource, DeletePhotoCallback));
        }

        /// <summary>
        /// Estimate the currently selected index of the preview images.
        /// </summary>
        private int GetPreviewImageIndex()
        {
            // Each image is taken to span the page width less 10. For example, a Width of 400
            // gives 390, and a ScrollX of 800 gives 800 / 390 = 2.05, which the int cast truncates
            // to index 2.
            var imageWidth = Width - 10;
            return (int)(previewImagesScrollView.ScrollX / imageWidth);
        }

        /// <summary>
        /// Removes the image at one index from the model list, the preview layout and the thumbnail
        /// layout, so all three keep the same order. It then resets the thumbnail index pointers.
        /// </summary>
        private async Task<object> RemovePhotoFromDisplay(int previewImageIndex)
        {
            _model.Images.RemoveAt(previewImageIndex);
            previewImagesStackLayout.Children.RemoveAt(previewImageIndex);
            thumbnailImagesStackLayout.Children.RemoveAt(previewImageIndex);
            ResetThumbnailIndexPointers();
            //if we delete an image, select an adjacent image if there is one.
            if (_model.Images.Count > 0)
            {
                int selectedIndex = previewImageIndex;

                // With four images, deleting index 3 leaves three, so index 3 is out of range and
                // index 2 is selected. Deleting index 1 instead selects the image that moved into
                // index 1. When no images remain, nothing is selected.
                if (previewImageIndex >= _model.Images.Count)
                {
                    selectedIndex = _model.Images.Count - 1;
                }
                await SelectImageAsync(selectedIndex);
            }
            return new TaskCompletionSource<object>();
        }

        /// <summary>
        /// The index from the scroll position is also used to index the PhotoAttachments not marked
        /// for delete (the ones the gallery shows), which assumes they are in the same order as the
        /// displayed images. The delete is first
        /// recorded locally as pending, then uploaded right away when online.
        /// </summary>
        private async Task<object> DeletePhotoCallback()
        {
            int previewImageIndex = GetPreviewImageIndex();
            // ElementAt throws if the estimated index is not below the number of attachments still
            // shown.
            PhotoAttachment photoAttachment = _model.WorkOrder.PhotoAttachments.Where(x => x.IsMarkedForDelete == false).ElementAt(previewImageIndex);
            // The delete is stored as pending in the database before any network work, and the
            // work order is marked interactive until the outcome is known.
            photoAttachment.IsMarkedForDelete = true;
            photoAttachment.IsSavedToServer = false;
            Services.DbManager.Update(photoAttachment);
            Services.DbManager.Update(_model.WorkOrder);
            photoAttachment.WorkOrder.IsInteractive = true;


            bool isLoggedInAndOnline = await LoggedInAndOnline();

            if (isLoggedInAndOnline)
            {
                _model.ShowActivityIndicator = true;

                // When the upload fails, the pending delete is undone. The delete flag is cleared,
                // the photo is marked saved again, and its error count and message are reset and
                // written back, so the photo stays in the gallery. The alert adds the attachment's
                // last error when one was recorded.
                if (!await DataCache.ProcessWorkOrderNeedingUpload(_model.WorkOrder))
                {
                    _model.ShowActivityIndicator = false;

                    string photoErrorMessage = $"Error deleting photo";
                    if (!string.IsNullOrWhiteSpace(photoAttachment.LastMobileAppError))
                    {
                        photoErrorMessage = $"{photoErrorMessage}\n{photoAttachment.LastMobileAppError}";
                    }
                    await DisplayAlert("", photoErrorMessage, "OK");

                    photoAttachment.IsMarkedForDelete = false;
                    photoAttachment.IsSavedToServer = true;
                    photoAttachment.MobileAppErrorCount = 0;
                    photoAttachment.LastMobileAppError = "";
                    Services.DbManager.Update(photoAttachment);
                    Services.DbManager.Update(_model.WorkOrder);
                    
                    photoAttachment.WorkOrder.IsInteractive = false;
                    return new TaskCompletionSource<object>();
                }

                // After a successful upload, the photo is removed from the gallery only once the
                // server has accepted the delete.
                _model.ShowActivityIndicator = false;

                await RemovePhotoFromDisplay(previewImageIndex);
            }
            else
            {
                // When offline but logged in, or with offline login deferred, the photo leaves the
                // gallery at once and its delete stays pending in the database. When neither
                // holds, the method returns with the attachment still marked for delete in the
                // database and still shown.
                if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
                {
                    await RemovePhotoFromDisplay(previewImageIndex);
                    photoAttachment.WorkOrder.IsInteractive = false;
                    await DisplayAlert("", "No network available. Deletion request will be automatically sent when back online.", "OK");
                }
                else
                {
                    return new TaskCompletionSource<object>();
                }
            }
            return new TaskCompletionSource<object>();
        }

        /// <summary>
        /// The checklist item is the checkbox's bound data. Passing true makes UpdateChecklistItem
        /// use the checkbox list's refresh indicator and the checkbox rollback rule.
        /// </summary>
        private async void checklistItemCheckBox_ValueChanged(object sender, ToggledEventArgs e)
        {
            CheckBox view = sender as CheckBox;
            ChecklistItemDeep checklistItem = view.BindingContext as ChecklistItemDeep;

            await UpdateChecklistItem(checklistItem, true);
        }

        private async void EditCommentButton_Clicked(object sender, EventArgs e)
        {
            _model.ShowActivityIndicator = true;

            var button = sender as ImageButton;
            ChecklistItemDeep checklistItem = button.BindingContext as ChecklistItemDeep;

            // Int32.Parse throws if TaskIndex is not integer text. The callback redraws the
            // checklist when the comment page returns a non-null comment.
            await Navigation.PushAsync(new AddChecklistCommentPage(checklistItem, _model.WorkOrder, Int32.Parse(_model.TaskIndex), editedComment => AddOrEditChecklistCommentCallback(editedComment)));

            _model.ShowActivityIndicator = false;
        }

        /// <summary>
        /// A tap on the status that is already set clears it to INCOMPLETE and unchecks the button;
        /// a tap on any other status sets that status. For example, an item at PASS changes to FAIL
        /// when index 1 is tapped, and a second tap on index 1 sets INCOMPLETE. Any other index
        /// leaves the status as it was, but the item is still uploaded.
        /// </summary>
        private async void CompletedStatusRadioButton_Clicked(object sender, EventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;
            RadioButtonGroupView parent = (RadioButtonGroupView)radioButton.Parent;
            ChecklistItemDeep checklistItem = radioButton.BindingContext as ChecklistItemDeep;

            int selectedIndex = parent.SelectedIndex;

            //Radio groups have PASS, FAIL, NA and topmost value (zero-indexed) is PASS
            if (selectedIndex == 0)
            {
                if (checklistItem.CompletedStatus == "PASS")
                {
                    //this tap un-checks the radio button
                    radioButton.IsChecked = false;
                    //display the unchecked state
                    checklistItem.CompletedStatus = "INCOMPLETE";
                }
                else
                {
                    //this tap checks the radio
                    checklistItem.CompletedStatus = "PASS";
                }

            }
            //zero-indexed. FAIL is at index 1
            if (selectedIndex == 1)
            {
                if (checklistItem.CompletedStatus == "FAIL")
                {
                    //un-check radio button
                    radioButton.IsChecked = false;
                    checklistItem.CompletedStatus = "INCOMPLETE";
                }
                else
                {
                    checklistItem.CompletedStatus = "FAIL";
                }

            }
            //zero-indexed. NA is at index 2
            if (selectedIndex == 2)
            {
                if (checklistItem.CompletedStatus == "NA")
                {
                    //un-check radio button
                    radioButton.IsChecked = false;
                    checklistItem.CompletedStatus = "INCOMPLETE";
                }
                else
                {
                    checklistItem.CompletedStatus = "NA";
                }
            }

            await UpdateChecklistItem(checklistItem, false);
        }

        /// <summary>
        /// Saves a checklist change locally as unsaved, writing the item and the work order without
        /// its children, then uploads it when logged in and online. The refresh indicator is shown
        /// on whichever list, checkbox or radio, made the change.
        /// </summary>
        private async Task UpdateChecklistItem(ChecklistItemDeep checklistItem, bool isCheckboxChecklist)
        {
            checklistItem.Task.WorkOrder.IsInteractive = true;
            checklistItem.IsSavedToServer = false;
            Services.DbManager.Update(checklistItem);
            Services.DbManager.UpdateNoChildren(_model.WorkOrder);


            bool isLoggedInAndOnline = await LoggedInAndOnline();

            if (isLoggedInAndOnline)
            {
                if (isCheckboxChecklist)
                {
                    checklistListViewCheckboxes.IsRefreshing = true;
                }
                else
                {
                    checklistListViewRadioButtons.IsRefreshing = true;
                }

                bool wasUploadSuccessful = await DataCache.ProcessWorkOrderNeedingUploadForChecklistItem(checklistItem);

                if (isCheckboxChecklist)
                {
                    checklistListViewCheckboxes.IsRefreshing = false;
                }
                else
                {
                    checklistListViewRadioButtons.IsRefreshing = false;
                }

                // When the upload fails, the item is set back to its earlier state, marked saved,
                // its error fields are cleared, and it is written again before the alert. The
                // alert adds the item's last error when one was recorded.
                if (!wasUploadSuccessful)
                {
                    string checklistErrorMessage = $"Error updating checklist";
                    if (!string.IsNullOrWhiteSpace(checklistItem.LastMobileAppError))
                    {
                        checklistErrorMessage = $"{checklistErrorMessage}\n{checklistItem.LastMobileAppError}";
                    }

                    if (isCheckboxChecklist)
                    {
                        // The checkbox path inverts IsCompleted, undoing the single toggle that
                        // caused this call. The radio path restores both status and comment from
                        // the last values received from the server.
                        checklistItem.IsCompleted = !checklistItem.IsCompleted;
                    }
                    else
                    {
                        checklistItem.CompletedStatus = checklistItem.CompletedStatusFromServer;
                        checklistItem.Comment = checklistItem.CommentFromServer;
                    }
                    checklistItem.IsSavedToServer = true;
                    checklistItem.LastMobileAppError = string.Empty;
                    checklistItem.MobileAppErrorCount = 0;
                    Services.DbManager.Update(checklistItem);
                    Services.DbManager.UpdateNoChildren(_model.WorkOrder);

                    await DisplayAlert("", checklistErrorMessage, "OK");
                }
            }
            else
            {
                // When offline but logged in, or with offline login deferred, the work order is
                // marked not interactive and the item is saved again, so the change stays pending.
                // When neither holds, the change remains stored as unsaved and no alert is shown.
                if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
                {
                    checklistItem.Task.WorkOrder.IsInteractive = false;
                    Services.DbManager.Update(checklistItem);
                    await DisplayAlert("", "No network available. Checklist will be automatically uploaded when back online.", "OK");
                }
            }
        }

        /// <summary>
        /// Toggles the asset details section, and scrolls it so its up chevron is at the top only
        /// when the section opens.
        /// </summary>
        private async void expandAssetDetails_Tapped(Object sender, EventArgs e)
        {
            _model.IsAssetDetailsExpanded = !_model.IsAssetDetailsExpanded;
            if (_model.IsAssetDetailsExpanded)
            {
                await detailsModeScrollView.ScrollToAsync(expandedAssetDetailUpChevronImage, ScrollToPosition.Start, true);
            }
        }

        /// <summary>
        /// Builds a custom-scheme URL whose query carries the action, the asset id, the asset type
        /// id and the GIS link. If the target app is not installed, the handler offers the store
        /// app; if it is installed but disabled, it shows an alert. Otherwise it launches the app,
        /// first asking for confirmation unless the never-show setting is on.
        /// </summary>
        private async void viewAssetInFieldSurveyor_Tapped(Object sender, EventArgs e)
        {
            Dictionary<string, string> queryParams = new Dictionary<string, string>();
            queryParams.Add("action", "assetDetails");
            queryParams.Add("assetId", _model.SelectedTask.TaskAsset.GalrotiaAssetId.ToString() ?? "");
            queryParams.Add("assetTypeId", _model.SelectedTask.TaskAsset.AssetTypeId.ToString() ?? "");
            queryParams.Add("gisLink", _model.SelectedTask.TaskAsset.GISLink);

            string url = $"com.renvanor.fieldsurveyor://localhost{HttpUtilities.ToQueryString(queryParams, true, true)}";
            string packageName = "com.renvanor.fieldsurveyor";
            bool isInstalled = await AppLauncherUtility.IsInstalled(new Uri(url), packageName);

            if (!isInstalled)
            {
                bool shouldLaunchStoreApp = await DisplayAlert("", "This action requires that the Field Surveyor app be installed on this device. Launch the store app to install Field Surveyor?", "Yes", "No");
                if(shouldLaunchStoreApp)
                {
                    bool success = await AppLauncherUtility.LaunchStoreAppForFieldSurveyor();
                    if(!success)
                    {
                        await DisplayAlert("", "Unable to run the store app.", "OK");
                    }
                }
            }
            else
            {
                bool isEnabled = await AppLauncherUtility.IsEnabled(new Uri(url), packageName);
                if (!isEnabled)
                {
                    await DisplayAlert("", "The Field Surveyor app is currently disabled on this device.", "OK");
                }
                else
                {
                    var shouldLaunch = false;
                    if (!_model.NeverShowLaunchFieldSurveyorDialog)
                    {
                        promptToLaunchFieldSurveyorAppDialog.IsVisible = true;
                        LaunchFieldSurveyorAppDialogOverlayBackgroundContentView.IsVisible = true;
                        // A new source is created for each prompt. The close, yes and no handlers
                        // below complete it, and this handler stays suspended at the await until
                        // one of them does.
                        _promptToLaunchFieldSurveyorAppTaskCompletionSource = new TaskCompletionSource<bool>();
                        shouldLaunch = await _promptToLaunchFieldSurveyorAppTaskCompletionSource.Task;

                        if (!shouldLaunch)
                        {
                            //user may have tapped no or from the dialog or canceled it by tapping outside it
                            return;
                        }
                    }
                    
                    bool success = await AppLauncherUtility.Launch(new Uri(url), packageName);
                    if (!success)
                    {
                        await DisplayAlert("", "Unable to run the Field Surveyor app. Ensure it is installed and then try again.", "OK");
                    }
                }
            }
        }

        /// <summary>
        /// Closing the dialog hides it and its overlay, and answers the waiting prompt with false,
        /// so nothing is launched.
        /// </summary>
        private async void closePromptToLaunchFieldSurveyorAppDialog_Tapped(Object sender, EventArgs e)
        {
            promptToLaunchFieldSurveyorAppDialog.IsVisible = false;
            LaunchFieldSurveyorAppDialogOverlayBackgroundContentView.IsVisible = false;
            _promptToLaunchFieldSurveyorAppTaskCompletionSource.SetResult(false);

        }
        
        /// <summary>
        /// The never-show choice is written to settings only on yes, so a no or a close never
        /// stores it. The dialog is then hidden and the waiting prompt receives true.
        /// </summary>
        private async void yesToLaunchFieldSurveyorAppDialog_Tapped(Object sender, EventArgs e)
        {
            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.NEVER_SHOW_LAUNCH_FIELD_SURVEYOR_DIALOG, _model.NeverShowLaunchFieldSurveyorDialog);
            promptToLaunchFieldSurveyorAppDialog.IsVisible = false;
            LaunchFieldSurveyorAppDialogOverlayBackgroundContentView.IsVisible = false;
            _promptToLaunchFieldSurveyorAppTaskCompletionSource.SetResult(true);
        }

        /// <summary>
        /// Hides the dialog and its overlay, and answers the waiting prompt with false, so the
        /// launch handler returns without launching.
        /// </summary>
        private async void noToLaunchFieldSurveyorAppDialog_Tapped(Object sender, EventArgs e)
        {
            promptToLaunchFieldSurveyorAppDialog.IsVisible = false;
            LaunchFieldSurveyorAppDialogOverlayBackgroundContentView.IsVisible = false;
            _promptToLaunchFieldSurveyorAppTaskCompletionSource.SetResult(false);
        }

        /// <summary>
        /// Completion errors only change the model flag. The account, service and completion info
        /// sections also scroll to a chevron image when they expand.
        /// </summary>
        private async void expandUBCompletionErrors_Tapped(Object sender, EventArgs e)
        {
            _model.AreCompletionErrorsExpanded = true;
        }

        private async void collapseUBCompletionErrors_Tapped(Object sender, EventArgs e)
        {
            _model.AreCompletionErrorsExpanded = false;
        }

        private async void expandUBAccountDetails_Tapped(Object sender, EventArgs e)
        {
            _model.IsUBAccountDetailsExpanded = true;
            await detailsModeScrollView.ScrollToAsync(expandedUBAccountDetailUpChevronImage, ScrollToPosition.Start, true);
        }

        private async void collapseUBAccountDetails_Tapped(Object sender, EventArgs e)
        {
            _model.IsUBAccountDetailsExpanded = false;
        }

        private async void expandUBServiceDetails_Tapped(Object sender, EventArgs e)
        {
            _model.IsUBServiceDetailsExpanded = true;
            await detailsModeScrollView.ScrollToAsync(expandedUBServiceDetailUpChevronImage, ScrollToPosition.Start, true);
        }

        private async void collapseUBServiceDetails_Tapped(Object sender, EventArgs e)
        {
            _model.IsUBServiceDetailsExpanded = false;
        }

        private async void expandUBCompletionInfo_Tapped(Object sender, EventArgs e)
        {
            _model.IsUBCompletionInfoExpanded = true;
            await detailsModeScrollView.ScrollToAsync(expandedUBServiceDetailUpChevronImage, ScrollToPosition.Start, true);
        }

        private async void collapseUBCompletionInfo_Tapped(Object sender, EventArgs e)
        {
            _model.IsUBCompletionInfoExpanded = false;
        }

        /// <summary>
        /// Meter actions are blocked while custom data has unsaved edits. The meter page is opened
        /// with false, the work order and its primary service info index.
        /// </summary>
        private async void addUBMeterRead_Tapped(Object sender, EventArgs e)
        {
            if (_model.HasDirtyCustomData)
            {
                await DisplayAlert("", "You must save or cancel your Custom Data edits before meter actions are allowed", "OK");
                return;
            }
            await Navigation.PushAsync(new UBMeterDetailsPage(false, _model.WorkOrder, _model.WorkOrder.PrimaryUBWorkOrderServiceInfoIndex));
        }

        private async void updateUBComments_Tapped(Object sender, EventArgs e)
        {
            await Navigation.PushAsync(new UpdateWorkOrderUBCommentsPage(_model.WorkOrder));
        }

        /// <summary>
        /// A tap on the tab that is already selected does nothing. Otherwise activation sets the
        /// model's tab, shows only that tab's indicator, and swaps the selected and unselected
        /// label styles taken from the application resources.
        /// </summary>
        private async void UBReadMeterTab_Tapped(Object sender, EventArgs e)
        {
            if (_model.UBMeterSelectedTab == WorkOrderDetailsViewModel.UBMeterTabEnum.ReadMeter)
            {
                return;
            }
            await UBReadMeterTabActivated();
        }

        private async Task<bool> UBReadMeterTabActivated()
        {
            _model.UBMeterSelectedTab = WorkOrderDetailsViewModel.UBMeterTabEnum.ReadMeter;
            UBReadMeterTabSelectedIndicatorBoxView.IsVisible = true;
            UBOtherMeterTabSelectedIndicatorBoxView.IsVisible = false;
            UBReadMeterTabLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabSelectedText"];
            UBOtherMeterTabLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabUnSelectedText"];
            return true;
        }

        /// <summary>
        /// Works like the read-meter tab handler: a tap on the tab already selected returns early,
        /// and any other tap activates the other-meter tab.
        /// </summary>
        private async void UBOtherMeterTab_Tapped(Object sender, EventArgs e)
        {
            if (_model.UBMeterSelectedTab == WorkOrderDetailsViewModel.UBMeterTabEnum.OtherMeter)
            {
                return;
            }
            await UBOtherMeterTabActivated();
        }

        private async Task<bool> UBOtherMeterTabActivated()
        {
            _model.UBMeterSelectedTab = WorkOrderDetailsViewModel.UBMeterTabEnum.OtherMeter;
            UBReadMeterTabSelectedIndicatorBoxView.IsVisible = false;
            UBOtherMeterTabSelectedIndicatorBoxView.IsVisible = true;
            UBReadMeterTabLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabUnSelectedText"];
            UBOtherMeterTabLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabSelectedText"];
            return true;
        }

        private async void editUBNote_Tapped(Object sender, EventArgs e)
        {
            await Navigation.PushAsync(new UpdateWorkOrderUBNotePage(_model.WorkOrder));
        }

        /// <summary>
        /// Writable features are re-evaluated first on every network change. When geolocation is
        /// possible and the device is online, the toolbar shows a list icon while the map is
        /// visible and a map icon otherwise. When offline, map mode is switched off if it is
        /// showing, and the toolbar icon is cleared.
        /// </summary>
        protected async override Task<object> NetworkStatusChanged()
        {
            _model.EnableWritableFeatures();

            if (GeoLocateIsPossible)
            {
                if (NetworkTestUtility.Instance.IsNetworkConnected)
                {
                    if (MapStackLayout.IsVisible)
                    {
                        MapToggleToolbarItem.IconImageSource = "ic_view_list_white_24dp";
                    }
                    else
                    {
                        MapToggleToolbarItem.IconImageSource = "ic_map_white_24dp";
                    }
                }
                else
                {
                    if (MapAbsoluteLayout.IsVisible)
                    {
                        await EnableMapMode(false);
                    }
                    MapToggleToolbarItem.IconImageSource = null;
                }
            }

            return new TaskCompletionSource<object>();
        }

        /// <summary>
        /// Every bottom menu handler switches the page mode first and then calls ToggleBottomMenu
        /// with the same sheet, overlay, menu height and 100.
        /// </summary>
        private async void PhotosMenuItem_Tapped(object sender, EventArgs e)
        {
            PhotosModeActivated();
            ToggleBottomMenu(BottomSheetMenuContentView, BottomSheetMenuOverlayBackgroundContentView, _bottomSheetMenuHeight, 100);
        }

        private async void CommentsMenuItem_Tapped(object sender, EventArgs e)
        {
            CommentsModeActivated();
            ToggleBottomMenu(BottomSheetMenuContentView, BottomSheetMenuOverlayBackgroundContentView, _bottomSheetMenuHeight, 100);
        }

        private async void ChecklistsMenuItem_Tapped(object sender, EventArgs e)
        {
            ChecklistModeActivated();
            ToggleBottomMenu(BottomSheetMenuContentView, BottomSheetMenuOverlayBackgroundContentView, _bottomSheetMenuHeight, 100);
        }

        private async void LaborMenuItem_Tapped(object sender, EventArgs e)
        {
            LaborModeActivated();
            ToggleBottomMenu(BottomSheetMenuContentView, BottomSheetMenuOverlayBackgroundContentView, _bottomSheetMenuHeight, 100);
        }

        private async void EquipmentMenuItem_Tapped(object sender, EventArgs e)
        {
            EquipmentModeActivated();
            ToggleBottomMenu(BottomSheetMenuContentView, BottomSheetMenuOverlayBackgroundContentView, _bottomSheetMenuHeight, 100);
        }

        private async void InventoryMenuItem_Tapped(object sender, EventArgs e)
        {
            InventoryModeActivated();
            ToggleBottomMenu(BottomSheetMenuContentView, BottomSheetMenuOverlayBackgroundContentView, _bottomSheetMenuHeight, 100);
        }

        private async void SuppliesMenuItem_Tapped(object sender, EventArgs e)
        {
            SuppliesModeActivated();
            ToggleBottomMenu(BottomSheetMenuContentView, BottomSheetMenuOverlayBackgroundContentView, _bottomSheetMenuHeight, 100);
        }
    }
}
