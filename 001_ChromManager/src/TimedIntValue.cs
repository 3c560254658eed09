/*
 * Holds an ordered list of integer readings, each tagged with the elapsed time at which it was
 * recorded, and saves or loads them through an IFormatter after the base class's own fields.
 * TimedIntValueList binds each inserted item to itself and raises ListChanged for adds, removes
 * and per-item changes, so a bound grid stays current. Every structural change and every real
 * property change sets MemberModified, while a completed DeSerialize resets it to false. Write
 * order and read order must stay in step: base fields, count, then each item's base fields,
 * intValue and recordedElapsedTime.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DevExpress.Data;
using DevExpress.XtraEditors;
namespace ChromManager
{
    [Serializable]
    public class TimedIntValueList : CC_CollectionBase, IXtraListNotify
    {
        public TimedIntValueList(object parent) : base(parent) { }
        /// <summary>
        /// The base class writes its fields first; the count follows so that DeSerialize knows how
        /// many items to read back.
        /// </summary>
        public void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);
            formatter.Serialize(stream, this.Count);
            for (int index = 0; index < this.Count; index++)
            {
                this[index].Serialize(stream, formatter);
            }
        }
        /// <summary>
        /// Clear removes any previous content and marks the list modified. Each new item gets this
        /// list as parent before its fields are read. The final reset to false undoes the flags
        /// raised by Clear and Add, and the method always returns true.
        /// </summary>
        public bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            Clear();
            int countV = (int)formatter.Deserialize(stream);
            for (int index = 0; index < countV; index++)
            {
                // The list is empty after Clear, so the item just added sits at position index.
                Add(new TimedIntValue(this));
                this[index].DeSerialize(stream, formatter);
            }
            MemberModified = false;
            return true;
        }

        /// <summary>
        /// Sets OwnerList so an item's own property changes can report ItemChanged, then announces
        /// the add and marks the list modified.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            TimedIntValue timedIntValue = value as TimedIntValue;
            if (timedIntValue != null)
            {
                timedIntValue.OwnerList = this;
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

        protected internal void OnRecordChanged(ListChangedEventArgs e)
        {
            if (ListChanged != null)
            {
                ListChanged(this, e);
            }
        }

        public int Add(TimedIntValue timedIntValue)
        {
            MemberModified = true;
            return (List.Add(timedIntValue));
        }
        public bool Contains(TimedIntValue timedIntValue)
        {
            return List.Contains(timedIntValue);
        }
        public void Remove(TimedIntValue timedIntValue)
        {
            List.Remove(timedIntValue);
            MemberModified = true;
        }
        /// <summary>
        /// Emptying marks the list modified; List.Clear goes through CollectionBase's clear hooks,
        /// so this class's OnRemoveComplete does not run for the cleared items.
        /// </summary>
        public void Clear()
        {
            List.Clear();
            MemberModified = true;
        }
        public void Insert(int index, TimedIntValue timedIntValue)
        {
            List.Insert(index, timedIntValue);
            MemberModified = true;
        }
        public int IndexOf(object value)
        {
            return List.IndexOf(value);
        }
        public TimedIntValue this[int index]
        {
            get
            {
                return ((TimedIntValue)List[index]);
            }
            set
            {
                List[index] = value;
            }
        }
        /// <summary>
        /// Returns the item after the given one, or null when it is last or not in the list. In a
        /// list of three, the item at index 1 gives index 2, and the item at index 2 gives null.
        /// </summary>
        public TimedIntValue NextTimedIntValue(TimedIntValue timedIntValue)
        {
            int index = IndexOf(timedIntValue);
            if ((index >= 0) && ((index + 1) < this.Count))
                return this[index + 1];
            else
                return null;
        }
        /// <summary>
        /// Returns the item before the given one, or null for the first item. An item not in the
        /// list gets -1 from IndexOf, so -2 fails the test and null is returned.
        /// </summary>
        public TimedIntValue PreviousTimedIntValue(TimedIntValue timedIntValue)
        {
            int index = IndexOf(timedIntValue);
            if ((index - 1) >= 0)
                return this[index - 1];
            else
                return null;
        }

        public event ListChangedEventHandler ListChanged;
    }

    /// <summary>
    /// One integer reading with its elapsed time; OwnerList is set when it is inserted into a
    /// TimedIntValueList and is separate from parent.
    /// </summary>
    [Serializable]
    public class TimedIntValue : MBRObj
    {
        public int intValue = 0;
        public TimeSpan recordedElapsedTime;

        public TimedIntValue(object parent) : base(parent)
        {
        }
        public TimedIntValue(object parent, int intValue, TimeSpan recordedElapsedTime) : base(parent)
        {
            this.intValue = intValue;
            this.recordedElapsedTime = recordedElapsedTime;
        }

        public override void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);
            formatter.Serialize(stream, intValue);
            formatter.Serialize(stream, recordedElapsedTime);
        }
        /// <summary>
        /// Reads fields in the order Serialize writes them, clears the dirty flag and always
        /// reports success.
        /// </summary>
        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            intValue = (int)formatter.Deserialize(stream);
            recordedElapsedTime = (TimeSpan)formatter.Deserialize(stream);
            MemberModified = false;
            return true;
        }

        TimedIntValueList ownerList = null;
        internal TimedIntValueList OwnerList
        {
            get { return (ownerList); }
            set { ownerList = value; }
        }

        /// <summary>
        /// Reports ItemChanged at the current index through the owning list; before insertion
        /// OwnerList is null and nothing happens.
        /// </summary>
        public void OnRecordChanged()
        {
            if (OwnerList != null)
            {
                OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged,
                    OwnerList.IndexOf(this)));
            }
        }

        /// <summary>
        /// Each setter in this class returns early when the value is unchanged, so no event fires
        /// and the dirty flag stays as it was; otherwise it raises ItemChanged and then marks the
        /// item modified.
        /// </summary>
        public string Name
        {
            get { return (name); }
            set
            {
                if (Name == value)
                    return;
                name = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }
        public bool Activated
        {
            get { return (activated); }
            set
            {
                if (Activated == value)
                    return;
                activated = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }
        public int IntValue
        {
            get { return (intValue); }
            set
            {
                if (IntValue == value)
                    return;
                intValue = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }
        public TimeSpan RecordedElapsedTime
        {
            get { return (recordedElapsedTime); }
            set
            {
                if (RecordedElapsedTime == value)
                    return;
                recordedElapsedTime = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }
        /// <summary>
        /// Casts parent, not OwnerList, to the list type, so it works only for items whose parent
        /// is a TimedIntValueList, as DeSerialize creates them; any other parent type makes the
        /// cast throw.
        /// </summary>
        public int IndexInList
        {
            get
            {
                return (((TimedIntValueList)parent).IndexOf(this));
            }
        }
        /// <summary>
        /// Same lookup plus one: the first item gives 1, and an item absent from its parent list
        /// gives 0.
        /// </summary>
        public int IndexInList_1_Based
        {
            get
            {
                return (((TimedIntValueList)parent).IndexOf(this) + 1);
            }
        }
    }
}
