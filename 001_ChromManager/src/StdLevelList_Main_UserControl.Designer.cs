using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraGrid;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors.Repository;

namespace ChromManager
{
	public class StdLevelList_Main_UserControl : System.Windows.Forms.UserControl
	{
		public DevExpress.XtraBars.Docking.DockManager dm;
		
		public Sequence sequence = null;
		public Standards standards = null;
		public StdLevelList stdLevelList = null;
		public StepList stepList = null;
		public SamplePlate samplePlate = null;
		public MainForm mainForm =null;
		public Sequence_Form sequence_Form = null;
		public Sequence_UserControl sequence_UserControl = null;
		public Standards_UserControl standards_UserControl = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;
		
		public DevExpress.XtraBars.Docking.DockPanel dockPanel_StdLevelList_StdComponets = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel_StdLevelList_StdSamples = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel_StdLevelList_Main_UserControl_Tab = null;
		public StdLevelList_StdComponets_UserControl stdLevelList_StdComponets_UserControl = null;

		private System.ComponentModel.Container components = null;

		public bool loaded = false;

		#region Methods
		public StdLevelList_Main_UserControl()
		{
			InitializeComponent();
		}
		public void On_SizeChanged_DockPanel(object sender, System.EventArgs e)
		{
			this.Size = new System.Drawing.Size(dockPanel.ClientSize.Width,dockPanel.ClientSize.Height);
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
			this.Name = "StdLevelList_Main_UserControl";
			this.Size = new System.Drawing.Size(568, 304);
			this.Load += new System.EventHandler(this.StdLevelList_Main_UserControl_Load);
			this.SizeChanged += new System.EventHandler(this.StdLevelList_Main_UserControl_SizeChanged);
		}
		#endregion	
		#region StdLevelList_StdComponets_UserControl
		#region Load Event
		private void StdLevelList_Main_UserControl_Load(object sender, System.EventArgs e)
		{
			Do_Load();
			if (sequence.stepsScheduler==null)
			{
				this.Enabled = true;
			}
            else
            {
				this.Enabled = false;
			}
		}
		#endregion
		public void Do_Load()
		{
			sequence_UserControl.stdLevelList_Main_UserControl = this;

			dm = new DevExpress.XtraBars.Docking.DockManager();
			dm.Form = this; 

			dockPanel_StdLevelList_StdComponets = dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Top);
			dockPanel_StdLevelList_StdComponets.Text =  mainForm.phraseList["Standard Concentration Level(s)"];
			dockPanel_StdLevelList_StdComponets.TabText =  mainForm.phraseList["Level(s)"];
			dockPanel_StdLevelList_StdComponets.Size = new Size(this.ClientRectangle.Width,this.ClientRectangle.Height);
			dockPanel_StdLevelList_StdComponets.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Top;
			dockPanel_StdLevelList_StdComponets.Options.ShowAutoHideButton = false;
			dockPanel_StdLevelList_StdComponets.Options.AllowFloating = false;
			dockPanel_StdLevelList_StdComponets.Options.ShowCloseButton = false;
			
			dockPanel_StdLevelList_StdSamples = dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Top);
			dockPanel_StdLevelList_StdSamples.Text =  mainForm.phraseList["Standard Samples"];
			dockPanel_StdLevelList_StdSamples.TabText =  mainForm.phraseList["Standard Samples"];
			dockPanel_StdLevelList_StdSamples.Size = new Size(this.ClientRectangle.Width,this.ClientRectangle.Height);
			dockPanel_StdLevelList_StdSamples.Options.ShowAutoHideButton = false;
			dockPanel_StdLevelList_StdSamples.Options.AllowFloating = false;
			dockPanel_StdLevelList_StdSamples.Options.ShowCloseButton = false;
			dockPanel_StdLevelList_StdSamples.DockAsTab(dockPanel_StdLevelList_StdComponets);

