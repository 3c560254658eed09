/*
 * Shows one calibration-curve panel for each external standard component of the current sequence,
 * tabbed together in a DevExpress dock manager, under a toolbar for choosing area or height data
 * and the displayed detector channel. Load copies shared objects from sequence_UserControl, sets
 * up the area/height combo and the dock manager, then builds the panels through DoLoad.
 * UpdateControls binds the selected step's sample and calculations, then rebuilds. Every rebuild
 * clears and recreates all panels and DetectorCurve_UserControl instances, and the loaded flag
 * keeps the setup in Load from running twice.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors; 
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraBars.Docking; 


namespace ChromManager 
{
	public class CaliCurves_UserControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Created in Load before the first DoLoad. DoLoad calls Clear on it, so it must exist
		/// before any rebuild.
		/// </summary>
		public DevExpress.XtraBars.Docking.DockManager dm;

		private DevExpress.XtraBars.BarManager barManager1;
		public DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraBars.BarEditItem barEditItem_ByArea_ByHeight;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
		/// <summary>
		/// Load replaces this with a new combo holding the two phrases for ByArea and ByHeight, and
		/// makes it the edit of barEditItem_ByArea_ByHeight in place of the designer's combo.
		/// </summary>
		public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_ByArea_ByHeight; 
		private DevExpress.XtraBars.BarStaticItem barStaticItem_DisplayedChannel;
		private DevExpress.XtraBars.BarEditItem barEditItem_DisplayedChannel; 
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
		/// <summary>
		/// Recreated on every channel refresh, with one entry "1".."n" for each used detector.
		/// </summary>
		public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_DisplayedChannel; 

		/// <summary>
		/// Copied from sequence_UserControl in Load, so sequence_UserControl must be assigned
		/// before this control loads.
		/// </summary>
		public Sequence sequence = null;
		public StepList stepList = null;
		public SamplePlate samplePlate = null;
		public Standards standards = null;
		public MainForm mainForm = null;

		public Sequence_Form sequence_Form = null;
		public Standards_UserControl standards_UserControl = null;
		public Sequence_UserControl sequence_UserControl = null;
		/// <summary>
		/// The hosting dock panel. UpdateControls writes its caption and On_SizeChanged_DockPanel
		/// reads its client size, so it must be set before either runs.
		/// </summary>
		public DockPanel dockPanel = null;

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Starts as ByArea and is shown as the combo's initial value in Load.
		/// </summary>
		public CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight byArea_ByHeight = CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea;
		public DoLoad_Delegate doLoad_Delegate = null;
		/// <summary>
		/// Set only at the very end of Load. Until then the area/height handler does not call
		/// DoLoad.
		/// </summary>
		public bool loaded = false; 

		/// <summary>
		/// Set by UpdateControls only for an existing Sample step, otherwise null. While it is null
		/// the channel toolbar items are hidden.
		/// </summary>
		public Sample sample = null;
		public Calculations calculations = null;
		
		/// <summary>
		/// Zero-based, while the toolbar shows it plus one: choosing "2" stores 1.
		/// </summary>
		public int displayedChannel = 0;
		DockPanel dockPanel_DetectorCurve_0 = null;  //the largest dockpanel which is "parent panel" of all others
		/// <summary>
		/// Indexed in parallel with stdComponetList. Internal components get a hidden placeholder
		/// panel, so index i in DoLoad's second loop finds the panel of component i.
		/// </summary>
		public ArrayList dockPanel_DetectorCurves = new ArrayList();  //save all dockpanels of std curves 
		/// <summary>
		/// Holds one control per external component, in list order. With GPC usage it holds only
		/// the first.
		/// </summary>
		public ArrayList detectorCurve_UserControls = new ArrayList();
		public DockPanel dockPanel_DetectorCurvesMain_Tab = null;   //the parent Dockpanel of all other  DockPanel_DetectorCurve . It contains all DockPanel_DetectorCurve as its tab
        
		public CaliCurves_UserControl()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		} 
		#region Component Designer generated code
		private void InitializeComponent()
		{ 
			this.barManager1 = new DevExpress.XtraBars.BarManager();
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.barEditItem_ByArea_ByHeight = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.barStaticItem_DisplayedChannel = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem_DisplayedChannel = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			this.SuspendLayout();
			// 
			// barManager1
			// 
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
																			 this.bar1});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
																				  this.barEditItem_ByArea_ByHeight,
																				  this.barStaticItem_DisplayedChannel,
																				  this.barEditItem_DisplayedChannel});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 4;
			this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
																												 this.repositoryItemTextEdit1,
																												 this.repositoryItemComboBox1,
																												 this.repositoryItemComboBox2});
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																							  new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.barEditItem_ByArea_ByHeight, "", false, true, true, 130),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_DisplayedChannel),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_DisplayedChannel)});
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "Custom 1";
			// 
			// barEditItem_ByArea_ByHeight
			// 
			this.barEditItem_ByArea_ByHeight.Caption = "barEditItem1";
			this.barEditItem_ByArea_ByHeight.Edit = this.repositoryItemComboBox1;
			this.barEditItem_ByArea_ByHeight.Id = 1;
			this.barEditItem_ByArea_ByHeight.Name = "barEditItem_ByArea_ByHeight";
			this.barEditItem_ByArea_ByHeight.EditValueChanged += new System.EventHandler(this.barEditItem_ByArea_ByHeight_EditValueChanged);
			// 
			// repositoryItemComboBox1
			// 
			this.repositoryItemComboBox1.AutoHeight = false;
			this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												 new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			// 
			// barStaticItem_DisplayedChannel
			// 
			this.barStaticItem_DisplayedChannel.Caption = "Displayed Channel";
			this.barStaticItem_DisplayedChannel.Id = 2;
			this.barStaticItem_DisplayedChannel.Name = "barStaticItem_DisplayedChannel";
			this.barStaticItem_DisplayedChannel.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barEditItem_DisplayedChannel
			// 
			this.barEditItem_DisplayedChannel.Caption = "barEditItem1";
			this.barEditItem_DisplayedChannel.Edit = this.repositoryItemComboBox2;
			this.barEditItem_DisplayedChannel.Id = 3;
			this.barEditItem_DisplayedChannel.Name = "barEditItem_DisplayedChannel";
			this.barEditItem_DisplayedChannel.EditValueChanged += new System.EventHandler(this.barEditItem_DisplayedChannel_EditValueChanged);
			// 
			// repositoryItemComboBox2
			// 
			this.repositoryItemComboBox2.AutoHeight = false;
			this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												 new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
			// 
			// repositoryItemTextEdit1
			// 
			this.repositoryItemTextEdit1.AutoHeight = false;
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// CaliCurves_UserControl
			// 
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop); 
			this.Name = "CaliCurves_UserControl";
			this.Size = new System.Drawing.Size(528, 240);
			this.Load += new System.EventHandler(this.CaliCurves_UserControl_Load);
			this.SizeChanged += new System.EventHandler(this.CaliCurves_UserControl_SizeChanged);
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Makes this control fill the client area of dockPanel whenever that panel is resized.
		/// </summary>
		public void On_SizeChanged_DockPanel(Object sender, System.EventArgs e)
		{
			this.Size = new System.Drawing.Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
		} 
		private void CaliCurves_UserControl_Load(object sender, System.EventArgs e)
		{
			// Repeated Load events return here, so the references and combos are not rebuilt.
			if ( loaded ) return;
			
			this.sequence = this.sequence_UserControl.sequence;
			this.stepList = this.sequence_UserControl.stepList;
			this.samplePlate = this.sequence_UserControl.samplePlate;
			this.mainForm = this.sequence_UserControl.mainForm;
			
			this.sequence_Form = this.sequence_UserControl.sequence_Form;
			
			//Displayed by Area versus height
			this.repositoryItemComboBox_ByArea_ByHeight = new RepositoryItemComboBox();
			this.repositoryItemComboBox_ByArea_ByHeight.Items.Clear();
			this.repositoryItemComboBox_ByArea_ByHeight.Items.Add (this.mainForm.phraseList.GetPhrase_CaliCurve_DetectorData_enum_Update_caliCurveData_ByArea_ByHeight(CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea));
			this.repositoryItemComboBox_ByArea_ByHeight.Items.Add (this.mainForm.phraseList.GetPhrase_CaliCurve_DetectorData_enum_Update_caliCurveData_ByArea_ByHeight(CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByHeight));
			this.barEditItem_ByArea_ByHeight.Edit = this.repositoryItemComboBox_ByArea_ByHeight;
			// Any EditValueChanged raised by this assignment finds loaded still false, so DoLoad
			// is not reached before dm exists.
			this.barEditItem_ByArea_ByHeight.EditValue = this.mainForm.phraseList.GetPhrase_CaliCurve_DetectorData_enum_Update_caliCurveData_ByArea_ByHeight(byArea_ByHeight);
			// GPC curves get no area/height choice, so the selector is hidden.
			if ( this.sequence.standards.usage == Standards.enum_Usage.GPC ) this.barEditItem_ByArea_ByHeight.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			
			// Must come before DoLoad, which clears and adds panels through dm.
			this.dm = new DevExpress.XtraBars.Docking.DockManager();
			this.dm.Form = this; 
			
			UpdatePhrases();
			DoLoad();   //load detector curves
			this.Update_repositoryItemComboBox_DisplayedChannel();
			// Set only after the first DoLoad, and left in place on later loads.
			this.doLoad_Delegate = new DoLoad_Delegate (this.DoLoad);
			this.loaded = true;
		}
		public void UpdatePhrases()
		{
			this.barStaticItem_DisplayedChannel.Caption = this.mainForm.phraseList["Displayed Channel"];
			this.barStaticItem_DisplayedChannel.UseOwnFont = true;
			this.barStaticItem_DisplayedChannel.OwnFont = (Font)this.mainForm.UsedFont;
		}
		public void UpdateControls(Step step) 
		{
			// Lets the previously bound calculations release their large arrays before a different
			// step is bound.
			if (this.calculations!=null) this.calculations.CheckToReleaseLargeArrayForIdle();
			if ( step != null && step.function == Step.enum_SupportedFunctions.Sample  && step.Exist )
			{
				this.sample = (Sample)step;
				this.sample.CheckToCreateDefaultMembers(); //for backward compitiable
				this.calculations = this.sample.calculations;
				// The sequence name is passed so the calculations can be restored from idle for
				// this sequence.
				this.calculations.CheckToDeSerializeFromIdle(sequence.Name);
			}
			else
			{
				this.sample = null;
				this.calculations = null;
			} 
			DoLoad();
			this.Update_repositoryItemComboBox_DisplayedChannel();
			this.dockPanel.Text = mainForm.phraseList["Cali Curve"];
			// Caption becomes "Cali Curve: <step name>" when a step is given, or just the phrase
			// when the step is null.
			if ( step != null  ) this.dockPanel.Text = this.dockPanel.Text +": "+step.Name;
			
		}
		public void Update_repositoryItemComboBox_DisplayedChannel()
		{
			// Without sample calculations there is no channel to choose, so both toolbar items are
			// hidden.
			if ( this.sample == null || this.sample.calculations == null )
			{
				this.barStaticItem_DisplayedChannel.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
				this.barEditItem_DisplayedChannel.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
				return;
			}
			this.barStaticItem_DisplayedChannel.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
			this.barEditItem_DisplayedChannel.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
			// Each refresh resets to the first channel. EditValue is then set to the one-based
			// value 1.
			this.displayedChannel = 0;
			this.repositoryItemComboBox_DisplayedChannel = new RepositoryItemComboBox();
 			
			// Three used detectors give items "1", "2" and "3".
			for ( int i = 0 ; i < this.sequence.usedDetectorList.Count; i++)
			{
				this.repositoryItemComboBox_DisplayedChannel.Items.Add ( (i+1).ToString() );
			}
			this.repositoryItemComboBox_DisplayedChannel.AutoHeight = false;
			this.repositoryItemComboBox_DisplayedChannel.Name = "repositoryItemComboBox_DisplayedChannel";
			this.barEditItem_DisplayedChannel.Edit = this.repositoryItemComboBox_DisplayedChannel;
			this.barEditItem_DisplayedChannel.EditValue = this.displayedChannel+1;
		}
		private void barEditItem_DisplayedChannel_EditValueChanged(object sender, System.EventArgs e)
		{
			// EditValue may be the int set in code or the string picked by the user, and
			// Convert.ToInt32 accepts both: "3" gives channel 2.
			this.displayedChannel = Convert.ToInt32 (this.barEditItem_DisplayedChannel.EditValue)-1;
			DoLoad();
		}
		public void DoLoad()
		{
			// When the sequence disables control updates, the existing panels are left untouched.
			if ( ! sequence.enabled_UpdateControls_StdLevelList_Form ) return;
			
			//Remove all caliCurves if exsisting
			this.dockPanel_DetectorCurves.Clear();
			this.detectorCurve_UserControls.Clear();
 			this.dm.Clear();
			if ( sequence.standards.stdComponetList.Count == 0 ) return;
			// GPC curves are built only when the standards' concentrations are ordered.
			if ( this.sequence.standards.usage == Standards.enum_Usage.GPC && ! this.sequence.standards.CheckIfConcentrationOrdered_GPC()  ) return;
				
			ProgressingForm progress = new ProgressingForm();
			progress.Show();
			progress.BringToFront();
			progress.totalCount = stepList.Count;
			progress.Text = mainForm.phraseList["Loading CaliCurves"]+"...";
			
			DockPanel dp = null;
			int statusPanel_Height;
			// Height of the top toolbar. It is subtracted from panel heights and used as the Y
			// offset so the panels sit below the bar.
			statusPanel_Height = this.barDockControlTop.Size.Height;   //status bar
			this.dockPanel_DetectorCurve_0 = null;
			for ( int i = 0 ; i < sequence.standards.stdComponetList.Count ; i++)
			{
				StdComponet sc = sequence.standards.stdComponetList[i];
				// Internal standards get no visible curve, but the placeholder keeps the indexes
				// aligned.
				if ( sc.IsInternal ) 
				{
					DockPanel dpx = new DockPanel();
					dpx.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
					this.dockPanel_DetectorCurves.Add (dpx);
				}
				else
				{
					progress.Text = mainForm.phraseList["Loading CaliCurves"]+"..."+sc.Name;
					//adding dockpanel for the file detector_curve to be created
					dp = this.dm.AddPanel ( DevExpress.XtraBars.Docking.DockingStyle.Top );
					if ( this.sequence.standards.usage == Standards.enum_Usage.LCGC ) 
						dp.Text = mainForm.phraseList["CaliCurve"]+": "+sc.Name;
					else if ( this.sequence.standards.usage == Standards.enum_Usage.GPC )
						dp.Text = mainForm.phraseList["CaliCurve"]+": GPC";
					dp.TabText = dp.Text;
					dp.Size = new System.Drawing.Size(this.ClientRectangle.Width,this.ClientRectangle.Height-statusPanel_Height); 
					dp.Options.ShowAutoHideButton = false;
					dp.Options.AllowFloating = false;
					dp.Options.ShowCloseButton = false;
					// The first external panel becomes the anchor, and each later one is docked as
					// a tab onto it. A 600-pixel-high control with a 24-pixel bar gives 576-pixel
					// panels.
					if ( this.dockPanel_DetectorCurve_0 == null) this.dockPanel_DetectorCurve_0 = dp;
					else dp.DockAsTab ( this.dockPanel_DetectorCurve_0);
				
					this.dockPanel_DetectorCurves.Add (dp);
					// GPC shows a single combined curve, so only the first external component gets
					// a panel.
					if ( this.sequence.standards.usage == Standards.enum_Usage.GPC ) break;
				}
				 
			}
			this.dockPanel_DetectorCurvesMain_Tab = null;
			// The anchor has a parent panel when panels were grouped by DockAsTab. With a single
			// panel, the main tab stays null and resizing targets the anchor directly.
			if ( this.dockPanel_DetectorCurve_0 != null && this.dockPanel_DetectorCurve_0.ParentPanel != null  )
			{
				this.dockPanel_DetectorCurvesMain_Tab = this.dockPanel_DetectorCurve_0.ParentPanel;
				this.dockPanel_DetectorCurvesMain_Tab.Tabbed = true; 
				this.dockPanel_DetectorCurvesMain_Tab.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Top ;
				this.dockPanel_DetectorCurvesMain_Tab.Size = new System.Drawing.Size(this.ClientRectangle.Width,this.ClientRectangle.Height-statusPanel_Height);
				this.dockPanel_DetectorCurvesMain_Tab.Location = new System.Drawing.Point ( 0, statusPanel_Height);
				this.dockPanel_DetectorCurvesMain_Tab.Options.ShowAutoHideButton = false;
				this.dockPanel_DetectorCurvesMain_Tab.Options.AllowFloating = false;
				this.dockPanel_DetectorCurvesMain_Tab.Options.ShowMaximizeButton = false;
				this.dockPanel_DetectorCurvesMain_Tab.Options.ShowCloseButton = false;
			}
			
			//create the detectorCurve_UserControls as reading from sequence.standards.caliCurveList_ByArea
			//need to Update_caliCurveList if not exsiting
			if ( sequence.standards.caliCurveList_ByArea.Count == 0)
			{
				if ( this.sequence.standards.usage == Standards.enum_Usage.LCGC ) this.sequence.standards.ClearTo_Update_caliCurveList();
				else if ( this.sequence.standards.usage == Standards.enum_Usage.GPC ) this.sequence.standards.ClearTo_Update_caliCurveList_GPC();
			} 
			for ( int i = 0 ; i < sequence.standards.stdComponetList.Count ; i++)
			{
				StdComponet sc = sequence.standards.stdComponetList[i];
				if ( sc.IsInternal ) continue; //only loops through the external standard 
				progress.Text = mainForm.phraseList["Loading CaliCurves"]+"..."+sc.Name;
			
				// Valid because the first loop added exactly one entry per component up to this
				// index, placeholders included.
				dp = (DockPanel) this.dockPanel_DetectorCurves[i];
				CaliCurve.DetectorCurve_UserControl d_Curve_uc = new CaliCurve.DetectorCurve_UserControl();
				this.detectorCurve_UserControls.Add ( d_Curve_uc );
				d_Curve_uc.Location = new System.Drawing.Point(0,0);
				d_Curve_uc.Size = new System.Drawing.Size(dp.ClientSize.Width, dp.ClientSize.Height);
				d_Curve_uc.Name = "DetectorCurve_UserControl"; 
				d_Curve_uc.dockPanel = dp;
				d_Curve_uc.sequence = this.sequence;
				d_Curve_uc.stepList = this.stepList;
				d_Curve_uc.samplePlate = this.samplePlate;
				d_Curve_uc.stdComponet = sc;
				d_Curve_uc.caliCurves_UserControl = this;
				d_Curve_uc.mainForm = this.mainForm;
				
				// Keeps the curve control sized to its panel after later resizes.
				dp.SizeChanged += new System.EventHandler (d_Curve_uc.On_SizeChanged_DockPanel);
				dp.Controls.Add ( d_Curve_uc ); 
				d_Curve_uc.CreateControl();
				// Matches the GPC break in the first loop, so only the panel that was created is
				// filled.
				if ( this.sequence.standards.usage == Standards.enum_Usage.GPC ) break;
			}
			progress.Dispose();
			
		}
		
		/// <summary>
		/// Applies the same size and offset rule as DoLoad to the tab container, or to the lone
		/// anchor panel when no container exists.
		/// </summary>
		private void CaliCurves_UserControl_SizeChanged(object sender, System.EventArgs e)
		{
			int statusPanel_Height;
			statusPanel_Height = this.barDockControlTop.Size.Height;   //status bar
			if ( this.dockPanel_DetectorCurvesMain_Tab != null ) 
			{
				this.dockPanel_DetectorCurvesMain_Tab.Size = new System.Drawing.Size(this.ClientRectangle.Width,this.ClientRectangle.Height-statusPanel_Height);
				this.dockPanel_DetectorCurvesMain_Tab.Location = new System.Drawing.Point ( 0, statusPanel_Height);
			}
			else if ( this.dockPanel_DetectorCurve_0 != null) 
			{
				this.dockPanel_DetectorCurve_0.Size = new System.Drawing.Size(this.ClientRectangle.Width,this.ClientRectangle.Height-statusPanel_Height);
				this.dockPanel_DetectorCurve_0.Location = new System.Drawing.Point ( 0, statusPanel_Height);
			}
		}
		public delegate void DoLoad_Delegate ();
		
		private void barEditItem_ByArea_ByHeight_EditValueChanged(object sender, System.EventArgs e)
		{
			// Maps the displayed phrase back to the enum value, then rebuilds only after Load has
			// finished.
			this.byArea_ByHeight = this.mainForm.phraseList.Get_enum_CaliCurve_DetectorData_enum_Update_caliCurveData_ByArea_ByHeight ( Convert.ToString (this.barEditItem_ByArea_ByHeight.EditValue ) );	
			if ( this.loaded) DoLoad();
		}
		
		
	} 
}
