/*
 * Shows a modal prompt whose text box masks input with '*' and reports OK or Cancel through
 * DialogResult. The caller reads the text from the public textEdit_PassWord after the dialog
 * returns. The box starts with the designer's preset text unless the caller replaces it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ChromManager
{
	public class PassWordForm : System.Windows.Forms.Form
	{
		public DevExpress.XtraEditors.TextEdit textEdit_PassWord;
		private DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;
		private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
		private System.ComponentModel.Container components = null;

		public PassWordForm()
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textEdit_PassWord = new DevExpress.XtraEditors.TextEdit();
			this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_PassWord.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// textEdit_PassWord
			// 
			this.textEdit_PassWord.EditValue = "textEdit1";
			this.textEdit_PassWord.Location = new System.Drawing.Point(16, 16);
			this.textEdit_PassWord.Name = "textEdit_PassWord";
			this.textEdit_PassWord.Properties.PasswordChar = '*';
			this.textEdit_PassWord.Size = new System.Drawing.Size(240, 21);
			this.textEdit_PassWord.TabIndex = 0;
			// 
			// simpleButton_Cancel
			// 
			this.simpleButton_Cancel.Location = new System.Drawing.Point(40, 48);
			this.simpleButton_Cancel.Name = "simpleButton_Cancel";
			this.simpleButton_Cancel.TabIndex = 1;
			this.simpleButton_Cancel.Text = "Cancel";
			this.simpleButton_Cancel.Click += new System.EventHandler(this.simpleButton_Cancel_Click);
			// 
			// simpleButton_OK
			// 
			this.simpleButton_OK.Location = new System.Drawing.Point(176, 48);
			this.simpleButton_OK.Name = "simpleButton_OK";
			this.simpleButton_OK.TabIndex = 2;
			this.simpleButton_OK.Text = "OK";
			this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
			// 
			// PassWordForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(296, 86);
			this.ControlBox = false;
			this.Controls.Add(this.simpleButton_OK);
			this.Controls.Add(this.simpleButton_Cancel);
			this.Controls.Add(this.textEdit_PassWord);
			this.Name = "PassWordForm";
			this.Text = "Please Enter PassWord";
			((System.ComponentModel.ISupportInitialize)(this.textEdit_PassWord.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The entered text isn't checked here; judging it is left to whoever shows the dialog.
		/// </summary>
		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			this.DialogResult=DialogResult.OK;
		}

		private void simpleButton_Cancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult=DialogResult.Cancel;
		}
	}
}
