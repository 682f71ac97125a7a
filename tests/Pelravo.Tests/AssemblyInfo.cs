using Xunit;

// The game keeps static state (screens, settings, input), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
