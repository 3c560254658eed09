/*
 * Stores Device objects in an ArrayList and writes or rebuilds them as a count followed by each
 * device's data. Unlike DetectorList it raises no change events, and DeSerialize empties the list
 * first, so loading replaces the contents instead of appending.
 */
namespace ChromManager
{
	using System;
	using System.Collections;
	using System.Threading;

	[Serializable]
	public class DeviceList: MarshalByRefObject
	{
		private ArrayList				arrayList			= new ArrayList();

		public Mutex					tobeExclusivelyUsed	= new Mutex();
		
		public object					parent				= null;

		public DeviceList(object parent)
		{
			this.parent = parent;
		}

		public void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			formatter.Serialize(stream, Count);
			for(int i = 0; i < Count; i++)
			{
				this[i].Serialize(stream, formatter);
			}
		}

		/// <summary>
		/// Clearing first keeps this[i] pointing at the device just added in each step; each new
		/// device gets this list as its parent.
		/// </summary>
		public bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			Clear();

			int count = (int)formatter.Deserialize(stream);
			for(int i = 0; i < count; i++)
			{
				this.Add(new Device(this));

				this[i].DeSerialize(stream, formatter);
			}

			return true;
		}

		/// <summary>
		/// Returns Count - 1 after the append, which is the new item's index because Add always
		/// appends at the end.
		/// </summary>
		public int Add(Device device)  
		{ 
			this.arrayList.Add(device); 
			return this.arrayList.Count - 1;
		} 

		public int Count 
		{
			get	{ 
				return arrayList.Count; 
			}
		}

		public bool Contains(Device device) 
		{
			if(arrayList.IndexOf(device) > -1)
				return true;
			return false;
		}

		public void Remove(Device device)
		{
			arrayList.Remove(device);
		}

		public void Clear()
		{
			arrayList.Clear();
		}

		public void Insert(int index, Device device)
		{
			arrayList.Insert(index, device);
		}

		public int IndexOf(object value) 
		{
			return this.arrayList.IndexOf(value); 
		}


		public Device this[int index]
		{
			get 
			{
				return (Device)arrayList[index];
			} 
			set 
			{
				arrayList[index] = value;
			}
		}
	}
}
