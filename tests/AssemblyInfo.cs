using Xunit;

// The engine stand-in keeps one scene and one frame loop for the whole process, as Unity does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
