using Xunit;

// The pages draw their charts through libgdiplus, which Mono does not guard against two test classes drawing at once (a test
// host once hung in it and died with a corrupted heap): the classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
