using Xunit;

// The host has one UI thread and one set of open drawings: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
