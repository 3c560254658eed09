/*
 * Holds a sample's averaged peak lists, one PeakList per used detector, with the same modification
 * tracking and ListChanged notification as CalculationsList. Entries are saved through
 * Serialize_gPC_AveragedPeaks and rebuilt on load as Generic_Averaged lists, so only their
 * averaged peak data is stored and restored. Calculations sizes this list to the detector count
 * and writes it after its component list.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

using System.IO;

namespace ChromManager
{
    [Serializable]
    public class PeakListList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
    {
        public PeakListList(object parent) : base(parent)
        {
        }

        /// <summary>
        /// Empties each PeakList but keeps the entries, so the count still matches the detectors.
        /// </summary>
        public void ClearAllPeaks()
        {
            for (int counter = 0; counter < Count; counter++)
            {
                this[counter].Clear();
            }
        }

        /// <summary>
        /// Writes the base data, the count, then each list's averaged peaks; DeSerialize reads them
        /// back in the same order.
        /// </summary>
        public override void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);

            int count = Count;
            formatter.Serialize(stream, count);
            for (int counter = 0; counter < count; counter++)
            {
                this[counter].Serialize_gPC_AveragedPeaks(stream, formatter);
            }
        }

        /// <summary>
        /// Clears, reads the count and builds that many Generic_Averaged lists, filling each from
        /// the stream before adding the next. Ends unmodified because the adds set MemberModified.
        /// </summary>
        public bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);

            this.Clear();
            int count = (int)formatter.Deserialize(stream);
            for (int counter = 0; counter < count; counter++)
            {
                this.Add(new PeakList(this, PeakList.enum_Usage.Generic_Averaged));
                this[counter].DeSerialize_gPC_AveragedPeaks(stream, formatter);
            }
            MemberModified = false;
            return true;
        }

        /// <summary>
        /// Sets each added list's OwnerList and raises ItemAdded with its index.
        /// </summary>
        protected override void OnInsertComplete(int index, Object value)
        {
            base.OnInsertComplete(index, value);

            PeakList temp_PeakList = value as PeakList;
            if (temp_PeakList != null) temp_PeakList.OwnerList = this;

            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));

            MemberModified = true;
        }

        protected override void OnRemoveComplete(int index, Object value)
        {
            base.OnRemoveComplete(index, value);

            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));

            MemberModified = true;
        }

        /// <summary>
        /// The Synchronized accessors lock on this list while handlers are added or removed.
        /// </summary>
        private ListChangedEventHandler DataSourceChanged;

        public event ListChangedEventHandler ListChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                DataSourceChanged += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                DataSourceChanged -= value;
            }
        }

        protected internal void OnRecordChanged(ListChangedEventArgs e)
        {
            if (DataSourceChanged != null) DataSourceChanged(this, e);
        }

        /// <summary>
        /// Goes through List.Add, so OnInsertComplete also runs and raises ItemAdded.
        /// </summary>
        public int Add(PeakList peakList)
        {
            MemberModified = true;

            return List.Add(peakList);
        }

        public bool Contains(PeakList peakList)
        {
            return List.Contains(peakList);
        }

        public void Remove(PeakList peakList)
        {
            List.Remove(peakList);

            MemberModified = true;
        }

        public void Clear()
        {
            List.Clear();

            MemberModified = true;
        }

        public void Insert(int index, PeakList peakList)
        {
            List.Insert(index, peakList);

            MemberModified = true;
        }

        public int IndexOf(Object value)
        {
            return List.IndexOf(value);
        }

        public PeakList this[int index]
        {
            get { return (PeakList)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Returns the following list, or null for the last or a missing one.
        /// </summary>
        public PeakList NextPeakList(PeakList peakList)
        {
            int index_ = IndexOf(peakList);
            if (index_ >= 0 && (index_ + 1) < Count) return this[++index_];

            return null;
        }
        /// <summary>
        /// A missing list gives -1, decremented to -2, so null is returned, as for the first.
        /// </summary>
        public PeakList PreviousPeakList(PeakList peakList)
        {
            int index_ = IndexOf(peakList);
            if ((--index_) >= 0) return this[index_];

            return null;
        }
    }
}
