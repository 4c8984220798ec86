using Xunit;

// The game keeps its state in static singletons (Self, GlobalStuff), as the engine runs one scene
// at a time, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
