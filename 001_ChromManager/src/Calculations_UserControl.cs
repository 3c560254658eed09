/*
 * Hosts the calculations area of a sequence. A DockManager bound to this control holds three
 * panels, docked as tabs of one container, showing the usage editor, the standard component list
 * and the sample run list. The owner sets sequence_UserControl and dockPanel. Load then runs
 * Do_Load, which copies shared references from sequence_UserControl, builds the panels and hands
 * the same references to each child. UpdateControls takes the step hovered on the sample plate,
 * forwards it to each child and to the calibration curves view, and titles the host panel with the
 * step name.
 */
namespace ChromManager
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using DevExpress.XtraBars.Docking ;

	/// <summary>
	/// Summary description for Calculations_UserControl.
	/// </summary>
	public class Calculations_UserControl:UserControl
	{
		#region 當有 SizeChanged, 而需要自動調整表單內某些物件的位置時, 會使用到下面的 執行檔參數

		public bool loaded = false;
		#endregion
		
		#region 有關資料部分

		/// <summary>
		/// Created in Do_Load with this control as its form, so the panels dock inside this control
		/// rather than in the main window.
		/// </summary>
		public DockManager dm;
		public Sequence sequence = null ;
		public StepList stepList = null ;
		public SamplePlate samplePlate = null ;

		public MainForm mainForm = null ;
		public Sequence_Form sequence_Form = null ;
		public Sequence_UserControl sequence_UserControl = null ;
		#endregion

		#region 有關表單部分 dockPanel 及它裏面的表單

		/// <summary>
		/// Host panel set by the owner. On_SizeChanged_DockPanel reads its client size, and
		/// UpdateControls writes its title, so it must be set before either runs.
		/// </summary>
		public DockPanel dockPanel = null ;
		public DockPanel dockPanel_CalculationsUsage = null ;
		public DockPanel dockPanel_StdComponetList_Calculations = null ;
		public DockPanel dockPanel_SampleRunList = null ;
		
		public SamplePlate_Configures_UserControl samplePlate_Configures_UserControl = null;
		#endregion

		#region Calculations_UserControl_Tab 主要顯示形式, 設在 DockPanel_SampleRunList 的 DockPanel_Calculations_UserControl_Tab

		/// <summary>
		/// The tab container that DockAsTab creates around the three panels. It is null until
		/// Do_Load runs, which the SizeChanged handler checks for.
		/// </summary>
		public DockPanel dockPanel_Calculations_UserControl_Tab = null ;
		#endregion

		private System.ComponentModel.Container components = null;	

		#region 表單部分 : CalculationsUsage_UserControl, StdComponetList_Calculations_UserControl, SampleRunList_UserControl

		/// <summary>
		/// Created in Do_Load. UpdateControls calls them without null checks, so it must only run
		/// after Load.
		/// </summary>
		public CalculationsUsage_UserControl calculationsUsage_UserControl = null;
		public StdComponetList_Calculations_UserControl stdComponetList_Calculations_UserControl = null;
		public SampleRunList_UserControl sampleRunList_UserControl = null;
		#endregion

		public Calculations_UserControl()
		{			
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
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

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// Calculations_UserControl
			// 
			this.Name = "Calculations_UserControl";
			this.Size = new Size( 680, 206 );
			this.Load += new System.EventHandler(this.Calculations_UserControl_Load);
			this.SizeChanged += new System.EventHandler(this.Calculations_UserControl_SizeChanged);
		}
		#endregion

		
		
		// 以下設定 SizeChanged 
		#region 以下增加當 DockPanel 的大小有改變時, 由下列 event handler 跟著做程式裏設定的大小改變

		public void On_SizeChanged_DockPanel(object sender, EventArgs e)
		{
			// The owner can subscribe this to the host panel's SizeChanged so this control fills
			// that panel's client area.
			this.Size = new System.Drawing.Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
		}
		#endregion
		#region UserControl 本身的 Load 先執行, 再執行 DockManager Load

		private void Calculations_UserControl_Load(object sender, System.EventArgs e)
		{
			Do_Load();
		}
		
		/// <summary>
		/// UserControl 本身的 Load 有先後順序的問題, 與 DockManager Load 
		/// 同時存在, 很復雜, 故拆出函式來執行全部的 Load 
		/// </summary>
		public void Do_Load()
		{
			#region 以下主要是把從 Sequence_UserControl 那邊傳來的東東, 傳遞給該表單傳遞下去

			// sequence_UserControl must be set before Load. These references are then passed
			// unchanged to each child below.
			sequence = sequence_UserControl.sequence;
			stepList = sequence_UserControl.stepList;
			samplePlate = sequence_UserControl.samplePlate;
			
			mainForm = sequence_UserControl.mainForm;
			sequence_Form = sequence_UserControl.sequence_Form;
			#endregion

			#region 以下主要設定 dm = this 並且增加, 排定 dockPanels

			dm = new DockManager();
			dm.Form = this;

#region 這裏設定在 Calculations_UserControl_Tab Panels 中, 先形成 此時由左至右的 Tab 位置
			// The first panel is the one the other two join as tabs, which gives the tab order
			// usage, components, sample runs.
			dockPanel_CalculationsUsage = dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Top) ;
			dockPanel_CalculationsUsage.Text = mainForm.phraseList["Usage"] ;
			dockPanel_CalculationsUsage.TabText = mainForm.phraseList["Calculations Usage"] ;
			// Each panel starts at the full client size. Once the panels are tabbed, the
			// container's size decides.
			dockPanel_CalculationsUsage.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height) ;
			dockPanel_CalculationsUsage.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Right ;
			dockPanel_CalculationsUsage.Options.ShowAutoHideButton = false ;
			dockPanel_CalculationsUsage.Options.AllowFloating = false ;
			dockPanel_CalculationsUsage.Options.ShowCloseButton = false ;

			dockPanel_StdComponetList_Calculations = dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Top) ;
			dockPanel_StdComponetList_Calculations.Text = mainForm.phraseList["Components"] ;
			dockPanel_StdComponetList_Calculations.TabText = mainForm.phraseList["Standard Components"] ;
			dockPanel_StdComponetList_Calculations.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height) ;
			dockPanel_StdComponetList_Calculations.Options.ShowAutoHideButton = false ;
			dockPanel_StdComponetList_Calculations.Options.AllowFloating = false ;
			dockPanel_StdComponetList_Calculations.Options.ShowCloseButton = false ;
			dockPanel_StdComponetList_Calculations.DockAsTab(dockPanel_CalculationsUsage);

			dockPanel_SampleRunList = dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Top) ;
			dockPanel_SampleRunList.Text = mainForm.phraseList["SampleRun(s)"] ;
			dockPanel_SampleRunList.TabText = mainForm.phraseList["SampleRun(s)"] ;
			dockPanel_SampleRunList.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height) ;
			dockPanel_SampleRunList.Options.ShowAutoHideButton = false ;
			dockPanel_SampleRunList.Options.AllowFloating = false ;
			dockPanel_SampleRunList.Options.ShowCloseButton = false ;
			dockPanel_SampleRunList.DockAsTab(dockPanel_CalculationsUsage);
			#endregion

			#region 以下設定隱藏一個顯示所有 Tabs 的 Panel 取名爲 dockPanel_Calculations_UserControl_Tab

			// Docking as a tab puts the panels into a shared parent. Taking it from the last panel
			// gives that container, which is then placed at the origin and sized to fill this
			// control.
			dockPanel_Calculations_UserControl_Tab = dockPanel_SampleRunList.ParentPanel;

			dockPanel_Calculations_UserControl_Tab.Tabbed = true;
			dockPanel_Calculations_UserControl_Tab.Location = new System.Drawing.Point(0, 0);
			dockPanel_Calculations_UserControl_Tab.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height);
			this.dockPanel_Calculations_UserControl_Tab.Options.ShowAutoHideButton = false ;
			this.dockPanel_Calculations_UserControl_Tab.Options.AllowFloating = false ;
			this.dockPanel_Calculations_UserControl_Tab.Options.ShowMaximizeButton = false ;
			this.dockPanel_Calculations_UserControl_Tab.Options.ShowCloseButton = false ;
			#endregion
			#endregion

			#region 以下增加表單

			#region 增加 表單 calculationsUsage_UserControl

			// Each child gets its dock panel and the shared references before Controls.Add, since
			// adding it can trigger its Load, which reads mainForm and the sequence objects.
			calculationsUsage_UserControl = new CalculationsUsage_UserControl();
			calculationsUsage_UserControl.Location = new System.Drawing.Point(0, 0);
			// Sized once from the panel's client size. After that, the subscribed handler keeps
			// the two equal.
			calculationsUsage_UserControl.Size = new System.Drawing.Size(dockPanel_CalculationsUsage.ClientSize.Width, dockPanel_CalculationsUsage.ClientSize.Height);
			calculationsUsage_UserControl.Name = "CalculationsUsage";
			
			calculationsUsage_UserControl.dockPanel = dockPanel_CalculationsUsage;
			calculationsUsage_UserControl.sequence = sequence;
			calculationsUsage_UserControl.stepList = stepList;
			calculationsUsage_UserControl.samplePlate = samplePlate;
			
			calculationsUsage_UserControl.mainForm = mainForm;
			calculationsUsage_UserControl.sequence_Form = sequence_Form;
			calculationsUsage_UserControl.sequence_UserControl = sequence_UserControl;

			#region 每當 dockPanel 大小有改變, 就由下面這一行跟著配合更動大小及設定位置

			// From here on the child follows every resize of its panel.
			dockPanel_CalculationsUsage.SizeChanged += new System.EventHandler(calculationsUsage_UserControl.On_SizeChanged_DockPanel);

			#endregion
			dockPanel_CalculationsUsage.Controls.Add (calculationsUsage_UserControl);
			#endregion

			#region 增加 stdComponetList_Calculations_UserControl

			stdComponetList_Calculations_UserControl = new StdComponetList_Calculations_UserControl();
			stdComponetList_Calculations_UserControl.Location = new System.Drawing.Point(0, 0);
			stdComponetList_Calculations_UserControl.Size = new System.Drawing.Size(dockPanel_StdComponetList_Calculations.ClientSize.Width, dockPanel_StdComponetList_Calculations.ClientSize.Height);
			stdComponetList_Calculations_UserControl.Name = "StdComponetList_Calculations_UserControl";
			
			stdComponetList_Calculations_UserControl.dockPanel = dockPanel_StdComponetList_Calculations;
			stdComponetList_Calculations_UserControl.sequence = sequence;
			stdComponetList_Calculations_UserControl.stepList = stepList;
			stdComponetList_Calculations_UserControl.samplePlate = samplePlate;
			
			stdComponetList_Calculations_UserControl.mainForm = mainForm;
			stdComponetList_Calculations_UserControl.sequence_Form = sequence_Form;
			stdComponetList_Calculations_UserControl.sequence_UserControl = sequence_UserControl;
			#region 每當 dockPanel 大小有改變, 就由下面這一行跟著配合更動大小及設定位置

			// Same resize wiring as for the usage editor.
			dockPanel_StdComponetList_Calculations.SizeChanged += new System.EventHandler(stdComponetList_Calculations_UserControl.On_SizeChanged_DockPanel);

			#endregion
			this.dockPanel_StdComponetList_Calculations.Controls.Add (stdComponetList_Calculations_UserControl);
			#endregion

			#region 增加 sampleRunList_UserControl

			sampleRunList_UserControl = new SampleRunList_UserControl();
			sampleRunList_UserControl.Location = new System.Drawing.Point(0, 0);
			sampleRunList_UserControl.Size = new System.Drawing.Size(dockPanel_SampleRunList.ClientSize.Width, dockPanel_SampleRunList.ClientSize.Height);
			sampleRunList_UserControl.Name = "SampleRunList_UserControl";
			
			sampleRunList_UserControl.dockPanel = dockPanel_SampleRunList;
			sampleRunList_UserControl.sequence = sequence;
			sampleRunList_UserControl.stepList = stepList;
			sampleRunList_UserControl.samplePlate = samplePlate;
			
			sampleRunList_UserControl.mainForm = mainForm;
			sampleRunList_UserControl.sequence_Form = sequence_Form;
			sampleRunList_UserControl.sequence_UserControl = sequence_UserControl;

			#region 每當 dockPanel 大小有改變, 就由下面這一行跟著配合更動大小及設定位置

			// Same resize wiring as for the other two children.
			dockPanel_SampleRunList.SizeChanged += new System.EventHandler(sampleRunList_UserControl.On_SizeChanged_DockPanel);

			#endregion
			this.dockPanel_SampleRunList.Controls.Add (sampleRunList_UserControl);
			#endregion

			#endregion

		}
		#endregion
		
		public void SetLocationRectangle()
		{
		}
		#region UpdateControls 用以更新控制項

		public void UpdateControls()
		{
			// The step may be null. It is passed through as it is, and the usage editor then
			// clears its references and shows Unknown.
			Step step = sequence_UserControl.pictureBox_SamplePlate_Tag.HoveredStep;

			calculationsUsage_UserControl.UpdateControls(step);
			stdComponetList_Calculations_UserControl.UpdateControls(step);
			sampleRunList_UserControl.UpdateControls(step);

			// The calibration curves view is optional and is updated only when it exists.
			if (sequence_UserControl.caliCurves_UserControl != null)
			{
				sequence_UserControl.caliCurves_UserControl.UpdateControls(step);
			}

			// The title is reset on every call and then extended with ': ' and the step name. For
			// a step named A1, it shows the Calculations phrase followed by ': A1'.
			dockPanel.Text = mainForm.phraseList["Calculations"] ;
			if (step != null)
			{
				dockPanel.Text = dockPanel.Text + ": " + step.Name;
			}
		}
		#endregion

		private void Calculations_UserControl_SizeChanged(object sender, EventArgs e)
		{
			// Guards against resizes before Do_Load has built the tab container. After that, the
			// container is kept at the origin and at the full client size.
			if (dockPanel_Calculations_UserControl_Tab != null)
			{
				dockPanel_Calculations_UserControl_Tab.Location = new System.Drawing.Point(0, 0);
				dockPanel_Calculations_UserControl_Tab.Size = new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height);
			}
		}

	}
}
