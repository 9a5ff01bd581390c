// Stand-in for Telerik's presentation framework (Telerik.WinControls), not the real one.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.Layouts
{
    /// <summary>
    /// Size helpers of a layout panel.
    /// </summary>
    public class TelerikLayoutEngine
    {
        private LayoutPanel panel;

        internal TelerikLayoutEngine(LayoutPanel panel)
        {
            this.panel = panel;
        }

        /// <summary>
        /// The room the panel's Padding takes.
        /// </summary>
        public Size GetBorderSize()
        {
            return new Size(this.panel.Padding.Horizontal, this.panel.Padding.Vertical);
        }

        /// <summary>
        /// Keeps a size within a maximum (a zero dimension means no limit) and a minimum.
        /// </summary>
        public static Size CheckSize(Size size, Size maxSize, Size minSize)
        {
            int width = size.Width;
            int height = size.Height;
            if (maxSize.Width > 0)
            {
                width = Math.Min(width, maxSize.Width);
            }

            if (maxSize.Height > 0)
            {
                height = Math.Min(height, maxSize.Height);
            }

            width = Math.Max(width, minSize.Width);
            height = Math.Max(height, minSize.Height);
            return new Size(width, height);
        }
    }

    /// <summary>
    /// A measured child: the element and the size it wants within the given bounds.
    /// </summary>
    public class PreferredSizeData
    {
        private RadElement element;
        private Size preferredSize;

        public PreferredSizeData(RadElement element, Rectangle bounds)
        {
            this.element = element;
            this.preferredSize = element.GetPreferredSize(bounds.Size);
        }

        public RadElement Element
        {
            get
            {
                return this.element;
            }
        }

        public Size PreferredSize
        {
            get
            {
                return this.preferredSize;
            }
        }
    }

    /// <summary>
    /// The base of the layout panels. Lays out like any element unless a subclass says otherwise.
    /// </summary>
    public class LayoutPanel : RadElement
    {
        private TelerikLayoutEngine layoutEngine;

        public LayoutPanel()
        {
            this.layoutEngine = new TelerikLayoutEngine(this);
        }

        public TelerikLayoutEngine LayoutEngine
        {
            get
            {
                return this.layoutEngine;
            }
        }

        /// <summary>
        /// True when the panel takes the room it is given whatever its children want.
        /// </summary>
        public bool ShouldIgnoreChildSizes()
        {
            return this.AutoSize && this.AutoSizeMode == RadAutoSizeMode.FitToAvailableSize;
        }

        /// <summary>
        /// True when the children must fit in the panel's size.
        /// </summary>
        public bool IsFitInSize()
        {
            return this.AutoSize && this.AutoSizeMode == RadAutoSizeMode.FitToAvailableSize;
        }

        /// <summary>
        /// Stacks the visible children along the orientation at their preferred lengths; across it each child
        /// fills the panel when stretch is set, else takes its preferred size.
        /// </summary>
        internal void StackChildren(Orientation orientation, bool stretch)
        {
            Rectangle client = this.ClientRectangle;
            int offset = 0;
            foreach (RadElement child in this.Children)
            {
                if (child.Visibility == ElementVisibility.Collapsed)
                {
                    continue;
                }

                Padding margin = child.Margin;
                Size size = child.GetPreferredSize(client.Size);
                Rectangle rect;
                if (orientation == Orientation.Vertical)
                {
                    int width = stretch ? client.Width - margin.Horizontal : Math.Min(size.Width, client.Width - margin.Horizontal);
                    rect = new Rectangle(client.X + margin.Left, client.Y + offset + margin.Top, width, size.Height);
                    offset += size.Height + margin.Vertical;
                }
                else
                {
                    int height = stretch ? client.Height - margin.Vertical : Math.Min(size.Height, client.Height - margin.Vertical);
                    rect = new Rectangle(client.X + offset + margin.Left, client.Y + margin.Top, size.Width, height);
                    offset += size.Width + margin.Horizontal;
                }

                child.SetBoundsCore(rect);
            }
        }

        /// <summary>
        /// The size of the stacked children: their lengths added along the orientation, the largest across it.
        /// </summary>
        internal Size MeasureStack(Orientation orientation, Size proposedSize)
        {
            Size available = new Size(
                Math.Max(0, proposedSize.Width - this.Padding.Horizontal),
                Math.Max(0, proposedSize.Height - this.Padding.Vertical));
            int along = 0;
            int across = 0;
            foreach (RadElement child in this.Children)
            {
                if (child.Visibility == ElementVisibility.Collapsed)
                {
                    continue;
                }

                Size size = child.GetPreferredSize(available);
                if (orientation == Orientation.Vertical)
                {
                    along += size.Height + child.Margin.Vertical;
                    across = Math.Max(across, size.Width + child.Margin.Horizontal);
                }
                else
                {
                    along += size.Width + child.Margin.Horizontal;
                    across = Math.Max(across, size.Height + child.Margin.Vertical);
                }
            }

            Size result = orientation == Orientation.Vertical ? new Size(across, along) : new Size(along, across);
            return new Size(result.Width + this.Padding.Horizontal, result.Height + this.Padding.Vertical);
        }
    }

    /// <summary>
    /// Stacks its children along Orientation, each stretched across the panel.
    /// </summary>
    public class StackLayoutPanel : LayoutPanel
    {
        private Orientation orientation = Orientation.Horizontal;

        public Orientation Orientation
        {
            get
            {
                return this.orientation;
            }
            set
            {
                this.orientation = value;
                this.InvalidateLayout();
            }
        }

        public override void PerformLayoutCore(RadElement affectedElement)
        {
            this.StackChildren(this.orientation, true);
        }

        public override Size GetPreferredSizeCore(Size proposedSize)
        {
            return this.MeasureStack(this.orientation, proposedSize);
        }
    }

    /// <summary>
    /// Stacks its children along Orientation at their preferred sizes; ForceElementsWidth stretches them across.
    /// </summary>
    public class StripLayoutPanel : LayoutPanel
    {
        private Orientation orientation = Orientation.Horizontal;
        private bool forceElementsWidth;

        public Orientation Orientation
        {
            get
            {
                return this.orientation;
            }
            set
            {
                this.orientation = value;
                this.InvalidateLayout();
            }
        }

        public bool ForceElementsWidth
        {
            get
            {
                return this.forceElementsWidth;
            }
            set
            {
                this.forceElementsWidth = value;
                this.InvalidateLayout();
            }
        }

        public override void PerformLayoutCore(RadElement affectedElement)
        {
            this.StackChildren(this.orientation, this.forceElementsWidth);
        }

        public override Size GetPreferredSizeCore(Size proposedSize)
        {
            return this.MeasureStack(this.orientation, proposedSize);
        }
    }

    /// <summary>
    /// Places its children at its top-left corner at their preferred heights; ForceChildWidthToParent gives
    /// them the panel's width.
    /// </summary>
    public class ForceSizeLayoutPanel : LayoutPanel
    {
        private bool forceChildWidthToParent;

        public bool ForceChildWidthToParent
        {
            get
            {
                return this.forceChildWidthToParent;
            }
            set
            {
                this.forceChildWidthToParent = value;
                this.InvalidateLayout();
            }
        }

        public override void PerformLayoutCore(RadElement affectedElement)
        {
            Rectangle client = this.ClientRectangle;
            foreach (RadElement child in this.Children)
            {
                if (child.Visibility == ElementVisibility.Collapsed)
                {
                    continue;
                }

                Padding margin = child.Margin;
                Size available = new Size(Math.Max(0, client.Width - margin.Horizontal), Math.Max(0, client.Height - margin.Vertical));
                Size size = child.GetPreferredSize(available);
                if (this.forceChildWidthToParent)
                {
                    size.Width = available.Width;
                }

                child.SetBoundsCore(new Rectangle(client.X + margin.Left, client.Y + margin.Top, size.Width, size.Height));
            }
        }

        public override Size GetPreferredSizeCore(Size proposedSize)
        {
            Size size = base.GetPreferredSizeCore(proposedSize);
            if (this.forceChildWidthToParent)
            {
                size.Width = proposedSize.Width;
            }

            return size;
        }
    }
}
