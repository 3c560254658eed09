/*
 * Lets the user edit, on a sequence object, how its time program starts and the period of its
 * start digital output, with a Copy menu holding two default-setting items. The Load handler fills
 * both combo boxes from localized phrases in mainForm.phraseList and enables the period controls
 * only for the two start types that send a ready signal to an external device. Each editor checks
 * typed or chosen text in Validating and writes it back to the sequence in Validated. The sequence
 * and mainForm fields must be assigned before the control loads, because Load and every handler
 * dereference them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraBars;

namespace ChromManager
{
    public class SequenceStartSettings_UserControl : UserControl
    {
        #region "Field"
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarSubItem barSubItem_Copy;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ToSystemDefaultSetting;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_FromSystemDefaultSetting;
        public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_sampleRun_GUI_TimeProgram_StartType;
        public System.Windows.Forms.Label label_sampleRun_GUI_TimeProgram_StartType;
        public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_Start_DO_Period;
        public System.Windows.Forms.Label label_Start_DO_Period;
        public System.Windows.Forms.Label label_Start_DO_Period_Unit;
        /// <summary>
        /// Sequence being edited; its fields are read on load and written by both Validated
        /// handlers.
        /// </summary>
        public Sequence sequence = null;
        /// <summary>
        /// Supplies phraseList, which maps enum names and captions to display text, and UsedFont;
        /// it is used by every handler, so it must be non-null before Load.
        /// </summary>
        public MainForm mainForm = null;
        public Sequence_Form sequence_Form = null;
        /// <summary>
        /// Host panel whose client size On_SizeChanged_DockPanel copies; it must be set before that
        /// handler runs.
        /// </summary>
        public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;
        /// <summary>
        /// Set false by SelectedIndexChanged so the next validation runs even when the combo box
        /// has no focus; Validated sets it back to true.
        /// </summary>
        public bool comboBoxEdit_sampleRun_GUI_TimeProgram_StartType_SelectedIndexChanged_Validated = true;
        public bool comboBoxEdit_Start_DO_Period_SelectedIndexChanged_Validated = true;
        private System.ComponentModel.Container components = null;
        #endregion
        public SequenceStartSettings_UserControl()
        {
            InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region "Component Designer generated code"
        /// <summary>
        /// Bar item Ids run 0 to 2, so MaxItemId is 3, the next free Id; a new item needs the next
        /// Id and a higher MaxItemId.
        /// </summary>
        private void InitializeComponent()
        {
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barSubItem_Copy = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItem_ToSystemDefaultSetting = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_FromSystemDefaultSetting = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_sampleRun_GUI_TimeProgram_StartType = new System.Windows.Forms.Label();
            this.comboBoxEdit_Start_DO_Period = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_Start_DO_Period = new System.Windows.Forms.Label();
            this.label_Start_DO_Period_Unit = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Start_DO_Period.Properties)).BeginInit();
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
            this.barSubItem_Copy,
            this.barButtonItem_ToSystemDefaultSetting,
            this.barButtonItem_FromSystemDefaultSetting});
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
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Copy)});
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Custom 1";
            // 
            // barSubItem_Copy
            // 
            this.barSubItem_Copy.Caption = "Copy";
            this.barSubItem_Copy.Id = 0;
            this.barSubItem_Copy.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ToSystemDefaultSetting),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_FromSystemDefaultSetting)});
            this.barSubItem_Copy.Name = "barSubItem_Copy";
            // 
            // barButtonItem_ToSystemDefaultSetting
            // 
            this.barButtonItem_ToSystemDefaultSetting.Caption = "To System Default Setting";
            this.barButtonItem_ToSystemDefaultSetting.Id = 1;
            this.barButtonItem_ToSystemDefaultSetting.Name = "barButtonItem_ToSystemDefaultSetting";
            // 
            // barButtonItem_FromSystemDefaultSetting
            // 
            this.barButtonItem_FromSystemDefaultSetting.Caption = "From System Default Setting";
            this.barButtonItem_FromSystemDefaultSetting.Id = 2;
            this.barButtonItem_FromSystemDefaultSetting.Name = "barButtonItem_FromSystemDefaultSetting";
            // 
            // comboBoxEdit_sampleRun_GUI_TimeProgram_StartType
            // 
            this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.EditValue = "WaitExternalTriger";
            this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.Location = new System.Drawing.Point(296, 48);
            this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.Name = "comboBoxEdit_sampleRun_GUI_TimeProgram_StartType";
            this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
            this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.Size = new System.Drawing.Size(440, 27);
            this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.TabIndex = 5;
            this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType_Validating);
            this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.Validated += new System.EventHandler(this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType_Validated);
            this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType_KeyUp);
            this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType_SelectedIndexChanged);
            // 
            // label_sampleRun_GUI_TimeProgram_StartType
            // 
            this.label_sampleRun_GUI_TimeProgram_StartType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_sampleRun_GUI_TimeProgram_StartType.Location = new System.Drawing.Point(16, 48);
            this.label_sampleRun_GUI_TimeProgram_StartType.Name = "label_sampleRun_GUI_TimeProgram_StartType";
            this.label_sampleRun_GUI_TimeProgram_StartType.Size = new System.Drawing.Size(272, 23);
            this.label_sampleRun_GUI_TimeProgram_StartType.TabIndex = 4;
            this.label_sampleRun_GUI_TimeProgram_StartType.Text = "Sample_GUI_TimeProgram_StartType";
            this.label_sampleRun_GUI_TimeProgram_StartType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxEdit_Start_DO_Period
            // 
            this.comboBoxEdit_Start_DO_Period.EditValue = "1";
            this.comboBoxEdit_Start_DO_Period.Location = new System.Drawing.Point(496, 88);
            this.comboBoxEdit_Start_DO_Period.Name = "comboBoxEdit_Start_DO_Period";
            this.comboBoxEdit_Start_DO_Period.Properties.AutoComplete = false;
            this.comboBoxEdit_Start_DO_Period.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_Start_DO_Period.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
            this.comboBoxEdit_Start_DO_Period.Size = new System.Drawing.Size(104, 27);
            this.comboBoxEdit_Start_DO_Period.TabIndex = 7;
            this.comboBoxEdit_Start_DO_Period.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_Start_DO_Period_Validating);
            this.comboBoxEdit_Start_DO_Period.Validated += new System.EventHandler(this.comboBoxEdit_Start_DO_Period_Validated);
            this.comboBoxEdit_Start_DO_Period.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_Start_DO_Period_KeyUp);
            this.comboBoxEdit_Start_DO_Period.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_Start_DO_Period_SelectedIndexChanged);
            // 
            // label_Start_DO_Period
            // 
            this.label_Start_DO_Period.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_Start_DO_Period.Location = new System.Drawing.Point(112, 88);
            this.label_Start_DO_Period.Name = "label_Start_DO_Period";
            this.label_Start_DO_Period.Size = new System.Drawing.Size(368, 23);
            this.label_Start_DO_Period.TabIndex = 6;
            this.label_Start_DO_Period.Text = "Start_DO_Period";
            this.label_Start_DO_Period.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_Start_DO_Period_Unit
            // 
            this.label_Start_DO_Period_Unit.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_Start_DO_Period_Unit.Location = new System.Drawing.Point(608, 88);
            this.label_Start_DO_Period_Unit.Name = "label_Start_DO_Period_Unit";
            this.label_Start_DO_Period_Unit.Size = new System.Drawing.Size(80, 23);
            this.label_Start_DO_Period_Unit.TabIndex = 8;
            this.label_Start_DO_Period_Unit.Text = "(Sec)";
            this.label_Start_DO_Period_Unit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SequenceStartSettings_UserControl
            // 
            this.Controls.Add(this.label_Start_DO_Period_Unit);
            this.Controls.Add(this.comboBoxEdit_Start_DO_Period);
            this.Controls.Add(this.label_Start_DO_Period);
            this.Controls.Add(this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType);
            this.Controls.Add(this.label_sampleRun_GUI_TimeProgram_StartType);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "SequenceStartSettings_UserControl";
            this.Size = new System.Drawing.Size(752, 416);
            this.Load += new System.EventHandler(this.SequenceStartSettings_UserControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Start_DO_Period.Properties)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
        #region "Method"
        /// <summary>
        /// Resizes this control to the dock panel's client area.
        /// </summary>
        public void On_SizeChanged_DockPanel(object sender, System.EventArgs e)
        {
            this.Size = new Size(this.dockPanel.ClientSize.Width,this.dockPanel.ClientSize.Height);
        }
        /// <summary>
        /// Guards Load so the combo box items are added only once, even if Load fires again.
        /// </summary>
        public bool loaded = false;
        private void SequenceStartSettings_UserControl_Load(object sender, EventArgs e)
        {
            if (loaded == true) { return; } loaded = true;

            bar1.Appearance.BackColor = System.Drawing.Color.LightGray;
            bar1.Appearance.BackColor2 = System.Drawing.Color.LightGray;

            // Items are the translated enum names, in enum order, so an item's index matches the
            // position of its value in Enum.GetValues.
            string[] str = Enum.GetNames(typeof(Sequence.enum_sampleRun_GUI_TimeProgram_StartType));
            for (int i = 0; i < str.Length; i++)
            {
                this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.Properties.Items.Add(this.mainForm.phraseList[str[i]]);
            }
            this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.Font = this.mainForm.UsedFont;
            // The sequence stores the start type as its enum name; it is translated here so the
            // shown value matches one of the items.
            this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.EditValue = this.mainForm.phraseList[this.sequence.SampleRun_GUI_TimeProgram_StartType];

            // Adds the preset periods "1" to "9"; other numbers can still be typed and are checked
            // by the Validating handler.
            for (int i = 1; i < 10; i ++)
            {
                this.comboBoxEdit_Start_DO_Period.Properties.Items.Add(i.ToString());
            }
            // The last item is the translated Remain name, which stands for a period kept as a
            // name rather than a number of seconds.
            this.comboBoxEdit_Start_DO_Period.Properties.Items.Add(this.mainForm.phraseList[Enum.GetName(typeof(Device.enum_DOType), (int)Device.enum_DOType.Remain)]);
            this.comboBoxEdit_Start_DO_Period.Font = this.mainForm.UsedFont;
            // Remain is stored untranslated in the sequence, so it must be translated to match the
            // item; numbers are shown as stored.
            if (this.sequence.sampleRun_GUI_TimeProgram_Start_DO_Period == Enum.GetName(typeof(Device.enum_DOType), (int)Device.enum_DOType.Remain))
            {
                this.comboBoxEdit_Start_DO_Period.EditValue = this.mainForm.phraseList[Enum.GetName(typeof(Device.enum_DOType), (int)Device.enum_DOType.Remain)];
            }
            else
            {
                this.comboBoxEdit_Start_DO_Period.EditValue = this.sequence.sampleRun_GUI_TimeProgram_Start_DO_Period;
            }
            // The period matters only when a ready signal is sent to the external device, so the
            // controls are enabled just for those two start types; the Validated handler repeats
            // this rule.
            if (this.sequence.sampleRun_GUI_TimeProgram_StartType == Sequence.enum_sampleRun_GUI_TimeProgram_StartType.SendReadySignalToExtrnalDeviceThenWaitExternalDeviceTriger || this.sequence.sampleRun_GUI_TimeProgram_StartType == Sequence.enum_sampleRun_GUI_TimeProgram_StartType.AutoStart_And_SendReadySignalToExtrnalDevice)
            {
                comboBoxEdit_Start_DO_Period.Enabled = true;
                label_Start_DO_Period.Enabled = true;
                label_Start_DO_Period_Unit.Enabled = true;
            }
            else
            {
                comboBoxEdit_Start_DO_Period.Enabled = false;
                label_Start_DO_Period.Enabled = false;
                label_Start_DO_Period_Unit.Enabled = false;
            }
            // Runs last so the labels take the translated text and font after the items are
            // filled.
            UpdatePhrases();
        }
        /// <summary>
        /// Can be called again to reapply the labels' text and font from mainForm.
        /// </summary>
        public void UpdatePhrases()
        {
            this.label_sampleRun_GUI_TimeProgram_StartType.Text = this.mainForm.phraseList["SampleRun Time Program StartType"];
            this.label_sampleRun_GUI_TimeProgram_StartType.Font = this.mainForm.UsedFont;
            this.label_Start_DO_Period.Text = this.mainForm.phraseList["Start_DO_Period"];
            this.label_Start_DO_Period.Font = this.mainForm.UsedFont;
            this.label_Start_DO_Period_Unit.Text = this.mainForm.phraseList["(Sec)"];
            this.label_Start_DO_Period_Unit.Font = this.mainForm.UsedFont;
        }
        #endregion
        #region comboBoxEdit_sampleRun_GUI_TimeProgram_StartType
        /// <summary>
        /// Validates on every key release, so an unsupported typed value is reported at once;
        /// skipped while CausesValidation is false.
        /// </summary>
        private void comboBoxEdit_sampleRun_GUI_TimeProgram_StartType_KeyUp(object sender, KeyEventArgs e)
        {
            if (this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.CausesValidation == false) { return; }
            this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.DoValidate();
        }
        private void comboBoxEdit_sampleRun_GUI_TimeProgram_StartType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.CausesValidation == false) { return; }
            // Clearing the flag makes the Validating and Validated handlers run even if the list
            // was changed without focus.
            this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType_SelectedIndexChanged_Validated = false;
            this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.DoValidate();
        }
        private void comboBoxEdit_sampleRun_GUI_TimeProgram_StartType_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Returns early when no selection change is pending and the editor has no focus, so
            // validations on leaving or on other controls do nothing.
            if (this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType_SelectedIndexChanged_Validated == true && this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.Focused == false) { return; }
            // Text that matches no translated item, such as a partly typed word, is rejected and
            // focus is kept by cancelling.
            if (this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.Properties.Items.Contains(this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.EditValue) == false)
            {
                MessageBox.Show(this.mainForm.phraseList["The SampleRun Time Program StartType is not supported"]);
                e.Cancel = true;
            }
        }
        private void comboBoxEdit_sampleRun_GUI_TimeProgram_StartType_Validated(object sender, EventArgs e)
        {
            if (this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType_SelectedIndexChanged_Validated == true && this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.Focused == false) { return; }
            string[] str = Enum.GetNames(typeof(Sequence.enum_sampleRun_GUI_TimeProgram_StartType));
            Array array = Enum.GetValues(typeof(Sequence.enum_sampleRun_GUI_TimeProgram_StartType));
            // Maps the shown text back to the enum by finding the index whose translation equals
            // it; if several names translate to the same text, the first one wins.
            for (int i = 0; i < str.Length; i++)
            {
                if (this.mainForm.phraseList[str[i]] == (string)this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType.EditValue)
                {
                    // Stored as the untranslated enum name, so the saved value does not depend on
                    // the display language.
                    this.sequence.SampleRun_GUI_TimeProgram_StartType = ((Sequence.enum_sampleRun_GUI_TimeProgram_StartType)array.GetValue(i)).ToString();
                    break;
                }
            }
            // Marks the pending selection change as handled before the period controls are
            // re-enabled or disabled below.
            this.comboBoxEdit_sampleRun_GUI_TimeProgram_StartType_SelectedIndexChanged_Validated = true;
            // Reads the sequence's enum field to choose which controls are enabled; for example
            // AutoStart_And_SendReadySignalToExtrnalDevice enables them.
            if (this.sequence.sampleRun_GUI_TimeProgram_StartType == Sequence.enum_sampleRun_GUI_TimeProgram_StartType.SendReadySignalToExtrnalDeviceThenWaitExternalDeviceTriger || this.sequence.sampleRun_GUI_TimeProgram_StartType == Sequence.enum_sampleRun_GUI_TimeProgram_StartType.AutoStart_And_SendReadySignalToExtrnalDevice)
            {
                comboBoxEdit_Start_DO_Period.Enabled = true;
                label_Start_DO_Period.Enabled = true;
                label_Start_DO_Period_Unit.Enabled = true;
            }
            else
            {
                comboBoxEdit_Start_DO_Period.Enabled = false;
                label_Start_DO_Period.Enabled = false;
                label_Start_DO_Period_Unit.Enabled = false;
            }

        }

        #endregion
        #region comboBoxEdit_Start_DO_Period
        /// <summary>
        /// Same immediate validation as the start type editor, on each key release.
        /// </summary>
        private void comboBoxEdit_Start_DO_Period_KeyUp(object sender, KeyEventArgs e)
        {
            if (this.comboBoxEdit_Start_DO_Period.CausesValidation == false) { return; }
            this.comboBoxEdit_Start_DO_Period.DoValidate();
        }
        private void comboBoxEdit_Start_DO_Period_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.comboBoxEdit_Start_DO_Period.CausesValidation == false) { return; }
            this.comboBoxEdit_Start_DO_Period.DoValidate();
        }
        /// <summary>
        /// Anything other than the translated Remain item must be a whole number from 1 to 86400
        /// seconds.
        /// </summary>
        private void comboBoxEdit_Start_DO_Period_Validating(object sender, CancelEventArgs e)
        {
            if (Convert.ToString(this.comboBoxEdit_Start_DO_Period.EditValue) != this.mainForm.phraseList[Enum.GetName(typeof(Device.enum_DOType), (int)Device.enum_DOType.Remain)])
            {
                bool bool_temp = true;
                // For example "5" passes, "0" and "90000" are out of range, and "abc" throws in
                // Convert.ToInt32 and is caught as invalid; an empty value converts to 0 and
                // fails.
                try { int int_temp = Convert.ToInt32(this.comboBoxEdit_Start_DO_Period.EditValue); if (int_temp < 1 || int_temp > 86400) { bool_temp = false; } }
                catch { bool_temp = false; }
                if (bool_temp == false)
                {
                    MessageBox.Show(this.mainForm.phraseList["The Start_DO_Period is not supported"]);
                    e.Cancel = true;
                }
            }
        }
        /// <summary>
        /// Runs only after Validating accepts the value, so the text here is Remain or a number
        /// from 1 to 86400.
        /// </summary>
        private void comboBoxEdit_Start_DO_Period_Validated(object sender, EventArgs e)
        {
            if (Convert.ToString(this.comboBoxEdit_Start_DO_Period.EditValue) == this.mainForm.phraseList[Enum.GetName(typeof(Device.enum_DOType), (int)Device.enum_DOType.Remain)])
            {
                // The translated Remain text is saved back as the untranslated enum name, matching
                // what the Load handler compares against.
                this.sequence.sampleRun_GUI_TimeProgram_Start_DO_Period = Enum.GetName(typeof(Device.enum_DOType), (int)Device.enum_DOType.Remain);
            }
            else
            {
                this.sequence.sampleRun_GUI_TimeProgram_Start_DO_Period = Convert.ToString(this.comboBoxEdit_Start_DO_Period.EditValue);
            }
            // Marks the sequence as changed after the period is written.
            this.sequence.MemberModified = true;
            this.comboBoxEdit_Start_DO_Period_SelectedIndexChanged_Validated = true;
        }
        #endregion
    }
}
