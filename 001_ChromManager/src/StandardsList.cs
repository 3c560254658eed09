using System;
using System.IO;
using System.ComponentModel;
using System.Runtime.Serialization;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data;

namespace ChromManager
{
	/// <summary>
	/// A strongly-typed collection of <see cref="Standards"/> objects.
	/// </summary>
	[Serializable]
	public class StandardsList : CC_CollectionBase, IXtraListNotify
	{
		// Events

		/// <summary>
		/// Occurs when the list or an item in the list changes.
		/// </summary>
		public event ListChangedEventHandler ListChanged;

		public StandardsList(object parent) : base(parent)
        {
		}

		/// <summary>
		/// Writes the base data first, then the item count, then each item in order. DeSerialize
		/// reads the same layout, so the order of these steps must stay in step with it.
		/// </summary>
		public void Serialize(Stream stream, IFormatter formatter)
		{    
			base.Serialize(stream,  formatter);
			formatter.Serialize(stream, Count);
			for(int i=0; i<Count; i++)
				this[i].Serialize(stream,  formatter);
		}

		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{    
			base.DeSerialize(stream,  formatter);
			// Clears the list before reading so that loaded items replace the current ones instead
			// of being appended. Each Add raises ItemAdded, so listeners see the list rebuilt one
			// item at a time.
			Clear();
			int theCount = (int)formatter.Deserialize(stream);
			for(int i=0; i<theCount; i++)
			{
				// The new item is added before its data is read. It therefore gets its owner and
				// its index i before DeSerialize fills it in.
				Add(new Standards(this));
				this[i].DeSerialize(stream,  formatter);
			}

			// Reset last because Clear and Add both mark the list modified. A freshly loaded list
			// counts as unchanged.
			MemberModified = false;
			return (true);
		}

		// Protected methods

		/// <summary>
		/// Called after the data content of an item in the list has been set 
		/// </summary>
		/// <param name="index">The index of the item in the list being set. </param>
		/// <param name="value">The new value for the item in the list being set. </param>
		protected override void OnInsertComplete(int index, Object value)
		{
			// This returns the base class (CC_CollectionBase) to its default behavior.
			base.OnInsertComplete(index, value);

			// This sets the owner list of the added standards
			// to this instance of the StandardsList class
			Standards standards = value as Standards;
			// Items that are not Standards keep no owner link, but ItemAdded is still raised for
			// them.
			if (standards != null)
			{
				standards.OwnerList = this;
			}
			// Now this passes the whole list along with the changed type...
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded,index));
			// Also set for inserts made through the indexer or base methods, which bypass Add and
			// Insert.
			MemberModified = true;
		}

		/// <summary>
		/// Called after an item has been removed from the list. 
		/// </summary>
		/// <param name="index">The index of the item removed from the list. </param>
		/// <param name="value">The value of the item removed from the list. </param>
		protected override void OnRemoveComplete(int index, Object value)
		{
			// This returns the base class (CC_CollectionBase) to its default behavior.
			base.OnRemoveComplete(index, value);
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted,index));
			MemberModified = true;
		}

		/// <summary>
		/// Fires the ListChanged event.
		/// </summary>
		protected internal void OnRecordChanged(ListChangedEventArgs e) 
		{
			// Raised only when at least one handler is attached. The event is raised on the thread
			// that changed the list.
			if (ListChanged != null) ListChanged(this, e);
		}

		/// <summary>
		/// Adds standards to the end of the StandardsList.
		/// </summary>
		public int Add(Standards standards) 
		{ 
			MemberModified = true;
			return List.Add(standards);
		}

		/// <summary>
		///  Determines whether a standards is in the list.
		/// </summary>
		public bool Contains(Standards standards) 
		{ 
			return List.Contains(standards);
		}

		/// <summary>
		///  Removes the first occurrence of a specific value from the list.
		/// </summary>
		public void Remove(Standards standards) 
		{ 
			List.Remove(standards);
			MemberModified = true;
		}

		/// <summary>
		///  Removes all elements from the list.
		/// </summary>
		public void Clear() 
		{ 
			List.Clear();
			MemberModified = true;
		}

		/// <summary>
		///  Inserts an element into the list at a specified index.
		/// </summary>
		public void Insert(int index, Standards standards) 
		{ 
			List.Insert(index, standards);
			MemberModified = true;
		}

		/// <summary>
		///  Returns the index of the specified element, -1 if not found.
		/// </summary>
		public int IndexOf(Object value) 
		{ 
			return List.IndexOf(value);
		}
		
		/// <summary>
		///  Sets or retrieves the element in the list at the given index.
		/// </summary>
		public new Standards this[int index]
		{
			get { return (Standards)List[index]; }
			set { List[index] = value; }
		}

		public Standards NextStandards(Standards standards)
		{
			int i = IndexOf(standards);
			// Returns null when the item is last or not in the list.
			if (i >= 0 && i+1 < Count)
				return this[i+1];
			else
				return null;
		}

		public Standards PreviousStandards(Standards standards)
		{
			int i = IndexOf(standards);
			// Returns null for the first item. An item that is not found gives i = -1, so i-1 = -2
			// and the result is also null.
			if (i-1 >= 0)
				return this[i-1];
			else
				return null;
		}
	}
}
