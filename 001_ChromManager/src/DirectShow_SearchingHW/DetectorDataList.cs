/*
 * Ordered collection of DetectorData series. It reports additions, removals and item changes
 * through its ListChanged event and marks itself modified on each change. Serialize writes the
 * base collection data, then the item count, then each series in order. DeSerialize reads the same
 * layout back into freshly created items whose parent is this list.
 */
namespace DirectShow_SearchingHW
{
	using System;
	using System.IO;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Runtime.CompilerServices;

	using DevExpress.XtraEditors;
	using DevExpress.XtraGrid;
	using DevExpress.XtraGrid.Views;
	using DevExpress.XtraGrid.Columns;
	using DevExpress.XtraVerticalGrid;
	using DevExpress.XtraCharts;
	using DevExpress.Data;

	using Microsoft.DirectX;

	using CaliCurve;

	/// <summary>
	/// DetectorDataList 的摘要描述。
	/// </summary>
	[Serializable]
	public class DetectorDataList: CC_CollectionBase, IXtraListNotify
	{
		public float min_X;
		public float max_X;
		public float min_Y;
		public float max_Y;
		public float min_Z;
		public float max_Z;
		public float rangeX;
		public float rangeY;
		public float rangeZ;
		public Vector3 center;
		public float radious;
		private ListChangedEventHandler onListChangedHandler;

		public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			base.Serialize(stream,formatter);
			formatter.Serialize(stream, this.Count);
			for(int i=0; i<this.Count; i++)
			{
				this[i].Serialize(stream, formatter);
			}
		}

		/// <summary>
		/// Must read in the order Serialize wrote: base data, then count, then each item. Each item
		/// is added to the list before its own data is read.
		/// </summary>
		public bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);

			this.Clear();
			int elementCount = (int)formatter.Deserialize(stream);
			for(int i=0; i<elementCount; i++)
			{
				this.Add(new DetectorData(this));
				this[i].DeSerialize(stream, formatter);
			}
			
			// Reset after loading because the Clear and Add calls above each set the flag to true.
			this.MemberModified=false;

			return true;
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			DetectorData detectorData = value as DetectorData;
			// Setting OwnerList lets the inserted series send its own item-changed events through
			// this list.
			if (detectorData != null)
				detectorData.OwnerList = this;
			this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
			this.MemberModified=true;
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
			this.MemberModified=true;
		}

		protected internal void OnRecordChanged(ListChangedEventArgs e)
		{
			if (this.onListChangedHandler != null)
				this.onListChangedHandler(this, e);
		}
		
		public int Add(DetectorData detectorData)
		{
			this.MemberModified=true;
			return base.List.Add(detectorData);
		}

		public bool Contains(DetectorData detectorData)
		{
			return base.List.Contains(detectorData);
		}

		public void Remove(DetectorData detectorData)
		{
			base.List.Remove(detectorData);
			this.MemberModified=true;
		}

		public void Clear()
		{
			base.List.Clear();
			this.MemberModified=true;
		}

		public void Insert(int index, DetectorData detectorData)
		{
			base.List.Insert(index, detectorData);
			this.MemberModified=true;
		}

		public int IndexOf(object value)
		{
			return base.List.IndexOf(value);
		}

		public DetectorData this[int index]
		{
			get{return (DetectorData)this.List[index];}
			set{this.List[index]=value;}
		}

		public DetectorData NextDetectorData(DetectorData detectorData)
		{
			int index=this.IndexOf(detectorData);
			// Returns null when the item is last or not in the list, since IndexOf then gives -1.
			if(index>=0 && index+1<this.Count)
				return this[index+1];
			else
				return null;
		}

		public DetectorData PreviousDetectorData(DetectorData detectorData)
		{
			int index=this.IndexOf(detectorData);
			// Returns null for the first item. It also returns null for an item not in the list,
			// where IndexOf gives -1 and the test sees -2.
			if(index -1>=0)
				return this[index-1];
			else
				return null;
		}

		public event ListChangedEventHandler ListChanged 
		{
			// Synchronized locks on this instance, so concurrent subscribers cannot lose each
			// other's handlers.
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
