/*
 * Edits one detector's signal-conditioning settings (time and response offset and scaling,
 * smoothing points, derivative order) and shows its auto-zero list in a grid. The owner must set
 * detectorData, mainForm and sampleRun before the control loads, because Load takes the
 * DetectorCondition and its AutoZeroList from detectorData, and UpdateControls then fills each
 * combo with preset choices and the current value. Every combo validates on each key release and
 * selection change: the Validating handler parses and range-checks the value, and only when it
 * passes does Validated write it back to detectorCondition. The Edit menu copies the condition to
 * a binary file in a shared temporary folder, pastes it back into this or another detector, or
 * applies it to every sample of the parent sequence, each time optionally recomputing the
 * conditioned signals.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using DevExpress.XtraBars;
using System.IO;

namespace ChromManager
{
	/// <summary>
	/// Holds no settings of its own: every accepted edit goes straight into the DetectorCondition
	/// taken from detectorData at load time.
	/// </summary>
	public class DetectorCondition_UserControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label_TimeOffSet_Unit;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_TimeScalling;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_TimeOffSet;
		private System.Windows.Forms.Label label_TimeScalling;
		private System.Windows.Forms.Label label_TimeOffSet;
		private System.Windows.Forms.Label label_ResponseOffSet_Unit;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_ResponseOffSet;
		private System.Windows.Forms.Label label_ResponseOffSet;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_ResponseScalling;
		private System.Windows.Forms.Label label_ResponseScalling;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_OrderOfDerivations;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_SmoothingPoint;
        private System.Windows.Forms.Label label_OrderOfDerivations;
        private System.Windows.Forms.Label label_SmoothingPoint;
        public DevExpress.XtraGrid.GridControl gridControl_AutoZeroList;
        public DevExpress.XtraGrid.Views.Grid.GridView gridView_AutoZeroList;
        private System.Windows.Forms.Label label_AutoZeroList;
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
		/// <summary>
		/// Used by Paste to recheck displayed ranges; ApplyToAllSamples looks its Sequence up from
		/// the condition's parents instead and does not read this field.
		/// </summary>
		public Sequence sequence = null;
		/// <summary>
		/// Must be non-null before the mouse first enters the control, since MouseEnter writes to
		/// it.
		/// </summary>
		public SampleRun sampleRun = null;
		public GUI_TimeProgram gUI_TimeProgram = null;
		/// <summary>
		/// Must be set before Load runs, because Load dereferences it without a null check.
		/// </summary>
		public DetectorData detectorData = null;
		public DetectorCondition detectorCondition = null;
		public AutoZeroList autoZeroList = null;
		/// <summary>
		/// Supplies phraseList captions and UsedFont to UpdatePhrases, the grid setup and the menu
		/// handlers, so it must be set before Load.
		/// </summary>
		public MainForm mainForm = null;
		public SampleRun_Form sampleRun_Form = null;
		/// <summary>
		/// Read only by On_SizeChanged_DockPanel, so it must be set before that handler is
		/// attached.
		/// </summary>
		public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;

		private System.ComponentModel.Container components = null;

		public DetectorCondition_UserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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

		private void InitializeComponent()
		{
			this.label_TimeOffSet_Unit = new System.Windows.Forms.Label();
			this.comboBoxEdit_TimeScalling = new DevExpress.XtraEditors.ComboBoxEdit();
			this.comboBoxEdit_TimeOffSet = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_TimeScalling = new System.Windows.Forms.Label();
			this.label_TimeOffSet = new System.Windows.Forms.Label();
			this.label_ResponseOffSet_Unit = new System.Windows.Forms.Label();
			this.comboBoxEdit_ResponseScalling = new DevExpress.XtraEditors.ComboBoxEdit();
			this.comboBoxEdit_ResponseOffSet = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_ResponseScalling = new System.Windows.Forms.Label();
			this.label_ResponseOffSet = new System.Windows.Forms.Label();
			this.comboBoxEdit_OrderOfDerivations = new DevExpress.XtraEditors.ComboBoxEdit();
			this.comboBoxEdit_SmoothingPoint = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_OrderOfDerivations = new System.Windows.Forms.Label();
			this.label_SmoothingPoint = new System.Windows.Forms.Label();
			this.gridControl_AutoZeroList = new DevExpress.XtraGrid.GridControl();
			this.gridView_AutoZeroList = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.label_AutoZeroList = new System.Windows.Forms.Label();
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
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_TimeScalling.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_TimeOffSet.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ResponseScalling.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ResponseOffSet.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_OrderOfDerivations.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_SmoothingPoint.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_AutoZeroList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_AutoZeroList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			this.SuspendLayout();
			// 
			// label_TimeOffSet_Unit
			// 
			this.label_TimeOffSet_Unit.Location = new System.Drawing.Point(336, 56);
			this.label_TimeOffSet_Unit.Name = "label_TimeOffSet_Unit";
			this.label_TimeOffSet_Unit.Size = new System.Drawing.Size(72, 23);
			this.label_TimeOffSet_Unit.TabIndex = 51;
			this.label_TimeOffSet_Unit.Text = "(Sec)";
			// 
			// comboBoxEdit_TimeScalling
			// 
			this.comboBoxEdit_TimeScalling.EditValue = "Time Scalling";
			this.comboBoxEdit_TimeScalling.Location = new System.Drawing.Point(672, 56);
			this.comboBoxEdit_TimeScalling.Name = "comboBoxEdit_TimeScalling";
			this.comboBoxEdit_TimeScalling.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																																									new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_TimeScalling.Properties.Enabled = false;
			this.comboBoxEdit_TimeScalling.Size = new System.Drawing.Size(80, 26);
			this.comboBoxEdit_TimeScalling.TabIndex = 48;
			this.comboBoxEdit_TimeScalling.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_TimeScalling_Validating);
			this.comboBoxEdit_TimeScalling.Validated += new System.EventHandler(this.comboBoxEdit_TimeScalling_Validated);
			this.comboBoxEdit_TimeScalling.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_TimeScalling_SelectedValueChanged);
			this.comboBoxEdit_TimeScalling.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_TimeScalling_KeyUp);
			// 
			// comboBoxEdit_TimeOffSet
			// 
			this.comboBoxEdit_TimeOffSet.EditValue = "TimeOffSet";
			this.comboBoxEdit_TimeOffSet.Location = new System.Drawing.Point(248, 56);
			this.comboBoxEdit_TimeOffSet.Name = "comboBoxEdit_TimeOffSet";
			this.comboBoxEdit_TimeOffSet.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																																								new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_TimeOffSet.Size = new System.Drawing.Size(80, 26);
			this.comboBoxEdit_TimeOffSet.TabIndex = 47;
			this.comboBoxEdit_TimeOffSet.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_TimeOffSet_Validating);
			this.comboBoxEdit_TimeOffSet.Validated += new System.EventHandler(this.comboBoxEdit_TimeOffSet_Validated);
			this.comboBoxEdit_TimeOffSet.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_TimeOffSet_SelectedValueChanged);
			this.comboBoxEdit_TimeOffSet.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_TimeOffSet_KeyUp);
			// 
			// label_TimeScalling
			// 
			this.label_TimeScalling.Location = new System.Drawing.Point(440, 56);
			this.label_TimeScalling.Name = "label_TimeScalling";
			this.label_TimeScalling.Size = new System.Drawing.Size(224, 23);
			this.label_TimeScalling.TabIndex = 46;
			this.label_TimeScalling.Text = "Time Scalling";
			// 
			// label_TimeOffSet
			// 
			this.label_TimeOffSet.Location = new System.Drawing.Point(16, 56);
			this.label_TimeOffSet.Name = "label_TimeOffSet";
			this.label_TimeOffSet.Size = new System.Drawing.Size(224, 23);
			this.label_TimeOffSet.TabIndex = 45;
			this.label_TimeOffSet.Text = "Time Off Set";
			// 
			// label_ResponseOffSet_Unit
			// 
			this.label_ResponseOffSet_Unit.Location = new System.Drawing.Point(336, 88);
			this.label_ResponseOffSet_Unit.Name = "label_ResponseOffSet_Unit";
			this.label_ResponseOffSet_Unit.Size = new System.Drawing.Size(72, 23);
			this.label_ResponseOffSet_Unit.TabIndex = 57;
			this.label_ResponseOffSet_Unit.Text = "(mV)";
			// 
			// comboBoxEdit_ResponseScalling
			// 
			this.comboBoxEdit_ResponseScalling.EditValue = "MaxPeakTime";
			this.comboBoxEdit_ResponseScalling.Location = new System.Drawing.Point(672, 88);
			this.comboBoxEdit_ResponseScalling.Name = "comboBoxEdit_ResponseScalling";
			this.comboBoxEdit_ResponseScalling.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																																											new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_ResponseScalling.Size = new System.Drawing.Size(80, 26);
			this.comboBoxEdit_ResponseScalling.TabIndex = 56;
			this.comboBoxEdit_ResponseScalling.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_ResponseScalling_Validating);
			this.comboBoxEdit_ResponseScalling.Validated += new System.EventHandler(this.comboBoxEdit_ResponseScalling_Validated);
			this.comboBoxEdit_ResponseScalling.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_ResponseScalling_SelectedValueChanged);
			this.comboBoxEdit_ResponseScalling.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_ResponseScalling_KeyUp);
			// 
			// comboBoxEdit_ResponseOffSet
			// 
			this.comboBoxEdit_ResponseOffSet.EditValue = "MinPeakTime";
			this.comboBoxEdit_ResponseOffSet.Location = new System.Drawing.Point(248, 88);
			this.comboBoxEdit_ResponseOffSet.Name = "comboBoxEdit_ResponseOffSet";
			this.comboBoxEdit_ResponseOffSet.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																																												new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_ResponseOffSet.Size = new System.Drawing.Size(80, 26);
			this.comboBoxEdit_ResponseOffSet.TabIndex = 55;
			this.comboBoxEdit_ResponseOffSet.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_ResponseOffSet_Validating);
			this.comboBoxEdit_ResponseOffSet.Validated += new System.EventHandler(this.comboBoxEdit_ResponseOffSet_Validated);
			this.comboBoxEdit_ResponseOffSet.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_ResponseOffSet_SelectedValueChanged);
			this.comboBoxEdit_ResponseOffSet.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_ResponseOffSet_KeyUp);
			// 
			// label_ResponseScalling
			// 
			this.label_ResponseScalling.Location = new System.Drawing.Point(440, 88);
			this.label_ResponseScalling.Name = "label_ResponseScalling";
			this.label_ResponseScalling.Size = new System.Drawing.Size(224, 23);
			this.label_ResponseScalling.TabIndex = 54;
			this.label_ResponseScalling.Text = "Response Scalling";
			// 
			// label_ResponseOffSet
			// 
			this.label_ResponseOffSet.Location = new System.Drawing.Point(16, 88);
			this.label_ResponseOffSet.Name = "label_ResponseOffSet";
			this.label_ResponseOffSet.Size = new System.Drawing.Size(224, 23);
			this.label_ResponseOffSet.TabIndex = 53;
			this.label_ResponseOffSet.Text = "Response Off Set";
			// 
			// comboBoxEdit_OrderOfDerivations
			// 
			this.comboBoxEdit_OrderOfDerivations.EditValue = "MaxPeakTime";
			this.comboBoxEdit_OrderOfDerivations.Location = new System.Drawing.Point(672, 120);
			this.comboBoxEdit_OrderOfDerivations.Name = "comboBoxEdit_OrderOfDerivations";
            this.comboBoxEdit_OrderOfDerivations.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                                                                                                                                                         new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_OrderOfDerivations.Size = new System.Drawing.Size(80, 26);
			this.comboBoxEdit_OrderOfDerivations.TabIndex = 62;
			this.comboBoxEdit_OrderOfDerivations.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_OrderOfDerivations_Validating);
			this.comboBoxEdit_OrderOfDerivations.Validated += new System.EventHandler(this.comboBoxEdit_OrderOfDerivations_Validated);
			this.comboBoxEdit_OrderOfDerivations.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_OrderOfDerivations_SelectedValueChanged);
			this.comboBoxEdit_OrderOfDerivations.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_OrderOfDerivations_KeyUp);
			// 
			// comboBoxEdit_SmoothingPoint
			// 
			this.comboBoxEdit_SmoothingPoint.EditValue = "MinPeakTime";
			this.comboBoxEdit_SmoothingPoint.Location = new System.Drawing.Point(248, 120);
			this.comboBoxEdit_SmoothingPoint.Name = "comboBoxEdit_SmoothingPoint";
            this.comboBoxEdit_SmoothingPoint.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                                                                                                                                         new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_SmoothingPoint.Size = new System.Drawing.Size(80, 26);
			this.comboBoxEdit_SmoothingPoint.TabIndex = 61;
			this.comboBoxEdit_SmoothingPoint.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_SmoothingPoint_Validating);
			this.comboBoxEdit_SmoothingPoint.Validated += new System.EventHandler(this.comboBoxEdit_SmoothingPoint_Validated);
			this.comboBoxEdit_SmoothingPoint.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_SmoothingPoint_SelectedValueChanged);
			this.comboBoxEdit_SmoothingPoint.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_SmoothingPoint_KeyUp);
			// 
			// label_OrderOfDerivations
			// 
			this.label_OrderOfDerivations.Location = new System.Drawing.Point(440, 120);
			this.label_OrderOfDerivations.Name = "label_OrderOfDerivations";
			this.label_OrderOfDerivations.Size = new System.Drawing.Size(224, 23);
			this.label_OrderOfDerivations.TabIndex = 60;
			this.label_OrderOfDerivations.Text = "Order of Derivations";
			// 
			// label_SmoothingPoint
			// 
			this.label_SmoothingPoint.Location = new System.Drawing.Point(16, 120);
			this.label_SmoothingPoint.Name = "label_SmoothingPoint";
			this.label_SmoothingPoint.Size = new System.Drawing.Size(224, 23);
			this.label_SmoothingPoint.TabIndex = 59;
			this.label_SmoothingPoint.Text = "Smoothing Point";
			// 
			// gridControl_AutoZeroList
			// 
			// 
			// gridControl_AutoZeroList.EmbeddedNavigator
			// 
			this.gridControl_AutoZeroList.EmbeddedNavigator.Name = "";
			this.gridControl_AutoZeroList.Location = new System.Drawing.Point(24, 176);
			this.gridControl_AutoZeroList.MainView = this.gridView_AutoZeroList;
			this.gridControl_AutoZeroList.Name = "gridControl_AutoZeroList";
			this.gridControl_AutoZeroList.Size = new System.Drawing.Size(752, 120);
			this.gridControl_AutoZeroList.TabIndex = 63;
			this.gridControl_AutoZeroList.Text = "gridControl_AutoZeroList";
			// 
			// gridView_AutoZeroList
			// 
			this.gridView_AutoZeroList.GridControl = this.gridControl_AutoZeroList;
			this.gridView_AutoZeroList.Name = "gridView_AutoZeroList";
			// 
			// label_AutoZeroList
			// 
			this.label_AutoZeroList.Location = new System.Drawing.Point(8, 152);
			this.label_AutoZeroList.Name = "label_AutoZeroList";
			this.label_AutoZeroList.Size = new System.Drawing.Size(320, 16);
			this.label_AutoZeroList.TabIndex = 64;
			this.label_AutoZeroList.Text = "Auto Zero list";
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
			// DetectorCondition_UserControl
			// 
			this.AutoScroll = true;
            this.Controls.Add(this.label_AutoZeroList);
            this.Controls.Add(this.gridControl_AutoZeroList);
            this.Controls.Add(this.comboBoxEdit_OrderOfDerivations);
            this.Controls.Add(this.comboBoxEdit_SmoothingPoint);
            this.Controls.Add(this.label_OrderOfDerivations);
			this.Controls.Add(this.label_SmoothingPoint);
			this.Controls.Add(this.label_ResponseOffSet_Unit);
			this.Controls.Add(this.comboBoxEdit_ResponseScalling);
			this.Controls.Add(this.comboBoxEdit_ResponseOffSet);
			this.Controls.Add(this.label_ResponseScalling);
			this.Controls.Add(this.label_ResponseOffSet);
			this.Controls.Add(this.label_TimeOffSet_Unit);
			this.Controls.Add(this.comboBoxEdit_TimeScalling);
			this.Controls.Add(this.comboBoxEdit_TimeOffSet);
			this.Controls.Add(this.label_TimeScalling);
			this.Controls.Add(this.label_TimeOffSet);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "DetectorCondition_UserControl";
			this.Size = new System.Drawing.Size(792, 312);
			this.Load += new System.EventHandler(this.DetectorCondition_UserControl_Load);
			this.SizeChanged += new System.EventHandler(this.DetectorCondition_UserControl_SizeChanged);
			this.MouseEnter += new System.EventHandler(this.DetectorCondition_UserControl_MouseEnter);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_TimeScalling.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_TimeOffSet.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ResponseScalling.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ResponseOffSet.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_OrderOfDerivations.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_SmoothingPoint.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_AutoZeroList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_AutoZeroList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Meant to be attached by the owner to a dock panel's size event; it makes the control
		/// fill the panel's client area exactly.
		/// </summary>
		public void On_SizeChanged_DockPanel(Object sender, System.EventArgs e)
		{
			this.Size = new System.Drawing.Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
		}


		/// <summary>
		/// Set by the first Load. Until then UpdateControls returns at once, so calling it early
		/// has no effect.
		/// </summary>
		public bool loaded = false;

		private void DetectorCondition_UserControl_Load(object sender, System.EventArgs e)
		{
			// A repeated Load is a no-op, so the data binding and the grid event subscriptions in
			// DO_Load_gridControl_AutoZeroList are never added twice.
			if (loaded) return;
			loaded = true;
			detectorCondition = detectorData.detectorCondition;
			autoZeroList = detectorCondition.autoZeroList;
			// Must follow loaded = true, or UpdateControls would return without filling anything.
			UpdateControls();
			UpdatePhrases();
			// The grid setup below looks columns up by name, so it runs only after the list is
			// bound.
			gridControl_AutoZeroList.DataSource = autoZeroList;
			DO_Load_gridControl_AutoZeroList();
		}

		/// <summary>
		/// Rebuilds every preset list and reloads the current values from detectorCondition; Paste
		/// calls it again after replacing the condition.
		/// </summary>
		public void UpdateControls()
		{
			if (!loaded) return;
			this.comboBoxEdit_TimeOffSet.Properties.Items.Clear();
			// These presets are only quick choices; a typed value is also accepted if Validating
			// allows it (-6000 to 6000).
			this.comboBoxEdit_TimeOffSet.Properties.Items.Add(-600);
			this.comboBoxEdit_TimeOffSet.Properties.Items.Add(-60);
			this.comboBoxEdit_TimeOffSet.Properties.Items.Add(60);
			this.comboBoxEdit_TimeOffSet.Properties.Items.Add(600);
			this.comboBoxEdit_TimeOffSet.EditValue = detectorCondition.TimeOffSet;
			this.comboBoxEdit_TimeScalling.Properties.Items.Clear();
			// This combo is disabled at design time, so it shows the stored scaling and the user
			// cannot change it from here.
			this.comboBoxEdit_TimeScalling.Properties.Items.Add(0.1);
			this.comboBoxEdit_TimeScalling.Properties.Items.Add(10);
			this.comboBoxEdit_TimeScalling.EditValue = detectorCondition.TimeScalling;

			this.comboBoxEdit_ResponseOffSet.Properties.Items.Clear();
			this.comboBoxEdit_ResponseOffSet.Properties.Items.Add(-100);
			this.comboBoxEdit_ResponseOffSet.Properties.Items.Add(-10);
			this.comboBoxEdit_ResponseOffSet.Properties.Items.Add(100);
			this.comboBoxEdit_ResponseOffSet.Properties.Items.Add(10);
			this.comboBoxEdit_ResponseOffSet.EditValue = detectorCondition.ResponseOffSet;
			this.comboBoxEdit_ResponseScalling.Properties.Items.Clear();
			this.comboBoxEdit_ResponseScalling.Properties.Items.Add(0.01);
			this.comboBoxEdit_ResponseScalling.Properties.Items.Add(0.1);
			this.comboBoxEdit_ResponseScalling.Properties.Items.Add(10);
			this.comboBoxEdit_ResponseScalling.Properties.Items.Add(100);
			this.comboBoxEdit_ResponseScalling.EditValue = detectorCondition.ResponseScalling;

			this.comboBoxEdit_SmoothingPoint.Properties.Items.Clear();
			// Integer division makes i / 2 * 2 differ from i only for odd i (7 / 2 * 2 = 6), so
			// the list holds 1, 3, ..., 99.
			for (int i = 0; i < 100; i++)
				if (i / 2 * 2 != i)
					this.comboBoxEdit_SmoothingPoint.Properties.Items.Add(i);
			this.comboBoxEdit_SmoothingPoint.EditValue = detectorCondition.SmoothingPoint;
			this.comboBoxEdit_OrderOfDerivations.Properties.Items.Clear();
			// Offers 0 through 8, the same range the Validating handler accepts.
			for (int i = 0; i < 9; i++)
				this.comboBoxEdit_OrderOfDerivations.Properties.Items.Add(i);
			this.comboBoxEdit_OrderOfDerivations.EditValue = detectorCondition.OrderOfDerivations;
		}

		/// <summary>
		/// Takes every visible caption from mainForm.phraseList, keyed by the English phrase, and
		/// applies mainForm.UsedFont. It has no loaded guard, so it needs only mainForm.
		/// </summary>
		public void UpdatePhrases()
		{
			this.label_TimeOffSet.Text = mainForm.phraseList["Time Off Set"];
			this.label_TimeOffSet.Font = mainForm.UsedFont;
			this.label_TimeOffSet_Unit.Text = mainForm.phraseList["(Sec)"];
			this.label_TimeOffSet_Unit.Font = mainForm.UsedFont;
			this.label_TimeScalling.Text = mainForm.phraseList["Time Scalling"];
			this.label_TimeScalling.Font = mainForm.UsedFont;
			this.label_ResponseOffSet.Text = mainForm.phraseList["Response Off Set"];
			this.label_ResponseOffSet.Font = mainForm.UsedFont;
			this.label_ResponseOffSet_Unit.Text = mainForm.phraseList["(mV)"];
			this.label_ResponseOffSet_Unit.Font = mainForm.UsedFont;
			this.label_ResponseScalling.Text = mainForm.phraseList["Response Scalling"];
			this.label_ResponseScalling.Font = mainForm.UsedFont;
			this.label_SmoothingPoint.Text = mainForm.phraseList["Smoothing Points"];
			this.label_SmoothingPoint.Font = mainForm.UsedFont;
			this.label_OrderOfDerivations.Text = mainForm.phraseList["Order of Derivations"];
			this.label_OrderOfDerivations.Font = mainForm.UsedFont;
			this.label_AutoZeroList.Text = mainForm.phraseList["Auto Zero list"];
			this.label_AutoZeroList.Font = mainForm.UsedFont;
			// bar items
			this.barSubItem_Edit.Caption = mainForm.phraseList["Edit"];
			// The bar item uses OwnFont only while UseOwnFont is true, so the two are set together
			// for each item.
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

		private void DetectorCondition_UserControl_SizeChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Validating on every key release commits typed values at once instead of on focus loss.
		/// An entry that does not yet parse, such as a lone minus sign, is rejected with the
		/// message at that keystroke.
		/// </summary>
		private void comboBoxEdit_TimeOffSet_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			  this.comboBoxEdit_TimeOffSet.DoValidate();
		}

		/// <summary>
		/// DoValidate raises Validating, and then Validated only if Validating did not cancel.
		/// </summary>
		private void comboBoxEdit_TimeOffSet_SelectedValueChanged(object sender, System.EventArgs e)
		{
				this.comboBoxEdit_TimeOffSet.DoValidate();
		}

		/// <summary>
		/// A failed parse and an out-of-range value are treated alike. VarFloat's start value of -1
		/// is never tested on its own, because the failed flag decides. For example, 700 passes and
		/// 7000 is rejected.
		/// </summary>
		private void comboBoxEdit_TimeOffSet_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			bool failed = false;
			float VarFloat = (float)-1.0;
			try
			{
				VarFloat = Convert.ToSingle(this.comboBoxEdit_TimeOffSet.EditValue);
			}
			catch
			{
				failed = true;
			}
			if (failed || VarFloat < -6000 || VarFloat > 6000)
			{
				// Cancelling stops Validated from running, so detectorCondition keeps its previous
				// value.
				e.Cancel = true;
				MessageBox.Show("The value is out of limits");
			}
		}

		private void comboBoxEdit_TimeOffSet_Validated(object sender, System.EventArgs e)
		{
			// Reached only after Validating accepted the text, so this conversion is not expected
			// to throw.
			detectorCondition.TimeOffSet = (float)Convert.ToDouble(this.comboBoxEdit_TimeOffSet.EditValue);
		}


		private void comboBoxEdit_TimeScalling_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			  this.comboBoxEdit_TimeScalling.DoValidate();
		}

		private void comboBoxEdit_TimeScalling_SelectedValueChanged(object sender, System.EventArgs e)
		{
				this.comboBoxEdit_TimeScalling.DoValidate();
		}

		private void comboBoxEdit_TimeScalling_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			bool failed = false;
			float VarFloat = (float)-1.0;
			try
			{
				VarFloat = Convert.ToSingle(this.comboBoxEdit_TimeScalling.EditValue);
			}
			catch
			{
				failed = true;
			}
			// Accepts 0.001 to 1000: both presets (0.1 and 10) pass, while 0 or a negative value
			// is rejected.
			if (failed || VarFloat < 0.001 || VarFloat > 1000)
			{
				e.Cancel = true;
				MessageBox.Show("The value is out of limits");
			}
		}

		private void comboBoxEdit_TimeScalling_Validated(object sender, System.EventArgs e)
		{
			detectorCondition.TimeScalling = (float)Convert.ToDouble(this.comboBoxEdit_TimeScalling.EditValue);
		}

		private void comboBoxEdit_ResponseOffSet_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			  this.comboBoxEdit_ResponseOffSet.DoValidate();
		}

		private void comboBoxEdit_ResponseOffSet_SelectedValueChanged(object sender, System.EventArgs e)
		{
				this.comboBoxEdit_ResponseOffSet.DoValidate();
		}

		private void comboBoxEdit_ResponseOffSet_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			bool failed = false;
			float VarFloat = (float)-1.0;
			try
			{
				VarFloat = Convert.ToSingle(this.comboBoxEdit_ResponseOffSet.EditValue);
			}
			catch
			{
				failed = true;
			}
			// The response offset accepts anything from -999999 to 999999.
			if (failed || VarFloat < -999999 || VarFloat > 999999)
			{
				e.Cancel = true;
				MessageBox.Show("The value is out of limits");
			}
		}

		private void comboBoxEdit_ResponseOffSet_Validated(object sender, System.EventArgs e)
		{
			detectorCondition.ResponseOffSet = (float)Convert.ToDouble(this.comboBoxEdit_ResponseOffSet.EditValue);
		}

		private void comboBoxEdit_ResponseScalling_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			  this.comboBoxEdit_ResponseScalling.DoValidate();
		}

		private void comboBoxEdit_ResponseScalling_SelectedValueChanged(object sender, System.EventArgs e)
		{
				this.comboBoxEdit_ResponseScalling.DoValidate();
		}

		private void comboBoxEdit_ResponseScalling_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			bool failed = false;
			float VarFloat = (float)-1.0;
			try
			{
				VarFloat = Convert.ToSingle(this.comboBoxEdit_ResponseScalling.EditValue);
			}
			catch
			{
				failed = true;
			}
			// Accepts -1000 to 1000.
			if (failed || VarFloat < -1000 || VarFloat > 1000)
			{
				e.Cancel = true;
				MessageBox.Show("The value is out of limits");
			}
		}

		private void comboBoxEdit_ResponseScalling_Validated(object sender, System.EventArgs e)
		{
			detectorCondition.ResponseScalling = (float)Convert.ToDouble(this.comboBoxEdit_ResponseScalling.EditValue);
		}

		private void comboBoxEdit_SmoothingPoint_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			  this.comboBoxEdit_SmoothingPoint.DoValidate();
		}

		private void comboBoxEdit_SmoothingPoint_SelectedValueChanged(object sender, System.EventArgs e)
		{
				this.comboBoxEdit_SmoothingPoint.DoValidate();
		}

		private void comboBoxEdit_SmoothingPoint_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			bool failed = false;
			int VarInt = -1;
			try
			{
				VarInt = Convert.ToInt32(this.comboBoxEdit_SmoothingPoint.EditValue);
			}
			catch
			{
				failed = true;
			}
			// Accepts 1 to 99, the span of the odd preset list; an even typed value such as 10
			// also passes here.
			if (failed || VarInt < 1 || VarInt > 99)
			{
				e.Cancel = true;
				MessageBox.Show("The value is out of limits");
			}
		}

		private void comboBoxEdit_SmoothingPoint_Validated(object sender, System.EventArgs e)
		{
			int VarInt = Convert.ToInt32(this.comboBoxEdit_SmoothingPoint.EditValue);
			// An even count is stepped down to the odd number below it: 10 is stored as 9, while 9
			// and 1 stay unchanged. The stored value is therefore always odd and between 1 and 99,
			// but the combo still shows what was typed.
			if (VarInt / 2 * 2 == VarInt) VarInt--;
			detectorCondition.SmoothingPoint = VarInt;
		}

		private void comboBoxEdit_OrderOfDerivations_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			  this.comboBoxEdit_OrderOfDerivations.DoValidate();
		}

		private void comboBoxEdit_OrderOfDerivations_SelectedValueChanged(object sender, System.EventArgs e)
		{
				this.comboBoxEdit_OrderOfDerivations.DoValidate();
		}

		private void comboBoxEdit_OrderOfDerivations_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			bool failed = false;
			int VarInt = -1;
			try
			{
				VarInt = Convert.ToInt32(this.comboBoxEdit_OrderOfDerivations.EditValue);
			}
			catch
			{
				failed = true;
			}
			// Accepts 0 to 8, matching the presets.
			if (failed || VarInt < 0 || VarInt > 8)
			{
				e.Cancel = true;
				MessageBox.Show("The value is out of limits");
			}
		}

		private void comboBoxEdit_OrderOfDerivations_Validated(object sender, System.EventArgs e)
		{
			// Stored unchanged; unlike SmoothingPoint, no adjustment is made.
			detectorCondition.OrderOfDerivations = Convert.ToInt32(this.comboBoxEdit_OrderOfDerivations.EditValue);
		}

		private void DetectorCondition_UserControl_MouseEnter(object sender, System.EventArgs e)
		{
				// Records the time of the latest user activity on the sample run whenever the
				// pointer enters the control.
				sampleRun.latestUserInterActiveDateTime = DateTime.Now;
		}
		/// <summary>
		/// Hides every bound column by giving it VisibleIndex -1, then shows only Time,
		/// ResponseOffSet and Activated in that order, with localized captions. Sorting,
		/// multi-select and the group panel are turned off.
		/// </summary>
		private void DO_Load_gridControl_AutoZeroList()
		{
			this.gridView_AutoZeroList.OptionsCustomization.AllowSort = false;
			this.gridView_AutoZeroList.OptionsSelection.MultiSelect=false;
			this.gridView_AutoZeroList.GroupPanelText="";
			this.gridView_AutoZeroList.OptionsView.ColumnAutoWidth = true;
			this.gridView_AutoZeroList.OptionsView.ShowGroupPanel = false;
			this.gridView_AutoZeroList.DetailHeight = 100;
			for (int ic = 0; ic < this.gridView_AutoZeroList.Columns.Count; ic++)
				this.gridView_AutoZeroList.Columns[ic].VisibleIndex = -1;

			this.gridView_AutoZeroList.Columns["Time"].VisibleIndex = 0;
			this.gridView_AutoZeroList.Columns["Time"].Width= 60;
			this.gridView_AutoZeroList.Columns["Time"].Caption= mainForm.phraseList["Time"];
			// The CanFocused option is added to Time and ResponseOffSet; the Activated column is
			// left with its default options.
			this.gridView_AutoZeroList.Columns["Time"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.CanFocused;
		
			this.gridView_AutoZeroList.Columns["ResponseOffSet"].VisibleIndex = 1;
			this.gridView_AutoZeroList.Columns["ResponseOffSet"].Width= 60;
			this.gridView_AutoZeroList.Columns["ResponseOffSet"].Caption= mainForm.phraseList["Response Off Set"];
			this.gridView_AutoZeroList.Columns["ResponseOffSet"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.CanFocused;
			

			this.gridView_AutoZeroList.Columns["Activated"].VisibleIndex = 2;
			this.gridView_AutoZeroList.Columns["Activated"].Width= 60;
			this.gridView_AutoZeroList.Columns["Activated"].Caption= mainForm.phraseList["Activated"];

			
			
			
			  // These subscriptions are made once only, thanks to the loaded guard in Load.
			  this.gridView_AutoZeroList.ValidatingEditor+= new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.On_ValidatingEditor_gridView_AutoZeroList);
			  this.gridView_AutoZeroList.CustomRowCellEdit+= new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.On_CustomRowCellEdit_gridView_AutoZeroList);
			
		this.gridView_AutoZeroList.Columns["Time"].Width= 60;

			this.gridView_AutoZeroList.Columns["ResponseOffSet"].Width= 60;
			this.gridView_AutoZeroList.Columns["Activated"].Width= 60;			
			
		}

		private void On_CustomRowCellEdit_gridView_AutoZeroList(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
		{
		}


				private void On_ValidatingEditor_gridView_AutoZeroList(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
		{
			
			DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
			// Negative row handles, such as the new-item row, and handles past the end of
			// autoZeroList are ignored before the row is cast to AutoZero.
			if (view.FocusedRowHandle<0 || view.FocusedRowHandle >= autoZeroList.Count) return;
			AutoZero autoZero = (AutoZero)view.GetRow(view.FocusedRowHandle);
		}

    /// <summary>
    /// Removes earlier copies, then serializes detectorCondition to DetectorCondition.bin in the
    /// shared copy folder. FileMode.Create overwrites an existing file, and Paste reads the same
    /// path, so a copy made here can be pasted into another detector's control.
    /// </summary>
    private void barButtonItem_Copy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      MainForm.RemoveCopyedFiles_DeviceListPath_localInstrumentServer();
      string FolderForCopy = MainForm.Get_CEO_TemporaryFolder_localInstrumentServer_ForCopy();
      string CompletePath = FolderForCopy+"\\DetectorCondition.bin";
      Stream streamWrite = new FileStream(CompletePath, FileMode.Create, FileAccess.Write, FileShare.Read);
      BinaryFormatter binaryFormatter = new BinaryFormatter();
      this.detectorCondition.Serialize(streamWrite, binaryFormatter);
      streamWrite.Close();
    }

    /// <summary>
    /// Returns silently when nothing has been copied. Otherwise it deserializes into the existing
    /// detectorCondition object, so detectorData keeps the same reference.
    /// </summary>
    private void barButtonItem_Paste_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      string FolderForCopy = MainForm.Get_CEO_TemporaryFolder_localInstrumentServer_ForCopy();
      string CompletePath = FolderForCopy+"\\DetectorCondition.bin";
      if (!System.IO.File.Exists(CompletePath)) return;
      Stream @streamRead = new FileStream(CompletePath, FileMode.Open, FileAccess.Read, FileShare.Read);
      BinaryFormatter binaryFormatterRead = new BinaryFormatter();
      this.detectorCondition.DeSerialize(@streamRead, binaryFormatterRead);
			streamRead.Close();
			// Refreshes the combos so they show the pasted values.
			this. UpdateControls();
			// Answering No keeps the pasted settings but leaves the signals and peaks computed
			// from the old ones.
			if (MessageBox.Show(mainForm.phraseList["Update detector Signal Conditionning"],mainForm.phraseList["Update detector Signal Conditionning"],MessageBoxButtons.YesNo)==DialogResult.Yes)
			{
				// notIDCPI serves as a gate. The handler waits up to 10 seconds for it to be
				// signalled, resets it to hold the detector during the update, and sets it again
				// on every path out of this block. On timeout nothing is recomputed.
				if  (detectorData.notIDCPI.WaitOne(10000,true))
				{
					detectorData.notIDCPI.Reset();
					// Marks the displayed curves so their peak graph paths are rebuilt.
					this.detectorData.displayedCurveList.SetAll_haveToFillGraphPathOfPeaks();
					GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)this.detectorData.Get_ParentObject("GUI_TimeProgram");
					// WaitOne(0) tests without blocking whether the detector scheduler is idle. If
					// it is busy, the gate is released before returning so other waiters are not
					// locked out.
					if (!gUI_TimeProgram.isNotRunning_Detector_Scheduler.WaitOne(0,true))
					{
						System.Windows.Forms.MessageBox.Show(mainForm.phraseList["The GUI_TimeProgram is running"]);
						detectorData.notIDCPI.Set();
						return;
					}
					// The signal is recomputed first, then the displayed ranges of every detector
					// in the parent DetectorDataList are rechecked through the sequence field.
					this.detectorData.UpdateDetectorSignalConditionning();
					DetectorDataList detectorDataList = (DetectorDataList)this.detectorData.Get_ParentObject("DetectorDataList");
					for (int i=0; i<detectorDataList.Count; i++)
						sequence.CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage(detectorDataList[i]);
					detectorData.notIDCPI.Set();
				}
			}
    }

    /// <summary>
    /// Takes the Sequence from the condition's parent chain and pushes this detector's peak filters
    /// to it. This push happens before the confirmation, so answering No still applies the filters
    /// but skips the recomputation.
    /// </summary>
    private void barButtonItem_ApplyToAllSamples_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      Sequence sequence = (Sequence)this.detectorCondition.Get_ParentObject("Sequence");
      sequence.Update_PeakFilters(this.detectorData);
      if (MessageBox.Show(mainForm.phraseList["Update detector Signal Conditionning"],mainForm.phraseList["Update detector Signal Conditionning"],MessageBoxButtons.YesNo)==DialogResult.Yes)
      {
				// A non-null stepsScheduler is taken to mean the sequence is running, and the
				// recomputation is refused.
				if (sequence.stepsScheduler!= null)
				{
					System.Windows.Forms.MessageBox.Show(mainForm.phraseList["The Sequence is running"]);
					return;
				}
				// Recomputes the conditioned signals from this detector's settings, then refreshes
				// the peak random IDs and metadata for both standard and unknown usage, and
				// finally rebuilds all standard curves.
				sequence.UpdateDetectorSignalConditionning(this.detectorData);
        sequence.CheckToSet_randomID_StdComponet_AllPeaks(null, Calculations.enum_Usage.Both_Standard_Unknown);
        sequence.UpdateAll_MetaData(null, Calculations.enum_Usage.Both_Standard_Unknown);
        sequence.standards.UpdateAllStandardCurve();
      }
    }

  }
}
