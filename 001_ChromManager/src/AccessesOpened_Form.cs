/*
 * Shows the eight permission flags of an AccessesOpened object as check boxes and lets the user
 * flip them one at a time. The form loads the current flags into the boxes and then fills in
 * translated captions from mainForm.phraseList. Each box click inverts its flag on accessesOpened
 * and copies the new value back to the box. It then writes a modification-log entry holding the
 * user ID and the new value. The caller must set mainForm before the form loads, because both the
 * captions and every click handler read it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ChromManager
{
	public class AccessesOpened_Form : System.Windows.Forms.Form
	{
        private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
        /// <summary>
        /// All eight boxes have AutoCheck set to false, so a click does not change Checked by
        /// itself; only the click handlers set it, from the flag.
        /// </summary>
        private CheckBox checkBox_AccountManagement;
        private CheckBox checkBox_InstrumentConfigurings;
        private CheckBox checkBox_InstrumentDatings;
        private CheckBox checkBox_InstrumentConnections;
        private CheckBox checkBox_PrintReport;
        private CheckBox checkBox_SequenceOpen;
        private CheckBox checkBox_SequenceSave;
        private CheckBox checkBox_SequenceNew;


        /// <summary>
        /// Each click writes its flag here straight away. OK only sets DialogResult, so it neither
        /// applies nor undoes these changes.
        /// </summary>
        public AccessesOpened accessesOpened = null;
        /// <summary>
        /// Used for the window title and as the first part of every log entry. UpdatePhrases
        /// fetches it again.
        /// </summary>
        public UserAccount userAccount = null;
        
        /// <summary>
        /// The constructor never sets this. If it is still null when the form loads, UpdatePhrases
        /// throws, and so does any click handler.
        /// </summary>
        public MainForm mainForm = null;
		/// <summary>
		/// 필수 디자이너 변수입니다.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AccessesOpened_Form(AccessesOpened accessesOpened)
		{
			//
			// Windows Form 디자이너 지원에 필요합니다.
			//
			InitializeComponent();
            this.accessesOpened = accessesOpened;
            // Finds the owning account through the parent lookup by the name "UserAccount". The
            // cast throws if that lookup returns an object of a different type.
            userAccount = (UserAccount)accessesOpened.Get_ParentObject("UserAccount");
		}

		/// <summary>
		/// 사용중인 모든 리소스를 정리합니다.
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

		#region Windows Form 디자이너에서 생성한 코드
		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다. 
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
            this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
            this.checkBox_AccountManagement = new System.Windows.Forms.CheckBox();
            this.checkBox_InstrumentConfigurings = new System.Windows.Forms.CheckBox();
            this.checkBox_InstrumentDatings = new System.Windows.Forms.CheckBox();
            this.checkBox_InstrumentConnections = new System.Windows.Forms.CheckBox();
            this.checkBox_SequenceNew = new System.Windows.Forms.CheckBox();
            this.checkBox_PrintReport = new System.Windows.Forms.CheckBox();
            this.checkBox_SequenceOpen = new System.Windows.Forms.CheckBox();
            this.checkBox_SequenceSave = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // simpleButton_OK
            // 
            this.simpleButton_OK.Location = new System.Drawing.Point(216, 336);
            this.simpleButton_OK.Name = "simpleButton_OK";
            this.simpleButton_OK.Size = new System.Drawing.Size(112, 40);
            this.simpleButton_OK.TabIndex = 8;
            this.simpleButton_OK.Text = "OK";
            this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
            // 
            // checkBox_AccountManagement
            // 
            this.checkBox_AccountManagement.AutoCheck = false;
            this.checkBox_AccountManagement.Location = new System.Drawing.Point(120, 32);
            this.checkBox_AccountManagement.Name = "checkBox_AccountManagement";
            this.checkBox_AccountManagement.Size = new System.Drawing.Size(320, 24);
            this.checkBox_AccountManagement.TabIndex = 57;
            this.checkBox_AccountManagement.Text = "Account Management";
            this.checkBox_AccountManagement.Click += new System.EventHandler(this.checkBox_AccountManagement_Click);
            // 
            // checkBox_InstrumentConfigurings
            // 
            this.checkBox_InstrumentConfigurings.AutoCheck = false;
            this.checkBox_InstrumentConfigurings.Location = new System.Drawing.Point(120, 72);
            this.checkBox_InstrumentConfigurings.Name = "checkBox_InstrumentConfigurings";
            this.checkBox_InstrumentConfigurings.Size = new System.Drawing.Size(320, 24);
            this.checkBox_InstrumentConfigurings.TabIndex = 58;
            this.checkBox_InstrumentConfigurings.Text = "Instrument Configurings";
            this.checkBox_InstrumentConfigurings.Click += new System.EventHandler(this.checkBox_InstrumentConfigurings_Click);
            // 
            // checkBox_InstrumentDatings
            // 
            this.checkBox_InstrumentDatings.AutoCheck = false;
            this.checkBox_InstrumentDatings.Location = new System.Drawing.Point(120, 104);
            this.checkBox_InstrumentDatings.Name = "checkBox_InstrumentDatings";
            this.checkBox_InstrumentDatings.Size = new System.Drawing.Size(320, 24);
            this.checkBox_InstrumentDatings.TabIndex = 59;
            this.checkBox_InstrumentDatings.Text = "Instrument Datings";
            this.checkBox_InstrumentDatings.Click += new System.EventHandler(this.checkBox_InstrumentDatings_Click);
            // 
            // checkBox_InstrumentConnections
            // 
            this.checkBox_InstrumentConnections.AutoCheck = false;
            this.checkBox_InstrumentConnections.Location = new System.Drawing.Point(120, 144);
            this.checkBox_InstrumentConnections.Name = "checkBox_InstrumentConnections";
            this.checkBox_InstrumentConnections.Size = new System.Drawing.Size(320, 24);
            this.checkBox_InstrumentConnections.TabIndex = 60;
            this.checkBox_InstrumentConnections.Text = "Instrument Connections";
            this.checkBox_InstrumentConnections.Click += new System.EventHandler(this.checkBox_InstrumentConnections_Click);
            // 
            // checkBox_SequenceNew
            // 
            this.checkBox_SequenceNew.AutoCheck = false;
            this.checkBox_SequenceNew.Location = new System.Drawing.Point(120, 184);
            this.checkBox_SequenceNew.Name = "checkBox_SequenceNew";
            this.checkBox_SequenceNew.Size = new System.Drawing.Size(320, 24);
            this.checkBox_SequenceNew.TabIndex = 61;
            this.checkBox_SequenceNew.Text = "Sequence New";
            this.checkBox_SequenceNew.Click += new System.EventHandler(this.checkBox_SequenceNew_Click);
            // 
            // checkBox_PrintReport
            // 
            this.checkBox_PrintReport.AutoCheck = false;
            this.checkBox_PrintReport.Location = new System.Drawing.Point(120, 304);
            this.checkBox_PrintReport.Name = "checkBox_PrintReport";
            this.checkBox_PrintReport.Size = new System.Drawing.Size(320, 24);
            this.checkBox_PrintReport.TabIndex = 62;
            this.checkBox_PrintReport.Text = "Print Report";
            this.checkBox_PrintReport.Click += new System.EventHandler(this.checkBox_PrintReport_Click);
            // 
            // checkBox_SequenceOpen
            // 
            this.checkBox_SequenceOpen.AutoCheck = false;
            this.checkBox_SequenceOpen.Location = new System.Drawing.Point(120, 224);
            this.checkBox_SequenceOpen.Name = "checkBox_SequenceOpen";
            this.checkBox_SequenceOpen.Size = new System.Drawing.Size(320, 24);
            this.checkBox_SequenceOpen.TabIndex = 63;
            this.checkBox_SequenceOpen.Text = "Sequence Open";
            this.checkBox_SequenceOpen.Click += new System.EventHandler(this.checkBox_SequenceOpen_Click);
            // 
            // checkBox_SequenceSave
            // 
            this.checkBox_SequenceSave.AutoCheck = false;
            this.checkBox_SequenceSave.Location = new System.Drawing.Point(120, 264);
            this.checkBox_SequenceSave.Name = "checkBox_SequenceSave";
            this.checkBox_SequenceSave.Size = new System.Drawing.Size(320, 24);
            this.checkBox_SequenceSave.TabIndex = 64;
            this.checkBox_SequenceSave.Text = "Sequence Save";
            this.checkBox_SequenceSave.Click += new System.EventHandler(this.checkBox_SequenceSave_Click);
            // 
            // AccessesOpened_Form
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(536, 390);
            this.ControlBox = false;
            this.Controls.Add(this.checkBox_SequenceSave);
            this.Controls.Add(this.checkBox_SequenceOpen);
            this.Controls.Add(this.checkBox_PrintReport);
            this.Controls.Add(this.checkBox_SequenceNew);
            this.Controls.Add(this.checkBox_InstrumentConnections);
            this.Controls.Add(this.checkBox_InstrumentDatings);
            this.Controls.Add(this.checkBox_InstrumentConfigurings);
            this.Controls.Add(this.checkBox_AccountManagement);
            this.Controls.Add(this.simpleButton_OK);
            this.Name = "AccessesOpened_Form";
            this.Text = "AccessesOpened_Form";
            this.Load += new System.EventHandler(this.AccessesOpened_Form_Load);
            this.ResumeLayout(false);

        }
		#endregion

        private void AccessesOpened_Form_Load(object sender, EventArgs e)
        {
            // Copies the stored flags into the boxes before any click can happen, so each box
            // starts out matching its flag.
            checkBox_AccountManagement.Checked = accessesOpened.accountManagement;
            checkBox_InstrumentConfigurings.Checked = accessesOpened.instrumentConfigurings;
            checkBox_InstrumentDatings.Checked = accessesOpened.instrumentDatings;
            checkBox_InstrumentConnections.Checked = accessesOpened.instrumentConnections;
            checkBox_SequenceNew.Checked = accessesOpened.sequenceNew;
            checkBox_SequenceOpen.Checked = accessesOpened.sequenceOpen;
            checkBox_SequenceSave.Checked = accessesOpened.sequenceSave;
            checkBox_PrintReport.Checked = accessesOpened.printReport;

            UpdatePhrases();

        }

        /// <summary>
        /// Sets the title and the captions from phraseList, using the English caption texts as
        /// keys. It can be called again to refresh the texts after the phrase list changes.
        /// </summary>
        public void UpdatePhrases()
        {
            // Fetches the account again so the title shows whichever account currently owns
            // accessesOpened.
            userAccount = (UserAccount)accessesOpened.Get_ParentObject("UserAccount");
            // For user ID "u1", the title becomes "u1: " followed by the phrase stored under
            // "Accesses Opened".
            this.Text = userAccount.userID + ": " + mainForm.phraseList["Accesses Opened"];
            
            checkBox_AccountManagement.Text = mainForm.phraseList["Account Management"];
            checkBox_InstrumentConfigurings.Text = mainForm.phraseList["Instrument Configurings"];
            checkBox_InstrumentDatings.Text = mainForm.phraseList["Instrument Datings"];
            checkBox_InstrumentConnections.Text = mainForm.phraseList["Instrument Connections"];
            checkBox_SequenceNew.Text = mainForm.phraseList["Sequence New"];
            checkBox_SequenceOpen.Text = mainForm.phraseList["Sequence Open"];
            checkBox_SequenceSave.Text = mainForm.phraseList["Sequence Save"];
            checkBox_PrintReport.Text = mainForm.phraseList["Print Report"];
        }

        /// <summary>
        /// Setting DialogResult closes the form when it was opened with ShowDialog. The flags were
        /// already saved by the click handlers.
        /// </summary>
        private void simpleButton_OK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Each click handler follows the same order: invert the flag, mirror it to the box, then
        /// log it. Logging after the inversion records the new value; for example, a flag that was
        /// false is logged as "u1, True", because Convert.ToString of a bool gives "True" or
        /// "False".
        /// </summary>
        private void checkBox_AccountManagement_Click(object sender, EventArgs e)
        {
            accessesOpened.accountManagement = !accessesOpened.accountManagement;
            checkBox_AccountManagement.Checked = accessesOpened.accountManagement;
            // The enum member name is passed as a string and tells the log which flag changed.
            mainForm.AddModiLog(AccessesOpened.enum_ModiLog_Type.AccessesOpened_Change_AccountManagement.ToString(), userAccount.userID + ", " + Convert.ToString(accessesOpened.accountManagement));
        }

        private void checkBox_InstrumentConfigurings_Click(object sender, EventArgs e)
        {
            // Same toggle, mirror and log order as the account-management handler.
            accessesOpened.instrumentConfigurings = !accessesOpened.instrumentConfigurings;
            checkBox_InstrumentConfigurings.Checked = accessesOpened.instrumentConfigurings;
            mainForm.AddModiLog(AccessesOpened.enum_ModiLog_Type.AccessesOpened_Change_InstrumentConfigurings.ToString(), userAccount.userID + ", " + Convert.ToString(accessesOpened.instrumentConfigurings));
        }

        private void checkBox_InstrumentDatings_Click(object sender, EventArgs e)
        {
            // Same toggle, mirror and log order as the account-management handler.
            accessesOpened.instrumentDatings = !accessesOpened.instrumentDatings;
            checkBox_InstrumentDatings.Checked = accessesOpened.instrumentDatings;
            mainForm.AddModiLog(AccessesOpened.enum_ModiLog_Type.AccessesOpened_Change_InstrumentDatings.ToString(), userAccount.userID + ", " + Convert.ToString(accessesOpened.instrumentDatings));
        }

        private void checkBox_InstrumentConnections_Click(object sender, EventArgs e)
        {
            // Same toggle, mirror and log order as the account-management handler.
            accessesOpened.instrumentConnections = !accessesOpened.instrumentConnections;
            checkBox_InstrumentConnections.Checked = accessesOpened.instrumentConnections;
            mainForm.AddModiLog(AccessesOpened.enum_ModiLog_Type.AccessesOpened_Change_InstrumentConnections.ToString(), userAccount.userID + ", " + Convert.ToString(accessesOpened.instrumentConnections));
        }

        private void checkBox_SequenceNew_Click(object sender, EventArgs e)
        {
            // Same toggle, mirror and log order as the account-management handler.
            accessesOpened.sequenceNew = !accessesOpened.sequenceNew;
            checkBox_SequenceNew.Checked = accessesOpened.sequenceNew;
            mainForm.AddModiLog(AccessesOpened.enum_ModiLog_Type.AccessesOpened_Change_SequenceNew.ToString(), userAccount.userID + ", " + Convert.ToString(accessesOpened.sequenceNew));
        }

        private void checkBox_SequenceOpen_Click(object sender, EventArgs e)
        {
            // Same toggle, mirror and log order as the account-management handler.
            accessesOpened.sequenceOpen = !accessesOpened.sequenceOpen;
            checkBox_SequenceOpen.Checked = accessesOpened.sequenceOpen;
            mainForm.AddModiLog(AccessesOpened.enum_ModiLog_Type.AccessesOpened_Change_SequenceOpen.ToString(), userAccount.userID + ", " + Convert.ToString(accessesOpened.sequenceOpen));
        }

        private void checkBox_SequenceSave_Click(object sender, EventArgs e)
        {
            // Same toggle, mirror and log order as the account-management handler.
            accessesOpened.sequenceSave = !accessesOpened.sequenceSave;
            checkBox_SequenceSave.Checked = accessesOpened.sequenceSave;
            mainForm.AddModiLog(AccessesOpened.enum_ModiLog_Type.AccessesOpened_Change_SequenceSave.ToString(), userAccount.userID + ", " + Convert.ToString(accessesOpened.sequenceSave));
        }

        private void checkBox_PrintReport_Click(object sender, EventArgs e)
        {
            // Same toggle, mirror and log order as the account-management handler.
            accessesOpened.printReport = !accessesOpened.printReport;
            checkBox_PrintReport.Checked = accessesOpened.printReport;
            mainForm.AddModiLog(AccessesOpened.enum_ModiLog_Type.AccessesOpened_Change_PrintReport.ToString(), userAccount.userID + ", " + Convert.ToString(accessesOpened.printReport));
        }

        private void simpleButton_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }


    }
}
