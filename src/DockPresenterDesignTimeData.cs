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
			// The styled control is a three-tab presenter, and a second, single-tab presenter's
			// root element is supplied alongside it. Tabs are created with no dockable.
			DockPresenterControl presenter = new DockPresenterControl();
			// Bounds are placed at the origin using the presenter's own default size.
			presenter.Bounds = new Rectangle(Point.Empty, presenter.Size);
			presenter.DockPresenterElement.CaptionElement.Text = "Presenter Preview";
			presenter.DockPresenterElement.TabStripElement.Items.Add(new DockableTab(null, "DockTab1", false));
			presenter.DockPresenterElement.TabStripElement.Items.Add(new DockableTab(null, "DockTab2", false));
			presenter.DockPresenterElement.TabStripElement.Items.Add(new DockableTab(null, "DockTab3", false));

			DockPresenterControl singleTabPresenter = new DockPresenterControl();
			singleTabPresenter.Bounds = new Rectangle(Point.Empty, singleTabPresenter.Size);
			singleTabPresenter.DockPresenterElement.CaptionElement.Text = "Presenter Preview";
			singleTabPresenter.DockPresenterElement.TabStripElement.Items.Add(new DockableTab(null, "DockTab1", false));

			ControlStyleBuilderInfo info = new ControlStyleBuilderInfo(
				presenter,
				singleTabPresenter.RootElement
				);

			ControlStyleBuilderInfoList list = new ControlStyleBuilderInfoList();
			list.Add(info);

			return list;
		}

		#endregion
	}
}
