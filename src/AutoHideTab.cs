/*
 * Pairs one control with the layout list it belongs to, as a single entry of an auto-hide tab
 * group.
 */
using System;
using System.Windows.Forms;
namespace Telerik.WinControls.Docking
{
	public class AutoHideTab
	{
		public AutoHideTab(Control content)
		{
			this.content = content;
		}
		/// <summary>
		/// Set by callers and returned unchanged; the tab itself never reads it.
		/// </summary>
		private LayoutList list;
		public AutoHideTabGroup AutoHideTabGroup
		{
			get
			{
                throw new Exception("Implement logic to DockingManager and give AutoHideTabGroup by IDockable");
			}
		}

		public LayoutList LayoutList
		{
			get
			{
				return list;
			}
			set
			{
				list = value;
			}
		}

		private Control content;
		public Control Content
		{
			get
			{
				return content;
			}
		}

		public bool Selected
		{
			get
			{
				return AutoHideTabGroup.SelectedContent == content;
			}
		}
	}
}
