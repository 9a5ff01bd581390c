/*
 * Serves as the base panel for a dockable window. It keeps its own docking data (state, position,
 * preferred sizes, ID, caption and button visibility) and pushes changes to whichever layout
 * presenter currently shows it. That presenter is found on each use by searching the DockSite tree
 * for this window, so UI-facing setters only store their value until a site is assigned. The
 * manager and site are injected through SetDockManager and SetDockingSite, and most state changes
 * are handed to the manager. Activation comes from Activate, a mouse press, or a child's left
 * press seen through WM_PARENTNOTIFY. Activated and Deactivated fire only while a DockingManager
 * is processing events.
 */
using System;
using Telerik.WinControls.UI;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Telerik.WinControls.Docking
{
    public abstract class DockWindow : Panel, IDockable, ISupportDockingInternal, IToolWindowLayoutController, ILayoutController, ISupportInitialize, IDraggable
    {
        private const int DEFAULT_WIDTH = 100;
        private const int DEFAULT_HEIGHT = 200;
        /// <summary>
        /// Windows sends this message to a parent when a child window is created, destroyed or
        /// clicked; the low word of WParam holds the child's event message.
        /// </summary>
        private const int WM_PARENTNOTIFY = 0x0210;

        /// <summary>
        /// These static keys index the control's Events list, so all four events store their
        /// handlers in one per-instance list instead of separate delegate fields.
        /// </summary>
        private static readonly object ActivatedEventKey = new object();
        private static readonly object DeactivatedEventKey = new object();
        private static readonly object ClosingEventKey = new object();
        private static readonly object ClosedEventKey = new object();

        /// <summary>
        /// The DockState setter writes dockState only when no manager is set, and SetState writes
        /// it directly. With a manager present, the setter delegates to the manager and leaves this
        /// field alone.
        /// </summary>
        protected DockState dockState;
        protected DockPosition dockPos;
        /// <summary>
        /// Both stay null until SetDockManager and SetDockingSite are called, and most members skip
        /// their manager or UI work while they are null.
        /// </summary>
        protected IDockManager manager = null;
        protected IDockingSite site = null;

        /// <summary>
        /// Backs the Text override; the base Control text is never read or written by this class.
        /// </summary>
        protected string text = "DockPanel";
        private string toolTipText = string.Empty;
        /// <summary>
        /// Every instance starts with a fresh identifier, which the ID setter or SetGuid can
        /// replace.
        /// </summary>
        private Guid guid = Guid.NewGuid();
        /// <summary>
        /// Starts at zero by zero until something assigns AutoHideSize.
        /// </summary>
        private Size autoHideSize;
        private Size floatSize;
        private Size dockSize;
        private int minSize = 25;

        private bool captionVisible = true;
        private bool tabStripVisible = true;
        private bool closeButtonVisible = true;
        private bool hideButtonVisible = true;
        private bool dropDownButtonVisible = true;
        DockContextMenu dockContextMenu;
        private string description;
        private Image image;

        [Browsable(true)]
        [DefaultValue("")]
        [Description("Determines the ToolTip show when the mouse hovers over control or associated layout presenter.")]
        public string ToolTipText
        {
            get
            {
                return this.toolTipText;
            }
            set
            {
                // The tooltip is applied only when a manager exists, and that manager is cast to
                // DockingManager. The text goes on this window and, when this window is its
                // presenter's active element, on the presenter control too. Without a manager the
                // text is only stored, and EndInit applies it if a manager is set by then.
                this.toolTipText = value;
                if (this.manager != null)
                {
                    ((DockingManager)this.manager).ToolTip.SetToolTip(this, this.toolTipText);
                    if (DefaultPresenter != null)
                    {
                        if (DefaultPresenter.LayoutList.ActiveElement == this)
                        {
                            ((DockingManager)this.manager).ToolTip.SetToolTip(DefaultPresenter as Control, this.toolTipText);
                        }
                    }
                }
            }
        }

        public DockWindow()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true);
            // The docked size starts at 100 by 200 and the floating size at 150 by 300. The
            // context menu is built and finished with EndInit here, so it exists until Dispose
            // releases it.
            this.dockSize = new Size(DEFAULT_WIDTH, DEFAULT_HEIGHT);

            this.floatSize = new Size(150, 300);
            this.dockContextMenu = new DockContextMenu(this);
            this.dockContextMenu.EndInit();

        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // While the window is visible in a floating container, each resize records the site's
            // size, not the panel's own, as PreferredFloatSize.
            if (DockingSite != null && DockingSite.DockingSiteType == DockingSiteType.FloatingContainerSite && Visible)
            {
                this.PreferredFloatSize = ((DockSite)DockingSite).Size;
            }
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Only calls that set exactly Size, Width or Height update the preferred docked size;
            // combined flags such as All leave it unchanged. For example, with PreferredDockSize
            // at 100x200, a Width call with width 300 gives 300x200. The base call still runs in
            // every case.
            if (specified == BoundsSpecified.Size)
            {
                this.PreferredDockSize = new Size(width, height);
            }
            else if (specified == BoundsSpecified.Width)
            {
                this.PreferredDockSize = new Size(width, this.PreferredDockSize.Height);
            }
            else if (specified == BoundsSpecified.Height)
            {
                this.PreferredDockSize = new Size(this.PreferredDockSize.Width, height);
            }
            base.SetBoundsCore(x, y, width, height, specified);
        }

        internal void RecreateStyles()
        {
            // Re-applies the painting styles and turns on EnableNotifyMessage; the UserPaint and
            // transparency flags set by the constructor are not touched.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.EnableNotifyMessage |
                                                    ControlStyles.OptimizedDoubleBuffer, true);
        }

        [Browsable(false)]
        public DockContextMenu DockContextMenu
        {
            get
            {
                return dockContextMenu;
            }
        }

        [Category("Docking")]
        public DockState DockState
        {
            get
            {
                return this.dockState;
            }
            set
            {
                // The branches are tested in order, and only the last one reaches the general
                // dispatch. Setting the same state, or Floating at design time, does nothing.
                // Going from Hidden or AutoHide to Docked or Default calls this class's Show.
                // Going from Docked to Hidden or AutoHide hides through the manager, auto-hiding
                // only for AutoHide. TabbedDocument to AutoHide, and AutoHide to TabbedDocument,
                // throw only at design time and are otherwise ignored.
                if (dockState == value || (DesignMode && value == DockState.Floating))
                {
                }
                else if ((dockState == DockState.Hidden || dockState == DockState.AutoHide) &&
                                    (value == DockState.Docked || value == DockState.Default))
                {
                    this.Show();
                }
                else if (dockState == DockState.Docked &&
                        (value == DockState.Hidden || value == DockState.AutoHide))
                {
                    if (this.DockManager != null)
                        this.DockManager.Hide(this, (value == DockState.AutoHide));
                }
                else if (dockState == DockState.TabbedDocument &&
                    value == DockState.AutoHide)
                {
                    if (DesignMode)
                    {
                        throw new NotSupportedException("This is not valid state for tabbed document container. Please first change state to Docked and then to AutoHide.");
                    }
                }
                else if (dockState == DockState.AutoHide &&
                    value == DockState.TabbedDocument)
                {
                    if (DesignMode)
                    {
                        throw new NotSupportedException("This is not valid state for DockPanel. Please first change state to Docked and then to TabbedDocument.");
                    }
                }
                else
                {
                    // Without a manager the value is simply stored; this is the only branch where
                    // the setter writes dockState itself.
                    if (this.manager == null)
                    {
                        this.dockState = value;
                        return;
                    }
                    switch (value)
                    {
                        case DockState.Floating:
                            DockManager.Float(this);
                            break;
                        case DockState.Docked:
                            // Docked and Default both dock at the current DockPosition, while
                            // TabbedDocument hands the window to the manager's primary site as a
                            // document.
                            DockManager.SetDock(this, this.DockPosition);
                            break;
                        case DockState.AutoHide:
                            DockManager.Hide(this, true);
                            break;
                        case DockState.Hidden:
                            DockManager.Hide(this);
                            break;
                        case DockState.TabbedDocument:
                            {
                                DockManager.PrimarySite.SetDocument(this);
                                break;
                            }
                        case DockState.Default:
                            DockManager.SetDock(this, this.DockPosition);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        [Browsable(false)]
        public virtual DockType DockType
        {
            get
            {
                // This base class reports ToolWindow; derived classes can override it to report
                // another type.
                return DockType.ToolWindow;
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
		[Category("Docking")]
        public DockPosition DockPosition
        {
            get
            {
                return this.dockPos;
            }
            set
            {
                // The value is only stored and does not move the window; the Docked and Default
                // branches of the DockState setter read it.
                dockPos = value;
            }
        }

        [Browsable(false)]
        public IDockManager DockManager
        {
            get
            {
                return this.manager;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDockingSite DockingSite
        {
            get
            {
                return this.site;
            }
        }

        [Category("Docking")]
        public Guid ID
        {
            get
            {
                // An ID set to Guid.Empty is replaced with a new one on the next read, so the
                // getter never returns an empty ID.
                if (guid == Guid.Empty)
                    guid = Guid.NewGuid();

                return guid;
            }
            set
            {
                guid = value;
            }
        }

        [Category("Docking")]
        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }

        [Browsable(false)]
        public Size AutoHideSize
        {
            get
            {
                return autoHideSize;
            }
            set
            {
                // After storing the size, the manager is cast to DockingManager and asked to lay
                // out its auto-hide panel again.
                autoHideSize = value;
                if (DockManager != null)
                {
                    DockingManager manager = (DockingManager)this.manager;
                    manager.PerformLayout(manager.AutoHidePanel, "Size");
                }
            }
        }

        [Browsable(false)]
        public Size PreferredDockSize
        {
            get
            {
                return dockSize;
            }
            set
            {
                // The size is also copied to the LayoutList of the presenter that shows this
                // window, when one is found.
                this.dockSize = value;
                if (this.DefaultPresenter != null)
                {
                    this.DefaultPresenter.LayoutList.PreferredDockSize = this.dockSize;
                }
            }
        }

        [Browsable(false)]
        public Size PreferredFloatSize
        {
            get
            {
                return floatSize;
            }
            set
            {
                floatSize = value;
            }
        }

        [Category("Appearance")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Gets or sets the image that is displayed on a tab element.")]
        [DefaultValue(null)]
        public Image Image
        {
            get
            {
                
                return this.image;
            }
            set
            {
                // The tab is looked up in whichever of the two presenter types shows the window.
                // For any other presenter, or when no tab matches, only the field changes.
                this.image = value;

                if (DefaultPresenter != null)
                {
                    DockableTab tab = null;
                    if (DefaultPresenter is DockPresenterControl)
                    {
                        tab = ((DockPresenterControl)DefaultPresenter).DockPresenterElement.GetTabByElement(this);
                    }
                    else if (DefaultPresenter is DocumentPresenterControl)
                    {

                        tab = ((DocumentPresenterControl)DefaultPresenter).DocumentPresenterElement.GetTabByElement(this);
                    }
                    if (tab != null)
                    {
                        tab.Image = value;
                    }

                }
            }
        }
        
        public virtual void Activate()
        {
            // When a DockingManager is not processing events, the method returns at once and skips
            // everything, including focus and the Activated event. A manager of another type skips
            // this gate.
            if (this.manager != null && this.manager is DockingManager)
            {
                if (!((DockingManager)manager).ProcessEvents)
                    return;

                // An auto-hidden window is passed to the manager's ActivateContent before the
                // presenter is updated.
                if (this.DockState == DockState.AutoHide)
                    ((DockingManager)this.manager).ActivateContent(this);
            }
            if (this.DefaultPresenter != null)
            {

                // sendActivated is computed before ActiveElement is overwritten. This way the
                // presenter's Activate runs only when the presenter was inactive or was showing
                // another window. Activating the window that is already active in an active
                // presenter only refocuses it and raises Activated again.
                bool sendActivated = !this.DefaultPresenter.IsActive
                    || this.DefaultPresenter.LayoutList.ActiveElement != this;

                this.DefaultPresenter.LayoutList.ActiveElement = this;

                if (sendActivated)
                {
                    this.DefaultPresenter.Activate();
                }

                // Once the presenter is active, the site's Deactivate is called with this
                // presenter and true; the site decides what that call affects.
                DockSite site = this.DockingSite as DockSite;
                if (site != null)
                {
                    site.Deactivate(this.DefaultPresenter, true);
                }
            }
            this.Focus();
            this.OnActivated(new EventArgs());
        }

        // A press on the window or on its content activates it
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.Activate();
        }

        protected override void WndProc(ref Message m)
        {
            // A left press inside a child control reaches this panel only as a parent
            // notification, so this check also activates the window for clicks on its content.
            if (m.Msg == WM_PARENTNOTIFY && (m.WParam.ToInt32() & 0xFFFF) == WindowMessages.WM_LBUTTONDOWN)
            {
                this.Activate();
            }

            base.WndProc(ref m);
        }

        #region Events

        [Category("Action")]
        [Description("Occurs when the IDockable is activated.")]
        [Browsable(true)]
        public event EventHandler Activated
        {
            add
            {
                this.Events.AddHandler(DockWindow.ActivatedEventKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(DockWindow.ActivatedEventKey, value);
            }
        }

        public ILayoutPresenter DefaultPresenter
        {
            get
            {
                // Each read searches the DockSite tree from its root for the node holding this
                // window and returns that node's presenter. It returns null when no site is set or
                // the window is not in the tree. Setters that read this property several times
                // repeat the search each time.
                if (this.DockingSite != null)
                {
                    BinaryNode<LayoutList> node = (this.DockingSite as DockSite).FindDockable(this,
                                                    (this.DockingSite as DockSite).RootNode);
                    if (node != null)
                    {
                        return node.Value.LayoutPresenter;
                    }

                }
                return null;
            }
        }

        [Category("Action")]
        [Description("Occurs when the IDockable is deactivated.")]
        [Browsable(true)]
        public event EventHandler Deactivated
        {
            add
            {
                this.Events.AddHandler(DockWindow.DeactivatedEventKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(DockWindow.DeactivatedEventKey, value);
            }
        }

        [Category("Action")]
        [Description("Occurs when the IDockable is hide or closing.")]
        [Browsable(true)]
        public event CancelEventHandler Closing
        {
            add
            {
                this.Events.AddHandler(DockWindow.ClosingEventKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(DockWindow.ClosingEventKey, value);
            }
        }

        [Category("Action")]
        [Description("Occurs when the IDockable is hide or close.")]
        [Browsable(true)]
        public event EventHandler Closed
        {
            add
            {
                this.Events.AddHandler(DockWindow.ClosedEventKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(DockWindow.ClosedEventKey, value);
            }
        }

        protected void OnActivated(EventArgs e)
        {
            // Activated and Deactivated fire only when the manager is a DockingManager with
            // ProcessEvents on; without a manager they are dropped.
            if (this.manager != null && manager is DockingManager && ((DockingManager)this.manager).ProcessEvents)
            {
                EventHandler eh = (EventHandler)Events[DockWindow.ActivatedEventKey];
                if (eh != null)
                {
                    eh(this, e);
                }
            }
        }

        protected void OnDeactivated(EventArgs e)
        {
            if (this.manager != null && manager is DockingManager && ((DockingManager)this.manager).ProcessEvents)
            {
                EventHandler eh = (EventHandler)Events[DockWindow.DeactivatedEventKey];
                if (eh != null)
                {
                    eh(this, e);
                }
            }
        }

        protected void OnClosing(CancelEventArgs e)
        {
            // Closing and Closed fire whether or not a manager is set.
            CancelEventHandler eh = (CancelEventHandler)Events[DockWindow.ClosingEventKey];
            if (eh != null)
            {
                eh(this, e);
            }
        }

        protected void OnClosed(EventArgs e)
        {
            EventHandler eh = (EventHandler)Events[DockWindow.ClosedEventKey];
            if (eh != null)
            {
                eh(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Declared without override, so this method hides Control.Hide, and calls made through a
        /// Control reference reach the base method instead. It acts only when a manager exists: the
        /// manager hides the window first, then the control hides itself. Without a manager, not
        /// even the control is hidden.
        /// </summary>
        public void Hide()
        {
            if (this.DockManager != null)
            {
                this.DockManager.Hide(this);
                base.Hide();
            }
        }

        public void Show()
        {
            if (this.DockManager != null)
            {
                // The manager shows the window before the control becomes visible; without a
                // manager, nothing happens.
                this.DockManager.Show(this);
                base.Show();
            }
        }

        public void DockTo(IDockable window, DockPosition dockPosition)
        {
            if (this.DockManager != null)
            {
                // Docks this window against the given window at dockPosition; nothing happens when
                // no manager is set.
                DockManager.SetDock(this, window, dockPosition);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public override string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                // The text is stored in this class's own field and then pushed to the presenter.
                // For a dock presenter, the caption changes only when this is the active window,
                // and the matching tab is updated and laid out again. For a document presenter
                // only the tab changes, and without a presenter only the field changes.
                this.text = value;

                if (this.DefaultPresenter != null)
                {
                    DockPresenterControl dock = this.DefaultPresenter as DockPresenterControl;
                    DockableTab tab;
                    if (dock != null)
                    {
                        if (dock.LayoutList.ActiveElement == this)
                        {
                            dock.DockPresenterElement.CaptionElement.Text = this.text;
                        }
                        tab = dock.DockPresenterElement.GetTabByElement(this);
                        if (tab != null)
                        {
                            tab.Text = this.text;
                            dock.DockPresenterElement.TabStripElement.PerformLayoutCore(tab);
                        }

                        // In a floating container, the host window's title follows this text only
                        // while this window is active and the site's complexity is Plain or
                        // ComplexMultiple.
                        if (DockingSite != null && DockingSite.DockingSiteType == DockingSiteType.FloatingContainerSite)
                        {

                            SiteComplexity complexity = ((DockSite)this.DockingSite).GetSiteComplexity();
                            if (dock.LayoutList.ActiveElement == this && (complexity == SiteComplexity.Plain || complexity == SiteComplexity.ComplexMultiple))
                            {
                                DockingSite.Host.Text = text;
                            }
                        }

                        // An auto-hidden window also has its text updated through the
                        // DockingManager.
                        if (this.DockState == DockState.AutoHide)
                        {
                            ((DockingManager)this.DockManager).SetText(this, this.text);
                        }
                    }
                    else
                    {
                        DocumentPresenterControl document = this.DefaultPresenter as DocumentPresenterControl;

                        if (document != null)
                        {
                            tab = document.DocumentPresenterElement.GetTabByElement(this);
                            if (tab != null)
                            {
                                tab.Text = this.text;
                                document.DocumentPresenterElement.TabStripElement.PerformLayout();
                            }
                        }
                    }
                }


            }
        }

        [Browsable(false)]
        public DockableTab DockableTab
        {
            get
            {
                // Returns null when no presenter is found or when the presenter is neither of the
                // two known types.
                if (this.DefaultPresenter != null)
                {
                    if (this.DefaultPresenter is DockPresenterControl)
                    {
                        return ((DockPresenterControl)this.DefaultPresenter).DockPresenterElement.GetTabByElement(this);
                    }
                    if (this.DefaultPresenter is DocumentPresenterControl)
                    {
                        return ((DocumentPresenterControl)this.DefaultPresenter).DocumentPresenterElement.GetTabByElement(this);
                    }
                }
                return null;
            }
        }


        #region ISupportDockingInternal Members


        public void SetDockManager(IDockManager manager)
        {
            // Injects the manager that DockState, Show, Hide, DockTo, AutoHideSize and ToolTipText
            // rely on.
            this.manager = manager;
        }

        public void SetDockingSite(IDockingSite site)
        {
            this.site = site;
        }

        public void SetState(DockState state)
        {
            // Writes the state directly, without any of the manager calls the DockState setter
            // makes.
            dockState = state;
        }

        public void SetGuid(string guid)
        {
            // new Guid(string) throws on null or badly formatted text, so the caller must pass a
            // valid Guid string.
            this.guid = new Guid(guid);
        }

        public void RaiseActivated(object sender, EventArgs e)
        {
            this.OnActivated(e);
        }

        public void RaiseDeactivated(object sender, EventArgs e)
        {
            this.OnDeactivated(e);
        }

        public bool RaiseClosing(object sender, CancelEventArgs e)
        {
            // Handlers can set e.Cancel, and its final value is returned to the caller.
            this.OnClosing(e);
            return e.Cancel;
        }

        public void RaiseClosed(object sender, EventArgs e)
        {
            this.OnClosed(e);
        }

        #endregion


        [Category("ToolWindow")]
        [Description("Gets or sets the caption visibility.")]
        [DefaultValue(true)]
        public bool CaptionVisible
        {
            get
            {
                return this.captionVisible;
            }
            set
            {
                this.captionVisible = value;
                // The visibility flags here and below are forwarded only to a
                // DockPresenterControl; under any other presenter they are only stored.
                if (DefaultPresenter != null && DefaultPresenter is DockPresenterControl)
                {
                    ((DockPresenterControl)DefaultPresenter).DockPresenterElement.CaptionVisible = value;
                }
            }
        }

        [DefaultValue(true)]
        [Description("Gets or sets the tab strip visibility.")]
        [Category("ToolWindow")]
        public bool TabStripVisible
        {
            get
            {
                return this.tabStripVisible;
            }
            set
            {
                this.tabStripVisible = value;
                if(DefaultPresenter != null && DefaultPresenter is DockPresenterControl)
                {
                    ((DockPresenterControl)DefaultPresenter).DockPresenterElement.TabStripVisible = value;
                }
            }
        }

        [Category("ToolWindow")]
        [DefaultValue(true)]
        [Description("Gets or sets the close button visibility.")]
        public bool CloseButtonVisible
        {
            get
            {
                return this.closeButtonVisible;
            }
            set
            {
                this.closeButtonVisible = value;
                if(DefaultPresenter != null && DefaultPresenter is DockPresenterControl)
                {
                    ((DockPresenterControl)DefaultPresenter).DockPresenterElement.CaptionElement.CloseButtonVisible = value;
                }
            }
        }

        [Description("Gets or sets the hide button visibility.")]
        [Category("ToolWindow")]
        [DefaultValue(true)]
        public bool HideButtonVisible
        {
            get
            {
                return this.hideButtonVisible;
            }
            set
            {
                this.hideButtonVisible = value;
                if(DefaultPresenter != null && DefaultPresenter is DockPresenterControl)
                {
                    ((DockPresenterControl)DefaultPresenter).DockPresenterElement.CaptionElement.HideButtonVisible = value;
                }
            }
        }

        [Category("ToolWindow")]
        [Description("Gets or sets the close button visibility.")]
        [DefaultValue(true)]
        public bool DropDownButtonVisible
        {
            get
            {
                return this.dropDownButtonVisible;
            }
            set
            {
                this.dropDownButtonVisible = value;
                if(DefaultPresenter != null && DefaultPresenter is DockPresenterControl)
                {
                    ((DockPresenterControl)DefaultPresenter).DockPresenterElement.CaptionElement.DropDownButtonVisible = value;
                }
            }
        }
        [DefaultValue(25)]
        [Browsable(true)]
        [Category("ToolWindow")]
        public int MinSize
        {
            get
            {
                return this.minSize;
            }
            set
            {
                // The value is only stored; nothing in this class enforces it.
                this.minSize = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (this.dockContextMenu != null)
            {
                this.dockContextMenu.Dispose();
                // Setting the field to null makes a repeated Dispose skip the menu.
                this.dockContextMenu = null;
            }
            base.Dispose(disposing);
        }


        #region ISupportInitialize Members

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            // Applies a tooltip that was set before the manager existed, using the same steps as
            // the ToolTipText setter. Empty text or a missing manager skips it.
            if (this.manager != null && !string.IsNullOrEmpty(this.toolTipText))
            {
                ((DockingManager)this.manager).ToolTip.SetToolTip(this, this.toolTipText);
                if (DefaultPresenter != null)
                {
                    if (DefaultPresenter.LayoutList.ActiveElement == this)
                    {
                        ((DockingManager)this.manager).ToolTip.SetToolTip(DefaultPresenter as Control, this.toolTipText);
                    }
                }
            }
        }

        #endregion

        #region IDraggable Members

        [DefaultValue(null)]
        public IDragManager DragManager
        {
            get
            {
                // Always null, and assignments are discarded; the drag callbacks below do nothing,
                // and DragableFrame is always an empty rectangle.
                return null;
            }
            set
            {
            }
        }

        public void OnDragBegan()
        {
        }

        public void OnDragEnded()
        {
        }

        public Rectangle DragableFrame
        {
            get { return Rectangle.Empty; }
        }

        #endregion
    }
}
