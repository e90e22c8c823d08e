using Xunit;

// The classes read the application settings (BxContext, through System.Configuration), and Mono's configuration system fails
// ("ConfigurationSectionGroup cannot be edited...") when two threads load it for the first time at once: they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
