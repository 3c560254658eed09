/*
 * Runs one timed acquisition section of a sample run, and persists the section's detector data
 * together with its run start time. StartToRun blocks its caller until StopToRun is called; the
 * one-shot run-time timer makes that call when it elapses. It then stops the Detector_Scheduler
 * thread, waits for it to finish, saves the sequence and lets the sample run start its next
 * section. Detector_Scheduler polls the devices every two seconds and stores, conditions and
 * peak-searches the samples. It also drives the curve views and handles the trigger or auto-start
 * wait before collection begins, then finalises peaks and runs the optional print and export
 * steps. The threads coordinate through ManualResetEvent flags and through mutexes owned by the
 * detector list and by UI controls, which the scheduler takes in a fixed order on every pass.
 */
using System;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

using DevExpress.XtraBars;


namespace ChromManager
{
    /// <summary>
    /// A RunnableSection whose constructor tags it as enum_RunnableSectionType.GUI_TimeProgram. Its
    /// stored content is written and read by the explicit Serialize and DeSerialize methods below.
    /// </summary>
    [Serializable]
    public class GUI_TimeProgram : RunnableSection
    {
        /// <summary>
        /// Raises an ItemChanged notification on the owning list at this section's own index, so
        /// only this row is reported as changed. Nothing happens while the section has no owner
        /// list.
        /// </summary>
        public override void OnRecordChanged()
        {
            if (OwnerList != null)
                OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
        }

        /// <summary>
        /// Assigned from outside the class. OnRecordChanged reads it, and a null value means change
        /// notifications are skipped.
        /// </summary>
        internal GUI_TimeProgramList OwnerList
        {
            get
            {
                return ownerList;
            }
            set
            {
                ownerList = value;
            }
        }

        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------
        //   Start of Members
        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------

        public Sequence sequence = null;
        /// <summary>
        /// Parent sample run, resolved once in the constructor. StartToRun signals its
        /// allowNextRunnableSectionToRun event when this section finishes.
        /// </summary>
        public SampleRun sampleRun = null;

        /// <summary>
        /// Reference to the thread that runs StartToRun. StartToRun clears it on exit, and
        /// Detector_Scheduler performs its one-time start step only while this reference is
        /// non-null.
        /// </summary>
        public Thread startToRun = null;
        /// <summary>
        /// Reference to the thread running Detector_Scheduler; the scheduler sets it back to null
        /// when its loop has ended.
        /// </summary>
        public Thread detector_Scheduler = null;
        /// <summary>
        /// Stays set while the scheduler loop may keep polling. Detector_Scheduler creates it set
        /// and StopToRun_detector_Scheduler resets it; the loop exits at the top of its next pass
        /// after the reset.
        /// </summary>
        public ManualResetEvent isNotAskedToStop_Detector_Scheduler = null;
        /// <summary>
        /// Stays reset until the one-time start step of the scheduler loop (ready output, trigger
        /// wait, noise initialisation) has run, so that step runs once per scheduler run. The
        /// scheduler resets it again when it ends.
        /// </summary>
        public ManualResetEvent haveCheckedToAutoStartOrTTLOutPut = null;

        /// <summary>
        /// Holds one DetectorData per used detector, in the same order as
        /// sequence.usedDetectorList. The scheduler indexes both lists with the same index, so they
        /// must stay aligned.
        /// </summary>
        public DetectorDataList detectorDataList = null;
        /// <summary>
        /// Holds curves pasted in for comparison. PasteOneDetectorData fills it, and
        /// Remove_AllDetectorData_Compared empties it.
        /// </summary>
        public DetectorDataList detectorDataList_Compared = null;
        /// <summary>
        /// Always holds the single entry created in the constructor. It is only reloaded or
        /// released for idle when the sequence's standards usage is GPC, and Serialize never writes
        /// it.
        /// </summary>
        public DetectorDataList detectorDataList_GPC_CaliCurve = null;

        /// <summary>
        /// Zero point of the run's time axis: raw point times are minutes since this instant. The
        /// scheduler restamps it when collection really starts, together with clearing the points
        /// gathered while waiting.
        /// </summary>
        public DateTime runDateTime = DateTime.MinValue;

        /// <summary>
        /// One-shot timer sized to the sample's run time. Detector_Scheduler creates it and enables
        /// it only when collection starts, and its Elapsed handler asks StartToRun to stop.
        /// </summary>
        public ObjectTimer runTimeTimer = null;
        /// <summary>
        /// Kept so that the same delegate instance can be removed from runTimeTimer.Elapsed when
        /// the scheduler ends.
        /// </summary>
        public System.Timers.ElapsedEventHandler elapsedEventHandler_runTimeTimer = null;
        /// <summary>
        /// Minimum spacing, in minutes, between stored raw points once a detector has more than 50
        /// of them. It is the run time divided by 18000; for example, 60 minutes gives 0.00333
        /// minutes, which is 0.2 s.
        /// </summary>
        public float timeIntervalFrom_RunTime_TotalMinutes = 0;

        GUI_TimeProgramList ownerList = null;

        /// <summary>
        /// Generator thread reference; it is null when no generator runs. The scheduler tests it at
        /// the end of its run to decide whether to ask the generator to stop.
        /// </summary>
        public Thread detectorSignalGenerator_MP411 = null;
        /// <summary>
        /// Stays set while the signal generator may keep running. The generator sets it when it
        /// starts playing, and the scheduler resets it after its loop.
        /// </summary>
        public ManualResetEvent isNotAskedToStop_DetectorSignalGenerator_MP411 = null;

        /// <summary>
        /// Starts set, meaning no scheduler is running. Detector_Scheduler resets it on entry and
        /// sets it as its very last step, and StartToRun waits on it before saving.
        /// </summary>
        public ManualResetEvent isNotRunning_Detector_Scheduler = new ManualResetEvent(true);

        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------
        //   End of Members
        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------

        public GUI_TimeProgram(object parent)
            : base(parent)
        {
            // Tags the section kind before the parents are looked up and the lists are built.
            runnableSectionType = enum_RunnableSectionType.GUI_TimeProgram;

            //--------------------------------------
            //  Initial detectorStorageList
            //--------------------------------------
            GetSequence();
            // Both parents must already exist. The sequence is dereferenced just below without a
            // check, and sampleRun is used later by StartToRun and the scheduler without one.
            sampleRun = (SampleRun)Get_ParentObject("SampleRun");

            detectorDataList = new DetectorDataList(this);
            // A set notUsingDeSerialization means a fresh construction, so one DetectorData is
            // created per used detector. While it is reset, the list is left empty here and
            // DeSerialize later reads the list's content from the stream.
            if (this.sequence.notUsingDeSerialization.WaitOne(0, true))
                for (int i = 0; i < sequence.usedDetectorList.Count; i++)
                {
                    DetectorData newDetectorData = new DetectorData(detectorDataList);
                    detectorDataList.Add(newDetectorData);
                    // Called after Add, so the entry already belongs to detectorDataList when it
                    // copies its displayed-curve setup and initial ranges.
                    newDetectorData.CheckTo_CopyFrom_displayedCurveList_and_InitialDisplayedRanges_DisplayedObject();
                }

            detectorDataList_Compared = new DetectorDataList(this);

            detectorDataList_GPC_CaliCurve = new DetectorDataList(this);
            detectorDataList_GPC_CaliCurve.name = "detectorDataList_GPC_CaliCurve";
  
            // Exactly one entry is created for this list, whether or not deserialization is
            // running.
            DetectorData dd = new DetectorData(detectorDataList_GPC_CaliCurve);
            detectorDataList_GPC_CaliCurve.Add(dd);
        }
        /// <summary>
        /// Writes the section's own header (base fields plus runDateTime) only when the owning
        /// RunnableSectionList is modified, a previous folder is given, or memberModified_Original
        /// is true. The main and compared lists are always called, with the same folder and flag
        /// arguments. DeSerialize reads the header unconditionally, so any stream it reads must
        /// have been written with the header.
        /// </summary>
        public void Serialize(string folderToSaveTo, string folderToSaveTo_Prev, bool memberModified_Original, Stream stream, IFormatter formatter)
        {
            RunnableSectionList runnableSectionList = (RunnableSectionList)Get_ParentObject("RunnableSectionList");
            // Any non-empty folderToSaveTo_Prev forces the header to be written, even when nothing
            // is marked modified.
            if (runnableSectionList.MemberModified || folderToSaveTo_Prev != "" || memberModified_Original)
            {
                base.Serialize(stream, formatter);
                formatter.Serialize(stream, runDateTime);
            }
     
            // The write order (main list, then compared list) must match the read order in
            // DeSerialize.
            detectorDataList.Serialize(folderToSaveTo, folderToSaveTo_Prev, memberModified_Original, stream, formatter);
            detectorDataList_Compared.Serialize(folderToSaveTo, folderToSaveTo_Prev, memberModified_Original, stream, formatter);
            // detectorDataList_GPC_CaliCurve is not written to this stream; only its modified flag
            // is cleared.
            detectorDataList_GPC_CaliCurve.MemberModified = false;
        }
        /// <summary>
        /// Removes the independently stored child files of the main and compared lists under the
        /// given folder; detectorDataList_GPC_CaliCurve is left alone.
        /// </summary>
        public void Delete_ChildMembers_InIndependentFiles(string folderToSaveTo)
        {
            detectorDataList.Delete_ChildMembers_InIndependentFiles(folderToSaveTo);
            detectorDataList_Compared.Delete_ChildMembers_InIndependentFiles(folderToSaveTo);
        }
        /// <summary>
        /// Clear_ChildMembers_ForNotExist is passed on to the main and compared lists only, as the
        /// peak-list idle calls below are.
        /// </summary>
        public void Clear_ChildMembers_ForNotExist()
        {
            detectorDataList.Clear_ChildMembers_ForNotExist();
            detectorDataList_Compared.Clear_ChildMembers_ForNotExist();
        }
        /// <summary>
        /// Reads in exactly the order Serialize writes: base fields, runDateTime, main list, then
        /// compared list. It always returns true; a short stream or a wrong type makes the
        /// formatter or the DateTime cast throw instead.
        /// </summary>
        public bool DeSerialize(string folderToSaveTo, Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);

            runDateTime = (DateTime)(formatter.Deserialize(stream));

            detectorDataList.DeSerialize(folderToSaveTo, stream, formatter);
            detectorDataList_Compared.DeSerialize(folderToSaveTo, stream, formatter);

            // The freshly loaded state matches what is stored, so the section is marked
            // unmodified.
            MemberModified = false;

            return true;
        }
        /// <summary>
        /// Prints only the first detector's print modules; with no detectors nothing is printed.
        /// </summary>
        public void ToPrint_All_PrintModule()
        {
            if (detectorDataList.Count > 0)
                detectorDataList[0].printModuleList.ToPrint();
        }
        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------
        //   End of constructors
        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------

