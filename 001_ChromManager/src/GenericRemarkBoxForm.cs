/*
 * Lets the user edit a caller-owned ArrayList of remark strings, one per line, in a rich text box.
 * Load copies the list into the box and keeps a copy in remarks_Ar_Original. OK replaces the
 * list's contents in place with the edited lines, so the caller sees the change through its own
 * reference, while Cancel leaves the list untouched. The control box is turned off, so the dialog
 * closes through its two buttons.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;

namespace ChromManager
{
	/// <summary>
	/// Summary description for GenericRemarkBoxForm.
	/// </summary>
	public class GenericRemarkBoxForm : System.Windows.Forms.Form
	{
		private DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;
		private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
		private System.Windows.Forms.RichTextBox richTextBox_Remarks;
		public string[] remarks_Ar_Original;
		public MainForm mainForm=null;
		public System.Collections.ArrayList remarks=null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public GenericRemarkBoxForm(System.Collections.ArrayList remarks)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.remarks=remarks;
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
			this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
			this.richTextBox_Remarks = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// simpleButton_Cancel
			// 
			this.simpleButton_Cancel.Location = new System.Drawing.Point(80, 224);
			this.simpleButton_Cancel.Name = "simpleButton_Cancel";
			this.simpleButton_Cancel.Size = new System.Drawing.Size(88, 24);
			this.simpleButton_Cancel.TabIndex = 5;
			this.simpleButton_Cancel.Text = "Cancel";
			this.simpleButton_Cancel.Click += new System.EventHandler(this.simpleButton_Cancel_Click);
			// 
			// simpleButton_OK
			// 
			this.simpleButton_OK.Location = new System.Drawing.Point(256, 216);
			this.simpleButton_OK.Name = "simpleButton_OK";
			this.simpleButton_OK.Size = new System.Drawing.Size(112, 40);
			this.simpleButton_OK.TabIndex = 6;
			this.simpleButton_OK.Text = "OK";
			this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
			// 
			// richTextBox_Remarks
			// 
			this.richTextBox_Remarks.Location = new System.Drawing.Point(32, 24);
			this.richTextBox_Remarks.Name = "richTextBox_Remarks";
			this.richTextBox_Remarks.Size = new System.Drawing.Size(416, 144);
			this.richTextBox_Remarks.TabIndex = 7;
			this.richTextBox_Remarks.Text = "Remarks";
			// 
			// GenericRemarkBoxForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(464, 266);
			this.ControlBox = false;
			this.Controls.Add(this.richTextBox_Remarks);
			this.Controls.Add(this.simpleButton_OK);
			this.Controls.Add(this.simpleButton_Cancel);
			this.Name = "GenericRemarkBoxForm";
			this.Text = "GenericRemarkBoxForm";
			this.Load += new System.EventHandler(this.GenericRemarkBoxForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void GenericRemarkBoxForm_Load(object sender, System.EventArgs e)
		{
			// Each element is cast to string, so the list must hold only strings; an empty list
			// leaves the box empty.
			remarks_Ar_Original=new string[remarks.Count];
			string[] remarks_Ar_Lines=new string[remarks.Count];
			for(int i=0;i<remarks.Count;i++)
			{
				remarks_Ar_Original[i]=(string)remarks[i];
				remarks_Ar_Lines[i]=(string)remarks[i];
			}

			this.richTextBox_Remarks.Lines=remarks_Ar_Lines;
		}

		private void simpleButton_Cancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult=DialogResult.Cancel;
		}

		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			// Lines splits the text at line breaks, so text "a\nb" yields two remarks, "a" and
			// "b".
			string[] remarks_Ar_2=richTextBox_Remarks.Lines;

			// The list is cleared and refilled rather than replaced, because the caller keeps the
			// same ArrayList reference.
			remarks.Clear();
			for(int i=0;i<remarks_Ar_2.Length;i++)
			{
				remarks.Add(remarks_Ar_2[i]);
			}
			this.DialogResult=DialogResult.OK;
		}
	}//End For GenericRemarkBoxForm class
}//End For ChromManager Namespace
