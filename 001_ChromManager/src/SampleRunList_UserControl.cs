/*
 * Shows the runs of one sample in a grid and lets the user choose which runs count toward the
 * sample's average. UpdateControls picks the sample from a step, and
 * DO_Load_gridControl_SampleRunList binds its run list, shows only the index and inclusion columns
 * and hooks the editor events. A check box change is validated at once. The validating handler
 * updates the run, keeps at least one run included, recomputes the sample's metadata, and
 * refreshes the calculations grid and then this grid through a worker thread that posts back to
 * the UI thread. mainForm and sequence_UserControl must be set before the control loads.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace ChromManager
{
	/// <summary>
	/// Summary description for SampleRunList_UserControl.
	/// </summary>
	public class SampleRunList_UserControl : System.Windows.Forms.UserControl
	{
		private DevExpress.XtraGrid.GridControl gridControl_SampleRunList;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView_SampleRunList;

		public Sequence sequence=null;
		public StepList stepList=null;
		public SamplePlate samplePlate=null;
		public Standards standards=null;

		public MainForm mainForm=null;
		public Sequence_Form sequence_Form=null;
		public Sequence_UserControl sequence_UserControl=null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel=null;

		private System.ComponentModel.Container components = null;

		public Sample sample=null;
		public Calculations calculations=null;

		public bool loaded=false;

		public int displayedChannel=0;

		#region Thread gridControl_StdLevelList_RefreshDataSourceDelegate
		public delegate void GridControl_StdLevelList_RefreshDataSourceDelegate();
		/// <summary>
		/// Built in the constructor and handed to BeginInvoke from the worker thread, so that the
		/// grid refresh runs on the control's own thread.
		/// </summary>
		public GridControl_StdLevelList_RefreshDataSourceDelegate gridControl_SampleRunList_RefreshDataSourceDelegate=null;
		#endregion Thread gridControl_StdLevelList_RefreshDataSourceDelegate

		public SampleRunList_UserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			#region MyRegion
			gridControl_SampleRunList_RefreshDataSourceDelegate=new GridControl_StdLevelList_RefreshDataSourceDelegate(GridControl_StdLevelList_RefreshDataSource);
			#endregion MyRegion
		}

		/// <summary>
		/// Sizes the control to the dock panel's client area, so dockPanel must be non-null
		/// whenever this handler runs.
		/// </summary>
		public void On_SizeChanged_DockPanel(object sender,EventArgs e)
		{	Size=new System.Drawing.Size(dockPanel.ClientSize.Width,dockPanel.ClientSize.Height);}

		#region Dispose
		protected override void Dispose( bool disposing )
		{	if( disposing )
				if(components != null)
					components.Dispose();
			base.Dispose( disposing );
		}
		#endregion Dispose
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.gridControl_SampleRunList = new DevExpress.XtraGrid.GridControl();
			this.gridView_SampleRunList = new DevExpress.XtraGrid.Views.Grid.GridView();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_SampleRunList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_SampleRunList)).BeginInit();
			this.SuspendLayout();
			// 
			// gridControl_SampleRunList
			// 
			// 
			// gridControl_SampleRunList.EmbeddedNavigator
			// 
			this.gridControl_SampleRunList.EmbeddedNavigator.Name = "";
			this.gridControl_SampleRunList.Location = new System.Drawing.Point(0, 0);
			this.gridControl_SampleRunList.MainView = this.gridView_SampleRunList;
			this.gridControl_SampleRunList.Name = "gridControl_SampleRunList";
			this.gridControl_SampleRunList.Size = new System.Drawing.Size(560, 200);
			this.gridControl_SampleRunList.TabIndex = 0;
			this.gridControl_SampleRunList.Text = "gridControl1";
			// 
			// gridView_SampleRunList
			// 
			this.gridView_SampleRunList.GridControl = this.gridControl_SampleRunList;
			this.gridView_SampleRunList.Name = "gridView_SampleRunList";
			this.gridView_SampleRunList.OptionsView.ShowGroupPanel = false;
			// 
			// SampleRunList_UserControl
			// 
			this.Controls.Add(this.gridControl_SampleRunList);
			this.Name = "SampleRunList_UserControl";
			this.Size = new System.Drawing.Size(680, 206);
			this.Load += new System.EventHandler(this.SampleRunList_UserControl_Load);
			this.SizeChanged += new System.EventHandler(this.SampleRunList_UserControl_SizeChanged);
			((System.ComponentModel.ISupportInitialize)(this.gridControl_SampleRunList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_SampleRunList)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion Component Designer generated code
		
		#region UpdateControls
		/// <summary>
		/// Example: a null step, a step of another function or a step whose Exist is false sets
		/// sample to null, and the load below then unbinds the grid. CheckToCreateDefaultMembers
		/// runs before the run list is bound.
		/// </summary>
		public void UpdateControls(Step step)
		{
			// Only an existing step whose function is Sample is shown; any other step empties the
			// grid.
			if ((step!=null)&&(step.function==Step.enum_SupportedFunctions.Sample
				)&&(step.Exist))
			{
				sample=(Sample)step;
				sample.CheckToCreateDefaultMembers();
			}
			else
				sample=null;
			
			DO_Load_gridControl_SampleRunList();
		}
		#endregion UpdateControls

		#region SampleRunList_UserControl_Load
		private void SampleRunList_UserControl_Load(object sender,EventArgs e)
		{	DoLoad();}
		#endregion SampleRunList_UserControl_Load
		#region DoLoad
		public void DoLoad()
		{
			// Registers this control with sequence_UserControl, which must therefore be assigned
			// before Load fires.
			sequence_UserControl.sampleRunList_UserControl=this;
			DO_Load_gridControl_SampleRunList();
			SetLocationRectangle();
		}
		#endregion DoLoad

		#region DO_Load_gridControl_SampleRunList
		public void DO_Load_gridControl_SampleRunList()
		{
			// With no sample, the grid is only unbound, and column setup and handler wiring are
			// skipped.
			if (sample==null)
			{
				gridControl_SampleRunList.DataSource=null;
				gridControl_SampleRunList.RefreshDataSource();
				return;
			}
			gridControl_SampleRunList.DataSource=sample.sampleRunList;
			gridControl_SampleRunList.RefreshDataSource();
			gridView_SampleRunList.OptionsCustomization.AllowSort=false;
			gridView_SampleRunList.OptionsSelection.MultiSelect=false;
			gridView_SampleRunList.GroupPanelText="";
			gridView_SampleRunList.OptionsView.ColumnAutoWidth=true;
			gridView_SampleRunList.OptionsView.ShowGroupPanel=false;
			gridView_SampleRunList.DetailHeight=100;

			// Every column is hidden first, and only the two named columns below get positions 0
			// and 1. Both names must exist among the bound columns, because they are used without
			// a null check.
			for(int i=0;i<gridView_SampleRunList.Columns.Count;i++)
				gridView_SampleRunList.Columns[i].VisibleIndex=-1;

			gridView_SampleRunList.Columns["IndexInList_1_Based"].VisibleIndex=0;
			gridView_SampleRunList.Columns["IndexInList_1_Based"].Width=30;
			// Captions come from mainForm.phraseList, so mainForm must be set before any sample is
			// loaded.
			gridView_SampleRunList.Columns["IndexInList_1_Based"].Caption=mainForm.phraseList["#"];
			gridView_SampleRunList.Columns["IndexInList_1_Based"].Options|=DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;

			gridView_SampleRunList.Columns["IncludedForSampleAveraging"].VisibleIndex=1;
			gridView_SampleRunList.Columns["IncludedForSampleAveraging"].Width=180;
			gridView_SampleRunList.Columns["IncludedForSampleAveraging"].Caption=mainForm.phraseList["Selected for Sample Averaging"];


			// These handlers are detached and attached again on each load that has a sample, so
			// they run once whatever the number of earlier loads.
			gridView_SampleRunList.ValidatingEditor-=new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(On_ValidatingEditor_gridView_SampleRunList);
			gridView_SampleRunList.ValidatingEditor+=new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(On_ValidatingEditor_gridView_SampleRunList);
			gridView_SampleRunList.ShownEditor-=new EventHandler(gridView_SampleRunList_ShownEditor);
			gridView_SampleRunList.ShownEditor+=new EventHandler(gridView_SampleRunList_ShownEditor);

		}
		#endregion DO_Load_gridControl_SampleRunList

		#region GridControl_StdLevelList_RefreshDataSource
		private void Thread_gridControl_SampleRunList_RefreshDataSource()
		{
			//This has to be a Begin Invoke; otherwise deadlock.
			Threadings.BeginInvoke(this,gridControl_SampleRunList_RefreshDataSourceDelegate,new object[0]);
		}
		public void GridControl_StdLevelList_RefreshDataSource()
		{	
			gridControl_SampleRunList.RefreshDataSource();
		}
		#endregion GridControl_StdLevelList_RefreshDataSource

		#region On_ValidatingEditor_gridView_SampleRunList
		private void On_ValidatingEditor_gridView_SampleRunList(object sender,DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.GridView GridView_Sender=(DevExpress.XtraGrid.Views.Grid.GridView)sender;
			// Negative row handles and handles at or past the run count are ignored, because they
			// do not point to a SampleRun in the list.
			if ((GridView_Sender.FocusedRowHandle<0)||(GridView_Sender.FocusedRowHandle>=sample.sampleRunList.Count))
				return;
			SampleRun sampleRun=(SampleRun)GridView_Sender.GetRow(GridView_Sender.FocusedRowHandle);

			if (GridView_Sender.FocusedColumn.FieldName=="IncludedForSampleAveraging")
			{
				// An edit that leaves the value as it was does nothing more.
				if (sampleRun.IncludedForSampleAveraging==Convert.ToBoolean(e.Value))
					return;
				// The field is written before counting, so the count already sees the new value.
				// Example: with three runs and only one included, unchecking that run gives
				// selecteds 0, so its value is restored to true and the edit is rejected with a
				// message.
				sampleRun.includedForSampleAveraging=Convert.ToBoolean(e.Value);

				#region at least one sampleRun has to stay true
				int selecteds=0;
				for(int i=0;i<sample.sampleRunList.Count;i++)
					if (sample.sampleRunList[i].IncludedForSampleAveraging)
						selecteds+=1;
				if (selecteds<1)
				{
					sampleRun.includedForSampleAveraging=true;
					e.Valid= false;
					e.ErrorText =mainForm.phraseList["At least One item have to be selected"];
					return;
				}

				#endregion at least one sampleRun has to stay true

				// The sample's metadata is recomputed only after a change has passed the check
				// above.
				sample.UpdateAll_MetaData(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic,true,null);
				
				// The calculations grid is refreshed only when that control and its calculations
				// both exist.
				if (sequence_UserControl.stdComponetList_Calculations_UserControl!=null)
					if (sequence_UserControl.stdComponetList_Calculations_UserControl.calculations!=null)
						sequence_UserControl.stdComponetList_Calculations_UserControl.gridControl_StdComponetList_Calculations.RefreshDataSource();

				#region Update GridControl_SampleRunList
				// The refresh goes through a new thread that posts back with BeginInvoke, so it
				// runs later on the UI thread rather than inside this validation handler.
				System.Threading.Thread thread=new System.Threading.Thread(new ThreadStart(Thread_gridControl_SampleRunList_RefreshDataSource));
				thread.Start();
				#endregion Update GridControl_SampleRunList
			}
		}
		#endregion On_ValidatingEditor_gridView_SampleRunList

		#region gridView_SampleRunList_ShownEditor
		/// <summary>
		/// Detaching before attaching keeps a single EditValueChanged handler on an editor that is
		/// shown more than once.
		/// </summary>
		private void gridView_SampleRunList_ShownEditor(object sender, EventArgs e)
		{
			DevExpress.XtraEditors.BaseEdit edit = gridView_SampleRunList.ActiveEditor;
			edit.EditValueChanged -= new EventHandler(editor_EditValueChanged);
			edit.EditValueChanged += new EventHandler(editor_EditValueChanged);		
		}
		private void editor_EditValueChanged(object sender, EventArgs e) 
		{
			// For the inclusion column, each value change is validated at once, so a check box
			// toggle takes effect without the user leaving the cell.
			if (gridView_SampleRunList.FocusedColumn.FieldName == "IncludedForSampleAveraging")
				gridView_SampleRunList.ValidateEditor();
		}
		#endregion gridView_SampleRunList_ShownEditor

		#region SetLocationRectangle
		public void SetLocationRectangle()
		{
			gridControl_SampleRunList.Location=new Point(0,0);
			// The grid fills the whole client area of the control.
			gridControl_SampleRunList.Size =new Size(ClientRectangle.Width,ClientRectangle.Height);
			UpdatePhrases();
		}
		#endregion SetLocationRectangle
		
		#region UpdatePhrases
		public void UpdatePhrases()
		{
			CreateGraphics();
		}
		#endregion UpdatePhrases

		#region SampleRunList_UserControl_SizeChanged
		private void SampleRunList_UserControl_SizeChanged(object sender, EventArgs e)
		{
			// Size changes are ignored until sequence_Form is set and loaded, for example while
			// InitializeComponent first sets the size.
			if (sequence_Form==null)
				return;
			if (sequence_Form.loaded)
			{
				SetLocationRectangle();
			}
		}
		#endregion SampleRunList_UserControl_SizeChanged
	}
}
