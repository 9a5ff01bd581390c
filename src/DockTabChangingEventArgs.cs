/*
 * The cancellable counterpart of the tab-changed arguments: handlers see the DockableTab about to
 * change and its IDockable element, and can set the inherited Cancel flag.
 */
using System.ComponentModel;

namespace Telerik.WinControls.Docking
{
    public class DockTabChangingEventArgs : CancelEventArgs
    {
        DockableTab tab;

        public DockTabChangingEventArgs(DockableTab tab)
        {
            this.tab = tab;
        }

        public DockTabChangingEventArgs()
        {
        }

        public DockableTab Tab
        {
            get { return this.tab; }
        }

        public IDockable DockWindow
        {
            get { return this.tab.Element; }
        }

    }
}
