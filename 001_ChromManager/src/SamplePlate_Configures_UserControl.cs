using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.Remoting;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;

namespace ChromManager {
    public class SamplePlate_Configures_UserControl : System.Windows.Forms.UserControl {
        // Location Ratio
        public RectangleF groupBox_0_LocationRatio, groupBox_1_LocationRatio, groupBox_2_LocationRatio, label_Function_LocationRatio, comboBoxEdit_Function_LocationRatio, label_Name_LocationRatio, textEdit_Name_LocationRatio, simpleButton_Clear_LocationRatio, simpleButton_PlateConfigure_LocationRatio, spinEdit_CurrentPlateNumber_LocationRatio, label_CurrentPlateNumber_LocationRatio, comboBoxEdit_TotalPlates_LocationRatio, label_TotalPlates_LocationRatio, comboBoxEdit_RunTime_LocationRatio, label_RunTime_LocationRatio, label_Unit_RunTime_LocationRatio, simpleButton_Insert_LocationRatio, simpleButton_Apply_LocationRatio, simpleButton_ApplyToAll_LocationRatio, simpleButton_ClearAll_LocationRatio, simpleButton_UnselectAll_LocationRatio, comboBoxEdit_Repetitions_LocationRatio, label_Repetitions_LocationRatio, pictureBox_HoveredStep_LocationRatio, simpleButton_Fill_LocationRatio;

        /// <summary>
        /// The editors and buttons are public, and each has a matching _LocationRatio field
        /// declared above. GetLocationRatio_RectangleF_DesignTime fills that field from the
        /// control's design-time bounds, and SetLocationRectangle reads it back on resize. A
        /// control added to the layout has to be added to both methods.
        /// </summary>
        public DevExpress.XtraEditors.SimpleButton simpleButton_Fill;
        public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_Repetitions;
        public System.Windows.Forms.Label label_Repetitions;
        public DevExpress.XtraEditors.SimpleButton simpleButton_UnselectAll;
        public DevExpress.XtraEditors.SimpleButton simpleButton_ClearAll;
        public DevExpress.XtraEditors.SimpleButton simpleButton_ApplyToAll;
        public DevExpress.XtraEditors.SimpleButton simpleButton_Apply;
        public System.Windows.Forms.Label label_Unit_RunTime;
        public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_RunTime;
        public System.Windows.Forms.Label label_RunTime;
        public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_TotalPlates;
        public System.Windows.Forms.Label label_TotalPlates;
        public DevExpress.XtraEditors.SimpleButton simpleButton_PlateConfigure;
        public DevExpress.XtraEditors.SpinEdit spinEdit_CurrentPlateNumber;
        public System.Windows.Forms.Label label_CurrentPlateNumber;
        public DevExpress.XtraEditors.SimpleButton simpleButton_Clear;
        public DevExpress.XtraEditors.TextEdit textEdit_Name;
        public System.Windows.Forms.Label label_Name;
        public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_Function;
        public System.Windows.Forms.Label label_Function;
        private System.Windows.Forms.GroupBox groupBox_0;
        private System.Windows.Forms.GroupBox groupBox_1;
        private System.Windows.Forms.GroupBox groupBox_2;
        public DevExpress.XtraEditors.SimpleButton simpleButton_Insert;

        // Form
        public Sequence sequence = null;
        /// <summary>
        /// These references start as null and are set by the host. Load, UpdatePhrases and the
        /// event handlers dereference mainForm, samplePlate, stepList, sequence and
        /// sequence_UserControl without null checks, so all of them must be in place before the
        /// control is first shown.
        /// </summary>
        public StepList stepList = null;
        public SamplePlate samplePlate = null;
        public MainForm mainForm = null;
        public Sequence_Form sequence_Form = null;
        public Sequence_UserControl sequence_UserControl = null;
        /// <summary>
        /// dockPanel is read only by On_SizeChanged_DockPanel, which copies the panel's client size
        /// onto this control.
        /// </summary>
        public DockPanel dockPanel = null;
        /// <summary>
        /// When true, textEdit_Name_Validated only releases the locks. textEdit_Name_KeyUp clears
        /// it on Enter so that the next Validated applies the rename, and the flag is true again
        /// once that Validated has run.
        /// </summary>
        public bool textEdit_Name_KeyUp_Validated = true;
        public bool comboBoxEdit_RunTime_SelectedIndexChanged_Validated = true;
        public bool comboBoxEdit_Repetitions_SelectedIndexChanged_Validated = true;

        private System.ComponentModel.Container components = null;
        public bool using_sequence_UserControl_UpdateControls = false;
        /// <summary>
        /// Set by the first Load. Later Load events return at once, so the run time, plate and
        /// repetition lists are not filled a second time.
        /// </summary>
        public bool loaded = false;

        /// <summary>
        /// The ratios must be captured right after InitializeComponent, while every control still
        /// has its designer bounds and this control is 792 by 296. A resize before this call would
        /// skew every later SetLocationRectangle.
        /// </summary>
        public SamplePlate_Configures_UserControl() {
            InitializeComponent();
            GetLocationRatio_RectangleF_DesignTime();
        }

        /// <summary>
        /// Only the designer's component container is disposed here. The editors and group boxes
        /// sit in Controls and are disposed through base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Holds the last name that was accepted, or the name shown at Load.
        /// textEdit_Name_Validating restores it when a new name is rejected.
        /// </summary>
        public string textEdit_Name_Text_Latest = "";

