/*
 * Keeps the ordered auto-hide tab groups of one tab strip and mirrors their tabs as strip items.
 * Adding or inserting links a group to the strip, creates one strip item per tab the group holds
 * at that moment and raises GroupAdded. Removing deletes the strip items tagged with the group's
 * tabs and raises GroupRemoved. Each item's Tag holds its AutoHideTab, which is how removal finds
 * it again.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Telerik.WinControls.Docking
{
    /// <summary>
    /// Event data for group additions and removals; Item returns the group it was built with.
    /// </summary>
    public class AutoHideTabGroupEventArgs : EventArgs
    {
        private AutoHideTabGroup tabGroup;

        public AutoHideTabGroupEventArgs(AutoHideTabGroup tabGroup)
        {
            this.tabGroup = tabGroup;
        }

        public AutoHideTabGroup Item
        {
            get
            {
                return tabGroup;
            }
        }
    }

    public sealed class AutoHideTabGroupCollection : IList<AutoHideTabGroup>
    {
        private const int DEFAULT_SIZE = 25;
        private const int GROUP_OFFSET = 10;
        private List<AutoHideTabGroup> items;
        private AutoHideTabStrip tabStrip;

        internal AutoHideTabGroupCollection(AutoHideTabStrip tabStrip)
        {
            items = new List<AutoHideTabGroup>();
            this.tabStrip = tabStrip;
        }

        /// <summary>
        /// Strip item whose image layout depends on the edge the strip is docked to.
        /// </summary>
        internal class AutoHideTabItem : Telerik.WinControls.UI.TabItem
        {
            private DockStyle dockStyle;

            public AutoHideTabItem(string text, DockStyle dockStyle)
                : base(text)
            {
                this.dockStyle = dockStyle;
            }

            public float AngleTransform
            {
                get
                {
                    return this.ImagePrimitive.AngleTransform;
                }
                set
                {
                    this.ImagePrimitive.AngleTransform = value;
                }
            }

            protected override void CreateChildElements()
            {
                base.CreateChildElements();

                if (this.ImagePrimitive != null)
                {
                    // On a strip docked Top the image follows the text and is turned 180 degrees;
                    // on any other edge it comes before the text, unrotated.
                    if (dockStyle != DockStyle.Top)
                    {
                        this.TextImageRelation = TextImageRelation.ImageBeforeText;
                        this.ImagePrimitive.AngleTransform = 0f;
                    }
                    else
                    {
                        this.TextImageRelation = TextImageRelation.TextBeforeImage;
                        this.ImagePrimitive.AngleTransform = 180f;
                    }
                    
                    this.ImagePrimitive.ImageScaling = Enumerations.ImageScaling.SizeToFit;
                }
            }
        }

        internal AutoHideTabStrip TabStrip
        {
            get
            {
                return this.tabStrip;
            }
        }

        public event AutoHideTabGroupHandler GroupAdded;
        public event AutoHideTabGroupHandler GroupRemoved;


        #region IList<AutoHideTabGroup> Members

        public int IndexOf(AutoHideTabGroup item)
        {
            return items.IndexOf(item);
        }

        public void Insert(int index, AutoHideTabGroup item)
        {
            items.Insert(index, item);
            this.AddTabStripItem(item);
            if (GroupAdded != null)
                GroupAdded(this, new AutoHideTabGroupEventArgs(item));
        }

        public void RemoveAt(int index)
        {
            // Read before removal so the group's tabs can still be matched against strip items.
            AutoHideTabGroup item = items[index];
            this.RemoveTabStripItem(item);
            items.RemoveAt(index);
            if (GroupRemoved != null)
                GroupRemoved(this, new AutoHideTabGroupEventArgs(item));
        }

        public AutoHideTabGroup this[int index]
        {
            get
            {
                return items[index];
            }
            set
            {
                // Replacing removes the old group and inserts the new one at the same position, so
                // strip items and both events follow. An out-of-range index throws in RemoveAt
                // before anything changes.
                this.RemoveAt(index);
                this.Insert(index, value);
            }
        }

        #endregion

        #region ICollection<AutoHideTabGroup> Members

        public void Add(AutoHideTabGroup item)
        {
            items.Add(item);
            this.AddTabStripItem(item);
            if (GroupAdded != null)
                GroupAdded(this, new AutoHideTabGroupEventArgs(item));
        }

        public void Clear()
        {
            // Going through RemoveAt removes each group's strip items and fires GroupRemoved once
            // per group.
            while (items.Count > 0)
            {
                this.RemoveAt(0);
            }
        }

        public bool Contains(AutoHideTabGroup item)
        {
            return items.Contains(item);
        }

        public void CopyTo(AutoHideTabGroup[] array, int arrayIndex)
        {
            items.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get 
            {
                return items.Count;
            }
        }

        public bool IsReadOnly
        {
            get 
            { 
                return false; 
            }
        }

        /// <summary>
        /// Same work as the explicit implementation: strip items and the event follow only when the
        /// group was found.
        /// </summary>
        public bool Remove(AutoHideTabGroup item)
        {
             bool result = items.Remove(item);
             if(result)
                this.RemoveTabStripItem(item);
             if (result && GroupRemoved != null)
                 GroupRemoved(this, new AutoHideTabGroupEventArgs(item));
             return result;
        }

        bool ICollection<AutoHideTabGroup>.Remove(AutoHideTabGroup item)
        {
            bool result = items.Remove(item);
            if (result)
                this.RemoveTabStripItem(item);
            if (result && GroupRemoved != null)
                GroupRemoved(this, new AutoHideTabGroupEventArgs(item));
            return result;
        }

        #endregion

        #region IEnumerable<AutoHideTabGroup> Members

        public IEnumerator<AutoHideTabGroup> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        #endregion

        private void AddTabStripItem(AutoHideTabGroup item)
        {
            // Links the group to this strip so its tab collection can later update visibility and
            // remove items.
            item.TabStrip = this.tabStrip;

            Padding? newMargin = null;
            // A GROUP_OFFSET gap is added only when the strip already has items and this group
            // brings at least one tab. On a Left or Right strip it goes above the first new item,
            // otherwise to its left. For example, a Left strip with 3 items gives the group's
            // first item Padding(0, 10, 0, 0).
            if (tabStrip.Items.Count > 0 && item.Tabs.Count > 0)
            {
                if (tabStrip.Dock == DockStyle.Left || tabStrip.Dock == DockStyle.Right)
                    newMargin = new Padding(0, GROUP_OFFSET, 0, 0);
                else
                    newMargin = new Padding(GROUP_OFFSET, 0, 0, 0);
            }
            for (int i = 0; i < item.Tabs.Count; i++)
            {
                // Each tab's content must implement IDockable, because its image is read through
                // that cast. The text comes from the content and the orientation from the strip's
                // current Dock.
                AutoHideTabItem tabItem = new AutoHideTabItem(item.Tabs[i].Content.Text, this.tabStrip.Dock);
                tabItem.Tag = item.Tabs[i];
                tabItem.Image = ((IDockable)item.Tabs[i].Content).Image;
                if (i == 0 && newMargin.HasValue)
                {
                    tabItem.Margin = newMargin.Value;
                }
                this.tabStrip.Items.Add(tabItem);
            }

            // The strip is visible exactly while it holds at least one item.
            this.tabStrip.Visible = this.tabStrip.Items.Count > 0;
        }

        private void RemoveTabStripItem(AutoHideTabGroup item)
        {
            // A group without tabs owns no strip items, so there is nothing to search.
            if (item.Tabs.Count == 0)
                return;

            System.Collections.Generic.List<Telerik.WinControls.UI.TabItem> itemsToRemove = new List<UI.TabItem>();

            // Every strip item is compared by reference against every tab of the group; matches
            // are removed only after the loop.
            for (int i = 0; i < tabStrip.Items.Count; i++)
            {
                for (int j = 0; j < item.Tabs.Count; j++)
                {
                    if (tabStrip.Items[i].Tag == item.Tabs[j])
                        itemsToRemove.Add(tabStrip.Items[i] as Telerik.WinControls.UI.TabItem);
                }
            }

            foreach (Telerik.WinControls.UI.TabItem tab in itemsToRemove)
                tabStrip.Items.Remove(tab);

            this.tabStrip.Visible = tabStrip.Items.Count > 0;
        }
    }
}
