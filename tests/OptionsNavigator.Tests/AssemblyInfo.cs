using Xunit;

// The Options Server connection and the data aggregator are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
