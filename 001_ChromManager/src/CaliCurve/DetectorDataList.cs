/*
 * Ordered collection of DetectorData entries, one per standard component, with list-change
 * notification for DevExpress-bound controls and a MemberModified flag marking edits. Inserting an
 * entry sets its OwnerList so the entry can report its own changes through ListChanged.
 * Serialization writes the base state, the count and each entry in order.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CaliCurve
{
	/// <summary>
	/// Data of a line diagram for calibration curves is 1 element in a DetectorDataList for caliCurveList_Array in standards.
	/// </summary>
	[Serializable()]
	public class DetectorDataList : ChromManager.CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
		/// <summary>
		/// This event handler allows the built-in and custom controllers to be notified when collection 
		/// items are changed (see <see cref="DevExpress.Data.IXtraListNotify"/>).
		/// </summary>
		[field: NonSerialized]
		public event ListChangedEventHandler ListChanged;
		public System.Threading.Mutex tobeExclusivelyUsed = new System.Threading.Mutex();
		public DetectorDataList(object parent) : base(parent) { }
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);

			formatter.Serialize(stream, this.Count);
			for(int n=0; n<this.Count; n++)
			{
				this[n].Serialize(stream, formatter);
			}
		}
		/// <summary>
		/// Reads in the order Serialize writes, rebuilding each entry with this list as parent
		/// before it reads itself. MemberModified is reset last because Clear, Add and the insert
		/// hook all set it. Always returns true.
		/// </summary>
		public bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);

			this.Clear();
			int nElement = (int)formatter.Deserialize(stream);
			for(int nIndex=0; nIndex<nElement; nIndex++)
			{
				this.Add(new DetectorData(this));
				this[nIndex].DeSerialize(stream, formatter);
			}

			this.MemberModified = false;

			return true;		
		}
		public void Update_displayedCurveList() 
		{
			for(int nIndex=0; nIndex<this.Count; nIndex++)
			{
				this[nIndex].Update_displayedCurveList();
			}
		}
		public void DisposeZommingAndScrollingControls()
		{
			for(int nIndex=0; nIndex<this.Count; nIndex++)
			{
				this[nIndex].displayedCurveList.DisposeZommingAndScrollingControls();
			}
		}		
		#region NotifyCollection Members
		/// <summary>
		/// Links the entry back to this list, then notifies listeners; both Add and Insert pass
		/// through this hook.
		/// </summary>
		protected override void OnInsertComplete(int index, object value) 
		{
			base.OnInsertComplete(index, value);

			DetectorData data = value as DetectorData;
			if (data != null) 
				data.OwnerList = this;

			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
			this.MemberModified = true;
		}
		protected override void OnRemoveComplete(int index, object value) 
		{
			base.OnRemoveComplete(index, value);
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
			this.MemberModified = true;
		}
		/// <summary>
		/// Does nothing when no handler is subscribed.
		/// </summary>
		protected internal void OnRecordChanged(ListChangedEventArgs e) 
		{
			if(ListChanged != null) 
				ListChanged(this, e);
		}
		#endregion
		public int Add(DetectorData detectorData)
		{
			this.MemberModified = true;
			return List.Add(detectorData);
		}
		public bool Contains(DetectorData detectorData)
		{
			return List.Contains(detectorData);
		}
		public void Remove(DetectorData detectorData)
		{
			List.Remove(detectorData);
			this.MemberModified = true;
		}
		public void Clear()
		{
			List.Clear();
			this.MemberModified = true;
		}
		public void Insert(int index, DetectorData detectorData)
		{
			List.Insert(index, detectorData);
			this.MemberModified = true;
		}
		public int IndexOf(object value) 
		{
			return List.IndexOf(value);
		}		
		public DetectorData this[int index]
		{
			get
			{
				return ((DetectorData)(List[index]));
			}
			set
			{
				List[index] = value;
			}
		}
		/// <summary>
		/// Entry after the given one, or null when it is last or not in the list.
		/// </summary>
		public DetectorData NextDetectorData(DetectorData detectorData)
		{
			int indexInDetectorDataList = this.IndexOf(detectorData);
			if(indexInDetectorDataList >= 0  &&  indexInDetectorDataList + 1 < this.Count)
			{
				return this[indexInDetectorDataList + 1];
			}
			else
			{
				return null;
			}
		}
		/// <summary>
		/// Entry before the given one, or null when it is first; an absent entry gives IndexOf -1,
		/// so -2 also yields null.
		/// </summary>
		public DetectorData PreviousDetectorData(DetectorData detectorData)
		{
			int indexInDetectorDataList = this.IndexOf(detectorData);
			if(indexInDetectorDataList - 1 >= 0)
			{
				return this[indexInDetectorDataList - 1];
			}
			else
			{
				return null;
			}
		}
	}
}
