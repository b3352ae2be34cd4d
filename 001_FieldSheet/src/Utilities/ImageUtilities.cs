/*
 * Prepares photo bytes on Android. The image is rotated upright from its EXIF orientation and
 * scaled down when its area exceeds a maximum size, then re-encoded as JPEG at quality 100. When
 * neither change is needed, the input array itself is returned. On any decode, transform or
 * compress failure the method logs a diagnostic, sets errorMessage and returns null. Native Bitmap
 * and Matrix objects are disposed on every exit. GetNewSize and IsBiggerThan supply the fitting
 * math.
 */
using Android.Graphics;
using ExifLib;
using System;
using System.IO;
using Size = Xamarin.Forms.Size;

namespace FieldSheet.Utilities
{
    public static class ImageUtilities
    {
        public enum PreserveAspectOption
        {
            HonorHeight,
            HonorWidth
        }

        /// <summary>
        /// Forwards directly to the Android implementation with the same arguments.
        /// </summary>
        public static byte[] ResizeAndRotateImage(byte[] imageAsBytes, Size maxSize, JpegInfo jpegInfo, out string errorMessage)
        {
            return ResizeAndRotateImageDroid(imageAsBytes, maxSize, jpegInfo, out errorMessage);
        } // public static byte[] ResizeAndRotateImage(byte[] imageAsBytes, Size maxSize, JpegInfo jpegInfo, out string errorMessage)

