using Xunit;

// The game keeps its state in static classes (GameOptions, Guide), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
