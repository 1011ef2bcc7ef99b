// The suite's tests reach 010's internal template list and library reader.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Suite.Tests")]
