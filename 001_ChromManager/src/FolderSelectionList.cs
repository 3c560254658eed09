/*
 * Keeps an ordered collection of FolderSelection entries and reports inserts, removals and
 * per-entry edits as ListChanged events. Inserting links each entry back to this list through
 * OwnerList, so later edits to the entry arrive through OnRecordChanged as ItemChanged events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data;

namespace ChromManager
{
    public class FolderSelectionList : CC_CollectionBase, IXtraListNotify
	{
		public FolderSelectionList(object parent) : base (parent)
		{
		}

		protected override void OnInsertComplete(int index, object value) 
		{
			base.OnInsertComplete (index, value);
			// Values of another type are stored without an owner link, so edits to them raise
			// nothing, though ItemAdded still fires.
			if(value is FolderSelection)
				((FolderSelection)value).OwnerList = this;
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index)); 
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			// the value here is the one removed!
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}
        
		// event stuff
		protected internal void OnRecordChanged(ListChangedEventArgs e)
		{
			if (ListChanged != null)
				ListChanged (this, e);
		}
        
		public new event ListChangedEventHandler ListChanged;
		
		// this is all boiler plate code that specifically handles
		// the collection of FolderSelection
		public int Add(FolderSelection folderSelection)
		{
			int ret = List.Add(folderSelection);
			return ret;
		}
		public bool Contains(FolderSelection folderSelection)
		{
            return List.Contains(folderSelection);
		}
		/// <summary>
		/// Uses an exact, case-sensitive name match and returns false for an empty list.
		/// </summary>
		public bool Contains(string folderName)
		{
			for (int i=0;i<this.Count;i++)
				if (this[i].FolderName == folderName)
					return true;
			return false;
		}
		public void Remove(FolderSelection folderSelection)
		{
            List.Remove(folderSelection);
		}
		public void Clear()
		{
            // Removing from the end one at a time sends each entry through the removal path with
            // an index that stays valid, since nothing after it shifts; the final Clear then finds
            // the list empty.
            for (int i = List.Count - 1; i >= 0; i--)
                List.RemoveAt(i);
            List.Clear();
		}
		public void Insert(int index,FolderSelection folderSelection)
		{
            List.Insert(index, folderSelection);
		}
		public int IndexOf(object value) 
		{ 
			return List.IndexOf(value);
		}
		public FolderSelection this[int index]
		{
		    get	{ return (FolderSelection)(List[index]); }	
		    set {List[index] = value;}
		}
	}
}
