using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Docking.Assistance;

namespace Telerik.WinControls.Docking
{
    /// <summary>
    /// The drag manager of a DockingManager: while a window is dragged it shows the docking guides,
    /// and on drop docks the window at the guide under the mouse or floats it.
    /// </summary>
    public class DragDockManager : DragManager
    {
        /// <summary>
        /// Filter mode makes the base message filter handle keys and mouse, so Escape and right
        /// clicks can cancel a drag of a docked window.
        /// </summary>
        private DockingManager dockingManager;
        private DockingGuidesManager guidesManager;
        private DockTarget defaultDockTarget;
        private DockTarget previousDockTarget;
        private string themeName = string.Empty;

        public DragDockManager(DockingManager manager)
        {
            this.dockingManager = manager;
            this.DockManager = manager;
            this.ShouldEnterFilterMode = true;
            // Created last because the guides manager is handed this drag manager.
            this.guidesManager = new DockingGuidesManager(manager, this);
        }

        /// <summary>
        /// Gets or sets the theme of the docking guides.
        /// </summary>
        public string ThemeName
        {
            get
            {
                return this.themeName;
            }
            set
            {
                this.themeName = value;
                this.guidesManager.ThemeName = value;
            }
        }

        /// <summary>
        /// Gets the dock target the centre guide is shown over.
        /// </summary>
        internal DockTarget DefaultDockTarget
        {
            get
            {
                return this.defaultDockTarget;
            }
        }

        /// <summary>
        /// Gets the dock target the centre guide was shown over before the current one.
        /// </summary>
        internal DockTarget PreviousDockTarget
        {
            get
            {
                return this.previousDockTarget;
            }
        }

        /// <summary>
        /// Gets the visible presenter under the mouse that a window can be docked to.
        /// </summary>
        internal IDockTarget DockTargetUnderCursor
        {
            get
            {
                if (this.dockingManager == null)
                {
                    return null;
                }

                Point mouse = Control.MousePosition;
                // floating sites, added after the primary one, lie above it: look at them first
                for (int i = this.dockingManager.DockingSites.Count - 1; i >= 0; i--)
                {
                    Control siteControl = this.dockingManager.DockingSites[i] as Control;
                    // Hidden sites and sites without a window handle are skipped, because
                    // RectangleToScreen needs a handle.
                    if (siteControl == null || !siteControl.Visible || !siteControl.IsHandleCreated)
                    {
                        continue;
                    }

                    // The first visible IDockTarget child that contains the mouse wins, in the
                    // order of the site's Controls collection; other children are ignored.
                    foreach (Control child in siteControl.Controls)
                    {
                        IDockTarget target = child as IDockTarget;
                        // Child bounds are in the site's client coordinates, so they are converted
                        // through the site.
                        if (target != null && child.Visible &&
                            siteControl.RectangleToScreen(child.Bounds).Contains(mouse))
                        {
                            return target;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Gets whether the mouse is over the manager's primary site.
        /// </summary>
        internal bool IsOverPrimarySite()
        {
            Control primary = this.dockingManager != null ? this.dockingManager.PrimarySite as Control : null;
            // With no visible primary site that has a handle, the answer is false rather than an
            // error.
            if (primary == null || !primary.Visible || !primary.IsHandleCreated)
            {
                return false;
            }

            return primary.RectangleToScreen(primary.ClientRectangle).Contains(Control.MousePosition);
        }

        /// <summary>
        /// Moves the ghost and shows the docking guides for the place under the mouse.
        /// </summary>
        public override void Drag(Point mousePosition)
        {
            base.Drag(mousePosition);
            // The guides appear only after base.Drag has seen the mouse pass the drag threshold.
            if (!this.isRealDrag)
            {
                return;
            }

            IDockTarget target = this.DockTargetUnderCursor;
            Control targetControl = target as Control;
            // The previous target holds the one from the prior Drag step; ResetDragging clears
            // both.
            this.previousDockTarget = this.defaultDockTarget;
            // With nothing under the cursor this still builds a DockTarget, wrapping null with
            // empty bounds.
            this.defaultDockTarget = new DockTarget(target, targetControl != null ? targetControl.RectangleToScreen(targetControl.ClientRectangle) : Rectangle.Empty);
            IDockable dockable = this.draggedInstance as IDockable;
            this.guidesManager.ProcessDockingGuides(dockable != null ? dockable.DockState : DockState.Default);
        }

        /// <summary>
        /// Docks the dragged window at the guide under the mouse, or floats it where the ghost is.
        /// </summary>
        public override void EndDrag(Point mousePosition)
        {
            // A release before the drag threshold is crossed only ends the drag; nothing is docked
            // or floated.
            if (!this.IsRealDrag(mousePosition))
            {
                this.ResetDragging();
                return;
            }

            // Read before ResetDragging, which nulls draggedInstance and hides the guides.
            IDockable dockable = this.draggedInstance as IDockable;
            DockingGuidesInfo info = this.guidesManager.DockingGuidesInfo;
            Rectangle floatBounds = this.currentDragRectangle;
            this.ResetDragging();

            if (dockable == null)
            {
                return;
            }

            // With no guide under the mouse, the window floats at the ghost's last bounds. A guide
            // with no target docks it to an edge of the manager.
            if (info == null)
            {
                this.dockingManager.Float(dockable, floatBounds);
            }
            else if (info.DockTarget == null)
            {
                this.dockingManager.SetDock(dockable, info.DockPosition);
            }
            else
            {
                // The dock target must be an ILayoutPresenter; any other type throws
                // InvalidCastException here.
                LayoutList host = ((ILayoutPresenter)info.DockTarget).LayoutList;
                // Skipped when the target list is the window itself or holds only this window,
                // since that would dock the window into itself.
                if (host != dockable && !(host.Count == 1 && host.Contains(dockable)))
                {
                    this.dockingManager.SetDock(dockable, info.DockTarget.DockingSite, host, info.DockTarget.GetSuggestedDockPosition(info.DockPosition));
                }
            }
        }

        /// <summary>
        /// Ends the drag and hides the docking guides.
        /// </summary>
        protected override void ResetDragging()
        {
            // Base first, so the ghost, capture and message filter go before the guides are
            // hidden.
            base.ResetDragging();
            this.guidesManager.HideDockingGuides(DockingGuidesType.HostAndTargetGuides);
            this.defaultDockTarget = null;
            this.previousDockTarget = null;
        }

        public override void Dispose()
        {
            if (this.guidesManager != null)
            {
                this.guidesManager.Dispose();
            }

            base.Dispose();
        }
    }

    /// <summary>
    /// A dock target together with its bounds on the screen.
    /// </summary>
    internal class DockTarget
    {
        private IDockTarget target;
        private Rectangle screenBounds;

        public DockTarget(IDockTarget target, Rectangle screenBounds)
        {
            this.target = target;
            this.screenBounds = screenBounds;
        }

        /// <summary>
        /// Gets the bounds of the target on the screen.
        /// </summary>
        public Rectangle DockTargetScreenBounds
        {
            get
            {
                return this.screenBounds;
            }
        }

        /// <summary>
        /// Returns 0 when the other dock target is the same target with the same bounds.
        /// </summary>
        public int CompareTo(DockTarget other)
        {
            // Only zero carries meaning: a null other gives 1 and any other mismatch gives -1, so
            // this is not an ordering.
            if (other == null)
            {
                return 1;
            }

            // The target is compared by reference and the bounds by value.
            if (this.target == other.target && this.screenBounds == other.screenBounds)
            {
                return 0;
            }

            return -1;
        }
    }
}
