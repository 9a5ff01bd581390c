// Stand-in for Telerik's presentation framework: lets the docking assembly reach its internal members.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Telerik.WinControls.Docking")]
