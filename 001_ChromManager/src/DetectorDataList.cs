/*
 * Holds the DetectorData items of one sample run and fans most bulk operations out to each item in
 * list order. The Mutex tobeExclusivelyUsed is held while the peak-removal and clear methods walk
 * the items; the replay-demo methods lock the same field on the DetectorDataList returned by
 * Get_ParentObject. Serialize writes the base state, the count and one randomID per item before
 * each item's own data, and DeSerialize reads them back in that order to rebuild the items.
 * Insertions and removals raise ListChanged through OnRecordChanged for the DevExpress list-notify
 * interface. The replay-demo pair stashes each item's point and peak lists, then later puts them
 * back.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;

namespace ChromManager {
    public class DetectorDataList : CC_CollectionBase, DevExpress.Data.IXtraListNotify {
        /// <summary>
        /// Held for the whole loop by Remove_AllPeakIdentification and Clear_AllDetectorData, and
        /// taken by the replay-demo methods through their parent lookup.
        /// </summary>
        public Mutex tobeExclusivelyUsed = new Mutex();
        //constructors
        public DetectorDataList(object parent) : base(parent) { }
        //worker methods
        //worker methods - fileOperations
        //fileOperations - serialize
        public void Serialize(string folderToSaveTo, string folderToSaveTo_Prev, bool memberModified_Original, Stream stream, IFormatter formatter) {
            // WaitOne(0, true) only probes without blocking and releases at once when it gets the
            // mutex, so Serialize never holds the lock while writing.
            if(tobeExclusivelyUsed.WaitOne(0, true))
                tobeExclusivelyUsed.ReleaseMutex();
            RunnableSectionList runnableSectionList = (RunnableSectionList)Get_ParentObject("RunnableSectionList");
            // The base state, count and per-item randomIDs are written only when this condition
            // holds. DeSerialize reads them unconditionally, so it expects a stream written with
            // the condition true.
            if(runnableSectionList.MemberModified || folderToSaveTo_Prev != "" || memberModified_Original) {
                base.Serialize(stream, formatter);
                formatter.Serialize(stream, this.Count);
            }
            for(int i = 0; i < this.Count; i++) {
                if(runnableSectionList.MemberModified || folderToSaveTo_Prev != "" || memberModified_Original) {
                    formatter.Serialize(stream, this[i].randomID);
                }
                // Every item is asked to serialize whatever the condition, and gets the same flags
                // so it can decide what to write itself.
                this[i].Serialize(folderToSaveTo, folderToSaveTo_Prev, memberModified_Original, stream, formatter);
            }

            if(tobeExclusivelyUsed.WaitOne(0, true))
                tobeExclusivelyUsed.ReleaseMutex();
        }
        public void Delete_ChildMembers_InIndependentFiles(string folderToSaveTo) {
            for(int i = 0; i < this.Count; i++) {
                this[i].Delete_ChildMembers_InIndependentFiles(folderToSaveTo);
            }
        }
        public void Clear_ChildMembers_ForNotExist() {
            for(int i = 0; i < this.Count; i++) {
                this[i].Clear_ChildMembers_ForNotExist();
            }
        }
        //fileOperations - deSerialize
        public bool DeSerialize(string folderToSaveTo, Stream stream, IFormatter formatter) {
            // The base state is read first, then the list is emptied and rebuilt. Per item the
            // order is randomID then item body, matching Serialize.
            base.DeSerialize(stream, formatter);
            this.Clear();
            int count = (int)formatter.Deserialize(stream);
            for(int i = 0; i < count; i++) {
                int randomID = (int)formatter.Deserialize(stream);
                // The item is added before its own DeSerialize runs, so OnInsertComplete has
                // already set its OwnerList when its data is read.
                DetectorData detectorData = new DetectorData(this);
                detectorData.randomID = randomID;
                this.Add(detectorData);
                detectorData.DeSerialize(folderToSaveTo, stream, formatter, DetectorData.enum_DeSerialize_Purpose.Generic);
            }

            // Clear and Add both set MemberModified, so it is reset here to mark a freshly loaded
            // list as unmodified.
            this.MemberModified = false;
            return true;
        }
        public void CheckToDeSerializeFromIdle(string folderToSaveTo) {
            for(int i = 0; i < this.Count; i++) this[i].CheckToDeSerializeFromIdle(folderToSaveTo);
        }
        public void CheckToDeSerializeFromIdle_calculations_peakList(string folderToSaveTo) {
            for(int i = 0; i < this.Count; i++) this[i].CheckToDeSerializeFromIdle_calculations_peakList(folderToSaveTo);
        }
        public void CheckToReleaseLargeArrayForIdle() {
            for(int i = 0; i < this.Count; i++) this[i].CheckToReleaseLargeArrayForIdle();
        }
        public void CheckToReleaseLargeArrayForIdle_calculations_peakList() {
            for(int i = 0; i < this.Count; i++) this[i].CheckToReleaseLargeArrayForIdle_calculations_peakList();
        }
        public void CheckToReleaseLargeArrayForIdle_calculations_peakList_Excluded() {
            for(int i = 0; i < this.Count; i++) this[i].CheckToReleaseLargeArrayForIdle_calculations_peakList_Excluded();
        }
        //worker methods - core data calculation
        //worker methods - core data calculation - peak identification
        public void Remove_AllPeakIdentification(DetectorData detectorData_ForOne) {
            // With detectorData_ForOne null, every item is processed; otherwise only that one. For
            // each item, peaks are removed, identification is re-initialised and the UI is flagged
            // for redraw.
            MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
            Sequence sequence = (Sequence)Get_ParentObject("Sequence");
            Sample sample = (Sample)Get_ParentObject("Sample");
            SampleRun sampleRun = (SampleRun)Get_ParentObject("SampleRun");

            tobeExclusivelyUsed.WaitOne();
            // For standard samples, level-list form updates are suppressed during the loop and
            // re-enabled after it.
            if(sample.calculations_usage == Calculations.enum_Usage.Standard) sequence.enabled_UpdateControls_StdLevelList_Form = false;
            int i;
            DetectorData detectorData;
            for(i = 0; i < this.Count; i++) {
                detectorData = this[i];
                if(detectorData_ForOne != null && detectorData != detectorData_ForOne) continue;
                // Waits up to ten seconds for the item's notIDCPI event. On timeout the item is
                // skipped without notice. Reset keeps other waiters blocked until Set is called
                // again below.
                if(!detectorData.notIDCPI.WaitOne(10000, true)) continue;
                detectorData.notIDCPI.Reset();

                detectorData.displayedCurveList.SetAll_haveToFillGraphPathOfPeaks();
                if(sample.calculations_usage == Calculations.enum_Usage.Standard) {
                    sequence.enabled_UpdateStandardCurve = false;
                    // The referenced standard components are captured before RemoveAllPeaks, so
                    // the LCGC curves they feed can be updated afterwards. Curve updates stay
                    // disabled during the removal itself.
                    StdComponetList referencedStdComponetList = detectorData.peakList.Get_StdComponetList_Referenced();

                    detectorData.RemoveAllPeaks();

                    sequence.enabled_UpdateStandardCurve = true;
                    if(sequence.standards.usage == Standards.enum_Usage.LCGC)
                        detectorData.peakList.UpdateAllStandardCurve_Referenced(referencedStdComponetList);
                    else if(sequence.standards.usage == Standards.enum_Usage.GPC)
                        sequence.standards.UpdateStandardCurve_GPC();
                }
                else detectorData.RemoveAllPeaks();

                bool success = true;
                // If Initial_IntervalStorrings throws, a message is shown only on the UI thread,
                // the event and mutex are released, and the method returns. Remaining items and
                // the post-loop standard-curve refresh are skipped.
                try { detectorData.peakList.Initial_IntervalStorrings(); } catch { success = false; }
                if(!success) {
                    if(!mainForm.InvokeRequired) MessageBox.Show(mainForm.phraseList["File loading error(s)"]);
                    detectorData.notIDCPI.Set();
                    tobeExclusivelyUsed.ReleaseMutex();
                    return;
                }
                // The detection demand stays SetToTrue only while identification runs, and goes
                // back to Normal right after.
                sampleRun.memberModified_DetectionDemand = MBRObj.enum_memberModified_DetectionDemand.SetToTrue;       //way to assign to avoid multi-thread interference.

                // toUse_DO_PeakIdentificationProcess keeps Initial_DO_PeakIdentification from
                // running on this item concurrently with other holders of that mutex.
                detectorData.toUse_DO_PeakIdentificationProcess.WaitOne();
                detectorData.Initial_DO_PeakIdentification();
                detectorData.toUse_DO_PeakIdentificationProcess.ReleaseMutex();

                sampleRun.memberModified_DetectionDemand = MBRObj.enum_memberModified_DetectionDemand.Normal;       //way to assign to avoid multi-thread interference.
                // Marks the run as changed, including its independently stored files, so a later
                // save rewrites them.
                sampleRun.MemberModified = true;
                sampleRun.MemberModified_InIndependentFiles = true;

                // Closes the interval storrings opened above before signalling notIDCPI, letting
                // the next waiter in.
                detectorData.peakList.CloseIntervalStorrings();
                detectorData.notIDCPI.Set();

                // The layout flag is always set, but the picture box is refreshed directly only
                // when already on the UI thread.
                if(detectorData.detectorCurve_UserControl != null) {
                    detectorData.detectorCurve_UserControl.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
                    if(!detectorData.detectorCurve_UserControl.InvokeRequired) detectorData.detectorCurve_UserControl.pictureBox_DetectorCurve.Refresh();
                }
                // The log key is sample name, run index and detector index, each 1-based and
                // joined by dashes, e.g. sample "S1", run 2, detector 3 gives "S1-2-3".
                sequence.AddModiLog(DetectorData.enum_ModiLog_Type.DetectorData_ClearPeakIdentification.ToString(), sample.Name + "-" + sampleRun.IndexInList_1_Based.ToString() + "-" + detectorData.IndexInList_1_Based);
            }

            // After the loop, standard samples get their calibration-curve list cleared for the
            // active standards usage. The curves control is reloaded directly or via BeginInvoke;
            // the level-list and calculations controls are reloaded only when on the UI thread.
            if(sample.calculations_usage == Calculations.enum_Usage.Standard) {
                sequence.enabled_UpdateControls_StdLevelList_Form = true;
                if(sequence.standards.usage == Standards.enum_Usage.LCGC) sequence.standards.ClearTo_Update_caliCurveList();
                else if(sequence.standards.usage == Standards.enum_Usage.GPC) sequence.standards.ClearTo_Update_caliCurveList_GPC();

                if(sequence.sequence_Form.sequence_UserControl != null && sequence.sequence_Form.sequence_UserControl.caliCurves_UserControl != null) {
                    if(!sequence.sequence_Form.sequence_UserControl.caliCurves_UserControl.InvokeRequired)
                        sequence.sequence_Form.sequence_UserControl.caliCurves_UserControl.DoLoad();
                    else
                        Threadings.BeginInvoke(sequence.sequence_Form.sequence_UserControl.caliCurves_UserControl, sequence.sequence_Form.sequence_UserControl.caliCurves_UserControl.doLoad_Delegate, new object[0]);
                }

                if(sequence.sequence_Form.sequence_UserControl != null && sequence.sequence_Form.sequence_UserControl.stdLevelList_StdComponets_UserControl != null && !sequence.sequence_Form.sequence_UserControl.stdLevelList_StdComponets_UserControl.InvokeRequired) {
                    sequence.sequence_Form.sequence_UserControl.stdLevelList_StdComponets_UserControl.DoLoad();
                }

                if(sequence.sequence_Form.sequence_UserControl != null && sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl != null && !sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl.InvokeRequired) {
                    sequence.Update_stdComponetList_Calculations_UserControl(sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl);
                }
            }
            tobeExclusivelyUsed.ReleaseMutex();
        }
        public void Clear_AllDetectorData(bool with_Remove_AllPeakIdentification) {
            // Remove_AllPeakIdentification takes and releases the mutex itself, so it runs before
            // the lock below is acquired. Items stay in the list; only their raw, conditioned and
            // peak lists are emptied.
            if(with_Remove_AllPeakIdentification)
                this.Remove_AllPeakIdentification(null);

            tobeExclusivelyUsed.WaitOne();
            DetectorData detectorData = null;
            for(int i = 0; i < this.Count; i++) {
                detectorData = this[i];
                Sequence sequence = (Sequence)Get_ParentObject("Sequence");
                Sample sample = (Sample)Get_ParentObject("Sample");
                detectorData.detectorPointList_Raw.Clear();
                detectorData.detectorPointList_Conditioned.Clear();
                detectorData.peakList.Clear();
            }
            tobeExclusivelyUsed.ReleaseMutex();
        }
        public void Clear_AllComparedDisplayedCurve_DetectorData() {
            DetectorData detectorData = null;
            for(int i = 0; i < this.Count; i++) {
                detectorData = this[i];

                // sampleRun_Form_Load is tested without blocking. Compared-curve controls are
                // disposed only when it succeeds and the control exists and is not disposing,
                // marshalled via BeginInvoke when off the UI thread.
                if(this.SampleRun != null && this.SampleRun.sampleRun_Form_Load.WaitOne(0, true) && detectorData.detectorCurve_UserControl != null && !detectorData.detectorCurve_UserControl.Disposing) {
                    if(detectorData.detectorCurve_UserControl.InvokeRequired) detectorData.detectorCurve_UserControl.BeginInvoke(detectorData.detectorCurve_UserControl.dispose_AllComparedDisplayedCurve_Controls_Delegate);
                    else detectorData.detectorCurve_UserControl.Dispose_AllComparedDisplayedCurve_Controls();
                }

                // The compared curves are removed from the data even when no control was touched.
                detectorData.Remove_AllComparedDisplayedCurve();
            }
        }
        public void Record_AllDetectorData_ReplayDemo() {      //To replay demo, save data for record_Replay_Demo_events.
            // For each item, moves the current raw, conditioned and peak lists into the
            // _ReplayDemo fields and renames them. The item then gets fresh empty lists under the
            // standard names. The new PeakList copies usage from the old list, which is still the
            // current one when that argument is read.
            DetectorDataList detectorDataList = (DetectorDataList)Get_ParentObject("DetectorDataList");
            detectorDataList.tobeExclusivelyUsed.WaitOne();
            DetectorData detectorData = null;
            for(int i = 0; i < this.Count; i++) {
                detectorData = this[i];
                detectorData.detectorPointList_Raw_ReplayDemo = detectorData.detectorPointList_Raw;
                detectorData.detectorPointList_Raw_ReplayDemo.name = "detectorPointList_Raw_ReplayDemo";
                detectorData.detectorPointList_Raw = new DetectorPointList(detectorData);
                detectorData.detectorPointList_Raw.name = "detectorPointList_Raw";
                detectorData.detectorPointList_Conditioned_ReplayDemo = detectorData.detectorPointList_Conditioned;
                detectorData.detectorPointList_Conditioned_ReplayDemo.name = "detectorPointList_Conditioned_ReplayDemo";
                detectorData.detectorPointList_Conditioned = new DetectorPointList(detectorData);
                detectorData.detectorPointList_Conditioned.name = "detectorPointList_Conditioned";
                detectorData.peakList_ReplayDemo = detectorData.peakList;
                detectorData.peakList = new PeakList(detectorData, detectorData.peakList.usage);
            }
            detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
        }
        public void Clear_AllDetectorData_ReplayDemo() {
            // Reverses the recording: discards the lists gathered since, restores the stashed ones
            // under their standard names, marks them modified and nulls the stash. The stash
            // fields are dereferenced, so this expects a prior Record_AllDetectorData_ReplayDemo
            // on the same items.
            DetectorDataList detectorDataList = (DetectorDataList)Get_ParentObject("DetectorDataList");
            detectorDataList.tobeExclusivelyUsed.WaitOne();
            DetectorData detectorData = null;
            for(int i = 0; i < this.Count; i++) {
                detectorData = this[i];
                detectorData.detectorPointList_Raw.Clear();
                detectorData.detectorPointList_Conditioned.Clear();
                detectorData.peakList.Clear();

                detectorData.detectorPointList_Raw = detectorData.detectorPointList_Raw_ReplayDemo;
                detectorData.detectorPointList_Raw.name = "detectorPointList_Raw";
                detectorData.detectorPointList_Raw.MemberModified = true;
                detectorData.detectorPointList_Conditioned = detectorData.detectorPointList_Conditioned_ReplayDemo;
                detectorData.detectorPointList_Conditioned.name = "detectorPointList_Conditioned";
                detectorData.detectorPointList_Conditioned.MemberModified = true;
                detectorData.peakList = detectorData.peakList_ReplayDemo;
                detectorData.peakList.MemberModified = true;

                detectorData.detectorPointList_Raw_ReplayDemo = null;
                detectorData.detectorPointList_Conditioned_ReplayDemo = null;
                detectorData.peakList_ReplayDemo = null;

                // When the run form is loaded and the curve control is usable, the raw-data redraw
                // is queued on the UI thread and On_DaqUpdate is called with the same -1
                // arguments.
                if(this.SampleRun.sampleRun_Form_Load.WaitOne(0, true) && detectorData.detectorCurve_UserControl != null && !detectorData.detectorCurve_UserControl.Disposing) {
                    Threadings.BeginInvoke(detectorData.detectorCurve_UserControl, detectorData.detectorCurve_UserControl.updateRawData_Delegate, new object[] { -1, -1 });
                    detectorData.On_DaqUpdate(detectorData, (float)-1, (float)-1);
                }
                if(this.SampleRun.sampleRun_Form_Load.WaitOne(0, true) && detectorData.detectorPeak_UserControl != null && !detectorData.detectorPeak_UserControl.Disposing) {
                    // Queues a refresh that makes the peak control retrieve its filtered peak list
                    // again.
                    Threadings.BeginInvoke(detectorData.detectorPeak_UserControl, detectorData.detectorPeak_UserControl.update_peakList_Filtered_Delegate, new object[] { DetectorPeak_UserControl.enum_Update_peakList_Filtered_Purposes.Retrieve_PeakList_Filtered, null, -1 });
                }
            }
            detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
        }
        //worker methods - CollectionBase overridden
        protected override void OnInsertComplete(int index, object value) {
            // Setting OwnerList lets the item report its own changes back to this list. ItemAdded
            // carries the insert index.
            base.OnInsertComplete(index, value);
            DetectorData detectorData = value as DetectorData;
            if(detectorData != null) detectorData.OwnerList = this;
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index)); //for edit and close without save
    }
        protected override void OnRemoveComplete(int index, object value) {
	        base.OnRemoveComplete(index,value);
            // ItemDeleted carries the index the item was removed from.
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index)); //for edit and close without save
        }
        //worker methods - ListChanged
        protected internal void OnRecordChanged(ListChangedEventArgs e) {
            // m is null when nobody has subscribed, and then the event is simply dropped.
            if(m != null) m(this, e);
        }

        //properties
        //properties - events - ListChanged
        ListChangedEventHandler m;
        /// <summary>
        /// Synchronized accessors lock the instance, so concurrent subscribe and unsubscribe calls
        /// cannot lose handlers.
        /// </summary>
        public event ListChangedEventHandler ListChanged {
		    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		    add { m += value; }
		    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		    remove { m -= value; }
	    }

        //public methods
        public int Add(DetectorData detectorData) {
            // Add, Remove, RemoveAt, Clear and Insert all set MemberModified; the indexer setters
            // do not.
            int i = List.Add(detectorData);
            MemberModified = true;
            return i;
        }
        public bool Contains(DetectorData detectorData) {
            return List.Contains(detectorData);
        }
        public bool Contains(string name) {
            // Linear scan by name; with duplicate names the first match decides.
            for(int i = 0; i < this.Count; i++) {
                if(this[i].name == name) return true;
            }
            return false;
        }
        public void Remove(DetectorData detectorData) {
            List.Remove(detectorData);
            MemberModified = true;
        }
        public void RemoveAt(int index) {
            List.RemoveAt(index);
            MemberModified = true;
        }
        public void Clear() {
            List.Clear();
            MemberModified = true;
        }
        public void Insert(int index, DetectorData detectorData) {
            List.Insert(index, detectorData);
            MemberModified = true;
        }
        public int IndexOf(object value) {
            return List.IndexOf(value);
        }

        //indexers
        public DetectorData this[int index] {
            get { return (DetectorData)List[index]; }
            set { List[index] = value; }
        }
        /// <summary>
        /// The getter returns the first item with that name, or null. The setter replaces only the
        /// first match and does nothing when there is none.
        /// </summary>
        public DetectorData this[string name] {
            get {
                for(int j = 0; j < Count; j++) {
                    if(this[j].name == name) {
                        return (DetectorData)List[j];
                    }
                }
                return null;
            }
            set {
                for(int j = 0; j < Count; j++) {
                    if(this[j].name == name) {
                        List[j] = value;
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Linear scan; returns the first item with a matching randomID, or null when none matches.
        /// </summary>
        public DetectorData GetDetectorData_RandomID(int randomID) {
            for(int i = 0; i < this.Count; i++) {
                if(this[i].randomID == randomID) return (DetectorData)List[i];
            }
            return null;
        }

    }
}
