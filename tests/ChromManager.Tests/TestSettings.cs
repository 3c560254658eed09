using Xunit;

// The program's forms and GDI+ drawing under Mono are not safe from several threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
