/*
 * Shows a LayoutList of dockable items as one docked panel. The panel has a caption with the
 * active item's text, a content area whose bounds are handed to the item's DockSite for explicit
 * layout, and a bottom tab strip with one tab per item. Initialize or Refresh subscribes to the
 * list's change, active-element and property events, and the handlers keep tabs, caption and
 * visibility in step with the list. Tab selection runs through TabSelecting and TabSelected, which
 * raise DockingManager tab events and activate the chosen item. Dragging needs both SetDockManager
 * and SetDockingSite to have been called, because InitiateDragDropOperation checks both.
 */
using System;
using System.Collections.Generic;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Telerik.WinControls.Docking
{
    /// <summary>
    /// Acts both as the layout presenter the docking site places items into and as an activation
    /// relay that forwards activation and deactivation to the dockable items it shows.
    /// </summary>
    public class DockPresenterElement : RadItem, ISupportDockingInternal, ILayoutPresenter
    {
        DockPresenterCaptionElement captionElement;
        DockingTabStripElement tabStripElement;
        Telerik.WinControls.Primitives.FillPrimitive background;
        Telerik.WinControls.Primitives.BorderPrimitive border;
        DockContentPrimitive contentPrimitive;       
        DockPresenterLayout layoutPanel;
        LayoutList list = null;
        IDockManager manager;
        IDockingSite site;
        /// <summary>
        /// The tab selected in the last processed TabSelected call; TabSelecting raises a changing
        /// event only for a tab that differs from it.
        /// </summary>
        DockableTab prevTab = null;
        /// <summary>
        /// The item most recently forwarded an activation by RaiseActivated, used to suppress
        /// repeated activation of the same item.
        /// </summary>
        IDockable active = null;
        bool isActive = false;

        /// <summary>
        /// Leaves the list unset, so the tabs and caption stay empty until Initialize or Refresh
        /// supplies a list.
        /// </summary>
        public DockPresenterElement()
        {            
        }

        public DockPresenterElement(LayoutList list)
        {
            Initialize(list);
        }

        /// <summary>
        /// Detaches every handler this element attached to the caption, tab strip, list and
        /// manager, so those objects stop calling into a disposed element; removing a freshly
        /// created delegate works because delegates compare equal by target and method.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            captionElement.MouseDown -= new MouseEventHandler(captionElement_MouseDown);           

            tabStripElement.TabClicked -= new TabEventHandler(TabStripElement_TabClicked);
            tabStripElement.TabSelected -= new TabEventHandler(TabStripElement_TabSelected);
            tabStripElement.TabSelecting -= new TabCancelEventHandler(tabStripElement_TabSelecting);
            

            if (list != null)
            {
                list.LayoutListChanged -= new LayoutListEventHandler(list_LayoutListChanged);
                list.ActiveElementChanged -= new LayoutListEventHandler(list_ActiveElementChanged);
                list.PropertyChanged -= new PropertyChangedEventHandler(list_PropertyChanged);
            }

            if (manager != null)
            {
                manager.DockingStateChanged -= new DockingChangedEventHandler(manager_DockingStateChanged);
            }

            base.DisposeManagedResources();
        }
      
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (list == null)
                return;

            // While a tab is being dragged with the left button, leaving the tab strip's rectangle
            // turns the tab drag into a docking drag of the active item, passing true for
            // immediateDrag.
            if (e.Button == MouseButtons.Left && tabStripElement.IsDragging)
            {
                Point pt = this.tabStripElement.PointFromScreen(Control.MousePosition);

                if (!tabStripElement.BoundingRectangle.Contains(pt))
                {
                    this.InitiateDragDropOperation(list.ActiveElement, true);
                }
            }
        }

        /// <summary>
        /// Stacks the caption, the content area and the tab strip vertically in that order, with
        /// the fill and border stretched behind them; the order of the Children.Add calls sets both
        /// painting order and vertical order.
        /// </summary>
        protected override void CreateChildElements()
        {
            base.CreateChildElements();

            background = new FillPrimitive();
            background.AutoSizeMode = RadAutoSizeMode.FitToAvailableSize;
            background.Class = "DockPresenterElementFill";
            this.Children.Add(background);


            border = new BorderPrimitive();
            border.AutoSizeMode = RadAutoSizeMode.FitToAvailableSize;
            border.Class = "DockPresenterElementBorder";
            this.Children.Add(border);

            layoutPanel = new DockPresenterLayout();
            layoutPanel.AutoSizeMode = RadAutoSizeMode.FitToAvailableSize;
            layoutPanel.Orientation = Orientation.Vertical;
            layoutPanel.EqualChildrenWidth = true;
            this.Children.Add(layoutPanel);

            captionElement = new DockPresenterCaptionElement(this);
            captionElement.AutoSizeMode = RadAutoSizeMode.WrapAroundChildren;
            captionElement.MouseDown += new MouseEventHandler(captionElement_MouseDown);
            layoutPanel.Children.Add(captionElement);
            captionElement.ClickMode = ClickMode.Press;


            // The transparent content primitive only reserves space; its location and size are
            // what PresenterClientBounds reports, and the dock site places the item's own control
            // over that area.
            contentPrimitive = new DockContentPrimitive();
            contentPrimitive.ForeColor = Color.Transparent;
            contentPrimitive.AutoSizeMode = RadAutoSizeMode.FitToAvailableSize;
            layoutPanel.Children.Add(contentPrimitive);

            // The strip's own content area is collapsed because the items are shown by the dock
            // site, so only the tab headers are used, aligned along the bottom edge.
            tabStripElement = new DockingTabStripElement();
            tabStripElement.AllowDragingInDocking = true;
            tabStripElement.IsUsedInDocking = true;
            tabStripElement.TabContent.Visibility = ElementVisibility.Collapsed;
            tabStripElement.Alignment = ContentAlignment.BottomCenter;
            tabStripElement.TabsPosition = TabPositions.Bottom;
            tabStripElement.TabClicked += new TabEventHandler(TabStripElement_TabClicked);
            tabStripElement.TabSelected += new TabEventHandler(TabStripElement_TabSelected);
            tabStripElement.TabSelecting += new TabCancelEventHandler(tabStripElement_TabSelecting);
            tabStripElement.ItemsOffset = 5;
            tabStripElement.FitToAvailableWidth = true;
            tabStripElement.AllowDragDrop = true;
            tabStripElement.ShowOverFlowButton = false;            
            layoutPanel.Children.Add(tabStripElement);
            // Shrink mode makes DockingTabStripElement clip each tab's text to the tab width
            // instead of showing an overflow button.
            tabStripElement.ShrinkMode = true;
        }

        /// <summary>
        /// Any press on the caption activates the presenter first; a single left press then starts
        /// dragging the whole list, so all tabs move together, while a double click (Clicks of 2)
        /// starts no drag.
        /// </summary>
        void captionElement_MouseDown(object sender, MouseEventArgs e)
        {
            this.Activate();

            if (e.Button == MouseButtons.Left)
            {
                if (e.Clicks < 2)
                    this.InitiateDragDropOperation(this.list, false);
            }                                            
        }

        [Browsable(false)]
        public RadTabStripElement TabStripElement
        {
            get
            {
                return tabStripElement;
            }
        }

        #region Child Elements
        [Browsable(false)]
        public DockPresenterCaptionElement CaptionElement
        {
            get
            {
                return captionElement;
            }
        }

        [Browsable(false)]
        internal DockContentPrimitive ContentPrimitive
        {
            get
            {
                return contentPrimitive;
            }
        }
        #endregion

        #region Child Element Properties
        [DefaultValue(true)]
        public bool CaptionVisible
        {    
            get
            {
                return this.CaptionElement.Visibility == ElementVisibility.Visible;
            }
            set
            {
                // A value equal to the current visibility leaves updateElements false, so no
                // relayout happens; a real change re-lays the list because the content area grows
                // or shrinks by the caption's height.
                bool updateElements = false;

                if (value && this.CaptionElement.Visibility != ElementVisibility.Visible)
                {
                    this.CaptionElement.Visibility = ElementVisibility.Visible;
                    updateElements = true;
                }
                else if (!value && this.CaptionElement.Visibility != ElementVisibility.Collapsed)
                {
                    this.CaptionElement.Visibility = ElementVisibility.Collapsed;
                    updateElements = true;
                }

                if (updateElements && list != null && list.ActiveElement != null)
                {
                    this.InitializePresenter(list.ActiveElement);
                }
            }
        }

        [DefaultValue(true)]
        public bool TabStripVisible
        {
            get
            {
                return this.TabStripElement.Visibility == ElementVisibility.Visible;
            }
            set
            {
                // Hiding is refused while the strip holds two or more tabs; for example, with
                // three items a false value leaves the strip visible. Unlike CaptionVisible, the
                // list is re-laid out on every set, even without a change.
                if (value)
                {
                    this.TabStripElement.Visibility = ElementVisibility.Visible;
                }
                else if (tabStripElement.Items.Count < 2)
                {
                    this.TabStripElement.Visibility = ElementVisibility.Collapsed;
                }

                if (list != null && list.ActiveElement != null)
                {
                    this.InitializePresenter(list.ActiveElement);
                }
            }
        }             
        #endregion

        /// <summary>
        /// Follows only the list's "Visible" property, hiding or showing both this element and the
        /// control that hosts it.
        /// </summary>
        void list_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Visible")
            {
                if (list.Visible)
                {
                    this.Visibility = ElementVisibility.Visible;                    
                }
                else
                {
                    this.Visibility = ElementVisibility.Collapsed;                    
                }

                if (this.ElementTree != null)
                {                    
                    this.ElementTree.Control.Visible = list.Visible;                    
                }
            }
        }
       
        void list_LayoutListChanged(object sender, LayoutListEventArgs e)
        {            
            // Context layout depends on the change type: Add and Remove carry the item at index 0,
            // Insert carries the index at 0 and the item at 1, and RemoveAt carries an index. Add
            // and Insert skip items that already have a tab, and AddRange changes nothing here.
            switch (e.LayoutListChangeType)
            {
                case LayoutListChangeType.Add:
                    if (!this.ContainsTab(e.Context[0] as IDockable))
                    {
                        this.TabStripElement.Items.Add(new DockableTab(e.Context[0] as IDockable));
                    }
                    break;
                case LayoutListChangeType.AddRange:

                    break;
                case LayoutListChangeType.Insert:
                    if (!this.ContainsTab(e.Context[1] as IDockable))
                    {
                        this.TabStripElement.Items.Insert((int)e.Context[0], new DockableTab(e.Context[1] as IDockable));
                    }
                    break;
                case LayoutListChangeType.Remove:
                    if (this.ContainsTab(e.Context[0] as IDockable))
                    {
                        this.TabStripElement.Items.Remove(GetTabByElement(e.Context[0] as IDockable));
                    }
                    break;
                case LayoutListChangeType.RemoveAt:
                    // Removes by position, so it relies on tab positions matching list positions.
                    this.TabStripElement.Items.RemoveAt((int)e.Context[0]);
                    break;                                    
                case LayoutListChangeType.ActiveElement:                  
                    this.Activate();
                    break;
                case LayoutListChangeType.Clear:
                    // A list Clear detaches this presenter completely: it unsubscribes and drops
                    // the list reference.
                    this.Clear();
                    break;
                default:

                    break;
            }
        }

        void list_ActiveElementChanged(object sender, LayoutListEventArgs e)
        {            
            // Context[0] must be an IDockable, since DockingSite is read from it unchecked; the
            // caption text and the selected tab follow it before the dock site re-lays out.
            IDockable dockable = e.Context[0] as IDockable;

            this.InitializeCaption(dockable);
            this.SetSelectedTab(dockable);            

            if (dockable.DockingSite != null)
            {
                ((DockSite)dockable.DockingSite).PerformLayout();
            }
        }

        /// <summary>
        /// Matches tabs by reference on their Element and assigns SelectedTab only when it differs,
        /// so the selection path runs only on an actual change; no matching tab leaves the
        /// selection unchanged.
        /// </summary>
        internal void SetSelectedTab(IDockable element)
        {
            foreach (DockableTab tab in this.TabStripElement.Items)
            {
                if (tab.Element == element)
                {                    
                    if (this.TabStripElement.SelectedTab != tab)
                    {
                        this.TabStripElement.SelectedTab = tab;
                    }

                    break;
                }
            }
        }

        internal bool ContainsTab(IDockable element)
        {
            if (this.GetTabByElement(element) != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Linear search by reference; returns the first tab whose Element is the given item, or
        /// null.
        /// </summary>
        internal DockableTab GetTabByElement(IDockable element)
        {
            foreach (DockableTab tab in this.TabStripElement.Items)
            {
                if (tab.Element == element)
                {
                    return tab;
                }
            }

            return null;
        }

        /// <summary>
        /// The list passed in must not be null, since its Count is read after the swap. Handlers
        /// move from the old list to the new one only when the two differ, so refreshing the same
        /// list does not subscribe twice.
        /// </summary>
        internal bool Refresh(LayoutList list)
        {
            if (this.list != list)
            {
                if (this.list != null)
                {
                    this.list.LayoutListChanged -= new LayoutListEventHandler(list_LayoutListChanged);
                    this.list.ActiveElementChanged -= new LayoutListEventHandler(list_ActiveElementChanged);
                    this.list.PropertyChanged -= new PropertyChangedEventHandler(list_PropertyChanged);
                }

                this.list = list;
                this.list.LayoutListChanged += new LayoutListEventHandler(list_LayoutListChanged);
                this.list.ActiveElementChanged += new LayoutListEventHandler(list_ActiveElementChanged);
                this.list.PropertyChanged += new PropertyChangedEventHandler(list_PropertyChanged);
            }

            if (this.list.Count > 0)
            {
                // Collapses tabs of items that are neither Docked nor Floating. The first shown
                // item replaces an active element that is null or in another state. For example,
                // with items [A auto-hidden, B docked, C docked] and A active, A's tab collapses,
                // B becomes active, and C leaves B in place.
                for (int i = 0; i < this.TabStripElement.Items.Count; i++)
                {
                    if (((DockableTab)this.TabStripElement.Items[i]).Element.DockState != DockState.Docked && ((DockableTab)this.TabStripElement.Items[i]).Element.DockState != DockState.Floating)
                    {
                        this.TabStripElement.Items[i].Visibility = ElementVisibility.Collapsed;
                    }
                    else
                    {             
                        this.TabStripElement.Items[i].Visibility = ElementVisibility.Visible;                        
                        if (this.list.ActiveElement == null || (this.list.ActiveElement.DockState != DockState.Docked && this.list.ActiveElement.DockState != DockState.Floating))
                        {
                            this.list.ActiveElement = ((DockableTab)this.TabStripElement.Items[i]).Element;
                        }
                    }
                }

                // Clearing the selection first makes SetSelectedTab's differs-check always assign,
                // so the selection handlers run again for the active item.
                tabStripElement.SelectedTab = null;

                if (this.list.ActiveElement != null)
                {
                    this.SetSelectedTab(this.list.ActiveElement);
                }
                else
                {
                    this.list.ActiveElement = list[0];
                    this.SetSelectedTab(list[0]);
                }
            }

            // Clears any active presenter in the site, then activates this one; the method reports
            // true in every case.
            this.InitializeCaption();            
            
            if (site != null)
                ((DockSite)site).Deactivate(null, true);

            this.Activate();
            return true;
        }

        /// <summary>
        /// Adds a tab for every list item without the ContainsTab check that the Add handler uses.
        /// It returns false, adding nothing, when there is no list or the list is empty.
        /// </summary>
        public bool InitializeTabs()
        {
            if (list != null && list.Count > 0)
            {
                foreach (IDockable dockable in list)
                {
                    this.TabStripElement.Items.Add(new DockableTab(dockable));
                }

                tabStripElement.SelectedTab = null;
                
                if (list.ActiveElement != null)
                {
                    this.SetSelectedTab(list.ActiveElement);
                }
                else
                {
                    SetSelectedTab(list[0]);
                }

                return true;
            }

            return false;
        }

        internal bool InitializeCaption()
        {
            if (list != null && list.ActiveElement != null)
            {
                return this.InitializeCaption(list.ActiveElement);
            }

            return false;
        }

        /// <summary>
        /// Returns true only when the caption text actually changed; a null item or identical text
        /// leaves it untouched.
        /// </summary>
        internal bool InitializeCaption(IDockable dockable)
        {
            if (dockable != null && this.CaptionElement.Text != dockable.Text)
            {
                this.CaptionElement.Text = dockable.Text;
                return true;
            }

            return false;
        }

        internal bool InitializeTab()
        {
            if (list != null && list.ActiveElement != null)
            {
                return InitializeTab(list.ActiveElement);
            }

            return false;
        }

        /// <summary>
        /// Returns true only when the item has a tab and that tab's text differed from the item's
        /// text.
        /// </summary>
        internal bool InitializeTab(IDockable dockable)
        {
            DockableTab tab = GetTabByElement(dockable);

            if (tab != null && tab.Text != dockable.Text)
            {
                tab.Text = dockable.Text;
                return true;
            }

            return false;
        }

        internal void InitializeListActiveElement(IDockable dockable)
        {
            if (list != null)
            {                
                list.ActiveElement = dockable;                           
            }
        }

        /// <summary>
        /// Lays out a single item into the content bounds with the flag set to true, while
        /// InitializePresenter hands the whole list to the site. Both require the item's
        /// DockingSite to be a DockSite.
        /// </summary>
        internal void InitializeActiveElement(IDockable dockable)
        {            
            if (dockable != null && dockable.DockingSite != null)
            {
                ((DockSite)dockable.DockingSite).SetExplicitLayout(dockable, this.PresenterClientBounds, true);
            }
        }

        internal void InitializePresenter(IDockable dockable)
        {
            if (dockable != null && dockable.DockingSite != null)
            {                                            
                ((DockSite)dockable.DockingSite).SetExplicitLayout(this.LayoutList, this.PresenterClientBounds);               
            }
        }

        /// <summary>
        /// The caption passes the whole list and a tab drag passes the active item. The drag starts
        /// only outside design mode, with a manager that allows dragging, with a site set, and when
        /// the object implements IDraggable.
        /// </summary>
        internal void InitiateDragDropOperation(IDockable dockable, bool immediateDrag)
        {
            if (!this.DesignMode && this.manager != null)
            {
                if (manager.AllowDrag && site != null && dockable is IDraggable)
                {
                    manager.DragManager.BeginDrag(Control.MousePosition, (IDraggable)dockable, this, immediateDrag);
                }
            }
        }

        void TabStripElement_TabClicked(object sender, TabEventArgs args)
        {
            // Uses the currently selected tab, not the clicked one from args. A tab without an
            // item activates the presenter, while a real item is activated only when the presenter
            // is inactive, so clicks inside an active panel do not re-activate it.
            IDockable window = ((DockableTab)this.tabStripElement.SelectedTab).Element;
            if (window == null)
            {
                this.Activate();
            }
            else if (!this.IsActive)
            {
                window.Activate();
            }
        }

        /// <summary>
        /// Runs only while the DockingManager processes events, and manager must be a
        /// DockingManager because of the cast. Reselecting prevTab raises no changing event, so a
        /// handler can only cancel a move to a different tab.
        /// </summary>
        void tabStripElement_TabSelecting(object sender, TabCancelEventArgs args)
        {
            if (this.manager != null && ((DockingManager)manager).ProcessEvents)
            {
                DockableTab tab = (DockableTab)args.TabItem;

                if (tab != prevTab)
                {
                    DockTabChangingEventArgs e = new DockTabChangingEventArgs(tab);
                    ((DockingManager)manager).RaiseDockTabChanging(e);
                    args.Cancel = e.Cancel;
                }
            }
        }

        /// <summary>
        /// Deactivates the previous tab's item, raises the changed event for a new tab, and lays
        /// the new item into the content area. The item is activated only when it was not already
        /// the list's active element. prevTab is then read back from the list's active element
        /// rather than taken from the selected tab.
        /// </summary>
        void TabStripElement_TabSelected(object sender, TabEventArgs args)
        {
            DockableTab tab = (DockableTab)args.TabItem;

            if (this.manager != null && ((DockingManager)manager).ProcessEvents)
            {
                if (prevTab != null)
                {
                    this.RaiseDeactivated(prevTab.Element, new EventArgs());
                }


				if (tab != prevTab)
                {
                    ((DockingManager)manager).RaiseDockTabChanged(new DockTabChangedEventArgs(tab));
		        }
                
                bool wasInactive = tab.Element != this.LayoutList.ActiveElement;
                this.InitializeActiveElement(tab.Element);
                if (wasInactive)
                {
                    tab.Element.Activate();
                }

                prevTab = this.GetTabByElement(this.LayoutList.ActiveElement);
            }
        }

        public void SetDockManager(IDockManager manager)
        {
            this.manager = manager;
        }

        public void SetDockingSite(IDockingSite site)
        {
            this.site = site;
        }

        #region ILayoutPresenter
        /// <summary>
        /// Assigning here attaches no list handlers, unlike Initialize and Refresh, so the tabs and
        /// caption do not follow later list changes.
        /// </summary>
        public LayoutList LayoutList
        {
            get
            {
                return list;
            }
            set
            {
                list = value;                
            }
        }

        /// <summary>
        /// Returns the parent of the hosting control, or null while the element is not in an
        /// element tree.
        /// </summary>
        public object LayoutPresenterSite
        {
            get 
            {
                if (this.ElementTree != null)
                {
                    return this.ElementTree.Control.Parent;
                }

                return null;
            }
        }

        /// <summary>
        /// Detaches from the list and manager, empties caption and tabs, and forgets the list; it
        /// reports true in every case.
        /// </summary>
        public bool Clear()
        {
            if (list != null)
            {
                list.LayoutListChanged -= new LayoutListEventHandler(list_LayoutListChanged);
                list.ActiveElementChanged -= new LayoutListEventHandler(list_ActiveElementChanged);
                list.PropertyChanged -= new PropertyChangedEventHandler(list_PropertyChanged);
            }

            if (manager != null)
            {
                manager.DockingStateChanged -= new DockingChangedEventHandler(manager_DockingStateChanged);
            }

            this.CaptionElement.Text = string.Empty;
            this.TabStripElement.Items.Clear();
            this.TabStripElement.SelectedTab = null;                        
            this.list = null;

            return true;
        }

        [Browsable(false)]
        public Rectangle PresenterClientBounds
        {
            // Converts the content rectangle from hosting-control coordinates through screen
            // coordinates into the parent's client coordinates. For example, content at (0,20)
            // sized 200x100 in a control at (50,0) becomes (50,20,200,100). A negative size falls
            // back to the control's client rectangle, and a missing or disposed parent yields
            // Rectangle.Empty.
            get
            {
                Rectangle bounds = new Rectangle(this.ContentPrimitive.LocationToControl(), this.ContentPrimitive.Size);               

                if (this.ElementTree != null && this.ElementTree.Control.Parent != null && !this.ElementTree.Control.Parent.IsDisposed)
                {
                    Rectangle rect = this.ElementTree.Control.RectangleToScreen(bounds);

                    if (rect.Width < 0 || rect.Height < 0)
                    {
                        return this.ElementTree.Control.ClientRectangle;
                    }

                    return this.ElementTree.Control.Parent.RectangleToClient(rect);
                }


                return Rectangle.Empty;
            }
        }

        [Browsable(false)]
        public Rectangle PresenterClientRectangle
        {
	        get
	        {
                // The same content rectangle as PresenterClientBounds, but left in the hosting
                // control's coordinates.
                return new Rectangle(this.ContentPrimitive.LocationToControl(), this.ContentPrimitive.Size);        
	        }            
        }

        public bool IsActive
        {
            get 
            {
                return isActive;
            }            
        }

        /// <summary>
        /// Uses the list's active element, or the first item when none is set, to sync caption
        /// text, tab text and layout and to forward activation. isActive becomes true even for a
        /// null or empty list.
        /// </summary>
        public void Activate()
        {
            this.CaptionElement.Activate();

            if (list != null && list.Count > 0)
            {                
                IDockable firstDockable = list.Count > 0 ? list[0] : null;
                IDockable activeDockable = list.ActiveElement != null ? list.ActiveElement : firstDockable;
                InitializeCaption(activeDockable);
                InitializeTab(activeDockable);
                InitializePresenter(activeDockable);
                RaiseActivated(activeDockable, EventArgs.Empty);
            }

            isActive = true;
        }

        public void Deactivate()
        {
            // Does nothing unless active. It forwards deactivation to the active element, or the
            // first item, before clearing the flag, which lets RaiseActivated forward again on the
            // next Activate.
            if (this.IsActive)
            {                
                this.CaptionElement.Deactivate();

                IDockable firstDockable = list != null && list.Count > 0 ? list[0] : null;
                IDockable activeDockable = list != null && list.ActiveElement != null ? list.ActiveElement : firstDockable;                
                RaiseDeactivated(activeDockable, EventArgs.Empty);
                isActive = false;
            }
        }

        /// <summary>
        /// Sets the list without subscribing to it and copies the active item's caption button
        /// visibility. A DockWindow with tooltip text also gets that tooltip on the hosting
        /// control.
        /// </summary>
        internal void AutoHideInitialize(LayoutList list)
        {
            this.list = list;
            if (list.ActiveElement is IToolWindowLayoutController)
            {
                this.captionElement.DropDownButtonVisible = ((IToolWindowLayoutController)list.ActiveElement).DropDownButtonVisible;
                this.captionElement.HideButtonVisible = ((IToolWindowLayoutController)list.ActiveElement).HideButtonVisible;
                this.captionElement.CloseButtonVisible = ((IToolWindowLayoutController)list.ActiveElement).CloseButtonVisible;
                if (list.ActiveElement is DockWindow)
                {
                    if (!string.IsNullOrEmpty(((DockWindow)list.ActiveElement).ToolTipText))
                    {
                        ((DockingManager)this.list.ActiveElement.DockManager).ToolTip.SetToolTip(this.ElementTree.Control, ((DockWindow)list.ActiveElement).ToolTipText);
                    }
                }                
            }
        }

        public bool Initialize(LayoutList list)
        {
            // Returns false and does nothing when given the list already held, including null when
            // none is held; otherwise it subscribes, builds tabs and caption, and makes this
            // presenter the active one in the site.
            if (this.list == list)
                return false;

            this.list = list;            

            if (this.list != null)
            {
                this.list.LayoutListChanged += new LayoutListEventHandler(list_LayoutListChanged);
                this.list.ActiveElementChanged += new LayoutListEventHandler(list_ActiveElementChanged);
                this.list.PropertyChanged += new PropertyChangedEventHandler(list_PropertyChanged);
            }

            InitializeTabs();
            InitializeCaption();            

            if (site != null)
                ((DockSite)site).Deactivate(null, true);

            this.Activate();
            return true;
        }

        /// <summary>
        /// Ignores senders that are LayoutLists, the Default state, and items outside this list. An
        /// item entering any state other than Docked or Floating loses its tab and is laid out with
        /// false; otherwise its tab is shown and it is laid out with true.
        /// </summary>
        void manager_DockingStateChanged(object sender, DockingChangedEventArgs e)
        {
            LayoutList tempList = sender as LayoutList;
            IDockable dockable = sender as IDockable;

            if (list != null && tempList == null && dockable != null && e.DockState != DockState.Default && list.Contains(dockable))
            {
                DockableTab tab = this.GetTabByElement(dockable);

                if (e.DockState != DockState.Docked && e.DockState != DockState.Floating)
                {
                    if (tab != null)
                    {
                        tab.Visibility = ElementVisibility.Collapsed;
                    }                    

                    ((DockSite)dockable.DockingSite).SetExplicitLayout(dockable, this.PresenterClientBounds, false);
                }
                else
                {
                    if (tab != null)
                    {
                        tab.Visibility = ElementVisibility.Visible;
                    }                    

                    ((DockSite)dockable.DockingSite).SetExplicitLayout(dockable, this.PresenterClientBounds, true);
                }
            }
        }

        internal void Perform(LayoutList list)
        {
            int tabsCount = 0;
            // Applies the same rule per item as manager_DockingStateChanged; tabsCount ends equal
            // to list.Count.
            for (int i = 0; i < list.Count; i++)
            {
                DockableTab tab = this.GetTabByElement(list[i]);

                if (list[i].DockState != DockState.Docked && list[i].DockState != DockState.Floating)
                {
                    if (tab != null)
                    {
                        tab.Visibility = ElementVisibility.Collapsed;
                    }
                    
                    ((DockSite)list[i].DockingSite).SetExplicitLayout(list[i], this.PresenterClientBounds, false);
                }
                else
                {
                    if (tab != null)
                    {
                        tab.Visibility = ElementVisibility.Visible;
                    }
                    
                    ((DockSite)list[i].DockingSite).SetExplicitLayout(list[i], this.PresenterClientBounds, true);
                }
                            

                tabsCount++;
            }

            if (list.ActiveElement is IToolWindowLayoutController)
            {
                bool captionOnlyFloating = false;

                // In a floating container the site complexity picks the title source.
                // ComplexPlanar clears the form title. Plain or ComplexMultiple move the active
                // item's text to the form title and hide the caption, and then the controller's
                // caption and tab-strip settings are not copied.
                if (list.DockingSite.DockingSiteType == DockingSiteType.FloatingContainerSite)
                {
                    Form form = this.ElementTree.Control.FindForm();
                    SiteComplexity complexity = ((DockSite)list.DockingSite).GetSiteComplexity();
                    if (complexity == SiteComplexity.ComplexPlanar)
                    {
                        if (form != null)
                            form.Text = string.Empty;                        
                    }
                    else if (complexity == SiteComplexity.Plain || complexity == SiteComplexity.ComplexMultiple)
                    {
                        captionOnlyFloating = true;
                        if (form != null)
                            form.Text = list.ActiveElement.Text;
                    }
                }

                if (captionOnlyFloating)
                {
                    this.CaptionVisible = false;
                }
                else
                {
                    if (this.CaptionVisible != ((IToolWindowLayoutController)list.ActiveElement).CaptionVisible)
                    {
                        this.CaptionVisible = ((IToolWindowLayoutController)list.ActiveElement).CaptionVisible;
                    }

                    if (this.TabStripVisible != ((IToolWindowLayoutController)list.ActiveElement).TabStripVisible)
                    {
                        this.TabStripVisible = ((IToolWindowLayoutController)list.ActiveElement).TabStripVisible;
                    }
                }

                // More than one item forces the tab strip visible even if the controller asks to
                // hide it; for example, two items with TabStripVisible false still show tabs.
                if (tabsCount > 1)
                    this.TabStripVisible = true;

                this.CaptionElement.CloseButtonVisible = ((IToolWindowLayoutController)list.ActiveElement).CloseButtonVisible;
                this.CaptionElement.HideButtonVisible = ((IToolWindowLayoutController)list.ActiveElement).HideButtonVisible;
                this.CaptionElement.DropDownButtonVisible = ((IToolWindowLayoutController)list.ActiveElement).DropDownButtonVisible;
                if (list.ActiveElement is DockWindow)
                {
                    if (!string.IsNullOrEmpty(((DockWindow)list.ActiveElement).ToolTipText))
                    {
                        ((DockingManager)this.manager).ToolTip.SetToolTip(this.ElementTree.Control, ((DockWindow)list.ActiveElement).ToolTipText);
                    }
                }   
            }
        }

        /// <summary>
        /// In a floating container, clears the form title; when the site shows exactly one
        /// presenter, it collapses the caption and moves the active item's text into the form title
        /// instead. list.DefaultPresenter must be a Control because of the cast.
        /// </summary>
        private void UpdateFloating(LayoutList list)
        {
            if (list.DockingSite.DockingSiteType == DockingSiteType.FloatingContainerSite)
            {
                Form form = ((Control)list.DefaultPresenter).FindForm();
                if (form != null)
                {
                    form.Text = "";
                }

                if (((DockSite)list.DockingSite).VisiblePresentersCount == 1)
                {
                    this.captionElement.Visibility = ElementVisibility.Collapsed;
                    if (form != null && list.ActiveElement != null)
                    {
                        form.Text = list.ActiveElement.Text;
                    }
                }
            }
        }

        #region ISupportDockingInternal Members

        /// <summary>
        /// Accepts the state and has no effect on this presenter.
        /// </summary>
        public void SetState(DockState state)
        {
            
        }

        /// <summary>
        /// Accepts the identifier and has no effect on this presenter.
        /// </summary>
        public void SetGuid(string guid)
        {
            
        }

        /// <summary>
        /// Forwards only when the item differs from the last one activated or the presenter is
        /// inactive. For example, calling Activate twice while active with the same item forwards
        /// once; a sender not implementing ISupportDockingInternal is still recorded as the last
        /// activated item.
        /// </summary>
        public void RaiseActivated(object sender, EventArgs e)     
        {
            if ((active != sender) || !this.IsActive)
			{
                ISupportDockingInternal supportInternal = sender as ISupportDockingInternal;

                if (supportInternal != null)
                {
                    supportInternal.RaiseActivated(supportInternal, e);
                }

				active = sender as IDockable;
			}
        }

        /// <summary>
        /// Forwards every time without the repeat check, and leaves the last activated item
        /// unchanged.
        /// </summary>
        public void RaiseDeactivated(object sender, EventArgs e)     
        {
            ISupportDockingInternal supportInternal = sender as ISupportDockingInternal;

            if (supportInternal != null)
            {
                supportInternal.RaiseDeactivated(supportInternal, e);
            }
        }

        /// <summary>
        /// Reports false and takes no other action.
        /// </summary>
        public bool RaiseClosing(object sender, CancelEventArgs e)   
        {                        
            return false;
        }

        public void RaiseClosed(object sender, EventArgs e)   
        {
            
        }
	    #endregion
        #endregion       
    }
}
