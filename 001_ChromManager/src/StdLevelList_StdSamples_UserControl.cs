/*
 * Shows the standard samples of a sequence in a DevExpress grid below a top menu bar. The user can
 * mark selected samples as standards, unmark the focused one, or edit its component concentrations
 * through a dialog. The owner must set the public fields, notably sequence, mainForm and
 * sequence_UserControl, before the control loads, because DoLoad reads them and registers this
 * control on sequence_UserControl. Each change re-reads the list from the sequence, rebinds the
 * grid, reapplies the column setup and, when the sibling component list control exists, reloads
 * that control too. Every editing path is refused while the sequence has a steps scheduler.
 */
using System  ;
using System.Collections;
using System.ComponentModel;
using System.Drawing;





using DevExpress.XtraEditors;


using System.Drawing.Design;

using DevExpress.XtraBars;


namespace ChromManager
{
	public class StdLevelList_StdSamples_UserControl : System.Windows.Forms.UserControl
	{
  /// <summary>
  /// References supplied by the owner rather than created here; sequence, mainForm and
  /// sequence_UserControl are dereferenced without null checks.
  /// </summary>
  public Sequence sequence  = null; 
  public Standards standards = null;
  public StepList standardSampleList = null;
  public StepList stepList = null; 
  public SamplePlate samplePlate   = null;
  public MainForm mainForm = null;
  public Sequence_Form sequence_Form = null;
  public Sequence_UserControl sequence_UserControl = null;
  public Standards_UserControl standards_UserControl = null;
  public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;
  public StdLevelList_Main_UserControl stdLevelList_Main_UserControl = null;

		private DevExpress.XtraBars.BarManager barManager1;
  private DevExpress.XtraBars.BarDockControl barDockControlTop;
  private DevExpress.XtraBars.BarDockControl barDockControlBottom;
  private DevExpress.XtraBars.BarDockControl barDockControlLeft;
  private DevExpress.XtraBars.BarDockControl barDockControlRight;
  private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarSubItem barSubItem_StandardSamples;
  private DevExpress.XtraBars.BarButtonItem barButtonItem_Add;
  private DevExpress.XtraBars.BarButtonItem barButtonItem_Remove;
  public DevExpress.XtraGrid.GridControl gridControl_SampleList;
  public DevExpress.XtraGrid.Views.Grid.GridView gridView_SampleList;
  public float designTime_Width  = 680f;
  public float designTime_Height = 206f;
  public float ratio_DesignTime_WidthToHeight = -1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public StdLevelList_StdSamples_UserControl()
		{
			InitializeComponent();
		}

