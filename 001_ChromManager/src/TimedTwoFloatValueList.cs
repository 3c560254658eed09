/*
 * Keeps an ordered series of TimedTwoFloatValue items with stream save/load, change events and a
 * modified flag. Serialize writes the base state, the item count and then each item. DeSerialize
 * reads the count and adds that many new items parented to this list, filling each one in place.
 * The insert and removal hooks link items back to the list, raise ItemAdded or ItemDeleted and set
 * MemberModified.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using DevExpress.Data;

namespace ChromManager
{
	[Serializable]
	public class TimedTwoFloatValueList : CC_CollectionBase, IXtraListNotify
	{
		public TimedTwoFloatValueList(object parent) : base (parent)
		{
		}

		public override void Serialize(System.IO.Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			// The count goes first so DeSerialize knows how many items follow; an empty list
			// writes just 0.
			formatter.Serialize (stream, Count);
			for (int i=0;i<Count;i++)
			{
				(this[i]).Serialize(stream, formatter);
			}
		}

		/// <summary>
		/// Appends to whatever the list already holds, so loading into a non-empty list puts the
		/// new items after the old ones.
		/// </summary>
		public override bool DeSerialize(System.IO.Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);
			int count = (int)formatter.Deserialize (stream);
			for (int i=0;i<count;i++)
			{
				// Uses the index Add returns, so the item filled is the new one even when the list
				// already held items.
				int index = Add (new TimedTwoFloatValue(this));
				(this[index]).DeSerialize(stream, formatter);
			}
			// Reset after the loop because each Add set it.
			this.MemberModified = false;
			return true;
		}

		/// <summary>
		/// Example: inserting at index 2 raises ItemAdded with index 2; a value of another type is
		/// stored but gets no owner.
		/// </summary>
		protected override void OnInsertComplete(int index, object value) 
		{
			base.OnInsertComplete (index, value);
			if(value is TimedTwoFloatValue)
				((TimedTwoFloatValue)value).OwnerList = this;
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index)); 
			this.MemberModified = true;
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			// the value here is the one removed!
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
			this.MemberModified = true;
		}
        
		// event stuff
		protected internal void OnRecordChanged(ListChangedEventArgs e)
		{
			if (ListChanged != null)
				ListChanged (this, e);
		}
        
		public new event ListChangedEventHandler ListChanged;
		
		// this is all boiler plate code that specifically handles
		// the collection of TimedTwoFloatValue
		public int Add(TimedTwoFloatValue timedTwoFloatValue)
		{
			this.MemberModified = true;
            return List.Add(timedTwoFloatValue);
		}
		public bool Contains(TimedTwoFloatValue timedTwoFloatValue)
		{
            return List.Contains(timedTwoFloatValue);
		}
		public void Remove(TimedTwoFloatValue timedTwoFloatValue)
		{
            List.Remove(timedTwoFloatValue);
			this.MemberModified = true;
		}
		public void Clear()
		{
            List.Clear();
			this.MemberModified = true;
		}
		public void Insert(int index,TimedTwoFloatValue timedTwoFloatValue)
		{
            List.Insert(index, timedTwoFloatValue);
			this.MemberModified = true;
		}
		public int IndexOf(object value) 
		{ 
			return List.IndexOf(value);
		}
		public TimedTwoFloatValue this[int index]
		{
		    get	{ return (TimedTwoFloatValue)(List[index]); }	
		    set {List[index] = value;}
		}

		/// <summary>
		/// Returns null when the item is last or not in the list.
		/// </summary>
		public TimedTwoFloatValue NextTimedTwoFloatValue(TimedTwoFloatValue timedTwoFloatValue)
		{
			int i = this.IndexOf(timedTwoFloatValue);
			if (i>= 0 && (i+1) < this.Count)
				return this[i+1];
			return null;
		}

		/// <summary>
		/// Returns null for the first item or for one not in the list.
		/// </summary>
		public TimedTwoFloatValue PreviousTimedTwoFloatValue(TimedTwoFloatValue timedTwoFloatValue)
		{
			int i = this.IndexOf(timedTwoFloatValue);
			if ((i-1) >= 0)
				return this[i-1];
			return null;
		}
	}
}
