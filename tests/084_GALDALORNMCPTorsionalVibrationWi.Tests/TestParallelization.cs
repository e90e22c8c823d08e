using Xunit;

// The model under test is the static TvcDataModel.Current, which every test class sets: the classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
