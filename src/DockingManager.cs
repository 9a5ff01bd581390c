/*
 * Hosts a primary docking site and any number of floating sites, and routes dock, float, hide,
 * show and document requests from callers to the right site. The primary site is registered at
 * index 0 of dockingSites by the constructor; every entry after it belongs to a FloatContainer
 * window. State requests pass first through the AllowDocking, AllowFloating and AllowHiding flags
 * and then through the cancellable DockingStateChanging event before a site acts on them. Layouts
 * are written as XML through XmlDockingManager and read back by closing the floating windows,
 * rebuilding the primary tree and reopening one FloatContainer per saved floating site. Tab events
 * are raised only while ProcessEvents is set, and LoadXML clears it for the duration of a load.
 */
#region using statements

using System;
using System.Text;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing.Design;
using Microsoft.Xml.Serialization.GeneratedAssembly;
using Telerik.WinControls.Docking.Persistence;
using Telerik.WinControls.Docking.Assistance;

#endregion

namespace Telerik.WinControls.Docking
{
    /// <summary>
    /// Docking host control. It inherits the auto-hide strips from AutoHideContainer, implements
    /// IDockManager for the dockables and sites it coordinates, and uses ISupportInitialize so that
    /// a layout set during designer initialization is applied only once all properties have been
    /// assigned.
    /// </summary>
    [ToolboxItem(false)]
    [Designer("Telerik.WinControls.Docking.Design.DockingManagerDesigner, Telerik.WinControls.UI.Design, Version=2010.2.10.0713, Culture=neutral, PublicKeyToken=bf4391287131aaeb")]
    public class DockingManager : AutoHideContainer, ISupportInitialize, IDockManager
    {
        /// <summary>
        /// Each of these keys identifies one event in the control's Events handler list, so
        /// handlers are stored there rather than in a delegate field per event; the static
        /// constructor creates each key once per process.
        /// </summary>
        private static readonly Object DockingStateChangedEventKey;
        private static readonly Object DockingStateChangingEventKey;
        private static readonly Object DockTabChangedEventKey;
        private static readonly Object DockTabChangingEventKey;

        /// <summary>
        /// Fallback width and height in pixels for a floating window restored from a layout when
        /// its site has no managed dockable to provide a PreferredFloatSize.
        /// </summary>
        private const int DEFAULT_PANEL_SIZE = 200;
        /// <summary>
        /// Mask into engineState: with the BitVector32 integer indexer, the value 1 selects the
        /// lowest bit, which backs ProcessEvents.
        /// </summary>
        private const int PROCESS_EVENTS = 1;

        /// <summary>
        /// Shared by all instances; the static constructor sets it to 16x16 and every instance
        /// constructor assigns the same value again.
        /// </summary>
        internal static Size dockPositionMargin = Size.Empty;

        /// <summary>
        /// Set to true by EndInit; nothing in this class resets it.
        /// </summary>
        private bool isInitialized = false;
        private bool allowDocking = true;
        private bool allowFloating = true;
        private bool allowHiding = true;
        private bool allowDrag = true;
        /// <summary>
        /// Changed only through the AutoDetectMdiChildForms setter, which also creates or disposes
        /// mdiController at the same time.
        /// </summary>
        private bool autoDetectMdiChildForms;
        private bool quickNavigatorDialog = true;
        private bool enableDockingGuides = true;

        // DragDockManager reference
        private IDragManager dragManager;

        // Quick access manager
        private QuickAccessManager accessManager;

        // Docking Sites internal collection
        private List<IDockingSite> dockingSites = new List<IDockingSite>(2);

        /// <summary>
        /// Holding area used by Reset: dockables taken off the sites are collected here and then
        /// disposed in reverse order.
        /// </summary>
        protected List<IDockable> managedDockables = new List<IDockable>(4);
        /// <summary>
        /// Starts at zero, so ProcessEvents reads false until something sets the bit; within this
        /// class only LoadXML sets it back to true at the end of a load.
        /// </summary>
        private BitVector32 engineState;
        private bool fixedSplitters = false;
        private string themeName = "";
        private EventHandler layoutSaved;
        private EventHandler layoutLoaded;
        private ContextMenuLocalizationSettings contextMenuSettings = new ContextMenuLocalizationSettings();
        private ToolTip toolTip = new ToolTip();
        /// <summary>
        /// When true, LoadFromXmlCore removes from the primary site every DockPanel whose ID does
        /// not appear in the loaded tree, and in design mode destroys it through the designer host.
        /// </summary>
        public bool LoadFromDesigner = false;
        /// <summary>
        /// XML stored by the LayoutTree setter; it is not applied then but only in EndInit, once
        /// the control is initialized.
        /// </summary>
        private string layoutTree = string.Empty;
        /// <summary>
        /// Present only while AutoDetectMdiChildForms is true; MdiChildren tests it for null to
        /// decide whether any MDI child can be tracked.
        /// </summary>
        private MdiController mdiController;
        private bool tdiContextMenuVisible = true;
        private bool tdiActiveMenuVisible = true;
        private bool tdiCloseButtonVisible = true;
        /// <summary>
        /// Cached copy of the primary site's TdiContainerVisible, refreshed by the property setter
        /// and by EndInit.
        /// </summary>
        private bool tdiContainerVisible = false;
        /// <summary>
        /// Kept within 0.0 to 1.0 by the DragDockOpacity setter.
        /// </summary>
        private double dragDockOpacity = 0.5d;
        /// <summary>
        /// Form whose FormClosed event is currently subscribed; it is kept so OnParentChanged can
        /// detach the handler from the previous form before attaching to the new one.
        /// </summary>
        private Form parentForm;

        /// <summary>
        /// Creates the event keys, including EVENT_MDI_CHILD_ACTIVATE, which is declared near the
        /// end of the class but must exist before any instance adds a handler for it.
        /// </summary>
        static DockingManager()
        {
            dockPositionMargin = Size.Empty;
            dockPositionMargin = new Size(16, 16);
            DockingStateChangedEventKey = new object();
            DockingStateChangingEventKey = new object();
            DockTabChangedEventKey = new object();
            DockTabChangingEventKey = new object();
            EVENT_MDI_CHILD_ACTIVATE = new object();
        }

