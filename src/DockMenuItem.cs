/*
 * A RadMenuItem that carries a DockState. Either constructor sets the DockState, and the second
 * also sets Text; the DockState property can read it or replace it later.
 */
using System.Windows.Forms;
using Telerik.WinControls.Design;
using Telerik.WinControls.UI;
using Telerik.WinControls;

namespace Telerik.WinControls.Docking
{
	[RadToolboxItem(false)]
	public class DockMenuItem : RadMenuItem
	{
		#region Fields

		private DockState dockState;

		#endregion

		#region Ctor

		public DockMenuItem(DockState dockState)
		{
			this.dockState = dockState;
		}

		public DockMenuItem(DockState dockState, string text)
		{
			this.dockState = dockState;
			this.Text = text;
		}

		#endregion

		#region Properties

		public DockState DockState
		{
			get
			{
				return this.dockState;
			}
			set
			{
				this.dockState = value;
			}
		}

		#endregion
	}
}
