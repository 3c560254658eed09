/*
 * Keeps an ordered list of FCSlice objects. It links each slice back to the list when it is
 * inserted and raises ListChanged for adds, deletions, resets and item edits reported by the
 * slices. Calls that change the list set MemberModified, and DeSerialize clears it after
 * rebuilding the list. Serialization writes the base data, the activated flag, the item count and
 * then each slice in order, and reading follows the same order. Helper lookups find a slice by
 * name, find its neighbours in order, and produce the first unused generated name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization; 
using System.IO;
using System.Xml.Serialization;
namespace ChromManager
{
    /// <summary>
    /// Summary description for FCSliceList.
    /// </summary>
    [Serializable]
    public class FCSliceList:CC_CollectionBase,DevExpress.Data.IXtraListNotify 
    {
        // Fields
        public bool activated=true;

        // Properties
        public bool Activated
        {
            get { return activated; }
            set
            {
                if (Activated == value)
                    return;
                activated = value;
                MemberModified = true;
            }
        }

        // Constructors
        public FCSliceList(object parent)
            :
            base(parent)
        {
        }
        public FCSliceList(object parent, FCSliceList fCSliceList_Referenced)
            : base(parent)
        {
            // The field is assigned directly, skipping the Activated setter, and then the items
            // are deep-copied.
            activated = fCSliceList_Referenced.activated;        
            CopyFrom(fCSliceList_Referenced);
        }

		/// <summary>
		/// Clear raises a Reset notice first. Each source slice is then cloned with this list as
		/// its parent, so the two lists hold separate slice objects.
		/// </summary>
		public void CopyFrom(FCSliceList fCSliceList_Referenced)
		{
            Clear();
            for (int i=0;i<fCSliceList_Referenced.Count;i++)
            {                
                Add(new FCSlice(this,fCSliceList_Referenced[i]));
            }
		}


        public void Serialize(Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            base.Serialize(stream, formatter);

            formatter.Serialize(stream, activated);
            // The count is written before the slices so that DeSerialize knows how many to read
            // back.
            formatter.Serialize(stream, Count);
            for (int i = 0; i < Count; i++)
            {                
                this[i].Serialize(stream, formatter);
            }
        }

        public override bool DeSerialize(Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);

            activated = (bool)formatter.Deserialize(stream);

            Clear();
            int count_=(int)formatter.Deserialize(stream);
            for (int i = 0; i < count_; i++)
            {
                // An empty slice is added first and then filled from the stream at index i. Its
                // field writes bypass the setters, so no ItemChanged notices fire during loading.
                Add(new FCSlice(this));
                this[i].DeSerialize(stream, formatter);
            }
            MemberModified = false;
            return true ;
        }
        /// <summary>
        /// Runs after the base finishes an insert. It links the slice to this list so that the
        /// slice's own edits can be reported, then raises ItemAdded at the insert index.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            FCSlice fCSlice = value as FCSlice;
            if (fCSlice != null) fCSlice.OwnerList = this;
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            MemberModified = true;
        }
        /// <summary>
        /// Raises ItemDeleted with the index the item held before it was removed.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {            
            base.OnRemoveComplete(index, value);            
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
            MemberModified = true;
        }

        /// <summary>
        /// Raises ListChanged only when a handler is attached. It is called by this list's own
        /// hooks and by each slice's OnRecordChanged.
        /// </summary>
        protected internal void OnRecordChanged(ListChangedEventArgs e)
        {
            if (ListChanged != null)
                ListChanged(this, e);
        }

		public int Add(FCSlice fCSlice) 
        { 
            MemberModified = true;
            return List.Add(fCSlice); 
        } 

		public bool Contains(FCSlice fCSlice) 
        { 
            return List.Contains(fCSlice); 
        } 

		public void Remove(FCSlice fCSlice) 
        { 
            List.Remove(fCSlice); 
            MemberModified = true;
        } 

		public void Clear()
        {
            List.Clear();
            // Reset with index -1 tells listeners to reload the whole list rather than a single
            // row.
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
            MemberModified = true;
        } 

		public void Insert(int index,FCSlice fCSlice)
        {
            List.Insert(index, fCSlice);
            MemberModified = true;
        }

		public int IndexOf(object value)
		{      
			return List.IndexOf(value);
		}
     
		public FCSlice this[int index] 
        {
            get 
            {
                return (FCSlice)List[index]; 
            }
            set 
            { 
                List[index] = value; 
            }
        }


		/// <summary>
		/// Linear search by exact, case-sensitive name. If names repeat the first match is
		/// returned, and null is returned when nothing matches.
		/// </summary>
		public FCSlice this[string name]
		{
			get
			{
				for (int i=0;i<Count;i++)
				{
					if (this[i].Name==name)
						return this[i];
				}
				return null;
			}
		}
        
		// 找到一个FCSlice的下一个FCSlice.
		public FCSlice NextFCSlice(FCSlice fCSlice)
		{
			int index=IndexOf(fCSlice);
			// Returns null when the slice is not in the list and when it is the last one. With
			// three slices, the slice at index 1 gives the one at index 2.
			if ((index>=0)&&(index+1<Count))
				return this[index+1];
			else
				return null;
		}

		// 找到一个FCSlice的前一个FCSlice.
		public FCSlice PreviousFCSlice(FCSlice fCSlice)
		{
			int index=IndexOf(fCSlice);
			// A slice not in the list gets index -1, so -2 fails the test and null is returned,
			// the same result as for the first slice.
			if ((index-1>=0))
				return this[index-1];
			else
				return null;
		}

        public event ListChangedEventHandler ListChanged;        

        //-   得到一个新的没有被用过的FCSlice Name。
		public string GetNextNewFCSliceName()
        {
			// The base text comes from the phrase list of the object that Get_ParentObject
			// returns. The cast throws if that object is not a MainForm.
			MainForm mainForm=(MainForm)this.Get_ParentObject("MainForm");
			string phraseName=mainForm.phraseList["new FCSlice"];
            int unitCode = 0;

            // Tries the suffixes 0, 1, 2 and so on. If the names ending in 0 and 1 are already
            // taken, the name ending in 2 is returned.
            while (true)
            {            
                string fCSliceName = phraseName + Convert.ToString(unitCode);
                if (IsNameExist(fCSliceName) == false)
                    return fCSliceName;
                unitCode++;
            }
        }
        
        // 检查指定的名称是否已经被使用
        public bool IsNameExist(string newName)
        {
            for (int i = 0; i < Count; i++)
            {
                FCSlice temp = this[i];
                // String == is ordinal and case-sensitive, so names that differ only in letter
                // case count as distinct.
                if (temp.Name == newName)
                    return true;
            }

            return false;
        }


    }
}