        public DockingManager()
        {
            // The drag and quick-access helpers both receive this manager, so they are created
            // before any site is wired up and are disposed first in Dispose.
            this.dragManager = new DragDockManager(this);
            this.accessManager = new QuickAccessManager(this);

            // Must manually initlize the primary DockingSite
            DockingSite.DockingManager = this;
            // The primary site must occupy index 0: Dispose, Reset, LoadFromXmlCore and
            // CreateFloatingSite all treat the entries from index 1 onward as floating sites.
            this.dockingSites.Add(DockingSite);

            dockPositionMargin = new Size(16, 16);
            // User painting with optimized double buffering and all painting in WM_PAINT avoids
            // flicker while sites and auto-hide strips are redrawn; transparent back colors are
            // allowed as well.
            SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Disposes the helper objects first, then closes the windows of the floating sites, then
        /// empties both lists before the base control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            this.dragManager.Dispose();
            this.accessManager.Dispose();
            this.toolTip.Dispose();
            if (this.mdiController != null)
            {
                this.mdiController.Dispose();
            }
            // The loop always reads index 1 and never removes it itself, so it moves forward only
            // as closing the owning form or disposing the site takes that site out of
            // dockingSites; it is skipped entirely in design mode.
            while ((this.dockingSites.Count > 1) && !DesignMode)
            {
                DockSite site = this.dockingSites[1] as DockSite;
                Control control = site;
                if ((control != null) && (control != this.PrimarySite))
                {
                    Form parentForm = control.FindForm();
                    if (parentForm != null)
                    {
                        parentForm.Close();
                    }
                }
                site.Dispose();
            }
            this.dockingSites.Clear();
            this.managedDockables.Clear();
            base.Dispose(disposing);
        }

        #region Helper methods & properties

        /// <summary>
        /// Gate for RaiseDockTabChanged and RaiseDockTabChanging: while false, tab events are
        /// swallowed without reaching subscribers.
        /// </summary>
        internal bool ProcessEvents
        {
            get
            {
                return this.engineState[PROCESS_EVENTS];
            }
            set
            {
                this.engineState[PROCESS_EVENTS] = value;
            }
        }

        /// <summary>
        /// 300x300 pixels when the control is created without an explicit size.
        /// </summary>
        protected override Size DefaultSize
        {
            get { return new Size(300, 300); }
        }

        internal ToolTip ToolTip
        {
            get { return toolTip; }
        }

        internal void OnStateChanged(object sender, DockingChangedEventArgs e)
        {
            this.OnDockingStateChanged(sender, e);
        }

        /// <summary>
        /// Returns true when no handler set Cancel, so callers can proceed with the change only on
        /// true.
        /// </summary>
        internal bool OnStateChanging(object sender, DockingChangingEventArgs e)
        {
            this.OnDockingStateChanging(sender, e);
            return !e.Cancel;
        }

        /// <summary>
        /// Node-based docking always goes to the primary site, whichever site the node came from.
        /// </summary>
        internal virtual void SetDock(BinaryNode<LayoutList> node, IDockable host, DockPosition position)
        {
            this.DockingSite.SetDock(node, host, position);
        }

        /// <summary>
        /// Handles a state change requested from a layout list or dockable and performs it on the
        /// primary site. The flags are checked first, the target dockable is resolved, and
        /// DockingStateChanging is raised with the requested state and the current one. Most short
        /// paths return before DockingStateChanged fires; only the final switch raises it.
        /// </summary>
        internal virtual void CallDockingStateChanged(object sender, DockingChangedEventArgs e)
        {
            // A request into a disallowed state is dropped silently; both Hidden and AutoHide
            // depend on allowHiding. States not listed here, such as TabbedDocument, pass without
            // a check.
            switch (e.DockState)
            {
                case DockState.Floating:
                    if (!allowFloating)
                        return;
                    break;
                case DockState.Docked:
                    if (!allowDocking)
                        return;
                    break;
                case DockState.AutoHide:
                    if (!allowHiding)
                        return;
                    break;
                case DockState.Hidden:
                    if (!allowHiding)
                        return;
                    break;
            }

            // From a LayoutList, only its active element changes state, not every dockable in the
            // list.
            LayoutList list = sender as LayoutList;
            IDockable dock = null;
            
            if (list != null)
            {
                dock = list.ActiveElement;
            }
            else
            {
                dock = sender as IDockable;
            }
            if (dock == null)
            {
                return;
            }
            DockingChangingEventArgs args = new DockingChangingEventArgs(e.DockState, dock.DockState, dock);
            OnDockingStateChanging(this, args);
            if (args.Cancel)
            {
                return;
            }
            // Showing a hidden or auto-hidden dockable restores it through Show instead of
            // SetDock, so it returns to its previous place rather than its DockPosition.
            if ((dock.DockState == DockState.Hidden || dock.DockState == DockState.AutoHide) && e.DockState == DockState.Docked)
            {
                
               this.DockingSite.Show(dock);
               return;
            }

            // Docked to Docked is treated as no change.
            if (dock.DockState == DockState.Docked && e.DockState == DockState.Docked)
            {
                return;
            }

            // A tabbed document cannot be sent to the auto-hide strips; the request is ignored
            // after DockingStateChanging has already been raised.
            if (dock.DockState == DockState.TabbedDocument && e.DockState == DockState.AutoHide)
            {
                return;
            }

            // Example: a docked panel asked for AutoHide calls Hide(dock, true) and returns, while
            // a request for Hidden calls Hide(dock); neither path raises DockingStateChanged.
            if (dock.DockState == DockState.Docked && (e.DockState == DockState.Hidden || e.DockState == DockState.AutoHide))
            {
                if (e.DockState == DockState.Hidden)
                    this.DockingSite.Hide(dock);
                else
                    this.DockingSite.Hide(dock, true);
                return;
            }

            // Layout is suspended so that removing the dockable from one place and inserting it in
            // another lays out only once, at ResumeLayout.
            this.SuspendLayout();
            switch (e.DockState)
            {
                case DockState.Floating:
                    // The new floating window opens at the current mouse position with the
                    // dockable's preferred float size.
                    this.DockingSite.Float(dock, new Rectangle(Control.MousePosition, dock.PreferredFloatSize));
                    break;
                case DockState.Docked:
                    this.DockingSite.SetDock(dock, dock.DockPosition);
                    break;
                case DockState.TabbedDocument:
                    this.DockingSite.SetDocument(dock);
                    break;
                case DockState.AutoHide:
                    this.DockingSite.Hide(dock, true);
                    break;
                case DockState.Hidden:
                    this.DockingSite.Hide(dock);
                    break;
            }

            this.ResumeLayout();

            OnDockingStateChanged(this, e);
        }

        /// <summary>
        /// The sender argument is ignored; the event is always raised with this manager as sender.
        /// Returns false when a handler cancelled.
        /// </summary>
        internal bool RaiseDockingStateChanging(object sender, DockingChangingEventArgs e)
        {
            this.OnDockingStateChanging(this, e);
            if (e.Cancel)
            {
                return false;
            }
            return true;
        }

