/*
 * A dialog for editing a calculation factor. The constructor keeps the passed CalcFactor and makes
 * a working copy, and Load fills the combo box, checkbox and translated captions from that copy
 * through mainForm.phraseList. Edits from the controls go only into the copy. EditValueChanging
 * rejects a value before EditValueChanged stores it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ChromManager
{
	public class CalcFactor_Form : System.Windows.Forms.Form
	{
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_CalcFactor;
		public System.Windows.Forms.Label label_CalcFactor;
		private System.Windows.Forms.CheckBox checkBox_ToMultiplyOrDevide;
		private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
		public MainForm mainForm = null;		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public CalcFactor calcFactor = null;
		public CalcFactor calcFactor_New = null;

		public CalcFactor_Form(CalcFactor calcFactor, MainForm mainForm)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.mainForm = mainForm;
			this.calcFactor = calcFactor;
			// Edits go to this copy, and the shown code never writes back to calcFactor.
			this.calcFactor_New = new CalcFactor(this);
			this.calcFactor_New.CopyFrom(calcFactor);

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


		private void InitializeComponent()
		{
			this.comboBoxEdit_CalcFactor = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_CalcFactor = new System.Windows.Forms.Label();
			this.checkBox_ToMultiplyOrDevide = new System.Windows.Forms.CheckBox();
			this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_CalcFactor.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// comboBoxEdit_CalcFactor
			// 
			this.comboBoxEdit_CalcFactor.EditValue = "CalcFactor";
			this.comboBoxEdit_CalcFactor.Location = new System.Drawing.Point(304, 56);
			this.comboBoxEdit_CalcFactor.Name = "comboBoxEdit_CalcFactor";
			this.comboBoxEdit_CalcFactor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																															 new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_CalcFactor.Size = new System.Drawing.Size(88, 21);
			this.comboBoxEdit_CalcFactor.TabIndex = 39;
			this.comboBoxEdit_CalcFactor.EditValueChanged += new System.EventHandler(this.comboBoxEdit_CalcFactor_EditValueChanged);
			this.comboBoxEdit_CalcFactor.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.comboBoxEdit_CalcFactor_EditValueChanging);
			// 
			// label_CalcFactor
			// 
			this.label_CalcFactor.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.label_CalcFactor.Location = new System.Drawing.Point(80, 56);
			this.label_CalcFactor.Name = "label_CalcFactor";
			this.label_CalcFactor.Size = new System.Drawing.Size(200, 24);
			this.label_CalcFactor.TabIndex = 38;
			this.label_CalcFactor.Text = "Calculation Factor";
			// 
			// checkBox_ToMultiplyOrDevide
			// 
			this.checkBox_ToMultiplyOrDevide.AutoCheck = false;
			this.checkBox_ToMultiplyOrDevide.Font = new System.Drawing.Font("PMingLiU", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.checkBox_ToMultiplyOrDevide.Location = new System.Drawing.Point(176, 96);
			this.checkBox_ToMultiplyOrDevide.Name = "checkBox_ToMultiplyOrDevide";
			this.checkBox_ToMultiplyOrDevide.Size = new System.Drawing.Size(224, 24);
			this.checkBox_ToMultiplyOrDevide.TabIndex = 40;
			this.checkBox_ToMultiplyOrDevide.Text = "To Multiply Or Devide";
			this.checkBox_ToMultiplyOrDevide.Click += new System.EventHandler(this.checkBox_ToMultiplyOrDevide_Click);
			// 
			// simpleButton_OK
			// 
			this.simpleButton_OK.Location = new System.Drawing.Point(184, 176);
			this.simpleButton_OK.Name = "simpleButton_OK";
			this.simpleButton_OK.Size = new System.Drawing.Size(168, 32);
			this.simpleButton_OK.TabIndex = 41;
			this.simpleButton_OK.Text = "OK";
			this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
			// 
			// CalcFactor_Form
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(544, 266);
			this.Controls.Add(this.simpleButton_OK);
			this.Controls.Add(this.checkBox_ToMultiplyOrDevide);
			this.Controls.Add(this.comboBoxEdit_CalcFactor);
			this.Controls.Add(this.label_CalcFactor);
			this.Name = "CalcFactor_Form";
			this.Text = "CalcFactor_Form";
			this.Load += new System.EventHandler(this.CalcFactor_Form_Load);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_CalcFactor.Properties)).EndInit();
			this.ResumeLayout(false);

		}



		private void CalcFactor_Form_Load(object sender, System.EventArgs e)
		{
			this.comboBoxEdit_CalcFactor.EditValue = this.calcFactor_New.factor;
			this.checkBox_ToMultiplyOrDevide.Checked = this.calcFactor_New.toMultiplyOrDevide;
			// mainForm must be non-null before Load, because every caption is looked up in its
			// phraseList.
			this.Text = mainForm.phraseList["Calculation Factor"] + " : " + this.calcFactor_New.name;
			this.label_CalcFactor.Text = mainForm.phraseList["Calculation Factor"];
			this.checkBox_ToMultiplyOrDevide.Text = mainForm.phraseList["To Multiply Or Devide"];
		}

		private void comboBoxEdit_CalcFactor_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
		{
			float newValue = (float)0.0;
			try
			{
				// For example, "2.5" becomes 2.5f, while "abc" throws: the message is shown and
				// the edit is cancelled, so the old value stays.
				newValue = (float)Convert.ToDouble( e.NewValue);
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
				e.Cancel = true;
				return;
			}
			// A value that converts but is zero or negative, such as "0" or "-1", is refused as
			// well.
			if(newValue <= 0)
			{
				MessageBox.Show(mainForm.phraseList["The Factor does not exist, use available one instead"]);
				e.Cancel = true;
			}
		}

		private void comboBoxEdit_CalcFactor_EditValueChanged(object sender, System.EventArgs e)
		{
			// This runs only after EditValueChanging let the value through, so the conversion sees
			// a number that already parsed.
			this.calcFactor_New.factor = (float)Convert.ToDouble(this.comboBoxEdit_CalcFactor.EditValue);
		}

		private void checkBox_ToMultiplyOrDevide_Click(object sender, System.EventArgs e)
		{
			// AutoCheck is false, so the box does not toggle itself; the click flips the copy's
			// flag and then shows it on the box.
			this.calcFactor_New.toMultiplyOrDevide = !this.calcFactor_New.toMultiplyOrDevide;
			this.checkBox_ToMultiplyOrDevide.Checked = this.calcFactor_New.toMultiplyOrDevide;
		}

		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on a modal form closes it with OK.
			this.DialogResult = DialogResult.OK;
		}


	}
}
