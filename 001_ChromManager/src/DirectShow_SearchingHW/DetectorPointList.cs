/*
 * Ordered collection of detector points owned by a DetectorData. Inserting a point makes this list
 * its owner, so the point's change notices reach ListChanged subscribers. Additions raise
 * ItemAdded and removals raise ItemDeleted. Serialize writes the count followed by each point.
 * DeSerialize reads the count, clears the list and rebuilds it point by point in the same order.
 */
namespace DirectShow_SearchingHW
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Runtime.CompilerServices;
	using DevExpress.Data;

	/// <summary>
	/// DetectorPointList 的摘要描述。
	/// </summary>
	public class DetectorPointList: CC_CollectionBase, IXtraListNotify
	{
		public DetectorPointList(Object parent):base(parent)
		{
		}
		
		public void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			formatter.Serialize(stream, this.Count);
			for(int i=0; i<this.Count; i++)
			{
				this[i].Serialize(stream, formatter);
			}
		}

		public void DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			// The count is read before Clear, so the list is emptied only after the stream has
			// yielded a count.
			int elementCount = (int)formatter.Deserialize(stream);
			this.Clear();
			for(int i=0; i<elementCount; i++)
			{
				// Each point is added before its data is read, so its OwnerList is already set
				// while it loads.
				this.Add(new DetectorPoint(this));
				this[i].DeSerialize(stream, formatter);
			}
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			DetectorPoint detectorPoint = value as DetectorPoint;
			if (detectorPoint != null)
				detectorPoint.OwnerList = this;
			this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}

		private ListChangedEventHandler onListChangedHandler;

		protected internal void OnRecordChanged(ListChangedEventArgs e)
		{
			if (this.onListChangedHandler != null)
				this.onListChangedHandler(this, e);
		}

		/// <summary>
		/// Unlike DetectorDataList.Add, this does not touch MemberModified.
		/// </summary>
		public int Add(DetectorPoint detectorPoint)
		{
			int index=base.List.Add(detectorPoint);
			return index;
		}

		public bool Contains(DetectorPoint detectorPoint)
		{
			return base.List.Contains(detectorPoint);
		}

		public void Remove(DetectorPoint detectorPoint)
		{
			base.List.Remove(detectorPoint);
		}

		public void Clear()
		{
			base.List.Clear();
		}

		public void Insert(int index, DetectorPoint detectorPoint)
		{
			base.List.Insert(index, detectorPoint);
		}

		public int IndexOf(object value)
		{
			return base.List.IndexOf(value);
		}

		public DetectorPoint this[int index]
		{
			get{return (DetectorPoint)this.List[index];}
			set{this.List[index]=value;}
		}

		public event ListChangedEventHandler ListChanged 
		{
			// Synchronized locks on the list instance while handlers are added or removed.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{
				this.onListChangedHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				this.onListChangedHandler -= value;
			}
		}

	}
}