        internal void RaiseDockingStateChanged(object sender, DockingChangedEventArgs e)
        {
            this.OnDockingStateChanged(this, e);
        }
        #endregion
        #region AutoHide
        /// <summary>
        /// Moves every dockable of a LayoutList into one new auto-hide tab group on the side
        /// matching the first element's DockPosition; any position other than Left, Right, Top or
        /// Bottom falls back to the left strip. Empty lists and non-list senders are ignored.
        /// </summary>
        private void AutoHide(object sender)
        {
            LayoutList element = sender as LayoutList;
            if ((element != null) && (element.Count > 0))
            {
                AutoHideTabGroup group = new AutoHideTabGroup();
                AutoHideTabGroupCollection sideGroups = null;
                switch (element[0].DockPosition)
                {
                    case DockPosition.Left:
                        sideGroups = this["Left"];
                        break;
                    case DockPosition.Right:
                        sideGroups = this["Right"];
                        break;
                    case DockPosition.Top:
                        sideGroups = this["Top"];
                        break;
                    case DockPosition.Bottom:
                        sideGroups = this["Bottom"];
                        break;
                    default:
                        sideGroups = this["Left"];
                        break;
                }
                group.TabStrip = sideGroups.TabStrip;
                for (int i = 0; i < element.Count; i++)
                {
                    // Every element is switched to AutoHide before its tab is created, so all tabs
                    // in the group share the first element's side even if their own positions
                    // differ.
                    element[i].DockState = DockState.AutoHide;
                    group.Tabs.Add(new AutoHideTab((Control)element[i]));
                }
                sideGroups.Add(group);
                // Focus goes to the primary site after the group is added.
                this.DockingSite.Focus();
            }
        }
        #endregion
        
        #region Serialization actions

        // true while a layout is loaded: the floating sites it disposes hand their windows to the primary site
        internal bool LoadingLayout;

        /// <summary>
        /// Replaces the current layout with a deserialized one in four stages: tear down floating
        /// sites, deserialize the sites, rebuild the primary site's tree, then open one
        /// FloatContainer per remaining site. LoadingLayout stays true throughout so disposed
        /// floating sites hand their windows to the primary site.
        /// </summary>
        private void LoadFromXmlCore(XmlDockingManager xmlManager)
        {
            this.SuspendLayout();
            this.LoadingLayout = true;
            FloatContainer container = null;

            // Dispose FloatContainers
            while (this.dockingSites.Count > 1)
            {
                // Disposing the FloatContainer is expected to take its site out of dockingSites; a
                // site with no FloatContainer parent is disposed and removed here directly so the
                // loop can advance.
                container = ((DockSite)this.dockingSites[1]).Parent as FloatContainer;
                if (container != null)
                    container.Dispose();
                else
                {
                    ((DockSite)this.dockingSites[1]).Dispose();
                    this.dockingSites.RemoveAt(1);
                }
            }
            
            // Clear list of docking sites
            this.DockingSites.Clear();

            // Check if we need to use the designer host to create new DockPanels
            IDesignerHost designerHost = null;
            // In design mode new panels must be created through the designer host so that they
            // become designer components.
            if (this.DesignMode)
            {
                designerHost = (IDesignerHost) this.Site.GetService(typeof(IDesignerHost));
            }

            // Start deserializing the file
            List<IDockingSite> sites = xmlManager.Deserialize(this, designerHost);

            // Then we loads all docking sites using the deserilized nodes.
            // First site is always "DockSite" (PrimarySite)
            if (sites.Count > 0 && sites[0] is DockSite)
            {
                // The primary tree is loaded only when the first deserialized site is a DockSite;
                // otherwise the current primary contents are left in place and only floating sites
                // are created.
                bool found;
                List<IDockable> list;

                // The tree is flattened again for each DockPanel, so the cost grows with the
                // number of existing panels times the number of loaded dockables.
                if (this.LoadFromDesigner)
                {
                    foreach (IDockable dock in PrimarySite.ManagedDockables)
                    {
                        if (dock is DockPanel)
                        {
                            found = false;
                            list = new List<IDockable>();
                            GetDockablesFromTree(((DockSite)sites[0]).RootNode, list);
                            foreach (IDockable newdock in list)
                            {
                                if (newdock.ID == dock.ID)
                                    found = true;
                            }
                            if (!found)
                            {
                                ((DockSite)this.PrimarySite).Remove(dock, false);
                                if (DesignMode)
                                    if (dock is IComponent)
                                        designerHost.DestroyComponent((IComponent)dock);
                            }
                        }
                    }
                }
                // The auto-hide strips are emptied before LoadState, because the loaded tree
                // decides again which dockables are auto-hidden.
                this.AutoHideClear();
                this.DockingSite.LoadState(((DockSite)sites[0]).RootNode);
                this.DockingSite.RebuildSite();
            }
            // Floating windows are owned by this form, so they stay above it in z-order and close
            // with it.
            Form parentForm = this.FindForm();
            // Cascade origin for floating windows with no saved location: the first one lands at
            // (100,100), the second at (120,120), the third at (140,140).
            int startpoint = 100;
            // Floating sites are skipped in design mode, so a designer shows only the primary
            // site.
            for (int i = 1; (i < sites.Count) && !DesignMode; i++)
            {
                Size startupSize = new Size(DEFAULT_PANEL_SIZE, DEFAULT_PANEL_SIZE);
                
                // Create a new floating site
                container = new FloatContainer(this);
                container.Owner = parentForm; //Modified to force z-order
                
                // Initialize docking site
                container.InitializeSite((DockSite)sites[i]);
                container.DockingSite.LoadState(((DockSite)sites[i]).RootNode);
                ((DockSite)container.DockingSite).RebuildSite();

                // Calculate size using first managed dockable
                if (((DockSite)container.DockingSite).ManagedDockables.Count > 0)
                {
                    // The first managed dockable decides the window size; with no dockable the
                    // window keeps the 200x200 default.
                    startupSize = ((DockSite)container.DockingSite).ManagedDockables[0].PreferredFloatSize;
                }

                // Calculate position and bounds of floating container
                Point location = ((DockSite)sites[i]).Location;
                // Point.Empty is read as no saved location, so a window saved at exactly (0,0) is
                // also cascaded.
                if (location == Point.Empty)
                    location = new Point(startpoint, startpoint);
                container.Bounds = new Rectangle(location, startupSize);

                // A site saved with Visible set to false is created and loaded but never shown; a
                // site without the key is shown.
                if (((DockSite)sites[i]).Hashtable.ContainsKey("Visible"))
                {
                    if ((bool) ((DockSite)sites[i]).Hashtable["Visible"])
                    {
                        container.Show();
                    }
                }
                else
                {
                    container.Show();
                }
                // The offset advances for every floating site, shown or not and positioned or not.
                startpoint += 20;
            }
            
            this.LoadingLayout = false;
            this.ResumeLayout();
        }

