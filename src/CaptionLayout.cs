using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Layouts;

namespace Telerik.WinControls.Docking
{
    /// <summary>
    /// This layout panel separates the elements to the left and to the right, so that the items will be rendered saving the MinSize.
    /// </summary>
    public class CaptionLayout : LayoutPanel
    {
        /// <summary>
        /// Left alignments map to First, center alignments to Middle, and every other value to
        /// Last.
        /// </summary>
        private enum ElementPosition
        {
            First,
            Middle,
            Last
        }

        /// <summary>
        /// Both are reset and refilled by FillPrefSizeList on every layout pass.
        /// SetElementBoundsAuto reads them afterwards.
        /// </summary>
        int maxIntegralHeight;
        int sumLastWidth;
        /// <summary>
        /// Performs the layout of the panel.
        /// </summary>
        /// <param name="affectedElement">Element affected.</param>
        public override void PerformLayoutCore(RadElement affectedElement)
        {
            int widthCounterFromLeft = 0;
            int widthCounterFromRight = 0; 

            // FillPrefSizeList must run before any bounds are set, because it fills the fields the
            // stretch step reads.
            Rectangle bounds = this.Bounds;
            bounds.Size = TelerikLayoutEngine.CheckSize(this.Size, this.MaxSize, this.MinSize);

            List<PreferredSizeData> prefSizelist = new List<PreferredSizeData>();
            this.FillPrefSizeList(prefSizelist, bounds);

            // Unless told to ignore child sizes, the bounds become the sum of the child widths and
            // the tallest child height.
            if (!this.ShouldIgnoreChildSizes())
            {
                bounds.Size = this.GetChildrenListSize(prefSizelist);
            }

            foreach (PreferredSizeData data in prefSizelist)
            {
                // Collapsed children get no bounds and do not advance the left offset.
                if (data.Element.Visibility == ElementVisibility.Collapsed)
                {
                    continue;
                }

                switch (GetInvariantPosition(data.Element.Alignment))
                {
                    case ElementPosition.First:
                        this.SetElementBoundsAuto(
                            bounds,
                            data,
                            widthCounterFromLeft);

                        // This is read after SetElementBoundsAuto, so it uses the bounds just
                        // assigned, not the preferred size.
                        widthCounterFromLeft += GetInvariantLength(
                            data.Element.BoundingRectangle.Size,
                            data.Element.Margin);
                        break;
                    case ElementPosition.Middle:
                        // Middle elements always start at x = 0, regardless of their neighbours.
                        this.SetElementBoundsAuto(
                            bounds,
                            data,
                            0);
                        break;
                    case ElementPosition.Last:
                        this.SetElementBoundsAuto(
                            bounds,
                            data,
                            widthCounterFromRight);

                        widthCounterFromRight -= GetInvariantLength(
                            data.Element.BoundingRectangle.Size,
                            data.Element.Margin);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Gets the preferred size of the panel.
        /// </summary>
        /// <param name="proposedSize">Proposed size satisfied by the parent or owner.</param>
        /// <returns>Maximal size that the panel needs.</returns>
        public override System.Drawing.Size GetPreferredSizeCore(System.Drawing.Size proposedSize)
        {
            // Children 20×10 and 30×16 give 50×16. Non-visible children are counted too, at their
            // full bounding size, including margins.
            if (this.AutoSize && this.AutoSizeMode != RadAutoSizeMode.Default)
            {
                int height = 0;
                int width = 0;
                foreach (RadElement item in this.GetChildren(ChildrenListOptions.ShowNonVisibleItems))
                {
                    Rectangle boundingRect = item.FullBoundingRectangle;
                    width += boundingRect.Width;
                    height = Math.Max(height, boundingRect.Height);
                }

                return new Size(width, height);
            }
            else
                return base.GetPreferredSizeCore(proposedSize);
        }

        /// <summary>
        /// Fills the list with preferred size responses.
        /// </summary>
        /// <param name="prefSizelist">The list to be filled.</param>
        /// <param name="bounds">The rectangle in which the panel is to be measured.</param>
        private void FillPrefSizeList(List<PreferredSizeData> prefSizelist, Rectangle bounds)
        {
            maxIntegralHeight = 0;
            sumLastWidth = 0;
            // The list includes non-visible children. Collapsed ones are skipped only at
            // placement.
            foreach (RadElement element in this.GetChildren(ChildrenListOptions.ShowNonVisibleItems))
            {
                PreferredSizeData data = new PreferredSizeData(element, bounds);
                prefSizelist.Add(data);

                // For example, two Last elements of preferred width 16 with 2-pixel margins on
                // each side give sumLastWidth = 40.
                if (GetInvariantPosition(element.Alignment) ==  ElementPosition.Last)
                    sumLastWidth += data.PreferredSize.Width + element.Margin.Horizontal;

                maxIntegralHeight = Math.Max(maxIntegralHeight, data.PreferredSize.Height + element.Margin.Vertical);
            }
        }

        /// <summary>
        /// Converts the Right/Left directions into invariant position.
        /// </summary>
        /// <param name="alignment">The actual alignment.</param>
        /// <returns>Invariant position.</returns>
        private ElementPosition GetInvariantPosition(ContentAlignment alignment)
        {
            switch (alignment)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    return ElementPosition.First;
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    return ElementPosition.Middle;
                default:
                    return ElementPosition.Last;
            }
        }

        /// <summary>
        /// Gets an invariant lenth regardless of the layout direction.
        /// </summary>
        /// <param name="size">Size of the element.</param>
        /// <param name="margin">Margin of it.</param>
        /// <returns>The length necessary to render the element.</returns>
        private int GetInvariantLength(Size size, Padding margin)
        {
            // Only width counts, because the panel lays out horizontally.
            return size.Width  + margin.Horizontal;
        }

        /// <summary>
        /// Sets the element bounds respecting AutoSize property.
        /// </summary>
        /// <param name="bounds">Bounds of the panel.</param>
        /// <param name="data">Measured preffered size.</param>
        /// <param name="offset">Offset from the left or from the right.</param>
        private void SetElementBoundsAuto(Rectangle bounds, PreferredSizeData data, int offset)
        {
            // Every element is placed at y = 0. Only x varies.
            Point location = new Point(offset, 0);

            if (data.Element.AutoSize)
            {
                Size calculatedSize = data.PreferredSize;
                // When fitting is on, the size is clamped to the panel size minus borders and the
                // element's own margin.
                if (IsFitInSize())
                {
                    Size contentSize = Size.Subtract(bounds.Size, this.LayoutEngine.GetBorderSize());
                    contentSize = Size.Subtract(contentSize, data.Element.Margin.Size);
                    calculatedSize = TelerikLayoutEngine.CheckSize(calculatedSize, contentSize, Size.Empty);
                }

                Size strechedSize = Size.Subtract(this.Size, data.Element.Margin.Size);
                // A First element is stretched to fill the width the Last elements leave. For
                // example, a parent width of 200, panel margin 0, element margin 4 and
                // sumLastWidth 40 give 156. This overrides the clamp above.
                if (GetInvariantPosition(data.Element.Alignment) ==  ElementPosition.First)
                {
                    if (this.Parent != null)
                    {
                        strechedSize.Width = this.Parent.Size.Width - this.Margin.Horizontal;
                        strechedSize.Width -= data.Element.Margin.Size.Width;
                    }

                    calculatedSize.Width = strechedSize.Width - sumLastWidth;
                    // The height matches the tallest child, less this element's own vertical
                    // margin.
                    calculatedSize.Height = maxIntegralHeight - data.Element.Margin.Vertical;

                }

                data.Element.SetBounds(new Rectangle(location, calculatedSize));
            }
            else
            {
                // Elements that are not AutoSize keep their size and are only moved.
                data.Element.Location = location;
            }
        }
        
        /// <summary>
        /// Gets all members of the children list.
        /// </summary>
        /// <param name="list">Well-filled list of <see cref="PreferredSizeData"/>.</param>
        /// <returns>Actual size.</returns>
        protected virtual Size GetChildrenListSize(List<PreferredSizeData> list)
        {
            // Margins are not added, and collapsed children are included because the list holds
            // every child.
            int childrenTotalWidth = 0;
            int childrenTotalHeight = 0;
            for (int i = 0; i < list.Count; i++)
            {
                PreferredSizeData item = list[i];
                childrenTotalWidth += item.PreferredSize.Width; //we need to calculate the full width
                if (childrenTotalHeight < item.PreferredSize.Height)
                {
                    childrenTotalHeight = item.PreferredSize.Height; //we need to calculate the max used height
                }
            }

            return new Size(childrenTotalWidth, childrenTotalHeight);
        }
    }
}
