/*
 * Draws a simple progress bar into a picture box on a topmost window that has no control box.
 * Callers set totalCount and then pass a position to UpdateProgressingControls. The bar repaints
 * only when the percentage reaches progressPercent_Next, which then moves 10 points ahead.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ChromCEO_CustomAction1
{
	/// <summary>
	/// Summary description for ProgressingForm.
	/// </summary>
	public class ProgressingForm : System.Windows.Forms.Form
	{
		public float totalCount=0;
		/// <summary>
		/// The percentage an update must reach to repaint; setting it to 0 makes the next update at
		/// 10% or more draw.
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
				if (components != null) 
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
			this.ClientSize = new System.Drawing.Size(626, 26);
			this.CausesValidation = false;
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


		public bool UpdateProgressingControls(float currentIndex)
		{
			// For example, index 25 of 100 is 25%, and a box 646 pixels wide gets a green part of
			// (int)161.5 = 161 pixels.
			float currentPercent=currentIndex/this.totalCount*100;

			//less than 10%, don't need to repaint
			if (currentPercent < 10)
			{
				// Anything below 10% returns false, whatever progressPercent_Next holds.
				return false;
			}

			if (currentPercent >= this.progressPercent_Next)
			{
				System.Drawing.Graphics g = this.pictureBox_Progressing.CreateGraphics();  
				Rectangle progressArea=new Rectangle(this.pictureBox_Progressing.ClientRectangle.Left, this.pictureBox_Progressing.ClientRectangle.Top,(int)(this.pictureBox_Progressing.ClientRectangle.Width*currentPercent/100),  this.pictureBox_Progressing.ClientRectangle.Height);
				// Filling the whole box light blue first keeps a shorter bar from leaving the old
				// green visible.
				g.FillRectangle(new SolidBrush(System.Drawing.Color.LightBlue), this.pictureBox_Progressing.ClientRectangle);
				g.FillRectangle(new SolidBrush(System.Drawing.Color.Green), progressArea);


				//update nextpercent
				this.progressPercent_Next=currentPercent+10;
			
				return true;
			}
			else
			{
				return false;
			}
			
		}


		/// <summary>
		/// Centers the window horizontally on the primary screen, with its top edge five window
		/// heights above the screen's bottom.
		/// </summary>
		private void ProgressingForm_Load(object sender, System.EventArgs e)
		{
			//set ProgressingForm location to bottom center of Screen
			this.Location = new System.Drawing.Point(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width/2-this.Size.Width/2, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height-this.Size.Height*5); 
			this.BringToFront();
		}

		private void pictureBox_Progressing_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
		
		}

	}
}
