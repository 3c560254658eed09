/*
 * Wraps one document open in the main window, either a Sequence or a SampleRun held in obj, and
 * supplies the text a grid shows for it. That text is a translated type, a name built from the
 * parent Sequence and Sample, and a translated status. For a SampleRun it also registers an
 * On_DaqUpdate with the first detector of the first time program, and unregisters it later, so
 * subscribe and unsubscribe must be paired. Every display string is looked up in
 * mainForm.phraseList, so mainForm must be set before any property is read.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.Data;
using System;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using DevExpress.XtraVerticalGrid;

namespace ChromManager
{
    /// <summary>
    /// obj must be non-null for every member below, since each one starts by reading its runtime
    /// type.
    /// </summary>
    [Serializable()]
    public class OpenedForm : MBRObj
    {
        public MainForm mainForm = null;
        public On_DaqUpdate on_DaqUpdate = null;
        public object obj = null;
        public GraphicsPath graphicsPath = null;
        public bool graphicsPath_Drawed = false;
        public bool selected = false;
        public DisplayedCurveList displayedCurveList = null;
        public ManualResetEvent haveToReArrangeLayOut = new ManualResetEvent(true);
        public OpenedForm(object parent) : base(parent) { }
        public OpenedForm(object parent, object obj) : base(parent)
        {
            this.obj = obj;
        }
        /// <summary>
        /// Raises ItemChanged at this form's index through the owning list, and does nothing while
        /// OwnerList is unset.
        /// </summary>
        public virtual void OnRecordChanged()
        {
            if (OwnerList != null)
            {
                OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
            }
        }
        /// <summary>
        /// Only a SampleRun subscribes. The new On_DaqUpdate is added to the detector's list while
        /// holding tobeExclusivelyUsed, the same mutex the unsubscribe path takes, so the add and
        /// the remove cannot overlap. Index 0 is used for both the time program and the detector,
        /// so at least one of each must exist.
        /// </summary>
        public void CheckToSubscribe_DaqUpdate_Delegate()
        {
            if (obj.GetType().Name == "SampleRun")  // "SampleRun"
            {
                OpenedFormList oFL = (OpenedFormList)Get_ParentObject("OpenedFormList");
                SampleRun sampleRun = (SampleRun)obj;
                GUI_TimeProgram gUI_TimeProgram = sampleRun.runnableSectionList.Get_GUI_TimeProgram(0);
                DetectorData detectorData = gUI_TimeProgram.detectorDataList[0];
                on_DaqUpdate = new On_DaqUpdate(detectorData.on_DaqUpdateList, this, oFL.openedFormList_Plate_UserControl);
                gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.WaitOne();
                detectorData.on_DaqUpdateList.Add(on_DaqUpdate);
                gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
            }
        }
        internal virtual OpenedFormList OwnerList
        {
            get { return (ownerList); }
            set { ownerList = value; }
        }
        OpenedFormList ownerList = null;
        /// <summary>
        /// Removes the update object stored by the subscribe call and clears the field under the
        /// same mutex; CheckToSubscribe_DaqUpdate_Delegate must have run first for the same obj.
        /// </summary>
        public void CheckToUnsubscribe_DaqUpdate_Delegate()
        {
            if (obj.GetType().Name == "SampleRun")  // "SampleRun"
            {
                OpenedFormList oFL = (OpenedFormList)Get_ParentObject("OpenedFormList");
                SampleRun sampleRun = (SampleRun)obj;
                GUI_TimeProgram gUI_TimeProgram = sampleRun.runnableSectionList.Get_GUI_TimeProgram(0);
                DetectorData detectorData = gUI_TimeProgram.detectorDataList[0];
                gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.WaitOne();
                detectorData.on_DaqUpdateList.Remove(on_DaqUpdate);
                on_DaqUpdate = null;
                gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
            }
        }
        /// <summary>
        /// Member names double as phraseList keys through ToString, so renaming a member changes
        /// which translated text is found.
        /// </summary>
        public enum enum_Status
        {
            WaitExternalTriger,
            Running,
            inReplayDemo,
            Ready,
        }
        public string Type
        {
            get
            {
                // The key is the runtime class name, for example "Sequence" or "SampleRun".
                return mainForm.phraseList[obj.GetType().Name];
            }
        }
        /// <summary>
        /// For a SampleRun the text is built from the sequence name, ": ", the sample name, ", ",
        /// the translated word for SampleRun, ": " and the 1-based run number. For example, the
        /// third run of sample S1 in sequence Q gives "Q: S1, &lt;SampleRun phrase&gt;: 3". Any
        /// other type gives an empty string.
        /// </summary>
        public string Name
        {
            get
            {
                if (obj.GetType().Name == "Sequence")
                {
                    Sequence sequence = (Sequence)obj;
                    return sequence.Name;
                }
                else if (obj.GetType().Name == "SampleRun")
                {
                    SampleRun sampleRun = (SampleRun)obj;
                    Sequence sequence = (Sequence)sampleRun.Get_ParentObject("Sequence");
                    Sample sample = (Sample)sampleRun.Get_ParentObject("Sample");
                    return sequence.Name + ": " + sample.Name + ", " + mainForm.phraseList["SampleRun"] + ": " + (sampleRun.IndexInList_1_Based).ToString();
                }
                else
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// WaitOne(0, true) tests an event without blocking. A sequence counts as running only
        /// while its stepsScheduler exists and isNotAskedToStop is signaled. For a SampleRun in a
        /// running sequence the checks run in order: waiting for a trigger, then replay demo, then
        /// its own section_Scheduler, and the first that holds decides. Every other case reports
        /// Ready.
        /// </summary>
        public string Status
        {
            get
            {
                if (obj.GetType().Name == "Sequence")
                {
                    Sequence sequence = (Sequence)obj;
                    if (sequence.stepsScheduler != null && sequence.isNotAskedToStop.WaitOne(0, true))
                    {
                        return mainForm.phraseList[enum_Status.Running.ToString()];
                    }
                    else
                    {
                        return mainForm.phraseList[enum_Status.Ready.ToString()];
                    }
                }
                else if (obj.GetType().Name == "SampleRun")
                {
                    SampleRun sampleRun = (SampleRun)obj;
                    Sequence sequence = (Sequence)sampleRun.Get_ParentObject("Sequence");
                    if (sequence.stepsScheduler != null && sequence.isNotAskedToStop.WaitOne(0, true))
                    {
                        if (sampleRun.isInWaitingState.WaitOne(0, true))
                        {
                            return mainForm.phraseList[enum_Status.WaitExternalTriger.ToString()];
                        }
                        else if (sampleRun.inReplayDemo.WaitOne(0, true))
                        {
                            return mainForm.phraseList[enum_Status.inReplayDemo.ToString()];
                        }
                        else if (sampleRun.section_Scheduler != null)
                        {
                            return mainForm.phraseList[enum_Status.Running.ToString()];
                        }
                        else
                        {
                            return mainForm.phraseList[enum_Status.Ready.ToString()];
                        }
                    }
                    else
                    {
                        return mainForm.phraseList[enum_Status.Ready.ToString()];
                    }
                }
                else
                {
                    return mainForm.phraseList[enum_Status.Ready.ToString()];
                }
            }
        }
    }
}
