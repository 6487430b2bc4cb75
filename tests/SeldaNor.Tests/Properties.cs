using Xunit;

// One app at a time: the tests share the phone's main thread and the app's static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
