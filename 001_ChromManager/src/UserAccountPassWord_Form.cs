/*
 * A dialog that checks an account's password and, once that password is known, lets a new one be
 * set. On load the passed account is copied into a working copy, and the fields for the new
 * password are unlocked either at once (no stored password) or after the current one is typed
 * correctly. OK either saves the new password through mainForm and logs a change plus a log-in, or
 * just checks the entered password and logs a log-in. The caller reads DialogResult and the
 * view-only check box afterwards.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
namespace ChromManager
{
	public class UserAccountPassWord_Form : System.Windows.Forms.Form
	{
		private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
		private System.Windows.Forms.Label label_PassWord;
		private DevExpress.XtraEditors.TextEdit textEdit_PassWord;
		private DevExpress.XtraEditors.TextEdit textEdit_NewPassWord;
		private DevExpress.XtraEditors.TextEdit textEdit_ConfirmPassWord;
		private System.Windows.Forms.Label label_ConfirmPassWord;
		private DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;
		private System.Windows.Forms.Label label_NewPassWord;
		public System.Windows.Forms.CheckBox checkBox_ViewAndPrintDataOnly;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The account passed in; it is overwritten only when a new password is saved.
		/// </summary>
		public UserAccount userAccount = null;
		public UserAccount userAccount_new = null;
	    /// <summary>
	    /// Must be set by the caller before the form loads, because UpdatePhrases and the OK
	    /// handler read its phraseList and call its save and log methods.
	    /// </summary>
	    public MainForm mainForm = null;

		public UserAccountPassWord_Form(UserAccount userAccount)
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			this.userAccount = userAccount;
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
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

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UserAccountPassWord_Form));
            this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
            this.label_PassWord = new System.Windows.Forms.Label();
            this.textEdit_PassWord = new DevExpress.XtraEditors.TextEdit();
            this.textEdit_NewPassWord = new DevExpress.XtraEditors.TextEdit();
            this.label_NewPassWord = new System.Windows.Forms.Label();
            this.textEdit_ConfirmPassWord = new DevExpress.XtraEditors.TextEdit();
            this.label_ConfirmPassWord = new System.Windows.Forms.Label();
            this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.checkBox_ViewAndPrintDataOnly = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_PassWord.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_NewPassWord.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_ConfirmPassWord.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButton_OK
            // 
            this.simpleButton_OK.Location = new System.Drawing.Point(104, 232);
            this.simpleButton_OK.Name = "simpleButton_OK";
            this.simpleButton_OK.Size = new System.Drawing.Size(112, 48);
            this.simpleButton_OK.TabIndex = 9;
            this.simpleButton_OK.Text = "OK";
            this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
            // 
            // label_PassWord
            // 
            this.label_PassWord.Location = new System.Drawing.Point(40, 32);
            this.label_PassWord.Name = "label_PassWord";
            this.label_PassWord.TabIndex = 10;
            this.label_PassWord.Text = "Pass Word";
            // 
            // textEdit_PassWord
            // 
            this.textEdit_PassWord.EditValue = "";
            this.textEdit_PassWord.Location = new System.Drawing.Point(224, 32);
            this.textEdit_PassWord.Name = "textEdit_PassWord";
            this.textEdit_PassWord.Properties.PasswordChar = '*';
            this.textEdit_PassWord.Size = new System.Drawing.Size(192, 21);
            this.textEdit_PassWord.TabIndex = 11;
            this.textEdit_PassWord.Validating += new System.ComponentModel.CancelEventHandler(this.textEdit_PassWord_Validating);
            this.textEdit_PassWord.EditValueChanged += new System.EventHandler(this.textEdit_PassWord_EditValueChanged);
            // 
            // textEdit_NewPassWord
            // 
            this.textEdit_NewPassWord.EditValue = "";
            this.textEdit_NewPassWord.Location = new System.Drawing.Point(224, 80);
            this.textEdit_NewPassWord.Name = "textEdit_NewPassWord";
            this.textEdit_NewPassWord.Properties.PasswordChar = '*';
            this.textEdit_NewPassWord.Size = new System.Drawing.Size(192, 21);
            this.textEdit_NewPassWord.TabIndex = 13;
            // 
            // label_NewPassWord
            // 
            this.label_NewPassWord.Location = new System.Drawing.Point(40, 80);
            this.label_NewPassWord.Name = "label_NewPassWord";
            this.label_NewPassWord.TabIndex = 12;
            this.label_NewPassWord.Text = "New Pass Word";
            // 
            // textEdit_ConfirmPassWord
            // 
            this.textEdit_ConfirmPassWord.EditValue = "";
            this.textEdit_ConfirmPassWord.Location = new System.Drawing.Point(224, 128);
            this.textEdit_ConfirmPassWord.Name = "textEdit_ConfirmPassWord";
            this.textEdit_ConfirmPassWord.Properties.PasswordChar = '*';
            this.textEdit_ConfirmPassWord.Size = new System.Drawing.Size(192, 21);
            this.textEdit_ConfirmPassWord.TabIndex = 15;
            // 
            // label_ConfirmPassWord
            // 
            this.label_ConfirmPassWord.Location = new System.Drawing.Point(40, 128);
            this.label_ConfirmPassWord.Name = "label_ConfirmPassWord";
            this.label_ConfirmPassWord.TabIndex = 14;
            this.label_ConfirmPassWord.Text = "Confirm Pass Word";
            // 
            // simpleButton_Cancel
            // 
            this.simpleButton_Cancel.Location = new System.Drawing.Point(296, 240);
            this.simpleButton_Cancel.Name = "simpleButton_Cancel";
            this.simpleButton_Cancel.Size = new System.Drawing.Size(112, 32);
            this.simpleButton_Cancel.TabIndex = 64;
            this.simpleButton_Cancel.Text = "Cancel";
            this.simpleButton_Cancel.Click += new System.EventHandler(this.simpleButton_Cancel_Click);
            // 
            // checkBox_ViewAndPrintDataOnly
            // 
            this.checkBox_ViewAndPrintDataOnly.AutoCheck = false;
            this.checkBox_ViewAndPrintDataOnly.Location = new System.Drawing.Point(40, 184);
            this.checkBox_ViewAndPrintDataOnly.Name = "checkBox_ViewAndPrintDataOnly";
            this.checkBox_ViewAndPrintDataOnly.Size = new System.Drawing.Size(224, 24);
            this.checkBox_ViewAndPrintDataOnly.TabIndex = 65;
            this.checkBox_ViewAndPrintDataOnly.Text = "View and print data only";
            this.checkBox_ViewAndPrintDataOnly.Click += new System.EventHandler(this.checkBox_ViewAndPrintDataOnly_Click);
            // 
            // UserAccountPassWord_Form
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(552, 302);
            this.Controls.Add(this.checkBox_ViewAndPrintDataOnly);
            this.Controls.Add(this.simpleButton_Cancel);
            this.Controls.Add(this.textEdit_ConfirmPassWord);
            this.Controls.Add(this.label_ConfirmPassWord);
            this.Controls.Add(this.textEdit_NewPassWord);
            this.Controls.Add(this.label_NewPassWord);
            this.Controls.Add(this.textEdit_PassWord);
            this.Controls.Add(this.label_PassWord);
            this.Controls.Add(this.simpleButton_OK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "UserAccountPassWord_Form";
            this.Text = "UserAccountPassWord_Form";
            this.Load += new System.EventHandler(this.UserAccountPassWord_Form_Load);
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_PassWord.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_NewPassWord.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_ConfirmPassWord.Properties)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		private void UserAccountPassWord_Form_Load(object sender, System.EventArgs e)
		{
			// Edits go to a copy, so userAccount stays unchanged if the dialog is cancelled.
			userAccount_new = new UserAccount( null);
			userAccount_new.CopyFrom( userAccount);

			// An empty stored password leaves nothing to verify, so the new-password fields open
			// directly.
			if( userAccount_new.logInPassWord == "" )
			{
				this.label_PassWord.Enabled = false;
				this.textEdit_PassWord.Enabled = false;

				this.label_NewPassWord.Enabled = true;
				this.textEdit_NewPassWord.Enabled = true;

				this.label_ConfirmPassWord.Enabled = true;
				this.textEdit_ConfirmPassWord.Enabled = true;
			}
			else
			{
				this.label_PassWord.Enabled = true;
				this.textEdit_PassWord.Enabled = true;

				this.label_NewPassWord.Enabled = false;
				this.textEdit_NewPassWord.Enabled = false;

				this.label_ConfirmPassWord.Enabled = false;
				this.textEdit_ConfirmPassWord.Enabled = false;
			}

		    UpdatePhrases();
		}

		// 更新窗口中的语言词条
        public void UpdatePhrases()
        {
            this.Text = mainForm.phraseList["User Account Pass Word"];
            label_PassWord.Text = mainForm.phraseList["Pass Word"];
            label_NewPassWord.Text = mainForm.phraseList["New Pass Word"];
            label_ConfirmPassWord.Text = mainForm.phraseList["Confirm Pass Word"];
            checkBox_ViewAndPrintDataOnly.Text = mainForm.phraseList["View and print data only"];
        }

		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			// Text in either new or confirm field means a password change. Both must be filled and
			// equal; for example "abc" against "abd" shows the confirm prompt and keeps the dialog
			// open.
			if( Convert.ToString( textEdit_NewPassWord.EditValue) != "" 
				||
				Convert.ToString( textEdit_ConfirmPassWord.EditValue) != ""
				)
			{
				if( Convert.ToString( textEdit_NewPassWord.EditValue) == "" )
				{
                    MessageBox.Show(mainForm.phraseList["New Pass Word"]);
					return;
				}

				if( Convert.ToString( textEdit_ConfirmPassWord.EditValue) == "" )
				{
                    MessageBox.Show(mainForm.phraseList["Confirm Pass Word"]);
					return;
				}

				if( Convert.ToString( textEdit_NewPassWord.EditValue) != Convert.ToString( textEdit_ConfirmPassWord.EditValue) )
				{
                    MessageBox.Show(mainForm.phraseList["Confirm Pass Word"]);
					return;
				}

				userAccount_new.logInPassWord = Convert.ToString( textEdit_NewPassWord.EditValue);
				// The original account is updated only after every check has passed, and then it
				// is saved.
				userAccount.CopyFrom( userAccount_new);
				mainForm.SaveSecurityDB();

				mainForm.AddModiLog(UserAccount.enum_ModiLog_Type.UserAccount_PassWordChanged.ToString(), userAccount.userID );
				mainForm.AddModiLog(UserAccount.enum_ModiLog_Type.UserAccount_LogIn.ToString(), userAccount.userID );
			
				this.DialogResult = DialogResult.OK;
				return;
			}

			// No change was requested, so this is a plain log-in and the entered text must match
			// the stored password exactly.
			if( Convert.ToString( textEdit_PassWord.EditValue) != userAccount_new.logInPassWord )
			{
                MessageBox.Show(mainForm.phraseList["Invalid Pass Word"]);
				return;
			}

			mainForm.AddModiLog(UserAccount.enum_ModiLog_Type.UserAccount_LogIn.ToString(), userAccount.userID );
			
			this.DialogResult = DialogResult.OK;
		}
        /// <summary>
        /// AutoCheck is false, so the box gets ticked only here. The click closes the dialog with
        /// OK and skips every password check, leaving the caller to read Checked.
        /// </summary>
        public void checkBox_ViewAndPrintDataOnly_Click(object sender, EventArgs e)
        {
            checkBox_ViewAndPrintDataOnly.Checked = true;
            this.DialogResult = DialogResult.OK;
        }

		private void simpleButton_Cancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		private void textEdit_PassWord_EditValueChanged(object sender, System.EventArgs e)
		{
			// Forcing validation on each edit unlocks the new-password fields as soon as the typed
			// text matches.
			this.textEdit_PassWord.DoValidate();
		}

		private void textEdit_PassWord_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// On a match, the current field is locked and focus moves to OK. Pressing OK with the
			// new fields still empty then takes the log-in path.
			if( Convert.ToString( textEdit_PassWord.EditValue) == userAccount_new.logInPassWord )
			{
				this.label_PassWord.Enabled = false;
				this.textEdit_PassWord.Enabled = false;

				this.label_NewPassWord.Enabled = true;
				this.textEdit_NewPassWord.Enabled = true;

				this.label_ConfirmPassWord.Enabled = true;
				this.textEdit_ConfirmPassWord.Enabled = true;

				this.simpleButton_OK.Focus();
			}
		}
	}
}
