// Stand-in for Telerik's presentation framework (Telerik.WinControls), not the real one.
// A plain tab strip: one row of tabs along the side TabsPosition names, no scrolling, no overflow button.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Docking.Enumerations;
using Telerik.WinControls.Layouts;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    public enum TabPositions
    {
        Left,
        Top,
        Right,
        Bottom
    }

    public delegate void TabEventHandler(object sender, TabEventArgs args);

    public delegate void TabCancelEventHandler(object sender, TabCancelEventArgs args);

    public class TabEventArgs : EventArgs
    {
        private TabItem tabItem;

        public TabEventArgs(TabItem tabItem)
        {
            this.tabItem = tabItem;
        }

        public TabItem TabItem
        {
            get
            {
                return this.tabItem;
            }
        }
    }

    public class TabCancelEventArgs : CancelEventArgs
    {
        private TabItem tabItem;

        public TabCancelEventArgs(TabItem tabItem)
        {
            this.tabItem = tabItem;
        }

        public TabItem TabItem
        {
            get
            {
                return this.tabItem;
            }
        }
    }

    /// <summary>
    /// A tab: an image and a text side by side (TextImageRelation), on a plain background that is lighter
    /// when the tab is selected or under the pointer.
    /// </summary>
    public class TabItem : RadItem
    {
        private const int IMAGE_TEXT_GAP = 3;
        private const int FIT_IMAGE_SIZE = 16;

        private ImagePrimitive imagePrimitive;
        private TextPrimitive textPrimitive;

        public TabItem()
            : this(string.Empty)
        {
        }

        public TabItem(string text)
        {
            this.Text = text;
            this.Padding = new Padding(6, 3, 6, 3);
            this.TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        public ImagePrimitive ImagePrimitive
        {
            get
            {
                return this.imagePrimitive;
            }
        }

        public TextPrimitive TextPrimitive
        {
            get
            {
                return this.textPrimitive;
            }
        }

        internal RadTabStripElement TabStrip
        {
            get
            {
                for (RadElement element = this.Parent; element != null; element = element.Parent)
                {
                    RadTabStripElement tabStrip = element as RadTabStripElement;
                    if (tabStrip != null)
                    {
                        return tabStrip;
                    }
                }

                return null;
            }
        }

        internal bool IsSelected
        {
            get
            {
                RadTabStripElement tabStrip = this.TabStrip;
                return tabStrip != null && tabStrip.SelectedTab == this;
            }
        }

        protected override void CreateChildElements()
        {
            base.CreateChildElements();

            this.imagePrimitive = new ImagePrimitive();
            this.imagePrimitive.Image = this.Image;
            this.Children.Add(this.imagePrimitive);

            this.textPrimitive = new TextPrimitive();
            this.textPrimitive.Text = this.Text;
            this.textPrimitive.Alignment = ContentAlignment.MiddleLeft;
            this.Children.Add(this.textPrimitive);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (this.textPrimitive != null)
            {
                this.textPrimitive.Text = this.Text;
            }

            base.OnTextChanged(e);
        }

        internal override void OnImageChanged()
        {
            if (this.imagePrimitive != null)
            {
                this.imagePrimitive.Image = this.Image;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            RadTabStripElement tabStrip = this.TabStrip;
            if (tabStrip != null)
            {
                tabStrip.OnTabMouseDown(this, e);
            }
        }

        /// <summary>
        /// True in a strip whose tabs run down its left or right side: the tab is then drawn turned a quarter.
        /// </summary>
        private bool IsVertical
        {
            get
            {
                RadTabStripElement tabStrip = this.TabStrip;
                return tabStrip != null &&
                    (tabStrip.TabsPosition == TabPositions.Left || tabStrip.TabsPosition == TabPositions.Right);
            }
        }

        internal override void OnMouseOverChanged()
        {
            this.Invalidate();
            RadTabStripElement tabStrip = this.TabStrip;
            if (tabStrip != null)
            {
                tabStrip.OnTabHovered(new TabEventArgs(this));
            }
        }

        private Size GetImageSize(int contentHeight)
        {
            if (this.imagePrimitive == null || this.imagePrimitive.Image == null ||
                this.imagePrimitive.Visibility == ElementVisibility.Collapsed)
            {
                return Size.Empty;
            }

            Size size = this.imagePrimitive.Image.Size;
            if (this.imagePrimitive.ImageScaling == ImageScaling.SizeToFit && size.Width > 0 && size.Height > 0)
            {
                int side = contentHeight > 0 ? Math.Min(FIT_IMAGE_SIZE, contentHeight) : FIT_IMAGE_SIZE;
                float scale = Math.Min((float)side / size.Width, (float)side / size.Height);
                size = new Size((int)(size.Width * scale), (int)(size.Height * scale));
            }

            return size;
        }

        private Size GetTextSize(Size proposedSize)
        {
            if (this.textPrimitive == null || this.textPrimitive.Visibility == ElementVisibility.Collapsed)
            {
                return Size.Empty;
            }

            return this.textPrimitive.GetPreferredSize(proposedSize);
        }

        /// <summary>
        /// Measured with the whole text, even when the text primitive has been given a smaller fixed size:
        /// the tab layout does the shrinking.
        /// </summary>
        public override Size GetPreferredSizeCore(Size proposedSize)
        {
            Size text = Size.Empty;
            if (this.textPrimitive != null && this.textPrimitive.Visibility != ElementVisibility.Collapsed)
            {
                text = Size.Ceiling(this.textPrimitive.GetTextSize());
                text = new Size(text.Width + this.textPrimitive.Padding.Horizontal, text.Height + this.textPrimitive.Padding.Vertical);
            }

            Size image = this.GetImageSize(text.Height);
            int gap = image.Width > 0 && text.Width > 0 ? IMAGE_TEXT_GAP : 0;
            Size size = new Size(
                text.Width + gap + image.Width + this.Padding.Horizontal,
                Math.Max(text.Height, image.Height) + this.Padding.Vertical);
            return this.IsVertical ? new Size(size.Height, size.Width) : size;
        }

        public override void PerformLayoutCore(RadElement affectedElement)
        {
            if (this.textPrimitive == null)
            {
                return;
            }

            if (this.IsVertical)
            {
                // painted turned by PaintSelf
                this.imagePrimitive.SetBoundsCore(Rectangle.Empty);
                this.textPrimitive.SetBoundsCore(Rectangle.Empty);
                return;
            }

            Rectangle client = this.ClientRectangle;
            Size image = this.GetImageSize(client.Height);
            Size text = this.GetTextSize(client.Size);
            int gap = image.Width > 0 && text.Width > 0 ? IMAGE_TEXT_GAP : 0;
            int textWidth = Math.Max(0, Math.Min(text.Width, client.Width - image.Width - gap));
            int textHeight = Math.Min(text.Height, client.Height);
            int textTop = client.Y + (client.Height - textHeight) / 2;
            int imageTop = client.Y + (client.Height - image.Height) / 2;

            if (this.TextImageRelation == TextImageRelation.TextBeforeImage)
            {
                this.textPrimitive.SetBoundsCore(new Rectangle(client.X, textTop, textWidth, textHeight));
                this.imagePrimitive.SetBoundsCore(new Rectangle(client.X + textWidth + gap, imageTop, image.Width, image.Height));
            }
            else
            {
                this.imagePrimitive.SetBoundsCore(new Rectangle(client.X, imageTop, image.Width, image.Height));
                this.textPrimitive.SetBoundsCore(new Rectangle(client.X + image.Width + gap, textTop, textWidth, textHeight));
            }
        }

        protected override void PaintSelf(Graphics graphics)
        {
            Rectangle rect = new Rectangle(Point.Empty, this.Size);
            Color back = this.IsSelected ? SystemColors.Window :
                (this.IsMouseOver ? SystemColors.ControlLightLight : SystemColors.Control);
            using (SolidBrush brush = new SolidBrush(back))
            {
                graphics.FillRectangle(brush, rect);
            }

            using (Pen pen = new Pen(SystemColors.ControlDark))
            {
                graphics.DrawRectangle(pen, 0, 0, rect.Width - 1, rect.Height - 1);
            }

            if (this.IsVertical)
            {
                this.PaintTurned(graphics);
            }
        }

        /// <summary>
        /// Draws the image and the text running down the tab.
        /// </summary>
        private void PaintTurned(Graphics graphics)
        {
            System.Drawing.Drawing2D.GraphicsState state = graphics.Save();
            graphics.TranslateTransform(this.Size.Width, 0);
            graphics.RotateTransform(90f);

            Rectangle client = new Rectangle(
                this.Padding.Left,
                this.Padding.Top,
                Math.Max(0, this.Size.Height - this.Padding.Horizontal),
                Math.Max(0, this.Size.Width - this.Padding.Vertical));
            Size image = this.GetImageSize(client.Height);
            int left = client.X;
            if (image.Width > 0 && this.imagePrimitive.Image != null)
            {
                graphics.DrawImage(this.imagePrimitive.Image,
                    new Rectangle(left, client.Y + (client.Height - image.Height) / 2, image.Width, image.Height));
                left += image.Width + IMAGE_TEXT_GAP;
            }

            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            using (SolidBrush brush = new SolidBrush(this.ForeColor))
            {
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                graphics.DrawString(this.Text, this.Font, brush,
                    new RectangleF(left, client.Y, Math.Max(0, client.Right - left), client.Height), format);
            }

            graphics.Restore(state);
        }
    }

    /// <summary>
    /// The scroll buttons of a tab strip; the stand-in never scrolls, so they stay hidden.
    /// </summary>
    internal class TabScrollingManager
    {
        public RadElement leftButton = CreateButton();
        public RadElement rightButton = CreateButton();
        public RadElement upButton = CreateButton();
        public RadElement downButton = CreateButton();

        private static RadElement CreateButton()
        {
            RadElement button = new RadElement();
            button.Visibility = ElementVisibility.Hidden;
            return button;
        }
    }

    /// <summary>
    /// Lays a tab strip out: the tabs in one row (a column for Left and Right) on the TabsPosition side, the
    /// head fill over the rest of that row and the tab content over the remaining room. With ShrinkMode (or
    /// the strip's FitToAvailableWidth) the tabs are narrowed to fit.
    /// </summary>
    public class TabLayoutPanel : LayoutPanel
    {
        private const int MIN_TAB_LENGTH = 24;

        private RadTabStripElement tabStrip;
        private bool shrinkMode;
        private int scrollItemsOffset;

        internal TabLayoutPanel(RadTabStripElement tabStrip)
        {
            this.tabStrip = tabStrip;
        }

        public bool ShrinkMode
        {
            get
            {
                return this.shrinkMode;
            }
            set
            {
                this.shrinkMode = value;
                this.InvalidateLayout();
            }
        }

        public int ScrollItemsOffset
        {
            get
            {
                return this.scrollItemsOffset;
            }
            set
            {
                this.scrollItemsOffset = value;
                this.InvalidateLayout();
            }
        }

        private bool IsVertical
        {
            get
            {
                return this.tabStrip.TabsPosition == TabPositions.Left || this.tabStrip.TabsPosition == TabPositions.Right;
            }
        }

        private List<TabItem> GetVisibleTabs()
        {
            List<TabItem> tabs = new List<TabItem>();
            foreach (RadElement child in this.Children)
            {
                TabItem tab = child as TabItem;
                if (tab != null && tab.Visibility != ElementVisibility.Collapsed)
                {
                    tabs.Add(tab);
                }
            }

            return tabs;
        }

        private int MeasureTabs(List<TabItem> tabs, List<Size> sizes, Size proposedSize)
        {
            bool vertical = this.IsVertical;
            int thickness = this.Font.Height + 8;
            foreach (TabItem tab in tabs)
            {
                Size size = tab.GetPreferredSize(proposedSize);
                sizes.Add(size);
                thickness = Math.Max(thickness, vertical ? size.Width + tab.Margin.Horizontal : size.Height + tab.Margin.Vertical);
            }

            return thickness;
        }

        public override void PerformLayoutCore(RadElement affectedElement)
        {
            Rectangle client = this.ClientRectangle;
            bool vertical = this.IsVertical;
            List<TabItem> tabs = this.GetVisibleTabs();
            List<Size> sizes = new List<Size>();
            int thickness = this.MeasureTabs(tabs, sizes, client.Size);

            int[] lengths = new int[tabs.Count];
            int total = 0;
            int margins = 0;
            for (int i = 0; i < tabs.Count; i++)
            {
                lengths[i] = vertical ? sizes[i].Height : sizes[i].Width;
                total += lengths[i];
                margins += vertical ? tabs[i].Margin.Vertical : tabs[i].Margin.Horizontal;
            }

            int start = this.tabStrip.ItemsOffset - this.scrollItemsOffset;
            int room = (vertical ? client.Height : client.Width) - this.tabStrip.ItemsOffset - margins;
            if ((this.shrinkMode || this.tabStrip.FitToAvailableWidth) && total > room && total > 0)
            {
                for (int i = 0; i < lengths.Length; i++)
                {
                    lengths[i] = Math.Max(MIN_TAB_LENGTH, (int)((long)lengths[i] * Math.Max(0, room) / total));
                }
            }

            Rectangle row;
            Rectangle content;
            switch (this.tabStrip.TabsPosition)
            {
                case TabPositions.Bottom:
                    row = new Rectangle(client.X, client.Bottom - thickness, client.Width, thickness);
                    content = new Rectangle(client.X, client.Y, client.Width, client.Height - thickness);
                    break;
                case TabPositions.Left:
                    row = new Rectangle(client.X, client.Y, thickness, client.Height);
                    content = new Rectangle(client.X + thickness, client.Y, client.Width - thickness, client.Height);
                    break;
                case TabPositions.Right:
                    row = new Rectangle(client.Right - thickness, client.Y, thickness, client.Height);
                    content = new Rectangle(client.X, client.Y, client.Width - thickness, client.Height);
                    break;
                default:
                    row = new Rectangle(client.X, client.Y, client.Width, thickness);
                    content = new Rectangle(client.X, client.Y + thickness, client.Width, client.Height - thickness);
                    break;
            }

            int offset = start;
            for (int i = 0; i < tabs.Count; i++)
            {
                Padding margin = tabs[i].Margin;
                if (vertical)
                {
                    tabs[i].SetBoundsCore(new Rectangle(row.X + margin.Left, row.Y + offset + margin.Top, thickness - margin.Horizontal, lengths[i]));
                    offset += lengths[i] + margin.Vertical;
                }
                else
                {
                    tabs[i].SetBoundsCore(new Rectangle(row.X + offset + margin.Left, row.Y + margin.Top, lengths[i], thickness - margin.Vertical));
                    offset += lengths[i] + margin.Horizontal;
                }
            }

            offset = Math.Max(0, offset);
            RadElement headFill = this.tabStrip.TabStripHeadFill;
            if (headFill.Parent == this)
            {
                headFill.SetBoundsCore(vertical
                    ? new Rectangle(row.X, row.Y + offset, thickness, Math.Max(0, row.Height - offset))
                    : new Rectangle(row.X + offset, row.Y, Math.Max(0, row.Width - offset), thickness));
            }

            RadElement tabContent = this.tabStrip.TabContent;
            if (tabContent.Parent == this)
            {
                tabContent.SetBoundsCore(content);
            }
        }

        public override Size GetPreferredSizeCore(Size proposedSize)
        {
            bool vertical = this.IsVertical;
            List<TabItem> tabs = this.GetVisibleTabs();
            List<Size> sizes = new List<Size>();
            int thickness = this.MeasureTabs(tabs, sizes, proposedSize);
            int length = this.tabStrip.ItemsOffset;
            for (int i = 0; i < tabs.Count; i++)
            {
                length += vertical ? sizes[i].Height + tabs[i].Margin.Vertical : sizes[i].Width + tabs[i].Margin.Horizontal;
            }

            Size contentSize = Size.Empty;
            RadElement tabContent = this.tabStrip.TabContent;
            if (tabContent.Parent == this && tabContent.Visibility != ElementVisibility.Collapsed)
            {
                contentSize = tabContent.GetPreferredSize(proposedSize);
            }

            Size size = vertical
                ? new Size(thickness + contentSize.Width, Math.Max(length, contentSize.Height))
                : new Size(Math.Max(length, contentSize.Width), thickness + contentSize.Height);
            return new Size(size.Width + this.Padding.Horizontal, size.Height + this.Padding.Vertical);
        }
    }

    /// <summary>
    /// A tab strip. Pressing a tab selects it (TabSelecting, which may cancel, then TabSelected); pressing it
    /// with the left button also raises TabClicked; the pointer entering or leaving a tab raises TabHovered;
    /// holding the left button on a tab and moving sets IsDragging until the button is released.
    /// </summary>
    public class RadTabStripElement : RadItem
    {
        private TabLayoutPanel tabLayout;
        private FillPrimitive tabContent;
        private FillPrimitive tabStripHeadFill;
        internal TabScrollingManager scrollingManager;
        private RadItemCollection items;
        private TabItem selectedTab;
        private TabPositions tabsPosition = TabPositions.Top;
        private bool showOverFlowButton = true;
        private bool allowDragDrop;
        private bool allowDragingInDocking;
        private bool isUsedInDocking;
        private bool fitToAvailableWidth;
        private int itemsOffset;
        private bool isDragging;
        private TabItem pressedTab;
        private Point pressedLocation;

        public RadTabStripElement()
        {
            this.items = new RadItemCollection();
            this.items.ItemsChanged += new ItemChangedDelegate(this.items_ItemsChanged);
            this.tabLayout = new TabLayoutPanel(this);
            this.tabContent = new FillPrimitive();
            this.tabStripHeadFill = new FillPrimitive();
            this.scrollingManager = new TabScrollingManager();
        }

        public event TabEventHandler TabClicked;

        public event TabEventHandler TabHovered;

        public event TabEventHandler TabSelected;

        public event TabCancelEventHandler TabSelecting;

        #region Properties

        public RadItemCollection Items
        {
            get
            {
                return this.items;
            }
        }

        public TabLayoutPanel TabLayout
        {
            get
            {
                return this.tabLayout;
            }
        }

        public FillPrimitive TabContent
        {
            get
            {
                return this.tabContent;
            }
        }

        public FillPrimitive TabStripHeadFill
        {
            get
            {
                return this.tabStripHeadFill;
            }
        }

        /// <summary>
        /// Setting a tab raises TabSelecting (which may cancel) and then TabSelected; setting null raises nothing.
        /// </summary>
        public TabItem SelectedTab
        {
            get
            {
                return this.selectedTab;
            }
            set
            {
                if (this.selectedTab == value)
                {
                    return;
                }

                if (value != null)
                {
                    TabCancelEventArgs args = new TabCancelEventArgs(value);
                    this.OnTabSelecting(args);
                    if (args.Cancel)
                    {
                        return;
                    }
                }

                this.selectedTab = value;
                this.Invalidate();

                if (value != null)
                {
                    this.OnTabSelected(new TabEventArgs(value));
                }
            }
        }

        public TabPositions TabsPosition
        {
            get
            {
                return this.tabsPosition;
            }
            set
            {
                this.tabsPosition = value;
                this.InvalidateLayout();
            }
        }

        /// <summary>
        /// The value is only stored and nothing here reads it, so no overflow button is ever drawn,
        /// whereas Telerik's tab strip uses this setting to show or hide its overflow button.
        /// </summary>
        public bool ShowOverFlowButton
        {
            get
            {
                return this.showOverFlowButton;
            }
            set
            {
                this.showOverFlowButton = value;
            }
        }

        /// <summary>
        /// The value is only stored and no tab is ever moved by dragging, whereas in Telerik's tab
        /// strip this setting lets the user drag tabs to reorder them.
        /// </summary>
        public bool AllowDragDrop
        {
            get
            {
                return this.allowDragDrop;
            }
            set
            {
                this.allowDragDrop = value;
            }
        }

        public bool AllowDragingInDocking
        {
            get
            {
                return this.allowDragingInDocking;
            }
            set
            {
                this.allowDragingInDocking = value;
            }
        }

        public bool IsUsedInDocking
        {
            get
            {
                return this.isUsedInDocking;
            }
            set
            {
                this.isUsedInDocking = value;
            }
        }

        /// <summary>
        /// True while the left button, pressed on a tab, is held and the pointer has moved.
        /// </summary>
        public bool IsDragging
        {
            get
            {
                return this.isDragging;
            }
        }

        /// <summary>
        /// Room left before the first tab.
        /// </summary>
        public int ItemsOffset
        {
            get
            {
                return this.itemsOffset;
            }
            set
            {
                this.itemsOffset = value;
                this.InvalidateLayout();
            }
        }

        public bool FitToAvailableWidth
        {
            get
            {
                return this.fitToAvailableWidth;
            }
            set
            {
                this.fitToAvailableWidth = value;
                this.InvalidateLayout();
            }
        }

        public bool ShrinkMode
        {
            get
            {
                return this.tabLayout.ShrinkMode;
            }
            set
            {
                this.tabLayout.ShrinkMode = value;
            }
        }

        #endregion

        protected override void CreateChildElements()
        {
            base.CreateChildElements();
            this.InitTabLayout();
        }

        /// <summary>
        /// Puts the tab layout in the strip and the tabs, the content and the head fill in the tab layout.
        /// </summary>
        internal virtual void InitTabLayout()
        {
            this.Children.Add(this.TabLayout);
            this.Items.Owner = this.TabLayout;
            this.TabLayout.Children.Add(this.TabContent);
            this.TabLayout.Children.Add(this.TabStripHeadFill);
        }

        private void items_ItemsChanged(RadItemCollection changed, RadItem target, ItemsChangeOperation operation)
        {
            if (this.selectedTab != null && !this.items.Contains(this.selectedTab))
            {
                this.selectedTab = null;
            }

            if (this.pressedTab != null && !this.items.Contains(this.pressedTab))
            {
                this.pressedTab = null;
                this.isDragging = false;
            }

            this.InvalidateLayout();
        }

        private TabItem GetTabAt(Point controlLocation)
        {
            foreach (RadItem item in this.items)
            {
                TabItem tab = item as TabItem;
                if (tab == null || tab.Visibility != ElementVisibility.Visible)
                {
                    continue;
                }

                if (new Rectangle(tab.LocationToControl(), tab.Size).Contains(controlLocation))
                {
                    return tab;
                }
            }

            return null;
        }

        #region Mouse

        /// <summary>
        /// Called by a tab when pressed: any button selects it, the left button also raises TabClicked.
        /// </summary>
        internal void OnTabMouseDown(TabItem tab, MouseEventArgs e)
        {
            if (!tab.IsEnabledInTree)
            {
                return;
            }

            this.SelectedTab = tab;
            if (e.Button == MouseButtons.Left)
            {
                this.OnTabClicked(new TabEventArgs(tab));
            }
        }

        /// <summary>
        /// Starts watching for a drag when the left button is pressed on a tab.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            this.isDragging = false;
            this.pressedTab = null;
            if (e.Button == MouseButtons.Left)
            {
                this.pressedTab = this.GetTabAt(e.Location);
                this.pressedLocation = e.Location;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (this.pressedTab != null && !this.isDragging && (e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                Size dragSize = SystemInformation.DragSize;
                if (Math.Abs(e.X - this.pressedLocation.X) >= dragSize.Width ||
                    Math.Abs(e.Y - this.pressedLocation.Y) >= dragSize.Height)
                {
                    this.isDragging = true;
                }
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.isDragging = false;
            this.pressedTab = null;
            base.OnMouseUp(e);
        }

        #endregion

        #region Event raising

        private void OnTabClicked(TabEventArgs args)
        {
            TabEventHandler handler = this.TabClicked;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        internal void OnTabHovered(TabEventArgs args)
        {
            TabEventHandler handler = this.TabHovered;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnTabSelected(TabEventArgs args)
        {
            TabEventHandler handler = this.TabSelected;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void OnTabSelecting(TabCancelEventArgs args)
        {
            TabCancelEventHandler handler = this.TabSelecting;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        #endregion
    }
}
