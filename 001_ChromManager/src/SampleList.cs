/*
 * Shows one sample's ordered list of Sample objects and reads and writes it as a stream through an
 * IFormatter. Serialize writes the base data, then the count, then each sample, and DeSerialize
 * reads back in that same order, rebuilding each sample as a child of this list. Add, Remove,
 * Clear and Insert set MemberModified, and the insert and remove hooks raise ListChanged so that
 * bound views follow each change.
 */
using System;
using System.ComponentModel;
using DevExpress.Data;
using System.IO;
using System.Runtime.Serialization;

namespace ChromManager
{
	/// <summary>
	/// Summary description for SampleList.
	/// </summary>
	public class SampleList : CC_CollectionBase, IXtraListNotify 
	{
		public SampleList(object parent) : base(parent) {}

		public override void Serialize(Stream stream, IFormatter formatter) 
		{
			base.Serialize (stream, formatter);

			formatter.Serialize(stream, Count);
			for (int i = 0; i<Count; i++) 
				this[i].Serialize(stream, formatter);
		}
		public override bool DeSerialize(Stream stream, IFormatter formatter) 
		{
			base.DeSerialize (stream, formatter);
			// Clearing first makes the loaded samples replace any current ones instead of being
			// appended to them.
			Clear();
			int c=(int)formatter.Deserialize(stream);
			for (int i = 0; i<c; i++) 
			{	
				// Each sample is added before its own data is read, so this[i] refers to the new
				// object.
				Add(new Sample(this));
				this[i].DeSerialize(stream, formatter);
			}
			// Add and Clear above both set MemberModified, so it is reset here to mark the freshly
			// read list as unchanged.
			MemberModified=false;
			return true;
		}
		#region Standard Collection Class Methods
		protected override void OnInsertComplete(int index, object value) 
		{	base.OnInsertComplete (index, value);
			// A sample's OwnerList is the StepList that holds it on the plate, so it is not set
			// here. ListChanged lets bound grids show inserts and removals at once.
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));}
		protected override void OnRemoveComplete(int index, object value) 
		{	base.OnRemoveComplete (index, value);
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));}
		/// <summary>
		/// Raises ListChanged only when a handler is attached, so a list with no bound view adds
		/// and removes items without error.
		/// </summary>
		protected internal void OnRecordChanged(ListChangedEventArgs e) 
		{	if (ListChanged != null) 
				this.ListChanged(this, e);}
		public int Add(Sample sample) 
		{	int retVal=List.Add(sample);
			MemberModified=true;
			return retVal;}
		public bool Contains(Sample sample)
		{	return List.Contains(sample);}
		/// <summary>
		/// Searches linearly by name and returns false only after every sample has been checked
		/// without a match.
		/// </summary>
		public bool Contains(string name)
		{	for(int i=0;i<Count;i++)
				if (this[i].name==name)
					return true;
					return false;}
		public void Remove(Sample sample)
		{	List.Remove(sample);
			MemberModified=true;}
		public void Clear()
		{	List.Clear();
			MemberModified=true;}
		public void Insert(int index, Sample sample) 
		{	List.Insert(index, sample);
			MemberModified=true;}
		public int IndexOf(object value) 
		{	return List.IndexOf(value);}
		public Sample this[int index]
		{	get {return (Sample)List[index];}
			set {List[index] = value;}
		}
		/// <summary>
		/// Matches the first sample with the given name. The getter returns null when no sample has
		/// that name, and the setter then leaves the list unchanged.
		/// </summary>
		public Sample this[string name]
		{	get 
			{	for(int i=0;i<Count;i++)
					if (this[i].name==name)
						return (Sample)List[i];
				return null;
			}
			set 
			{	for(int i=0;i<Count;i++)
					if (this[i].name==name)
					{	List[i] = value;
						return;
					}
			}
		}
		public event ListChangedEventHandler ListChanged;
		#endregion Standard Collection Class Methods
	}
}
