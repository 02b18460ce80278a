using Xunit;

// The program keeps static state (DLP.*, GLOBAL.*, LogWriter): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
