/*
 * Lets the user view and edit a sequence's calculation flags and the begin and end of its display
 * range while running. The owner assigns sequence, mainForm and, if resizing is wired, dockPanel
 * before the control loads. Load copies the sequence's flags into the check boxes, fills the two
 * range lists and shows the stored range, then UpdatePhrases applies translated captions and the
 * shared font. The check boxes have AutoCheck off, so they change only when a Click handler flips
 * the sequence flag and copies it back. Each range box is checked as a number on key release, list
 * choice or focus loss, and only a value that converts is written to the sequence as a float.
 */
namespace ChromManager
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for SequenceCalcAndView_UserControl.
	/// </summary>
	public class SequenceCalcAndView_UserControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox groupBox_displayRangeWhileRunning;
		private System.Windows.Forms.CheckBox checkBox_autoDisplayRangeWhileRunning;
		private System.Windows.Forms.CheckBox checkBox_autoUnknownCalculationWhileStandardChanged;
		public System.Windows.Forms.Label label1;
		public System.Windows.Forms.Label label2;
		public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_displayedEnd;
		public System.Windows.Forms.Label label_displayedEnd;
		public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_displayedBegin;
		public System.Windows.Forms.Label label_displayedBegin;
		private System.Windows.Forms.CheckBox checkBox_calculationOnlyForUnknownsSamplesAfterAdditionalStandard;

		/// <summary>
		/// Read on load and written by the click and validation handlers; it must be set before the
		/// control loads.
		/// </summary>
		public Sequence sequence = null;
		/// <summary>
		/// Supplies the phrase list and font used by UpdatePhrases.
		/// </summary>
		public MainForm  mainForm = null;
		public Sequence_Form sequence_Form = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Makes Load run its setup once, so the range lists are not filled a second time with
		/// duplicate items.
		/// </summary>
		public bool loaded = false;












		public SequenceCalcAndView_UserControl()
		{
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox_displayRangeWhileRunning = new System.Windows.Forms.GroupBox();
			this.comboBoxEdit_displayedEnd = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label2 = new System.Windows.Forms.Label();
			this.label_displayedEnd = new System.Windows.Forms.Label();
			this.label_displayedBegin = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.comboBoxEdit_displayedBegin = new DevExpress.XtraEditors.ComboBoxEdit();
			this.checkBox_autoDisplayRangeWhileRunning = new System.Windows.Forms.CheckBox();
			this.checkBox_autoUnknownCalculationWhileStandardChanged = new System.Windows.Forms.CheckBox();
			this.checkBox_calculationOnlyForUnknownsSamplesAfterAdditionalStandard = new System.Windows.Forms.CheckBox();
			this.groupBox_displayRangeWhileRunning.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_displayedEnd.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_displayedBegin.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox_displayRangeWhileRunning
			// 
			this.groupBox_displayRangeWhileRunning.Controls.Add(this.comboBoxEdit_displayedEnd);
			this.groupBox_displayRangeWhileRunning.Controls.Add(this.label2);
			this.groupBox_displayRangeWhileRunning.Controls.Add(this.label_displayedEnd);
			this.groupBox_displayRangeWhileRunning.Controls.Add(this.label_displayedBegin);
			this.groupBox_displayRangeWhileRunning.Controls.Add(this.label1);
			this.groupBox_displayRangeWhileRunning.Controls.Add(this.comboBoxEdit_displayedBegin);
			this.groupBox_displayRangeWhileRunning.Location = new System.Drawing.Point(24, 104);
			this.groupBox_displayRangeWhileRunning.Name = "groupBox_displayRangeWhileRunning";
			this.groupBox_displayRangeWhileRunning.Size = new System.Drawing.Size(520, 120);
			this.groupBox_displayRangeWhileRunning.TabIndex = 18;
			this.groupBox_displayRangeWhileRunning.TabStop = false;
			this.groupBox_displayRangeWhileRunning.Text = "DisplayRange while Running";
			// 
			// comboBoxEdit_displayedEnd
			// 
			this.comboBoxEdit_displayedEnd.EditValue = "1";
			this.comboBoxEdit_displayedEnd.Location = new System.Drawing.Point(248, 72);
			this.comboBoxEdit_displayedEnd.Name = "comboBoxEdit_displayedEnd";
			this.comboBoxEdit_displayedEnd.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																																											new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_displayedEnd.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
			this.comboBoxEdit_displayedEnd.Size = new System.Drawing.Size(104, 27);
			this.comboBoxEdit_displayedEnd.TabIndex = 20;
			this.comboBoxEdit_displayedEnd.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_displayedEnd_Validating);
			this.comboBoxEdit_displayedEnd.Validated += new System.EventHandler(this.comboBoxEdit_displayedEnd_Validated);
			this.comboBoxEdit_displayedEnd.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_displayedEnd_KeyUp);
			this.comboBoxEdit_displayedEnd.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_displayedEnd_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.label2.Location = new System.Drawing.Point(368, 72);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 23);
			this.label2.TabIndex = 21;
			this.label2.Text = "(mV)";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label_displayedEnd
			// 
			this.label_displayedEnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.label_displayedEnd.Location = new System.Drawing.Point(56, 72);
			this.label_displayedEnd.Name = "label_displayedEnd";
			this.label_displayedEnd.Size = new System.Drawing.Size(168, 23);
			this.label_displayedEnd.TabIndex = 19;
			this.label_displayedEnd.Text = "Displayed End";
			this.label_displayedEnd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label_displayedBegin
			// 
			this.label_displayedBegin.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.label_displayedBegin.Location = new System.Drawing.Point(56, 32);
			this.label_displayedBegin.Name = "label_displayedBegin";
			this.label_displayedBegin.Size = new System.Drawing.Size(168, 23);
			this.label_displayedBegin.TabIndex = 22;
			this.label_displayedBegin.Text = "Displayed Begin";
			this.label_displayedBegin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.label1.Location = new System.Drawing.Point(368, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 23);
			this.label1.TabIndex = 24;
			this.label1.Text = "(mV)";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxEdit_displayedBegin
			// 
			this.comboBoxEdit_displayedBegin.EditValue = "1";
			this.comboBoxEdit_displayedBegin.Location = new System.Drawing.Point(248, 32);
			this.comboBoxEdit_displayedBegin.Name = "comboBoxEdit_displayedBegin";
			this.comboBoxEdit_displayedBegin.Properties.AutoComplete = false;
			this.comboBoxEdit_displayedBegin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																																												new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_displayedBegin.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
			this.comboBoxEdit_displayedBegin.Size = new System.Drawing.Size(104, 27);
			this.comboBoxEdit_displayedBegin.TabIndex = 23;
			this.comboBoxEdit_displayedBegin.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_displayedBegin_Validating);
			this.comboBoxEdit_displayedBegin.Validated += new System.EventHandler(this.comboBoxEdit_displayedBegin_Validated);
			this.comboBoxEdit_displayedBegin.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_displayedBegin_KeyUp);
			this.comboBoxEdit_displayedBegin.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_displayedBegin_SelectedIndexChanged);
			// 
			// checkBox_autoDisplayRangeWhileRunning
			// 
			this.checkBox_autoDisplayRangeWhileRunning.AutoCheck = false;
			this.checkBox_autoDisplayRangeWhileRunning.Location = new System.Drawing.Point(24, 232);
			this.checkBox_autoDisplayRangeWhileRunning.Name = "checkBox_autoDisplayRangeWhileRunning";
			this.checkBox_autoDisplayRangeWhileRunning.Size = new System.Drawing.Size(776, 24);
			this.checkBox_autoDisplayRangeWhileRunning.TabIndex = 15;
			this.checkBox_autoDisplayRangeWhileRunning.Text = "Auto DisplayRange while Running";
			this.checkBox_autoDisplayRangeWhileRunning.Click += new System.EventHandler(this.checkBox_autoDisplayRangeWhileRunning_Click);
			// 
			// checkBox_autoUnknownCalculationWhileStandardChanged
			// 
			this.checkBox_autoUnknownCalculationWhileStandardChanged.AutoCheck = false;
			this.checkBox_autoUnknownCalculationWhileStandardChanged.Location = new System.Drawing.Point(24, 72);
			this.checkBox_autoUnknownCalculationWhileStandardChanged.Name = "checkBox_autoUnknownCalculationWhileStandardChanged";
			this.checkBox_autoUnknownCalculationWhileStandardChanged.Size = new System.Drawing.Size(792, 24);
			this.checkBox_autoUnknownCalculationWhileStandardChanged.TabIndex = 17;
			this.checkBox_autoUnknownCalculationWhileStandardChanged.Text = "Auto Unknown calculation while Standard changed";
			this.checkBox_autoUnknownCalculationWhileStandardChanged.Visible = false;
			this.checkBox_autoUnknownCalculationWhileStandardChanged.Click += new System.EventHandler(this.checkBox_autoUnknownCalculationWhileStandardChanged_Click);
			// 
			// checkBox_calculationOnlyForUnknownsSamplesAfterAdditionalStandard
			// 
			this.checkBox_calculationOnlyForUnknownsSamplesAfterAdditionalStandard.AutoCheck = false;
			this.checkBox_calculationOnlyForUnknownsSamplesAfterAdditionalStandard.Location = new System.Drawing.Point(24, 24);
			this.checkBox_calculationOnlyForUnknownsSamplesAfterAdditionalStandard.Name = "checkBox_calculationOnlyForUnknownsSamplesAfterAdditionalStandard";
			this.checkBox_calculationOnlyForUnknownsSamplesAfterAdditionalStandard.Size = new System.Drawing.Size(792, 24);
			this.checkBox_calculationOnlyForUnknownsSamplesAfterAdditionalStandard.TabIndex = 19;
			this.checkBox_calculationOnlyForUnknownsSamplesAfterAdditionalStandard.Text = "Calculation Only For Unknowns Samples After Additional Standard";
			this.checkBox_calculationOnlyForUnknownsSamplesAfterAdditionalStandard.Visible = false;
			this.checkBox_calculationOnlyForUnknownsSamplesAfterAdditionalStandard.Click += new System.EventHandler(this.checkBox_calculationOnlyForUnknownsSamplesAfterAdditionalStandard_Click);
			// 
			// SequenceCalcAndView_UserControl
			// 
			this.Controls.Add(this.checkBox_calculationOnlyForUnknownsSamplesAfterAdditionalStandard);
			this.Controls.Add(this.groupBox_displayRangeWhileRunning);
			this.Controls.Add(this.checkBox_autoUnknownCalculationWhileStandardChanged);
			this.Controls.Add(this.checkBox_autoDisplayRangeWhileRunning);
			this.Name = "SequenceCalcAndView_UserControl";
			this.Size = new System.Drawing.Size(824, 296);
			this.Load += new System.EventHandler(this.SequenceCalcAndView_UserControl_Load);
			this.groupBox_displayRangeWhileRunning.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_displayedEnd.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_displayedBegin.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public void On_SizeChanged_DockPanel(object sender,EventArgs e)
		{
			// Matches the docking panel's client area; dockPanel must be set before this handler
			// fires.
			this.Size = new System.Drawing.Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
		}

		private void SequenceCalcAndView_UserControl_Load(object sender, System.EventArgs e)
		{
			if (loaded) return;
			loaded = true;

			this.checkBox_autoUnknownCalculationWhileStandardChanged.Checked = sequence.autoUnknownCalculationWhileStandardChanged;

			this.checkBox_calculationOnlyForUnknownsSamplesAfterAdditionalStandard.Checked = sequence.calculationOnlyForUnknownsSamplesAfterAdditionalStandard;

			this.checkBox_autoDisplayRangeWhileRunning.Checked = sequence.autoDisplayRangeWhileRunning;


			// Begin choices run from -200 to 0 in steps of 10 (i = -20 gives "-200", i = 0 gives
			// "0"), 21 items; end choices below run from 10 to 990, 99 items.
			for(int i=-20;i<1;++i)
				this.comboBoxEdit_displayedBegin.Properties.Items.Add((i*10).ToString());
			this.comboBoxEdit_displayedBegin.EditValue = sequence.displayRangeWhileRunning.FloatValue_1;

			for(int i=1;i<100;++i)
				this.comboBoxEdit_displayedEnd.Properties.Items.Add((i*10).ToString());
			this.comboBoxEdit_displayedEnd.EditValue = sequence.displayRangeWhileRunning.FloatValue_2;



			// Swaps the designer's English captions for phraseList entries.
			UpdatePhrases();
		}

		public void UpdatePhrases()
		{
			// Each lookup is keyed by the English caption; the two "(mV)" labels are left as
			// designed.
			this.checkBox_autoUnknownCalculationWhileStandardChanged.Text = mainForm.phraseList["Auto Unknown calculation while Standard changed"];
			this.checkBox_autoUnknownCalculationWhileStandardChanged.Font = mainForm.UsedFont;


			this.checkBox_calculationOnlyForUnknownsSamplesAfterAdditionalStandard.Text = mainForm.phraseList["Calculation Only For Unknowns Samples After Additional Standard"];
			this.checkBox_calculationOnlyForUnknownsSamplesAfterAdditionalStandard.Font = mainForm.UsedFont;

			this.groupBox_displayRangeWhileRunning.Text = mainForm.phraseList["DisplayRange while Running"];
			this.groupBox_displayRangeWhileRunning.Font = mainForm.UsedFont;		

			this.checkBox_autoDisplayRangeWhileRunning.Text = mainForm.phraseList["Auto DisplayRange while Running"];
			this.checkBox_autoDisplayRangeWhileRunning.Font = mainForm.UsedFont;

			this.label_displayedBegin.Text = mainForm.phraseList["Displayed Begin"];
			this.label_displayedBegin.Font = mainForm.UsedFont;

			this.label_displayedEnd.Text = mainForm.phraseList["Displayed End"];
			this.label_displayedEnd.Font = mainForm.UsedFont;
		}



		private void checkBox_autoUnknownCalculationWhileStandardChanged_Click(object sender, System.EventArgs e)
		{
		}

		private void checkBox_calculationOnlyForUnknownsSamplesAfterAdditionalStandard_Click(object sender, System.EventArgs e)
		{
			// The flag is flipped through the property setter and the box is then set from the
			// sequence, so both stay in step.
			sequence.CalculationOnlyForUnknownsSamplesAfterAdditionalStandard =!sequence.calculationOnlyForUnknownsSamplesAfterAdditionalStandard;

			this.checkBox_calculationOnlyForUnknownsSamplesAfterAdditionalStandard.Checked = sequence.CalculationOnlyForUnknownsSamplesAfterAdditionalStandard;
		}

		private void checkBox_autoDisplayRangeWhileRunning_Click(object sender, System.EventArgs e)
		{
			sequence.AutoDisplayRangeWhileRunning =!sequence.autoDisplayRangeWhileRunning;

			this.checkBox_autoDisplayRangeWhileRunning.Checked = sequence.autoDisplayRangeWhileRunning;

			UpdatePhrases();
		}

		// While a key other than Enter is released, a half-typed value such as "-" is refused without
		// a message; a number is taken at once. Enter and leaving the box show the message.
		bool validatingOnKeyUp = false;
		private void comboBoxEdit_displayedBegin_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			validatingOnKeyUp = e.KeyCode != Keys.Enter;
			this.comboBoxEdit_displayedBegin.DoValidate();													
			// Reset so that later validation from focus loss or a list choice shows the message
			// again.
			validatingOnKeyUp = false;
		}

		private void comboBoxEdit_displayedBegin_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Picking a list item validates at once, so the value reaches the sequence without
			// leaving the box.
			this.comboBoxEdit_displayedBegin.DoValidate();
		}

		private void comboBoxEdit_displayedBegin_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// Only tests that the value converts and discards the result; text such as "-" or
				// "abc" throws a FormatException.
				System.Convert.ToDouble(this.comboBoxEdit_displayedBegin.EditValue);
			}
			catch(Exception ex)
			{
				if(!validatingOnKeyUp) MessageBox.Show(ex.Message);
				// Cancelling skips Validated, so the sequence keeps its previous begin value:
				// typing "-5" fails silently at "-" and stores -5 once the "5" key is released.
				e.Cancel = true;
			}
		}

		private void comboBoxEdit_displayedBegin_Validated(object sender, System.EventArgs e)
		{
			// Converted again and narrowed to float, so "-150" stores -150f.
			sequence.displayRangeWhileRunning.FloatValue_1 = (float)System.Convert.ToDouble(this.comboBoxEdit_displayedBegin.EditValue);
		}

		private void comboBoxEdit_displayedEnd_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Validates on every key release, Enter included; with no flag here, a message appears
			// whenever the text does not convert.
			this.comboBoxEdit_displayedEnd.DoValidate();	
		}

		private void comboBoxEdit_displayedEnd_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.comboBoxEdit_displayedEnd.DoValidate();
		}

		private void comboBoxEdit_displayedEnd_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				System.Convert.ToDouble(this.comboBoxEdit_displayedEnd.EditValue);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
				// As with the begin box, the sequence keeps its previous end value.
				e.Cancel = true;
			}
		}

		private void comboBoxEdit_displayedEnd_Validated(object sender, System.EventArgs e)
		{
			sequence.displayRangeWhileRunning.FloatValue_2 = (float)System.Convert.ToDouble(this.comboBoxEdit_displayedEnd.EditValue);
		}
	}
}
