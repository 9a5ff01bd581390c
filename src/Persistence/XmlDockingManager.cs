using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Telerik.WinControls.Docking.Persistence
{
    /// <summary>
    /// The saved form of a DockingManager's layout: the tree of every docking site, the primary first.
    /// </summary>
    public class XmlDockingManager
    {
        /// <summary>
        /// Each site is written as a sibling &lt;Site&gt; element with no wrapping list element.
        /// </summary>
        [XmlElement("Site")]
        public List<XmlDockSite> Sites = new List<XmlDockSite>();

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor.
        /// </summary>
        public XmlDockingManager()
        {
        }

        /// <summary>
        /// Captures the layout of the manager's sites.
        /// </summary>
        public XmlDockingManager(DockingManager manager)
        {
            // Only DockSite instances are saved; other IDockingSite implementations are left out
            // of the layout.
            foreach (IDockingSite site in manager.DockingSites)
            {
                DockSite dockSite = site as DockSite;
                if (dockSite != null)
                {
                    this.Sites.Add(new XmlDockSite(dockSite));
                }
            }
        }

        /// <summary>
        /// Rebuilds the saved sites around the manager's windows; the primary site comes first.
        /// </summary>
        /// <param name="manager">The manager whose windows the sites hold.</param>
        /// <param name="designerHost">The designer host creating missing windows at design time, or null.</param>
        public List<IDockingSite> Deserialize(DockingManager manager, IDesignerHost designerHost)
        {
            // the manager clears its list of sites before loading: keep its primary site listed
            if (!manager.DockingSites.Contains(manager.PrimarySite))
            {
                // Index 0 keeps the primary site first, in line with the order the sites are saved
                // in.
                manager.DockingSites.Insert(0, manager.PrimarySite);
            }

            // Windows are keyed by ID. A later entry with the same ID replaces an earlier one, so
            // controls on the primary site win over managed dockables.
            Dictionary<Guid, IDockable> dockables = new Dictionary<Guid, IDockable>();
            foreach (IDockable dockable in manager.GetManagedDockables())
            {
                dockables[dockable.ID] = dockable;
            }
            foreach (Control control in ((Control)manager.PrimarySite).Controls)
            {
                // the windows of the floating sites closed for the load wait there
                IDockable dockable = control as IDockable;
                if (dockable != null)
                {
                    dockables[dockable.ID] = dockable;
                }
            }

            List<IDockingSite> sites = new List<IDockingSite>();
            foreach (XmlDockSite xmlSite in this.Sites)
            {
                // Every saved site, the first included, gets a new DockSite.
                DockSite site = new DockSite();
                site.RootNode = xmlSite.Root.CreateNode(dockables, designerHost);
                site.Location = new Point(xmlSite.X, xmlSite.Y);
                site.Hashtable["Visible"] = xmlSite.Visible;

                // the manager sizes a floating container by its first window's float size
                DockableWindowCollection windows = site.ManagedDockables;
                // sites.Count > 0 skips the first saved site, the primary one. Only a DockWindow
                // placed first receives the saved size, e.g. 300x200 stored becomes a
                // PreferredFloatSize of 300x200.
                if (sites.Count > 0 && windows.Count > 0 && windows[0] is DockWindow)
                {
                    ((DockWindow)windows[0]).PreferredFloatSize = new Size(xmlSite.Width, xmlSite.Height);
                }
                sites.Add(site);
            }

            return sites;
        }
    }

    /// <summary>
    /// A saved docking site: its tree, and for a floating one the bounds and visibility of its form.
    /// </summary>
    public class XmlDockSite
    {
        [XmlAttribute]
        public int X;
        [XmlAttribute]
        public int Y;
        [XmlAttribute]
        public int Width;
        [XmlAttribute]
        public int Height;
        [XmlAttribute]
        public bool Visible;
        public XmlDockNode Root;

        public XmlDockSite()
        {
        }

        public XmlDockSite(DockSite site)
        {
            // Bounds and visibility stay at their defaults when the host is not a Form.
            this.Root = new XmlDockNode(site.RootNode);
            Form form = site.Host as Form;
            if (form != null)
            {
                this.X = form.Left;
                this.Y = form.Top;
                this.Width = form.Width;
                this.Height = form.Height;
                this.Visible = form.Visible;
            }
        }
    }

    /// <summary>
    /// A saved node of a site's tree: the split of an inner node, or the windows of a leaf.
    /// </summary>
    public class XmlDockNode
    {
        [XmlAttribute]
        public Orientation Orientation;
        [XmlAttribute]
        public int Width;
        [XmlAttribute]
        public int Height;
        [XmlAttribute]
        public DockState DockState;
        [XmlAttribute]
        public DockPosition HidePosition;
        [XmlAttribute]
        public Guid Active;
        [XmlElement("Window")]
        public List<XmlDockWindow> Windows = new List<XmlDockWindow>();
        public XmlDockNode Left;
        public XmlDockNode Right;

        public XmlDockNode()
        {
        }

        /// <summary>
        /// Recurses over both children, so the saved tree has the same shape as the live one.
        /// </summary>
        public XmlDockNode(BinaryNode<LayoutList> node)
        {
            LayoutList list = node.Value;
            this.Orientation = list.Orientation;
            // a node laid out keeps the size it shows, one not shown the size it would like
            Size size = list.BuildList && !list.Bounds.IsEmpty ? list.Bounds.Size : list.PreferredDockSize;
            this.Width = size.Width;
            this.Height = size.Height;
            this.DockState = list.DockState;
            this.HidePosition = list.HidePosition;
            // Active keeps its default value when the list has no active element.
            if (list.ActiveElement != null)
            {
                this.Active = list.ActiveElement.ID;
            }

            // Windows are saved in list order, and CreateNode adds them back in that order.
            foreach (IDockable dockable in list)
            {
                XmlDockWindow window = new XmlDockWindow();
                window.ID = dockable.ID;
                window.Type = dockable.DockType;
                window.Text = dockable.Text;
                window.DockState = dockable.DockState;
                window.DockPosition = dockable.DockPosition;
                this.Windows.Add(window);
            }

            if (node.Left != null)
            {
                this.Left = new XmlDockNode(node.Left);
            }
            if (node.Right != null)
            {
                this.Right = new XmlDockNode(node.Right);
            }
        }

        /// <summary>
        /// Builds the node again around the manager's windows, creating those the manager does not hold.
        /// </summary>
        public BinaryNode<LayoutList> CreateNode(Dictionary<Guid, IDockable> dockables, IDesignerHost designerHost)
        {
            LayoutList list = new LayoutList();
            list.Orientation = this.Orientation;
            list.PreferredDockSize = new Size(this.Width, this.Height);
            list.DockState = this.DockState;
            list.HidePosition = this.HidePosition;

            foreach (XmlDockWindow window in this.Windows)
            {
                IDockable dockable;
                // IDs not found get a new window. That window is added to the dictionary, so a
                // later node naming the same ID reuses it instead of creating another.
                if (!dockables.TryGetValue(window.ID, out dockable))
                {
                    // Documents become DocumentPane; every other type becomes DockPanel.
                    Type type = window.Type == DockType.Document ? typeof(DocumentPane) : typeof(DockPanel);
                    // Through the designer host the new window is created as a designer component.
                    // The cast requires both types to be DockWindow.
                    DockWindow created = (DockWindow)(designerHost != null ? designerHost.CreateComponent(type) : Activator.CreateInstance(type));
                    created.ID = window.ID;
                    created.Text = window.Text;
                    dockable = created;
                    dockables[window.ID] = created;
                }

                ISupportDockingInternal support = dockable as ISupportDockingInternal;
                if (support != null)
                {
                    // Only windows taking ISupportDockingInternal get the saved state; every
                    // window still gets its saved position.
                    support.SetState(window.DockState);
                }
                dockable.DockPosition = window.DockPosition;
                list.Add(dockable);
                // When no saved window matches Active, the list is left without an active element.
                if (window.ID == this.Active)
                {
                    list.ActiveElement = dockable;
                }
            }

            BinaryNode<LayoutList> node = new BinaryNode<LayoutList>(list);
            if (this.Left != null)
            {
                // The left subtree is built before the right, so windows it creates are already in
                // the dictionary for the right.
                node.Left = this.Left.CreateNode(dockables, designerHost);
            }
            if (this.Right != null)
            {
                node.Right = this.Right.CreateNode(dockables, designerHost);
            }

            return node;
        }
    }

    /// <summary>
    /// A saved window: its ID, type, text, state and position.
    /// </summary>
    public class XmlDockWindow
    {
        [XmlAttribute]
        public Guid ID;
        [XmlAttribute]
        public DockType Type;
        [XmlAttribute]
        public string Text;
        [XmlAttribute]
        public DockState DockState;
        [XmlAttribute]
        public DockPosition DockPosition;
    }
}
