/*
 * Lets an operator view and, once unlocked, edit a product's release settings, then turn them into
 * a coded release string that can be written to a smart card, saved as a release key file, or
 * written to the EEPROM of the first MP9401 device. The form reads and writes its state through a
 * shared releaseManager object and takes localized text and fonts from the MainForm that
 * releaseManager returns. Do_Load copies releaseManager's values into the controls and is re-run
 * after every card read, device read or hidden-key press. A Ctrl+A, Ctrl+B, Ctrl+D, Ctrl+C
 * sequence in the serial number box sets ABDCSettingString to "ABDC", which enables editing and
 * shows the write buttons.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;


namespace ChromManager
{
	/// <summary>
	/// Summary description for ReleaseManager_Form.
	/// </summary>
	public class ReleaseManager_Form : System.Windows.Forms.Form
	{
		#region External dll functions declearation and definition
		#region ICC2 External dll functions declearation and definition
		/// <summary>
		/// Native card reader entry point. The string is marshalled in both directions, so the DLL
		/// fills the caller's variable.
		/// </summary>
		[DllImport("CSerial.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
		public static extern bool ReadCardData([In, Out] ref string buffer);
		[DllImport("CSerial.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
		public static extern bool WriteCardData([In] string buffer);
		#endregion

		/// <summary>
		/// Returns the card contents, or an empty string when the DLL reports false or throws, so
		/// callers treat "" as a failed read.
		/// </summary>
		public static string CheckTo_ReadSamrtCard()
		{
			string returnString = "";
			try
			{
				bool b = ReadCardData(ref returnString);
				if (!b)
				{
					returnString = "";
					return returnString;
				}
			}
			catch
			{
				returnString = "";
				return returnString;
			}

			return returnString;
		}

		#endregion

		private System.Windows.Forms.CheckBox checkBox_CEHVControl;
		private System.Windows.Forms.Button button_WriteIntoICCardAndCreateReleaseFile;
		private System.Windows.Forms.TextBox textBox__ReleaseSerialNumber;
		private System.Windows.Forms.Label label_ReleaseSerialNumber;
		private System.Windows.Forms.CheckBox checkBox_GPC;
		private System.Windows.Forms.CheckBox checkBox_TBPatternAnalysis;
		private System.Windows.Forms.CheckBox checkBox_HPLCPumpControl;
		private System.Windows.Forms.CheckBox checkBox_GCGradintControl;
		private System.Windows.Forms.Button button_RetryToReadSamrtCard;
		public System.Windows.Forms.Label label_ProductNameVersions;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_ProductNameVersions;
		private System.Windows.Forms.TextBox textBox_descriptions;
		private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
		private DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;
		private System.Windows.Forms.Button button_WriteToMP9401;
		private System.Windows.Forms.Button button_ReadFromMP9401;


		#region fields
		/// <summary>
		/// Taken from releaseManager in the constructor and used for phraseList lookups, UsedFont
		/// and descriptions text.
		/// </summary>
		public MainForm mainForm = null;
		/// <summary>
		/// Shared settings object: Do_Load reads it into the controls, and the validation and write
		/// handlers write back into it.
		/// </summary>
		public ReleaseManager releaseManager = null;
		private System.ComponentModel.Container components = null;
		#endregion

		#region properties
		/// <summary>
		/// Built up by Ctrl key presses in the serial number box. Only the exact value "ABDC"
		/// unlocks editing in UpdateControl_ABDCSettingString.
		/// </summary>
		public string ABDCSettingString = "";
		/// <summary>
		/// Cleared while Do_Load sets controls from code, so that the resulting combo events do not
		/// call DoValidate.
		/// </summary>
		public bool toDoValidate = true;
		#endregion


		#region constructor
		public ReleaseManager_Form(ReleaseManager releaseManager)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.releaseManager = releaseManager;
			// The cast throws if Get_ParentObject returns an object that is not a MainForm, so
			// construction fails.
			this.mainForm = (MainForm)(releaseManager.Get_ParentObject("MainForm"));
		}
		#endregion

		#region methods
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}




		#region Designer generated code
		private void InitializeComponent()
		{
			this.checkBox_CEHVControl = new System.Windows.Forms.CheckBox();
			this.button_WriteIntoICCardAndCreateReleaseFile = new System.Windows.Forms.Button();
			this.textBox__ReleaseSerialNumber = new System.Windows.Forms.TextBox();
			this.label_ReleaseSerialNumber = new System.Windows.Forms.Label();
			this.checkBox_GPC = new System.Windows.Forms.CheckBox();
			this.checkBox_TBPatternAnalysis = new System.Windows.Forms.CheckBox();
			this.checkBox_HPLCPumpControl = new System.Windows.Forms.CheckBox();
			this.checkBox_GCGradintControl = new System.Windows.Forms.CheckBox();
			this.button_RetryToReadSamrtCard = new System.Windows.Forms.Button();
			this.label_ProductNameVersions = new System.Windows.Forms.Label();
			this.comboBoxEdit_ProductNameVersions = new DevExpress.XtraEditors.ComboBoxEdit();
			this.textBox_descriptions = new System.Windows.Forms.TextBox();
			this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
			this.button_WriteToMP9401 = new System.Windows.Forms.Button();
			this.button_ReadFromMP9401 = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ProductNameVersions.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// checkBox_CEHVControl
			// 
			this.checkBox_CEHVControl.AutoCheck = false;
			this.checkBox_CEHVControl.Font = new System.Drawing.Font("PMingLiU", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(136)));
			this.checkBox_CEHVControl.Location = new System.Drawing.Point(128, 208);
			this.checkBox_CEHVControl.Name = "checkBox_CEHVControl";
			this.checkBox_CEHVControl.Size = new System.Drawing.Size(224, 24);
			this.checkBox_CEHVControl.TabIndex = 0;
			this.checkBox_CEHVControl.Text = "CE HV Control";
			this.checkBox_CEHVControl.Click += new System.EventHandler(this.checkBox_CEHVControl_Click);
			// 
			// button_WriteIntoICCardAndCreateReleaseFile
			// 
			this.button_WriteIntoICCardAndCreateReleaseFile.Font = new System.Drawing.Font("PMingLiU", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(136)));
			this.button_WriteIntoICCardAndCreateReleaseFile.Location = new System.Drawing.Point(560, 352);
			this.button_WriteIntoICCardAndCreateReleaseFile.Name = "button_WriteIntoICCardAndCreateReleaseFile";
			this.button_WriteIntoICCardAndCreateReleaseFile.Size = new System.Drawing.Size(296, 24);
			this.button_WriteIntoICCardAndCreateReleaseFile.TabIndex = 4;
			this.button_WriteIntoICCardAndCreateReleaseFile.Text = "Write into IC Card and create ReleaseKey File";
			this.button_WriteIntoICCardAndCreateReleaseFile.Click += new System.EventHandler(this.button_WriteIntoICCardAndCreateReleaseFile_Click);
			// 
			// textBox__ReleaseSerialNumber
			// 
			this.textBox__ReleaseSerialNumber.Font = new System.Drawing.Font("PMingLiU", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(136)));
			this.textBox__ReleaseSerialNumber.Location = new System.Drawing.Point(168, 120);
			this.textBox__ReleaseSerialNumber.Name = "textBox__ReleaseSerialNumber";
			this.textBox__ReleaseSerialNumber.Size = new System.Drawing.Size(296, 25);
			this.textBox__ReleaseSerialNumber.TabIndex = 5;
			this.textBox__ReleaseSerialNumber.Text = "key in Release Serial Number here";
			this.textBox__ReleaseSerialNumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox__ReleaseSerialNumber_KeyDown);
			this.textBox__ReleaseSerialNumber.Validating += new System.ComponentModel.CancelEventHandler(this.textBox__ReleaseSerialNumber_Validating);
			this.textBox__ReleaseSerialNumber.Validated += new System.EventHandler(this.textBox__ReleaseSerialNumber_Validated);
			// 
			// label_ReleaseSerialNumber
			// 
			this.label_ReleaseSerialNumber.Font = new System.Drawing.Font("PMingLiU", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(136)));
			this.label_ReleaseSerialNumber.Location = new System.Drawing.Point(128, 88);
			this.label_ReleaseSerialNumber.Name = "label_ReleaseSerialNumber";
			this.label_ReleaseSerialNumber.Size = new System.Drawing.Size(336, 23);
			this.label_ReleaseSerialNumber.TabIndex = 6;
			this.label_ReleaseSerialNumber.Text = "Release Serial Number( >= 6 && <= 8 Bytes,  A-Z, 0-9)";
			// 
			// checkBox_GPC
			// 
			this.checkBox_GPC.AutoCheck = false;
			this.checkBox_GPC.Font = new System.Drawing.Font("PMingLiU", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(136)));
			this.checkBox_GPC.Location = new System.Drawing.Point(128, 168);
			this.checkBox_GPC.Name = "checkBox_GPC";
			this.checkBox_GPC.Size = new System.Drawing.Size(216, 24);
			this.checkBox_GPC.TabIndex = 7;
			this.checkBox_GPC.Text = "GPC";
			this.checkBox_GPC.Click += new System.EventHandler(this.checkBox_GPC_Click);
			// 
			// checkBox_TBPatternAnalysis
			// 
			this.checkBox_TBPatternAnalysis.AutoCheck = false;
			this.checkBox_TBPatternAnalysis.Font = new System.Drawing.Font("PMingLiU", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(136)));
			this.checkBox_TBPatternAnalysis.Location = new System.Drawing.Point(128, 248);
			this.checkBox_TBPatternAnalysis.Name = "checkBox_TBPatternAnalysis";
			this.checkBox_TBPatternAnalysis.Size = new System.Drawing.Size(336, 24);
			this.checkBox_TBPatternAnalysis.TabIndex = 8;
			this.checkBox_TBPatternAnalysis.Text = "TB Pattern Analysis";
			this.checkBox_TBPatternAnalysis.Click += new System.EventHandler(this.checkBox_TBPatternAnalysis_Click);
			// 
			// checkBox_HPLCPumpControl
			// 
			this.checkBox_HPLCPumpControl.AutoCheck = false;
			this.checkBox_HPLCPumpControl.Font = new System.Drawing.Font("PMingLiU", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(136)));
			this.checkBox_HPLCPumpControl.Location = new System.Drawing.Point(128, 288);
			this.checkBox_HPLCPumpControl.Name = "checkBox_HPLCPumpControl";
			this.checkBox_HPLCPumpControl.Size = new System.Drawing.Size(336, 24);
			this.checkBox_HPLCPumpControl.TabIndex = 9;
			this.checkBox_HPLCPumpControl.Text = "HPLC Pump Control";
			this.checkBox_HPLCPumpControl.Click += new System.EventHandler(this.checkBox_HPLCPumpControl_Click);
			// 
			// checkBox_GCGradintControl
			// 
			this.checkBox_GCGradintControl.AutoCheck = false;
			this.checkBox_GCGradintControl.Font = new System.Drawing.Font("PMingLiU", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(136)));
			this.checkBox_GCGradintControl.Location = new System.Drawing.Point(128, 328);
			this.checkBox_GCGradintControl.Name = "checkBox_GCGradintControl";
			this.checkBox_GCGradintControl.Size = new System.Drawing.Size(336, 24);
			this.checkBox_GCGradintControl.TabIndex = 10;
			this.checkBox_GCGradintControl.Text = "GC Gradint Control";
			this.checkBox_GCGradintControl.Click += new System.EventHandler(this.checkBox_GCGradintControl_Click);
			// 
			// button_RetryToReadSamrtCard
			// 
			this.button_RetryToReadSamrtCard.Font = new System.Drawing.Font("PMingLiU", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(136)));
			this.button_RetryToReadSamrtCard.Location = new System.Drawing.Point(560, 312);
			this.button_RetryToReadSamrtCard.Name = "button_RetryToReadSamrtCard";
			this.button_RetryToReadSamrtCard.Size = new System.Drawing.Size(296, 23);
			this.button_RetryToReadSamrtCard.TabIndex = 11;
			this.button_RetryToReadSamrtCard.Text = "Retry to read Samrt Card";
			this.button_RetryToReadSamrtCard.Click += new System.EventHandler(this.button_RetryToReadSamrtCard_Click);
			// 
			// label_ProductNameVersions
			// 
			this.label_ProductNameVersions.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(136)));
			this.label_ProductNameVersions.Location = new System.Drawing.Point(48, 32);
			this.label_ProductNameVersions.Name = "label_ProductNameVersions";
			this.label_ProductNameVersions.Size = new System.Drawing.Size(200, 24);
			this.label_ProductNameVersions.TabIndex = 27;
			this.label_ProductNameVersions.Text = "Product Name and Versions";
			// 
			// comboBoxEdit_ProductNameVersions
			// 
			this.comboBoxEdit_ProductNameVersions.EditValue = "comboBoxEdit1";
			this.comboBoxEdit_ProductNameVersions.Location = new System.Drawing.Point(272, 32);
			this.comboBoxEdit_ProductNameVersions.Name = "comboBoxEdit_ProductNameVersions";
			this.comboBoxEdit_ProductNameVersions.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																																									new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_ProductNameVersions.Size = new System.Drawing.Size(192, 21);
			this.comboBoxEdit_ProductNameVersions.TabIndex = 28;
			this.comboBoxEdit_ProductNameVersions.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_ProductNameVersions_Validating);
			this.comboBoxEdit_ProductNameVersions.Validated += new System.EventHandler(this.comboBoxEdit_ProductNameVersions_Validated);
			this.comboBoxEdit_ProductNameVersions.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_ProductNameVersions_KeyUp);
			this.comboBoxEdit_ProductNameVersions.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_ProductNameVersions_SelectedIndexChanged);
			// 
			// textBox_descriptions
			// 
			this.textBox_descriptions.BackColor = System.Drawing.Color.LightYellow;
			this.textBox_descriptions.Font = new System.Drawing.Font("PMingLiU", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(136)));
			this.textBox_descriptions.ForeColor = System.Drawing.Color.Red;
			this.textBox_descriptions.Location = new System.Drawing.Point(544, 32);
			this.textBox_descriptions.Multiline = true;
			this.textBox_descriptions.Name = "textBox_descriptions";
			this.textBox_descriptions.Size = new System.Drawing.Size(312, 232);
			this.textBox_descriptions.TabIndex = 41;
			this.textBox_descriptions.Text = "descriptions";
			this.textBox_descriptions.Visible = false;
			// 
			// simpleButton_OK
			// 
			this.simpleButton_OK.Location = new System.Drawing.Point(200, 400);
			this.simpleButton_OK.Name = "simpleButton_OK";
			this.simpleButton_OK.Size = new System.Drawing.Size(168, 32);
			this.simpleButton_OK.TabIndex = 40;
			this.simpleButton_OK.Text = "OK";
			this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
			// 
			// simpleButton_Cancel
			// 
			this.simpleButton_Cancel.Location = new System.Drawing.Point(472, 400);
			this.simpleButton_Cancel.Name = "simpleButton_Cancel";
			this.simpleButton_Cancel.Size = new System.Drawing.Size(168, 32);
			this.simpleButton_Cancel.TabIndex = 42;
			this.simpleButton_Cancel.Text = "Cancel";
			this.simpleButton_Cancel.Click += new System.EventHandler(this.simpleButton_Cancel_Click);
			// 
			// button_WriteToMP9401
			// 
			this.button_WriteToMP9401.Font = new System.Drawing.Font("PMingLiU", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(136)));
			this.button_WriteToMP9401.Location = new System.Drawing.Point(96, 456);
			this.button_WriteToMP9401.Name = "button_WriteToMP9401";
			this.button_WriteToMP9401.Size = new System.Drawing.Size(296, 24);
			this.button_WriteToMP9401.TabIndex = 43;
			this.button_WriteToMP9401.Text = "Write To first MP9401(#0)";
			this.button_WriteToMP9401.Click += new System.EventHandler(this.button_WriteToMP9401_Click);
			// 
			// button_ReadFromMP9401
			// 
			this.button_ReadFromMP9401.Font = new System.Drawing.Font("PMingLiU", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(136)));
			this.button_ReadFromMP9401.Location = new System.Drawing.Point(440, 456);
			this.button_ReadFromMP9401.Name = "button_ReadFromMP9401";
			this.button_ReadFromMP9401.Size = new System.Drawing.Size(296, 24);
			this.button_ReadFromMP9401.TabIndex = 44;
			this.button_ReadFromMP9401.Text = "Read From first MP9401(#0)";
			this.button_ReadFromMP9401.Click += new System.EventHandler(this.button_ReadFromMP9401_Click);
			// 
			// ReleaseManager_Form
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(888, 526);
			this.Controls.Add(this.button_ReadFromMP9401);
			this.Controls.Add(this.button_WriteToMP9401);
			this.Controls.Add(this.simpleButton_Cancel);
			this.Controls.Add(this.textBox_descriptions);
			this.Controls.Add(this.textBox__ReleaseSerialNumber);
			this.Controls.Add(this.simpleButton_OK);
			this.Controls.Add(this.comboBoxEdit_ProductNameVersions);
			this.Controls.Add(this.label_ProductNameVersions);
			this.Controls.Add(this.button_RetryToReadSamrtCard);
			this.Controls.Add(this.checkBox_GCGradintControl);
			this.Controls.Add(this.checkBox_HPLCPumpControl);
			this.Controls.Add(this.checkBox_TBPatternAnalysis);
			this.Controls.Add(this.checkBox_GPC);
			this.Controls.Add(this.label_ReleaseSerialNumber);
			this.Controls.Add(this.button_WriteIntoICCardAndCreateReleaseFile);
			this.Controls.Add(this.checkBox_CEHVControl);
			this.Name = "ReleaseManager_Form";
			this.Text = "ReleaseManager_Form1";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ReleaseManager_Form_KeyDown);
			this.Load += new System.EventHandler(this.ReleaseManager_Form_Load);
			this.MouseEnter += new System.EventHandler(this.ReleaseManager_Form_MouseEnter);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ProductNameVersions.Properties)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion




		/// <summary>
		/// Replaces the designer's English captions with phraseList entries looked up by English
		/// key, and applies the main form's font.
		/// </summary>
		public void UpdatePhrases()
		{
			this.label_ProductNameVersions.Text = mainForm.phraseList["Product Name and Versions"];
			this.label_ProductNameVersions.Font = mainForm.UsedFont;
			this.label_ReleaseSerialNumber.Text = mainForm.phraseList["Release Serial Number"];
			this.label_ReleaseSerialNumber.Font = mainForm.UsedFont;
			this.button_WriteIntoICCardAndCreateReleaseFile.Text = mainForm.phraseList["Write into Smart Card and create ReleaseKey File"];
			this.button_WriteIntoICCardAndCreateReleaseFile.Font = mainForm.UsedFont;
			this.button_RetryToReadSamrtCard.Text = mainForm.phraseList["Retry to read Samrt Card"];
			this.button_RetryToReadSamrtCard.Font = mainForm.UsedFont;
		}

		private void ReleaseManager_Form_Load(object sender, System.EventArgs e)
		{
			Do_Load();
		}

		/// <summary>
		/// Copies releaseManager's state into the controls and sets visibility from its validated
		/// flag. It is safe to call repeatedly because validation is suspended for its duration.
		/// </summary>
		private void Do_Load()
		{
			toDoValidate = false;

			UpdatePhrases();



			// Keeps focus changes from firing the combo's Validating check while its value is
			// being set from code.
			this.comboBoxEdit_ProductNameVersions.CausesValidation = false;
			this.comboBoxEdit_ProductNameVersions.EditValue = this.releaseManager.ProductNameVersions;
			this.checkBox_CEHVControl.Checked = this.releaseManager.CEHVControl;
			this.checkBox_GPC.Checked = this.releaseManager.GPC;
			this.checkBox_TBPatternAnalysis.Checked = this.releaseManager.TBPatternAnalysis;
			this.checkBox_HPLCPumpControl.Checked = this.releaseManager.HPLCPumpControl;
			this.checkBox_GCGradintControl.Checked = this.releaseManager.GCGradintControl;
			this.textBox__ReleaseSerialNumber.Text = this.releaseManager.ReleaseSerialNumber;

			// The title is only filled here when it is empty. The card write handler sets it
			// directly after each write.
			if (this.Text == "")
			{
				this.Text = this.releaseManager.ProductNameVersions + ", SN= " + this.releaseManager.ReleaseSerialNumber;
			}


			// An unvalidated release shows the red descriptions box and lets the serial number be
			// typed in. A validated release hides the box and locks the serial number.
			if (this.releaseManager.validated == false)
			{
				this.textBox_descriptions.Visible = true;
				this.textBox_descriptions.Text = this.mainForm.releaseManager.descriptions;

				this.textBox__ReleaseSerialNumber.Enabled = true;
			}
			else
			{
				this.textBox_descriptions.Visible = false;
				this.textBox__ReleaseSerialNumber.Enabled = false;
			}

			// Must run after the validated branch, because "ABDC" mode re-enables the serial
			// number box even when the release is validated.
			UpdateControl_ABDCSettingString();

			toDoValidate = true;
		}

		/// <summary>
		/// In "ABDC" mode every editor is enabled and the three write/read buttons are shown.
		/// Otherwise the editors are disabled and the buttons hidden, while the serial number box
		/// keeps the state Do_Load gave it.
		/// </summary>
		private void UpdateControl_ABDCSettingString()
		{
			if (ABDCSettingString == "ABDC")
			{
				this.textBox__ReleaseSerialNumber.Enabled = true;
				this.comboBoxEdit_ProductNameVersions.Enabled = true;
				this.checkBox_GPC.Enabled = true;
				this.checkBox_CEHVControl.Enabled = true;
				this.checkBox_TBPatternAnalysis.Enabled = true;
				this.checkBox_HPLCPumpControl.Enabled = true;
				this.checkBox_GCGradintControl.Enabled = true;
				this.button_WriteIntoICCardAndCreateReleaseFile.Visible = true;
				this.button_WriteToMP9401.Visible = true;
				this.button_ReadFromMP9401.Visible = true;
			}
			else
			{
				this.comboBoxEdit_ProductNameVersions.Enabled = false;
				this.checkBox_GPC.Enabled = false;
				this.checkBox_CEHVControl.Enabled = false;
				this.checkBox_TBPatternAnalysis.Enabled = false;
				this.checkBox_HPLCPumpControl.Enabled = false;
				this.checkBox_GCGradintControl.Enabled = false;
				this.button_WriteIntoICCardAndCreateReleaseFile.Visible = false;
				this.button_WriteToMP9401.Visible = false;
				this.button_ReadFromMP9401.Visible = false;

			}
		}


		private void textBox__ReleaseSerialNumber_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
	

		}


		#region control operation actions
		//control operation actions
		private void checkBox_CEHVControl_Click(object sender, System.EventArgs e)
		{
			// AutoCheck is false on every feature box, so each click handler flips the check
			// itself. Disabled boxes raise no Click, so features only change in "ABDC" mode.
			this.checkBox_CEHVControl.Checked = !this.checkBox_CEHVControl.Checked;
		}

		private void checkBox_GPC_Click(object sender, System.EventArgs e)
		{
			this.checkBox_GPC.Checked = !this.checkBox_GPC.Checked;
		}

		private void checkBox_TBPatternAnalysis_Click(object sender, System.EventArgs e)
		{
			this.checkBox_TBPatternAnalysis.Checked = !this.checkBox_TBPatternAnalysis.Checked;
		}

		private void checkBox_HPLCPumpControl_Click(object sender, System.EventArgs e)
		{
			this.checkBox_HPLCPumpControl.Checked = !this.checkBox_HPLCPumpControl.Checked;
		}

		private void checkBox_GCGradintControl_Click(object sender, System.EventArgs e)
		{
			this.checkBox_GCGradintControl.Checked = !this.checkBox_GCGradintControl.Checked;
		}

		/// <summary>
		/// Builds the release code from the product name, one letter per feature box, the fixed
		/// "ABC" and the serial number trimmed to 8 characters. For example, "CMR6.0" with only CE
		/// HV checked and SN "ABC12345X" gives "CMR6.0EONNNABCABC12345". That string goes through
		/// GenericIOs.ReArrangeCodeString before it is written to the card and the key file.
		/// </summary>
		private void button_WriteIntoICCardAndCreateReleaseFile_Click(object sender, System.EventArgs e)
		{
			if (this.releaseManager.ProductNameVersions == "New")
			{
				MessageBox.Show("Please specify other Product name");
				return;
			}

	
			// The typed text is stored before validation, so ValidateReleaseSerialNumber checks
			// what the user entered.
			this.releaseManager.ReleaseSerialNumber = this.textBox__ReleaseSerialNumber.Text;
			if (this.releaseManager.ValidateReleaseSerialNumber() == false)
			{
				return;
			}

			string d = this.releaseManager.ReleaseSerialNumber;
			string b = this.releaseManager.ProductNameVersions;
			if (this.checkBox_CEHVControl.Checked == true)
			{
				b += "E";
			}
			else
			{
				b += "N";
			}

			// Unlike the other boxes, GPC adds "N" when checked and "O" when not, so the letters
			// differ per position.
			if (this.checkBox_GPC.Checked == true)
			{
				b += "N";
			}
			else
			{
				b += "O";
			}

			if (this.checkBox_TBPatternAnalysis.Checked == true)
			{
				b += "C";
			}
			else
			{
				b += "N";
			}

			if (this.checkBox_HPLCPumpControl.Checked == true)
			{
				b += "R";
			}
			else
			{
				b += "N";
			}

			if (this.checkBox_GCGradintControl.Checked == true)
			{
				b += "I";
			}
			else
			{
				b += "N";
			}

			b += "ABC";

			if (d.Length > 8)
			{
				d = d.Substring(0, 8);
			}

			b += d;

			string c = GenericIOs.ReArrangeCodeString(b);

			WriteCardData(c);

			this.textBox__ReleaseSerialNumber.Text = d;
			this.Text = this.releaseManager.ProductNameVersions + ", SN= " + d;

			// With an empty serial number the card is still written, but no key file is offered.
			if (d == "")
			{
				return;
			}

			// The file holds the ASCII bytes of the rearranged code, not the plain string in b.
			System.Text.ASCIIEncoding ASCII = new System.Text.ASCIIEncoding();
			byte[] ba = ASCII.GetBytes (c);


			FolderBrowserDialog o = new FolderBrowserDialog();
			o.Description = this.mainForm.phraseList["Please select a folder to Save the new ReleaseKey File for this SerialNumber"] ;
			o.ShowNewFolderButton = true;
			
			if (o.ShowDialog() == DialogResult.OK)
			{
				// For example, SN "ABC12345" gives the file name
				// "ChromManager_ReleaseKey_File_ABC12345.bin" in the chosen folder.
				string a = "ChromManager_ReleaseKey_File_" + d + ".bin";
				if (File.Exists(o.SelectedPath + "\\" + a))
				{
					if (MessageBox.Show(this, a + ", " + this.mainForm.phraseList["is already  exists, will you overwrite it ?"] , "File already exist", MessageBoxButtons.YesNo) == DialogResult.No)
					{
						return;
					}
				}

				string folderString = o.SelectedPath;
				if (!Directory.Exists(folderString))
				{
					Directory.CreateDirectory(folderString);
				}
		

				string fileFullPathString = folderString + "\\" + a;
				// FileMode.Create truncates an existing file. That is only reached after the user
				// agrees to overwrite.
				Stream p = new FileStream(fileFullPathString, FileMode.Create, FileAccess.Write, FileShare.Read);
				BinaryFormatter binFmt = new BinaryFormatter();
				// The file is a BinaryFormatter stream of the byte count followed by one
				// serialized object per byte. A reader must deserialize in the same order: an int,
				// then that many bytes.
				binFmt.Serialize(p, ba.Length);
				for (int i = 0; i < ba.Length; i++)
				{
					binFmt.Serialize(p, ba[i] );
				}


				p.Close();
				MessageBox.Show(this, a + ", " + this.mainForm.phraseList["should be included into the 'ChromManager_ReleaseKey_File' directory of your Poduct CD that you will be managed through this Smart Card"]);
			}
		}
		#endregion




		#region all button RetryToReadSamrtCard
		/// <summary>
		/// Re-reads the card and sets the descriptions text for a failed read or a product name
		/// without "CMR6.0". LoadFromBuffer and the key file check still run on an empty read, and
		/// Do_Load then shows the outcome.
		/// </summary>
		private void Do_RetryToReadSamrtCard()
		{
			string s = CheckTo_ReadSamrtCard();
			if (s == "")
			{
				this.releaseManager.descriptions = this.mainForm.phraseList["Error reading Samrt Card"] + ", " + this.mainForm.phraseList["The system is limited to least functionalities"];
			}
			else if (this.releaseManager.ProductNameVersions.IndexOf("CMR6.0") < 0)
			{
				this.releaseManager.descriptions = this.mainForm.phraseList["The Samrt Card is not initialized for use"] + ", " + this.mainForm.phraseList["The system is limited to least functionalities"];
			}
			
			this.releaseManager.LoadFromBuffer(s);
			this.releaseManager.CheckToValidateFrom_ChromManager_ReleaseKey_Files();
			Do_Load();
		}
		private void button_RetryToReadSamrtCard_Click(object sender, System.EventArgs e)
		{
			Do_RetryToReadSamrtCard();
		}
		#endregion

		/// <summary>
		/// Each Ctrl key below clears the serial number in both the box and releaseManager. Ctrl+A
		/// restarts the sequence and Ctrl+S empties it. Ctrl+C only counts after exactly "ABD", so
		/// Ctrl+A, Ctrl+B, Ctrl+B, Ctrl+D, Ctrl+C ends as "ABBD" and a new Ctrl+A is needed.
		/// </summary>
		private void textBox__ReleaseSerialNumber_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.Control)
			{
				if(e.KeyCode == Keys.A)
				{
					ABDCSettingString = "";
					ABDCSettingString = ABDCSettingString + "A";
					this.textBox__ReleaseSerialNumber.Text = "";
					this.releaseManager.ReleaseSerialNumber = "";

				}
				else if(e.KeyCode == Keys.B)
				{
					ABDCSettingString = ABDCSettingString + "B";
					this.textBox__ReleaseSerialNumber.Text = "";
					this.releaseManager.ReleaseSerialNumber = "";
				}
				else if(e.KeyCode == Keys.D)
				{
					ABDCSettingString = ABDCSettingString + "D";
					this.textBox__ReleaseSerialNumber.Text = "";
					this.releaseManager.ReleaseSerialNumber = "";
				}
				else if(e.KeyCode == Keys.C && ABDCSettingString == "ABD")
				{
					ABDCSettingString = ABDCSettingString + "C";
					this.textBox__ReleaseSerialNumber.Text = "";
					this.releaseManager.ReleaseSerialNumber = "";
				}
				else if(e.KeyCode == Keys.S)
				{
					ABDCSettingString = "";
					this.textBox__ReleaseSerialNumber.Text = "";
					this.releaseManager.ReleaseSerialNumber = "";
				}

				// Once unlocked, the combo's list is reduced to the single entry "CMR6.0".
				if (ABDCSettingString == "ABDC")
				{
					this.comboBoxEdit_ProductNameVersions.Properties.Items.Clear();
					this.comboBoxEdit_ProductNameVersions.Properties.Items.Add("CMR6.0");
					this.comboBoxEdit_ProductNameVersions.EditValue = "CMR6.0";
				}

				// Runs for every Ctrl key, handled or not. It copies releaseManager's values back
				// into the controls, including the combo's EditValue, and applies the current ABDC
				// state.
				Do_Load();//restore
			}

		}

		/// <summary>
		/// Typing or picking in the combo forces validation at once, except while Do_Load is
		/// setting values.
		/// </summary>
		private void comboBoxEdit_ProductNameVersions_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (toDoValidate)
			{
				this.comboBoxEdit_ProductNameVersions.DoValidate();
			}
		}

		private void comboBoxEdit_ProductNameVersions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (toDoValidate)
			{
				this.comboBoxEdit_ProductNameVersions.DoValidate();
			}
		}


		/// <summary>
		/// Rejects any text that is not one of the list items. Setting Cancel keeps focus in the
		/// combo and skips Validated.
		/// </summary>
		private void comboBoxEdit_ProductNameVersions_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(!this.comboBoxEdit_ProductNameVersions.Properties.Items.Contains(this.comboBoxEdit_ProductNameVersions.EditValue))
			{
				MessageBox.Show(this.mainForm.phraseList["The Product Name and Version is not supported"]);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Only values that passed Validating reach releaseManager.
		/// </summary>
		private void comboBoxEdit_ProductNameVersions_Validated(object sender, System.EventArgs e)
		{
			this.releaseManager.ProductNameVersions = Convert.ToString(this.comboBoxEdit_ProductNameVersions.EditValue);
		}

		private void ReleaseManager_Form_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{

		}

		private void ReleaseManager_Form_MouseEnter(object sender, System.EventArgs e)
		{
			this.Focus();
		}

		/// <summary>
		/// Setting DialogResult on a form shown modally closes it with that result.
		/// </summary>
		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			base.DialogResult = DialogResult.OK;
		}

		private void simpleButton_Cancel_Click(object sender, System.EventArgs e)
		{
			base.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Writes the same rearranged code as the card handler to EEPROM address 0 of device 0,
		/// followed by a "%" byte, so the written length is c.Length + 1. The handle is closed on
		/// every path after a successful open.
		/// </summary>
		private void button_WriteToMP9401_Click(object sender, System.EventArgs e)
		{
			int handle = MP9401.MP9401_OpenDevice(0);
			if (handle == -1)
			{
				MessageBox.Show("Not detected MP9401");
				return;
			}


			// This checks the serial number already stored in releaseManager, not the current text
			// box contents.
			if (this.releaseManager.ValidateReleaseSerialNumber() == false)
			{
				MP9401.MP9401_CloseDevice(handle);
				return;
			}


			string d = this.releaseManager.ReleaseSerialNumber;
			string b = this.releaseManager.ProductNameVersions;
			if (this.checkBox_CEHVControl.Checked == true)
			{
				b += "E";
			}
			else
			{
				b += "N";
			}

			if (this.checkBox_GPC.Checked == true)
			{
				b += "N";
			}
			else
			{
				b += "O";
			}

			if (this.checkBox_TBPatternAnalysis.Checked == true)
			{
				b += "C";
			}
			else
			{
				b += "N";
			}

			if (this.checkBox_HPLCPumpControl.Checked == true)
			{
				b += "R";
			}
			else
			{
				b += "N";
			}

			if (this.checkBox_GCGradintControl.Checked == true)
			{
				b += "I";
			}
			else
			{
				b += "N";
			}

			b += "ABC";

			if (d.Length > 8)
			{
				d = d.Substring(0, 8);
			}

			b += d;

			string c = GenericIOs.ReArrangeCodeString(b);

			byte[] buffer1 = new byte[c.Length + 1];
			int i = 0;
			for (i = 0; i < c.Length; i++)
			{
				// Convert.ToByte throws OverflowException for any character above 255.
				buffer1[i] = Convert.ToByte(c[i]);
			}
			buffer1[i] = Convert.ToByte(Convert.ToChar("%"));

			MP9401.MP9401_WriteEEPROM(handle, 0, c.Length + 1, buffer1);
			MP9401.MP9401_CloseDevice(handle);
		}

		/// <summary>
		/// Reads the release data from device 0 into releaseManager and closes the handle before
		/// Do_Load shows the result.
		/// </summary>
		private void button_ReadFromMP9401_Click(object sender, System.EventArgs e)
		{
			int handle = MP9401.MP9401_OpenDevice(0);
			if (handle == -1)
			{
				MessageBox.Show("Not detected MP9401");
				return;
			}

			this.releaseManager.ReadAndCheckToValidateDeviceReleaseData(handle, Device.enum_DeviceType.MP9401);
			MP9401.MP9401_CloseDevice(handle);
			Do_Load();
		}

		private void textBox__ReleaseSerialNumber_Validated(object sender, System.EventArgs e)
		{
		}



		#endregion
	}
}
