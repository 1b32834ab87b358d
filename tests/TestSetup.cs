// The game's state is static, as the engine's is: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
