using Xunit;

// The loading condition and wind heeling tests build workspaces, which go through the concept core's shared state (as in
// 214's tests): the classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
