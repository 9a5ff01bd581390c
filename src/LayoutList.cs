using System;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.Docking
{
    /// <summary>
    /// The windows of one presenter (a leaf of a site's tree), or the split of an inner node of that tree.
    /// A whole list can be dragged, floated or hidden like a single window.
    /// </summary>
    public class LayoutList : LayoutableCollection<IDockable>, IDockable, IDraggable
    {
        /// <summary>
        /// Handlers are stored in Events under this key. The lookup is by reference, so every event
        /// needs its own key object; a static key serves all instances.
        /// </summary>
        private static readonly object ActiveElementChangedEventKey = new object();

        private IDockable activeElement;
        private Rectangle bounds;
        private Size preferredDockSize;
        private Orientation orientation = Orientation.Horizontal;
        /// <summary>
        /// True by default, so a new list gets room in the layout until this is cleared.
        /// </summary>
        private bool buildList = true;
        private bool visible = true;
        private ILayoutPresenter layoutPresenter;
        /// <summary>
        /// Lists start Docked, not Default. DockType reads this field, so a list becomes a Document
        /// list only when set to exactly TabbedDocument.
        /// </summary>
        private DockState dockState = DockState.Docked;
        private DockPosition dockPosition = DockPosition.Default;
        private DockPosition hidePosition = DockPosition.Default;
        private IDockManager dockManager;
        private IDockingSite dockingSite;
        /// <summary>
        /// A new Guid per instance, never assigned from outside, so a list does not keep its ID
        /// across instances.
        /// </summary>
        private Guid id = Guid.NewGuid();

        /// <summary>
        /// Occurs when the active element changes; the element is in Context[0].
        /// </summary>
        public event LayoutListEventHandler ActiveElementChanged
        {
            add
            {
                this.Events.AddHandler(ActiveElementChangedEventKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(ActiveElementChangedEventKey, value);
            }
        }

        protected virtual void OnActiveElementChanged(LayoutListEventArgs e)
        {
            // The entry is null when no handler was ever added, and the check below covers that.
            LayoutListEventHandler handler = (LayoutListEventHandler)this.Events[ActiveElementChangedEventKey];
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Gets or sets the window shown by the presenter of this list.
        /// </summary>
        public IDockable ActiveElement
        {
            get
            {
                return this.activeElement;
            }
            set
            {
                // Setting the same window again raises no event.
                if (this.activeElement == value)
                {
                    return;
                }

                this.activeElement = value;
                // Setting null clears the field but raises nothing, so listeners never learn that
                // no element is active.
                if (value != null)
                {
                    this.OnActiveElementChanged(new LayoutListEventArgs(LayoutListChangeType.ActiveElement, new object[] { value }));
                }
            }
        }

        /// <summary>
        /// Gets or sets the bounds given to this list by the layout, in the site's client coordinates.
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                return this.bounds;
            }
            set
            {
                // Unlike Visible, this raises no notification; whoever sets the bounds must
                // relayout the presenter itself.
                this.bounds = value;
            }
        }

        /// <summary>
        /// Gets or sets the size this list would like to have when docked.
        /// </summary>
        public Size PreferredDockSize
        {
            get
            {
                return this.preferredDockSize;
            }
            set
            {
                this.preferredDockSize = value;
            }
        }

        /// <summary>
        /// Gets or sets how the children of an inner node are split: Horizontal puts them side by side.
        /// </summary>
        public Orientation Orientation
        {
            get
            {
                return this.orientation;
            }
            set
            {
                this.orientation = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the layout gives this list room; false means it is not laid out.
        /// </summary>
        public bool BuildList
        {
            get
            {
                return this.buildList;
            }
            set
            {
                this.buildList = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the presenter of this list is visible.
        /// </summary>
        public bool Visible
        {
            get
            {
                return this.visible;
            }
            set
            {
                // Only a real change notifies. The name passed must match the property name for
                // listeners to match it.
                if (this.visible != value)
                {
                    this.visible = value;
                    this.OnNotifyPropertyChanged("Visible");
                }
            }
        }

        /// <summary>
        /// Gets or sets the presenter showing this list.
        /// </summary>
        public ILayoutPresenter LayoutPresenter
        {
            get
            {
                return this.layoutPresenter;
            }
            set
            {
                this.layoutPresenter = value;
            }
        }

        /// <summary>
        /// Gets the presenter showing this list.
        /// </summary>
        public ILayoutPresenter DefaultPresenter
        {
            get
            {
                return this.layoutPresenter;
            }
        }

        /// <summary>
        /// Gets or sets the state of the list: TabbedDocument for a list of documents.
        /// </summary>
        public DockState DockState
        {
            get
            {
                return this.dockState;
            }
            // The value is not checked and raises no event. DockType is derived from it on each
            // read.
            set
            {
                this.dockState = value;
            }
        }

        public DockPosition DockPosition
        {
            get
            {
                return this.dockPosition;
            }
            set
            {
                this.dockPosition = value;
            }
        }

        /// <summary>
        /// Gets or sets the side of the manager the list goes to when auto-hidden.
        /// </summary>
        public DockPosition HidePosition
        {
            get
            {
                return this.hidePosition;
            }
            set
            {
                this.hidePosition = value;
            }
        }

        public IDockManager DockManager
        {
            get
            {
                return this.dockManager;
            }
            set
            {
                this.dockManager = value;
            }
        }

        public IDockingSite DockingSite
        {
            get
            {
                return this.dockingSite;
            }
            set
            {
                this.dockingSite = value;
            }
        }

        #region IDockable Members

        public DockType DockType
        {
            get
            {
                // Exact match only: TabbedDocument | AutoHide (4 | 8 = 12) gives ToolWindow.
                return this.dockState == DockState.TabbedDocument ? DockType.Document : DockType.ToolWindow;
            }
        }

        public string Text
        {
            get
            {
                // An empty list gives string.Empty here, while Image and Description give null.
                IDockable active = this.GetActiveOrFirst();
                return active != null ? active.Text : string.Empty;
            }
        }

        public Image Image
        {
            get
            {
                IDockable active = this.GetActiveOrFirst();
                return active != null ? active.Image : null;
            }
        }

        public Guid ID
        {
            get
            {
                return this.id;
            }
        }

        public string Description
        {
            get
            {
                IDockable active = this.GetActiveOrFirst();
                return active != null ? active.Description : null;
            }
        }

        public Size PreferredFloatSize
        {
            get
            {
                // A list has no float size of its own.
                return Size.Empty;
            }
        }

        public void Activate()
        {
            // An empty list with no active element does nothing.
            IDockable active = this.GetActiveOrFirst();
            if (active != null)
            {
                active.Activate();
            }
        }

        internal IDockable GetActiveOrFirst()
        {
            // The setter never checks membership, so this returns whatever ActiveElement holds,
            // even a window no longer in the list.
            if (this.activeElement != null)
            {
                return this.activeElement;
            }

            return this.Count > 0 ? this[0] : null;
        }

        #endregion

        #region IDraggable Members

        public Rectangle DragableFrame
        {
            get
            {
                // A presenter that is not a Control, or has no parent, falls through to the layout
                // bounds.
                Control presenter = this.layoutPresenter as Control;
                if (presenter != null && presenter.Parent != null)
                {
                    // Bounds are in the parent's client coordinates, so the parent converts them.
                    // With its client origin at screen (100, 50), bounds (10, 20, 200, 150) become
                    // (110, 70, 200, 150).
                    return presenter.Parent.RectangleToScreen(presenter.Bounds);
                }

                // These bounds are in the site's client coordinates, not screen coordinates as
                // above.
                return this.bounds;
            }
        }

        /// <summary>
        /// A list needs no setup when a drag starts or ends.
        /// </summary>
        public void OnDragBegan()
        {
        }

        public void OnDragEnded()
        {
        }

        #endregion
    }
}
