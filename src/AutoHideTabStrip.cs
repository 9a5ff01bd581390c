using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace Telerik.WinControls.Docking
{
    /// <summary>
    /// The strip of tabs on one side of a DockingManager showing its auto-hidden windows.
    /// </summary>
    [ToolboxItem(false)]
    public class AutoHideTabStrip : RadControl
    {
        /// <summary>
        /// Used as the width for Left and Right strips and as the height for Top and Bottom strips.
        /// </summary>
        private const int STRIP_THICKNESS = 25;

        private DockTabStripElement tabStripElement;
        private AutoHideTabGroupCollection tabGroups;

        /// <summary>
        /// tabStripElement is assigned only in CreateChildItems, and the switch below relies on
        /// that having run before this body.
        /// </summary>
        public AutoHideTabStrip(DockStyle dock)
        {
            this.tabGroups = new AutoHideTabGroupCollection(this);
            this.Dock = dock;
            // Hidden until the tab group collections add tab items.
            this.Visible = false;

            if (dock == DockStyle.Left || dock == DockStyle.Right)
            {
                this.Width = STRIP_THICKNESS;
            }
            else
            {
                this.Height = STRIP_THICKNESS;
            }

            // Any dock other than Left, Right or Top, including Fill and None, puts the tabs at
            // the bottom.
            switch (dock)
            {
                case DockStyle.Left:
                    this.tabStripElement.TabsPosition = TabPositions.Left;
                    break;
                case DockStyle.Right:
                    this.tabStripElement.TabsPosition = TabPositions.Right;
                    break;
                case DockStyle.Top:
                    this.tabStripElement.TabsPosition = TabPositions.Top;
                    break;
                default:
                    this.tabStripElement.TabsPosition = TabPositions.Bottom;
                    break;
            }
        }

        /// <summary>
        /// Gets the tab strip element showing the tabs.
        /// </summary>
        [Browsable(false)]
        public RadTabStripElement TabStripElement
        {
            get
            {
                return this.tabStripElement;
            }
        }

        /// <summary>
        /// Gets the tabs of the strip.
        /// </summary>
        [Browsable(false)]
        public RadItemCollection Items
        {
            get
            {
                return this.TabStripElement.Items;
            }
        }

        /// <summary>
        /// Gets the groups of auto-hidden windows shown on this strip.
        /// </summary>
        [Browsable(false)]
        public AutoHideTabGroupCollection TabGroups
        {
            get
            {
                return this.tabGroups;
            }
        }

        /// <summary>
        /// Gets or sets the selected tab.
        /// </summary>
        [Browsable(false)]
        public TabItem SelectedTab
        {
            get
            {
                return this.TabStripElement.SelectedTab as TabItem;
            }
            set
            {
                this.TabStripElement.SelectedTab = value;
            }
        }

        /// <summary>
        /// Gets whether a point, in the coordinates of this strip's parent, is over the visible strip.
        /// </summary>
        public bool HitTest(Point point)
        {
            // A hidden strip never reports a hit, even where its bounds contain the point.
            return this.Visible && this.Bounds.Contains(point);
        }

        protected override void CreateChildItems(RadElement parent)
        {
            this.tabStripElement = new DockTabStripElement();
            this.tabStripElement.AutoSizeMode = RadAutoSizeMode.FitToAvailableSize;
            // Only the tab headers are shown, because the content area is collapsed and the
            // overflow button is off.
            this.tabStripElement.TabContent.Visibility = ElementVisibility.Collapsed;
            this.tabStripElement.ShowOverFlowButton = false;
            parent.Children.Add(this.tabStripElement);
            base.CreateChildItems(parent);
        }
    }
}
