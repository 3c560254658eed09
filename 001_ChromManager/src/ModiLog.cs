/*
 * Keeps a list of change-log entries and writes them to, or reads them from, a stream through an
 * IFormatter. Each entry records a type string, a timestamp, the Windows user name and a
 * description. ModiLogList owns the ModiLog items: inserting an item sets its OwnerList, and
 * inserts and removes raise ListChanged so a bound grid can refresh. Both classes reach their
 * parent object only by reflection. A dirty flag set to true climbs the parent chain, and
 * SaveToNewFolder and NewFolderToSaveTo fall back to the parent's values when they are not set
 * locally. Serialize and DeSerialize must use the same field order, and both clear the dirty flag
 * at the end.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DevExpress.Data;
using DevExpress.XtraEditors;
using System.Security.Principal;

namespace ChromManager
{
    /// <summary>
    /// Collection of ModiLog items; the typed Add, Insert and indexer wrap CollectionBase.List, so
    /// the insert and remove hooks below run for every change made through them.
    /// </summary>
    public class ModiLogList : CollectionBase, IXtraListNotify
    {
        /// <summary>
        /// Format number that Serialize writes first; DeSerialize stores the number it reads in
        /// version_DeSerialize and leaves this field unchanged.
        /// </summary>
        public int version = 693;
        public int version_DeSerialize = -1;

        /// <summary>
        /// Owner reached only through reflection; its type must have members named
        /// Get_ParentObject, MemberModified, SaveToNewFolder and NewFolderToSaveTo, or the
        /// InvokeMember calls below throw.
        /// </summary>
        public object parent;
        public bool memberModified = false;
        public bool saveToNewFolder = false;
        public string newFolderToSaveTo;

        public ModiLogList()
        {
            parent = null;
        }
        public ModiLogList(object parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Walks up the parent chain by class short name. It returns parent when the parent's
        /// runtime type name equals className, and otherwise asks the parent to continue the search
        /// through its own Get_ParentObject. A null parent ends the walk with null.
        /// </summary>
        public object Get_ParentObject(string className)
        {
            if (parent == null)
                return null;

            Type ther = parent.GetType();
            if (ther.Name == className)
                return (parent);
            else
                return ther.InvokeMember("Get_ParentObject",
                    BindingFlags.InvokeMethod, null, parent, new object[] { className });

        }
        public bool MemberModified
        {
            get { return (memberModified); }
            // Only a true value is pushed to the parent, so one edit marks every ancestor dirty;
            // setting false clears this level alone and leaves the ancestors as they were.
            set
            {
                memberModified = value;
                if (memberModified == true && parent != null)
                {
                    Type ther = parent.GetType();
                    ther.InvokeMember("MemberModified",
                        BindingFlags.SetProperty, null, parent, new object[] { true });
                }
            }
        }
        public bool SaveToNewFolder
        {
            // A local true wins, a local false defers to the parent, and with no parent the result
            // is false. So a list can turn new-folder saving on for itself but cannot turn it off
            // while the parent reports it on.
            get
            {
                if (saveToNewFolder == true)
                    return (bool)(saveToNewFolder);
                else if (parent != null)
                {
                    Type ther = parent.GetType();
                    return (bool)ther.InvokeMember("SaveToNewFolder",
                        BindingFlags.GetProperty, null, parent, null);
                }
                else
                    return false;
            }
            set
            {
                // Compares against the effective, possibly inherited, value, so assigning what the
                // parent already reports leaves the local field untouched.
                if (SaveToNewFolder == value)
                    return;
                saveToNewFolder = value;
            }
        }
        public string NewFolderToSaveTo
        {
            get
            {
                // A null or empty local path defers to the parent; with no parent the result is
                // the empty string.
                if (!string.IsNullOrEmpty(newFolderToSaveTo))
                    return newFolderToSaveTo;
                else if (parent != null)
                {
                    Type ther = parent.GetType();
                    return (string)ther.InvokeMember("NewFolderToSaveTo",
                        BindingFlags.GetProperty, null, parent, null);
                }
                else
                    return "";
            }
            set
            {
                if (NewFolderToSaveTo == value)
                    return;
                newFolderToSaveTo = value;
            }
        }

        /// <summary>
        /// Stream layout: version, item count, then each item's own fields in list order;
        /// DeSerialize must read in exactly this order.
        /// </summary>
        public void Serialize(Stream stream, IFormatter formatter)
        {
            formatter.Serialize(stream, version);
            formatter.Serialize(stream, this.Count);
            for (int index = 0; index < this.Count; index++)
            {
                this[index].Serialize(stream, formatter);
            }
            // Clears only this list's flag; each item clears its own inside its Serialize call.
            MemberModified = false;
        }
        /// <summary>
        /// Reads the layout written by Serialize. The list is emptied first, so reading into a
        /// filled list replaces its content instead of appending.
        /// </summary>
        public void DeSerialize(Stream stream, IFormatter formatter)
        {
            version_DeSerialize = (int)formatter.Deserialize(stream);
            Clear();
            int countV = (int)formatter.Deserialize(stream);
            for (int index = 0; index < countV; index++)
            {
                // Add stamps modifiedTime with the current time and the following DeSerialize
                // overwrites it with the stored time, so this order must be kept. The new entry's
                // parent is this list, which IndexInList relies on.
                Add(new ModiLog(this));
                this[index].DeSerialize(stream, formatter);
            }
            MemberModified = false;
        }

        /// <summary>
        /// Binding the entry to this list lets ModiLog.OnRecordChanged report ItemChanged with its
        /// index; the add event carries the insert position.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            ModiLog modiLog = value as ModiLog;
            if (modiLog != null)
            {
                modiLog.OwnerList = this;
            }
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }
        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        /// <summary>
        /// Raises ListChanged only when there is a subscriber; entries also call it to report their
        /// own ItemChanged events.
        /// </summary>
        protected internal void OnRecordChanged(ListChangedEventArgs e)
        {
            if (ListChanged != null)
            {
                ListChanged(this, e);
            }
        }
        
        
        
        
        /// <summary>
        /// Stamps the entry with the current local time on every Add, overwriting any time the
        /// constructor set.
        /// </summary>
        public int Add(ModiLog modiLog)
        {
            modiLog.modifiedTime = DateTime.Now;
            return List.Add(modiLog);
        }
        public bool Contains(ModiLog modiLog)
        {
            return List.Contains(modiLog);
        }
        public void Remove(ModiLog modiLog)
        {
            List.Remove(modiLog);
        }
        /// <summary>
        /// Like Add, stamps the current time before inserting at index.
        /// </summary>
        public void Insert(int index, ModiLog modiLog)
        {
            modiLog.modifiedTime = DateTime.Now;
            List.Insert(index, modiLog);
        }

        public int IndexOf(object value)
        {
            return List.IndexOf(value);
        }

        public ModiLog this[int index]
        {
            get
            {
                return ((ModiLog)List[index]);
            }
            set
            {
                List[index] = value;
            }
        }

        public event ListChangedEventHandler ListChanged;
    }

    /// <summary>
    /// One log entry. The four-argument constructor fills in the current time and user, while the
    /// one-argument constructor leaves the fields for DeSerialize to fill.
    /// </summary>
    public class ModiLog : MarshalByRefObject
    {
        public int version = 693;
        public int version_DeSerialize = -1;

        public string type = "";
        public DateTime modifiedTime;
        public string userID = "";
        public string descriptions = "";

        public object parent;
        public bool memberModified = false;
        public bool saveToNewFolder = false;
        public string newFolderToSaveTo;
        ModiLogList ownerList;

        /// <summary>
        /// Reports ItemChanged at this entry's current position through the owning list; it does
        /// nothing until the entry has been inserted into a list.
        /// </summary>
        protected void OnRecordChanged()
        {
            if (OwnerList != null)
            {
                OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged,
                    OwnerList.IndexOf(this)));
            }
        }

        public ModiLog(object parent)
        {
            this.parent = parent;
        }
        public ModiLog(object parent, string type, string descriptions)
        {
            this.parent = parent;
            this.type = type;
            modifiedTime = DateTime.Now;
            WindowsIdentity wI = System.Security.Principal.WindowsIdentity.GetCurrent();
            this.userID = System.IO.Path.GetFileName(wI.Name);
            this.descriptions = descriptions;
            ownerList = null;
        }

        /// <summary>
        /// Same parent-chain lookup as the list's. An entry created by ModiLogList.DeSerialize has
        /// the list as its parent, so a search for "ModiLogList" returns it at the first step.
        /// </summary>
        public object Get_ParentObject(string className)
        {
            if (parent == null)
                return null;

            Type ther = parent.GetType();
            if (ther.Name == className)
                return (parent);
            else
                return ther.InvokeMember("Get_ParentObject",
                    BindingFlags.InvokeMethod, null, parent, new object[] { className });

        }

        public bool MemberModified
        {
            get { return (memberModified); }
            set
            {
                memberModified = value;
                if (memberModified == true && parent != null)
                {
                    Type ther = parent.GetType();
                    ther.InvokeMember("MemberModified",
                        BindingFlags.SetProperty, null, parent, new object[] { true });
                }
            }
        }
        public bool SaveToNewFolder
        {
            get
            {
                if (saveToNewFolder == true)
                    return (bool)(saveToNewFolder);
                else if (parent != null)
                {
                    Type ther = parent.GetType();
                    return (bool)ther.InvokeMember("SaveToNewFolder",
                        BindingFlags.GetProperty, null, parent, null);
                }
                else
                    return false;
            }
            set
            {
                if (SaveToNewFolder == value)
                    return;
                saveToNewFolder = value;
            }
        }
        public string NewFolderToSaveTo
        {
            get
            {
                if (!string.IsNullOrEmpty(newFolderToSaveTo))
                    return newFolderToSaveTo;
                else if (parent != null)
                {
                    Type ther = parent.GetType();
                    return (string)ther.InvokeMember("NewFolderToSaveTo",
                        BindingFlags.GetProperty, null, parent, null);
                }
                else
                    return "";
            }
            set
            {
                if (NewFolderToSaveTo == value)
                    return;
                newFolderToSaveTo = value;
            }
        }

        /// <summary>
        /// Field order here must match DeSerialize: version, type, modifiedTime, userID,
        /// descriptions.
        /// </summary>
        public void Serialize(Stream stream, IFormatter formatter)
        {
            formatter.Serialize(stream, version);
            formatter.Serialize(stream, type);
            formatter.Serialize(stream, modifiedTime);
            formatter.Serialize(stream, userID);
            formatter.Serialize(stream, descriptions);
            MemberModified = false;
        }
        public void DeSerialize(Stream stream, IFormatter formatter)
        {
            version_DeSerialize = (int)formatter.Deserialize(stream);
            type = (string)formatter.Deserialize(stream);
            modifiedTime = (DateTime)formatter.Deserialize(stream);
            userID = (string)formatter.Deserialize(stream);
            descriptions = (string)formatter.Deserialize(stream);
            MemberModified = false;
        }

        /// <summary>
        /// Finds the list through the parent chain. If no ancestor is a ModiLogList, the lookup
        /// returns null and the IndexOf call fails; an entry that is not in that list gives -1.
        /// </summary>
        public int IndexInList
        {
            get
            {
                ModiLogList list = (ModiLogList)Get_ParentObject("ModiLogList");

                return (list.IndexOf(this));
            }
        }
        /// <summary>
        /// Same as IndexInList plus one, for display: the first entry shows 1, and an entry missing
        /// from the list shows 0.
        /// </summary>
        public int IndexInList_1_Based
        {
            get
            {
                ModiLogList list = (ModiLogList)Get_ParentObject("ModiLogList");

                return (list.IndexOf(this)+1);
            }
        }

        public string Type
        {
            get { return (type); }
        }
        /// <summary>
        /// Uses the current culture's long date and long time patterns joined by " : "; the raw
        /// DateTime stays in modifiedTime.
        /// </summary>
        public string ModifiedTime
        {
            get { return (modifiedTime.ToLongDateString() + " : " + modifiedTime.ToLongTimeString()); }
        }
        public string UserID
        {
            get { return (userID); }
        }
        public string Descriptions
        {
            get { return (descriptions); }
        }
        /// <summary>
        /// Set by ModiLogList.OnInsertComplete; ModiLogList.OnRemoveComplete does not clear it, so
        /// a removed entry still refers to its former list.
        /// </summary>
        internal ModiLogList OwnerList
        {
            get { return (ownerList); }
            set { ownerList = value; }
        }
    }
}
