using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.Themes.Design;

namespace Telerik.WinControls.Docking
{
	public class DockPresenterDesignTimeData : RadControlDesignTimeData
	{
		#region Public Methods

		public DockPresenterDesignTimeData()
			: base()
		{
		}

		public DockPresenterDesignTimeData(string name)
			: base(name)
		{
		}

		#endregion

		#region ThemeDesigner

		/// <summary>
		/// Gets a list containing all controls that can be styled on a form designer instance.
		/// </summary>
		/// <param name="previewSurface">The parent of the designed controls. Must be at least the size needed to show the controls.</param>
		/// <returns></returns>
		public override ControlStyleBuilderInfoList GetThemeDesignedControls(Control previewSurface)
		{
			DockPresenterControl dockPresenterCedByDefault1 = new DockPresenterControl();
			dockPresenterCedByDefault1.Bounds = new Rectangle(Point.Empty, dockPresenterCedByDefault1.Size);
			dockPresenterCedByDefault1.DockPresenterElement.CaptionElement.Text = "Presenter Preview";
			dockPresenterCedByDefault1.DockPresenterElement.TabStripElement.Items.Add(new DockableTab(null, "DockTab1", false));
			dockPresenterCedByDefault1.DockPresenterElement.TabStripElement.Items.Add(new DockableTab(null, "DockTab2", false));
			dockPresenterCedByDefault1.DockPresenterElement.TabStripElement.Items.Add(new DockableTab(null, "DockTab3", false));

			DockPresenterControl dockPresenterCedbyDefault2 = new DockPresenterControl();
			dockPresenterCedbyDefault2.Bounds = new Rectangle(Point.Empty, dockPresenterCedbyDefault2.Size);
			dockPresenterCedbyDefault2.DockPresenterElement.CaptionElement.Text = "Presenter Preview";
			dockPresenterCedbyDefault2.DockPresenterElement.TabStripElement.Items.Add(new DockableTab(null, "DockTab1", false));

			ControlStyleBuilderInfo info = new ControlStyleBuilderInfo(
				dockPresenterCedByDefault1,
				dockPresenterCedbyDefault2.RootElement
				);

			ControlStyleBuilderInfoList list = new ControlStyleBuilderInfoList();
			list.Add(info);

			return list;
		}

		#endregion
	}
}
