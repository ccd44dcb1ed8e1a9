using Xunit;

// The tests share the application folder, the service state file and the environment.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
