// The suite's tests reach the plug-in's internal classes.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Suite.Tests")]
