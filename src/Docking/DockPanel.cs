using System.ComponentModel;
using System.Windows.Forms;

namespace Telerik.WinControls.Docking
{
    /// <summary>
    /// A tool window: the panel a user adds to a DockingManager to dock, float, auto-hide or tab its content.
    /// A press on the panel or on its content activates it.
    /// </summary>
    [ToolboxItem(false)]
    public class DockPanel : DockWindow
    {
        private const int WM_PARENTNOTIFY = 0x0210;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.Activate();
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_PARENTNOTIFY && (m.WParam.ToInt32() & 0xFFFF) == WindowMessages.WM_LBUTTONDOWN)
            {
                this.Activate();
            }

            base.WndProc(ref m);
        }
    }
}
