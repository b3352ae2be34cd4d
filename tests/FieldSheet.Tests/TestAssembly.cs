using Xunit;

// Xamarin.Forms keeps its platform and the current Application in statics: the test classes
// take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
