/*
 * Draws a green bar over a light-blue background in a borderless, always-on-top strip near the top
 * of the primary screen. The caller sets totalCount and then passes each item index to
 * UpdateProgressingControls, which repaints only in steps of about ten percent.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ChromManager
{
	public class  ProgressingForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Denominator for UpdateProgressingControls, so set it to the number of items before the
		/// first update.
		/// </summary>
		public float totalCount=0;
		/// <summary>
		/// Percent at which the next repaint is due; each drawing moves it ten points past the
		/// drawn value.
		/// </summary>
		public float progressPercent_Next=0;

		private System.Windows.Forms.PictureBox pictureBox_Progressing;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ProgressingForm()
		{
			//
			// Required for Windows Form Designer support
			//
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ProgressingForm));
			this.pictureBox_Progressing = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// pictureBox_Progressing
			// 
			this.pictureBox_Progressing.Location = new System.Drawing.Point(-13, 0);
			this.pictureBox_Progressing.Name = "pictureBox_Progressing";
			this.pictureBox_Progressing.Size = new System.Drawing.Size(646, 20);
			this.pictureBox_Progressing.TabIndex = 0;
			this.pictureBox_Progressing.TabStop = false;
			this.pictureBox_Progressing.Validating += new System.ComponentModel.CancelEventHandler(this.pictureBox_Progressing_Validating);
			// 
			// ProgressingForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(1000, 30);
			this.ControlBox = false;
			this.Controls.Add(this.pictureBox_Progressing);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "ProgressingForm";
			this.ShowInTaskbar = false;
			this.Text = "ProgressingForm";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.ProgressingForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Returns true only when it repainted. Example: with totalCount 200, index 25 gives 12.5%,
		/// draws an 80-pixel bar in the 646-pixel box, sets the next threshold to 22.5 and returns
		/// true; index 40 gives 20% and returns false.
		/// </summary>
		public bool UpdateProgressingControls(float currentIndex)
		{
			 float percent=currentIndex/totalCount*100;
			if(percent<10) return false; //Don't draw first 10% to decrease the flash phenomenon
			if(percent>=progressPercent_Next)
			{
				Graphics g=pictureBox_Progressing.CreateGraphics();

				Rectangle rect=new Rectangle
								(
								pictureBox_Progressing.ClientRectangle.Left,
								pictureBox_Progressing.ClientRectangle.Top,
								(int)(pictureBox_Progressing.ClientRectangle.Width*percent/100),
								pictureBox_Progressing.ClientRectangle.Height
								);

				// The whole box is refilled first, so the bar is drawn fresh each time.
				g.FillRectangle(new SolidBrush(Color.LightBlue),pictureBox_Progressing.ClientRectangle);
				g.FillRectangle(new SolidBrush(Color.Green),rect);
				progressPercent_Next=percent+10;

				return true; 
			}

			return false; 
		}
		
		private void ProgressingForm_Load(object sender, System.EventArgs e)
		{
			// Centres the form horizontally on the primary screen, 30 pixels below its top edge.
			this.Location=new Point(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width/2-this.Size.Width/2,30);
			this.BringToFront();
		}

		private void pictureBox_Progressing_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
		
		}
	}
}
