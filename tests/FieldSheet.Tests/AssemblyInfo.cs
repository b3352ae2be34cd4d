using Xunit;

// The app's platform (Xamarin.Forms' Device.PlatformServices, Application.Current, the phone) is one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
