using Xunit;

// The engine stand-in and the game's systems are static singletons: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
