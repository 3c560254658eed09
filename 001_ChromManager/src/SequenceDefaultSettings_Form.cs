/*
 * Hosts one SequenceCalcAndView_UserControl above an OK button and hands it the sequence, its main
 * form and its sequence window during InitializeComponent. Load then replaces the designer's
 * English captions with the main form's phrases and font.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ChromManager
{
	/// <summary>
	/// "Default settings" of the sequence window: the calculation flags and the display range
	/// used while running (SequenceCalcAndView_UserControl). The control writes the sequence as it
	/// is edited; OK validates the focused editor and closes.
	/// </summary>
	public class SequenceDefaultSettings_Form : System.Windows.Forms.Form
	{
		private DevExpress.XtraEditors.SimpleButton simpleButton_Ok;

		public SequenceCalcAndView_UserControl sequenceCalcAndView_UserControl = null;

		public Sequence sequence = null;
		public MainForm mainForm = null;

		private System.ComponentModel.Container components = null;

		public SequenceDefaultSettings_Form(Sequence sequence)
		{
			this.sequence = sequence;
			this.mainForm = (MainForm)sequence.Get_ParentObject("MainForm");

			// Runs after both fields are set, because the designer code copies them into the
			// embedded control.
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
			this.simpleButton_Ok = new DevExpress.XtraEditors.SimpleButton();
			this.sequenceCalcAndView_UserControl = new SequenceCalcAndView_UserControl();
			this.SuspendLayout();
			// 
			// sequenceCalcAndView_UserControl
			// 
			this.sequenceCalcAndView_UserControl.Location = new System.Drawing.Point(8, 8);
			this.sequenceCalcAndView_UserControl.Size = new System.Drawing.Size(824, 296);
			this.sequenceCalcAndView_UserControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.sequenceCalcAndView_UserControl.Name = "sequenceCalcAndView_UserControl";
			this.sequenceCalcAndView_UserControl.sequence = this.sequence;
			this.sequenceCalcAndView_UserControl.mainForm = this.mainForm;
			this.sequenceCalcAndView_UserControl.sequence_Form = this.sequence.sequence_Form;
			// 
			// simpleButton_Ok
			// 
			this.simpleButton_Ok.Location = new System.Drawing.Point(718, 312);
			this.simpleButton_Ok.Name = "simpleButton_Ok";
			this.simpleButton_Ok.Size = new System.Drawing.Size(114, 28);
			this.simpleButton_Ok.Text = "OK";
			this.simpleButton_Ok.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.simpleButton_Ok.Click += new System.EventHandler(this.simpleButton_Ok_Click);
			// 
			// SequenceDefaultSettings_Form
			// 
			this.ClientSize = new System.Drawing.Size(840, 348);
			this.Controls.Add(this.sequenceCalcAndView_UserControl);
			this.Controls.Add(this.simpleButton_Ok);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Name = "SequenceDefaultSettings_Form";
			this.Text = "Default Settings";
			this.Load += new System.EventHandler(this.SequenceDefaultSettings_Form_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void SequenceDefaultSettings_Form_Load(object sender, System.EventArgs e)
		{
			this.Text = mainForm.phraseList["Default Settings"] + ": " + sequence.Name;
			this.Font = mainForm.UsedFont;
			this.simpleButton_Ok.Text = mainForm.phraseList["OK"];
		}

		/// <summary>
		/// A display range still being typed is committed by validation; one that is not a number
		/// keeps the dialog open.
		/// </summary>
		private void simpleButton_Ok_Click(object sender, System.EventArgs e)
		{
			// ValidateChildren returns false when any child's Validating handler cancels, so no
			// result is set then.
			if (!this.ValidateChildren())
				return;
			// This result tells a ShowDialog caller that the dialog was accepted.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
