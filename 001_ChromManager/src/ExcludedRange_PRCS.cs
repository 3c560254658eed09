/*
 * Keeps a list of time ranges that can be written to a stream, copied, and asked whether a time
 * falls in any of them. Each range added gets the list as its OwnerList. A changed BeginTime or
 * EndTime therefore raises ItemChanged through the list's ListChanged event with that range's
 * index, while inserts and removals raise ItemAdded and ItemDeleted. Add, Remove and Clear mark
 * the list modified; DeSerialize clears the mark after rebuilding.
 */
namespace ChromManager
{
	using System;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using System.IO;
	using DevExpress.Data;

	/// <summary>
	/// Time ranges (min) excluded from peak identification; the "Peak filters" grid binds to it.
	/// </summary>
	public class ExcludedRange_PRCSList : CC_CollectionBase, IXtraListNotify
	{
		public ExcludedRange_PRCSList(object parent) : base(parent)
		{
		}
		/// <summary>
		/// Layout is base fields, the count, then each range in order. It must stay in step with
		/// DeSerialize.
		/// </summary>
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			formatter.Serialize(stream, this.Count);
			for (int i = 0; i < this.Count; i++) {
				this[i].Serialize(stream, formatter);
			}
		}
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);
			// Existing ranges are dropped first, so loading replaces rather than appends; each Add
			// below raises ItemAdded and sets the owner.
			this.Clear();
			// Reads exactly the count Serialize wrote, then that many ranges in the same order.
			int count = (int) formatter.Deserialize(stream);
			for (int i = 0; i < count; i++) {
				this.Add(new ExcludedRange_PRCS(this));
				this[i].DeSerialize(stream, formatter);
			}
			// Clear and Add set MemberModified, so it is reset here to mark freshly loaded data as
			// unchanged.
			this.MemberModified = false;
			return true;
		}
		/// <summary>
		/// Rebuilds this list with new ranges owned by it, leaving the source untouched.
		/// </summary>
		public void CopyFrom(ExcludedRange_PRCSList excludedRange_PRCSList)
		{
			// MemberModified stays true afterwards, because Clear and Add set it and nothing here
			// resets it.
			this.Clear();
			for (int i = 0; i < excludedRange_PRCSList.Count; i++)
			{
				this.Add(new ExcludedRange_PRCS(this));
				this[i].CopyFrom(excludedRange_PRCSList[i]);
			}
		}
		/// <summary>
		/// True when the time (min) lies in any [BeginTime, EndTime].
		/// </summary>
		public bool IsIncluded(float time)
		{
			for (int i = 0; i < this.Count; i++) {
				// Both ends count: with a range of 2 to 3, the times 2 and 3 are included and 3.01
				// is not. An empty list, or a range whose begin lies past its end, matches
				// nothing.
				if (time >= this[i].BeginTime && time <= this[i].EndTime) return true;
			}
			return false;
		}
		protected override void OnInsertComplete(int index, Object value)
		{
			base.OnInsertComplete (index, value);
			ExcludedRange_PRCS excludedRange_PRCS = value as ExcludedRange_PRCS;
			if(excludedRange_PRCS != null)
			{
				// The owner link lets the range's setters find its index and report through this
				// list.
				excludedRange_PRCS.OwnerList = this;
			}

			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);

			// The index is the position the range had before it was removed.
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}
		protected internal void OnRecordChanged(ListChangedEventArgs e)
		{
			// With no subscribers the change goes unreported.
			if(ListChangedEvent != null)
				ListChangedEvent(this, e);
		}

		public int Add(ExcludedRange_PRCS excludedRange_PRCS)
		{
			int temp = List.Add(excludedRange_PRCS);
			this.MemberModified = true;
			return temp;
		}
		public void Remove(ExcludedRange_PRCS excludedRange_PRCS)
		{
			List.Remove(excludedRange_PRCS);
			this.MemberModified = true;
		}
		public void Clear()
		{
			List.Clear();
			this.MemberModified = true;
		}
		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}
		public ExcludedRange_PRCS this[int index]
		{ get { return (ExcludedRange_PRCS) List[index]; }
		  set { List[index] = value; }
		}

		private ListChangedEventHandler ListChangedEvent;

		public event ListChangedEventHandler ListChanged
		{
			add { ListChangedEvent += value; }
			remove { ListChangedEvent -= value; }
		}
	}
	[Serializable]
	public class ExcludedRange_PRCS : MBRObj
	{
		/// <summary>
		/// Times in min. The defaults 0 and 1 pass the grid's validation, because Add sets nothing.
		/// </summary>
		public float beginTime = 0;
		public float endTime = 1;

		private ExcludedRange_PRCSList ownerList = null;

		public ExcludedRange_PRCS(object parent) : base(parent)
		{
		}
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			formatter.Serialize(stream, this.beginTime);
			formatter.Serialize(stream, this.endTime);
		}
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);
			this.beginTime = (float) formatter.Deserialize(stream);
			this.endTime = (float) formatter.Deserialize(stream);
			this.MemberModified = false;
			return true;
		}
		public void CopyFrom(ExcludedRange_PRCS excludedRange_PRCS)
		{
			// Fields are copied directly, bypassing the setters, so no ItemChanged is raised and
			// MemberModified is not set.
			this.beginTime = excludedRange_PRCS.beginTime;
			this.endTime = excludedRange_PRCS.endTime;
		}
		public virtual void OnRecordChanged()
		{
			if(this.OwnerList != null)
			{
				// Reports ItemChanged at the range's current index; a range with no owner list
				// reports nothing.
				this.OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, this.OwnerList.IndexOf(this)));
			}
		}

		public float BeginTime
		{
			get { return this.beginTime; }
			set
			{
				// Only a real change notifies the list and marks the range modified; assigning the
				// same value does nothing.
				if(this.BeginTime != value)
				{
					this.beginTime = value;
					this.OnRecordChanged();
					this.MemberModified = true;
				}
			}
		}
		public float EndTime
		{
			get { return this.endTime; }
			set
			{
				if(this.EndTime != value)
				{
					this.endTime = value;
					this.OnRecordChanged();
					this.MemberModified = true;
				}
			}
		}

		internal virtual ExcludedRange_PRCSList OwnerList
		{
			set { this.ownerList = value; }
			get { return this.ownerList; }
		}
	}
}