			dockPanel_StdLevelList_Main_UserControl_Tab = dockPanel_StdLevelList_StdComponets.ParentPanel;
			dockPanel_StdLevelList_Main_UserControl_Tab.Tabbed = true;
			dockPanel_StdLevelList_Main_UserControl_Tab.Location = new System.Drawing.Point(0,0);
			dockPanel_StdLevelList_Main_UserControl_Tab.Size = new System.Drawing.Size(this.ClientRectangle.Width,this.ClientRectangle.Height);
			dockPanel_StdLevelList_Main_UserControl_Tab.Options.ShowAutoHideButton = false;
			dockPanel_StdLevelList_Main_UserControl_Tab.Options.AllowFloating = false;
			dockPanel_StdLevelList_Main_UserControl_Tab.Options.ShowMaximizeButton = false;
			dockPanel_StdLevelList_Main_UserControl_Tab.Options.ShowCloseButton = false;	
			
			this.stdLevelList_StdComponets_UserControl = new StdLevelList_StdComponets_UserControl();
			this.stdLevelList_StdComponets_UserControl.Location = new System.Drawing.Point(0, 0);
			this.stdLevelList_StdComponets_UserControl.Size = new System.Drawing.Size(dockPanel_StdLevelList_StdComponets.ClientSize.Width, dockPanel_StdLevelList_StdComponets.ClientSize.Height);
			this.stdLevelList_StdComponets_UserControl.Name = "StdLevelList_StdComponets_UserControl";
			this.stdLevelList_StdComponets_UserControl.dockPanel = dockPanel_StdLevelList_StdComponets;
			this.stdLevelList_StdComponets_UserControl.sequence = sequence;
			this.stdLevelList_StdComponets_UserControl.stepList = stepList;
			this.stdLevelList_StdComponets_UserControl.samplePlate = samplePlate;
			this.stdLevelList_StdComponets_UserControl.mainForm = mainForm;
			this.stdLevelList_StdComponets_UserControl.sequence_Form = sequence_Form;
			this.stdLevelList_StdComponets_UserControl.sequence_UserControl = sequence_UserControl;
			dockPanel_StdLevelList_StdComponets.SizeChanged += new System.EventHandler(this.stdLevelList_StdComponets_UserControl.On_SizeChanged_DockPanel);
			dockPanel_StdLevelList_StdComponets.Controls.Add(this.stdLevelList_StdComponets_UserControl);			

			StdLevelList_StdSamples_UserControl stdLevelList_StdSamples_UserControl = new StdLevelList_StdSamples_UserControl();
			stdLevelList_StdSamples_UserControl.Location = new System.Drawing.Point(0, 0);
			stdLevelList_StdSamples_UserControl.Size = new System.Drawing.Size(dockPanel_StdLevelList_StdSamples.ClientSize.Width, dockPanel_StdLevelList_StdSamples.ClientSize.Height);
			stdLevelList_StdSamples_UserControl.Name = "StdLevelList_StdSamples_UserControl";
			stdLevelList_StdSamples_UserControl.dockPanel = dockPanel_StdLevelList_StdSamples;
			stdLevelList_StdSamples_UserControl.sequence = sequence;
			stdLevelList_StdSamples_UserControl.stepList = stepList;
			stdLevelList_StdSamples_UserControl.samplePlate = samplePlate;
			stdLevelList_StdSamples_UserControl.mainForm = mainForm;
			stdLevelList_StdSamples_UserControl.sequence_Form = sequence_Form;
			stdLevelList_StdSamples_UserControl.sequence_UserControl = sequence_UserControl;
			stdLevelList_StdSamples_UserControl.standards_UserControl = standards_UserControl;
			stdLevelList_StdSamples_UserControl.stdLevelList_Main_UserControl = this;
			dockPanel_StdLevelList_StdSamples.SizeChanged += new System.EventHandler(stdLevelList_StdSamples_UserControl.On_SizeChanged_DockPanel);
			dockPanel_StdLevelList_StdSamples.Controls.Add(stdLevelList_StdSamples_UserControl);
		}

		private void StdLevelList_Main_UserControl_SizeChanged(object sender, System.EventArgs e)
		{
			if (dockPanel_StdLevelList_Main_UserControl_Tab!=null)
			{
				dockPanel_StdLevelList_Main_UserControl_Tab.Location = new Point(0,0);
				dockPanel_StdLevelList_Main_UserControl_Tab.Size = new Size(ClientRectangle.Width,ClientRectangle.Height);
			}
		}
		#endregion
	}
}
