/*
 * Models a sample-run task as an ordered, serializable list of timed steps and runs those steps
 * one after another on background threads. SampleRunTaskList and SampleRunTaskStepList set each
 * inserted item's OwnerList, so an item's property change comes back as a ListChanged ItemChanged
 * event carrying its index. Both lists also track MemberModified for saving. Task_Scheduler walks
 * the step list and starts each activated step's StartToRun on a new thread. That step polls until
 * its own isNotAskedToStop is reset by a timer handler, a user answer, a TTL trigger or a stop
 * call. The task's allowNextSampleRunTaskStepToRun gate is reset when a step starts and set by the
 * step when it ends, and the task releases the sample run's allowNextRunnableSectionToRun when it
 * finishes.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using System.Xml.Serialization; 
using DevExpress.Utils;				// Defines AppearanceObject
using DevExpress.XtraEditors;		// Defines XtraForm
using System.Windows.Forms;
using System.Threading;
using System.Timers;
using System.ComponentModel;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Messaging;


namespace ChromManager
{
    /// <summary>
    /// Collection of SampleRunTask items that a DevExpress grid can bind to through ListChanged.
    /// Only insert and remove are overridden here, so replacing an item through an indexer or
    /// calling Clear raises no ListChanged from this class.
    /// </summary>
    public class SampleRunTaskList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
    {
        #region Public Event

        // ListChanged event 
        public event ListChangedEventHandler ListChanged;

        #endregion

        public SampleRunTaskList(object parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Writes the base state, then the item count, then each item. Each item is written through
        /// the two-argument Serialize it inherits, not through SampleRunTask's folder-taking
        /// overload that also writes its steps.
        /// </summary>
        public override void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);

            // The count goes first so DeSerialize knows how many items to read back, for example 3
            // items are written as 3 followed by three item records.
            formatter.Serialize(stream, this.Count);

            for (int i = 0; i < Count; i++)
            {
                this[i].Serialize(stream, formatter);
            }
        }

        /// <summary>
        /// Reads in exactly the order Serialize wrote: base state, count, then that many items.
        /// Always returns true; a stream that does not match the expected layout makes the
        /// formatter or the int cast throw instead.
        /// </summary>
        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            this.Clear();

            // The count is unboxed with an int cast, so the stored value must be an Int32.
            int count = (int)formatter.Deserialize(stream);

            SampleRunTask item;

            for (int i = 0; i < count; i++)
            {
                // Each task is constructed with this list as parent and added before its data is
                // read, so OnInsertComplete has already set its OwnerList while it loads.
                item = new SampleRunTask(this);
                this.Add(item);

                item.DeSerialize(stream, formatter);
            }
            // Clear and Add both set MemberModified, so it is reset here to mark freshly loaded
            // data as unchanged.
            this.MemberModified = false;

            return true;
        }

        /// <summary>
        /// Runs after every successful insert, whether through Add or Insert. It links the item
        /// back to this list and then raises ItemAdded with the insert position.
        /// </summary>
        protected override void OnInsertComplete(int index, Object value)
        {
            base.OnInsertComplete(index, value);

            SampleRunTask sampleRunTask = value as SampleRunTask;
            if (sampleRunTask != null)
            {
                // Without this link the task's OnRecordChanged has no list to report ItemChanged
                // to.
                sampleRunTask.OwnerList = this;
            }

            this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        protected override void OnRemoveComplete(int index, Object value)
        {
            base.OnRemoveComplete(index, value);

            this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        /// <summary>
        /// Raises ListChanged only when at least one handler is attached. It is also called by
        /// SampleRunTask.OnRecordChanged, which is why it is protected internal.
        /// </summary>
        protected internal void OnRecordChanged(ListChangedEventArgs e)
        {
            if (ListChanged != null)
                ListChanged(this, e);
        }

        /// <summary>
        /// List.Add goes through the collection base, so OnInsertComplete runs before
        /// MemberModified is set here.
        /// </summary>
        public int Add(SampleRunTask sampleRunTask)
        {
            int result = List.Add(sampleRunTask);
            MemberModified = true;
            return result;
        }

        public bool Contains(SampleRunTask sampleRunTask)
        {
            return List.Contains(sampleRunTask);
        }

        /// <summary>
        /// Linear search that compares each item's name field with ==, an ordinal, case-sensitive
        /// match. It returns on the first hit and gives false for an empty list.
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

        public void Remove(SampleRunTask sampleRunTask)
        {
            List.Remove(sampleRunTask);
            MemberModified = true;
        }

        public void Clear()
        {
            List.Clear();
            this.MemberModified = true;
        }

        public void Insert(int index, SampleRunTask sampleRunTask)
        {
            List.Insert(index, sampleRunTask);
            MemberModified = true;
        }

        public int IndexOf(object value)
        {
            return List.IndexOf(value);
        }

        public SampleRunTask this[int index]
        {
            get
            {
                return (SampleRunTask)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Lookup by name returns the first matching task, or null when none matches. If several
        /// tasks share a name, the later ones cannot be reached this way.
        /// </summary>
        public SampleRunTask this[string name]
        {
            get
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].name == name)
                    {
                        return (SampleRunTask)List[i];
                    }
                }
                return null;
            }
            // Replaces only the first task with that name; when no task matches, nothing is stored
            // and no exception is thrown.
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
    }

    /// <summary>
    /// One runnable section of a sample run that owns an ordered SampleRunTaskStepList and
    /// schedules its steps in order.
    /// </summary>
    [Serializable()] 
    public class SampleRunTask : RunnableSection
    {
        #region Public Event

        /// <summary>
        /// Reports a change to the owning list as ItemChanged at this task's current index. The
        /// remove override does not clear OwnerList, so after removal IndexOf can give -1 here.
        /// </summary>
        public override void OnRecordChanged()
        {
            if (OwnerList != null)
            {
                OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
            }
        }

        #endregion

        #region Private Member Variable

        /// <summary>
        /// Set by SampleRunTaskList.OnInsertComplete; it stays null for a task that was never added
        /// to a list.
        /// </summary>
        internal SampleRunTaskList OwnerList
        {
            get { return ownerList; }
            set { ownerList = value; }
        }

        private SampleRunTaskList ownerList = null;

        #endregion

        #region Object Member Variable

        //1.  above these variable have property, below these variable are public member variable

        public Sequence sequence = null;
        /// <summary>
        /// Taken from the parent chain in the constructor; Task_Scheduler signals its
        /// allowNextRunnableSectionToRun when it finishes.
        /// </summary>
        public SampleRun sampleRun = null;
        public SampleRunTaskStepList sampleRunTaskStepList = null;

        public ManualResetEvent sampleRunTaskNotUsing = new ManualResetEvent(true);


        //2.  to execute

        public SampleRunTaskStep runningSampleRunTaskStep = null;
        /// <summary>
        /// When it equals sampleRunTaskStepList.Count, every step has been either started or
        /// skipped.
        /// </summary>
        public int i_CurrentSampleRunTaskStep = 0;            //from 0 to this.sampleRunTaskStepList.Count-1
        public Thread task_Scheduler = null;                    //Sequence.StopToRun() will use this to check SampleRunTask_DataTableColumn.Status, can not displosed 

        public ManualResetEvent allowNextSampleRunTaskStepToRun =       //prevent next SampleRunTaskStep to run before previous SampleRunTaskStep inactivated.
            new ManualResetEvent(true);

        #endregion

        #region object constructor

        /// <summary>
        /// Resolves sequence and sampleRun by walking the parent chain. The step list is then
        /// created with this task as its parent, so new steps can find this task through
        /// Get_ParentObject("SampleRunTask").
        /// </summary>
        public SampleRunTask(object parent)
            : base(parent)
        {
            runnableSectionType = enum_RunnableSectionType.SampleRunTask;

            GetSequence();
            sampleRun = (SampleRun)Get_ParentObject("SampleRun");
            sampleRunTaskStepList = new SampleRunTaskStepList(this);
        }

        #endregion

        #region some methods 

        /// <summary>
        /// Writes the task's own data only when the enclosing RunnableSectionList is modified,
        /// folderToSaveTo_Prev is non-empty, or memberModified_Original is true. The step list then
        /// applies the same three-part test before writing itself.
        /// </summary>
        public void Serialize(string folderToSaveTo, string folderToSaveTo_Prev, bool memberModified_Original, Stream stream,
            IFormatter formatter)
        {
            RunnableSectionList runnableSectionList = (RunnableSectionList)Get_ParentObject("RunnableSectionList");

            if (runnableSectionList.MemberModified || folderToSaveTo_Prev != "" || memberModified_Original)
            {
                base.Serialize(stream, formatter);
            }

            // Called even when the base data was skipped; the step list decides for itself whether
            // to write anything.
            this.sampleRunTaskStepList.Serialize(folderToSaveTo, folderToSaveTo_Prev, memberModified_Original, stream, formatter);
        }

        public void Delete_ChildMembers_InIndependentFiles(string folderToSaveTo)
        {
            this.sampleRunTaskStepList.Delete_ChildMembers_InIndependentFiles(folderToSaveTo);
        }

        public void Clear_ChildMembers_ForNotExist()
        {
        }

        /// <summary>
        /// Reads the base data and then the step list unconditionally, so the stream must have been
        /// written when the save condition in Serialize held.
        /// </summary>
        public bool DeSerialize(string folderToSaveTo, Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);

            // The step list clears itself and adds fresh steps, which sets modified flags; the
            // MemberModified reset below covers only this task.
            this.sampleRunTaskStepList.DeSerialize(folderToSaveTo, stream, formatter);

            MemberModified = false;
            return true;
        }

        public void ToPrint_All_PrintModule()
        {
        }

        public void CheckToDeSerializeFromIdle(string folderToSaveTo)
        {
            this.sampleRunTaskStepList.CheckToDeSerializeFromIdle(folderToSaveTo);    
        }

        public void CheckToDeSerializeFromIdle_calculations_peakList(string folderToSaveTo)
        {
            this.sampleRunTaskStepList.CheckToDeSerializeFromIdle_calculations_peakList(folderToSaveTo);
        }

        public void CheckToReleaseLargeArrayForIdle()
        {
            this.sampleRunTaskStepList.CheckToReleaseLargeArrayForIdle();
        }

        public void CheckToReleaseLargeArrayForIdle_calculations_peakList()
        {
            this.sampleRunTaskStepList.CheckToReleaseLargeArrayForIdle_calculations_peakList();
        }

        public void CheckToReleaseLargeArrayForIdle_calculations_peakList_Excluded()
        {
            this.sampleRunTaskStepList.CheckToReleaseLargeArrayForIdle_calculations_peakList_Excluded();
        }

        #endregion

        #region Object Method and function

        /// <summary>
        /// Lazily caches the Sequence found up the parent chain. Later calls return the cached
        /// value, even if that first lookup gave null.
        /// </summary>
        public Sequence GetSequence()
        {
            if (sequence == null)
            {
                sequence = (Sequence)Get_ParentObject("Sequence");
            }

            return sequence;
        }

        #endregion

        #region execute 

        /// <summary>
        /// Body of the task_Scheduler thread. It starts each activated step in list order, waits
        /// for the step to open allowNextSampleRunTaskStepToRun before moving on, and stops early
        /// when isNotAskedToStop is reset. Whether it finishes, stops early or has no steps, it
        /// ends by reopening its gates and the sample run's gate.
        /// </summary>
        public void Task_Scheduler()
        {
            this.GetSequence();    
            
            this.runningSampleRunTaskStep = null;
            // With no steps there is nothing to run. The gates are released straight away so
            // callers waiting on this task are not blocked. The sample run is also signalled on
            // this path.
            if (sampleRunTaskStepList.Count == 0)        //error
            {
                this.runningSampleRunTaskStep = null;
                this.task_Scheduler = null;
                this.allowNextSampleRunTaskStepToRun.Set();
                this.isNotAskedToStop.Set();
                sampleRun.allowNextRunnableSectionToRun.Set();
                return;
            }

            
            // Each run starts from the first step, so a second run replays the whole list.
            this.i_CurrentSampleRunTaskStep = 0;
            // WaitOne with a zero timeout only tests the event, so this polls the stop flag
            // without blocking. The flag is reset by StopToRun.
            while (isNotAskedToStop.WaitOne(0, true))
            {
                // Example with 3 steps: once indexes 0, 1 and 2 have been handled, the index is 3.
                // The loop exits only after the last started step has reopened the gate, and polls
                // every 200 ms until then.
                if (this.i_CurrentSampleRunTaskStep == this.sampleRunTaskStepList.Count)        //all SampleRunTaskStep in this SampleRunTask have run
                {
                    if (this.allowNextSampleRunTaskStepToRun.WaitOne(0, true))
                    {
                        break;
                    }
                    else
                    {
                        Thread.Sleep(200);
                    }
                }
                else                    //still some SampleRunTaskStep is not run
                {
                    // The gate is open only when no started step is still running. It begins open,
                    // and the step's StartToRun sets it again at its end.
                    if (this.allowNextSampleRunTaskStepToRun.WaitOne(0, true))      //should be able to run next sampleRunTaskStep
                    {
                        
                       if (this.sampleRunTaskStepList[this.i_CurrentSampleRunTaskStep].Activated)
                       {

                           // Closed before the step thread starts, so the next pass cannot start a
                           // second step while this one runs.
                           allowNextSampleRunTaskStepToRun.Reset();

                           this.runningSampleRunTaskStep = this.sampleRunTaskStepList[this.i_CurrentSampleRunTaskStep];

                           this.runningSampleRunTaskStep.startToRun = new Thread(new ThreadStart(this.runningSampleRunTaskStep.StartToRun));
                           this.runningSampleRunTaskStep.startToRun.Start();
                       }

                       // Advances for inactivated steps too, so they are skipped without a sleep.
                       // With steps 0 active, 1 inactive and 2 active, step 0 runs, step 1 is
                       // passed over at once once the gate reopens, and then step 2 runs.
                       i_CurrentSampleRunTaskStep++;
                    }
                    else            //should NOT run next sampleRunTaskStep, wait
                    {
                        Thread.Sleep(200);
                    }
                }

            }

            // Reached after a stop request, or after normal completion. A still-alive step thread
            // is asked to stop and then awaited.
            if (this.runningSampleRunTaskStep != null && this.runningSampleRunTaskStep.startToRun.IsAlive)
            {
                this.runningSampleRunTaskStep.StopToRun();

                // Polls every 100 ms for at most 3000 passes, which is about 300 seconds, before
                // giving up and continuing the cleanup.
                for (int i = 0; this.runningSampleRunTaskStep.startToRun != null && this.runningSampleRunTaskStep.startToRun.IsAlive && i < 3000; i++)
                {
                    Thread.Sleep(100);
                }
            }

            // The stop flag is set back to signalled so the task can be scheduled again; the
            // task's own StopToRun only resets it.
            this.runningSampleRunTaskStep = null;
            this.task_Scheduler = null; 
            this.allowNextSampleRunTaskStepToRun.Set();
            this.isNotAskedToStop.Set();

            // Lets the sample run move on to its next runnable section.
            sampleRun.allowNextRunnableSectionToRun.Set();
        }

        /// <summary>
        /// Requests a stop by resetting isNotAskedToStop, which Task_Scheduler notices on its next
        /// poll, within about 200 ms. Calling it when already reset does nothing.
        /// </summary>
        public void StopToRun()
        {
            if (this.isNotAskedToStop.WaitOne(0, true))
            {
                this.isNotAskedToStop.Reset();
            }
        }

        #endregion
    }

    /// <summary>
    /// Ordered collection of SampleRunTaskStep items owned by a SampleRunTask. Task_Scheduler runs
    /// the steps in this order.
    /// </summary>
    public class SampleRunTaskStepList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
    {
        #region Public Event

        // ListChanged event 
        public event ListChangedEventHandler ListChanged;

        #endregion

        public SampleRunTaskStepList(object parent)
            : base(parent)
        {
        }

        #region some methods

        /// <summary>
        /// Writes base state, count and each step only under the same three-part condition
        /// SampleRunTask.Serialize uses; otherwise nothing at all is written.
        /// </summary>
        public void Serialize(string folderToSaveTo, string folderToSaveTo_Prev, bool memberModified_Original, Stream stream, 
            IFormatter formatter)
        {
            RunnableSectionList runnableSectionList = (RunnableSectionList)Get_ParentObject("RunnableSectionList");

            if (runnableSectionList.MemberModified || folderToSaveTo_Prev != "" || memberModified_Original)
            {
                base.Serialize(stream, formatter);

                formatter.Serialize(stream, this.Count);

                for (int i = 0; i < Count; i++)
                {
                    this[i].Serialize(stream, formatter);
                }

            }
        }

        public void Delete_ChildMembers_InIndependentFiles(string folderToSaveTo)
        {

        }

        /// <summary>
        /// Clears, reads the count, then creates and loads that many steps in order. The read is
        /// unconditional, so it assumes the matching Serialize call did write.
        /// </summary>
        public bool DeSerialize(string folderToSaveTo, Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            this.Clear();

            int count = (int)formatter.Deserialize(stream);
            for (int i = 0; i < count; i++)
            {
                // New steps get this list as parent, so their constructors can reach the task,
                // sample run and sequence up the parent chain.
                this.Add(new SampleRunTaskStep(this));
                // this[i] is the step just added only because Clear emptied the list first.
                this[i].DeSerialize(stream, formatter);
            }
            this.MemberModified = false;

            return true;
        }

        public void CheckToDeSerializeFromIdle(string folderToSaveTo)
        {

        }

        public void CheckToDeSerializeFromIdle_calculations_peakList(string folderToSaveTo)
        {
        }

        public void CheckToReleaseLargeArrayForIdle()
        {
        }


        public void CheckToReleaseLargeArrayForIdle_calculations_peakList()
        {
        }

        public void CheckToReleaseLargeArrayForIdle_calculations_peakList_Excluded()
        {
        }

        #endregion

        #region CURD 

        protected override void OnInsertComplete(int index, Object value)
        {
            base.OnInsertComplete(index, value);

            SampleRunTaskStep sampleRunTaskStep = value as SampleRunTaskStep;
            if (sampleRunTaskStep != null)
            {
                sampleRunTaskStep.OwnerList = this;
            }

            this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            // Unlike SampleRunTaskList, insert and remove here also mark the list as modified.
            this.MemberModified = true;
        }

        protected override void OnRemoveComplete(int index, Object value)
        {
            base.OnRemoveComplete(index, value);

            this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
            this.MemberModified = true;
        }

        protected internal void OnRecordChanged(ListChangedEventArgs e)
        {
            if (ListChanged != null)
                ListChanged(this, e);
        }

        public int Add(SampleRunTaskStep sampleRunTaskStep)
        {
            MemberModified = true;
            return List.Add(sampleRunTaskStep);
        }

        public bool Contains(SampleRunTaskStep sampleRunTaskStep)
        {
            return List.Contains(sampleRunTaskStep);
        }

        public bool Contains(string name)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        public void Remove(SampleRunTaskStep sampleRunTaskStep)
        {
            List.Remove(sampleRunTaskStep);
            MemberModified = true;
        }

        public void Clear()
        {
            List.Clear();
            this.MemberModified = true;
        }

        public void Insert(int index, SampleRunTaskStep sampleRunTaskStep)
        {
            List.Insert(index, sampleRunTaskStep);
            MemberModified = true;
        }

        public int IndexOf(object value)
        {
            return List.IndexOf(value);
        }

        public SampleRunTaskStep this[int index]
        {
            get
            {
                return (SampleRunTaskStep)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        #endregion

        #region function 

        /// <summary>
        /// Returns the step after the given one, or null when the given step is the last one or is
        /// not in the list.
        /// </summary>
        public SampleRunTaskStep NextSampleRunTaskStep(SampleRunTaskStep sampleRunTaskStep)
        {
            int index = this.IndexOf(sampleRunTaskStep);
            if (index >= 0 && index + 1 < Count)
            {
                return this[index + 1];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// For a step not in the list IndexOf gives -1, so index - 1 is -2 and null is returned,
        /// the same result as for the first step.
        /// </summary>
        public SampleRunTaskStep PreviousSampleRunTaskStep(SampleRunTaskStep sampleRunTaskStep)
        {
            int index = IndexOf(sampleRunTaskStep);
            if (index - 1 >= 0)
            {
                return this[index - 1];
            }
            else
            {
                return null;
            }
        }

        #endregion

        #region method 

        /// <summary>
        /// Returns true on the first step whose Name equals newSampleRunTaskStepName with an
        /// ordinal, case-sensitive comparison.
        /// </summary>
        public bool FindDuplicatedSampleRunTaskStepName(SampleRunTaskStep changingSampleRunTaskStep, string newSampleRunTaskStepName)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Name == newSampleRunTaskStepName)
                {
                    return true;
                }
            }
            return false;
        }

        public void ClearAll()
        {
            this.Clear();
            this.MemberModified = true;
        }

        #endregion
    }

    /// <summary>
    /// One timed unit of work inside a task, such as waiting for a TTL input, sending a TTL output,
    /// waiting for the user or driving a CE device. It is persisted through the formatter and run
    /// by StartToRun on its own thread.
    /// </summary>
    public class SampleRunTaskStep : MBRObj    // your custom type 
    {
        #region Public Event


        public void OnRecordChanged()
        {
            if (OwnerList != null)
            {
                OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
            }
        }

        #endregion

        #region Private Member Variable

        internal SampleRunTaskStepList OwnerList
        {
            get { return ownerList; }
            set { ownerList = value; }
        }

        private SampleRunTaskStepList ownerList = null;

        #endregion

        #region Object Member Variable

        //1.  above these variable have property, below these variable are member variable

        public enum enumTaskType
        {
            //digital instrument
            WaitTTLInput = 0,
            SendTTLOutput = 1,

            //logic 
            WaitTimeSynchonization = 40,
            WaitUserContinue = 41,

            //Pesio_CE
            Pebio_CE_Activate = 50,
            Pebio_CE_ChangeOutPutVoltageAndCurrent = 52, 
            Pebio_CE_Inactivate = 53
        }
        /// <summary>
        /// Saved as the enum value; the constructor picks the default RunTime from it and the
        /// Elapsed handler picks how the step ends from it.
        /// </summary>
        public enumTaskType taskType;
        public TimeSpan runTime;

        public Sequence sequence = null;
        public SampleRun sampleRun = null;
        public SampleRunTask sampleRunTask = null;

        /// <summary>
        /// Start time of the current run; TimeRemain measures elapsed time from here.
        /// </summary>
        public DateTime runDateTime = DateTime.MinValue;

        //serialize, is type "int", below point to Device object, also serialize
        public int indexIn_DeviceList_InstrumentServer = -1;
        /// <summary>
        /// Together with the device index, this is what gets saved in place of the Device object
        /// itself; -1 means not set.
        /// </summary>
        public int channelIndexIn_Device = -1;

        public object taskObject = null;        //only valid when running 

        //2.  to execute
        
        public Device device = null;
        
        //WaitTTLInput                              must have
        public bool everTrigered = false;
        public TrigerCallBack trigerCallBack = null;
        public System.Timers.ElapsedEventHandler elapsedEventHandler_runningTimer_WaitTTLInput;

        /// <summary>
        /// Signalled while the step may keep running. StopToRun resets it, StartToRun's wait loop
        /// then exits, and StartToRun sets it again at the end so the step can be rerun.
        /// </summary>
        public ManualResetEvent isNotAskedToStop = new ManualResetEvent(true);

        //WaitUserContinue
        public GenericMessageBox waitUserContinueMessageBox = null;
        public System.Threading.Thread waitUserContinueMessageBoxThread = null;
        
        public Thread startToRun = null;         //Sequence.StopToRun() will use this to check SampleRunTaskStep.Status, can not displosed 

        public System.Timers.Timer runTimeTimer = null;
        
        //for WaitTTLInput         
        public ManualResetEvent haveToUnSbscribe_elapsedEventHandler_runningTimer_WaitTTLInput = 
            new ManualResetEvent(false);
        /// <summary>
        /// Lets only one thread at a time run the TTL-input timer handler; a second caller returns
        /// at once instead of waiting.
        /// </summary>
        public Mutex usingOnTimedEvent_runningTimer_WaitTTLInput = new Mutex();
        

        #endregion

        #region object constructor

        /// <summary>
        /// Used when loading from a stream. The task, sample run and sequence are looked up through
        /// the parent chain, and RunTime gets a 30-second default that DeSerialize later
        /// overwrites.
        /// </summary>
        public SampleRunTaskStep(object parent)
            : base(parent)
        {
            sequence = (Sequence)Get_ParentObject("Sequence");
            sampleRun = (SampleRun)Get_ParentObject("SampleRun");
            sampleRunTask = (SampleRunTask)Get_ParentObject("SampleRunTask");

            this.runDateTime = DateTime.Now;

            // OwnerList is still null here, so the setter raises no list event but does set
            // MemberModified.
            this.RunTime = TimeSpan.FromSeconds(30);
        }

        public SampleRunTaskStep(object parent, enumTaskType taskType)
            : base(parent)
        {
            sequence = (Sequence)Get_ParentObject("Sequence");
            sampleRun = (SampleRun)Get_ParentObject("SampleRun");
            sampleRunTask = (SampleRunTask)Get_ParentObject("SampleRunTask");

            this.runDateTime = DateTime.Now;

            this.taskType = taskType;

            // Default run time by type: 5 seconds for SendTTLOutput, 1 second for
            // WaitUserContinue, which shows the prompt after that delay, and 30 seconds for every
            // other type.
            switch (taskType)
            {
                case enumTaskType.SendTTLOutput:
                    {
                        this.RunTime = TimeSpan.FromSeconds(5);
                        }
                        break;
                case enumTaskType.WaitUserContinue:
                    {
                        this.RunTime = TimeSpan.FromSeconds(1);
                        }
                        break;
                default:
                    {
                        this.RunTime = TimeSpan.FromSeconds(30);
                        }
                        break;
            }

            this.taskObject = null;
        }

        #endregion

        #region some methods

        /// <summary>
        /// Fields follow the base data in a fixed order: activated, runDateTime, runTime, taskType,
        /// device index, channel index. DeSerialize reads them back in the same order, so both
        /// methods must change together.
        /// </summary>
        public void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);

            formatter.Serialize(stream, activated);
            formatter.Serialize(stream, runDateTime);
            formatter.Serialize(stream, runTime);
            formatter.Serialize(stream, taskType);

            formatter.Serialize(stream, indexIn_DeviceList_InstrumentServer);
            formatter.Serialize(stream, channelIndexIn_Device);
        }

        /// <summary>
        /// Assigns the backing fields directly, so no change events fire while loading;
        /// MemberModified is then cleared.
        /// </summary>
        public bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);

            activated = (bool)formatter.Deserialize(stream);
            runDateTime = (DateTime)formatter.Deserialize(stream);
            runTime = (TimeSpan)formatter.Deserialize(stream);
            taskType = (enumTaskType)formatter.Deserialize(stream);

            indexIn_DeviceList_InstrumentServer = (int)formatter.Deserialize(stream);
            channelIndexIn_Device = (int)formatter.Deserialize(stream);

            MemberModified = false;
            return true;
        }

        #endregion

        #region Object Method and function

        /// <summary>
        /// Setting the same value returns early. A real change raises ItemChanged on the owning
        /// list and marks the step modified.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                if (Name == value)
                {
                    return;
                }

                name = value;

                OnRecordChanged();
                MemberModified = true;
            }
        }

        public string Descriptions
        {
            get
            {
                return descriptions;
            }
            set
            {
                if (Descriptions == value)
                {
                    return;
                }

                descriptions = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        /// <summary>
        /// Exposes taskType as its enum name for grid editing. A string that matches no name leaves
        /// taskType unchanged but still raises ItemChanged and sets MemberModified.
        /// </summary>
        public string TaskType
        {
            get
            {
                return this.taskType.ToString();
            }
            set
            {
                if (TaskType == value)
                {
                    return;
                }

                Set_taskType(value);
                OnRecordChanged();
                MemberModified = true;
            }
        }

        /// <summary>
        /// Matches the string exactly against each enum name in turn; an unrecognised string leaves
        /// taskType as it was.
        /// </summary>
        public void Set_taskType(string taskTypeStringValue)
        {
            if (taskTypeStringValue == enumTaskType.Pebio_CE_Activate.ToString())
            {
                this.taskType = enumTaskType.Pebio_CE_Activate;
            }
            else if (taskTypeStringValue == enumTaskType.Pebio_CE_ChangeOutPutVoltageAndCurrent.ToString())
            {
                this.taskType = enumTaskType.Pebio_CE_ChangeOutPutVoltageAndCurrent;
            }
            else if (taskTypeStringValue == enumTaskType.Pebio_CE_Inactivate.ToString())
            {
                this.taskType = enumTaskType.Pebio_CE_Inactivate;
            }
            else if (taskTypeStringValue == enumTaskType.SendTTLOutput.ToString())
            {
                this.taskType = enumTaskType.SendTTLOutput;
            }
            else if (taskTypeStringValue == enumTaskType.WaitTimeSynchonization.ToString())
            {
                this.taskType = enumTaskType.WaitTimeSynchonization;
            }
            else if (taskTypeStringValue == enumTaskType.WaitTTLInput.ToString())
            {
                this.taskType = enumTaskType.WaitTTLInput;
            }
            else if (taskTypeStringValue == enumTaskType.WaitUserContinue.ToString())
            {
                this.taskType = enumTaskType.WaitUserContinue;
            }
        }

        /// <summary>
        /// Task_Scheduler reads this to decide whether to start the step or skip it.
        /// </summary>
        public bool Activated
        {
            get
            {
                return activated;
            }

            set
            {
                if (Activated != value)
                {
                    activated = value;

                    OnRecordChanged();
                    MemberModified = true;
                }
            }
        }

        public TimeSpan RunTime
        {
            get
            {
                return runTime;
            }

            set
            {
                if (RunTime != value)
                {
                    runTime = value;

                    OnRecordChanged();
                    MemberModified = true;
                }
            }

        }

        /// <summary>
        /// Computed as RunTime minus the time since runDateTime, floored at zero. With RunTime 30 s
        /// started 12 s ago it gives 18 s; started 40 s ago it gives 0.
        /// </summary>
        public TimeSpan TimeRemain
        {
            get
            {
                if (this.RunTime - (DateTime.Now - this.runDateTime) < TimeSpan.FromSeconds(0))
                {
                    return TimeSpan.FromSeconds(0);
                }
                else
                {
                    return this.RunTime - (DateTime.Now - this.runDateTime);
                }
            }

            // The value is ignored; assigning only raises ItemChanged so a bound grid re-reads the
            // computed remaining time.
            set
            {
                OnRecordChanged();
            }
        }

        public int IndexIn_DeviceList_InstrumentServer
        {
            get
            {
                return indexIn_DeviceList_InstrumentServer;
            }

            set
            {
                if (IndexIn_DeviceList_InstrumentServer != value)
                {
                    indexIn_DeviceList_InstrumentServer = value;

                    OnRecordChanged();
                    MemberModified = true;
                }
            }
        }

        public int ChannelIndexIn_Device
        {
            get
            {
                return channelIndexIn_Device;
            }

            set
            {
                if (ChannelIndexIn_Device != value)
                {
                    channelIndexIn_Device = value;

                    OnRecordChanged();
                    MemberModified = true;
                }
            }
        }

        /// <summary>
        /// Body of the startToRun thread. It resolves the device, starts a one-shot timer of
        /// RunTime, executes the step, then polls until isNotAskedToStop is reset. After that it
        /// cancels any pending trigger wait, unhooks the timer, rearms the stop flag and opens the
        /// task's gate so Task_Scheduler moves on.
        /// </summary>
        public void StartToRun()
        {
            Get_taskDevice();

            this.runDateTime = DateTime.Now;

            // System.Timers.Timer rejects an interval of zero or less, so a zero RunTime uses 1 ms
            // instead.
            if (this.RunTime.TotalMilliseconds != 0)
            {
                this.runTimeTimer = new System.Timers.Timer(this.RunTime.TotalMilliseconds);
            }
            else       //for WaitTTLInput, runTime = 0
            {
                this.runTimeTimer = new System.Timers.Timer(1);     //interval must be not zero above 0.25 millisecond
            }
        
            // AutoReset is false, so Elapsed fires once per run.
            this.runTimeTimer.AutoReset = false;
            ElapsedEventHandler elapsedEventHandler_runTimeTimer = new ElapsedEventHandler(this.OnTimedEvent_runTimeTimer);

            this.runTimeTimer.Elapsed += elapsedEventHandler_runTimeTimer;
            this.runTimeTimer.Enabled = true;      //start to run, and if timer timeout, autoReset = false, this.runTimeTimer.Enabled = false;

            // When the step cannot be executed the user is asked whether to continue; answering No
            // stops this step immediately.
            if (!ExecuteSampleRunTaskStep())
            {
                MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

                if (DialogResult.No == MessageBox.Show(mainForm, "Can not execute SampleRunTaskStep, to be continued ?",
                      "To be continued ?", MessageBoxButtons.YesNo))
                {
                    this.StopToRun();
                }
            }

            // Polls every 200 ms. The exit comes from StopToRun, called by the Elapsed handler,
            // the WaitMessageBox thread, the TTL handler or Task_Scheduler.
            while (isNotAskedToStop.WaitOne(0, true))
            {
                //wait some time, do not hold the cpu
                Thread.Sleep(200);
            }

            // A callback that was registered but never fired means the device may still be waiting
            // for a trigger, so it is told to stop waiting.
            if (this.trigerCallBack != null && !this.everTrigered)
            {
                TrigerCallBack.RemoteAsyncDelegate_ExitWaitedTriggerCallBack RemoteDel = 
                    new TrigerCallBack.RemoteAsyncDelegate_ExitWaitedTriggerCallBack(this.device.ExitWaitedTriggerCallBack);
                // BeginInvoke makes the call asynchronously, so this thread does not wait for the
                // device; both random IDs are passed to identify the wait.
                RemoteDel.BeginInvoke(this.randomID, this.trigerCallBack.randomID, null, null);
            }

            if (this.haveToUnSbscribe_elapsedEventHandler_runningTimer_WaitTTLInput.WaitOne(0, true))
            {
                this.haveToUnSbscribe_elapsedEventHandler_runningTimer_WaitTTLInput.Reset();
            }

            // Unhooked with the same delegate instance that was added, so a later run does not get
            // a second handler on this timer.
            this.runTimeTimer.Elapsed -= elapsedEventHandler_runTimeTimer;
            
            //all done
            this.isNotAskedToStop.Set();
            // Opening this gate lets Task_Scheduler start the next step or finish.
            this.sampleRunTask.allowNextSampleRunTaskStepToRun.Set();

            this.Clear_taskDevice(); 
        }

        /// <summary>
        /// Device-backed types look up their Device by IndexIn_DeviceList_InstrumentServer on the
        /// sequence's instrument server; every other type gets null.
        /// </summary>
        public void Get_taskDevice()
        {
            switch (taskType)
            {
                case enumTaskType.WaitTTLInput:
                case enumTaskType.SendTTLOutput:
                case enumTaskType.Pebio_CE_Activate:
                case enumTaskType.Pebio_CE_ChangeOutPutVoltageAndCurrent:
                case enumTaskType.Pebio_CE_Inactivate:
                    {
                        this.device = sequence.instrumentServer.GetDevice(this.IndexIn_DeviceList_InstrumentServer);
                    }
                    break;
                default:
                    {
                        this.device = null;
                    }
                    break;
            }
        }

        public void Clear_taskDevice()
        {
            this.device = null;
        }

        //should use ManualResetEvent isNotAskedToStop_Quick, isNotAskedToStop_Slow, isNotAskedToStop_Hz
        private void OnTimedEvent_runningTimer_Quick(object source, ElapsedEventArgs e)
        {

        }

        private void OnTimedEvent_runningTimer_Slow(object source, ElapsedEventArgs e)
        {
          
        }

        /// <summary>
        /// Self-assignment of TimeRemain just fires ItemChanged so the displayed countdown
        /// refreshes.
        /// </summary>
        private void OnTimedEvent_runningTimer_Hz(object source, ElapsedEventArgs e)
        {
            this.TimeRemain = this.TimeRemain;
        }

        /// <summary>
        /// Runs once when RunTime elapses, on a timer thread, and decides by task type how the step
        /// ends.
        /// </summary>
        private void OnTimedEvent_runTimeTimer(object source, ElapsedEventArgs e)
        {
            switch (this.taskType)
            {
                // Shows the continue prompt only if the step was not already stopped. The window
                // is shown on the UI thread through BeginInvoke, and a separate thread waits for
                // the answer so this timer thread is not blocked.
                case enumTaskType.WaitUserContinue:
                    {
                        if (this.isNotAskedToStop.WaitOne(0, true))
                        {
                            //instantiation waitUserContinueMessageBox
                            this.waitUserContinueMessageBox = new GenericMessageBox();
                            this.waitUserContinueMessageBox.Text = "To be continued ?";
                            this.waitUserContinueMessageBox.textBox_Descriptions.Text = "To be continued, or stop current Sequence ?";

                            MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
                            Threadings.BeginInvoke(mainForm, mainForm.showWindow_Delegate, new object[] { this.waitUserContinueMessageBox });

                            this.waitUserContinueMessageBoxThread = new Thread(new ThreadStart(this.WaitMessageBox));
                            this.waitUserContinueMessageBoxThread.Start();
                        }
                    }
                    break;

                case enumTaskType.WaitTimeSynchonization :
                {
                    if (this.isNotAskedToStop.WaitOne(0, true))
                    {
                        //正常時間到，不動作，讓後台thread SequenceRun_Scheduler()可以呼叫此task結束
                    }
                }
                break;

                // No action: a TTL-input step ends only through its trigger handler or an outside
                // stop.
                case enumTaskType.WaitTTLInput:
                {
                }
                break;

                // SendTTLOutput and the Pebio_CE types end when their run time is up.
                default :
                {
                    this.StopToRun();
                }
                break;
            }
        }

        /// <summary>
        /// Runs on waitUserContinueMessageBoxThread and blocks until the box signals
        /// isNotExecuting.
        /// </summary>
        public void WaitMessageBox()
        {
            // The DialogResult is read only after this wait, so it holds the user's final answer.
            this.waitUserContinueMessageBox.isNotExecuting.WaitOne();      //wait ShowMessageBoxToContinueSequence.isNotExecuting.Set()

            DialogResult userDialogResult = this.waitUserContinueMessageBox.DialogResult;

            MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
            Threadings.BeginInvoke(mainForm, mainForm.disposeWindow_Delegate, new object[] { this.waitUserContinueMessageBox });
            
            this.waitUserContinueMessageBox = null; 

            // Yes ends only this step and lets the task continue; any other answer stops the whole
            // sequence.
            if (userDialogResult == DialogResult.Yes)
            {
                this.StopToRun();
            }
            else
            {
                sequence.StopToRun();
            }
        }

        /// <summary>
        /// Handles timer ticks while waiting for a TTL input. If the trigger callback reports it
        /// was called and no trigger was seen yet, it marks the step triggered, beeps and stops the
        /// step.
        /// </summary>
        private void OnTimedEvent_runningTimer_WaitTTLInput(object source, ElapsedEventArgs e)
        {
            //used already already, return
            if (!this.usingOnTimedEvent_runningTimer_WaitTTLInput.WaitOne(0, true))
            {
                return;
            }

            // everTrigered keeps a second tick from stopping twice, and it tells StartToRun not to
            // send the exit-wait request.
            if (this.trigerCallBack != null && !everTrigered && this.trigerCallBack.isCallBackCalled.WaitOne(0, true))
            {
                everTrigered = true;

                MainForm.Beep(2000, 50);

                this.haveToUnSbscribe_elapsedEventHandler_runningTimer_WaitTTLInput.Reset();
                
                this.StopToRun();
            }

            // Released only on the path where WaitOne succeeded; the early return above never held
            // the mutex.
            this.usingOnTimedEvent_runningTimer_WaitTTLInput.ReleaseMutex();
        }

        /// <summary>
        /// Performs the type-specific action and reports whether it could be started; StartToRun
        /// asks the user whether to continue when this returns false.
        /// </summary>
        public bool ExecuteSampleRunTaskStep()
        {
            MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

            bool result = false;

            switch (this.taskType)
            {
                case enumTaskType.WaitTTLInput:
                    {
                        result = true;
                    }
                    break;

                case enumTaskType.SendTTLOutput:
                    {
                        result = true; 
                    }
                    break;


                default:
                    {
                        result = true; 
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Disables the run-time timer and resets isNotAskedToStop, but only if the step is still
        /// running, so repeated calls have no further effect. runTimeTimer must already exist,
        /// which StartToRun ensures.
        /// </summary>
        public void StopToRun()
        {
            if (this.isNotAskedToStop.WaitOne(0, true))
            {
                this.runTimeTimer.Enabled = false; 
                this.isNotAskedToStop.Reset();
            }
        }
        #endregion
    }

}
