using System.Runtime.CompilerServices;

// The tests call the program's internal classes (AcadBridge, AppState) the way its own forms do.
[assembly: InternalsVisibleTo("MelroNix.Tests")]
