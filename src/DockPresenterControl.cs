/*
 * Hosts a single DockPresenterElement inside a RadControl and presents it to the docking
 * framework. Nearly every docking and layout-presenter member forwards straight to that element,
 * while the dockable-side members return fixed answers or do nothing. The element is built in
 * CreateChildItems and becomes the parent of any further children the base class creates, so the
 * forwarding members depend on child creation having already run. The manager and site are written
 * into the element through SetDockManager and SetDockingSite, and read back through the element's
 * LayoutList.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Telerik.WinControls.Docking;
using Telerik.WinControls.Themes.Design;

namespace Telerik.WinControls.Docking
{
    [RadThemeDesignerData(typeof(DockPresenterDesignTimeData))]
    [ToolboxItem(false)]
    public class DockPresenterControl : RadControl, IDockTarget, IDropTarget, ISupportDockingInternal, ILayoutPresenter
    {
        /// <summary>
        /// Assigned only in CreateChildItems and null before then, so each forwarding member below
        /// relies on child creation having happened first.
        /// </summary>
        private DockPresenterElement presenterElement;

        static DockPresenterControl()
        {
            // A static constructor runs once per type, before the first instance is built, so the
            // theme stored as an assembly resource is registered before any instance exists.
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Assembly, "Telerik.WinControls.Docking.Resources.DockPresenterBlue.xml");
        }

        public DockPresenterControl()
        {
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DockPresenterElement DockPresenterElement
        {
            get
            {
                return presenterElement;
            }
        }

        /// <summary>
        /// Returning false opts this control out of the newer layout path, which the base class
        /// selects through this method.
        /// </summary>
        protected override bool GetUseNewLayout()
        {
            return false;
        }

        protected override Size DefaultSize
        {
            get
            {
                return new Size(150, 300);
            }
        }

        #region IDockTarget Members

        [Browsable(false)]
        public Rectangle DropTargetFrame
        {
            get { return Rectangle.Empty; }
        }

        /// <summary>
        /// Accepts any non-null dragged object; its type is never checked.
        /// </summary>
        public bool IsDropAllowed(object draggedInstance)
        {
            if (draggedInstance == null)
                return false;

            return true;
        }

        #endregion

        #region ISupportDockingInternal Members

        public void SetDockManager(IDockManager manager)
        {
            this.DockPresenterElement.SetDockManager(manager);
        }

        public void SetDockingSite(IDockingSite site)
        {
            this.DockPresenterElement.SetDockingSite(site);
        }

        /// <summary>
        /// Ignored, because the presenter keeps no dock state of its own.
        /// </summary>
        public void SetState(DockState state)
        {
        }

        #endregion

        #region ILayoutPresenter Members

        public override void EndInit()
        {
            base.EndInit();
        }

        public Rectangle PresenterClientBounds
        {
            get { return this.DockPresenterElement.PresenterClientBounds; }
        }

        public Rectangle PresenterClientRectangle
        {
            get { return this.DockPresenterElement.PresenterClientRectangle; }
        }

        public LayoutList LayoutList
        {
            get { return this.DockPresenterElement.LayoutList; }
        }

        public object LayoutPresenterSite
        {
            get { return this.DockPresenterElement.LayoutPresenterSite; }
        }

        public bool Initialize(LayoutList list)
        {
            return this.DockPresenterElement.Initialize(list);
        }

        public bool Clear()
        {
            return this.DockPresenterElement.Clear();
        }

        public bool IsActive
        {
            get { return this.DockPresenterElement.IsActive; }
        }

        public void Activate()
        {
            this.DockPresenterElement.Activate();
        }

        public void Deactivate()
        {
            this.DockPresenterElement.Deactivate();
        }

        #endregion

        #region IDockable Members

        /// <summary>
        /// Both the manager and the site are read from the element's LayoutList rather than from
        /// fields of this control.
        /// </summary>
        public IDockManager DockManager
        {
            get
            {
                return this.LayoutList.DockManager;
            }
        }

        public IDockingSite DockingSite
        {
            get
            {
                return this.LayoutList.DockingSite;
            }
        }

        [Browsable(false)]
        public DockPosition DockPosition
        {
            get
            {
                // Always Default, since the presenter has no dock position of its own.
                return DockPosition.Default;
            }   
        }

        public DockPosition GetSuggestedDockPosition(DockPosition dockPosition)
        {
            // Returns the requested position unchanged; for example, Left in gives Left out.
            return dockPosition;
        }

        public void SetGuid(string guid)
        {
        }

        /// <summary>
        /// Passes the notification back to the sender only when the sender supports internal
        /// docking, calling the sender's own RaiseActivated with itself as the sender. Any other
        /// sender is dropped.
        /// </summary>
        public void RaiseActivated(object sender, EventArgs e)
        {
            ISupportDockingInternal supportInternal = sender as ISupportDockingInternal;
            if (supportInternal != null)
            {
                supportInternal.RaiseActivated(supportInternal, e);
            }
        }

        /// <summary>
        /// Deactivated, Closing and Closed are ignored here, and RaiseClosing always reports false,
        /// meaning not cancelled.
        /// </summary>
        public void RaiseDeactivated(object sender, EventArgs e)
        {
        }

        public bool RaiseClosing(object sender, CancelEventArgs e)
        {
            return false;
        }

        public void RaiseClosed(object sender, EventArgs e)
        {
        }

        #endregion


        protected override void InitializeRootElement(RootRadElement rootElement)
        {
            base.InitializeRootElement(rootElement);
            // WrapAroundChildren makes the root size itself around the presenter element.
            this.RootElement.AutoSizeMode = RadAutoSizeMode.WrapAroundChildren;
        }

        protected override void CreateChildItems(RadElement parent)
        {
            // The element is added under the root before the base call runs. The base call is
            // given the element rather than the root, so any children it creates nest inside the
            // presenter element.
            this.presenterElement = new DockPresenterElement();
            this.presenterElement.AutoSizeMode = RadAutoSizeMode.WrapAroundChildren;
            this.RootElement.Children.Add(this.presenterElement);
            base.CreateChildItems(this.presenterElement);
        }

    }
}
