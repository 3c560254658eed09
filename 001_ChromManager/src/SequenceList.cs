using System;
using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

using DevExpress.Data;
using DevExpress.XtraEditors;

namespace ChromManager
{
	/// <summary>
	/// Collection of sequences with change notification.
	/// </summary>
	public class SequenceList : CC_CollectionBase, IXtraListNotify
	{
		/// <summary>
		/// event to be fired when row is changed
		/// </summary>
		private ListChangedEventHandler listChanged;
		/// <summary>
		/// constructor
		/// </summary>
		public SequenceList(object parent) : base(parent) {}
		/// <summary>
		/// Serialize
		/// </summary>
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			// Order matters: base state, then the element count, then each element; DeSerialize
			// reads in this same order.
			base.Serialize (stream, formatter);
			//Serialize number of elements
			formatter.Serialize(stream, Count);

			//sequentially call each element's serializ
			for (int i=0; i<Count; i++)
				this[i].Serialize(stream, formatter);
		}
		/// <summary>
		/// DeSerialize
		/// </summary>
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize (stream, formatter);

			// Clear runs after the base state is read, so a reload replaces the old sequences
			// instead of appending to them.
			Clear ();
			//Deserialize number of elements
			Int32 count = (Int32)formatter.Deserialize(stream);
			for (int i=0; i<count; i++)
			{
				// Each element is created with GPC usage before its own DeSerialize reads the rest
				// of its state; the count written by Serialize fixes how many are read back.
				Add (new Sequence(this, Standards.enum_Usage.GPC));
				this[i].DeSerialize(stream, formatter);
			}	
			// Loading goes through Add, which sets MemberModified; resetting it here leaves a
			// freshly loaded list marked unchanged.
			MemberModified = false;
			return true;
		}
		/// <summary>
		/// When the inernal arraylist is inserting a new record, the iterator should be notified
		/// </summary>
		protected override void OnInsertComplete(int index, object value) 
		{
			base.OnInsertComplete (index, value);
			// Any inserted Sequence, whether through Add, Insert or the base list, is bound to
			// this list as its owner before bound grids hear of it.
			Sequence sequence = value as Sequence;
			if (sequence != null)
				sequence.OwnerList = this;
			// Grids get ItemAdded with the position the item now occupies.
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}
		/// <summary>
		/// When the inernal arraylist is removeing a new record, the iterator should be notified
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
            base.OnRemoveComplete(index, value);
			// The index is where the item was before removal, so it may now point at the next item
			// or past the end.
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}
        /// <summary>
        /// trigger listchanged event
        /// </summary>
		protected internal void OnRecordChanged(ListChangedEventArgs e) 
		{
			if (listChanged != null) 
				listChanged(this, e);
		}
        /// <summary>
        /// add a new sequence
        /// </summary>
        /// <param name="sequence">sequence to add</param>
		public int Add(Sequence sequence)
		{
			int retval = List.Add(sequence);
			MemberModified = true;
			
			return retval;
		}
        /// <summary>
        /// whether the collection contains a sequence
        /// </summary>
        /// <param name="sequence">sequence to test for existence in the collection</param>
		public bool Contains(Sequence sequence) 
		{
			return List.Contains(sequence);
		}
        /// <summary>
        /// whether the collection contains an existance
        /// </summary>
        /// <param name="name">name of sequence to test</param>
        /// <returns>true, if the sequence is found</returns>
        public bool Contains(string name)
        {
            for (int i = 0; i < Count; i++)
            {
                // Names are compared exactly and case-sensitively; the first match wins, so a
                // duplicate name hides later entries.
                if (this[i].name == name)
                    return true;

            }

            return false;
        }
        /// <summary>
        /// remove a sequence from the list
        /// </summary>
        /// <param name="sequence">sequence to be removed</param>
		public new void Remove(Sequence sequence) 
		{
			List.Remove(sequence);
			MemberModified = true;
		}
        /// <summary>
        /// Clear all of the sequences
        /// </summary>
		public new void Clear() 
		{
			List.Clear();
			MemberModified = true;
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}
        /// <summary>
        /// INsert a sequence at the index specified
        /// </summary>
		public void Insert(int index, Sequence sequence)
		{
			List.Insert(index, sequence);
			MemberModified = true;
		}
		/// <summary>
		/// Indexing function for the collection
		/// </summary>
		public int IndexOf(object value)
		{
		    return List.IndexOf(value);
		}
		/// <summary>
		/// Indexing operators / properties
		/// </summary>
		public Sequence this[int index ] 
		{
			get { return (Sequence)List[index]; }
			set { List[index] = value; }
		}
        /// <summary>
        /// name-based index operator, returns a pointer to a sequence
        /// </summary>
        /// <param name="name">storage name</param>
        /// <returns>a pointer to a sequence</returns>
        public Sequence this[string name]
        {
            get
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].name == name)
                        return (Sequence)List[i];
                }

                // A missing name gives null rather than throwing, unlike the integer indexer.
                return null;
            }

            set
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].name == name)
                    {
                            // Replacing by name changes only the first match; an unknown name is
                            // ignored and nothing is added.
                            List[i] = value;
                            return;
                    }
                }
            }
        }
		/// <summary>
		/// the listchanged event handler 
		/// </summary>
		public event ListChangedEventHandler ListChanged 
		{
			// Synchronized accessors lock on the instance so concurrent subscribe and unsubscribe
			// don't lose handlers.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { listChanged += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { listChanged -= value; }
		}
	}
}
