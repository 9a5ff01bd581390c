/*
 * Places a presenter's parts along one axis in a single pass. Each child that is not collapsed
 * takes its preferred length plus margins, either from the start of the axis or, when aligned to
 * the bottom (or right), packed at the end. The first DockContentPrimitive is held back and given
 * the length left over between the two groups. Every placement goes through SetChildBounds, which
 * offsets X so that the library's alignment handling leaves the child exactly where it was
 * computed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Layouts;

namespace Telerik.WinControls.Docking
{
    /// <summary>
    /// Lays out the parts of a presenter in a stack: each child takes its preferred length, at the start of
    /// the stack (top or left) or, when aligned to the bottom (or right), at its end; the DockContentPrimitive
    /// takes the room the other children leave. Collapsed children take no room.
    /// </summary>
    public class DockPresenterLayout : LayoutPanel
    {
        /// <summary>
        /// By default the stack is vertical and every child is stretched across its width.
        /// </summary>
        private Orientation orientation = Orientation.Vertical;
        private bool equalChildrenWidth = true;

        /// <summary>
        /// Gets or sets the direction of the stack: Vertical puts the children one above the other.
        /// </summary>
        public Orientation Orientation
        {
            get
            {
                return this.orientation;
            }
            set
            {
                this.orientation = value;
            }
        }

        /// <summary>
        /// Gets or sets whether every child is stretched across the stack (to the panel's width in a vertical stack).
        /// </summary>
        public bool EqualChildrenWidth
        {
            get
            {
                return this.equalChildrenWidth;
            }
            set
            {
                this.equalChildrenWidth = value;
            }
        }

        public override void PerformLayoutCore(RadElement affectedElement)
        {
            Rectangle bounds = new Rectangle(Point.Empty, this.Size);
            bool vertical = this.orientation == Orientation.Vertical;

            List<RadElement> startElements = new List<RadElement>();
            List<RadElement> endElements = new List<RadElement>();
            List<Size> startSizes = new List<Size>();
            List<Size> endSizes = new List<Size>();
            DockContentPrimitive content = null;
            int startLength = 0;
            int endLength = 0;

            // Hidden children are listed and still take room; only Collapsed ones are skipped.
            foreach (RadElement child in this.GetChildren(ChildrenListOptions.ShowNonVisibleItems))
            {
                if (child.Visibility == ElementVisibility.Collapsed)
                {
                    continue;
                }

                // Only the first content primitive fills the gap. A second one is placed like any
                // other child.
                if (child is DockContentPrimitive && content == null)
                {
                    content = (DockContentPrimitive)child;
                    continue;
                }

                Size size = this.GetChildSize(child, bounds, vertical);
                // The length along the stack includes the child's margins, so the running totals
                // equal the room each group uses.
                int length = vertical ? size.Height + child.Margin.Vertical : size.Width + child.Margin.Horizontal;

                if (this.IsAlignedToEnd(child.Alignment, vertical))
                {
                    endElements.Add(child);
                    endSizes.Add(size);
                    endLength += length;
                }
                else
                {
                    startElements.Add(child);
                    startSizes.Add(size);
                    startLength += length;
                }
            }

            int offset = 0;
            for (int i = 0; i < startElements.Count; i++)
            {
                offset += this.PlaceChild(startElements[i], startSizes[i], offset, vertical);
            }

            int end = vertical ? bounds.Height : bounds.Width;
            // Example: height 200, a 20 high top child and a 25 high bottom child put the bottom
            // group at Y 175. If the height is 30, Max makes the group start at 20, after the
            // start group, and it runs past the panel.
            offset = Math.Max(startLength, end - endLength);
            for (int i = 0; i < endElements.Count; i++)
            {
                offset += this.PlaceChild(endElements[i], endSizes[i], offset, vertical);
            }

            if (content != null)
            {
                // In the 200 high example the content gets Y 20 and height 155. When the groups
                // need more than the panel has, the content height is zero.
                int contentLength = Math.Max(0, end - endLength - startLength);
                Padding margin = content.Margin;
                Rectangle contentBounds;
                if (vertical)
                {
                    contentBounds = new Rectangle(margin.Left, startLength + margin.Top,
                        Math.Max(0, bounds.Width - margin.Horizontal), Math.Max(0, contentLength - margin.Vertical));
                }
                else
                {
                    contentBounds = new Rectangle(startLength + margin.Left, margin.Top,
                        Math.Max(0, contentLength - margin.Horizontal), Math.Max(0, bounds.Height - margin.Vertical));
                }
                this.SetChildBounds(content, contentBounds);
            }
        }

        public override Size GetPreferredSizeCore(Size proposedSize)
        {
            // The panel always asks for all the room it is offered.
            return proposedSize;
        }

        private Size GetChildSize(RadElement child, Rectangle bounds, bool vertical)
        {
            // When EqualChildrenWidth is set, the size across the stack is replaced by the panel's
            // size minus margins; for example, width 200 with margins 2 and 2 gives 196.
            Size size = new PreferredSizeData(child, bounds).PreferredSize;
            if (this.equalChildrenWidth)
            {
                if (vertical)
                {
                    size.Width = Math.Max(0, bounds.Width - child.Margin.Horizontal);
                }
                else
                {
                    size.Height = Math.Max(0, bounds.Height - child.Margin.Vertical);
                }
            }

            return size;
        }

        /// <summary>
        /// Returns the length the child used, margins included, which the caller adds to the offset
        /// for the next child.
        /// </summary>
        private int PlaceChild(RadElement child, Size size, int offset, bool vertical)
        {
            Padding margin = child.Margin;
            if (vertical)
            {
                this.SetChildBounds(child, new Rectangle(margin.Left, offset + margin.Top, size.Width, size.Height));
                return size.Height + margin.Vertical;
            }

            this.SetChildBounds(child, new Rectangle(offset + margin.Left, margin.Top, size.Width, size.Height));
            return size.Width + margin.Horizontal;
        }

        /// <summary>
        /// Gives a child the bounds, in this panel's coordinates. Inside a LayoutPanel, SetBounds counts the X
        /// of a right-aligned or centred element from the right edge or the centred position; undo that here.
        /// </summary>
        private void SetChildBounds(RadElement child, Rectangle bounds)
        {
            // Example: in a panel 100 wide, a right-aligned child 16 wide meant for X 84 is passed
            // X 0, and a centred one is passed X 84 - 42 = 42.
            int freeWidth = this.Size.Width - bounds.Width;
            switch (child.Alignment)
            {
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    bounds.X -= freeWidth;
                    break;
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    bounds.X -= freeWidth / 2;
                    break;
            }

            child.SetBounds(bounds);
        }

        private bool IsAlignedToEnd(ContentAlignment alignment, bool vertical)
        {
            // In a vertical stack only the Bottom alignments go to the end group; in a horizontal
            // one only the Right alignments do.
            if (vertical)
            {
                return alignment == ContentAlignment.BottomLeft || alignment == ContentAlignment.BottomCenter ||
                    alignment == ContentAlignment.BottomRight;
            }

            return alignment == ContentAlignment.TopRight || alignment == ContentAlignment.MiddleRight ||
                alignment == ContentAlignment.BottomRight;
        }
    }
}