        /// <summary>
        /// Meant to be attached to dockPanel.SizeChanged. It sizes this control to the panel's
        /// client area, which raises this control's own SizeChanged and lays the editors out again
        /// once sequence_Form is loaded.
        /// </summary>
        public void On_SizeChanged_DockPanel(object sender, EventArgs e) {
            this.Size = new System.Drawing.Size(this.dockPanel.ClientSize.Width, this.dockPanel.ClientSize.Height);
        }

        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.simpleButton_Fill = new DevExpress.XtraEditors.SimpleButton();
            this.comboBoxEdit_Repetitions = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_Repetitions = new System.Windows.Forms.Label();
            this.simpleButton_UnselectAll = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_ClearAll = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_ApplyToAll = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Apply = new DevExpress.XtraEditors.SimpleButton();
            this.label_Unit_RunTime = new System.Windows.Forms.Label();
            this.comboBoxEdit_RunTime = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_RunTime = new System.Windows.Forms.Label();
            this.comboBoxEdit_TotalPlates = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_TotalPlates = new System.Windows.Forms.Label();
            this.simpleButton_PlateConfigure = new DevExpress.XtraEditors.SimpleButton();
            this.spinEdit_CurrentPlateNumber = new DevExpress.XtraEditors.SpinEdit();
            this.label_CurrentPlateNumber = new System.Windows.Forms.Label();
            this.simpleButton_Clear = new DevExpress.XtraEditors.SimpleButton();
            this.textEdit_Name = new DevExpress.XtraEditors.TextEdit();
            this.label_Name = new System.Windows.Forms.Label();
            this.comboBoxEdit_Function = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_Function = new System.Windows.Forms.Label();
            this.groupBox_0 = new System.Windows.Forms.GroupBox();
            this.groupBox_1 = new System.Windows.Forms.GroupBox();
            this.simpleButton_Insert = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox_2 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Repetitions.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_RunTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_TotalPlates.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_CurrentPlateNumber.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Name.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Function.Properties)).BeginInit();
            this.groupBox_0.SuspendLayout();
            this.groupBox_1.SuspendLayout();
            this.groupBox_2.SuspendLayout();
            this.SuspendLayout();
            // 
            // simpleButton_Fill
            // 
            this.simpleButton_Fill.Location = new System.Drawing.Point(280, 16);
            this.simpleButton_Fill.Name = "simpleButton_Fill";
            this.simpleButton_Fill.Size = new System.Drawing.Size(176, 24);
            this.simpleButton_Fill.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlText);
            this.simpleButton_Fill.TabIndex = 69;
            this.simpleButton_Fill.Text = "Fill";
            this.simpleButton_Fill.Click += new System.EventHandler(this.simpleButton_Fill_Click);
            // 
            // comboBoxEdit_Repetitions
            // 
            this.comboBoxEdit_Repetitions.EditValue = "Repetitions";
            this.comboBoxEdit_Repetitions.Location = new System.Drawing.Point(512, 48);
            this.comboBoxEdit_Repetitions.Name = "comboBoxEdit_Repetitions";
            this.comboBoxEdit_Repetitions.Properties.AutoComplete = false;
            this.comboBoxEdit_Repetitions.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                                                                                                                            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_Repetitions.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
            this.comboBoxEdit_Repetitions.Size = new System.Drawing.Size(88, 33);
            this.comboBoxEdit_Repetitions.TabIndex = 68;
            this.comboBoxEdit_Repetitions.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_Repetitions_Validating);
            this.comboBoxEdit_Repetitions.Validated += new System.EventHandler(this.comboBoxEdit_Repetitions_Validated);
            this.comboBoxEdit_Repetitions.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_Repetitions_KeyUp);
            this.comboBoxEdit_Repetitions.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_Repetitions_SelectedIndexChanged);
            // 
            // label_Repetitions
            // 
            this.label_Repetitions.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
            this.label_Repetitions.Location = new System.Drawing.Point(400, 48);
            this.label_Repetitions.Name = "label_Repetitions";
            this.label_Repetitions.Size = new System.Drawing.Size(112, 24);
            this.label_Repetitions.TabIndex = 67;
            this.label_Repetitions.Text = "Repetitions :";
            // 
            // simpleButton_UnselectAll
            // 
            this.simpleButton_UnselectAll.Location = new System.Drawing.Point(512, 16);
            this.simpleButton_UnselectAll.Name = "simpleButton_UnselectAll";
            this.simpleButton_UnselectAll.Size = new System.Drawing.Size(176, 24);
            this.simpleButton_UnselectAll.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlText);
            this.simpleButton_UnselectAll.TabIndex = 66;
            this.simpleButton_UnselectAll.Text = "Unselect All";
            this.simpleButton_UnselectAll.Click += new System.EventHandler(this.simpleButton_UnselectAll_Click);
            // 
            // simpleButton_ClearAll
            // 
            this.simpleButton_ClearAll.Location = new System.Drawing.Point(512, 48);
            this.simpleButton_ClearAll.Name = "simpleButton_ClearAll";
            this.simpleButton_ClearAll.Size = new System.Drawing.Size(176, 24);
            this.simpleButton_ClearAll.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlText);
            this.simpleButton_ClearAll.TabIndex = 65;
            this.simpleButton_ClearAll.Text = "Clear All";
            this.simpleButton_ClearAll.Click += new System.EventHandler(this.simpleButton_ClearAll_Click);
            // 
            // simpleButton_ApplyToAll
            // 
            this.simpleButton_ApplyToAll.Location = new System.Drawing.Point(72, 48);
            this.simpleButton_ApplyToAll.Name = "simpleButton_ApplyToAll";
            this.simpleButton_ApplyToAll.Size = new System.Drawing.Size(176, 24);
            this.simpleButton_ApplyToAll.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlText);
            this.simpleButton_ApplyToAll.TabIndex = 64;
            this.simpleButton_ApplyToAll.Text = "Apply To All";
            this.simpleButton_ApplyToAll.Click += new System.EventHandler(this.simpleButton_ApplyToAll_Click);
            // 
            // simpleButton_Apply
            // 
            this.simpleButton_Apply.Location = new System.Drawing.Point(72, 16);
            this.simpleButton_Apply.Name = "simpleButton_Apply";
            this.simpleButton_Apply.Size = new System.Drawing.Size(176, 24);
            this.simpleButton_Apply.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlText);
            this.simpleButton_Apply.TabIndex = 63;
            this.simpleButton_Apply.Text = "Apply";
            this.simpleButton_Apply.Click += new System.EventHandler(this.simpleButton_Apply_Click);
            // 
            // label_Unit_RunTime
            // 
            this.label_Unit_RunTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
            this.label_Unit_RunTime.Location = new System.Drawing.Point(608, 16);
            this.label_Unit_RunTime.Name = "label_Unit_RunTime";
            this.label_Unit_RunTime.Size = new System.Drawing.Size(80, 24);
            this.label_Unit_RunTime.TabIndex = 62;
            this.label_Unit_RunTime.Text = "(minutes)";
            this.label_Unit_RunTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxEdit_RunTime
            // 
            this.comboBoxEdit_RunTime.EditValue = "RunTime";
            this.comboBoxEdit_RunTime.Location = new System.Drawing.Point(512, 16);
            this.comboBoxEdit_RunTime.Name = "comboBoxEdit_RunTime";
            this.comboBoxEdit_RunTime.Properties.AutoComplete = false;
            this.comboBoxEdit_RunTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                                                                                                                        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_RunTime.Properties.HotTrackDropDownItems = false;
            this.comboBoxEdit_RunTime.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
            this.comboBoxEdit_RunTime.Size = new System.Drawing.Size(88, 33);
            this.comboBoxEdit_RunTime.TabIndex = 61;
            this.comboBoxEdit_RunTime.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_RunTime_Validating);
            this.comboBoxEdit_RunTime.Validated += new System.EventHandler(this.comboBoxEdit_RunTime_Validated);
            this.comboBoxEdit_RunTime.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_RunTime_KeyUp);
            this.comboBoxEdit_RunTime.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_RunTime_SelectedIndexChanged);
            // 
            // label_RunTime
            // 
            this.label_RunTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
            this.label_RunTime.Location = new System.Drawing.Point(400, 16);
            this.label_RunTime.Name = "label_RunTime";
            this.label_RunTime.Size = new System.Drawing.Size(112, 24);
            this.label_RunTime.TabIndex = 60;
            this.label_RunTime.Text = "Run Time :";
            this.label_RunTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxEdit_TotalPlates
            // 
            this.comboBoxEdit_TotalPlates.EditValue = "totalPlates";
            this.comboBoxEdit_TotalPlates.Location = new System.Drawing.Point(408, 24);
            this.comboBoxEdit_TotalPlates.Name = "comboBoxEdit_TotalPlates";
            this.comboBoxEdit_TotalPlates.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                                                                                                                            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_TotalPlates.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
            this.comboBoxEdit_TotalPlates.Size = new System.Drawing.Size(48, 33);
            this.comboBoxEdit_TotalPlates.TabIndex = 59;
            this.comboBoxEdit_TotalPlates.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_TotalPlates_Validating);
            this.comboBoxEdit_TotalPlates.Validated += new System.EventHandler(this.comboBoxEdit_TotalPlates_Validated);
            this.comboBoxEdit_TotalPlates.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_TotalPlates_KeyUp);
            this.comboBoxEdit_TotalPlates.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_TotalPlates_SelectedIndexChanged);
            // 
            // label_TotalPlates
            // 
            this.label_TotalPlates.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
            this.label_TotalPlates.Location = new System.Drawing.Point(288, 24);
            this.label_TotalPlates.Name = "label_TotalPlates";
            this.label_TotalPlates.Size = new System.Drawing.Size(104, 24);
            this.label_TotalPlates.TabIndex = 58;
            this.label_TotalPlates.Text = "Total Plates :";
            this.label_TotalPlates.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // simpleButton_PlateConfigure
            // 
            this.simpleButton_PlateConfigure.Location = new System.Drawing.Point(72, 24);
            this.simpleButton_PlateConfigure.Name = "simpleButton_PlateConfigure";
            this.simpleButton_PlateConfigure.Size = new System.Drawing.Size(176, 24);
            this.simpleButton_PlateConfigure.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlText);
            this.simpleButton_PlateConfigure.TabIndex = 57;
            this.simpleButton_PlateConfigure.Text = "Plate Configure";
            this.simpleButton_PlateConfigure.Click += new System.EventHandler(this.simpleButton_PlateConfigure_Click);
            // 
            // spinEdit_CurrentPlateNumber
            // 
            this.spinEdit_CurrentPlateNumber.EditValue = 0;
            this.spinEdit_CurrentPlateNumber.Location = new System.Drawing.Point(632, 24);
            this.spinEdit_CurrentPlateNumber.Name = "spinEdit_CurrentPlateNumber";
            this.spinEdit_CurrentPlateNumber.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                                                                                                                            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEdit_CurrentPlateNumber.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
            this.spinEdit_CurrentPlateNumber.Properties.UseCtrlIncrement = false;
            this.spinEdit_CurrentPlateNumber.Size = new System.Drawing.Size(56, 32);
            this.spinEdit_CurrentPlateNumber.TabIndex = 56;
            this.spinEdit_CurrentPlateNumber.EditValueChanged += new System.EventHandler(this.spinEdit_CurrentPlateNumber_EditValueChanged);
            this.spinEdit_CurrentPlateNumber.Validating += new System.ComponentModel.CancelEventHandler(this.spinEdit_CurrentPlateNumber_Validating);
            this.spinEdit_CurrentPlateNumber.Validated += new System.EventHandler(this.spinEdit_CurrentPlateNumber_Validated);
            this.spinEdit_CurrentPlateNumber.KeyUp += new System.Windows.Forms.KeyEventHandler(this.spinEdit_CurrentPlateNumber_KeyUp);
            // 
            // label_CurrentPlateNumber
            // 
            this.label_CurrentPlateNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
            this.label_CurrentPlateNumber.Location = new System.Drawing.Point(488, 24);
            this.label_CurrentPlateNumber.Name = "label_CurrentPlateNumber";
            this.label_CurrentPlateNumber.Size = new System.Drawing.Size(128, 24);
            this.label_CurrentPlateNumber.TabIndex = 55;
            this.label_CurrentPlateNumber.Text = "Current Plate #";
            this.label_CurrentPlateNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // simpleButton_Clear
            // 
            this.simpleButton_Clear.Location = new System.Drawing.Point(280, 48);
            this.simpleButton_Clear.Name = "simpleButton_Clear";
            this.simpleButton_Clear.Size = new System.Drawing.Size(176, 24);
            this.simpleButton_Clear.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlText);
            this.simpleButton_Clear.TabIndex = 54;
            this.simpleButton_Clear.Text = "Clear";
            this.simpleButton_Clear.Click += new System.EventHandler(this.simpleButton_Clear_Click);
            // 
            // textEdit_Name
            // 
            this.textEdit_Name.EditValue = "Name";
            this.textEdit_Name.Location = new System.Drawing.Point(160, 48);
            this.textEdit_Name.Name = "textEdit_Name";
            this.textEdit_Name.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
            this.textEdit_Name.Size = new System.Drawing.Size(136, 33);
            this.textEdit_Name.TabIndex = 53;
            this.textEdit_Name.Validating += new System.ComponentModel.CancelEventHandler(this.textEdit_Name_Validating);
            this.textEdit_Name.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textEdit_Name_KeyUp);
            this.textEdit_Name.Validated += new System.EventHandler(this.textEdit_Name_Validated);
            // 
            // label_Name
            // 
            this.label_Name.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
            this.label_Name.Location = new System.Drawing.Point(72, 48);
            this.label_Name.Name = "label_Name";
            this.label_Name.Size = new System.Drawing.Size(80, 24);
            this.label_Name.TabIndex = 52;
            this.label_Name.Text = "Name:";
            this.label_Name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxEdit_Function
            // 
            this.comboBoxEdit_Function.EditValue = "Function";
            this.comboBoxEdit_Function.Location = new System.Drawing.Point(160, 16);
            this.comboBoxEdit_Function.Name = "comboBoxEdit_Function";
            this.comboBoxEdit_Function.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                                                                                                                        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_Function.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
            this.comboBoxEdit_Function.Size = new System.Drawing.Size(136, 33);
            this.comboBoxEdit_Function.TabIndex = 51;
            this.comboBoxEdit_Function.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_Function_Validating);
            this.comboBoxEdit_Function.Validated += new System.EventHandler(this.comboBoxEdit_Function_Validated);
            this.comboBoxEdit_Function.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_Function_KeyUp);
            this.comboBoxEdit_Function.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_Function_SelectedIndexChanged);
            // 
            // label_Function
            // 
            this.label_Function.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
            this.label_Function.Location = new System.Drawing.Point(72, 16);
            this.label_Function.Name = "label_Function";
            this.label_Function.Size = new System.Drawing.Size(80, 24);
            this.label_Function.TabIndex = 50;
            this.label_Function.Text = "Function :";
            this.label_Function.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox_0
            // 
            this.groupBox_0.Controls.Add(this.comboBoxEdit_RunTime);
            this.groupBox_0.Controls.Add(this.label_RunTime);
            this.groupBox_0.Controls.Add(this.label_Unit_RunTime);
            this.groupBox_0.Controls.Add(this.label_Name);
            this.groupBox_0.Controls.Add(this.label_Function);
            this.groupBox_0.Controls.Add(this.comboBoxEdit_Function);
            this.groupBox_0.Controls.Add(this.comboBoxEdit_Repetitions);
            this.groupBox_0.Controls.Add(this.label_Repetitions);
            this.groupBox_0.Controls.Add(this.textEdit_Name);
            this.groupBox_0.Location = new System.Drawing.Point(16, 16);
            this.groupBox_0.Name = "groupBox_0";
            this.groupBox_0.Size = new System.Drawing.Size(760, 80);
            this.groupBox_0.TabIndex = 70;
            this.groupBox_0.TabStop = false;
            // 
            // groupBox_1
            // 
            this.groupBox_1.Controls.Add(this.simpleButton_Insert);
            this.groupBox_1.Controls.Add(this.simpleButton_Clear);
            this.groupBox_1.Controls.Add(this.simpleButton_UnselectAll);
            this.groupBox_1.Controls.Add(this.simpleButton_ClearAll);
            this.groupBox_1.Controls.Add(this.simpleButton_ApplyToAll);
            this.groupBox_1.Controls.Add(this.simpleButton_Apply);
            this.groupBox_1.Controls.Add(this.simpleButton_Fill);
            this.groupBox_1.Location = new System.Drawing.Point(16, 96);
            this.groupBox_1.Name = "groupBox_1";
            this.groupBox_1.Size = new System.Drawing.Size(760, 112);
            this.groupBox_1.TabIndex = 71;
            this.groupBox_1.TabStop = false;
            // 
            // simpleButton_Insert
            // 
            this.simpleButton_Insert.Location = new System.Drawing.Point(72, 80);
            this.simpleButton_Insert.Name = "simpleButton_Insert";
            this.simpleButton_Insert.Size = new System.Drawing.Size(176, 24);
            this.simpleButton_Insert.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlText);
            this.simpleButton_Insert.TabIndex = 70;
            this.simpleButton_Insert.Text = "Insert";
            this.simpleButton_Insert.Click += new System.EventHandler(this.simpleButton_Insert_Click);
            // 
            // groupBox_2
            // 
            this.groupBox_2.Controls.Add(this.label_TotalPlates);
            this.groupBox_2.Controls.Add(this.label_CurrentPlateNumber);
            this.groupBox_2.Controls.Add(this.simpleButton_PlateConfigure);
            this.groupBox_2.Controls.Add(this.spinEdit_CurrentPlateNumber);
            this.groupBox_2.Controls.Add(this.comboBoxEdit_TotalPlates);
            this.groupBox_2.Location = new System.Drawing.Point(16, 216);
            this.groupBox_2.Name = "groupBox_2";
            this.groupBox_2.Size = new System.Drawing.Size(760, 64);
            this.groupBox_2.TabIndex = 72;
            this.groupBox_2.TabStop = false;
            // 
            // SamplePlate_Configures_UserControl
            // 
            this.BackColor = System.Drawing.Color.Linen;
            this.Controls.Add(this.groupBox_2);
            this.Controls.Add(this.groupBox_1);
            this.Controls.Add(this.groupBox_0);
            this.Name = "SamplePlate_Configures_UserControl";
            this.Size = new System.Drawing.Size(792, 296);
            this.Load += new System.EventHandler(this.SamplePlate_Configures_UserControl_Load);
            this.SizeChanged += new System.EventHandler(this.SamplePlate_Configures_UserControl_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Repetitions.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_RunTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_TotalPlates.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_CurrentPlateNumber.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Name.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Function.Properties)).EndInit();
            this.groupBox_0.ResumeLayout(false);
            this.groupBox_1.ResumeLayout(false);
            this.groupBox_2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region Designer
        /// <summary>
        /// Fills the list editors and shows the current selection, and runs only once. Several
        /// writes are wrapped in CausesValidation false, because a write that fires a change
        /// handler would otherwise start validation and take the shared locks during loading.
        /// </summary>
        private void SamplePlate_Configures_UserControl_Load(object sender, System.EventArgs e) {
            if (loaded) {
                return;
            }
            loaded = true;
            // The function list holds only the localized Sample phrase. Later Items.Contains
            // checks therefore accept only that phrase, and the Multi_Selections phrase or typed
            // text fails them.
            this.comboBoxEdit_Function.Properties.Items.Add(mainForm.phraseList[Step.enum_SupportedFunctions.Sample.ToString()]);
            this.comboBoxEdit_Function.Font = mainForm.UsedFont;
            int selectedStepCount = 0;
            bool multiSelectionsFlag_Function = false, multiSelectionsFlag_RunTime = false, multiSelectionsFlag_Repetitions = false;
            // GetFirstSelectedStep fills selectedStepCount and the three multi-selection flags
            // through ref. A null result is treated as no selection, and a set flag makes the
            // matching editor show the Multi_Selections phrase instead of a value. The same call
            // opens every method that mirrors or edits the selection.
            Step firstSelectedStep = samplePlate.GetFirstSelectedStep(ref selectedStepCount, ref multiSelectionsFlag_Function, ref multiSelectionsFlag_RunTime, ref multiSelectionsFlag_Repetitions);
            if (firstSelectedStep != null) {
                if(!multiSelectionsFlag_Function)
                    this.comboBoxEdit_Function.EditValue = mainForm.phraseList[firstSelectedStep.Function];
                else
                    this.comboBoxEdit_Function.EditValue = mainForm.phraseList["Multi_Selections"];
            }
            else
                this.comboBoxEdit_Function.EditValue = mainForm.phraseList[Step.enum_SupportedFunctions.Sample.ToString()];
            if (firstSelectedStep != null) {
                if(!multiSelectionsFlag_Function)
                    this.textEdit_Name.EditValue = firstSelectedStep.Name;
                else
                    this.textEdit_Name.EditValue = mainForm.phraseList["Multi_Selections"];
            }
            else
                this.textEdit_Name.EditValue = "";
            // Seeds the rollback value that textEdit_Name_Validating restores after a rejected
            // name.
            textEdit_Name_Text_Latest = this.textEdit_Name.Text;
            this.textEdit_Name.ToolTip = this.textEdit_Name.EditValue.ToString();
            // Run time choices in minutes are 5, then 10 to 100 in steps of 10, 200 to 1000 in
            // steps of 100, and 2000 to 10000 in steps of 1000, 29 items in all. The items are
            // ints, and comboBoxEdit_RunTime_SelectedIndexChanged validates only when EditValue is
            // found among them.
            this.comboBoxEdit_RunTime.Properties.Items.Add(5);
            for (int i = 1; i <= 10; i++)
                this.comboBoxEdit_RunTime.Properties.Items.Add(10 * i);
            for (int i = 2; i <= 10; i++)
                this.comboBoxEdit_RunTime.Properties.Items.Add(100 * i);
            for (int i = 2; i <= 10; i++)
                this.comboBoxEdit_RunTime.Properties.Items.Add(1000 * i);
            // With no selection the run time starts at 100 minutes. UpdateControls(object) and the
            // rollback in comboBoxEdit_RunTime_Validating use the same fallback.
            if(firstSelectedStep == null)
                this.comboBoxEdit_RunTime.EditValue = 100;
            // (int)1000 / 10 is 100, so the plate count ranges from 1 to 100, and
            // comboBoxEdit_TotalPlates_Validating rejects any value outside this list.
            for (int i = 1; i <= (int)1000 / 10; i++)
                this.comboBoxEdit_TotalPlates.Properties.Items.Add(i);
            // Unlike the other editors, the total plates combo is not switched back to
            // CausesValidation true here. Its KeyUp and SelectedIndexChanged handlers call
            // DoValidate without reading the flag.
            this.comboBoxEdit_TotalPlates.CausesValidation = false;
            this.comboBoxEdit_TotalPlates.EditValue = samplePlate.TotalPlates;
            // The spin edit is 1-based while samplePlate.CurrentPlateNumber is 0-based. With 4
            // plates it ranges from 1 to 4, and plate index 0 is shown as 1. Its maximum follows
            // TotalPlates here and in comboBoxEdit_TotalPlates_Validated.
            this.spinEdit_CurrentPlateNumber.Properties.MinValue = 1;
            this.spinEdit_CurrentPlateNumber.Properties.MaxValue = samplePlate.TotalPlates;
            this.spinEdit_CurrentPlateNumber.CausesValidation = false;
            // Written with CausesValidation false, so spinEdit_CurrentPlateNumber_EditValueChanged
            // neither validates nor takes the locks for this initial value.
            this.spinEdit_CurrentPlateNumber.EditValue = 1;
            this.spinEdit_CurrentPlateNumber.CausesValidation = true;
            // Repetition choices are the strings "1" to "100" plus "Infinite", 101 items. A step's
            // Repetitions of -1 is shown as "Infinite", and comboBoxEdit_Repetitions_Validated
            // turns "Infinite" back into -1 because Convert.ToInt32 fails on it.
            for (int i = 1; i <= 100; i++)
                this.comboBoxEdit_Repetitions.Properties.Items.Add(i.ToString());
            this.comboBoxEdit_Repetitions.Properties.Items.Add("Infinite");
            this.comboBoxEdit_Repetitions.CausesValidation = false;
            if (firstSelectedStep != null) {
                if (!multiSelectionsFlag_Repetitions) {
                    if (firstSelectedStep.Repetitions != -1)
                        this.comboBoxEdit_Repetitions.EditValue = firstSelectedStep.Repetitions.ToString();
                    else
                        this.comboBoxEdit_Repetitions.EditValue = "Infinite";
                }
                else
                    this.comboBoxEdit_Repetitions.EditValue = mainForm.phraseList["Multi_Selections"];
            }
            else
                this.comboBoxEdit_Repetitions.EditValue = 1;
            this.comboBoxEdit_Repetitions.CausesValidation = true;
            // UpdatePhrases runs last so that the localized texts and the fitted font reach every
            // label and button.
            UpdatePhrases();
        } //end for SamplePlate_Configures_UserControl_Load

        /// <summary>
        /// Fits one font to the Current Plate Number phrase inside 90% of that label's bounds, then
        /// gives the same font to every label and button and sets their localized texts. At the
        /// design size of 128 by 24 the target rectangle is 115 by 21, because integer division
        /// truncates 1152/10 and 216/10. The font of every other control therefore depends on this
        /// one phrase and label size.
        /// </summary>
        public void UpdatePhrases() {
            Graphics gGraphics = this.CreateGraphics();
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, this.label_CurrentPlateNumber.Bounds.Width * 9 / 10, this.label_CurrentPlateNumber.Bounds.Height * 9 / 10);
            this.label_CurrentPlateNumber.Font = GraphicRelateds.GetFont(gGraphics, rect, mainForm.phraseList["Current Plate Number"], 2, mainForm.UsedFont);

            this.label_Function.Text = mainForm.phraseList["Function"];
            this.label_Name.Text = mainForm.phraseList["Name"];
            this.simpleButton_Clear.Text = mainForm.phraseList["Clear"];
            this.simpleButton_PlateConfigure.Text = mainForm.phraseList["Plate Configure"];
            this.label_CurrentPlateNumber.Text = mainForm.phraseList["Current Plate Number"];
            this.label_TotalPlates.Text = mainForm.phraseList["Total Plates"];
            this.label_RunTime.Text = mainForm.phraseList["Run Time"];
            this.label_Unit_RunTime.Text = mainForm.phraseList["Unit_RunTime"];
            this.label_Repetitions.Text = mainForm.phraseList["Repetitions"];
            this.simpleButton_Insert.Text = mainForm.phraseList["Insert"];
            this.simpleButton_Apply.Text = mainForm.phraseList["Apply"];
            this.simpleButton_ApplyToAll.Text = mainForm.phraseList["Apply to All"];
            this.simpleButton_ClearAll.Text = mainForm.phraseList["Clear All"];
            this.simpleButton_UnselectAll.Text = mainForm.phraseList["Unselect All"];
            this.simpleButton_Fill.Text = mainForm.phraseList["Fill"];

            this.label_Function.Font = this.label_CurrentPlateNumber.Font;
            this.label_Name.Font = this.label_CurrentPlateNumber.Font;
            this.simpleButton_Clear.Font = this.label_CurrentPlateNumber.Font;
            this.simpleButton_PlateConfigure.Font = this.label_CurrentPlateNumber.Font;
            this.label_CurrentPlateNumber.Font = this.label_CurrentPlateNumber.Font;
            this.label_TotalPlates.Font = this.label_CurrentPlateNumber.Font;
            this.label_RunTime.Font = this.label_CurrentPlateNumber.Font;
            this.label_Unit_RunTime.Font = this.label_CurrentPlateNumber.Font;
            this.label_Repetitions.Font = this.label_CurrentPlateNumber.Font;
            this.simpleButton_Insert.Font = this.label_CurrentPlateNumber.Font;
            this.simpleButton_Apply.Font = this.label_CurrentPlateNumber.Font;
            this.simpleButton_ApplyToAll.Font = this.label_CurrentPlateNumber.Font;
            this.simpleButton_ClearAll.Font = this.label_CurrentPlateNumber.Font;
            this.simpleButton_UnselectAll.Font = this.label_CurrentPlateNumber.Font;
            this.simpleButton_Fill.Font = this.label_CurrentPlateNumber.Font;
        }

        #region GetLocationRatio_RectangleF_DesignTime
        /// <summary>
        /// Measures each control's design-time rectangle against this control's own rectangle,
        /// which after InitializeComponent is 0,0,792,296; groupBox_0, for example, is passed as
        /// 16,16,760,80. Controls inside a group box report locations relative to that box but are
        /// still measured against the whole control. SetLocationRectangle maps them back against
        /// the same frame, so both methods must list the same controls.
        /// </summary>
        public void GetLocationRatio_RectangleF_DesignTime() {
            Rectangle rectangle = new System.Drawing.Rectangle(0, 0, this.Width, this.Height);
            groupBox_0_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(groupBox_0.Location.X, groupBox_0.Location.Y, groupBox_0.Size.Width, groupBox_0.Size.Height));
            groupBox_1_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(groupBox_1.Location.X, groupBox_1.Location.Y, groupBox_1.Size.Width, groupBox_1.Size.Height));
            groupBox_2_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(groupBox_2.Location.X, groupBox_2.Location.Y, groupBox_2.Size.Width, groupBox_2.Size.Height));
            label_Function_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(label_Function.Location.X, label_Function.Location.Y, label_Function.Size.Width, label_Function.Size.Height));
            comboBoxEdit_Function_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(comboBoxEdit_Function.Location.X, comboBoxEdit_Function.Location.Y, comboBoxEdit_Function.Size.Width, comboBoxEdit_Function.Size.Height));
            label_Name_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(label_Name.Location.X, label_Name.Location.Y, label_Name.Size.Width, label_Name.Size.Height));
            textEdit_Name_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(textEdit_Name.Location.X, textEdit_Name.Location.Y, textEdit_Name.Size.Width, textEdit_Name.Size.Height));
            simpleButton_Clear_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(simpleButton_Clear.Location.X, simpleButton_Clear.Location.Y, simpleButton_Clear.Size.Width, simpleButton_Clear.Size.Height));
            simpleButton_PlateConfigure_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(simpleButton_PlateConfigure.Location.X, simpleButton_PlateConfigure.Location.Y, simpleButton_PlateConfigure.Size.Width, simpleButton_PlateConfigure.Size.Height));
            spinEdit_CurrentPlateNumber_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(spinEdit_CurrentPlateNumber.Location.X, spinEdit_CurrentPlateNumber.Location.Y, spinEdit_CurrentPlateNumber.Size.Width, spinEdit_CurrentPlateNumber.Size.Height));
            label_CurrentPlateNumber_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(label_CurrentPlateNumber.Location.X, label_CurrentPlateNumber.Location.Y, label_CurrentPlateNumber.Size.Width, label_CurrentPlateNumber.Size.Height));
            comboBoxEdit_TotalPlates_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(comboBoxEdit_TotalPlates.Location.X, comboBoxEdit_TotalPlates.Location.Y, comboBoxEdit_TotalPlates.Size.Width, comboBoxEdit_TotalPlates.Size.Height));
            label_TotalPlates_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(label_TotalPlates.Location.X, label_TotalPlates.Location.Y, label_TotalPlates.Size.Width, label_TotalPlates.Size.Height));
            comboBoxEdit_RunTime_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(comboBoxEdit_RunTime.Location.X, comboBoxEdit_RunTime.Location.Y, comboBoxEdit_RunTime.Size.Width, comboBoxEdit_RunTime.Size.Height));
            label_RunTime_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(label_RunTime.Location.X, label_RunTime.Location.Y, label_RunTime.Size.Width, label_RunTime.Size.Height));
            label_Unit_RunTime_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(label_Unit_RunTime.Location.X, label_Unit_RunTime.Location.Y, label_Unit_RunTime.Size.Width, label_Unit_RunTime.Size.Height));
            simpleButton_Insert_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(simpleButton_Insert.Location.X, simpleButton_Insert.Location.Y, simpleButton_Insert.Size.Width, simpleButton_Insert.Size.Height));
            simpleButton_Apply_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(simpleButton_Apply.Location.X, simpleButton_Apply.Location.Y, simpleButton_Apply.Size.Width, simpleButton_Apply.Size.Height));
            simpleButton_ApplyToAll_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(simpleButton_ApplyToAll.Location.X, simpleButton_ApplyToAll.Location.Y, simpleButton_ApplyToAll.Size.Width, simpleButton_ApplyToAll.Size.Height));
            simpleButton_ClearAll_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(simpleButton_ClearAll.Location.X, simpleButton_ClearAll.Location.Y, simpleButton_ClearAll.Size.Width, simpleButton_ClearAll.Size.Height));
            simpleButton_UnselectAll_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(simpleButton_UnselectAll.Location.X, simpleButton_UnselectAll.Location.Y, simpleButton_UnselectAll.Size.Width, simpleButton_UnselectAll.Size.Height));
            comboBoxEdit_Repetitions_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(comboBoxEdit_Repetitions.Location.X, comboBoxEdit_Repetitions.Location.Y, comboBoxEdit_Repetitions.Size.Width, comboBoxEdit_Repetitions.Size.Height));
            label_Repetitions_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(label_Repetitions.Location.X, label_Repetitions.Location.Y, label_Repetitions.Size.Width, label_Repetitions.Size.Height));
            simpleButton_Fill_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new System.Drawing.Rectangle(simpleButton_Fill.Location.X, simpleButton_Fill.Location.Y, simpleButton_Fill.Size.Width, simpleButton_Fill.Size.Height));
        }
        #endregion

        /// <summary>
        /// Rebuilds every control's bounds from its stored ratio and the current ClientRectangle,
        /// in the same frame that was used when the ratios were taken. It ends with UpdatePhrases
        /// because label_CurrentPlateNumber now has a new size and the shared font has to be fitted
        /// to it again.
        /// </summary>
        public void SetLocationRectangle() {
            Rectangle rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, groupBox_0_LocationRatio);
            this.groupBox_0.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.groupBox_0.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, groupBox_1_LocationRatio);
            this.groupBox_1.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.groupBox_1.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, groupBox_2_LocationRatio);
            this.groupBox_2.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.groupBox_2.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, label_Function_LocationRatio);
            this.label_Function.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.label_Function.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, comboBoxEdit_Function_LocationRatio);
            this.comboBoxEdit_Function.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.comboBoxEdit_Function.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, label_Name_LocationRatio);
            this.label_Name.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.label_Name.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, textEdit_Name_LocationRatio);
            this.textEdit_Name.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.textEdit_Name.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, simpleButton_Clear_LocationRatio);
            this.simpleButton_Clear.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.simpleButton_Clear.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, simpleButton_PlateConfigure_LocationRatio);
            this.simpleButton_PlateConfigure.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.simpleButton_PlateConfigure.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, spinEdit_CurrentPlateNumber_LocationRatio);
            this.spinEdit_CurrentPlateNumber.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.spinEdit_CurrentPlateNumber.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, label_CurrentPlateNumber_LocationRatio);
            this.label_CurrentPlateNumber.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.label_CurrentPlateNumber.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, comboBoxEdit_TotalPlates_LocationRatio);
            this.comboBoxEdit_TotalPlates.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.comboBoxEdit_TotalPlates.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, label_TotalPlates_LocationRatio);
            this.label_TotalPlates.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.label_TotalPlates.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, comboBoxEdit_RunTime_LocationRatio);
            this.comboBoxEdit_RunTime.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.comboBoxEdit_RunTime.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, label_RunTime_LocationRatio);
            this.label_RunTime.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.label_RunTime.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, label_Unit_RunTime_LocationRatio);
            this.label_Unit_RunTime.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.label_Unit_RunTime.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, simpleButton_Insert_LocationRatio);
            this.simpleButton_Insert.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.simpleButton_Insert.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, simpleButton_Apply_LocationRatio);
            this.simpleButton_Apply.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.simpleButton_Apply.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, simpleButton_ApplyToAll_LocationRatio);
            this.simpleButton_ApplyToAll.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.simpleButton_ApplyToAll.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, simpleButton_ClearAll_LocationRatio);
            this.simpleButton_ClearAll.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.simpleButton_ClearAll.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, simpleButton_UnselectAll_LocationRatio);
            this.simpleButton_UnselectAll.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.simpleButton_UnselectAll.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, comboBoxEdit_Repetitions_LocationRatio);
            this.comboBoxEdit_Repetitions.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.comboBoxEdit_Repetitions.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, label_Repetitions_LocationRatio);
            this.label_Repetitions.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.label_Repetitions.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            rectangle = GraphicRelateds.GetLocationRectangle(this.ClientRectangle, simpleButton_Fill_LocationRatio);
            this.simpleButton_Fill.Location = new System.Drawing.Point(rectangle.Left, rectangle.Top);
            this.simpleButton_Fill.Size = new System.Drawing.Size(rectangle.Width, rectangle.Height);
            UpdatePhrases();
        }
        #endregion

        #region Events
        /// <summary>
        /// Fills the selected steps of the current plate with names from the
        /// SamplePlateFillingSettings dialog. Every check that fails shows its message and returns
        /// after releasing all three locks.
        /// </summary>
        private void simpleButton_Fill_Click(object sender, System.EventArgs e) {
            Sequence_Form sequence_Form = (Sequence_Form)this.sequence.LinkedForm;
            // The locks are always taken in the order usingDoLoad, usingUserSerialization,
            // toUse_CheckToSetHoverStep and released in the reverse order. Any new return path in
            // these handlers has to release all three the same way.
            sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne();
            this.sequence.usingUserSerialization.WaitOne();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.WaitOne();
            // Only selected steps on the current plate are filled. With none selected the user is
            // told and nothing changes.
            ArrayList steps = this.stepList.GetSelectedSteps_Current_SamplePlate_For_AllType(false);
            if (steps.Count == 0) {
                MessageBox.Show(mainForm.phraseList["No Item(s) selected"]);
                this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                this.sequence.usingUserSerialization.ReleaseMutex();
                sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return;
            }
            // Only the Sample phrase added in Load passes this check.
            if (!this.comboBoxEdit_Function.Properties.Items.Contains(this.comboBoxEdit_Function.Text)) {
                MessageBox.Show(mainForm.phraseList["The Function Type is not supported"]);
                this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                this.sequence.usingUserSerialization.ReleaseMutex();
                sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return;
            }
            double RunTime = 0.0;
            try {
                // When the combo shows the Multi_Selections phrase, the first selected step's run
                // time is used instead of the text. Otherwise EditValue is converted, and a
                // non-numeric value throws into the catch below.
                RunTime = Convert.ToDouble(this.comboBoxEdit_RunTime.Text == mainForm.phraseList["Multi_Selections"] ? ((Step)steps[0]).RunTime.TotalMinutes : this.comboBoxEdit_RunTime.EditValue);
                // Accepted run times run from 0.01 to 100000 minutes inclusive, so 0.005 and
                // 100001 are both refused.
                if (RunTime < 0.01 || RunTime > 100000) {
                    MessageBox.Show(mainForm.phraseList["The RunTime is out of limitations"]);
                    this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                    this.sequence.usingUserSerialization.ReleaseMutex();
                    sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                    return;
                }
            }
            catch {
                MessageBox.Show(mainForm.phraseList["The RunTime Format is not supported"]);
                this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                this.sequence.usingUserSerialization.ReleaseMutex();
                sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return;
            }
            // The dialog supplies a name prefix and a begin and end index. Cancel, or any result
            // other than OK, releases the locks and changes nothing.
            SamplePlateFillingSettings samplePlateFillingSettings = new SamplePlateFillingSettings(this.sequence_UserControl);
            DialogResult dialogResult = samplePlateFillingSettings.ShowDialog(this);
            if (dialogResult != DialogResult.OK) {
                this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                this.sequence.usingUserSerialization.ReleaseMutex();
                sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();                
                return;
            }
            // FillToSelectedSteps receives the function text, the run time narrowed to float, the
            // prefix, and the begin and end indices read from the dialog. The selection is then
            // cleared and sequence_UserControl is redrawn before the locks are released.
            this.stepList.FillToSelectedSteps(this.comboBoxEdit_Function.Text, (float)RunTime, samplePlateFillingSettings.textEdit_Prefix.EditValue.ToString(), Convert.ToInt32(samplePlateFillingSettings.comboBoxEdit_BeginIndex.EditValue), Convert.ToInt32(samplePlateFillingSettings.comboBoxEdit_EndIndex.EditValue));
            this.stepList.UnselectAllSteps();
            this.sequence_UserControl.UpdateControls();

            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
            this.sequence.usingUserSerialization.ReleaseMutex();
            sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
        }

        /// <summary>
        /// Takes the three locks that comboBoxEdit_Function_Validated releases. The early return
        /// below, taken when CausesValidation is false, leaves them held for that handler's own
        /// early path.
        /// </summary>
        private void comboBoxEdit_Function_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            Sequence_Form sequence_Form = (Sequence_Form)this.sequence.LinkedForm;
            sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne();
            this.sequence.usingUserSerialization.WaitOne();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.WaitOne();
            if (!this.comboBoxEdit_Function.CausesValidation)
                return;
            int selectedStepCount = 0;
            bool multiSelectionsFlag_Function = false, multiSelectionsFlag_RunTime = false, multiSelectionsFlag_Repetitions = false;
            Step firstSelectedStep = this.samplePlate.GetFirstSelectedStep(ref selectedStepCount, ref multiSelectionsFlag_Function, ref multiSelectionsFlag_RunTime, ref multiSelectionsFlag_Repetitions);
            // A selected step with startToRun set keeps its function. The combo is put back to
            // that step's function, so Validated reapplies the same value.
            if (firstSelectedStep != null && firstSelectedStep.startToRun != null) {
                this.comboBoxEdit_Function.CausesValidation = false;
                this.comboBoxEdit_Function.EditValue = mainForm.phraseList[firstSelectedStep.Function];
                this.comboBoxEdit_Function.CausesValidation = true;
            }
            // Typed or otherwise unknown text is rejected and replaced by the first selected
            // step's function, or by Sample when nothing is selected.
            if (!this.comboBoxEdit_Function.Properties.Items.Contains(this.comboBoxEdit_Function.Text)) {
                MessageBox.Show(mainForm.phraseList["The Function Type is not supported"]);
                this.comboBoxEdit_Function.CausesValidation = false;
                if (firstSelectedStep != null)
                    this.comboBoxEdit_Function.EditValue = mainForm.phraseList[firstSelectedStep.Function];
                else
                    this.comboBoxEdit_Function.EditValue = mainForm.phraseList[Step.enum_SupportedFunctions.Sample.ToString()];
                this.comboBoxEdit_Function.CausesValidation = true;
            }
        }

        /// <summary>
        /// Releases through the sequence_Form field, while Validating acquired through
        /// sequence.LinkedForm. The two must refer to the same form for the releases to match the
        /// acquisitions.
        /// </summary>
        private void comboBoxEdit_Function_Validated(object sender, System.EventArgs e) {
            if (!this.comboBoxEdit_Function.CausesValidation) {
                this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                this.sequence.usingUserSerialization.ReleaseMutex();
                this.sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return;
            }
            int selectedStepCount = 0;
            bool multiSelectionsFlag_Function = false, multiSelectionsFlag_RunTime = false, multiSelectionsFlag_Repetitions = false;
            Step firstSelectedStep = this.samplePlate.GetFirstSelectedStep(ref selectedStepCount, ref multiSelectionsFlag_Function, ref multiSelectionsFlag_RunTime, ref multiSelectionsFlag_Repetitions);
            if (firstSelectedStep == null) {
                this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                this.sequence.usingUserSerialization.ReleaseMutex();
                this.sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return;
            }
            // The combo holds localized text, so the enum name is found by comparing each name's
            // phrase with EditValue. The first match is applied through ChangeStepFunction, and
            // when nothing matches nothing is applied.
            string[] functions = Enum.GetNames(typeof(Step.enum_SupportedFunctions));
            for (int i = 0; i < functions.Length; i++)
                if (mainForm.phraseList[functions[i]] == (string)this.comboBoxEdit_Function.EditValue) {
                    this.stepList.ChangeStepFunction(functions[i]);
                    break;
                }
            // Passing the combo itself makes UpdateControls(object) leave its value alone, while
            // the other editors follow the new state.
            UpdateControls(this.comboBoxEdit_Function);
            this.sequence_UserControl.UpdateControls();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
            this.sequence.usingUserSerialization.ReleaseMutex();
            this.sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
        }

        /// <summary>
        /// SelectedIndexChanged and KeyUp both start validation, but only while CausesValidation is
        /// true. Code that writes EditValue with the flag off therefore does not take the locks.
        /// </summary>
        private void comboBoxEdit_Function_SelectedIndexChanged(object sender, System.EventArgs e) {
            if (this.comboBoxEdit_Function.CausesValidation)
                this.comboBoxEdit_Function.DoValidate();
        }

        private void comboBoxEdit_Function_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
            if (this.comboBoxEdit_Function.CausesValidation)
                this.comboBoxEdit_Function.DoValidate();
        }

        /// <summary>
        /// Opens the plate configuration dialog modally. No locks are taken here and the dialog
        /// result is not read.
        /// </summary>
        private void simpleButton_PlateConfigure_Click(object sender, System.EventArgs e) {
            SamplePlateConfiguration samplePlateConfiguration = new SamplePlateConfiguration(this.sequence_UserControl, this.sequence, this.stepList, this.samplePlate);
            DialogResult dialogResult = samplePlateConfiguration.ShowDialog(this);
        }

        /// <summary>
        /// Every value change, spin button clicks included, validates at once unless the change
        /// came from code with CausesValidation false.
        /// </summary>
        private void spinEdit_CurrentPlateNumber_EditValueChanged(object sender, System.EventArgs e) {
            if (this.spinEdit_CurrentPlateNumber.CausesValidation)
                this.spinEdit_CurrentPlateNumber.DoValidate();
        }

        private void spinEdit_CurrentPlateNumber_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
            if (this.spinEdit_CurrentPlateNumber.CausesValidation)
                this.spinEdit_CurrentPlateNumber.DoValidate();
        }

        private void spinEdit_CurrentPlateNumber_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            Sequence_Form sequence_Form = (Sequence_Form)this.sequence.LinkedForm;
            sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne();
            this.sequence.usingUserSerialization.WaitOne();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.WaitOne();
            // The value must lie between MinValue 1 and MaxValue TotalPlates. Otherwise it is set
            // back to the plate being shown: a samplePlate.CurrentPlateNumber of 2 restores 3.
            if (Convert.ToInt32(this.spinEdit_CurrentPlateNumber.EditValue) > this.spinEdit_CurrentPlateNumber.Properties.MaxValue || Convert.ToInt32(this.spinEdit_CurrentPlateNumber.EditValue) < this.spinEdit_CurrentPlateNumber.Properties.MinValue) {
                MessageBox.Show(mainForm.phraseList["The Current Plate Number is not supported"]);
                this.spinEdit_CurrentPlateNumber.CausesValidation = false;
                this.spinEdit_CurrentPlateNumber.EditValue = this.samplePlate.CurrentPlateNumber + 1;
                this.spinEdit_CurrentPlateNumber.CausesValidation = true;
            }
        }

        private void spinEdit_CurrentPlateNumber_Validated(object sender, System.EventArgs e) {
            // Converts back to the 0-based index, so a spin value of 3 stores plate index 2.
            this.samplePlate.CurrentPlateNumber = Convert.ToInt32(this.spinEdit_CurrentPlateNumber.EditValue) - 1;
            UpdateControls(this.spinEdit_CurrentPlateNumber);
            this.sequence_UserControl.UpdateControls();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
            this.sequence.usingUserSerialization.ReleaseMutex();
            this.sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
        }

        /// <summary>
        /// The two total plates handlers validate on every key and every selection without checking
        /// CausesValidation.
        /// </summary>
        private void comboBoxEdit_TotalPlates_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
            this.comboBoxEdit_TotalPlates.DoValidate();
        }

        private void comboBoxEdit_TotalPlates_SelectedIndexChanged(object sender, System.EventArgs e) {
            this.comboBoxEdit_TotalPlates.DoValidate();
        }

        /// <summary>
        /// Checks a new plate count and asks for confirmation before large growth or any shrink.
        /// The locks taken here are released in comboBoxEdit_TotalPlates_Validated.
        /// </summary>
        private void comboBoxEdit_TotalPlates_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            Sequence_Form sequence_Form = (Sequence_Form)this.sequence.LinkedForm;
            sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne();
            this.sequence.usingUserSerialization.WaitOne();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.WaitOne();
            bool abondonFlag = false;
            int TotalPlates = -1;
            try {
                // A non-numeric value throws into the catch and leaves TotalPlates at -1. A
                // numeric value that is not in the 1 to 100 list is rejected as well.
                TotalPlates = Convert.ToInt32(this.comboBoxEdit_TotalPlates.EditValue);
                if (!this.comboBoxEdit_TotalPlates.Properties.Items.Contains(this.comboBoxEdit_TotalPlates.EditValue)) {
                    MessageBox.Show(mainForm.phraseList["The Total Plates is not supported"]);
                    abondonFlag = true;
                }
            }
            catch {
                MessageBox.Show(mainForm.phraseList["The Total Plates is not supported"]);
                abondonFlag = true;
            }
            // Growth of more than 96 wells asks first, estimating 3 seconds per added well. Going
            // from 1 to 3 plates with 96 wells per plate adds 192 wells and shows 576 seconds.
            if (TotalPlates > this.samplePlate.TotalPlates && (TotalPlates - this.samplePlate.TotalPlates) * this.samplePlate.WellCountPerPlate > 96) {
                string message = mainForm.phraseList["Estimated time required"] + ": " + ((TotalPlates - this.samplePlate.TotalPlates) * this.samplePlate.WellCountPerPlate * 3).ToString() + "(" + mainForm.phraseList["Second(s)"];
                if (MessageBox.Show(null, message, message, MessageBoxButtons.OKCancel) != DialogResult.OK) {
                    abondonFlag = true;
                }
            }
            else if (TotalPlates < this.samplePlate.TotalPlates) {
                // Any shrink asks first and states how many samples will go: going from 3 plates
                // to 1 with 96 wells per plate reports 192. When the input was rejected above,
                // TotalPlates is -1, so this prompt also appears, but the change is already
                // abandoned.
                string message = ((this.samplePlate.TotalPlates - TotalPlates) * this.samplePlate.WellCountPerPlate).ToString() + mainForm.phraseList["Sample"] + mainForm.phraseList["will be removed"];
                if (MessageBox.Show(null, message, message, MessageBoxButtons.OKCancel) != DialogResult.OK) {
                    abondonFlag = true;
                }
            }
            // On abandon the combo is put back to the current plate count. Validated still runs
            // afterwards, since e.Cancel is never set; it stores that unchanged count, resets to
            // the first plate and reloads the grid.
            if (abondonFlag) {
                this.comboBoxEdit_TotalPlates.CausesValidation = false;
                this.comboBoxEdit_TotalPlates.EditValue = this.samplePlate.TotalPlates;
                this.comboBoxEdit_TotalPlates.CausesValidation = true;
            }
        }

        /// <summary>
        /// Applies the count. The spin maximum follows it, steps are added or removed to match the
        /// plate boundary, the view returns to plate index 0 with nothing selected, and the step
        /// grid is reloaded before the locks are released.
        /// </summary>
        private void comboBoxEdit_TotalPlates_Validated(object sender, System.EventArgs e) {
            this.samplePlate.TotalPlates = Convert.ToInt32(this.comboBoxEdit_TotalPlates.EditValue);
            this.spinEdit_CurrentPlateNumber.Properties.MaxValue = this.samplePlate.TotalPlates;
            this.samplePlate.CheckToAddOrRemoveStepsToMatchTotalPlateBoundary();
            this.samplePlate.CurrentPlateNumber = 0;
            this.stepList.UnselectAllSteps();

            StepList_UserControl stepList_UserControl = this.sequence_UserControl.samplePlate_StepList_UserControl.stepList_UserControl;
            stepList_UserControl.DO_Load_gridControl_StepList();

            UpdateControls(this.comboBoxEdit_TotalPlates);
            this.sequence_UserControl.UpdateControls();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
            this.sequence.usingUserSerialization.ReleaseMutex();
            this.sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
        }

        /// <summary>
        /// Mirrors the selection into the editors without starting validation. Five editors have
        /// CausesValidation switched off around the writes, so their change handlers do not call
        /// DoValidate and take the locks.
        /// </summary>
        public void UpdateControls() {
            this.comboBoxEdit_Function.CausesValidation = false;
            this.textEdit_Name.CausesValidation = false;
            this.comboBoxEdit_RunTime.CausesValidation = false;
            this.comboBoxEdit_Repetitions.CausesValidation = false;
            this.spinEdit_CurrentPlateNumber.CausesValidation = false;
            // null matches no editor, so every field is rewritten.
            UpdateControls(null);
            this.comboBoxEdit_Function.CausesValidation = true;
            this.textEdit_Name.CausesValidation = true;
            this.comboBoxEdit_RunTime.CausesValidation = true;
            this.comboBoxEdit_Repetitions.CausesValidation = true;
            this.spinEdit_CurrentPlateNumber.CausesValidation = true;
            this.textEdit_Name.ToolTip = this.textEdit_Name.EditValue.ToString();
        }

        /// <summary>
        /// obj is the editor whose edit caused the refresh. That editor keeps what the user
        /// entered, and every other editor is rewritten from the current selection and plate.
        /// </summary>
        public void UpdateControls(object obj) {
            int selectedStepCount = 0;
            bool multiSelectionsFlag_Function = false, multiSelectionsFlag_RunTime = false, multiSelectionsFlag_Repetitions = false;
            Step firstSelectedStep = samplePlate.GetFirstSelectedStep(ref selectedStepCount, ref multiSelectionsFlag_Function, ref multiSelectionsFlag_RunTime, ref multiSelectionsFlag_Repetitions);

            if (obj != this.comboBoxEdit_Function) {
                if (firstSelectedStep != null)
                {
                    if (!multiSelectionsFlag_Function)
                        this.comboBoxEdit_Function.EditValue = mainForm.phraseList[firstSelectedStep.Function];
                    else
                        this.comboBoxEdit_Function.EditValue = mainForm.phraseList["Multi_Selections"];
                }
                else
                    this.comboBoxEdit_Function.EditValue = mainForm.phraseList[Step.enum_SupportedFunctions.Sample.ToString()];
            }
            // Shown 1-based, so plate index 0 appears as 1.
            if (obj != this.spinEdit_CurrentPlateNumber)
                this.spinEdit_CurrentPlateNumber.EditValue = this.samplePlate.CurrentPlateNumber + 1;
            if (obj != this.textEdit_Name) {
                if (firstSelectedStep != null)
                {
                    // The name is shown only when exactly one step is selected; two or more show
                    // the Multi_Selections phrase.
                    if (selectedStepCount == 1)
                        this.textEdit_Name.EditValue = firstSelectedStep.Name;
                    else
                        this.textEdit_Name.EditValue = mainForm.phraseList["Multi_Selections"];
                }
                else
                    this.textEdit_Name.EditValue = "";
            }
            // When nothing is selected, the run time falls back to 100. Selected steps with
            // differing run times show the Multi_Selections phrase, for which Fill, Apply and
            // Apply To All take the first selected step's run time, as they did when it was shown.
            if (obj != this.comboBoxEdit_RunTime) {
                if (firstSelectedStep != null) {
                    if (!multiSelectionsFlag_RunTime)
                        this.comboBoxEdit_RunTime.EditValue = firstSelectedStep.RunTime.TotalMinutes;
                    else
                        this.comboBoxEdit_RunTime.EditValue = mainForm.phraseList["Multi_Selections"];
                }
                else
                    this.comboBoxEdit_RunTime.EditValue = 100;
            }
            if (obj != this.comboBoxEdit_Repetitions) {
                if (firstSelectedStep != null) {
                    if (!multiSelectionsFlag_Repetitions) {
                        // -1 is the stored form of "Infinite".
                        if (firstSelectedStep.Repetitions != -1)
                            this.comboBoxEdit_Repetitions.EditValue = firstSelectedStep.Repetitions.ToString();
                        else
                            this.comboBoxEdit_Repetitions.EditValue = "Infinite";
                    }
                    else
                        this.comboBoxEdit_Repetitions.EditValue = mainForm.phraseList["Multi_Selections"];
                } else
                    this.comboBoxEdit_Repetitions.EditValue = 1;
            }
            this.textEdit_Name.ToolTip = this.textEdit_Name.EditValue.ToString();
        }

        /// <summary>
        /// Only Enter starts a rename, by clearing textEdit_Name_KeyUp_Validated so that Validated
        /// applies the text. Leaving the box without Enter reaches Validated with the flag still
        /// true, which only releases the locks.
        /// </summary>
        private void textEdit_Name_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
            if (this.textEdit_Name.CausesValidation)
                if (e.KeyData == Keys.Enter) {
                    this.textEdit_Name_KeyUp_Validated = false;
                    this.textEdit_Name.DoValidate();
                }
        }

        /// <summary>
        /// Checks a new name before textEdit_Name_Validated applies it. The locks taken here are
        /// released in Validated on both of its paths.
        /// </summary>
        private void textEdit_Name_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            Sequence_Form sequence_Form = (Sequence_Form)this.sequence.LinkedForm;
            sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne();
            this.sequence.usingUserSerialization.WaitOne();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.WaitOne();
            
            if (!this.textEdit_Name.CausesValidation)
                return;
            int selectedStepCount = 0;
            bool multiSelectionsFlag_Function = false, multiSelectionsFlag_RunTime = false, multiSelectionsFlag_Repetitions = false;
            Step firstSelectedStep = this.samplePlate.GetFirstSelectedStep(ref selectedStepCount, ref multiSelectionsFlag_Function, ref multiSelectionsFlag_RunTime, ref multiSelectionsFlag_Repetitions);
            // Naming needs exactly one selected step. With several selected the message is shown,
            // and Validated then renames nothing because the count is not 1.
            if (firstSelectedStep != null && selectedStepCount > 1) {
                MessageBox.Show(mainForm.phraseList["Multi-items selected, select only one item for naming"]);
                return;
            }
            bool abondonFlag = false;
            // The name must not already belong to another step and must pass
            // MainForm.ValidFileName.
            if (this.stepList.CheckExistStepName(firstSelectedStep, this.textEdit_Name.Text, true)) {
                MessageBox.Show(mainForm.phraseList["Item names have to be unique"]);
                abondonFlag = true;
            }
            else if (!MainForm.ValidFileName(this.textEdit_Name.Text)) {
                MessageBox.Show(mainForm.phraseList["Invalid item name"]);
                abondonFlag = true;
            }
            // A rejected name is replaced by the last accepted one and the flag is set back to
            // true, so Validated only releases the locks.
            if (abondonFlag) {
                this.textEdit_Name.CausesValidation = false;
                this.textEdit_Name.Text = this.textEdit_Name_Text_Latest;
                this.textEdit_Name.CausesValidation = true;
                this.textEdit_Name_KeyUp_Validated = true;
                return;
            }
            else {
                // An unchanged name needs no rename, so the flag is set back to true and Validated
                // only releases the locks.
                if (firstSelectedStep != null)
                    if (this.textEdit_Name.Text == firstSelectedStep.Name) {
                        this.textEdit_Name_KeyUp_Validated = true;
                        return;
                    }
            }
        }

        private void textEdit_Name_Validated(object sender, System.EventArgs e) {
            if (this.textEdit_Name_KeyUp_Validated) {
                this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                this.sequence.usingUserSerialization.ReleaseMutex();
                this.sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return;
            }
            int selectedStepCount = 0;
            bool multiSelectionsFlag_Function = false, multiSelectionsFlag_RunTime = false, multiSelectionsFlag_Repetitions = false;
            Step firstSelectedStep = this.samplePlate.GetFirstSelectedStep(ref selectedStepCount, ref multiSelectionsFlag_Function, ref multiSelectionsFlag_RunTime, ref multiSelectionsFlag_Repetitions);
            // The rename applies only to a single selected step. That step is redrawn on the plate
            // picture and its running status refreshed, then the other editors and the plate
            // control update while the name box keeps its text.
            if (firstSelectedStep != null && selectedStepCount == 1) {
                firstSelectedStep.Name = this.textEdit_Name.Text;
                this.textEdit_Name_Text_Latest = this.textEdit_Name.Text;

                Graphics gGraphics = this.sequence_UserControl.pictureBox_SamplePlate.CreateGraphics();
                firstSelectedStep.Fill_samplePlate(gGraphics);
                this.sequence_UserControl.samplePlate_StepList_UserControl.stepList_UserControl.StepRunningStatus_Fill_samplePlate(firstSelectedStep);

                UpdateControls(this.textEdit_Name);
                this.sequence_UserControl.samplePlate_StepList_UserControl.samplePlate_UserControl.UpdateControls();
            }
            this.textEdit_Name_KeyUp_Validated = true;
            // Focus returns to the name box after the rename has been handled.
            this.textEdit_Name.Focus();

            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
            this.sequence.usingUserSerialization.ReleaseMutex();
            this.sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
        }

        /// <summary>
        /// Run time is validated on Enter only, not on each key, so a partial number such as 1 on
        /// the way to 150 is never applied.
        /// </summary>
        private void comboBoxEdit_RunTime_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
            if (this.comboBoxEdit_RunTime.CausesValidation)
                if (e.KeyData == Keys.Enter) {
                    this.comboBoxEdit_RunTime.DoValidate();
                }
        }

        /// <summary>
        /// A drop-down pick validates only when EditValue is one of the list items.
        /// </summary>
        private void comboBoxEdit_RunTime_SelectedIndexChanged(object sender, System.EventArgs e) {
            if (this.comboBoxEdit_RunTime.CausesValidation)
                if (this.comboBoxEdit_RunTime.Properties.Items.Contains(this.comboBoxEdit_RunTime.EditValue))
                    this.comboBoxEdit_RunTime.DoValidate();
        }

        private void comboBoxEdit_RunTime_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Sequence_Form sequence_Form = (Sequence_Form)this.sequence.LinkedForm;
            sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne();
            this.sequence.usingUserSerialization.WaitOne();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.WaitOne();

            // The untouched Multi_Selections phrase is no change: no check here, and Validated
            // only releases the locks.
            if(!this.comboBoxEdit_RunTime.CausesValidation || this.comboBoxEdit_RunTime.Text == mainForm.phraseList["Multi_Selections"])
                return;
            int selectedStepCount = 0;
            bool multiSelectionsFlag_Function = false, multiSelectionsFlag_RunTime = false, multiSelectionsFlag_Repetitions = false;
            Step firstSelectedStep = this.samplePlate.GetFirstSelectedStep(ref selectedStepCount, ref multiSelectionsFlag_Function, ref multiSelectionsFlag_RunTime, ref multiSelectionsFlag_Repetitions);
            bool abondonFlag = false;
            double RunTime = -1;
            try {
                RunTime = Convert.ToDouble(this.comboBoxEdit_RunTime.EditValue);
                // Pause steps may have a run time of 0, while every other function needs at least
                // 0.01; both share the 100000 upper bound. A value of 0 is therefore accepted for
                // a Pause step and refused for a Sample step.
                if (null != firstSelectedStep && firstSelectedStep.function == Step.enum_SupportedFunctions.Pause)
                {
                    if (RunTime < 0 || RunTime > 100000)
                    {
                        MessageBox.Show(mainForm.phraseList["The RunTime is out of limitations"]);
                        abondonFlag = true;
                    }
                }
                else
                {
                    if (RunTime < 0.01 || RunTime > 100000)
                    {
                        MessageBox.Show(mainForm.phraseList["The RunTime is out of limitations"]);
                        abondonFlag = true;
                    }
                }
                
            }
            catch {
                MessageBox.Show(mainForm.phraseList["The RunTime Format is not supported"]);
                abondonFlag = true;
            }

            // On abandon the combo shows the selected step's run time again (the Multi_Selections
            // phrase when the selected run times differ, which Validated leaves unapplied), or 100
            // when nothing is selected. Validation is suppressed during the write.
            if (abondonFlag) {
                this.comboBoxEdit_RunTime.CausesValidation = false;
                if (firstSelectedStep != null && multiSelectionsFlag_RunTime)
                    this.comboBoxEdit_RunTime.EditValue = mainForm.phraseList["Multi_Selections"];
                else if (firstSelectedStep != null)
                    this.comboBoxEdit_RunTime.EditValue = firstSelectedStep.RunTime.TotalMinutes;
                else
                    this.comboBoxEdit_RunTime.EditValue = 100;
                this.comboBoxEdit_RunTime.CausesValidation = true;
                return;
            }
        }

        /// <summary>
        /// The locks taken in comboBoxEdit_RunTime_Validating are released on every path through
        /// this method. The Multi_Selections phrase changes no step.
        /// </summary>
        private void comboBoxEdit_RunTime_Validated(object sender, System.EventArgs e) {
            int selectedStepCount = 0;
            bool multiSelectionsFlag_Function = false, multiSelectionsFlag_RunTime = false, multiSelectionsFlag_Repetitions = false;
            Step firstSelectedStep = this.samplePlate.GetFirstSelectedStep(ref selectedStepCount, ref multiSelectionsFlag_Function, ref multiSelectionsFlag_RunTime, ref multiSelectionsFlag_Repetitions);
            if (firstSelectedStep == null || this.comboBoxEdit_RunTime.Text == mainForm.phraseList["Multi_Selections"]) {
                this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                this.sequence.usingUserSerialization.ReleaseMutex();
                this.sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return;
            }
            // The new run time goes to ChangeStepRunTime as a float.
            this.stepList.ChangeStepRunTime((float)Convert.ToDouble(this.comboBoxEdit_RunTime.EditValue));
            
            Graphics g = this.sequence_UserControl.pictureBox_SamplePlate.CreateGraphics();  
            ArrayList dropSampleRuns = this.sequence.stepList.GetSelectedSteps_Current_SamplePlate_For_SampleRunType();
            for (int i = 0; i < dropSampleRuns.Count; i++) {
                firstSelectedStep.Fill_samplePlate(g);
                this.sequence_UserControl.samplePlate_StepList_UserControl.stepList_UserControl.StepRunningStatus_Fill_samplePlate(firstSelectedStep);
            }
            // Refresh repaints the plate picture after the direct drawing above.
            this.sequence_UserControl.pictureBox_SamplePlate.Refresh();
            
            UpdateControls(this.comboBoxEdit_RunTime);
            this.sequence_UserControl.UpdateControls();

            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
            this.sequence.usingUserSerialization.ReleaseMutex();
            this.sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();        
        }

        /// <summary>
        /// Clears the selected steps on the current plate. The confirmation comes before the locks
        /// are taken, so a cancel returns with nothing to release.
        /// </summary>
        private void simpleButton_Clear_Click(object sender, System.EventArgs e) {
            if (MessageBox.Show(null, mainForm.phraseList["Please make sure to remove All Chromatograms without recovery ?"], mainForm.phraseList["Please make sure to remove All Chromatograms without recovery ?"], System.Windows.Forms.MessageBoxButtons.OKCancel) != DialogResult.OK)
                return;
            Sequence_Form sequence_Form = (Sequence_Form)this.sequence.LinkedForm;
            sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne();
            this.sequence.usingUserSerialization.WaitOne();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.WaitOne();
            ArrayList selectedSteps = this.stepList.GetSelectedSteps_Current_SamplePlate_For_AllType(false);
            if (selectedSteps.Count == 0) {
                MessageBox.Show(mainForm.phraseList["No Item(s) selected"]);
                this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                this.sequence.usingUserSerialization.ReleaseMutex();
                sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return;
            }

            this.stepList.ClearSelectedSteps();
            // HoveredStep is reset so that the plate picture does not keep a reference to a step
            // that may just have been cleared.
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.HoveredStep = null;

            this.sequence_UserControl.UpdateControls();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
            this.sequence.usingUserSerialization.ReleaseMutex();
            sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
        }

        /// <summary>
        /// Works like Clear but on every step, without a selection check.
        /// </summary>
        private void simpleButton_ClearAll_Click(object sender, System.EventArgs e) {
            if (MessageBox.Show(null, mainForm.phraseList["Please make sure to remove All Chromatograms without recovery ?"], mainForm.phraseList["Please make sure to remove All Chromatograms without recovery ?"], System.Windows.Forms.MessageBoxButtons.OKCancel) != DialogResult.OK)
                return;
            Sequence_Form sequence_Form = (Sequence_Form)this.sequence.LinkedForm;
            sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne();
            this.sequence.usingUserSerialization.WaitOne();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.WaitOne();
            this.stepList.ClearAllSteps();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.HoveredStep = null;

            this.sequence_UserControl.UpdateControls();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
            this.sequence.usingUserSerialization.ReleaseMutex();
            sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
        }

        /// <summary>
        /// Inserts a step at the first selected step on the current plate, then selects only the
        /// entry at IndexInList - 1 of that original step. If the original step's IndexInList is 5
        /// after the insertion, stepList[4] is selected.
        /// </summary>
        private void simpleButton_Insert_Click(object sender, System.EventArgs e) {
            Sequence_Form sequence_Form = (Sequence_Form)this.sequence.LinkedForm;
            sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne();
            this.sequence.usingUserSerialization.WaitOne();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.WaitOne();
            ArrayList selectedSteps = this.stepList.GetSelectedSteps_Current_SamplePlate_For_AllType(false);
            if (selectedSteps.Count == 0) {
                MessageBox.Show(mainForm.phraseList["No Item(s) selected"]);
                this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                this.sequence.usingUserSerialization.ReleaseMutex();
                sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return;
            }
            Step insertStep = (Step)selectedSteps[0];
            this.samplePlate.InsertOneStep((Step)selectedSteps[0]);
            int insertIndex = insertStep.IndexInList - 1;            
            this.stepList.UnselectAllSteps();
            this.stepList[insertIndex].Selected = true;

            this.sequence_UserControl.UpdateControls();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
            this.sequence.usingUserSerialization.ReleaseMutex();
            sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();      
        }

        /// <summary>
        /// Applies the function and a run time to selected steps on all plates. The selection is
        /// read with GetSelectedSteps_For_AllType rather than the current-plate variant used by the
        /// other buttons.
        /// </summary>
        private void simpleButton_Apply_Click(object sender, System.EventArgs e) {
            Sequence_Form sequence_Form = (Sequence_Form)this.sequence.LinkedForm;
            sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne();
            this.sequence.usingUserSerialization.WaitOne();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.WaitOne();
            ArrayList steps = this.stepList.GetSelectedSteps_For_AllType(false);
            if (steps.Count == 0) {
                MessageBox.Show(mainForm.phraseList["No Item(s) selected"]);
                this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                this.sequence.usingUserSerialization.ReleaseMutex();
                sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return;
            }
            Step step = (Step)steps[0];
            // When the first step in the selection is a Pause step, the handler ends silently,
            // releasing the locks and changing nothing.
            if (step.function == Step.enum_SupportedFunctions.Pause)
            {
                this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                this.sequence.usingUserSerialization.ReleaseMutex();
                sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return;
            }
            if (!this.comboBoxEdit_Function.Properties.Items.Contains(this.comboBoxEdit_Function.Text)) {
                MessageBox.Show(mainForm.phraseList["The Function Type is not supported"]);
                this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                this.sequence.usingUserSerialization.ReleaseMutex();
                sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return;
            }
            double RunTime = 0.0;
            try {
                RunTime = Convert.ToDouble(this.comboBoxEdit_RunTime.Text == mainForm.phraseList["Multi_Selections"] ? ((Step)steps[0]).RunTime.TotalMinutes : this.comboBoxEdit_RunTime.EditValue);
                if (RunTime < 0.01 || RunTime > 100000) {
                    MessageBox.Show(mainForm.phraseList["The RunTime is out of limitations"]);
                    this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                    this.sequence.usingUserSerialization.ReleaseMutex();
                    sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                    return;
                }
            }
            catch {
                MessageBox.Show(mainForm.phraseList["The RunTime Format is not supported"]);
                this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                this.sequence.usingUserSerialization.ReleaseMutex();
                sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return;
            }
            // Once the sequence has a sample run, the run time applied comes from that run's
            // parent Sample and not from the combo. With a parent Sample of 30 minutes and 60 in
            // the combo, 30 is applied; the combo value is still range-checked above.
            SampleRun firstSampleRun_InAll_SamplePlate = this.sequence.GetFirstSampleRun();
            if (firstSampleRun_InAll_SamplePlate != null) {
                Sample sample = (Sample)firstSampleRun_InAll_SamplePlate.Get_ParentObject(typeof(Sample).Name);
                this.stepList.ApplyToSelectedSteps_InAll_SamplePlate(this.comboBoxEdit_Function.Text, (float)sample.RunTime.TotalMinutes);
            }
            else
                this.stepList.ApplyToSelectedSteps_InAll_SamplePlate(this.comboBoxEdit_Function.Text, (float)RunTime);            
            this.stepList.UnselectAllSteps();

            this.sequence_UserControl.UpdateControls();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
            this.sequence.usingUserSerialization.ReleaseMutex();
            sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
        }

        /// <summary>
        /// Applies the function and run time to every step. Unlike the other buttons, a failed
        /// check sets abondonFlag instead of returning, so several messages can appear before the
        /// single release below.
        /// </summary>
        private void simpleButton_ApplyToAll_Click(object sender, System.EventArgs e) {
            Sequence_Form sequence_Form = (Sequence_Form)this.sequence.LinkedForm;
            sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne();
            this.sequence.usingUserSerialization.WaitOne();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.WaitOne();
            ArrayList steps = this.stepList.GetSelectedSteps_Current_SamplePlate_For_AllType(false);
            bool abondonFlag = false;
            int itemCount_AllSamples_AllSamplePlates = this.samplePlate.TotalPlates * this.samplePlate.WellCountPerPlate;
            if (steps.Count == 0) {
                MessageBox.Show(mainForm.phraseList["No Item(s) selected"]);
                abondonFlag = true;
            }
            Step step = steps.Count > 0 ? (Step)steps[0] : null;
            if (step != null && step.function == Step.enum_SupportedFunctions.Pause)
            {
                MessageBox.Show(mainForm.phraseList["No Item(s) selected"]);
                abondonFlag = true;
            }
            if (!this.comboBoxEdit_Function.Properties.Items.Contains(this.comboBoxEdit_Function.Text)) {
                MessageBox.Show(mainForm.phraseList["The Function Type is not supported"]);
                abondonFlag = true;
            }
            double RunTime = 0.0;
            try {
                // With nothing selected and the Multi_Selections phrase shown, steps[0] throws
                // inside the try, and the format message is shown as well.
                RunTime = Convert.ToDouble(this.comboBoxEdit_RunTime.Text == mainForm.phraseList["Multi_Selections"] ? ((Step)steps[0]).RunTime.TotalMinutes : this.comboBoxEdit_RunTime.EditValue);
                // The upper bound here is 129600 minutes, higher than the 100000 used by Fill,
                // Apply and run time validation.
                if (RunTime < 0.01 || RunTime > 129600) {
                    MessageBox.Show(mainForm.phraseList["The RunTime is out of limitations"]);
                    abondonFlag = true;
                }
            }
            catch {
                MessageBox.Show(mainForm.phraseList["The RunTime Format is not supported"]);
                abondonFlag = true;
            }
            // More than 24 wells in total asks first, at 3 seconds per well: 2 plates of 96 wells
            // give 192 wells and an estimate of 576 seconds. This prompt appears even when an
            // earlier check has already abandoned.
            if (itemCount_AllSamples_AllSamplePlates > 24) {
                string message = mainForm.phraseList["Estimated time required"] + ": " + (itemCount_AllSamples_AllSamplePlates * 3).ToString() + "(" + mainForm.phraseList["Second(s)"];
                if (MessageBox.Show(null, message, message, MessageBoxButtons.OKCancel) != DialogResult.OK) {
                    abondonFlag = true;
                }
            }
            if (abondonFlag) {
                this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                this.sequence.usingUserSerialization.ReleaseMutex();
                sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return;
            }
            this.stepList.ApplyToAllSteps(this.comboBoxEdit_Function.Text, (float)RunTime);
            this.stepList.UnselectAllSteps();

            this.sequence_UserControl.UpdateControls();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
            this.sequence.usingUserSerialization.ReleaseMutex();
            sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
        }

        /// <summary>
        /// Layout is skipped until sequence_Form is set and reports loaded. Resizes that come
        /// before that keep the designer bounds.
        /// </summary>
        private void SamplePlate_Configures_UserControl_SizeChanged(object sender, System.EventArgs e) {
            if (this.sequence_Form == null)
                return;
            if (!this.sequence_Form.loaded)
                return;
            SetLocationRectangle();
        }

        /// <summary>
        /// As with the function combo, a pick or any key validates at once while CausesValidation
        /// is true.
        /// </summary>
        private void comboBoxEdit_Repetitions_SelectedIndexChanged(object sender, System.EventArgs e) {
            if (this.comboBoxEdit_Repetitions.CausesValidation)
                this.comboBoxEdit_Repetitions.DoValidate();
        }

        private void comboBoxEdit_Repetitions_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
            if (this.comboBoxEdit_Repetitions.CausesValidation)
                this.comboBoxEdit_Repetitions.DoValidate();
        }

        /// <summary>
        /// Only takes the three locks; there is no value check here.
        /// </summary>
        private void comboBoxEdit_Repetitions_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            Sequence_Form sequence_Form = (Sequence_Form)this.sequence.LinkedForm;
            sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne();
            this.sequence.usingUserSerialization.WaitOne();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.WaitOne();
        }

        /// <summary>
        /// This releases the locks taken in comboBoxEdit_Repetitions_Validating on every path.
        /// The Multi_Selections phrase changes no step.
        /// </summary>
        private void comboBoxEdit_Repetitions_Validated(object sender, System.EventArgs e) {
            int selectedStepCount = 0;
            bool multiSelectionsFlag_Function = false, multiSelectionsFlag_RunTime = false, multiSelectionsFlag_Repetitions = false;
            Step firstSelectedStep = this.samplePlate.GetFirstSelectedStep(ref selectedStepCount, ref multiSelectionsFlag_Function, ref multiSelectionsFlag_RunTime, ref multiSelectionsFlag_Repetitions);
            if (firstSelectedStep == null || this.comboBoxEdit_Repetitions.Text == mainForm.phraseList["Multi_Selections"]) {
                this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                this.sequence.usingUserSerialization.ReleaseMutex();
                this.sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return;
            }
            // Anything Convert.ToInt32 rejects, "Infinite" included, becomes -1, the infinite
            // value, while "12" becomes 12.
            int repetitions = -1;
            try {
                repetitions = Convert.ToInt32(this.comboBoxEdit_Repetitions.EditValue);
            } catch {
                repetitions = -1;
            }
            this.stepList.ChangeStepRepetitions(repetitions);
            UpdateControls(this.comboBoxEdit_Repetitions);
            this.sequence_UserControl.UpdateControls();
            // Besides the usual refresh, the sample run list and the modification log are reloaded
            // after repetitions change.
            this.sequence_UserControl.sampleRunList_UserControl.DO_Load_gridControl_SampleRunList();
            this.sequence_UserControl.modiLogList_UserControl.DoLoad();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
            this.sequence.usingUserSerialization.ReleaseMutex();
            this.sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
        }

        /// <summary>
        /// Clears the whole selection while holding the three locks, then refreshes the sequence
        /// view before releasing them in reverse order.
        /// </summary>
        private void simpleButton_UnselectAll_Click(object sender, System.EventArgs e) {
            Sequence_Form sequence_Form = (Sequence_Form)this.sequence.LinkedForm;
            sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne();
            this.sequence.usingUserSerialization.WaitOne();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.WaitOne();
            stepList.UnselectAllSteps();
            this.sequence_UserControl.UpdateControls();
            this.sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
            this.sequence.usingUserSerialization.ReleaseMutex();
            sequence_Form.sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
        }
        #endregion

    }
}
