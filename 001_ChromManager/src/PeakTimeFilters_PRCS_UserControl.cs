/*
 * Edits the peak time filters of one detector's PRCS object: a minimum and maximum peak time, a
 * grid of excluded begin and end time ranges, and a toggle that limits results to peaks recognized
 * in the global constituent table. The host must set detectorData, mainForm and sampleRun before
 * Load fires, because Load takes pRCS from detectorData, binds the grid to its
 * excludedRange_PRCSList and then calls UpdateControls and UpdatePhrases. Editor values are
 * checked in Validating handlers and written back to pRCS only in Validated handlers, so a
 * rejected value never reaches the model. Copy and Paste exchange the filters through a binary
 * file in a shared temporary folder, and Apply To All Samples pushes them out through the parent
 * Sequence.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System.Runtime.Serialization.Formatters.Binary;


namespace ChromManager
{
	/// <summary>
	/// Summary description for PeakTimeFilters_PRCS_UserControl.
	/// </summary>
	public class PeakTimeFilters_PRCS_UserControl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Combo editor used for both time columns of the excluded-range grid. UpdateControls
        /// replaces it with a new instance holding 0 to 990 in steps of 10, and
        /// On_CustomRowCellEdit hands it out for each cell.
        /// </summary>
        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox 
            repositoryItemComboBox_ExcludedRange_PRCSList;
        /// <summary>
        /// Load casts the grid's MainView into gridView_ExcludedRange_PRCSList, so that field and
        /// this one refer to the same view object.
        /// </summary>
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.GridControl gridControl_ExcludedRange_PRCSList;
        private System.Windows.Forms.Label label_ExcludedRange_PRCSList;
        private System.Windows.Forms.RadioButton radioButton_OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_MaxPeakTime;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_MinPeakTime;
        private System.Windows.Forms.Label label_MaxPeakTime;
        private System.Windows.Forms.Label label_MinPeakTime;
        private System.Windows.Forms.Label label_MinPeakTime_Unit;
        private System.Windows.Forms.Label labellabel_MaxPeakTime_Unit;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Add;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Remove;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarSubItem barSubItem_Edit;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Copy;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Paste;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ApplyToAllSamples;       

        public GUI_TimeProgram_UserControl gUI_TimeProgram_UserControl = null;

        public Sequence         sequence = null;
		/// <summary>
		/// Must be set before the mouse enters the control, because both MouseEnter handlers stamp
		/// its latestUserInterActiveDateTime.
		/// </summary>
		public SampleRun        sampleRun = null;
        public GUI_TimeProgram  gUI_TimeProgram = null;

        /// <summary>
        /// Source of pRCS at Load and the target of peak re-identification after Paste and Apply To
        /// All Samples, so it must be non-null before Load.
        /// </summary>
        public DetectorData detectorData = null;
        /// <summary>
        /// The filter settings this control reads and writes. It is assigned once in Load, so it
        /// stays null until Load has run.
        /// </summary>
        public PRCS pRCS = null;

        /// <summary>
        /// Supplies the phrase lookup and the font for every visible text and message box, so it
        /// must be set before Load and before any validation message can appear.
        /// </summary>
        public MainForm mainForm = null;
        public SampleRun_Form sampleRun_Form = null;
        /// <summary>
        /// Read only by On_SizeChanged_DockPanel, which copies its client size onto this control.
        /// </summary>
        public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;

        /// <summary>
        /// The same view object as gridView1, taken from the grid's MainView in Load. It is null
        /// until Load runs.
        /// </summary>
        public DevExpress.XtraGrid.Views.Grid.GridView gridView_ExcludedRange_PRCSList = null;

		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Stops the Load body from running twice, and makes UpdateControls do nothing until Load
        /// has bound pRCS.
        /// </summary>
        public bool loaded = false;  

		public PeakTimeFilters_PRCS_UserControl()
		{
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
        
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            // Designer components are released only on explicit disposal, not when Dispose is
            // called from a finalizer.
            if( disposing )
				if( components != null )
					components.Dispose();

			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
        /// 
        private void InitializeComponent()
        {
            this.comboBoxEdit_MaxPeakTime = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit_MinPeakTime = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_MaxPeakTime = new System.Windows.Forms.Label();
            this.label_MinPeakTime = new System.Windows.Forms.Label();
            this.gridControl_ExcludedRange_PRCSList = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.label_ExcludedRange_PRCSList = new System.Windows.Forms.Label();
            this.label_MinPeakTime_Unit = new System.Windows.Forms.Label();
            this.labellabel_MaxPeakTime_Unit = new System.Windows.Forms.Label();
            this.radioButton_OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable = new System.Windows.Forms.RadioButton();
            this.simpleButton_Add = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Remove = new DevExpress.XtraEditors.SimpleButton();
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barSubItem_Edit = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItem_Copy = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Paste = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_ApplyToAllSamples = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_MaxPeakTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_MinPeakTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_ExcludedRange_PRCSList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxEdit_MaxPeakTime
            // 
            this.comboBoxEdit_MaxPeakTime.EditValue = "MaxPeakTime";
            this.comboBoxEdit_MaxPeakTime.Location = new System.Drawing.Point(664, 80);
            this.comboBoxEdit_MaxPeakTime.Name = "comboBoxEdit_MaxPeakTime";
            this.comboBoxEdit_MaxPeakTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_MaxPeakTime.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEdit_MaxPeakTime.TabIndex = 36;
            this.comboBoxEdit_MaxPeakTime.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_MaxPeakTime_Validating);
            this.comboBoxEdit_MaxPeakTime.Validated += new System.EventHandler(this.comboBoxEdit_MaxPeakTime_Validated);
            this.comboBoxEdit_MaxPeakTime.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_MaxPeakTime_SelectedValueChanged);
            this.comboBoxEdit_MaxPeakTime.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_MaxPeakTime_KeyUp);
            // 
            // comboBoxEdit_MinPeakTime
            // 
            this.comboBoxEdit_MinPeakTime.EditValue = "MinPeakTime";
            this.comboBoxEdit_MinPeakTime.Location = new System.Drawing.Point(664, 48);
            this.comboBoxEdit_MinPeakTime.Name = "comboBoxEdit_MinPeakTime";
            this.comboBoxEdit_MinPeakTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_MinPeakTime.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEdit_MinPeakTime.TabIndex = 35;
            this.comboBoxEdit_MinPeakTime.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_MinPeakTime_Validating);
            this.comboBoxEdit_MinPeakTime.Validated += new System.EventHandler(this.comboBoxEdit_MinPeakTime_Validated);
            this.comboBoxEdit_MinPeakTime.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_MinPeakTime_SelectedValueChanged);
            this.comboBoxEdit_MinPeakTime.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_MinPeakTime_KeyUp);
            // 
            // label_MaxPeakTime
            // 
            this.label_MaxPeakTime.Location = new System.Drawing.Point(432, 80);
            this.label_MaxPeakTime.Name = "label_MaxPeakTime";
            this.label_MaxPeakTime.Size = new System.Drawing.Size(224, 23);
            this.label_MaxPeakTime.TabIndex = 34;
            this.label_MaxPeakTime.Text = "Max Peak Time";
            // 
            // label_MinPeakTime
            // 
            this.label_MinPeakTime.Location = new System.Drawing.Point(432, 48);
            this.label_MinPeakTime.Name = "label_MinPeakTime";
            this.label_MinPeakTime.Size = new System.Drawing.Size(224, 23);
            this.label_MinPeakTime.TabIndex = 33;
            this.label_MinPeakTime.Text = "Min Peak Time";
            // 
            // gridControl_ExcludedRange_PRCSList
            // 
            //
            // gridControl_ExcludedRange_PRCSList.EmbeddedNavigator
            // 
            this.gridControl_ExcludedRange_PRCSList.EmbeddedNavigator.Name = "";
            this.gridControl_ExcludedRange_PRCSList.Location = new System.Drawing.Point(16, 72);
            this.gridControl_ExcludedRange_PRCSList.MainView = this.gridView1;
            this.gridControl_ExcludedRange_PRCSList.Name = "gridControl_ExcludedRange_PRCSList";
            this.gridControl_ExcludedRange_PRCSList.Size = new System.Drawing.Size(288, 112);
            this.gridControl_ExcludedRange_PRCSList.TabIndex = 37;
            this.gridControl_ExcludedRange_PRCSList.Text = "gridControl1";
            this.gridControl_ExcludedRange_PRCSList.MouseEnter += new System.EventHandler(this.gridControl_ExcludedRange_PRCSList_MouseEnter);
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl_ExcludedRange_PRCSList;
            this.gridView1.Name = "gridView1";
            // 
            // label_ExcludedRange_PRCSList
            // 
            this.label_ExcludedRange_PRCSList.Location = new System.Drawing.Point(16, 48);
            this.label_ExcludedRange_PRCSList.Name = "label_ExcludedRange_PRCSList";
            this.label_ExcludedRange_PRCSList.Size = new System.Drawing.Size(400, 23);
            this.label_ExcludedRange_PRCSList.TabIndex = 39;
            this.label_ExcludedRange_PRCSList.Text = "Excluded Time Range(s)";
            // 
            // label_MinPeakTime_Unit
            // 
            this.label_MinPeakTime_Unit.Location = new System.Drawing.Point(752, 48);
            this.label_MinPeakTime_Unit.Name = "label_MinPeakTime_Unit";
            this.label_MinPeakTime_Unit.Size = new System.Drawing.Size(72, 23);
            this.label_MinPeakTime_Unit.TabIndex = 40;
            this.label_MinPeakTime_Unit.Text = "(Min)";
            // 
            // labellabel_MaxPeakTime_Unit
            // 
            this.labellabel_MaxPeakTime_Unit.Location = new System.Drawing.Point(752, 80);
            this.labellabel_MaxPeakTime_Unit.Name = "labellabel_MaxPeakTime_Unit";
            this.labellabel_MaxPeakTime_Unit.Size = new System.Drawing.Size(72, 23);
            this.labellabel_MaxPeakTime_Unit.TabIndex = 41;
            this.labellabel_MaxPeakTime_Unit.Text = "(Min)";
            // 
            // radioButton_OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable
            // 
            this.radioButton_OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable.Location = new System.Drawing.Point(432, 112);
            this.radioButton_OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable.Name = "radioButton_OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable";
            this.radioButton_OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable.Size = new System.Drawing.Size(392, 64);
            this.radioButton_OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable.TabIndex = 42;
            this.radioButton_OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable.Text = "Only recognized peak(s) located as peak(s) in global Constituent Table";
            this.radioButton_OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable.Click += new System.EventHandler(this.radioButton_OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable_Click);
            // 
            // simpleButton_Add
            // 
            this.simpleButton_Add.Location = new System.Drawing.Point(328, 88);
            this.simpleButton_Add.Name = "simpleButton_Add";
            this.simpleButton_Add.TabIndex = 43;
            this.simpleButton_Add.Text = "Add";
            this.simpleButton_Add.Click += new System.EventHandler(this.simpleButton_Add_Click);
            // 
            // simpleButton_Remove
            // 
            this.simpleButton_Remove.Location = new System.Drawing.Point(328, 120);
            this.simpleButton_Remove.Name = "simpleButton_Remove";
            this.simpleButton_Remove.TabIndex = 44;
            this.simpleButton_Remove.Text = "Remove";
            this.simpleButton_Remove.Click += new System.EventHandler(this.simpleButton_Remove_Click);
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
            this.barSubItem_Edit,
            this.barButtonItem_Copy,
            this.barButtonItem_Paste,
            this.barButtonItem_ApplyToAllSamples});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 4;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Edit)});
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Custom 1";
            // 
            // barSubItem_Edit
            // 
            this.barSubItem_Edit.Caption = "Edit";
            this.barSubItem_Edit.Id = 0;
            this.barSubItem_Edit.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Copy),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Paste),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ApplyToAllSamples)});
            this.barSubItem_Edit.Name = "barSubItem_Edit";
            // 
            // barButtonItem_Copy
            // 
            this.barButtonItem_Copy.Caption = "Copy";
            this.barButtonItem_Copy.Id = 1;
            this.barButtonItem_Copy.Name = "barButtonItem_Copy";
            this.barButtonItem_Copy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Copy_ItemClick);
            // 
            // barButtonItem_Paste
            // 
            this.barButtonItem_Paste.Caption = "Paste";
            this.barButtonItem_Paste.Id = 2;
            this.barButtonItem_Paste.Name = "barButtonItem_Paste";
            this.barButtonItem_Paste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Paste_ItemClick);
            // 
            // barButtonItem_ApplyToAllSamples
            // 
            this.barButtonItem_ApplyToAllSamples.Caption = "Apply To All Samples";
            this.barButtonItem_ApplyToAllSamples.Id = 3;
            this.barButtonItem_ApplyToAllSamples.Name = "barButtonItem_ApplyToAllSamples";
            this.barButtonItem_ApplyToAllSamples.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ApplyToAllSamples_ItemClick);
            // 
            // PeakTimeFilters_PRCS_UserControl
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.simpleButton_Remove);
            this.Controls.Add(this.simpleButton_Add);
            this.Controls.Add(this.radioButton_OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable);
            this.Controls.Add(this.labellabel_MaxPeakTime_Unit);
            this.Controls.Add(this.label_MinPeakTime_Unit);
            this.Controls.Add(this.label_ExcludedRange_PRCSList);
            this.Controls.Add(this.gridControl_ExcludedRange_PRCSList);
            this.Controls.Add(this.comboBoxEdit_MaxPeakTime);
            this.Controls.Add(this.comboBoxEdit_MinPeakTime);
            this.Controls.Add(this.label_MaxPeakTime);
            this.Controls.Add(this.label_MinPeakTime);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "PeakTimeFilters_PRCS_UserControl";
            this.Size = new System.Drawing.Size(848, 200);
            this.Load += new System.EventHandler(this.PeakTimeFilters_PRCS_UserControl_Load);
            this.SizeChanged += new System.EventHandler(this.PeakTimeFilters_PRCS_UserControl_SizeChanged);
            this.MouseEnter += new System.EventHandler(this.PeakTimeFilters_PRCS_UserControl_MouseEnter);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_MaxPeakTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_MinPeakTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_ExcludedRange_PRCSList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Makes this control the same size as the dock panel's client area; a 900x240 client area
        /// gives this control a Size of 900x240. dockPanel must be set before this handler fires.
        /// </summary>
        public void On_SizeChanged_DockPanel(object sender, System.EventArgs e)
        {
            this.Size = new Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
        }

        private void PeakTimeFilters_PRCS_UserControl_Load(object sender, System.EventArgs e)
        {
            // If Load fires again, the flag stops the binding below from running a second time.
            if (loaded == true) return;
            loaded = true;
         
            // Every later handler works on this reference, so edits made here go straight into the
            // detector's own PRCS object.
            pRCS = (PRCS)detectorData.pRCS;
            
            // load exclude from peak identification list
            gridControl_ExcludedRange_PRCSList.DataSource = pRCS.excludedRange_PRCSList;
            gridView_ExcludedRange_PRCSList = (DevExpress.XtraGrid.Views.Grid.GridView)gridControl_ExcludedRange_PRCSList.MainView;
            // Creates the grid control before UpdateControls runs, so the later column lookups by
            // field name act on a view that has already been built.
            gridControl_ExcludedRange_PRCSList.CreateControl();

            // UpdateControls has to run after loaded is set above, because it returns early when
            // loaded is false.
            UpdateControls();
            UpdatePhrases(); 
        }

        /// <summary>
        /// Copies the current pRCS values into the editors and rebuilds the grid setup. Paste calls
        /// it again after copying new filters in.
        /// </summary>
        public void UpdateControls()
        {            
            if (loaded == false) return;

            comboBoxEdit_MinPeakTime.Properties.Items.Clear();
            // The drop-down offers 10, 20, ... 1000. A typed value outside this list is still
            // accepted if it passes Validating, which allows 0 to 50000.
            for (int i = 1; i <= 100; i++)  comboBoxEdit_MinPeakTime.Properties.Items.Add(i * 10);
            comboBoxEdit_MinPeakTime.EditValue = pRCS.MinPeakTime;

            comboBoxEdit_MaxPeakTime.Properties.Items.Clear();
            for (int i = 1; i <= 100; i++)  comboBoxEdit_MaxPeakTime.Properties.Items.Add(i * 10);
            comboBoxEdit_MaxPeakTime.EditValue = pRCS.MaxPeakTime;

            radioButton_OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable.Checked = pRCS.OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable;
            // Red means the restriction is on and gray means it is off. The radio button's Click
            // handler repeats the same colouring and enabling logic, so the two places must change
            // together.
            if (pRCS.OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable == true)
                radioButton_OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable.ForeColor = Color.Red;
            else radioButton_OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable.ForeColor = Color.Gray;
            // While the restriction is on, the range grid and both time editors are disabled,
            // because in that mode those filters are ignored, as the Click handler's warning
            // states.
            if (pRCS.OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable == true)
            {
                gridControl_ExcludedRange_PRCSList.Enabled = false;
                comboBoxEdit_MaxPeakTime.Enabled = false;
                comboBoxEdit_MinPeakTime.Enabled = false;
            }
            else
            {
                gridControl_ExcludedRange_PRCSList.Enabled = true;
                comboBoxEdit_MaxPeakTime.Enabled = true;
                comboBoxEdit_MinPeakTime.Enabled = true;
            }

            // ---------- Load time filters list ------------------------			
            this.repositoryItemComboBox_ExcludedRange_PRCSList = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            for (int i = 0; i < 100; i++)
                repositoryItemComboBox_ExcludedRange_PRCSList.Items.Add(i * 10);
            this.repositoryItemComboBox_ExcludedRange_PRCSList.AutoHeight = false;
            this.repositoryItemComboBox_ExcludedRange_PRCSList.Name = "repositoryItemComboBox_ExcludedRange_PRCSList";
            // Runs after the repository item exists, so that CustomRowCellEdit hands out this new
            // instance.
            DO_Load_gridControl_ExcludedRange_PRCSList();
        }

        /// <summary>
        /// Replaces each caption with the phrase stored under its English key and applies the
        /// shared font. Bar items need UseOwnFont set before OwnFont takes effect.
        /// </summary>
        public void UpdatePhrases()
        {            
            label_ExcludedRange_PRCSList.Text = mainForm.phraseList["Excluded Time Range(s)"];
            label_ExcludedRange_PRCSList.Font = mainForm.UsedFont;
            
            radioButton_OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable.Text = mainForm.phraseList["Only recognized peak(s) located as peak(s) in the Global Constituent Table"];
            radioButton_OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable.Font = mainForm.UsedFont;
            
            label_MinPeakTime.Text = mainForm.phraseList["Min Peak Time"];
            label_MinPeakTime.Font = mainForm.UsedFont;
                        
            label_MaxPeakTime.Text = mainForm.phraseList["Max Peak Time"];
            label_MaxPeakTime.Font = mainForm.UsedFont;
                       
            // Both unit labels use the same phrase key.
            label_MinPeakTime_Unit.Text = mainForm.phraseList["(Min)"];
            label_MinPeakTime_Unit.Font = mainForm.UsedFont;
                        
            labellabel_MaxPeakTime_Unit.Text = mainForm.phraseList["(Min)"];
            labellabel_MaxPeakTime_Unit.Font = mainForm.UsedFont;
                        
            simpleButton_Add.Text = mainForm.phraseList["Add"];
            simpleButton_Add.Font = mainForm.UsedFont;
            
            simpleButton_Remove.Text = mainForm.phraseList["Remove"];
            simpleButton_Remove.Font = mainForm.UsedFont;
            
            barSubItem_Edit.Caption = mainForm.phraseList["Edit"];
            barSubItem_Edit.UseOwnFont = true;
            barSubItem_Edit.OwnFont = mainForm.UsedFont;
            
            barButtonItem_Copy.Caption = mainForm.phraseList["Copy"];
            barButtonItem_Copy.UseOwnFont = true;
            barButtonItem_Copy.OwnFont = mainForm.UsedFont;
            
            barButtonItem_Paste.Caption = mainForm.phraseList["Paste"];
            barButtonItem_Paste.UseOwnFont = true;
            barButtonItem_Paste.OwnFont = mainForm.UsedFont;
            
            barButtonItem_ApplyToAllSamples.Caption = mainForm.phraseList["Apply to all Samples"];
            barButtonItem_ApplyToAllSamples.UseOwnFont = true;
            barButtonItem_ApplyToAllSamples.OwnFont = mainForm.UsedFont;
        }
        
        private void PeakTimeFilters_PRCS_UserControl_SizeChanged(object sender, System.EventArgs e)
        {
        }             
        
        /// <summary>
        /// Validates on every key release, so a typed value is checked at once and, if accepted,
        /// stored in pRCS.MinPeakTime without waiting for focus to leave.
        /// </summary>
        private void comboBoxEdit_MinPeakTime_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            comboBoxEdit_MinPeakTime.DoValidate();
        }

        /// <summary>
        /// Choosing a drop-down item goes through the same validate-then-store path as typing.
        /// </summary>
        private void comboBoxEdit_MinPeakTime_SelectedValueChanged(object sender, System.EventArgs e)
        {
            comboBoxEdit_MinPeakTime.DoValidate();
        }

        private void comboBoxEdit_MinPeakTime_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            float value = 0;
            try
            {
                value = (float)Convert.ToDouble(comboBoxEdit_MinPeakTime.EditValue);
            }
            catch
            {
                // Cancelling keeps focus in the editor and suppresses Validated, so pRCS keeps its
                // previous value.
                e.Cancel = true;
                MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
                return;
            }

            if (value < 0 || value > 50000)
            {
                e.Cancel = true;
                MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
                return;
            }
        }
        
        private void comboBoxEdit_MinPeakTime_Validated(object sender, System.EventArgs e)
        {
            // Runs only after Validating did not cancel, so this conversion has already succeeded
            // once on the same EditValue.
            pRCS.MinPeakTime = (float)Convert.ToDouble(comboBoxEdit_MinPeakTime.EditValue);           
        }

        private void comboBoxEdit_MaxPeakTime_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Same key-release validation as the min editor, feeding pRCS.MaxPeakTime.
            comboBoxEdit_MaxPeakTime.DoValidate();
        }

        private void comboBoxEdit_MaxPeakTime_SelectedValueChanged(object sender, System.EventArgs e)
        {
            comboBoxEdit_MaxPeakTime.DoValidate();
        }

        /// <summary>
        /// Same checks as the min editor except that the lower bound is 1, so 0 is accepted as a
        /// minimum but not as a maximum.
        /// </summary>
        private void comboBoxEdit_MaxPeakTime_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            float value = 0;
            try
            {
                value = (float)Convert.ToDouble(comboBoxEdit_MaxPeakTime.EditValue);
            }
            catch
            {
                e.Cancel = true;
                MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
                return;
            }

            // For example, 0.5 is rejected here even though the min editor would accept it.
            if (value < 1 || value > 50000)
            {
                e.Cancel = true;
                MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
                return;
            }
        }
        
        private void comboBoxEdit_MaxPeakTime_Validated(object sender, System.EventArgs e)
        {
            // EditValue is converted again because Validating keeps its parsed value in a local
            // variable.
            pRCS.MaxPeakTime = (float)Convert.ToDouble(comboBoxEdit_MaxPeakTime.EditValue);         
        }
        
        /// <summary>
        /// Toggles the flag in pRCS on each click instead of reading the radio button's state, then
        /// forces Checked to match. A RadioButton cannot be unchecked by clicking it, so this
        /// toggle is what lets the user turn the option off.
        /// </summary>
        private void radioButton_OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable_Click(object sender, System.EventArgs e)
        {
            pRCS.OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable =
                !pRCS.OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable;

            radioButton_OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable.Checked = pRCS.OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable;
            if (pRCS.OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable == true)
            {
                radioButton_OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable.ForeColor = Color.Red;
                // The warning appears only when the option is switched on, and it names the size,
                // time and noise filters that the restriction overrides.
                MessageBox.Show(this, mainForm.phraseList["Enable this item will ignore all following the settings"] +
                    ": " + mainForm.phraseList["Size Filters"] + "," +
                    mainForm.phraseList["Time Filters"] + "," +
                    mainForm.phraseList["Noise Levels"]);
            }
            else radioButton_OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable.ForeColor = Color.Gray;
             
            if (pRCS.OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable == true)
            {
                gridControl_ExcludedRange_PRCSList.Enabled = false;
                comboBoxEdit_MaxPeakTime.Enabled = false;
                comboBoxEdit_MinPeakTime.Enabled = false;
            }
            else
            {
                gridControl_ExcludedRange_PRCSList.Enabled = true;
                comboBoxEdit_MaxPeakTime.Enabled = true;
                comboBoxEdit_MinPeakTime.Enabled = true;
            }            
        }        

        /// <summary>
        /// Sets the view options and attaches the four grid event handlers. Each handler is kept in
        /// a field and removed before a new one is added, so repeated UpdateControls calls leave
        /// exactly one subscription per event.
        /// </summary>
        private void DO_Load_gridControl_ExcludedRange_PRCSList()
        {
            gridView_ExcludedRange_PRCSList.OptionsCustomization.AllowSort = false;
            gridView_ExcludedRange_PRCSList.OptionsSelection.MultiSelect = false;
            gridView_ExcludedRange_PRCSList.GroupPanelText = "";
            gridView_ExcludedRange_PRCSList.OptionsView.ColumnAutoWidth = true;
            gridView_ExcludedRange_PRCSList.OptionsView.ShowGroupPanel = false;

            // Hides every generated column, then shows only BeginTime and EndTime at positions 0
            // and 1. These lookups by name expect the bound element type to have properties with
            // those names.
            for (int i = 0; i < gridView_ExcludedRange_PRCSList.Columns.Count; i++)
                gridView_ExcludedRange_PRCSList.Columns[i].VisibleIndex = -1;

            gridView_ExcludedRange_PRCSList.Columns["BeginTime"].VisibleIndex = 0;
            gridView_ExcludedRange_PRCSList.Columns["BeginTime"].Width = 160;
            gridView_ExcludedRange_PRCSList.Columns["BeginTime"].Caption = mainForm.phraseList["Begin Time"];

            gridView_ExcludedRange_PRCSList.Columns["EndTime"].VisibleIndex = 1;
            gridView_ExcludedRange_PRCSList.Columns["EndTime"].Width = 160;
            gridView_ExcludedRange_PRCSList.Columns["EndTime"].Caption = mainForm.phraseList["End Time"];

            if (customRowCellEditEventHandler != null)
                gridView_ExcludedRange_PRCSList.CustomRowCellEdit -= customRowCellEditEventHandler;
            customRowCellEditEventHandler = new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(
                this.On_CustomRowCellEdit_gridView_ExcludedRange_PRCSList);
            gridView_ExcludedRange_PRCSList.CustomRowCellEdit += customRowCellEditEventHandler;

            if (baseContainerValidateEditorEventHandler != null)
                gridView_ExcludedRange_PRCSList.ValidatingEditor -= baseContainerValidateEditorEventHandler;
            baseContainerValidateEditorEventHandler = new
                DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.On_ValidatingEditor_gridView_ExcludedRange_PRCSList);
            gridView_ExcludedRange_PRCSList.ValidatingEditor += baseContainerValidateEditorEventHandler;

            if (cellValueChangedEventHandler != null)
                gridView_ExcludedRange_PRCSList.CellValueChanged -= cellValueChangedEventHandler;
            cellValueChangedEventHandler = new
                DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView_ExcludedRange_PRCSList_CellValueChanged);
            gridView_ExcludedRange_PRCSList.CellValueChanged += cellValueChangedEventHandler;

            if (eventHandler != null)
                gridView_ExcludedRange_PRCSList.ShownEditor -= eventHandler;
            eventHandler = new System.EventHandler(this.gridView_ExcludedRange_PRCSList_ShownEditor);
            gridView_ExcludedRange_PRCSList.ShownEditor += eventHandler;
        }

        /// <summary>
        /// Both time columns edit through the shared combo. Any other column keeps its default
        /// editor, although only these two columns are visible.
        /// </summary>
        private void On_CustomRowCellEdit_gridView_ExcludedRange_PRCSList(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
            if (e.Column.FieldName == "BeginTime")
            {
                e.RepositoryItem = this.repositoryItemComboBox_ExcludedRange_PRCSList;
                return;
            }
            if (e.Column.FieldName == "EndTime")
            {
                e.RepositoryItem = this.repositoryItemComboBox_ExcludedRange_PRCSList;
                return;
            }
        }

        /// <summary>
        /// The stored delegates let DO_Load_gridControl_ExcludedRange_PRCSList unsubscribe exactly
        /// the handler it added on its previous run.
        /// </summary>
        public DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler
            baseContainerValidateEditorEventHandler = null;
        public DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler
            customRowCellEditEventHandler = null;
        public DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler
            cellValueChangedEventHandler = null;
        public System.EventHandler
            eventHandler = null; 

        /// <summary>
        /// Checks an edited time cell before the grid commits it. BeginTime must lie in 0 to 50000
        /// and not exceed the row's EndTime, and EndTime must lie in 1 to 50000 and not fall below
        /// its BeginTime. For a row with BeginTime 20 and EndTime 30, entering 40 as BeginTime or
        /// 10 as EndTime is rejected.
        /// </summary>
        private void On_ValidatingEditor_gridView_ExcludedRange_PRCSList(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
            // A focused handle outside the list's index range, such as the negative handle of a
            // special row, is left unchecked.
            if (view.FocusedRowHandle < 0 || view.FocusedRowHandle >= pRCS.excludedRange_PRCSList.Count)
            {
                return;
            }            

            if (view.FocusedColumn.FieldName == "BeginTime")
            {                
                float TheValue = 0;
                try
                {
                    TheValue = (float)Convert.ToDouble(e.Value);
                }
                catch
                {
                    e.Valid = false;
                    MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
                    return;
                }

                // Compares against the row's stored EndTime, because only one cell editor is open
                // at a time.
                ExcludedRange_PRCS excludedRange_PRCS = (ExcludedRange_PRCS)view.GetRow(view.FocusedRowHandle);
                if (TheValue < 0 || TheValue > 50000 || TheValue > excludedRange_PRCS.EndTime)
                {
                    MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
                    e.Valid = false;
                    return;
                }
            }
            else if (view.FocusedColumn.FieldName == "EndTime")
            {
                float TheValue = 0;
                try
                {
                    TheValue = (float)Convert.ToDouble(e.Value);
                }
                catch
                {
                    e.Valid = false;
                    MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
                    return;
                }

                // Same row lookup as for BeginTime, this time comparing the new EndTime with the
                // stored BeginTime.
                ExcludedRange_PRCS excludedRange_PRCS = (ExcludedRange_PRCS)view.GetRow(view.FocusedRowHandle);
                if (TheValue < 1 || TheValue > 50000 || TheValue < excludedRange_PRCS.BeginTime)
                {
                    MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
                    e.Valid = false;
                }
            }
        }

        private void gridView_ExcludedRange_PRCSList_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
            // Asks the view to validate its active editor each time a cell value changes.
            view.ValidateEditor();
        }

        /// <summary>
        /// Hooks TextChanged every time a cell editor opens, so typing is validated at once.
        /// Removing the handler first stops it from being added twice when the same editor instance
        /// is shown again.
        /// </summary>
        private void gridView_ExcludedRange_PRCSList_ShownEditor(object sender, System.EventArgs e)
        {
            DevExpress.XtraEditors.BaseEdit be = this.gridView_ExcludedRange_PRCSList.ActiveEditor;
            be.TextChanged -= new EventHandler(this.gridView_ExcludedRange_PRCSList_editor_TextChanged);
            be.TextChanged += new EventHandler(this.gridView_ExcludedRange_PRCSList_editor_TextChanged);
        }

        private void gridView_ExcludedRange_PRCSList_editor_TextChanged(object sender, EventArgs e)
        {
            // Validates on every keystroke, so an out-of-limits value is reported while typing
            // rather than when the cell loses focus.
            this.gridView_ExcludedRange_PRCSList.ValidateEditor();
        }

        private void simpleButton_Add_Click(object sender, System.EventArgs e)
        {
            // Appends a new range built with a reference to the list it joins; ExcludedRange_PRCS
            // sets its initial times.
            ExcludedRange_PRCS excludedRange_PRCS = new ExcludedRange_PRCS(pRCS.excludedRange_PRCSList);
            pRCS.excludedRange_PRCSList.Add(excludedRange_PRCS);
        }

        private void simpleButton_Remove_Click(object sender, System.EventArgs e)
        {
            // A negative handle means no data row is focused, for example when the grid is empty.
            // The message is shown and nothing is removed.
            if (gridView_ExcludedRange_PRCSList.FocusedRowHandle < 0)
            {
                MessageBox.Show(mainForm.phraseList["No Used Device selected"]);
                return;
            }
            ExcludedRange_PRCS excludedRange_PRCS = (ExcludedRange_PRCS)gridView_ExcludedRange_PRCSList.GetRow(
                gridView_ExcludedRange_PRCSList.FocusedRowHandle);
            // Removes the row object by reference from the model list, then refreshes the grid so
            // the row disappears from view.
            pRCS.excludedRange_PRCSList.Remove(excludedRange_PRCS);
            gridControl_ExcludedRange_PRCSList.RefreshDataSource();
        }

        private void PeakTimeFilters_PRCS_UserControl_MouseEnter(object sender, System.EventArgs e)
        {
            // Entering the control records user activity on sampleRun with the current local time.
            sampleRun.latestUserInterActiveDateTime = DateTime.Now;
        }

        private void gridControl_ExcludedRange_PRCSList_MouseEnter(object sender, System.EventArgs e)
        {            
            // The grid needs its own handler because mouse events over a child control are not
            // raised on this control.
            sampleRun.latestUserInterActiveDateTime = DateTime.Now;
        }

        /// <summary>
        /// Clears earlier copied files, then writes the current filters to a fixed file name in the
        /// shared copy folder, where Paste looks for them.
        /// </summary>
        private void barButtonItem_Copy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MainForm.RemoveCopyedFiles_DeviceListPath_localInstrumentServer();
            
            string p_strDirectory = MainForm.Get_CEO_TemporaryFolder_localInstrumentServer_ForCopy();
            string filename = p_strDirectory + "\\" + "PeakTimeFilters.bin";
            // FileMode.Create overwrites any earlier copy, and FileShare.Read lets readers open
            // the file while it is being written.
            Stream stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.Read);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter
                formatter_Prep = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            // PRCS decides what is written through Serialize, and Paste reads it back with the
            // matching DeSerialize.
            pRCS.Serialize(stream, formatter_Prep);
            stream.Close();
        }

        /// <summary>
        /// Does nothing if no copy file exists. Otherwise it loads the file into a separate PRCS,
        /// copies only the peak time filters into this control's pRCS, and refreshes the editors.
        /// </summary>
        private void barButtonItem_Paste_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {            
            string p_strDirectory = MainForm.Get_CEO_TemporaryFolder_localInstrumentServer_ForCopy();
            string filename = p_strDirectory + "\\" + "PeakTimeFilters.bin";
            if (File.Exists(filename) == false) return;
            Stream stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter
                formatter_Prep = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            // A temporary PRCS built with a null argument holds the file's values only long enough
            // for CopyFrom_PeakTimeFilters.
            PRCS fromPRCS = new PRCS(null);
            fromPRCS.DeSerialize(stream, formatter_Prep);
            this.pRCS.CopyFrom_PeakTimeFilters(fromPRCS);
            stream.Close();
            UpdateControls();

            // Re-identification is optional and is offered only after the new filters are in
            // place.
            if (MessageBox.Show(mainForm.phraseList["Update peak identification"], mainForm.phraseList["Update peak identification"],
                MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)detectorData.Get_ParentObject("GUI_TimeProgram");
                // Waits up to 10 seconds for notIDCPI to be signalled. If it is, Reset blocks
                // other waiters until the Set below; if the wait times out, nothing is updated.
                if (detectorData.notIDCPI.WaitOne(10000, true) == true)
                {
                    detectorData.notIDCPI.Reset();
                    // Peak identification is skipped while the time program's scheduler exists,
                    // and a message is shown instead.
                    if (gUI_TimeProgram.detector_Scheduler == null)
                    {
                        detectorData.UpdatePeakIdentification();
                    }
                    else
                    {
                        MessageBox.Show(mainForm.phraseList["The GUI_TimeProgram is running"]);
                    }
                    // Set runs on both branches, so the handle is released even when the scheduler
                    // blocks the update.
                    detectorData.notIDCPI.Set();
                }
            }            
        }

        /// <summary>
        /// Copies this detector's peak filters to every sample through the parent Sequence. It can
        /// then re-run peak identification for all peaks, refresh random IDs and metadata, and
        /// rebuild all standard curves.
        /// </summary>
        private void barButtonItem_ApplyToAllSamples_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Sequence sequence = (Sequence)pRCS.Get_ParentObject("Sequence");
            sequence.Update_PeakFilters(detectorData);

            if (MessageBox.Show(mainForm.phraseList["Update peak identification"], mainForm.phraseList["Update peak identification"],
                MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // The filters have already been copied at this point; only the re-identification
                // is refused while the sequence's scheduler exists.
                if (sequence.stepsScheduler != null)
                {
                    MessageBox.Show(mainForm.phraseList["The Sequence is running"]);
                    return;
                }
                // Each of the following calls covers both standard and unknown samples.
                sequence.UpdatePeakIdentification_AllPeaks(detectorData, Calculations.enum_Usage.Both_Standard_Unknown, true);

                sequence.CheckToSet_randomID_StdComponet_AllPeaks(null, Calculations.enum_Usage.Both_Standard_Unknown);
                sequence.UpdateAll_MetaData(null, Calculations.enum_Usage.Both_Standard_Unknown);

                // Standard curves are rebuilt last, after identification and metadata have been
                // updated.
                sequence.standards.UpdateAllStandardCurve();
            }
        }
	}
}
