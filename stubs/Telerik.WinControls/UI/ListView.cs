// Stand-in for Telerik's presentation framework (Telerik.WinControls), not the real one.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public delegate void RadListViewEventHandler(object sender, RadListViewItem item);

    /// <summary>
    /// A line of a RadListViewElement: its text, highlighted when selected.
    /// </summary>
    public class RadListViewItem : RadItem
    {
        public RadListViewItem(string text, object tag)
        {
            this.Text = text;
            this.Tag = tag;
            this.Padding = new Padding(4, 2, 4, 2);
        }

        internal RadListViewElement List
        {
            get
            {
                return this.Parent as RadListViewElement;
            }
        }

        public override Size GetPreferredSizeCore(Size proposedSize)
        {
            Size text = string.IsNullOrEmpty(this.Text) ? new Size(0, this.Font.Height) : TextRenderer.MeasureText(this.Text, this.Font);
            return new Size(text.Width + this.Padding.Horizontal, text.Height + this.Padding.Vertical);
        }

        protected override void PaintSelf(Graphics graphics)
        {
            RadListViewElement list = this.List;
            bool selected = list != null && list.SelectedItem == this;
            Rectangle rect = new Rectangle(Point.Empty, this.Size);
            Color textColor = this.ForeColor;
            if (selected)
            {
                using (SolidBrush brush = new SolidBrush(SystemColors.Highlight))
                {
                    graphics.FillRectangle(brush, rect);
                }

                textColor = SystemColors.HighlightText;
            }

            Rectangle textRect = new Rectangle(this.Padding.Left, 0, Math.Max(0, rect.Width - this.Padding.Horizontal), rect.Height);
            TextRenderer.DrawText(graphics, this.Text, this.Font, textRect, textColor,
                Primitives.TextPrimitive.GetFormatFlags(ContentAlignment.MiddleLeft));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            RadListViewElement list = this.List;
            if (list != null && e.Button == MouseButtons.Left)
            {
                list.SelectedItem = this;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            RadListViewElement list = this.List;
            if (list != null)
            {
                list.OnItemClicked(this);
            }
        }
    }

    /// <summary>
    /// A list of RadListViewItems one under the other. Pressing an item selects it (ItemSelected); clicking it
    /// raises ItemClicked.
    /// </summary>
    public class RadListViewElement : RadItem
    {
        /// <summary>
        /// Here the items are RadItem elements that become this element's children and are all laid
        /// out at once, unlike Telerik's RadListViewElement, whose Items is a
        /// ListViewDataItemCollection of data items shown through virtualized visual items.
        /// </summary>
        private RadItemCollection items = new RadItemCollection();
        private RadListViewItem selectedItem;

        public RadListViewElement()
        {
            this.items.Owner = this;
            this.items.ItemsChanged += new ItemChangedDelegate(this.items_ItemsChanged);
        }

        public event RadListViewEventHandler ItemClicked;

        public event RadListViewEventHandler ItemSelected;

        public RadItemCollection Items
        {
            get
            {
                return this.items;
            }
        }

        /// <summary>
        /// Setting another item raises ItemSelected.
        /// </summary>
        public RadListViewItem SelectedItem
        {
            get
            {
                return this.selectedItem;
            }
            set
            {
                if (this.selectedItem == value)
                {
                    return;
                }

                this.selectedItem = value;
                this.Invalidate();
                if (value != null)
                {
                    RadListViewEventHandler handler = this.ItemSelected;
                    if (handler != null)
                    {
                        handler(this, value);
                    }
                }
            }
        }

        /// <summary>
        /// The selected item's index, -1 for none; an index out of range selects nothing.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return this.selectedItem != null ? this.items.IndexOf(this.selectedItem) : -1;
            }
            set
            {
                if (value >= 0 && value < this.items.Count)
                {
                    this.SelectedItem = this.items[value] as RadListViewItem;
                }
                else
                {
                    this.SelectedItem = null;
                }
            }
        }

        internal void OnItemClicked(RadListViewItem item)
        {
            RadListViewEventHandler handler = this.ItemClicked;
            if (handler != null)
            {
                handler(this, item);
            }
        }

        private void items_ItemsChanged(RadItemCollection changed, RadItem target, ItemsChangeOperation operation)
        {
            if (this.selectedItem != null && !this.items.Contains(this.selectedItem))
            {
                this.selectedItem = null;
            }
        }

        /// <summary>
        /// The items one under the other: the widest item's width, their heights added.
        /// </summary>
        public override Size GetPreferredSizeCore(Size proposedSize)
        {
            Size size = new Size(this.Padding.Horizontal, this.Padding.Vertical);
            foreach (RadElement child in this.Children)
            {
                if (child.Visibility != ElementVisibility.Collapsed)
                {
                    Size item = child.GetPreferredSize(proposedSize);
                    size.Width = Math.Max(size.Width, item.Width + child.Margin.Horizontal + this.Padding.Horizontal);
                    size.Height += item.Height + child.Margin.Vertical;
                }
            }

            return size;
        }

        public override void PerformLayoutCore(RadElement affectedElement)
        {
            Rectangle client = this.ClientRectangle;
            int top = client.Y;
            foreach (RadElement child in this.Children)
            {
                if (child.Visibility == ElementVisibility.Collapsed)
                {
                    continue;
                }

                Padding margin = child.Margin;
                Size size = child.GetPreferredSize(client.Size);
                child.SetBoundsCore(new Rectangle(client.X + margin.Left, top + margin.Top, Math.Max(0, client.Width - margin.Horizontal), size.Height));
                top += size.Height + margin.Vertical;
            }
        }
    }
}
