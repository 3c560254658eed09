namespace ChromManager
{
    partial class RemoteDataServerSettings_Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.groupBox_ExportedSearchedPeaksFile_s = new System.Windows.Forms.GroupBox();
            this.label_HowManySamplesDataInADataFile = new System.Windows.Forms.Label();
            this.comboBoxEdit_HowManySamplesDataInADataFile = new DevExpress.XtraEditors.ComboBoxEdit();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkBox_activated_dataServerLocation_2 = new System.Windows.Forms.CheckBox();
            this.button_TestConnection_2 = new System.Windows.Forms.Button();
            this.label_DataServerLocation_2 = new System.Windows.Forms.Label();
            this.label_DataFolder_2 = new System.Windows.Forms.Label();
            this.comboBoxEdit_DataServerLocation_2 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.textEdit_DataFolder_2 = new DevExpress.XtraEditors.TextEdit();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBox_activated_dataServerLocation_1 = new System.Windows.Forms.CheckBox();
            this.comboBoxEdit_DataServerLocation_1 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label_DataServerLocation_1 = new System.Windows.Forms.Label();
            this.label_DataFolder_1 = new System.Windows.Forms.Label();
            this.textEdit_DataFolder_1 = new DevExpress.XtraEditors.TextEdit();
            this.button_TestConnection_1 = new System.Windows.Forms.Button();
            this.button_SelectedDisplayedPeakProperty_Summary = new System.Windows.Forms.Button();
            this.button_SelectedDisplayedPeakProperty_Sample = new System.Windows.Forms.Button();
            this.checkBox_toExportSummaryReportFile_WhileEach_SampleDataCollected = new System.Windows.Forms.CheckBox();
            this.checkBox_toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected = new System.Windows.Forms.CheckBox();
            this.checkBox_toExportSearchedPeaksFile_While_SampleDataCollected = new System.Windows.Forms.CheckBox();
            this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox_ExportedSearchedPeaksFile_s.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_HowManySamplesDataInADataFile.Properties)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_DataServerLocation_2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_DataFolder_2.Properties)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_DataServerLocation_1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_DataFolder_1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox_ExportedSearchedPeaksFile_s
            // 
            this.groupBox_ExportedSearchedPeaksFile_s.Controls.Add(this.label_HowManySamplesDataInADataFile);
            this.groupBox_ExportedSearchedPeaksFile_s.Controls.Add(this.comboBoxEdit_HowManySamplesDataInADataFile);
            this.groupBox_ExportedSearchedPeaksFile_s.Controls.Add(this.groupBox2);
            this.groupBox_ExportedSearchedPeaksFile_s.Controls.Add(this.groupBox1);
            this.groupBox_ExportedSearchedPeaksFile_s.Controls.Add(this.button_SelectedDisplayedPeakProperty_Summary);
            this.groupBox_ExportedSearchedPeaksFile_s.Controls.Add(this.button_SelectedDisplayedPeakProperty_Sample);
            this.groupBox_ExportedSearchedPeaksFile_s.Controls.Add(this.checkBox_toExportSummaryReportFile_WhileEach_SampleDataCollected);
            this.groupBox_ExportedSearchedPeaksFile_s.Controls.Add(this.checkBox_toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected);
            this.groupBox_ExportedSearchedPeaksFile_s.Controls.Add(this.checkBox_toExportSearchedPeaksFile_While_SampleDataCollected);
            this.groupBox_ExportedSearchedPeaksFile_s.Location = new System.Drawing.Point(40, 32);
            this.groupBox_ExportedSearchedPeaksFile_s.Name = "groupBox_ExportedSearchedPeaksFile_s";
            this.groupBox_ExportedSearchedPeaksFile_s.Size = new System.Drawing.Size(760, 448);
            this.groupBox_ExportedSearchedPeaksFile_s.TabIndex = 18;
            this.groupBox_ExportedSearchedPeaksFile_s.TabStop = false;
            // 
            // label_HowManySamplesDataInADataFile
            // 
            this.label_HowManySamplesDataInADataFile.Location = new System.Drawing.Point(80, 72);
            this.label_HowManySamplesDataInADataFile.Name = "label_HowManySamplesDataInADataFile";
            this.label_HowManySamplesDataInADataFile.Size = new System.Drawing.Size(360, 23);
            this.label_HowManySamplesDataInADataFile.TabIndex = 33;
            this.label_HowManySamplesDataInADataFile.Text = "How many Samples data in a Data file";
            // 
            // comboBoxEdit_HowManySamplesDataInADataFile
            // 
            this.comboBoxEdit_HowManySamplesDataInADataFile.EditValue = "1";
            this.comboBoxEdit_HowManySamplesDataInADataFile.Location = new System.Drawing.Point(472, 72);
            this.comboBoxEdit_HowManySamplesDataInADataFile.Name = "comboBoxEdit_HowManySamplesDataInADataFile";
            this.comboBoxEdit_HowManySamplesDataInADataFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_HowManySamplesDataInADataFile.Size = new System.Drawing.Size(88, 21);
            this.comboBoxEdit_HowManySamplesDataInADataFile.TabIndex = 32;
            this.comboBoxEdit_HowManySamplesDataInADataFile.EditValueChanged += new System.EventHandler(this.comboBoxEdit_HowManySamplesDataInADataFile_EditValueChanged);
            this.comboBoxEdit_HowManySamplesDataInADataFile.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_HowManySamplesDataInADataFile_KeyUp);
            this.comboBoxEdit_HowManySamplesDataInADataFile.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_HowManySamplesDataInADataFile_SelectedValueChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.checkBox_activated_dataServerLocation_2);
            this.groupBox2.Controls.Add(this.button_TestConnection_2);
            this.groupBox2.Controls.Add(this.label_DataServerLocation_2);
            this.groupBox2.Controls.Add(this.label_DataFolder_2);
            this.groupBox2.Controls.Add(this.comboBoxEdit_DataServerLocation_2);
            this.groupBox2.Controls.Add(this.textEdit_DataFolder_2);
            this.groupBox2.Location = new System.Drawing.Point(48, 304);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(656, 112);
            this.groupBox2.TabIndex = 31;
            this.groupBox2.TabStop = false;
            // 
            // checkBox_activated_dataServerLocation_2
            // 
            this.checkBox_activated_dataServerLocation_2.AutoCheck = false;
            this.checkBox_activated_dataServerLocation_2.Location = new System.Drawing.Point(432, 80);
            this.checkBox_activated_dataServerLocation_2.Name = "checkBox_activated_dataServerLocation_2";
            this.checkBox_activated_dataServerLocation_2.Size = new System.Drawing.Size(208, 24);
            this.checkBox_activated_dataServerLocation_2.TabIndex = 30;
            this.checkBox_activated_dataServerLocation_2.Text = "dataServerLocation_2";
            this.checkBox_activated_dataServerLocation_2.Click += new System.EventHandler(this.checkBox_activated_dataServerLocation_2_Click);
            // 
            // button_TestConnection_2
            // 
            this.button_TestConnection_2.Location = new System.Drawing.Point(432, 40);
            this.button_TestConnection_2.Name = "button_TestConnection_2";
            this.button_TestConnection_2.Size = new System.Drawing.Size(208, 32);
            this.button_TestConnection_2.TabIndex = 29;
            this.button_TestConnection_2.Text = "Test Connection 2";
            this.button_TestConnection_2.Click += new System.EventHandler(this.button_TestConnection_2_Click);
            // 
            // label_DataServerLocation_2
            // 
            this.label_DataServerLocation_2.Location = new System.Drawing.Point(16, 40);
            this.label_DataServerLocation_2.Name = "label_DataServerLocation_2";
            this.label_DataServerLocation_2.Size = new System.Drawing.Size(176, 23);
            this.label_DataServerLocation_2.TabIndex = 26;
            this.label_DataServerLocation_2.Text = "Data Server Location 2";
            // 
            // label_DataFolder_2
            // 
            this.label_DataFolder_2.Location = new System.Drawing.Point(16, 72);
            this.label_DataFolder_2.Name = "label_DataFolder_2";
            this.label_DataFolder_2.Size = new System.Drawing.Size(176, 23);
            this.label_DataFolder_2.TabIndex = 27;
            this.label_DataFolder_2.Text = "Data Folder 2";
            // 
            // comboBoxEdit_DataServerLocation_2
            // 
            this.comboBoxEdit_DataServerLocation_2.EditValue = "Data Server Location 2";
            this.comboBoxEdit_DataServerLocation_2.Location = new System.Drawing.Point(208, 40);
            this.comboBoxEdit_DataServerLocation_2.Name = "comboBoxEdit_DataServerLocation_2";
            this.comboBoxEdit_DataServerLocation_2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_DataServerLocation_2.Size = new System.Drawing.Size(208, 21);
            this.comboBoxEdit_DataServerLocation_2.TabIndex = 25;
            this.comboBoxEdit_DataServerLocation_2.EditValueChanged += new System.EventHandler(this.comboBoxEdit_DataServerLocation_2_EditValueChanged);
            this.comboBoxEdit_DataServerLocation_2.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_DataServerLocation_2_KeyUp);
            this.comboBoxEdit_DataServerLocation_2.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_DataServerLocation_2_SelectedValueChanged);
            // 
            // textEdit_DataFolder_2
            // 
            this.textEdit_DataFolder_2.EditValue = "Data Folder 2";
            this.textEdit_DataFolder_2.Location = new System.Drawing.Point(208, 72);
            this.textEdit_DataFolder_2.Name = "textEdit_DataFolder_2";
            this.textEdit_DataFolder_2.Size = new System.Drawing.Size(208, 21);
            this.textEdit_DataFolder_2.TabIndex = 28;
            this.textEdit_DataFolder_2.EditValueChanged += new System.EventHandler(this.textEdit_DataFolder_2_EditValueChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBox_activated_dataServerLocation_1);
            this.groupBox1.Controls.Add(this.comboBoxEdit_DataServerLocation_1);
            this.groupBox1.Controls.Add(this.label_DataServerLocation_1);
            this.groupBox1.Controls.Add(this.label_DataFolder_1);
            this.groupBox1.Controls.Add(this.textEdit_DataFolder_1);
            this.groupBox1.Controls.Add(this.button_TestConnection_1);
            this.groupBox1.Location = new System.Drawing.Point(48, 184);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(656, 104);
            this.groupBox1.TabIndex = 30;
            this.groupBox1.TabStop = false;
            // 
            // checkBox_activated_dataServerLocation_1
            // 
            this.checkBox_activated_dataServerLocation_1.AutoCheck = false;
            this.checkBox_activated_dataServerLocation_1.Location = new System.Drawing.Point(432, 72);
            this.checkBox_activated_dataServerLocation_1.Name = "checkBox_activated_dataServerLocation_1";
            this.checkBox_activated_dataServerLocation_1.Size = new System.Drawing.Size(208, 24);
            this.checkBox_activated_dataServerLocation_1.TabIndex = 22;
            this.checkBox_activated_dataServerLocation_1.Text = "dataServerLocation_1";
            this.checkBox_activated_dataServerLocation_1.Click += new System.EventHandler(this.checkBox_activated_dataServerLocation_1_Click);
            // 
            // comboBoxEdit_DataServerLocation_1
            // 
            this.comboBoxEdit_DataServerLocation_1.EditValue = "Data Server Location 1";
            this.comboBoxEdit_DataServerLocation_1.Location = new System.Drawing.Point(208, 32);
            this.comboBoxEdit_DataServerLocation_1.Name = "comboBoxEdit_DataServerLocation_1";
            this.comboBoxEdit_DataServerLocation_1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_DataServerLocation_1.Size = new System.Drawing.Size(208, 21);
            this.comboBoxEdit_DataServerLocation_1.TabIndex = 15;
            this.comboBoxEdit_DataServerLocation_1.EditValueChanged += new System.EventHandler(this.comboBoxEdit_DataServerLocation_1_EditValueChanged);
            this.comboBoxEdit_DataServerLocation_1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit_DataServerLocation_1_KeyUp);
            this.comboBoxEdit_DataServerLocation_1.SelectedValueChanged += new System.EventHandler(this.comboBoxEdit_DataServerLocation_1_SelectedValueChanged);
            // 
            // label_DataServerLocation_1
            // 
            this.label_DataServerLocation_1.Location = new System.Drawing.Point(16, 32);
            this.label_DataServerLocation_1.Name = "label_DataServerLocation_1";
            this.label_DataServerLocation_1.Size = new System.Drawing.Size(176, 23);
            this.label_DataServerLocation_1.TabIndex = 16;
            this.label_DataServerLocation_1.Text = "Data Server Location 1";
            // 
            // label_DataFolder_1
            // 
            this.label_DataFolder_1.Location = new System.Drawing.Point(16, 64);
            this.label_DataFolder_1.Name = "label_DataFolder_1";
            this.label_DataFolder_1.Size = new System.Drawing.Size(176, 23);
            this.label_DataFolder_1.TabIndex = 18;
            this.label_DataFolder_1.Text = "Data Folder 1";
            // 
            // textEdit_DataFolder_1
            // 
            this.textEdit_DataFolder_1.EditValue = "Data Folder 1";
            this.textEdit_DataFolder_1.Location = new System.Drawing.Point(208, 64);
            this.textEdit_DataFolder_1.Name = "textEdit_DataFolder_1";
            this.textEdit_DataFolder_1.Size = new System.Drawing.Size(208, 21);
            this.textEdit_DataFolder_1.TabIndex = 19;
            this.textEdit_DataFolder_1.EditValueChanged += new System.EventHandler(this.textEdit_DataFolder_1_EditValueChanged);
            // 
            // button_TestConnection_1
            // 
            this.button_TestConnection_1.Location = new System.Drawing.Point(432, 32);
            this.button_TestConnection_1.Name = "button_TestConnection_1";
            this.button_TestConnection_1.Size = new System.Drawing.Size(208, 32);
            this.button_TestConnection_1.TabIndex = 21;
            this.button_TestConnection_1.Text = "Test Connection 1";
            this.button_TestConnection_1.Click += new System.EventHandler(this.button_TestConnection_1_Click);
            // 
            // button_SelectedDisplayedPeakProperty_Summary
            // 
            this.button_SelectedDisplayedPeakProperty_Summary.Location = new System.Drawing.Point(488, 144);
            this.button_SelectedDisplayedPeakProperty_Summary.Name = "button_SelectedDisplayedPeakProperty_Summary";
            this.button_SelectedDisplayedPeakProperty_Summary.Size = new System.Drawing.Size(208, 32);
            this.button_SelectedDisplayedPeakProperty_Summary.TabIndex = 24;
            this.button_SelectedDisplayedPeakProperty_Summary.Text = "Selected Displayed Peak Property";
            this.button_SelectedDisplayedPeakProperty_Summary.Visible = false;
            this.button_SelectedDisplayedPeakProperty_Summary.Click += new System.EventHandler(this.button_SelectedDisplayedPeakProperty_Summary_Click);
            // 
            // button_SelectedDisplayedPeakProperty_Sample
            // 
            this.button_SelectedDisplayedPeakProperty_Sample.Location = new System.Drawing.Point(488, 32);
            this.button_SelectedDisplayedPeakProperty_Sample.Name = "button_SelectedDisplayedPeakProperty_Sample";
            this.button_SelectedDisplayedPeakProperty_Sample.Size = new System.Drawing.Size(208, 32);
            this.button_SelectedDisplayedPeakProperty_Sample.TabIndex = 23;
            this.button_SelectedDisplayedPeakProperty_Sample.Text = "Selected Displayed Peak Property";
            this.button_SelectedDisplayedPeakProperty_Sample.Visible = false;
            this.button_SelectedDisplayedPeakProperty_Sample.Click += new System.EventHandler(this.button_SelectedDisplayedPeakProperty_Sample_Click);
            // 
            // checkBox_toExportSummaryReportFile_WhileEach_SampleDataCollected
            // 
            this.checkBox_toExportSummaryReportFile_WhileEach_SampleDataCollected.AutoCheck = false;
            this.checkBox_toExportSummaryReportFile_WhileEach_SampleDataCollected.Location = new System.Drawing.Point(40, 152);
            this.checkBox_toExportSummaryReportFile_WhileEach_SampleDataCollected.Name = "checkBox_toExportSummaryReportFile_WhileEach_SampleDataCollected";
            this.checkBox_toExportSummaryReportFile_WhileEach_SampleDataCollected.Size = new System.Drawing.Size(408, 24);
            this.checkBox_toExportSummaryReportFile_WhileEach_SampleDataCollected.TabIndex = 20;
            this.checkBox_toExportSummaryReportFile_WhileEach_SampleDataCollected.Text = "to Export Summary Report file while All Sample data collected";
            this.checkBox_toExportSummaryReportFile_WhileEach_SampleDataCollected.Click += new System.EventHandler(this.checkBox_toExportSummaryReportFile_WhileEach_SampleDataCollected_Click);
            // 
            // checkBox_toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected
            // 
            this.checkBox_toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected.AutoCheck = false;
            this.checkBox_toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected.Location = new System.Drawing.Point(40, 104);
            this.checkBox_toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected.Name = "checkBox_toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected";
            this.checkBox_toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected.Size = new System.Drawing.Size(408, 24);
            this.checkBox_toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected.TabIndex = 12;
            this.checkBox_toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected.Text = "to Export All searched Peaks files while All Sample data collected";
            this.checkBox_toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected.Click += new System.EventHandler(this.checkBox_toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected_Click);
            // 
            // checkBox_toExportSearchedPeaksFile_While_SampleDataCollected
            // 
            this.checkBox_toExportSearchedPeaksFile_While_SampleDataCollected.AutoCheck = false;
            this.checkBox_toExportSearchedPeaksFile_While_SampleDataCollected.Location = new System.Drawing.Point(40, 32);
            this.checkBox_toExportSearchedPeaksFile_While_SampleDataCollected.Name = "checkBox_toExportSearchedPeaksFile_While_SampleDataCollected";
            this.checkBox_toExportSearchedPeaksFile_While_SampleDataCollected.Size = new System.Drawing.Size(408, 24);
            this.checkBox_toExportSearchedPeaksFile_While_SampleDataCollected.TabIndex = 10;
            this.checkBox_toExportSearchedPeaksFile_While_SampleDataCollected.Text = "to Export Searched Peaks file while each Sample data collected";
            this.checkBox_toExportSearchedPeaksFile_While_SampleDataCollected.Click += new System.EventHandler(this.checkBox_toExportSearchedPeaksFile_While_SampleDataCollected_Click);
            // 
            // simpleButton_OK
            // 
            this.simpleButton_OK.Location = new System.Drawing.Point(368, 504);
            this.simpleButton_OK.Name = "simpleButton_OK";
            this.simpleButton_OK.Size = new System.Drawing.Size(144, 32);
            this.simpleButton_OK.TabIndex = 19;
            this.simpleButton_OK.Text = "OK";
            this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
            // 
            // RemoteDataServerSettings_Form
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(832, 590);
            this.Controls.Add(this.simpleButton_OK);
            this.Controls.Add(this.groupBox_ExportedSearchedPeaksFile_s);
            this.Name = "RemoteDataServerSettings_Form";
            this.Text = "Exported Searched Peaks File(s)";
            this.Load += new System.EventHandler(this.RemoteDataServerSettings_Form_Load);
            this.groupBox_ExportedSearchedPeaksFile_s.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_HowManySamplesDataInADataFile.Properties)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_DataServerLocation_2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_DataFolder_2.Properties)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_DataServerLocation_1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_DataFolder_1.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox_ExportedSearchedPeaksFile_s;
        private System.Windows.Forms.Button button_SelectedDisplayedPeakProperty_Summary;
        private System.Windows.Forms.Button button_SelectedDisplayedPeakProperty_Sample;
        private System.Windows.Forms.CheckBox checkBox_toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected;
        private System.Windows.Forms.CheckBox checkBox_toExportSearchedPeaksFile_While_SampleDataCollected;
        private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
        private System.Windows.Forms.Label label_DataServerLocation_1;
        private System.Windows.Forms.Button button_TestConnection_1;
        private DevExpress.XtraEditors.TextEdit textEdit_DataFolder_1;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_DataServerLocation_1;
        private System.Windows.Forms.Label label_DataFolder_1;
        private System.Windows.Forms.Label label_DataServerLocation_2;
        private System.Windows.Forms.Button button_TestConnection_2;
        private DevExpress.XtraEditors.TextEdit textEdit_DataFolder_2;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_DataServerLocation_2;
        private System.Windows.Forms.Label label_DataFolder_2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox checkBox_activated_dataServerLocation_1;
        private System.Windows.Forms.CheckBox checkBox_activated_dataServerLocation_2;
        private System.Windows.Forms.Label label_HowManySamplesDataInADataFile;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_HowManySamplesDataInADataFile;
        private System.Windows.Forms.CheckBox checkBox_toExportSummaryReportFile_WhileEach_SampleDataCollected;

    }
}
