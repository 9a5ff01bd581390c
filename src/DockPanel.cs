using System.ComponentModel;

namespace Telerik.WinControls.Docking
{
    /// <summary>
    /// A tool window: the panel a user adds to a DockingManager to dock, float, auto-hide or tab its content.
    /// </summary>
    [ToolboxItem(false)]
    public class DockPanel : DockWindow
    {
    }
}
