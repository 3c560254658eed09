/*
 * Holds an ordered list of AutoZero entries and reports changes to listeners through a ListChanged
 * event. Each entry carries a time, a response offset and two flags. Inserting an entry links it
 * to the list through OwnerList, so later property edits on it come back as ItemChanged with its
 * current index. Inserts and removals raise ItemAdded and ItemDeleted. Serialize and DeSerialize
 * move the base data, an item count and then each entry in a fixed order, and both sides must keep
 * that order. Add, Insert, Remove and Clear set MemberModified, and DeSerialize resets it to false
 * once loading ends.
 */
namespace ChromManager
{
	using System;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using System.Threading;
	using System.IO;
	using DevExpress.Data;
	
	/// <summary>
	/// Summary description for AutoZeroList.
	/// </summary>
	public class AutoZeroList : CC_CollectionBase, IXtraListNotify
	{
		
		
		public Mutex tobeExclusivelyUsed = new Mutex();

		public AutoZeroList(object parent) : base(parent)
		{
		}
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			// The count goes first so DeSerialize knows how many entries to read back; an empty
			// list writes only the base data and 0.
			formatter.Serialize(stream, this.Count);			
			for (int i = 0; i < this.Count; i++) {
				this[i].Serialize(stream, formatter);
			}
		}
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);
			// Clearing first makes loading replace the contents rather than append to them; Clear
			// and each Add flag the list as modified, and the last step undoes that.
			this.Clear();
			int count = (int) formatter.Deserialize(stream);
			for (int i = 0; i < count; i++) {
				// The entry is added before its fields are read so that this[i] addresses it, and
				// the add runs OnInsertComplete, which links the entry to this list.
				this.Add(new AutoZero(this));
				this[i].DeSerialize(stream, formatter);
			}
			this.MemberModified = false;
			return true;
		}
		public void CopyFrom(AutoZeroList autoZeroList)
		{
			// Entries are rebuilt as new AutoZero objects owned by this list and filled value by
			// value, so the two lists share no entry instances.
			this.Clear();
			for (int i = 0; i < autoZeroList.Count; i++) 
			{
				this.Add(new AutoZero(this));
				this[i].CopyFrom(autoZeroList[i]);
			}
		}
		protected override void OnInsertComplete(int index, Object value)
		{
			base.OnInsertComplete (index, value);
			AutoZero autoZero = value as AutoZero;
			if(autoZero != null)
			{
				// Linking lets the entry's property setters find this list and report ItemChanged
				// with their index.
				autoZero.OwnerList = this;
			}

			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);

			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}
		/// <summary>
		/// This is protected internal so AutoZero entries can raise ItemChanged through their
		/// owner; with no subscribers it does nothing.
		/// </summary>
		protected internal void OnRecordChanged(ListChangedEventArgs e)
		{
			if(ListChangedEvent != null)
				ListChangedEvent(this, e);
		}

		//----------------------------------------------------
		//
		// public class methods
		//
		//----------------------------------------------------

		public int Add(AutoZero autoZero)
		{ 
			int temp = List.Add(autoZero);
			this.MemberModified = true;
			return temp;
		}
		public bool Contains(AutoZero autoZero)
		{ 
			return List.Contains(autoZero);
		}
		public bool Contains(string name)
		{ 
			for(int i=0; i<this.Count; i++) {
				// Compares the inherited name with ordinal string equality and returns on the
				// first hit.
				if (this[i].name == name) return true; 
			}
			return false;
		}
		public void Remove(AutoZero autoZero) 
		{
			List.Remove(autoZero);
			this.MemberModified = true;
		}
		public void Clear() 
		{ 
			List.Clear(); 
			this.MemberModified = true;
		}
		public void Insert(int index, AutoZero autoZero) 
		{
			List.Insert(index, autoZero);
			this.MemberModified = true;
		}
		public int IndexOf(object value) 
		{
			return List.IndexOf(value);
		}
		public AutoZero this[int index]  
		{ get { return (AutoZero) List[index]; } 
		  set { List[index] = value; }
		}
		public AutoZero this[string name]  
		{ 
			get { 
				for(int i=0; i<this.Count; i++) {
					// Returns the first entry whose name matches, or null when none does.
					if (this[i].name == name) return (AutoZero) List[i]; 
				}
				return null;
			}
			set {
				for(int i=0; i<this.Count; i++) {
					// Only the first match is replaced; an unknown name leaves the list as it was.
					if (this[i].name == name) { List[i] = value; return; }
				}
			}
		}
		
		//-------------------------------------------------------------------
		//
		// ListChanged event 
		//
		//-------------------------------------------------------------------

		private ListChangedEventHandler ListChangedEvent;

		public event ListChangedEventHandler ListChanged
		{
			add { ListChangedEvent += value; }
			remove { ListChangedEvent -= value; }
		}
		
	}
	[Serializable]
	public class AutoZero : MBRObj
	{
		public float time;
		public float responseOffSet = -1;
		public bool toZeroPreviousData=false;
		/// <summary>
		/// Kept only in memory: Serialize, DeSerialize and CopyFrom do not carry it, so a loaded
		/// entry starts with false.
		/// </summary>
		public bool haveCheckedToZeroPreviousData=false;
		

		private AutoZeroList ownerList = null;

		public AutoZero(object parent) : base(parent)
		{
		}
		public AutoZero(object parent, float time, float responseOffSet, bool toZeroPreviousData)
			: base(parent)
		{
			this.time = time;
			this.responseOffSet = responseOffSet;
			this.toZeroPreviousData = toZeroPreviousData;
		}
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			// The field order here must match DeSerialize exactly; activated is inherited and goes
			// last.
			formatter.Serialize(stream, this.time); 
			formatter.Serialize(stream, this.responseOffSet);
			formatter.Serialize(stream, this.toZeroPreviousData);
			formatter.Serialize(stream, this.activated);
		}
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);
			this.time = (float) formatter.Deserialize(stream);
			this.responseOffSet = (float) formatter.Deserialize(stream);
			this.toZeroPreviousData = (bool) formatter.Deserialize(stream);
			this.activated  = (bool) formatter.Deserialize(stream);
			this.MemberModified = false;
			return true;
		}
		public void CopyFrom(AutoZero autoZero)
		{
			this.time = autoZero.time;
			this.responseOffSet = autoZero.responseOffSet;
			this.toZeroPreviousData = autoZero.toZeroPreviousData;
			this.activated = autoZero.activated;
		}
		public virtual void OnRecordChanged()
		{
			// An entry that is not in a list has no owner and raises no event; the index comes
			// from IndexOf at the moment of the change.
			if(this.OwnerList != null)
			{
				this.OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, this.OwnerList.IndexOf(this)));
			}
		}

		// Time////////////////////////////////////////////////////////////



		public float Time
		{
			get { return this.time; } 
			set 
			{ 
				// Equal values are skipped, so no redundant ItemChanged is raised and
				// MemberModified stays as it was; a NaN always counts as a change because NaN !=
				// NaN.
				if(this.Time != value)
				{
					this.time = value;
					this.OnRecordChanged();
					this.MemberModified = true;
					
				}
			}
		}
		// ResponseOffSet////////////////////////////////////////////////////////////
		public float ResponseOffSet
		{
			get { return this.responseOffSet; } 
			set 
			{ 
				if(this.ResponseOffSet != value)
				{
					this.responseOffSet = value;
					this.OnRecordChanged();
					this.MemberModified = true;
				}
			}
		}
		// ToZeroPreviousData////////////////////////////////////////////////////////////
		public bool ToZeroPreviousData
		{
			get { return this.toZeroPreviousData; } 
			set 
			{ 
				if(this.ToZeroPreviousData != value)
				{
					this.toZeroPreviousData = value;
					this.OnRecordChanged();
					this.MemberModified = true;
				}
			}
		}
		// Activated////////////////////////////////////////////////////////////
		public bool Activated
		{
			get { return this.activated; } 
			set 
			{ 
				if(this.Activated != value)
				{
					this.activated = value;
					this.OnRecordChanged();
					this.MemberModified = true;
				}
			}
		}
		

		
		// OwnerList ///////////////////////////////////////////////////////////
		// internal property to track the AutoZero OwnerList
		// it is marked with an internal visibility because
		// AutoZeroList class needs to set the value
		
		internal virtual AutoZeroList OwnerList
		{
			set 
			{ 
				this.ownerList = value; 
			}
			get 
			{ 
				return this.ownerList; 
			}
		}
	}
	
	
}
