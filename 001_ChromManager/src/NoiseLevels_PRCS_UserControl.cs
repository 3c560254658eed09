/*
 * Edits the noise amplitude, noise frequency, baseline drift and three auto-read factors stored on
 * the PRCS object of a DetectorData, which the first Load takes from detectorData. Each combo box
 * lists preset values but also accepts typed ones. An edit goes from KeyUp or SelectedValueChanged
 * to DoValidate, then to the Validating range check, and only on success to Validated, which
 * writes the number into pRCS. The radio button toggles the auto-read flag, and the three factor
 * boxes are enabled only while that flag is set. The Edit menu copies the noise settings to a file
 * in a temporary folder, pastes them back, or applies them to every sample of the parent Sequence,
 * optionally rerunning peak identification.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Runtime.Serialization.Formatters.Binary;
using DevExpress.XtraBars;

namespace ChromManager
{
	public class NoiseLevels_PRCS_UserControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radioButton_AutoReadDataWhileStart_NoiseAndDrift;
        private System.Windows.Forms.Label label_NoiseAmplititude;
        private System.Windows.Forms.Label label_NoiseFrequency;
        private System.Windows.Forms.Label label_BaseLineDrift;
        private System.Windows.Forms.Label label_NoiseAmplititude_Unit;
        private System.Windows.Forms.Label label_NoiseFrequency_Unit;
        private System.Windows.Forms.Label label_BaseLineDrift_Unit;
        private System.Windows.Forms.Label label_BaseLineDrift_Factor;
        private System.Windows.Forms.Label label_NoiseFrequency_Factor;
        private System.Windows.Forms.Label label_NoiseAmplititude_Factor;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_NoiseAmplititude;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_NoiseFrequency;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_BaseLineDrift;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_BaseLineDrift_Factor;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_NoiseFrequency_Factor;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_NoiseAmplititude_Factor;

		/// <summary>
		/// Reference fields the owner fills in. This code reads detectorData on Load, paste and
		/// apply, mainForm for phrases and font, sampleRun on mouse enter, and dockPanel on resize,
		/// so each must be set before the event that uses it fires.
		/// </summary>
		public GUI_TimeProgram_UserControl gUI_TimeProgram_UserControl = null;
		public Sequence sequence = null;
		public SampleRun sampleRun = null;
		public GUI_TimeProgram gUI_TimeProgram = null;
        public DetectorData detectorData = null;
        /// <summary>
        /// The object every editor reads from and writes to. Paste copies values into this same
        /// instance instead of replacing it, so other holders of the reference see pasted values
        /// too.
        /// </summary>
        public PRCS pRCS = null;
		public MainForm mainForm = null;
		public SampleRun_Form sampleRun_Form = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;
		/// <summary>
		/// Stays null until the first Load, which points it at UpdateControls.
		/// </summary>
		public UpdateControls_Delegate updateControls_Delegate = null;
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

		
		
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set once by the first Load. UpdateControls does nothing while it is false, and it stops
		/// later Load events from reassigning pRCS or the delegate.
		/// </summary>
		public bool loaded = false;
		
		public NoiseLevels_PRCS_UserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        /// <summary> 
        /// Clean up any resources being used.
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

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBoxEdit_BaseLineDrift_Factor = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit_NoiseFrequency_Factor = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit_NoiseAmplititude_Factor = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_BaseLineDrift_Factor = new System.Windows.Forms.Label();
            this.label_NoiseFrequency_Factor = new System.Windows.Forms.Label();
            this.label_NoiseAmplititude_Factor = new System.Windows.Forms.Label();
            this.radioButton_AutoReadDataWhileStart_NoiseAndDrift = new System.Windows.Forms.RadioButton();
            this.label_NoiseAmplititude = new System.Windows.Forms.Label();
            this.label_NoiseFrequency = new System.Windows.Forms.Label();
            this.label_BaseLineDrift = new System.Windows.Forms.Label();
            this.label_NoiseAmplititude_Unit = new System.Windows.Forms.Label();
            this.label_NoiseFrequency_Unit = new System.Windows.Forms.Label();
            this.label_BaseLineDrift_Unit = new System.Windows.Forms.Label();
            this.comboBoxEdit_NoiseAmplititude = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit_NoiseFrequency = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit_BaseLineDrift = new DevExpress.XtraEditors.ComboBoxEdit();
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barSubItem_Edit = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItem_ApplyToAllSamples = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Copy = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Paste = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_BaseLineDrift_Factor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_NoiseFrequency_Factor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_NoiseAmplititude_Factor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_NoiseAmplititude.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_NoiseFrequency.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_BaseLineDrift.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.comboBoxEdit_BaseLineDrift_Factor);
            this.groupBox1.Controls.Add(this.comboBoxEdit_NoiseFrequency_Factor);
            this.groupBox1.Controls.Add(this.comboBoxEdit_NoiseAmplititude_Factor);
            this.groupBox1.Controls.Add(this.label_BaseLineDrift_Factor);
            this.groupBox1.Controls.Add(this.label_NoiseFrequency_Factor);
            this.groupBox1.Controls.Add(this.label_NoiseAmplititude_Factor);
            this.groupBox1.Controls.Add(this.radioButton_AutoReadDataWhileStart_NoiseAndDrift);
            this.groupBox1.Location = new System.Drawing.Point(424, 48);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(360, 136);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            // 
            // comboBoxEdit_BaseLineDrift_Factor
            // 
            this.comboBoxEdit_BaseLineDrift_Factor.EditValue = "BaseLineDrift";
            this.comboBoxEdit_BaseLineDrift_Factor.Location = new System.Drawing.Point(264, 96);
            this.comboBoxEdit_BaseLineDrift_Factor.Name = "comboBoxEdit_BaseLineDrift_Factor";
            this.comboBoxEdit_BaseLineDrift_Factor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_BaseLineDrift_Factor.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEdit_BaseLineDrift_Factor.TabIndex = 32;
            this.comboBoxEdit_BaseLineDrift_Factor.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_BaseLineDrift_Factor_Validating);
            this.comboBoxEdit_BaseLineDrift_Factor.Validated += new System.EventHandler(this.comboBoxEdit_BaseLineDrift_Factor_Validated);
            this.comboBoxEdit_BaseLineDrift_Factor.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_BaseLineDrift_Factor_SelectedValueChanged);
            this.comboBoxEdit_BaseLineDrift_Factor.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_BaseLineDrift_Factor_KeyUp);
            // 
            // comboBoxEdit_NoiseFrequency_Factor
            // 
            this.comboBoxEdit_NoiseFrequency_Factor.EditValue = "NoiseFrequency";
            this.comboBoxEdit_NoiseFrequency_Factor.Location = new System.Drawing.Point(264, 64);
            this.comboBoxEdit_NoiseFrequency_Factor.Name = "comboBoxEdit_NoiseFrequency_Factor";
            this.comboBoxEdit_NoiseFrequency_Factor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_NoiseFrequency_Factor.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEdit_NoiseFrequency_Factor.TabIndex = 31;
            this.comboBoxEdit_NoiseFrequency_Factor.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_NoiseFrequency_Factor_Validating);
            this.comboBoxEdit_NoiseFrequency_Factor.Validated += new System.EventHandler(this.comboBoxEdit_NoiseFrequency_Factor_Validated);
            this.comboBoxEdit_NoiseFrequency_Factor.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_NoiseFrequency_Factor_SelectedValueChanged);
            this.comboBoxEdit_NoiseFrequency_Factor.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_NoiseFrequency_Factor_KeyUp);
            // 
            // comboBoxEdit_NoiseAmplititude_Factor
            // 
            this.comboBoxEdit_NoiseAmplititude_Factor.EditValue = "NoiseAmplititude";
            this.comboBoxEdit_NoiseAmplititude_Factor.Location = new System.Drawing.Point(264, 32);
            this.comboBoxEdit_NoiseAmplititude_Factor.Name = "comboBoxEdit_NoiseAmplititude_Factor";
            this.comboBoxEdit_NoiseAmplititude_Factor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_NoiseAmplititude_Factor.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEdit_NoiseAmplititude_Factor.TabIndex = 30;
            this.comboBoxEdit_NoiseAmplititude_Factor.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_NoiseAmplititude_Factor_Validating);
            this.comboBoxEdit_NoiseAmplititude_Factor.Validated += new System.EventHandler(this.comboBoxEdit_NoiseAmplititude_Factor_Validated);
            this.comboBoxEdit_NoiseAmplititude_Factor.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_NoiseAmplititude_Factor_SelectedValueChanged);
            this.comboBoxEdit_NoiseAmplititude_Factor.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_NoiseAmplititude_Factor_KeyUp);
            // 
            // label_BaseLineDrift_Factor
            // 
            this.label_BaseLineDrift_Factor.Location = new System.Drawing.Point(32, 96);
            this.label_BaseLineDrift_Factor.Name = "label_BaseLineDrift_Factor";
            this.label_BaseLineDrift_Factor.Size = new System.Drawing.Size(224, 23);
            this.label_BaseLineDrift_Factor.TabIndex = 17;
            this.label_BaseLineDrift_Factor.Text = "Factor for Base Line Drift";
            // 
            // label_NoiseFrequency_Factor
            // 
            this.label_NoiseFrequency_Factor.Location = new System.Drawing.Point(32, 64);
            this.label_NoiseFrequency_Factor.Name = "label_NoiseFrequency_Factor";
            this.label_NoiseFrequency_Factor.Size = new System.Drawing.Size(224, 23);
            this.label_NoiseFrequency_Factor.TabIndex = 16;
            this.label_NoiseFrequency_Factor.Text = "Factor for Noise Frequency";
            // 
            // label_NoiseAmplititude_Factor
            // 
            this.label_NoiseAmplititude_Factor.Location = new System.Drawing.Point(32, 40);
            this.label_NoiseAmplititude_Factor.Name = "label_NoiseAmplititude_Factor";
            this.label_NoiseAmplititude_Factor.Size = new System.Drawing.Size(224, 23);
            this.label_NoiseAmplititude_Factor.TabIndex = 15;
            this.label_NoiseAmplititude_Factor.Text = "Factor for Noise Amplititude";
            // 
            // radioButton_AutoReadDataWhileStart_NoiseAndDrift
            // 
            this.radioButton_AutoReadDataWhileStart_NoiseAndDrift.AutoCheck = false;
            this.radioButton_AutoReadDataWhileStart_NoiseAndDrift.Location = new System.Drawing.Point(16, 8);
            this.radioButton_AutoReadDataWhileStart_NoiseAndDrift.Name = "radioButton_AutoReadDataWhileStart_NoiseAndDrift";
            this.radioButton_AutoReadDataWhileStart_NoiseAndDrift.Size = new System.Drawing.Size(512, 24);
            this.radioButton_AutoReadDataWhileStart_NoiseAndDrift.TabIndex = 0;
            this.radioButton_AutoReadDataWhileStart_NoiseAndDrift.Text = "Auto read Noise and Drift data on starting";
            this.radioButton_AutoReadDataWhileStart_NoiseAndDrift.Click += new System.EventHandler(this.radioButton_AutoReadDataWhileStart_NoiseAndDrift_Click);
            // 
            // label_NoiseAmplititude
            // 
            this.label_NoiseAmplititude.Location = new System.Drawing.Point(24, 56);
            this.label_NoiseAmplititude.Name = "label_NoiseAmplititude";
            this.label_NoiseAmplititude.Size = new System.Drawing.Size(176, 23);
            this.label_NoiseAmplititude.TabIndex = 10;
            this.label_NoiseAmplititude.Text = "Noise Amplititude";
            // 
            // label_NoiseFrequency
            // 
            this.label_NoiseFrequency.Location = new System.Drawing.Point(24, 88);
            this.label_NoiseFrequency.Name = "label_NoiseFrequency";
            this.label_NoiseFrequency.Size = new System.Drawing.Size(176, 23);
            this.label_NoiseFrequency.TabIndex = 11;
            this.label_NoiseFrequency.Text = "Noise Frequency";
            // 
            // label_BaseLineDrift
            // 
            this.label_BaseLineDrift.Location = new System.Drawing.Point(24, 120);
            this.label_BaseLineDrift.Name = "label_BaseLineDrift";
            this.label_BaseLineDrift.Size = new System.Drawing.Size(176, 23);
            this.label_BaseLineDrift.TabIndex = 12;
            this.label_BaseLineDrift.Text = "Base Line Drift";
            // 
            // label_NoiseAmplititude_Unit
            // 
            this.label_NoiseAmplititude_Unit.Location = new System.Drawing.Point(312, 56);
            this.label_NoiseAmplititude_Unit.Name = "label_NoiseAmplititude_Unit";
            this.label_NoiseAmplititude_Unit.Size = new System.Drawing.Size(88, 23);
            this.label_NoiseAmplititude_Unit.TabIndex = 13;
            this.label_NoiseAmplititude_Unit.Text = "(mV)";
            // 
            // label_NoiseFrequency_Unit
            // 
            this.label_NoiseFrequency_Unit.Location = new System.Drawing.Point(312, 88);
            this.label_NoiseFrequency_Unit.Name = "label_NoiseFrequency_Unit";
            this.label_NoiseFrequency_Unit.Size = new System.Drawing.Size(88, 23);
            this.label_NoiseFrequency_Unit.TabIndex = 14;
            this.label_NoiseFrequency_Unit.Text = "(counts/min)";
            // 
            // label_BaseLineDrift_Unit
            // 
            this.label_BaseLineDrift_Unit.Location = new System.Drawing.Point(312, 120);
            this.label_BaseLineDrift_Unit.Name = "label_BaseLineDrift_Unit";
            this.label_BaseLineDrift_Unit.Size = new System.Drawing.Size(88, 23);
            this.label_BaseLineDrift_Unit.TabIndex = 15;
            this.label_BaseLineDrift_Unit.Text = "(mV/min)";
            // 
            // comboBoxEdit_NoiseAmplititude
            // 
            this.comboBoxEdit_NoiseAmplititude.EditValue = "NoiseAmplititude";
            this.comboBoxEdit_NoiseAmplititude.Location = new System.Drawing.Point(216, 56);
            this.comboBoxEdit_NoiseAmplititude.Name = "comboBoxEdit_NoiseAmplititude";
            this.comboBoxEdit_NoiseAmplititude.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_NoiseAmplititude.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEdit_NoiseAmplititude.TabIndex = 27;
            this.comboBoxEdit_NoiseAmplititude.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_NoiseAmplititude_Validating);
            this.comboBoxEdit_NoiseAmplititude.Validated += new System.EventHandler(this.comboBoxEdit_NoiseAmplititude_Validated);
            this.comboBoxEdit_NoiseAmplititude.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_NoiseAmplititude_SelectedValueChanged);
            this.comboBoxEdit_NoiseAmplititude.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_NoiseAmplititude_KeyUp);
            // 
            // comboBoxEdit_NoiseFrequency
            // 
            this.comboBoxEdit_NoiseFrequency.EditValue = "NoiseFrequency";
            this.comboBoxEdit_NoiseFrequency.Location = new System.Drawing.Point(216, 88);
            this.comboBoxEdit_NoiseFrequency.Name = "comboBoxEdit_NoiseFrequency";
            this.comboBoxEdit_NoiseFrequency.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_NoiseFrequency.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEdit_NoiseFrequency.TabIndex = 28;
            this.comboBoxEdit_NoiseFrequency.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_NoiseFrequency_Validating);
            this.comboBoxEdit_NoiseFrequency.Validated += new System.EventHandler(this.comboBoxEdit_NoiseFrequency_Validated);
            this.comboBoxEdit_NoiseFrequency.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_NoiseFrequency_SelectedValueChanged);
            this.comboBoxEdit_NoiseFrequency.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_NoiseFrequency_KeyUp);
            // 
            // comboBoxEdit_BaseLineDrift
            // 
            this.comboBoxEdit_BaseLineDrift.EditValue = "BaseLineDrift";
            this.comboBoxEdit_BaseLineDrift.Location = new System.Drawing.Point(216, 120);
            this.comboBoxEdit_BaseLineDrift.Name = "comboBoxEdit_BaseLineDrift";
            this.comboBoxEdit_BaseLineDrift.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_BaseLineDrift.Size = new System.Drawing.Size(80, 21);
            this.comboBoxEdit_BaseLineDrift.TabIndex = 29;
            this.comboBoxEdit_BaseLineDrift.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_BaseLineDrift_Validating);
            this.comboBoxEdit_BaseLineDrift.Validated += new System.EventHandler(this.comboBoxEdit_BaseLineDrift_Validated);
            this.comboBoxEdit_BaseLineDrift.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_BaseLineDrift_SelectedValueChanged);
            this.comboBoxEdit_BaseLineDrift.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_BaseLineDrift_KeyUp);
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
            this.barButtonItem_ApplyToAllSamples,
            this.barButtonItem_Copy,
            this.barButtonItem_Paste});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 5;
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
            this.barSubItem_Edit.Id = 1;
            this.barSubItem_Edit.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ApplyToAllSamples),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Copy),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Paste)});
            this.barSubItem_Edit.Name = "barSubItem_Edit";
            // 
            // barButtonItem_ApplyToAllSamples
            // 
            this.barButtonItem_ApplyToAllSamples.Caption = "Apply to all Samples";
            this.barButtonItem_ApplyToAllSamples.Id = 2;
            this.barButtonItem_ApplyToAllSamples.Name = "barButtonItem_ApplyToAllSamples";
            this.barButtonItem_ApplyToAllSamples.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ApplyToAllSamples_ItemClick);
            // 
            // barButtonItem_Copy
            // 
            this.barButtonItem_Copy.Caption = "Copy";
            this.barButtonItem_Copy.Id = 3;
            this.barButtonItem_Copy.Name = "barButtonItem_Copy";
            this.barButtonItem_Copy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Copy_ItemClick);
            // 
            // barButtonItem_Paste
            // 
            this.barButtonItem_Paste.Caption = "Paste";
            this.barButtonItem_Paste.Id = 4;
            this.barButtonItem_Paste.Name = "barButtonItem_Paste";
            this.barButtonItem_Paste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Paste_ItemClick);
            // 
            // NoiseLevels_PRCS_UserControl
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.comboBoxEdit_BaseLineDrift);
            this.Controls.Add(this.comboBoxEdit_NoiseFrequency);
            this.Controls.Add(this.comboBoxEdit_NoiseAmplititude);
            this.Controls.Add(this.label_BaseLineDrift_Unit);
            this.Controls.Add(this.label_NoiseFrequency_Unit);
            this.Controls.Add(this.label_NoiseAmplititude_Unit);
            this.Controls.Add(this.label_BaseLineDrift);
            this.Controls.Add(this.label_NoiseFrequency);
            this.Controls.Add(this.label_NoiseAmplititude);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "NoiseLevels_PRCS_UserControl";
            this.Size = new System.Drawing.Size(824, 208);
            this.Load += new System.EventHandler(this.NoiseLevels_PRCS_UserControl_Load);
            this.SizeChanged += new System.EventHandler(this.NoiseLevels_PRCS_UserControl_SizeChanged);
            this.MouseEnter += new System.EventHandler(this.NoiseLevels_PRCS_UserControl_MouseEnter);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_BaseLineDrift_Factor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_NoiseFrequency_Factor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_NoiseAmplititude_Factor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_NoiseAmplititude.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_NoiseFrequency.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_BaseLineDrift.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion


		/// <summary>
		/// Meant as a SizeChanged handler for dockPanel; it makes the control fill the panel's
		/// client area, so dockPanel must be non-null when it runs.
		/// </summary>
		public void On_SizeChanged_DockPanel(System.Object sender, System.EventArgs e)
		{
			Size = new Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
		}


		private void NoiseLevels_PRCS_UserControl_Load(object sender, System.EventArgs e)
		{
			if(loaded) return;
			loaded = true;
			// Must run before UpdateControls, which dereferences pRCS for every editor.
			pRCS = detectorData.pRCS;
			updateControls_Delegate = new UpdateControls_Delegate(UpdateControls);
			// The lists and values are filled first, then the texts and fonts are replaced by
			// their phrases from mainForm.
			UpdateControls();
			UpdatePhrases();
		}
		

		/// <summary>
		/// Update the Controls
		/// </summary>
		public void UpdateControls()
		{
			// Before Load, pRCS is not yet taken, so a call from outside is ignored instead of
			// failing.
			if(!loaded) return;

            // Each list is cleared before refilling so that repeated calls, for example after a
            // paste, do not duplicate items. The EditValue is then set to the stored value even if
            // that value is not among the presets.
            comboBoxEdit_NoiseAmplititude.Properties.Items.Clear();
            // Presets are the doubles 0.1 up to 10.0 in steps of 0.1, a narrower band than the
            // 0.0001 to 2500 that validation allows for a typed value.
            for (Int32 i = 1; i <= 100; i++)
                comboBoxEdit_NoiseAmplititude.Properties.Items.Add(i * 0.1);
            comboBoxEdit_NoiseAmplititude.EditValue = pRCS.NoiseAmplititude;
		
            comboBoxEdit_NoiseAmplititude_Factor.Properties.Items.Clear();
            for (Int32 i = 1; i <= 100; i++)
                comboBoxEdit_NoiseAmplititude_Factor.Properties.Items.Add(i * 0.1);
            comboBoxEdit_NoiseAmplititude_Factor.EditValue = pRCS.FactorAutoRead_NoiseAmplititude;


            comboBoxEdit_NoiseFrequency.Properties.Items.Clear();
            // Presets are the integers 10, 20, up to 1000, while validation accepts anything from
            // 0.01 to 1000.
            for (Int32 i = 1; i <= 100; i++)
                comboBoxEdit_NoiseFrequency.Properties.Items.Add(i * 10);
            comboBoxEdit_NoiseFrequency.EditValue = pRCS.NoiseFrequency;
		
            comboBoxEdit_NoiseFrequency_Factor.Properties.Items.Clear();
            for (Int32 i = 1; i <= 100; i++)
                comboBoxEdit_NoiseFrequency_Factor.Properties.Items.Add(i * 0.1);
            comboBoxEdit_NoiseFrequency_Factor.EditValue = pRCS.FactorAutoRead_NoiseFrequency;


            comboBoxEdit_BaseLineDrift.Properties.Items.Clear();
            // Adds each negative and positive pair in turn, giving the order -10, 10, -20, 20 and
            // so on to -100, 100, which is 20 items; typed values may go from -250 to 250.
            for (Int32 i = 1; i <= 10; i++)
            {
                comboBoxEdit_BaseLineDrift.Properties.Items.Add(i * (-10));
                comboBoxEdit_BaseLineDrift.Properties.Items.Add(i * 10);
            }
            comboBoxEdit_BaseLineDrift.EditValue = pRCS.BaseLineDrift;
          
            comboBoxEdit_BaseLineDrift_Factor.Properties.Items.Clear();
            // All three factor boxes use the same 0.1 to 10.0 presets, while validation admits
            // 0.01 to 100.
            for (Int32 i = 1; i <= 100; i++)
                comboBoxEdit_BaseLineDrift_Factor.Properties.Items.Add(i * 0.1);
            comboBoxEdit_BaseLineDrift_Factor.EditValue = pRCS.FactorAutoRead_BaseLineDrift;


			// The radio button has AutoCheck off, so its Checked state changes only when code sets
			// it, here or in the click handler.
			radioButton_AutoReadDataWhileStart_NoiseAndDrift.Checked = pRCS.AutoReadDataWhileStart_NoiseAndDrift;

			// This is the same enable rule as in the click handler; the factors are editable only
			// while auto-read on start is on.
			if(pRCS.AutoReadDataWhileStart_NoiseAndDrift)
			{
				comboBoxEdit_NoiseAmplititude_Factor.Enabled = true;
				comboBoxEdit_NoiseFrequency_Factor.Enabled = true;
				comboBoxEdit_BaseLineDrift_Factor.Enabled = true;
			}
			else
			{
				comboBoxEdit_NoiseAmplititude_Factor.Enabled = false;
				comboBoxEdit_NoiseFrequency_Factor.Enabled = false;
				comboBoxEdit_BaseLineDrift_Factor.Enabled = false;
			}
		}

		/// <summary>
		/// Update the phrases
		/// </summary>
		public void UpdatePhrases()
		{
			// Each text is looked up in mainForm.phraseList by its English phrase, the same string
			// the designer put in the label, and the shared font is applied with it.
			label_NoiseAmplititude.Text = mainForm.phraseList["Noise Amplititude"];
			label_NoiseAmplititude.Font = mainForm.UsedFont;

			label_NoiseAmplititude_Unit.Text = mainForm.phraseList["(mV)"];
			label_NoiseAmplititude_Unit.Font = mainForm.UsedFont;

			label_NoiseFrequency.Text = mainForm.phraseList["Noise Frequency"];
			label_NoiseFrequency.Font = mainForm.UsedFont;

			label_NoiseFrequency_Unit.Text = mainForm.phraseList["(counts/min)"];
			label_NoiseFrequency_Unit.Font = mainForm.UsedFont;

			label_BaseLineDrift.Text = mainForm.phraseList["Base Line Drift"];
			label_BaseLineDrift.Font = mainForm.UsedFont;

			label_BaseLineDrift_Unit.Text = mainForm.phraseList["(mV/min)"];
			label_BaseLineDrift_Unit.Font = mainForm.UsedFont;


			label_NoiseAmplititude_Factor.Text = mainForm.phraseList["Factor for Noise Amplititude"];
			label_NoiseAmplititude_Factor.Font = mainForm.UsedFont;

			label_NoiseFrequency_Factor.Text = mainForm.phraseList["Factor for Noise Frequency"];
			label_NoiseFrequency_Factor.Font = mainForm.UsedFont;

			label_BaseLineDrift_Factor.Text = mainForm.phraseList["Factor for Base Line Drift"];
			label_BaseLineDrift_Factor.Font = mainForm.UsedFont;

			radioButton_AutoReadDataWhileStart_NoiseAndDrift.Text = mainForm.phraseList["Auto read Noise and Drift data on starting"];
			radioButton_AutoReadDataWhileStart_NoiseAndDrift.Font = mainForm.UsedFont;

            barSubItem_Edit.Caption = mainForm.phraseList["Edit"];
            // Bar items ignore OwnFont unless UseOwnFont is true, so the flag is set before the
            // font for every menu item.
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

		private void NoiseLevels_PRCS_UserControl_SizeChanged(object sender, System.EventArgs e)
		{
		}

		// While a key other than Enter is released, a value that is not (yet) valid, such as "0.0" or "-",
		// is refused without a message; a valid one is taken at once, as a picked one.
		bool validatingOnKeyUp = false;
		/// <summary>
		/// The flag is true only for the span of this DoValidate call, and only when the key was
		/// not Enter. For example, typing 3, then 30, then 300 in the frequency box stores each
		/// value at once. Typing 3000 is refused silently until Enter is pressed, and then the
		/// message appears. Resetting the flag afterwards means later validations, from a picked
		/// item or from focus loss, show their messages again.
		/// </summary>
		private void DoValidate_OnKeyUp(BaseEdit edit, System.Windows.Forms.KeyEventArgs e)
		{
			validatingOnKeyUp = e.KeyCode != Keys.Enter;
			edit.DoValidate();
			validatingOnKeyUp = false;
		}

		private void comboBoxEdit_NoiseAmplititude_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			DoValidate_OnKeyUp(comboBoxEdit_NoiseAmplititude, e);
		}

		/// <summary>
		/// Picking a preset runs the same validate-then-store path as typing, so the value reaches
		/// pRCS without waiting for focus to leave.
		/// </summary>
		private void comboBoxEdit_NoiseAmplititude_SelectedValueChanged(object sender, System.EventArgs e)
		{
			comboBoxEdit_NoiseAmplititude.DoValidate();
		}

		/// <summary>
		/// Any failure to convert EditValue to a double, such as an empty or non-numeric string,
		/// cancels the edit. A null EditValue instead converts to 0 and is then refused by the
		/// lower bound.
		/// </summary>
		private void comboBoxEdit_NoiseAmplititude_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			float d = 0.0f;

			try
			{
				d = (float)Convert.ToDouble(this.comboBoxEdit_NoiseAmplititude.EditValue);
			}
			catch
			{
				e.Cancel = true;
				if(!validatingOnKeyUp) MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
				return;
			}
			// The bounds are inclusive: 0.00005 is refused and 2500 is accepted. On cancel, the
			// editor keeps its text and Validated does not run, so pRCS keeps its previous value.
			if(d < (float)0.0001 || d > 2500) { e.Cancel = true; if(!validatingOnKeyUp) MessageBox.Show("The value is out of limits"); }
		}

		private void comboBoxEdit_NoiseAmplititude_Validated(object sender, System.EventArgs e)
		{
			// Runs only after Validating did not cancel, so this second conversion of the same
			// EditValue succeeds.
			pRCS.NoiseAmplititude = (float)Convert.ToDouble(this.comboBoxEdit_NoiseAmplititude.EditValue);
		}

		private void comboBoxEdit_NoiseAmplititude_Factor_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			DoValidate_OnKeyUp(comboBoxEdit_NoiseAmplititude_Factor, e);
		}

		private void comboBoxEdit_NoiseAmplititude_Factor_SelectedValueChanged(object sender, System.EventArgs e)
		{
			comboBoxEdit_NoiseAmplititude_Factor.DoValidate();
		}

		private void comboBoxEdit_NoiseAmplititude_Factor_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			float d = 0.0f;

			try
			{
				d = (float)Convert.ToDouble(this.comboBoxEdit_NoiseAmplititude_Factor.EditValue);
			}
			catch
			{
				e.Cancel = true;
				if(!validatingOnKeyUp) MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
				return;
			}
			// Factor bounds are 0.01 to 100 inclusive; the same limits are used for all three
			// factors.
			if(d < 0.01 || d > 100) { e.Cancel = true; if(!validatingOnKeyUp) MessageBox.Show("The value is out of limits"); }
		}

		private void comboBoxEdit_NoiseAmplititude_Factor_Validated(object sender, System.EventArgs e)
		{
			pRCS.FactorAutoRead_NoiseAmplititude = (float)Convert.ToDouble(this.comboBoxEdit_NoiseAmplititude_Factor.EditValue);
		}

		private void comboBoxEdit_NoiseFrequency_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			DoValidate_OnKeyUp(comboBoxEdit_NoiseFrequency, e);
		}

		private void comboBoxEdit_NoiseFrequency_SelectedValueChanged(object sender, System.EventArgs e)
		{
			comboBoxEdit_NoiseFrequency.DoValidate();
		}

		private void comboBoxEdit_NoiseFrequency_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			float d = 0.0f;

			try
			{
				d = (float)Convert.ToDouble(this.comboBoxEdit_NoiseFrequency.EditValue);
			}
			catch
			{
				e.Cancel = true;
				if(!validatingOnKeyUp) MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
				return;
			}
			// Inclusive bounds are 0.01 to 1000, so the largest preset, 1000, is exactly at the
			// limit.
			if(d < 0.01 || d > 1000) { e.Cancel = true; if(!validatingOnKeyUp) MessageBox.Show("The value is out of limits"); }
		}

		private void comboBoxEdit_NoiseFrequency_Validated(object sender, System.EventArgs e)
		{
			pRCS.NoiseFrequency = (float)Convert.ToDouble(this.comboBoxEdit_NoiseFrequency.EditValue);
		}

		private void comboBoxEdit_NoiseFrequency_Factor_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			DoValidate_OnKeyUp(comboBoxEdit_NoiseFrequency_Factor, e);
		}

		private void comboBoxEdit_NoiseFrequency_Factor_SelectedValueChanged(object sender, System.EventArgs e)
		{
			comboBoxEdit_NoiseFrequency_Factor.DoValidate();
		}

		private void comboBoxEdit_NoiseFrequency_Factor_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			float d = 0.0f;

			try
			{
				d = (float)Convert.ToDouble(this.comboBoxEdit_NoiseFrequency_Factor.EditValue);
			}
			catch
			{
				e.Cancel = true;
				if(!validatingOnKeyUp) MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
				return;
			}
			if(d < 0.01 || d > 100) { e.Cancel = true; if(!validatingOnKeyUp) MessageBox.Show("The value is out of limits"); }
		}

		private void comboBoxEdit_NoiseFrequency_Factor_Validated(object sender, System.EventArgs e)
		{
			pRCS.FactorAutoRead_NoiseFrequency = (float)Convert.ToDouble(this.comboBoxEdit_NoiseFrequency_Factor.EditValue);
		}

		private void comboBoxEdit_BaseLineDrift_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			DoValidate_OnKeyUp(comboBoxEdit_BaseLineDrift, e);
		}

		private void comboBoxEdit_BaseLineDrift_SelectedValueChanged(object sender, System.EventArgs e)
		{
			comboBoxEdit_BaseLineDrift.DoValidate();
		}

		private void comboBoxEdit_BaseLineDrift_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			float d = 0.0f;

			try
			{
				d = (float)Convert.ToDouble(this.comboBoxEdit_BaseLineDrift.EditValue);
			}
			catch
			{
				e.Cancel = true;
				if(!validatingOnKeyUp) MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
				return;
			}
			// This is the only editor that accepts zero and negative values; anything from -250 to
			// 250 passes.
			if(d < -250 || d > 250) { e.Cancel = true; if(!validatingOnKeyUp) MessageBox.Show("The value is out of limits"); }
		}

		private void comboBoxEdit_BaseLineDrift_Validated(object sender, System.EventArgs e)
		{
			pRCS.BaseLineDrift = (float)Convert.ToDouble(this.comboBoxEdit_BaseLineDrift.EditValue);
		}

		private void comboBoxEdit_BaseLineDrift_Factor_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			DoValidate_OnKeyUp(comboBoxEdit_BaseLineDrift_Factor, e);
		}

		private void comboBoxEdit_BaseLineDrift_Factor_SelectedValueChanged(object sender, System.EventArgs e)
		{
			comboBoxEdit_BaseLineDrift_Factor.DoValidate();
		}

		private void comboBoxEdit_BaseLineDrift_Factor_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			float d = 0.0f;

			try
			{
				d = (float)Convert.ToDouble(this.comboBoxEdit_BaseLineDrift_Factor.EditValue);
			}
			catch
			{
				e.Cancel = true;
				if(!validatingOnKeyUp) MessageBox.Show(mainForm.phraseList["The value is out of limits"]);
				return;
			}
			if(d < 0.01 || d > 100) { e.Cancel = true; if(!validatingOnKeyUp) MessageBox.Show("The value is out of limits"); }
		}

		private void comboBoxEdit_BaseLineDrift_Factor_Validated(object sender, System.EventArgs e)
		{
			pRCS.FactorAutoRead_BaseLineDrift = (float)Convert.ToDouble(this.comboBoxEdit_BaseLineDrift_Factor.EditValue);
		}

		/// <summary>
		/// Because AutoCheck is off, a click does not change Checked by itself. The flag is
		/// inverted in pRCS first and the button is then set to match, so the two cannot drift
		/// apart.
		/// </summary>
		private void radioButton_AutoReadDataWhileStart_NoiseAndDrift_Click(object sender, System.EventArgs e)
		{
			pRCS.AutoReadDataWhileStart_NoiseAndDrift = ! pRCS.AutoReadDataWhileStart_NoiseAndDrift;
			radioButton_AutoReadDataWhileStart_NoiseAndDrift.Checked = pRCS.AutoReadDataWhileStart_NoiseAndDrift;
			if(pRCS.AutoReadDataWhileStart_NoiseAndDrift)
			{
				comboBoxEdit_NoiseAmplititude_Factor.Enabled = true;
				comboBoxEdit_NoiseFrequency_Factor.Enabled = true;
				comboBoxEdit_BaseLineDrift_Factor.Enabled = true;
			}
			else
			{
				comboBoxEdit_NoiseAmplititude_Factor.Enabled = false;
				comboBoxEdit_NoiseFrequency_Factor.Enabled = false;
				comboBoxEdit_BaseLineDrift_Factor.Enabled = false;
			}
		}

		private void NoiseLevels_PRCS_UserControl_MouseEnter(object sender, System.EventArgs e)
		{
			// Any mouse entry records the current time as the sample run's latest user activity;
			// sampleRun must be set.
			sampleRun.latestUserInterActiveDateTime = DateTime.Now;
		}

		private void barButtonItem_Copy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
            // Previously copied files are removed before writing. FileMode.Create then creates or
            // overwrites NoiseLevels.bin. The whole pRCS is serialized, but paste takes only the
            // noise-level values from it.
            MainForm.RemoveCopyedFiles_DeviceListPath_localInstrumentServer();
            String path = MainForm.Get_CEO_TemporaryFolder_localInstrumentServer_ForCopy();
            String file = path + "\\NoiseLevels.bin";
            Stream stream = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.Read);
            BinaryFormatter formatter = new BinaryFormatter();
            pRCS.Serialize(stream, formatter);
            stream.Close();
		}

		private void barButtonItem_Paste_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
            String path = MainForm.Get_CEO_TemporaryFolder_localInstrumentServer_ForCopy();
            String file = path + "\\NoiseLevels.bin";

            // Without an earlier copy there is no file, and paste does nothing.
            if (!File.Exists(file)) return;

            Stream stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read);
            BinaryFormatter formatter = new BinaryFormatter();
            // A throwaway PRCS receives the deserialized data, and only the noise levels pass from
            // it into the live pRCS through CopyFrom_NoiseLevels.
            PRCS pRCS_copyed = new PRCS(null);
            pRCS_copyed.DeSerialize(stream, formatter);
            pRCS.CopyFrom_NoiseLevels(pRCS_copyed);
            stream.Close();
			// Refreshes the editors so they show the pasted values before the user is asked about
			// peak identification.
			UpdateControls();
   
            if (MessageBox.Show(mainForm.phraseList["Update peak identification"],
                  mainForm.phraseList["Update peak identification"],
					MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
                // The parent GUI_TimeProgram is looked up only to check whether its detector
                // scheduler is active.
                GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)detectorData.Get_ParentObject("GUI_TimeProgram");
				// Waits up to 10000 ms for the detector's notIDCPI handle. It is cleared while the
				// work runs, so other waiters block, and set again afterwards. On timeout the
				// update is skipped without a message.
				if(detectorData.notIDCPI.WaitOne(10000, true))
				{
					detectorData.notIDCPI.Reset();
					// Peak identification is rerun only while no detector scheduler exists;
					// otherwise the user is told the time program is running.
					if(gUI_TimeProgram.detector_Scheduler == null) detectorData.UpdatePeakIdentification();
					else MessageBox.Show(mainForm.phraseList["The GUI_TimeProgram is running"]);
					detectorData.notIDCPI.Set();
				}
            }
		}

		private void barButtonItem_ApplyToAllSamples_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
            // The owning Sequence is found through pRCS's parent chain. Its peak filters are
            // updated from this detector's data before the question is asked, so that step happens
            // even if the user answers No.
            Sequence sequence = (Sequence)pRCS.Get_ParentObject("Sequence");
			sequence.Update_PeakFilters(detectorData);
            if (MessageBox.Show(mainForm.phraseList["Update peak identification"],
                mainForm.phraseList["Update peak identification"],
                MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				// While the sequence scheduler exists, the recalculation is refused. The peak
				// filters updated above stay applied.
				if(sequence.stepsScheduler != null)
				{
					MessageBox.Show(mainForm.phraseList["The Sequence is running"]);
					return;
				}

				// Peaks of both standards and unknowns are identified first; standard component
				// IDs, metadata and finally the standard curves are updated after that.
				sequence.UpdatePeakIdentification_AllPeaks(detectorData, Calculations.enum_Usage.Both_Standard_Unknown, true);
				sequence.CheckToSet_randomID_StdComponet_AllPeaks(null, Calculations.enum_Usage.Both_Standard_Unknown);

				sequence.UpdateAll_MetaData(null, Calculations.enum_Usage.Both_Standard_Unknown);
				sequence.standards.UpdateAllStandardCurve();
			}
		}

		/// <summary>
		/// A parameterless void delegate matching UpdateControls. Load stores an instance in the
		/// public field so other code can refresh this control through it.
		/// </summary>
		public delegate void UpdateControls_Delegate();
	}
}
