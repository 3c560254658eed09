/*
 * Shows a pause dialog for one step, with the step's name as the window title and its description
 * as read-only text. The caller sets curStep, then shows the form modally and reads Yes to
 * continue or Cancel to stop.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ChromManager
{
	public class Step_PauseDlg : System.Windows.Forms.Form
	{
		/// <summary>
		/// Must be assigned before the form loads, because On_Load reads its Name and Descriptions
		/// without a null check.
		/// </summary>
		public  Step			curStep;

		#region Control

		private System.Windows.Forms.TextBox textBox_descriptions;
		public DevExpress.XtraEditors.SimpleButton simpleButton_cancel;
		public DevExpress.XtraEditors.SimpleButton simpleButton_ok;
		private System.Windows.Forms.Label Label_descriptions;
		#endregion

		#region Design Members....

		private System.ComponentModel.Container components = null;
		#endregion

		#region	Constructing & Destruction Member Functions....
		public Step_PauseDlg()
		{
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			if ( disposing ) 
			{
				if ( components != null ) 
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.Label_descriptions = new System.Windows.Forms.Label();
			this.textBox_descriptions = new System.Windows.Forms.TextBox();
			this.simpleButton_cancel = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton_ok = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// Label_descriptions
			// 
			this.Label_descriptions.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.Label_descriptions.Location = new System.Drawing.Point(0, 8);
			this.Label_descriptions.Name = "Label_descriptions";
			this.Label_descriptions.Size = new System.Drawing.Size(184, 23);
			this.Label_descriptions.TabIndex = 0;
			this.Label_descriptions.Text = "Descriptions :";
			// 
			// textBox_descriptions
			// 
			this.textBox_descriptions.Font = new System.Drawing.Font("Arial Black", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.textBox_descriptions.Location = new System.Drawing.Point(24, 48);
			this.textBox_descriptions.Multiline = true;
			this.textBox_descriptions.Name = "textBox_descriptions";
			this.textBox_descriptions.ReadOnly = true;
			this.textBox_descriptions.Size = new System.Drawing.Size(640, 168);
			this.textBox_descriptions.TabIndex = 1;
			this.textBox_descriptions.Text = "textBox_descriptions";
			// 
			// simpleButton_cancel
			// 
			this.simpleButton_cancel.Location = new System.Drawing.Point(360, 272);
			this.simpleButton_cancel.Name = "simpleButton_cancel";
			this.simpleButton_cancel.Size = new System.Drawing.Size(75, 32);
			this.simpleButton_cancel.TabIndex = 7;
			this.simpleButton_cancel.Text = "Cancel";
			this.simpleButton_cancel.Click += new System.EventHandler(this.On_Clicked_simpleButton_cancel);
			// 
			// simpleButton_ok
			// 
			this.simpleButton_ok.Location = new System.Drawing.Point(80, 272);
			this.simpleButton_ok.Name = "simpleButton_ok";
			this.simpleButton_ok.Size = new System.Drawing.Size(240, 32);
			this.simpleButton_ok.TabIndex = 0;
			this.simpleButton_ok.Text = "To be continued ?";
			this.simpleButton_ok.Click += new System.EventHandler(this.On_Clicked_simpleButton_ok);
			// 
			// Step_PauseDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 18);
			this.ClientSize = new System.Drawing.Size(720, 344);
			this.ControlBox = false;
			this.Controls.Add(this.simpleButton_cancel);
			this.Controls.Add(this.simpleButton_ok);
			this.Controls.Add(this.textBox_descriptions);
			this.Controls.Add(this.Label_descriptions);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Step_PauseDlg";
			this.Text = "Step_PauseDlg";
			this.Load += new System.EventHandler(this.On_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void On_Load(object sender, System.EventArgs e)
		{
			this.Text						= curStep.Name;
			textBox_descriptions.Text	= curStep.Descriptions;
		}

		private void On_Clicked_simpleButton_ok(object sender, System.EventArgs e)
		{
			this.simpleButton_ok.DialogResult	= DialogResult.Yes;
			// Setting the form's DialogResult closes a dialog opened with ShowDialog and returns
			// Yes to the caller.
			this.DialogResult						= DialogResult.Yes;
		}

		private void On_Clicked_simpleButton_cancel(object sender, System.EventArgs e)
		{
			this.simpleButton_ok.DialogResult = DialogResult.Cancel;
			// Closes the dialog the same way and returns Cancel to the caller.
			this.DialogResult					  = DialogResult.Cancel;
		}
	}
}
