// The suite's tests reach 016's internal figure models and report groups.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Suite.Tests")]
