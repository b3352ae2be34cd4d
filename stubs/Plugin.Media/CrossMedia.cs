// Stand-in for Xam.Plugin.Media's CrossMedia. There is no camera or gallery here: the device hands
// over a photo file through DevicePhoto, and the next TakePhotoAsync or PickPhotoAsync returns a copy
// of it in the app's picture folder; with none handed over they return null, as when the user
// cancels.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        static readonly IMedia _current = new MediaImplementation();

        public static IMedia Current
        {
            get { return _current; }
        }

        /// <summary>
        /// The device's next camera shot or gallery pick is the file at this path.
        /// </summary>
        public static void DevicePhoto(string path)
        {
            MediaImplementation.QueuePhoto(path);
        }
    }

    class MediaImplementation : IMedia
    {
        static readonly object _lock = new object();
        static readonly Queue<string> _pendingPhotos = new Queue<string>();

        /// <summary>
        /// Where photos are stored: "Pictures" in the app's own files folder.
        /// </summary>
        static string StoreDirectory
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Pictures"); }
        }

        public static void QueuePhoto(string path)
        {
            lock (_lock)
            {
                _pendingPhotos.Enqueue(path);
            }
        }

        public Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }

        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;
        public bool IsPickPhotoSupported => true;

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            return Task.FromResult(NextPhoto());
        }

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            return Task.FromResult(NextPhoto());
        }

        static MediaFile NextPhoto()
        {
            string sourcePath;
            lock (_lock)
            {
                if (_pendingPhotos.Count == 0)
                {
                    return null;
                }
                sourcePath = _pendingPhotos.Dequeue();
            }
            Directory.CreateDirectory(StoreDirectory);
            var storedPath = Path.Combine(StoreDirectory, $"IMG_{DateTime.Now:yyyyMMdd_HHmmss_fff}{Path.GetExtension(sourcePath)}");
            File.Copy(sourcePath, storedPath, true);
            return new MediaFile(storedPath);
        }
    }
}
