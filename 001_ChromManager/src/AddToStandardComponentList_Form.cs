/*
 * Shows a dialog with one row per selected peak of a detector trace, so that those peaks can be
 * added as levels to the sequence's standard components. The constructor takes the sequence,
 * detector data and sample from the curve tag. The Load handler matches each selected peak against
 * a working copy of the component list, by retention-time window or by fixed baseline range, and
 * fills stdLevel_AddToStandardList. That list is bound to the grid, where names and concentrations
 * are checked as they are edited. OK or Cancel then set DialogResult for whoever opened the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace ChromManager
{
	public class AddToStandardComponentList_Form : System.Windows.Forms.Form
	{
		private DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;
		public DevExpress.XtraEditors.SimpleButton simpleButton_OK;
		public DevExpress.XtraGrid.GridControl gridControl_StdLevel_AddToStandardList;
		public DevExpress.XtraGrid.Views.Grid.GridView gridView_StdLevel_AddToStandardList;
		/// <summary>
		/// Used only for its phraseList, which supplies the translated column captions and error
		/// texts.
		/// </summary>
		public MainForm mainForm = null;

		public Sequence sequence = null;
		public Sample sample = null;
		public DetectorData detectorData = null;
		public DetectorDataList detectorDataList = null;
		/// <summary>
		/// Working copy made in Load from stdComponetList_Sequence. Peak matching and the Name
		/// check read this copy, so the sequence's own list is not touched here.
		/// </summary>
		public StdComponetList stdComponetList = null;
		public StdComponetList stdComponetList_Sequence = null;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Holds one row per selected peak, built in Load and bound to the grid. It is public so
		/// the opener can read the entered names and concentrations after OK.
		/// </summary>
		public StdLevel_AddToStandardList stdLevel_AddToStandardList = null;

		/// <summary>
		/// All context comes from the tag. Its sequence and detector data must be set, because
		/// their parents and lists are read at once.
		/// </summary>
		public AddToStandardComponentList_Form(PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag)
		{
			InitializeComponent();

			sequence = pictureBox_DetectorCurve_Tag.sequence;

			mainForm = (MainForm)sequence.Get_ParentObject("MainForm");

			detectorData = pictureBox_DetectorCurve_Tag.detectorData;
			detectorDataList = pictureBox_DetectorCurve_Tag.detectorDataList;
			stdComponetList_Sequence = sequence.standards.stdComponetList;

			sample = (Sample)detectorData.Get_ParentObject("Sample");
		}
		#region Dispose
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
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.gridControl_StdLevel_AddToStandardList = new DevExpress.XtraGrid.GridControl();
			this.gridView_StdLevel_AddToStandardList = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_StdLevel_AddToStandardList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_StdLevel_AddToStandardList)).BeginInit();
			this.SuspendLayout();
			// 
			// gridControl_StdLevel_AddToStandardList
			// 
			// 
			// gridControl_StdLevel_AddToStandardList.EmbeddedNavigator
			// 
			this.gridControl_StdLevel_AddToStandardList.EmbeddedNavigator.Name = "";
			this.gridControl_StdLevel_AddToStandardList.Location = new System.Drawing.Point(24, 16);
			this.gridControl_StdLevel_AddToStandardList.MainView = this.gridView_StdLevel_AddToStandardList;
			this.gridControl_StdLevel_AddToStandardList.Name = "gridControl_StdLevel_AddToStandardList";
			this.gridControl_StdLevel_AddToStandardList.Size = new System.Drawing.Size(784, 256);
			this.gridControl_StdLevel_AddToStandardList.TabIndex = 5;
			this.gridControl_StdLevel_AddToStandardList.Text = "gridControl1";
			// 
			// gridView_StdLevel_AddToStandardList
			// 
			this.gridView_StdLevel_AddToStandardList.GridControl = this.gridControl_StdLevel_AddToStandardList;
			this.gridView_StdLevel_AddToStandardList.GroupPanelText = "??";
			this.gridView_StdLevel_AddToStandardList.Name = "gridView_StdLevel_AddToStandardList";
			this.gridView_StdLevel_AddToStandardList.OptionsView.ShowGroupPanel = false;
			// 
			// simpleButton_Cancel
			// 
			this.simpleButton_Cancel.Location = new System.Drawing.Point(456, 304);
			this.simpleButton_Cancel.Name = "simpleButton_Cancel";
			this.simpleButton_Cancel.Size = new System.Drawing.Size(144, 38);
			this.simpleButton_Cancel.TabIndex = 16;
			this.simpleButton_Cancel.Text = "Cancel";
			this.simpleButton_Cancel.Click += new System.EventHandler(this.simpleButton_Cancel_Click);
			// 
			// simpleButton_OK
			// 
			this.simpleButton_OK.Location = new System.Drawing.Point(256, 304);
			this.simpleButton_OK.Name = "simpleButton_OK";
			this.simpleButton_OK.Size = new System.Drawing.Size(134, 38);
			this.simpleButton_OK.TabIndex = 15;
			this.simpleButton_OK.Text = "OK";
			this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
			// 
			// AddToStandardComponentList_Form
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 18);
			this.ClientSize = new System.Drawing.Size(822, 355);
			this.ControlBox = false;
			this.Controls.Add(this.simpleButton_Cancel);
			this.Controls.Add(this.simpleButton_OK);
			this.Controls.Add(this.gridControl_StdLevel_AddToStandardList);
			this.Name = "AddToStandardComponentList_Form";
			this.Text = "AddToStandardComponentList_Form";
			this.Load += new System.EventHandler(this.AddToStandardComponentList_Form_Load);
			((System.ComponentModel.ISupportInitialize)(this.gridControl_StdLevel_AddToStandardList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_StdLevel_AddToStandardList)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
		#region å è½½äºä»¶å¨
		private void AddToStandardComponentList_Form_Load(object sender, System.EventArgs e)
		{
			bool found = false;
			for(int i = 0; i < detectorData.peakList.Count; i++)
			{
				Peak peak = (Peak)detectorData.peakList[i];
				if(peak.Selected)
				{
					found = true;
					break;
				}
			}
			// With no selected peak, the dialog result is set to Cancel, which ends a form shown
			// modally.
			if(!found)
			{
				this.DialogResult = DialogResult.Cancel;
			}

			// The copy keeps the sequence's components apart from anything this dialog reads or
			// validates against.
			stdComponetList = new StdComponetList(sequence.standards);
			stdComponetList.CopyFrom(stdComponetList_Sequence, true);

			stdLevel_AddToStandardList = new StdLevel_AddToStandardList(null);

			for(int i = 0; i < detectorData.peakList.Count; i++)
			{
				Peak peak = (Peak)detectorData.peakList[i];
				if(peak.Selected)
				{
					// Set once a component claims the peak. The break after each match means the
					// first matching component in list order wins.
					bool addToStandardNeeded = false;
					for(int j = 0; j < stdComponetList_Sequence.Count; j++)
					{
						StdComponet stdComponet = stdComponetList[j];
						if( !stdComponet.FixedTimeRange )
						{
							// Relative window: with time 5.0 and timeSearchWindow 2, the tolerance
							// is 5.0 * 2 / 100 = 0.1. A peak at 5.08 matches and one at 5.15 does
							// not.
							if(Math.Abs(stdComponet.time - peak.Time) <= (stdComponet.time * stdComponet.timeSearchWindow / 100.0f))
							{
								StdLevel_AddToStandard stdLevel_AddToStandard = new StdLevel_AddToStandard(stdLevel_AddToStandardList);
								stdLevel_AddToStandard.name = stdComponet.Name;
								stdLevel_AddToStandard.randomID_Sample = sample.randomID;
								stdLevel_AddToStandardList.Add(stdLevel_AddToStandard);
								addToStandardNeeded = true;
								break;
							}
						}
						else
						{
							// Fixed range: the peak's bounds are the conditioned-trace times at
							// its begin and end indices. This first test matches a peak that
							// starts at or before the baseline begin and ends at or after the
							// baseline end, covering the whole range.
							if( (detectorData.detectorPointList_Conditioned[peak.indexInMatrix_Begin].time <= stdComponet.timeBegin_BalseLine) 
								&& (detectorData.detectorPointList_Conditioned[peak.indexInMatrix_End].time > stdComponet.timeBegin_BalseLine)
								&& (detectorData.detectorPointList_Conditioned[peak.indexInMatrix_End].time >= stdComponet.timeEnd_BalseLine) )										
							{
								StdLevel_AddToStandard stdLevel_AddToStandard = new StdLevel_AddToStandard(stdLevel_AddToStandardList);
								stdLevel_AddToStandard.name = stdComponet.Name;
								stdLevel_AddToStandard.randomID_Sample = sample.randomID;
								stdLevel_AddToStandardList.Add(stdLevel_AddToStandard);
								addToStandardNeeded = true;
								break;
							}

							// Matches a peak that starts inside the range (after begin, up to end)
							// and runs to or past its end.
							if( (detectorData.detectorPointList_Conditioned[peak.indexInMatrix_Begin].time <= stdComponet.timeEnd_BalseLine)
								&& (detectorData.detectorPointList_Conditioned[peak.indexInMatrix_Begin].time > stdComponet.timeBegin_BalseLine)
								&& (detectorData.detectorPointList_Conditioned[peak.indexInMatrix_End].time >= stdComponet.timeEnd_BalseLine)	)
							{
								StdLevel_AddToStandard stdLevel_AddToStandard = new StdLevel_AddToStandard(stdLevel_AddToStandardList);
								stdLevel_AddToStandard.name = stdComponet.Name;
								stdLevel_AddToStandard.randomID_Sample = sample.randomID;
								stdLevel_AddToStandardList.Add(stdLevel_AddToStandard);
								addToStandardNeeded = true;
								break;
							}

							// Matches a peak lying wholly inside the range. A peak that starts at
							// or before the begin and ends inside the range passes none of the
							// three tests.
							if( (detectorData.detectorPointList_Conditioned[peak.indexInMatrix_Begin].time > stdComponet.timeBegin_BalseLine)
								&& (detectorData.detectorPointList_Conditioned[peak.indexInMatrix_End].time < stdComponet.timeEnd_BalseLine) )
							{
								StdLevel_AddToStandard stdLevel_AddToStandard = new StdLevel_AddToStandard(stdLevel_AddToStandardList);
								stdLevel_AddToStandard.name = stdComponet.Name;
								stdLevel_AddToStandard.randomID_Sample = sample.randomID;
								stdLevel_AddToStandardList.Add(stdLevel_AddToStandard);
								addToStandardNeeded = true;
								break;
							}	
						}  
					}

					// An unmatched peak still gets a row, carrying only the sample ID, so a name
					// can be typed in or left blank.
					if(!addToStandardNeeded)
					{
						StdLevel_AddToStandard stdLevel_AddToStandard = new StdLevel_AddToStandard(stdLevel_AddToStandardList);
						stdLevel_AddToStandard.randomID_Sample = sample.randomID;
						stdLevel_AddToStandardList.Add(stdLevel_AddToStandard);
					}
				}
			}

			// Each selected peak adds exactly one row, so the list is empty only when no peak is
			// selected. The form then cancels without binding the grid.
			if(stdLevel_AddToStandardList.Count == 0)
			{
				this.DialogResult = DialogResult.Cancel;
				return;
			}

			DO_Load_gridControl_StdLevel_AddToStandardList();
		}

		/// <summary>
		/// Binds the rows and shows only three columns. The lookups by field name rely on the grid
		/// having columns named IndexInList_1_Based, Name and Conc.
		/// </summary>
		public void DO_Load_gridControl_StdLevel_AddToStandardList()
		{
			gridControl_StdLevel_AddToStandardList.DataSource = stdLevel_AddToStandardList;

			gridView_StdLevel_AddToStandardList.OptionsCustomization.AllowSort = false;
			gridView_StdLevel_AddToStandardList.OptionsSelection.MultiSelect = false;
			gridView_StdLevel_AddToStandardList.OptionsView.ColumnAutoWidth = false;
			gridView_StdLevel_AddToStandardList.OptionsView.ShowGroupPanel = false;

			// Hides every column first, so that only the three set below become visible.
			for(int i=0; i<gridView_StdLevel_AddToStandardList.Columns.Count; i++)
			{
				gridView_StdLevel_AddToStandardList.Columns[i].VisibleIndex = -1;
			}

			gridView_StdLevel_AddToStandardList.Columns["IndexInList_1_Based"].VisibleIndex = 0;
			gridView_StdLevel_AddToStandardList.Columns["IndexInList_1_Based"].Width = 80;
			gridView_StdLevel_AddToStandardList.Columns["IndexInList_1_Based"].Caption = mainForm.phraseList["#"];
			gridView_StdLevel_AddToStandardList.Columns["IndexInList_1_Based"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
			gridView_StdLevel_AddToStandardList.Columns["IndexInList_1_Based"].Fixed = DevExpress.XtraGrid.Columns.FixedStyle.Near;

			gridView_StdLevel_AddToStandardList.Columns["Name"].VisibleIndex = 1;
			gridView_StdLevel_AddToStandardList.Columns["Name"].Width = 100;
			gridView_StdLevel_AddToStandardList.Columns["Name"].Caption = mainForm.phraseList["Name"];

			// Conc follows Name, since no column is given index 2.
			gridView_StdLevel_AddToStandardList.Columns["Conc"].VisibleIndex =3;
			gridView_StdLevel_AddToStandardList.Columns["Conc"].Width = 100;
			gridView_StdLevel_AddToStandardList.Columns["Conc"].Caption = mainForm.phraseList["Concentration"];

			// These later widths override the ones set above, leaving 40, 80 and 80.
			gridView_StdLevel_AddToStandardList.Columns["IndexInList_1_Based"].Width = 40;
			gridView_StdLevel_AddToStandardList.Columns["Name"].Width = 80;
			gridView_StdLevel_AddToStandardList.Columns["Conc"].Width = 80;
	
			// The handler is subscribed here, not in the designer code, so each call of this
			// method adds one more subscription.
			gridView_StdLevel_AddToStandardList.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.gridView_StdLevel_AddToStandardList_ValidatingEditor);
		}

		#endregion
		#region Button
		/// <summary>
		/// OK only sets DialogResult, and the edited rows stay in stdLevel_AddToStandardList.
		/// </summary>
		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		private void simpleButton_Cancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
		#endregion
		#region gridView_StdLevel_AddToStandardList
		/// <summary>
		/// A concentration must not be negative; 0 (or none) adds no level. A name picks the
		/// existing component of that name; a row without one becomes a new component.
		/// </summary>
		private void gridView_StdLevel_AddToStandardList_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
		{
			// The focused column decides which check runs, so only edits in Conc and Name are
			// tested. Names are looked up in the working copy stdComponetList.
			GridView view = (GridView)sender;
			if(view.FocusedColumn.FieldName == "Conc" && Convert.ToDouble(e.Value) < 0)
			{
				e.ErrorText = mainForm.phraseList["The Conc does not exist, use available one instead"];
				e.Valid = false;
			}
			else if(view.FocusedColumn.FieldName == "Name" && Convert.ToString(e.Value) != "" && stdComponetList[Convert.ToString(e.Value)] == null)
			{
				e.ErrorText = mainForm.phraseList["The Name does not exist, use available one instead"];
				e.Valid = false;
			}
		}
		#endregion
	}
}
