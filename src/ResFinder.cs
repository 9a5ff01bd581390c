/*
 * Declares an empty internal class, ResFinder, with no members.
 */
namespace Telerik.WinControls.Docking
{
    internal class ResFinder
    {
    }
}
