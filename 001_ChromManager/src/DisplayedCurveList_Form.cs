/*
 * A Windows Forms dialog that edits how a displayed curve list is drawn. A grid shows one row per
 * curve, with its index, axis text and color, line width, left alignment, display flags and a link
 * to per-curve peak data. Checkboxes and buttons set list-wide options. The constructor finds the
 * related detector data, sample run and sequence through Get_ParentObject. Load then translates
 * captions through mainForm.phraseList, binds the grid to the list and configures its columns.
 * Each handler writes its change straight into the list, a curve or the sample run. Both closing
 * actions copy the owner's location and size before returning DialogResult.OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraBars;
using DevExpress.Utils;
namespace ChromManager
{
	public class DisplayedCurveList_Form : System.Windows.Forms.Form
    {
        #region UI
        /// <summary>
        /// Supplies the phraseList translations and UsedFont read throughout Load and the handlers,
        /// so it must be set before the form is shown.
        /// </summary>
        public MainForm mainForm=null;
        /// <summary>
        /// The list being edited: the grid's DataSource, and the object the checkbox, color, font
        /// and cyclic handlers write into.
        /// </summary>
        public DisplayedCurveList displayedCurveList = null;
        /// <summary>
        /// Parent DisplayedObject of the list, or null when the list has none; a
        /// randomID_DisplayedObject of -1 selects a different parent lookup in the constructor and
        /// a different title in Load.
        /// </summary>
        public DisplayedObject displayedObject=null;
        /// <summary>
        /// Resolved in the constructor along one of three paths, then used to find sampleRun,
        /// sequence and the title's Sample.
        /// </summary>
        public DetectorData detectorData=null;
        /// <summary>
        /// Parent run of detectorData; its displayMode sets two column widths and its Cycle is
        /// written by the Cycle combo.
        /// </summary>
        public SampleRun sampleRun=null;
        public Sequence sequence=null;
		private DevExpress.XtraGrid.GridControl gridControl_DisplayedCurveList;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        /// <summary>
        /// Assigned in Load from the grid's MainView; stays null until then, which is why
        /// DO_Load_gridControl_DisplayedCurveList checks it.
        /// </summary>
        public DevExpress.XtraGrid.Views.Grid.GridView gridView_DisplayedCurveList=null;
        /// <summary>
        /// Created in DO_Load_gridControl_DisplayedCurveList with the integers 1 to 9; it is both
        /// the CurveLineWidth cell editor and the set that ValidatingEditor checks against.
        /// </summary>
        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_CurveLineWidth;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Ok;
        private System.Windows.Forms.CheckBox checkBox_DisplayedRangeSaved;
        private System.Windows.Forms.Button button_BackColor;
        private System.Windows.Forms.CheckBox checkBox_TimeAxisDisplayed;
        private System.Windows.Forms.CheckBox checkBox_RemarksDisplayed;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_InitialDisplayedRanges;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Remove;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_PeakFont;
        private CheckBox checkBox_NeedSurroundingRectangle;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox3;
        /// <summary>
        /// The cyclic-voltammetry editors below are wired to validating handlers, but
        /// CheckToUpdateCyclicControls hides them and their group on every Load.
        /// </summary>
        public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_Initial_E;
        public Label label_Initial_E;
        public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_High_E;
        public Label label_High_E;
        public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_Low_E;
        public Label label_Low_E;
        public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_ScanRate;
        public Label label_ScanRate;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox4;
        private GroupBox groupBox_CyclicVotamentry;
        public Label label_Cycle;
        public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_Cycle;
        /// <summary>
        /// Designer container released in Dispose.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion

		/// <summary>
		/// Both arguments are dereferenced here or in Load, so neither may be null.
		/// </summary>
		public DisplayedCurveList_Form(DisplayedCurveList displayedCurveList,MainForm mainForm)
		{
            this.displayedCurveList = displayedCurveList;
            // The DisplayedObject ancestor decides where the detector data comes from.
            displayedObject = (DisplayedObject)displayedCurveList.Get_ParentObject("DisplayedObject");
            if (displayedObject != null)
            {
                // An ID of -1 means the detector data is an ancestor of the displayed object
                // itself.
                if (displayedObject.randomID_DisplayedObject == -1)
                {
                    detectorData = (DetectorData)displayedObject.Get_ParentObject("DetectorData");
                }
                else
                {
                    // Otherwise the sequence that owns the displayed object resolves the matching
                    // detector data.
                    sequence = (Sequence)displayedObject.Get_ParentObject("Sequence");
                    detectorData = sequence.Get_DetectorData(displayedObject);
                }
            }
            else
            {
                // No displayed object: the detector data is an ancestor of the list directly.
                detectorData = (DetectorData)displayedCurveList.Get_ParentObject("DetectorData");
            }
            // Both lookups start from detectorData, so the sequence found above, if any, is
            // replaced by detectorData's own Sequence ancestor.
            sampleRun = (SampleRun)detectorData.Get_ParentObject("SampleRun");
            sequence = (Sequence)detectorData.Get_ParentObject("Sequence");
            this.mainForm = mainForm;

			//
			// Required for Windows Form Designer support
			//
            InitializeComponent();
        }
		/// <summary>
		/// Disposes the designer container when disposing is true, then lets the base form release
		/// its own resources.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer layout. Besides placing controls, it attaches every handler in this class
		/// except the grid-view and in-editor ones, which DO_Load_gridControl_DisplayedCurveList
		/// and ShownEditor attach.
		/// </summary>
		private void InitializeComponent()
		{
            this.gridControl_DisplayedCurveList = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.simpleButton_Ok = new DevExpress.XtraEditors.SimpleButton();
            this.checkBox_DisplayedRangeSaved = new System.Windows.Forms.CheckBox();
            this.button_BackColor = new System.Windows.Forms.Button();
            this.checkBox_TimeAxisDisplayed = new System.Windows.Forms.CheckBox();
            this.checkBox_RemarksDisplayed = new System.Windows.Forms.CheckBox();
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barButtonItem_InitialDisplayedRanges = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_PeakFont = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemComboBox3 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemComboBox4 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barButtonItem_Remove = new DevExpress.XtraBars.BarButtonItem();
            this.checkBox_NeedSurroundingRectangle = new System.Windows.Forms.CheckBox();
            this.comboBoxEdit_Initial_E = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_Initial_E = new System.Windows.Forms.Label();
            this.comboBoxEdit_High_E = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_High_E = new System.Windows.Forms.Label();
            this.comboBoxEdit_Low_E = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_Low_E = new System.Windows.Forms.Label();
            this.comboBoxEdit_ScanRate = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_ScanRate = new System.Windows.Forms.Label();
            this.groupBox_CyclicVotamentry = new System.Windows.Forms.GroupBox();
            this.label_Cycle = new System.Windows.Forms.Label();
            this.comboBoxEdit_Cycle = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_DisplayedCurveList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Initial_E.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_High_E.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Low_E.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ScanRate.Properties)).BeginInit();
            this.groupBox_CyclicVotamentry.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Cycle.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl_DisplayedCurveList
            // 
            this.gridControl_DisplayedCurveList.EmbeddedNavigator.Name = "";
            this.gridControl_DisplayedCurveList.Location = new System.Drawing.Point(8, 24);
            this.gridControl_DisplayedCurveList.MainView = this.gridView1;
            this.gridControl_DisplayedCurveList.Name = "gridControl_DisplayedCurveList";
            this.gridControl_DisplayedCurveList.Size = new System.Drawing.Size(880, 167);
            this.gridControl_DisplayedCurveList.TabIndex = 0;
            this.gridControl_DisplayedCurveList.Text = "gridControl1";
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl_DisplayedCurveList;
            this.gridView1.Name = "gridView1";
            // 
            // simpleButton_Ok
            // 
            this.simpleButton_Ok.Location = new System.Drawing.Point(288, 312);
            this.simpleButton_Ok.Name = "simpleButton_Ok";
            this.simpleButton_Ok.Size = new System.Drawing.Size(134, 32);
            this.simpleButton_Ok.TabIndex = 1;
            this.simpleButton_Ok.Text = "OK";
            this.simpleButton_Ok.Click += new System.EventHandler(this.simpleButton_Ok_Click);
            // 
            // checkBox_DisplayedRangeSaved
            // 
            this.checkBox_DisplayedRangeSaved.Location = new System.Drawing.Point(16, 216);
            this.checkBox_DisplayedRangeSaved.Name = "checkBox_DisplayedRangeSaved";
            this.checkBox_DisplayedRangeSaved.Size = new System.Drawing.Size(235, 20);
            this.checkBox_DisplayedRangeSaved.TabIndex = 2;
            this.checkBox_DisplayedRangeSaved.Text = "Displayed Range Saved";
            this.checkBox_DisplayedRangeSaved.CheckedChanged += new System.EventHandler(this.checkBox_DisplayedRangeSaved_CheckedChanged);
            // 
            // button_BackColor
            // 
            this.button_BackColor.Location = new System.Drawing.Point(288, 208);
            this.button_BackColor.Name = "button_BackColor";
            this.button_BackColor.Size = new System.Drawing.Size(144, 24);
            this.button_BackColor.TabIndex = 4;
            this.button_BackColor.Text = "Back color";
            this.button_BackColor.Click += new System.EventHandler(this.button_BackColor_Click);
            // 
            // checkBox_TimeAxisDisplayed
            // 
            this.checkBox_TimeAxisDisplayed.Location = new System.Drawing.Point(16, 248);
            this.checkBox_TimeAxisDisplayed.Name = "checkBox_TimeAxisDisplayed";
            this.checkBox_TimeAxisDisplayed.Size = new System.Drawing.Size(235, 20);
            this.checkBox_TimeAxisDisplayed.TabIndex = 5;
            this.checkBox_TimeAxisDisplayed.Text = "TimeAxis Displayed";
            this.checkBox_TimeAxisDisplayed.CheckedChanged += new System.EventHandler(this.checkBox_TimeAxisDisplayed_CheckedChanged);
            // 
            // checkBox_RemarksDisplayed
            // 
            this.checkBox_RemarksDisplayed.Location = new System.Drawing.Point(16, 280);
            this.checkBox_RemarksDisplayed.Name = "checkBox_RemarksDisplayed";
            this.checkBox_RemarksDisplayed.Size = new System.Drawing.Size(235, 20);
            this.checkBox_RemarksDisplayed.TabIndex = 6;
            this.checkBox_RemarksDisplayed.Text = "Remarks Displayed";
            this.checkBox_RemarksDisplayed.CheckedChanged += new System.EventHandler(this.checkBox_RemarksDisplayed_CheckedChanged);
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
            this.barButtonItem_InitialDisplayedRanges,
            this.barButtonItem_PeakFont});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 12;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1,
            this.repositoryItemComboBox2,
            this.repositoryItemComboBox3,
            this.repositoryItemTextEdit1,
            this.repositoryItemComboBox4});
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_InitialDisplayedRanges),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_PeakFont)});
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Custom 1";
            // 
            // barButtonItem_InitialDisplayedRanges
            // 
            this.barButtonItem_InitialDisplayedRanges.Caption = "Initial displayed ranges";
            this.barButtonItem_InitialDisplayedRanges.Id = 0;
            this.barButtonItem_InitialDisplayedRanges.Name = "barButtonItem_InitialDisplayedRanges";
            this.barButtonItem_InitialDisplayedRanges.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_InitialDisplayedRanges_ItemClick);
            // 
            // barButtonItem_PeakFont
            // 
            this.barButtonItem_PeakFont.Caption = "Peak Font";
            this.barButtonItem_PeakFont.Id = 6;
            this.barButtonItem_PeakFont.Name = "barButtonItem_PeakFont";
            this.barButtonItem_PeakFont.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_PeakFont_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(912, 23);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 366);
            this.barDockControlBottom.Size = new System.Drawing.Size(912, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 23);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 343);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(912, 23);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 343);
            // 
            // repositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.AutoHeight = false;
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            // 
            // repositoryItemComboBox2
            // 
            this.repositoryItemComboBox2.AutoHeight = false;
            this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
            // 
            // repositoryItemComboBox3
            // 
            this.repositoryItemComboBox3.AutoHeight = false;
            this.repositoryItemComboBox3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.repositoryItemComboBox3.Name = "repositoryItemComboBox3";
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // repositoryItemComboBox4
            // 
            this.repositoryItemComboBox4.AutoHeight = false;
            this.repositoryItemComboBox4.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.repositoryItemComboBox4.Name = "repositoryItemComboBox4";
            // 
            // barButtonItem_Remove
            // 
            this.barButtonItem_Remove.Id = -1;
            this.barButtonItem_Remove.Name = "barButtonItem_Remove";
            // 
            // checkBox_NeedSurroundingRectangle
            // 
            this.checkBox_NeedSurroundingRectangle.Location = new System.Drawing.Point(16, 312);
            this.checkBox_NeedSurroundingRectangle.Name = "checkBox_NeedSurroundingRectangle";
            this.checkBox_NeedSurroundingRectangle.Size = new System.Drawing.Size(235, 20);
            this.checkBox_NeedSurroundingRectangle.TabIndex = 7;
            this.checkBox_NeedSurroundingRectangle.Text = "Need surrounding rectangle";
            this.checkBox_NeedSurroundingRectangle.CheckedChanged += new System.EventHandler(this.checkBox_NeedSurroundingRectangle_CheckedChanged);
            // 
            // comboBoxEdit_Initial_E
            // 
            this.comboBoxEdit_Initial_E.EditValue = "_Initial_E";
            this.comboBoxEdit_Initial_E.Location = new System.Drawing.Point(144, 24);
            this.comboBoxEdit_Initial_E.Name = "comboBoxEdit_Initial_E";
            this.comboBoxEdit_Initial_E.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.comboBoxEdit_Initial_E.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
            this.comboBoxEdit_Initial_E.Size = new System.Drawing.Size(56, 18);
            this.comboBoxEdit_Initial_E.TabIndex = 43;
            this.comboBoxEdit_Initial_E.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_Initial_E_Validating);
            this.comboBoxEdit_Initial_E.Validated += new System.EventHandler(this.comboBoxEdit_Initial_E_Validated);
            this.comboBoxEdit_Initial_E.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_Initial_E_KeyUp);
            this.comboBoxEdit_Initial_E.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_Initial_E_SelectedIndexChanged);
            // 
            // label_Initial_E
            // 
            this.label_Initial_E.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_Initial_E.Location = new System.Drawing.Point(40, 24);
            this.label_Initial_E.Name = "label_Initial_E";
            this.label_Initial_E.Size = new System.Drawing.Size(104, 23);
            this.label_Initial_E.TabIndex = 42;
            this.label_Initial_E.Text = "Initial_E";
            // 
            // comboBoxEdit_High_E
            // 
            this.comboBoxEdit_High_E.EditValue = "_High_E";
            this.comboBoxEdit_High_E.Location = new System.Drawing.Point(144, 48);
            this.comboBoxEdit_High_E.Name = "comboBoxEdit_High_E";
            this.comboBoxEdit_High_E.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.comboBoxEdit_High_E.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
            this.comboBoxEdit_High_E.Size = new System.Drawing.Size(56, 18);
            this.comboBoxEdit_High_E.TabIndex = 41;
            this.comboBoxEdit_High_E.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_High_E_Validating);
            this.comboBoxEdit_High_E.Validated += new System.EventHandler(this.comboBoxEdit_High_E_Validated);
            this.comboBoxEdit_High_E.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_High_E_KeyUp);
            this.comboBoxEdit_High_E.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_High_E_SelectedIndexChanged);
            // 
            // label_High_E
            // 
            this.label_High_E.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_High_E.Location = new System.Drawing.Point(40, 48);
            this.label_High_E.Name = "label_High_E";
            this.label_High_E.Size = new System.Drawing.Size(104, 23);
            this.label_High_E.TabIndex = 40;
            this.label_High_E.Text = "High_E";
            // 
            // comboBoxEdit_Low_E
            // 
            this.comboBoxEdit_Low_E.EditValue = "_Low_E";
            this.comboBoxEdit_Low_E.Location = new System.Drawing.Point(144, 72);
            this.comboBoxEdit_Low_E.Name = "comboBoxEdit_Low_E";
            this.comboBoxEdit_Low_E.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.comboBoxEdit_Low_E.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
            this.comboBoxEdit_Low_E.Size = new System.Drawing.Size(56, 18);
            this.comboBoxEdit_Low_E.TabIndex = 47;
            this.comboBoxEdit_Low_E.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_Low_E_Validating);
            this.comboBoxEdit_Low_E.Validated += new System.EventHandler(this.comboBoxEdit_Low_E_Validated);
            this.comboBoxEdit_Low_E.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_Low_E_KeyUp);
            this.comboBoxEdit_Low_E.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_Low_E_SelectedIndexChanged);
            // 
            // label_Low_E
            // 
            this.label_Low_E.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_Low_E.Location = new System.Drawing.Point(40, 72);
            this.label_Low_E.Name = "label_Low_E";
            this.label_Low_E.Size = new System.Drawing.Size(104, 23);
            this.label_Low_E.TabIndex = 46;
            this.label_Low_E.Text = "Low_E";
            // 
            // comboBoxEdit_ScanRate
            // 
            this.comboBoxEdit_ScanRate.EditValue = "_ScanRate";
            this.comboBoxEdit_ScanRate.Location = new System.Drawing.Point(144, 96);
            this.comboBoxEdit_ScanRate.Name = "comboBoxEdit_ScanRate";
            this.comboBoxEdit_ScanRate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.comboBoxEdit_ScanRate.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
            this.comboBoxEdit_ScanRate.Size = new System.Drawing.Size(56, 18);
            this.comboBoxEdit_ScanRate.TabIndex = 45;
            this.comboBoxEdit_ScanRate.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_ScanRate_Validating);
            this.comboBoxEdit_ScanRate.Validated += new System.EventHandler(this.comboBoxEdit_ScanRate_Validated);
            this.comboBoxEdit_ScanRate.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_ScanRate_KeyUp);
            this.comboBoxEdit_ScanRate.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_ScanRate_SelectedIndexChanged);
            // 
            // label_ScanRate
            // 
            this.label_ScanRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_ScanRate.Location = new System.Drawing.Point(40, 96);
            this.label_ScanRate.Name = "label_ScanRate";
            this.label_ScanRate.Size = new System.Drawing.Size(104, 23);
            this.label_ScanRate.TabIndex = 44;
            this.label_ScanRate.Text = "Scan rate";
            // 
            // groupBox_CyclicVotamentry
            // 
            this.groupBox_CyclicVotamentry.Controls.Add(this.label_Cycle);
            this.groupBox_CyclicVotamentry.Controls.Add(this.comboBoxEdit_Cycle);
            this.groupBox_CyclicVotamentry.Controls.Add(this.label_Low_E);
            this.groupBox_CyclicVotamentry.Controls.Add(this.comboBoxEdit_Low_E);
            this.groupBox_CyclicVotamentry.Controls.Add(this.comboBoxEdit_ScanRate);
            this.groupBox_CyclicVotamentry.Controls.Add(this.label_ScanRate);
            this.groupBox_CyclicVotamentry.Controls.Add(this.label_High_E);
            this.groupBox_CyclicVotamentry.Controls.Add(this.comboBoxEdit_High_E);
            this.groupBox_CyclicVotamentry.Controls.Add(this.label_Initial_E);
            this.groupBox_CyclicVotamentry.Controls.Add(this.comboBoxEdit_Initial_E);
            this.groupBox_CyclicVotamentry.Location = new System.Drawing.Point(592, 208);
            this.groupBox_CyclicVotamentry.Name = "groupBox_CyclicVotamentry";
            this.groupBox_CyclicVotamentry.Size = new System.Drawing.Size(216, 152);
            this.groupBox_CyclicVotamentry.TabIndex = 48;
            this.groupBox_CyclicVotamentry.TabStop = false;
            this.groupBox_CyclicVotamentry.Text = "Cyclic Votamentry";
            // 
            // label_Cycle
            // 
            this.label_Cycle.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_Cycle.Location = new System.Drawing.Point(40, 120);
            this.label_Cycle.Name = "label_Cycle";
            this.label_Cycle.Size = new System.Drawing.Size(104, 23);
            this.label_Cycle.TabIndex = 48;
            this.label_Cycle.Text = "Cycle";
            // 
            // comboBoxEdit_Cycle
            // 
            this.comboBoxEdit_Cycle.EditValue = "Cycle";
            this.comboBoxEdit_Cycle.Location = new System.Drawing.Point(144, 120);
            this.comboBoxEdit_Cycle.Name = "comboBoxEdit_Cycle";
            this.comboBoxEdit_Cycle.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.comboBoxEdit_Cycle.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
            this.comboBoxEdit_Cycle.Size = new System.Drawing.Size(56, 18);
            this.comboBoxEdit_Cycle.TabIndex = 49;
            this.comboBoxEdit_Cycle.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_Cycle_Validating);
            this.comboBoxEdit_Cycle.Validated += new System.EventHandler(this.comboBoxEdit_Cycle_Validated);
            this.comboBoxEdit_Cycle.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_Cycle_KeyUp);
            this.comboBoxEdit_Cycle.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_Cycle_SelectedIndexChanged);
            // 
            // DisplayedCurveList_Form
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(912, 366);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox_CyclicVotamentry);
            this.Controls.Add(this.checkBox_NeedSurroundingRectangle);
            this.Controls.Add(this.checkBox_RemarksDisplayed);
            this.Controls.Add(this.checkBox_TimeAxisDisplayed);
            this.Controls.Add(this.button_BackColor);
            this.Controls.Add(this.checkBox_DisplayedRangeSaved);
            this.Controls.Add(this.simpleButton_Ok);
            this.Controls.Add(this.gridControl_DisplayedCurveList);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "DisplayedCurveList_Form";
            this.Text = "Displayed Curve List";
            this.Load += new System.EventHandler(this.DisplayedCurveList_Form_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_DisplayedCurveList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Initial_E.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_High_E.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Low_E.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ScanRate.Properties)).EndInit();
            this.groupBox_CyclicVotamentry.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Cycle.Properties)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Runs once before first display and fills every control from the list's current state.
        /// Setting the checkboxes' Checked values can raise their CheckedChanged handlers, which
        /// write the same values back.
        /// </summary>
        private void DisplayedCurveList_Form_Load(object sender, EventArgs e)
        {
            Text = mainForm.phraseList["Displayed Curve List"];
            Text += ": ";
            // A null displayed object, or any ID other than -1, gets the sample name in the title;
            // only the -1 case is labelled as the current object.
            if (displayedObject == null || displayedObject.randomID_DisplayedObject!=-1)
            {
                Sample sample = (Sample)detectorData.Get_ParentObject("Sample");
                Text += mainForm.phraseList["Sample"] + mainForm.phraseList["Name"] + ": " + sample.Name;
                // The run's 1-based index is appended only when the sample has several runs, e.g.
                // "…: Sample1(2)" for its second run.
                if (sample.sampleRunList.Count > 1)
                {
                    Text = Text + "(" + sampleRun.IndexInList_1_Based + ")";
                }
            }
            else if (displayedObject != null && displayedObject.randomID_DisplayedObject == -1)
            {
                Text+=mainForm.phraseList["Current object"];
            }
            Font = mainForm.UsedFont;
            barButtonItem_InitialDisplayedRanges.Caption = mainForm.phraseList["Initial displayed ranges"];
            barButtonItem_InitialDisplayedRanges.UseOwnFont = true;
            barButtonItem_InitialDisplayedRanges.OwnFont = mainForm.UsedFont;
            barButtonItem_PeakFont.Caption = mainForm.phraseList["Peak Font"];
            barButtonItem_PeakFont.UseOwnFont = true;
            // The peak-font button previews the list's font family and style at the UI font size,
            // so a large peak font still fits the bar.
            barButtonItem_PeakFont.OwnFont = new Font(displayedCurveList.font.FontFamily, mainForm.UsedFont.SizeInPoints, displayedCurveList.font.Style);
            // The data source is bound before the view is configured, because
            // DO_Load_gridControl_DisplayedCurveList looks up columns by field name.
            gridControl_DisplayedCurveList.DataSource = displayedCurveList;
            gridView_DisplayedCurveList = (DevExpress.XtraGrid.Views.Grid.GridView)gridControl_DisplayedCurveList.MainView;
            DO_Load_gridControl_DisplayedCurveList();
            checkBox_DisplayedRangeSaved.Checked = displayedCurveList.DisplayedRangeSaved;
            button_BackColor.BackColor = displayedCurveList.BackColor;
            checkBox_TimeAxisDisplayed.Checked = displayedCurveList.TimeAxisDisplayed;
            checkBox_RemarksDisplayed.Checked = displayedCurveList.RemarksDisplayed;
            // NeedSurroundingRectangle belongs to the displayed object, so the box keeps its
            // default without one and is disabled further down.
            if (displayedObject != null)
            {
                checkBox_NeedSurroundingRectangle.Checked = displayedObject.NeedSurroundingRectangle;
            }
            
            checkBox_DisplayedRangeSaved.Text = mainForm.phraseList["Displayed Range saved"];
            checkBox_DisplayedRangeSaved.Font = mainForm.UsedFont;
            button_BackColor.Text = mainForm.phraseList["Back color"];
            button_BackColor.Font = mainForm.UsedFont;
            checkBox_TimeAxisDisplayed.Text = mainForm.phraseList["TimeAxis Displayed"];
            checkBox_TimeAxisDisplayed.Font = mainForm.UsedFont;
            checkBox_RemarksDisplayed.Text = mainForm.phraseList["Remarks Displayed"];
            checkBox_RemarksDisplayed.Font = mainForm.UsedFont;
            checkBox_NeedSurroundingRectangle.Text = mainForm.phraseList["Need surrounding rectangle"];
            checkBox_NeedSurroundingRectangle.Font = mainForm.UsedFont;
            if (displayedObject == null)
            {
                checkBox_NeedSurroundingRectangle.Enabled=false;
            }

            // Runs last so the cyclic controls end up hidden whatever the designer set.
            CheckToUpdateCyclicControls();
        }

        /// <summary>
        /// Hides every cyclic-voltammetry editor and label and the group box holding them. The
        /// group box contains label_Cycle, so that label is hidden as well.
        /// </summary>
        private void CheckToUpdateCyclicControls()
        {
            {
                comboBoxEdit_Initial_E.Visible = false;
                label_Initial_E.Visible = false;

                comboBoxEdit_High_E.Visible = false;
                label_High_E.Visible = false;

                comboBoxEdit_Low_E.Visible = false;
                label_Low_E.Visible = false;

                comboBoxEdit_ScanRate.Visible = false;
                label_ScanRate.Visible = false;

                comboBoxEdit_Cycle.Visible = false;

                groupBox_CyclicVotamentry.Visible = false;
            }
        }

        /// <summary>
        /// Shapes the bound grid. It hides every column, then shows nine in a fixed order with
        /// translated captions. It builds the line-width editor and attaches the view's event
        /// handlers. Each call adds those handlers again, so it is meant to run once per view.
        /// </summary>
        private void DO_Load_gridControl_DisplayedCurveList()
        {
            if (gridView_DisplayedCurveList == null)
            {
                return;
            }
            {
                // Sorting stays off so row handles match list indices; the mouse handlers index
                // displayedCurveList by row handle.
                gridView_DisplayedCurveList.OptionsCustomization.AllowSort = false;
                gridView_DisplayedCurveList.OptionsSelection.MultiSelect = false;
                gridView_DisplayedCurveList.GroupPanelText = "";
                gridView_DisplayedCurveList.OptionsView.ColumnAutoWidth = true;
                gridView_DisplayedCurveList.OptionsView.ShowGroupPanel = false;

                // A VisibleIndex of -1 hides a column, so only the columns re-shown below appear.
                for (int i = 0; i < gridView_DisplayedCurveList.Columns.Count; i++)
                {
                    gridView_DisplayedCurveList.Columns[i].VisibleIndex = -1;
                }

                gridView_DisplayedCurveList.Columns["IndexInList_1_Based"].VisibleIndex = 0;
                gridView_DisplayedCurveList.Columns["IndexInList_1_Based"].Width = 80;
                gridView_DisplayedCurveList.Columns["IndexInList_1_Based"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.CanMoving;
                gridView_DisplayedCurveList.Columns["IndexInList_1_Based"].Caption = mainForm.phraseList["Index"];

                gridView_DisplayedCurveList.Columns["AxisText"].VisibleIndex = 1;
                gridView_DisplayedCurveList.Columns["AxisText"].Width = 180;
                gridView_DisplayedCurveList.Columns["AxisText"].Caption = mainForm.phraseList["Axis Text"];

                gridView_DisplayedCurveList.Columns["AxisColor"].VisibleIndex = 2;
                gridView_DisplayedCurveList.Columns["AxisColor"].Width = 180;
                gridView_DisplayedCurveList.Columns["AxisColor"].Caption = mainForm.phraseList["Axis Color"];

                gridView_DisplayedCurveList.Columns["CurveLineWidth"].VisibleIndex = 3;
                gridView_DisplayedCurveList.Columns["CurveLineWidth"].Width = 180;
                gridView_DisplayedCurveList.Columns["CurveLineWidth"].Caption = mainForm.phraseList["Curve line width"];

                gridView_DisplayedCurveList.Columns["AxisLocatedLeft"].VisibleIndex = 4;
                gridView_DisplayedCurveList.Columns["AxisLocatedLeft"].Width = 180;
                gridView_DisplayedCurveList.Columns["AxisLocatedLeft"].Caption = mainForm.phraseList["Left Aligned"];

                gridView_DisplayedCurveList.Columns["CurveDisplayed"].VisibleIndex = 5;
                gridView_DisplayedCurveList.Columns["CurveDisplayed"].Width = 180;
                gridView_DisplayedCurveList.Columns["CurveDisplayed"].Caption = mainForm.phraseList["Curve Displayed"];

                gridView_DisplayedCurveList.Columns["AxisDisplayed"].VisibleIndex = 6;
                gridView_DisplayedCurveList.Columns["AxisDisplayed"].Width = 180;
                gridView_DisplayedCurveList.Columns["AxisDisplayed"].Caption = mainForm.phraseList["Axis Displayed"];

                gridView_DisplayedCurveList.Columns["PeakBaseLineDisplayed"].VisibleIndex = 7;
                gridView_DisplayedCurveList.Columns["PeakBaseLineDisplayed"].Width = 180;
                gridView_DisplayedCurveList.Columns["PeakBaseLineDisplayed"].Caption = mainForm.phraseList["BaseLine Displayed"];

                gridView_DisplayedCurveList.Columns["PeakDataDisplayed"].VisibleIndex = 8;
                gridView_DisplayedCurveList.Columns["PeakDataDisplayed"].Width = 180;
                gridView_DisplayedCurveList.Columns["PeakDataDisplayed"].Caption = mainForm.phraseList["PeakData Displayed"];
                gridView_DisplayedCurveList.Columns["PeakDataDisplayed"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.CanMoving;

                // Holds boxed Int32 values 1 through 9; Items.Contains in ValidatingEditor matches
                // only values equal to one of these.
                repositoryItemComboBox_CurveLineWidth = new RepositoryItemComboBox();
                for (int i = 1; i <= 9; i++)
                {
                    repositoryItemComboBox_CurveLineWidth.Items.Add(i);
                }
                // These view-level handlers provide the color swatch, the "Edit" link, the editor
                // choice and line-width validation.
                gridView_DisplayedCurveList.CustomDrawCell += new RowCellCustomDrawEventHandler(gridView_DisplayedCurveList_CustomDrawCell);
                gridView_DisplayedCurveList.ShowingEditor += new System.ComponentModel.CancelEventHandler(gridView_DisplayedCurveList_ShowingEditor);
                gridView_DisplayedCurveList.ShownEditor += new EventHandler(gridView_DisplayedCurveList_ShownEditor);
                gridView_DisplayedCurveList.MouseDown += new System.Windows.Forms.MouseEventHandler(gridView_DisplayedCurveList_MouseDown);
                gridView_DisplayedCurveList.CustomRowCellEdit += new CustomRowCellEditEventHandler(gridView_DisplayedCurveList_CustomRowCellEdit);
                gridView_DisplayedCurveList.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(gridView_DisplayedCurveList_ValidatingEditor);

                // These widths replace the 80 and 180 set above and are the widths actually used.
                gridView_DisplayedCurveList.Columns["IndexInList_1_Based"].Width = 30;
                gridView_DisplayedCurveList.Columns["AxisText"].Width = 80;
                gridView_DisplayedCurveList.Columns["AxisColor"].Width = 40;
                gridView_DisplayedCurveList.Columns["CurveLineWidth"].Width = 60;
                gridView_DisplayedCurveList.Columns["AxisLocatedLeft"].Width = 50;
                gridView_DisplayedCurveList.Columns["CurveDisplayed"].Width = 50;
                gridView_DisplayedCurveList.Columns["AxisDisplayed"].Width = 60;
                // Only in display mode 0 do the two peak columns shrink to 80; otherwise they keep
                // 180.
                if (sampleRun.displayMode == 0)
                {
                    gridView_DisplayedCurveList.Columns["PeakBaseLineDisplayed"].Width = 80;
                    gridView_DisplayedCurveList.Columns["PeakDataDisplayed"].Width = 80;
                }
            }
        }

        /// <summary>
        /// Paints the two special columns itself and sets Handled; other columns fall through to
        /// default drawing.
        /// </summary>
        private void gridView_DisplayedCurveList_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column.FieldName == "AxisColor")
            {
                DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
                // The check uses the focused row, not the row being drawn; without a valid focused
                // row the swatch is skipped and the cell draws normally.
                if (view.FocusedRowHandle < 0 || view.FocusedRowHandle >= displayedCurveList.Count)
                {
                    return;
                }
                // Each AxisColor cell is filled edge to edge with that row's curve color in place
                // of text.
                DisplayedCurve displayedCurve = (DisplayedCurve)view.GetRow(e.RowHandle);
                e.Graphics.FillRectangle(new SolidBrush(displayedCurve.AxisColor), e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height);
                e.Handled = true;
            }
            else if (e.Column.FieldName == "PeakDataDisplayed")
            {
                // The peak-data cell shows the translated word "Edit" in blue, sized by
                // GraphicRelateds.GetFont to fit the cell; a mouse click opens the peak-data
                // dialog.
                Font font=GraphicRelateds.GetFont(e.Graphics, e.Bounds, mainForm.phraseList["Edit"], 12, mainForm.UsedFont);
                e.Graphics.DrawString(mainForm.phraseList["Edit"], font, new SolidBrush(Color.Blue), e.Bounds);
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Neither the color column nor the peak-data column opens an inline editor; both are
        /// handled on mouse down in the grid instead.
        /// </summary>
        private void gridView_DisplayedCurveList_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (gridView_DisplayedCurveList.FocusedColumn.FieldName == "AxisColor")
            {
                e.Cancel = true;
                return;
            }
            else if (gridView_DisplayedCurveList.FocusedColumn.FieldName == "PeakDataDisplayed")
            {
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Removing each handler before adding it keeps one subscription when the grid reuses an
        /// editor; removing an absent delegate does nothing.
        /// </summary>
        private void gridView_DisplayedCurveList_ShownEditor(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.BaseEdit be = gridView_DisplayedCurveList.ActiveEditor;
            be.TextChanged -= new EventHandler(gridView_DisplayedCurveList_editor_TextChanged);
            be.EditValueChanged -= new EventHandler(editor_EditValueChanged);
            be.MouseDown -= new MouseEventHandler(editor_MouseDown);
            be.TextChanged += new EventHandler(gridView_DisplayedCurveList_editor_TextChanged);
            be.EditValueChanged += new EventHandler(editor_EditValueChanged);
            be.MouseDown += new MouseEventHandler(editor_MouseDown);
        }

        /// <summary>
        /// Validating on every text change commits edits as they are typed instead of when the cell
        /// loses focus.
        /// </summary>
        private void gridView_DisplayedCurveList_editor_TextChanged(object sender, EventArgs e)
        {
            gridView_DisplayedCurveList.ValidateEditor();
        }
        /// <summary>
        /// Same for value changes such as combo selections, so a chosen line width reaches the
        /// curve at once.
        /// </summary>
        private void editor_EditValueChanged(object sender, EventArgs e)
        {
            gridView_DisplayedCurveList.ValidateEditor();
        }

        /// <summary>
        /// Hit-tests the click and acts only on data cells in the color or peak-data column.
        /// </summary>
        private void gridView_DisplayedCurveList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            GridHitInfo hitInfo = gridView_DisplayedCurveList.CalcHitInfo(new Point(e.X, e.Y));
            if (!hitInfo.InRowCell)
            {
                return;
            }
            if (hitInfo.Column.FieldName == "AxisColor")
            {
                // The row handle is used as a list index, which holds because sorting is disabled.
                DisplayedCurve displayedCurve = displayedCurveList[hitInfo.RowHandle];
                ColorDialog cd = new ColorDialog();
                cd.Color = displayedCurve.AxisColor;
                // The color changes only on OK; the cell is then repainted and the row refreshed.
                if (cd.ShowDialog(this) == DialogResult.OK)
                {
                    displayedCurve.AxisColor = cd.Color;
                    gridView_DisplayedCurveList.InvalidateRowCell(hitInfo.RowHandle, hitInfo.Column);
                    gridView_DisplayedCurveList.UpdateCurrentRow();
                }
            }
            else if (hitInfo.Column.FieldName == "PeakDataDisplayed")
            {
                // Opens the per-curve peak-data dialog modally; that dialog changes the curve
                // directly.
                DisplayedCurve displayedCurve = displayedCurveList[hitInfo.RowHandle];
                PeakDataDisplayedForm peakDataDisplayedForm = new PeakDataDisplayedForm();
                peakDataDisplayedForm.displayedCurve = displayedCurve;
                peakDataDisplayedForm.ShowDialog(this);
            }
        }

        /// <summary>
        /// Color picking for clicks inside an active editor, guarded against a missing focused cell
        /// or a row outside the list.
        /// </summary>
        private void editor_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (gridView_DisplayedCurveList.FocusedRowHandle < 0 || gridView_DisplayedCurveList.FocusedRowHandle >= displayedCurveList.Count || gridView_DisplayedCurveList.FocusedColumn == null)
            {
                return;
            }
            if (gridView_DisplayedCurveList.FocusedColumn.FieldName == "AxisColor")
            {
                DisplayedCurve displayedCurve = displayedCurveList[gridView_DisplayedCurveList.FocusedRowHandle];
                ColorDialog cd = new ColorDialog();
                cd.Color = displayedCurve.AxisColor;
                if (cd.ShowDialog(this) == DialogResult.OK)
                {
                    displayedCurve.AxisColor = cd.Color;
                    gridView_DisplayedCurveList.InvalidateRowCell(gridView_DisplayedCurveList.FocusedRowHandle, gridView_DisplayedCurveList.FocusedColumn);
                    gridView_DisplayedCurveList.UpdateCurrentRow();
                }

            }
        }

        /// <summary>
        /// AxisColor gets no editor, since CustomDrawCell paints it; CurveLineWidth gets the 1–9
        /// combo.
        /// </summary>
        private void gridView_DisplayedCurveList_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.Column.FieldName == "AxisColor")
            {
                e.RepositoryItem = null;
            }
            else if (e.Column.FieldName == "CurveLineWidth")
            {
                e.RepositoryItem = repositoryItemComboBox_CurveLineWidth;
            }
        }

        /// <summary>
        /// Checks only CurveLineWidth edits; other columns pass without checks here.
        /// </summary>
        private void gridView_DisplayedCurveList_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
            if (view.FocusedRowHandle < 0 || view.FocusedRowHandle >= displayedCurveList.Count)
            {
                return;
            }
            DisplayedCurve displayedCurve = (DisplayedCurve)view.GetRow(view.FocusedRowHandle);

            if (view.FocusedColumn.FieldName == "CurveLineWidth")
            {
                // A value outside 1–9 sets an error text and marks the edit invalid, so the bad
                // value never reaches the curve.
                if (!repositoryItemComboBox_CurveLineWidth.Items.Contains(e.Value))
                {
                    e.ErrorText = mainForm.phraseList["The specified Curve line width is not supported, use available one instead"];
                    e.Valid = false;
                    return;
                }
                // A valid width is written to the curve at once, e.g. choosing 3 sets
                // CurveLineWidth to 3.
                displayedCurve.CurveLineWidth = Convert.ToInt32(e.Value);
            }
        }

        /// <summary>
        /// Copies the owner's location and size before closing, so the form needs an Owner; setting
        /// DialogResult closes a modal form.
        /// </summary>
        private void simpleButton_Ok_Click(object sender, EventArgs e)
        {
            Location = Owner.Location;
            Size = Owner.Size;
            DialogResult = DialogResult.OK;
        }

        private void checkBox_DisplayedRangeSaved_CheckedChanged(object sender, EventArgs e)
        {
            displayedCurveList.DisplayedRangeSaved = checkBox_DisplayedRangeSaved.Checked;
        }

        /// <summary>
        /// Seeds the dialog from the backColor field but writes through the BackColor property,
        /// then shows the result on the button.
        /// </summary>
        private void button_BackColor_Click(object sender, EventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            cd.Color = displayedCurveList.backColor;
            if (cd.ShowDialog() == DialogResult.OK)
            {
                displayedCurveList.BackColor = cd.Color;
                button_BackColor.BackColor = displayedCurveList.BackColor;
            }
        }

        private void checkBox_TimeAxisDisplayed_CheckedChanged(object sender, EventArgs e)
        {
            displayedCurveList.TimeAxisDisplayed = checkBox_TimeAxisDisplayed.Checked;
        }

        private void checkBox_RemarksDisplayed_CheckedChanged(object sender, EventArgs e)
        {
            displayedCurveList.RemarksDisplayed = checkBox_RemarksDisplayed.Checked;
        }

        /// <summary>
        /// The check matches the box being disabled in Load when there is no displayed object.
        /// </summary>
        private void checkBox_NeedSurroundingRectangle_CheckedChanged(object sender, EventArgs e)
        {
            if (displayedObject != null)
            {
                displayedObject.NeedSurroundingRectangle = checkBox_NeedSurroundingRectangle.Checked;
            }
        }

        /// <summary>
        /// Resets the displayed ranges, then closes the dialog like OK does.
        /// </summary>
        private void barButtonItem_InitialDisplayedRanges_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // With a displayed object, that object performs the reset for the resolved detector
            // data.
            if (displayedObject != null)
            {
                if (detectorData != null)
                {
                    displayedObject.CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage(detectorData);
                }
            }
            else
            {
                if (detectorData != null)
                {
                    // Without one, the flag is set first, then the GUI_TimeProgram ancestor of the
                    // list performs the reset.
                    detectorData.enableAutoRunning_SetDisplayedDataRanges_Response = true;
                    GUI_TimeProgram gui=(GUI_TimeProgram)displayedCurveList.Get_ParentObject("GUI_TimeProgram");
                    gui.InitialDisplayedRanges(detectorData);
                }
            }

            // Unlike OK, this path copies the owner's ClientSize rather than Size.
            Location = Owner.Location;
            Size = Owner.ClientSize;
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Opens a font dialog seeded with a copy of the list's font; on OK the list takes the
        /// chosen font at its real size, while the button preview keeps the UI size.
        /// </summary>
        private void barButtonItem_PeakFont_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            FontDialog fontDialog = new FontDialog();
            fontDialog.Font = new Font(displayedCurveList.font.FontFamily, displayedCurveList.font.SizeInPoints, displayedCurveList.font.Style);
            if (fontDialog.ShowDialog() == DialogResult.OK)
            {
                displayedCurveList.font = fontDialog.Font;
                barButtonItem_PeakFont.OwnFont = new Font(displayedCurveList.font.FontFamily, mainForm.UsedFont.SizeInPoints, displayedCurveList.font.Style);
            }
        }

        /// <summary>
        /// KeyUp and SelectedIndexChanged both force validation, so Validating and Validated run on
        /// each keystroke or selection.
        /// </summary>
        private void comboBoxEdit_Initial_E_KeyUp(object sender, KeyEventArgs e)
        {
            comboBoxEdit_Initial_E.DoValidate();
        }

        private void comboBoxEdit_Initial_E_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBoxEdit_Initial_E.DoValidate();
        }

        /// <summary>
        /// Checks only that the text parses as a number; otherwise it shows a message and cancels,
        /// leaving the list unchanged.
        /// </summary>
        private void comboBoxEdit_Initial_E_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                Convert.ToDouble(comboBoxEdit_Initial_E.EditValue);
            }
            catch
            {
                MessageBox.Show(mainForm.phraseList["The Initial_E is not supported"]);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Reached only after Validating passed, so the conversion here succeeds.
        /// </summary>
        private void comboBoxEdit_Initial_E_Validated(object sender, EventArgs e)
        {
            {
                displayedCurveList.initial_E = (float)Convert.ToDouble(comboBoxEdit_Initial_E.EditValue);
            }
        }

        private void comboBoxEdit_High_E_KeyUp(object sender, KeyEventArgs e)
        {
            comboBoxEdit_High_E.DoValidate();
        }

        private void comboBoxEdit_High_E_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBoxEdit_High_E.DoValidate();
        }

        private void comboBoxEdit_High_E_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                Convert.ToDouble(comboBoxEdit_High_E.EditValue);
            }
            catch
            {
                MessageBox.Show(mainForm.phraseList["The High_E is not supported"]);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// If the initial potential equalled the old high one, it follows the new value. The
        /// initial combo's choices are then rebuilt as low and high. E.g. low -0.5, high 1.0,
        /// initial 1.0; a new high of 1.2 sets initial to 1.2 with choices -0.5 and 1.2.
        /// </summary>
        private void comboBoxEdit_High_E_Validated(object sender, EventArgs e)
        {
            {
                bool initial = false;
                if (displayedCurveList.initial_E == displayedCurveList.high_E)
                {
                    initial = true;
                }
                displayedCurveList.High_E = (float)Convert.ToDouble(comboBoxEdit_High_E.EditValue);
                if (initial)
                {
                    displayedCurveList.Initial_E = displayedCurveList.High_E;
                    this.comboBoxEdit_Initial_E.Properties.Items.Clear();
                    this.comboBoxEdit_Initial_E.Properties.Items.Add(displayedCurveList.low_E);
                    this.comboBoxEdit_Initial_E.Properties.Items.Add(displayedCurveList.high_E);


                    this.comboBoxEdit_Initial_E.EditValue = displayedCurveList.initial_E;
                }
            }
        }

        private void comboBoxEdit_Low_E_KeyUp(object sender, KeyEventArgs e)
        {
            comboBoxEdit_Low_E.DoValidate();
        }

        private void comboBoxEdit_Low_E_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBoxEdit_Low_E.DoValidate();
        }

        private void comboBoxEdit_Low_E_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                Convert.ToDouble(comboBoxEdit_Low_E.EditValue);
            }
            catch
            {
                MessageBox.Show(mainForm.phraseList["The Low_E is not supported"]);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Mirror of the High_E rule: if the initial potential equalled the old low one, it follows
        /// the new low. The initial combo is then rebuilt from the current low and high.
        /// </summary>
        private void comboBoxEdit_Low_E_Validated(object sender, EventArgs e)
        {
            {
                bool initial = false;
                if (displayedCurveList.initial_E == displayedCurveList.low_E)
                {
                    initial = true;
                }
                displayedCurveList.Low_E = (float)Convert.ToDouble(comboBoxEdit_Low_E.EditValue);
                if (initial)
                {
                    displayedCurveList.Initial_E = displayedCurveList.Low_E;
                    comboBoxEdit_Initial_E.Properties.Items.Clear();
                    this.comboBoxEdit_Initial_E.Properties.Items.Add(displayedCurveList.low_E);
                    this.comboBoxEdit_Initial_E.Properties.Items.Add(displayedCurveList.high_E);

                    this.comboBoxEdit_Initial_E.EditValue = displayedCurveList.initial_E;
                }
            }
        }

        private void comboBoxEdit_ScanRate_KeyUp(object sender, KeyEventArgs e)
        {
            comboBoxEdit_ScanRate.DoValidate();
        }

        private void comboBoxEdit_ScanRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBoxEdit_ScanRate.DoValidate();
        }

        /// <summary>
        /// Unlike the potential combos, this one stores the parsed scan rate during validation
        /// itself; a failed parse shows a message and cancels.
        /// </summary>
        private void comboBoxEdit_ScanRate_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                displayedCurveList.ScanRate = (float)Convert.ToDouble(comboBoxEdit_ScanRate.EditValue);
            }
            catch
            {
                MessageBox.Show(mainForm.phraseList["The Scan rate is not supported"]);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Stores the same value again once validation has succeeded.
        /// </summary>
        private void comboBoxEdit_ScanRate_Validated(object sender, EventArgs e)
        {
            {
                displayedCurveList.ScanRate = (float)Convert.ToDouble(comboBoxEdit_ScanRate.EditValue);
            }
        }

        private void comboBoxEdit_Cycle_KeyUp(object sender, KeyEventArgs e)
        {
            comboBoxEdit_Cycle.DoValidate();
        }

        private void comboBoxEdit_Cycle_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBoxEdit_Cycle.DoValidate();
        }

        /// <summary>
        /// Parses the cycle as an integer and stores it on the sample run during validation; a
        /// value Convert.ToInt32 rejects shows a message and cancels.
        /// </summary>
        private void comboBoxEdit_Cycle_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                sampleRun.Cycle = Convert.ToInt32(comboBoxEdit_Cycle.EditValue);
            }
            catch
            {
                MessageBox.Show(mainForm.phraseList["The Cycle is not supported"]);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Stores the same cycle again once validation has succeeded.
        /// </summary>
        private void comboBoxEdit_Cycle_Validated(object sender, EventArgs e)
        {
            {
                sampleRun.Cycle = Convert.ToInt32(comboBoxEdit_Cycle.EditValue);
            }
        }
	}
}