        public void CheckToDeSerializeFromIdle(string folderToSaveTo)
        {
            // Reloads data that was released while idle. detectorDataList_GPC_CaliCurve is
            // reloaded only when the parent sequence's standards usage is GPC.
            detectorDataList.CheckToDeSerializeFromIdle(folderToSaveTo);
            detectorDataList_Compared.CheckToDeSerializeFromIdle(folderToSaveTo);

            Sequence sequence = (Sequence)Get_ParentObject("Sequence");
            if (sequence.standards.usage == Standards.enum_Usage.GPC)
                detectorDataList_GPC_CaliCurve.CheckToDeSerializeFromIdle(folderToSaveTo);
        }
        public void CheckToDeSerializeFromIdle_calculations_peakList(string folderToSaveTo)
        {
            detectorDataList.CheckToDeSerializeFromIdle_calculations_peakList(folderToSaveTo);
            detectorDataList_Compared.CheckToDeSerializeFromIdle_calculations_peakList(folderToSaveTo);
        }
        /// <summary>
        /// Counterpart of CheckToDeSerializeFromIdle: it frees the large arrays of both lists, and
        /// of detectorDataList_GPC_CaliCurve only for GPC usage. The two methods must keep the same
        /// GPC condition so that what is released is also reloaded.
        /// </summary>
        public void CheckToReleaseLargeArrayForIdle()
        {
            detectorDataList.CheckToReleaseLargeArrayForIdle();
            detectorDataList_Compared.CheckToReleaseLargeArrayForIdle();

            Sequence sequence = (Sequence)Get_ParentObject("Sequence");
            if (sequence.standards.usage == Standards.enum_Usage.GPC)
                detectorDataList_GPC_CaliCurve.CheckToReleaseLargeArrayForIdle();
        }
        public void CheckToReleaseLargeArrayForIdle_calculations_peakList()
        {
            detectorDataList.CheckToReleaseLargeArrayForIdle_calculations_peakList();
            detectorDataList_Compared.CheckToReleaseLargeArrayForIdle_calculations_peakList();
        }
        /// <summary>
        /// Like the other peak-list idle calls, this covers only the main and compared lists.
        /// </summary>
        public void CheckToReleaseLargeArrayForIdle_calculations_peakList_Excluded()
        {
            detectorDataList.CheckToReleaseLargeArrayForIdle_calculations_peakList_Excluded();
            detectorDataList_Compared.CheckToReleaseLargeArrayForIdle_calculations_peakList_Excluded();
        }
        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------
        //   Start of Class Member Set/Get
        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------
        public virtual TimeSpan RunTime
        {
            get
            {
                // The run length comes from the parent Sample, not from this section.
                // Detector_Scheduler sizes runTimeTimer and the point spacing from it.
                Sample sample = (Sample)Get_ParentObject("Sample");
                return sample.RunTime;
            }
        }
        public DateTime RunDateTime
        {
            get
            {
                return runDateTime;
            }
            set
            {
                // Only a real change propagates: the parent SampleRun gets the same start time,
                // the owner list is notified and the section is marked modified. Assigning the
                // current value again does nothing.
                if (RunDateTime != value)
                {
                    runDateTime = value;

                    SampleRun sampleRun = (SampleRun)Get_ParentObject("SampleRun");
                    sampleRun.RunDateTime = runDateTime;

                    OnRecordChanged();
                    MemberModified = true;
                }
            }
        }
        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------
        //   End of Class Member Set/Get
        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------
        public Sequence GetSequence()
        {
            // Caches the parent Sequence on the first call; later calls return the cached object
            // without looking it up again.
            if (sequence == null)
            {
                sequence = (Sequence)Get_ParentObject("Sequence");
            }

            return sequence;
        }

        /// <summary>
        /// Blocking run body of the section. It stamps the run start, then polls every 200 ms until
        /// StopToRun resets isNotAskedToStop. It then stops and waits for the scheduler, saves the
        /// sequence, drops the timer and signals the sample run. runTimeTimer must exist by then,
        /// because it is dereferenced without a check.
        /// </summary>
        public void StartToRun()
        {
            GetSequence();

            // Stamped before the wait; the scheduler restamps the start when collection really
            // begins.
            RunDateTime = DateTime.Now;

            // Created set, so the loop below keeps sleeping until StopToRun resets it.
            isNotAskedToStop = new ManualResetEvent(true);
            while(isNotAskedToStop.WaitOne(0, true))
                Thread.Sleep(200);

            // The scheduler is asked to stop only if it is still running; a reset event means it
            // is running.
            if (!isNotRunning_Detector_Scheduler.WaitOne(0, true))
                StopToRun_detector_Scheduler();

            // Blocks until Detector_Scheduler sets the event as its last step, so the save below
            // sees the finished data and any exports are done.
            isNotRunning_Detector_Scheduler.WaitOne();

            // Saving happens only after the scheduler has released all its locks.
            sequence.CheckToUpdate_Serialize_MemberModified();

            // The timer is disabled and then dropped; by now the scheduler has already removed its
            // Elapsed handler.
            runTimeTimer.Enabled = false;
            runTimeTimer = null;

            isNotAskedToStop = null;

            startToRun = null;

            // Lets the parent sample run start its next runnable section.
            sampleRun.allowNextRunnableSectionToRun.Set();
        }
        /// <summary>
        /// Elapsed handler for runTimeTimer. It runs on a timer thread and only asks StartToRun to
        /// stop.
        /// </summary>
        public virtual void OnTimedEvent_runTimeTimer(Object source, ElapsedEventArgs e)
        {
            StopToRun();
        }
        /// <summary>
        /// Resets isNotAskedToStop only when it exists and is still set. A call made before
        /// StartToRun has created the event, or a repeated call, does nothing.
        /// </summary>
        public void StopToRun()
        {
            if ((isNotAskedToStop != null) && (isNotAskedToStop.WaitOne(0, true)))
                isNotAskedToStop.Reset();
        }
        public void ClearRunningMembers()
        {
        }

