/*
 * A dialog with a DevExpress combo box, a multiline description box and OK/Cancel buttons that set
 * DialogResult. The combo's value is checked against its item list after each key release and each
 * selection change. An unsupported value shows a message, translated through mainForm.phraseList
 * when that is set, and cancels validation. mainForm must be assigned before the form loads,
 * because UpdatePhrases reads it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ChromManager
{
	/// <summary>
	/// Summary description for GenericCombo.
	/// </summary>
	public class GenericCombo : System.Windows.Forms.Form
	{
		public DevExpress.XtraEditors.SimpleButton simpleButton_OK;
		public System.Windows.Forms.TextBox textBox_Descriptions;
		public System.Windows.Forms.Label label_Descriptions;
		public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_Items;
		private DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;
		public MainForm mainForm = null;
		/// <summary>
		/// Set to false by a selection change and back to true once validation succeeds. While it
		/// is true, validation is skipped whenever the combo lacks focus.
		/// </summary>
		public bool comboBoxEdit_Items_SelectedIndexChanged_Validated = true;

		private System.ComponentModel.Container components = null;

		public GenericCombo()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
			this.textBox_Descriptions = new System.Windows.Forms.TextBox();
			this.label_Descriptions = new System.Windows.Forms.Label();
			this.comboBoxEdit_Items = new DevExpress.XtraEditors.ComboBoxEdit();
			this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Items.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// simpleButton_OK
			// 
			this.simpleButton_OK.Location = new System.Drawing.Point(104, 224);
			this.simpleButton_OK.Name = "simpleButton_OK";
			this.simpleButton_OK.Size = new System.Drawing.Size(152, 32);
			this.simpleButton_OK.TabIndex = 7;
			this.simpleButton_OK.Text = "OK";
			this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
			// 
			// textBox_Descriptions
			// 
			this.textBox_Descriptions.Location = new System.Drawing.Point(40, 112);
			this.textBox_Descriptions.Multiline = true;
			this.textBox_Descriptions.Name = "textBox_Descriptions";
			this.textBox_Descriptions.Size = new System.Drawing.Size(536, 96);
			this.textBox_Descriptions.TabIndex = 6;
			this.textBox_Descriptions.Text = "Descriptions";
			// 
			// label_Descriptions
			// 
			this.label_Descriptions.Location = new System.Drawing.Point(16, 80);
			this.label_Descriptions.Name = "label_Descriptions";
			this.label_Descriptions.Size = new System.Drawing.Size(240, 23);
			this.label_Descriptions.TabIndex = 5;
			this.label_Descriptions.Text = "Descriptions";
			// 
			// comboBoxEdit_Items
			// 
			this.comboBoxEdit_Items.EditValue = "comboBoxEdit1";
			this.comboBoxEdit_Items.Location = new System.Drawing.Point(16, 8);
			this.comboBoxEdit_Items.Name = "comboBoxEdit_Items";
			this.comboBoxEdit_Items.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																														new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEdit_Items.Properties.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("PMingLiU", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Default, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Window, System.Drawing.SystemColors.WindowText);
			this.comboBoxEdit_Items.Size = new System.Drawing.Size(552, 29);
			this.comboBoxEdit_Items.TabIndex = 4;
			this.comboBoxEdit_Items.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_Items_Validating);
			this.comboBoxEdit_Items.Validated += new System.EventHandler(this.comboBoxEdit_Items_Validated);
			this.comboBoxEdit_Items.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit_Items_SelectedIndexChanged);
			this.comboBoxEdit_Items.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_Items_KeyUp);
			// 
			// simpleButton_Cancel
			// 
			this.simpleButton_Cancel.Location = new System.Drawing.Point(312, 224);
			this.simpleButton_Cancel.Name = "simpleButton_Cancel";
			this.simpleButton_Cancel.Size = new System.Drawing.Size(160, 32);
			this.simpleButton_Cancel.TabIndex = 8;
			this.simpleButton_Cancel.Text = "Cancel";
			this.simpleButton_Cancel.Click += new System.EventHandler(this.simpleButton_Cancel_Click);
			// 
			// GenericCombo
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(584, 266);
			this.Controls.Add(this.simpleButton_Cancel);
			this.Controls.Add(this.simpleButton_OK);
			this.Controls.Add(this.textBox_Descriptions);
			this.Controls.Add(this.label_Descriptions);
			this.Controls.Add(this.comboBoxEdit_Items);
			this.Name = "GenericCombo";
			this.Text = "GenericCombo";
			this.Load += new System.EventHandler(this.GenericCombo_Load);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Items.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void GenericCombo_Load(object sender, System.EventArgs e)
		{
			UpdatePhrases();
		}

		public void UpdatePhrases()
		{
			// With no phrase list, only the text is reset and the label keeps its designer font.
			if (mainForm.phraseList != null)
			{
				label_Descriptions.Text = mainForm.phraseList["Descriptions"];
				label_Descriptions.Font = mainForm.UsedFont;
			}
			else
			{
				label_Descriptions.Text = "Descriptions";
			}
		}

		private void comboBoxEdit_Items_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (comboBoxEdit_Items.CausesValidation)
				comboBoxEdit_Items.DoValidate();
		}

		private void comboBoxEdit_Items_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (comboBoxEdit_Items.CausesValidation)
			{
				// Clearing the flag makes the item check run even when the combo is not focused.
				comboBoxEdit_Items_SelectedIndexChanged_Validated = false;
				comboBoxEdit_Items.DoValidate();
			}
		}

		private void comboBoxEdit_Items_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (comboBoxEdit_Items_SelectedIndexChanged_Validated && !comboBoxEdit_Items.Focused)
				return;

			// Any EditValue that is not in Items fails, including free text typed into the combo.
			if (!comboBoxEdit_Items.Properties.Items.Contains(comboBoxEdit_Items.EditValue))
			{
				if (mainForm.phraseList != null)
					MessageBox.Show(mainForm.phraseList["The setting value is not supported"]);
				else
					MessageBox.Show("The setting value is not supported");
				// Cancelling stops Validated from running, so the flag stays false until a valid
				// value is entered.
				e.Cancel = true;
			}
		}

		private void comboBoxEdit_Items_Validated(object sender, System.EventArgs e)
		{
			if (comboBoxEdit_Items_SelectedIndexChanged_Validated && !comboBoxEdit_Items.Focused)
				return;

			comboBoxEdit_Items_SelectedIndexChanged_Validated = true;
		}

		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			
			// Setting DialogResult closes the form when it was opened with ShowDialog.
			this.DialogResult = DialogResult.OK;           
		}

		private void simpleButton_Cancel_Click(object sender, System.EventArgs e)
		{
			
			this.DialogResult = DialogResult.Cancel;
		}		
	}
}
