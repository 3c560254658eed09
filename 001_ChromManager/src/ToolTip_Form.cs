using System;
using System.Drawing;
using System.Windows.Forms;

namespace ChromManager
{
	/// <summary>
	/// The tooltip of a hovered well: PictureBox_SamplePlate_Tag.Display_StepToolTip sizes it and draws the step's text on it.
	/// </summary>
	public class ToolTip_Form : System.Windows.Forms.Form
	{
		public Step step = null;

		public ToolTip_Form()
		{
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.BackColor = System.Drawing.Color.LightYellow;
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.Name = "ToolTip_Form";
		}

		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}

		// What the tag draws on the tooltip is kept here, so a later repaint of the form shows it again.
		private Bitmap drawing = null;

		/// <summary>
		/// The graphics the tag measures and draws the tooltip text with: it draws into the kept
		/// picture, which the form then paints.
		/// </summary>
		public new Graphics CreateGraphics()
		{
			if (this.drawing == null)
				this.drawing = new Bitmap(Screen.PrimaryScreen.Bounds.Width, 100);
			Graphics graphics = Graphics.FromImage(this.drawing);
			graphics.Clear(Color.Transparent);
			this.Invalidate();
			return graphics;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (this.drawing != null)
				e.Graphics.DrawImage(this.drawing, 0, 0);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.drawing != null)
				this.drawing.Dispose();
			base.Dispose(disposing);
		}
	}
}
