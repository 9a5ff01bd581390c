// Stand-in for Telerik's presentation framework (Telerik.WinControls), not the real one.
// Menus open as a Windows Forms ContextMenuStrip built from their visible items.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// This stub defines only ImageAndText, while Telerik's DisplayStyle also has None, Image and
    /// Text.
    /// </summary>
    public enum DisplayStyle
    {
        ImageAndText
    }

    /// <summary>
    /// An item of a menu; picking it in the pop-up raises its Click.
    /// </summary>
    public class RadMenuItemBase : RadItem
    {
        /// <summary>
        /// Refills a pop-up with the visible items: separators, and entries with the item's text, image,
        /// enabled and checked state.
        /// </summary>
        internal static void FillMenu(ContextMenuStrip menu, RadItemCollection items)
        {
            while (menu.Items.Count > 0)
            {
                ToolStripItem old = menu.Items[0];
                menu.Items.RemoveAt(0);
                old.Dispose();
            }

            foreach (RadItem item in items)
            {
                if (item.Visibility != ElementVisibility.Visible)
                {
                    continue;
                }

                if (item is RadMenuSeparatorItem)
                {
                    menu.Items.Add(new ToolStripSeparator());
                    continue;
                }

                ToolStripMenuItem entry = new ToolStripMenuItem(item.Text, item.Image);
                entry.Enabled = item.Enabled;
                RadMenuItem menuItem = item as RadMenuItem;
                if (menuItem != null)
                {
                    entry.Checked = menuItem.IsChecked;
                }

                RadItem picked = item;
                entry.Click += delegate(object sender, EventArgs e)
                {
                    picked.PerformClick();
                };
                menu.Items.Add(entry);
            }
        }
    }

    public class RadMenuItem : RadMenuItemBase
    {
        private bool isChecked;

        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }
            set
            {
                this.isChecked = value;
            }
        }
    }

    public class RadMenuSeparatorItem : RadMenuItemBase
    {
    }

    /// <summary>
    /// A pop-up menu. Show calls OnDropDownOpening, then (unless cancelled) opens the visible Items.
    /// </summary>
    public class RadDropDownMenu : RadControl
    {
        private RadItemCollection items = new RadItemCollection();
        private ContextMenuStrip popup;

        public RadItemCollection Items
        {
            get
            {
                return this.items;
            }
        }

        public void Show(Point screenLocation)
        {
            CancelEventArgs args = new CancelEventArgs();
            this.OnDropDownOpening(args);
            if (args.Cancel)
            {
                return;
            }

            if (this.popup == null)
            {
                this.popup = new ContextMenuStrip();
            }

            RadMenuItemBase.FillMenu(this.popup, this.items);
            if (this.popup.Items.Count > 0)
            {
                this.popup.Show(screenLocation);
            }
        }

        protected virtual void OnDropDownOpening(CancelEventArgs args)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.popup != null)
            {
                this.popup.Dispose();
                this.popup = null;
            }

            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// A button showing its text and a down arrow; a click opens its visible Items below it.
    /// </summary>
    public class RadDropDownButtonElement : RadItem
    {
        private const int ARROW_WIDTH = 10;

        private RadItemCollection items = new RadItemCollection();
        private bool showArrow = true;
        private ContentAlignment imageAlignment = ContentAlignment.MiddleLeft;
        private DisplayStyle displayStyle = DisplayStyle.ImageAndText;
        private ContextMenuStrip popup;

        public RadDropDownButtonElement()
        {
            this.Padding = new Padding(3, 2, 3, 2);
        }

        public RadItemCollection Items
        {
            get
            {
                return this.items;
            }
        }

        public bool ShowArrow
        {
            get
            {
                return this.showArrow;
            }
            set
            {
                this.showArrow = value;
                this.InvalidateLayout();
            }
        }

        public ContentAlignment ImageAlignment
        {
            get
            {
                return this.imageAlignment;
            }
            set
            {
                this.imageAlignment = value;
                this.Invalidate();
            }
        }

        public DisplayStyle DisplayStyle
        {
            get
            {
                return this.displayStyle;
            }
            set
            {
                this.displayStyle = value;
                this.Invalidate();
            }
        }

        internal override void OnMouseOverChanged()
        {
            this.Invalidate();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            RadControl control = this.HostControl;
            if (control == null)
            {
                return;
            }

            if (this.popup == null)
            {
                this.popup = new ContextMenuStrip();
            }

            RadMenuItemBase.FillMenu(this.popup, this.items);
            if (this.popup.Items.Count > 0)
            {
                Point location = this.LocationToControl();
                this.popup.Show(control, new Point(location.X, location.Y + this.Size.Height));
            }
        }

        public override Size GetPreferredSizeCore(Size proposedSize)
        {
            Size text = string.IsNullOrEmpty(this.Text) ? new Size(0, this.Font.Height) : TextRenderer.MeasureText(this.Text, this.Font);
            int width = text.Width + (this.showArrow ? ARROW_WIDTH : 0) + this.Padding.Horizontal;
            int height = text.Height + this.Padding.Vertical;
            return new Size(Math.Max(width, 16), Math.Max(height, 16));
        }

        /// <summary>
        /// Telerik's element lays out its image and text by ImageAlignment and DisplayStyle. This
        /// stub paints no image and always draws the text middle-left, so those two properties only
        /// cause a repaint.
        /// </summary>
        protected override void PaintSelf(Graphics graphics)
        {
            Rectangle rect = new Rectangle(Point.Empty, this.Size);
            if (this.IsMouseOver)
            {
                using (SolidBrush brush = new SolidBrush(SystemColors.ControlLightLight))
                {
                    graphics.FillRectangle(brush, rect);
                }

                using (Pen pen = new Pen(SystemColors.ControlDark))
                {
                    graphics.DrawRectangle(pen, 0, 0, rect.Width - 1, rect.Height - 1);
                }
            }

            int arrowRoom = this.showArrow ? ARROW_WIDTH : 0;
            if (!string.IsNullOrEmpty(this.Text))
            {
                Rectangle textRect = new Rectangle(this.Padding.Left, 0, Math.Max(0, rect.Width - this.Padding.Horizontal - arrowRoom), rect.Height);
                TextRenderer.DrawText(graphics, this.Text, this.Font, textRect, this.ForeColor,
                    Primitives.TextPrimitive.GetFormatFlags(ContentAlignment.MiddleLeft));
            }

            if (this.showArrow)
            {
                int centerX = rect.Width - this.Padding.Right - ARROW_WIDTH / 2;
                int centerY = rect.Height / 2;
                Point[] arrow = new Point[]
                {
                    new Point(centerX - 3, centerY - 1),
                    new Point(centerX + 4, centerY - 1),
                    new Point(centerX, centerY + 3)
                };
                using (SolidBrush brush = new SolidBrush(this.Enabled ? this.ForeColor : SystemColors.GrayText))
                {
                    graphics.FillPolygon(brush, arrow);
                }
            }
        }

        protected override void DisposeManagedResources()
        {
            if (this.popup != null)
            {
                this.popup.Dispose();
                this.popup = null;
            }

            base.DisposeManagedResources();
        }
    }
}
