/*
 * Builds, on its first Load, a DockManager inside the control with three panels for noise levels,
 * size filters and time filters. The three panels are merged into one tab container with the tabs
 * on the left. Each panel holds a child control that receives the same context references this
 * control was given, so the host must set mainForm, detectorData and the other public fields
 * before the control loads. Resizing passes downward in two steps: this control's SizeChanged
 * resizes the tab container, and each panel's SizeChanged calls its child's
 * On_SizeChanged_DockPanel. When a child raises its own Load, a handler here stores that child in
 * detectorData.
 */
namespace ChromManager
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;
	using DevExpress.XtraBars.Docking ;

	/// <summary>
	/// The "Peak filters" tab of Detector_UserControl: hosts the noise levels, peak size filters and
	/// peak time filters of detectorData.pRCS as tabs of its own DockManager.
	/// </summary>
	public class PRCS_UserControl:UserControl
	{
		/// <summary>
		/// Set by the first Load, so any later call returns before a second set of panels and
		/// children is built.
		/// </summary>
		public bool loaded = false;

		/// <summary>
		/// Created in Load and hosted by this control; it is null until then.
		/// </summary>
		public DockManager dm;
		public GUI_TimeProgram_UserControl gUI_TimeProgram_UserControl = null;
		public Sequence sequence = null ;
		public SampleRun sampleRun = null ;
		public GUI_TimeProgram gUI_TimeProgram = null ;
		public DetectorData detectorData = null ;
		public MainForm mainForm = null ;
		public SampleRun_Form sampleRun_Form = null ;

		/// <summary>
		/// Assigned by the host and never set here; On_SizeChanged_DockPanel reads its client size,
		/// so it must be set before that handler can run.
		/// </summary>
		public DockPanel dockPanel = null ;
		public DockPanel dockPanel_NoiseLevels = null ;
		public DockPanel dockPanel_PeakSizeFilters = null ;
		public DockPanel dockPanel_PeakTimeFilters = null ;
		/// <summary>
		/// The container DevExpress makes when the panels are docked as tabs; Load takes it from
		/// ParentPanel, and it stays null until then.
		/// </summary>
		public DockPanel dockPanel_PRCS_UserControl_Tab = null ;

		public NoiseLevels_PRCS_UserControl noiseLevels_PRCS_UserControl = null;
		public PeakSizeFilters_PRCS_UserControl peakSizeFilters_PRCS_UserControl = null;
		public PeakTimeFilters_PRCS_UserControl peakTimeFilters_PRCS_UserControl = null;

		private System.ComponentModel.Container components = null;

		public PRCS_UserControl()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			// 
			// PRCS_UserControl
			// 
			this.Name = "PRCS_UserControl";
			this.Size = new Size( 824, 208 );
			this.Load += new System.EventHandler(this.PRCS_UserControl_Load);
			this.SizeChanged += new System.EventHandler(this.PRCS_UserControl_SizeChanged);
		}
		#endregion

		/// <summary>
		/// Makes this control fill dockPanel's client area. Setting Size raises SizeChanged, so the
		/// tab container follows through PRCS_UserControl_SizeChanged.
		/// </summary>
		public void On_SizeChanged_DockPanel(object sender, EventArgs e)
		{
			this.Size = new System.Drawing.Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
		}

		private void PRCS_UserControl_Load(object sender, System.EventArgs e)
		{
			if (loaded) return;
			loaded = true;

			// This DockManager is hosted by the control itself; the three panels become tabs of one
			// container that fills it.
			dm = new DockManager();
			dm.Form = this;

			// Captions come from mainForm.phraseList, so a null mainForm at Load ends with a
			// NullReferenceException here.
			dockPanel_NoiseLevels = AddPanel(mainForm.phraseList["Noise Levels"]);
			dockPanel_PeakSizeFilters = AddPanel(mainForm.phraseList["Size Filters"]);
			// Docking the second panel as a tab of the first puts both into a new tab container;
			// the third panel joins the same container by docking to the first again.
			dockPanel_PeakSizeFilters.DockAsTab(dockPanel_NoiseLevels);
			dockPanel_PeakTimeFilters = AddPanel(mainForm.phraseList["Time Filters"]);
			dockPanel_PeakTimeFilters.DockAsTab(dockPanel_NoiseLevels);

			// All three panels share this ParentPanel; taking it after the last DockAsTab ensures
			// the time filters panel is already inside it.
			dockPanel_PRCS_UserControl_Tab = dockPanel_PeakTimeFilters.ParentPanel;
			dockPanel_PRCS_UserControl_Tab.Tabbed = true;
			dockPanel_PRCS_UserControl_Tab.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Left;
			dockPanel_PRCS_UserControl_Tab.Location = new System.Drawing.Point(0, 0);
			dockPanel_PRCS_UserControl_Tab.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height);
			// Gets the same options as each panel, so the container itself can't be auto-hidden,
			// floated or closed either.
			dockPanel_PRCS_UserControl_Tab.Options.ShowAutoHideButton = false ;
			dockPanel_PRCS_UserControl_Tab.Options.AllowFloating = false ;
			dockPanel_PRCS_UserControl_Tab.Options.ShowCloseButton = false ;

			// Each child gets its fields before it is added, because its Load reads detectorData,
			// mainForm and sampleRun. detectorData keeps it once it has loaded, so that the
			// delegates its Load creates exist for Sequence and GUI_TimeProgram.
			noiseLevels_PRCS_UserControl = new NoiseLevels_PRCS_UserControl();
			noiseLevels_PRCS_UserControl.gUI_TimeProgram_UserControl = gUI_TimeProgram_UserControl;
			noiseLevels_PRCS_UserControl.sequence = sequence;
			noiseLevels_PRCS_UserControl.sampleRun = sampleRun;
			noiseLevels_PRCS_UserControl.gUI_TimeProgram = gUI_TimeProgram;
			noiseLevels_PRCS_UserControl.detectorData = detectorData;
			noiseLevels_PRCS_UserControl.mainForm = mainForm;
			noiseLevels_PRCS_UserControl.sampleRun_Form = sampleRun_Form;
			// The panel whose client size the child's On_SizeChanged_DockPanel reads; it must
			// match the panel passed to AddChild below.
			noiseLevels_PRCS_UserControl.dockPanel = dockPanel_NoiseLevels;
			// Subscribed before AddChild, because adding the child to a panel that already has a
			// handle can raise the child's Load at once.
			noiseLevels_PRCS_UserControl.Load += new EventHandler(this.On_Load_NoiseLevels_PRCS_UserControl);
			AddChild(dockPanel_NoiseLevels, noiseLevels_PRCS_UserControl, new EventHandler(noiseLevels_PRCS_UserControl.On_SizeChanged_DockPanel));

			peakSizeFilters_PRCS_UserControl = new PeakSizeFilters_PRCS_UserControl();
			peakSizeFilters_PRCS_UserControl.gUI_TimeProgram_UserControl = gUI_TimeProgram_UserControl;
			peakSizeFilters_PRCS_UserControl.sequence = sequence;
			peakSizeFilters_PRCS_UserControl.sampleRun = sampleRun;
			peakSizeFilters_PRCS_UserControl.gUI_TimeProgram = gUI_TimeProgram;
			peakSizeFilters_PRCS_UserControl.detectorData = detectorData;
			peakSizeFilters_PRCS_UserControl.mainForm = mainForm;
			peakSizeFilters_PRCS_UserControl.sampleRun_Form = sampleRun_Form;
			peakSizeFilters_PRCS_UserControl.dockPanel = dockPanel_PeakSizeFilters;
			peakSizeFilters_PRCS_UserControl.Load += new EventHandler(this.On_Load_PeakSizeFilters_PRCS_UserControl);
			AddChild(dockPanel_PeakSizeFilters, peakSizeFilters_PRCS_UserControl, new EventHandler(peakSizeFilters_PRCS_UserControl.On_SizeChanged_DockPanel));

			peakTimeFilters_PRCS_UserControl = new PeakTimeFilters_PRCS_UserControl();
			peakTimeFilters_PRCS_UserControl.gUI_TimeProgram_UserControl = gUI_TimeProgram_UserControl;
			peakTimeFilters_PRCS_UserControl.sequence = sequence;
			peakTimeFilters_PRCS_UserControl.sampleRun = sampleRun;
			peakTimeFilters_PRCS_UserControl.gUI_TimeProgram = gUI_TimeProgram;
			peakTimeFilters_PRCS_UserControl.detectorData = detectorData;
			peakTimeFilters_PRCS_UserControl.mainForm = mainForm;
			peakTimeFilters_PRCS_UserControl.sampleRun_Form = sampleRun_Form;
			peakTimeFilters_PRCS_UserControl.dockPanel = dockPanel_PeakTimeFilters;
			peakTimeFilters_PRCS_UserControl.Load += new EventHandler(this.On_Load_PeakTimeFilters_PRCS_UserControl);
			AddChild(dockPanel_PeakTimeFilters, peakTimeFilters_PRCS_UserControl, new EventHandler(peakTimeFilters_PRCS_UserControl.On_SizeChanged_DockPanel));

			// Opens with the Noise Levels tab in front.
			dm.ActivePanel = dockPanel_NoiseLevels;
		}

		/// <summary>
		/// Creates a panel docked at the top, sized to this control's whole client area, with text
		/// as both its title and its tab caption. Hiding, floating and closing are turned off, and
		/// Tag holds detectorData.
		/// </summary>
		private DockPanel AddPanel(string text)
		{
			DockPanel panel = dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Top);
			panel.Text = text;
			panel.TabText = text;
			panel.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height);
			panel.Options.ShowAutoHideButton = false;
			panel.Options.AllowFloating = false;
			panel.Options.ShowCloseButton = false;
			panel.Tag = detectorData;
			return panel;
		}

		/// <summary>
		/// Puts child at the panel's top-left with the panel's current client size, then subscribes
		/// on_SizeChanged_DockPanel to the panel. Later resizes of the panel reach the child only
		/// through that handler.
		/// </summary>
		private void AddChild(DockPanel panel, UserControl child, EventHandler on_SizeChanged_DockPanel)
		{
			child.Location = new System.Drawing.Point(0, 0);
			child.Size = new System.Drawing.Size(panel.ClientSize.Width, panel.ClientSize.Height);
			panel.SizeChanged += on_SizeChanged_DockPanel;
			panel.Controls.Add(child);
		}

		/// <summary>
		/// Each of these three handlers stores its loaded child in detectorData; until that child
		/// loads, detectorData's field keeps whatever it held before.
		/// </summary>
		private void On_Load_NoiseLevels_PRCS_UserControl(object sender, EventArgs e)
		{
			detectorData.noiseLevels_PRCS_UserControl = noiseLevels_PRCS_UserControl;
		}
		private void On_Load_PeakSizeFilters_PRCS_UserControl(object sender, EventArgs e)
		{
			detectorData.peakSizeFilters_PRCS_UserControl = peakSizeFilters_PRCS_UserControl;
		}
		private void On_Load_PeakTimeFilters_PRCS_UserControl(object sender, EventArgs e)
		{
			detectorData.peakTimeFilters_PRCS_UserControl = peakTimeFilters_PRCS_UserControl;
		}

		private void PRCS_UserControl_SizeChanged(object sender, EventArgs e)
		{
			// SizeChanged can fire before Load has created the tab container.
			if (dockPanel_PRCS_UserControl_Tab != null)
			{
				dockPanel_PRCS_UserControl_Tab.Location = new System.Drawing.Point(0, 0);
				dockPanel_PRCS_UserControl_Tab.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height);
			}
		}
	}
}
