using Xunit;

// The host is one process-wide AutoCAD stand-in (one UI thread, one document manager): tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
