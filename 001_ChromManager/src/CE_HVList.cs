/*
 * A typed list of CE_HV records that writes itself to a stream as a count followed by each record,
 * and reads records back in that same order. Records inserted through the list get this list as
 * their owner, so a CE_HV can look up its own index and report its changes through this list's
 * ListChanged event. The list also raises that event on insert, removal and clear. Add, Remove,
 * Insert and Clear mark the list as modified.
 */
using System;
using System.ComponentModel;

namespace ChromManager
{
    public class CE_HVList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
    {
        public event ListChangedEventHandler ListChanged;

        public CE_HVList(object parent) :
            base(parent)
        {

        }

        #region Custom serizlize and deserialize
        /// <summary>
        /// DeSerialize must read the base data, the count and then each record in exactly this
        /// order.
        /// </summary>
        public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            //Serialize base calss
            base.Serialize(stream, formatter);

            //CE_HV counter
            formatter.Serialize(stream, this.Count);

            //Serialize each item in this collection
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Serialize(stream, formatter);
            }
        }

        public override bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            //DeSerialize base calss
            base.DeSerialize(stream, formatter);

            //CE_HV counter
            int count = (int)formatter.Deserialize(stream);

            //DeSerialize each item in this collection
            for (int i = 0; i < count; i++)
            {
                // Each record is created with this list as parent and added before it reads its
                // own fields, so this[i] is the new record only if the list was empty beforehand.
                // Each Add sets MemberModified, which is why the flag is cleared after loading.
                this.Add(new CE_HV(this));

                this[i].DeSerialize(stream, formatter);
            }

            //Clear memberModified
            this.MemberModified = false;

            return true;
        }
        #endregion 

        #region IB_CollectionBase Members

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);

            //Set CE_HV owner ship
            CE_HV cE_HV = value as CE_HV;

            if (cE_HV != null)
            {
                // This lets CE_HV.OnRecordChanged find its index through OwnerList.IndexOf and
                // raise ItemChanged through this list.
                cE_HV.OwnerList = this;
            }

            //Raise record changed event
            this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            // The index passed on is where the record used to be, so it no longer points to that
            // record.
            base.OnRemoveComplete(index, value);

            //Raise record changed event
            this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        #endregion

        #region IXtraListNotify Members

        /// <summary>
        /// When there are no subscribers, nothing is raised.
        /// </summary>
        protected internal void OnRecordChanged(ListChangedEventArgs e)
        {
            if (this.ListChanged != null)
            {
                this.ListChanged(this, e);
            }
        }

        #endregion 

        public int Add(CE_HV cE_HV)
        {
            int result = this.List.Add(cE_HV);

            //Set member modified
            this.MemberModified = true;

            return result;
        }

        public bool Contains(CE_HV cE_HV)
        {
            return this.List.Contains(cE_HV);
        }

        /// <summary>
        /// Names are compared exactly, and the search stops at the first match. With two records
        /// named A, only the first is ever found.
        /// </summary>
        public bool Contains(string name)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].name == name)
                {
                    return true;
                }
            }

            return false;
        }

        public void Remove(CE_HV cE_HV)
        {
            this.List.Remove(cE_HV);

            //Set member modified
            this.MemberModified = true;
        }

        public void Clear()
        {
            // A Reset event with index -1 tells listeners to reload the whole list rather than a
            // single row.
            this.List.Clear();

            //Raise record changed event
            this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));

            //Set member modified
            this.MemberModified = true;
        }

        public void Insert(int index, CE_HV cE_HV)
        {
            this.List.Insert(index, cE_HV);

            //Set member modified
            this.MemberModified = true;
        }

        public int IndexOf(Object value)
        {
            return this.List.IndexOf(value);
        }

        public CE_HV this[int index]
        {
            get
            {
                return (CE_HV)this.List[index];
            }
            set
            {
                this.List[index] = value;
            }
        }

        public CE_HV this[string name]
        {
            get
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].name == name)
                    {
                        return (CE_HV)this.List[i];
                    }
                }

                // Null means that no record has that name.
                return null;
            }
            set
            {
                // Only the first record with the given name is replaced; if no name matches, the
                // list stays unchanged.
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].name == name)
                    {
                        this.List[i] = value;

                        break;
                    }
                }
            }
        }
    }
}
