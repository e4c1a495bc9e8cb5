// Parallel WinForms tests crash Mono: the tests run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
