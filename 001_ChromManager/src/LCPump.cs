/*
 * Keeps an ordered, serializable list of LC pump entries and reports changes to ListChanged
 * subscribers. Each LCPump holds a reference to the list that contains it through OwnerList, so an
 * edited pump can raise ItemChanged at its own index. Saving writes the base data, then the count,
 * then every pump; loading reads them back in the same order and rebuilds each pump with the list
 * as parent. Mutating calls set MemberModified, and a completed load clears it.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace ChromManager
{
    /// <summary>
    /// Name lookups scan from the start and use the first pump whose name matches, so a duplicate
    /// name hides any later pumps with the same name.
    /// </summary>
    public class LCPumpList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
    {
        public LCPumpList(object parent) : base(parent)
        {
        }

        public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            base.Serialize(stream, formatter);
            // The count goes before the items so DeSerialize knows how many pumps to read back,
            // and changing this order breaks existing streams.
            formatter.Serialize(stream, Count);
            for (int i = 0; i < Count; i++) this[i].Serialize(stream, formatter);
        }

        public override bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            // Clearing first makes a load replace the current pumps rather than append to them,
            // and it raises a Reset notification.
            Clear();
            int count = (int)formatter.Deserialize(stream);
            for (int i = 0; i < count; i++)
            {
                // Each pump is added before its data is read, so it gets this list as parent and
                // sits at index i when its fields are read.
                Add(new LCPump(this));
                this[i].DeSerialize(stream, formatter);
            }
            MemberModified = false;
            return true;
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            LCPump lCPump = value as LCPump;
            if (lCPump != null)
                lCPump.OwnerList = this;
            OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemAdded, index));
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemDeleted, index));
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);
            LCPump lCPump = newValue as LCPump;
            if (lCPump != null)
                lCPump.OwnerList = this;
            // A replaced item is marked modified here, while Add and Insert set MemberModified in
            // their own bodies.
            MemberModified = true;
            OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, index));
        }

        protected internal void OnRecordChanged(System.ComponentModel.ListChangedEventArgs e)
        {
            if (ListChanged != null) ListChanged(this, e);
        }

        public int Add(LCPump lCPump)
        {
            int ind = List.Add(lCPump);
            MemberModified = true;
            return ind;
        }

        public bool Contains(LCPump lCPump)
        {
            return List.Contains(lCPump);
        }

        public bool Contains(string name)
        {
            for (int i = 0; i < Count; i++) if (this[i].name == name) return true;
            return false;
        }

        public void Remove(LCPump lCPump)
        {
            List.Remove(lCPump);
            MemberModified = true;
        }

        public void Clear()
        {
            List.Clear();
            MemberModified = true;
            OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.Reset, -1));
        }

        public void Insert(int index, LCPump lCPump)
        {
            List.Insert(index, lCPump);
            MemberModified = true;
        }

        public int IndexOf(object value)
        {
            return List.IndexOf(value);
        }

        public event System.ComponentModel.ListChangedEventHandler ListChanged;

        public LCPump this[int index]
        {
            get { return (LCPump)(List[index]); }
            set { List[index] = (object)value; }
        }

        public LCPump this[string name]
        {
            get
            {
                for (int i = 0; i < Count; i++) if (this[i].name == name) return (LCPump)(List[i]);
                return null;
            }
            set
            {
                // Only the first pump with that name is replaced, and nothing happens when no pump
                // matches, so this setter never adds a pump.
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].name == name)
                    {
                        List[i] = (object)value;
                        return;
                    }
                }
            }
        }
    }

    [Serializable]
    public class LCPump : MBRObj
    {
        public LCPump(object parent)
            : base(parent)
        {
            // The event starts signaled, so a wait on lCPumpNotUsing returns at once until some
            // caller resets it.
            lCPumpNotUsing = new ManualResetEvent(true);
        }
        public ManualResetEvent lCPumpNotUsing;
        public string sourceDeviceName = "";
        public int sourcePumpIndex = 0;
        public int sourcePumpSetIndex = 0;
        /// <summary>
        /// sourceDevice and state are not serialized, so a pump rebuilt from a stream keeps their
        /// default values.
        /// </summary>
        public Device sourceDevice = null;

        public string state = "";

        public void OnRecordChanged()
        {
            // Does nothing for a pump with no owner list; the index comes from a search of the
            // owner list, so it reflects the pump's current position.
            if (OwnerList != null) OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
        }

        private LCPumpList ownerList = null;
        internal LCPumpList OwnerList
        {
            get { return ownerList; }
            set { ownerList = value; }
        }

        public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            base.Serialize(stream, formatter);
            // DeSerialize must read these three fields in the same order, or its casts throw on a
            // mismatched stream.
            formatter.Serialize(stream, sourceDeviceName);
            formatter.Serialize(stream, sourcePumpIndex);
            formatter.Serialize(stream, sourcePumpSetIndex);
        }

        public override bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            sourceDeviceName = (string)(formatter.Deserialize(stream));
            sourcePumpIndex = (int)(formatter.Deserialize(stream));
            sourcePumpSetIndex = (int)(formatter.Deserialize(stream));
            // A freshly loaded pump counts as unmodified, even though its fields were just
            // assigned.
            MemberModified = false;
            return true;
        }
    }
}
