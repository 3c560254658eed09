/*
 * Two tab pages hold the start-settings and stop-settings controls, and each control is handed the
 * sequence, the main form and the sequence's window when the dialog is built. Load translates the
 * title and tabs and appends the sequence name to the title. OK only validates and closes, because
 * the controls have already written their values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ChromManager
{
	/// <summary>
	/// "Configures" of the sequence window: how each sample run starts (start type and the ready
	/// signal's DO period, SequenceStartSettings_UserControl) and what is done when the data are
	/// collected (SequenceStopSettings_UserControl), one tab each. Both controls write the
	/// sequence as they are edited; OK validates the focused editor and closes.
	/// </summary>
	public class SequenceConfigurations_Form : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl_Settings;
		private System.Windows.Forms.TabPage tabPage_StartSettings;
		private System.Windows.Forms.TabPage tabPage_StopSettings;
		private DevExpress.XtraEditors.SimpleButton simpleButton_Ok;

		public SequenceStartSettings_UserControl sequenceStartSettings_UserControl = null;
		public SequenceStopSettings_UserControl sequenceStopSettings_UserControl = null;

		public Sequence sequence = null;
		public MainForm mainForm = null;

		private System.ComponentModel.Container components = null;

		public SequenceConfigurations_Form(Sequence sequence)
		{
			this.sequence = sequence;
			this.mainForm = (MainForm)sequence.Get_ParentObject("MainForm");

			// Must come after the two fields are set, because InitializeComponent copies sequence
			// and mainForm into both controls. Called earlier, it would give them null.
			InitializeComponent();
		}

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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.tabControl_Settings = new System.Windows.Forms.TabControl();
			this.tabPage_StartSettings = new System.Windows.Forms.TabPage();
			this.tabPage_StopSettings = new System.Windows.Forms.TabPage();
			this.simpleButton_Ok = new DevExpress.XtraEditors.SimpleButton();
			this.sequenceStartSettings_UserControl = new SequenceStartSettings_UserControl();
			this.sequenceStopSettings_UserControl = new SequenceStopSettings_UserControl();
			this.tabControl_Settings.SuspendLayout();
			this.SuspendLayout();
			// 
			// sequenceStartSettings_UserControl
			// 
			this.sequenceStartSettings_UserControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sequenceStartSettings_UserControl.Name = "sequenceStartSettings_UserControl";
			this.sequenceStartSettings_UserControl.sequence = this.sequence;
			this.sequenceStartSettings_UserControl.mainForm = this.mainForm;
			this.sequenceStartSettings_UserControl.sequence_Form = this.sequence.sequence_Form;
			// 
			// sequenceStopSettings_UserControl
			// 
			this.sequenceStopSettings_UserControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sequenceStopSettings_UserControl.Name = "sequenceStopSettings_UserControl";
			this.sequenceStopSettings_UserControl.sequence = this.sequence;
			this.sequenceStopSettings_UserControl.mainForm = this.mainForm;
			this.sequenceStopSettings_UserControl.sequence_Form = this.sequence.sequence_Form;
			// 
			// tabPage_StartSettings
			// 
			this.tabPage_StartSettings.Controls.Add(this.sequenceStartSettings_UserControl);
			this.tabPage_StartSettings.Name = "tabPage_StartSettings";
			this.tabPage_StartSettings.Text = "Start Settings";
			// 
			// tabPage_StopSettings
			// 
			this.tabPage_StopSettings.Controls.Add(this.sequenceStopSettings_UserControl);
			this.tabPage_StopSettings.Name = "tabPage_StopSettings";
			this.tabPage_StopSettings.Text = "Stop Settings";
			// 
			// tabControl_Settings
			// 
			this.tabControl_Settings.Controls.Add(this.tabPage_StartSettings);
			this.tabControl_Settings.Controls.Add(this.tabPage_StopSettings);
			this.tabControl_Settings.Location = new System.Drawing.Point(8, 8);
			this.tabControl_Settings.Name = "tabControl_Settings";
			this.tabControl_Settings.Size = new System.Drawing.Size(824, 320);
			this.tabControl_Settings.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			// 
			// simpleButton_Ok
			// 
			this.simpleButton_Ok.Location = new System.Drawing.Point(718, 336);
			this.simpleButton_Ok.Name = "simpleButton_Ok";
			this.simpleButton_Ok.Size = new System.Drawing.Size(114, 28);
			this.simpleButton_Ok.Text = "OK";
			this.simpleButton_Ok.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.simpleButton_Ok.Click += new System.EventHandler(this.simpleButton_Ok_Click);
			// 
			// SequenceConfigurations_Form
			// 
			this.ClientSize = new System.Drawing.Size(840, 372);
			this.Controls.Add(this.tabControl_Settings);
			this.Controls.Add(this.simpleButton_Ok);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Name = "SequenceConfigurations_Form";
			this.Text = "Configures";
			this.Load += new System.EventHandler(this.SequenceConfigurations_Form_Load);
			this.tabControl_Settings.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void SequenceConfigurations_Form_Load(object sender, System.EventArgs e)
		{
			// With a sequence named "S1", the title is the phrase for "Configures" followed by ":
			// S1".
			this.Text = mainForm.phraseList["Configures"] + ": " + sequence.Name;
			this.Font = mainForm.UsedFont;
			this.tabPage_StartSettings.Text = mainForm.phraseList["Start Settings"];
			this.tabPage_StopSettings.Text = mainForm.phraseList["Stop Settings"];
			this.simpleButton_Ok.Text = mainForm.phraseList["OK"];
		}

		/// <summary>
		/// A value still being typed is committed by validation; a rejected one keeps the dialog
		/// open.
		/// </summary>
		private void simpleButton_Ok_Click(object sender, System.EventArgs e)
		{
			if (!this.ValidateChildren())
				return;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
