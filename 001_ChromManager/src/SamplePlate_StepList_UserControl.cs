/*
 * Shows a sequence's sample plate and its step list as two tabbed dock panels, under a menu bar
 * that opens the unknown-sample calculation factors manager. Load does not fetch shared objects
 * itself: the owner must assign sequence, stepList, samplePlate, mainForm, sequence_Form and
 * sequence_UserControl before the control loads. Load builds the panels once and fills them with a
 * plate-view child and a list child that share one PictureBox_SamplePlate_Tag. It also localizes
 * the menu captions and picks which tab starts active. UpdateControls refreshes both children, and
 * resizing refits the tab container.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.Sql;
using System.Data.SqlClient;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraBars;


namespace ChromManager
{
	public class SamplePlate_StepList_UserControl : System.Windows.Forms.UserControl
	{
		#region field

		public DevExpress.XtraBars.Docking.DockManager dm;
		/// <summary>
		/// Menu bar parts built in InitializeComponent; bar1 is the manager's main menu along the
		/// top edge.
		/// </summary>
		private BarManager barManager1;
		private BarDockControl barDockControlTop;
		private BarDockControl barDockControlBottom;
		private BarDockControl barDockControlLeft;
		private BarDockControl barDockControlRight;
		private Bar bar1;
		private BarButtonItem barButtonItem_SampleUnknown_CalculationFactors_Manager;
		private BarButtonItem arButtonItem_QC_List_Over_Sequences;
		private BarSubItem barSubItem_QC_List_Over_Sequences;
		private BarButtonItem barButtonItem_New_QC_List_Over_Sequences;

		
		public Sequence sequence = null;
		public StepList stepList = null;
		public SamplePlate samplePlate = null;
		public MainForm mainForm = null;
		public Sequence_Form sequence_Form = null;
		public Sequence_UserControl sequence_UserControl = null;

		public DevExpress.XtraBars.Docking.DockPanel dockPanel_SamplePlate = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel_StepList = null;

		public SamplePlate_UserControl samplePlate_UserControl = null;
		public StepList_UserControl stepList_UserControl = null;

		public DevExpress.XtraBars.Docking.DockPanel dockPanel_SamplePlate_Tab = null;





		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;


		/// <summary>
		/// Set on the first Load; the public Load method returns at once afterwards, so panels are
		/// never added twice.
		/// </summary>
		public bool loaded = false;


		#endregion (field)


		#region construction and destruction
		public SamplePlate_StepList_UserControl()
		{
			// 该调用是 Windows.Forms 设计器所必需的。
			InitializeComponent();
		}


		/// <summary> 
		/// 清理所有正在使用的资源。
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
		#endregion (construction and destruction)


		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// Only the calculation-factors button is linked onto bar1; the QC button, submenu and New
		/// item are registered with the manager but not placed on the bar. MaxItemId stays above
		/// every Id used here (0, 1, 3, 4). The English captions are replaced in Load by
		/// phrase-list lookups.
		/// </summary>
		private void InitializeComponent()
		{
			this.barManager1 = new BarManager();
			this.bar1 = new Bar();
			this.barButtonItem_SampleUnknown_CalculationFactors_Manager = new BarButtonItem();
			this.barSubItem_QC_List_Over_Sequences = new BarSubItem();
			this.barButtonItem_New_QC_List_Over_Sequences = new BarButtonItem();
			this.barDockControlTop = new BarDockControl();
			this.barDockControlBottom = new BarDockControl();
			this.barDockControlLeft = new BarDockControl();
			this.barDockControlRight = new BarDockControl();
			this.arButtonItem_QC_List_Over_Sequences = new BarButtonItem();
			this.barManager1.BeginInit();
			this.SuspendLayout();
			// 
			// barManager1
			// 
			this.barManager1.Bars.AddRange(new Bar[] {
																																									 this.bar1});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new BarItem[] {
																																										this.barButtonItem_SampleUnknown_CalculationFactors_Manager,
																																										this.arButtonItem_QC_List_Over_Sequences,
																																										this.barSubItem_QC_List_Over_Sequences,
																																										this.barButtonItem_New_QC_List_Over_Sequences});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 6;

			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
																																				new LinkPersistInfo(this.barButtonItem_SampleUnknown_CalculationFactors_Manager)
																																			});
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "Custom 1";
			// 
			// barButtonItem_SampleUnknown_CalculationFactors_Manager
			// 
			this.barButtonItem_SampleUnknown_CalculationFactors_Manager.Caption = "Sample(Unknown) Calculation Factors Manager";
			this.barButtonItem_SampleUnknown_CalculationFactors_Manager.Id = 0;
			this.barButtonItem_SampleUnknown_CalculationFactors_Manager.Name = "barButtonItem_SampleUnknown_CalculationFactors_Manager";
			this.barButtonItem_SampleUnknown_CalculationFactors_Manager.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_SampleUnknown_CalculationFactors_Manager_ItemClick);
			// 
			// barSubItem_QC_List_Over_Sequences
			// 
			this.barSubItem_QC_List_Over_Sequences.Caption = "QC_List_Over_Sequences";
			this.barSubItem_QC_List_Over_Sequences.Id = 3;
			this.barSubItem_QC_List_Over_Sequences.Name = "barSubItem_QC_List_Over_Sequences";
			// 
			// barButtonItem_New_QC_List_Over_Sequences
			// 
			this.barButtonItem_New_QC_List_Over_Sequences.Caption = "New";
			this.barButtonItem_New_QC_List_Over_Sequences.Id = 4;
			this.barButtonItem_New_QC_List_Over_Sequences.Name = "barButtonItem_New_QC_List_Over_Sequences";
			// 
			// arButtonItem_QC_List_Over_Sequences
			// 
			this.arButtonItem_QC_List_Over_Sequences.Caption = "QC_List_Over_Sequences";
			this.arButtonItem_QC_List_Over_Sequences.Id = 1;
			this.arButtonItem_QC_List_Over_Sequences.Name = "arButtonItem_QC_List_Over_Sequences";
			// 
			// SamplePlate_StepList_UserControl
			// 
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "SamplePlate_StepList_UserControl";
			this.Size = new System.Drawing.Size(536, 256);
			this.Load += new System.EventHandler(this.SamplePlate_StepList_UserControl_Load);
			this.SizeChanged += new System.EventHandler(this.SamplePlate_StepList_UserControl_SizeChanged);
			this.barManager1.EndInit();
			this.ResumeLayout(false);

		}
		#endregion Windows 窗体设计器生成的代码

		#region Runtime


		/// <summary>
		/// Reads mainForm, sequence.standards and stepList.samplePlate without checks, so all must
		/// be set before the control loads.
		/// </summary>
		public void SamplePlate_StepList_UserControl_Load(object sender, System.EventArgs e)
		{



			if (this.loaded == true)
			{
				return;
			}
			this.loaded = true;





			#region Runtime_Init
			// 添加DockPanel
			this.dm = new DevExpress.XtraBars.Docking.DockManager();
			this.dm.Form = this;

			// 添加DockPanel,样品板
			this.dockPanel_SamplePlate = dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Left);
			this.dockPanel_SamplePlate.Text = mainForm.phraseList["Sample Plate"];
			this.dockPanel_SamplePlate.TabText = mainForm.phraseList["Sample Plate"];
			// Both panels start at the full client size, and the tab container created by
			// DockAsTab below is then sized the same.
			this.dockPanel_SamplePlate.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height);
			this.dockPanel_SamplePlate.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Top;
			this.dockPanel_SamplePlate.Options.ShowAutoHideButton = false;
			this.dockPanel_SamplePlate.Options.AllowFloating = false;
			this.dockPanel_SamplePlate.Options.ShowCloseButton = false;

			// 添加DockPanel,样品列表
			this.dockPanel_StepList = this.dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Left);
			this.dockPanel_StepList.Text = mainForm.phraseList["Sample List"];
			this.dockPanel_StepList.TabText = mainForm.phraseList["Sample List"];
			this.dockPanel_StepList.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height);
			this.dockPanel_StepList.Options.ShowAutoHideButton = false;
			this.dockPanel_StepList.Options.AllowFloating = false;
			this.dockPanel_StepList.Options.ShowCloseButton = false;
			this.dockPanel_StepList.DockAsTab(this.dockPanel_SamplePlate);




			// 对tab标签进行操作
			this.dockPanel_SamplePlate_Tab = this.dockPanel_StepList.ParentPanel;
			this.dockPanel_SamplePlate_Tab.Tabbed = true;
			this.dockPanel_SamplePlate_Tab.Location = new System.Drawing.Point(0, 0);
			this.dockPanel_SamplePlate_Tab.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height);

			this.dockPanel_SamplePlate_Tab.Options.ShowAutoHideButton = false;
			this.dockPanel_SamplePlate_Tab.Options.AllowFloating = false;
			this.dockPanel_SamplePlate_Tab.Options.ShowMaximizeButton = false;
			this.dockPanel_SamplePlate_Tab.Options.ShowCloseButton = false;





			// 添加样品板用户控件
			this.samplePlate_UserControl = new SamplePlate_UserControl(this.samplePlate);
			this.samplePlate_UserControl.Location = new System.Drawing.Point(0, 0);
			this.samplePlate_UserControl.Size = new System.Drawing.Size(this.dockPanel_SamplePlate.ClientSize.Width, this.dockPanel_SamplePlate.ClientSize.Height);
			this.samplePlate_UserControl.Name = "SamplePlate_Configures_UserControl";

			this.samplePlate_UserControl.dockPanel = this.dockPanel_SamplePlate;
			this.samplePlate_UserControl.sequence = this.sequence;
			this.samplePlate_UserControl.stepList = this.stepList;
			this.samplePlate_UserControl.samplePlate = this.samplePlate;
			this.samplePlate_UserControl.mainForm = this.mainForm;
			this.samplePlate_UserControl.sequence_Form = this.sequence_Form;
			this.samplePlate_UserControl.sequence_UserControl = this.sequence_UserControl;

			// One PictureBox_SamplePlate_Tag is made for the plate picture box and paints it
			// through its On_Paint handler; the same instance is handed to the step list child, so
			// both panels share it.
			this.samplePlate_UserControl.pictureBox_SamplePlate_Tag= new PictureBox_SamplePlate_Tag(this.sequence, this.samplePlate_UserControl.pictureBox_SamplePlate, this.sequence_UserControl);
			this.samplePlate_UserControl.pictureBox_SamplePlate_Tag.sequence_Form = this.sequence_Form;

			this.samplePlate_UserControl.pictureBox_SamplePlate.Paint += new System.Windows.Forms.PaintEventHandler(this.samplePlate_UserControl.pictureBox_SamplePlate_Tag.On_Paint);

			this.dockPanel_SamplePlate.Controls.Add(this.samplePlate_UserControl);
			this.dockPanel_SamplePlate.SizeChanged += new System.EventHandler(this.samplePlate_UserControl.On_SizeChanged_DockPanel);




			// 添加样品列表
			this.stepList_UserControl = new StepList_UserControl();
			this.stepList_UserControl.Location = new System.Drawing.Point(0, 0);
			this.stepList_UserControl.Size = new System.Drawing.Size(this.dockPanel_StepList.ClientSize.Width, this.dockPanel_StepList.ClientSize.Height);
			this.stepList_UserControl.Name = "Standards_UserControl";

			this.stepList_UserControl.dockPanel = this.dockPanel_StepList;
			this.stepList_UserControl.sequence = this.sequence;
			this.stepList_UserControl.stepList = this.stepList;
			this.stepList_UserControl.samplePlate = this.samplePlate;
			this.stepList_UserControl.mainForm = this.mainForm;
			this.stepList_UserControl.sequence_Form = this.sequence_Form;
			this.stepList_UserControl.sequence_UserControl = this.sequence_UserControl;
			this.stepList_UserControl.pictureBox_SamplePlate_Tag = this.samplePlate_UserControl.pictureBox_SamplePlate_Tag;

			this.dockPanel_StepList.SizeChanged += new System.EventHandler(this.stepList_UserControl.On_SizeChanged_DockPanel);
			this.dockPanel_StepList.Controls.Add(this.stepList_UserControl);


			#endregion




			#region Init_Name

			this.barButtonItem_SampleUnknown_CalculationFactors_Manager.Caption = mainForm.phraseList["Sample(Unknown) Calculation Factors Manager"];
			this.barSubItem_QC_List_Over_Sequences.Caption = mainForm.phraseList["QC_List_Over_Sequences"];
			this.barButtonItem_New_QC_List_Over_Sequences.Caption = mainForm.phraseList["New"];

			// For a sequence whose standards usage is GPC, the calculation-factors button and the
			// QC submenu are disabled.
			if (this.sequence.standards.usage == Standards.enum_Usage.GPC)
			{
				this.barButtonItem_SampleUnknown_CalculationFactors_Manager.Enabled = false;
				this.barSubItem_QC_List_Over_Sequences.Enabled = false;
			}
			#endregion

			// With more than 60 steps on a plate of more than 60 wells, the list tab is made
			// active, e.g. 80 steps on a 96-well plate. 40 steps, or a 48-well plate, leave the
			// active panel unchanged.
			if (this.stepList.Count > 60 && this.stepList.samplePlate.WellCountPerPlate > 60)
			{
				this.dm.ActivePanel = this.dockPanel_StepList;
			}



			this.dm.ActivePanelChanged += new DevExpress.XtraBars.Docking.ActivePanelChangedEventHandler(this.dm_ActivePanelChanged);
		}



		public void SetLocationRectangle()
		{
		}

		/// <summary>
		/// Refreshes the plate view first, then the step list; both exist only after Load.
		/// </summary>
		public void UpdateControls()
		{
			this.samplePlate_UserControl.UpdateControls();
			this.stepList_UserControl.UpdateControls();
		}

		public void UpdateControls(object obj)
		{
			this.samplePlate_UserControl.UpdateControls();
			this.stepList_UserControl.UpdateControls();
		}




		#endregion Runtime


		#region eventhandle


		/// <summary>
		/// Moves the tab container to the origin and fits it to the new client size; it is null
		/// before Load, so earlier resizes are ignored.
		/// </summary>
		private void SamplePlate_StepList_UserControl_SizeChanged(object sender, System.EventArgs e)
		{
			if (this.dockPanel_SamplePlate_Tab != null)
			{
				this.dockPanel_SamplePlate_Tab.Location = new System.Drawing.Point(0, 0);
				this.dockPanel_SamplePlate_Tab.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height);
			}

		}


		/// <summary>
		/// Opens the calculation factors manager as a modal dialog for this sequence, but only when
		/// the standards have at least one component; with none the click does nothing.
		/// </summary>
		private void barButtonItem_SampleUnknown_CalculationFactors_Manager_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (this.sequence.standards.stdComponetList.Count <= 0)
			{
				return;
			}
			SampleUnknown_CalculationFactors_Manager_Form sampleUnknown_CalculationFactors_Manager_Form;
			sampleUnknown_CalculationFactors_Manager_Form = new SampleUnknown_CalculationFactors_Manager_Form(sequence);
			sampleUnknown_CalculationFactors_Manager_Form.ShowDialog();
		}



		private void dm_ActivePanelChanged(object sender, DevExpress.XtraBars.Docking.ActivePanelChangedEventArgs e)
		{
		}



		#endregion

	}
}
