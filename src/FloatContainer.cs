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
        /// <summary>
        /// Shared by every container. Size is a struct, so StartupSize hands out a copy and callers
        /// cannot change this value through it.
        /// </summary>
        private static Size startupSize = new Size(200, 200);

        private DockingManager manager;
        private DockSite dockSite;
        private bool filled;

        public FloatContainer(DockingManager manager)
        {
            this.manager = manager;

            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.ShowInTaskbar = false;
            // Manual makes the form open at its Location instead of a place the system picks.
            this.StartPosition = FormStartPosition.Manual;
            this.ClientSize = startupSize;

            this.dockSite = new DockSite();
            this.dockSite.DockingManager = manager;
            this.dockSite.Dock = DockStyle.Fill;
            // The site lays out as windows come and go, so this handler is where the form follows
            // its contents.
            this.dockSite.Layout += new LayoutEventHandler(this.DockSiteLayout);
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

        /// <summary>
        /// The close box hides the windows; the manager's DisposeFloatingSite (or its owner closing) closes the form.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            // Any other close reason, a container without an owner, or one whose site the manager
            // no longer lists closes normally.
            if (e.CloseReason == CloseReason.UserClosing && this.manager != null && this.Owner != null && this.manager.DockingSites.Contains(this.dockSite))
            {
                e.Cancel = true;
                foreach (IDockable dockable in this.dockSite.ManagedDockables)
                {
                    this.dockSite.Hide(dockable);
                }
            }
        }

        /// <summary>
        /// Follows the site's windows: closes the form once the last one has left, hides it while none is shown.
        /// </summary>
        private void DockSiteLayout(object sender, LayoutEventArgs e)
        {
            DockableWindowCollection dockables = this.dockSite.ManagedDockables;
            if (dockables.Count == 0)
            {
                // filled keeps a new, still empty container from being disposed on its first
                // layout; only a container that once held a window closes here.
                if (this.filled && this.manager != null)
                {
                    this.manager.DisposeFloatingSite(this.dockSite);
                }
                return;
            }

            this.filled = true;
            bool shown = false;
            foreach (IDockable dockable in dockables)
            {
                // Only an exact Hidden counts as not shown. Once one window is shown, the || skips
                // the rest.
                shown = shown || dockable.DockState != DockState.Hidden;
            }

            // a form never shown (one loaded closed) shows with its first window shown, but not while the layout loads
            if (this.Created || shown && this.manager != null && !this.manager.LoadingLayout)
            {
                this.Visible = shown;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.manager != null)
            {
                // the manager's lists of sites must not keep a disposed container's site
                this.manager.DockingSites.Remove(this.dockSite);
                // With the manager cleared, a second Dispose skips the removal, and a later layout
                // no longer calls DisposeFloatingSite.
                this.manager = null;
            }

            base.Dispose(disposing);
        }
    }
}
