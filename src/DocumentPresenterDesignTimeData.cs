/*
 * Gives the theme designer a document presenter preview. One presenter is 600 pixels wide with
 * three document tabs. A second, at default size, has one tab, and its root element is paired with
 * the first presenter in the single style entry returned.
 */
using System.Windows.Forms;
using System.Drawing;
using Telerik.WinControls.Docking;
using System;
using System.Resources;
using Telerik.WinControls.Themes.Design;

namespace Telerik.WinControls
{
    public class DocumentPresenterDesignTimeData : RadControlDesignTimeData
    {
        public DocumentPresenterDesignTimeData()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">Name of the control.</param>
		public DocumentPresenterDesignTimeData(String name) : base(name)
		{
		}

        #region Overrides

        public override ControlStyleBuilderInfoList GetThemeDesignedControls(System.Windows.Forms.Control previewSurface)
        {
            DocumentPresenterControl presenter = new DocumentPresenterControl();
            // Only the width is fixed; the height stays at the presenter's default.
            presenter.Bounds = new Rectangle(Point.Empty, new Size(600, presenter.Size.Height));

            // Tabs are built with no element and with normal set, so each shows its given label in
            // the image-before-text layout, with no image.
            presenter.DocumentPresenterElement.TabStripElement.Items.Add(new DockableTab(null, "Document1" , true));
            presenter.DocumentPresenterElement.TabStripElement.Items.Add(new DockableTab(null, "Document2", true));
            presenter.DocumentPresenterElement.TabStripElement.Items.Add(new DockableTab(null, "Document3", true));

            DocumentPresenterControl presenter1 = new DocumentPresenterControl();
            presenter1.Bounds = new Rectangle(Point.Empty, presenter1.Size);
            presenter1.DocumentPresenterElement.TabStripElement.Items.Add(new DockableTab(null, "Document1", true));

            ControlStyleBuilderInfo style = new ControlStyleBuilderInfo(presenter, presenter1.RootElement);

            ControlStyleBuilderInfoList result = new ControlStyleBuilderInfoList();
            result.Add(style);

            return result;
        }


        #endregion
    }
}
