using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors.Repository;

namespace ChromManager
{
	public class StdLevelList_StdComponets_UserControl : System.Windows.Forms.UserControl
	{
		public Sequence sequence = null;
		public Standards standards = null;

		public StdComponetList stdComponetList = null;
		public StepList stepList = null;
		public SamplePlate samplePlate =null;
		public MainForm mainForm =null;
		public Sequence_Form sequence_Form =null;
		public Sequence_UserControl sequence_UserControl =null;
		public Standards_UserControl standards_UserControl =null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel =null;

		public DevExpress.XtraGrid.GridControl gridControl_StdComponetList =null;
		public DevExpress.XtraGrid.Views.Grid.GridView gridView_StdComponetList =null;
		public float designTime_Width = 680;
		public float designTime_Height = 206;
		public float ratio_DesignTime_WidthToHeight = -1;

		private System.ComponentModel.Container components = null;

		public bool loaded = false;

		public delegate void GridControl_StdComponetList_RefreshDataSourceDelegate();
		public GridControl_StdComponetList_RefreshDataSourceDelegate gridControl_StdComponetList_RefreshDataSourceDelegate = null;
		
		private DevExpress.XtraEditors.BaseEdit editor = null;
		private EventHandler eventHandler = null;

		#region Methods
		public StdLevelList_StdComponets_UserControl()
		{
			InitializeComponent();
			
			gridControl_StdComponetList_RefreshDataSourceDelegate =  new GridControl_StdComponetList_RefreshDataSourceDelegate(GridControl_StdComponetList_RefreshDataSource);

		}

