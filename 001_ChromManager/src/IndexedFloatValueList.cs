/*
 * Holds an ordered series of IndexedFloatValue items with stream save/load, change events and a
 * modified flag. Serialize writes the base state, the item count and then each item; DeSerialize
 * clears the list and rebuilds it in that order. The insert and removal hooks link items to the
 * list, raise ItemAdded or ItemDeleted and set MemberModified, and the capped Add keeps a rolling
 * window of the latest values.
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
	public class IndexedFloatValueList : CC_CollectionBase, IXtraListNotify
	{
		public IndexedFloatValueList(object parent) : base (parent)
		{
		}

		public override void Serialize(System.IO.Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			formatter.Serialize (stream, Count);
			for (int i=0;i<Count;i++)
			{
				(this[i]).Serialize(stream, formatter);
			}
		}

		public bool DeSerialize(System.IO.Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);
			// Clearing first makes a load replace the old content rather than append to it.
			this.Clear();
			int count = (int)formatter.Deserialize (stream);
			for (int i=0;i<count;i++)
			{
				// The new item is parented to this list and sits at index i, since the list
				// started empty, so DeSerialize fills it in place.
				Add (new IndexedFloatValue(this));
				(this[i]).DeSerialize(stream, formatter);
			}
			// Reset last because Clear and every Add above set it.
			this.MemberModified = false;
			return true;
		}

		protected override void OnInsertComplete(int index, object value) 
		{
			base.OnInsertComplete (index, value);
			if(value is IndexedFloatValue)
				((IndexedFloatValue)value).OwnerList = this;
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
		// the collection of IndexedFloatValue
		public int Add(IndexedFloatValue indexedFloatValue)
		{
			this.MemberModified = true;
            return List.Add(indexedFloatValue);
		}

		/// <summary>
		/// Example with limitedElements 3 holding 1, 2, 3: adding another 3 does nothing, while
		/// adding 4 gives 1, 2, 3, 4 and RemoveAt(0) then trims it to 2, 3, 4. Only the last value
		/// is compared, so a value seen earlier is still appended.
		/// </summary>
		public void Add(IndexedFloatValue indexedFloatValue, int limitedElements)
		{
			if ((Count > 0) &&(indexedFloatValue.floatValue == this[Count-1].floatValue))
				// same as previous one - no update
				return;

			Add(indexedFloatValue);
			while (Count>limitedElements)
			{
				RemoveAt(0);
			}
		}

		public bool Contains(IndexedFloatValue indexedFloatValue)
		{
            return List.Contains(indexedFloatValue);
		}
		public void Remove(IndexedFloatValue indexedFloatValue)
		{
            List.Remove(indexedFloatValue);
			this.MemberModified = true;
		}
		public void Clear()
		{
            List.Clear();
			this.MemberModified = true;
		}
		public void Insert(int index,IndexedFloatValue indexedFloatValue)
		{
            List.Insert(index, indexedFloatValue);
			this.MemberModified = true;
		}
		public int IndexOf(object value) 
		{ 
			return List.IndexOf(value);
		}
		public IndexedFloatValue this[int index]
		{
		    get	{ return (IndexedFloatValue)(List[index]); }	
		    set {List[index] = value;}
		}

		public IndexedFloatValue NextIndexedFloatValue(IndexedFloatValue indexedFloatValue)
		{
			int i = this.IndexOf(indexedFloatValue);
			if (i>= 0 && (i+1) < this.Count)
				return this[i+1];
			return null;
		}

		/// <summary>
		/// Returns null for the first item; an item not in the list gives IndexOf -1, which also
		/// yields null.
		/// </summary>
		public IndexedFloatValue PreviousIndexedFloatValue(IndexedFloatValue indexedFloatValue)
		{
			int i = this.IndexOf(indexedFloatValue);
			if ((i-1) >= 0)
				return this[i-1];
			return null;
		}

        /// <summary>
        /// New items are parented to this list so IndexInList works on them.
        /// </summary>
        public void CopyFrom(RemotableFloatList remotableFloatList)
        {
            this.Clear();
            for (int i = 0; i < remotableFloatList.Count; i++)
            {
                    this.Add(new IndexedFloatValue(this, remotableFloatList[i].floatValue));
            }
        }
	}
}
