/*
 * Shows the sample under the step hovered on the sequence's sample-plate picture box as a tabbed
 * dock layout. One tab holds the sample's modification-log control, and there is one more tab for
 * each of its sample runs. Load copies shared references from sequence_UserControl, registers
 * itself there, creates its own DockManager and builds the panels. UpdateControls later re-reads
 * the hovered step, calls DoLoad and picks the active tab. The run panels and run controls sit in
 * two parallel lists indexed like sample.sampleRunList. The usingDoLoad mutex serializes DoLoad,
 * UpdateDockPanelsText and ActivePanel; since a Mutex can be re-entered by its owning thread,
 * DoLoad can call UpdateDockPanelsText while holding it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using System.Threading;

namespace ChromManager
{
    /// <summary>
    /// HoveredStep_Sample_UserControl 的摘要描述。
    /// </summary>
    public class HoveredStep_Sample_UserControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Created in Load with this control as its Form, so every panel it adds docks inside this
        /// control.
        /// </summary>
        public DevExpress.XtraBars.Docking.DockManager dm;

        public Sequence sequence = null;
        public StepList stepList = null;
        public SamplePlate samplePlate = null;
        public Sample sample = null;
        public MainForm mainForm = null;
        public Sequence_Form sequence_Form = null;
        public Sequence_UserControl sequence_UserControl = null;

        public DevExpress.XtraBars.Docking.DockPanel dockPanel_HoveredStep_SampleMain = null;
        /// <summary>
        /// Holds one dock panel per sample run. Index i matches both sample.sampleRunList[i] and
        /// hoveredStep_SampleRun_UserControls[i].
        /// </summary>
        public ArrayList dockPanel_SampleRuns = new ArrayList();
        public DevExpress.XtraBars.Docking.DockPanel dockPanel_HoveredStep_Sample_Tab = null;


        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.Container components = null;

        public bool loaded = false;

        public HoveredStep_SampleMain_UserControl hoveredStep_SampleMain_UserControl = null;
        public ArrayList hoveredStep_SampleRun_UserControls = new ArrayList();

        //indicates HoveredStep_Sample_UserControl is using DoLoad
        public Mutex usingDoLoad = new Mutex();

        public HoveredStep_Sample_UserControl()
        {
            // 此為 Windows.Forms 設計工具支援所必須的呼叫。
            InitializeComponent();
        }

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 設計工具產生的程式碼


        /// <summary>
        /// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Name = "HoveredStep_Sample_UserControl";
            this.Size = new System.Drawing.Size(424, 240);
            this.Load += new System.EventHandler(this.HoveredStep_Sample_UserControl_Load);
            this.SizeChanged += new System.EventHandler(this.HoveredStep_Sample_UserControl_SizeChanged);
            this.Paint += new PaintEventHandler(this.HoveredStep_Sample_UserControl_Paint);
        }
        #endregion


        /// <summary>
        /// A hovered step counts only when its function is Sample and it exists. Any other hovered
        /// step, or none, leaves sample null, and DoLoad then removes all panels.
        /// </summary>
        public void UpdateControls(bool askedToRefreshAll)
        {
            Step step = sequence_UserControl.pictureBox_SamplePlate_Tag.HoveredStep;
            if (step != null && step.function == Step.enum_SupportedFunctions.Sample && step.Exist)
            {
                this.sample = (Sample)step;
            }
            else
            {
                this.sample = null;
            }

            //correct for reseting stepsScheduler item
            if (sequence.stepsScheduler != null)
            {
                // Whenever sequence.stepsScheduler is set, no sample is shown, whatever is
                // hovered.
                this.sample = null;
            }
            DoLoad(askedToRefreshAll);


            this.SetLocationRectangle();

            // Activates the first run whose startToRun is set. For example, with runs [not
            // started, started, started], the loop stops at index 1 and that panel becomes active;
            // if no run has started, the first panel is used.
            if (sample != null)
            {
                //activate the first SampleRun that has started to run
                SampleRun sampleRunActivated = null;
                for (int i = 0; i < sample.sampleRunList.Count; i++)
                {
                    SampleRun sampleRun = (SampleRun)sample.sampleRunList[i];
                    if (sampleRun.startToRun != null)
                    {
                        sampleRunActivated = sampleRun;
                        break;
                    }
                }

                if (sampleRunActivated != null)
                {
                    this.dm.ActivePanel = (DevExpress.XtraBars.Docking.DockPanel)dockPanel_SampleRuns[sample.sampleRunList.IndexOf(sampleRunActivated)];
                }
                else
                {
                    this.dm.ActivePanel = (DevExpress.XtraBars.Docking.DockPanel)dockPanel_SampleRuns[0];
                }
            }
        }



        /// <summary>
        /// sequence_UserControl must be assigned before this runs, because every shared reference
        /// is copied from it. The loaded flag makes later calls return at once.
        /// </summary>
        public void HoveredStep_Sample_UserControl_Load(object sender, System.EventArgs e)
        {
            if (loaded)
            {
                return;
            }

            // Registers this instance on sequence_UserControl, which holds the reference to it.
            this.sequence_UserControl.hoveredStep_Sample_UserControl = this;
            this.sequence = sequence_UserControl.sequence;
            this.stepList = sequence_UserControl.stepList;
            this.samplePlate = sequence_UserControl.samplePlate;
            this.mainForm = sequence_UserControl.mainForm;
            this.sequence_Form = sequence_UserControl.sequence_Form;

            this.dm = new DockManager();
            this.dm.Form = this;

            // DoLoad needs dm, so the DockManager must exist before this call.
            this.DoLoad(false);

            this.SetLocationRectangle();
            if (sample != null)
            {
                this.dm.ActivePanel = (DevExpress.XtraBars.Docking.DockPanel)dockPanel_SampleRuns[0];
            }

            // The two delegates stay null until the first Load has finished.
            activePanel_Delegate = new ActivePanel_Delegate(this.ActivePanel);
            updateDockPanelsText_Delegate = new UpdateDockPanelsText_Delegate(this.UpdateDockPanelsText);


            this.loaded = true;
        }


        /// <summary>
        /// Rebuilds the tab layout for the current sample. The panels are replaced only when the
        /// sample's run list differs from the controls already built; otherwise only the tab texts
        /// are refreshed. Each exit releases usingDoLoad and ends the DockManager's init once.
        /// </summary>
        public void DoLoad(bool askedToRefreshAll)
        {
            this.usingDoLoad.WaitOne();

            // Existing run controls and panels are disabled while the layout changes and enabled
            // again at the end.
            for (int i = 0; i < dockPanel_SampleRuns.Count; i++)
            {
                ((HoveredStep_SampleRun_UserControl)hoveredStep_SampleRun_UserControls[i]).Enabled = false;
                ((DevExpress.XtraBars.Docking.DockPanel)dockPanel_SampleRuns[i]).Enabled = false;
            }

            this.dm.BeginInit();

            //return true if all panels need to be totally updated
            bool needUpdatePanels = false;
            // A rebuild is needed when there is no sample, a full refresh is asked for, the counts
            // differ, or any run differs by reference at the same position. For example, controls
            // built for runs [r1, r2] against a sample now holding [r1, r3] differ at index 1, so
            // all panels are rebuilt.
            if (sample == null || askedToRefreshAll)
            {
                needUpdatePanels = true;
            }
            else if (hoveredStep_SampleRun_UserControls.Count == sample.sampleRunList.Count)
            {
                for (int i = 0; i < hoveredStep_SampleRun_UserControls.Count; i++)
                {
                    HoveredStep_SampleRun_UserControl iterator = (HoveredStep_SampleRun_UserControl)hoveredStep_SampleRun_UserControls[i];
                    if (iterator.sampleRun != sample.sampleRunList[i])
                    {
                        needUpdatePanels = true;
                        break;
                    }
                }
            }
            else
            {
                needUpdatePanels = true;
            }


            if (needUpdatePanels == true)
            {
                //removing the old panels
                for (int i = 0; i < this.hoveredStep_SampleRun_UserControls.Count; i++)
                {
                    HoveredStep_SampleRun_UserControl hoveredStep_SampleRun_UserControl = (HoveredStep_SampleRun_UserControl)hoveredStep_SampleRun_UserControls[i];
                    // Each old run's picture box is taken under its paint mutex, has
                    // notAskedToBeDisposed reset and is unsubscribed from DAQ updates, so this
                    // step does not interleave with its paint-related functions.
                    hoveredStep_SampleRun_UserControl.hoveredStep_SampleRun_PictureBox.tobeExclusivelyUsed_PaintRelatedFunctions.WaitOne();
                    hoveredStep_SampleRun_UserControl.hoveredStep_SampleRun_PictureBox.notAskedToBeDisposed.Reset();
                    hoveredStep_SampleRun_UserControl.hoveredStep_SampleRun_PictureBox.CheckToUnsubscribe_DaqUpdate_Delegate();
                    hoveredStep_SampleRun_UserControl.hoveredStep_SampleRun_PictureBox.tobeExclusivelyUsed_PaintRelatedFunctions.ReleaseMutex();

                }
                // Both parallel lists and the DockManager's panels are cleared together, so index
                // i keeps pointing at matching entries.
                this.dockPanel_SampleRuns.Clear();
                this.hoveredStep_SampleRun_UserControls.Clear();
                this.dm.Clear();


                // With no sample the layout stays empty. EndInit and ReleaseMutex must still run
                // here so that BeginInit and WaitOne stay balanced.
                if (sample == null)
                {
                    this.dm.EndInit();
                    this.usingDoLoad.ReleaseMutex();
                    return;
                }


                //master
                this.dockPanel_HoveredStep_SampleMain = this.dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Top);
                this.dockPanel_HoveredStep_SampleMain.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height);
                this.dockPanel_HoveredStep_SampleMain.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Bottom;
                this.dockPanel_HoveredStep_SampleMain.Options.ShowAutoHideButton = false;
                this.dockPanel_HoveredStep_SampleMain.Options.AllowFloating = false;
                this.dockPanel_HoveredStep_SampleMain.Options.ShowCloseButton = false;


                DevExpress.XtraBars.Docking.DockPanel dockPanel_SampleRun = null;
                for (int i = 0; i < sample.sampleRunList.Count; i++)
                {
                    dockPanel_SampleRun = this.dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Top);
                    dockPanel_SampleRun.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height);
                    dockPanel_SampleRun.Options.ShowAutoHideButton = false;
                    dockPanel_SampleRun.Options.AllowFloating = false;
                    dockPanel_SampleRun.Options.ShowCloseButton = false;

                    // Docking each run panel as a tab of the master panel creates a tab container,
                    // read below through the master's ParentPanel.
                    dockPanel_SampleRun.DockAsTab(this.dockPanel_HoveredStep_SampleMain);

                    // Tag holds the run the panel shows, in the same order as
                    // dockPanel_SampleRuns.
                    dockPanel_SampleRun.Tag = sample.sampleRunList[i];
                    this.dockPanel_SampleRuns.Add(dockPanel_SampleRun);

                }


                // The tab container is placed at the origin and sized to the client area, so the
                // tabs fill this control.
                this.dockPanel_HoveredStep_Sample_Tab = this.dockPanel_HoveredStep_SampleMain.ParentPanel;
                this.dockPanel_HoveredStep_Sample_Tab.Tabbed = true;
                this.dockPanel_HoveredStep_Sample_Tab.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Bottom;
                this.dockPanel_HoveredStep_Sample_Tab.Location = new System.Drawing.Point(0, 0);
                this.dockPanel_HoveredStep_Sample_Tab.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height);
                this.dockPanel_HoveredStep_Sample_Tab.Options.ShowAutoHideButton = false;
                this.dockPanel_HoveredStep_Sample_Tab.Options.AllowFloating = false;
                this.dockPanel_HoveredStep_Sample_Tab.Options.ShowMaximizeButton = false;
                this.dockPanel_HoveredStep_Sample_Tab.Options.ShowCloseButton = false;



                // Gets the same shared references plus the sample, and is resized through its
                // On_SizeChanged_DockPanel when the master panel's size changes.
                this.hoveredStep_SampleMain_UserControl = new HoveredStep_SampleMain_UserControl();
                this.hoveredStep_SampleMain_UserControl.Location = new System.Drawing.Point(0, 0);
                this.hoveredStep_SampleMain_UserControl.Size = new System.Drawing.Size(this.dockPanel_HoveredStep_SampleMain.ClientSize.Width, this.dockPanel_HoveredStep_SampleMain.ClientSize.Height);
                this.hoveredStep_SampleMain_UserControl.Name = "HoveredStep_SampleMain_UserControl";

                this.hoveredStep_SampleMain_UserControl.dockPanel = dockPanel_HoveredStep_SampleMain;
                this.hoveredStep_SampleMain_UserControl.sequence = this.sequence;
                this.hoveredStep_SampleMain_UserControl.stepList = this.stepList;
                this.hoveredStep_SampleMain_UserControl.samplePlate = this.samplePlate;
                this.hoveredStep_SampleMain_UserControl.mainForm = this.mainForm;
                this.hoveredStep_SampleMain_UserControl.sequence_Form = this.sequence_Form;
                this.hoveredStep_SampleMain_UserControl.sample = this.sample;
                this.hoveredStep_SampleMain_UserControl.sequence_UserControl = this.sequence_UserControl;

                this.dockPanel_HoveredStep_SampleMain.SizeChanged += new System.EventHandler(this.hoveredStep_SampleMain_UserControl.On_SizeChanged_DockPanel);

                this.dockPanel_HoveredStep_SampleMain.Controls.Add(this.hoveredStep_SampleMain_UserControl);



                for (int i = 0; i < sample.sampleRunList.Count; i++)
                {
                    dockPanel_SampleRun = (DevExpress.XtraBars.Docking.DockPanel)dockPanel_SampleRuns[i];

                    HoveredStep_SampleRun_UserControl hoveredStep_SampleRun_UserControl = new HoveredStep_SampleRun_UserControl();
                    this.hoveredStep_SampleRun_UserControls.Add(hoveredStep_SampleRun_UserControl);

                    hoveredStep_SampleRun_UserControl.Location = new System.Drawing.Point(0, 0);
                    hoveredStep_SampleRun_UserControl.Size = new System.Drawing.Size(dockPanel_SampleRun.ClientSize.Width, dockPanel_SampleRun.ClientSize.Height);
                    hoveredStep_SampleRun_UserControl.Name = "HoveredStep_SampleRun_UserControl";

                    hoveredStep_SampleRun_UserControl.dockPanel = dockPanel_SampleRun;
                    hoveredStep_SampleRun_UserControl.sequence = this.sequence;
                    hoveredStep_SampleRun_UserControl.stepList = this.stepList;
                    hoveredStep_SampleRun_UserControl.samplePlate = this.samplePlate;
                    hoveredStep_SampleRun_UserControl.sampleRun = (SampleRun)sample.sampleRunList[i];
                    hoveredStep_SampleRun_UserControl.mainForm = this.mainForm;
                    hoveredStep_SampleRun_UserControl.sequence_Form = this.sequence_Form;

                    hoveredStep_SampleRun_UserControl.sequence_UserControl = this.sequence_UserControl;

                    dockPanel_SampleRun.SizeChanged += new System.EventHandler(hoveredStep_SampleRun_UserControl.On_SizeChanged_DockPanel);
                    dockPanel_SampleRun.Controls.Add(hoveredStep_SampleRun_UserControl);

                    // Creates each run control and calls its load handler directly, right after it
                    // is added to its panel.
                    hoveredStep_SampleRun_UserControl.CreateControl();
                    hoveredStep_SampleRun_UserControl.HoveredStep_SampleRun_UserControl_Load(null, null);
                }


            }

            // Runs while usingDoLoad is still held; the owning thread re-enters the mutex here
            // without blocking.
            this.UpdateDockPanelsText();
            this.dm.EndInit();


            for (int i = 0; i < dockPanel_SampleRuns.Count; i++)
            {
                ((HoveredStep_SampleRun_UserControl)hoveredStep_SampleRun_UserControls[i]).Enabled = true;
                ((DevExpress.XtraBars.Docking.DockPanel)dockPanel_SampleRuns[i]).Enabled = true;
            }

            this.usingDoLoad.ReleaseMutex();
        }


        /// <summary>
        /// Sets the master tab's TabText to the sample name and its caption to the name plus the
        /// non-zero parts of RunTime. For example, 1 day, 0 hours, 5 minutes and 30 seconds gives
        /// name, "1"+Day(s), "5"+Minute(s), "30"+Second(s), joined by ", ", and the zero hours are
        /// left out. Run panels are matched to runs by index, so this relies on the list built by
        /// DoLoad.
        /// </summary>
        public void UpdateDockPanelsText()
        {
            this.usingDoLoad.WaitOne();

            if (sample == null)
            {
                this.usingDoLoad.ReleaseMutex();
                return;
            }

            string text = sample.Name;


            this.dockPanel_HoveredStep_SampleMain.TabText = text;

            TimeSpan tsRunTime = sample.RunTime;
            if (tsRunTime.Days > 0) text += ", " + sample.RunTime.Days + mainForm.phraseList["Day(s)"];
            tsRunTime = sample.RunTime;
            if (tsRunTime.Hours > 0) text += ", " + sample.RunTime.Hours + mainForm.phraseList["Hour(s)"];
            tsRunTime = sample.RunTime;
            if (tsRunTime.Minutes > 0) text += ", " + sample.RunTime.Minutes + mainForm.phraseList["Minute(s)"];
            tsRunTime = sample.RunTime;
            if (tsRunTime.Seconds > 0) text += ", " + sample.RunTime.Seconds + mainForm.phraseList["Second(s)"];

            this.dockPanel_HoveredStep_SampleMain.Text = text;



            DevExpress.XtraBars.Docking.DockPanel dockPanel_SampleRun = null;
            for (int i = 0; i < sample.sampleRunList.Count; i++)
            {
                dockPanel_SampleRun = (DevExpress.XtraBars.Docking.DockPanel)dockPanel_SampleRuns[i];

                SampleRun sampleRun = (SampleRun)sample.sampleRunList[i];
                // The run tab shows its 1-based index, such as "(3)" for the third run, and its
                // caption puts the "SampleRun" phrase before it.
                text = "(" + sampleRun.IndexInList_1_Based + ")";

                dockPanel_SampleRun.TabText = text;

                text = mainForm.phraseList["SampleRun"] + text;
                dockPanel_SampleRun.Text = text;
            }


            this.usingDoLoad.ReleaseMutex();
        }



        public void SetLocationRectangle()
        {
        }

        private void HoveredStep_Sample_UserControl_SizeChanged(object sender, System.EventArgs e)
        {
            // Only after DoLoad has built the tab container, which is then resized to the client
            // area with its options applied again.
            if (dockPanel_HoveredStep_Sample_Tab != null)
            {
                this.dockPanel_HoveredStep_Sample_Tab.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height);
                this.dockPanel_HoveredStep_Sample_Tab.Options.ShowAutoHideButton = false;
                this.dockPanel_HoveredStep_Sample_Tab.Options.AllowFloating = false;
                this.dockPanel_HoveredStep_Sample_Tab.Options.AllowDockFill = false;
                this.dockPanel_HoveredStep_Sample_Tab.Options.ShowMaximizeButton = false;
                this.dockPanel_HoveredStep_Sample_Tab.Options.ShowCloseButton = false;
            }
        }


        public delegate void ActivePanel_Delegate(SampleRun sampleRun);
        public ActivePanel_Delegate activePanel_Delegate = null;

        public delegate void UpdateDockPanelsText_Delegate();
        public UpdateDockPanelsText_Delegate updateDockPanelsText_Delegate = null;

        /// <summary>
        /// Switches to the tab of the given run, but only if that run belongs to the sample now
        /// shown and its IndexInList is below the panel count. For example, IndexInList 2 with
        /// three panels selects dockPanel_SampleRuns[2]. A panel that is disposing or already
        /// active is left alone.
        /// </summary>
        public void ActivePanel(SampleRun sampleRun)
        {
            this.usingDoLoad.WaitOne();


            if (sample != null && (Sample)sampleRun.Get_ParentObject("Sample") == sample)
            {
                if (sampleRun.IndexInList < dockPanel_SampleRuns.Count)
                {
                    DevExpress.XtraBars.Docking.DockPanel dockPanel = (DevExpress.XtraBars.Docking.DockPanel)dockPanel_SampleRuns[sampleRun.IndexInList];
                    if (dockPanel != null && !dockPanel.Disposing)
                    {
                        if (dockPanel != this.dm.ActivePanel)
                        {
                            this.dm.ActivePanel = (DevExpress.XtraBars.Docking.DockPanel)dockPanel_SampleRuns[sampleRun.IndexInList];
                        }
                    }
                }
            }


            this.usingDoLoad.ReleaseMutex();
        }

        /// <summary>
        /// On every paint, loads the ChromManager.jpg image from the Images folder under
        /// mainForm.systemDirectory and stretches it over the client rectangle.
        /// </summary>
        private void HoveredStep_Sample_UserControl_Paint(object sender, PaintEventArgs e)
        {
            //redraw background image of ChromManager
            Graphics graphics = e.Graphics;
            graphics.DrawImage(MainForm.Image_FromFile(mainForm.systemDirectory + "\\Images\\ChromManager.jpg"), this.ClientRectangle);
        }

    }
}
