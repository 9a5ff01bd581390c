/*
 * Event data describing a layout list change: the kind of change and an array of context objects.
 */
using System;
using System.Windows.Forms;
namespace Telerik.WinControls.Docking
{
	/// <exclude/>
	public class LayoutListEventArgs : EventArgs
	{
        private LayoutListChangeType listChangeType;
        private object[] context;

        public LayoutListEventArgs(LayoutListChangeType listChangeType, object[] context)
        {
            this.listChangeType = listChangeType;
            this.context = context;
        }

        public LayoutListChangeType LayoutListChangeType
        {
            get
            {
                return this.listChangeType;
            }
        }

        /// <summary>
        /// Returns the very array passed to the constructor, so a change to it is seen by every
        /// reader.
        /// </summary>
        public object[] Context
        {
            get
            {
                return this.context;
            }
        }
    }
}
