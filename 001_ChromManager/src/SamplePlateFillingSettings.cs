/*
 * A modal dialog that collects a name prefix and a begin/end index range for filling sequence
 * steps. On load it fills both combo lists with 1 to 96, sets the defaults and then localizes its
 * texts through the main form's phrase list. Each editor revalidates on key release and, for the
 * combos, on selection change. Each Validating handler stores its cancel outcome in a public flag.
 * The OK handler forces all three validations, reads those flags and asks the sequence's step list
 * to check the fill before closing with OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Collections.Generic;
using DevExpress.XtraGrid.Columns;

namespace ChromManager
{
    public class SamplePlateFillingSettings : System.Windows.Forms.Form
    {
        private DevExpress.XtraEditors.SimpleButton simpleButton_Ok;
		public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_EndIndex;
		private System.Windows.Forms.Label label_EndIndex;
		public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_BeginIndex;
		private System.Windows.Forms.Label label_BeginIndex;
		private DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;
		private System.Windows.Forms.Label label_Prefix;
		public DevExpress.XtraEditors.TextEdit textEdit_Prefix;

        public Sequence_UserControl sequence_UserControl = null;
		public MainForm mainForm = null;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The control must be non-null and carry a mainForm, since UpdatePhrases and every
        /// validator dereference mainForm.
        /// </summary>
        public SamplePlateFillingSettings(Sequence_UserControl sequence_UserControl)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.sequence_UserControl = sequence_UserControl;
			mainForm = sequence_UserControl.mainForm;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.simpleButton_Ok = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.comboBoxEdit_EndIndex = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_EndIndex = new System.Windows.Forms.Label();
            this.comboBoxEdit_BeginIndex = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_BeginIndex = new System.Windows.Forms.Label();
            this.label_Prefix = new System.Windows.Forms.Label();
            this.textEdit_Prefix = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_EndIndex.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_BeginIndex.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Prefix.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButton_Ok
            // 
            this.simpleButton_Ok.Location = new System.Drawing.Point(208, 168);
            this.simpleButton_Ok.Name = "simpleButton_Ok";
            this.simpleButton_Ok.Size = new System.Drawing.Size(114, 32);
            this.simpleButton_Ok.TabIndex = 23;
            this.simpleButton_Ok.Text = "OK";
            this.simpleButton_Ok.Click += new System.EventHandler(this.simpleButton_Ok_Click);
            // 
            // simpleButton_Cancel
            // 
            this.simpleButton_Cancel.Location = new System.Drawing.Point(40, 168);
            this.simpleButton_Cancel.Name = "simpleButton_Cancel";
            this.simpleButton_Cancel.Size = new System.Drawing.Size(114, 20);
            this.simpleButton_Cancel.TabIndex = 24;
            this.simpleButton_Cancel.Text = "Cancel";
            this.simpleButton_Cancel.Click += new System.EventHandler(this.simpleButton_Cancel_Click);
            // 
            // comboBoxEdit_EndIndex
            // 
            this.comboBoxEdit_EndIndex.EditValue = "EndIndex";
            this.comboBoxEdit_EndIndex.Location = new System.Drawing.Point(264, 88);
            this.comboBoxEdit_EndIndex.Name = "comboBoxEdit_EndIndex";
            this.comboBoxEdit_EndIndex.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_EndIndex.Size = new System.Drawing.Size(63, 21);
            this.comboBoxEdit_EndIndex.TabIndex = 29;
            this.comboBoxEdit_EndIndex.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_EndIndex_Validating);
            this.comboBoxEdit_EndIndex.Validated += new System.EventHandler(this.comboBoxEdit_EndIndex_Validated);
            this.comboBoxEdit_EndIndex.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_EndIndex_KeyUp);
            this.comboBoxEdit_EndIndex.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_EndIndex_SelectedIndexChanged);
            // 
            // label_EndIndex
            // 
            this.label_EndIndex.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_EndIndex.Location = new System.Drawing.Point(24, 88);
            this.label_EndIndex.Name = "label_EndIndex";
            this.label_EndIndex.Size = new System.Drawing.Size(224, 19);
            this.label_EndIndex.TabIndex = 28;
            this.label_EndIndex.Text = "End Index :";
            // 
            // comboBoxEdit_BeginIndex
            // 
            this.comboBoxEdit_BeginIndex.EditValue = "BeginIndex";
            this.comboBoxEdit_BeginIndex.Location = new System.Drawing.Point(264, 64);
            this.comboBoxEdit_BeginIndex.Name = "comboBoxEdit_BeginIndex";
            this.comboBoxEdit_BeginIndex.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_BeginIndex.Size = new System.Drawing.Size(63, 21);
            this.comboBoxEdit_BeginIndex.TabIndex = 27;
            this.comboBoxEdit_BeginIndex.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_BeginIndex_Validating);
            this.comboBoxEdit_BeginIndex.Validated += new System.EventHandler(this.comboBoxEdit_BeginIndex_Validated);
            this.comboBoxEdit_BeginIndex.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_BeginIndex_KeyUp);
            this.comboBoxEdit_BeginIndex.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_BeginIndex_SelectedIndexChanged);
            // 
            // label_BeginIndex
            // 
            this.label_BeginIndex.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label_BeginIndex.Location = new System.Drawing.Point(24, 64);
            this.label_BeginIndex.Name = "label_BeginIndex";
            this.label_BeginIndex.Size = new System.Drawing.Size(224, 19);
            this.label_BeginIndex.TabIndex = 26;
            this.label_BeginIndex.Text = "Begin Index :";
            // 
            // label_Prefix
            // 
            this.label_Prefix.Location = new System.Drawing.Point(24, 16);
            this.label_Prefix.Name = "label_Prefix";
            this.label_Prefix.Size = new System.Drawing.Size(88, 23);
            this.label_Prefix.TabIndex = 30;
            this.label_Prefix.Text = "Prefix";
            // 
            // textEdit_Prefix
            // 
            this.textEdit_Prefix.EditValue = "textEdit_Prefix";
            this.textEdit_Prefix.Location = new System.Drawing.Point(152, 16);
            this.textEdit_Prefix.Name = "textEdit_Prefix";
            this.textEdit_Prefix.Size = new System.Drawing.Size(176, 21);
            this.textEdit_Prefix.TabIndex = 32;
            this.textEdit_Prefix.Validating += new System.ComponentModel.CancelEventHandler(this.textEdit_Prefix_Validating);
            this.textEdit_Prefix.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textEdit_Prefix_KeyUp);
            this.textEdit_Prefix.Validated += new System.EventHandler(this.textEdit_Prefix_Validated);
            // 
            // SamplePlateFillingSettings
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(359, 222);
            this.ControlBox = false;
            this.Controls.Add(this.textEdit_Prefix);
            this.Controls.Add(this.label_Prefix);
            this.Controls.Add(this.comboBoxEdit_EndIndex);
            this.Controls.Add(this.label_EndIndex);
            this.Controls.Add(this.comboBoxEdit_BeginIndex);
            this.Controls.Add(this.label_BeginIndex);
            this.Controls.Add(this.simpleButton_Cancel);
            this.Controls.Add(this.simpleButton_Ok);
            this.Name = "SamplePlateFillingSettings";
            this.Text = "Sample Plate Filling Settings";
            this.Load += new System.EventHandler(this.SamplePlateFillingSettings_Load);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_EndIndex.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_BeginIndex.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Prefix.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

		private void SamplePlateFillingSettings_Load(object sender, System.EventArgs e)
		{
			// With CausesValidation false, focus moving onto this editor does not validate the
			// editor being left, so validation runs through the explicit DoValidate calls instead.
			textEdit_Prefix.CausesValidation = false;
			// Replaces the designer's placeholder text with the default prefix.
			textEdit_Prefix.EditValue = "S";
			
			// Only 1 to 96 are listed, but the validator also accepts typed values up to 100000.
			for (int i=1; i<=96; i++)
			{
				comboBoxEdit_BeginIndex.Properties.Items.Add(i);
			}
			comboBoxEdit_BeginIndex.CausesValidation = false;
			comboBoxEdit_BeginIndex.EditValue = 1;
			
			for (int i=1; i<=96; i++)
			{
				comboBoxEdit_EndIndex.Properties.Items.Add(i);
			}
			comboBoxEdit_EndIndex.CausesValidation = false;
			// Begin 1 and end 96 select the whole listed range by default.
			comboBoxEdit_EndIndex.EditValue = 96;
			
			// Runs after the defaults so that the localized texts replace the designer's English
			// captions.
			UpdatePhrases();
		}


		public void UpdatePhrases()
		{
            // The two phrases are joined with no separator.
            this.Text = mainForm.phraseList["Fill"] + mainForm.phraseList["Sample"];
			this.Font = mainForm.UsedFont;
		
			label_Prefix.Text = mainForm.phraseList["Prefix"];
			label_Prefix.Font = mainForm.UsedFont;
		
			label_BeginIndex.Text = mainForm.phraseList["Begin Index"] + " : ";
			label_BeginIndex.Font = mainForm.UsedFont;
		
			label_EndIndex.Text = mainForm.phraseList["End Index"] + " : ";
			label_EndIndex.Font = mainForm.UsedFont;	
		}
		private void comboBoxEdit_BeginIndex_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Every key except Enter triggers validation, so an invalid value shows its message on
			// each further keystroke.
			if (e.KeyCode != Keys.Enter)
				comboBoxEdit_BeginIndex.DoValidate(); 
		}

		private void comboBoxEdit_BeginIndex_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			comboBoxEdit_BeginIndex.DoValidate();
		}
		
		
		public bool comboBoxEdit_BeginIndex_ValidatingCanceled = false;
		/// <summary>
		/// Convert.ToInt32 throws on non-numeric text, which the catch turns into the same message.
		/// A null EditValue converts to 0 and fails the range check. For example, "0" is rejected
		/// and "250" is accepted although it is not listed.
		/// </summary>
		private void comboBoxEdit_BeginIndex_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			int iValue = -1;
			
			try 
			{
				iValue = Convert.ToInt32(comboBoxEdit_BeginIndex.EditValue);
				if (iValue > 100000 ||iValue < 1)
				{
					MessageBox.Show(mainForm.phraseList["The Begin Index is not supported"]);
					e.Cancel = true;
				}
			}
			catch (System.Exception)
			{
				MessageBox.Show(mainForm.phraseList["The Begin Index is not supported"]);
				e.Cancel = true;
			}
			// The OK handler reads this flag, so it must reflect the most recent validation.
			this.comboBoxEdit_BeginIndex_ValidatingCanceled = e.Cancel;	
		}

		private void comboBoxEdit_BeginIndex_Validated(object sender, System.EventArgs e)
		{
		
		}

		private void comboBoxEdit_EndIndex_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Enter)
				comboBoxEdit_EndIndex.DoValidate(); 
		}

		private void comboBoxEdit_EndIndex_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			comboBoxEdit_EndIndex.DoValidate();
		}
		

		
		public bool comboBoxEdit_EndIndex_ValidatingCanceled = false;
		/// <summary>
		/// Mirrors the begin-index check; neither handler compares end with begin.
		/// </summary>
		private void comboBoxEdit_EndIndex_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
				int iValue = -1;
			
				try 
				{
					iValue = Convert.ToInt32(comboBoxEdit_EndIndex.EditValue);
					if (iValue > 100000 ||iValue < 1)
					{
						MessageBox.Show(mainForm.phraseList["The End Index is not supported"]);
						e.Cancel = true;
					}
				}
				catch (System.Exception)
				{
					MessageBox.Show(mainForm.phraseList["The End Index is not supported"]);
					e.Cancel = true;
				}
			this.comboBoxEdit_EndIndex_ValidatingCanceled = e.Cancel;
		}

		private void comboBoxEdit_EndIndex_Validated(object sender, System.EventArgs e)
		{
		
		}

		private void textEdit_Prefix_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Enter)
				textEdit_Prefix.DoValidate(); 
		}
	
		public bool textEdit_Prefix_ValidatingCanceled = false;
		/// <summary>
		/// The prefix must pass MainForm.ValidFileName on the editor's Text.
		/// </summary>
		private void textEdit_Prefix_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!MainForm.ValidFileName(textEdit_Prefix.Text))
			{
				e.Cancel = true;
				MessageBox.Show(mainForm.phraseList["Invalid item name"]);
			}
			this.textEdit_Prefix_ValidatingCanceled = e.Cancel;
		}

		private void textEdit_Prefix_Validated(object sender, System.EventArgs e)
		{
		
		}

		private void simpleButton_Cancel_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on a modally shown form closes it.
			this.DialogResult = DialogResult.Cancel;
		}

		private void simpleButton_Ok_Click(object sender, System.EventArgs e)
		{
			// DoValidate runs the Validating handlers, which refresh the three flags read below.
			comboBoxEdit_BeginIndex.DoValidate();
			comboBoxEdit_EndIndex.DoValidate();
			textEdit_Prefix.DoValidate();
	
			// The current begin and end values are converted directly here, once both index
			// validations have passed.
			if (this.comboBoxEdit_BeginIndex_ValidatingCanceled || this.comboBoxEdit_EndIndex_ValidatingCanceled)
				return;
			// Passes the prefix and the converted indices to the step list, and stops with a
			// uniqueness message if the check returns false.
			if (!this.sequence_UserControl.stepList.CheckTo_FillToSelectedSteps(textEdit_Prefix.EditValue.ToString(), Convert.ToInt32(comboBoxEdit_BeginIndex.EditValue), Convert.ToInt32(comboBoxEdit_EndIndex.EditValue)))
			{
				MessageBox.Show(mainForm.phraseList["Item names have to be unique"]);
				return;
			}

			// The prefix flag is only read here, after the step-list check has already run.
			if (this.comboBoxEdit_BeginIndex_ValidatingCanceled || this.comboBoxEdit_EndIndex_ValidatingCanceled || this.textEdit_Prefix_ValidatingCanceled)
				return;

			this.DialogResult = DialogResult.OK;
		}
    }
	
}
