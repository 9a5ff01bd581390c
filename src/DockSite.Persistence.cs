using System.Collections.Generic;
using System.Windows.Forms;

namespace Telerik.WinControls.Docking
{
    public partial class DockSite
    {
        /// <summary>
        /// Takes a saved tree as this site's tree; the windows of the old tree it does not hold leave the site.
        /// </summary>
        public void LoadState(BinaryNode<LayoutList> root)
        {
            if (root == null || root == this.rootNode)
            {
                return;
            }

            List<IDockable> oldDockables = new List<IDockable>();
            this.CollectDockables(this.rootNode, oldDockables);
            List<IDockable> newDockables = new List<IDockable>();
            this.CollectDockables(root, newDockables);

            this.SuspendLayout();
            this.DisposePresenters(this.rootNode);
            foreach (IDockable dockable in oldDockables)
            {
                Control control = dockable as Control;
                if (control != null && control.Parent == this)
                {
                    control.Visible = false;
                    if (!newDockables.Contains(dockable))
                    {
                        this.Controls.Remove(control);
                    }
                }
            }

            this.rootNode = root;
            this.fillNode = null;
            foreach (BinaryNode<LayoutList> leaf in this.GetLeaves())
            {
                if (leaf.Value.Count == 0 || leaf.Value.DockState == DockState.TabbedDocument)
                {
                    this.fillNode = leaf;
                    break;
                }
            }

            // a window moved into a site without a handle (a floating form not shown yet) would keep its old parent window
            if (!this.IsHandleCreated)
            {
                this.CreateHandle();
            }
            this.AttachTree(root);
            this.ResumeLayout(false);

            // a floating site made for the load is one of the manager's sites from now on
            DockingManager dockManager = this.manager as DockingManager;
            if (dockManager != null && !dockManager.DockingSites.Contains(this))
            {
                dockManager.DockingSites.Add(this);
            }
        }

        /// <summary>
        /// Lays the site out again from its tree; lists of auto-hidden windows go to the manager's edge strips.
        /// </summary>
        public void RebuildSite()
        {
            DockingManager dockManager = this.manager as DockingManager;
            if (dockManager != null)
            {
                this.SuspendLayout();
                foreach (BinaryNode<LayoutList> leaf in this.GetLeaves())
                {
                    dockManager.PerformLayoutList(leaf.Value);
                }

                // the strips just filled or emptied take their room first (the loading manager's layout is suspended):
                // the site is laid out at its final size only, as a layout at another size rounds the saved sizes
                dockManager.LayoutEngine.Layout(dockManager, new LayoutEventArgs(this, "Bounds"));
                this.ResumeLayout(false);
            }

            this.UpdateLayout();
        }

        /// <summary>
        /// A floating site disposed while its manager loads a layout hands its windows to the primary site, hidden:
        /// the layout being loaded finds them there.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DockingManager dockManager = this.manager as DockingManager;
            Control primary = dockManager != null ? dockManager.PrimarySite as Control : null;
            if (disposing && primary != null && primary != this && dockManager.LoadingLayout)
            {
                Control[] controls = new Control[this.Controls.Count];
                this.Controls.CopyTo(controls, 0);
                foreach (Control control in controls)
                {
                    if (control is IDockable)
                    {
                        control.Visible = false;
                        primary.Controls.Add(control);
                    }
                }
            }

            base.Dispose(disposing);
        }
    }
}
