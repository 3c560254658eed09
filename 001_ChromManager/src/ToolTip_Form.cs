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
	}
}
