/*
 * Builds the tabbed standards area of a sequence view. On Load, it copies the sequence, step list,
 * sample plate and forms from its Sequence_UserControl. It then creates a DockManager on itself
 * and adds dock panels for usage, components, concentration levels and calibration curves, plus
 * unknown components when the standards usage is GPC. The later panels are docked as tabs onto the
 * usage panel, and the resulting tab container is kept filling this control. Each panel gets a
 * child control that shares the same references and follows its panel's size, and several of these
 * children are registered back on the Sequence_UserControl.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ChromManager
{
	/// <summary>
	/// Summary description for Standards_UserControl.
	/// </summary>
	/// 
	public class Standards_UserControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Created in Do_Load rather than by the designer, with this control as its host form.
		/// </summary>
		public DevExpress.XtraBars.Docking.DockManager dm;
		public Sequence sequence = null;
		public StepList stepList = null;
		public SamplePlate samplePlate = null;
		public MainForm mainForm = null;
		public Sequence_Form sequence_Form = null;
		/// <summary>
		/// Must be set by the creator before Load fires, because Do_Load reads every shared
		/// reference from it.
		/// </summary>
		public Sequence_UserControl sequence_UserControl = null;
		/// <summary>
		/// The panel that hosts this control; its client size drives On_SizeChanged_DockPanel.
		/// </summary>
		public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel_StdUsage = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel_StdComponetList = null;
		/// <summary>
		/// Stays null unless the standards usage is GPC, and so does
		/// stdComponetList_Unkown_UserControl.
		/// </summary>
		public DevExpress.XtraBars.Docking.DockPanel dockPanel_StdComponetList_Unkown = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel_StdLevelList_Main = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel_CaliCurves = null;
		public SamplePlate_Configures_UserControl samplePlate_Configures_UserControl = null;

		/// <summary>
		/// The tab container that holds all the standards panels; it stays null until Do_Load,
		/// which the SizeChanged handler checks for.
		/// </summary>
		public DevExpress.XtraBars.Docking.DockPanel dockPanel_Standards_UserControl_Tab = null;

		private System.ComponentModel.Container components = null;
		public StdUsage_UserControl stdUsage_UserControl = null;
		public StdComponetList_UserControl stdComponetList_UserControl = null;
		public StdComponetList_UserControl stdComponetList_Unkown_UserControl = null;
		public StdLevelList_Main_UserControl stdLevelList_Main_UserControl = null;
		public CaliCurves_UserControl caliCurves_UserControl = null;

		public bool loaded = false;
		
		public Standards_UserControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Releases the designer components only on explicit disposal, then lets the base class
		/// dispose the control and its children.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{

				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The owner subscribes this to its panel's SizeChanged so this control matches the panel's
		/// client size; dockPanel must be set before the first event arrives.
		/// </summary>
		public void On_SizeChanged_DockPanel(object sender, System.EventArgs e)
		{

			this.Size = new System.Drawing.Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
		}

		/// <summary>
		/// Wires only Load and SizeChanged; all docked content is built at run time in Do_Load.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// Standards_UserControl
			// 
			this.Name = "Standards_UserControl";
			this.Size = new System.Drawing.Size(680, 206);
			this.Load += new System.EventHandler(this.Standards_UserControl_Load);
			this.SizeChanged += new System.EventHandler(this.Standards_UserControl_SizeChanged);

		}

		#region Event handlers

		private void Standards_UserControl_Load(object sender, System.EventArgs e)
		{
			this.Do_Load();
		}
		#endregion
		/// <summary>
		/// Each call creates a new DockManager and a new set of panels, so it is meant to run once,
		/// from Load. The references copied first are handed to every child below, so
		/// sequence_UserControl must already be filled in.
		/// </summary>
		public void Do_Load()
		{
			sequence = sequence_UserControl.sequence;
			stepList = sequence_UserControl.stepList;
			samplePlate = sequence_UserControl.samplePlate;
			mainForm = sequence_UserControl.mainForm;
			sequence_Form = sequence_UserControl.sequence_Form;

			// Setting Form makes this control the docking host for every panel added below.
			dm = new DevExpress.XtraBars.Docking.DockManager();
			dm.Form = this;

			// Every panel starts at the full client size; the tab container's sizing further down
			// governs the final layout.
			dockPanel_StdUsage = dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Top);
			dockPanel_StdUsage.Text = mainForm.phraseList["Standard Usage"];
			dockPanel_StdUsage.TabText = mainForm.phraseList["Usage"];
			dockPanel_StdUsage.Size = new System.Drawing.Size(ClientRectangle.Width, ClientRectangle.Height);
			dockPanel_StdUsage.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Top;
			dockPanel_StdUsage.Options.ShowAutoHideButton = false;
			dockPanel_StdUsage.Options.AllowFloating = false;
			dockPanel_StdUsage.Options.ShowCloseButton = false;

			dockPanel_StdComponetList = dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Top);
			dockPanel_StdComponetList.Text = mainForm.phraseList["Standard Components"];
			dockPanel_StdComponetList.TabText = mainForm.phraseList["Components"];
			dockPanel_StdComponetList.Size = new System.Drawing.Size(ClientRectangle.Width, ClientRectangle.Height);
			dockPanel_StdComponetList.Options.ShowAutoHideButton = false;
			dockPanel_StdComponetList.Options.AllowFloating = false;
			dockPanel_StdComponetList.Options.ShowCloseButton = false;
			// Docking as a tab onto the usage panel puts both panels in one tabbed container; each
			// later panel joins the same container this way.
			dockPanel_StdComponetList.DockAsTab(dockPanel_StdUsage);

			dockPanel_StdLevelList_Main = dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Top);
			dockPanel_StdLevelList_Main.Text = mainForm.phraseList["Standard Concentration Level(s)"];
			dockPanel_StdLevelList_Main.TabText = mainForm.phraseList["Level(s)"];
			dockPanel_StdLevelList_Main.Size = new System.Drawing.Size(ClientRectangle.Width, ClientRectangle.Height);
			dockPanel_StdLevelList_Main.Options.ShowAutoHideButton = false;
			dockPanel_StdLevelList_Main.Options.AllowFloating = false;
			dockPanel_StdLevelList_Main.Options.ShowCloseButton = false;
			dockPanel_StdLevelList_Main.DockAsTab(dockPanel_StdUsage);

			dockPanel_CaliCurves = dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Top);
			dockPanel_CaliCurves.Text = mainForm.phraseList["Cali Curve"];
			dockPanel_CaliCurves.TabText = mainForm.phraseList["Calibration Curve"];
			dockPanel_CaliCurves.Size = new System.Drawing.Size(ClientRectangle.Width, ClientRectangle.Height);
			dockPanel_CaliCurves.Options.ShowAutoHideButton = false;
			dockPanel_CaliCurves.Options.AllowFloating = false;
			dockPanel_CaliCurves.Options.ShowCloseButton = false;
			dockPanel_CaliCurves.DockAsTab(dockPanel_StdUsage);

			// This GPC test and the one before the child controls must agree, because the
			// unknown-components control is added to this panel.
			if(sequence.standards.usage == Standards.enum_Usage.GPC)
			{
				dockPanel_StdComponetList_Unkown = dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Top);
				dockPanel_StdComponetList_Unkown.Text = mainForm.phraseList["Unknown Components"];
				dockPanel_StdComponetList_Unkown.TabText = mainForm.phraseList["Unknown Components"];
				dockPanel_StdComponetList_Unkown.Size = new System.Drawing.Size(ClientRectangle.Width, ClientRectangle.Height);
				dockPanel_StdComponetList_Unkown.Options.ShowAutoHideButton = false;
				dockPanel_StdComponetList_Unkown.Options.AllowFloating = false;
				dockPanel_StdComponetList_Unkown.Options.ShowCloseButton = false;
				dockPanel_StdComponetList_Unkown.DockAsTab(dockPanel_StdUsage);
			}


			// -------tab-----begin
			dockPanel_Standards_UserControl_Tab = dockPanel_StdLevelList_Main.ParentPanel;

			dockPanel_Standards_UserControl_Tab.Tabbed = true;

			

			dockPanel_Standards_UserControl_Tab.Location = new System.Drawing.Point(0, 0);

			dockPanel_Standards_UserControl_Tab.Size = new System.Drawing.Size(ClientRectangle.Width, ClientRectangle.Height);

			dockPanel_Standards_UserControl_Tab.Options.ShowAutoHideButton = false;
			dockPanel_Standards_UserControl_Tab.Options.AllowFloating = false;
			dockPanel_Standards_UserControl_Tab.Options.ShowMaximizeButton = false;
			dockPanel_Standards_UserControl_Tab.Options.ShowCloseButton = false;

			// -------tab-----end
			stdUsage_UserControl = new StdUsage_UserControl();
			stdUsage_UserControl.Location = new System.Drawing.Point(0, 0);
			// Sized from the panel's client size after the container is laid out; the SizeChanged
			// subscription below keeps it in step afterwards.
			stdUsage_UserControl.Size = new System.Drawing.Size(dockPanel_StdUsage.ClientSize.Width, dockPanel_StdUsage.ClientSize.Height);
			stdUsage_UserControl.Name = "StdUsage";
			// Each child receives the same object references as this control, so every view works
			// on the same sequence objects.
			stdUsage_UserControl.dockPanel = dockPanel_StdUsage;
			stdUsage_UserControl.sequence = sequence;
			stdUsage_UserControl.stepList = stepList;
			stdUsage_UserControl.samplePlate = samplePlate;
			stdUsage_UserControl.mainForm = mainForm;
			stdUsage_UserControl.sequence_Form = sequence_Form;
			stdUsage_UserControl.sequence_UserControl = sequence_UserControl;

			dockPanel_StdUsage.SizeChanged += new EventHandler(stdUsage_UserControl.On_SizeChanged_DockPanel);
			dockPanel_StdUsage.Controls.Add(this.stdUsage_UserControl);

			// Receives the sequence in its constructor as well as through the field, and shows the
			// standards' known component list.
			stdComponetList_UserControl = new StdComponetList_UserControl(sequence);
			stdComponetList_UserControl.Location = new System.Drawing.Point(0, 0);
			stdComponetList_UserControl.Size = new System.Drawing.Size(dockPanel_StdComponetList.ClientSize.Width, dockPanel_StdComponetList.ClientSize.Height);
			stdComponetList_UserControl.Name = "StdComponetList_UserControl";
			stdComponetList_UserControl.dockPanel = dockPanel_StdComponetList;
			stdComponetList_UserControl.sequence = sequence;
			stdComponetList_UserControl.stepList = stepList;
			stdComponetList_UserControl.samplePlate = samplePlate;
			stdComponetList_UserControl.mainForm = mainForm;
			stdComponetList_UserControl.sequence_Form = sequence_Form;
			stdComponetList_UserControl.sequence_UserControl = sequence_UserControl;
			stdComponetList_UserControl.stdComponetList = sequence.standards.stdComponetList;
			// Registered on the Sequence_UserControl so that code there can reach this child
			// directly.
			sequence_UserControl.stdComponetList_UserControl = stdComponetList_UserControl;


			dockPanel_StdComponetList.SizeChanged += new EventHandler(stdComponetList_UserControl.On_SizeChanged_DockPanel);
			dockPanel_StdComponetList.Controls.Add(this.stdComponetList_UserControl);

			stdLevelList_Main_UserControl = new StdLevelList_Main_UserControl();
			stdLevelList_Main_UserControl.Location = new System.Drawing.Point(0, 0);
			stdLevelList_Main_UserControl.Size = new System.Drawing.Size(dockPanel_StdLevelList_Main.ClientSize.Width, dockPanel_StdLevelList_Main.ClientSize.Height);
			stdLevelList_Main_UserControl.Name = "StdLevelList_Main_UserControl";
			stdLevelList_Main_UserControl.dockPanel = dockPanel_StdLevelList_Main;
			stdLevelList_Main_UserControl.sequence = sequence;
			stdLevelList_Main_UserControl.stepList = stepList;
			stdLevelList_Main_UserControl.samplePlate = samplePlate;
			stdLevelList_Main_UserControl.mainForm = mainForm;
			stdLevelList_Main_UserControl.sequence_Form = sequence_Form;
			stdLevelList_Main_UserControl.sequence_UserControl = sequence_UserControl;
			// The level list and calibration curve children also get a reference back to this
			// control.
			stdLevelList_Main_UserControl.standards_UserControl = this;
			dockPanel_StdLevelList_Main.SizeChanged += new EventHandler(stdLevelList_Main_UserControl.On_SizeChanged_DockPanel);
			dockPanel_StdLevelList_Main.Controls.Add(this.stdLevelList_Main_UserControl);

			caliCurves_UserControl = new CaliCurves_UserControl();
			caliCurves_UserControl.Location = new System.Drawing.Point(0, 0);
			caliCurves_UserControl.Size = new System.Drawing.Size(dockPanel_CaliCurves.ClientSize.Width, dockPanel_CaliCurves.ClientSize.Height);
			caliCurves_UserControl.Name = "CaliCurves";
			caliCurves_UserControl.dockPanel = dockPanel_CaliCurves;
			caliCurves_UserControl.sequence = sequence;
			caliCurves_UserControl.stepList = stepList;
			caliCurves_UserControl.samplePlate = samplePlate;
			caliCurves_UserControl.mainForm = mainForm;
			caliCurves_UserControl.sequence_Form = sequence_Form;
			caliCurves_UserControl.standards_UserControl = this;
			sequence_UserControl.caliCurves_UserControl = caliCurves_UserControl;
			caliCurves_UserControl.sequence_UserControl = sequence_UserControl;

			dockPanel_CaliCurves.SizeChanged += new EventHandler(caliCurves_UserControl.On_SizeChanged_DockPanel);
			dockPanel_CaliCurves.Controls.Add(this.caliCurves_UserControl);

			if(sequence.standards.usage == Standards.enum_Usage.GPC)
			{
				// A second component list control, bound to the unknown component list instead of
				// the known one.
				stdComponetList_Unkown_UserControl = new StdComponetList_UserControl(sequence);
				stdComponetList_Unkown_UserControl.Location = new System.Drawing.Point(0, 0);
				stdComponetList_Unkown_UserControl.Size = new System.Drawing.Size(dockPanel_StdComponetList_Unkown.ClientSize.Width, dockPanel_StdComponetList_Unkown.ClientSize.Height);
				stdComponetList_Unkown_UserControl.Name = "StdComponetList_UserControl";
				stdComponetList_Unkown_UserControl.dockPanel = dockPanel_StdComponetList_Unkown;
				stdComponetList_Unkown_UserControl.sequence = sequence;
				stdComponetList_Unkown_UserControl.stepList = stepList;
				stdComponetList_Unkown_UserControl.samplePlate = samplePlate;
				stdComponetList_Unkown_UserControl.mainForm = mainForm;
				stdComponetList_Unkown_UserControl.sequence_Form = sequence_Form;
				stdComponetList_Unkown_UserControl.sequence_UserControl = sequence_UserControl;
				stdComponetList_Unkown_UserControl.stdComponetList = sequence.standards.stdComponetList_Unkown;
				sequence_UserControl.stdComponetList_Unkown_UserControl = stdComponetList_Unkown_UserControl;

				dockPanel_StdComponetList_Unkown.SizeChanged += new EventHandler(stdComponetList_Unkown_UserControl.On_SizeChanged_DockPanel);
				dockPanel_StdComponetList_Unkown.Controls.Add(this.stdComponetList_Unkown_UserControl);
			}
		}
		/// <summary>
		/// Forwards the call to the usage and component list children, skipping the unknown list
		/// when it was never created. The children exist only after Do_Load has run.
		/// </summary>
		public void SetLocationRectangle()
		{
			stdUsage_UserControl.SetLocationRectangle();
			stdComponetList_UserControl.SetLocationRectangle();
			if(stdComponetList_Unkown_UserControl != null)
				stdComponetList_Unkown_UserControl.SetLocationRectangle();
		}
		public void UpdateControls()
		{

		}
		public void UpdateControls(object obj)
		{
			

		}

		/// <summary>
		/// Keeps the tab container at the origin and filling the client area; before Do_Load builds
		/// it the field is null and the resize is ignored.
		/// </summary>
		private void Standards_UserControl_SizeChanged(object sender, System.EventArgs e)
		{
			if(dockPanel_Standards_UserControl_Tab != null)
			{
				dockPanel_Standards_UserControl_Tab.Location = new System.Drawing.Point(0, 0);
				
				dockPanel_Standards_UserControl_Tab.Size = new System.Drawing.Size(ClientRectangle.Width, ClientRectangle.Height);
			}
			
		}
	}
}
