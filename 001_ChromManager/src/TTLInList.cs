/*
 * Keeps the TTLIn bindings in order, lets callers find one by name, and raises ListChanged for
 * insertions and removals so a DevExpress grid bound through IXtraListNotify can follow the list.
 * Serialize writes base data, a count and then each item. DeSerialize clears the list, reads the
 * count and adds a fresh TTLIn for each entry before loading it.
 */
using System;
using System.Collections.Generic;

using DevExpress.Data;
using System.ComponentModel;

namespace ChromManager
{
    public class TTLInList:CC_CollectionBase, IXtraListNotify
    {
        public TTLInList(object parent)
            : base(parent)
        {
        }

        #region     Serialize And DeSerialize

        public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            base.Serialize(stream, formatter);

            // The count is written ahead of the items so DeSerialize knows how many to read.
            formatter.Serialize(stream, base.Count);//Vital
            for (int i = 0; i < base.Count; i++)
            {
                this[i].Serialize(stream, formatter);
            }
        }

        public override bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);

            Clear();
            int intCount = (int)formatter.Deserialize(stream); //Vital
            for (int i = 0; i < intCount; i++)
            {
                // Because the item is added before it is loaded, OwnerList is set and ItemAdded
                // fires while the item still holds default values.
                this.Add(new TTLIn(this));
                this[i].DeSerialize(stream, formatter);
            }
            MemberModified = false;
            return true; 
        }

        #endregion

        #region  CC_CollectionBase: OnInsertComplete, OnRemoveComplete
        /// <summary>
        /// Unlike the mutating methods below, these hooks leave MemberModified alone. They only
        /// attach the owner and raise the event.
        /// </summary>
        protected override void OnInsertComplete(int index,
          object value)
        {
            base.OnInsertComplete(index, value);
            TTLIn tTLIn = value as TTLIn;
            if (tTLIn != null)
            {
                tTLIn.OwnerList = this;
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

        public int Add(TTLIn tTLIn)
        {
            int intIndex=List.Add(tTLIn);

            MemberModified = true;
            return intIndex;
        }

        #endregion

        #region     Contains / Remove / Clear / Insert

        public bool Contains(TTLIn tTLIn)
        {
            return List.Contains(tTLIn);
        }

        /// <summary>
        /// A linear search comparing each item's name with the argument. The first match wins, so
        /// items after it that share the name are never reached by this method or by the name
        /// indexer.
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


        public void Remove(TTLIn tTLIn)
        {
            List.Remove(tTLIn);
            MemberModified = true;
        }

        /// <summary>
        /// Sets MemberModified but raises no ListChanged event of its own.
        /// </summary>
        public void Clear()
        {
            List.Clear();
            MemberModified = true;
        }

        public void Insert(int index, TTLIn tTLIn)
        {
            List.Insert(index, tTLIn);
            MemberModified = true;
        } 

        public int IndexOf(object value)
        {
            return List.IndexOf(value);
        }

        #endregion

        #region     Default Index Item

        public new TTLIn this[int index]
        {
            get
            {
                return ((TTLIn) (List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Returns the first item whose name matches, or null when none does.
        /// </summary>
        public new TTLIn this[string name]
        {
            get
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].name == name)
                    {
                        return ((TTLIn)(List[i]));
                    }
                }
                return null;
            }
            // Replaces the first match in place. When no item matches, the assignment does
            // nothing.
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
        /// Raised only through OnRecordChanged, which skips the call when no handler is attached.
        /// </summary>
        public event ListChangedEventHandler ListChanged;

        #endregion

        #endregion

    }
}
