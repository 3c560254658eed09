/*
 * Lets the user edit four acquisition settings held as floats in the first four entries of a
 * device's samplingRateList. The constructor copies those entries into int fields, and Load fills
 * each combo box with its allowed values and shows the current one. Every combo re-validates on
 * key-up and on selection change. Validating rejects any value not in the item list, and Validated
 * stores an accepted value back into its field. Clicking OK writes the four fields back to the
 * list and sets the dialog result.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace ChromManager
{
	public class AD_DA_AdvanceSettingForm_MP9403 : System.Windows.Forms.Form
	{
		private DevExpress.XtraEditors.SimpleButton simpleButton_Ok;
		private System.Windows.Forms.Label label_SamplingRate;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_SamplingRate;
		private System.Windows.Forms.Label label_Sensitivity;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_Sensitivity;
		private System.Windows.Forms.Label label_ScansAveraged;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_ScansAveraged;
		private System.Windows.Forms.Label label_BoxcarWidth;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_BoxcarWidth;
		public MainForm mainForm = null;
		public Used_Device used_Device = null;

		/// <summary>
		/// Working copies of the four settings; the constructor replaces the -1 values, and the
		/// device list is only written back when OK is clicked.
		/// </summary>
		public int sensitivity = -1; 
		public int samplingRate = -1;
		public int scansAveraged = -1;
		public int boxcarWidth = -1;
		private System.ComponentModel.Container components = null;

		public AD_DA_AdvanceSettingForm_MP9403(Used_Device used_Device, MainForm mainForm)
		{
			InitializeComponent();
			this.used_Device = used_Device;
			this.mainForm = mainForm;

			// Index order is fixed: 0 sensitivity, 1 sampling rate, 2 scans averaged, 3 boxcar
			// width, matching the write-back in the OK handler. The list needs at least four
			// entries, and the cast truncates, so 2.7 becomes 2.
			sensitivity = (int)used_Device.samplingRateList[0].floatValue;
			samplingRate = (int)used_Device.samplingRateList[1].floatValue;
			scansAveraged = (int)used_Device.samplingRateList[2].floatValue;
			boxcarWidth = (int)used_Device.samplingRateList[3].floatValue;

			// Load later overwrites this title using the "Advanced Settings" phrase key.
			this.Text = mainForm.phraseList["AdvanceSetting"];
		}

	

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.simpleButton_Ok = new DevExpress.XtraEditors.SimpleButton();
			this.label_SamplingRate = new System.Windows.Forms.Label();
			this.comboBoxEdit_SamplingRate = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_Sensitivity = new System.Windows.Forms.Label();
			this.comboBoxEdit_Sensitivity = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_ScansAveraged = new System.Windows.Forms.Label();
			this.comboBoxEdit_ScansAveraged = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_BoxcarWidth = new System.Windows.Forms.Label();
			this.comboBoxEdit_BoxcarWidth = new DevExpress.XtraEditors.ComboBoxEdit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_SamplingRate.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Sensitivity.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ScansAveraged.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_BoxcarWidth.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// simpleButton_Ok
			// 
			this.simpleButton_Ok.Location = new System.Drawing.Point(152, 192);
			this.simpleButton_Ok.Name = "simpleButton_Ok";
			this.simpleButton_Ok.Size = new System.Drawing.Size(100, 24);
			this.simpleButton_Ok.TabIndex = 13;
			this.simpleButton_Ok.Text = "OK";
			this.simpleButton_Ok.Click += new System.EventHandler(this.simpleButton_Ok_Click);
			// 
			// label_SamplingRate
			// 
			this.label_SamplingRate.Location = new System.Drawing.Point(72, 16);
			this.label_SamplingRate.Name = "label_SamplingRate";
			this.label_SamplingRate.Size = new System.Drawing.Size(192, 23);
			this.label_SamplingRate.TabIndex = 15;
			this.label_SamplingRate.Text = "Sampling Rate";
			// 
			// comboBoxEdit_SamplingRate
			// 
			this.comboBoxEdit_SamplingRate.EditValue = "1";
			this.comboBoxEdit_SamplingRate.Location = new System.Drawing.Point(288, 16);
			this.comboBoxEdit_SamplingRate.Name = "comboBoxEdit_SamplingRate";
			this.comboBoxEdit_SamplingRate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																															   new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_SamplingRate.Size = new System.Drawing.Size(64, 21);
			this.comboBoxEdit_SamplingRate.TabIndex = 14;
			this.comboBoxEdit_SamplingRate.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_SamplingRate_Validating);
			this.comboBoxEdit_SamplingRate.Validated += new System.EventHandler(this.comboBoxEdit_SamplingRate_Validated);
			this.comboBoxEdit_SamplingRate.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_SamplingRate_SelectedValueChanged);
			this.comboBoxEdit_SamplingRate.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_SamplingRate_KeyUp);
			// 
			// label_Sensitivity
			// 
			this.label_Sensitivity.Location = new System.Drawing.Point(72, 64);
			this.label_Sensitivity.Name = "label_Sensitivity";
			this.label_Sensitivity.Size = new System.Drawing.Size(192, 23);
			this.label_Sensitivity.TabIndex = 17;
			this.label_Sensitivity.Text = "Sensitivity";
			// 
			// comboBoxEdit_Sensitivity
			// 
			this.comboBoxEdit_Sensitivity.EditValue = "High";
			this.comboBoxEdit_Sensitivity.Location = new System.Drawing.Point(288, 64);
			this.comboBoxEdit_Sensitivity.Name = "comboBoxEdit_Sensitivity";
			this.comboBoxEdit_Sensitivity.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																														 new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_Sensitivity.Size = new System.Drawing.Size(64, 21);
			this.comboBoxEdit_Sensitivity.TabIndex = 16;
			this.comboBoxEdit_Sensitivity.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_Sensitivity_Validating);
			this.comboBoxEdit_Sensitivity.Validated += new System.EventHandler(this.comboBoxEdit_Sensitivity_Validated);
			this.comboBoxEdit_Sensitivity.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_Sensitivity_SelectedValueChanged);
			this.comboBoxEdit_Sensitivity.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_Sensitivity_KeyUp);
			// 
			// label_ScansAveraged
			// 
			this.label_ScansAveraged.Location = new System.Drawing.Point(72, 104);
			this.label_ScansAveraged.Name = "label_ScansAveraged";
			this.label_ScansAveraged.Size = new System.Drawing.Size(192, 23);
			this.label_ScansAveraged.TabIndex = 19;
			this.label_ScansAveraged.Text = "Scans Averaged";
			// 
			// comboBoxEdit_ScansAveraged
			// 
			this.comboBoxEdit_ScansAveraged.EditValue = "1";
			this.comboBoxEdit_ScansAveraged.Location = new System.Drawing.Point(288, 104);
			this.comboBoxEdit_ScansAveraged.Name = "comboBoxEdit_ScansAveraged";
			this.comboBoxEdit_ScansAveraged.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																															   new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_ScansAveraged.Size = new System.Drawing.Size(64, 21);
			this.comboBoxEdit_ScansAveraged.TabIndex = 18;
			this.comboBoxEdit_ScansAveraged.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_ScansAveraged_Validating);
			this.comboBoxEdit_ScansAveraged.Validated += new System.EventHandler(this.comboBoxEdit_ScansAveraged_Validated);
			this.comboBoxEdit_ScansAveraged.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_ScansAveraged_SelectedValueChanged);
			this.comboBoxEdit_ScansAveraged.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_ScansAveraged_KeyUp);
			// 
			// label_BoxcarWidth
			// 
			this.label_BoxcarWidth.Location = new System.Drawing.Point(72, 144);
			this.label_BoxcarWidth.Name = "label_BoxcarWidth";
			this.label_BoxcarWidth.Size = new System.Drawing.Size(192, 23);
			this.label_BoxcarWidth.TabIndex = 21;
			this.label_BoxcarWidth.Text = "Boxcar Width";
			// 
			// comboBoxEdit_BoxcarWidth
			// 
			this.comboBoxEdit_BoxcarWidth.EditValue = "1";
			this.comboBoxEdit_BoxcarWidth.Location = new System.Drawing.Point(288, 144);
			this.comboBoxEdit_BoxcarWidth.Name = "comboBoxEdit_BoxcarWidth";
			this.comboBoxEdit_BoxcarWidth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																															new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_BoxcarWidth.Size = new System.Drawing.Size(64, 21);
			this.comboBoxEdit_BoxcarWidth.TabIndex = 20;
			this.comboBoxEdit_BoxcarWidth.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_BoxcarWidth_Validating);
			this.comboBoxEdit_BoxcarWidth.Validated += new System.EventHandler(this.comboBoxEdit_BoxcarWidth_Validated);
			this.comboBoxEdit_BoxcarWidth.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_BoxcarWidth_SelectedValueChanged);
			this.comboBoxEdit_BoxcarWidth.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_BoxcarWidth_KeyUp);
			// 
			// AD_DA_AdvanceSettingForm_MP9403
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(400, 246);
			this.ControlBox = false;
			this.Controls.Add(this.label_BoxcarWidth);
			this.Controls.Add(this.comboBoxEdit_BoxcarWidth);
			this.Controls.Add(this.label_ScansAveraged);
			this.Controls.Add(this.comboBoxEdit_ScansAveraged);
			this.Controls.Add(this.label_Sensitivity);
			this.Controls.Add(this.comboBoxEdit_Sensitivity);
			this.Controls.Add(this.label_SamplingRate);
			this.Controls.Add(this.comboBoxEdit_SamplingRate);
			this.Controls.Add(this.simpleButton_Ok);
			this.Name = "AD_DA_AdvanceSettingForm_MP9403";
			this.Text = "AD_DA_AdvanceSettingForm_MP9403";
			this.Load += new System.EventHandler(this.AD_DA_AdvanceSettingForm_MP9403_Load);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_SamplingRate.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Sensitivity.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ScansAveraged.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_BoxcarWidth.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void AD_DA_AdvanceSettingForm_MP9403_Load(object sender, System.EventArgs e)
		{
			//sampling rate
			for(int i=1;i<20+1;i++)
			{
				// Items are boxed ints 1 to 20, and EditValue is then set to an int, so a stored
				// rate in that range matches an item.
				comboBoxEdit_SamplingRate.Properties.Items.Add(i);
			}
			comboBoxEdit_SamplingRate.EditValue=samplingRate;

			//Sensitivity
			comboBoxEdit_Sensitivity.Properties.Items.Add("High");
			comboBoxEdit_Sensitivity.Properties.Items.Add("Low");
			// Only 1 shows "High"; any other stored value shows "Low", and the Validated handler
			// maps "High" back to 1 and everything else to 0.
			if(sensitivity==1)
				comboBoxEdit_Sensitivity.EditValue="High";
			else
				comboBoxEdit_Sensitivity.EditValue="Low";

			// Scans averaged offers 1 through 50.
			for(int i =1;i<50+1;i++)
			{
				comboBoxEdit_ScansAveraged.Properties.Items.Add(i);
			}
			comboBoxEdit_ScansAveraged.EditValue=scansAveraged;
			
			// Boxcar width offers only odd values, 1, 3, ... 49, which is 25 items, so a stored
			// even width is not in the list.
			for(int i =1;i<50+1;i=i+2)
			{
				comboBoxEdit_BoxcarWidth.Properties.Items.Add(i);
			}
			comboBoxEdit_BoxcarWidth.EditValue=boxcarWidth;

			// Labels are relabelled through the main form's phrase table and font after the
			// designer defaults.
			this.Text = mainForm.phraseList["Advanced Settings"];
			label_SamplingRate.Text = mainForm.phraseList["Sampling Rate"];
			label_SamplingRate.Font=mainForm.UsedFont;
			label_Sensitivity.Text = mainForm.phraseList["Sensitivity"];
			label_Sensitivity.Font=mainForm.UsedFont;	
			label_ScansAveraged.Text = mainForm.phraseList["Scans Averaged"];
			label_ScansAveraged.Font=mainForm.UsedFont;
			label_BoxcarWidth.Text = mainForm.phraseList["Boxcar Width"];
			label_BoxcarWidth.Font=mainForm.UsedFont;
		
		}

		private void comboBoxEdit_SamplingRate_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// DoValidate runs the Validating and Validated handlers at once, rather than only when
			// focus leaves the editor.
			comboBoxEdit_SamplingRate.DoValidate();
		}

		private void comboBoxEdit_SamplingRate_SelectedValueChanged(object sender, System.EventArgs e)
		{
			comboBoxEdit_SamplingRate.DoValidate();
		}

		private void comboBoxEdit_SamplingRate_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(!comboBoxEdit_SamplingRate.Properties.Items.Contains(comboBoxEdit_SamplingRate.EditValue))
			{
				MessageBox.Show(mainForm.phraseList["The specified Sampling Rate is not supported, use available one instead"]);
				// Cancelling keeps focus in the editor and skips Validated, so samplingRate keeps
				// its last accepted value.
				e.Cancel=true;
			}
		}
		
		private void comboBoxEdit_SamplingRate_Validated(object sender, System.EventArgs e)
		{
			// Reached only after Validating found the value among the int items, so the conversion
			// sees a listed rate.
			samplingRate=Convert.ToInt32(comboBoxEdit_SamplingRate.EditValue);
		}

		private void comboBoxEdit_Sensitivity_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			comboBoxEdit_Sensitivity.DoValidate();
		}

		private void comboBoxEdit_Sensitivity_SelectedValueChanged(object sender, System.EventArgs e)
		{
			comboBoxEdit_Sensitivity.DoValidate();
		}

		private void comboBoxEdit_Sensitivity_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(!comboBoxEdit_Sensitivity.Properties.Items.Contains(comboBoxEdit_Sensitivity.EditValue))
			{
				MessageBox.Show(mainForm.phraseList["The specified Sensitivity is not supported, use available one instead"]);
				e.Cancel=true;
			}
		}
		
		private void comboBoxEdit_Sensitivity_Validated(object sender, System.EventArgs e)
		{
			// Compares the edit value object to the literal "High"; the result 1 or 0 matches the
			// encoding read in Load.
			sensitivity="High".Equals(comboBoxEdit_Sensitivity.EditValue) ? 1 : 0;
		}

		private void comboBoxEdit_ScansAveraged_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			comboBoxEdit_ScansAveraged.DoValidate();
		}

		private void comboBoxEdit_ScansAveraged_SelectedValueChanged(object sender, System.EventArgs e)
		{
			comboBoxEdit_ScansAveraged.DoValidate();
		}

		private void comboBoxEdit_ScansAveraged_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(!comboBoxEdit_ScansAveraged.Properties.Items.Contains(comboBoxEdit_ScansAveraged.EditValue))
			{
				MessageBox.Show(mainForm.phraseList["The specified Scans Averaged is not supported, use available one instead"]);
				e.Cancel=true;
			}
		}
		
		private void comboBoxEdit_ScansAveraged_Validated(object sender, System.EventArgs e)
		{
			// Updated only after a value passes the item-list check.
			scansAveraged=Convert.ToInt32(comboBoxEdit_ScansAveraged.EditValue);
		}

		private void comboBoxEdit_BoxcarWidth_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			comboBoxEdit_BoxcarWidth.DoValidate();
		}

		private void comboBoxEdit_BoxcarWidth_SelectedValueChanged(object sender, System.EventArgs e)
		{
			comboBoxEdit_BoxcarWidth.DoValidate();
		}

		private void comboBoxEdit_BoxcarWidth_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(!comboBoxEdit_BoxcarWidth.Properties.Items.Contains(comboBoxEdit_BoxcarWidth.EditValue))
			{
				MessageBox.Show(mainForm.phraseList["The specified Boxcar Width is not supported, use available one instead"]);
				e.Cancel=true;
			}
		}
		
		private void comboBoxEdit_BoxcarWidth_Validated(object sender, System.EventArgs e)
		{
			// Same pattern as the other Validated handlers; the field changes only for a listed
			// odd width.
			boxcarWidth=Convert.ToInt32(comboBoxEdit_BoxcarWidth.EditValue);
		}
								
		private void simpleButton_Ok_Click(object sender, System.EventArgs e)
		{
			// Writes back in the same index order as the constructor read; the ints widen to float
			// implicitly.
			used_Device.samplingRateList[0].floatValue = sensitivity;
			used_Device.samplingRateList[1].floatValue = samplingRate;
			used_Device.samplingRateList[2].floatValue = scansAveraged;
			used_Device.samplingRateList[3].floatValue = boxcarWidth;
			
			// Setting DialogResult on a modal form closes it and returns OK to the caller of
			// ShowDialog.
			DialogResult = DialogResult.OK;

		}
	}
}
