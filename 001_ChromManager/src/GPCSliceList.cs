/*
 * Keeps an ordered collection of GPCSlice records, links each inserted slice back to itself and
 * forwards add, delete and slice-edit notifications to bound views through a ListChanged event.
 * Serialize writes the base data, then the count, then each slice; DeSerialize reads that layout
 * back into new slices. The mutating methods and the insert and remove hooks set the modified
 * flag, and a completed load clears it. The neighbour lookups return the slice before or after a
 * given one, or null.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using DevExpress.Data;
using System.Runtime.Serialization;

namespace ChromManager
{
    /// <summary>
    /// Summary description for GPCSliceList.
    /// </summary>
    [Serializable]
    public class GPCSliceList : CC_CollectionBase, IXtraListNotify
    {
        public GPCSliceList(object parent) : base(parent) { }

        public override void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);
            // The count is written before the slices so DeSerialize knows how many slice records
            // to read.
            formatter.Serialize(stream, Count);
            for (int i = 0; i < Count; i++)
            {
                this[i].Serialize(stream, formatter);
            }
        }

        public bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            // Existing slices are dropped so the loaded slices make up the whole content; this
            // also means this[i] below refers to the slice just added.
            this.Clear();
            int theCount = (int)formatter.Deserialize(stream);
            for (int i = 0; i < theCount; i++)
            {
                // Passing this list as parent lets the slice's index properties cast its parent
                // back to GPCSliceList.
                this.Add(new GPCSlice(this));
                this[i].DeSerialize(stream, formatter);
            }
            // The adds above set the flag, so it is reset to mark the freshly loaded list as
            // unmodified.
            MemberModified = false;

            return true;
        }

        #region Attributes
        private ListChangedEventHandler ListChangedEvent;
        #endregion

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
           
            GPCSlice newGPCSlice = value as GPCSlice;
            if(newGPCSlice != null) 
            {
                // Setting OwnerList is what lets the slice's property setters raise ItemChanged
                // through this list.
                newGPCSlice.OwnerList = this;
            }

            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index)); 
            MemberModified = true;
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index)); 
            MemberModified = true;
        }

        #region Raise list changed event

        protected internal void OnRecordChanged(ListChangedEventArgs e)
        {
            if (ListChangedEvent != null)
                ListChangedEvent(this, e);
        }

        #endregion Raise list changed event
        #region IBindingList interface region

        public event ListChangedEventHandler ListChanged
        {
            // The Synchronized accessors lock on the list instance while handlers are combined or
            // removed.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ListChangedEvent = (ListChangedEventHandler) Delegate.Combine(ListChangedEvent, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ListChangedEvent = (ListChangedEventHandler) Delegate.Remove(ListChangedEvent, value); }
        }

        #endregion IBindingList interface region

        #region List methods region

        public int Add(GPCSlice GPCSlice)
        {
            MemberModified = true;
            return base.List.Add(GPCSlice);
        }


        public bool Contains(GPCSlice GPCSlice)
        {
            return base.List.Contains(GPCSlice);
        }


        public void Remove(GPCSlice GPCSlice)
        {
            base.List.Remove(GPCSlice);
            MemberModified = true;
        }

        public void Clear()
        {
            base.List.Clear();
            MemberModified = true;
        }

        public void Insert(int index, GPCSlice GPCSlice)
        {
            base.List.Insert(index, GPCSlice);
            MemberModified = true;
        }

        public int IndexOf(object value)
        {
            return base.List.IndexOf(value);
        }

        public GPCSlice this[int index]
        {
            get
            {
                return (GPCSlice)base.List[index];
            }
            set
            {
                base.List[index] = value;
            }
        }

        #endregion List methods region

        public GPCSlice NextGPCSlice(GPCSlice GPCSlice)
        {
            int index = IndexOf(GPCSlice);
            // Returns null when the slice is absent (index -1) or is the last one; for example,
            // with 3 slices, index 2 fails the test 3 < 3.
            if (index >= 0 && index + 1 < Count) return this[index + 1];
            return null;
        }

        public GPCSlice PreviousGPCSlice(GPCSlice GPCSlice)
        {
            int index = IndexOf(GPCSlice);
            // A missing slice gives -1 - 1 = -2 and the first slice gives -1, so both return null.
            if (index - 1 >= 0) return this[index - 1];
            return null;
        }
    }
}
