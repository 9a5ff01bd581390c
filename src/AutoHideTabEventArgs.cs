/*
 * Event data carrying the auto-hide tab that was added to or removed from a tab collection.
 */
using System;
using System.Windows.Forms;
namespace Telerik.WinControls.Docking
{
	/// <exclude/>
	public class AutoHideTabEventArgs : EventArgs
	{
        private AutoHideTab tab;
        public AutoHideTabEventArgs(AutoHideTab tab)
        {
            this.tab = tab;
        }

        public AutoHideTab Item
        {
            get
            {
                return tab;
            }
        }
    }
}
