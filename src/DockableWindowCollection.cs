/*
 * A list of dockable windows that outside code can only read and search; adding and removing stay
 * internal to the assembly.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Telerik.WinControls.Docking
{
	/// <exclude/>
	/// <summary>
	/// A collection of DockableWindows
	/// </summary>
	public class DockableWindowCollection : System.Collections.ReadOnlyCollectionBase
	{
		/// <exclude/>
		/// <summary>
		/// Constructor
		/// </summary>
		public DockableWindowCollection()
		{
		}
		
		public DockableWindowCollection(IList sourceList)
		{
			// Entries are taken as they are. The indexer casts each one to IDockable on read, so
			// an entry of another type fails there, not here.
			InnerList.AddRange(sourceList);
		}


		/// <exclude/>
		/// <summary>
		/// Indexer property
		/// </summary>
		public IDockable this[int index]
		{
			get
			{
				return (IDockable)InnerList[index];
			}
		}

		public int IndexOf(IDockable window)
		{
			return InnerList.IndexOf(window);
		}

		public bool Contains(IDockable window)
		{
			return InnerList.Contains(window);
		}

		internal int Add(IDockable window)
		{
			return InnerList.Add(window);
		}

		internal void RemoveAt(int index)
		{
			InnerList.RemoveAt(index);
	
		}

		internal void AddRange(IDockable[] window)
		{
			for (int i=0; i<window.Length; i++)
			{
				Add(window[i]);
			}
		}

		internal void AddRange(DockableWindowCollection value)
		{
			// Entries are appended one by one in the source's order.
			for (int i=0; i<value.Count; i++)
			{
				Add(value[i]);
			}

		}
	}
}
