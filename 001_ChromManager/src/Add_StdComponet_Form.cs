/*
 * Shows a modal dialog that edits one StdComponet. Load fills the controls from that object and
 * from mainForm's phrase list. The radio and baseline-type handlers write each choice straight
 * back onto the same object as the user makes it, not when OK is pressed. OK and Cancel only set
 * DialogResult, so choices already written stay written even after Cancel. The caller must set
 * mainForm before the form loads, and may set stdComponetList and selectedPeakCount to change
 * which options are offered.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ChromManager
{
	/// <summary>
	/// Summary description for Add_StdComponet_Form.
	/// </summary>
	public class Add_StdComponet_Form : System.Windows.Forms.Form
	{
        private DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;
        public DevExpress.XtraEditors.SimpleButton simpleButton_OK;
        private Label label_Name;
        private TextBox textBox_Name;
        private RadioButton radioButton_FixedTimeRange;
        private TextBox textBox_TimeBegin_BalseLine;
        private Label label_TimeBegin_BalseLine;
        private TextBox textBox_TimeEnd_BalseLine;
        private Label label_TimeEnd_BalseLine;
        private TextBox textBox_Time;
        private Label label_Time;
        private GroupBox groupBox1;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_BaseLineType;
        private Label label_BaseLineType;
        private GroupBox groupBox2;
        public CheckBox checkBox_ApplyToAll;
        private RadioButton radioButton_PeakTimeSearch;
        /// <summary>
        /// Must be set before Load runs, because every phrase and font lookup in Load and
        /// UpdatePhrases dereferences it.
        /// </summary>
        public MainForm mainForm = null;
        public StdComponetList stdComponetList = null;
        public StdComponet stdComponet = null;
        /// <summary>
        /// When this is 1 or less, Load hides the apply-to-all box; a caller passing 3 keeps it
        /// visible.
        /// </summary>
        public int selectedPeakCount = 1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="stdComponet">the standard component to edit</param>
		/// 
		public Add_StdComponet_Form(StdComponet stdComponet)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Every handler below writes its changes onto this object.
            this.stdComponet = stdComponet;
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.radioButton_FixedTimeRange = new System.Windows.Forms.RadioButton();
            this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
            this.label_Name = new System.Windows.Forms.Label();
            this.textBox_Name = new System.Windows.Forms.TextBox();
            this.textBox_TimeBegin_BalseLine = new System.Windows.Forms.TextBox();
            this.label_TimeBegin_BalseLine = new System.Windows.Forms.Label();
            this.textBox_TimeEnd_BalseLine = new System.Windows.Forms.TextBox();
            this.label_TimeEnd_BalseLine = new System.Windows.Forms.Label();
            this.textBox_Time = new System.Windows.Forms.TextBox();
            this.label_Time = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBoxEdit_BaseLineType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_BaseLineType = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioButton_PeakTimeSearch = new System.Windows.Forms.RadioButton();
            this.checkBox_ApplyToAll = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_BaseLineType.Properties)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioButton_FixedTimeRange
            // 
            this.radioButton_FixedTimeRange.AutoCheck = false;
            this.radioButton_FixedTimeRange.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.radioButton_FixedTimeRange.Location = new System.Drawing.Point(40, 200);
            this.radioButton_FixedTimeRange.Name = "radioButton_FixedTimeRange";
            this.radioButton_FixedTimeRange.Size = new System.Drawing.Size(312, 20);
            this.radioButton_FixedTimeRange.TabIndex = 14;
            this.radioButton_FixedTimeRange.Text = "Fixed Time Range";
            this.radioButton_FixedTimeRange.Click += new System.EventHandler(this.radioButton_FixedTimeRange_Click);
            // 
            // simpleButton_Cancel
            // 
            this.simpleButton_Cancel.Location = new System.Drawing.Point(256, 432);
            this.simpleButton_Cancel.Name = "simpleButton_Cancel";
            this.simpleButton_Cancel.Size = new System.Drawing.Size(120, 32);
            this.simpleButton_Cancel.TabIndex = 20;
            this.simpleButton_Cancel.Text = "Cancel";
            this.simpleButton_Cancel.Click += new System.EventHandler(this.simpleButton_Cancel_Click);
            // 
            // simpleButton_OK
            // 
            this.simpleButton_OK.Location = new System.Drawing.Point(88, 432);
            this.simpleButton_OK.Name = "simpleButton_OK";
            this.simpleButton_OK.Size = new System.Drawing.Size(112, 32);
            this.simpleButton_OK.TabIndex = 19;
            this.simpleButton_OK.Text = "OK";
            this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
            // 
            // label_Name
            // 
            this.label_Name.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_Name.Location = new System.Drawing.Point(48, 24);
            this.label_Name.Name = "label_Name";
            this.label_Name.Size = new System.Drawing.Size(176, 19);
            this.label_Name.TabIndex = 21;
            this.label_Name.Text = "Name";
            // 
            // textBox_Name
            // 
            this.textBox_Name.Location = new System.Drawing.Point(264, 24);
            this.textBox_Name.Name = "textBox_Name";
            this.textBox_Name.ReadOnly = true;
            this.textBox_Name.Size = new System.Drawing.Size(168, 22);
            this.textBox_Name.TabIndex = 22;
            this.textBox_Name.Text = "Name";
            // 
            // textBox_TimeBegin_BalseLine
            // 
            this.textBox_TimeBegin_BalseLine.Location = new System.Drawing.Point(232, 24);
            this.textBox_TimeBegin_BalseLine.Name = "textBox_TimeBegin_BalseLine";
            this.textBox_TimeBegin_BalseLine.ReadOnly = true;
            this.textBox_TimeBegin_BalseLine.TabIndex = 24;
            this.textBox_TimeBegin_BalseLine.Text = "TimeBegin_BalseLine";
            // 
            // label_TimeBegin_BalseLine
            // 
            this.label_TimeBegin_BalseLine.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_TimeBegin_BalseLine.Location = new System.Drawing.Point(16, 24);
            this.label_TimeBegin_BalseLine.Name = "label_TimeBegin_BalseLine";
            this.label_TimeBegin_BalseLine.Size = new System.Drawing.Size(176, 19);
            this.label_TimeBegin_BalseLine.TabIndex = 23;
            this.label_TimeBegin_BalseLine.Text = "TimeBegin(BalseLine)";
            // 
            // textBox_TimeEnd_BalseLine
            // 
            this.textBox_TimeEnd_BalseLine.Location = new System.Drawing.Point(232, 56);
            this.textBox_TimeEnd_BalseLine.Name = "textBox_TimeEnd_BalseLine";
            this.textBox_TimeEnd_BalseLine.ReadOnly = true;
            this.textBox_TimeEnd_BalseLine.TabIndex = 26;
            this.textBox_TimeEnd_BalseLine.Text = "TimeEnd_BalseLine";
            // 
            // label_TimeEnd_BalseLine
            // 
            this.label_TimeEnd_BalseLine.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_TimeEnd_BalseLine.Location = new System.Drawing.Point(16, 56);
            this.label_TimeEnd_BalseLine.Name = "label_TimeEnd_BalseLine";
            this.label_TimeEnd_BalseLine.Size = new System.Drawing.Size(176, 19);
            this.label_TimeEnd_BalseLine.TabIndex = 25;
            this.label_TimeEnd_BalseLine.Text = "TimeEnd(BalseLine)";
            // 
            // textBox_Time
            // 
            this.textBox_Time.Location = new System.Drawing.Point(232, 24);
            this.textBox_Time.Name = "textBox_Time";
            this.textBox_Time.ReadOnly = true;
            this.textBox_Time.TabIndex = 28;
            this.textBox_Time.Text = "Time";
            // 
            // label_Time
            // 
            this.label_Time.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_Time.Location = new System.Drawing.Point(16, 24);
            this.label_Time.Name = "label_Time";
            this.label_Time.Size = new System.Drawing.Size(176, 19);
            this.label_Time.TabIndex = 27;
            this.label_Time.Text = "Time";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label_TimeBegin_BalseLine);
            this.groupBox1.Controls.Add(this.textBox_TimeEnd_BalseLine);
            this.groupBox1.Controls.Add(this.label_TimeEnd_BalseLine);
            this.groupBox1.Controls.Add(this.textBox_TimeBegin_BalseLine);
            this.groupBox1.Location = new System.Drawing.Point(64, 232);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(368, 96);
            this.groupBox1.TabIndex = 29;
            this.groupBox1.TabStop = false;
            // 
            // comboBoxEdit_BaseLineType
            // 
            this.comboBoxEdit_BaseLineType.EditValue = "BaseLineType";
            this.comboBoxEdit_BaseLineType.Location = new System.Drawing.Point(232, 56);
            this.comboBoxEdit_BaseLineType.Name = "comboBoxEdit_BaseLineType";
            this.comboBoxEdit_BaseLineType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_BaseLineType.Size = new System.Drawing.Size(104, 21);
            this.comboBoxEdit_BaseLineType.TabIndex = 31;
            this.comboBoxEdit_BaseLineType.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_BaseLineType_Validating);
            this.comboBoxEdit_BaseLineType.Validated += new System.EventHandler(this.comboBoxEdit_BaseLineType_Validated);
            this.comboBoxEdit_BaseLineType.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_BaseLineType_KeyUp);
            this.comboBoxEdit_BaseLineType.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_BaseLineType_SelectedIndexChanged);
            // 
            // label_BaseLineType
            // 
            this.label_BaseLineType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_BaseLineType.Location = new System.Drawing.Point(16, 56);
            this.label_BaseLineType.Name = "label_BaseLineType";
            this.label_BaseLineType.Size = new System.Drawing.Size(168, 19);
            this.label_BaseLineType.TabIndex = 30;
            this.label_BaseLineType.Text = "BaseLine Type";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.comboBoxEdit_BaseLineType);
            this.groupBox2.Controls.Add(this.label_BaseLineType);
            this.groupBox2.Controls.Add(this.label_Time);
            this.groupBox2.Controls.Add(this.textBox_Time);
            this.groupBox2.Location = new System.Drawing.Point(64, 96);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(368, 88);
            this.groupBox2.TabIndex = 32;
            this.groupBox2.TabStop = false;
            // 
            // radioButton_PeakTimeSearch
            // 
            this.radioButton_PeakTimeSearch.AutoCheck = false;
            this.radioButton_PeakTimeSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.radioButton_PeakTimeSearch.Location = new System.Drawing.Point(40, 64);
            this.radioButton_PeakTimeSearch.Name = "radioButton_PeakTimeSearch";
            this.radioButton_PeakTimeSearch.Size = new System.Drawing.Size(312, 20);
            this.radioButton_PeakTimeSearch.TabIndex = 33;
            this.radioButton_PeakTimeSearch.Text = "Peak Time Search";
            this.radioButton_PeakTimeSearch.Click += new System.EventHandler(this.radioButton_PeakTimeSearch_Click);
            // 
            // checkBox_ApplyToAll
            // 
            this.checkBox_ApplyToAll.AutoCheck = false;
            this.checkBox_ApplyToAll.Location = new System.Drawing.Point(40, 360);
            this.checkBox_ApplyToAll.Name = "checkBox_ApplyToAll";
            this.checkBox_ApplyToAll.Size = new System.Drawing.Size(384, 24);
            this.checkBox_ApplyToAll.TabIndex = 34;
            this.checkBox_ApplyToAll.Text = "Apply To All";
            this.checkBox_ApplyToAll.Click += new System.EventHandler(this.checkBox_ApplyToAll_Click);
            // 
            // Add_StdComponet_Form
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(464, 502);
            this.ControlBox = false;
            this.Controls.Add(this.checkBox_ApplyToAll);
            this.Controls.Add(this.radioButton_PeakTimeSearch);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.textBox_Name);
            this.Controls.Add(this.label_Name);
            this.Controls.Add(this.simpleButton_Cancel);
            this.Controls.Add(this.simpleButton_OK);
            this.Controls.Add(this.radioButton_FixedTimeRange);
            this.Name = "Add_StdComponet_Form";
            this.Text = "Add_StdComponet_Form";
            this.Load += new System.EventHandler(this.Add_StdComponet_Form_Load);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_BaseLineType.Properties)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        private void Add_StdComponet_Form_Load(object sender, System.EventArgs e)
        {
            this.textBox_Name.Text = stdComponet.Name;
            this.textBox_Time.Text = System.Convert.ToString(stdComponet.Time);

            comboBoxEdit_BaseLineType.Properties.Items.Add(mainForm.phraseList.GetPhrase_enum_BaseLineType(StdComponet.enum_BaseLineType.Baseline));
            comboBoxEdit_BaseLineType.Properties.Items.Add(mainForm.phraseList.GetPhrase_enum_BaseLineType(StdComponet.enum_BaseLineType.Valley));
            // The items must already be added here, so that the Validating check finds the current
            // type's text among them.
            comboBoxEdit_BaseLineType.EditValue = mainForm.phraseList.GetPhrase_enum_BaseLineType(stdComponet.baseLineType);
            // Validation of this box is driven by the explicit DoValidate calls in the KeyUp and
            // SelectedIndexChanged handlers.
            comboBoxEdit_BaseLineType.CausesValidation = false;

            // Both buttons have AutoCheck off, so they are checked from the stored flag here and
            // kept opposite by the click handlers.
            this.radioButton_FixedTimeRange.Checked = stdComponet.FixedTimeRange;
            this.radioButton_PeakTimeSearch.Checked = !(stdComponet.FixedTimeRange);

            this.textBox_TimeBegin_BalseLine.Text = System.Convert.ToString(stdComponet.TimeBegin_BalseLine);
            this.textBox_TimeEnd_BalseLine.Text = System.Convert.ToString(stdComponet.TimeEnd_BalseLine);

            // A begin time of -1 disables the fixed-range button, but the checked state set above
            // stays as it was.
            if (stdComponet.timeBegin_BalseLine == -1)
            {
                this.radioButton_FixedTimeRange.Enabled = false;
            }

            // The box starts unchecked on every load; it can change only through the click
            // handler, since AutoCheck is off.
            checkBox_ApplyToAll.Checked = false;
            if (selectedPeakCount <= 1)
                checkBox_ApplyToAll.Visible = false;

            UpdatePhrases();

            if (stdComponetList != null)
            {
                // For the list with this exact name, peak search is disabled; if the begin time is
                // also -1, neither radio button can be clicked.
                if (stdComponetList.name == "stdComponetList_Unkown")
                {
                    this.radioButton_PeakTimeSearch.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Relabels and refonts every captioned control through mainForm; the title ends in ": "
        /// and nothing is appended to it here.
        /// </summary>
        public void UpdatePhrases()
        {
            this.Text = mainForm.phraseList["Standard Components"];
            this.Text = this.Text + ": ";
            this.Font = mainForm.UsedFont;

            label_Name.Text = mainForm.phraseList["Name"];
            label_Name.Font = mainForm.UsedFont;
            textBox_Name.Font = mainForm.UsedFont;

            radioButton_PeakTimeSearch.Text = mainForm.phraseList["Peak Time Search"];
            radioButton_PeakTimeSearch.Font = mainForm.UsedFont;

            label_Time.Text = mainForm.phraseList["Time"];
            label_Time.Font = mainForm.UsedFont;
            textBox_Time.Font = mainForm.UsedFont;


            label_BaseLineType.Text = mainForm.phraseList["BaseLine Type"];
            label_BaseLineType.Font = mainForm.UsedFont;

            radioButton_FixedTimeRange.Text = mainForm.phraseList["Fixed Time Range"];
            radioButton_FixedTimeRange.Font = mainForm.UsedFont;

            textBox_TimeBegin_BalseLine.Font = mainForm.UsedFont;

            label_TimeBegin_BalseLine.Text = mainForm.phraseList["TimeBegin(BaseLine)"];
            label_TimeBegin_BalseLine.Font = mainForm.UsedFont;

            label_TimeEnd_BalseLine.Text = mainForm.phraseList["TimeEnd(BaseLine)"];
            textBox_TimeEnd_BalseLine.Font = mainForm.UsedFont;
            label_TimeEnd_BalseLine.Font = mainForm.UsedFont;

            checkBox_ApplyToAll.Text = mainForm.phraseList["Apply to all selected"];
            checkBox_ApplyToAll.Font = mainForm.UsedFont;
        }

        /// <summary>
        /// AutoCheck is off, so this handler sets FixedTimeRange on stdComponet directly and then
        /// sets both buttons from it to keep them opposite.
        /// </summary>
        private void radioButton_PeakTimeSearch_Click(object sender, System.EventArgs e)
        {
            stdComponet.FixedTimeRange = false;
            this.radioButton_FixedTimeRange.Checked = stdComponet.FixedTimeRange;
            this.radioButton_PeakTimeSearch.Checked = !(stdComponet.FixedTimeRange);
        }

        private void radioButton_FixedTimeRange_Click(object sender, System.EventArgs e)
        {
            stdComponet.FixedTimeRange = true;
            this.radioButton_FixedTimeRange.Checked = stdComponet.FixedTimeRange;
            this.radioButton_PeakTimeSearch.Checked = !(stdComponet.FixedTimeRange);
        }

        private void simpleButton_OK_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult closes the modal form; nothing is copied back here because the
            // handlers have already written their changes.
            this.DialogResult = DialogResult.OK;

        }

        private void simpleButton_Cancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        // While a key other than Enter is released, a text that is not (yet) a baseline type is
        // refused without a message; a typed baseline type is taken at once, as a picked one.
        bool validatingOnKeyUp = false;
        private void comboBoxEdit_BaseLineType_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Releasing Enter leaves the flag false, so an invalid text then raises the message
            // box.
            validatingOnKeyUp = e.KeyCode != Keys.Enter;
            comboBoxEdit_BaseLineType.DoValidate();
            // Reset so that validation started by SelectedIndexChanged shows the message again.
            validatingOnKeyUp = false;
        }

        private void comboBoxEdit_BaseLineType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            comboBoxEdit_BaseLineType.DoValidate();
        }

        private void comboBoxEdit_BaseLineType_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Compares the shown text with the phrase strings that Load added; typing "Val"
            // part-way through a word fails here and is refused.
            if (!comboBoxEdit_BaseLineType.Properties.Items.Contains(System.Convert.ToString(comboBoxEdit_BaseLineType.EditValue)))
            {
                // The message is shown only when validation was not started by a non-Enter key
                // release.
                if (!validatingOnKeyUp)
                    System.Windows.Forms.MessageBox.Show(mainForm.phraseList["The BaseLine Type does not exist, use available one instead"]);
                // Cancelling keeps Validated from firing, so the stored type is left unchanged.
                e.Cancel = true;
                return;
            }
        }

        private void comboBoxEdit_BaseLineType_Validated(object sender, System.EventArgs e)
        {
            // Maps the phrase text back to the enum value; Validating has already ensured the text
            // is one of the two phrases.
            string str = Convert.ToString(comboBoxEdit_BaseLineType.EditValue);
            if (str == mainForm.phraseList.GetPhrase_enum_BaseLineType(StdComponet.enum_BaseLineType.Baseline))
            {
                stdComponet.baseLineType = StdComponet.enum_BaseLineType.Baseline;
            }
            else if (str == mainForm.phraseList.GetPhrase_enum_BaseLineType(StdComponet.enum_BaseLineType.Valley))
            {
                stdComponet.baseLineType = StdComponet.enum_BaseLineType.Valley;
            }
        }

        private void checkBox_ApplyToAll_Click(object sender, System.EventArgs e)
        {
            // Because AutoCheck is off, the click must flip Checked by hand, or the box would
            // never change.
            checkBox_ApplyToAll.Checked = !checkBox_ApplyToAll.Checked;
        }
	}
}
