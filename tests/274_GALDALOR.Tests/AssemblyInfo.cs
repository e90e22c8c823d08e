using Xunit;

// The program's container, its current workspace and the published rooms service are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
