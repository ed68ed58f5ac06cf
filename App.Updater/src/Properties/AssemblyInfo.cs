using System.Runtime.CompilerServices;

// The tests reach the updater's internal classes (Program, Electricity, LPC1549, the loaders).
[assembly: InternalsVisibleTo("LANTAFEN.Tests")]
