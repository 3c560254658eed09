using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;

namespace ChromManager
{
	/// <summary>
	/// The "Sample Plate" tab of a sequence window. It hosts the plate picture that
	/// PictureBox_SamplePlate_Tag paints and handles, and the bar manager of the tag's popup menu.
	/// </summary>
	public class SamplePlate_UserControl : System.Windows.Forms.UserControl
	{
		public System.Windows.Forms.PictureBox pictureBox_SamplePlate;
		public PictureBox_SamplePlate_Tag pictureBox_SamplePlate_Tag = null;
		public DevExpress.XtraBars.BarManager barManager1;

		public DockPanel dockPanel = null;
		public Sequence sequence = null;
		public StepList stepList = null;
		public SamplePlate samplePlate = null;
		public MainForm mainForm = null;
		public Sequence_Form sequence_Form = null;
		public Sequence_UserControl sequence_UserControl = null;

		// Posted by a step whose plate picture changed (Step.cs) to redraw the plate on this thread.
		public delegate void Fill_SamplePlate_Delegate(Step step);
		public Fill_SamplePlate_Delegate fill_samplePlate_Delegate = null;

		public SamplePlate_UserControl(SamplePlate samplePlate)
		{
			this.samplePlate = samplePlate;
			InitializeComponent();
			this.fill_samplePlate_Delegate = new Fill_SamplePlate_Delegate(this.Fill_SamplePlate);
		}

		private void InitializeComponent()
		{
			this.pictureBox_SamplePlate = new System.Windows.Forms.PictureBox();
			this.barManager1 = new DevExpress.XtraBars.BarManager();
			this.SuspendLayout();
			this.pictureBox_SamplePlate.BackColor = System.Drawing.Color.White;
			this.pictureBox_SamplePlate.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox_SamplePlate.Name = "pictureBox_SamplePlate";
			this.pictureBox_SamplePlate.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox_SamplePlate_MouseMove);
			this.barManager1.Form = this;
			this.Controls.Add(this.pictureBox_SamplePlate);
			this.Name = "SamplePlate_UserControl";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Repaints the step's well (its bounds from the last paint), or the whole plate while the
		/// step has not been laid out yet.
		/// </summary>
		public void Fill_SamplePlate(Step step)
		{
			if (step.cEO_GraphicsPath != null)
				this.pictureBox_SamplePlate.Invalidate(Rectangle.Ceiling(step.cEO_GraphicsPath.graphicsPath.GetBounds()));
			else
				this.pictureBox_SamplePlate.Invalidate();
		}

		/// <summary>
		/// A move with no button pressed shows the tooltip of the well under the cursor, through the
		/// sequence control that hands it to the plate tag; off the wells the tooltip is hidden.
		/// Moves with a button pressed belong to the tag's click and rubber-band selection.
		/// </summary>
		private void pictureBox_SamplePlate_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.None || this.pictureBox_SamplePlate_Tag == null || this.sequence_UserControl == null)
				return;
			Step step;
			using (Graphics graphics = this.pictureBox_SamplePlate.CreateGraphics())
			{
				step = this.stepList.GetPointedStep(new Point(e.X, e.Y), graphics, this.sequence_UserControl);
			}
			this.pictureBox_SamplePlate_Tag.beginHovered_Step = step;
			if (step != null)
				this.sequence_UserControl.Display_StepToolTip(step, this.pictureBox_SamplePlate_Tag, e);
			else
				this.pictureBox_SamplePlate_Tag.toolTip_Form.Visible = false;
		}

		public void On_SizeChanged_DockPanel(object sender, EventArgs e)
		{
			this.Size = new System.Drawing.Size(this.dockPanel.ClientSize.Width, this.dockPanel.ClientSize.Height);
			UpdateControls();
		}

		public void UpdateControls()
		{
			this.pictureBox_SamplePlate.Invalidate();
		}
	}
}
