/*
 * Hosts the sequence editing screen for one sample plate. On its first Load it builds three child
 * controls (plate settings, hovered-step sample, and plate/step list), links each back to this
 * control, and lays them out by area ratios so they scale with the control's size. It borrows the
 * plate picture box and its tag from the step list's plate control, and uses them to paint a
 * step's running state and to route step tool tips. Other code reaches this control's methods
 * through the public delegate fields set in the constructor. Both UpdateControls overloads
 * serialize child updates with three mutexes, taken in the same order.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ChromManager
{
	/// <summary>
	/// Sequence_UserControl.
	/// </summary>
	/// 
	public partial class Sequence_UserControl : System.Windows.Forms.UserControl
	{
		//--------------------------
		public PictureBox  pictureBox_SamplePlate;

		//--------------------------
		public delegate void StepRunningStatus_FillRectangle_samplePlate_Delegate( Step step, bool isRunning);
		/// <summary>
		/// Each delegate field is bound in the constructor to the same-named method of this
		/// instance, so a caller holding the field runs this control's method.
		/// </summary>
		public StepRunningStatus_FillRectangle_samplePlate_Delegate  stepRunningStatus_FillRectangle_samplePlate_Delegate = null;
		//--------------------------
		public delegate void Display_StepToolTip_Delegate(Step beginHovered_Step, Object parent, MouseEventArgs e);
		public Display_StepToolTip_Delegate  display_StepToolTip_Delegate = null;
		//--------------------------
		public delegate void UpdateControls_Delegate();
		public UpdateControls_Delegate  updateControls_Delegate = null;
		//--------------------------
		public delegate void ActivePanel_dockPanel_StdLevelList_StdSamples_StdLevelList_Main_UserControl_Delegate();
		public ActivePanel_dockPanel_StdLevelList_StdSamples_StdLevelList_Main_UserControl_Delegate  activePanel_dockPanel_StdLevelList_StdSamples_StdLevelList_Main_UserControl_Delegate = null;
		//--------------------------
		public delegate void EnableControls_for_StepsScheduler_Delegate(bool enabled);
		public EnableControls_for_StepsScheduler_Delegate  enableControls_for_StepsScheduler_Delegate = null;

		//------------------------- userControls

		public System.Drawing.RectangleF   samplePlate_StepList_UserControl_LocationRatio;
		/// <summary>
		/// These fields hold each area's position and size relative to the whole control. The first
		/// three are computed in GetLocationRatio_RectangleF_DesignTime, and the rest are copied
		/// there from the settings control's configure panel, so they stay empty until that method
		/// runs.
		/// </summary>
		public System.Drawing.RectangleF   samplePlate_Settings_UserControl_LocationRatio;
		public System.Drawing.RectangleF   hoveredStep_Sample_UserControl_LocationRatio;
		public System.Drawing.RectangleF   label_Function_LocationRatio;
		public System.Drawing.RectangleF   comboBoxEdit_Function_LocationRatio;
		public System.Drawing.RectangleF   label_Name_LocationRatio;
		public System.Drawing.RectangleF   textEdit_Name_LocationRatio;
		public System.Drawing.RectangleF   simpleButton_Clear_LocationRatio;
		public System.Drawing.RectangleF   simpleButton_PlateConfigure_LocationRatio;
		public System.Drawing.RectangleF   spinEdit_CurrentPlateNumber_LocationRatio;
		public System.Drawing.RectangleF   label_CurrentPlateNumber_LocationRatio;
		public System.Drawing.RectangleF   comboBoxEdit_TotalPlates_LocationRatio;
		public System.Drawing.RectangleF   label_TotalPlates_LocationRatio;
		public System.Drawing.RectangleF   comboBoxEdit_RunTime_LocationRatio;
		public System.Drawing.RectangleF   label_RunTime_LocationRatio;
		public System.Drawing.RectangleF   label_Unit_RunTime_LocationRatio;
		public System.Drawing.RectangleF   simpleButton_Apply_LocationRatio;
		public System.Drawing.RectangleF   simpleButton_ApplyToAll_LocationRatio;
		public System.Drawing.RectangleF   simpleButton_ClearAll_LocationRatio;
		public System.Drawing.RectangleF   simpleButton_UnselectAll_LocationRatio;
		public System.Drawing.RectangleF   comboBoxEdit_Repetitions_LocationRatio;
		public System.Drawing.RectangleF   label_Repetitions_LocationRatio;
		public System.Drawing.RectangleF   simpleButton_Fill_LocationRatio;
	
			//---- samplePlate_StepList_UserControl: 	
		public SamplePlate_StepList_UserControl  samplePlate_StepList_UserControl = null;

			//---- samplePlate_Settings_UserControl: 
		public SamplePlate_Settings_UserControl  samplePlate_Settings_UserControl = null;


			//---- hoveredStep_Sample_UserControl:
		public HoveredStep_Sample_UserControl  hoveredStep_Sample_UserControl = null;


		//-------------------------
		private System.ComponentModel.Container components = null;

		//*****************************
		public Sequence  sequence = null;
		public StepList  stepList = null; // 使用 sequence.stepList
		public SamplePlate  samplePlate = null;


		/// <summary>
		/// Neither field is assigned in this class. Load hands both to the step list control, so
		/// they must be set before the first Load, and SizeChanged reads sequence_Form.loaded.
		/// </summary>
		public MainForm  mainForm = null;
		public Sequence_Form  sequence_Form = null;


			//----------------- StdLevelList_Main_UserControl
		public StdLevelList_Main_UserControl  stdLevelList_Main_UserControl = null;

			//----------------- StdLevelList_StdComponets_UserControl
		public StdLevelList_StdComponets_UserControl  stdLevelList_StdComponets_UserControl = null;
			//----------------- StdLevelList_StdSamples_UserControl
		public StdLevelList_StdSamples_UserControl  stdLevelList_StdSamples_UserControl = null;

		
			//----------------- stdComponetList_UserControl
		public StdComponetList_UserControl  stdComponetList_UserControl = null;

			//----------------- stdComponetList_Unkown_UserControl
		public StdComponetList_UserControl  stdComponetList_Unkown_UserControl = null;


			//----------------- stdComponetList_Calculations_UserControl
		public StdComponetList_Calculations_UserControl  stdComponetList_Calculations_UserControl = null;

			//----------------- sampleRunList_UserControl
		public SampleRunList_UserControl  sampleRunList_UserControl = null;

			//----------------- modiLogList_UserControl
		public ModiLogList_UserControl  modiLogList_UserControl = null;


			//----------------- caliCurves_UserControl
		public CaliCurves_UserControl  caliCurves_UserControl = null;


		//---------------------------- 
		public PictureBox_SamplePlate_Tag  pictureBox_SamplePlate_Tag = null;

		// Load 标识
		public  bool  loaded = false;


		/// <summary>
		/// Finds the owning Sequence through the plate's parent lookup and uses it only to take its
		/// step list. The child controls are created later, in the first Load, so the child fields
		/// are still null when construction ends.
		/// </summary>
		public Sequence_UserControl( SamplePlate  samplePlate)
		{
			this.samplePlate = samplePlate;
			Sequence  sequence = (Sequence)samplePlate.Get_ParentObject("Sequence");
			this.stepList = sequence.stepList;


			// InitializeComponent sets the 752x488 design size, which is the reference rectangle
			// the layout ratios are based on, and hooks Load and SizeChanged.
			InitializeComponent();


			stepRunningStatus_FillRectangle_samplePlate_Delegate  = new StepRunningStatus_FillRectangle_samplePlate_Delegate( this.StepRunningStatus_FillRectangle_samplePlate);
			display_StepToolTip_Delegate                          = new Display_StepToolTip_Delegate( this.Display_StepToolTip);
			// The parameterless UpdateControls overload is the one bound here, because the
			// delegate type takes no arguments.
			updateControls_Delegate                               = new UpdateControls_Delegate( this.UpdateControls);
			activePanel_dockPanel_StdLevelList_StdSamples_StdLevelList_Main_UserControl_Delegate  = new ActivePanel_dockPanel_StdLevelList_StdSamples_StdLevelList_Main_UserControl_Delegate( this.ActivePanel_dockPanel_StdLevelList_StdSamples_StdLevelList_Main_UserControl);
			enableControls_for_StepsScheduler_Delegate = new EnableControls_for_StepsScheduler_Delegate( EnableControls_for_StepsScheduler);
		}

		protected override void Dispose( bool disposing )
		{
			// Components are released only on explicit disposal, not on the path where disposing
			// is false.
			if( disposing && this.components != null )
			{
				this.components.Dispose();
			}
			base.Dispose( disposing );
		}

		
		private void InitializeComponent() 
		{
			this.Name = "Sequence_UserControl";
			this.Size = new System.Drawing.Size(752, 488);
			this.Load += new System.EventHandler(this.Sequence_UserControl_Load);
			this.SizeChanged += new System.EventHandler(this.Sequence_UserControl_SizeChanged);

		}
		//--------------------------
		private void  Sequence_UserControl_Load(object sender, System.EventArgs e)
		{		
			// The flag keeps the children from being built and added a second time if this handler
			// runs again.
			if( this.loaded == true)
				return;
			this.loaded = true;

			// Children are built in a fixed order. Settings comes first, because
			// GetLocationRatio_RectangleF_DesignTime below reads its configure panel. The step
			// list comes last, so a non-null step list field means all three children exist, which
			// SetLocationRectangle relies on.
			samplePlate_Settings_UserControl  = new SamplePlate_Settings_UserControl();
			samplePlate_Settings_UserControl.sequence_UserControl  = this;
			samplePlate_Settings_UserControl.Name                = "samplePlate_Settings_UserControl";
			this.Controls.Add( this.samplePlate_Settings_UserControl);
			samplePlate_Settings_UserControl.CreateControl();
			// Each child is added and created, then its Load handler is called directly with null
			// sender and arguments, so that handler must not use either.
			samplePlate_Settings_UserControl.SamplePlate_Settings_UserControl_Load(null, null);

			hoveredStep_Sample_UserControl  = new HoveredStep_Sample_UserControl();
			hoveredStep_Sample_UserControl.sequence_UserControl  = this;
			hoveredStep_Sample_UserControl.Name     = "hoveredStep_Sample_UserControl";
			this.Controls.Add( this.hoveredStep_Sample_UserControl);
			hoveredStep_Sample_UserControl.CreateControl();
			hoveredStep_Sample_UserControl.HoveredStep_Sample_UserControl_Load(null, null);

			samplePlate_StepList_UserControl  = new SamplePlate_StepList_UserControl();
			// The step list receives the forms, sequence, step list and plate before it is added,
			// because its load call below runs with these values.
			samplePlate_StepList_UserControl.mainForm        = this.mainForm;
			samplePlate_StepList_UserControl.sequence_Form   = this.sequence_Form;
			samplePlate_StepList_UserControl.sequence_UserControl  = this;
			samplePlate_StepList_UserControl.Name  = "samplePlate_StepList_UserControl";
				//-------------------------------- 
			samplePlate_StepList_UserControl.sequence      = this.sequence;
			samplePlate_StepList_UserControl.stepList = this.stepList;
			samplePlate_StepList_UserControl.samplePlate = this.samplePlate;
				//-------------------------------- 
			this.Controls.Add( this.samplePlate_StepList_UserControl);
			samplePlate_StepList_UserControl.CreateControl();
			samplePlate_StepList_UserControl.SamplePlate_StepList_UserControl_Load(null, null);

				//------- 
			pictureBox_SamplePlate  = samplePlate_StepList_UserControl.samplePlate_UserControl.pictureBox_SamplePlate;
				//--------
			this.pictureBox_SamplePlate_Tag  = this.samplePlate_StepList_UserControl.samplePlate_UserControl.pictureBox_SamplePlate_Tag;

				//-------------------------------- 

			this.GetLocationRatio_RectangleF_DesignTime();

				//------------Events:
			this.LostFocus +=new EventHandler( this.Sequence_UserControl_LostFocus);
			// The focus and disposal handlers are hooked only after the tag has been taken, and
			// both still check it for null.
			this.Disposed +=new EventHandler( this.Sequence_UserControl_Disposed);

		}

		
		//-------------------
		/// <summary>
		/// The three areas as ratios of the design size 752x488 of InitializeComponent: the settings
		/// tabs over the full width (232 high), below them the plate/list tabs on the left and the
		/// hovered sample on the right (256 high each). The Functions tab's own ratios are copied.
		/// </summary>
		public void  GetLocationRatio_RectangleF_DesignTime()
		{
			Rectangle rectangle = new Rectangle(0, 0, 752, 488);
			samplePlate_Settings_UserControl_LocationRatio  = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new Rectangle(0, 0, 752, 232));
			// Against the 752x488 reference, this area starts at 0,232 and is 376 by 256. That is
			// the left half of the width and about the lower 52 percent of the height (256 / 488 ≈
			// 0.525). The hovered sample area below mirrors it on the right half.
			samplePlate_StepList_UserControl_LocationRatio  = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new Rectangle(0, 232, 376, 256));
			hoveredStep_Sample_UserControl_LocationRatio    = GraphicRelateds.SetLocationRatio_RectangleF(rectangle, new Rectangle(376, 232, 376, 256));

			// Must run after Load has created the settings control, whose configure panel supplies
			// these copied ratios.
			SamplePlate_Configures_UserControl  configures = this.samplePlate_Settings_UserControl.samplePlate_Configures_UserControl;
			label_Function_LocationRatio = configures.label_Function_LocationRatio;
			comboBoxEdit_Function_LocationRatio = configures.comboBoxEdit_Function_LocationRatio;
			label_Name_LocationRatio = configures.label_Name_LocationRatio;
			textEdit_Name_LocationRatio = configures.textEdit_Name_LocationRatio;
			simpleButton_Clear_LocationRatio = configures.simpleButton_Clear_LocationRatio;
			simpleButton_PlateConfigure_LocationRatio = configures.simpleButton_PlateConfigure_LocationRatio;
			spinEdit_CurrentPlateNumber_LocationRatio = configures.spinEdit_CurrentPlateNumber_LocationRatio;
			label_CurrentPlateNumber_LocationRatio = configures.label_CurrentPlateNumber_LocationRatio;
			comboBoxEdit_TotalPlates_LocationRatio = configures.comboBoxEdit_TotalPlates_LocationRatio;
			label_TotalPlates_LocationRatio = configures.label_TotalPlates_LocationRatio;
			comboBoxEdit_RunTime_LocationRatio = configures.comboBoxEdit_RunTime_LocationRatio;
			label_RunTime_LocationRatio = configures.label_RunTime_LocationRatio;
			label_Unit_RunTime_LocationRatio = configures.label_Unit_RunTime_LocationRatio;
			simpleButton_Apply_LocationRatio = configures.simpleButton_Apply_LocationRatio;
			simpleButton_ApplyToAll_LocationRatio = configures.simpleButton_ApplyToAll_LocationRatio;
			simpleButton_ClearAll_LocationRatio = configures.simpleButton_ClearAll_LocationRatio;
			simpleButton_UnselectAll_LocationRatio = configures.simpleButton_UnselectAll_LocationRatio;
			comboBoxEdit_Repetitions_LocationRatio = configures.comboBoxEdit_Repetitions_LocationRatio;
			label_Repetitions_LocationRatio = configures.label_Repetitions_LocationRatio;
			simpleButton_Fill_LocationRatio = configures.simpleButton_Fill_LocationRatio;
		}

		//-------------------
		public void  UpdatePhrases()
		{
			this.CreateGraphics();
		}		


		public void  SetLocationRectangle()
		{
			// Returns until Load has created the step list. Because it is built last, all three
			// children are present once this check passes.
			if( this.samplePlate_StepList_UserControl == null)
				return;

				//------------ samplePlate_StepList_UserControl
			Rectangle rectangle = GraphicRelateds.GetLocationRectangle( this.ClientRectangle, this.samplePlate_StepList_UserControl_LocationRatio);   

			this.samplePlate_StepList_UserControl.Location = new Point(rectangle.Left, rectangle.Top);
			this.samplePlate_StepList_UserControl.Size = new Size(rectangle.Width, rectangle.Height);

			// Each child's own SetLocationRectangle lays out its inner controls for the new size,
			// so it has to follow the Location and Size assignments.
			this.samplePlate_StepList_UserControl.SetLocationRectangle();



				//------------ samplePlate_Settings_UserControl
			rectangle = GraphicRelateds.GetLocationRectangle( this.ClientRectangle, this.samplePlate_Settings_UserControl_LocationRatio);   

			this.samplePlate_Settings_UserControl.Location = new Point(rectangle.Left, rectangle.Top);
			this.samplePlate_Settings_UserControl.Size = new Size(rectangle.Width, rectangle.Height);

			this.samplePlate_Settings_UserControl.SetLocationRectangle();

				//------------ hoveredStep_Sample_UserControl
			rectangle = GraphicRelateds.GetLocationRectangle( this.ClientRectangle, this.hoveredStep_Sample_UserControl_LocationRatio);   

			this.hoveredStep_Sample_UserControl.Location = new Point(rectangle.Left, rectangle.Top);
			this.hoveredStep_Sample_UserControl.Size = new Size(rectangle.Width, rectangle.Height);

			this.hoveredStep_Sample_UserControl.SetLocationRectangle();


			this.UpdatePhrases();

		}		


		//-------------------- 
		public void  StepRunningStatus_FillRectangle_samplePlate( Step step, bool isRunning)
		{
			// If the step sits on a plate other than the one shown, the shown plate is switched
			// and the whole control is redrawn, and the step itself is not painted here. For
			// example, a step on plate 3 while plate 1 is shown sets CurrentPlateNumber to 3,
			// calls Refresh and returns.
			int  locatedPlate = this.samplePlate.LocatedPlate( step);
			if( locatedPlate != this.samplePlate.CurrentPlateNumber)
			{
				this.samplePlate.CurrentPlateNumber = locatedPlate;  
				this.Refresh();
				return;
			}

			// Otherwise the running state is painted straight onto the plate picture box and
			// mirrored in the step list grid, without a full redraw.
			step.StepRunningStatus_Fill_samplePlate(   this.pictureBox_SamplePlate.CreateGraphics(), isRunning);
			this.samplePlate_StepList_UserControl.stepList_UserControl.StepRunningStatus_Fill_samplePlate( step, isRunning);
		}


		public void  UpdateControls( object obj)
		{
			// Both overloads take the three mutexes in this same order and release them in
			// reverse, so the two overloads cannot each hold one that the other is waiting on.
			// Being mutexes, they must be released on the thread that took them.
			this.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne();
			this.sequence.usingUserSerialization.WaitOne();
				this.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.WaitOne();

					// The argument goes only to the settings and step list controls; the hovered
					// sample control is always updated with false.
					this.samplePlate_Settings_UserControl.UpdateControls( obj);
					this.hoveredStep_Sample_UserControl.UpdateControls( false);
					this.samplePlate_StepList_UserControl.UpdateControls( obj);

				this.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
			this.sequence.usingUserSerialization.ReleaseMutex();
			this.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
		}

		public void  UpdateControls()              		
		{

			// Returns until Load has set the tag. The tag is set after all three children exist,
			// so calls through updateControls_Delegate before then do nothing.
			if(pictureBox_SamplePlate_Tag == null) 
				return;

			this.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne();
			this.sequence.usingUserSerialization.WaitOne();
				this.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.WaitOne();

					this.samplePlate_Settings_UserControl.UpdateControls();
					this.hoveredStep_Sample_UserControl.UpdateControls( false);
					this.samplePlate_StepList_UserControl.UpdateControls();

				this.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
			this.sequence.usingUserSerialization.ReleaseMutex();	
			this.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
		}
		//--------------------
		public void  UpdateControls_Standards_enum_Usage_GPCCaliType()
		{
				// None of these list fields is assigned in this class. Each list is reloaded only
				// if other code has set it, and null ones are skipped.
				if( this.stdComponetList_UserControl != null)
					this.stdComponetList_UserControl.DO_Load_gridControl_StdComponetList();
				if( this.stdComponetList_Unkown_UserControl != null)
					this.stdComponetList_Unkown_UserControl.DO_Load_gridControl_StdComponetList();


				if( this.stdLevelList_StdComponets_UserControl != null)
					this.stdLevelList_StdComponets_UserControl.DO_Load_gridControl_StdComponetList();
				if( this.stdLevelList_StdSamples_UserControl != null)
					this.stdLevelList_StdSamples_UserControl.DO_Load_gridControl_SampleList();

				if( this.stdComponetList_Calculations_UserControl != null)
					this.stdComponetList_Calculations_UserControl.DO_Load_gridControl_StdComponetList_Calculations();

				if( this.sampleRunList_UserControl  != null)
					this.sampleRunList_UserControl.DO_Load_gridControl_SampleRunList();


				if( this.caliCurves_UserControl != null)
					this.caliCurves_UserControl.DoLoad();



		}

		//--------------------------- 
		public void ActivePanel_dockPanel_StdLevelList_StdSamples_StdLevelList_Main_UserControl()
		{
			// Switches the dock manager to the samples panel only when both the main standards
			// control and that panel exist; otherwise nothing happens.
			if( this.stdLevelList_Main_UserControl != null && this.stdLevelList_Main_UserControl.dockPanel_StdLevelList_StdSamples != null)
				this.stdLevelList_Main_UserControl.dm.ActivePanel = this.stdLevelList_Main_UserControl.dockPanel_StdLevelList_StdSamples;
		}


					//--------------------- 
		public  void  EnableControls_for_StepsScheduler( bool enabled)
		{
			// Turns the standards editing controls on or off together, skipping any that do not
			// exist yet. The settings control is null before Load.
			if( !(this.samplePlate_Settings_UserControl == null) && !( this.samplePlate_Settings_UserControl.standards_UserControl == null))
			{
				if( this.samplePlate_Settings_UserControl.standards_UserControl.stdComponetList_UserControl != null)
					this.samplePlate_Settings_UserControl.standards_UserControl.stdComponetList_UserControl.Enabled = enabled;

				if( this.samplePlate_Settings_UserControl.standards_UserControl.stdUsage_UserControl != null)
					this.samplePlate_Settings_UserControl.standards_UserControl.stdUsage_UserControl.Enabled = enabled;

			}

			if( this.stdLevelList_Main_UserControl != null)
				this.stdLevelList_Main_UserControl.Enabled = enabled;

		}

		//-------------------------
		private void Sequence_UserControl_SizeChanged(object sender, System.EventArgs e)
		{
			// Resizes are ignored until the owning form reports loaded, so layout runs only once
			// that form is ready.
			if( this.sequence_Form.loaded == false)
				return;

			this.SetLocationRectangle();

		}

		
		public void  Display_StepToolTip(Step  beginHovered_Step,  Object  parent, MouseEventArgs  e)
		{
			// Returns while the control is being disposed, so no tool tip is shown on a control
			// that is going away.
			if(this.Disposing)
				return;

			// The parent is matched by its exact runtime type name, so a subclass of either type
			// matches neither branch and nothing happens.
			if( parent.GetType().Name == "PictureBox_SamplePlate_Tag")
			{
				PictureBox_SamplePlate_Tag  pictureBox_SamplePlate_Tag = (PictureBox_SamplePlate_Tag)parent;

				// From the plate picture, the tag draws the tool tip itself, but only when its
				// tool tip form exists; otherwise nothing is shown.
				if( pictureBox_SamplePlate_Tag.toolTip_Form != null)
				{
					pictureBox_SamplePlate_Tag.Display_StepToolTip(  beginHovered_Step, e);
					return;
				}

			}
			else if( parent.GetType().Name == "StepList_UserControl")
			{
				StepList_UserControl stepList_UserControl = (StepList_UserControl)parent;
				stepList_UserControl = (StepList_UserControl)parent;
				// From the step list, no tool tip is drawn here. The hovered step is handed to the
				// step list's plate tag instead.
				stepList_UserControl.pictureBox_SamplePlate_Tag.HoveredStep_From_StepList_UserControl = beginHovered_Step;
			}



		}

		private void Sequence_UserControl_LostFocus(object sender, System.EventArgs e)
		{
			// Hides the tool tip rather than disposing it, so it can be shown again later.
			if( this.pictureBox_SamplePlate_Tag != null && this.pictureBox_SamplePlate_Tag.toolTip_Form != null)
				this.pictureBox_SamplePlate_Tag.toolTip_Form.Visible = false;

		}
		private void Sequence_UserControl_Disposed(object sender, System.EventArgs e)
		{
			// On disposal the tool tip form is disposed only if it is visible at that moment; a
			// hidden one is left as it is.
			if( this.pictureBox_SamplePlate_Tag != null && this.pictureBox_SamplePlate_Tag.toolTip_Form != null)
				if( this.pictureBox_SamplePlate_Tag.toolTip_Form.Visible == true)
					this.pictureBox_SamplePlate_Tag.toolTip_Form.Dispose();

		}




	}

}
