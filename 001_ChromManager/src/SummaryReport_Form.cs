/*
 * Lets the user pick a detector, standard components and peak properties for a sequence, and
 * builds the summary grid's columns from those picks. Load fills the three pickers from the
 * sequence's lists, binds the grid to sequence.stepList and builds the columns. OK writes the
 * pickers back to the same lists, flags both lists as modified and rebuilds the columns. Each
 * generated column is bound by name to SummaryReport_k of every step. The properties picker leaves
 * out the one-time properties, so its positions differ from the list's and are mapped with a
 * separate counter.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;

namespace ChromManager
{
	/// <summary>
	/// "Summary Report" of the sequence window: one row per well with the averaged value of every
	/// selected peak property for every selected standard component (the SummaryReport_0..19
	/// properties of Step), on the chosen detector. OK stores the choices in the sequence and
	/// rebuilds the columns; the form is opened modally, with sequence and mainForm set first.
	/// </summary>
	public class SummaryReport_Form : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label_Detector;
		public DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_Detector;
		private System.Windows.Forms.Label label_StdComponets;
		public System.Windows.Forms.CheckedListBox checkedListBox_StdComponets;
		private System.Windows.Forms.Label label_DisplayedPeakProperties;
		public System.Windows.Forms.CheckedListBox checkedListBox_DisplayedPeakProperties;
		private DevExpress.XtraEditors.SimpleButton simpleButton_Ok;
		private DevExpress.XtraEditors.SimpleButton simpleButton_Close;
		public DevExpress.XtraGrid.GridControl gridControl_SummaryReport;
		public DevExpress.XtraGrid.Views.Grid.GridView gridView_SummaryReport;

		public Sequence sequence = null;
		public MainForm mainForm = null;

		private System.ComponentModel.Container components = null;

		public SummaryReport_Form()
		{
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
			this.label_Detector = new System.Windows.Forms.Label();
			this.comboBoxEdit_Detector = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label_StdComponets = new System.Windows.Forms.Label();
			this.checkedListBox_StdComponets = new System.Windows.Forms.CheckedListBox();
			this.label_DisplayedPeakProperties = new System.Windows.Forms.Label();
			this.checkedListBox_DisplayedPeakProperties = new System.Windows.Forms.CheckedListBox();
			this.simpleButton_Ok = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton_Close = new DevExpress.XtraEditors.SimpleButton();
			this.gridControl_SummaryReport = new DevExpress.XtraGrid.GridControl();
			this.gridView_SummaryReport = new DevExpress.XtraGrid.Views.Grid.GridView();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_SummaryReport)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_SummaryReport)).BeginInit();
			this.SuspendLayout();
			// 
			// label_Detector
			// 
			this.label_Detector.Location = new System.Drawing.Point(8, 8);
			this.label_Detector.Name = "label_Detector";
			this.label_Detector.Size = new System.Drawing.Size(120, 20);
			this.label_Detector.Text = "Detector";
			// 
			// comboBoxEdit_Detector
			// 
			this.comboBoxEdit_Detector.Location = new System.Drawing.Point(8, 32);
			this.comboBoxEdit_Detector.Name = "comboBoxEdit_Detector";
			this.comboBoxEdit_Detector.Size = new System.Drawing.Size(120, 21);
			// 
			// label_StdComponets
			// 
			this.label_StdComponets.Location = new System.Drawing.Point(144, 8);
			this.label_StdComponets.Name = "label_StdComponets";
			this.label_StdComponets.Size = new System.Drawing.Size(240, 20);
			this.label_StdComponets.Text = "Standard Components";
			// 
			// checkedListBox_StdComponets
			// 
			this.checkedListBox_StdComponets.CheckOnClick = true;
			this.checkedListBox_StdComponets.Location = new System.Drawing.Point(144, 32);
			this.checkedListBox_StdComponets.Name = "checkedListBox_StdComponets";
			this.checkedListBox_StdComponets.Size = new System.Drawing.Size(240, 100);
			// 
			// label_DisplayedPeakProperties
			// 
			this.label_DisplayedPeakProperties.Location = new System.Drawing.Point(400, 8);
			this.label_DisplayedPeakProperties.Name = "label_DisplayedPeakProperties";
			this.label_DisplayedPeakProperties.Size = new System.Drawing.Size(240, 20);
			this.label_DisplayedPeakProperties.Text = "Peak Properties";
			// 
			// checkedListBox_DisplayedPeakProperties
			// 
			this.checkedListBox_DisplayedPeakProperties.CheckOnClick = true;
			this.checkedListBox_DisplayedPeakProperties.Location = new System.Drawing.Point(400, 32);
			this.checkedListBox_DisplayedPeakProperties.Name = "checkedListBox_DisplayedPeakProperties";
			this.checkedListBox_DisplayedPeakProperties.Size = new System.Drawing.Size(240, 100);
			// 
			// simpleButton_Ok
			// 
			this.simpleButton_Ok.Location = new System.Drawing.Point(656, 32);
			this.simpleButton_Ok.Name = "simpleButton_Ok";
			this.simpleButton_Ok.Size = new System.Drawing.Size(114, 28);
			this.simpleButton_Ok.Text = "OK";
			this.simpleButton_Ok.Click += new System.EventHandler(this.simpleButton_Ok_Click);
			// 
			// simpleButton_Close
			// 
			this.simpleButton_Close.Location = new System.Drawing.Point(656, 72);
			this.simpleButton_Close.Name = "simpleButton_Close";
			this.simpleButton_Close.Size = new System.Drawing.Size(114, 28);
			this.simpleButton_Close.Text = "Close";
			this.simpleButton_Close.Click += new System.EventHandler(this.simpleButton_Close_Click);
			// 
			// gridControl_SummaryReport
			// 
			this.gridControl_SummaryReport.Location = new System.Drawing.Point(8, 144);
			this.gridControl_SummaryReport.MainView = this.gridView_SummaryReport;
			this.gridControl_SummaryReport.Name = "gridControl_SummaryReport";
			this.gridControl_SummaryReport.Size = new System.Drawing.Size(776, 312);
			this.gridControl_SummaryReport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			// 
			// gridView_SummaryReport
			// 
			this.gridView_SummaryReport.GridControl = this.gridControl_SummaryReport;
			this.gridView_SummaryReport.Name = "gridView_SummaryReport";
			this.gridView_SummaryReport.OptionsView.ShowGroupPanel = false;
			// 
			// SummaryReport_Form
			// 
			this.ClientSize = new System.Drawing.Size(792, 464);
			this.Controls.Add(this.label_Detector);
			this.Controls.Add(this.comboBoxEdit_Detector);
			this.Controls.Add(this.label_StdComponets);
			this.Controls.Add(this.checkedListBox_StdComponets);
			this.Controls.Add(this.label_DisplayedPeakProperties);
			this.Controls.Add(this.checkedListBox_DisplayedPeakProperties);
			this.Controls.Add(this.simpleButton_Ok);
			this.Controls.Add(this.simpleButton_Close);
			this.Controls.Add(this.gridControl_SummaryReport);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Name = "SummaryReport_Form";
			this.Text = "Summary Report";
			this.Load += new System.EventHandler(this.SummaryReport_Form_Load);
			((System.ComponentModel.ISupportInitialize)(this.gridControl_SummaryReport)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_SummaryReport)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Guards Load against running a second time, which would add every detector, component and
		/// property to the pickers again.
		/// </summary>
		public bool loaded = false;
		private void SummaryReport_Form_Load(object sender, System.EventArgs e)
		{
			if (loaded) return;
			loaded = true;

			// The component list follows the standards, as after a standards update.
			sequence.stdComponetList_SummaryReport.UpdateAs_Standards();

			// The items are 1-based labels ("1" to "n"), while the stored channel is 0-based, so
			// channel 0 shows as "1".
			for (int i = 0; i < sequence.usedDetectorList.Count; i++)
			{
				this.comboBoxEdit_Detector.Properties.Items.Add((i + 1).ToString());
			}
			this.comboBoxEdit_Detector.EditValue = (sequence.displayedChannel_SummaryReport_Form + 1).ToString();

			for (int i = 0; i < sequence.stdComponetList_SummaryReport.Count; i++)
			{
				StdComponet stdComponet = sequence.stdComponetList_SummaryReport[i];
				// The picker keeps the list's order, and OK reads it back by the same index i. The
				// component list must therefore not change while the form is open.
				this.checkedListBox_StdComponets.Items.Add(stdComponet.Name, stdComponet.Selected);
			}
			// The name and index columns are shown once per row, not per component, so they are
			// not offered here (Step.GetValueString_SummaryReport skips them).
			for (int i = 0; i < sequence.displayedPeakPropertyList_SummaryReport.Count; i++)
			{
				DisplayedPeakProperty displayedPeakProperty = sequence.displayedPeakPropertyList_SummaryReport[i];
				if (IsOneTimeProperty(displayedPeakProperty))
					continue;
				this.checkedListBox_DisplayedPeakProperties.Items.Add(displayedPeakProperty.PropertyName_PhraseList, displayedPeakProperty.Selected);
			}

			UpdatePhrases();
			this.gridControl_SummaryReport.DataSource = sequence.stepList;
			DO_Load_gridControl_SummaryReport();
		}

		/// <summary>
		/// Matches on propertyName, not on the translated caption; the same test filters the
		/// picker, the columns and the OK mapping.
		/// </summary>
		private bool IsOneTimeProperty(DisplayedPeakProperty displayedPeakProperty)
		{
			return displayedPeakProperty.propertyName == "Name" || displayedPeakProperty.propertyName == "SampleName"
				|| displayedPeakProperty.propertyName == "IndexInList_Filtered_FromAll_1_Based" || displayedPeakProperty.propertyName == "IndexInList_1_Based"
				|| displayedPeakProperty.propertyName == "RunDateTime";
		}

		public void UpdatePhrases()
		{
			this.Text = mainForm.phraseList["Summary Report"] + ": " + sequence.Name;
			this.Font = mainForm.UsedFont;
			this.label_Detector.Text = mainForm.phraseList["Detector"];
			this.label_StdComponets.Text = mainForm.phraseList["Standard Components"];
			this.label_DisplayedPeakProperties.Text = mainForm.phraseList["Peak Properties"];
			this.simpleButton_Ok.Text = mainForm.phraseList["OK"];
			this.simpleButton_Close.Text = mainForm.phraseList["Close"];
		}

		/// <summary>
		/// Columns: #, Name, then SummaryReport_k in the order Step.GetValueString_SummaryReport
		/// counts them (selected components outer, selected properties inner), at most
		/// Step.maximplemented_SummaryReport_Properties.
		/// </summary>
		public void DO_Load_gridControl_SummaryReport()
		{
			// Clearing first lets every OK rebuild the columns from scratch instead of stacking
			// them.
			this.gridView_SummaryReport.Columns.Clear();

			GridColumn gridColumn = new GridColumn();
			gridColumn.FieldName = "IndexInList_1_Based";
			gridColumn.Caption = mainForm.phraseList["#"];
			gridColumn.Width = 30;
			gridColumn.OptionsColumn.AllowEdit = false;
			this.gridView_SummaryReport.Columns.Add(gridColumn);
			gridColumn.VisibleIndex = 0;

			gridColumn = new GridColumn();
			gridColumn.FieldName = "Name";
			gridColumn.Caption = mainForm.phraseList["Name"];
			gridColumn.Width = 120;
			gridColumn.OptionsColumn.AllowEdit = false;
			this.gridView_SummaryReport.Columns.Add(gridColumn);
			gridColumn.VisibleIndex = 1;

			// index numbers the generated columns, with components outer and properties inner.
			// Example: with components A and B and properties P, Q and R selected, SummaryReport_0
			// to 2 are A:P, A:Q and A:R, and SummaryReport_3 to 5 are B:P, B:Q and B:R, at visible
			// positions 2 to 7.
			int index = 0;
			for (int c = 0; c < sequence.stdComponetList_SummaryReport.Count; c++)
			{
				StdComponet stdComponet = sequence.stdComponetList_SummaryReport[c];
				if (!stdComponet.Selected)
					continue;
				for (int i = 0; i < sequence.displayedPeakPropertyList_SummaryReport.Count; i++)
				{
					DisplayedPeakProperty displayedPeakProperty = sequence.displayedPeakPropertyList_SummaryReport[i];
					if (IsOneTimeProperty(displayedPeakProperty) || !displayedPeakProperty.Selected)
						continue;
					// The break leaves only the inner loop. Each later component then breaks on
					// its first selected property, so no column reaches the cap. Example: with a
					// cap of 20 and 3 components × 8 properties, A and B get 8 columns each and C
					// gets 4.
					if (index >= Step.maximplemented_SummaryReport_Properties)
						break;
					gridColumn = new GridColumn();
					gridColumn.FieldName = "SummaryReport_" + index.ToString();
					gridColumn.Caption = stdComponet.Name + ": " + displayedPeakProperty.PropertyName_PhraseList;
					gridColumn.Width = 100;
					gridColumn.OptionsColumn.AllowEdit = false;
					this.gridView_SummaryReport.Columns.Add(gridColumn);
					gridColumn.VisibleIndex = index + 2;
					index++;
				}
			}
			// Makes the grid read the steps again for the new set of columns.
			this.gridControl_SummaryReport.RefreshDataSource();
		}

		/// <summary>
		/// Writes the detector and the checked components and properties to the sequence, then
		/// rebuilds the columns.
		/// </summary>
		private void simpleButton_Ok_Click(object sender, System.EventArgs e)
		{
			// Turns the label back into its item position, which is the 0-based channel: "2" gives
			// 1. Text that is not among the items gives -1, and the old channel is kept.
			int displayedChannel = this.comboBoxEdit_Detector.Properties.Items.IndexOf(Convert.ToString(this.comboBoxEdit_Detector.EditValue));
			if (displayedChannel >= 0)
				sequence.displayedChannel_SummaryReport_Form = displayedChannel;

			for (int i = 0; i < sequence.stdComponetList_SummaryReport.Count; i++)
			{
				sequence.stdComponetList_SummaryReport[i].Selected = this.checkedListBox_StdComponets.GetItemChecked(i);
			}
			// item walks the picker rows, which skip one-time properties. Example: for the list
			// [Name, Area, RunDateTime, Height], the picker shows [Area, Height], so list index 1
			// reads item 0 and list index 3 reads item 1.
			int item = 0;
			for (int i = 0; i < sequence.displayedPeakPropertyList_SummaryReport.Count; i++)
			{
				DisplayedPeakProperty displayedPeakProperty = sequence.displayedPeakPropertyList_SummaryReport[i];
				if (IsOneTimeProperty(displayedPeakProperty))
					continue;
				displayedPeakProperty.Selected = this.checkedListBox_DisplayedPeakProperties.GetItemChecked(item);
				item++;
			}
			// Both lists are flagged on every OK, even when no box was changed.
			sequence.displayedPeakPropertyList_SummaryReport.MemberModified = true;
			sequence.stdComponetList_SummaryReport.MemberModified = true;

			DO_Load_gridControl_SummaryReport();
		}

		private void simpleButton_Close_Click(object sender, System.EventArgs e)
		{
			// Choices already applied with OK stay in the sequence; Close discards only unapplied
			// picks.
			this.Close();
		}
	}
}