        /// <summary>
        /// Holds the detector list mutex while it clears the compared curves from every main
        /// detector, empties the compared list and resets each loaded curve view's displayed
        /// ranges. View work is queued with BeginInvoke when the method runs off the UI thread. Any
        /// exception is reported only by a message box.
        /// </summary>
        public void Remove_AllDetectorData_Compared()
        {
            try
            {
                // tobeExclusivelyUsed is a Mutex, which its owning thread may acquire again. A
                // caller already holding it, such as Clear_AllDetectorData_ForNewDataAcquistion,
                // therefore does not block here, and each WaitOne is paired with one ReleaseMutex.
                detectorDataList.tobeExclusivelyUsed.WaitOne();

                detectorDataList.Clear_AllComparedDisplayedCurve_DetectorData();

                detectorDataList_Compared.Clear_AllDetectorData(false);
                // The entries are cleared of their data first, then removed from the list.
                detectorDataList_Compared.Clear();

                DetectorData detectorData = null;
                for (int i = 0; i < this.detectorDataList.Count; i++)
                {
                    detectorData = detectorDataList[i];
                    // A view is touched only once the sample-run form has loaded and the curve
                    // control exists and is not being disposed.
                    if (this.SampleRun != null && this.SampleRun.sampleRun_Form_Load.WaitOne(0, true) && detectorData.detectorCurve_UserControl != null && !detectorData.detectorCurve_UserControl.Disposing)
                    {
                        // From a worker thread the reset is queued to the control's thread; on the
                        // UI thread it runs directly.
                        if (detectorData.detectorCurve_UserControl.InvokeRequired)
                            detectorData.detectorCurve_UserControl.BeginInvoke(detectorData.detectorCurve_UserControl.initialDisplayedRanges_Delegate, new Object[0]);
                        else
                            detectorData.detectorCurve_UserControl.InitialDisplayedRanges();
                    }
                    // Removes the compared curves from this detector's own display list, whether
                    // or not a view is open.
                    detectorData.Remove_AllComparedDisplayedCurve();
                }

                detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
            }
            catch (Exception)
            {
                MessageBox.Show("Remove_AllDetectorData_Compared --- Exception");
            }
        }
        /// <summary>
        /// Uses the same locking and view-reset pattern as Remove_AllDetectorData_Compared, but
        /// empties every detector's displayedObjectList before resetting its view.
        /// </summary>
        public void Remove_All_DisplayedObject()
        {
            try
            {
                detectorDataList.tobeExclusivelyUsed.WaitOne();

                DetectorData detectorData = null;
                for (int i = 0; i < this.detectorDataList.Count; i++)
                {
                    detectorData = detectorDataList[i];
                    detectorData.displayedObjectList.Clear();
                    if (this.SampleRun != null && this.SampleRun.sampleRun_Form_Load.WaitOne(0, true) && detectorData.detectorCurve_UserControl != null && !detectorData.detectorCurve_UserControl.Disposing)
                    {
                        if (detectorData.detectorCurve_UserControl.InvokeRequired)
                            detectorData.detectorCurve_UserControl.BeginInvoke(detectorData.detectorCurve_UserControl.initialDisplayedRanges_Delegate, new Object[0]);
                        else
                            detectorData.detectorCurve_UserControl.InitialDisplayedRanges();
                    }
                }

                detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
            }
            catch (Exception)
            {
                MessageBox.Show("Remove_All_DisplayedObject --- Exception");
            }
        }
        /// <summary>
        /// Queues a displayed-range reset on each detector's curve view. focused_DetectorData is
        /// skipped in the loop and reset last, so its view is updated after the others.
        /// </summary>
        public void InitialDisplayedRanges(DetectorData focused_DetectorData)
        {
            DetectorData detectorData = null;

            for (int i = detectorDataList.Count - 1; i > 0; i--)
            {
                detectorData = detectorDataList[i];
                if (detectorData != focused_DetectorData)
                {
                    // Unlike the Remove methods, this always goes through Threadings.BeginInvoke
                    // and uses the cached sampleRun field.
                    if (sampleRun.sampleRun_Form_Load.WaitOne(0, true) && detectorData.detectorCurve_UserControl != null && !detectorData.detectorCurve_UserControl.Disposing)
                        Threadings.BeginInvoke(detectorData.detectorCurve_UserControl, detectorData.detectorCurve_UserControl.initialDisplayedRanges_Delegate, new Object[0]);
                }
            }

            if (focused_DetectorData != null)
            {
                detectorData = focused_DetectorData;
                if (sampleRun.sampleRun_Form_Load.WaitOne(0, true) && detectorData.detectorCurve_UserControl != null && !detectorData.detectorCurve_UserControl.Disposing)
                    Threadings.BeginInvoke(detectorData.detectorCurve_UserControl, detectorData.detectorCurve_UserControl.initialDisplayedRanges_Delegate, new Object[0]);
            }
        }
        /// <summary>
        /// Thread body that plays a recorded trace out through an MP411 analog output while the run
        /// goes on. If an MP411 handle is already open, it only waits instead. Only the process
        /// that created the local instrument server may do this; any other returns at once. In both
        /// branches every detector's smoothing point count is raised by 6 for the duration and
        /// restored from a saved copy afterwards.
        /// </summary>
        public void DetectorSignalGenerator_MP411()
        {
            MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

            if (!mainForm.isCreator_localInstrumentServer)
            {
                detectorSignalGenerator_MP411 = null;
                return;
            }

            bool foundOpenedMP411 = false;
            // The waiting branch is taken only when the local instrument server exists and reports
            // an already opened MP411 handle.
            if (mainForm.localInstrumentServer != null && mainForm.localInstrumentServer.isExist_OpenedExternalDeviceHandle(Device.enum_DeviceType.MP411.ToString(), (-1)))
                foundOpenedMP411 = true;

            if (!foundOpenedMP411)
            {
                // A device description built only to open the output device, with the subtype and
                // interface position set as shown.
                Used_Device usedMp411Device = new Used_Device(null);

                usedMp411Device.expectedDeviceType = Device.enum_DeviceType.MP411;
                usedMp411Device.subType = MP411.enum_SubType.ch8_5V;
                usedMp411Device.SetSubTypeData();
                usedMp411Device.PCInterfacePos = 1;

                MP411 mP411_1 = new MP411(usedMp411Device);
                // hDevice equal to -1 means the device did not open. The method then goes straight
                // to the end without changing smoothing or registering a handle.
                if (mP411_1.hDevice != -1)
                {
                    // The opened handle is registered on the server, which is what the check above
                    // looks for.
                    if (mainForm.localInstrumentServer != null)
                        mainForm.localInstrumentServer.Add_OpenedExternalDeviceHandle(Device.enum_DeviceType.MP411.ToString(), mP411_1.hDevice);

                    DetectorData dd = new DetectorData(null);
                    dd.detectorPointList_Raw = new DetectorPointList(dd);
                    // The trace is read from a fixed text file under the system directory. If the
                    // file is missing, the device is disconnected, its handle unregistered and the
                    // thread ends without playing anything.
                    dd.importRawData_FilaPathName = mainForm.systemDirectory + @"\RawDataFiles_TXT_ToBeImported\Fat_88minutes.txt";
                    if (!File.Exists(dd.importRawData_FilaPathName))
                    {
                        mP411_1.DisConnect();
                        detectorSignalGenerator_MP411 = null;

                        if (mainForm.localInstrumentServer != null)
                            mainForm.localInstrumentServer.Remove_OpenedExternalDeviceHandle(Device.enum_DeviceType.MP411.ToString(), mP411_1.hDevice);

                        return;
                    }
                    // Loads the file into dd.detectorPointList_Raw; each point's time is compared
                    // below with elapsed minutes.
                    dd.ImportRawData_Simplfied();

                    // The old values are saved per detector so that exactly those values can be
                    // restored after playback.
                    int[] sp = new int[detectorDataList.Count];
                    for (int i = 0; i < detectorDataList.Count; i++)
                    {
                        sp[i] = detectorDataList[i].detectorCondition.smoothingPoint;
                        detectorDataList[i].detectorCondition.smoothingPoint = detectorDataList[i].detectorCondition.smoothingPoint + 6;
                    }

                    TimeSpan daqTimeSpan = TimeSpan.FromSeconds(0);

                    int j = 0;
                    isNotAskedToStop_DetectorSignalGenerator_MP411.Set();
                    // Point j is output once the elapsed run time passes its time, checked every
                    // 10 ms. The loop ends when asked or when all points are out; for example, a
                    // point at 1.5 min is written on the first check after runDateTime plus 90 s.
                    while (isNotAskedToStop_DetectorSignalGenerator_MP411.WaitOne(0, true) && j < dd.detectorPointList_Raw.Count)
                    {
                        // The elapsed time is measured from the current runDateTime on every
                        // check, so when the scheduler restamps the start, playback timing follows
                        // the new start.
                        daqTimeSpan = DateTime.Now - runDateTime;

                        float response_MV;
                        float time_Min;

                        time_Min = dd.detectorPointList_Raw[j].time;
                        if (daqTimeSpan.TotalMinutes > time_Min)
                        {
                            response_MV = dd.detectorPointList_Raw[j].response;
                            // The response is scaled by 1.1 and then written to output channels 0
                            // and 1, converted separately for each channel by CalcDAData.
                            response_MV = response_MV * 1.1f;

                            MP411.MP411_DA_Data(mP411_1.hDevice, 0, mP411_1.CalcDAData(0, response_MV));
                            MP411.MP411_DA_Data(mP411_1.hDevice, 1, mP411_1.CalcDAData(1, response_MV));
                            j++;
                        }

                        Thread.Sleep(10);
                    }

                    for (int i = 0; i < detectorDataList.Count; i++)
                    {
                        detectorDataList[i].detectorCondition.smoothingPoint = sp[i];
                    }

                    // The handle is copied before DisConnect so that the same value can be
                    // unregistered afterwards.
                    int hDevice = mP411_1.hDevice;
                    mP411_1.DisConnect();

                    if (mainForm.localInstrumentServer != null)
                        mainForm.localInstrumentServer.Remove_OpenedExternalDeviceHandle(Device.enum_DeviceType.MP411.ToString(), hDevice);
                }
            }
            else
            {                
                // Waiting branch: it keeps the raised smoothing until asked to stop, polling every
                // 100 ms, and drives no output.
                int[] sp = new int[detectorDataList.Count];
                for (int i = 0; i < detectorDataList.Count; i++)
                {
                    sp[i] = detectorDataList[i].detectorCondition.smoothingPoint;
                    detectorDataList[i].detectorCondition.smoothingPoint = detectorDataList[i].detectorCondition.smoothingPoint + 6;
                }

                isNotAskedToStop_DetectorSignalGenerator_MP411.Set();
                while(isNotAskedToStop_DetectorSignalGenerator_MP411.WaitOne(0, true))
                    Thread.Sleep(100);

                for (int i = 0; i < detectorDataList.Count; i++)
                {
                    detectorDataList[i].detectorCondition.smoothingPoint = sp[i];
                }
            }

            detectorSignalGenerator_MP411 = null;
        }
        /// <summary>
        /// Scans the sequence's used detectors for an MP411 device. The generator thread is
        /// started, at above-normal priority, only when none of them is an MP411. The stop event is
        /// created set before the thread starts.
        /// </summary>
        public void CheckToRunDetectorSignalGenerator_MP411()
        {
            bool founded = false;
            for (int i = 0; i < sequence.usedDetectorList.Count; i++)
            {
                if (sequence.usedDetectorList[i].device.deviceType == Device.enum_DeviceType.MP411)
                {
                    founded = true;
                    break;
                }
            }

            if (!founded)
            {
                isNotAskedToStop_DetectorSignalGenerator_MP411 = new ManualResetEvent(true);
                detectorSignalGenerator_MP411 = new Thread(DetectorSignalGenerator_MP411);
                detectorSignalGenerator_MP411.Priority = ThreadPriority.AboveNormal;
                detectorSignalGenerator_MP411.Start();
            }
        }
        /// <summary>
        /// Clears the main data with true, then the compared curves and the displayed objects, all
        /// inside one hold of the list mutex. A scheduler pass therefore never sees a half-cleared
        /// list.
        /// </summary>
        public void Clear_AllDetectorData_ForNewDataAcquistion()
        {
            detectorDataList.tobeExclusivelyUsed.WaitOne();

            detectorDataList.Clear_AllDetectorData(true);
            Remove_AllDetectorData_Compared();
            Remove_All_DisplayedObject();

            detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
        }
        /// <summary>
        /// Acquisition loop of the section, run on detector_Scheduler. Setup creates the run-time
        /// timer, resets each detector's views and peak state, and takes each detector's
        /// toUse_DO_PeakIdentificationProcess mutex for the whole run. Every 2 s a pass takes a
        /// fixed chain of locks, pulls new samples per detector, stores and conditions them,
        /// searches peaks and updates the views. While sampleRun.isInWaitingState is set, samples
        /// feed only noise detection and the display; a trigger or auto-start ends the wait and
        /// restarts the time axis.
        /// </summary>
        public void Detector_Scheduler()
        {
            // Marks the scheduler as running; StartToRun waits for the matching Set at the very
            // end of this method.
            isNotRunning_Detector_Scheduler.Reset();

            MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
            mainForm.BeginInvoke(mainForm.refresh_OpenedFormList_UserControl_Delegate);

            GetSequence();
            Sample sample = (Sample)Get_ParentObject("Sample");
            if (sample == null)
                MessageBox.Show("sample == null");
            SampleRun sampleRun = (SampleRun)Get_ParentObject("SampleRun");

            // With a zero run time the timer gets 1 ms instead. AutoReset false below makes it
            // fire only once.
            if (this.RunTime.TotalMilliseconds != 0)
                runTimeTimer = new ObjectTimer(this.RunTime.TotalMilliseconds, this);
            else
                runTimeTimer = new ObjectTimer(1, this);
            runTimeTimer.AutoReset = false;
            elapsedEventHandler_runTimeTimer = new System.Timers.ElapsedEventHandler(OnTimedEvent_runTimeTimer);
            runTimeTimer.Elapsed += elapsedEventHandler_runTimeTimer;

            // Computed once per run; for example, a 30-minute run gives 30/18000 ≈ 0.00167 min,
            // which is 0.1 s between kept points.
            timeIntervalFrom_RunTime_TotalMinutes = (float)(this.RunTime.TotalMinutes / 18000);

            // In replay demo mode the detectors record their current data as the replay source
            // before anything is cleared.
            if (sampleRun.inReplayDemo.WaitOne(0, true))
                detectorDataList.Record_AllDetectorData_ReplayDemo();

            Sequence_UserControl sequence_UserControl = sequence.stepList.samplePlate.sequence_UserControl;
            // The hovered-step panel is told which sample run is active; view calls here are
            // queued with BeginInvoke.
            if ((sequence_UserControl != null) && (!sequence_UserControl.Disposing))
            {
                HoveredStep_Sample_UserControl hoveredStep_Sample_UserControl_1 = sequence_UserControl.hoveredStep_Sample_UserControl;
                hoveredStep_Sample_UserControl_1.BeginInvoke(hoveredStep_Sample_UserControl_1.activePanel_Delegate, new Object[] { sampleRun });
            }

            // Start type 0 and the three trigger or auto-start types begin in the waiting state,
            // except in replay demo. Any other start type collects from the first sample.
            if (
                (int)sequence.sampleRun_GUI_TimeProgram_StartType == 0 ||
                sequence.sampleRun_GUI_TimeProgram_StartType == Sequence.enum_sampleRun_GUI_TimeProgram_StartType.SendReadySignalToExtrnalDeviceThenWaitExternalDeviceTriger ||
                sequence.sampleRun_GUI_TimeProgram_StartType == Sequence.enum_sampleRun_GUI_TimeProgram_StartType.AutoStart ||
                sequence.sampleRun_GUI_TimeProgram_StartType == Sequence.enum_sampleRun_GUI_TimeProgram_StartType.AutoStart_And_SendReadySignalToExtrnalDevice
                )
            {
                if (!sampleRun.inReplayDemo.WaitOne(0, true))
                {
                    sampleRun.isInWaitingState.Set();
                    sample.controlStatus = Step.enum_ControlStatus.SampleRun_isInWaitingState;
                }
            }

            sampleRun.TimeRun = 0;
            if ((sequence.stepList.samplePlate.sequence_UserControl != null)
                && (!sequence.stepList.samplePlate.sequence_UserControl.Disposing))
            {

                sequence_UserControl.
                    BeginInvoke(sequence_UserControl.stepRunningStatus_FillRectangle_samplePlate_Delegate,
                    new Object[] { sample, true });
            }

            // First restamp of the time axis, taken after setup so that setup time is not counted.
            RunDateTime = DateTime.Now;

            bool firstSampleTested = false;

            int k;
            DetectorData detectorData;
            // Only the first usedDetectorList.Count entries are prepared, and the loops below
            // assume detectorDataList has at least that many.
            for (k = 0; k < sequence.usedDetectorList.Count; k++)
            {
                detectorData = detectorDataList[k];
                if ((sampleRun.sampleRun_Form_Load.WaitOne(0, true)) && (detectorData.detectorCurve_UserControl != null && !detectorData.detectorCurve_UserControl.Disposing))
                {
                    // -1 marks an unset scanning window throughout this method, the same value
                    // scanningTime_Begin and scanningTime_End use.
                    detectorData.detectorCurve_UserControl.BeginInvoke(detectorData.detectorCurve_UserControl.updateRawData_Delegate, new Object[] { -1, -1 });
                    detectorData.detectorCurve_UserControl.BeginInvoke(detectorData.detectorCurve_UserControl.updateProgressingControls_Delegate, new Object[] { DetectorCurve_UserControl.enum_UpdateProgressingControls_Purposes.Clear, 0, "" });
                }

                detectorData.On_DaqUpdate(detectorData, -1, -1);

                if (sampleRun.sampleRun_Form_Load.WaitOne(0, true) && detectorData.detectorPeak_UserControl != null && !detectorData.detectorPeak_UserControl.Disposing)
                    detectorData.detectorPeak_UserControl.BeginInvoke(detectorData.detectorPeak_UserControl.update_peakList_Filtered_Delegate, new Object[] { DetectorPeak_UserControl.enum_Update_peakList_Filtered_Purposes.Clear_PeakList_Filtered, null, -1 });

                // Taken here and held for the whole run. It is released per detector only after
                // Finallize_DO_PeakIdentification at the end, so other users of this mutex wait
                // until then.
                detectorData.toUse_DO_PeakIdentificationProcess.WaitOne();

                if (sequence.usedDetectorList[k].Auto_DoPeakIdentification)
                    detectorData.Initial_DO_PeakIdentification();

                detectorData.Initial_IntervalStorrings();

                // The initial view spans 0 to 5 minutes in time and the sequence's
                // displayRangeWhileRunning in response, and automatic response ranging is switched
                // on.
                detectorData.SetDisplayedDataRanges(0, 5, sequence.displayRangeWhileRunning.FloatValue_1, sequence.displayRangeWhileRunning.FloatValue_2);

                detectorData.enableAutoRunning_SetDisplayedDataRanges_Response = true;
            }

            TimeSpan daqTimeSpan = TimeSpan.FromSeconds(0);
            // Both device cursors start at -1, and GetAD advances them through its ref parameters
            // on every pass.
            for (k = 0; k < detectorDataList.Count; k++)
            {
                detectorDataList[k].indexOfRawDetectorPointInDevice = -1;
                detectorDataList[k].indexLatestUpdated_Response = -1;
            }

            isNotAskedToStop_Detector_Scheduler = new ManualResetEvent(true);
            haveCheckedToAutoStartOrTTLOutPut = new ManualResetEvent(false);

            bool isReadSendReady = false;
            TrigerCallBack trigerCallBack = null;
            // Time of the last pass that returned samples. If 10 minutes pass with none, the user
            // is offered to stop the sequence.
            DateTime startTime_DetectorData_DataWaiting = DateTime.Now;
            // Time axes are sized to 105% of the run time; for example, a 20-minute run gets a
            // 21-minute axis.
            float noneScanningWave_Multiplying_Factor = 1.05f;

            DateTime lastUpdate_displayedBegin_displayedEnd = DateTime.Now;

            DateTime lastUpdate_DisplayedMax = DateTime.Now;
            
            // The first detector's on_DaqUpdateList decides which picture-box paint mutexes are
            // held around each pass.
            DetectorData detectorData_1 = detectorDataList[0];
            while (isNotAskedToStop_Detector_Scheduler.WaitOne(0, true))
            {
                // Fixed 2 s poll; a stop request is noticed only at the top of the next pass, so
                // stopping can take up to one interval plus the pass itself.
                Thread.Sleep(2000);

                Sequence_Form sequence_Form = (Sequence_Form)sequence.LinkedForm;
                // Lock order for every pass is: hover panel load, paint mutexes of subscribed
                // picture boxes, sequence serialization, sample plate hover, then the detector
                // list. They are released in reverse order after the pass, and any added lock must
                // fit this order so the pass does not deadlock against view code.
                sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne();

                // Contexts are matched by exact runtime type name, so only objects whose class is
                // exactly HoveredStep_SampleRun_PictureBox are locked.
                for (int i = 0; i < detectorData_1.on_DaqUpdateList.Count; i++)
                {
                    if (detectorData_1.on_DaqUpdateList[i].contexObj0.GetType().Name == "HoveredStep_SampleRun_PictureBox")
                    {
                        HoveredStep_SampleRun_PictureBox hoveredStep_SampleRun_PictureBox_1 = (HoveredStep_SampleRun_PictureBox)detectorData_1.on_DaqUpdateList[i].contexObj0;
                        hoveredStep_SampleRun_PictureBox_1.tobeExclusivelyUsed_PaintRelatedFunctions.WaitOne();
                    }
                }

                sequence.usingUserSerialization.WaitOne();
                sequence_Form.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.WaitOne();
                detectorDataList.tobeExclusivelyUsed.WaitOne();
                
                //------  StartTo Run4 ----------
                if (!haveCheckedToAutoStartOrTTLOutPut.WaitOne(0, true) && startToRun != null)
                {
                    // This block runs once per scheduler run, and only while startToRun is set. It
                    // begins the ready signal and trigger wait, starts noise detection and
                    // refreshes the views.
                    if (
                        sequence.sampleRun_GUI_TimeProgram_StartType == Sequence.enum_sampleRun_GUI_TimeProgram_StartType.SendReadySignalToExtrnalDeviceThenWaitExternalDeviceTriger ||
                        sequence.sampleRun_GUI_TimeProgram_StartType == Sequence.enum_sampleRun_GUI_TimeProgram_StartType.AutoStart_And_SendReadySignalToExtrnalDevice
                        )
                    {
                        // For start types that send a ready signal, the first detector's device
                        // drives its digital output low for the configured period; it is set high
                        // again after the loop.
                        sequence.usedDetectorList[0].device.DO(sequence.usedDetectorList[0].ChannelIndexIn_Device, Device.enum_DOState.Low, sequence.sampleRun_GUI_TimeProgram_Start_DO_Period);
                    }
                    if (
                        (int)sequence.sampleRun_GUI_TimeProgram_StartType == 0 ||
                        sequence.sampleRun_GUI_TimeProgram_StartType == Sequence.enum_sampleRun_GUI_TimeProgram_StartType.SendReadySignalToExtrnalDeviceThenWaitExternalDeviceTriger ||
                        sequence.sampleRun_GUI_TimeProgram_StartType == Sequence.enum_sampleRun_GUI_TimeProgram_StartType.AutoStart ||
                        sequence.sampleRun_GUI_TimeProgram_StartType == Sequence.enum_sampleRun_GUI_TimeProgram_StartType.AutoStart_And_SendReadySignalToExtrnalDevice
                        )
                    {
                        // For all trigger and auto-start types, an asynchronous remote wait for
                        // the external trigger is begun. trigerCallBack.isCallBackCalled is
                        // checked later to see whether it fired.
                        trigerCallBack = new TrigerCallBack(this);
                        TrigerCallBack.RemoteAsyncDelegate_WaitedTriggerCallBack RemoteDelegate = new TrigerCallBack.RemoteAsyncDelegate_WaitedTriggerCallBack(sequence.usedDetectorList[0].device.WaitedTriggerCallBack);
                        // This section's randomID and the callback's randomID are passed as a
                        // pair, and the same pair is used later to cancel the wait.
                        RemoteDelegate.BeginInvoke(sequence.usedDetectorList[0].ChannelIndexIn_Device, randomID, trigerCallBack.randomID, trigerCallBack.remoteCallback, null);
                    }

                    mainForm.BeginInvoke(mainForm.refresh_OpenedFormList_UserControl_Delegate);

                    for (int i = 0; i < sequence.usedDetectorList.Count; i++)
                    {
                        detectorData = detectorDataList[i];

                        // Noise detection starts here for every detector. It is finalised either
                        // when collection begins or when the run stops while still waiting.
                        detectorData.Initial_NoiseDetection();
                    }

                    for (k = 0; k < sequence.usedDetectorList.Count; k++)
                    {
                        detectorData = detectorDataList[k];

                        if ((sampleRun.sampleRun_Form_Load.WaitOne(0, true)) &&(detectorData.detectorCurve_UserControl != null && !detectorData.detectorCurve_UserControl.Disposing))
                            detectorData.detectorCurve_UserControl.BeginInvoke(detectorData.detectorCurve_UserControl.updateProgressingControls_Delegate, new Object[] { DetectorCurve_UserControl.enum_UpdateProgressingControls_Purposes.Detector_Scheduler, 0, "" });                        
                    }

                    if ((sequence.stepList.samplePlate.sequence_UserControl != null)
                        && (!sequence.stepList.samplePlate.sequence_UserControl.Disposing))
                    {
                        sequence_UserControl.
                            BeginInvoke(sequence_UserControl.stepRunningStatus_FillRectangle_samplePlate_Delegate,
                            new Object[] { sample, true });
                    }

                    haveCheckedToAutoStartOrTTLOutPut.Set();
                }
                //------  End of StartTo Run4 ------

                float scanningTime_Begin = -1;
                // Scanning window of this pass across all detectors, in minutes; -1 means unset.
                // Begin keeps the earliest time and End the latest time any detector reports, and
                // both go to the views and to On_DaqUpdate.
                float scanningTime_End = -1;


                DetectorPoint detectorPoint = null;
                // Stays true when no detector got samples; in that case the views are not
                // refreshed this pass.
                bool no_NewData = true;
                for (int i = 0; i < sequence.usedDetectorList.Count; i++)
                {
                    float[] amplitudes = new float[0];
                    DateTime[] timeStamps = new DateTime[0];

                    int data_index = detectorDataList[i].indexOfRawDetectorPointInDevice;
                    int responseData_count = detectorDataList[i].indexLatestUpdated_Response;
                    try
                    {
                        // GetAD returns new amplitudes with matching timestamps and moves both
                        // cursors. A remoting failure is only reported by a message box, and the
                        // pass continues with whatever the ref arguments hold.
                        Device.GetAD(sequence.usedDetectorList[i].device, sequence.usedDetectorList[i].ChannelIndexIn_Device, ref data_index, ref amplitudes, ref timeStamps, ref responseData_count, Device.enum_RemoteCallerType.Detector_Scheduler);
                    }
                    catch (System.Runtime.Remoting.RemotingException ex)
                    {
                        MessageBox.Show("RemotingException " + ex.Message);
                    }

                    detectorDataList[i].indexOfRawDetectorPointInDevice = data_index;
                    detectorDataList[i].indexLatestUpdated_Response = responseData_count;

                    if (amplitudes.Length == 0)
                    {
                        // Ten or more minutes without samples trigger a beep and a yes/no prompt,
                        // and Yes stops the whole sequence. The wait start is not reset on No, so
                        // the prompt repeats on every later empty pass.
                        if ((DateTime.Now - startTime_DetectorData_DataWaiting).TotalMinutes >= 10)
                        {
                            MainForm.Beep(2000, 1500);
                            if (MessageBox.Show(null, mainForm.phraseList["Your system is very slow or has some error, will you stop current Sequence ?"], MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                sequence.StopToRun();
                        }
                    }
                    else
                        startTime_DetectorData_DataWaiting = DateTime.Now;

                    bool isToAutoDisplayRange = false;
                    // While waiting, a sample later than 60 minutes drops the data and restarts
                    // the time axis (see isToAutoDisplayRange below).
                    float estimatedMaxTime_Min = 60;

                    int newDataCount = 0;
                    for (int j = 0; j < amplitudes.Length; j++)
                    {
                        // Replay demo ignores the device values and instead appends the next
                        // recorded replay point, shifted by whole replay lengths so that time
                        // keeps increasing.
                        if (sampleRun.inReplayDemo.WaitOne(0, true))
                        {
                            if (detectorDataList[i].detectorPointList_Raw_ReplayDemo.Count > 0)
                            {
                                // For example, 25 raw points and a 10-point replay give a factor
                                // of 2 and start index 5. The new point is replay[5] at
                                // replay[5].Time plus 2 times the last replay time.
                                int futurePatchMultiplying_Factor = (int)(detectorDataList[i].detectorPointList_Raw.Count / detectorDataList[i].detectorPointList_Raw_ReplayDemo.Count);
                                int futurePatch_StartIndex = detectorDataList[i].detectorPointList_Raw.Count - futurePatchMultiplying_Factor * detectorDataList[i].detectorPointList_Raw_ReplayDemo.Count;
                                detectorPoint = new DetectorPoint(detectorDataList[i].detectorPointList_Raw, detectorDataList[i].detectorPointList_Raw_ReplayDemo[futurePatch_StartIndex].Time + futurePatchMultiplying_Factor * detectorDataList[i].detectorPointList_Raw_ReplayDemo[detectorDataList[i].detectorPointList_Raw_ReplayDemo.Count - 1].Time, detectorDataList[i].detectorPointList_Raw_ReplayDemo[futurePatch_StartIndex].Response);
                                // Each time the last replay point is reached, the sample's run
                                // time is extended by one replay length.
                                if (futurePatch_StartIndex == detectorDataList[i].detectorPointList_Raw_ReplayDemo.Count - 1)
                                    sample.RunTime = sample.RunTime + TimeSpan.FromMinutes(detectorDataList[i].detectorPointList_Raw_ReplayDemo[detectorDataList[i].detectorPointList_Raw_ReplayDemo.Count - 1].Time);

                                detectorDataList[i].detectorPointList_Raw.Add(detectorPoint);
                                detectorDataList[i].Do_IntervalStorrings();
                            }

                            newDataCount++;
                        }
                        else
                        {
                            // Point time is minutes since runDateTime, taken from the device
                            // timestamp rather than from the local clock.
                            daqTimeSpan = timeStamps[j] - runDateTime;

                            // After 50 points, a sample closer than
                            // timeIntervalFrom_RunTime_TotalMinutes to the last stored point is
                            // skipped and not counted as new data.
                            if (detectorDataList[i].detectorPointList_Raw.Count > 50)
                            {
                                float lastPointTime = detectorDataList[i].detectorPointList_Raw[detectorDataList[i].detectorPointList_Raw.Count - 1].Time;
                                if ((float)daqTimeSpan.TotalMinutes - lastPointTime < timeIntervalFrom_RunTime_TotalMinutes)
                                    continue;
                            }

                            newDataCount++;

                            detectorPoint = new DetectorPoint(detectorDataList[i].detectorPointList_Raw, (float)daqTimeSpan.TotalMinutes, amplitudes[j]);
                            detectorDataList[i].detectorPointList_Raw.Add(detectorPoint);

                            // While fewer than 50 points exist, each sample is followed by five
                            // more points with the same response. For a sample at 0.2 min they are
                            // placed at 0.2, 0.20001, 0.20002, 0.20003 and 0.20004.
                            if (detectorDataList[i].detectorPointList_Raw.Count < 50)
                            {
                                for (int dummy_Count = 0; dummy_Count < 5; dummy_Count++)
                                {
                                    detectorPoint = new DetectorPoint(detectorDataList[i].detectorPointList_Raw, (float)daqTimeSpan.TotalMinutes + dummy_Count * 0.00001f, amplitudes[j]);
                                    detectorDataList[i].detectorPointList_Raw.Add(detectorPoint);
                                }
                            }

                            // Interval storing runs only during collection; while waiting, a
                            // sample past 60 minutes only raises the restart flag.
                            if (!sampleRun.isInWaitingState.WaitOne(0, true))
                            {
                                detectorDataList[i].Do_IntervalStorrings();
                            }
                            else
                            {
                                if (daqTimeSpan.TotalMinutes > estimatedMaxTime_Min)
                                {
                                    isToAutoDisplayRange = true;
                                }
                            }
                        }

                        // During collection, and once more than 30 conditioned points exist, the
                        // response range is reset at most once a second. The new range runs from
                        // min to max, widened on each side by 10% of their span, and is applied
                        // only if the current view does not already cover it. For example, min 2
                        // and max 12 give 1 to 13.
                        if (!sampleRun.isInWaitingState.WaitOne(0, true))
                        {
                            if (detectorDataList[i].detectorPointList_Conditioned.Count > 30)
                            {
                                if ((DateTime.Now - lastUpdate_displayedBegin_displayedEnd).TotalSeconds >= 1)
                                {
                                    if (
                                        detectorDataList[i].enableAutoRunning_SetDisplayedDataRanges_Response &&
                                        sequence.autoDisplayRangeWhileRunning
                                        )
                                    {
                                        float minValue = detectorDataList[i].detectorPointList_Conditioned.GetMinimumResponse();
                                        float maxValue = detectorDataList[i].detectorPointList_Conditioned.GetMaximumResponse();
                                        float extentValue = maxValue - minValue;

                                        minValue = minValue - extentValue * 0.1f;
                                        maxValue = maxValue + extentValue * 0.1f;

                                        bool changing = false;
                                        if (detectorDataList[i].displayedCurveList[i].displayedBegin > minValue)
                                            changing = true;

                                        if (detectorDataList[i].displayedCurveList[i].displayedEnd < maxValue)
                                            changing = true;

                                        if (changing)
                                            detectorDataList[i].SetDisplayedDataRanges(0, (float)sample.RunTime.TotalMinutes * noneScanningWave_Multiplying_Factor, minValue, maxValue);
                                    }

                                    // The one-second throttle is shared across detectors, so
                                    // within a second only the first detector that reaches it may
                                    // rescale.
                                    lastUpdate_displayedBegin_displayedEnd = DateTime.Now;
                                }
                            }
                        }
                    }

                    if (newDataCount > 0) no_NewData = false;

                    if (newDataCount > 0 && detectorDataList[i].detectorPointList_Raw.Count > 5)
                    {
                        // The begin time comes from the conditioned point at Count -
                        // SmoothingPoint/2 - 2, taken before Condition_RawData adds this pass's
                        // points. For example, 100 points with SmoothingPoint 10 give index 93.
                        // Too few conditioned points reset begin to -1.
                        if (detectorDataList[i].detectorPointList_Conditioned.Count >= (detectorDataList[i].detectorCondition.SmoothingPoint + 1))
                        {
                            float conditioned_CurrentAddedHalfAverageTime = detectorDataList[i].detectorPointList_Conditioned[detectorDataList[i].detectorPointList_Conditioned.Count - detectorDataList[i].detectorCondition.SmoothingPoint / 2 - 1 - 1].Time;

                            if (scanningTime_Begin == -1)
                                scanningTime_Begin = conditioned_CurrentAddedHalfAverageTime;
                            else
                            {
                                if (conditioned_CurrentAddedHalfAverageTime < scanningTime_Begin)
                                    scanningTime_Begin = conditioned_CurrentAddedHalfAverageTime;
                            }
                        }
                        else
                            scanningTime_Begin = -1;

                    }

                    // Conditioning runs only when this detector got new data in this pass.
                    if (newDataCount > 0)
                        detectorDataList[i].Condition_RawData();

                    // While waiting, new data feeds noise detection instead of peak search.
                    if (newDataCount > 0 && sampleRun.isInWaitingState.WaitOne(0, true))
                        detectorDataList[i].DO_NoiseDetection();

                    if (newDataCount > 0 && detectorDataList[i].detectorPointList_Raw.Count > 5)
                    {
                        if (scanningTime_Begin == -1)
                            scanningTime_End = -1;
                        else
                        {
                            // The end time uses index Count - SmoothingPoint/2 - 1 after
                            // conditioning; for example, 110 points with SmoothingPoint 10 give
                            // index 104. End stays -1 whenever begin is unset.
                            float conditioned_CurrentAddedHalfAverageTime = detectorDataList[i].detectorPointList_Conditioned[detectorDataList[i].detectorPointList_Conditioned.Count - detectorDataList[i].detectorCondition.SmoothingPoint / 2 - 1].Time;
                            if (scanningTime_End == -1)
                                scanningTime_End = conditioned_CurrentAddedHalfAverageTime;
                            else
                            {
                                if (conditioned_CurrentAddedHalfAverageTime > scanningTime_End)
                                    scanningTime_End = conditioned_CurrentAddedHalfAverageTime;
                            }
                        }
                    }

                    // Peak identification runs only during collection, with new data, and after
                    // the first-sample step has set firstSampleTested. A returned index moves the
                    // scanning begin back to that raw point's time.
                    if ((!sampleRun.isInWaitingState.WaitOne(0, true)) && (newDataCount > 0 && sequence.usedDetectorList[i].Auto_DoPeakIdentification))
                    {
                        int backwardIndex = -1;
                        if (firstSampleTested)
                            backwardIndex = detectorDataList[i].DO_PeakIdentification();

                        if (backwardIndex != -1)
                        {
                            if (scanningTime_Begin == -1)
                                scanningTime_Begin = detectorDataList[i].detectorPointList_Raw[backwardIndex].Time;
                            else
                            {
                                if (detectorDataList[i].detectorPointList_Raw[backwardIndex].Time < scanningTime_Begin)
                                    scanningTime_Begin = detectorDataList[i].detectorPointList_Raw[backwardIndex].Time;
                            }
                        }
                    }

                    // Restart after 60 minutes of waiting: the data is cleared, the time axis
                    // restamped and the views set to 0 to 63 minutes. The detector loop is then
                    // left for this pass.
                    if (isToAutoDisplayRange)
                    {
                        firstSampleTested = false;

                        detectorDataList.Clear_AllDetectorData(false);
                        RunDateTime = DateTime.Now;

                        no_NewData = true;                                      // if not, HoveredStep_SampleRun_PictureBox will not be called by (no_NewData == true)
                        scanningTime_Begin = -1;
                        scanningTime_End = -1;

                        for (int j = 0; j < sequence.usedDetectorList.Count; j++)
                        {
                            detectorData = detectorDataList[j];

                            detectorData.SetDisplayedDataRanges(0, (float)estimatedMaxTime_Min * noneScanningWave_Multiplying_Factor, -1, -1);
                        }

                        RunDateTime = DateTime.Now;
                        isToAutoDisplayRange = false;

                        break;
                    }

                    //-------------------------------------
                    // May Startto isReadSendReady and Trigger External Signal...
                    if (trigerCallBack != null)
                    {
                        // Until the start has happened, each detector iteration checks the
                        // trigger. Without a fired callback, and for a start type that is not
                        // auto-start, it skips to the next detector; auto-start types go ahead at
                        // once.
                        if (!isReadSendReady)
                        {
                            if ((!trigerCallBack.isCallBackCalled.WaitOne(0, true)) && (sequence.sampleRun_GUI_TimeProgram_StartType != Sequence.enum_sampleRun_GUI_TimeProgram_StartType.AutoStart && sequence.sampleRun_GUI_TimeProgram_StartType != Sequence.enum_sampleRun_GUI_TimeProgram_StartType.AutoStart_And_SendReadySignalToExtrnalDevice))
                                continue;

                            if (sequence.sampleRun_GUI_TimeProgram_StartType == Sequence.enum_sampleRun_GUI_TimeProgram_StartType.AutoStart || sequence.sampleRun_GUI_TimeProgram_StartType == Sequence.enum_sampleRun_GUI_TimeProgram_StartType.AutoStart_And_SendReadySignalToExtrnalDevice)
                            {
                                // For auto-start types the pending remote trigger wait is
                                // cancelled.
                                TrigerCallBack.RemoteAsyncDelegate_ExitWaitedTriggerCallBack RemoteDelegate_ExitWaitedTrigger = new TrigerCallBack.RemoteAsyncDelegate_ExitWaitedTriggerCallBack(sequence.usedDetectorList[0].device.ExitWaitedTriggerCallBack);
                                RemoteDelegate_ExitWaitedTrigger.BeginInvoke(randomID, trigerCallBack.randomID, null, null);
                            }


                            // The trigger is logged with the sample name and the 1-based run
                            // index.
                            sequence.AddModiLog(SampleRun.enum_ModiLog_Type.SampleRun_Trigerred.ToString(), sample.Name + "-" + sampleRun.IndexInList_1_Based);

                            // Enabling the timer here starts the one-shot countdown that ends the
                            // run.
                            runTimeTimer.Enabled = true;

                            firstSampleTested = false;

                            // Waiting-phase points are discarded and the time axis restamped, so
                            // the collected trace starts at time 0.
                            detectorDataList.Clear_AllDetectorData(false);
                            RunDateTime = DateTime.Now;

                            no_NewData = true;            // if not, HoveredStep_SampleRun_PictureBox will not be called by (no_NewData == true)
                            scanningTime_Begin = -1;
                            scanningTime_End = -1;

                            isReadSendReady = true;
                            MainForm.AudioPlay("Musica Open.wav");
                            MainForm.Beep(2000, 100);

                            // Leaving the waiting state switches later passes to interval storing,
                            // auto-ranging and peak search.
                            sampleRun.isInWaitingState.Reset();
                            sample.controlStatus = Step.enum_ControlStatus.SampleRun_isCollectiingChromatogram;
                            
                            mainForm.BeginInvoke(mainForm.refresh_OpenedFormList_UserControl_Delegate);

                            if ((sequence.stepList.samplePlate.sequence_UserControl != null)
                              && (!sequence.stepList.samplePlate.sequence_UserControl.Disposing))
                            {
                                sequence_UserControl.
                                    BeginInvoke(sequence_UserControl.stepRunningStatus_FillRectangle_samplePlate_Delegate,
                                    new Object[] { sample, true });
                            }

                            for (int ii = 0; ii < sequence.usedDetectorList.Count; ii++)
                            {
                                detectorData = detectorDataList[ii];
                                // Noise detection is finalised with each detector's
                                // AutoReadDataWhileStart_NoiseAndDrift setting, and the noise view
                                // is refreshed when that setting is on.
                                detectorData.Finalize_NoiseDetection(detectorData.pRCS.AutoReadDataWhileStart_NoiseAndDrift);

                                if (detectorData.pRCS.AutoReadDataWhileStart_NoiseAndDrift && sampleRun.sampleRun_Form_Load.WaitOne(0, true) && detectorData.noiseLevels_PRCS_UserControl != null && !detectorData.noiseLevels_PRCS_UserControl.Disposing)
                                    detectorData.noiseLevels_PRCS_UserControl.BeginInvoke(detectorData.noiseLevels_PRCS_UserControl.updateControls_Delegate, new Object[0]);

                                // Time axes now span 0 to 105% of the run time, and -1 is passed
                                // for the response range.
                                detectorData.SetDisplayedDataRanges(0, (float)sample.RunTime.TotalMinutes * noneScanningWave_Multiplying_Factor, -1, -1);
                            }

                            sampleRun.TimeRun = 0;

                            // In simulation testing with an MP9401 as the first device, the device
                            // replays the first detector's replay data on its channel at factor 1.
                            if ((sampleRun.simulationTesting || sequence.simulationTesting) && sequence.usedDetectorList[0].device.deviceType == Device.enum_DeviceType.MP9401)
                            {
                                MP9401 mP9401_1 = (MP9401)sequence.usedDetectorList[0].device;
                                mP9401_1.StartToSimulation(detectorDataList[0].detectorPointList_Raw_ReplayDemo, sequence.usedDetectorList[0].channelIndexIn_Device, 1f);
                            }

                            // Leaves the detector loop after the start, so the other detectors are
                            // not read again in this pass.
                            break;
                        }

                        // Short pause between detectors while still waiting for the trigger.
                        Thread.Sleep(20);
                    }
                } //*************** End Of for (int i = 0; i < sequence.usedDetectorList.Count; i++) **************
                
                if (!no_NewData)             // if no New Data detected, not to refresh to save CPU resource
                {
                    // This step runs once: more than 5 s after the start, and with more than 5 raw
                    // points on the first detector. For a generic display outside demo mode it
                    // places one auto-zero at the latest point and moves the scanning begin back 5
                    // s (5/60 min).
                    if (!firstSampleTested)
                    {
                        if ((DateTime.Now - runDateTime).TotalSeconds > 5 && detectorDataList[0].detectorPointList_Raw.Count > 5)
                        {
                            if (!sampleRun.inReplayDemo.WaitOne(0, true) && sampleRun.displayMode == Used_Device.enum_DisplayMode.Generic)
                            {
                                First_AutoZero_AllDetectorData();
                                scanningTime_Begin = detectorDataList[0].detectorPointList_Raw[detectorDataList[0].detectorPointList_Raw.Count - 1].Time - 5f / 60;
                            }
                            firstSampleTested = true;
                        }
                    }

                    //-------- Detector Item -------------------
                    DetectorData temp_DetectorData = null;
                    for (k = 0; k < sequence.usedDetectorList.Count; k++)
                    {
                        temp_DetectorData = detectorDataList[k];

                        if ((sampleRun.sampleRun_Form_Load.WaitOne(0, true)) && (temp_DetectorData.detectorCurve_UserControl != null && !temp_DetectorData.detectorCurve_UserControl.Disposing))
                        {
                            temp_DetectorData.detectorCurve_UserControl.BeginInvoke(temp_DetectorData.detectorCurve_UserControl.updateRawData_Delegate, new Object[] { scanningTime_Begin, scanningTime_End });
                            temp_DetectorData.detectorCurve_UserControl.BeginInvoke(temp_DetectorData.detectorCurve_UserControl.updateProgressingControls_Delegate, new Object[] { DetectorCurve_UserControl.enum_UpdateProgressingControls_Purposes.Detector_Scheduler, 0, "" });
                        }
                    }
                    //-------------------------------------

                    if (!sampleRun.isInWaitingState.WaitOne(0, true))
                    {
                        // The elapsed time shown on the sample plate is the time of the first
                        // detector's last raw point.
                        if (detectorDataList[0].detectorPointList_Raw.Count > 0)
                            sampleRun.TimeRun = detectorDataList[0].detectorPointList_Raw[detectorDataList[0].detectorPointList_Raw.Count - 1].Time;

                        if ((sequence.stepList.samplePlate.sequence_UserControl != null)
                            && (!sequence.stepList.samplePlate.sequence_UserControl.Disposing))
                        {
                            sequence_UserControl.
                                BeginInvoke(sequence_UserControl.stepRunningStatus_FillRectangle_samplePlate_Delegate,
                                new Object[] { sample, true });
                        }
                    }

                    // On_DaqUpdate is called for every used detector, whether or not a view is
                    // loaded.
                    for (k = 0; k < sequence.usedDetectorList.Count; k++)
                    {
                        temp_DetectorData = detectorDataList[k];
                        temp_DetectorData.On_DaqUpdate(temp_DetectorData, scanningTime_Begin, scanningTime_End);
                    }
                }

                // Released in the reverse of the order taken at the top of the pass.
                detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
                sequence_Form.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                sequence.usingUserSerialization.ReleaseMutex();

                for (int i = 0; i < detectorData_1.on_DaqUpdateList.Count; i++)
                {
                    if (detectorData_1.on_DaqUpdateList[i].contexObj0.GetType().Name == "HoveredStep_SampleRun_PictureBox")
                    {
                        HoveredStep_SampleRun_PictureBox hoveredStep_SampleRun_PictureBox_1 = (HoveredStep_SampleRun_PictureBox)detectorData_1.on_DaqUpdateList[i].contexObj0;
                        hoveredStep_SampleRun_PictureBox_1.tobeExclusivelyUsed_PaintRelatedFunctions.ReleaseMutex();
                    }
                }

                sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
            }

            // After the loop ends, the signal generator is asked to stop if one was started.
            if (detectorSignalGenerator_MP411 != null)
                isNotAskedToStop_DetectorSignalGenerator_MP411.Reset();

            if (sampleRun.simulationTesting || sequence.simulationTesting)
            {
                if (sequence.usedDetectorList[0].device.deviceType == Device.enum_DeviceType.MP9401)
                {
                    MP9401 mP9401_1 = (MP9401)sequence.usedDetectorList[0].device;
                    mP9401_1.StopToSimulation(sequence.usedDetectorList[0].channelIndexIn_Device);
                }
            }

            bool stoppedWhileWaitingForTrigger = false;
            // When the run stopped before the trigger arrived, the remote trigger wait is
            // cancelled, the waiting state is left and noise detection is finalised without
            // reading. The partial data is deleted below instead of being exported.
            if (trigerCallBack != null && !isReadSendReady)
            {
                TrigerCallBack.RemoteAsyncDelegate_ExitWaitedTriggerCallBack RemoteDelegate_ExitWaitedTrigger = new TrigerCallBack.RemoteAsyncDelegate_ExitWaitedTriggerCallBack(sequence.usedDetectorList[0].device.ExitWaitedTriggerCallBack);
                RemoteDelegate_ExitWaitedTrigger.BeginInvoke(randomID, trigerCallBack.randomID, null, null);

                sampleRun.isInWaitingState.Reset();
                sample.controlStatus = Step.enum_ControlStatus.SampleRun_isCollectiingChromatogram;

                for (k = 0; k < sequence.usedDetectorList.Count; k++)
                {
                    detectorData = detectorDataList[k];
                    detectorData.Finalize_NoiseDetection(false);
                }

                stoppedWhileWaitingForTrigger = true;
            }

            // A run stopped while waiting records zero time and stays activated; otherwise the
            // last raw time is kept and the run is deactivated.
            if (stoppedWhileWaitingForTrigger)
                sampleRun.TimeRun = 0;
            else
            {
                if (detectorDataList[0].detectorPointList_Raw.Count > 0)
                    sampleRun.TimeRun = detectorDataList[0].detectorPointList_Raw[detectorDataList[0].detectorPointList_Raw.Count - 1].Time;
                sampleRun.Activated = false;
            }

            // Final pass per detector: it closes the progress controls, finalises peak
            // identification and redraws from the returned raw index to the last point.
            for (k = 0; k < sequence.usedDetectorList.Count; k++)
            {
                detectorData = detectorDataList[k];

                if ((sampleRun.sampleRun_Form_Load.WaitOne(0, true)) && (detectorData.detectorCurve_UserControl != null && !detectorData.detectorCurve_UserControl.Disposing))
                    detectorData.detectorCurve_UserControl.BeginInvoke(detectorData.detectorCurve_UserControl.updateProgressingControls_Delegate, new Object[] { DetectorCurve_UserControl.enum_UpdateProgressingControls_Purposes.Dispose, 0, "" });

                // Held only around the peak finalisation, not for the whole pass.
                sequence.usingUserSerialization.WaitOne();
                if (sequence.usedDetectorList[k].Auto_DoPeakIdentification)
                {
                    int backwardIndex = detectorData.Finallize_DO_PeakIdentification();
                    if (backwardIndex != -1)
                    {
                        float time_Begin = detectorData.detectorPointList_Raw[backwardIndex].Time;
                        float time_End = detectorData.detectorPointList_Raw[detectorData.detectorPointList_Raw.Count - 1].Time;

                        if ((sampleRun.sampleRun_Form_Load.WaitOne(0, true)) && (detectorData.detectorCurve_UserControl != null && !detectorData.detectorCurve_UserControl.Disposing))
                            detectorData.detectorCurve_UserControl.BeginInvoke(detectorData.detectorCurve_UserControl.updateRawData_Delegate, new Object[] { time_Begin, time_End });

                        try
                        {
                            detectorData.On_DaqUpdate(detectorData, time_Begin, time_End);
                        }
                        catch (Exception exception)
                        {
                            MessageBox.Show("Detector_Scheduler---2_detectorData.On_DaqUpdate: " + exception.Message);
                        }
                    }
                }
                sequence.usingUserSerialization.ReleaseMutex();

                // Releases the mutex taken during setup. This must stay on this same thread,
                // because a Mutex belongs to the thread that acquired it.
                detectorData.toUse_DO_PeakIdentificationProcess.ReleaseMutex();
                detectorData.CloseIntervalStorrings();

                // After interval storing is closed, the partial data of a stop while waiting is
                // deleted from the sequence folder.
                if (stoppedWhileWaitingForTrigger)
                    detectorData.Delete_ChildMembers_InIndependentFiles(sequence.Name);
            }

            // The replay source data recorded at setup is discarded.
            if (sampleRun.inReplayDemo.WaitOne(0, true))
                detectorDataList.Clear_AllDetectorData_ReplayDemo();

            // The same start types that drove the output low now set it high with the Remain type.
            if (sequence.sampleRun_GUI_TimeProgram_StartType == Sequence.enum_sampleRun_GUI_TimeProgram_StartType.SendReadySignalToExtrnalDeviceThenWaitExternalDeviceTriger ||
                 sequence.sampleRun_GUI_TimeProgram_StartType == Sequence.enum_sampleRun_GUI_TimeProgram_StartType.AutoStart_And_SendReadySignalToExtrnalDevice)
            {
                sequence.usedDetectorList[0].device.DO(sequence.usedDetectorList[0].ChannelIndexIn_Device, Device.enum_DOState.High, Device.enum_DOType.Remain.ToString());
            }

            // Once the handler is removed, the timer can no longer call StopToRun for this
            // section.
            runTimeTimer.Elapsed -= elapsedEventHandler_runTimeTimer;

            haveCheckedToAutoStartOrTTLOutPut.Reset();

            // Thread and stop-event references are cleared; StopToRun_detector_Scheduler does
            // nothing when the event is null.
            detector_Scheduler = null;
            isNotAskedToStop_Detector_Scheduler = null;

            mainForm.BeginInvoke(mainForm.refresh_OpenedFormList_UserControl_Delegate);

            // Printing and exporting happen only after a real collection that was not ended by a
            // user stop request.
            if (!stoppedWhileWaitingForTrigger && !sequence.processingUserStopRequest.WaitOne(0, true) && detectorDataList.Count > 0)
            {
                if (sequence.gUI_TimeProgramStopOptions.ToPrintSamplePrintModule_While_SampleDataCollected)
                    detectorDataList[0].printModuleList.ToPrint();

                // Searched peaks are exported to up to two data servers. Each connection is
                // opened, used for all detectors and then closed. Any failure is ignored, so the
                // other location and the later steps still run.
                if (mainForm.rdss.ToExportSearchedPeaksFile_While_SampleDataCollected)
                {
                    InstrumentServer instrumentServer_1 = null;
                    // Only a holder for the ref parameter; the errors reported through it are not
                    // read here.
                    Exception ex = new Exception();
                    if (mainForm.rdss.activated_dataServerLocation_1)
                    {
                        try
                        {
                            Remotings.CheckToConnectToInstrumentServer(mainForm.rdss.dataServerLocation_1, ref instrumentServer_1, ref ex);

                            if (instrumentServer_1 != null)
                            {
                                for (int i = 0; i < sequence.usedDetectorList.Count; i++)
                                {
                                    DetectorData detectorData2 = this.detectorDataList[i];
                                    detectorData2.Export_peakList(null, GenericIOs.enum_FileFormats.Check_ToExportSearchedPeaksFile_While_SampleDataCollected, mainForm.rdss.displayedPeakPropertyList_ExportSearchedPeaksFile, ref instrumentServer_1, mainForm.rdss.dataFolder_1, mainForm.rdss.howManySamplesDataInADataFile, detectorData2.peakListViewFilters);
                                }
                                Remotings.CheckToDisConnectToInstrumentServer(ref instrumentServer_1);
                            }
                        }
                        catch
                        {
                        }
                    }

                    if (mainForm.rdss.activated_dataServerLocation_2)
                    {
                        try
                        {
                            // Reset before reconnecting, so the second location starts from no
                            // connection.
                            instrumentServer_1 = null;
                            Remotings.CheckToConnectToInstrumentServer(mainForm.rdss.dataServerLocation_2, ref instrumentServer_1, ref ex);

                            if (instrumentServer_1 != null)
                            {
                                for (int i = 0; i < sequence.usedDetectorList.Count; i++)
                                {
                                    DetectorData detectorData2 = this.detectorDataList[i];
                                    detectorData2.Export_peakList(null, GenericIOs.enum_FileFormats.Check_ToExportSearchedPeaksFile_While_SampleDataCollected, mainForm.rdss.displayedPeakPropertyList_ExportSearchedPeaksFile, ref instrumentServer_1, mainForm.rdss.dataFolder_2, mainForm.rdss.howManySamplesDataInADataFile, detectorData2.peakListViewFilters);
                                }
                                Remotings.CheckToDisConnectToInstrumentServer(ref instrumentServer_1);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                if (mainForm.rdss.ToExportSummaryReportFile_WhileEach_SampleDataCollected)
                    sequence.Export_peakList_SummaryReport(GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected, sample);

                // Raw data export runs when auto export is on, and always for samples whose
                // repetitions is -1. Those samples take the second branch, with time-stamped file
                // names and extra peak files.
                if (sequence.autoRawDataExport || sample.repetitions == -1)
                {
                    if (sample.repetitions != -1)
                    {
                        for (int i = 0; i < sequence.usedDetectorList.Count; i++)
                        {
                            DetectorData detectorData2 = detectorDataList[i];

                            // The name joins the sequence folder, sample name, 1-based run index,
                            // 1-based section index and detector index, and is resolved against
                            // the current directory. For example, folder S, sample A, run 2,
                            // section 1 and detector 3 give
                            // S\RawDataFiles_TXT\A_2_Sec_1_Det_3.txt.
                            string fileName_RawData = sequence.Name + @"\RawDataFiles_TXT\" + sample.Name + "_" + sampleRun.IndexInList_1_Based +
                                  "_Sec_" + (sampleRun.runnableSectionList.IndexOf(this) + 1).ToString() + "_Det_" + detectorData2.IndexInList_1_Based.ToString() + ".txt";

                            FileStream fileStream1 = null;
                            StreamWriter streamWriter1 = null;
                            try
                            {
                                // FileMode.Create overwrites an earlier file of the same name, and
                                // FileShare.Read lets others read it while it is written.
                                fileStream1 = new FileStream(fileName_RawData, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                                streamWriter1 = new StreamWriter(fileStream1);

                                for (int j = 0; j < detectorData2.detectorPointList_Raw.Count; j++)
                                {
                                    // Each line holds the time rounded to 3 decimals and the
                                    // response to 4; for example, 1.23456 and 0.01234 are written
                                    // as 1.235, 0.0123.
                                    streamWriter1.WriteLine("{0}, {1}", Math.Round(detectorData2.detectorPointList_Raw[j].Time, 3), Math.Round(detectorData2.detectorPointList_Raw[j].Response, 4));
                                }
                                streamWriter1.Close();
                                fileStream1.Close();
                            }
                            catch (Exception)
                            {
                                // On a write failure the streams are closed and the detector is
                                // skipped, with no error reported.
                                if (streamWriter1 != null)
                                    streamWriter1.Close();
                                if (fileStream1 != null)
                                    fileStream1.Close();
                            }
                        }
                    }
                    else
                    {
                        // One timestamp string is shared by all files of this export.
                        string dateTime_Now_String = STRING.GetDateTimeNow();

                        for (int i = 0; i < sequence.usedDetectorList.Count; i++)
                        {
                            DetectorData detectorData2 = detectorDataList[i];

                            string fileName_RawData = sequence.Name + @"\RawDataFiles_TXT\" + dateTime_Now_String + "_RawData_" + sample.Name +
                              "_Det_" + detectorData2.IndexInList_1_Based.ToString() + "_Repeat_" + Convert.ToString(sample.repetitions_Running) + ".txt";

                            FileStream fileStream1 = null;
                            StreamWriter streamWriter1 = null;
                            try
                            {
                                fileStream1 = new FileStream(fileName_RawData, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                                streamWriter1 = new StreamWriter(fileStream1);

                                for (int j = 0; j < detectorData2.detectorPointList_Raw.Count; j++)
                                {
                                    streamWriter1.WriteLine("{0}, {1}", Math.Round(detectorData2.detectorPointList_Raw[j].Time, 3), Math.Round(detectorData2.detectorPointList_Raw[j].Response, 4));
                                }
                                streamWriter1.Close();
                                fileStream1.Close();
                            }
                            catch (Exception)
                            {
                                if (streamWriter1 != null)
                                    streamWriter1.Close();
                                if (fileStream1 != null)
                                    fileStream1.Close();
                                // A failed raw write skips the overlapped copy for that detector.
                                continue;
                            }

                            string fileName_RawData_Clearned = sequence.Name + @"\RawDataFiles_TXT\" + "RawData_Det_" + detectorData2.IndexInList_1_Based.ToString() + "_Overlapped.txt";
                            // The fixed-name copy per detector is overwritten on every run, so it
                            // always holds the latest data.
                            File.Copy(fileName_RawData, fileName_RawData_Clearned, true);
                        }


                        // Peak export uses the default Generic_All property list with every
                        // property selected.
                        DisplayedPeakPropertyList dpl = new DisplayedPeakPropertyList(null);
                        dpl.mainForm = mainForm;
                        dpl.UpdateDefaultList(PeakList.enum_Usage.Generic_All);
                        for (int i = 0; i < dpl.Count; i++)
                        {
                            dpl[i].selected = true;
                        }

                        for (int i = 0; i < sequence.usedDetectorList.Count; i++)
                        {
                            DetectorData detectorData2 = detectorDataList[i];

                            string fileName_AllPeaks = sequence.Name + @"\RawDataFiles_TXT\" + dateTime_Now_String + "_AllPeaks_" + sample.Name +
                              "_Det_" + detectorData2.IndexInList_1_Based.ToString() + "_Repeat_" + Convert.ToString(sample.repetitions_Running) + ".txt";
                            // notIDCPI is used as a gate. The code waits up to 10 s for it to be
                            // set, resets it during the export and sets it again afterwards; if it
                            // stays reset, that detector's peak file is skipped.
                            if (detectorData2.notIDCPI.WaitOne(10000, true))
                            {
                                detectorData2.notIDCPI.Reset();
                                InstrumentServer instrumentServer1 = null;
                                detectorData2.Export_peakList(fileName_AllPeaks, GenericIOs.enum_FileFormats.ASCII, dpl, ref instrumentServer1, "", -1, DetectorData.enum_PeakListViewFilters.Filtered);
                                detectorData2.notIDCPI.Set();
                                string fileName_AllPeaks_Clearned = sequence.Name + @"\RawDataFiles_TXT\" + "AllPeaks_Det_" + detectorData2.IndexInList_1_Based.ToString() + "_Overlapped.txt";
                                File.Copy(fileName_AllPeaks, fileName_AllPeaks_Clearned, true);
                            }

                            // Searched peaks use the same gate and copy pattern, with the Searched
                            // filter instead of Filtered.
                            string fileName_SearchedPeaks = sequence.Name + @"\RawDataFiles_TXT\" + dateTime_Now_String + "_SearchedPeaks_" + sample.Name +
                               "_Det_" + detectorData2.IndexInList_1_Based.ToString() + "_Repeat_" + Convert.ToString(sample.repetitions_Running) + ".txt";
                            if (detectorData2.notIDCPI.WaitOne(10000, true))
                            {
                                detectorData2.notIDCPI.Reset();
                                InstrumentServer instrumentServer1 = null;
                                detectorData2.Export_peakList(fileName_SearchedPeaks, GenericIOs.enum_FileFormats.ASCII, dpl, ref instrumentServer1, "", -1, DetectorData.enum_PeakListViewFilters.Searched);
                                detectorData2.notIDCPI.Set();
                                string fileName_SearchedPeaks_Clearned = sequence.Name + @"\RawDataFiles_TXT\" + "SearchedPeaks_Det_" + detectorData2.IndexInList_1_Based.ToString() + "_Overlapped.txt";
                                File.Copy(fileName_SearchedPeaks, fileName_SearchedPeaks_Clearned, true);
                            }
                        }
                    }//else
                }//if (sequence.autoRawDataExport)
            }
            MainForm.AudioPlay("Utopia Windows Exit.wav");
            // Last step of the method: this lets the wait in StartToRun return.
            isNotRunning_Detector_Scheduler.Set();
        }

        /// <summary>
        /// Replaces each detector's auto-zero list with a single entry at its latest raw point
        /// time, under the auto-zero list mutex. A detector with no raw points, or whose mutex is
        /// not free within 5 s, is left unchanged.
        /// </summary>
        public void First_AutoZero_AllDetectorData()
        {
            DetectorData detectorData = null;
            for (int i = 0; i < detectorDataList.Count; i++)
            {
                detectorData = detectorDataList[i];

                if (detectorData.detectorPointList_Raw.Count > 0 && detectorData.detectorCondition.autoZeroList.tobeExclusivelyUsed.WaitOne(5000, true))
                {
                    float time_Average = detectorData.detectorPointList_Raw[detectorData.detectorPointList_Raw.Count - 1].Time;
                    detectorData.detectorCondition.autoZeroList.Clear();
                    detectorData.detectorCondition.autoZeroList.Insert(0, new AutoZero(detectorData.detectorCondition.autoZeroList, time_Average, -1, false));
                    detectorData.detectorCondition.autoZeroList.tobeExclusivelyUsed.ReleaseMutex();
                }
            }
        }
        /// <summary>
        /// Only resets an event that exists and is set, so calling it when no scheduler runs or
        /// after a stop was already asked does nothing.
        /// </summary>
        public void StopToRun_detector_Scheduler()
        {
            if ((isNotAskedToStop_Detector_Scheduler != null) && (isNotAskedToStop_Detector_Scheduler.WaitOne(0, true)))
                isNotAskedToStop_Detector_Scheduler.Reset();
        }
        /// <summary>
        /// Writes one detector in the order PasteOneDetectorData reads it: randomID, list index,
        /// expected device type, the subtype cast to that device's enum, a name such as Sample1(2),
        /// then the detector data saved to the temporary folder. For a device type outside the five
        /// listed, no subtype is written and the paste side reads none.
        /// </summary>
        public void CopyOneDetectorData(Stream stream, BinaryFormatter formatter, string cEO_TemporaryFolder, int indexInList)
        {
            Sample sample = (Sample)Get_ParentObject("Sample");

            DetectorData detectorData = detectorDataList[indexInList];

            formatter.Serialize(stream, detectorData.randomID);
            formatter.Serialize(stream, detectorData.IndexInList);

            // Device information comes from the used detector at the detector's own IndexInList,
            // which must be within sequence.usedDetectorList.
            formatter.Serialize(stream, sequence.usedDetectorList[detectorData.IndexInList].expectedDeviceType);
            Device.enum_DeviceType deviceType = sequence.usedDetectorList[detectorData.IndexInList].expectedDeviceType;
            object enum_subType = sequence.usedDetectorList[detectorData.IndexInList].subType;
            if (deviceType == Device.enum_DeviceType.MP9401)
            {
                formatter.Serialize(stream, (MP9401.enum_SubType)(enum_subType));
            }
            else if (deviceType == Device.enum_DeviceType.MP640)
            {
                formatter.Serialize(stream, (MP640.enum_SubType)(enum_subType));
            }
            else if (deviceType == Device.enum_DeviceType.PDaq55)
            {
                formatter.Serialize(stream, (PDaq55.enum_SubType)(enum_subType));
            }
            else if (deviceType == Device.enum_DeviceType.MP411)
            {
                formatter.Serialize(stream, (MP411.enum_SubType)(enum_subType));
            }
            else if (deviceType == Device.enum_DeviceType.AC6610P)
            {
                formatter.Serialize(stream, (AC6610P.enum_SubType)(enum_subType));
            }

            formatter.Serialize(stream, sample.Name + "(" + sampleRun.IndexInList_1_Based + ")");

            // The copy leaves the run's modified state as it was, so the next save still writes its changes.
            sampleRun.memberModified_DetectionDemand = MBRObj.enum_memberModified_DetectionDemand.NotChanged;
            detectorData.Serialize(cEO_TemporaryFolder, cEO_TemporaryFolder, false, stream, formatter);
            sampleRun.memberModified_DetectionDemand = MBRObj.enum_memberModified_DetectionDemand.Normal;
        }
        /// <summary>
        /// Reads back what CopyOneDetectorData wrote and builds a new entry in
        /// detectorDataList_Compared, loaded with the PasteComparedGraphs purpose. The
        /// isMemberClearedOnIdle flags of its raw, conditioned and peak lists are reset before
        /// loading. The stored randomID is used while loading and then replaced by GetNextRandomID,
        /// so pasting the same curve twice gives two different IDs.
        /// </summary>
        public void PasteOneDetectorData(Stream stream, BinaryFormatter formatter, string cEO_TemporaryFolder, DetectorData focusedDetectorData)
        {
            int randomID = (int)formatter.Deserialize(stream);

            int sourceIndex = (int)formatter.Deserialize(stream);
            Device.enum_DeviceType expectedDeviceType = (Device.enum_DeviceType)formatter.Deserialize(stream);
            object enum_subType = null;
            if (expectedDeviceType == Device.enum_DeviceType.MP9401)
            {
                enum_subType = (MP9401.enum_SubType)(formatter.Deserialize(stream));
            }
            else if (expectedDeviceType == Device.enum_DeviceType.MP640)
            {
                enum_subType = (MP640.enum_SubType)(formatter.Deserialize(stream));
            }
            else if (expectedDeviceType == Device.enum_DeviceType.PDaq55)
            {
                enum_subType = (PDaq55.enum_SubType)(formatter.Deserialize(stream));
            }
            else if (expectedDeviceType == Device.enum_DeviceType.MP411)
            {
                enum_subType = (MP411.enum_SubType)(formatter.Deserialize(stream));
            }
            else if (expectedDeviceType == Device.enum_DeviceType.AC6610P)
            {
                enum_subType = (AC6610P.enum_SubType)(formatter.Deserialize(stream));
            }

            string sampleRunName = (string)formatter.Deserialize(stream);

            DetectorData detectorData_Compared = new DetectorData(detectorDataList_Compared);
            detectorData_Compared.randomID = randomID;
            detectorData_Compared.detectorPointList_Raw.isMemberClearedOnIdle.Reset();
            detectorData_Compared.detectorPointList_Conditioned.isMemberClearedOnIdle.Reset();
            detectorData_Compared.peakList.isMemberClearedOnIdle.Reset();
            detectorData_Compared.DeSerialize(cEO_TemporaryFolder, stream, formatter, DetectorData.enum_DeSerialize_Purpose.PasteComparedGraphs);
            detectorData_Compared.randomID = detectorData_Compared.GetNextRandomID();

            // After the entry is added, the views are reset, with the focused detector reset last.
            Add_ComparedDetectorData(detectorData_Compared, sourceIndex, expectedDeviceType, enum_subType, sampleRunName);

            InitialDisplayedRanges(focusedDetectorData);
        }
        /// <summary>
        /// Adds the compared entry and marks its raw, conditioned and peak lists modified, pushing
        /// a flag to each list's parent MemberModified_InIndependentFiles through reflection. Every
        /// main detector then gets a displayed curve for it, carrying the source index, device
        /// type, subtype and run name.
        /// </summary>
        public void Add_ComparedDetectorData(DetectorData detectorData_Compared, int indexInList_Source, Device.enum_DeviceType expectedDeviceType, object expectedDeviceSubType, string sampleRunName)
        {
            detectorDataList_Compared.Add(detectorData_Compared);

            detectorData_Compared.detectorPointList_Raw.MemberModified = true;
            detectorData_Compared.detectorPointList_Raw.Do_InvokeParentMember("MemberModified_InIndependentFiles", System.Reflection.BindingFlags.SetProperty, null, new object[] { detectorData_Compared.detectorPointList_Raw.MemberModified });

            detectorData_Compared.detectorPointList_Conditioned.MemberModified = true;
            detectorData_Compared.detectorPointList_Conditioned.Do_InvokeParentMember("MemberModified_InIndependentFiles", System.Reflection.BindingFlags.SetProperty, null, new object[] { detectorData_Compared.detectorPointList_Conditioned.MemberModified });

            detectorData_Compared.peakList.MemberModified = true;
            detectorData_Compared.peakList.Do_InvokeParentMember("MemberModified_InIndependentFiles", System.Reflection.BindingFlags.SetProperty, null, new object[] { detectorData_Compared.detectorPointList_Conditioned.MemberModified });

            for (int i = 0; i < detectorDataList.Count; i++)
            {
                detectorDataList[i].Add_DisplayedCurve_Compared(detectorData_Compared, indexInList_Source, expectedDeviceType, expectedDeviceSubType, sampleRunName);
            }
        }
    }
}
