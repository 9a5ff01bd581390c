using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.Docking
{
    public partial class DockSite
    {
        // the place each window floated out of this site had: the node it goes back to and its side of that node
        private Dictionary<IDockable, KeyValuePair<BinaryNode<LayoutList>, DockPosition>> places = new Dictionary<IDockable, KeyValuePair<BinaryNode<LayoutList>, DockPosition>>();

        /// <summary>
        /// Floats a window at its place on the screen (or at the mouse), in its preferred float size.
        /// </summary>
        public void Float(IDockable dockable)
        {
            Control control = dockable as Control;
            Point position = control != null && control.Visible && control.Parent != null ? control.PointToScreen(Point.Empty) : Control.MousePosition;
            this.Float(dockable, position, Size.Empty);
        }

        public void Float(IDockable dockable, Point position, Size size)
        {
            this.Float(dockable, new Rectangle(position, size));
        }

        /// <summary>
        /// Moves a window, or all the windows of a dragged LayoutList, to a new float form at these screen bounds;
        /// an empty size takes the window's preferred float size.
        /// </summary>
        public void Float(IDockable dockable, Rectangle screenBounds)
        {
            DockingManager dockManager = this.manager as DockingManager;
            if (dockable == null || dockManager == null)
            {
                return;
            }

            List<IDockable> windows = new List<IDockable>();
            foreach (IDockable window in dockable as IEnumerable<IDockable> ?? new IDockable[] { dockable })
            {
                if (this.RaiseStateChanging(window, DockState.Floating))
                {
                    windows.Add(window);
                }
            }

            if (windows.Count == 0)
            {
                return;
            }

            DockSite site = (DockSite)dockManager.CreateFloatingSite(dockable, screenBounds.Location, screenBounds.Size);
            site.SuspendLayout();
            foreach (IDockable window in windows)
            {
                DockState oldState = window.DockState;
                this.RememberPlace(window);
                site.DetachDockable(window);
                site.AttachDockable(window, DockState.Floating, DockPosition.Default);
                site.AddToList(site.GetFillNode().Value, window);
                this.RaiseStateChanged(window, DockState.Floating, oldState);
            }

            site.ResumeLayout(false);
            site.UpdateLayout();
        }

        /// <summary>
        /// Remembers the place of a window of this (main) site about to float or become a document: its presenter when others stay there,
        /// else the sibling its node leaves and the side of it.
        /// </summary>
        private void RememberPlace(IDockable dockable)
        {
            BinaryNode<LayoutList> node = this.FindDockable(dockable, this.rootNode);
            if (node == null || this.DockingSiteType == DockingSiteType.FloatingContainerSite)
            {
                return;
            }

            DockPosition position = DockPosition.Fill;
            if (node.Value.Count == 1 && node != this.fillNode)
            {
                BinaryNode<LayoutList> parent = node.Parent;
                bool sideBySide = parent.Value.Orientation == Orientation.Horizontal;
                if (parent.Left == node)
                {
                    position = sideBySide ? DockPosition.Left : DockPosition.Top;
                    node = parent.Right;
                }
                else
                {
                    position = sideBySide ? DockPosition.Right : DockPosition.Bottom;
                    node = parent.Left;
                }
            }

            if (node != null)
            {
                this.places[dockable] = new KeyValuePair<BinaryNode<LayoutList>, DockPosition>(node, position);
            }
        }

        /// <summary>
        /// Docks a window from elsewhere or from the documents back at the place it left, when asked for its own position.
        /// </summary>
        private bool DockBack(IDockable dockable, DockPosition dockPosition)
        {
            KeyValuePair<BinaryNode<LayoutList>, DockPosition> place;
            if (!this.places.TryGetValue(dockable, out place))
            {
                return false;
            }

            this.places.Remove(dockable);
            BinaryNode<LayoutList> node = place.Key;
            if ((dockable.DockingSite == this && dockable.DockState != DockState.TabbedDocument) || dockPosition != dockable.DockPosition || !this.IsInTree(node))
            {
                return false;
            }

            DockState oldState = dockable.DockState;
            DockState newState = place.Value == DockPosition.Fill ? this.GetStateIn(node) : this.DockedState;
            if (!this.RaiseStateChanging(dockable, newState))
            {
                return true;
            }

            this.SuspendLayout();
            this.DetachDockable(dockable);
            this.AttachDockable(dockable, newState, DockPosition.Default);
            if (place.Value == DockPosition.Fill)
            {
                this.AddToList(node.Value, dockable);
            }
            else
            {
                this.InsertBeside(node, this.CreateLeaf(dockable), place.Value);
            }

            this.ResumeLayout(false);
            this.UpdateLayout();
            this.RaiseStateChanged(dockable, newState, oldState);
            return true;
        }
    }
}
