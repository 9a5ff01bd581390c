/*
 * Adapts the standard tab strip for docking panels. It builds the tab layout without an overflow
 * button and takes its theme from the plain tab strip. Before each layout pass it resets scrolling
 * when scroll buttons are hidden, and in shrink mode it narrows each tab's text to fit the tab.
 */
using System;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;
using System.Drawing;
using Telerik.WinControls.Layouts;

namespace Telerik.WinControls.Docking
{
    public class DockingTabStripElement : RadTabStripElement
    {
        /// <summary>
        /// Only the tab content and head fill are added to the layout, and the item collection is
        /// owned by TabLayout.
        /// </summary>
        internal override void InitTabLayout()
        {
            this.Children.Add(this.TabLayout);

            this.Items.Owner = this.TabLayout;

            this.TabLayout.Children.Add(this.TabContent);
            this.TabLayout.Children.Add(this.TabStripHeadFill);
            this.ShowOverFlowButton = false;
        }

        protected override Type ThemeEffectiveType
        {
            get
            {
                return typeof(RadTabStripElement);
            }
        }

        public override void PerformLayoutCore(RadElement affectedElement)
        {
			// When a scroll button along the tab axis is hidden, the strip scrolls back to offset
			// 0, with the backward buttons disabled and the forward ones enabled.
			if ((this.scrollingManager.leftButton.Visibility == ElementVisibility.Hidden) || 
				(this.scrollingManager.rightButton.Visibility == ElementVisibility.Hidden))
			{
				if ((this.TabsPosition == TabPositions.Bottom) || (this.TabsPosition == TabPositions.Top))
				{
					this.TabLayout.ScrollItemsOffset = 0;
					this.scrollingManager.leftButton.Enabled = false;
					this.scrollingManager.rightButton.Enabled = true;
					this.scrollingManager.upButton.Enabled = false;
                    this.scrollingManager.downButton.Enabled = true;
				}
			}

			if ((this.scrollingManager.upButton.Visibility == ElementVisibility.Hidden) ||
				(this.scrollingManager.downButton.Visibility == ElementVisibility.Hidden))
			{
				if ((this.TabsPosition == TabPositions.Left) || (this.TabsPosition == TabPositions.Right))
				{
					this.TabLayout.ScrollItemsOffset = 0;
					this.scrollingManager.leftButton.Enabled = false;
					this.scrollingManager.rightButton.Enabled = true;
					this.scrollingManager.upButton.Enabled = false;
                    this.scrollingManager.downButton.Enabled = true;
				}
			}

            if (this.TabLayout != null)
            {
                if (this.TabLayout.ShrinkMode)
                {
                    foreach (TabItem item in Items)
                    {
                        if (item.TextPrimitive.AutoSize)
                            item.TextPrimitive.AutoSize = false;

                        Size s = Size.Ceiling(item.TextPrimitive.GetTextSize());
                        item.TextPrimitive.Size = s;
                        // Text plus image plus padding wider than the tab clips the text. For
                        // example, text 80, image 16, padding 10 and tab 90 give 106 > 90, so the
                        // text width becomes 64.
                        if (s.Width + item.ImagePrimitive.Bounds.Width + item.Padding.Horizontal > item.Size.Width)
                            item.TextPrimitive.Size = new Size(item.Size.Width - item.ImagePrimitive.Bounds.Width - item.Padding.Horizontal, s.Height);
                    }
                }
            }

			base.PerformLayoutCore(affectedElement);
         }
    }
}