        /// <summary>
        /// A zero maxSize turns off resizing, so only rotation can apply. The caller should check
        /// for a null result and then read errorMessage, which stays empty on success.
        /// </summary>
        public static byte[] ResizeAndRotateImageDroid(byte[] imageAsBytes, Size maxSize, JpegInfo jpegInfo, out string errorMessage)
        {
            Matrix matrix = null;
            Bitmap originalBitmap = null;
            Bitmap transformedBitmap = null;
            // Set first because an out parameter must be assigned on every return path, including
            // the early return of the unchanged input.
            errorMessage = "";

            try
            {
                // EXIF values are used only when both dimensions are positive. Otherwise no
                // rotation is applied, and the size must come from decoding the bytes.
                bool hasJpegDimensions = jpegInfo != null && jpegInfo.Width > 0 && jpegInfo.Height > 0;

                // Rotation taken from the EXIF orientation.
                if (hasJpegDimensions)
                {
                    float rotationDegrees = 0f;
                    // TopRight maps to 90 degrees, BottomLeft to -90 and BottomRight to 180. Any
                    // other orientation, including TopLeft, leaves the matrix null.
                    switch (jpegInfo.Orientation)
                    {
                        case ExifOrientation.TopRight:
                            rotationDegrees = 90f;
                            break;

                        case ExifOrientation.BottomLeft:
                            rotationDegrees = -90f;
                            break;

                        case ExifOrientation.BottomRight:
                            rotationDegrees = 180f;
                            break;
                    }

                    // The matrix is created only when needed, so a null matrix later means 'no
                    // rotation'.
                    if (rotationDegrees != 0f)
                    {
                        matrix = new Matrix();
                        matrix.PreRotate(rotationDegrees);
                    }
                }

                // Size of the image as it will be displayed.
                Size originalSize = new Size(-1, -1);
                if (hasJpegDimensions)
                {
                    // The size is expressed as displayed, after rotation. A 4000x3000 stored image
                    // tagged TopRight counts as 3000x4000. Only TopLeft and TopRight fill it in;
                    // other orientations keep the -1 markers, which force a decode below.
                    switch (jpegInfo.Orientation)
                    {
                        case ExifOrientation.TopLeft:
                            originalSize.Width = jpegInfo.Width;
                            originalSize.Height = jpegInfo.Height;
                            break;

                        case ExifOrientation.TopRight:
                            originalSize.Width = jpegInfo.Height;
                            originalSize.Height = jpegInfo.Width;
                            break;
                    }
                }

                // A value of -1 in both fields means no resize was chosen.
                Size newSize = new Size(-1, -1);
                if (!maxSize.IsZero)
                {
                    // Decodes only when EXIF gave no usable size. The bitmap is kept so the later
                    // decode step can reuse it rather than decoding twice.
                    if (jpegInfo == null || originalSize.Width == -1 || originalSize.Height == -1)
                    {
                        try
                        {
                            originalBitmap = BitmapFactory.DecodeByteArray(imageAsBytes, 0, imageAsBytes.Length);
                            originalSize = new Size(originalBitmap.Width, originalBitmap.Height);
                        }
                        catch (Exception ex)
                        {
                            WriteDiagnosticMessage(string.Format("ResizeAndRotateImageDroid(): Creating original bitmap: Exception: {0}",
                                ex.ToString()));
                            errorMessage = string.Format("Error processing photo\n{0}",
                                Ixrolia.Xamarin.Utilities.Formatters.FormatExceptionTree(ex));
                            return null;
                        }
                    }

                    // Compares areas. With maxSize 1024x768 (786,432) and a 4000x3000 photo
                    // (12,000,000), the photo is resized.
                    if (IsBiggerThan(originalSize, maxSize))
                    {
                        newSize = GetNewSize(maxSize, originalSize.Width, originalSize.Height);
                    }
                }

                // Nothing to rotate and nothing to resize.
                if (matrix == null && newSize.Width == -1 && newSize.Height == -1)
                {
                    // Hands back the caller's own array, with no decode or re-encode.
                    return imageAsBytes;
                }

                // Reached when rotation is needed but the size was already known from EXIF or
                // resizing was off.
                if (originalBitmap == null)
                {
                    try
                    {
                        originalBitmap = BitmapFactory.DecodeByteArray(imageAsBytes, 0, imageAsBytes.Length);
                    }
                    catch (Exception ex)
                    {
                        WriteDiagnosticMessage(string.Format("ResizeAndRotateImageDroid(): Creating original bitmap: Exception: {0}",
                            ex.ToString()));
                        errorMessage = string.Format("Error processing photo\n{0}",
                            Ixrolia.Xamarin.Utilities.Formatters.FormatExceptionTree(ex));
                        return null;
                    }
                }

                // Uses the decoded pixel size when EXIF gave none.
                if (originalSize.Width == -1 && originalSize.Height == -1)
                {
                    originalSize = new Size(originalBitmap.Width, originalBitmap.Height);
                }

                // Any dimension left unset copies the original, so the comparison below skips
                // scaling when no resize was chosen.
                if (newSize.Width == -1)
                {
                    newSize.Width = originalSize.Width;
                }

                if (newSize.Height == -1)
                {
                    newSize.Height = originalSize.Height;
                }

                if (newSize.Width != originalSize.Width || newSize.Height != originalSize.Height)
                {
                    // Worked example: 3000x4000 displayed, fitted to 1024x768, becomes 768x1024,
                    // giving a scale of 0.256 on both axes.
                    double scaleX = newSize.Width / originalSize.Width;
                    double scaleY = newSize.Height / originalSize.Height;
                    if (matrix == null)
                    {
                        matrix = new Matrix();
                    }

                    // PostScale applies after the PreRotate rotation, so the factors act on the
                    // displayed axes. This is why originalSize holds the rotated size.
                    matrix.PostScale((float)scaleX, (float)scaleY);
                }

                try
                {
                    // The filter argument set to true smooths pixels when the bitmap is scaled.
                    transformedBitmap = Bitmap.CreateBitmap(originalBitmap, 0, 0, originalBitmap.Width, originalBitmap.Height, matrix, true);
                }
                catch (Exception ex)
                {
                    WriteDiagnosticMessage(string.Format("ResizeAndRotateImageDroid(): Creating transformed bitmap: Exception: {0}",
                        ex.ToString()));
                    errorMessage = string.Format("Error processing photo\n{0}",
                        Ixrolia.Xamarin.Utilities.Formatters.FormatExceptionTree(ex));
                    return null;
                }

                try
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        // ToArray copies the bytes out before the finally block disposes the
                        // bitmaps.
                        transformedBitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, memoryStream);
                        return memoryStream.ToArray();
                    }
                }
                catch (Exception ex)
                {
                    WriteDiagnosticMessage(string.Format("ResizeAndRotateImageDroid(): Compressing bitmap: Exception: {0}",
                        ex.ToString()));
                    errorMessage = string.Format("Error processing photo\n{0}",
                        Ixrolia.Xamarin.Utilities.Formatters.FormatExceptionTree(ex));
                    return null;
                }
            }
            finally
            {
                // Runs on every exit, including the unchanged early return and each error return,
                // to free native memory.
                if (matrix != null)
                {
                    matrix.Dispose();
                }

                if (originalBitmap != null)
                {
                    originalBitmap.Dispose();
                }

                if (transformedBitmap != null)
                {
                    transformedBitmap.Dispose();
                }
            }
        } // public static byte[] ResizeAndRotateImageDroid(byte[] imageAsBytes, Size maxSize, JpegInfo jpegInfo, out string errorMessage)

        /// <summary>
        /// The larger side of maxSize bounds the image's longer side, and the aspect ratio is kept.
        /// With maxSize 800x600, a 4000x3000 image becomes 800x600 and a 3000x4000 image becomes
        /// 600x800.
        /// </summary>
        private static Size GetNewSize(Size maxSize, double originalWidth, double originalHeight)
        {
            double maxDimension = maxSize.Width >= maxSize.Height ? maxSize.Width : maxSize.Height;
            double newWidth;
            double newHeight;
            if (originalWidth >= originalHeight)
            {
                newWidth = maxDimension;
                newHeight = newWidth * originalHeight / originalWidth;
            }
            else
            {
                newHeight = maxDimension;
                newWidth = newHeight * originalWidth / originalHeight;
            }

            return new Size(newWidth, newHeight);
        } // private static Size GetNewSize(Size maxSize, double originalWidth, double originalHeight)

        /// <summary>
        /// Compares areas, not individual sides, and equal areas give false. For example, 2000x500
        /// (1,000,000) is not bigger than 1024x1024 (1,048,576).
        /// </summary>
        public static bool IsBiggerThan(Size testSize, Size benchmarkSize)
        {
            double testArea = testSize.Width * testSize.Height;
            double benchmarkArea = benchmarkSize.Width * benchmarkSize.Height;
            if (testArea > benchmarkArea)
            {
                return true;
            }

            return false;
        } // public static bool IsBiggerThan(Size testSize, Size benchmarkSize)

        /// <summary>
        /// Prefixes each message with 'ImageUtilities: ' before passing it to the app's diagnostic
        /// writer.
        /// </summary>
        private static void WriteDiagnosticMessage(string message)
        {
            FieldSheetApp.WriteDiagnostic(string.Format("{0}: {1}", "ImageUtilities", message));
        }
    } // public static class ImageUtilities
} // namespace FieldSheet.Utilities
