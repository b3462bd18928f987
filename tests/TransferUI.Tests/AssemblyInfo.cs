using Xunit;

// The tests share the device stand-in's devices folder setting and its singletons.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
