/*
 * Shows five check boxes that mirror the stop options held by a sequence's
 * GUI_TimeProgramStopOptions object. The owner sets sequence, mainForm and, for resizing,
 * dockPanel before the control loads. On the first Load, the options object is taken from the
 * sequence, each box is filled from it, and the captions and font are replaced from mainForm's
 * phrase list. After that, each click flips one option on the options object and redraws its box
 * from the new value, so the options object, not the box, holds the state.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data;
using DevExpress.XtraVerticalGrid;

namespace ChromManager
{
	/// <summary>
	/// Lets the user choose the actions taken when a sequence stops.
	/// </summary>
	public class SequenceStopSettings_UserControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.CheckBox checkBox_toPrintSamplePrintModule_While_SampleDataCollected;
		private System.Windows.Forms.CheckBox checkBox_toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected;
		private System.Windows.Forms.CheckBox checkBox_toPrint_SequncePrintModule_AfterAll_SampleDataCollected;

		/// <summary>
		/// Must be assigned before the control first loads, because Load reads its options object
		/// with no null check.
		/// </summary>
		public Sequence sequence = null;
		/// <summary>
		/// Filled from sequence in Load; each click handler reads and flips one of its options.
		/// </summary>
		public GUI_TimeProgramStopOptions gUI_TimeProgramStopOptions = null;
		/// <summary>
		/// Supplies phraseList and UsedFont to UpdatePhrases, so it must be set before Load runs.
		/// </summary>
		public MainForm mainForm = null;
		public Sequence_Form sequence_Form=null;
		private System.Windows.Forms.CheckBox checkBox_toCreateAndStartNextSequenceWithSameStandardChromatogramsDataCopiedFromThisSequence;
		/// <summary>
		/// Read only by On_SizeChanged_DockPanel, so it must be set before that handler runs.
		/// </summary>
		public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox checkBox_toStartFromStandardOrSample;

		/// <summary>
		/// Set by the first Load; later Load events return at once, so the boxes are not refilled
		/// from the options object and the options reference is not taken again.
		/// </summary>
		public bool loaded = false;
		private System.ComponentModel.Container components = null;

		public SequenceStopSettings_UserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer-created components are disposed only on explicit disposal, not when called
			// from a finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.checkBox_toPrintSamplePrintModule_While_SampleDataCollected = new System.Windows.Forms.CheckBox();
			this.checkBox_toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected = new System.Windows.Forms.CheckBox();
			this.checkBox_toPrint_SequncePrintModule_AfterAll_SampleDataCollected = new System.Windows.Forms.CheckBox();
			this.checkBox_toCreateAndStartNextSequenceWithSameStandardChromatogramsDataCopiedFromThisSequence = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.checkBox_toStartFromStandardOrSample = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// checkBox_toPrintSamplePrintModule_While_SampleDataCollected
			// 
			this.checkBox_toPrintSamplePrintModule_While_SampleDataCollected.AutoCheck = false;
			this.checkBox_toPrintSamplePrintModule_While_SampleDataCollected.Location = new System.Drawing.Point(32, 24);
			this.checkBox_toPrintSamplePrintModule_While_SampleDataCollected.Name = "checkBox_toPrintSamplePrintModule_While_SampleDataCollected";
			this.checkBox_toPrintSamplePrintModule_While_SampleDataCollected.Size = new System.Drawing.Size(464, 24);
			this.checkBox_toPrintSamplePrintModule_While_SampleDataCollected.TabIndex = 11;
			this.checkBox_toPrintSamplePrintModule_While_SampleDataCollected.Text = "to Print Sample PrintModule while each Sample data collected";
			this.checkBox_toPrintSamplePrintModule_While_SampleDataCollected.Click += new System.EventHandler(this.checkBox_toPrintSamplePrintModule_While_SampleDataCollected_Click);
			// 
			// checkBox_toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected
			// 
			this.checkBox_toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected.AutoCheck = false;
			this.checkBox_toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected.Location = new System.Drawing.Point(32, 48);
			this.checkBox_toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected.Name = "checkBox_toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected";
			this.checkBox_toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected.Size = new System.Drawing.Size(464, 24);
			this.checkBox_toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected.TabIndex = 13;
			this.checkBox_toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected.Text = "to Print All Sample PrintModule(s) while All Sample data collected";
			this.checkBox_toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected.Click += new System.EventHandler(this.checkBox_toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected_Click);
			// 
			// checkBox_toPrint_SequncePrintModule_AfterAll_SampleDataCollected
			// 
			this.checkBox_toPrint_SequncePrintModule_AfterAll_SampleDataCollected.AutoCheck = false;
			this.checkBox_toPrint_SequncePrintModule_AfterAll_SampleDataCollected.Location = new System.Drawing.Point(32, 80);
			this.checkBox_toPrint_SequncePrintModule_AfterAll_SampleDataCollected.Name = "checkBox_toPrint_SequncePrintModule_AfterAll_SampleDataCollected";
			this.checkBox_toPrint_SequncePrintModule_AfterAll_SampleDataCollected.Size = new System.Drawing.Size(464, 24);
			this.checkBox_toPrint_SequncePrintModule_AfterAll_SampleDataCollected.TabIndex = 14;
			this.checkBox_toPrint_SequncePrintModule_AfterAll_SampleDataCollected.Text = "to Print All Sequnce PrintModule(s) while All Sample data collected";
			this.checkBox_toPrint_SequncePrintModule_AfterAll_SampleDataCollected.Click += new System.EventHandler(this.checkBox_toPrint_SequncePrintModule_AfterAll_SampleDataCollected_Click);
			// 
			// checkBox_toCreateAndStartNextSequenceWithSameStandardChromatogramsDataCopiedFromThisSequence
			// 
			this.checkBox_toCreateAndStartNextSequenceWithSameStandardChromatogramsDataCopiedFromThisSequence.AutoCheck = false;
			this.checkBox_toCreateAndStartNextSequenceWithSameStandardChromatogramsDataCopiedFromThisSequence.Location = new System.Drawing.Point(16, 24);
			this.checkBox_toCreateAndStartNextSequenceWithSameStandardChromatogramsDataCopiedFromThisSequence.Name = "checkBox_toCreateAndStartNextSequenceWithSameStandardChromatogramsDataCopiedFromThisSequence";
			this.checkBox_toCreateAndStartNextSequenceWithSameStandardChromatogramsDataCopiedFromThisSequence.Size = new System.Drawing.Size(808, 24);
			this.checkBox_toCreateAndStartNextSequenceWithSameStandardChromatogramsDataCopiedFromThisSequence.TabIndex = 15;
			this.checkBox_toCreateAndStartNextSequenceWithSameStandardChromatogramsDataCopiedFromThisSequence.Text = "to Create and Start Next Sequence with same Standard Chromatograms Data copied fr" +
				"om this sequence";
			this.checkBox_toCreateAndStartNextSequenceWithSameStandardChromatogramsDataCopiedFromThisSequence.Click += new System.EventHandler(this.checkBox_toCreateAndStartNextSequenceWithSameStandardChromatogramsDataCopiedFromThisSequence_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.checkBox_toCreateAndStartNextSequenceWithSameStandardChromatogramsDataCopiedFromThisSequence);
			this.groupBox1.Controls.Add(this.checkBox_toStartFromStandardOrSample);
			this.groupBox1.Location = new System.Drawing.Point(16, 112);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(840, 100);
			this.groupBox1.TabIndex = 16;
			this.groupBox1.TabStop = false;
			// 
			// checkBox_toStartFromStandardOrSample
			// 
			this.checkBox_toStartFromStandardOrSample.AutoCheck = false;
			this.checkBox_toStartFromStandardOrSample.Location = new System.Drawing.Point(88, 56);
			this.checkBox_toStartFromStandardOrSample.Name = "checkBox_toStartFromStandardOrSample";
			this.checkBox_toStartFromStandardOrSample.Size = new System.Drawing.Size(464, 24);
			this.checkBox_toStartFromStandardOrSample.TabIndex = 17;
			this.checkBox_toStartFromStandardOrSample.Text = "to Start from Standard or Sample";
			this.checkBox_toStartFromStandardOrSample.Click += new System.EventHandler(this.checkBox_toStartFromStandardOrSample_Click);
			// 
			// SequenceStopSettings_UserControl
			// 
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.checkBox_toPrint_SequncePrintModule_AfterAll_SampleDataCollected);
			this.Controls.Add(this.checkBox_toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected);
			this.Controls.Add(this.checkBox_toPrintSamplePrintModule_While_SampleDataCollected);
			this.Name = "SequenceStopSettings_UserControl";
			this.Size = new System.Drawing.Size(864, 304);
			this.Load += new System.EventHandler(this.SequenceStopSettings_UserControl_Load);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Keeps the control the same size as the dock panel's client area; for example, a client
		/// area of 800 by 300 gives the control 800 by 300.
		/// </summary>
		public void On_SizeChanged_DockPanel(Object sender, EventArgs e)
		{
			this.Size = new Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
		}

		private void SequenceStopSettings_UserControl_Load(object sender, System.EventArgs e)
		{
			if (loaded) return;
			loaded = true;
			gUI_TimeProgramStopOptions = sequence.gUI_TimeProgramStopOptions;
			checkBox_toPrintSamplePrintModule_While_SampleDataCollected.Checked = gUI_TimeProgramStopOptions.toPrintSamplePrintModule_While_SampleDataCollected;
			checkBox_toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected.Checked = gUI_TimeProgramStopOptions.toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected;
			checkBox_toPrint_SequncePrintModule_AfterAll_SampleDataCollected.Checked = gUI_TimeProgramStopOptions.toPrint_SequncePrintModule_AfterAll_SampleDataCollected;
			checkBox_toCreateAndStartNextSequenceWithSameStandardChromatogramsDataCopiedFromThisSequence.Checked = gUI_TimeProgramStopOptions.ToCreateToRunNextSameSequence;
			checkBox_toStartFromStandardOrSample.Checked = gUI_TimeProgramStopOptions.ToStartFromStandardOrSample;
			// Runs after the boxes are filled, replacing the designer captions with phrases from
			// mainForm and applying the application font.
			UpdatePhrases();
		}

		/// <summary>
		/// Can be called again to refresh all five captions and fonts. Each key must match an entry
		/// in mainForm.phraseList, and the keys differ in spacing from the designer texts.
		/// </summary>
		public void UpdatePhrases()
		{
			checkBox_toPrintSamplePrintModule_While_SampleDataCollected.Text = mainForm.phraseList["to Print Sample Print Module while each Sample data collected"];
			checkBox_toPrintSamplePrintModule_While_SampleDataCollected.Font = mainForm.UsedFont;
			checkBox_toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected.Text = mainForm.phraseList["to Print All Sample Print Module(s) while All Sample data collected"];
			checkBox_toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected.Font = mainForm.UsedFont;
			checkBox_toPrint_SequncePrintModule_AfterAll_SampleDataCollected.Text = mainForm.phraseList["to Print All Sequnce Print Module(s) while All Sample data collected"];
			checkBox_toPrint_SequncePrintModule_AfterAll_SampleDataCollected.Font = mainForm.UsedFont;
			checkBox_toCreateAndStartNextSequenceWithSameStandardChromatogramsDataCopiedFromThisSequence.Text = mainForm.phraseList["to Create and Start Next Sequence with same Standard Chromatograms Data copied from this sequence"];
			checkBox_toCreateAndStartNextSequenceWithSameStandardChromatogramsDataCopiedFromThisSequence.Font = mainForm.UsedFont;
			checkBox_toStartFromStandardOrSample.Text = mainForm.phraseList["to Start from Standard or Sample"];
			checkBox_toStartFromStandardOrSample.Font = mainForm.UsedFont;
		}

		/// <summary>
		/// AutoCheck is off for every box, so a click does not toggle the box by itself. The option
		/// is flipped first, and the box then shows the option's new value, which keeps the two in
		/// step. The other four handlers follow the same pattern for their own option.
		/// </summary>
		private void checkBox_toPrintSamplePrintModule_While_SampleDataCollected_Click(object sender, System.EventArgs e)
		{
			gUI_TimeProgramStopOptions.ToPrintSamplePrintModule_While_SampleDataCollected = !gUI_TimeProgramStopOptions.ToPrintSamplePrintModule_While_SampleDataCollected;
			checkBox_toPrintSamplePrintModule_While_SampleDataCollected.Checked = gUI_TimeProgramStopOptions.ToPrintSamplePrintModule_While_SampleDataCollected;
		}

		private void checkBox_toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected_Click(object sender, System.EventArgs e)
		{
			gUI_TimeProgramStopOptions.ToPrint_All_SamplePrintModule_AfterAll_SampleDataCollected = !gUI_TimeProgramStopOptions.ToPrint_All_SamplePrintModule_AfterAll_SampleDataCollected;
			checkBox_toPrint_All_SamplePrintModule_AfterAll_SampleDataCollected.Checked = gUI_TimeProgramStopOptions.ToPrint_All_SamplePrintModule_AfterAll_SampleDataCollected;
		}

		private void checkBox_toPrint_SequncePrintModule_AfterAll_SampleDataCollected_Click(object sender, System.EventArgs e)
		{
			gUI_TimeProgramStopOptions.ToPrint_SequncePrintModule_AfterAll_SampleDataCollected = !gUI_TimeProgramStopOptions.ToPrint_SequncePrintModule_AfterAll_SampleDataCollected;
			checkBox_toPrint_SequncePrintModule_AfterAll_SampleDataCollected.Checked = gUI_TimeProgramStopOptions.ToPrint_SequncePrintModule_AfterAll_SampleDataCollected;
		}

		private void checkBox_toCreateAndStartNextSequenceWithSameStandardChromatogramsDataCopiedFromThisSequence_Click(object sender, System.EventArgs e)
		{
			gUI_TimeProgramStopOptions.ToCreateToRunNextSameSequence = !gUI_TimeProgramStopOptions.ToCreateToRunNextSameSequence;
			checkBox_toCreateAndStartNextSequenceWithSameStandardChromatogramsDataCopiedFromThisSequence.Checked = gUI_TimeProgramStopOptions.ToCreateToRunNextSameSequence;
		}

		private void checkBox_toStartFromStandardOrSample_Click(object sender, System.EventArgs e)
		{
			gUI_TimeProgramStopOptions.ToStartFromStandardOrSample = !gUI_TimeProgramStopOptions.ToStartFromStandardOrSample;
			checkBox_toStartFromStandardOrSample.Checked = gUI_TimeProgramStopOptions.ToStartFromStandardOrSample;
		}
	}
}
