/*
 * Keeps an ordered ArrayList of RemotableFloat items behind typed methods and a typed indexer, and
 * saves them as a count followed by each item's float.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Threading;

namespace ChromManager
{
    [Serializable]
    public class RemotableFloatList : System.MarshalByRefObject
    {
        ArrayList arrayList  =  new ArrayList();
		public Mutex tobeExclusivelyUsed  =  new Mutex();

		public Object parent  =  null;
        public RemotableFloatList(Object parent)
        {
            this.parent  =  parent;
        }

        public void Serialize(Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
			// The count is written first so DeSerialize knows how many items to read back.
			formatter.Serialize(stream, Count);
            for(int i=0; i<Count; i++)
            {
				this[i].Serialize(stream, formatter);
			}
		}

		public bool DeSerialize(Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			// Clearing first makes DeSerialize replace the contents, not append to them. Each new
			// item gets this list as its parent.
			Clear();

			int count  =  (int)formatter.Deserialize(stream);
			for(int i=0; i<count; i++)
			{
				this.Add(new RemotableFloat(this));
				this[i].DeSerialize(stream, formatter);
			}

			return true;
		}
		
		public int Add(RemotableFloat remotableFloat)
		{
			arrayList.Add(remotableFloat); 

			// Returns the index of the new item; adding to a list of 3 items returns 3.
			return arrayList.Count - 1;
		}

        public int Count
        {
            get
            {
                return arrayList.Count;
            }			
        }

		public bool Contains(RemotableFloat remotableFloat)
		{
			// RemotableFloat does not override Equals, so this matches by reference: a separate
			// item holding the same value is not found.
			if(arrayList.IndexOf(remotableFloat) > -1) 
				return true;
			else
				return false;
		}

		public void Remove(RemotableFloat remotableFloat)
		{
			arrayList.Remove(remotableFloat);
		}

		public void Clear()
		{
			arrayList.Clear();
		}

		public void Insert(int index, RemotableFloat remotableFloat)
		{
			arrayList.Insert(index, remotableFloat); 
		}

		public int IndexOf(object value)
		{
			return arrayList.IndexOf(value); 
		}

        public RemotableFloat this[int index] 
        {       
            get
            {
                // An index outside 0..Count-1 makes the ArrayList throw
                // ArgumentOutOfRangeException.
                return (RemotableFloat)arrayList[index];
            }
            set
            {
                arrayList[index] = value;
            }
        }

		/// <summary>
		/// Copies values, not objects: every entry becomes a new RemotableFloat owned by this list.
		/// </summary>
		public void CopyFrom(IndexedFloatValueList indexedFloatValueList)
		{
			Clear();

			for(int i=0; i<indexedFloatValueList.Count; i++)
			{
				Add(new RemotableFloat(this, indexedFloatValueList[i].floatValue));
			}
		}
    }
}
