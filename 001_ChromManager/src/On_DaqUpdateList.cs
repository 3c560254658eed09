/*
 * A typed list of On_DaqUpdate items built on CC_CollectionBase. It raises IXtraListNotify
 * ListChanged events so bound grids follow inserts, deletes, replacements and clears. Every
 * mutating path sets MemberModified, and items that are inserted or assigned get OwnerList pointed
 * back at this list.
 */
using System;

namespace ChromManager {
	[Serializable]
	public class On_DaqUpdateList : CC_CollectionBase , DevExpress.Data.IXtraListNotify{
		public On_DaqUpdateList(Object parent) : base(parent){
		}

		/// <summary>
		/// Add and Insert both go through List, so this hook is where added items get their owner
		/// and the ItemAdded notice is raised.
		/// </summary>
		protected override void OnInsertComplete(int index, Object value) {
			base.OnInsertComplete (index, value);
			On_DaqUpdate theOn_DaqUpdate = value as On_DaqUpdate;
			if (theOn_DaqUpdate != null)
				theOn_DaqUpdate.OwnerList = this;
			this.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemAdded, index));
			this.MemberModified = true;
		}

		/// <summary>
		/// Grids are notified for adds and deletes. Replacing an entry through the indexer raises
		/// ItemChanged, and calling Clear raises Reset.
		/// </summary>
		protected override void OnRemoveComplete(int index, Object value) {
			base.OnRemoveComplete (index, value);
			this.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemDeleted, index));
			this.MemberModified = true;
		}

		public event System.ComponentModel.ListChangedEventHandler ListChanged;

		/// <summary>
		/// Raises ListChanged only when at least one handler is subscribed.
		/// </summary>
		protected internal void OnRecordChanged(System.ComponentModel.ListChangedEventArgs e) {
			if(ListChanged != null)
				ListChanged(this, e);
		}

		public int Add(On_DaqUpdate on_DaqUpdate) {
			this.MemberModified = true;
			return List.Add(on_DaqUpdate);
		}
		public bool Contains(On_DaqUpdate on_DaqUpdate) {
			return List.Contains(on_DaqUpdate);
		}
		public void Remove(On_DaqUpdate on_DaqUpdate) {
			List.Remove(on_DaqUpdate);
			this.MemberModified = true;
		}
		public void Clear() {
			List.Clear();
			this.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.Reset, -1));
			this.MemberModified = true;
		}
		public void Insert(int index, On_DaqUpdate on_DaqUpdate) {
			List.Insert(index, on_DaqUpdate);
			this.MemberModified = true;
		}
		public int IndexOf(Object value) {
			return List.IndexOf(value);
		}

		/// <summary>
		/// The setter goes through List and OnInsertComplete does not run, so the owner link and
		/// the ItemChanged notice are set here.
		/// </summary>
		public On_DaqUpdate this[int index] {
			get {return (On_DaqUpdate)List[index];}
			set {
				List[index] = value;
				if (value != null)
					value.OwnerList = this;
				this.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, index));
				this.MemberModified = true;
			}
		}

		/// <summary>
		/// Returns null when the item is the last one or is not in the list.
		/// </summary>
		public On_DaqUpdate NextOn_DaqUpdate(On_DaqUpdate on_DaqUpdate) {
			int index = this.IndexOf(on_DaqUpdate);
			if((index >= 0) && (index+1 < this.Count))
				return this[index+1];
			else
                return null;
		}

		/// <summary>
		/// An item not in the list has index -1, so the test fails and null is returned, just as
		/// for the first item.
		/// </summary>
		public On_DaqUpdate PreviousOn_DaqUpdate(On_DaqUpdate on_DaqUpdate) {
			int index = this.IndexOf(on_DaqUpdate);
			if(index-1 >= 0) 
				return this[index-1];
			else
                return null;
		}

	}//On_DaqUpdateList
} 
