/*
 * One group of auto-hide tabs: it owns its tab collection, which holds a back-reference to it, and
 * the strip it sits on.
 */
using System.Windows.Forms;
namespace Telerik.WinControls.Docking
{
	public class AutoHideTabGroup
	{
		/// <summary>
		/// Set when the group is added to a group collection; null before that.
		/// </summary>
		internal AutoHideTabStrip TabStrip;
		public AutoHideTabGroup()
		{
			tabs = new AutoHideTabCollection(this);
		}

		/// <summary>
		/// true, if this group contains the content
		/// </summary>
		public bool Containts(Control content)
		{
			for (int i = 0; i < tabs.Count; i++)
				if (tabs[i].Content == content)
					return true;
			return false;
		}
		

		private object tag;
		public object Tag
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}

		public System.Windows.Forms.Control SelectedContent
		{
			get
			{
				// First tab whose content has focus, or null when none has focus.
				for (int i = 0; i < tabs.Count; i++)
					if (tabs[i].Content.Focused)
						return tabs[i].Content;
				return null;
			}
		}

		private AutoHideTabCollection tabs;
		public AutoHideTabCollection Tabs
		{
			get
			{
				return tabs;
			}
		}

	}
}