  /// <summary>
  /// Intended for the dock panel's SizeChanged event: it sizes this control to the panel's client
  /// area, and when the size changes, this control's own SizeChanged handler then re-lays out the
  /// grid.
  /// </summary>
  public void On_SizeChanged_DockPanel(object sender, EventArgs e)
  {
		this.Size = new System.Drawing.Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
  }
  

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
   this.barManager1 = new DevExpress.XtraBars.BarManager();
   this.bar1 = new DevExpress.XtraBars.Bar();
   this.barSubItem_StandardSamples = new DevExpress.XtraBars.BarSubItem();
   this.barButtonItem_Add = new DevExpress.XtraBars.BarButtonItem();
   this.barButtonItem_Remove = new DevExpress.XtraBars.BarButtonItem();
   this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
   this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
   this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
   this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
   this.gridControl_SampleList = new DevExpress.XtraGrid.GridControl();
   this.gridView_SampleList = new DevExpress.XtraGrid.Views.Grid.GridView();
   ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
   ((System.ComponentModel.ISupportInitialize)(this.gridControl_SampleList)).BeginInit();
   ((System.ComponentModel.ISupportInitialize)(this.gridView_SampleList)).BeginInit();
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
            this.barSubItem_StandardSamples,
            this.barButtonItem_Add,
            this.barButtonItem_Remove});
   this.barManager1.MainMenu = this.bar1;
   this.barManager1.MaxItemId = 3;
   // 
   // bar1
   // 
   this.bar1.BarName = "Custom 1";
   this.bar1.DockCol = 0;
   this.bar1.DockRow = 0;
   this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
   this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_StandardSamples)});
   this.bar1.OptionsBar.MultiLine = true;
   this.bar1.OptionsBar.UseWholeRow = true;
   this.bar1.Text = "Custom 1";
   // 
   // barSubItem_StandardSamples
   // 
   this.barSubItem_StandardSamples.Caption = "Standard Samples";
   this.barSubItem_StandardSamples.Id = 0;
   this.barSubItem_StandardSamples.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Add),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Remove)});
   this.barSubItem_StandardSamples.Name = "barSubItem_StandardSamples";
   // 
   // barButtonItem_Add
   // 
   this.barButtonItem_Add.Caption = "Add";
   this.barButtonItem_Add.Id = 1;
   this.barButtonItem_Add.Name = "barButtonItem_Add";
   this.barButtonItem_Add.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Add_ItemClick);
   // 
   // barButtonItem_Remove
   // 
   this.barButtonItem_Remove.Caption = "Remove";
   this.barButtonItem_Remove.Id = 2;
   this.barButtonItem_Remove.Name = "barButtonItem_Remove";
   this.barButtonItem_Remove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Remove_ItemClick);
   // 
   // gridControl_SampleList
   // 
   // 
   // gridControl_SampleList.EmbeddedNavigator
   // 
   this.gridControl_SampleList.EmbeddedNavigator.Name = "";
   this.gridControl_SampleList.Location = new System.Drawing.Point(48, 48);
   this.gridControl_SampleList.MainView = this.gridView_SampleList;
   this.gridControl_SampleList.Name = "gridControl_SampleList";
   this.gridControl_SampleList.Size = new System.Drawing.Size(520, 200);
   this.gridControl_SampleList.TabIndex = 4;
   this.gridControl_SampleList.Text = "gridControl1";
   // 
   // gridView_SampleList
   // 
   this.gridView_SampleList.GridControl = this.gridControl_SampleList;
   this.gridView_SampleList.Name = "gridView_SampleList";
   // 
   // StdLevelList_StdSamples_UserControl
   // 
   this.Controls.Add(this.gridControl_SampleList);
   this.Controls.Add(this.barDockControlLeft);
   this.Controls.Add(this.barDockControlRight);
   this.Controls.Add(this.barDockControlBottom);
   this.Controls.Add(this.barDockControlTop);
   this.Name = "StdLevelList_StdSamples_UserControl";
   this.Size = new System.Drawing.Size(608, 280);
   this.Load += new System.EventHandler(this.StdLevelList_StdSamples_UserControl_Load);
   this.SizeChanged += new System.EventHandler(this.StdLevelList_StdSamples_UserControl_SizeChanged);
   ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
   ((System.ComponentModel.ISupportInitialize)(this.gridControl_SampleList)).EndInit();
   ((System.ComponentModel.ISupportInitialize)(this.gridView_SampleList)).EndInit();
   this.ResumeLayout(false);
  }
  #endregion

  /// <summary>
  /// Load only delegates, so the owner can also call DoLoad directly to refresh.
  /// </summary>
  private void StdLevelList_StdSamples_UserControl_Load(object sender, System.EventArgs e)
  {
   this.DoLoad();
  }

  /// <summary>
  /// Guards the one-time phrase and column setup in DoLoad.
  /// </summary>
  public bool loaded=false;
  public void DoLoad()
  {
   int barDockControlTopHeight;
   // The grid fills the area below the top bar dock; with a 608x280 control and a 24-pixel dock,
   // the grid is placed at (0,24) with size 608x256.
   barDockControlTopHeight = this.barDockControlTop.Size.Height;
   this.gridControl_SampleList.Location = new System.Drawing.Point(0, barDockControlTopHeight);
   this.gridControl_SampleList.Size     = new System.Drawing.Size(this.ClientRectangle.Width, (this.ClientSize.Height-barDockControlTopHeight));
   this.bar1.Appearance.BackColor = System.Drawing.Color.LightGray;
   // Registers this control on the sequence control so other code can reach it there.
   this.sequence_UserControl.stdLevelList_StdSamples_UserControl=this;
	
   standards               = sequence.standards;
   // standards is captured here because the Remove handler later edits its component list and
   // curves.
   standardSampleList      = sequence.GetStandardSampleList(); 
   
   // Only the first call builds the columns; later calls re-lay out the grid, re-read the
   // standards from the sequence and rebind the grid to the new list.
   if (this.loaded) { this.gridControl_SampleList.DataSource = this.standardSampleList; return; }
   this.loaded=true;
   // Captions and column setup happen only on the first load; later loads just rebind.
   this.UpdatePhrases();
      // The data source is bound before the column setup, which looks columns up by field name and
      // so needs them populated from the bound list.
      this.gridControl_SampleList.DataSource = this.standardSampleList;
      this.DO_Load_gridControl_SampleList();
   
  }
  public void UpdatePhrases()
  {
      // phraseList is indexed by the English text and returns the caption to display.
      this.barSubItem_StandardSamples.Caption=this.mainForm.phraseList["Standard Samples"];
      this.barSubItem_StandardSamples.UseOwnFont = true;
      this.barSubItem_StandardSamples.OwnFont = this.mainForm.UsedFont;
      this.barButtonItem_Add.Caption=this.mainForm.phraseList["Add"];
      this.barButtonItem_Add.UseOwnFont = true;
      this.barButtonItem_Add.OwnFont = this.mainForm.UsedFont;
      this.barButtonItem_Remove.Caption=this.mainForm.phraseList["Remove"];
      this.barButtonItem_Remove.UseOwnFont = true;
      this.barButtonItem_Remove.OwnFont = this.mainForm.UsedFont;
  }
  public void DO_Load_gridControl_SampleList()
  {
     // BeginUpdate/EndUpdate and Suspend/ResumeLayout batch the column changes into one repaint.
     this.gridView_SampleList.BeginUpdate(); 
     this.gridControl_SampleList.SuspendLayout();
     // With sorting off, rows keep the list's order, which the handlers rely on when they index
     // standardSampleList by FocusedRowHandle.
     this.gridView_SampleList.OptionsCustomization.AllowSort = false;
     this.gridView_SampleList.OptionsSelection.MultiSelect = false;
     this.gridView_SampleList.OptionsView.ColumnAutoWidth = true;
     this.gridView_SampleList.OptionsView.ShowGroupPanel = false;
 
  // all column are invisible first
     for (int i=0; i<this.gridView_SampleList.Columns.Count; i++)
         this.gridView_SampleList.Columns[i].VisibleIndex=-1;
      // Each of these three field names must be present among the view's columns.
      this.gridView_SampleList.Columns["IndexInList_1_Based"].VisibleIndex=0; 
        this.gridView_SampleList.Columns["IndexInList_1_Based"].Width=80; 
        this.gridView_SampleList.Columns["IndexInList_1_Based"].Caption=this.mainForm.phraseList["#"]; 
        // OR-ing in ReadOnly keeps the column's other option flags; concentrations are edited only
        // through the dialog, not in the cell.
        this.gridView_SampleList.Columns["IndexInList_1_Based"].Options = 
        this.gridView_SampleList.Columns["IndexInList_1_Based"].Options | DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
      this.gridView_SampleList.Columns["Name"].VisibleIndex=1; 
        this.gridView_SampleList.Columns["Name"].Width=160; 
        this.gridView_SampleList.Columns["Name"].Caption=this.mainForm.phraseList["Sample name"]; 
        this.gridView_SampleList.Columns["Name"].Options = 
        this.gridView_SampleList.Columns["Name"].Options | DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
      this.gridView_SampleList.Columns["Components_StdSamples"].VisibleIndex=2; 
        this.gridView_SampleList.Columns["Components_StdSamples"].Width=80; 
        // The caption joins two phrases with no space, giving for example
        // "Components(Concentration)".
        this.gridView_SampleList.Columns["Components_StdSamples"].Caption=this.mainForm.phraseList["Components"] + "(" + this.mainForm.phraseList["Concentration"] + ")"; 
        this.gridView_SampleList.Columns["Components_StdSamples"].Options = 
        this.gridView_SampleList.Columns["Components_StdSamples"].Options | DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
      
      this.gridView_SampleList.ShownEditor += new System.EventHandler(this.gridView_SampleList_ShownEditor);
        // These later widths replace the ones set above, so the index column ends at 40, not 80.
        this.gridView_SampleList.Columns["IndexInList_1_Based"].Width=40; 
        this.gridView_SampleList.Columns["Name"].Width=160; 
        this.gridView_SampleList.Columns["Components_StdSamples"].Width=160; 
     this.gridView_SampleList.EndUpdate();
     this.gridControl_SampleList.ResumeLayout();
  }
        /// <summary>
        /// When an editor opens in the components column, its Click is wired to open the
        /// concentration dialog.
        /// </summary>
        private void gridView_SampleList_ShownEditor(object sender, System.EventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView gestureGridView = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
				    Sample sample = (Sample)this.standardSampleList[gestureGridView.FocusedRowHandle];
            if (this.gridView_SampleList.FocusedColumn.FieldName == "Components_StdSamples")
            {
             // Unhooks the previously stored editor first, so this code keeps its handler on only
             // one editor at a time.
             if (this.editor != null) this.editor.Click -= this.eventHandler;
             this.editor =  this.gridView_SampleList.ActiveEditor;
             this.eventHandler = new System.EventHandler(this.editor_Click);		
				     this.editor.Click += this.eventHandler;
            } 
        }
        /// <summary>
        /// The editor and the delegate are stored so the same delegate instance can be removed
        /// later.
        /// </summary>
        private DevExpress.XtraEditors.BaseEdit editor = null;
  private System.EventHandler eventHandler = null;
		private void editor_Click(object sender, EventArgs e)
		{
   // Same running-sequence check as the Add and Remove commands.
   if (this.sequence.stepsScheduler!=null) 
   {
    System.Windows.Forms.MessageBox.Show(this.mainForm.phraseList["The Sequence is running"]);
    return;
   }
   
   this.ShowDialog_ShownEditor();
    
		}
  private void ShowDialog_ShownEditor()
  {
	 // The focused row handle is used directly as the index into standardSampleList.
	 Sample sample = (Sample)this.standardSampleList[this.gridView_SampleList.FocusedRowHandle];
            // The column is checked again because focus may have moved since the editor was shown.
            if (this.gridView_SampleList.FocusedColumn.FieldName == "Components_StdSamples")
            {
             Components_StdSamples_Form components_StdSamples_Form = new Components_StdSamples_Form();
             components_StdSamples_Form.sequence   = this.sequence;
             components_StdSamples_Form.sample     = sample;
             components_StdSamples_Form.mainForm = this.mainForm;
             components_StdSamples_Form.sequence_Form = this.sequence_Form;
             components_StdSamples_Form.sequence_UserControl = this.sequence_UserControl;

             // Only OK refreshes; a cancelled dialog leaves the grid as it is.
             if (components_StdSamples_Form.ShowDialog()==System.Windows.Forms.DialogResult.OK)	
             {
              this.standardSampleList = this.sequence.GetStandardSampleList();
              this.gridControl_SampleList.DataSource = this.standardSampleList;
              this.DO_Load_gridControl_SampleList();
              // The component list control may not exist yet, hence the null check.
              if (this.sequence_UserControl.stdLevelList_StdComponets_UserControl!=null) this.sequence_UserControl.stdLevelList_StdComponets_UserControl.DO_Load_gridControl_StdComponetList();
             } 
            }  
  }
		private void StdLevelList_StdSamples_UserControl_SizeChanged(object sender, System.EventArgs e)
		{
   int barDockControlTopHeight;
   barDockControlTopHeight = this.barDockControlTop.Size.Height;
   this.gridControl_SampleList.Location = new System.Drawing.Point(0, barDockControlTopHeight);
   this.gridControl_SampleList.Size     = new System.Drawing.Size(this.ClientRectangle.Width, (this.ClientSize.Height-barDockControlTopHeight));
	}
  /// <summary>
  /// Marks every selected step on the current plate as a standard, then rebuilds the list from the
  /// sequence.
  /// </summary>
  private void barButtonItem_Add_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
  {
   if (this.sequence.stepsScheduler!=null) 
   {
    System.Windows.Forms.MessageBox.Show(this.mainForm.phraseList["The Sequence is running"]);
    return;
   }
   
   // The returned entries are cast to Sample, so every entry must be a Sample.
   ArrayList array = this.sequence.stepList.GetSelectedSteps_Current_SamplePlate_For_SampleRunType();
   for (int j=0; j<array.Count; j++)
   {
    Sample sample = (Sample)array[j];
    sample.CheckToCreateDefaultMembers();
			// Calculations are loaded for this sequence before Usage is changed and released
			// afterwards, bracketing the edit.
			sample.calculations.CheckToDeSerializeFromIdle(this.sequence.Name);
			// Usage stores the localized phrase for the Standard value, not the enum itself.
			sample.calculations.Usage = this.mainForm.phraseList.GetPhrase_enum_Usage_Calculations(Calculations.enum_Usage.Standard);
			sample.calculations.CheckToReleaseLargeArrayForIdle();
   }
   this.standardSampleList = sequence.GetStandardSampleList(); 
   this.gridControl_SampleList.DataSource = this.standardSampleList;
   // Rebinding and column setup follow the usage changes so the grid shows the list rebuilt after
   // them.
   this.DO_Load_gridControl_SampleList();
   if (this.sequence_UserControl.stdLevelList_StdComponets_UserControl!=null) this.sequence_UserControl.stdLevelList_StdComponets_UserControl.DO_Load_gridControl_StdComponetList();
  }

  private void barButtonItem_Remove_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
  {
   if (this.sequence.stepsScheduler!=null) 
   {
    System.Windows.Forms.MessageBox.Show(this.mainForm.phraseList["The Sequence is running"]);
    return;
   }
   
   // A handle of -1 means no row is focused, for example when the list is empty.
   if (this.gridView_SampleList.FocusedRowHandle == -1)
   {
			System.Windows.Forms.MessageBox.Show(this.mainForm.phraseList["No item selected"]);
    return;
   }
   Sample sample = (Sample) this.standardSampleList[this.gridView_SampleList.FocusedRowHandle];
			sample.CheckToCreateDefaultMembers();
			sample.calculations.CheckToDeSerializeFromIdle(this.sequence.Name);
			// Usage is set to the phrase for Unknown before the sample is removed from the
			// standards.
			sample.calculations.Usage = this.mainForm.phraseList.GetPhrase_enum_Usage_Calculations(Calculations.enum_Usage.Unknown);
   this.standards.stdComponetList.RemoveAt(sample); 
   // Removing the sample changes the standard data, so the curves and calibration data are
   // recomputed and the calibration-curve control is reloaded in that order.
   this.standards.UpdateAllStandardCurve(); 
   this.standards.Update_caliCurveData();
   this.sequence_UserControl.caliCurves_UserControl.DoLoad();
   // The calculation data is released only after the standards and curves have been rebuilt.
   sample.calculations.CheckToReleaseLargeArrayForIdle();
   // Rebuilding from the sequence, rather than deleting the grid row, keeps the grid consistent
   // with the sequence.
   this.standardSampleList = sequence.GetStandardSampleList(); 
   this.gridControl_SampleList.DataSource = this.standardSampleList;
   this.DO_Load_gridControl_SampleList();
   if (this.sequence_UserControl.stdLevelList_StdComponets_UserControl!=null) this.sequence_UserControl.stdLevelList_StdComponets_UserControl.DO_Load_gridControl_StdComponetList();
  }
 }
}
