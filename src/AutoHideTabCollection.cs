/*
 * Keeps the ordered auto-hide tabs of one group and keeps that group's tab strip in step. Adding
 * or inserting stores the tab, refreshes the strip's visibility and raises ItemAdded. Removing
 * first deletes every strip item whose Tag is the tab, then raises ItemRemoved. The strip is
 * reached through the owning group's TabStrip field, which stays null until the group is placed on
 * a strip.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Telerik.WinControls.Docking
{
	public sealed class AutoHideTabCollection : IList<AutoHideTab>
	{
		public delegate void AutoHideTabHandler(object sender, AutoHideTabEventArgs e);
        
		public event AutoHideTabHandler ItemAdded;
		public event AutoHideTabHandler ItemRemoved;
        private List<AutoHideTab> items;
        private AutoHideTabGroup tabGroup;

        public AutoHideTabCollection(AutoHideTabGroup tabGroup)
        {
            items = new List<AutoHideTab>();
            this.tabGroup = tabGroup;
        }
        #region IList<AutoHideTab> Members

        public int IndexOf(AutoHideTab item)
        {
            return items.IndexOf(item);
        }

        public void Insert(int index, AutoHideTab item)
        {
            items.Insert(index, item);
            // Visibility follows the strip's own item count, not this list; no strip item is
            // created here, so the count is the one already on the strip.
            if (tabGroup.TabStrip != null)
                tabGroup.TabStrip.Visible = tabGroup.TabStrip.Items.Count > 0;
            if (ItemAdded != null)
                ItemAdded(this, new AutoHideTabEventArgs(item));
        }

        public void RemoveAt(int index)
        {
            // The tab is read before removal so the event can still report it once the list no
            // longer holds it.
            AutoHideTab tab = items[index];
            RemoveTabStripItem(items[index]);
            items.RemoveAt(index);            
            if (ItemRemoved != null)
                ItemRemoved(this, new AutoHideTabEventArgs(tab));
        }

        public AutoHideTab this[int index]
        {
            get
            {
                return items[index];
            }
            set
            {
                // Replacing a tab updates neither the strip nor the events.
                items[index] = value;
            }
        }

        #endregion

        #region ICollection<AutoHideTab> Members

        public void Add(AutoHideTab item)
        {
            items.Add(item);
            if (tabGroup.TabStrip != null)
                tabGroup.TabStrip.Visible = tabGroup.TabStrip.Items.Count > 0;
            if (ItemAdded != null)
                ItemAdded(this, new AutoHideTabEventArgs(item));
        }

        public void Clear()
        {
            // Goes through RemoveAt one tab at a time so each tab's strip items go and ItemRemoved
            // fires once per tab; an empty list does nothing.
            while (items.Count > 0)
            {
                RemoveAt(0);
            }
        }

        public bool Contains(AutoHideTab item)
        {
            return items.Contains(item);
        }

        public void CopyTo(AutoHideTab[] array, int arrayIndex)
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
        /// Reachable only through an ICollection reference; an absent tab returns false with no
        /// strip change and no event.
        /// </summary>
        bool ICollection<AutoHideTab>.Remove(AutoHideTab item)
        {
            bool result = items.Remove(item);
            if (result)
                RemoveTabStripItem(item);
            if (result && ItemRemoved != null)
                    ItemRemoved(this, new AutoHideTabEventArgs(item));
            return result;
        }

        #endregion

        #region IEnumerable<AutoHideTab> Members

        public IEnumerator<AutoHideTab> GetEnumerator()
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


        private void RemoveTabStripItem(AutoHideTab item)
        {
            if (tabGroup.TabStrip == null) //The tab is not added to the GroupCollection
                return;

            // Matches are gathered first and removed afterwards, so the index loop never runs over
            // a shrinking list. Tag is compared by reference, and every strip item pointing at
            // this tab is removed.
            System.Collections.Generic.List<Telerik.WinControls.UI.TabItem> itemsToRemove = new List<UI.TabItem>();
            
            for (int i = 0; i < tabGroup.TabStrip.Items.Count; i++)
            {
                if (tabGroup.TabStrip.Items[i].Tag == item)
                    itemsToRemove.Add(tabGroup.TabStrip.Items[i] as Telerik.WinControls.UI.TabItem);
            }

            foreach (Telerik.WinControls.UI.TabItem tab in itemsToRemove)
                tabGroup.TabStrip.Items.Remove(tab);

            tabGroup.TabStrip.Visible = tabGroup.TabStrip.Items.Count > 0;
        }		
	}
}
