// The suite's tests reach the program's internal windows and classes.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Suite.Tests")]
