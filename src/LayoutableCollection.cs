/*
 * Wraps a List<T> and raises LayoutListChanged after each add, insert or remove operation. The
 * event carries a change type and an object array describing the change. Both events are stored in
 * one lazily created EventHandlerList, so a collection with no subscribers allocates no handler
 * storage. PropertyChanged exists for INotifyPropertyChanged, but the collection's own mutators
 * never raise it; it fires only through OnNotifyPropertyChanged.
 */
using System;
using System.Collections.Generic;

namespace Telerik.WinControls.Docking
{
    public class LayoutableCollection<T> : IList<T>, System.ComponentModel.INotifyPropertyChanged
    {
        private static readonly object LayoutListChangedEventKey = new object();

        private System.ComponentModel.EventHandlerList events;
        protected System.ComponentModel.EventHandlerList Events
        {
            get
            {
                // The handler list is created the first time a handler is added or an event is
                // raised.
                if (this.events == null)
                {
                    this.events = new System.ComponentModel.EventHandlerList();
                }
                return this.events;
            }
        }

        List<T> items;

        [System.ComponentModel.Category("Action"), System.ComponentModel.Browsable(true)]
        public event LayoutListEventHandler LayoutListChanged
        {
            add
            {
                this.Events.AddHandler(LayoutListChangedEventKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(LayoutListChangedEventKey, value);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        protected virtual void OnLayoutListChanged(LayoutListEventArgs e)
        {
            // The handler is read from the shared list under this event's key. The event is raised
            // only when a handler is subscribed.
            LayoutListEventHandler handler = (LayoutListEventHandler)this.Events[LayoutListChangedEventKey];
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public LayoutableCollection()
        {
            items = new List<T>();
        }

        #region IList<T> Members

        public int IndexOf(T item)
        {
            return items.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            items.Insert(index, item);
            // The payload is { index, item }, taken after the insert, so handlers already see the
            // new item at that index.
            this.OnLayoutListChanged(new LayoutListEventArgs(LayoutListChangeType.Insert, new object[] { index, item }));
        }

        public void RemoveAt(int index)
        {
            T item = items[index];
            items.RemoveAt(index);
            // The payload is only { index }; the removed item is not passed to handlers.
            this.OnLayoutListChanged(new LayoutListEventArgs(LayoutListChangeType.RemoveAt, new object[] { index }));
        }

        public T this[int index]
        {
            get
            {
                return items[index];
            }
            set
            {
                // Replacing an item through the indexer raises no LayoutListChanged event.
                items[index] = value;
            }
        }

        #endregion

        #region ICollection<T> Members

        public void Clear()
        {
            items.Clear();
            // The payload is an array holding a single null.
            this.OnLayoutListChanged(new LayoutListEventArgs(LayoutListChangeType.Clear, new object[] { null }));
        }

        public bool Contains(T item)
        {
            return items.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            items.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(T item)
        {
            // The event fires only when the item was found and removed, and the payload is { item
            // }. The explicit ICollection<T> implementation below behaves identically.
            bool res = items.Remove(item);
            if (res)
                this.OnLayoutListChanged(new LayoutListEventArgs(LayoutListChangeType.Remove, new object[] { item }));
            return res;
        }

        bool ICollection<T>.Remove(T item)
        {
            bool res = items.Remove(item);
            if (res)
                this.OnLayoutListChanged(new LayoutListEventArgs(LayoutListChangeType.Remove, new object[] { item }));
            return res;
        }

        #endregion

        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        #endregion

        public void Add(T item)
        {
            items.Add(item);
            this.OnLayoutListChanged(new LayoutListEventArgs(LayoutListChangeType.Add, new object[] { item }));
        }

        public void AddRange(IEnumerable<T> collection)
        {
            // A null collection is ignored and raises nothing. Otherwise, handlers receive one Add
            // event per item, followed by one AddRange event whose payload is the source
            // collection. For example, adding three items raises four events.
            int collectionIndex = this.Count;
            if (collection == null)
            {
            }
            else
            {
                foreach (T item in collection)
                {
                    this.Add(item);
                }
                this.OnLayoutListChanged(new LayoutListEventArgs(LayoutListChangeType.AddRange, new object[] { collection }));
            }
        }
		
		 #region INotifyPropertyChanged Members
        private static readonly object PropertyChangedEventKey = new object();


        [System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this.Events.AddHandler(PropertyChangedEventKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(PropertyChangedEventKey, value);
            }
        }

        /// <summary>
        /// Wraps the property name in PropertyChangedEventArgs and raises PropertyChanged through
        /// the shared handler list.
        /// </summary>
        protected virtual void OnNotifyPropertyChanged(string propertyName)
        {
            this.OnNotifyPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnNotifyPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            System.ComponentModel.PropertyChangedEventHandler handler =
                (System.ComponentModel.PropertyChangedEventHandler)this.Events[PropertyChangedEventKey];
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion
    }
}
