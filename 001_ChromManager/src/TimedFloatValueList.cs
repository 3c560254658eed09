/*
 * Holds an ordered series of TimedFloatValue items, raising ListChanged and setting MemberModified
 * whenever the list changes. Inserting links each item back through OwnerList, so its later edits
 * also arrive as ItemChanged events. Next and Previous step one position from a given item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Data;

namespace ChromManager
{
	[Serializable]
	public class TimedFloatValueList : CC_CollectionBase, IXtraListNotify
	{
		public TimedFloatValueList(object parent) : base (parent)
		{
		}

		/// <summary>
		/// Runs for Add and Insert alike; without the owner link set here, later property edits on
		/// the item would raise nothing.
		/// </summary>
		protected override void OnInsertComplete(int index, object value) 
		{
			base.OnInsertComplete (index, value);
			if(value is TimedFloatValue)
				((TimedFloatValue)value).OwnerList = this;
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
		// the collection of TimedFloatValue
		public int Add(TimedFloatValue timedFloatValue)
		{
			this.MemberModified = true;
            return List.Add(timedFloatValue);
		}
		public bool Contains(TimedFloatValue timedFloatValue)
		{
            return List.Contains(timedFloatValue);
		}
		public void Remove(TimedFloatValue timedFloatValue)
		{
            List.Remove(timedFloatValue);
			this.MemberModified = true;
		}
		public void Clear()
		{
            List.Clear();
			this.MemberModified = true;
		}
		public void Insert(int index,TimedFloatValue timedFloatValue)
		{
            List.Insert(index, timedFloatValue);
			this.MemberModified = true;
		}
		public int IndexOf(object value) 
		{ 
			return List.IndexOf(value);
		}
		public TimedFloatValue this[int index]
		{
		    get	{ return (TimedFloatValue)(List[index]); }	
		    set {List[index] = value;}
		}

		/// <summary>
		/// Example in a list of three: the second item gives the third, the third gives null, and
		/// an item not in the list gives null.
		/// </summary>
		public TimedFloatValue NextTimedFloatValue(TimedFloatValue timedFloatValue)
		{
			int i = this.IndexOf(timedFloatValue);
			if (i>= 0 && (i+1) < this.Count)
				return this[i+1];
			return null;
		}

		/// <summary>
		/// Returns null for the first item and, since IndexOf is then -1, for an item not in the
		/// list.
		/// </summary>
		public TimedFloatValue PreviousTimedFloatValue(TimedFloatValue timedFloatValue)
		{
			int i = this.IndexOf(timedFloatValue);
			if ((i-1) >= 0)
				return this[i-1];
			return null;
		}
	}
}