        /// <summary>
        /// Collects every dockable in the tree by visiting the left subtree, then the right
        /// subtree, then the node's own list. A null node adds nothing, so an empty tree yields an
        /// empty list.
        /// </summary>
        private void GetDockablesFromTree(BinaryNode<LayoutList> node, List<IDockable> dockables)
        {
            if (node != null)
            {
                GetDockablesFromTree(node.Left, dockables);
                GetDockablesFromTree(node.Right, dockables);
                foreach (IDockable dock in node.Value)
                    dockables.Add(dock);
            }
        }

        /// <summary>
        /// Get the current docking layout as an xml string
        /// </summary>
        /// <returns></returns>
        public string GetTreeXml()
        {
            // Serializes the whole manager into memory; the writer is closed before the builder is
            // read, so all buffered text is included.
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            XmlDockingManager xmlManager = new XmlDockingManager(this);
	       XmlDockingManagerSerializer serializer = new XmlDockingManagerSerializer();
            serializer.Serialize(sw, xmlManager);
            sw.Close();

            return sb.ToString();
        }

        /// <summary>
        /// Loads the docking layout from the given xml string
        /// </summary>
        /// <param name="xmlContent"></param>
        public void SetTreeXml(string xmlContent)
        {
             // Unlike LoadXML, this path leaves ProcessEvents unchanged, so tab events raised
             // during the load reach subscribers if the flag is set. An invalid layout throws from
             // CheckLayout before any site is touched.
             StringReader sr = new StringReader(xmlContent);
             XmlDockingManagerSerializer serializer = new XmlDockingManagerSerializer();
            XmlDockingManager xmlManager = serializer.Deserialize(sr) as XmlDockingManager;
            CheckLayout(xmlManager);
            this.LoadFromXmlCore(xmlManager);
            this.OnLayoutLoaded();
        }

        // a layout without a site, or with a site without a tree, is not a saved layout: refused before anything is closed
        private static void CheckLayout(XmlDockingManager xmlManager)
        {
            // One site with a null Root is enough to reject the whole document.
            if (xmlManager.Sites.Count == 0 || xmlManager.Sites.Exists(delegate(XmlDockSite site) { return site.Root == null; }))
                throw new InvalidOperationException("The XML is not a saved docking layout.");
        }

        internal bool IsInitialized
        {
            get { return isInitialized; }
            set { isInitialized = value; }
        }

        private void OnLayoutSaved()
        {
            if (layoutSaved != null)
                layoutSaved(this, EventArgs.Empty);
        }

        private void OnLayoutLoaded()
        {
            if (layoutLoaded != null)
                layoutLoaded(this, EventArgs.Empty);
        }

        #endregion

        #region Events and overrided methods

        /// <summary>
        /// Moves the FormClosed subscription from the old parent form to the new one, so only one
        /// form at a time notifies this manager.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            if (this.parentForm != null)
            {
                this.parentForm.FormClosed -= new FormClosedEventHandler(this.ParentFormClosed);
            }
            base.OnParentChanged(e);
            this.parentForm = ParentForm;
            if (ParentForm != null)
            {
                ParentForm.FormClosed += new FormClosedEventHandler(this.ParentFormClosed);
            }
        }

        /// <summary>
        /// On closing, the handler detaches itself and takes the quick-access manager out of the
        /// application's message filters.
        /// </summary>
        private void ParentFormClosed(object sender, FormClosedEventArgs e)
        {
            if (ParentForm != null)
            {
                ParentForm.FormClosed -= new FormClosedEventHandler(this.ParentFormClosed);
            }
            Application.RemoveMessageFilter(accessManager);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            // Keeps the auto-hide area's background in step with the manager's own.
            SetAutoHideBackColor(BackColor);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Debug-only check that layout passes raised by the auto-hide panel come from a Size
            // change.
            if (e.AffectedControl == AutoHidePanel)
            {
                System.Diagnostics.Debug.Assert(e.AffectedProperty == "Size");
            }
        }

        #endregion

        #region Public Methods

        // Creates a FloatContainer and returns the IDockingSite contained within
        internal IDockingSite CreateFloatingSite(Size size)
        {
            // The handle is created before the window is owned, sized and positioned; the site is
            // added to DockingSites only after the window is shown.
            FloatContainer newFloat = new FloatContainer(this);
            newFloat.CreateControl();
            this.FindForm().AddOwnedForm(newFloat);
            newFloat.ClientSize = size;
            // Default position is the middle of the working area, which places the window's
            // top-left corner there. Example: a 1920x1040 working area gives (960,520).
            Rectangle rect = SystemInformation.WorkingArea;
            Point position = new Point(rect.Width / 2, rect.Height / 2);
            // When the last registered site is a floating one, the new window cascades 20 pixels
            // from its form: a last window at (300,200) puts the new one at (320,220).
            if (this.dockingSites.Count > 0)
            {
                DockSite site = this.dockingSites[this.dockingSites.Count - 1] as DockSite;
                Control control = site;
                if ((control != null) && (control != this.PrimarySite))
                {
                    Form parentForm = control.FindForm();
                    if (parentForm != null)
                    {
                        position = new Point(parentForm.Location.X + 20, parentForm.Location.Y + 20);
                    }
                }
            }
            newFloat.SetDesktopLocation(position.X, position.Y);
            newFloat.Visible = true;
            newFloat.Activate();
            this.DockingSites.Add(newFloat.DockingSite);
            return newFloat.DockingSite;
        }

        #endregion

        #region ISupportInitialize Members

        void ISupportInitialize.BeginInit() { }
        /// <summary>
        /// Runs after the designer has assigned all properties: the layout stored by LayoutTree is
        /// applied now, then the cached TDI visibility is refreshed from the site the layout may
        /// have rebuilt.
        /// </summary>
        void ISupportInitialize.EndInit()
        {
            this.IsInitialized = true;
            if (!string.IsNullOrEmpty(layoutTree))
            {
                SetTreeXml(layoutTree);
            }
            // keep TdiContainerVisible value
            tdiContainerVisible = DockingSite.TdiContainerVisible;
            
            // The MDI controller finishes its own setup only after the layout has been loaded.
            if (AutoDetectMdiChildForms && mdiController != null)
            {
                mdiController.EndInit();
            }
            
        }
        #endregion

        #region IDockManager interface

        /// <summary>
        /// Each SetDock overload returns silently when AllowDocking is false, without raising any
        /// event.
        /// </summary>
        public void SetDock(IDockable dockable, DockPosition dockPosition)
        {
            if (!AllowDocking)
                return;
            this.DockingSite.SetDock(dockable, dockPosition);
        }

        public void SetDock(IDockable dockable, IDockable host, DockPosition dockPosition)
        {
            if (!AllowDocking)
                return;
            this.DockingSite.SetDock(dockable, host, dockPosition);
        }

