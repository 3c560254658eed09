/*
 * Keeps an ordered, change-tracked list of stop-option records, each holding seven yes/no flags,
 * and writes and reads them through an IFormatter stream. The list writes its count and then asks
 * each record to write itself, and reading rebuilds the records in the same order with the list as
 * their parent. Inserting through the list sets each record's owner and raises ListChanged with
 * ItemAdded, removing raises ItemDeleted, and a record's property setters raise ItemChanged
 * through that owner. MemberModified is set by edits and cleared after a read.
 */
using System;
using System.IO;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace ChromManager {
    [Serializable]
    public class GUI_TimeProgramStopOptionsList : CC_CollectionBase, DevExpress.Data.IXtraListNotify {
        public GUI_TimeProgramStopOptionsList(object parent) : base(parent) {
        }
        #region Implement method from CollectionBase
        /// <summary>
        /// Writes the base data first, then the item count, then each item in order; DeSerialize
        /// reads in exactly this order, so any change here must be matched there.
        /// </summary>
        public override void Serialize(Stream stream, IFormatter formatter) {
            base.Serialize(stream, formatter);
            formatter.Serialize(stream, this.Count);
            for (int i = 0; i < this.Count; i++) {
                this[i].Serialize(stream, formatter);
            }
        }
        public bool DeSerialize(Stream stream, IFormatter formatter) {
            base.DeSerialize(stream, formatter);

            // Clear empties any current items so the count read next is the final size; both Clear
            // and the Adds below set MemberModified, which is reset at the end.
            this.Clear();
            int num_records = (int)formatter.Deserialize(stream);
            for (int i = 0; i < num_records; i++) {
                // Each record is created with this list as parent and added first, so this[i] is
                // the new record, and only then filled from the stream; with a count of 0 the list
                // stays empty.
                this.Add(new GUI_TimeProgramStopOptions(this));
                this[i].DeSerialize(stream, formatter);
            }
            // The freshly loaded list matches the stream, so it is marked unmodified even though
            // Clear and Add set the flag.
            this.MemberModified = false;
            return true;
        }
        /// <summary>
        /// Runs after any insert made through List, including Add and Insert; it ties the record to
        /// this list so its property setters can raise ItemChanged here, then reports ItemAdded at
        /// the insert index.
        /// </summary>
        protected override void OnInsertComplete(int index, object value) {
            base.OnInsertComplete(index, value);
            GUI_TimeProgramStopOptions GUI_TimeProgramStopOptions = value as GUI_TimeProgramStopOptions;
            if (GUI_TimeProgramStopOptions != null)
                GUI_TimeProgramStopOptions.OwnerList = this;
            OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemAdded, index));
            this.MemberModified = true;
        }
        /// <summary>
        /// Runs after a removal made through List and reports ItemDeleted with the index the item
        /// had.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value) {
            base.OnRemoveComplete(index, value);
            OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemDeleted, index));
            this.MemberModified = true;
        }
        /// <summary>
        /// Backing delegate for ListChanged; the add and remove accessors are marked Synchronized,
        /// so they lock this list instance while changing the handler chain.
        /// </summary>
        private System.ComponentModel.ListChangedEventHandler listChanged;
        public event System.ComponentModel.ListChangedEventHandler ListChanged {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                this.listChanged += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                this.listChanged -= value;
            }
        }
        /// <summary>
        /// Raises ListChanged with this list as sender; with no subscribers nothing happens.
        /// Records call it with ItemChanged through their OwnerList.
        /// </summary>
        protected internal void OnRecordChanged(System.ComponentModel.ListChangedEventArgs e) {
            if (this.listChanged != null) {
                this.listChanged(this, e);
            }
        }
        #endregion
        public int Add(GUI_TimeProgramStopOptions gUI_TimeProgramStopOptions) {
            this.MemberModified = true; // there is no need to call OnRecordChanged, because it will be called in OnInsertComplete
            return List.Add(gUI_TimeProgramStopOptions);
        }
        public bool Contains(GUI_TimeProgramStopOptions gUI_TimeProgramStopOptions) {
            return List.Contains(gUI_TimeProgramStopOptions);
        }
        public void Remove(GUI_TimeProgramStopOptions gUI_TimeProgramStopOptions) {
            List.Remove(gUI_TimeProgramStopOptions);
            this.MemberModified = true;
        }
        public void Clear() {
            List.Clear();
            this.MemberModified = true;
        }
        public void Insert(int index, GUI_TimeProgramStopOptions gUI_TimeProgramStopOptions) {
            List.Insert(index, gUI_TimeProgramStopOptions);
            this.MemberModified = true;
        }
        /// <summary>
        /// Takes object so any value can be looked up; returns -1 when it is not in the list.
        /// </summary>
        public int IndexOf(object value) {
            return List.IndexOf(value);
        }
        /// <summary>
        /// Reading casts the stored entry to a record; an index outside 0..Count-1 throws
        /// ArgumentOutOfRangeException from the underlying list.
        /// </summary>
        public GUI_TimeProgramStopOptions this[int index] {
            get {
                return (GUI_TimeProgramStopOptions)List[index];
            }
            set {
                List[index] = value;
            }
        }
        /// <summary>
        /// Returns the record after the given one, or null if it is last or not found; with 3
        /// items, a record at index 1 gives this[2] and one at index 2 gives null.
        /// </summary>
        public GUI_TimeProgramStopOptions NextGUI_TimeProgramStopOptions(GUI_TimeProgramStopOptions gUI_TimeProgramStopOptions) {
            int index = this.IndexOf(gUI_TimeProgramStopOptions);
            if (index >= 0 && index + 1 < this.Count)
                return this[index + 1];
            return null;
        }
        /// <summary>
        /// Returns the record before the given one, or null; a record at index 0 gives -1, and a
        /// missing record gives IndexOf -1 and so -2, both failing the test.
        /// </summary>
        public GUI_TimeProgramStopOptions PreviousGUI_TimeProgramStopOptions(GUI_TimeProgramStopOptions gUI_TimeProgramStopOptions) {
            int index = this.IndexOf(gUI_TimeProgramStopOptions);
            if (index - 1 >= 0)
                return this[index - 1];
            return null;
        }
        /// <summary>
        /// Replaces the contents with one new record per entry in the given list, in the same
        /// order, so 4 entries give 4 records; each new record starts with all flags false.
        /// </summary>
        public void CopyFrom(ChromManager.RemotableFloatList remotableFloatList) {
            this.Clear();
            for (int i = 0; i < remotableFloatList.Count; i++) {
                this.Add(new GUI_TimeProgramStopOptions(this, remotableFloatList[i].floatValue));
            }
        }
    }

    [Serializable]
    public class GUI_TimeProgramStopOptions : MBRObj {
        public bool toProcessAndCalulateData_While_SampleDataCollected = false;
        public bool toPrintSamplePrintModule_While_SampleDataCollected = false;
        public bool toProcessAndCalulate_All_Data_AfterAll_SampleDataCollected = false;
        public bool toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected = false;
        public bool toPrint_SequncePrintModule_AfterAll_SampleDataCollected = false;
        public bool toCreateToRunNextSameSequence = false;
        public bool toStartFromStandardOrSample = false;

        public GUI_TimeProgramStopOptions(object parent) : base(parent) {
        }
        public GUI_TimeProgramStopOptions(object parent, float floatValue) : base(parent) {
        }
        /// <summary>
        /// Writes the base data, then the seven flags in a fixed order that DeSerialize reads back.
        /// </summary>
        public override void Serialize(Stream stream, IFormatter formatter) {
            base.Serialize(stream, formatter);

            formatter.Serialize(stream, toProcessAndCalulateData_While_SampleDataCollected);
            formatter.Serialize(stream, toPrintSamplePrintModule_While_SampleDataCollected);
            formatter.Serialize(stream, toProcessAndCalulate_All_Data_AfterAll_SampleDataCollected);
            formatter.Serialize(stream, toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected);
            formatter.Serialize(stream, toPrint_SequncePrintModule_AfterAll_SampleDataCollected);
            formatter.Serialize(stream, toCreateToRunNextSameSequence);
            formatter.Serialize(stream, toStartFromStandardOrSample);
        }
        public override bool DeSerialize(Stream stream, IFormatter formatter) {
            base.DeSerialize(stream, formatter);

            this.toProcessAndCalulateData_While_SampleDataCollected = (bool)formatter.Deserialize(stream);
            this.toPrintSamplePrintModule_While_SampleDataCollected = (bool)formatter.Deserialize(stream);
            this.toProcessAndCalulate_All_Data_AfterAll_SampleDataCollected = (bool)formatter.Deserialize(stream);
            this.toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected = (bool)formatter.Deserialize(stream);
            this.toPrint_SequncePrintModule_AfterAll_SampleDataCollected = (bool)formatter.Deserialize(stream);
            // The last two flags are only read when version_DeSerialize is 691 or higher; for
            // older data they keep whatever value the record already held, which is false for a
            // newly built record.
            if (this.version_DeSerialize >= 691) {
                this.toCreateToRunNextSameSequence = (bool)formatter.Deserialize(stream);
                this.toStartFromStandardOrSample = (bool)formatter.Deserialize(stream);
            }
            // Freshly loaded state counts as unchanged.
            this.MemberModified = false;
            return true;
        }

        /// <summary>
        /// Set by the list when this record is inserted into it; OnRecordChanged uses it to find
        /// the list to notify, and while it is null, edits raise no event.
        /// </summary>
        GUI_TimeProgramStopOptionsList ownerList = null;
        internal GUI_TimeProgramStopOptionsList OwnerList {
            get {
                return this.ownerList;
            }
            set {
                this.ownerList = value;
            }
        }

        /// <summary>
        /// Each setter returns early when the value is unchanged, so setting the same value raises
        /// no ItemChanged and leaves MemberModified alone; otherwise it stores the value, notifies
        /// the owner, then marks the record modified.
        /// </summary>
        public bool ToProcessAndCalulateData_While_SampleDataCollected {
            get {
                return this.toProcessAndCalulateData_While_SampleDataCollected;
            }
            set {
                if (this.ToProcessAndCalulateData_While_SampleDataCollected == value)
                    return;
                this.toProcessAndCalulateData_While_SampleDataCollected = value;
                OnRecordChanged();
                this.MemberModified = true;
            }
        }
        public bool ToPrintSamplePrintModule_While_SampleDataCollected {
            get {
                return this.toPrintSamplePrintModule_While_SampleDataCollected;
            }
            set {
                if (this.ToPrintSamplePrintModule_While_SampleDataCollected == value)
                    return;
                this.toPrintSamplePrintModule_While_SampleDataCollected = value;
                OnRecordChanged();
                this.MemberModified = true;
            }
        }
        public bool ToProcessAndCalulate_All_Data_AfterAll_SampleDataCollected {
            get {
                return this.toProcessAndCalulate_All_Data_AfterAll_SampleDataCollected;
            }
            set {
                if (this.ToProcessAndCalulate_All_Data_AfterAll_SampleDataCollected == value)
                    return;
                this.toProcessAndCalulate_All_Data_AfterAll_SampleDataCollected = value;
                OnRecordChanged();
                this.MemberModified = true;
            }
        }
        public bool ToPrint_All_SamplePrintModule_AfterAll_SampleDataCollected {
            get {
                return this.toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected;
            }
            set {
                if (this.ToPrint_All_SamplePrintModule_AfterAll_SampleDataCollected == value)
                    return;
                this.toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected = value;
                OnRecordChanged();
                this.MemberModified = true;
            }
        }
        public bool ToPrint_SequncePrintModule_AfterAll_SampleDataCollected {
            get {
                return this.toPrint_SequncePrintModule_AfterAll_SampleDataCollected;
            }
            set {
                if (this.ToPrint_SequncePrintModule_AfterAll_SampleDataCollected == value)
                    return;
                this.toPrint_SequncePrintModule_AfterAll_SampleDataCollected = value;
                OnRecordChanged();
                this.MemberModified = true;
            }
        }
        public bool ToCreateToRunNextSameSequence {
            get {
                return this.toCreateToRunNextSameSequence;
            }
            set {
                if (this.ToCreateToRunNextSameSequence == value)
                    return;
                this.toCreateToRunNextSameSequence = value;
                OnRecordChanged();
                this.MemberModified = true;
            }
        }
        public bool ToStartFromStandardOrSample {
            get {
                return this.toStartFromStandardOrSample;
            }
            set {
                if (this.ToStartFromStandardOrSample == value)
                    return;
                this.toStartFromStandardOrSample = value;
                OnRecordChanged();
                this.MemberModified = true;
            }
        }

        /// <summary>
        /// Looks itself up in the parent given to the constructor, not in OwnerList; that parent
        /// must be a GUI_TimeProgramStopOptionsList or the cast throws InvalidCastException, and -1
        /// means the record is not in that list.
        /// </summary>
        public int IndexInList {
            get {
                return ((GUI_TimeProgramStopOptionsList)this.parent).IndexOf(this);
            }
        }
        /// <summary>
        /// Same lookup plus one, so the first record gives 1 and a record not in the list gives 0.
        /// </summary>
        public int IndexInList_1_Based {
            get {
                return ((GUI_TimeProgramStopOptionsList)this.parent).IndexOf(this) + 1;
            }
        }
        #region for Record changed
        /// <summary>
        /// Reports ItemChanged with this record's current position in OwnerList; does nothing when
        /// no owner has been set.
        /// </summary>
        public void OnRecordChanged() {
            if (OwnerList != null)
                OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
        }
        #endregion
    }
}
