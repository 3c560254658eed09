/*
 * Read-only dialog that shows the release settings held by a ReleaseManager: the product name and
 * versions, the serial number and five feature flags. The constructor stores the manager and gets
 * MainForm through it. On Load the controls are filled from the manager and then disabled, so the
 * user can only view the values and press OK. UpdatePhrases replaces two label texts and fonts
 * from MainForm's phrase list, so it depends on that lookup having returned a MainForm.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
namespace ChromManager
{
	/// <summary>
	/// CEO_ReleaseManager_Form
	/// </summary>
	public class CEO_ReleaseManager_Form : System.Windows.Forms.Form
	{
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_ProductNameVersions;
		public System.Windows.Forms.Label label_ProductNameVersions;
		/// <summary>
		/// AutoCheck is false on all five check boxes, so clicking one never toggles it; only code
		/// sets Checked.
		/// </summary>
		private System.Windows.Forms.CheckBox checkBox_GCGradintControl;
		private System.Windows.Forms.CheckBox checkBox_HPLCPumpControl;
		private System.Windows.Forms.CheckBox checkBox_TBPatternAnalysis;
		private System.Windows.Forms.CheckBox checkBox_GPC;
		private System.Windows.Forms.Label label_ReleaseSerialNumber;
		private System.Windows.Forms.TextBox textBox__ReleaseSerialNumber;
		private System.Windows.Forms.CheckBox checkBox_CEHVControl;
		private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
		private System.Windows.Forms.TextBox textBox_descriptions;
		/// <summary>
		/// Supplies every displayed value and the validated flag tested on Load.
		/// </summary>
		public ReleaseManager cEO_ReleaseManager = null;
		MainForm mainForm = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CEO_ReleaseManager_Form(ReleaseManager cEO_ReleaseManager)
		{
			InitializeComponent();

			this.cEO_ReleaseManager = cEO_ReleaseManager;
			// The cast throws if Get_ParentObject returns anything other than a MainForm, so a
			// wrong key fails here at construction rather than later in Load or UpdatePhrases.
			mainForm = (MainForm)cEO_ReleaseManager.Get_ParentObject("MainForm");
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
			this.comboBoxEdit_ProductNameVersions = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_ProductNameVersions = new System.Windows.Forms.Label();
			this.checkBox_GCGradintControl = new System.Windows.Forms.CheckBox();
			this.checkBox_HPLCPumpControl = new System.Windows.Forms.CheckBox();
			this.checkBox_TBPatternAnalysis = new System.Windows.Forms.CheckBox();
			this.checkBox_GPC = new System.Windows.Forms.CheckBox();
			this.label_ReleaseSerialNumber = new System.Windows.Forms.Label();
			this.textBox__ReleaseSerialNumber = new System.Windows.Forms.TextBox();
			this.checkBox_CEHVControl = new System.Windows.Forms.CheckBox();
			this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
			this.textBox_descriptions = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ProductNameVersions.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// comboBoxEdit_ProductNameVersions
			// 
			this.comboBoxEdit_ProductNameVersions.EditValue = "comboBoxEdit1";
			this.comboBoxEdit_ProductNameVersions.Location = new System.Drawing.Point(264, 16);
			this.comboBoxEdit_ProductNameVersions.Name = "comboBoxEdit_ProductNameVersions";
			this.comboBoxEdit_ProductNameVersions.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																													   new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_ProductNameVersions.Size = new System.Drawing.Size(272, 21);
			this.comboBoxEdit_ProductNameVersions.TabIndex = 37;
			// 
			// label_ProductNameVersions
			// 
			this.label_ProductNameVersions.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.label_ProductNameVersions.Location = new System.Drawing.Point(40, 16);
			this.label_ProductNameVersions.Name = "label_ProductNameVersions";
			this.label_ProductNameVersions.Size = new System.Drawing.Size(200, 24);
			this.label_ProductNameVersions.TabIndex = 36;
			this.label_ProductNameVersions.Text = "Product Name and Versions";
			// 
			// checkBox_GCGradintControl
			// 
			this.checkBox_GCGradintControl.AutoCheck = false;
			this.checkBox_GCGradintControl.Font = new System.Drawing.Font("PMingLiU", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.checkBox_GCGradintControl.Location = new System.Drawing.Point(40, 288);
			this.checkBox_GCGradintControl.Name = "checkBox_GCGradintControl";
			this.checkBox_GCGradintControl.Size = new System.Drawing.Size(352, 24);
			this.checkBox_GCGradintControl.TabIndex = 35;
			this.checkBox_GCGradintControl.Text = "GC Gradint Control";
			// 
			// checkBox_HPLCPumpControl
			// 
			this.checkBox_HPLCPumpControl.AutoCheck = false;
			this.checkBox_HPLCPumpControl.Font = new System.Drawing.Font("PMingLiU", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.checkBox_HPLCPumpControl.Location = new System.Drawing.Point(40, 248);
			this.checkBox_HPLCPumpControl.Name = "checkBox_HPLCPumpControl";
			this.checkBox_HPLCPumpControl.Size = new System.Drawing.Size(352, 24);
			this.checkBox_HPLCPumpControl.TabIndex = 34;
			this.checkBox_HPLCPumpControl.Text = "HPLC Pump Control";
			// 
			// checkBox_TBPatternAnalysis
			// 
			this.checkBox_TBPatternAnalysis.AutoCheck = false;
			this.checkBox_TBPatternAnalysis.Font = new System.Drawing.Font("PMingLiU", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.checkBox_TBPatternAnalysis.Location = new System.Drawing.Point(40, 208);
			this.checkBox_TBPatternAnalysis.Name = "checkBox_TBPatternAnalysis";
			this.checkBox_TBPatternAnalysis.Size = new System.Drawing.Size(352, 24);
			this.checkBox_TBPatternAnalysis.TabIndex = 33;
			this.checkBox_TBPatternAnalysis.Text = "TB Pattern Analysis";
			// 
			// checkBox_GPC
			// 
			this.checkBox_GPC.AutoCheck = false;
			this.checkBox_GPC.Font = new System.Drawing.Font("PMingLiU", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.checkBox_GPC.Location = new System.Drawing.Point(40, 168);
			this.checkBox_GPC.Name = "checkBox_GPC";
			this.checkBox_GPC.Size = new System.Drawing.Size(216, 24);
			this.checkBox_GPC.TabIndex = 32;
			this.checkBox_GPC.Text = "GPC";
			// 
			// label_ReleaseSerialNumber
			// 
			this.label_ReleaseSerialNumber.Font = new System.Drawing.Font("PMingLiU", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.label_ReleaseSerialNumber.Location = new System.Drawing.Point(40, 48);
			this.label_ReleaseSerialNumber.Name = "label_ReleaseSerialNumber";
			this.label_ReleaseSerialNumber.Size = new System.Drawing.Size(416, 23);
			this.label_ReleaseSerialNumber.TabIndex = 31;
			this.label_ReleaseSerialNumber.Text = "Release Serial Number( >= 6 && <= 8 Bytes,  A-Z, 0-9)";
			// 
			// textBox__ReleaseSerialNumber
			// 
			this.textBox__ReleaseSerialNumber.Font = new System.Drawing.Font("PMingLiU", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.textBox__ReleaseSerialNumber.Location = new System.Drawing.Point(80, 80);
			this.textBox__ReleaseSerialNumber.Name = "textBox__ReleaseSerialNumber";
			this.textBox__ReleaseSerialNumber.Size = new System.Drawing.Size(296, 25);
			this.textBox__ReleaseSerialNumber.TabIndex = 30;
			this.textBox__ReleaseSerialNumber.Text = "key in Release Serial Number here";
			// 
			// checkBox_CEHVControl
			// 
			this.checkBox_CEHVControl.AutoCheck = false;
			this.checkBox_CEHVControl.Font = new System.Drawing.Font("PMingLiU", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.checkBox_CEHVControl.Location = new System.Drawing.Point(40, 128);
			this.checkBox_CEHVControl.Name = "checkBox_CEHVControl";
			this.checkBox_CEHVControl.Size = new System.Drawing.Size(224, 24);
			this.checkBox_CEHVControl.TabIndex = 29;
			this.checkBox_CEHVControl.Text = "CE HV Control";
			// 
			// simpleButton_OK
			// 
			this.simpleButton_OK.Location = new System.Drawing.Point(304, 360);
			this.simpleButton_OK.Name = "simpleButton_OK";
			this.simpleButton_OK.Size = new System.Drawing.Size(168, 32);
			this.simpleButton_OK.TabIndex = 38;
			this.simpleButton_OK.Text = "OK";
			this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
			// 
			// textBox_descriptions
			// 
			this.textBox_descriptions.BackColor = System.Drawing.Color.LightYellow;
			this.textBox_descriptions.Font = new System.Drawing.Font("PMingLiU", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.textBox_descriptions.ForeColor = System.Drawing.Color.Red;
			this.textBox_descriptions.Location = new System.Drawing.Point(416, 80);
			this.textBox_descriptions.Multiline = true;
			this.textBox_descriptions.Name = "textBox_descriptions";
			this.textBox_descriptions.Size = new System.Drawing.Size(312, 232);
			this.textBox_descriptions.TabIndex = 39;
			this.textBox_descriptions.Text = "descriptions";
			this.textBox_descriptions.Visible = false;
			// 
			// CEO_ReleaseManager_Form
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(744, 430);
			this.ControlBox = false;
			this.Controls.Add(this.textBox_descriptions);
			this.Controls.Add(this.textBox__ReleaseSerialNumber);
			this.Controls.Add(this.simpleButton_OK);
			this.Controls.Add(this.comboBoxEdit_ProductNameVersions);
			this.Controls.Add(this.label_ProductNameVersions);
			this.Controls.Add(this.checkBox_GCGradintControl);
			this.Controls.Add(this.checkBox_HPLCPumpControl);
			this.Controls.Add(this.checkBox_TBPatternAnalysis);
			this.Controls.Add(this.checkBox_GPC);
			this.Controls.Add(this.label_ReleaseSerialNumber);
			this.Controls.Add(this.checkBox_CEHVControl);
			this.Name = "CEO_ReleaseManager_Form";
			this.Text = "CEO_ReleaseManager_Form";
			this.Load += new System.EventHandler(this.CEO_ReleaseManager_Form_Load);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ProductNameVersions.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void CEO_ReleaseManager_Form_Load(object sender, System.EventArgs e)
		{
			comboBoxEdit_ProductNameVersions.EditValue = cEO_ReleaseManager.ProductNameVersions;
			checkBox_CEHVControl.Checked = cEO_ReleaseManager.CEHVControl;
			checkBox_GPC.Checked = cEO_ReleaseManager.GPC;
			checkBox_TBPatternAnalysis.Checked = cEO_ReleaseManager.TBPatternAnalysis;
			checkBox_HPLCPumpControl.Checked = cEO_ReleaseManager.HPLCPumpControl;
			checkBox_GCGradintControl.Checked = cEO_ReleaseManager.GCGradintControl;
			textBox__ReleaseSerialNumber.Text = cEO_ReleaseManager.ReleaseSerialNumber;

			// Disabling runs after filling, which keeps the shown values display-only.
			comboBoxEdit_ProductNameVersions.Enabled = false;
			checkBox_CEHVControl.Enabled = false;
			checkBox_GPC.Enabled = false;
			checkBox_TBPatternAnalysis.Enabled = false;
			checkBox_HPLCPumpControl.Enabled = false;
			checkBox_GCGradintControl.Enabled = false;
			textBox__ReleaseSerialNumber.Enabled = false;

			// The designer sets Text to the form name, so this branch only runs if Text was
			// cleared before Load.
			if (this.Text == "")
			{
				this.Text = cEO_ReleaseManager.ProductNameVersions + ", SN= "+ cEO_ReleaseManager.ReleaseSerialNumber;
			}

			// The descriptions come from MainForm's releaseManager, not the one passed in, and
			// they overwrite any title set above.
			if (! cEO_ReleaseManager.validated)
			{
				textBox_descriptions.Visible = true;
				textBox_descriptions.Text = mainForm.releaseManager.descriptions; // 要注意 comboBoxEdit_ProductNameVersions.EditValue 及 cEO_ReleaseManager.ProductNameVersions 內容的相似性!!
				this.Text = mainForm.releaseManager.descriptions;
			}
		}

		public void UpdatePhrases()
		{
			label_ProductNameVersions.Text = mainForm.phraseList["Product Name and Versions"];
			label_ProductNameVersions.Font = mainForm.UsedFont;

			label_ReleaseSerialNumber.Text = mainForm.phraseList["Release Serial Number"];
			label_ReleaseSerialNumber.Font = mainForm.UsedFont;
		}

		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			// On a modal form, setting DialogResult closes it; with ControlBox off, this button is
			// the dialog's only close control.
			DialogResult = DialogResult.OK;
		}
	}
}
