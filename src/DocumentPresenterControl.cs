/*
 * Hosts a single DocumentPresenterElement in a control so a document area can take part in docking
 * as a drop target, dock target and layout presenter. CreateChildItems builds the element when the
 * control's element tree is created. Almost every interface member then forwards to that element
 * or to its LayoutList, so these members need the element to exist first. A few members answer
 * with fixed values instead: drop frame, dock position and closing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Telerik.WinControls.Themes.Design;
using Telerik.WinControls.Design;

namespace Telerik.WinControls.Docking
{
    [ToolboxItem(false)]
    [RadThemeDesignerData(typeof(DocumentPresenterDesignTimeData))]
    public class DocumentPresenterControl : RadControl, Telerik.WinControls.Docking.IDockTarget, Telerik.WinControls.Docking.IDropTarget, Telerik.WinControls.Docking.ISupportDockingInternal, Telerik.WinControls.Docking.ILayoutPresenter
    {
        #region Constructor

        /// <summary>
        /// Registers the blue theme from embedded resources once per type, before any instance is
        /// created, so new instances can be styled from it.
        /// </summary>
        static DocumentPresenterControl()
        {
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Resource, "Telerik.WinControls.Docking.Resources.DocumentPresenterBlue.xml");
        }
        protected override bool GetUseNewLayout()
        {
            return false;
        }

        public DocumentPresenterControl()
        {
        }
        #endregion

        #region Private fields
        /// <summary>
        /// Set only in CreateChildItems; until then, members that forward to the element have
        /// nothing to call.
        /// </summary>
        private DocumentPresenterElement presenterElement;
        #endregion
        #region Protected properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DocumentPresenterElement DocumentPresenterElement
        {
            get
            {
                return this.presenterElement;
            }
        }

        protected override Size DefaultSize
        {
            get
            {
                // Width 150 and height 300, used when no size is set explicitly.
                return new Size(150, 300);
            }
        }

        #endregion

        #region IDropTarget Members
        public Rectangle DropTargetFrame
        {
            get
            {
                return Rectangle.Empty;
            }
        }

        /// <summary>
        /// Accepts any non-null dragged object, without checking its type.
        /// </summary>
        public bool IsDropAllowed(object draggedInstance)
        {
            if (draggedInstance == null)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region IDockTarget Members
        public void SetDockManager(IDockManager manager)
        {
            this.DocumentPresenterElement.SetDockManager(manager);
        }

        public void SetDockingSite(IDockingSite site)
        {
            this.DocumentPresenterElement.SetDockingSite(site);
        }

        public void SetState(DockState state)
        {
        }

        #endregion

        #region ILayoutPresenter Members
        [Browsable(false)]
        public Rectangle PresenterClientBounds
        {
            get
            {
                return this.DocumentPresenterElement.PresenterClientBounds;
            }
        }

        [Browsable(false)]
        public Rectangle PresenterClientRectangle
        {
            get
            {
                return this.DocumentPresenterElement.PresenterClientRectangle;
            }
        }

        [Browsable(false)]
        public LayoutList LayoutList
        {
            get
            {
                return this.DocumentPresenterElement.LayoutList;
            }
        }

        [Browsable(false)]
        public object LayoutPresenterSite
        {
            get
            {
                return this.DocumentPresenterElement.LayoutPresenterSite;
            }
        }

        /// <summary>
        /// Hands the list to the element, and the element's result is returned unchanged.
        /// </summary>
        public bool Initialize(LayoutList list)
        {
            return this.DocumentPresenterElement.Initialize(list);
        }

        /// <summary>
        /// Clears children
        /// </summary>
        public bool Clear()
        {
            // The cast calls the element's ILayoutPresenter implementation of Clear.
            return ((ILayoutPresenter)this.DocumentPresenterElement).Clear();
        }
        #endregion

        #region IDocumentElement Members

        public bool IsActive
        {
            get
            {
                return this.DocumentPresenterElement.IsActive;
            }
        }

        public void Activate()
        {
            this.DocumentPresenterElement.Activate();
        }

        public void Deactivate()
        {
            this.DocumentPresenterElement.Deactivate();
        }

        #endregion

        #region IDockTarget Members
        [Browsable(false)]
        public IDockManager DockManager
        {
            get
            {
                // Read through LayoutList, so the value reflects whatever manager the element's
                // list holds, not a field of this control.
                return this.LayoutList.DockManager;
            }
        }

        [Browsable(false)]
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
                // The control always reports Fill, so it is docked as the content that fills its
                // container.
                return Telerik.WinControls.Docking.DockPosition.Fill;
            }
        }

        public DockPosition GetSuggestedDockPosition(DockPosition dockPosition)
        {
            // The requested position is returned unchanged, so callers get exactly the position
            // they asked for.
            return dockPosition;
        }
        #endregion

        #region ISupportDockingInternal Members

        public void SetGuid(string guid)
        {
        }

        public void RaiseActivated(object sender, System.EventArgs e)
        {
            // Activation is forwarded to the sender itself when it supports internal docking, with
            // the sender passed as its own source; other senders are ignored.
            ISupportDockingInternal docElement = sender as ISupportDockingInternal;
            if (docElement != null)
            {
                docElement.RaiseActivated(docElement, e);
            }
        }

        public void RaiseDeactivated(object sender, System.EventArgs e)
        {
        }

        public bool RaiseClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            return false;
        }

        public void RaiseClosed(object sender, System.EventArgs e)
        {
        }

        #endregion

        protected override void InitializeRootElement(RootRadElement rootElement)
        {
            base.InitializeRootElement(rootElement);

            // The root sizes to the space the control provides, and the presenter added in
            // CreateChildItems does the same, so the element fills the control.
            this.RootElement.AutoSizeMode = RadAutoSizeMode.FitToAvailableSize;
        }

        /// <summary>
        /// Creates the child items.
        /// </summary>
        protected override void CreateChildItems(RadElement parent)
        {
            presenterElement = new DocumentPresenterElement();
            this.presenterElement.AutoSizeMode = RadAutoSizeMode.FitToAvailableSize;
            this.RootElement.Children.Add(this.presenterElement);
            // The base call gets the presenter element as parent, so any children it creates go
            // inside the presenter rather than directly under the root.
            base.CreateChildItems(this.presenterElement);
        }
    }
}
