using Xunit;

// The service layer (ServiceAccess) and the translator are static, as in the program: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
