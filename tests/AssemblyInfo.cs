using Xunit;

// WinForms controls are built and driven one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
