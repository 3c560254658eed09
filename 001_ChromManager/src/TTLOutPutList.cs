/*
 * Ordered collection of TTLOutPut bindings with lookup by name. Its insert and remove hooks raise
 * ListChanged with ItemAdded and ItemDeleted so a DevExpress grid bound through IXtraListNotify
 * can follow it. Persistence writes base data, the item count and then each item in turn. Loading
 * clears the list, rebuilds it from that count, and ends with MemberModified cleared.
 */
using System;
using System.Collections.Generic;

using DevExpress.Data;
using System.ComponentModel;

namespace ChromManager
{
    public class TTLOutPutList:CC_CollectionBase, IXtraListNotify
    {
        public TTLOutPutList(object parent)
            : base(parent)
        {
        }

        #region     Serialize And DeSerialize

        public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            base.Serialize(stream, formatter);

            // DeSerialize reads this count back to size its loop, so it must come before the
            // items.
            formatter.Serialize(stream, base.Count);//Vital
            for (int i = 0; i < base.Count; i++)
            {
                this[i].Serialize(stream, formatter);
            }
        }

        public override bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);

            // Clear raises no event itself, but the ItemAdded events from the Adds that follow
            // still reach handlers.
            Clear();
            int intCount = (int)formatter.Deserialize(stream); //Vital
            for (int i = 0; i < intCount; i++)
            {
                // Each new item has this list as parent and receives OwnerList from
                // OnInsertComplete before its own DeSerialize runs.
                this.Add(new TTLOutPut(this));
                this[i].DeSerialize(stream, formatter);
            }
            MemberModified = false;
            return true; 
        }

        #endregion

        #region  CC_CollectionBase: OnInsertComplete, OnRemoveComplete
        protected override void OnInsertComplete(int index,
          object value)
        {
            // Only TTLOutPut values are given this list as owner, but ItemAdded is raised for
            // whatever was inserted.
            base.OnInsertComplete(index, value);
            TTLOutPut tTLOutPut = value as TTLOutPut;
            if (tTLOutPut != null)
            {
                tTLOutPut.OwnerList = this;
            }

            OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemAdded, index));            
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);

            OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemDeleted, index));
        }

        protected internal void OnRecordChanged(System.ComponentModel.ListChangedEventArgs listChangedEventArgs)
        {
            if (ListChanged != null)
            {
                ListChanged(this, listChangedEventArgs);
            }
        }


        #endregion

        #region     Method

        #region     Add

        /// <summary>
        /// Marks the list modified after the insert and returns the index the underlying list
        /// reports.
        /// </summary>
        public int Add(TTLOutPut tTLOutPut)
        {
            int intIndex=List.Add(tTLOutPut);

            MemberModified = true;
            return intIndex;
        }

        #endregion

        #region     Contains / Remove / Clear / Insert

        public bool Contains(TTLOutPut tTLOutPut)
        {
            return List.Contains(tTLOutPut);
        }

        /// <summary>
        /// Compares each item's name with the argument using ==, in list order, and returns on the
        /// first match.
        /// </summary>
        public bool Contains(string name)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].name == name)
                {
                    return true;
                }
            }
            return false;
        }


        public void Remove(TTLOutPut tTLOutPut)
        {
            List.Remove(tTLOutPut);
            MemberModified = true;
        }

        public void Clear()
        {
            List.Clear();
            MemberModified = true;
        }

        public void Insert(int index, TTLOutPut tTLOutPut)
        {
            List.Insert(index, tTLOutPut);
            MemberModified = true;
        } 

        public int IndexOf(object value)
        {
            return List.IndexOf(value);
        }

        #endregion

        #region     Default Index Item

        public new TTLOutPut this[int index]
        {
            get
            {
                return ((TTLOutPut) (List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Returns the first match or null, so when names repeat, the later items cannot be reached
        /// here.
        /// </summary>
        public new TTLOutPut this[string name]
        {
            get
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].name == name)
                    {
                        return ((TTLOutPut)(List[i]));
                    }
                }
                return null;
            }
            // Overwrites the first item with a matching name. If no item matches, nothing changes.
            set
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].name == name)
                    {
                        List[i] = value;
                        return;
                    }
                }
            }
        }

        #endregion

        #endregion

        #region     Inplement Interface IXtraListNotify

        #region     ListChanged

        /// <summary>
        /// Handlers receive this list's own add and delete notifications as well as the ItemChanged
        /// reports from the items it owns.
        /// </summary>
        public event ListChangedEventHandler ListChanged;

        #endregion

        #endregion

    }
}
