/*
 * Hosts the sample-plate settings of a sequence as four tabbed dock panels: functions, standards,
 * calculations and modification log. On its first Load it copies the shared sequence, step list,
 * sample plate, main form and sequence form from sequence_UserControl. That field must therefore
 * be assigned before the control is shown. Load then builds the panels with a private DockManager
 * and places one child user control in each, giving every child the same shared references. Later
 * calls to SetLocationRectangle and UpdateControls pass on to the children, and resizing this
 * control refits the tab container to the client area.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.Sql;
using System.Data.SqlClient;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;


namespace ChromManager
{
	public class SamplePlate_Settings_UserControl : System.Windows.Forms.UserControl
	{
		public delegate void UpdateText_dockPanel_Standards_Delegate(string newText);
		/// <summary>
		/// Bound to UpdateText_dockPanel_Standards in the constructor, so a ready delegate instance
		/// exists as soon as the control is created.
		/// </summary>
		public UpdateText_dockPanel_Standards_Delegate updateText_dockPanel_Standards_Delegate;


		#region Thread_UI
		/// <summary>
		/// Sets the Standards panel caption from the localized "Standards" phrase. A non-empty
		/// newText is appended after a colon, so "Std A" gives "&lt;phrase&gt;: Std A", and ""
		/// restores the bare phrase; null is not equal to "" and so takes the first branch. It
		/// reads mainForm and dockPanel_Standards, which are only assigned in Load, so it must not
		/// run before the control has loaded.
		/// </summary>
		public void UpdateText_dockPanel_Standards(string newText)
		{
			if (newText != "")
			{
				this.dockPanel_Standards.Text = mainForm.phraseList["Standards"] + ": " + newText;
			}
			else
			{
				this.dockPanel_Standards.Text = mainForm.phraseList["Standards"];
			}
		}
		#endregion Thread_UI


		#region field

		public DevExpress.XtraBars.Docking.DockManager dm;


		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Shared objects copied from sequence_UserControl in Load and passed on to every child
		/// control; they stay null until then.
		/// </summary>
		public Sequence sequence = null;
		public StepList stepList = null;
		public SamplePlate samplePlate = null;
		public MainForm mainForm = null;
		public Sequence_Form sequence_Form = null;
		public Sequence_UserControl sequence_UserControl = null;

		public DevExpress.XtraBars.Docking.DockPanel dockPanel_SamplePlate_Configures = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel_Standards = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel_Calculations = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel_ModiLog = null;

		public SamplePlate_Configures_UserControl samplePlate_Configures_UserControl = null;
		public Standards_UserControl standards_UserControl = null;
		public Calculations_UserControl calculations_UserControl = null;
		public ModiLogList_UserControl modiLogList_UserControl = null;

		/// <summary>
		/// Tab container grouping the four panels, reached through a panel's ParentPanel once they
		/// are docked as tabs; it exists only after Load.
		/// </summary>
		public DevExpress.XtraBars.Docking.DockPanel dockPanel_SamplePlate_Tab = null;


		/// <summary>
		/// Set on the first Load so the panel setup runs once; a later call returns at once instead
		/// of adding a second set of panels.
		/// </summary>
		public bool loaded = false;


		#endregion (field)


		#region construction and destruction
		public SamplePlate_Settings_UserControl()
		{
			// 该调用是 Windows.Forms 设计器所必需的。
			InitializeComponent();

			updateText_dockPanel_Standards_Delegate = new UpdateText_dockPanel_Standards_Delegate(UpdateText_dockPanel_Standards);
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent() {
			this.Name = "SamplePlate_Settings_UserControl";
			this.Size = new System.Drawing.Size(568, 232);
			this.Load += new System.EventHandler(this.SamplePlate_Settings_UserControl_Load);
			this.SizeChanged += new System.EventHandler(this.SamplePlate_Settings_UserControl_SizeChanged);

		}
		#endregion Windows 窗体设计器生成的代码

		#region Runtime
		/// <summary>
		/// Builds the tab layout once. It reads sequence_UserControl without a check, so the owner
		/// must set that field before the control loads. sequence must also be non-null, because
		/// its modiLogList is passed to the log child.
		/// </summary>
		public void SamplePlate_Settings_UserControl_Load(object sender, System.EventArgs e)
		{


			if (loaded == true)
			{
				return;
			}
			loaded = true;

			sequence = sequence_UserControl.sequence;
			stepList = sequence_UserControl.stepList;
			samplePlate = sequence_UserControl.samplePlate;
			mainForm = sequence_UserControl.mainForm;
			sequence_Form = sequence_UserControl.sequence_Form;



			#region Runtime_Init
			// 添加DockPanel
			this.dm = new DevExpress.XtraBars.Docking.DockManager();
			// Panels added by this manager dock inside this user control rather than inside the
			// main form.
			this.dm.Form = this;

			// 添加DockPanel,进样瓶编辑
			this.dockPanel_SamplePlate_Configures = this.dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Left);
			this.dockPanel_SamplePlate_Configures.Text = mainForm.phraseList["Functions"];
			this.dockPanel_SamplePlate_Configures.TabText = mainForm.phraseList["Functions"];
			this.dockPanel_SamplePlate_Configures.Size = new System.Drawing.Size(600, 150);
			this.dockPanel_SamplePlate_Configures.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Left;
			this.dockPanel_SamplePlate_Configures.Options.ShowAutoHideButton = false;
			this.dockPanel_SamplePlate_Configures.Options.AllowFloating = false;
			this.dockPanel_SamplePlate_Configures.Options.ShowCloseButton = false;

			// 添加DockPanel,gu编辑
			this.dockPanel_Standards = this.dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Left);
			this.dockPanel_Standards.Text = mainForm.phraseList["Standards"];//"Standards
			this.dockPanel_Standards.TabText = mainForm.phraseList["Standards"];
			this.dockPanel_Standards.Size = new System.Drawing.Size(600, 150);
			this.dockPanel_Standards.Options.ShowAutoHideButton = false;
			this.dockPanel_Standards.Options.AllowFloating = false;
			this.dockPanel_Standards.Options.ShowCloseButton = false;
			// Docking Standards as a tab of the Configures panel creates the shared tab container;
			// the Calculations and ModiLog panels join it the same way.
			this.dockPanel_Standards.DockAsTab( this.dockPanel_SamplePlate_Configures);


			// 添加DockPanel,juan线公式
			this.dockPanel_Calculations = this.dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Left);
			this.dockPanel_Calculations.Text = mainForm.phraseList["Calculations"];//"Calculations
			this.dockPanel_Calculations.TabText = mainForm.phraseList["Calculations"];
			this.dockPanel_Calculations.Size = new System.Drawing.Size(600, 150);
			this.dockPanel_Calculations.Options.ShowAutoHideButton = false;
			this.dockPanel_Calculations.Options.AllowFloating = false;
			this.dockPanel_Calculations.Options.ShowCloseButton = false;
			this.dockPanel_Calculations.DockAsTab(this.dockPanel_SamplePlate_Configures);


			// 添加DockPanel,gai编一览
			this.dockPanel_ModiLog = this.dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Left);
			this.dockPanel_ModiLog.Text = mainForm.phraseList["Modi-Log"];//Modi-Log
			// The tab text uses a different phrase key from the caption above it.
			this.dockPanel_ModiLog.TabText = mainForm.phraseList["Modification records"];
			this.dockPanel_ModiLog.Size = new System.Drawing.Size(600, 150);
			this.dockPanel_ModiLog.Options.ShowAutoHideButton = false;
			this.dockPanel_ModiLog.Options.AllowFloating = false;
			this.dockPanel_ModiLog.Options.ShowCloseButton = false;
			this.dockPanel_ModiLog.DockAsTab( this.dockPanel_SamplePlate_Configures);




			// 对tab标签进行操作
			this.dockPanel_SamplePlate_Tab = this.dockPanel_Calculations.ParentPanel;
			this.dockPanel_SamplePlate_Tab.Tabbed = true;
			this.dockPanel_SamplePlate_Tab.Location = new System.Drawing.Point(0, 0);
			this.dockPanel_SamplePlate_Tab.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height);

			this.dockPanel_SamplePlate_Tab.Options.ShowAutoHideButton = false;
			this.dockPanel_SamplePlate_Tab.Options.AllowFloating = false;
			this.dockPanel_SamplePlate_Tab.Options.ShowMaximizeButton = false;
			this.dockPanel_SamplePlate_Tab.Options.ShowCloseButton = false;



			// 为dockPanel_SamplePlate_Configures添加用户控件
			this.samplePlate_Configures_UserControl = new SamplePlate_Configures_UserControl();
			this.samplePlate_Configures_UserControl.Location = new System.Drawing.Point(0, 0);
			// Each child starts at its panel's client size; afterwards the panel's SizeChanged
			// event calls the child's On_SizeChanged_DockPanel, which is how the child follows
			// later resizes.
			this.samplePlate_Configures_UserControl.Size = new System.Drawing.Size(this.dockPanel_SamplePlate_Configures.ClientSize.Width, this.dockPanel_SamplePlate_Configures.ClientSize.Height);
			this.samplePlate_Configures_UserControl.Name = "SamplePlate_Configures_UserControl";

			// Every child receives its hosting panel and the same shared objects, so all tabs work
			// on one sequence, step list and sample plate.
			this.samplePlate_Configures_UserControl.dockPanel = this.dockPanel_SamplePlate_Configures;
			this.samplePlate_Configures_UserControl.sequence = this.sequence;
			this.samplePlate_Configures_UserControl.stepList = this.stepList;
			this.samplePlate_Configures_UserControl.samplePlate = this.samplePlate;
			this.samplePlate_Configures_UserControl.mainForm = this.mainForm;
			this.samplePlate_Configures_UserControl.sequence_Form = this.sequence_Form;
			this.samplePlate_Configures_UserControl.sequence_UserControl = this.sequence_UserControl;

			this.dockPanel_SamplePlate_Configures.SizeChanged += new System.EventHandler(this.samplePlate_Configures_UserControl.On_SizeChanged_DockPanel);
			this.dockPanel_SamplePlate_Configures.Controls.Add(this.samplePlate_Configures_UserControl);




			// 添加侧标空孔、内标
			this.standards_UserControl = new Standards_UserControl();
			this.standards_UserControl.Location = new System.Drawing.Point(0, 0);
			this.standards_UserControl.Size = new System.Drawing.Size(this.dockPanel_Standards.ClientSize.Width, this.dockPanel_Standards.ClientSize.Height);
			this.standards_UserControl.Name = "Standards_UserControl";

			this.standards_UserControl.dockPanel = this.dockPanel_Standards;
			this.standards_UserControl.sequence = this.sequence;
			this.standards_UserControl.stepList = this.stepList;
			this.standards_UserControl.samplePlate = this.samplePlate;
			this.standards_UserControl.mainForm = this.mainForm;
			this.standards_UserControl.sequence_Form = this.sequence_Form;
			this.standards_UserControl.sequence_UserControl = this.sequence_UserControl;

			this.dockPanel_Standards.SizeChanged += new System.EventHandler(this.standards_UserControl.On_SizeChanged_DockPanel);
			this.dockPanel_Standards.Controls.Add(this.standards_UserControl);


			// 添加juanxian公式
			this.calculations_UserControl = new Calculations_UserControl();
			this.calculations_UserControl.Location = new System.Drawing.Point(0, 0);
			this.calculations_UserControl.Size = new System.Drawing.Size(this.dockPanel_Calculations.ClientSize.Width, this.dockPanel_Calculations.ClientSize.Height);
			this.calculations_UserControl.Name = "Calculations_UserControl";

			this.calculations_UserControl.dockPanel = this.dockPanel_Calculations;
			this.calculations_UserControl.sequence = this.sequence;
			this.calculations_UserControl.stepList = this.stepList;
			this.calculations_UserControl.samplePlate = this.samplePlate;
			this.calculations_UserControl.mainForm = this.mainForm;
			this.calculations_UserControl.sequence_Form = this.sequence_Form;
			this.calculations_UserControl.sequence_UserControl = this.sequence_UserControl;

			this.dockPanel_Calculations.SizeChanged += new System.EventHandler(this.calculations_UserControl.On_SizeChanged_DockPanel);
			this.dockPanel_Calculations.Controls.Add(this.calculations_UserControl);

			// 添加gai编一览
			this.modiLogList_UserControl = new ModiLogList_UserControl(ModiLogList_UserControl.enum_Usages.modiLogList_Sequence, this.sequence.modiLogList);
			this.modiLogList_UserControl.Location = new System.Drawing.Point(0, 0);
			this.modiLogList_UserControl.Size = new System.Drawing.Size(this.dockPanel_ModiLog.ClientSize.Width, this.dockPanel_ModiLog.ClientSize.Height);
			this.modiLogList_UserControl.Name = "ModiLogList_UserControl";

			this.modiLogList_UserControl.dockPanel = this.dockPanel_ModiLog;
			this.modiLogList_UserControl.sequence = this.sequence;
			this.modiLogList_UserControl.mainForm = this.mainForm;
			this.modiLogList_UserControl.sequence_UserControl = this.sequence_UserControl;

			this.dockPanel_ModiLog.SizeChanged += new System.EventHandler(this.modiLogList_UserControl.On_SizeChanged_DockPanel);
			this.dockPanel_ModiLog.Controls.Add(this.modiLogList_UserControl);




			dm.ActivePanelChanged += new DevExpress.XtraBars.Docking.ActivePanelChangedEventHandler(this.dm_ActivePanelChanged);

			#endregion
		}

		/// <summary>
		/// Passes the drawing-layout update to the Configures and Calculations children; both exist
		/// only after Load, so calling this earlier throws a NullReferenceException.
		/// </summary>
		public void SetLocationRectangle()
		{
            // 设置绘图
			samplePlate_Configures_UserControl.SetLocationRectangle();      
			calculations_UserControl.SetLocationRectangle();      
		}


		/// <summary>
		/// Refreshes the Configures, Calculations and ModiLog children; like SetLocationRectangle
		/// it needs Load to have run.
		/// </summary>
		public void UpdateControls()
		{
			samplePlate_Configures_UserControl.UpdateControls();
			calculations_UserControl.UpdateControls();
			modiLogList_UserControl.UpdateControls();
		}


		/// <summary>
		/// Same refresh, but obj is passed only to the Configures child; the other two get their
		/// parameterless refresh.
		/// </summary>
		public void UpdateControls(object obj)
		{
			samplePlate_Configures_UserControl.UpdateControls(obj);
			calculations_UserControl.UpdateControls();
			modiLogList_UserControl.UpdateControls();
		}



		#endregion Runtime


		#region eventhandle

		/// <summary>
		/// Keeps the tab container filling the control: on each resize it is moved to the origin
		/// and given the new client size. Before Load the container is null and the resize is
		/// ignored; Load then sizes it from the current client area.
		/// </summary>
		private void SamplePlate_Settings_UserControl_SizeChanged(object sender, System.EventArgs e)
		{

			if (this.dockPanel_SamplePlate_Tab != null)
			{
				this.dockPanel_SamplePlate_Tab.Location = new System.Drawing.Point(0, 0);
				this.dockPanel_SamplePlate_Tab.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height);
			}

		}


		public void dm_ActivePanelChanged(object sender, DevExpress.XtraBars.Docking.ActivePanelChangedEventArgs e)
		{

		}
		#endregion

	}
}
