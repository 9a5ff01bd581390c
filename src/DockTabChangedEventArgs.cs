/*
 * Carries the DockableTab behind a tab-changed notification and exposes that tab's Element as the
 * IDockable window; the parameterless constructor leaves the tab unset.
 */
using System;

namespace Telerik.WinControls.Docking
{
    public class DockTabChangedEventArgs : EventArgs
    {
        DockableTab tab;

        public DockTabChangedEventArgs(DockableTab tab)
        {
            this.tab = tab;
        }        
        
        public DockTabChangedEventArgs()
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
