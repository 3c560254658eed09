/*
 * Shows the modification log of one sample in a grid with four read-only columns, ordered UserID,
 * ModifiedTime, Type and Descriptions, whose captions come from mainForm.phraseList. The owning
 * sample-tab control fills the public fields (sample, mainForm, dockPanel, sequence_Form and the
 * others) before adding this control to a dock panel, and it subscribes On_SizeChanged_DockPanel
 * to that panel. Load binds the grid once and stretches it over the client area. Later panel
 * resizes set this control's size, and the SizeChanged handler re-lays the grid once sequence_Form
 * is loaded.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace ChromManager
{
	/// <summary>
	/// HoveredStep_SampleMain_UserControl 的摘要描述。
	/// </summary>
	public class HoveredStep_SampleMain_UserControl : System.Windows.Forms.UserControl
	{
		private DevExpress.XtraGrid.GridControl gridControl_HoveredStep_SampleMain;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView_HoveredStep_SampleMain;

		/// <summary>
		/// Subscribed by the owning control to the dock panel's SizeChanged event. Copying the
		/// panel's client size here raises this control's SizeChanged, which stretches the grid
		/// again.
		/// </summary>
		public void On_SizeChanged_DockPanel(object sender, System.EventArgs e)
		{
			this.Size = new System.Drawing.Size(this.dockPanel.ClientSize.Width, this.dockPanel.ClientSize.Height);
		}

		public Sequence sequence = null;
		public StepList stepList = null;
		public SamplePlate samplePlate = null;
		public Sample sample = null;
		public MainForm mainForm = null;
		public Sequence_Form sequence_Form = null;
		public Sequence_UserControl sequence_UserControl = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;


		/// <summary>
		/// 設計工具所需的變數。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Set at the end of the first Load; later Load calls return at once, so the grid is bound
		/// and configured only once.
		/// </summary>
		public bool loaded = false;


		public HoveredStep_SampleMain_UserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}



		/// <summary>
		/// 清除任何使用中的資源。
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



		#region 設計工具產生的程式碼


		/// <summary>
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{
			this.gridControl_HoveredStep_SampleMain = new DevExpress.XtraGrid.GridControl();
			this.gridView_HoveredStep_SampleMain = new DevExpress.XtraGrid.Views.Grid.GridView();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_HoveredStep_SampleMain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_HoveredStep_SampleMain)).BeginInit();
			this.SuspendLayout();
			// 
			// gridControl_HoveredStep_SampleMain
			// 
			this.gridControl_HoveredStep_SampleMain.EmbeddedNavigator.Name = "";
			this.gridControl_HoveredStep_SampleMain.Location = new System.Drawing.Point(48, 32);
			this.gridControl_HoveredStep_SampleMain.MainView = this.gridView_HoveredStep_SampleMain;
			this.gridControl_HoveredStep_SampleMain.Name = "gridControl_HoveredStep_SampleMain";
			this.gridControl_HoveredStep_SampleMain.Size = new System.Drawing.Size(400, 176);
			this.gridControl_HoveredStep_SampleMain.TabIndex = 0;
			this.gridControl_HoveredStep_SampleMain.Text = "gridControl1";
			// 
			// gridView_HoveredStep_SampleMain
			// 
			this.gridView_HoveredStep_SampleMain.GridControl = this.gridControl_HoveredStep_SampleMain;
			this.gridView_HoveredStep_SampleMain.Name = "gridView_HoveredStep_SampleMain";
			this.gridView_HoveredStep_SampleMain.OptionsView.ShowGroupPanel = false;
			// 
			// HoveredStep_SampleMain_UserControl
			// 
			this.Controls.Add(this.gridControl_HoveredStep_SampleMain);
			this.Name = "HoveredStep_SampleMain_UserControl";
			this.Size = new System.Drawing.Size(552, 248);
			this.Load += new System.EventHandler(this.HoveredStep_SampleMain_UserControl_Load);
			this.SizeChanged += new System.EventHandler(this.HoveredStep_SampleMain_UserControl_SizeChanged);
			((System.ComponentModel.ISupportInitialize)(this.gridControl_HoveredStep_SampleMain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_HoveredStep_SampleMain)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion



		private void HoveredStep_SampleMain_UserControl_Load(object sender, System.EventArgs e)
		{
			if (loaded)
			{
				return;
			}


			// Binding and column setup run before the layout step, so the grid is sized after its
			// columns exist.
			this.DO_Load_gridControl_HoveredStep_SampleMain();
			this.SetLocationRectangle();

			loaded = true;
		}


		/// <summary>
		/// Needs sample and mainForm set beforehand. The column lookups by name below assume the
		/// bound log items expose UserID, ModifiedTime, Type and Descriptions.
		/// </summary>
		public void DO_Load_gridControl_HoveredStep_SampleMain()
		{
            this.gridControl_HoveredStep_SampleMain.DataSource = sample.modiLogList;
			this.gridControl_HoveredStep_SampleMain.RefreshDataSource();


			this.gridView_HoveredStep_SampleMain.OptionsCustomization.AllowSort = false;
			this.gridView_HoveredStep_SampleMain.OptionsSelection.MultiSelect = false;


			this.gridView_HoveredStep_SampleMain.GroupPanelText = "";

			this.gridView_HoveredStep_SampleMain.OptionsView.ColumnAutoWidth = true;
			this.gridView_HoveredStep_SampleMain.OptionsView.ShowGroupPanel = false;

			this.gridView_HoveredStep_SampleMain.DetailHeight = 100;

			// Hides every column first, so only the four columns given an index below are shown,
			// in positions 0 to 3.
			for (int i = 0; i < gridView_HoveredStep_SampleMain.Columns.Count; i++)
			{
				this.gridView_HoveredStep_SampleMain.Columns[i].VisibleIndex = -1;
			}


			// With ColumnAutoWidth on, the widths 100 and 200 act as relative shares of the view's
			// width. OR-ing in ReadOnly keeps the column's other option flags.
			this.gridView_HoveredStep_SampleMain.Columns["UserID"].VisibleIndex = 0;
			this.gridView_HoveredStep_SampleMain.Columns["UserID"].Width = 100;
			this.gridView_HoveredStep_SampleMain.Columns["UserID"].Caption = mainForm.phraseList["UserID"];
			this.gridView_HoveredStep_SampleMain.Columns["UserID"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;

			this.gridView_HoveredStep_SampleMain.Columns["ModifiedTime"].VisibleIndex = 1;
			this.gridView_HoveredStep_SampleMain.Columns["ModifiedTime"].Width = 200;
			// The ModifiedTime column takes its caption from the "DateTime" phrase key, not a key
			// of the same name.
			this.gridView_HoveredStep_SampleMain.Columns["ModifiedTime"].Caption = mainForm.phraseList["DateTime"];
			this.gridView_HoveredStep_SampleMain.Columns["ModifiedTime"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;

			this.gridView_HoveredStep_SampleMain.Columns["Type"].VisibleIndex = 2;
			this.gridView_HoveredStep_SampleMain.Columns["Type"].Width = 200;
			this.gridView_HoveredStep_SampleMain.Columns["Type"].Caption = mainForm.phraseList["Type"];
			this.gridView_HoveredStep_SampleMain.Columns["Type"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;

			this.gridView_HoveredStep_SampleMain.Columns["Descriptions"].VisibleIndex = 3;
			this.gridView_HoveredStep_SampleMain.Columns["Descriptions"].Width = 200;
			this.gridView_HoveredStep_SampleMain.Columns["Descriptions"].Caption = mainForm.phraseList["Descriptions"];
			this.gridView_HoveredStep_SampleMain.Columns["Descriptions"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
		}


		/// <summary>
		/// Places the grid at the origin and sizes it to the full client rectangle.
		/// </summary>
		public void SetLocationRectangle()
		{
			this.gridControl_HoveredStep_SampleMain.Location = new System.Drawing.Point(0, 0);
			this.gridControl_HoveredStep_SampleMain.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height);

			UpdatePhrases();
		}



		public void UpdatePhrases()
		{
			Graphics graphics = this.CreateGraphics();
		}



		/// <summary>
		/// Does nothing until sequence_Form is set and loaded, so resizes made while the panels are
		/// still being built do not lay out the grid.
		/// </summary>
		private void HoveredStep_SampleMain_UserControl_SizeChanged(object sender, System.EventArgs e)
		{
			if (this.sequence_Form == null)					{return;}
			
			if (sequence_Form.loaded)
			{
				SetLocationRectangle();
			}
		}

	}
}