        /// <summary>
        /// Docks into the given site, which may be a floating one, instead of the primary site.
        /// </summary>
        public void SetDock(IDockable dockable, IDockingSite site, DockPosition dockPosition)
        {
            if (!AllowDocking)
                return;
            site.SetDock(dockable, dockPosition);
        }

        public void SetDock(IDockable dockable, IDockingSite site, IDockable host, DockPosition dockPosition)
        {
            if (!AllowDocking)
                return;
            site.SetDock(dockable, host, dockPosition);
        }

        /// <summary>
        /// Floats through the dockable's own site; a dockable with no site is ignored. The site is
        /// cast to DockSite, so it must be one.
        /// </summary>
        public void Float(IDockable dockable)
        {
            if (!AllowFloating)
                return;
            if (dockable.DockingSite != null)
            {
                ((DockSite)dockable.DockingSite).Float(dockable);
            }
        }

        public void Float(IDockable dockable, Point position, Size size)
        {
            if (!AllowFloating)
                return;
            if (dockable.DockingSite != null)
            {
                ((DockSite)dockable.DockingSite).Float(dockable, position, size);
            }
        }

        public void Float(IDockable dockable, Rectangle screenBounds)
        {
            if (!AllowFloating)
                return;
            if (dockable.DockingSite != null)
            {
                ((DockSite)dockable.DockingSite).Float(dockable, screenBounds);
            }
        }

        /// <summary>
        /// Showing is not gated by any Allow flag.
        /// </summary>
        public void Show(IDockable dockable)
        {
            if (dockable.DockingSite != null)
            {
                dockable.DockingSite.Show(dockable);
            }
        }

        /// <summary>
        /// Both Hide overloads return silently when AllowHiding is false; the bool overload chooses
        /// between auto-hide and plain hiding.
        /// </summary>
        public void Hide(IDockable dockable)
        {
            if (!AllowHiding)
                return;
            if (dockable.DockingSite != null)
            {
                dockable.DockingSite.Hide(dockable);
            }
        }

        public void Hide(IDockable dockable, bool autoHide)
        {
            if (!AllowHiding)
                return;
            if (dockable.DockingSite != null)
            {
                dockable.DockingSite.Hide(dockable, autoHide);
            }
        }

        public void Remove(IDockable dockable)
        {
            if (dockable.DockingSite != null)
            {
                dockable.DockingSite.Remove(dockable);
            }
        }

        /// <summary>
        /// Centers the window's corner in the working area with FloatContainer.StartupSize and no
        /// initial dockable.
        /// </summary>
        public virtual IDockingSite CreateFloatingSite()
        {
            Rectangle rect = SystemInformation.WorkingArea;
            Point position = new Point(rect.Width / 2, rect.Height / 2);
            return this.CreateFloatingSite(null, position, FloatContainer.StartupSize);
        }

        public virtual IDockingSite CreateFloatingSite(IDockable dockable, Rectangle screenBounds)
        {
            return this.CreateFloatingSite(dockable, screenBounds.Location, screenBounds.Size);
        }

        /// <summary>
        /// Unlike the internal overload, the site is registered in DockingSites before the window
        /// is sized and shown.
        /// </summary>
        public virtual IDockingSite CreateFloatingSite(IDockable dockable, Point position, Size size)
        {
            FloatContainer newFloat = new FloatContainer(this);
            newFloat.CreateControl();
            this.FindForm().AddOwnedForm(newFloat);

            this.DockingSites.Add(newFloat.DockingSite);

            // An empty size means the window is sized from the dockable: the bounds of a
            // LayoutList first, then a non-empty PreferredFloatSize, then the Control size, and
            // StartupSize when none applies.
            if (size != Size.Empty)
            {
                newFloat.ClientSize = size;
            }
            else
            {
                if (dockable is LayoutList)
                {
                    newFloat.ClientSize = (dockable as LayoutList).Bounds.Size;
                }
                else if (dockable != null && !dockable.PreferredFloatSize.IsEmpty)
                {
                    newFloat.ClientSize = dockable.PreferredFloatSize;
                }
                else if (dockable is Control)
                {
                    newFloat.ClientSize = (dockable as Control).Size;
                }
                else
                {
                    newFloat.ClientSize = FloatContainer.StartupSize;
                }
            }
            newFloat.SetDesktopLocation(position.X, position.Y);
            newFloat.Visible = true;
            newFloat.Activate();
            return newFloat.DockingSite;
        }

        /// <summary>
        /// Notifies the manager that a docking site will be removed.
        /// </summary>
        /// <param name="site"></param>
        /// <returns>Returns true if the manager need to do some additional work in order to dispose the site.</returns>
        public virtual bool DisposeFloatingSite(IDockingSite site)
        {
            // Sites not registered with this manager are ignored. For a registered site, its form
            // is closed after the site is removed from the list, and the method returns false on
            // every path.
            if (DockingSites.Contains(site))
            {
                DockingSites.Remove(site);
                Control control = site as Control;
                if (control != null)
                {
                    Form form = control.FindForm();
                    if (form != null)
                    {
                        form.Close();
                    }
                }
            }
            return false;
        }

        #endregion

        #region Events

        public event DockingChangedEventHandler DockingStateChanged
        {
            // Handlers are kept in the control's Events list under the static key for this event.
            add { this.Events.AddHandler(DockingStateChangedEventKey, value); }
            remove { this.Events.RemoveHandler(DockingStateChangedEventKey, value); }
        }

        protected virtual void OnDockingStateChanged(object sender, DockingChangedEventArgs e)
        {
            // The handler is looked up at raise time, so subscribers added or removed during
            // another handler's call take effect on the next raise.
            DockingChangedEventHandler documentStateChanged = this.Events[DockingStateChangedEventKey] as DockingChangedEventHandler;
            if (documentStateChanged != null)
            {
                documentStateChanged(sender, e);
            }
        }

        public event DockingChangingEventHandler DockingStateChanging
        {
            add { this.Events.AddHandler(DockingStateChangingEventKey, value); }
            remove { this.Events.RemoveHandler(DockingStateChangingEventKey, value); }
        }

        protected virtual void OnDockingStateChanging(object sender, DockingChangingEventArgs e)
        {
            DockingChangingEventHandler documentStateChanging = this.Events[DockingStateChangingEventKey] as DockingChangingEventHandler;
            if (documentStateChanging != null)
            {
                documentStateChanging(sender, e);
            }
        }

        public event DockTabChangedEventHandler DockTabChanged
        {
            add { this.Events.AddHandler(DockTabChangedEventKey, value); }
            remove { this.Events.RemoveHandler(DockTabChangedEventKey, value); }
        }

