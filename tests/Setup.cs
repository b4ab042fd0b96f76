using Xunit;

// The engine is one static world, so tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
