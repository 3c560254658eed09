/*
 * Holds per-sample calculation data (standard components and per-detector averaged peak lists) and
 * keeps it aligned with the owning sequence's standards, unknown calc factors and detectors.
 * CalculationsList stores the items, stamps each inserted item with itself as OwnerList and raises
 * list-change events. Calculations writes itself to a Calculations_<randomID>.bin file plus a
 * _Backup copy, and reads back with a fallback to the backup. Its large data can be released while
 * idle and reloaded on demand, under a reference count guarded by the sequence's
 * usingUserSerialization mutex and a per-object mutex. Each object must sit under a Sequence and a
 * Sample ancestor, because most methods look these up through Get_ParentObject.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Threading;

using System.IO;

namespace ChromManager
{
    [Serializable]
    public class CalculationsList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
    {
        public CalculationsList(object parent) : base(parent)
        {
        }

        public override void Serialize(Stream stream, IFormatter formatter)
        {
            // The base state goes first, then the item count, then each item; DeSerialize reads in
            // this same order.
            base.Serialize(stream, formatter);

            int count = Count;
            formatter.Serialize(stream, count);
            for (int counter = 0; counter < count; counter++)
            {
                this[counter].Serialize(stream, formatter);
            }
        }

        public bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);

            // Each item is rebuilt from scratch as a new Calculations under this list, so its
            // constructor runs before its stored state is read over it.
            this.Clear();
            int count = (int)formatter.Deserialize(stream);
            for (int counter = 0; counter < count; counter++)
            {
                this.Add(new Calculations(this));
                this[counter].DeSerialize(stream, formatter);
            }
            // Clear and Add set MemberModified to true while loading, so it is reset here to mark
            // the freshly loaded list as unchanged. Exceptions from the formatter are not caught
            // and reach the caller.
            MemberModified = false;
            return true;
        }

        protected override void OnInsertComplete(int index, Object value)
        {
            base.OnInsertComplete(index, value);

            Calculations temp_Calculations = value as Calculations;
            // The back-reference lets an item raise ItemChanged with its own index through
            // OnRecordChanged.
            if (temp_Calculations != null) temp_Calculations.OwnerList = this;

            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));

            MemberModified = true;
        }

        protected override void OnRemoveComplete(int index, Object value)
        {
            base.OnRemoveComplete(index, value);

            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));

            MemberModified = true;
        }

        private ListChangedEventHandler DataSourceChanged;

        public event ListChangedEventHandler ListChanged
        {
            // Synchronized accessors lock the list instance, so handlers can be added or removed
            // from several threads.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                DataSourceChanged += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                DataSourceChanged -= value;
            }
        }

        protected internal void OnRecordChanged(ListChangedEventArgs e)
        {
            if (DataSourceChanged != null) DataSourceChanged(this, e);
        }

        public int Add(Calculations calculations)
        {
            MemberModified = true;

            return List.Add(calculations);
        }

        public bool Contains(Calculations calculations)
        {
            return List.Contains(calculations);
        }

        public void Remove(Calculations calculations)
        {
            List.Remove(calculations);

            MemberModified = true;
        }

        public void Clear()
        {
            List.Clear();

            MemberModified = true;
        }

        public void Insert(int index, Calculations calculations)
        {
            List.Insert(index, calculations);

            MemberModified = true;
        }

        public int IndexOf(Object value)
        {
            return List.IndexOf(value);
        }

        public Calculations this[int index]
        {
            get { return (Calculations)List[index]; }
            set { List[index] = value; }
        }

        public Calculations NextCalculations(Calculations calculations)
        {
            int index_ = IndexOf(calculations);
            // Returns null for the last item and for an item not in the list (IndexOf gives -1);
            // e.g. with three items, the item at index 2 has no next.
            if (index_ >= 0 && (index_ + 1) < Count) return this[++index_];

            return null;
        }
        public Calculations PreviousCalculations(Calculations calculations)
        {
            int index_ = IndexOf(calculations);
            // The pre-decrement turns index 0 into -1 and a missing item's -1 into -2, so both
            // return null.
            if ((--index_) >= 0) return this[index_];

            return null;
        }
    }

    [Serializable]
    public class Calculations : MBRObj
    {
        public enum enum_Usage
        {
            Standard, Unknown, Both_Standard_Unknown, SelectedSamples
        }
        public enum_Usage usage = enum_Usage.Unknown;

        public StdComponetList stdComponetList = null;

        public PeakListList gPC_AveragedPeakListList = null;

        /// <summary>
        /// Set by CalculationsList when this item is inserted; stays null for an item never
        /// inserted, and OnRecordChanged then does nothing.
        /// </summary>
        internal CalculationsList OwnerList = null;
        public void OnRecordChanged()
        {
            if (OwnerList != null) OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
        }

        public Calculations(object parent) : base(parent)
        {
            stdComponetList = new StdComponetList(this);

            gPC_AveragedPeakListList = new PeakListList(this);

            Sequence sequence_ = (Sequence)Get_ParentObject("Sequence");
            // Both helpers look up the Sequence ancestor, so the parent chain must already reach a
            // Sequence at construction time.
            CheckToAdjust_gPC_AveragedPeakListList();

            CheckToUpdate_stdComponetList();
        }

        public void CheckToUpdate_stdComponetList()
        {
            Sequence sequence_ = (Sequence)Get_ParentObject("Sequence");

            if (sequence_ == null) MessageBox.Show("sequence == null");
            else if (sequence_.standards == null) MessageBox.Show("sequence.standards == null");
            else if (sequence_.standards.stdComponetList == null) MessageBox.Show("sequence.standards.stdComponetList == null");
            else if (stdComponetList == null) { Sample p = (Sample)Get_ParentObject("Sample"); MessageBox.Show("stdComponetList == null -- " + p.Name); }

            // Built with a null parent as a scratch list, then copied into stdComponetList at the
            // end, so components follow the standards' order.
            StdComponetList stdComponetList_forUnknown = new StdComponetList(null);
            for (int c = 0; c < sequence_.standards.stdComponetList.Count; c++)
            {
                StdComponet stdComponet_ = sequence_.standards.stdComponetList[c];

                // Existing components are matched by Time and renamed to the standard's name. For
                // example, standards at times A, B, C with only B present give A new, B reused, C
                // new, and any component whose time is not among the standards is dropped.
                if (stdComponetList[stdComponet_.Time] != null)
                {
                    stdComponetList[stdComponet_.Time].Name = stdComponet_.name;
                    stdComponetList_forUnknown.Add(stdComponetList[stdComponet_.Time]);
                }
                else
                {
                    StdComponet stdComponet_forUnknown = new StdComponet(stdComponetList_forUnknown, stdComponet_, null);
                    stdComponet_forUnknown.calcFactorList.Clear();
                    stdComponetList_forUnknown.Add(stdComponet_forUnknown);

                    // The copy was created under the scratch list, so its parent is pointed back
                    // at the real stdComponetList it ends up in.
                    stdComponet_forUnknown.parent = stdComponetList;
                }
            }

            for (int c = 0; c < sequence_.standards.stdComponetList.Count; c++)
            {
                // Each standard adds exactly one entry to the scratch list, so position c lines up
                // with standard c.
                StdComponet stdComponet_forUnknown = stdComponetList_forUnknown[c];

                CalcFactorList calcFactorList_forUnknown = new CalcFactorList(null);
                for (int c2 = 0; c2 < sequence_.calcFactorList_Unknown.Count; c2++)
                {
                    CalcFactor calcFactor_ = sequence_.calcFactorList_Unknown[c2];

                    // Calc factors are reconciled the same way by Name against the sequence's
                    // unknown factor list: matches are kept, the rest are copied from the
                    // sequence's factor.
                    if (stdComponet_forUnknown.calcFactorList[calcFactor_.Name] != null)
                    {
                        calcFactorList_forUnknown.Add(stdComponet_forUnknown.calcFactorList[calcFactor_.Name]);
                    }
                    else
                    {
                        CalcFactor calcFactor_forUnknown = new CalcFactor(calcFactorList_forUnknown, calcFactor_);
                        calcFactorList_forUnknown.Add(calcFactor_forUnknown);

                        calcFactor_forUnknown.parent = stdComponet_forUnknown.calcFactorList;
                    }
                }
                stdComponet_forUnknown.calcFactorList.Clear();
                for (int c2 = 0; c2 < sequence_.calcFactorList_Unknown.Count; c2++)
                {
                    stdComponet_forUnknown.calcFactorList.Add(calcFactorList_forUnknown[c2]);
                }
                calcFactorList_forUnknown.Clear();

                // Peaks are only rebuilt when the count differs from the detector count; then
                // every peak is replaced by a new Filtered peak, one per detector.
                if (stdComponet_forUnknown.peakList.Count != sequence_.usedDetectorList.Count)
                {
                    stdComponet_forUnknown.peakList.Clear();
                    for (int c2 = 0; c2 < sequence_.usedDetectorList.Count; c2++)
                    {
                        Peak peak_forUnknown = new Peak(stdComponet_forUnknown.peakList);
                        peak_forUnknown.function = Peak.enum_SupportedFunctions.Filtered;
                        stdComponet_forUnknown.peakList.Add(peak_forUnknown);
                    }
                }
            }

            stdComponetList.Clear();
            for (int c = 0; c < sequence_.standards.stdComponetList.Count; c++)
            {   
                stdComponetList.Add(stdComponetList_forUnknown[c]);
            }
            stdComponetList_forUnknown.Clear();
        }

        /// <summary>
        /// Pads with Generic_Averaged peak lists or trims from the end until there is one list per
        /// used detector; e.g. 3 detectors and 1 list adds 2, and 5 lists drops the last 2.
        /// </summary>
        public void CheckToAdjust_gPC_AveragedPeakListList()
        {
            Sequence sequence_ = (Sequence)Get_ParentObject("Sequence");

            while (gPC_AveragedPeakListList.Count < sequence_.usedDetectorList.Count) gPC_AveragedPeakListList.Add(new PeakList(gPC_AveragedPeakListList, PeakList.enum_Usage.Generic_Averaged));
            while (gPC_AveragedPeakListList.Count > sequence_.usedDetectorList.Count) gPC_AveragedPeakListList.RemoveAt(gPC_AveragedPeakListList.Count - 1);
        }

        public enum enum_ModiLog_Type
        {
            Calculations_Changed_Usage
        }

        public void Serialize(string folderToSaveTo, string folderToSaveTo_Prev)
        {
            bool deSerializedFromIdle = false;

            // With an empty previous folder, nothing is written when the data is released on idle
            // or unchanged. With a previous folder, the file is always written, and released data
            // is first reloaded from that folder.
            if (folderToSaveTo_Prev == "")
            {
                if (isMemberClearedOnIdle.WaitOne(0, true)) { return; }
                if (MemberModified == false) return;
            }
            else
            {
                if (isMemberClearedOnIdle.WaitOne(0, true))
                {
                    CheckToDeSerializeFromIdle(folderToSaveTo_Prev);
                    deSerializedFromIdle = true;
                }
            }

            Sample sample_ = (Sample)Get_ParentObject("Sample");

            Stream stream_ = null;
            BinaryFormatter formatter_ = null;

            bool left_memberModified = MemberModified;

            string path = folderToSaveTo + "\\Calculations_" + Convert.ToString(sample_.randomID) + ".bin";

            // Write order is base state, usage, stdComponetList, then the averaged peak lists;
            // DeSerialize reads them back in the same order.
            if (left_memberModified || folderToSaveTo_Prev != "")
            {
                stream_ = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read);
                formatter_ = new BinaryFormatter();
                base.Serialize(stream_, formatter_);

                
                formatter_.Serialize(stream_, usage);

                stdComponetList.Serialize(stream_, formatter_);

                gPC_AveragedPeakListList.Serialize(stream_, formatter_);
            }
            if (left_memberModified || folderToSaveTo_Prev != "")
            {
                // The stream is closed before copying, so the backup holds the complete file.
                stream_.Close();

                string path_Backup = folderToSaveTo + "\\Calculations_" + Convert.ToString(sample_.randomID) + "_Backup.bin";
                File.Copy(path, path_Backup, true);
                if (Sequence.externalDuplicatedBackup)
                {
                    // Both external copies, the plain name and the _Backup name, are copied from
                    // the main file.
                    string path_EDB = Sequence.GetSequencePath_ExternalDuplicatedBackup(folderToSaveTo) + "\\Calculations_" + Convert.ToString(sample_.randomID) + ".bin";
                    File.Copy(path, path_EDB, true);

                    path_EDB = Sequence.GetSequencePath_ExternalDuplicatedBackup(folderToSaveTo) + "\\Calculations_" + Convert.ToString(sample_.randomID) + "_Backup.bin";
                    File.Copy(path, path_EDB, true);
                }
            }

            if (deSerializedFromIdle)
            {
                // Balances the count increment made by CheckToDeSerializeFromIdle, so the data can
                // be released again once it reaches zero.
                Decrease_askedToKeepLargeArrayForIdle_Count_And_CheckToReleaseLargeArrayForIdle();
            }
        }
        public void Delete_ChildMembers_InIndependentFiles(string folderToSaveTo)
        {
            Sample sample_ = (Sample)Get_ParentObject("Sample");

            string path = folderToSaveTo + "\\Calculations_" + Convert.ToString(sample_.randomID) + ".bin";
            // Only the main and backup files in this folder are removed; external duplicated
            // copies are left in place.
            if (File.Exists(path)) File.Delete(path);

            path = folderToSaveTo + "\\Calculations_" + Convert.ToString(sample_.randomID) + "_Backup.bin";
            if (File.Exists(path)) File.Delete(path);
        }

        public void Clear_ChildMembers_ForNotExist()
        {
        }

        public bool DeSerialize(string folderToSaveTo, bool isRepeatedFromBackupFile)
        {
            // While the data is released on idle, nothing is read and the object reports itself
            // unchanged; loading happens through CheckToDeSerializeFromIdle_THIS, which resets the
            // event first.
            if (isMemberClearedOnIdle.WaitOne(0, true))
            {
                MemberModified = false;
                Do_InvokeParentMember("MemberModified_InIndependentFiles",
                                      System.Reflection.BindingFlags.SetProperty,
                                      null,
                                      new object[] { MemberModified });

                return true;
            }

            Sample sample_ = (Sample)Get_ParentObject("Sample");
            string path = folderToSaveTo + "\\Calculations_" + Convert.ToString(sample_.randomID) + ".bin";
            string path_Backup = folderToSaveTo + "\\Calculations_" + Convert.ToString(sample_.randomID) + "_Backup.bin";

            // A missing main file is restored from the backup; with neither present the load
            // fails.
            if (isRepeatedFromBackupFile == false && (!File.Exists(path)))
            {
                if (!File.Exists(path_Backup)) return false;
                File.Copy(path_Backup, path, true);
            }

            // Held at SetToFalse during the read and put back to Normal on both the success and
            // the failure path.
            memberModified_DetectionDemand = enum_memberModified_DetectionDemand.SetToFalse;

            Stream stream_ = null;

            try
            {
                stream_ = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                BinaryFormatter formatter_ = new BinaryFormatter();
                formatter_.Binder = new SequenceSerializationBinder();
                base.DeSerialize(stream_, formatter_);
                usage = (enum_Usage)formatter_.Deserialize(stream_);
                stdComponetList.DeSerialize(stream_, formatter_);
                // Below version 68 the averaged peak lists are not read and keep what the
                // constructor built.
                if (version_DeSerialize >= 68)
                {
                    gPC_AveragedPeakListList.Clear();
                    gPC_AveragedPeakListList.DeSerialize(stream_, formatter_);
                }
                
                stream_.Close();
            }
            catch
            {
                if (stream_ != null) stream_.Close();

                if (isRepeatedFromBackupFile == false && File.Exists(path_Backup))
                {
                    File.Copy(path_Backup, path, true);
                    // The retry passes true, so a second failure returns false instead of
                    // recursing again.
                    return DeSerialize(folderToSaveTo, true);
                }
                else
                {
                    memberModified_DetectionDemand = enum_memberModified_DetectionDemand.Normal;
                    return false;
                }
            }

            try
            {
                // Re-aligns the loaded components with the sequence's current standards, factors
                // and detectors; errors here are shown to the user and do not fail the load.
                CheckToUpdate_stdComponetList();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            memberModified_DetectionDemand = enum_memberModified_DetectionDemand.Normal;

            MemberModified = false;
            Do_InvokeParentMember("MemberModified_InIndependentFiles",
                                  System.Reflection.BindingFlags.SetProperty,
                                  null,
                                  new object[] { MemberModified });

            return true;
        }

        public void CheckToDeSerializeFromIdle(string folderToSaveTo)
        {
            // Takes the sequence mutex before the counter mutex, the same order as the other
            // counting methods, and releases them in reverse.
            Sequence sequence = (Sequence)Get_ParentObject("Sequence");
            sequence.usingUserSerialization.WaitOne();

            toUse_askedToKeepLargeArrayForIdle_Count.WaitOne();

            Threadings.TryTo_GCCollect();

            // Only the first holder (count going 0 to 1) loads from disk; later holders just add
            // to the count.
            if (askedToKeepLargeArrayForIdle_Count == 0)
            {
                memberModified_DetectionDemand = enum_memberModified_DetectionDemand.NotChanged;

                CheckToDeSerializeFromIdle_THIS(folderToSaveTo);

                memberModified_DetectionDemand = enum_memberModified_DetectionDemand.Normal;
            }
            askedToKeepLargeArrayForIdle_Count++;

            toUse_askedToKeepLargeArrayForIdle_Count.ReleaseMutex();
            sequence.usingUserSerialization.ReleaseMutex();
        }

        public void Decrease_askedToKeepLargeArrayForIdle_Count()
        {
            Sequence sequence = (Sequence)Get_ParentObject("Sequence");
            sequence.usingUserSerialization.WaitOne();

            toUse_askedToKeepLargeArrayForIdle_Count.WaitOne();

            askedToKeepLargeArrayForIdle_Count--;

            toUse_askedToKeepLargeArrayForIdle_Count.ReleaseMutex();
            sequence.usingUserSerialization.ReleaseMutex();
        }

        /// <summary>
        /// Number of current holders that need the large data kept in memory; load happens at 0 to
        /// 1 and release at 1 to 0.
        /// </summary>
        public int askedToKeepLargeArrayForIdle_Count = 0;
        public Mutex toUse_askedToKeepLargeArrayForIdle_Count = new Mutex();
        public ObjectTimer askedTo_CheckToReleaseLargeArrayForIdle_Timer = null;
        public void Decrease_askedToKeepLargeArrayForIdle_Count_And_CheckToReleaseLargeArrayForIdle()
        {
            Sequence sequence = (Sequence)Get_ParentObject("Sequence");
            sequence.usingUserSerialization.WaitOne();

            toUse_askedToKeepLargeArrayForIdle_Count.WaitOne();

            askedToKeepLargeArrayForIdle_Count--;

            // The last holder releases the data and then asks for a garbage collection.
            if (askedToKeepLargeArrayForIdle_Count == 0)
            {
                memberModified_DetectionDemand = enum_memberModified_DetectionDemand.NotChanged;

                CheckToReleaseLargeArrayForIdle_THIS();

                memberModified_DetectionDemand = enum_memberModified_DetectionDemand.Normal;

                Threadings.TryTo_GCCollect();
            }

            toUse_askedToKeepLargeArrayForIdle_Count.ReleaseMutex();
            sequence.usingUserSerialization.ReleaseMutex();
        }

        public void CheckToReleaseLargeArrayForIdle()
        {
            // Standard-usage data is never released through this path.
            if (usage == Calculations.enum_Usage.Standard) return;

            Sequence sequence = (Sequence)Get_ParentObject("Sequence");
            sequence.usingUserSerialization.WaitOne();

            toUse_askedToKeepLargeArrayForIdle_Count.WaitOne();

            if (askedToKeepLargeArrayForIdle_Count > 1) askedToKeepLargeArrayForIdle_Count--;
            else if (askedToKeepLargeArrayForIdle_Count == 1) Decrease_askedToKeepLargeArrayForIdle_Count_And_CheckToReleaseLargeArrayForIdle();

            toUse_askedToKeepLargeArrayForIdle_Count.ReleaseMutex();
            sequence.usingUserSerialization.ReleaseMutex();
        }

        /// <summary>
        /// Signaled means the large data is not in memory; it starts signaled, so a new object is
        /// treated as released until loaded.
        /// </summary>
        public ManualResetEvent isMemberClearedOnIdle = new ManualResetEvent(true);
        public bool CheckToDeSerializeFromIdle_THIS(string folderToSaveTo)
        {
            bool result = false;

            if (isMemberClearedOnIdle.WaitOne(0, true))
            {
                // Must be reset before DeSerialize, otherwise DeSerialize would see the released
                // state and return without reading.
                isMemberClearedOnIdle.Reset();
                DeSerialize(folderToSaveTo, false);

                result = true;
            }

            return result;
        }
        public void CheckToReleaseLargeArrayForIdle_THIS()
        {
            // Modified data is kept in memory and the event stays reset, so unsaved changes are
            // not dropped; only stdComponetList is cleared, the averaged peak lists stay.
            if (MemberModified == false)
            {
                isMemberClearedOnIdle.Set();

                #region stdComponetList
                {
                    stdComponetList.Clear();
                }
                #endregion
            }
        }

        public enum_memberModified_DetectionDemand memberModified_DetectionDemand = enum_memberModified_DetectionDemand.Normal;

        public string Usage
        {
            set
            {
                // Values are compared as display phrases from the main form's phrase list; a
                // string matching neither the Standard nor the Unknown phrase leaves usage
                // unchanged.
                if (Usage == value) return;

                MainForm mainForm_ = (MainForm)Get_ParentObject("MainForm");

                Sample sample_ = (Sample)Get_ParentObject("Sample");

                enum_Usage left_usage_ = usage;

                if (value == mainForm_.phraseList.GetPhrase_enum_Usage_Calculations(Calculations.enum_Usage.Standard))
                    usage = Calculations.enum_Usage.Standard;
                else if (value == mainForm_.phraseList.GetPhrase_enum_Usage_Calculations(Calculations.enum_Usage.Unknown))
                    usage = Calculations.enum_Usage.Unknown;

                sample_.calculations_usage = usage;

                Sequence sequence_ = (Sequence)Get_ParentObject("Sequence");
                // The log entry reads like "S1:Unknown-->Standard", using the sample name and the
                // old and new enum names.
                sequence_.AddModiLog(Calculations.enum_ModiLog_Type.Calculations_Changed_Usage.ToString(),
                    sample_.Name + ":" + left_usage_.ToString() + "-->" + usage.ToString());

                OnRecordChanged();
                MemberModified = true;
                // The modified flag is also pushed to the parent's
                // MemberModified_InIndependentFiles property so the file gets rewritten.
                Do_InvokeParentMember("MemberModified_InIndependentFiles",
                                      System.Reflection.BindingFlags.SetProperty,
                                      null,
                                      new object[] { MemberModified });
            }
            get
            {
                MainForm mainForm_ = (MainForm)Get_ParentObject("MainForm");
                return mainForm_.phraseList.GetPhrase_enum_Usage_Calculations(usage);
            }
        }

        public int IndexInList
        {
            get
            {
                return ((CalculationsList)this.parent).IndexOf((object)this);
            }
        }

        public int IndexInList_1_Based
        {
            get
            {
                // An item not in the list gives 0 here, since IndexOf returns -1.
                return ((CalculationsList)this.parent).IndexOf((object)this) + 1;
            }
        }

        public void CalculateAssay_Averaged(int indexInList_DetectorData)
        {
            Sequence sequence = (Sequence)Get_ParentObject("Sequence");

            for (int c = 0; c < stdComponetList.Count; c++)
            {
                StdComponet stdComponet = stdComponetList[c];

                // Component c is paired with the sequence's standard c by position, which relies
                // on CheckToUpdate_stdComponetList having matched the order; internal standards
                // are skipped.
                if (sequence.standards.stdComponetList[c].IsInternal == false)
                {
                    Peak peak = stdComponet.peakList[indexInList_DetectorData];
                    peak.CalculateAssay_Averaged(sequence.standards.stdComponetList[c]);
                }
            }
        }
    }
}
