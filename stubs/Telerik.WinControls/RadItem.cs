// Stand-in for Telerik's presentation framework (Telerik.WinControls), not the real one.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    public delegate void ItemChangedDelegate(RadItemCollection changed, RadItem target, ItemsChangeOperation operation);

    /// <summary>
    /// An element with text and image that the user acts on.
    /// </summary>
    public class RadItem : RadElement
    {
        private string text = string.Empty;
        private Image image;
        private TextImageRelation textImageRelation = TextImageRelation.Overlay;
        private string toolTipText;
        private string accessibleName;
        private string accessibleDescription;
        private AccessibleRole accessibleRole = AccessibleRole.Default;
        private RadElement owner;
        private ClickMode clickMode = ClickMode.Release;

        public event EventHandler TextChanged;

        public virtual string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                if (this.text != value)
                {
                    this.text = value;
                    this.OnTextChanged(EventArgs.Empty);
                    this.InvalidateLayout();
                }
            }
        }

        public Image Image
        {
            get
            {
                return this.image;
            }
            set
            {
                this.image = value;
                this.OnImageChanged();
                this.InvalidateLayout();
            }
        }

        public TextImageRelation TextImageRelation
        {
            get
            {
                return this.textImageRelation;
            }
            set
            {
                this.textImageRelation = value;
                this.InvalidateLayout();
            }
        }

        /// <summary>
        /// Recorded only: nothing here shows it as a tooltip, unlike Telerik, where the hosting
        /// control shows an item's ToolTipText while the pointer rests over the item.
        /// </summary>
        public string ToolTipText
        {
            get
            {
                return this.toolTipText;
            }
            set
            {
                this.toolTipText = value;
            }
        }

        /// <summary>
        /// Recorded only here, as are AccessibleDescription and AccessibleRole; in Telerik these
        /// values are reported through the item's accessibility object.
        /// </summary>
        public string AccessibleName
        {
            get
            {
                return this.accessibleName;
            }
            set
            {
                this.accessibleName = value;
            }
        }

        public string AccessibleDescription
        {
            get
            {
                return this.accessibleDescription;
            }
            set
            {
                this.accessibleDescription = value;
            }
        }

        public AccessibleRole AccessibleRole
        {
            get
            {
                return this.accessibleRole;
            }
            set
            {
                this.accessibleRole = value;
            }
        }

        /// <summary>
        /// The element that owns the item; recorded only.
        /// </summary>
        public RadElement Owner
        {
            get
            {
                return this.owner;
            }
            set
            {
                this.owner = value;
            }
        }

        public ClickMode ClickMode
        {
            get
            {
                return this.clickMode;
            }
            set
            {
                this.clickMode = value;
            }
        }

        internal override ClickMode GetClickMode()
        {
            return this.clickMode;
        }

        protected virtual void OnTextChanged(EventArgs e)
        {
            EventHandler handler = this.TextChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal virtual void OnImageChanged()
        {
        }
    }

    /// <summary>
    /// A list of items. When it has an Owner, its items are that element's children too.
    /// </summary>
    public class RadItemCollection : Collection<RadItem>
    {
        private RadElement owner;

        public event ItemChangedDelegate ItemsChanged;

        public RadElement Owner
        {
            get
            {
                return this.owner;
            }
            set
            {
                if (this.owner == value)
                {
                    return;
                }

                if (this.owner != null)
                {
                    foreach (RadItem item in this)
                    {
                        this.owner.Children.Remove(item);
                    }
                }

                this.owner = value;
                if (this.owner != null)
                {
                    foreach (RadItem item in this)
                    {
                        this.owner.Children.Add(item);
                    }
                }
            }
        }

        protected override void InsertItem(int index, RadItem item)
        {
            base.InsertItem(index, item);
            if (this.owner != null)
            {
                int childIndex = -1;
                if (index + 1 < this.Count)
                {
                    childIndex = this.owner.Children.IndexOf(this[index + 1]);
                }

                if (childIndex >= 0)
                {
                    this.owner.Children.Insert(childIndex, item);
                }
                else
                {
                    this.owner.Children.Add(item);
                }
            }

            this.OnItemsChanged(item, ItemsChangeOperation.Inserted);
        }

        protected override void RemoveItem(int index)
        {
            RadItem item = this[index];
            base.RemoveItem(index);
            if (this.owner != null)
            {
                this.owner.Children.Remove(item);
            }

            this.OnItemsChanged(item, ItemsChangeOperation.Removed);
        }

        protected override void SetItem(int index, RadItem item)
        {
            RadItem old = this[index];
            base.SetItem(index, item);
            if (this.owner != null)
            {
                int childIndex = this.owner.Children.IndexOf(old);
                if (childIndex >= 0)
                {
                    this.owner.Children[childIndex] = item;
                }
                else
                {
                    this.owner.Children.Add(item);
                }
            }

            this.OnItemsChanged(item, ItemsChangeOperation.Set);
        }

        protected override void ClearItems()
        {
            List<RadItem> old = new List<RadItem>(this);
            base.ClearItems();
            if (this.owner != null)
            {
                foreach (RadItem item in old)
                {
                    this.owner.Children.Remove(item);
                }
            }

            this.OnItemsChanged(null, ItemsChangeOperation.Cleared);
        }

        private void OnItemsChanged(RadItem item, ItemsChangeOperation operation)
        {
            ItemChangedDelegate handler = this.ItemsChanged;
            if (handler != null)
            {
                handler(this, item, operation);
            }
        }
    }
}
