/*
 * A topmost Yes/No/Cancel dialog, centered on its parent, with a read-only multiline text box for
 * the message. Each button sets the matching DialogResult and signals isNotExecuting, so code on
 * another thread can block on that event until the user chooses.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace ChromManager
{
	/// <summary>
	/// Summary description for GenericMessageBox.
	/// </summary>
	public class GenericMessageBox : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		public System.Windows.Forms.Button button_Yes;
		public System.Windows.Forms.Button button_No;
		public System.Windows.Forms.Button button_Cancel;
		public System.Windows.Forms.TextBox textBox_Descriptions;
		/// <summary>
		/// Starts unsignalled, and as a manual-reset event it stays signalled once any button sets
		/// it. No code shown resets it, so each instance signals only once.
		/// </summary>
		public System.Threading.ManualResetEvent isNotExecuting=new ManualResetEvent(false);


		private System.ComponentModel.Container components = null;

		public GenericMessageBox()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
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
			this.button_Yes = new System.Windows.Forms.Button();
			this.button_No = new System.Windows.Forms.Button();
			this.button_Cancel = new System.Windows.Forms.Button();
			this.textBox_Descriptions = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// button_Yes
			// 
			this.button_Yes.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.button_Yes.Location = new System.Drawing.Point(40, 192);
			this.button_Yes.Name = "button_Yes";
			this.button_Yes.Size = new System.Drawing.Size(88, 40);
			this.button_Yes.TabIndex = 1;
			this.button_Yes.Text = "Yes";
			this.button_Yes.Click += new System.EventHandler( this.On_button_Yes );
			// 
			// button_No
			// 
			this.button_No.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.button_No.Location = new System.Drawing.Point(168, 192);
			this.button_No.Name = "button_No";
			this.button_No.Size = new System.Drawing.Size(96, 40);
			this.button_No.TabIndex = 2;
			this.button_No.Text = "No";
			this.button_No.Click += new System.EventHandler( this.On_button_No );
			// 
			// button_Cancel
			// 
			this.button_Cancel.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.button_Cancel.Location = new System.Drawing.Point(296, 192);
			this.button_Cancel.Name = "button_Cancel";
			this.button_Cancel.Size = new System.Drawing.Size(80, 40);
			this.button_Cancel.TabIndex = 3;
			this.button_Cancel.Text = "Cancel";
			this.button_Cancel.Click += new System.EventHandler( this.On_button_Cancel );
			// 
			// textBox_Descriptions
			// 
			this.textBox_Descriptions.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
			this.textBox_Descriptions.Location = new System.Drawing.Point(40, 16);
			this.textBox_Descriptions.Multiline = true;
			this.textBox_Descriptions.Name = "textBox_Descriptions";
			this.textBox_Descriptions.ReadOnly = true;
			this.textBox_Descriptions.Size = new System.Drawing.Size(336, 96);
			this.textBox_Descriptions.TabIndex = 4;
			this.textBox_Descriptions.Text = "Descriptions";
			// 
			// GenericMessageBox
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 18);
			this.ClientSize = new System.Drawing.Size(416, 260);
			this.Controls.Add(this.textBox_Descriptions);
			this.Controls.Add(this.button_Cancel);
			this.Controls.Add(this.button_No);
			this.Controls.Add(this.button_Yes);
			this.Name = "GenericMessageBox";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "GenericMessageBox";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion

		public void On_button_Yes(object sender,System.EventArgs e)
		{
			this.DialogResult=DialogResult.Yes;
			isNotExecuting.Set();
		}
		public void On_button_No(object sender,System.EventArgs e)
		{
			this.DialogResult=DialogResult.No;
			isNotExecuting.Set();
		}
		public void On_button_Cancel(object sender,System.EventArgs e)
		{
			this.DialogResult=DialogResult.Cancel;
			isNotExecuting.Set();
		}
	}//End For GenericMessageBox class

}//End For ChromManager namespace
