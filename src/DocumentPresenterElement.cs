/*
 * Shows a tabbed document area for a bound LayoutList of dockables: a tab strip with one
 * DockableTab per dockable, a close button and a drop-down menu listing the visible tabs sit above
 * a content primitive, whose bounds are passed to each dockable's DockSite through
 * SetExplicitLayout. Initialize or Refresh binds the list and subscribes to its change,
 * active-element and visibility events. List changes add, insert or remove tabs; active-element
 * changes select and bold the matching tab; user tab selection raises the manager's
 * DockTabChanging/DockTabChanged events and activates the dockable. Perform and the manager's
 * DockingStateChanged handler keep tab visibility in line with each dockable's DockState. The
 * handlers share list, prevTab and the processTabChanges and beginReorder flags, so the order in
 * which they set and reset these matters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.ComponentModel.Design;

using Telerik.WinControls;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;
using Telerik.WinControls.Layouts;

namespace Telerik.WinControls.Docking
{
    /// <summary>
    /// Serves as the ILayoutPresenter that a LayoutList is bound to, and as an
    /// ISupportDockingInternal that passes activation and deactivation on to the dockables it
    /// shows.
    /// </summary>
    public class DocumentPresenterElement: RadItem , ISupportDockingInternal, ILayoutPresenter
    {
        /// <summary>
        /// Set only by SetDockManager. It has to be set before Initialize, or the
        /// DockingStateChanged subscription made there is skipped.
        /// </summary>
        IDockManager manager;
        /// <summary>
        /// Set only by SetDockingSite. Initialize deactivates it, and drag operations require it to
        /// be non-null.
        /// </summary>
        IDockingSite site;
        /// <summary>
        /// The last sender passed to RaiseActivated. It lets RaiseActivated skip a repeat
        /// notification for the same element while the presenter is active.
        /// </summary>
        IDockable active;


        DockingTabStripElement tabStripElement;
        FillPrimitive background;
        BorderPrimitive border;
        DockContentPrimitive contentPrimitive;
        DockPresenterLayout layoutPanel;
        CaptionLayout actionPanel;
        CaptionButton closeButton;
        RadDropDownButtonElement dropDownButton;
        LinePrimitive line;
        StripLayoutPanel commandPanel;

        /// <summary>
        /// Null until Initialize, Refresh or AutoHideInitialize binds a list. Clear sets it back to
        /// null.
        /// </summary>
        LayoutList list = null;
        bool isActive = false;
        /// <summary>
        /// Cleared while list_ActiveElementChanged selects a tab from code, so the TabSelecting and
        /// TabSelected handlers do not raise manager events or activate the element a second time.
        /// </summary>
        bool processTabChanges = true;
        /// <summary>
        /// Set by a drop-down menu click and read and reset by the next list_ActiveElementChanged.
        /// Only a selection made from the menu can move a clipped tab to the front.
        /// </summary>
        bool beginReorder = false;

        /// <summary>
        /// The tab that was last selected and bolded for the active element. It is used to restore
        /// its regular font, to skip TabSelecting when the same tab is chosen again, and to raise
        /// Deactivated for its element.
        /// </summary>
        DockableTab prevTab;

        /// <summary>
        /// Leaves the presenter unbound; a list must be bound later through Initialize or Refresh.
        /// </summary>
        public DocumentPresenterElement()
        {
        }

        public DocumentPresenterElement(LayoutList list)
        {
            Initialize(list);
        }

        [Browsable(false)]
        public Rectangle PresenterClientBounds
        {
            get
            {
                // Starts with the content primitive's rectangle in the hosting control's
                // coordinates. For a borderless control at (100,50) in its parent, a content
                // rectangle at (4,30) becomes (104,80) after the screen round trip.
                Rectangle rect = new Rectangle(contentPrimitive.LocationToControl(),contentPrimitive.Size);
                // The conversion needs a live parent control; without one, Rectangle.Empty is
                // returned and callers lay out against an empty area.
                if (this.ElementTree != null && ElementTree.Control.Parent!=null && 
                    !ElementTree.Control.Parent.IsDisposed && !ElementTree.Control.Parent.Disposing)
                {
                    Rectangle toScreen = ElementTree.Control.RectangleToScreen(rect);
                    return ElementTree.Control.Parent.RectangleToClient(toScreen);
                }
                return Rectangle.Empty;
            }
        }

        [Browsable(false)]
        public Rectangle PresenterClientRectangle
        { 
            get 
            {
                // Same rectangle as PresenterClientBounds but left in the hosting control's
                // coordinates, with no parent or disposal checks.
                return new Rectangle(contentPrimitive.LocationToControl(),contentPrimitive.Size);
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
        /// Activates the list's ActiveElement, or its first item when none is set. The tab caption
        /// is resynced from the element, the element is laid out over PresenterClientBounds, and
        /// Activated is raised. If the element is a disposed or disposing control, the method
        /// returns before isActive is set. An empty or unbound list still marks the presenter
        /// active.
        /// </summary>
        public void Activate() 
        {
            if (list != null && list.Count > 0) 
            {
                IDockable anyActiveElement = list.Count > 0 ? list[0] : null;
                IDockable active = list.ActiveElement != null ? list.ActiveElement : anyActiveElement;

                DockableTab dockableTab = GetTabByElement(active);
                if (dockableTab != null && dockableTab.Text != active.Text)
                {
                    dockableTab.Text = active.Text;
                }

                Control c = active as Control;
                if (c!=null && (c.IsDisposed || c.Disposing))
                {
                    return;
                }


                (active.DockingSite as DockSite).SetExplicitLayout(this.LayoutList, PresenterClientBounds);
                // RaiseActivated forwards only when the element differs from the last one or the
                // presenter is not yet active, so repeated Activate calls do not re-raise the
                // event.
                RaiseActivated(active, new EventArgs()); 


            }

            isActive = true;
        }
        
        /// <summary>
        /// Does nothing unless the presenter is active. It forwards Deactivated to the same element
        /// Activate would have chosen; when that element is null or not ISupportDockingInternal,
        /// nothing is raised, but isActive is still cleared.
        /// </summary>
        public void Deactivate() 
        {
            if (IsActive) 
            {
                IDockable anyActiveElement = list != null && list.Count > 0 ? list[0] : null;
                IDockable active = list != null && list.ActiveElement != null ? list.ActiveElement : anyActiveElement;

                RaiseDeactivated(active, new EventArgs());

                isActive = false;
            }
        }

        /// <summary>
        /// The vertical strip holding the caption row (tabs, close button, drop-down) and the
        /// separator line. Perform hides it when no element is visible.
        /// </summary>
        public LayoutPanel CommandPanel
        {
            get { return commandPanel; } 
        }

        public RadDropDownButtonElement ActiveItemsDropDownButton
        {
            get { return dropDownButton; }
        }

        [Browsable(false)]
        public RadTabStripElement TabStripElement
        {
            get { return tabStripElement; }
        }

        /// <summary>
        /// Setting true always shows the strip. Setting false collapses it only when it has fewer
        /// than two tabs; with three tabs, for example, the strip stays visible.
        /// </summary>
        [DefaultValue(true)]
        public bool TabStripVisible
        {
            get
            {
                return this.TabStripElement.Visibility == Telerik.WinControls.ElementVisibility.Visible;
            }
            set
            {
               if (value)
                    this.TabStripElement.Visibility = Telerik.WinControls.ElementVisibility.Visible;
                else if ( tabStripElement.Items .Count <2)
                    this.TabStripElement.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;

                 // Showing or hiding the strip changes the content primitive's size, so the active
                 // element is laid out again against the new PresenterClientBounds.
                 if (list != null && list.ActiveElement!=null)
                {
                    if (list.ActiveElement != null && list.ActiveElement.DockingSite != null)
                    {
                        Control c = list.ActiveElement.DockingSite as DockSite;
                        if (c != null && (c.IsDisposed || c.Disposing))
                        {
                            return;
                        }
                    
                        (list.ActiveElement.DockingSite as DockSite).SetExplicitLayout(this.LayoutList, PresenterClientBounds);
                    }
                }
                
            }
        }
        /// <summary>
        /// While a tab is being dragged with the left button, leaving the tab strip's bounds starts
        /// an immediate drag of the active element. The screen mouse position is converted into tab
        /// strip coordinates before the bounds test.
        /// </summary>
        void DocumentPresenterElement_MouseMove(object sender, MouseEventArgs e)
        {
            if ( list == null)
                return;
            if (e.Button == MouseButtons.Left && tabStripElement.IsDragging)
            {
                Point pt = tabStripElement.PointFromScreen(Control.MousePosition);
                if (!tabStripElement.BoundingRectangle.Contains(pt))
                    this.InitiateDragDropOperation(list.ActiveElement, true);
            }
        }

        /// <summary>
        /// Acts only when the release point falls inside the selected tab. A right click opens a
        /// tab context menu, a middle click hides the element, and a left click activates it only
        /// while the presenter is inactive.
        /// </summary>
        void tabStripElement_MouseUp(object sender, MouseEventArgs e)
        {
            if ( tabStripElement.SelectedTab == null)
                return ;

            if (e.Button == MouseButtons.Right && tabStripElement.SelectedTab.Bounds.Contains(new Point(e.X, e.Y)))
            {
                DockableTab tab = tabStripElement .SelectedTab as DockableTab ;
                // A DockWindow reuses its own context menu, switched to tab mode. Other elements
                // get a new DockContextMenu built for them.
                if (tab.Element is DockWindow)
                {
                    (tab.Element as DockWindow).DockContextMenu.TdiContextMenuMode  = TdiContextMenuMode.TabContext;
                    (tab.Element as DockWindow).DockContextMenu.Show(Control.MousePosition);
                }
                else if (tab.Element != null)
                {
                    DockContextMenu menu = new DockContextMenu (tab.Element );
                    menu.TdiContextMenuMode = TdiContextMenuMode.TabContext ;
                    menu.Show(Control.MousePosition);
                }

            }
            else if(e.Button == MouseButtons.Middle  && tabStripElement.SelectedTab.Bounds.Contains(new Point(e.X, e.Y)) )
            {
                DockableTab tab = tabStripElement .SelectedTab as DockableTab ;
                if ( tab != null && tab.Element!=null)
                    tab.Element.DockState  = Docking.DockState.Hidden ;
                
            }
            else if (e.Button == MouseButtons.Left && !IsActive && tabStripElement.SelectedTab.Bounds.Contains(new Point(e.X, e.Y)))
            {
                DockableTab tab = tabStripElement.SelectedTab as DockableTab;
                if (tab.Element != null)
                    tab.Element.Activate();
            }
           
        }

        /// <summary>
        /// Closes the selected tab's element through its DockSite; clicking with no selection, or
        /// with a tab that has no element, does nothing.
        /// </summary>
        void closeButton_Click(object sender, EventArgs e)
        {
            if ( tabStripElement.SelectedTab!=null )
            {
                DockableTab tab =  tabStripElement .SelectedTab as DockableTab;
                if ( tab!=null && tab.Element!=null)
                {
                    (tab.Element.DockingSite as DockSite ).CloseDocument(tab.Element);
                }
            }
        }


        /// <summary>
        /// Rebuilds the drop-down menu from the tab strip whenever its items change. Handlers are
        /// removed first so the cleared menu items are released and the tabs' TextChanged handlers
        /// are not added twice. Each visible tab gets one menu item whose Tag holds the tab, so
        /// item_Click and DocumentPresenterElement_TextChanged can find it again. The manager
        /// handler calls this with null arguments after changing tab visibility, so hidden tabs
        /// leave the menu.
        /// </summary>
        void Items_ItemsChanged(RadItemCollection changed, RadItem target, ItemsChangeOperation operation)
        {
            UnWireEvents();


            dropDownButton.Items.Clear();
            for (int i = 0; i < tabStripElement.Items.Count; i++)
            {
                if ( tabStripElement.Items[i].Visibility != ElementVisibility.Visible)
                    continue;

                RadMenuItem item = new RadMenuItem();
 
                item.AccessibleDescription = "";
                item.AccessibleName = "";
                item.AccessibleRole = AccessibleRole.Default;
                item.Class = "RadMenuItem";
                item.Owner = null;
                // Overwritten three lines below; the menu item ends up showing the tab's own text.
                item.Text = "Document";
                item.TextImageRelation = TextImageRelation.ImageBeforeText;
                item.ToolTipText = null;
                item.Text = tabStripElement.Items[i].Text;
                item.Tag = tabStripElement .Items[i];
                dropDownButton.Items.Add(item);
            }

            WireEvents();
        }

        /// <summary>
        /// Must stay paired with WireEvents, which adds the same two handlers to the same
        /// collections.
        /// </summary>
        void UnWireEvents()
        {
            for (int i = 0; i < dropDownButton.Items.Count; i++)
                dropDownButton.Items[i].Click  -= new EventHandler(item_Click);

            for (int i = 0; i < tabStripElement.Items.Count; i++)
            {
                tabStripElement .Items [i].TextChanged  -= new EventHandler(DocumentPresenterElement_TextChanged);
            }
        }
        void WireEvents()
        {
            for (int i = 0; i < dropDownButton.Items.Count; i++)
                dropDownButton.Items[i].Click += new EventHandler(item_Click);

            for (int i = 0; i < tabStripElement.Items.Count; i++)
            {
                tabStripElement .Items [i].TextChanged  += new EventHandler(DocumentPresenterElement_TextChanged);
            }
        }

        /// <summary>
        /// Copies a tab's new text to the menu item tagged with that tab, stopping at the first
        /// match. Tabs without a menu item are ignored.
        /// </summary>
        void DocumentPresenterElement_TextChanged(object sender, EventArgs e)
        {
            TabItem item = sender as TabItem;
            for (int i=0; i < dropDownButton.Items.Count; i++)
            {
                if (dropDownButton.Items[i].Tag == item)
                {
                    dropDownButton.Items[i].Text = item.Text;
                    return;
                }
            }

        }

        /// <summary>
        /// Sets beginReorder before activating, so the ActiveElementChanged that follows can move
        /// the chosen tab to the front if it is clipped. The Tag is cast to DockableTab, so the
        /// strip is expected to hold only DockableTab items.
        /// </summary>
        void item_Click(object sender, EventArgs e)
        {
            beginReorder = true;
            DockableTab tab = (sender as RadMenuItem).Tag as DockableTab;
           tab.Element .Activate();
        }

        

        /// <summary>
        /// Lets DockTabChanging subscribers cancel a user tab selection. It is skipped during
        /// selections made from code, when the manager's ProcessEvents is off, and when the tab is
        /// already prevTab.
        /// </summary>
        void tabStripElement_TabSelecting(object sender, TabCancelEventArgs args)
        {
            if (processTabChanges)
            {
                if (manager != null && ((DockingManager)manager).ProcessEvents)
                {
                    DockableTab item = (DockableTab)args.TabItem;
                    if (item == prevTab)
                        return;

                    DockTabChangingEventArgs ev = new DockTabChangingEventArgs(item);
                    ((DockingManager)manager).RaiseDockTabChanging(ev);

                    args.Cancel = ev.Cancel;
                }
            }
        }

        /// <summary>
        /// Handles a completed user selection. It deactivates the previous tab's element and raises
        /// DockTabChanged only when the tab actually changed. It then lays out the new element as
        /// visible in the content area while the DockSite's layout is suspended.
        /// </summary>
        void TabStripElement_TabSelected(object sender, TabEventArgs args)
        {
            if (processTabChanges)
            {
                DockableTab dockableTab = (DockableTab)args.TabItem;

                if (manager != null && ((DockingManager)manager).ProcessEvents)
                {
                    if (prevTab != null)
                        RaiseDeactivated(this.prevTab.Element, new EventArgs());

                    if (dockableTab != prevTab)
                        ((DockingManager)manager).RaiseDockTabChanged(new DockTabChangedEventArgs(dockableTab));


                    // Worked out before layout. If the element is already the list's active
                    // element, activating it again would only trigger another ActiveElementChanged
                    // round.
                    bool activate = dockableTab.Element != LayoutList.ActiveElement;
                    (dockableTab.Element.DockingSite as DockSite).SuspendLayout();

                    if (dockableTab.Element != null && dockableTab.Element.DockingSite != null)
                    {
                        (dockableTab.Element.DockingSite as DockSite).SetExplicitLayout(
                            dockableTab.Element, PresenterClientBounds, true);
                    }

                    if (activate)
                        dockableTab.Element.Activate();

                    (dockableTab.Element.DockingSite as DockSite).ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Any press on the caption activates the presenter. A single left-button press also starts
        /// a non-immediate drag of the whole list; a double-click does not.
        /// </summary>
        void captionElement_MouseDown(object sender, MouseEventArgs e)
        {
            Activate();
            if (e.Button == MouseButtons.Left)
            {
                if (e.Clicks < 2)
                    InitiateDragDropOperation(list, false);
            }
        }

        /// <summary>
        /// Mirrors the list's Visible property onto this element and onto the hosting control, so
        /// hiding the list hides the whole presenter.
        /// </summary>
        void list_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Visible")
            {
                if (list.Visible)
                    base.Visibility = ElementVisibility.Visible;
                else
                    base.Visibility = ElementVisibility.Collapsed;

               if ( this.ElementTree!=null)
                    this.ElementTree.Control.Visible = list.Visible;
            }
        }
        /// <summary>
        /// Keeps tabs in step with the list, and ContainsTab prevents duplicate tabs. For Add,
        /// Context[0] is the dockable; for Insert, Context[0] is the index and Context[1] the
        /// dockable. RemoveAt removes the tab at the list index, so tab order is expected to match
        /// list order. AddRange changes no tabs here. Clear unbinds the list entirely.
        /// </summary>
        void list_LayoutListChanged(object sender, LayoutListEventArgs e)
        {
            switch (e.LayoutListChangeType)
            {
                case LayoutListChangeType.Add:
                    if (!this.ContainsTab(e.Context[0] as IDockable))
                    {
                        IDockable element = e.Context[0] as IDockable;
                        TabStripElement.Items.Add(new DockableTab(element, element.Text, true));
                    }
                    break;

                case LayoutListChangeType.AddRange:
                    break;

                case LayoutListChangeType.Insert:
                    if (!this.ContainsTab(e.Context[1] as IDockable))
                    {
                        IDockable element = e.Context[1] as IDockable;
                        TabStripElement.Items.Insert((int)e.Context[0], new DockableTab(element, element.Text, true));
                    }
                    break;

                case LayoutListChangeType.Remove:
                    if (this.ContainsTab(e.Context[0] as IDockable))
                    {
                        TabStripElement.Items.Remove(GetTabByElement(e.Context[0] as IDockable));
                    }
                    break;

                case LayoutListChangeType.RemoveAt:
                    TabStripElement.Items.RemoveAt((int)e.Context[0]);
                    break;

                case LayoutListChangeType.ActiveElement:
                    this.Activate();
                    break;

                case LayoutListChangeType.Clear:
                    (this as ILayoutPresenter).Clear();
                    break;
            }
        }
        /// <summary>
        /// Selects and bolds the tab of the new active element while processTabChanges is false, so
        /// the tab strip's selection handlers pass over it. If the element has no tab, prevTab is
        /// kept and only the previous tab loses its bold font.
        /// </summary>
        void list_ActiveElementChanged(object sender, LayoutListEventArgs e)
        {
            DockableTab newTab = GetTabByElement(this.LayoutList.ActiveElement);
            processTabChanges = false;


            if (prevTab != null)
            {
                prevTab.Font = new Font(prevTab.Font, FontStyle.Regular);
            }

            if (newTab != null)
            {
                tabStripElement.SelectedTab = newTab;
                newTab.Font = new Font(newTab.Font, FontStyle.Bold);

                // With tabs at the top, a tab whose right edge is 520 inside a parent ending at
                // 500 is clipped, so it is removed and re-inserted at index 0. For side tabs, the
                // test adds the tab's full width to its Y and compares the result with the
                // parent's bottom.
                if (beginReorder)
                {
                    bool reorder = (tabStripElement.TabsPosition == TabPositions.Bottom || tabStripElement.TabsPosition == TabPositions.Top) &&
                        !(newTab.Bounds.Right < tabStripElement.Parent.Bounds.Right);

                    if (!reorder)
                        reorder = (tabStripElement.TabsPosition == TabPositions.Left || tabStripElement.TabsPosition == TabPositions.Right) &&
                        !(newTab.Bounds.Y + newTab.FullSize.Width < tabStripElement.Parent.Bounds.Bottom);

                    if (reorder)
                    {
                        tabStripElement.Items.Remove(newTab);
                        tabStripElement.Items.Insert(0, newTab);
                    }
                }

                prevTab = newTab;
            }

            // Shrinking by one pixel and then restoring the width makes the tab strip lay out
            // again after the font and order changes.
            tabStripElement.Size = new Size(tabStripElement.Size.Width - 1, tabStripElement.Size.Height);
            tabStripElement.Size = new Size(tabStripElement.Size.Width + 1, tabStripElement.Size.Height);
            // Both flags are reset here, so a reorder request from the menu applies to one
            // active-element change only.
            beginReorder = false;
            processTabChanges = true;
        }

        /// <summary>
        /// Removes the handlers added in CreateChildElements, Initialize and Refresh before the
        /// base class disposes the element.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            this.tabStripElement.Items.ItemsChanged -= new ItemChangedDelegate(Items_ItemsChanged);
            tabStripElement.TabSelected -= new TabEventHandler(TabStripElement_TabSelected);
            tabStripElement.TabSelecting -= new TabCancelEventHandler(tabStripElement_TabSelecting);
            tabStripElement.MouseUp -= new MouseEventHandler(tabStripElement_MouseUp);

            this.closeButton.Click -= new EventHandler(closeButton_Click);

            if (list != null)
            {
                list.LayoutListChanged -= new LayoutListEventHandler(list_LayoutListChanged);
                list.ActiveElementChanged -= new LayoutListEventHandler(list_ActiveElementChanged);
                list.PropertyChanged -= new PropertyChangedEventHandler(list_PropertyChanged);
            }
            if (manager != null)
                manager.DockingStateChanged -= new DockingChangedEventHandler(manager_DockingStateChanged);

            base.DisposeManagedResources();
        }
        
        /// <summary>
        /// Builds the element tree. Background and border fill the element. A vertical layout panel
        /// holds the content primitive and a forced-width panel with the command panel, which
        /// contains the caption row (tab strip, close button, drop-down) and a separator line. The
        /// tab strip shows headers only, at the bottom edge; its content area is collapsed because
        /// documents occupy the content primitive's bounds.
        /// </summary>
        protected override void CreateChildElements()
        {
            this.MouseMove +=new MouseEventHandler(DocumentPresenterElement_MouseMove);

            base.CreateChildElements();


            background = new FillPrimitive();
            background.AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.FitToAvailableSize;
            background.Class  = "DockPresenterElementFill";

            this.Children.Add(background);

            border = new BorderPrimitive();
            border.AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.FitToAvailableSize;
            border.Class = "DockPresenterElementBorder";

            this.Children.Add(border);

            layoutPanel = new DockPresenterLayout();
            layoutPanel.AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.FitToAvailableSize;
            layoutPanel.Orientation = Orientation.Vertical;
            layoutPanel.EqualChildrenWidth = true;
            this.Children.Add(layoutPanel);


            contentPrimitive = new DockContentPrimitive();
            contentPrimitive.ForeColor = Color.Transparent;
            contentPrimitive.AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.FitToAvailableSize;
            contentPrimitive.BackColor = System.Drawing.SystemColors.AppWorkspace;
            layoutPanel.Children.Add(contentPrimitive);

            commandPanel = new StripLayoutPanel();
            commandPanel.Orientation = Orientation.Vertical;
            commandPanel.AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.Auto;
            commandPanel.ForceElementsWidth = true;

            ForceSizeLayoutPanel panel = new ForceSizeLayoutPanel();
            panel.ForceChildWidthToParent = true;

            panel.Children.Add(commandPanel);

            layoutPanel.Children.Add(panel);


            actionPanel = new CaptionLayout();
            actionPanel.AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.Auto;
            actionPanel.Alignment = ContentAlignment.TopLeft;
            commandPanel.Children.Add(actionPanel);

            line = new LinePrimitive();
            line.Alignment = ContentAlignment.BottomLeft;
            line.AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.Auto;
            line.LineWidth = 3;
            // The minimum height equals the line width, so the separator keeps its 3 pixels even
            // when the layout has no spare room.
            line.MinSize = new Size(0, line.LineWidth);
            commandPanel.Children.Add(line);

            tabStripElement = new DockingTabStripElement();
            tabStripElement.ClipDrawing=  true;
            tabStripElement.AllowDragingInDocking = true;
            tabStripElement.IsUsedInDocking = true;
            tabStripElement.Margin = new Padding(4, 4, 4, 0);
            tabStripElement.TabContent.Visibility = ElementVisibility.Collapsed;
            tabStripElement.Alignment  = ContentAlignment.TopLeft;
            tabStripElement.TabsPosition = TabPositions.Bottom;
            tabStripElement.Items.ItemsChanged += new ItemChangedDelegate(Items_ItemsChanged);
            tabStripElement.TabSelected += new TabEventHandler(TabStripElement_TabSelected);
            tabStripElement.TabSelecting += new TabCancelEventHandler(tabStripElement_TabSelecting);
            tabStripElement.MouseUp+=new MouseEventHandler(tabStripElement_MouseUp);
            tabStripElement .ItemsOffset = 3;
            tabStripElement.AllowDragDrop = true;

            tabStripElement.ShowOverFlowButton = false;
            actionPanel.Children.Add(tabStripElement);

            closeButton = new CaptionButton();
            closeButton.Alignment =ContentAlignment.MiddleRight ;
            closeButton.Margin =new Padding (0,0,4,0);
            closeButton.Class= "DockPresenterCaptionButtonClose";
            // Click is raised on mouse release rather than on press.
            closeButton.ClickMode = ClickMode.Release;
            closeButton.Click+=new EventHandler (closeButton_Click);
            actionPanel.Children.Add(closeButton);


            dropDownButton = new RadDropDownButtonElement();
            dropDownButton.Alignment =ContentAlignment.MiddleRight ;
            dropDownButton.Margin =new Padding (10,0,4,0);
            dropDownButton.ImageAlignment = ContentAlignment.MiddleRight;
            dropDownButton.ShowArrow = true ;
            dropDownButton.Class= "DockPresenterCaptionDropDown";
            dropDownButton.DisplayStyle = DisplayStyle.ImageAndText;
            dropDownButton.Text ="";
            actionPanel.Children.Add(dropDownButton);
                
        }



        /// <summary>
        /// Gets the Tab associated with the specifed element
        /// </summary>
        /// <param name="element">Element associated with the requested tab</param>
        /// <returns>Tab associated with the specifed element or null if none was found</returns>
        internal DockableTab GetTabByElement(IDockable element)
        {
            // Linear search by reference. Each item is cast to DockableTab, so a foreign item type
            // in the strip would throw here.
            foreach (DockableTab item in this.TabStripElement.Items)
            {
                if ( item.Element == element )
                   return item;
            }

            return null;
        }
        
        /// <summary>
        /// Syncs tabs with the elements' dock states. An element in TabbedDocument or Docked state
        /// gets a visible tab and is laid out as shown; any other state collapses its tab and lays
        /// it out as hidden.
        /// </summary>
        internal void Perform(LayoutList list, bool proccessDrag)
        {
            int visible_elements = 0;

            for (int i = 0; i < list.Count; i++)
            {
                DockableTab tab = GetTabByElement(list[i]);
                if (list[i].DockState != DockState.TabbedDocument && list[i].DockState != DockState.Docked)
                {
                    if (tab != null)
                    tab.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;

                    (list[i].DockingSite as DockSite).SetExplicitLayout(list[i], PresenterClientBounds,false);
                }
                else
                {
                    visible_elements++;
                    if (tab != null)
                    tab.Visibility = Telerik.WinControls.ElementVisibility.Visible;
                   
                    (list[i].DockingSite as DockSite).SetExplicitLayout(list[i], PresenterClientBounds, true);
                }
            }

            // When requested, dragging inside the strip is allowed only with at least two visible
            // tabs.
            if (proccessDrag)
            {
                tabStripElement.AllowDragingInDocking = visible_elements > 1;
            }

            // With no visible elements, the bound list's active element is cleared. The command
            // panel is set to Hidden rather than Collapsed, so it keeps its space.
            if (visible_elements == 0)
            {

                this.list.ActiveElement = null;
                commandPanel.Visibility = Telerik.WinControls.ElementVisibility.Hidden;
            }
            else
            {
                commandPanel.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            }

            // The close button and drop-down visibility follow the manager's Tdi settings only
            // when the manager is a DockingManager; otherwise they are left unchanged.
            DockingManager dManager = manager as DockingManager;
            if (dManager!=null )
            {
            this.closeButton.Visibility  = dManager .TdiCloseButtonVisible ? Telerik.WinControls.ElementVisibility.Visible : Telerik.WinControls.ElementVisibility.Collapsed  ;
            this.dropDownButton.Visibility = dManager.TdiActiveMenuVisible ? Telerik.WinControls.ElementVisibility.Visible : Telerik.WinControls.ElementVisibility.Collapsed;
            }
            EnsureActive();
            // A DockWindow with a non-empty ToolTipText has that text shown as the tooltip of the
            // hosting control.
            if (list.ActiveElement is DockWindow && !string.IsNullOrEmpty ((list .ActiveElement as DockWindow ).ToolTipText ) )
            {
                ((DockingManager)list.ActiveElement.DockManager).ToolTip.SetToolTip(this.ElementTree .Control , (list .ActiveElement as DockWindow ).ToolTipText);
            }
        }
        /// <summary>
        /// Rebinds to a new list, removing the handlers from the old list first so events are not
        /// handled twice. Here a tab is visible only in the Docked state. The first docked element
        /// becomes active if the current one is null or not docked. For example, with tabs A
        /// (Hidden), B (Docked), C (Docked) and A active, A is collapsed, B becomes active and C
        /// stays visible. Always returns true.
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
                for (int i = 0; i < TabStripElement.Items.Count; i++)
                {
                    if (((DockableTab)TabStripElement.Items[i]).Element.DockState != DockState.Docked)
                        TabStripElement.Items[i].Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
                    else
                    {
                        TabStripElement.Items[i].Visibility = Telerik.WinControls.ElementVisibility.Visible;
                        if (this.list.ActiveElement == null || this.list.ActiveElement.DockState != DockState.Docked)
                            this.list.ActiveElement =   ((DockableTab)TabStripElement.Items[i]).Element ;
                    }
                }

                // If no element could be made active, the first list item is activated so the
                // presenter is not left without a selection.
                if (this.list.ActiveElement == null)
                    this.list[0].Activate();
            }
            return true;
        }

        private void EnsureActive()
        {
            if (active != null &&  active.DockState == DockState.Hidden )
            {
                int i = 0;
                for (; i < LayoutList.Count; i++)
                    if (LayoutList[i].DockState == DockState.TabbedDocument)
                        break;

                if (i < LayoutList.Count)
                {
                    DockableTab tabItem = GetTabByElement(LayoutList[i]);
                }
            }
        }

        /// <summary>
        /// Verifies whether the specifed element is associated with a tab
        /// </summary>
        /// <param name="element">Element to be tested</param>
        /// <returns>True if the element is associated with a tab</returns>
        internal bool ContainsTab(IDockable element)
        {
            if (GetTabByElement(element) != null)
                return true;

            return false;
        }

        /// <summary>
        /// Drags only at runtime, when the manager allows dragging, a site is set and the dockable
        /// implements IDraggable. For the caption drag, this means the LayoutList itself must be
        /// IDraggable. immediateDrag is passed through unchanged to the DragManager.
        /// </summary>
        internal void InitiateDragDropOperation(IDockable dockable, bool immediateDrag)
        {
            if (!this.DesignMode && manager != null)
            {
                if (manager.AllowDrag && site != null && dockable is IDraggable)
                    ((DragManager)manager.DragManager).BeginDrag(Control.MousePosition, dockable as IDraggable , immediateDrag);
            }
        }


        #region ILayoutPresenter Members
        /// <summary>
        /// Unsubscribes from the list and the manager, empties the tab strip and its selection, and
        /// unbinds the list. Initialize must run again to restore both subscriptions. Always
        /// returns true.
        /// </summary>
        bool ILayoutPresenter.Clear()
        {
            if (list != null)
            {
                list.LayoutListChanged -= new LayoutListEventHandler(list_LayoutListChanged);
                list.ActiveElementChanged -= new LayoutListEventHandler(list_ActiveElementChanged);
                list.PropertyChanged -= new PropertyChangedEventHandler(list_PropertyChanged);
            }
            if (manager != null)
                manager.DockingStateChanged -= new DockingChangedEventHandler(manager_DockingStateChanged);

            TabStripElement.Items.Clear();
            TabStripElement.SelectedTab = null;

            list = null;
            return true;
        }

        /// <summary>
        /// Assigning here binds the list without subscribing to its events or creating tabs, unlike
        /// Initialize and Refresh.
        /// </summary>
        public LayoutList LayoutList
        {
            get{return list;}
            set { list = value; }
        }

        /// <summary>
        /// The hosting control's parent, which is the same coordinate space PresenterClientBounds
        /// is expressed in. It is null when the element is not in a tree.
        /// </summary>
        public object LayoutPresenterSite
        {
            get 
            {
                if (this.ElementTree != null)
                    return this.ElementTree.Control.Parent;

                return null;
            }
        }

        /// <summary>
        /// Binds the list for auto-hide use without subscribing to its events or creating tabs.
        /// </summary>
        internal void AutoHideInitialize(LayoutList list)
        {
            this.list = list;
        }

        /// <summary>
        /// Returns false and changes nothing when the list is already bound. Otherwise it
        /// subscribes to the list's and manager's events and adds one tab per dockable. It then
        /// either activates the first dockable or, if an active element already exists, calls the
        /// active-element handler directly with null arguments to select and bold its tab. Last, it
        /// deactivates the site and activates the presenter, so SetDockManager and SetDockingSite
        /// should come first.
        /// </summary>
        public bool Initialize(LayoutList list)
        {
            if (this.list == list)
            return false;

            this.list = list;

            if (this.list != null)
            {
                this.list.LayoutListChanged += new LayoutListEventHandler(list_LayoutListChanged);
                this.list.ActiveElementChanged += new LayoutListEventHandler(list_ActiveElementChanged);
                this.list.PropertyChanged += new PropertyChangedEventHandler(list_PropertyChanged);
            }

            if (manager != null)
                manager.DockingStateChanged += new DockingChangedEventHandler(manager_DockingStateChanged);

            if (this.list != null && this.list.Count > 0)
            {
               
                foreach (IDockable dockable in this.list)
                {
                    TabStripElement.Items.Add(new DockableTab(dockable, dockable.Text, true));
                }

                if (this.list.ActiveElement == null)
                    this.list[0].Activate();
                else
                    list_ActiveElementChanged(this.list, null);
            }

            if ( site!=null) (this.site as DockSite).Deactivate(null, true);

            this.Activate();
            return true;
        }

        /// <summary>
        /// Reacts only to a single dockable sender (not a LayoutList) that belongs to the bound
        /// list and has not become Undocked. Here only Docked counts as visible, while Perform also
        /// treats TabbedDocument as visible. The drop-down menu is rebuilt afterwards so it lists
        /// only visible tabs.
        /// </summary>
        void manager_DockingStateChanged(object sender, DockingChangedEventArgs e)
        {
            LayoutList list = sender as LayoutList;
            IDockable dockable = sender as IDockable;

            if (this.list != null && list == null && dockable != null && e.DockState != DockState.Undocked && this.list.Contains(dockable))
            {
                DockableTab tab = GetTabByElement(dockable);
                if (e.DockState != DockState.Docked)
                {
                    if (tab != null)
                        tab.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;

                    (dockable.DockingSite as DockSite).SetExplicitLayout(dockable, PresenterClientBounds,false);
                }
                else
                {
                    if (tab != null)
                        tab.Visibility = Telerik.WinControls.ElementVisibility.Visible;

                    (dockable.DockingSite as DockSite).SetExplicitLayout(dockable, PresenterClientBounds, true);
                }
                Items_ItemsChanged(null, null, ItemsChangeOperation.Set );
            }
        }

        /// <summary>
        /// Both setters only store the reference; nothing is subscribed until Initialize runs.
        /// </summary>
        public void SetDockManager(IDockManager manager) { this.manager = manager; }
        public void SetDockingSite(IDockingSite site) { this.site = site; }

        public void SetState(DockState state)
        {

        }

        #endregion

        #region ISupportDockingInternal Members
      
        public void SetGuid(string guid) { }


        /// <summary>
        /// Forwards Activated only when the sender is new or the presenter is inactive, then
        /// records it as the active element. The first call from Activate goes through because
        /// isActive is still false; a second Activate with the same element is suppressed. A sender
        /// that is not IDockable leaves active null.
        /// </summary>
        public void RaiseActivated(object sender, EventArgs e)
        {
            if (this.active != sender || !IsActive)
            {
                ISupportDockingInternal support = sender as ISupportDockingInternal;
                if (support != null)
                {
                    support.RaiseActivated(support, e);
                }

                active = sender as IDockable;
            }
        }

        /// <summary>
        /// Unlike RaiseActivated, this always forwards, with no repeat check and no change to the
        /// stored active element.
        /// </summary>
        public void RaiseDeactivated(object sender, EventArgs e)
        {
            ISupportDockingInternal support = sender as ISupportDockingInternal;
            if (support != null)
            {
                support.RaiseDeactivated(support, e);
            }
        }

        public bool RaiseClosing(object sender, CancelEventArgs e)
        {
            return false;
        }

        public void RaiseClosed(object sender, EventArgs e)
        {

        }
        #endregion
    }
}
