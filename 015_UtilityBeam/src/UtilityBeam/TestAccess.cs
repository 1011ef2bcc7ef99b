// The suite's tests reach 015's internal helpers (the settings store).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Suite.Tests")]
