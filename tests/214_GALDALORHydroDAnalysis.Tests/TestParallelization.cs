using Xunit;

// The analyses under test go through the concept core's shared state (workspaces and their model transactions), and one run
// failed with two classes side by side: the classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
