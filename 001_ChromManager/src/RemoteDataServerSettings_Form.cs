/*
 * Edits the remote data server and export settings held in mainForm.rdss, writing each change
 * straight into that object as the user makes it. Load copies rdss into the controls once and then
 * sets loaded, which the combo value-changed handlers check so that filling the controls does not
 * echo back into rdss. The check boxes have AutoCheck off, so their Click handlers flip the rdss
 * value and then mirror it onto the box. The Test Connection buttons try to reach a stored server
 * location and report the result, and OK asks mainForm to save the settings before closing with
 * DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace ChromManager
{
	public partial class RemoteDataServerSettings_Form : System.Windows.Forms.Form
	{
		/// <summary>
		/// The owner whose rdss settings, phraseList and UsedFont every handler reads; the
		/// constructor sets it, and if it were null, Load would throw on its first rdss access.
		/// </summary>
		public MainForm mainForm = null;

		public RemoteDataServerSettings_Form(MainForm mainForm)
		{
			InitializeComponent();

			this.mainForm = mainForm;
		}

		/// <summary>
		/// Set at the end of Load. Until then the combo value-changed handlers return at once. Once
		/// it is set, a later Load does nothing, so the 120 count items and the location items are
		/// added only once.
		/// </summary>
		public bool loaded = false;

		private void RemoteDataServerSettings_Form_Load(object sender, System.EventArgs e)
		{
			if( loaded )
				return;

			checkBox_toExportSearchedPeaksFile_While_SampleDataCollected.Checked = mainForm.rdss.toExportSearchedPeaksFile_While_SampleDataCollected;

			// Offers counts 1 through 120. Text typed into the combo reaches rdss only through
			// Take_HowManySamplesDataInADataFile, which checks it.
			for( int i = 1; i <= 120; i ++ )
				comboBoxEdit_HowManySamplesDataInADataFile.Properties.Items.Add( i.ToString() );
			// Assigned while loaded is still false, so the EditValueChanged and
			// SelectedValueChanged handlers ignore this change and the stored count is not parsed
			// back.
			comboBoxEdit_HowManySamplesDataInADataFile.EditValue = mainForm.rdss.howManySamplesDataInADataFile;
			checkBox_toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected.Checked = mainForm.rdss.toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected;
			checkBox_toExportSummaryReportFile_WhileEach_SampleDataCollected.Checked = mainForm.rdss.toExportSummaryReportFile_WhileEach_SampleDataCollected;

			// The list holds "Local Instrument" plus the stored location; if the stored location
			// is itself "Local Instrument", it appears twice.
			comboBoxEdit_DataServerLocation_1.Properties.Items.Add( "Local Instrument" );
			comboBoxEdit_DataServerLocation_1.Properties.Items.Add( mainForm.rdss.dataServerLocation_1 );
			comboBoxEdit_DataServerLocation_1.EditValue = mainForm.rdss.dataServerLocation_1;
			// The folder handlers have no loaded check, so this assignment runs
			// textEdit_DataFolder_1_EditValueChanged, which writes the value just read back to
			// rdss.
			textEdit_DataFolder_1.EditValue = mainForm.rdss.dataFolder_1;
			checkBox_activated_dataServerLocation_1.Checked = mainForm.rdss.activated_dataServerLocation_1;

			comboBoxEdit_DataServerLocation_2.Properties.Items.Add( "Local Instrument" );
			comboBoxEdit_DataServerLocation_2.Properties.Items.Add( mainForm.rdss.dataServerLocation_2 );
			comboBoxEdit_DataServerLocation_2.EditValue = mainForm.rdss.dataServerLocation_2;
			textEdit_DataFolder_2.EditValue = mainForm.rdss.dataFolder_2;
			checkBox_activated_dataServerLocation_2.Checked = mainForm.rdss.activated_dataServerLocation_2;

			// Runs before loaded is set; it changes only texts and fonts, not values.
			UpdatePhrases();
			loaded = true;
		}

		/// <summary>
		/// Replaces each control's designer text with the phrase mainForm.phraseList gives for an
		/// English key, and applies mainForm.UsedFont to that control. Both Activated boxes share
		/// one key, and so do both peak property buttons. Because it is public, it can be run again
		/// to reapply phrases and font.
		/// </summary>
		public void UpdatePhrases()
		{
			// title for this form
			this.Text = mainForm.phraseList[ "Remote Data Server Settings" ];

			// controls on this form
			// checkBox_toExportSearchedPeaksFile_While_SampleDataCollected
			checkBox_toExportSearchedPeaksFile_While_SampleDataCollected.Text = mainForm.phraseList[ "to Export Searched Peaks file while each Sample data collected" ];
			checkBox_toExportSearchedPeaksFile_While_SampleDataCollected.Font = mainForm.UsedFont;
			// label_HowManySamplesDataInADataFile
			label_HowManySamplesDataInADataFile.Text = mainForm.phraseList[ "How many samples data in a data file" ];
			label_HowManySamplesDataInADataFile.Font = mainForm.UsedFont;
			// checkBox_toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected
			checkBox_toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected.Text = mainForm.phraseList[ "to Export All searched Peaks files while All Sample data collected" ];
			checkBox_toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected.Font = mainForm.UsedFont;
			// checkBox_toExportSummaryReportFile_WhileEach_SampleDataCollected
			checkBox_toExportSummaryReportFile_WhileEach_SampleDataCollected.Text = mainForm.phraseList["to Export Summary Report file while Each Sample data collected"];
			checkBox_toExportSummaryReportFile_WhileEach_SampleDataCollected.Font = mainForm.UsedFont;
			// group box for Exported Searched Peaks File(s)
			groupBox_ExportedSearchedPeaksFile_s.Text = mainForm.phraseList[ "Exported Searched Peaks File(s)" ];
			groupBox_ExportedSearchedPeaksFile_s.Font = mainForm.UsedFont;
			// button_SelectedDisplayedPeakProperty_Summary
			button_SelectedDisplayedPeakProperty_Summary.Text = mainForm.phraseList[ "Selected Displayed Peak Property" ];
			button_SelectedDisplayedPeakProperty_Summary.Font = mainForm.UsedFont;
			// button_SelectedDisplayedPeakProperty_Sample
			button_SelectedDisplayedPeakProperty_Sample.Text = mainForm.phraseList[ "Selected Displayed Peak Property" ];
			button_SelectedDisplayedPeakProperty_Sample.Font = mainForm.UsedFont;
			// button_TestConnection_1
			button_TestConnection_1.Text = mainForm.phraseList[ "Test Connection 1" ];
			button_TestConnection_1.Font = mainForm.UsedFont;
			// label_DataServerLocation_1
			label_DataServerLocation_1.Text = mainForm.phraseList[ "Data Server Location 1" ];
			label_DataServerLocation_1.Font = mainForm.UsedFont;
			// label_DataFolder_1
			label_DataFolder_1.Text = mainForm.phraseList[ "Data Folder 1" ];
			label_DataFolder_1.Font = mainForm.UsedFont;
			// checkBox_activated_dataServerLocation_1
			checkBox_activated_dataServerLocation_1.Text = mainForm.phraseList[ "Activated" ];
			checkBox_activated_dataServerLocation_1.Font = mainForm.UsedFont;
			// button_TestConnection_2
			button_TestConnection_2.Text = mainForm.phraseList[ "Test Connection 2" ];
			button_TestConnection_2.Font = mainForm.UsedFont;
			// label_DataServerLocation_2
			label_DataServerLocation_2.Text = mainForm.phraseList[ "Data Server Location 2" ];
			label_DataServerLocation_2.Font = mainForm.UsedFont;
			// label_DataFolder_2
			label_DataFolder_2.Text = mainForm.phraseList[ "Data Folder 2" ];
			label_DataFolder_2.Font = mainForm.UsedFont;
			// checkBox_activated_dataServerLocation_2
			checkBox_activated_dataServerLocation_2.Text = mainForm.phraseList[ "Activated" ];
			checkBox_activated_dataServerLocation_2.Font = mainForm.UsedFont;
		}

		/// <summary>
		/// With AutoCheck off, a click does not change Checked by itself. This flips the rdss value
		/// and copies it to the box, so the box always shows what rdss now holds.
		/// </summary>
		private void checkBox_toExportSearchedPeaksFile_While_SampleDataCollected_Click( object sender, System.EventArgs e )
		{
			mainForm.rdss.ToExportSearchedPeaksFile_While_SampleDataCollected = ! mainForm.rdss.ToExportSearchedPeaksFile_While_SampleDataCollected;
			checkBox_toExportSearchedPeaksFile_While_SampleDataCollected.Checked = mainForm.rdss.ToExportSearchedPeaksFile_While_SampleDataCollected;
		}

		private void checkBox_toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected_Click( object sender, System.EventArgs e )
		{
			mainForm.rdss.ToExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected = ! mainForm.rdss.ToExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected;
			checkBox_toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected.Checked = mainForm.rdss.ToExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected;
		}

        private void checkBox_toExportSummaryReportFile_WhileEach_SampleDataCollected_Click(object sender, System.EventArgs e)
        {
            mainForm.rdss.ToExportSummaryReportFile_WhileEach_SampleDataCollected = !mainForm.rdss.ToExportSummaryReportFile_WhileEach_SampleDataCollected;
            checkBox_toExportSummaryReportFile_WhileEach_SampleDataCollected.Checked = mainForm.rdss.ToExportSummaryReportFile_WhileEach_SampleDataCollected;
        }

		/// <summary>
		/// The button is hidden by the designer. When shown, it opens the multi-selection dialog
		/// modally on the list object rdss holds for the searched peaks export, after giving that
		/// list the mainForm reference.
		/// </summary>
		private void button_SelectedDisplayedPeakProperty_Sample_Click( object sender, System.EventArgs e )
		{
			DisplayedPeakPropertyList dppl = mainForm.rdss.displayedPeakPropertyList_ExportSearchedPeaksFile;
			dppl.mainForm = mainForm;
            GenericListForMultiSelectionForm gfmf = new GenericListForMultiSelectionForm();
            gfmf.mainForm = mainForm;
            gfmf.usage = GenericListForMultiSelectionForm.enum_Usage.SelectedDisplayedPeakProperty;
            gfmf.dataSource = dppl;
            gfmf.ShowDialog();
		}

		/// <summary>
		/// Same as the sample button, but on the list rdss holds for the summary report export.
		/// </summary>
		private void button_SelectedDisplayedPeakProperty_Summary_Click( object sender, System.EventArgs e )
		{
            DisplayedPeakPropertyList dppl = mainForm.rdss.displayedPeakPropertyList_ExportSummaryReportFile;
            dppl.mainForm = mainForm;
            GenericListForMultiSelectionForm gfmf = new GenericListForMultiSelectionForm();
            gfmf.mainForm = mainForm;
            gfmf.usage = GenericListForMultiSelectionForm.enum_Usage.SelectedDisplayedPeakProperty;
            gfmf.dataSource = dppl;
            gfmf.ShowDialog();
		}

		/// <summary>
		/// Enter commits the combo text to rdss. Unlike the two value-changed handlers below, this
		/// path has no loaded check.
		/// </summary>
		private void comboBoxEdit_DataServerLocation_1_KeyUp( object sender, System.Windows.Forms.KeyEventArgs e )
		{
			if( e.KeyData == Keys.Enter )
				mainForm.rdss.dataServerLocation_1 = Convert.ToString( comboBoxEdit_DataServerLocation_1.EditValue );
		}

		private void comboBoxEdit_DataServerLocation_1_SelectedValueChanged( object sender, System.EventArgs e )
		{
			if( loaded == false )
				return;
			mainForm.rdss.dataServerLocation_1 = Convert.ToString( comboBoxEdit_DataServerLocation_1.EditValue );
		}

		private void comboBoxEdit_DataServerLocation_1_EditValueChanged( object sender, System.EventArgs e )
		{
			if( loaded == false )
				return;
			mainForm.rdss.dataServerLocation_1 = Convert.ToString( comboBoxEdit_DataServerLocation_1.EditValue );
		}

		/// <summary>
		/// There is no loaded check, so every change, including the one Load makes, is written to
		/// rdss. Convert.ToString turns a null EditValue into an empty string.
		/// </summary>
		private void textEdit_DataFolder_1_EditValueChanged( object sender, System.EventArgs e )
		{
			mainForm.rdss.dataFolder_1 = Convert.ToString( textEdit_DataFolder_1.EditValue );
		}

		/// <summary>
		/// Same toggle-and-mirror pattern as the export check boxes, here for the first server's
		/// activated flag.
		/// </summary>
		private void checkBox_activated_dataServerLocation_1_Click(object sender, System.EventArgs e)
		{
			mainForm.rdss.activated_dataServerLocation_1 = ! mainForm.rdss.activated_dataServerLocation_1;
			checkBox_activated_dataServerLocation_1.Checked = mainForm.rdss.activated_dataServerLocation_1;
		}

		/// <summary>
		/// Tests the location stored in rdss, which is the last value the combo handlers wrote,
		/// rather than reading the combo. A non-null instrumentServer after the call means a
		/// connection was made, and it is released at once. Any exception leaves ok false, so a
		/// failure of any kind shows the "Connection not exist" phrase.
		/// </summary>
		private void button_TestConnection_1_Click( object sender, System.EventArgs e )
		{
            InstrumentServer instrumentServer = null;
            System.Exception connectException = new Exception();
            bool ok = false;
            try
            {
                Remotings.CheckToConnectToInstrumentServer(mainForm.rdss.dataServerLocation_1, ref instrumentServer, ref connectException);
                if (instrumentServer != null)
                {
                    ok = true; // Connected
                    Remotings.CheckToDisConnectToInstrumentServer(ref instrumentServer);
                }
            }
            catch { }
            if (ok)
            {
                MessageBox.Show(mainForm.phraseList["Connection exist"]);
            }
            else
            {
                MessageBox.Show(mainForm.phraseList["Connection not exist"]);
            }
		}

		/// <summary>
		/// The second server's handlers mirror the first server's: Enter commits at any time, and
		/// the value-changed handlers commit only after Load.
		/// </summary>
		private void comboBoxEdit_DataServerLocation_2_KeyUp( object sender, System.Windows.Forms.KeyEventArgs e )
		{
			if( e.KeyData == Keys.Enter )
				mainForm.rdss.dataServerLocation_2 = Convert.ToString( comboBoxEdit_DataServerLocation_2.EditValue );
		}

		private void comboBoxEdit_DataServerLocation_2_SelectedValueChanged( object sender, System.EventArgs e )
		{
			if( loaded == false )
				return;
			mainForm.rdss.dataServerLocation_2 = Convert.ToString( comboBoxEdit_DataServerLocation_2.EditValue );
		}

		private void comboBoxEdit_DataServerLocation_2_EditValueChanged( object sender, System.EventArgs e )
		{
			if( loaded == false )
				return;
			mainForm.rdss.dataServerLocation_2 = Convert.ToString( comboBoxEdit_DataServerLocation_2.EditValue );
		}

		private void textEdit_DataFolder_2_EditValueChanged( object sender, System.EventArgs e )
		{
			// Like the first folder box, it has no loaded check, so Load's assignment also writes
			// here.
			mainForm.rdss.dataFolder_2 = Convert.ToString( textEdit_DataFolder_2.EditValue );
		}

		private void checkBox_activated_dataServerLocation_2_Click(object sender, System.EventArgs e)
		{
			mainForm.rdss.activated_dataServerLocation_2 = ! mainForm.rdss.activated_dataServerLocation_2;
			checkBox_activated_dataServerLocation_2.Checked = mainForm.rdss.activated_dataServerLocation_2;
		}

		/// <summary>
		/// Same test as button_TestConnection_1_Click, run against the second stored location.
		/// </summary>
		private void button_TestConnection_2_Click( object sender, System.EventArgs e )
		{
            InstrumentServer instrumentServer = null;
            System.Exception connectException = new Exception();
            bool ok = false;
            try
            {
                Remotings.CheckToConnectToInstrumentServer(mainForm.rdss.dataServerLocation_2, ref instrumentServer, ref connectException);
                if (instrumentServer != null)
                {
                    ok = true; // Connected
                    Remotings.CheckToDisConnectToInstrumentServer(ref instrumentServer);
                }
            }
            catch { }
            if (ok)
            {
                MessageBox.Show(mainForm.phraseList["Connection exist"]);
            }
            else
            {
                MessageBox.Show(mainForm.phraseList["Connection not exist"]);
            }
		}

		/// <summary>
		/// The edits are already in rdss when this runs. Closing the form any other way skips this
		/// save call, but the edits stay in rdss. Setting DialogResult closes a form shown modally.
		/// </summary>
		private void simpleButton_OK_Click( object sender, System.EventArgs e )
		{
			mainForm.SaveRemoteDataServerSettings();
			DialogResult = DialogResult.OK;
		}

		// Text that is no count of 1 or more, for example "abc", "" or "0", keeps the stored count:
		// a count of 0 would divide by zero when the peaks files are exported.
		private void Take_HowManySamplesDataInADataFile()
		{
			int count;
			// Worked cases: "12" stores 12. " 7 " stores 7, because TryParse allows surrounding
			// spaces. "-3" parses but fails count > 0, so the stored count stays.
			if( int.TryParse( Convert.ToString( comboBoxEdit_HowManySamplesDataInADataFile.EditValue ), out count ) && count > 0 )
				mainForm.rdss.howManySamplesDataInADataFile = count;
		}

		/// <summary>
		/// Ignored while Load fills the combo. After that, every edit goes through the same parse
		/// and positive check as Enter and a list pick.
		/// </summary>
		private void comboBoxEdit_HowManySamplesDataInADataFile_EditValueChanged( object sender, EventArgs e )
		{
			if( loaded == false )
				return;
			Take_HowManySamplesDataInADataFile();
		}

		private void comboBoxEdit_HowManySamplesDataInADataFile_KeyUp( object sender, KeyEventArgs e )
		{
			// Enter commits a typed count.
			if( e.KeyData == Keys.Enter )
				Take_HowManySamplesDataInADataFile();
		}

		/// <summary>
		/// Picking an item from the 1 to 120 list lands here after Load and stores that count.
		/// </summary>
		private void comboBoxEdit_HowManySamplesDataInADataFile_SelectedValueChanged( object sender, EventArgs e )
		{
			if( loaded == false )
				return;
			Take_HowManySamplesDataInADataFile();
		}
	}
}
