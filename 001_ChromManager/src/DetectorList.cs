/*
 * Holds Detector objects for binding and persistence, raising ListChanged events for inserts,
 * removals and per-item changes. On insert, each detector gets a back-reference to the list, which
 * lets Detector.OnRecordChanged report ItemChanged through the same ListChanged event. The stream
 * format is the base data, then a count, then each detector's own data in index order.
 */
namespace ChromManager
{
	using System;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using System.IO;

	public class DetectorList: CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
		public DetectorList(object parent): base(parent)
		{}

		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);

			formatter.Serialize(stream, Count);

			for(int i = 0; i < Count; i++)
			{
				this[i].Serialize(stream, formatter);
			}
		}

		/// <summary>
		/// Mirrors Serialize: reads the count, then for each entry appends a new detector parented
		/// to this list and fills it from the stream, then clears MemberModified.
		/// </summary>
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);

			int count = (int)formatter.Deserialize(stream);

			for(int i = 0; i < count; i++)
			{
				this.Add(new Detector(this));

				this[i].DeSerialize(stream, formatter);
			}

			MemberModified = false;
			return true;                                              
		}

		/// <summary>
		/// Setting OwnerList here is what lets Detector.OnRecordChanged find this list later;
		/// values that are not a Detector are still reported as added.
		/// </summary>
		protected override void OnInsertComplete(int index, object value) 
		{
			base.OnInsertComplete(index, value);

			Detector detector = value as Detector;

			if(detector != null) // Owner list
				detector.OwnerList = this;
			
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}
		
		protected override void OnRemoveComplete(int index, object value) 
		{
			base.OnRemoveComplete(index, value);
			
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}

		protected internal void OnRecordChanged(ListChangedEventArgs e) 
		{
			if(ListChanged != null)
				ListChanged(this, e);
		}

		public event ListChangedEventHandler ListChanged;

		public int Add(Detector detector)
		{
			int index = List.Add(detector);
			return index;
		}
		
		public bool Contains(Detector detector)
		{
			return List.Contains(detector);
		}

		/// <summary>
		/// Compares names with ==, so the match is exact and case-sensitive; an empty list returns
		/// false.
		/// </summary>
		public bool Contains(string name)
		{
			for(int i = 0; i < Count; i++)
			{
				if(this[i].name == name)
					return true;
			}

			return false;
		}

		public void Remove(Detector detector)
		{
			List.Remove(detector);
		}

		public void Insert(int index, Detector detector)
		{
			List.Insert(index, detector);
		}

		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}

		public Detector this[int index] {
			get {
				return (Detector)List[index];
			} 
			
			set {
				List[index] = value;
			}
		}

		/// <summary>
		/// Both accessors act only on the first detector whose name matches; the getter returns
		/// null when none matches, and the setter then changes nothing.
		/// </summary>
		public Detector this[string name]
		{
			get {
				for(int i = 0; i < Count; i++)
				{
					if(this[i].name == name)
						return (Detector)List[i];
				}
				
				return null;
			}

			set {
				for(int i = 0; i < Count; i++)
				{
					if(this[i].name == name)
					{
						List[i] = value;
						break;
					}
				}
			}
		}
	}
}