        public void On_SizeChanged_DockPanel(object sender, System.EventArgs e)
		{
			this.Size = new System.Drawing.Size(this.dockPanel.ClientSize.Width,this.dockPanel.ClientSize.Height);
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.gridControl_StdComponetList = new DevExpress.XtraGrid.GridControl();
			this.gridView_StdComponetList = new DevExpress.XtraGrid.Views.Grid.GridView();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_StdComponetList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_StdComponetList)).BeginInit();
			this.SuspendLayout();
			// 
			// gridControl_StdComponetList
			// 
			this.gridControl_StdComponetList.EmbeddedNavigator.Name = "";
			this.gridControl_StdComponetList.Location = new System.Drawing.Point(48, 40);
			this.gridControl_StdComponetList.MainView = this.gridView_StdComponetList;
			this.gridControl_StdComponetList.Name = "gridControl_StdComponetList";
			this.gridControl_StdComponetList.TabIndex = 0;
			this.gridControl_StdComponetList.Text = "gridControl1";
			// 
			// gridView_StdComponetList
			// 
			this.gridView_StdComponetList.GridControl = this.gridControl_StdComponetList;
			this.gridView_StdComponetList.Name = "gridView_StdComponetList";
			// 
			// StdLevelList_StdComponets_UserControl
			// 
			this.Controls.Add(this.gridControl_StdComponetList);
			this.Name = "StdLevelList_StdComponets_UserControl";
			this.Size = new System.Drawing.Size(528, 256);
			this.Load += new System.EventHandler(this.StdLevelList_StdComponets_UserControl_Load);
			this.SizeChanged += new System.EventHandler(this.StdLevelList_StdComponets_UserControl_SizeChanged);
			((System.ComponentModel.ISupportInitialize)(this.gridControl_StdComponetList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_StdComponetList)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion	
		#region Load Event
		private void StdLevelList_StdComponets_UserControl_Load(object sender, System.EventArgs e)
		{
			DoLoad();
		}
		#endregion
		public void DoLoad()
		{
			if (!sequence.enabled_UpdateControls_StdLevelList_Form)
			{
				return;
			}
			sequence_UserControl.stdLevelList_StdComponets_UserControl = this;

			standards = sequence.standards;
			stdComponetList = standards.stdComponetList;
			
			if (loaded)
			{
				return;
			}
			loaded = true;
			
			this.DO_Load_gridControl_StdComponetList();
		}
		#region DO_Load_gridControl_StdComponetList
		public void DO_Load_gridControl_StdComponetList()
		{
			this.gridView_StdComponetList.BeginUpdate();	
			this.gridControl_StdComponetList.SuspendLayout();

			if (this.gridControl_StdComponetList.DataSource!=null)
			{
				this.gridView_StdComponetList.Columns.Clear();
				this.gridControl_StdComponetList.DataSource = null;
			}

			this.gridControl_StdComponetList.DataSource = this.stdComponetList;
			
			this.gridView_StdComponetList.OptionsCustomization.AllowSort = false;
			this.gridView_StdComponetList.OptionsSelection.MultiSelect = false;
			this.gridView_StdComponetList.OptionsView.ColumnAutoWidth = true;
			this.gridView_StdComponetList.OptionsView.ShowGroupPanel = false;

			for(int i=0;i<this.gridView_StdComponetList.Columns.Count;i++)
			{
				this.gridView_StdComponetList.Columns[i].VisibleIndex = -1;
			}
			
			this.gridView_StdComponetList.Columns["IndexInList_1_Based"].VisibleIndex = 0;
			this.gridView_StdComponetList.Columns["IndexInList_1_Based"].Width = 80;
			this.gridView_StdComponetList.Columns["IndexInList_1_Based"].Caption = mainForm.phraseList["#"];
			this.gridView_StdComponetList.Columns["IndexInList_1_Based"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
			
			this.gridView_StdComponetList.Columns["Name"].VisibleIndex = 1;
			this.gridView_StdComponetList.Columns["Name"].Width = 160;
			this.gridView_StdComponetList.Columns["Name"].Caption = mainForm.phraseList["Name"];
			this.gridView_StdComponetList.Columns["Name"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
						
			this.gridView_StdComponetList.Columns["Time"].VisibleIndex = 2;
			this.gridView_StdComponetList.Columns["Time"].Width = 160;
			this.gridView_StdComponetList.Columns["Time"].Caption = mainForm.phraseList["Time"];
			this.gridView_StdComponetList.Columns["Time"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;

			this.gridView_StdComponetList.Columns["IsInternal"].VisibleIndex = 3;
			this.gridView_StdComponetList.Columns["IsInternal"].Width = 160;
			this.gridView_StdComponetList.Columns["IsInternal"].Caption = mainForm.phraseList["Is Internal"];
			this.gridView_StdComponetList.Columns["IsInternal"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;

			this.gridView_StdComponetList.Columns["StandardLevels"].VisibleIndex = 4;
			this.gridView_StdComponetList.Columns["StandardLevels"].Width = 160;
			this.gridView_StdComponetList.Columns["StandardLevels"].Caption = mainForm.phraseList["Standard Level(s)"]+"&"+mainForm.phraseList["Calculation Factors"];
			this.gridView_StdComponetList.Columns["StandardLevels"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
	
			this.gridView_StdComponetList.ShownEditor +=new EventHandler(gridView_StdComponetList_ShownEditor);

			this.gridView_StdComponetList.Columns["IndexInList_1_Based"].Width = 20;
			this.gridView_StdComponetList.Columns["Name"].Width = 80;
			this.gridView_StdComponetList.Columns["Time"].Width = 50;
			this.gridView_StdComponetList.Columns["TimeSearchWindow"].Width = 80;
			this.gridView_StdComponetList.Columns["IsInternal"].Width = 80;
			this.gridView_StdComponetList.Columns["StandardLevels"].Width = 160;

			if (standards.usage==Standards.enum_Usage.GPC)
			{
				this.gridView_StdComponetList.Columns["IsInternal"].VisibleIndex = -1;
			}

			this.gridView_StdComponetList.EndUpdate();	
			this.gridControl_StdComponetList.ResumeLayout();
		}
		#endregion
		#region gridView_StdComponetList_ShownEditor
		private void gridView_StdComponetList_ShownEditor(object sender, EventArgs e)
		{	
			GridView g = (GridView)sender;
		  	StdComponet stdComponet = this.stdComponetList[g.FocusedRowHandle];
														
			if (gridView_StdComponetList.FocusedColumn.FieldName=="StandardLevels")
			{					  	
				if (editor!=null)
				{
					editor.Click -=eventHandler;
				}
				editor = gridView_StdComponetList.ActiveEditor;
				eventHandler = new EventHandler(editor_Click);
				editor.Click +=eventHandler;
			}

		}
		private void editor_Click(object sender, EventArgs e)
		{
			if (sequence.stepsScheduler!=null)
			{
				MessageBox.Show(mainForm.phraseList["The Sequence is running"]);
				return;
			}
			this.ShowDialog_ShownEditor();
		}
		private void ShowDialog_ShownEditor()
		{
			StdComponet stdComponet = this.stdComponetList[this.gridView_StdComponetList.FocusedRowHandle];

			if (gridView_StdComponetList.FocusedColumn.FieldName=="StandardLevels")
			{					  															
				StdLevelList_Form stdLevelList_Form = new ChromManager.StdLevelList_Form();
				stdLevelList_Form.sequence = sequence;
				stdLevelList_Form.stdComponet_Sequence = stdComponet;
				stdLevelList_Form.mainForm = mainForm;
				stdLevelList_Form.sequence_Form = sequence_Form;
				stdLevelList_Form.sequence_UserControl = sequence_UserControl;

				if (stdLevelList_Form.ShowDialog()==DialogResult.OK)
				{
					this.DO_Load_gridControl_StdComponetList();
					if (sequence_UserControl.stdLevelList_StdSamples_UserControl!=null)
					{
						sequence_UserControl.stdLevelList_StdSamples_UserControl.DO_Load_gridControl_SampleList();
					}
				}
			}
			
		}
		#endregion
		private void StdLevelList_StdComponets_UserControl_SizeChanged(object sender, System.EventArgs e)
		{
			this.gridControl_StdComponetList.Location = new Point(0,0);
			this.gridControl_StdComponetList.Size = new Size(this.ClientRectangle.Width,this.ClientSize.Height );
		}
		
		public void GridControl_StdComponetList_RefreshDataSource()
		{
			this.gridControl_StdComponetList_RefreshDataSourceDelegate = new GridControl_StdComponetList_RefreshDataSourceDelegate(GridControl_StdComponetList_RefreshDataSource);
			this.gridControl_StdComponetList.RefreshDataSource();
		}
	}
}
