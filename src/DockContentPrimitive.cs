using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.Docking
{
    /// <summary>
    /// The area of a presenter where the active window is shown. A DockPresenterLayout gives it the room
    /// its other children leave; the presenter places the window's control over its bounds.
    /// </summary>
    public class DockContentPrimitive : FillPrimitive
    {
    }
}
