/*
 * Keeps an ordered list of DetectorCondition entries and uses the same change-reporting scheme as
 * AutoZeroList. Each entry holds offsets, scaling factors, smoothingPoint, orderOfDerivations and
 * its own AutoZeroList. Inserts link an entry through OwnerList and raise ItemAdded, removals
 * raise ItemDeleted, and property setters on a linked entry raise ItemChanged. An entry's
 * serialized form puts its nested auto-zero list right after the base data and before its numeric
 * fields, so the whole tree is written and read in one pass over the stream. Building an entry
 * needs a Sequence that can be reached through the parent chain.
 */
namespace ChromManager
{
	using System;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using System.IO;	
	using DevExpress.Data;

	/// <summary>
	/// Summary description for DetectorConditions.
	/// </summary>
	public class DetectorConditionList : CC_CollectionBase, IXtraListNotify
	{
		public DetectorConditionList(object parent) : base(parent)
		{
		}
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			// The count goes ahead of the entries so DeSerialize knows how many to read.
			formatter.Serialize(stream, this.Count);			

			for (int i = 0; i < this.Count; i++) {
				this[i].Serialize(stream, formatter);
			}
		}
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);
			// Loading assumes an empty list, since nothing is cleared here and this[i] counts from
			// zero to reach the entry that was just added.
			int count = (int) formatter.Deserialize(stream);			
			for (int i = 0; i < count; i++) {
				// Each new entry's constructor looks up a Sequence through the parent chain, so
				// this list must already sit under one before loading.
				this.Add(new DetectorCondition(this));
				this[i].DeSerialize(stream, formatter);
			}
			// Each Add set MemberModified to true; loading ends with the list marked unmodified.
			this.MemberModified = false;
			return true;
		}
		protected override void OnInsertComplete(int index, Object value)
		{
			base.OnInsertComplete (index, value);
			DetectorCondition detectorCond = value as DetectorCondition;
			if(detectorCond != null)
			{
				// Linking lets the entry's setters report ItemChanged back through this list.
				detectorCond.OwnerList = this;
			}
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}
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

		public int Add(DetectorCondition detectorCondition)
		{ 
			int temp = List.Add(detectorCondition);
			this.MemberModified = true;
			return temp;
		}
		public bool Contains(DetectorCondition detectorCondition)
		{ 
			return List.Contains(detectorCondition);
		}
		public bool Contains(string name)
		{ 
			for(int i=0; i<this.Count; i++) {
				if (this[i].name == name) return true; 
			}
			return false;
		}
		public void Remove(DetectorCondition detectorCondition) 
		{
			List.Remove(detectorCondition);
			this.MemberModified = true;
		}
		public void Clear() 
		{ 
			List.Clear(); 
			this.MemberModified = true;
		}
		public void Insert(int index, DetectorCondition detectorCondition) 
		{
			List.Insert(index, detectorCondition);
			this.MemberModified = true;
		}
		public int IndexOf(object value) 
		{
			return List.IndexOf(value);
		}
		public DetectorCondition this[int index]  
		{ get { return (DetectorCondition) List[index]; } 
		  set { List[index] = value; }
		}
		public DetectorCondition this[string name]  
		{ 
			get { 
				for(int i=0; i<this.Count; i++) {
					// Returns the first entry with that name, or null when none matches.
					if (this[i].name == name) return (DetectorCondition) List[i]; 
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
	public class DetectorCondition : MBRObj
	{
		/// <summary>
		/// The constructor creates this list with this entry as its parent; DeSerialize and
		/// CopyFrom refill it rather than replace it.
		/// </summary>
		public AutoZeroList autoZeroList = null;
		public float timeOffSet;
		public float responseOffSet;
		/// <summary>
		/// The scaling factors start at 1 and smoothingPoint at 3, and these defaults hold until
		/// DeSerialize or CopyFrom overwrites them.
		/// </summary>
		public float timeScalling = 1f;
		public float responseScalling = 1f;
		public int  smoothingPoint = 3;
		public int  orderOfDerivations;
		

		private DetectorConditionList ownerList = null;

		public DetectorCondition(object parent) : base(parent)
		{
			this.autoZeroList = new AutoZeroList(this);
			
			// If no Sequence comes back, reading standards throws, so entries cannot be built
			// outside a sequence.
			Sequence sequence=(Sequence)this.Get_ParentObject("Sequence");
			if(sequence.standards.usage == Standards.enum_Usage.GPC)
			{
				this.smoothingPoint = 3;
			}
			if(sequence.standards.usage == Standards.enum_Usage.GPC)
			{
				this.smoothingPoint = 3;
			}
		}
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			// The nested list writes its own base data, count and entries at this point, so
			// DeSerialize must read it at the same point, before the numeric fields.
			this.autoZeroList.Serialize(stream, formatter);
			formatter.Serialize(stream, this.timeOffSet); 
			formatter.Serialize(stream, this.responseOffSet);
			formatter.Serialize(stream, this.timeScalling); 
			formatter.Serialize(stream, this.responseScalling);
			formatter.Serialize(stream, this.smoothingPoint);		
			formatter.Serialize(stream, this.orderOfDerivations);			
		}
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);
			// AutoZeroList.DeSerialize clears itself before loading, so auto-zero entries left
			// from before are dropped.
			this.autoZeroList.DeSerialize(stream, formatter);
			this.timeOffSet = (float) formatter.Deserialize(stream);
			this.responseOffSet = (float) formatter.Deserialize(stream);
			this.timeScalling = (float) formatter.Deserialize(stream);
			this.responseScalling = (float) formatter.Deserialize(stream);
			this.smoothingPoint = (int) formatter.Deserialize(stream);
			this.orderOfDerivations = (int) formatter.Deserialize(stream);
			this.MemberModified = false;
			return true;
		}
		public void CopyFrom(DetectorCondition detectorCondition)
		{
			// Copying rebuilds the nested list with new AutoZero objects, so the two conditions
			// share no auto-zero entries.
			this.autoZeroList.CopyFrom(detectorCondition.autoZeroList);
			this.timeOffSet = detectorCondition.timeOffSet;
			this.responseOffSet = detectorCondition.responseOffSet;
			this.timeScalling = detectorCondition.timeScalling;
			this.responseScalling = detectorCondition.responseScalling;
			this.smoothingPoint = detectorCondition.smoothingPoint;
			this.orderOfDerivations = detectorCondition.orderOfDerivations;
			// Unlike AutoZero.CopyFrom, this marks the condition as modified after copying.
			this.MemberModified = true;
		}
		public virtual void OnRecordChanged()
		{
			// An entry that is not in a list has no owner and raises no event; its index is looked
			// up when the change happens.
			if(this.OwnerList != null)
			{
				this.OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, this.OwnerList.IndexOf(this)));
			}
		}

		// Name////////////////////////////////////////////////////////////


		public virtual string Name
		{
			get { return this.name; } 
			set 
			{ 
				// Equal values are ignored so listeners get no redundant ItemChanged; a different
				// value raises the event before MemberModified is set.
				if(this.Name != value)
				{
					this.name = value; 
					this.OnRecordChanged();
					this.MemberModified = true;
				}
			}
		}

		// TimeOffSet////////////////////////////////////////////////////////////


		public float TimeOffSet
		{
			get { return this.timeOffSet; } 
			set 
			{ 
				if(this.TimeOffSet != value)
				{
					this.timeOffSet = value;
					this.OnRecordChanged();
					this.MemberModified = true;
				}
			}
		}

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
		public float TimeScalling
		{
			get { return this.timeScalling; } 
			set 
			{ 
				if(this.TimeScalling != value)
				{
					this.timeScalling = value;
					this.OnRecordChanged();
					this.MemberModified = true;
				}
			}
		}
		public float ResponseScalling
		{
			get { return this.responseScalling; } 
			set 
			{ 
				if(this.ResponseScalling != value)
				{
					this.responseScalling = value;
					this.OnRecordChanged();
					this.MemberModified = true;
				}
			}
		}
		public int SmoothingPoint
		{
			get { return this.smoothingPoint; } 
			set 
			{ 
				// No range is enforced here, so zero or negative counts are stored as given and
				// reported like any other change.
				if(this.SmoothingPoint != value)
				{
					this.smoothingPoint = value;
					this.OnRecordChanged();
					this.MemberModified = true;
				}
			}
		}
		public int OrderOfDerivations
		{
			get { return this.orderOfDerivations; } 
			set 
			{ 
				if(this.OrderOfDerivations != value)
				{
					this.orderOfDerivations = value;
					this.OnRecordChanged();
					this.MemberModified = true;
				}
			}
		}
		

		// OwnerList ///////////////////////////////////////////////////////////
		// internal property to track the DetectorCondition OwnerList
		// it is marked with an internal visibility because
		// DetectorConditionList class needs to set the value
		
		internal virtual DetectorConditionList OwnerList
		{
			// DetectorConditionList.OnInsertComplete sets this; removing an entry from the list
			// does not clear it.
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