        public event DockTabChangingEventHandler DockTabChanging
        {
            add { this.Events.AddHandler(DockTabChangingEventKey, value); }
            remove { this.Events.RemoveHandler(DockTabChangingEventKey, value); }
        }

        protected virtual void OnDockTabChanged(object sender, DockTabChangedEventArgs e)
        {
            DockTabChangedEventHandler documentChanged = this.Events[DockTabChangedEventKey] as DockTabChangedEventHandler;
            if (documentChanged != null)
            {
                documentChanged(sender, e);
            }
        }

        /// <summary>
        /// Raised only while ProcessEvents is true, so tab changes made during LoadXML produce no
        /// event.
        /// </summary>
        internal void RaiseDockTabChanged(DockTabChangedEventArgs e)
        {
            if (ProcessEvents)
                OnDockTabChanged(this, e);
        }

        protected virtual void OnDockTabChanging(object sender, DockTabChangingEventArgs e)
        {
            DockTabChangingEventHandler documentChanging = this.Events[DockTabChangingEventKey] as DockTabChangingEventHandler;
            if (documentChanging != null)
            {
                documentChanging(sender, e);
            }
        }

        /// <summary>
        /// Same gate as RaiseDockTabChanged; while events are suppressed no handler can cancel the
        /// change.
        /// </summary>
        internal void RaiseDockTabChanging(DockTabChangingEventArgs e)
        {
            if (ProcessEvents)
                OnDockTabChanging(this, e);
        }

        #endregion

        #region Properties

        /// <summary>
        ///   <para>Gets the collection of all visible docking sites.</para>
        /// </summary>
        /// <value> 
        ///   <para>A list of visible docking sites.</para>
        /// </value>
        [Browsable(false)]
        public virtual List<IDockingSite> DockingSites
        {
            // Returns the live list, not a copy; index 0 is the primary site.
            get { return dockingSites; }
        }

        /// <summary>
        ///   <para>Gets the primary docking site.</para>
        /// </summary>
        /// <value> 
        ///   <para>The primary site.</para>
        /// </value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDockingSite PrimarySite
        {
            // Same object as the inherited DockingSite property.
            get { return DockingSite; }
        }

