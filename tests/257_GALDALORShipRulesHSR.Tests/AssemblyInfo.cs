using Xunit;

// The rule engine keeps type caches and services in static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
