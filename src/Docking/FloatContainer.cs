using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.Docking
{
    /// <summary>
    /// The form hosting a floating docking site.
    /// </summary>
    [ToolboxItem(false)]
    public class FloatContainer : Form
    {
        private static Size startupSize = new Size(200, 200);

        private DockingManager manager;
        private DockSite dockSite;

        public FloatContainer(DockingManager manager)
        {
            this.manager = manager;

            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.ClientSize = startupSize;

            this.dockSite = new DockSite();
            this.dockSite.DockingManager = manager;
            this.dockSite.Dock = DockStyle.Fill;
            this.Controls.Add(this.dockSite);
        }

        /// <summary>
        /// Gets the size a new floating container starts with.
        /// </summary>
        public static Size StartupSize
        {
            get
            {
                return startupSize;
            }
        }

        /// <summary>
        /// Gets the docking site of this container.
        /// </summary>
        public IDockingSite DockingSite
        {
            get
            {
                return this.dockSite;
            }
        }

        /// <summary>
        /// Prepares this container's site from a site read from a saved layout.
        /// </summary>
        public void InitializeSite(DockSite site)
        {
            this.dockSite.DockingManager = this.manager;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.manager != null)
            {
                // the manager's lists of sites must not keep a disposed container's site
                this.manager.DockingSites.Remove(this.dockSite);
                this.manager = null;
            }

            base.Dispose(disposing);
        }
    }
}