        /// <summary>
        ///   <para>Gets or sets the drag manager.</para>
        /// </summary>
        /// <value> 
        ///   <para>The manager that is responsible for controlling drag&amp;drop operations.</para>
        /// </value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDragManager DragManager
        {
            get { return dragManager; }
            // Assigning null is ignored, so the drag manager can never become null through this
            // setter.
            set
            {
                if (value != null)
                {
                    dragManager = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the docking hints are provided for easy docking.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Indicates whether docking hints are provided for easy docking.")]
        public bool EnableDockingGuides
        {
            get { return enableDockingGuides; }
            set { enableDockingGuides = value; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the docked IDockables can become floating.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Indicates whether docked IDockables can become floating.")]
        public bool AllowFloating
        {
            get { return allowFloating; }
            set { allowFloating = value; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the IDockables can be hidden by displaying or removing the hide glyph and the "Hide" option from the context menu. 
        /// </summary>
        [Browsable(true)]
        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Indicates whether IDockables can be hidden by displaying or removing the hide glyph and the \"Hide\" option from the context menu.")]
        public bool AllowHiding
        {
            get { return allowHiding; }
            set { allowHiding = value; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the floating IDockables can become docked, as well as preventing currently docked IDockables from being docked in another location. 
        /// </summary>
        [Browsable(true)]
        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Indicates whether floating IDockables can become docked, as well as preventing currently docked IDockables from being docked in another location. ")]
        public bool AllowDocking
        {
            get { return allowDocking; }
            set { allowDocking = value; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the draging is allowed. Tool windows cannot be drag if set to false.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Indicates whether draging is allowed. Tool windows cannot be drag if set to false.")]
        public bool AllowDrag
        {
            get { return allowDrag; }
            set { allowDrag = value; }
        }

        /// <summary>
        /// Gets a value that indicates whether this docking manager is in design mode.
        /// </summary>
        [Browsable(false)]
        public bool IsDesignMode
        {
            get { return DesignMode; }
        }

        /// <summary>
        /// Keeps each dockable whose state bits are all contained in state, so several states can
        /// be OR-ed together to collect dockables in any of them. Auto-hidden dockables live
        /// outside the sites and are added from AutoHideDockables only when state includes
        /// AutoHide.
        /// </summary>
        public DockableWindowCollection GetManagedDockables(DockState state)
        {
            DockableWindowCollection dockables = new DockableWindowCollection();
            for (int i = 0; i < this.DockingSites.Count; i++)
            {
                for (int j = 0; j < this.DockingSites[i].ManagedDockables.Count; j++)
                {
                    DockState dockState = this.DockingSites[i].ManagedDockables[j].DockState;
                    if ((state & dockState) == dockState)
                    {
                        dockables.Add(this.DockingSites[i].ManagedDockables[j]);
                    }
                }
            }
            if ((state & DockState.AutoHide) == DockState.AutoHide)
            {
                if (AutoHideDockables != null)
                {
                    for (int k = 0; k < AutoHideDockables.Length; k++)
                    {
                        // Entries that are not IDockable are skipped.
                        if (AutoHideDockables[k] is IDockable)
                        {
                            dockables.Add((IDockable)AutoHideDockables[k]);
                        }
                    }
                }
            }
            return dockables;
        }

        public DockableWindowCollection GetManagedDockables()
        {
            // Every dockable of every site plus every IDockable among the auto-hidden controls, in
            // site order.
            DockableWindowCollection dockables = new DockableWindowCollection();
            for (int i = 0; i < this.DockingSites.Count; i++)
            {
                dockables.AddRange(this.DockingSites[i].ManagedDockables);
            }
            if (AutoHideDockables != null)
            {
                for (int j = 0; j < AutoHideDockables.Length; j++)
                {
                    if (AutoHideDockables[j] is IDockable)
                    {
                        dockables.Add((IDockable)AutoHideDockables[j]);
                    }
                }
            }
            return dockables;
        }

        #endregion


        #region TabbedDocument handling

        [Browsable(false)]
        public IDockable ActiveDocument
        {
            // Tabbed documents exist only in the primary site; this member and the document
            // methods below all forward to it.
            get { return ((DockSite)PrimarySite).ActiveDocument; }
            set { ((DockSite)PrimarySite).ActiveDocument = value; }
        }

        public void CloseAllDocuments()
        {
            ((DockSite)PrimarySite).CloseAllDocuments();
        }

        public void CloseAllDocuments(IDockable excludeWindow)
        {
            ((DockSite)PrimarySite).CloseAllDocuments(excludeWindow);
        }

        public void CloseAllDocuments(bool removeDocumentContainer)
        {
            ((DockSite)PrimarySite).CloseAllDocuments(removeDocumentContainer);
        }

        public void CloseDocument(IDockable window)
        {
            ((DockSite)PrimarySite).CloseDocument(window);
        }

        [Browsable(false)]
        public DockableWindowCollection Documents
        {
            get { return ((DockSite)this.PrimarySite).Documents; }
        }

        public void MoveToNextTabGroup(IDockable window)
        {
            ((DockSite) PrimarySite).MoveToNextTabGroup(window);
        }

        public void MoveToPreviousTabGroup(IDockable window)
        {
            ((DockSite)PrimarySite).MoveToPreviousTabGroup(window);
        }

        public bool NewHorizontalTabGroup(IDockable window)
        {
            return ((DockSite)this.PrimarySite).NewHorizontalTabGroup(window);
        }

        public bool NewVerticalTabGroup(IDockable window)
        {
            return ((DockSite)this.PrimarySite).NewVerticalTabGroup(window);
        }

        public void SetDocument(IDockable window)
        {
            this.PrimarySite.SetDocument(window);
        }

        public void RemoveDocument(IDockable window)
        {
            ((DockSite)this.PrimarySite).RemoveDocument(window);
        }

        [Browsable(true)]
        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Indicates whether the tabbed document context menu will be visible.")]
        public bool TdiContextMenuVisible
        {
            get
            {
                return this.tdiContextMenuVisible;
            }
            set
            {
                this.tdiContextMenuVisible = value;
            }
        }

        [Browsable(true)]
        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Indicates whether the tabbed document active dropdown menu will be visible.")]
        public bool TdiActiveMenuVisible
        {
            get
            {
                return this.tdiActiveMenuVisible;
            }
            set
            {
                this.tdiActiveMenuVisible = value;
                Control control = this.PrimarySite as Control;
                if (control != null)
                {
                    // The primary site is laid out again so that showing or hiding the menu takes
                    // effect at once; TdiCloseButtonVisible does the same.
                    control.PerformLayout();
                }
            }
        }

        [Browsable(true)]
        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Indicates whether the tabbed document close button will be visible.")]
        public bool TdiCloseButtonVisible
        {
            get
            {
                return this.tdiCloseButtonVisible;
            }
            set
            {
                this.tdiCloseButtonVisible = value;
                Control control = this.PrimarySite as Control;
                if (control != null)
                {
                    control.PerformLayout();
                }
            }
        }

        [Browsable(true)]
        [DefaultValue(false)]
        [Category("Behavior")]
        [Description("Indicates whether the tabbed document main container initially will be visible.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool TdiContainerVisible
        {
            get
            {
                return this.tdiContainerVisible;
            }
            set
            {
                // The value is read back from the site instead of stored as given, so the cache
                // holds whatever the site accepted.
                DockingSite.TdiContainerVisible = value;
                tdiContainerVisible = DockingSite.TdiContainerVisible;
            }
        }

        [DefaultValue(0.5d)]
        [TypeConverter(typeof(OpacityConverter))]
        [Browsable(true)]
        [Category("Behavior")]
        public double DragDockOpacity
        {
            get { return this.dragDockOpacity; }
            set
            {
                // Out-of-range values are clamped rather than rejected: 1.5 becomes 1.0 and -0.2
                // becomes 0.0.
                if (value > 1.0d)
                {
                    value = 1.0d;
                }
                else if (value < 0.0d)
                {
                    value = 0.0d;
                }
                this.dragDockOpacity = value;
            }
        }

        [DefaultValue(true)]
        [Browsable(true)]
        [Category("Behavior")]
        [Description("Indicates whether whether quickBrowser - a IDockable selection dialog that can be accessed by pressing CTRL+TAB - should appear or not.")]
        public bool UseQuickNavigator
        {
            get { return quickNavigatorDialog; }
            set { quickNavigatorDialog = value; }
        }

        [Category("Action"), Description("Occurs when the docking layout is saved to file")]
        public event EventHandler LayoutSaved
        {
            add { layoutSaved += value; }
            remove { layoutSaved -= value; }
        }

        [Category("Action"), Description("Occurs when the docking layout is loaded from file")]
        public event EventHandler LayoutLoaded
        {
            add { layoutLoaded += value; }
            remove { layoutLoaded -= value; }
        }

        #endregion

        #region persistence issues

        /// <summary>Resets the docking manager.</summary>
        public void Reset()
        {
            // Empties the manager: dockables of the primary site and the auto-hide strips are
            // collected and removed, the auto-hide strips are cleared, floating sites are torn
            // down, and all collected dockables are disposed.
            this.SuspendLayout();
            DockSite primarySite = this.PrimarySite as DockSite;
            if (primarySite != null)
            {
                DockableWindowCollection localDockables = primarySite.ManagedDockables;
                localDockables.AddRange(this.GetManagedDockables(DockState.AutoHide));
                // The first entry is removed from the site, moved to managedDockables and then
                // dropped, so the loop runs until the collection is empty.
                while (localDockables.Count > 0)
                {
                    primarySite.Remove(localDockables[0]);
                    managedDockables.Add(localDockables[0]);
                    localDockables.RemoveAt(0);
                }
            }
            AutoHideClear();
            // As in LoadFromXmlCore, disposing the FloatContainer must take the site out of
            // dockingSites; a site with no FloatContainer parent is disposed and removed here.
            while (this.dockingSites.Count > 1)
            { 
                DockSite docSite = this.dockingSites[1] as DockSite;
                if (docSite != null)
                {
                    FloatContainer parent = docSite.Parent as FloatContainer;

                    if (parent != null)
                    {
                        parent.Dispose();
                    }
                    else
                    {
                        docSite.Dispose();
                        dockingSites.RemoveAt(1);
                    }
                }
            }
            // Disposing from the end means RemoveAt never shifts the entries still to be visited.
            // Every entry is cast to IDisposable.
            for (int i = managedDockables.Count - 1; i >= 0; i--)
            {
                IDockable dockable = managedDockables[i];
                managedDockables.RemoveAt(i);
                ((IDisposable) dockable).Dispose();
            }
            this.ResumeLayout();
           
        }

        /// <summary>Saves layout to xml document.</summary>
        /// <param name="fileName">The file to save to.</param>
        public void SaveXML(string fileName)
        {
            // The file is written as UTF-8 and LayoutSaved is raised only after the writer has
            // been closed.
            XmlTextWriter writer = new XmlTextWriter(fileName, Encoding.UTF8);
            XmlDockingManager xmlManager = new XmlDockingManager(this);
	       XmlDockingManagerSerializer serializer = new XmlDockingManagerSerializer();
            serializer.Serialize(writer, xmlManager);
            writer.Close();

            OnLayoutSaved();
        }

        /// <summary>Loads layout from xml document.</summary>
        /// <param name="fileName">The file to load from.</param>
        public void LoadXML(string fileName)
        {
            // Start time for the elapsed time of the load, written to the console in milliseconds
            // at the end.
            long time = DateTime.Now.Ticks;
            XmlTextReader reader = new XmlTextReader(fileName);
            // With no resolver, the reader does not fetch external DTDs or entities referenced by
            // the file.
            reader.XmlResolver = null;
		
		XmlDockingManagerSerializer serializer = new XmlDockingManagerSerializer();
            XmlDockingManager xmlManager;
            // The reader is closed even when deserialization throws, so the file is not left open.
            try
            {
                xmlManager = serializer.Deserialize(reader) as XmlDockingManager;
            }
            finally
            {
                reader.Close();
            }
            // before the events stop
            CheckLayout(xmlManager);
       	// Tab events are suppressed while the sites are rebuilt and while LayoutLoaded handlers
       	// run.
       	ProcessEvents = false;

            this.LoadFromXmlCore(xmlManager);
            this.OnLayoutLoaded();

            ProcessEvents = true;
            TimeSpan ts = new TimeSpan( DateTime.Now.Ticks - time);
            Console.WriteLine(ts.TotalMilliseconds);
        }


        [Browsable(false)]
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string LayoutTree
        {
            // Reads always serialize the current layout; the setter only stores text for EndInit,
            // so a value written now is not read back until initialization completes.
            get
            {
                return this.GetTreeXml();
            }
            set
            {
                this.layoutTree = value;
            }
        }

        /// <summary>
        /// Content serialization lets the designer write out the primary site's own properties.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public DockSite PrimarySiteComponent
        {
            get
            {
                return this.DockingSite;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DockLayout
        {
            // Unlike LayoutTree, the setter loads the layout immediately, and it throws for XML
            // that is not a saved layout.
            get
            {
                return this.GetTreeXml();
            }
            set
            {
                this.SetTreeXml(value);
            }
        }

        [Browsable(true)]
        [DefaultValue("")]
        [Category("StyleSheet")]
        [Description("Gets or sets theme name.")]
        [Editor("Telerik.WinControls.Docking.Design.DockThemeNameEditor, Telerik.WinControls.UI.Design, Version=2010.2.10.0713, Culture=neutral, PublicKeyToken=bf4391287131aaeb", typeof(UITypeEditor))]
        public string ThemeName
        {
            get { return themeName; }
            set
            {
                // Only direct child controls of each site that are RadControls receive the theme;
                // the auto-hide area and the drag manager get it as well.
                themeName = value;
                // applies ThemeName to each Control inside of each DockSite
                for (int i = 0; i < DockingSites.Count; i++)
                {
                    DockSite site = DockingSites[i] as DockSite;
                    if (site != null)
                    {
                        for (int j = 0; j < site.Controls.Count; j++)
                        {
                            RadControl ctrl = site.Controls[j] as RadControl;
                            if (ctrl != null)
                            {
                                ctrl.ThemeName = themeName;
                            }
                        }
                    }
                }
                AutoHideThemeName = themeName;
                ((DragDockManager)dragManager).ThemeName = themeName;
            }
        }

        [DefaultValue(false)]
        [Browsable(true)]
        [Category("Layout")]
        [Description("Determines if the splitters can move.")]
        public bool FixedSplitters
        {
            get { return fixedSplitters; }
            set { fixedSplitters = value; }
        }

        internal MdiController MdiControllerInternal
        {
            get
            {
                return mdiController;
            }
        }

        [Browsable(true)]
        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("Allows DockingManager to automatically take control of MDI child windows of parent form.")]
        public bool AutoDetectMdiChildForms
        {
            get { return autoDetectMdiChildForms; }
            set {
                // The controller is created or disposed only when the value actually changes, so
                // setting the same value twice creates nothing new.
                if (value != autoDetectMdiChildForms)
                {
                    autoDetectMdiChildForms = value;
                    if (value)
                    {
                        this.mdiController = new MdiController(this);
                    }
                    else
                    {
                        if (this.mdiController != null)
                        {
                            this.mdiController.Dispose();
                            this.mdiController = null;
                        }
                    }
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Form[] MdiChildren
        {
            // Lists the MDI child forms hosted by DocumentPane documents in document order; with
            // no controller the result is an empty array.
            get
            {
                if (this.mdiController != null)
                {
                    List<Form> children = new List<Form>();
                    for (int i = 0; i < Documents.Count; i++)
                    {
                        if (Documents[i] is DocumentPane && ((DocumentPane)Documents[i]).MdiChildInternal != null)
                        {
                            children.Add(((DocumentPane)Documents[i]).MdiChildInternal);
                        }
                    }
                    Form[] result = new Form[children.Count];
                    children.CopyTo(result, 0);
                    return result;
                }
                else
                    return new Form[] { };
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Form ActiveMdiChild
        {
            // Reads the active MDI child of the containing form, so it requires the control to be
            // on a form.
            get
            {
                Form form = FindForm();
                return form.ActiveMdiChild;
            }
        }

        /// <summary>
        /// Activates the first document pane that hosts the form; a null form or a form hosted by
        /// no pane leaves everything unchanged.
        /// </summary>
        public void ActivateMdiChild(Form form)
        {
            if (form == null)
                return;

            for (int i = 0; i < Documents.Count; i++)
            {
                if (Documents[i] is DocumentPane && ((DocumentPane)Documents[i]).MdiChildInternal == form)
                {
                    ((DocumentPane)Documents[i]).Activate();
                    return;
                }
            }
        }

        #region MdiChild program interface

        /// <summary>
        /// Key into the Events list for MdiChildActivate; created by the static constructor.
        /// </summary>
        private static readonly Object EVENT_MDI_CHILD_ACTIVATE;

        protected virtual void OnMdiChildActivate(EventArgs e)
        {
            EventHandler handler = this.Events[EVENT_MDI_CHILD_ACTIVATE] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// The sender must be a Form; it receives focus before subscribers are notified.
        /// </summary>
        internal new void OnMdiChildActivateInternal(object sender, EventArgs e)
        {
            ((Form)sender).Focus();
            OnMdiChildActivate(e);
        }

        public event EventHandler MdiChildActivate
        {
            add { Events.AddHandler(EVENT_MDI_CHILD_ACTIVATE, value); }
            remove { Events.RemoveHandler(EVENT_MDI_CHILD_ACTIVATE, value); }
        }

        #endregion

        /// <summary>
        /// Gets the current context menu localization settings. The object is used to enable people to have multilingual context menus.
        ///</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ContextMenuLocalizationSettings LocalizationSettings
        {
            // The same settings object for the manager's lifetime; designer serialization writes
            // its contents rather than replacing it.
            get { return this.contextMenuSettings; }
        }

        #endregion


    }
}
