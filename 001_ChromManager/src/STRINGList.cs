/*
 * Holds an ordered list of STRING items addressed by position or by name, with stream save/load,
 * change events and a modified flag. Inserting links each item back to this list, so later Name
 * edits reach ListChanged subscribers as ItemChanged events. Name lookups scan from the front,
 * compare with exact case-sensitive equality and act on the first match. The _int_Reserved
 * variants also compare an item's int_Reserved.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.Serialization;
using DevExpress.Data;

namespace ChromManager
{
    public class STRINGList : CC_CollectionBase, IXtraListNotify
	{
		public STRINGList(object parent) : base (parent)
		{
		}

        public override void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);
            formatter.Serialize(stream, Count);
            for (int i = 0; i < Count; i++)
            {
                (this[i]).Serialize(stream, formatter);
            }
        }

        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            int count = (int)formatter.Deserialize(stream);
            for (int i = 0; i < count; i++)
            {
                Add(new STRING(this));
                (this[i]).DeSerialize(stream, formatter);
            }
            // Reset last because each Add above set it.
            MemberModified = false;
            return true;
        }

        /// <summary>
        /// Each new item's ItemAdded event fires before its name is copied, and the copy itself
        /// raises no ItemChanged.
        /// </summary>
        public void CopyFrom(STRINGList sTRINGList)
        {
            this.Clear();
            for (int i = 0; i < sTRINGList.Count; i++)
            {
                this.Add(new STRING(this));
                this[i].CopyFrom(sTRINGList[i]);
            }
        }

		protected override void OnInsertComplete(int index, object value) 
		{
			base.OnInsertComplete (index, value);
			if(value is STRING)
				((STRING)value).OwnerList = this;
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
		// the collection of STRING
		public int Add(STRING sTRING)
		{
			int ret = List.Add(sTRING);
			this.MemberModified = true;
			return ret;
		}
        /// <summary>
        /// The name is set before the item joins the list, so the setter finds no owner and raises
        /// nothing; the insert then raises ItemAdded.
        /// </summary>
        public int Add(string name)
        {
            STRING sTRING = new STRING(this);
            sTRING.Name = name;
            int ret = List.Add(sTRING);
            this.MemberModified = true;
            return ret;
        }
        public bool Contains(STRING sTRING)
		{
            return List.Contains(sTRING);
		}
		public bool Contains(string name)
		{
			for (int i=0;i<this.Count;i++)
				if (this[i].name == name)
					return true;
			return false;
		}
        /// <summary>
        /// An hDevice of -1 matches on name alone; any other value must also equal the item's
        /// int_Reserved. Example with items ("A", 5) and ("A", 7): ("A", 7) and ("A", -1) return
        /// true, while ("A", 6) returns false.
        /// </summary>
        public bool Contains_int_Reserved(string deviceType, int hDevice) 
        {
            for (int i = 0; i < Count; i++)
            {
                if (hDevice != -1)
                {
                    if ((this[i].name == deviceType) && (this[i].int_Reserved == hDevice))
                        return true;
                }
                else
                {
                    if (this[i].name == deviceType)
                        return true;
                }
            }
            return false; 
        }

        public void Remove(STRING sTRING)
		{
            List.Remove(sTRING);
			this.MemberModified = true;
		}
        /// <summary>
        /// Removes only the first item with that name and returns at once. MemberModified stays as
        /// it was when nothing matches.
        /// </summary>
        public void Remove(string name)
        {
            for (int i = 0; i < this.Count; i++)
                if (this[i].name == name)
                {
                    List.Remove(this[i]);
                    this.MemberModified = true;
                    return;
                }
        }
        /// <summary>
        /// Here -1 is not a wildcard: it matches only items whose int_Reserved is -1, the value a
        /// new STRING starts with.
        /// </summary>
        public void Remove_int_Reserved (string deviceType, int hDevice)
        {
            for (int i = 0; i < this.Count; i++)
                if ((this[i].name== deviceType)&&(this[i].int_Reserved == hDevice))
                {
                    List.Remove(this[i]);
                    this.MemberModified = true;
                    return;
                }
        }
		public void Clear()
		{
            List.Clear();
			this.MemberModified = true;
		}
		public void Insert(int index,STRING sTRING)
		{
            List.Insert(index, sTRING);
			this.MemberModified = true;
		}
		public int IndexOf(object value) 
		{ 
			return List.IndexOf(value);
		}
		public STRING this[int index]
		{
		    get	{ return (STRING)(List[index]); }	
		    set {List[index] = value;}
		}
        /// <summary>
        /// The getter returns null when no name matches. The setter replaces the first match and
        /// does nothing when there is none, so it never adds an item.
        /// </summary>
        public STRING this[string name]
        {
            get
            {
                for (int i = 0; i < this.Count; i++)
                    if (this[i].name == name)
                        return (STRING)(List[i]);
                return null;
            }
            set
            {
                for (int i = 0; i < this.Count; i++)
                    if (this[i].name == name)
                    {
                        List[i] = value;
                        return;
                    }
            }
        }
	}
}
