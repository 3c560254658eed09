/*
 * Builds and lays out the docked workspace for one detector of a sample run: a curve panel on the
 * left and a tabbed group holding the peak table, peak filters, peak search and signal
 * conditioning panels. The shared objects (sequence, sample run, time program, detector data,
 * forms) are set from outside before the control loads, and the load handler hands the same
 * references to every child control it creates. Each child is resized through its panel's
 * SizeChanged event. A ManualResetEvent keeps resize handling off until every panel exists, and
 * closing any panel is cancelled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Threading;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

using DevExpress.XtraVerticalGrid;

using DevExpress.XtraBars.Docking;


namespace ChromManager
{
	/// <summary>
	/// User control whose own DockManager arranges five panels, each tagged with the same
	/// DetectorData; it sits inside a panel of the outer time program control.
	/// </summary>
	public class Detector_UserControl : System.Windows.Forms.UserControl
    {

        #region Variable Declaration

        /// <summary>
        /// Dock manager local to this control; it is created in the constructor but only attached
        /// to this control in the load handler.
        /// </summary>
        public DockManager dm;
        /// <summary>
        /// Outer control whose dock manager and top bar are read by the size handler and the load
        /// handler; it must be set before Load runs.
        /// </summary>
        public GUI_TimeProgram_UserControl gUI_TimeProgram_UserControl = null;

        /// <summary>
        /// Shared model objects copied into each child control during Load.
        /// </summary>
        public Sequence sequence = null;
        public SampleRun sampleRun = null;
        public GUI_TimeProgram gUI_TimeProgram = null;
        public DetectorData detectorData = null;

        public MainForm mainForm = null;
        public SampleRun_Form sampleRun_Form = null;

        /// <summary>
        /// Panel of the outer dock manager that hosts this control; used by the size handler and
        /// the active panel handler.
        /// </summary>
        public DockPanel dockPanel = null;
        public DockPanel dockPanel_DetectorCurve = null;
        public DockPanel dockPanel_DetectorPeak = null;
        public DockPanel dockPanel_PRCS = null;
        public DockPanel dockPanel_PeakSearch = null;
        public DockPanel dockPanel_DetectorCondition = null;

        /// <summary>
        /// Starts signaled, which makes the resize routine return at once; Load resets it only
        /// after all panels are docked, since the routine dereferences the curve panel.
        /// </summary>
        public ManualResetEvent isAdding_DockPanel = new ManualResetEvent(true);

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Height of the outer control's top bar, set in Load; it stays -1 before that, so the size
        /// handler would then add one pixel instead of subtracting.
        /// </summary>
        public int barHeight = -1;
        /// <summary>
        /// Guards Load so the panels and child controls are built only once even if the Load event
        /// fires again.
        /// </summary>
        public bool loaded = false;
        #endregion

        public Detector_UserControl()
		{
			// Hooks the Load and SizeChanged handlers below.
			InitializeComponent();

            // un UserControl ayant des DockPanels, 
            // il lui faut un DockManager (bar en haut) pour gérer les positions des différents DockPanels
            // pour recevoir les évènements ou ça se passe (genre on bouge un dockPanel)
            this.dm = new DockManager();

		}

        /// <summary>
        /// Standard designer dispose; only the designer container is disposed here, not the dock
        /// manager or child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Code généré par le Concepteur de composants
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            // 
            // Detector_UserControl
            // 
            this.AutoScroll = true;
            this.Name = "Detector_UserControl";
            this.Size = new System.Drawing.Size(568, 368);
            this.Load += new System.EventHandler(this.Detector_UserControl_Load);
            this.SizeChanged += new System.EventHandler(this.Detector_UserControl_SizeChanged);

        }
        #endregion

        /// <summary>
        /// Handler for the hosting panel's SizeChanged; it fits this control under the bar, e.g. a
        /// 600x400 client area with a 26 pixel bar gives 600x374.
        /// </summary>
        public void On_SizeChanged_DockPanel(object sender, EventArgs e)
        {
            // Ignores the event when the hosting panel no longer belongs to the outer dock
            // manager.
            if (!gUI_TimeProgram_UserControl.dm.Panels.Contains(dockPanel))
                return;

            this.Size = new System.Drawing.Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height - barHeight);
        }
        
        /// <summary>
		/// affichage de la fenetre
		/// </summary>
		private void Detector_UserControl_Load(object sender, EventArgs e)
        {
            // Second and later Load events leave the already built layout untouched.
            if (this.loaded)
                return;
            this.loaded = true;

			// Read here because the outer control must be laid out before its bar height is
			// meaningful for the size handler.
			this.barHeight = this.gUI_TimeProgram_UserControl.barDockControlTop.Size.Height;

			ProgressingForm progressingForm = new ProgressingForm();
			progressingForm.Show();

            // The sample is found as the run's parent object and only used for its name in the
            // progress caption.
            Sample sample = (Sample)sampleRun.Get_ParentObject("Sample");

			// Caption shows a 1-based detector number, so the detector at IndexInList 0 reads
			// "(1)".
			progressingForm.Text = this.mainForm.phraseList["Loading"] + " " + sample.Name + " " + this.mainForm.phraseList["Detector"] + "("  + (this.detectorData.IndexInList + 1) + ") ...";
			// Five steps, matching the five UpdateProgressingControls calls below; each step
			// precedes the creation of a child control.
			progressingForm.totalCount = 5;
			progressingForm.UpdateProgressingControls(1);

            // on associe la bar du dock à la fenetre du user_control
            this.dm.Form = this;

            // 
            // On rajoute le panel de la courbe
            //
            // constitué de DataCurve_UserControl
            this.dockPanel_DetectorCurve = this.dm.AddPanel(DockingStyle.Left);
            // All panels share the same setup: localized caption and tab text, no auto hide, no
            // floating and no close button, Tag set to the detector data and closing cancelled.
            this.dockPanel_DetectorCurve.Text = this.mainForm.phraseList["Detector Signal Curve"];
            this.dockPanel_DetectorCurve.TabText = this.mainForm.phraseList["Detector Curve"];
            // Integer math multiplies before dividing; with the designer height of 368 this gives
            // 368*3/5 = 220, and 368*2/5 = 147 for the lower panels.
            this.dockPanel_DetectorCurve.Size = new Size(this.ClientSize.Width, this.ClientSize.Height * 3/5);
            this.dockPanel_DetectorCurve.Options.ShowAutoHideButton = false;
            this.dockPanel_DetectorCurve.Options.AllowFloating = false;
            this.dockPanel_DetectorCurve.Options.ShowCloseButton = false;
            this.dockPanel_DetectorCurve.Tag = this.detectorData;
            this.dockPanel_DetectorCurve.ClosingPanel += new DevExpress.XtraBars.Docking.DockPanelCancelEventHandler(this.On_ClosingPanel);


            // 
            // Création du premier dockPanel dans le second panel
            //
            // constitué de PRCS (MA)
            this.dockPanel_PRCS = this.dm.AddPanel(DockingStyle.Top);
            // PRCS panel is docked against the curve panel, so the two share a parent container
            // that the resize routine later fills.
            this.dockPanel_PRCS.Text = this.mainForm.phraseList["Peak Integration and Recognition filters"];
            this.dockPanel_PRCS.TabText = this.mainForm.phraseList["Peak filters"];
            this.dockPanel_PRCS.Size = new Size(this.ClientSize.Width, this.ClientSize.Height * 2/5);
            this.dockPanel_PRCS.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Top;
            this.dockPanel_PRCS.Options.ShowAutoHideButton = false;
            this.dockPanel_PRCS.Options.AllowFloating = false;
            this.dockPanel_PRCS.Options.ShowCloseButton = false;
            this.dockPanel_PRCS.Tag = this.detectorData;
            this.dockPanel_PRCS.ClosingPanel += new DevExpress.XtraBars.Docking.DockPanelCancelEventHandler(this.On_ClosingPanel);

            // les panels suivants sont des tabs dans le même panel
            this.dockPanel_PRCS.DockTo(this.dockPanel_DetectorCurve);

            // constitué de DectorPeak_UserControl qui est le dataGrid affiche les propriétes des Detector_Peak
            this.dockPanel_DetectorPeak = this.dm.AddPanel(DockingStyle.Top);
            // Docked as tab index 0 of the PRCS panel, so the peak table is the first tab and the
            // PRCS tab follows it.
            this.dockPanel_DetectorPeak.Text = this.mainForm.phraseList["Recognized Detector Peak"];
            this.dockPanel_DetectorPeak.TabText = this.mainForm.phraseList["Detector Peak"];
            this.dockPanel_DetectorPeak.Size = new Size(this.ClientSize.Width, this.ClientSize.Height * 3/5);
            this.dockPanel_DetectorPeak.Options.ShowAutoHideButton = false;
            this.dockPanel_DetectorPeak.Options.AllowFloating = false;
            this.dockPanel_DetectorPeak.Options.ShowCloseButton = false;
            this.dockPanel_DetectorPeak.Tag = this.detectorData;
            this.dockPanel_DetectorPeak.ClosingPanel += new DevExpress.XtraBars.Docking.DockPanelCancelEventHandler(this.On_ClosingPanel);

            // pour le mettre en premier tab
            this.dockPanel_DetectorPeak.DockAsTab(this.dockPanel_PRCS, 0);
            
            // constitué de PeakSearch_UserControl
            this.dockPanel_PeakSearch = this.dm.AddPanel(DockingStyle.Top);
            this.dockPanel_PeakSearch.Text = this.mainForm.phraseList["Peak Search settings"];
            this.dockPanel_PeakSearch.TabText = this.mainForm.phraseList["Peak Search"];
            this.dockPanel_PeakSearch.Size = new Size(this.ClientSize.Width, this.ClientSize.Height * 2/5);
            this.dockPanel_PeakSearch.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Top;
            this.dockPanel_PeakSearch.Options.ShowAutoHideButton = false;
            this.dockPanel_PeakSearch.Options.AllowFloating = false;
            this.dockPanel_PeakSearch.Options.ShowCloseButton = false;
            this.dockPanel_PeakSearch.Tag = this.detectorData;
            this.dockPanel_PeakSearch.ClosingPanel += new DevExpress.XtraBars.Docking.DockPanelCancelEventHandler(this.On_ClosingPanel);
            // Placed at tab index 2 after the peak table and PRCS tabs.
            this.dockPanel_PeakSearch.DockAsTab(this.dockPanel_PRCS, 2);

            this.dockPanel_DetectorCondition = this.dm.AddPanel(DockingStyle.Top);
            this.dockPanel_DetectorCondition.Text = this.mainForm.phraseList["Detector Signal Conditionning"];
            this.dockPanel_DetectorCondition.TabText = this.mainForm.phraseList["Detector Condition"];
            this.dockPanel_DetectorCondition.Size = new Size(this.ClientSize.Width, this.ClientSize.Height * 2/5);
            this.dockPanel_DetectorCondition.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Left;
            this.dockPanel_DetectorCondition.Options.ShowAutoHideButton = false;
            this.dockPanel_DetectorCondition.Options.AllowFloating = false;
            this.dockPanel_DetectorCondition.Options.ShowCloseButton = false;
            this.dockPanel_DetectorCondition.Tag = this.detectorData;
            this.dockPanel_DetectorCondition.ClosingPanel += new DevExpress.XtraBars.Docking.DockPanelCancelEventHandler(this.On_ClosingPanel);
            // Tab index 3 makes signal conditioning the last tab.
            this.dockPanel_DetectorCondition.DockAsTab(this.dockPanel_PRCS, 3);
            // on re-formatte le conteneur lui-même
            this.dockPanel_DetectorCondition.ParentPanel.Options.ShowAutoHideButton = false;
            // ParentPanel is the tab container created by DockAsTab; its options are set so the
            // whole group can neither float, fill nor be closed or hidden.
            this.dockPanel_DetectorCondition.ParentPanel.Options.AllowFloating = false;
            this.dockPanel_DetectorCondition.ParentPanel.Options.AllowDockFill = false;
            this.dockPanel_DetectorCondition.ParentPanel.Options.ShowCloseButton = false;


            // Unsignaling the event enables the resize routine, which is then run once to fill the
            // control with the curve panel's container.
            this.isAdding_DockPanel.Reset();
            this.Do_Detector_UserControl_SizeChanged();
            // Applies the PRCS panel size to its tab container so the group keeps the 2/5 height
            // computed above.
            this.dockPanel_PRCS.ParentPanel.Size = new Size(this.dockPanel_PRCS.Size.Width, this.dockPanel_PRCS.Size.Height);

			// Step 2 creates the curve control filling the curve panel.
			progressingForm.UpdateProgressingControls(2);

			// Each child control below is built the same way: placed at the origin, sized to its
			// panel's client area, given the shared references, subscribed to its panel's
			// SizeChanged and added to the panel.
			DetectorCurve_UserControl detectorCurve_UserControl = new DetectorCurve_UserControl();

            detectorCurve_UserControl.Location = new Point(0, 0);
            detectorCurve_UserControl.Size = new Size(this.dockPanel_DetectorCurve.ClientSize.Width, this.dockPanel_DetectorCurve.ClientSize.Height);
            detectorCurve_UserControl.Name = "DetectorCurve_UserControl";

			detectorCurve_UserControl.gUI_TimeProgram_UserControl = this.gUI_TimeProgram_UserControl;
            detectorCurve_UserControl.dockPanel = this.dockPanel_DetectorCurve;
            detectorCurve_UserControl.sequence = this.sequence;
            detectorCurve_UserControl.sampleRun = this.sampleRun;
            detectorCurve_UserControl.sampleRun_Form = this.sampleRun_Form;
            detectorCurve_UserControl.mainForm = this.mainForm;
            detectorCurve_UserControl.gUI_TimeProgram = this.gUI_TimeProgram;
            detectorCurve_UserControl.detectorData = this.detectorData;

            // Subscribed before the control is added, so later panel resizes reach it.
            this.dockPanel_DetectorCurve.SizeChanged += new EventHandler(detectorCurve_UserControl.On_SizeChanged_DockPanel);
            this.dockPanel_DetectorCurve.Controls.Add(detectorCurve_UserControl);


			progressingForm.UpdateProgressingControls(3);

			PRCS_UserControl pRCS_UserControl = new PRCS_UserControl();

            pRCS_UserControl.Location = new Point(0, 0);
            pRCS_UserControl.Size = new Size(this.dockPanel_PRCS.ClientSize.Width, this.dockPanel_PRCS.ClientSize.Height);
            pRCS_UserControl.Name = "PRCS_UserControl";

			pRCS_UserControl.gUI_TimeProgram_UserControl = this.gUI_TimeProgram_UserControl;
            pRCS_UserControl.dockPanel = this.dockPanel_PRCS;
            pRCS_UserControl.sequence = this.sequence;
            pRCS_UserControl.sampleRun = this.sampleRun;
            pRCS_UserControl.gUI_TimeProgram = this.gUI_TimeProgram;
            pRCS_UserControl.detectorData = this.detectorData;
            pRCS_UserControl.sampleRun_Form = this.sampleRun_Form;
            pRCS_UserControl.mainForm = this.mainForm;

			this.dockPanel_PRCS.SizeChanged += new EventHandler(pRCS_UserControl.On_SizeChanged_DockPanel);
			this.dockPanel_PRCS.Controls.Add(pRCS_UserControl);


			progressingForm.UpdateProgressingControls(4);

			DetectorPeak_UserControl detectorPeak_UserControl = new DetectorPeak_UserControl();

			detectorPeak_UserControl.Location = new Point(0, 0);
            detectorPeak_UserControl.Size = new Size(this.dockPanel_DetectorPeak.ClientSize.Width, this.dockPanel_DetectorPeak.ClientSize.Height);
			detectorPeak_UserControl.Name = "DetectorPeak_UserControl";

            detectorPeak_UserControl.gUI_TimeProgram_UserControl = this.gUI_TimeProgram_UserControl;
            detectorPeak_UserControl.dockPanel = this.dockPanel_DetectorPeak;
			detectorPeak_UserControl.sequence = this.sequence;
			detectorPeak_UserControl.sampleRun = this.sampleRun;
            detectorPeak_UserControl.sampleRun_Form = this.sampleRun_Form;
            detectorPeak_UserControl.mainForm = this.mainForm;

            // The peak table gets the curve control directly so both views work on the same
            // detector display.
            detectorPeak_UserControl.detectorCurve_UserControl = detectorCurve_UserControl;

			detectorPeak_UserControl.gUI_TimeProgram = this.gUI_TimeProgram;
			detectorPeak_UserControl.detectorData = this.detectorData;

            this.dockPanel_DetectorPeak.SizeChanged += new EventHandler(detectorPeak_UserControl.On_SizeChanged_DockPanel);
            this.dockPanel_DetectorPeak.Controls.Add(detectorPeak_UserControl);
            // Forces handle creation and calls the load routine now with null sender and
            // arguments, so that routine must not depend on them.
            detectorPeak_UserControl.CreateControl();
            detectorPeak_UserControl.DetectorPeak_UserControl_Load(null, null);
            

			PeakSearch_UserControl peakSearch_UserControl = new PeakSearch_UserControl();

            peakSearch_UserControl.Location = new Point(0, 0);
            peakSearch_UserControl.Size = new Size(this.dockPanel_PeakSearch.ClientSize.Width, this.dockPanel_PeakSearch.ClientSize.Height);
            peakSearch_UserControl.Name = "PeakSearch_UserControl";

			peakSearch_UserControl.gUI_TimeProgram_UserControl = this.gUI_TimeProgram_UserControl;
            peakSearch_UserControl.dockPanel = this.dockPanel_PeakSearch;
            peakSearch_UserControl.sequence = this.sequence;
            peakSearch_UserControl.sampleRun = this.sampleRun;
            peakSearch_UserControl.gUI_TimeProgram = this.gUI_TimeProgram;
            peakSearch_UserControl.detectorData = this.detectorData;
            peakSearch_UserControl.sampleRun_Form = this.sampleRun_Form;
            peakSearch_UserControl.mainForm = this.mainForm;
            
            // Stored on the detector data so other code holding that object can reach the search
            // panel's control.
            detectorData.peakSearch_UserControl = peakSearch_UserControl;

            this.dockPanel_PeakSearch.SizeChanged += new EventHandler(peakSearch_UserControl.On_SizeChanged_DockPanel);
            this.dockPanel_PeakSearch.Controls.Add(peakSearch_UserControl);

			// Step 5 is the last progress update; the peak search and conditioning controls are
			// both built after step 4.
			progressingForm.UpdateProgressingControls(5);

			DetectorCondition_UserControl detectorCondition_UserControl = new DetectorCondition_UserControl();

            detectorCondition_UserControl.Location = new Point(0, 0);
            detectorCondition_UserControl.Size = new Size(this.dockPanel_DetectorCondition.ClientSize.Width, this.dockPanel_DetectorCondition.ClientSize.Height);
            detectorCondition_UserControl.Name = "DetectorCondition_UserControl";

			detectorCondition_UserControl.gUI_TimeProgram_UserControl = this.gUI_TimeProgram_UserControl;
            detectorCondition_UserControl.dockPanel = this.dockPanel_DetectorCondition;
            detectorCondition_UserControl.sequence = this.sequence;
            detectorCondition_UserControl.sampleRun = this.sampleRun;
            detectorCondition_UserControl.gUI_TimeProgram = this.gUI_TimeProgram;
            detectorCondition_UserControl.detectorData = this.detectorData;
            detectorCondition_UserControl.sampleRun_Form = this.sampleRun_Form;
            detectorCondition_UserControl.mainForm = this.mainForm;
            
            // Like the peak search control, the conditioning control is reachable from the
            // detector data.
            detectorData.detectorCondition_UserControl = detectorCondition_UserControl;

            this.dockPanel_DetectorCondition.SizeChanged += new EventHandler(detectorCondition_UserControl.On_SizeChanged_DockPanel);
            this.dockPanel_DetectorCondition.Controls.Add(detectorCondition_UserControl);


            // on fait en sortie la peak_dock actif pour permettre les focus
            this.dm.ActivePanel = this.dockPanel_DetectorPeak;
            // The peak table is activated first, then the curve, so the curve panel ends up
            // active.
            this.dm.ActivePanel = this.dockPanel_DetectorCurve;

			// Closes the progress window once everything is built.
			progressingForm.Dispose();

			return;
		}

        /// <summary>
        /// Designer-wired handler that defers to the routine below.
        /// </summary>
        private void Detector_UserControl_SizeChanged(object sender, EventArgs e) {
            this.Do_Detector_UserControl_SizeChanged();
        }

        private void Do_Detector_UserControl_SizeChanged() {
            // Zero timeout makes this a non-blocking test: while the event is still signaled
            // (before Load finishes docking) the call returns without touching the panels.
            if (this.isAdding_DockPanel.WaitOne(0, true))
                return;

            // Sizes the curve panel's parent container, which holds both the curve and the tab
            // group, to this control's client area at its top left corner.
            this.dockPanel_DetectorCurve.ParentPanel.Size = new Size(this.ClientSize.Width, this.ClientSize.Height);
            this.dockPanel_DetectorCurve.ParentPanel.Location = new Point(0, 0);
        }


        /// <summary>
        /// Attached to all five panels, so none of them can be closed.
        /// </summary>
        public void On_ClosingPanel(object sender, DockPanelCancelEventArgs e) {
            // empêche les DockPanels de disparaitre avec un click sur la petite croix
            e.Cancel = true;
        }

        /// <summary>
        /// activate le dock panel de obj
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool ActivatePanel(object obj) {
            // Returns on the first panel whose Tag is the same object reference; since all five
            // panels carry the detector data, passing it activates the first of them in Panels
            // order. Returns false when no panel matches.
            for (int i = 0; i < this.dm.Panels.Count; i++) {
                if (this.dm.Panels[i].Tag == obj) {
                    this.dm.ActivePanel = this.dm.Panels[i];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Parent container of the first panel tagged with a DetectorData and having a parent; null
        /// when none qualifies.
        /// </summary>
        public DockPanel Tab_Container {
            get {
                for (int i = 0; i < this.dm.Panels.Count; i++) {
                    // Matches by type name string, so a Tag of a derived type with another name is
                    // skipped.
                    if (this.dm.Panels[i].Tag != null && this.dm.Panels[i].Tag.GetType().Name == "DetectorData" &&
                        this.dm.Panels[i].ParentPanel != null) {
                        return this.dm.Panels[i].ParentPanel;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Handler for the outer dock manager's active panel change; it reacts only when the panel
        /// hosting this control becomes active.
        /// </summary>
        public void dm_ActivePanelChanged_GUI_TimeProgram_UserControl(object sender, ActivePanelChangedEventArgs e) {
            if (e.Panel == this.dockPanel) {
                //on fait autant de réaffichages que de raffinements existants
                this.detectorData.displayedCurveList.SetAll_haveToFillGraphPathOfPeaks();

                //si le dockPanel devient visible, on redessine la courbe du detecteur actif
                if (this.sampleRun.sampleRun_Form_Load.WaitOne(0, true)
                    && this.detectorData.detectorCurve_UserControl != null
                    && !this.detectorData.detectorCurve_UserControl.Disposing) {
                    // Redraws only once the sample run form has signaled its load event (tested
                    // without waiting) and while the curve control exists and is not being
                    // disposed.
                    this.detectorData.detectorCurve_UserControl.Refresh();
                }
            }
        }
    }
}
