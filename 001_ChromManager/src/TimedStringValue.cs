/*
 * Keeps an ordered list of text values, each stamped with a recording date and time, and saves or
 * loads them through an IFormatter after the base class's fields. TimedStringValueList binds
 * inserted items to itself, raises ListChanged for adds, removes and per-item edits, and marks
 * itself modified on every structural change. Items report their own edits back through that list
 * by index. Serialize and DeSerialize share one layout: base fields, item count, then for each
 * item its base fields, recordedDateTime and stringValue.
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
    [Serializable()]
    public class TimedStringValueList : CC_CollectionBase, IXtraListNotify
    {
        public TimedStringValueList(object parent) : base(parent) { }
        /// <summary>
        /// Writes the base fields, then the count, then each item in list order.
        /// </summary>
        public override void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);
            formatter.Serialize(stream, this.Count);
            for (int index = 0; index < this.Count; index++)
            {
                this[index].Serialize(stream, formatter);
            }
        }
        /// <summary>
        /// Unlike TimedIntValueList.DeSerialize, this method does not call Clear, so the items it
        /// reads are appended after whatever the list already holds. Reading into an empty list
        /// restores it as saved. Each item is added before its fields are read, so it is already
        /// bound to this list. The final reset clears the flags set by Add, and the method always
        /// returns true.
        /// </summary>
        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            int countV = (int)formatter.Deserialize(stream);
            for (int index = 0; index < countV; index++)
            {
                TimedStringValue timedStringValue = new TimedStringValue(this);
                Add(timedStringValue);
                timedStringValue.DeSerialize(stream, formatter);
            }
            MemberModified = false;
            return true;
        }

        /// <summary>
        /// Binding OwnerList here lets an item report ItemChanged; the add event carries the insert
        /// position.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            TimedStringValue timedStringValue = value as TimedStringValue;
            if (timedStringValue != null)
            {
                timedStringValue.OwnerList = this;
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

        /// <summary>
        /// Marks the list modified before adding; OnInsertComplete marks it again and raises
        /// ItemAdded.
        /// </summary>
        public int Add(TimedStringValue timedStringValue)
        {
            MemberModified = true;
            return (List.Add(timedStringValue));
        }
        public bool Contains(TimedStringValue timedStringValue)
        {
            return List.Contains(timedStringValue);
        }
        public void Remove(TimedStringValue timedStringValue)
        {
            List.Remove(timedStringValue);
            MemberModified = true;
        }
        /// <summary>
        /// Emptying marks the list modified; List.Clear goes through CollectionBase's clear hooks,
        /// so OnRemoveComplete does not run for the cleared items.
        /// </summary>
        public void Clear()
        {
            List.Clear();
            MemberModified = true;
        }
        public void Insert(int index, TimedStringValue timedStringValue)
        {
            List.Insert(index, timedStringValue);
            MemberModified = true;
        }
        public int IndexOf(object value)
        {
            return List.IndexOf(value);
        }
        public TimedStringValue this[int index]
        {
            get
            {
                return ((TimedStringValue)List[index]);
            }
            set
            {
                List[index] = value;
            }
        }
        /// <summary>
        /// Returns the following item, or null for the last item or one not in the list. With
        /// indexes 0 to 2, index 1 gives index 2 and index 2 gives null.
        /// </summary>
        public TimedStringValue NextTimedStringValue(TimedStringValue timedStringValue)
        {
            int index = IndexOf(timedStringValue);
            if ((index >= 0) && ((index + 1) < this.Count))
                return this[index + 1];
            else
                return null;
        }
        /// <summary>
        /// Returns the preceding item or null; the first item (index 0) and an item that is not
        /// found (index -1) both fail the check and give null.
        /// </summary>
        public TimedStringValue PreviousTimedStringValue(TimedStringValue timedStringValue)
        {
            int index = IndexOf(timedStringValue);
            if ((index - 1) >= 0)
                return this[index - 1];
            else
                return null;
        }

        public event ListChangedEventHandler ListChanged;
    }

    /// <summary>
    /// One timestamped text value. It reports edits to OwnerList, which is set on insertion, while
    /// IndexInList reads from parent instead.
    /// </summary>
    [Serializable()]
    public class TimedStringValue : MBRObj
    {
        public string stringValue = "";
        public DateTime recordedDateTime;

        public TimedStringValue(object parent)
            : base(parent)
        {
        }
        /// <summary>
        /// Name is set through its property, so the new item is marked modified at once; OwnerList
        /// is still null here, so no change event is raised.
        /// </summary>
        public TimedStringValue(object parent, string name, DateTime recordedDateTime, string stringValue)
            : base(parent)
        {
            Name = name;
            this.recordedDateTime = recordedDateTime;
            this.stringValue = stringValue;
        }

        /// <summary>
        /// Writes the base fields first, then recordedDateTime and stringValue; DeSerialize reads
        /// them back in that order.
        /// </summary>
        public override void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);
            formatter.Serialize(stream, recordedDateTime);
            formatter.Serialize(stream, stringValue);
        }
        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            recordedDateTime = (DateTime)formatter.Deserialize(stream);
            stringValue = (string)formatter.Deserialize(stream);
            MemberModified = false;
            return true;
        }

        TimedStringValueList ownerList = null;
        internal TimedStringValueList OwnerList
        {
            get { return (ownerList); }
            set { ownerList = value; }
        }

        /// <summary>
        /// Reports ItemChanged at the current index through the owning list; nothing happens before
        /// insertion.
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
        /// Each setter in this class skips equal values, raising no event and leaving the dirty
        /// flag alone; a real change raises ItemChanged and then marks the item modified.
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
        public DateTime RecordedDateTime
        {
            get { return (recordedDateTime); }
            set
            {
                if (RecordedDateTime == value)
                    return;
                recordedDateTime = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }
        /// <summary>
        /// Uses the default DateTime.ToString, so the text follows the current culture's short date
        /// and long time patterns.
        /// </summary>
        public string RecordedDateTime_String
        {
            get { return (recordedDateTime.ToString()); }
        }
        public string StringValue
        {
            get { return (stringValue); }
            set
            {
                if (StringValue == value)
                    return;
                stringValue = value;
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
        /// <summary>
        /// Casts parent to TimedStringValueList. Items built by the list's DeSerialize meet this,
        /// but an item with any other parent makes the cast throw.
        /// </summary>
        public int IndexInList
        {
            get
            {
                return (((TimedStringValueList)parent).IndexOf(this));
            }
        }
    }
}
