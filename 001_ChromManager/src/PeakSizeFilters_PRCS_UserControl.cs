/*
 * Edits six peak size limits (minimum and maximum area, width and height) held on a PRCS object
 * that is taken from detectorData the first time the control loads. Load fills each combo editor
 * with preset choices, shows the stored values, then puts captions and fonts from mainForm on the
 * labels and menu items. Each edit goes from a key release or a picked item to DoValidate, then
 * Validating, which parses the value and checks fixed bounds and the opposite limit, then
 * Validated, which writes it into pRCS. The Edit menu copies the limits to a binary file in a
 * shared temporary folder, pastes them back, or pushes them to the whole sequence, each optionally
 * followed by recomputing peak identification. detectorData, mainForm and sampleRun must be set
 * from outside before the control is loaded or entered by the mouse.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;

using System.Drawing;
using System.ComponentModel;
using System.IO;

using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System.Runtime.Serialization.Formatters.Binary;

namespace ChromManager
{
    /// <summary>
    /// Holds six editor/label pairs and one menu bar; of the public link fields, only pRCS and
    /// loaded are assigned inside this class, so the others it reads must be filled in by its
    /// owner.
    /// </summary>
    public class PeakSizeFilters_PRCS_UserControl : UserControl
    {
        #region variables
        private Label label_MinPeakHeight;
        private Label label_MinPeakArea;
        private Label label_MinPeakWidth;
        private Label label_MinPeakHeight_Unit;
        private Label label_MinPeakWidth_Unit;
        private Label label_MinPeakArea_Unit;
        private ComboBoxEdit comboBoxEdit_MinPeakArea;
        private ComboBoxEdit comboBoxEdit_MinPeakWidth;
        private ComboBoxEdit comboBoxEdit_MaxPeakHeight;
        private ComboBoxEdit comboBoxEdit_MaxPeakWidth;
        private ComboBoxEdit comboBoxEdit_MaxPeakArea;
        private Label label_MaxPeakWidth_Unit;
        private Label label_MaxPeakArea_Unit;
        private Label label_MaxPeakHeight;
        private Label label_MaxPeakArea;
        private Label label_MaxPeakWidth;
        private Label label_MaxPeakHeight_Unit;
        private ComboBoxEdit comboBoxEdit_MinPeakHeight;

        /// <summary>
        /// Owns the single top bar that carries the Edit submenu with Copy, Paste and Apply To All
        /// Samples.
        /// </summary>
        private BarManager barManager1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private Bar bar1;
        private BarSubItem barSubItem_Edit;
        private BarButtonItem barButtonItem_Copy;
        private BarButtonItem barButtonItem_Paste;
        private BarButtonItem barButtonItem_ApplyToAllSamples;

        /// <summary>
        /// Of these links, only sampleRun, detectorData, pRCS, mainForm and dockPanel are used by
        /// this class.
        /// </summary>
        public GUI_TimeProgram_UserControl gUI_TimeProgram_UserControl = null;
        public Sequence sequence = null;
        public SampleRun sampleRun = null;
        public GUI_TimeProgram gUI_TimeProgram = null;
        public DetectorData detectorData = null;
        /// <summary>
        /// The settings being edited; each Validated handler writes straight into it, so an
        /// accepted value takes effect without any separate save step.
        /// </summary>
        public PRCS pRCS = null;
        public MainForm mainForm = null;
        public SampleRun_Form sampleRun_Form = null;
        /// <summary>
        /// Read only by On_SizeChanged_DockPanel, so it must be set before that handler can run.
        /// </summary>
        public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;
        
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Set by the first Load; UpdateControls returns at once until then, and any later Load
        /// returns early, so pRCS is fetched only once.
        /// </summary>
        public bool loaded = false;
        #endregion

        /// <summary>
        /// Builds the designer layout only; no values are shown until Load runs.
        /// </summary>
        public PeakSizeFilters_PRCS_UserControl()
        {
            InitializeComponent();
        }
        #region variables
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never creates components, so it stays null here and only the
            // base disposal does any work.
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }		
		#endregion
		        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_MinPeakHeight_Unit = new System.Windows.Forms.Label();
            this.label_MinPeakWidth_Unit = new System.Windows.Forms.Label();
            this.label_MinPeakArea_Unit = new System.Windows.Forms.Label();
            this.label_MinPeakHeight = new System.Windows.Forms.Label();
            this.label_MinPeakArea = new System.Windows.Forms.Label();
            this.label_MinPeakWidth = new System.Windows.Forms.Label();
            this.comboBoxEdit_MinPeakArea = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit_MinPeakWidth = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit_MinPeakHeight = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit_MaxPeakHeight = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit_MaxPeakWidth = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit_MaxPeakArea = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_MaxPeakHeight_Unit = new System.Windows.Forms.Label();
            this.label_MaxPeakWidth_Unit = new System.Windows.Forms.Label();
            this.label_MaxPeakArea_Unit = new System.Windows.Forms.Label();
            this.label_MaxPeakHeight = new System.Windows.Forms.Label();
            this.label_MaxPeakArea = new System.Windows.Forms.Label();
            this.label_MaxPeakWidth = new System.Windows.Forms.Label();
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
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_MinPeakArea.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_MinPeakWidth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_MinPeakHeight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_MaxPeakHeight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_MaxPeakWidth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_MaxPeakArea.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // label_MinPeakHeight_Unit
            // 
            this.label_MinPeakHeight_Unit.Location = new System.Drawing.Point(280, 112);
            this.label_MinPeakHeight_Unit.Name = "label_MinPeakHeight_Unit";
            this.label_MinPeakHeight_Unit.Size = new System.Drawing.Size(72, 23);
            this.label_MinPeakHeight_Unit.TabIndex = 24;
            this.label_MinPeakHeight_Unit.Text = "(mV)";
            // 
            // label_MinPeakWidth_Unit
            // 
            this.label_MinPeakWidth_Unit.Location = new System.Drawing.Point(280, 80);
            this.label_MinPeakWidth_Unit.Name = "label_MinPeakWidth_Unit";
            this.label_MinPeakWidth_Unit.Size = new System.Drawing.Size(72, 23);
            this.label_MinPeakWidth_Unit.TabIndex = 23;
            this.label_MinPeakWidth_Unit.Text = "(Min)";
            // 
            // label_MinPeakArea_Unit
            // 
            this.label_MinPeakArea_Unit.Location = new System.Drawing.Point(280, 48);
            this.label_MinPeakArea_Unit.Name = "label_MinPeakArea_Unit";
            this.label_MinPeakArea_Unit.Size = new System.Drawing.Size(96, 23);
            this.label_MinPeakArea_Unit.TabIndex = 22;
            this.label_MinPeakArea_Unit.Text = "(mV*Sec)";
            // 
            // label_MinPeakHeight
            // 
            this.label_MinPeakHeight.Location = new System.Drawing.Point(8, 112);
            this.label_MinPeakHeight.Name = "label_MinPeakHeight";
            this.label_MinPeakHeight.Size = new System.Drawing.Size(176, 23);
            this.label_MinPeakHeight.TabIndex = 21;
            this.label_MinPeakHeight.Text = "Min Peak Height";
            // 
            // label_MinPeakArea
            // 
            this.label_MinPeakArea.Location = new System.Drawing.Point(8, 48);
            this.label_MinPeakArea.Name = "label_MinPeakArea";
            this.label_MinPeakArea.Size = new System.Drawing.Size(176, 23);
            this.label_MinPeakArea.TabIndex = 20;
            this.label_MinPeakArea.Text = "Min Peak Area";
            // 
            // label_MinPeakWidth
            // 
            this.label_MinPeakWidth.Location = new System.Drawing.Point(8, 80);
            this.label_MinPeakWidth.Name = "label_MinPeakWidth";
            this.label_MinPeakWidth.Size = new System.Drawing.Size(176, 23);
            this.label_MinPeakWidth.TabIndex = 19;
            this.label_MinPeakWidth.Text = "Min Peak Width";
            // 
            // comboBoxEdit_MinPeakArea
            // 
            this.comboBoxEdit_MinPeakArea.EditValue = "MinPeakArea";
            this.comboBoxEdit_MinPeakArea.Location = new System.Drawing.Point(192, 48);
            this.comboBoxEdit_MinPeakArea.Name = "comboBoxEdit_MinPeakArea";
            this.comboBoxEdit_MinPeakArea.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_MinPeakArea.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEdit_MinPeakArea.TabIndex = 26;
            this.comboBoxEdit_MinPeakArea.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_MinPeakArea_Validating);
            this.comboBoxEdit_MinPeakArea.Validated += new System.EventHandler(this.comboBoxEdit_MinPeakArea_Validated);
            this.comboBoxEdit_MinPeakArea.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_MinPeakArea_SelectedValueChanged);
            this.comboBoxEdit_MinPeakArea.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_MinPeakArea_KeyUp);
            // 
            // comboBoxEdit_MinPeakWidth
            // 
            this.comboBoxEdit_MinPeakWidth.EditValue = "Min Peak Width";
            this.comboBoxEdit_MinPeakWidth.Location = new System.Drawing.Point(192, 80);
            this.comboBoxEdit_MinPeakWidth.Name = "comboBoxEdit_MinPeakWidth";
            this.comboBoxEdit_MinPeakWidth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_MinPeakWidth.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEdit_MinPeakWidth.TabIndex = 27;
            this.comboBoxEdit_MinPeakWidth.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_MinPeakWidth_Validating);
            this.comboBoxEdit_MinPeakWidth.Validated += new System.EventHandler(this.comboBoxEdit_MinPeakWidth_Validated);
            this.comboBoxEdit_MinPeakWidth.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_MinPeakWidth_SelectedValueChanged);
            this.comboBoxEdit_MinPeakWidth.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_MinPeakWidth_KeyUp);
            // 
            // comboBoxEdit_MinPeakHeight
            // 
            this.comboBoxEdit_MinPeakHeight.EditValue = "Min Peak Height";
            this.comboBoxEdit_MinPeakHeight.Location = new System.Drawing.Point(192, 112);
            this.comboBoxEdit_MinPeakHeight.Name = "comboBoxEdit_MinPeakHeight";
            this.comboBoxEdit_MinPeakHeight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_MinPeakHeight.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEdit_MinPeakHeight.TabIndex = 28;
            this.comboBoxEdit_MinPeakHeight.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_MinPeakHeight_Validating);
            this.comboBoxEdit_MinPeakHeight.Validated += new System.EventHandler(this.comboBoxEdit_MinPeakHeight_Validated);
            this.comboBoxEdit_MinPeakHeight.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_MinPeakHeight_SelectedValueChanged);
            this.comboBoxEdit_MinPeakHeight.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_MinPeakHeight_KeyUp);
            // 
            // comboBoxEdit_MaxPeakHeight
            // 
            this.comboBoxEdit_MaxPeakHeight.EditValue = "Max Peak Height";
            this.comboBoxEdit_MaxPeakHeight.Location = new System.Drawing.Point(568, 112);
            this.comboBoxEdit_MaxPeakHeight.Name = "comboBoxEdit_MaxPeakHeight";
            this.comboBoxEdit_MaxPeakHeight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_MaxPeakHeight.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEdit_MaxPeakHeight.TabIndex = 37;
            this.comboBoxEdit_MaxPeakHeight.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_MaxPeakHeight_Validating);
            this.comboBoxEdit_MaxPeakHeight.Validated += new System.EventHandler(this.comboBoxEdit_MaxPeakHeight_Validated);
            this.comboBoxEdit_MaxPeakHeight.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_MaxPeakHeight_SelectedValueChanged);
            this.comboBoxEdit_MaxPeakHeight.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_MaxPeakHeight_KeyUp);
            // 
            // comboBoxEdit_MaxPeakWidth
            // 
            this.comboBoxEdit_MaxPeakWidth.EditValue = "Max Peak Width";
            this.comboBoxEdit_MaxPeakWidth.Location = new System.Drawing.Point(568, 80);
            this.comboBoxEdit_MaxPeakWidth.Name = "comboBoxEdit_MaxPeakWidth";
            this.comboBoxEdit_MaxPeakWidth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_MaxPeakWidth.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEdit_MaxPeakWidth.TabIndex = 36;
            this.comboBoxEdit_MaxPeakWidth.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_MaxPeakWidth_Validating);
            this.comboBoxEdit_MaxPeakWidth.Validated += new System.EventHandler(this.comboBoxEdit_MaxPeakWidth_Validated);
            this.comboBoxEdit_MaxPeakWidth.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_MaxPeakWidth_SelectedValueChanged);
            this.comboBoxEdit_MaxPeakWidth.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_MaxPeakWidth_KeyUp);
            // 
            // comboBoxEdit_MaxPeakArea
            // 
            this.comboBoxEdit_MaxPeakArea.EditValue = "MaxPeakArea";
			this.comboBoxEdit_MaxPeakArea.Location = new System.Drawing.Point(568, 48);
            this.comboBoxEdit_MaxPeakArea.Name = "comboBoxEdit_MaxPeakArea";
            this.comboBoxEdit_MaxPeakArea.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_MaxPeakArea.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEdit_MaxPeakArea.TabIndex = 35;
            this.comboBoxEdit_MaxPeakArea.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_MaxPeakArea_Validating);
            this.comboBoxEdit_MaxPeakArea.Validated += new System.EventHandler(this.comboBoxEdit_MaxPeakArea_Validated);
            this.comboBoxEdit_MaxPeakArea.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_MaxPeakArea_SelectedValueChanged);
            this.comboBoxEdit_MaxPeakArea.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_MaxPeakArea_KeyUp);
            // 
            // label_MaxPeakHeight_Unit
            // 
            this.label_MaxPeakHeight_Unit.Location = new System.Drawing.Point(656, 112);
            this.label_MaxPeakHeight_Unit.Name = "label_MaxPeakHeight_Unit";
            this.label_MaxPeakHeight_Unit.Size = new System.Drawing.Size(64, 23);
            this.label_MaxPeakHeight_Unit.TabIndex = 34;
            this.label_MaxPeakHeight_Unit.Text = "(mV)";
            // 
            // label_MaxPeakWidth_Unit
            // 
            this.label_MaxPeakWidth_Unit.Location = new System.Drawing.Point(656, 80);
            this.label_MaxPeakWidth_Unit.Name = "label_MaxPeakWidth_Unit";
            this.label_MaxPeakWidth_Unit.Size = new System.Drawing.Size(64, 23);
            this.label_MaxPeakWidth_Unit.TabIndex = 33;
            this.label_MaxPeakWidth_Unit.Text = "(Min)";
            // 
            // label_MaxPeakArea_Unit
            // 
            this.label_MaxPeakArea_Unit.Location = new System.Drawing.Point(656, 48);
            this.label_MaxPeakArea_Unit.Name = "label_MaxPeakArea_Unit";
            this.label_MaxPeakArea_Unit.Size = new System.Drawing.Size(88, 23);
            this.label_MaxPeakArea_Unit.TabIndex = 32;
            this.label_MaxPeakArea_Unit.Text = "(mV*Sec)";
            // 
            // label_MaxPeakHeight
            // 
            this.label_MaxPeakHeight.Location = new System.Drawing.Point(384, 112);
            this.label_MaxPeakHeight.Name = "label_MaxPeakHeight";
            this.label_MaxPeakHeight.Size = new System.Drawing.Size(176, 23);
            this.label_MaxPeakHeight.TabIndex = 31;
            this.label_MaxPeakHeight.Text = "Max Peak Height";
            // 
            // label_MaxPeakArea
            // 
            this.label_MaxPeakArea.Location = new System.Drawing.Point(384, 48);
            this.label_MaxPeakArea.Name = "label_MaxPeakArea";
            this.label_MaxPeakArea.Size = new System.Drawing.Size(176, 23);
            this.label_MaxPeakArea.TabIndex = 30;
            this.label_MaxPeakArea.Text = "Max Peak Area";
            // 
            // label_MaxPeakWidth
            // 
            this.label_MaxPeakWidth.Location = new System.Drawing.Point(384, 80);
            this.label_MaxPeakWidth.Name = "label_MaxPeakWidth";
            this.label_MaxPeakWidth.Size = new System.Drawing.Size(176, 23);
            this.label_MaxPeakWidth.TabIndex = 29;
            this.label_MaxPeakWidth.Text = "Max Peak Width";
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
            // PeakSizeFilters_PRCS_UserControl
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.comboBoxEdit_MaxPeakHeight);
            this.Controls.Add(this.comboBoxEdit_MaxPeakWidth);
            this.Controls.Add(this.comboBoxEdit_MaxPeakArea);
            this.Controls.Add(this.label_MaxPeakHeight_Unit);
            this.Controls.Add(this.label_MaxPeakWidth_Unit);
            this.Controls.Add(this.label_MaxPeakArea_Unit);
            this.Controls.Add(this.label_MaxPeakHeight);
            this.Controls.Add(this.label_MaxPeakArea);
            this.Controls.Add(this.label_MaxPeakWidth);
            this.Controls.Add(this.comboBoxEdit_MinPeakHeight);
            this.Controls.Add(this.comboBoxEdit_MinPeakWidth);
            this.Controls.Add(this.comboBoxEdit_MinPeakArea);
            this.Controls.Add(this.label_MinPeakHeight_Unit);
            this.Controls.Add(this.label_MinPeakWidth_Unit);
            this.Controls.Add(this.label_MinPeakArea_Unit);
            this.Controls.Add(this.label_MinPeakHeight);
            this.Controls.Add(this.label_MinPeakArea);
            this.Controls.Add(this.label_MinPeakWidth);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "PeakSizeFilters_PRCS_UserControl";
            this.Size = new System.Drawing.Size(784, 168);
            this.Load += new System.EventHandler(this.PeakSizeFilters_PRCS_UserControl_Load);
            this.SizeChanged += new System.EventHandler(this.PeakSizeFilters_PRCS_UserControl_SizeChanged);
            this.MouseEnter += new System.EventHandler(this.PeakSizeFilters_PRCS_UserControl_MouseEnter);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_MinPeakArea.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_MinPeakWidth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_MinPeakHeight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_MaxPeakHeight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_MaxPeakWidth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_MaxPeakArea.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);

        }		
		
		
		#endregion
        
        /// <summary>
        /// Makes the control match the dock panel's client area; with AutoScroll on, a panel
        /// smaller than the 784x168 layout gets scroll bars.
        /// </summary>
        public void On_SizeChanged_DockPanel(Object sender, EventArgs e)
        {
            this.Size = new Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
        }
        private void PeakSizeFilters_PRCS_UserControl_Load(object sender, EventArgs e)
        {
            if (loaded) return;
            loaded = true;

            // Requires detectorData to be set before the control loads.
            pRCS = detectorData.pRCS;

            // Must come after loaded is set and pRCS is fetched, since UpdateControls returns
            // early while loaded is false and then reads pRCS.
            UpdateControls();
            
            UpdatePhrases();
        }               
        public void UpdateControls()
        {
            if (loaded == false) return;
           
            comboBoxEdit_MinPeakArea.Properties.Items.Clear();
            // Minimum area presets run from 10 to 1000 in steps of 10 (i=1 gives 10, i=100 gives
            // 1000).
            for (int i = 1; i <= 100; ++i)
                comboBoxEdit_MinPeakArea.Properties.Items.Add(i * 10);
            // The stored value is shown even when it is not one of the presets.
            comboBoxEdit_MinPeakArea.EditValue = pRCS.MinPeakArea;
            
            comboBoxEdit_MaxPeakArea.Properties.Items.Clear();
            // Maximum area presets run from 1000 to 100000 in steps of 1000.
            for (int i = 1; i <= 100; ++i)
                comboBoxEdit_MaxPeakArea.Properties.Items.Add(i * 1000);
            comboBoxEdit_MaxPeakArea.EditValue = pRCS.MaxPeakArea;

            comboBoxEdit_MinPeakWidth.Properties.Items.Clear();
            // Minimum width presets are the whole numbers 1 to 10; the maximum width list below
            // runs from 1 to 100.
            for (int i = 1; i <= 10; ++i)
                comboBoxEdit_MinPeakWidth.Properties.Items.Add(i);
            comboBoxEdit_MinPeakWidth.EditValue = pRCS.MinPeakWidth;
            
            comboBoxEdit_MaxPeakWidth.Properties.Items.Clear();
            for (int i = 1; i <= 100; ++i)
                comboBoxEdit_MaxPeakWidth.Properties.Items.Add(i);
            comboBoxEdit_MaxPeakWidth.EditValue = pRCS.MaxPeakWidth;

            comboBoxEdit_MinPeakHeight.Properties.Items.Clear();
            // Minimum height presets are 1 to 100; the maximum height list below runs from 100 to
            // 1000 in steps of 100.
            for (int i = 1; i <= 100; ++i)
                comboBoxEdit_MinPeakHeight.Properties.Items.Add(i);
            comboBoxEdit_MinPeakHeight.EditValue = pRCS.MinPeakHeight;
            
            comboBoxEdit_MaxPeakHeight.Properties.Items.Clear();
            for (int i = 1; i <= 10; ++i)
                comboBoxEdit_MaxPeakHeight.Properties.Items.Add(i * 100);
            comboBoxEdit_MaxPeakHeight.EditValue = pRCS.MaxPeakHeight;
        }                
        /// <summary>
        /// Each caption is looked up in mainForm.phraseList by its English text and given
        /// mainForm.UsedFont; the paired unit labels share one key, such as "(mV*Sec)" for both
        /// area units.
        /// </summary>
        public void UpdatePhrases()
        {
            this.label_MinPeakArea.Text = mainForm.phraseList["Min Peak Area"];
            this.label_MinPeakArea.Font = mainForm.UsedFont;
            this.label_MinPeakArea_Unit.Text = mainForm.phraseList["(mV*Sec)"];
            this.label_MinPeakArea_Unit.Font = mainForm.UsedFont;
            
            this.label_MaxPeakArea.Text = mainForm.phraseList["Max Peak Area"];
            this.label_MaxPeakArea.Font = mainForm.UsedFont;
            this.label_MaxPeakArea_Unit.Text = mainForm.phraseList["(mV*Sec)"];
            this.label_MaxPeakArea_Unit.Font = mainForm.UsedFont;

            this.label_MinPeakWidth.Text = mainForm.phraseList["Min Peak Width"];
            this.label_MinPeakWidth.Font = mainForm.UsedFont;
            this.label_MinPeakWidth_Unit.Text = mainForm.phraseList["(Min)"];
            this.label_MinPeakWidth_Unit.Font = mainForm.UsedFont;
            
            this.label_MaxPeakWidth.Text = mainForm.phraseList["Max Peak Width"];
            this.label_MaxPeakWidth.Font = mainForm.UsedFont;
            this.label_MaxPeakWidth_Unit.Text = mainForm.phraseList["(Min)"];
            this.label_MaxPeakWidth_Unit.Font = mainForm.UsedFont;

            this.label_MinPeakHeight.Text = mainForm.phraseList["Min Peak Height"];
            this.label_MinPeakHeight.Font = mainForm.UsedFont;
            this.label_MinPeakHeight_Unit.Text = mainForm.phraseList["(mV)"];
            this.label_MinPeakHeight_Unit.Font = mainForm.UsedFont;
            
            this.label_MaxPeakHeight.Text = mainForm.phraseList["Max Peak Height"];
            this.label_MaxPeakHeight.Font = mainForm.UsedFont;
            this.label_MaxPeakHeight_Unit.Text = mainForm.phraseList["(mV)"];
            this.label_MaxPeakHeight_Unit.Font = mainForm.UsedFont;
            
            // bars
            this.barSubItem_Edit.Caption = mainForm.phraseList["Edit"];
            // UseOwnFont is set on each bar item before its OwnFont, so the item draws with that
            // font rather than the bar manager's.
            this.barSubItem_Edit.UseOwnFont = true;
            this.barSubItem_Edit.OwnFont = mainForm.UsedFont;
            
            this.barButtonItem_Copy.Caption = mainForm.phraseList["Copy"];
            this.barButtonItem_Copy.UseOwnFont = true;
            this.barButtonItem_Copy.OwnFont = mainForm.UsedFont;

            this.barButtonItem_Paste.Caption = mainForm.phraseList["Paste"];
            this.barButtonItem_Paste.UseOwnFont = true;
            this.barButtonItem_Paste.OwnFont = mainForm.UsedFont;

            this.barButtonItem_ApplyToAllSamples.Caption = mainForm.phraseList["Apply to all Samples"];
            this.barButtonItem_ApplyToAllSamples.UseOwnFont = true;
            this.barButtonItem_ApplyToAllSamples.OwnFont = mainForm.UsedFont;
        }
        private void PeakSizeFilters_PRCS_UserControl_SizeChanged(object sender, EventArgs e)
        {

        }
		#region Min Peak Area
		private void comboBoxEdit_MinPeakArea_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Validates on every key release; a maximum refuses a half-typed value such as "1"
            // below the current minimum without a message until Enter or focus leaves.
            this.comboBoxEdit_MinPeakArea.DoValidate();
        }
        private void comboBoxEdit_MinPeakArea_SelectedValueChanged(object sender, System.EventArgs e)
        {
            // Picking a preset validates at once, so the chosen value reaches pRCS without waiting
            // for the editor to lose focus.
            this.comboBoxEdit_MinPeakArea.DoValidate();
        }
        private void comboBoxEdit_MinPeakArea_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            float v = 0;
            try
            {
                v = (float)Convert.ToDouble(this.comboBoxEdit_MinPeakArea.EditValue);
            }
            catch
            {
                e.Cancel = true;
                MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
                return;
            }
            // Accepts values from 0.0001 to 1e11 that do not exceed the stored maximum, so the
            // minimum never rises above it. With MaxPeakArea 1000, 500 and 1000 pass; 2000 is
            // refused, Validated does not run, and pRCS keeps its old value.
            if (v < 0.0001f || v > 100000000000f || v > pRCS.MaxPeakArea)
            {
                e.Cancel = true;
                MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
                return;
            }
        }
        private void comboBoxEdit_MinPeakArea_Validated(object sender, System.EventArgs e)
        {
            // Runs only after Validating has not cancelled, so the same conversion succeeds here;
            // the double is narrowed to float, as in the check.
            pRCS.MinPeakArea = (float)Convert.ToDouble(this.comboBoxEdit_MinPeakArea.EditValue);
        }
		#endregion

        #region Max Peak Area
        private void comboBoxEdit_MaxPeakArea_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // With MinPeakArea 500, typing "2000" is silently refused at "2", "20" and "200", then
            // accepted and stored once the last key is released.
            DoValidate_OnKeyUp(this.comboBoxEdit_MaxPeakArea, e);
        }
        private void comboBoxEdit_MaxPeakArea_SelectedValueChanged(object sender, System.EventArgs e)
        {
            this.comboBoxEdit_MaxPeakArea.DoValidate();
        }
        private void comboBoxEdit_MaxPeakArea_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            float v = 0;
            try
            {
                v = (float)Convert.ToDouble(this.comboBoxEdit_MaxPeakArea.EditValue);
            }
            catch
            {
                e.Cancel = true;
                // The flag is true only inside DoValidate_OnKeyUp for keys other than Enter;
                // picking from the list or leaving the editor still shows the message.
                if (!validatingOnKeyUp)
                    MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
                return;
            }
            // Mirrors the minimum's rule: the value may not fall below the stored minimum, so
            // equal limits are allowed.
            if (v < 0.0001f || v > 100000000000f || v < pRCS.MinPeakArea)
            {
                e.Cancel = true;
                if (!validatingOnKeyUp)
                    MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
                return;
            }
        }
        private void comboBoxEdit_MaxPeakArea_Validated(object sender, System.EventArgs e)
        {
            pRCS.MaxPeakArea = (float)Convert.ToDouble(this.comboBoxEdit_MaxPeakArea.EditValue);
        }
        #endregion
		
		#region Min Peak Width
		private void comboBoxEdit_MinPeakWidth_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            this.comboBoxEdit_MinPeakWidth.DoValidate();
        }
        private void comboBoxEdit_MinPeakWidth_SelectedValueChanged(object sender, System.EventArgs e)
        {
            this.comboBoxEdit_MinPeakWidth.DoValidate();
        }
        /// <summary>
        /// Same parse and bounds as the area minimum, checked against pRCS.MaxPeakWidth; a
        /// fractional entry such as 0.5 passes even though every preset is a whole number.
        /// </summary>
        private void comboBoxEdit_MinPeakWidth_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            float v = 0;
            try
            {
                v = (float)Convert.ToDouble(this.comboBoxEdit_MinPeakWidth.EditValue);
            }
            catch
            {
                e.Cancel = true;
                MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
                return;
            }
            if (v < 0.0001f || v > 100000000000f || v > pRCS.MaxPeakWidth)
            {
                e.Cancel = true;
                MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
                return;
            }
        }
        private void comboBoxEdit_MinPeakWidth_Validated(object sender, System.EventArgs e)
        {
            pRCS.MinPeakWidth = (float)Convert.ToDouble(this.comboBoxEdit_MinPeakWidth.EditValue);
        }
		#endregion

        #region Max Peak Width
        private void comboBoxEdit_MaxPeakWidth_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            DoValidate_OnKeyUp(this.comboBoxEdit_MaxPeakWidth, e);
        }
        private void comboBoxEdit_MaxPeakWidth_SelectedValueChanged(object sender, System.EventArgs e)
        {
            this.comboBoxEdit_MaxPeakWidth.DoValidate();
        }
        /// <summary>
        /// With MinPeakWidth 3, picking the presets 1 or 2 shows the message and leaves the old
        /// maximum in place.
        /// </summary>
        private void comboBoxEdit_MaxPeakWidth_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            float v = 0;
            try
            {
                v = (float)Convert.ToDouble(this.comboBoxEdit_MaxPeakWidth.EditValue);
            }
            catch
            {
                e.Cancel = true;
                if (!validatingOnKeyUp)
                    MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
                return;
            }
            if (v < 0.0001f || v > 100000000000f || v < pRCS.MinPeakWidth)
            {
                e.Cancel = true;
                if (!validatingOnKeyUp)
                    MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
                return;
            }
        }
        private void comboBoxEdit_MaxPeakWidth_Validated(object sender, System.EventArgs e)
        {
            pRCS.MaxPeakWidth = (float)Convert.ToDouble(this.comboBoxEdit_MaxPeakWidth.EditValue);
        }
        #endregion

        #region Min Peak Height
        private void comboBoxEdit_MinPeakHeight_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            this.comboBoxEdit_MinPeakHeight.DoValidate();
        }
        private void comboBoxEdit_MinPeakHeight_SelectedValueChanged(object sender, System.EventArgs e)
        {
            this.comboBoxEdit_MinPeakHeight.DoValidate();
        }
        private void comboBoxEdit_MinPeakHeight_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            float v = 0;
            try
            {
                v = (float)Convert.ToDouble(this.comboBoxEdit_MinPeakHeight.EditValue);
            }
            catch
            {
                e.Cancel = true;
                MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
                return;
            }            
            // Checked against pRCS.MaxPeakHeight; with the maximum at its lowest preset of 100,
            // minimum presets above 100 are refused.
            if (v < 0.0001f || v > 100000000000f || v > pRCS.MaxPeakHeight)
            {
                e.Cancel = true;
                MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
                return;
            }
        }
        private void comboBoxEdit_MinPeakHeight_Validated(object sender, System.EventArgs e)
        {
            pRCS.MinPeakHeight = (float)Convert.ToDouble(this.comboBoxEdit_MinPeakHeight.EditValue);
        }
        #endregion

        #region Max Peak Height
        // While a key other than Enter is released, a value that is not (yet) valid, such as the
        // first digits of a maximum below the minimum, is refused without a message; a valid one
        // is taken at once, as a picked one.
        bool validatingOnKeyUp = false;
        /// <summary>
        /// The flag is set only for the length of the DoValidate call and cleared afterwards, so
        /// later validation from selection or focus loss shows messages again.
        /// </summary>
        private void DoValidate_OnKeyUp(BaseEdit edit, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter is treated as a deliberate commit, so a refused value still produces the
            // message.
            validatingOnKeyUp = e.KeyCode != Keys.Enter;
            edit.DoValidate();
            validatingOnKeyUp = false;
        }

        private void comboBoxEdit_MaxPeakHeight_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            DoValidate_OnKeyUp(this.comboBoxEdit_MaxPeakHeight, e);
        }
        private void comboBoxEdit_MaxPeakHeight_SelectedValueChanged(object sender, System.EventArgs e)
        {
            this.comboBoxEdit_MaxPeakHeight.DoValidate();
        }
        private void comboBoxEdit_MaxPeakHeight_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            float v = 0;
            try
            {
                v = (float)Convert.ToDouble(this.comboBoxEdit_MaxPeakHeight.EditValue);
            }
            catch
            {
                e.Cancel = true;
                if (!validatingOnKeyUp)
                    MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
                return;
            }
            // Each maximum is compared with the minimum stored in pRCS, not with the text
            // currently in the minimum editor.
            if (v < 0.0001f || v > 100000000000f || v < pRCS.MinPeakHeight)
            {
                e.Cancel = true;
                if (!validatingOnKeyUp)
                    MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
                return;
            }
        }
        private void comboBoxEdit_MaxPeakHeight_Validated(object sender, System.EventArgs e)
        {
            pRCS.MaxPeakHeight = (float)Convert.ToDouble(this.comboBoxEdit_MaxPeakHeight.EditValue);
        }
        #endregion

        private void PeakSizeFilters_PRCS_UserControl_MouseEnter(object sender, EventArgs e)
        {
            // Each mouse entry records the current time on sampleRun; sampleRun must be set first.
            this.sampleRun.latestUserInterActiveDateTime = DateTime.Now;
        }
        private void barButtonItem_Copy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MainForm.RemoveCopyedFiles_DeviceListPath_localInstrumentServer();
            string tempDirectory = MainForm.Get_CEO_TemporaryFolder_localInstrumentServer_ForCopy();
            string filename;

            // Copy and Paste meet through this fixed file name in the folder from
            // Get_CEO_TemporaryFolder_localInstrumentServer_ForCopy; FileMode.Create overwrites
            // any earlier copy.
            filename = tempDirectory + "\\" + "PeakSizeFilters.bin";
            Stream fs = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.Read);
            BinaryFormatter bf = new BinaryFormatter();
            // PRCS writes itself through the formatter; Paste reads the file back with the
            // matching DeSerialize.
            pRCS.Serialize(fs, bf);
            fs.Close();
        }
        private void barButtonItem_Paste_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {            
            string tempDirectory = MainForm.Get_CEO_TemporaryFolder_localInstrumentServer_ForCopy();
            string filename;
            
            filename = tempDirectory + "\\" + "PeakSizeFilters.bin";
            // If nothing has been copied yet, Paste silently does nothing.
            if (File.Exists(filename) == false) return;

            Stream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
            BinaryFormatter bf = new BinaryFormatter();            
            // A separate PRCS with a null argument receives the file, and CopyFrom_PeakSizeFilters
            // then moves its filters into the live pRCS, so the object the editors write to stays
            // the same.
            PRCS newpRCS = new PRCS(null);

            newpRCS.DeSerialize(fs, bf);
            pRCS.CopyFrom_PeakSizeFilters(newpRCS);

            fs.Close();

            // Refreshes the editors from the pasted values before asking about recalculation.
            this.UpdateControls();
            if (MessageBox.Show(mainForm.phraseList["Update peak identification"], mainForm.phraseList["Update peak identification"], MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                GUI_TimeProgram gTimeP;

                gTimeP = (GUI_TimeProgram)detectorData.Get_ParentObject("GUI_TimeProgram");
                // notIDCPI acts as a gate: the code waits up to 10 seconds for it to be signalled,
                // resets it while working and sets it again afterwards; if the wait times out, the
                // update is skipped without a message.
                if (detectorData.notIDCPI.WaitOne(10000, true))
                {
                    detectorData.notIDCPI.Reset();
                    // Recalculation runs only when the time program has no scheduler; otherwise
                    // the user is told it is running.
                    if (gTimeP.detector_Scheduler == null)
                    {
                        detectorData.UpdatePeakIdentification();
                    }
                    else
                    {
                        MessageBox.Show(mainForm.phraseList["The GUI_TimeProgram is running"]);
                    }
                    detectorData.notIDCPI.Set();
                }
            }
        }
        private void barButtonItem_ApplyToAllSamples_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Sequence sequence;

            // The sequence comes from pRCS's parent lookup, not from the public sequence field, so
            // that field need not be set.
            sequence = (Sequence)pRCS.Get_ParentObject("Sequence");
            // The filters are pushed to the sequence before the question, so answering No still
            // applies them and only skips recalculation.
            sequence.Update_PeakFilters(detectorData);
            
            if (MessageBox.Show(mainForm.phraseList["Update peak identification"], mainForm.phraseList["Update peak identification"], MessageBoxButtons.YesNo) == DialogResult.Yes)
            {                
                // A running sequence blocks the recalculation, but the filters pushed above stay
                // applied.
                if (sequence.stepsScheduler != null)
                {
                    MessageBox.Show(mainForm.phraseList["The Sequence is running"]);
                    return;
                }

                // Covers both standard and unknown samples; standard curves are rebuilt last,
                // after identification, component IDs and metadata have been updated.
                sequence.UpdatePeakIdentification_AllPeaks(detectorData, Calculations.enum_Usage.Both_Standard_Unknown, true);
                sequence.CheckToSet_randomID_StdComponet_AllPeaks(null, Calculations.enum_Usage.Both_Standard_Unknown);
                sequence.UpdateAll_MetaData(null, Calculations.enum_Usage.Both_Standard_Unknown);
                sequence.standards.UpdateAllStandardCurve();
            }
        }
    }
}
