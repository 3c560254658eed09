/*
 * WinForms user control meant to show one SampleRunTask inside a SampleRun_Form; so far it shows
 * only a placeholder label.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;

namespace ChromManager
{
	public class SampleRunTask_UserControl : UserControl
	{
        private System.Windows.Forms.Label label1;

		public SampleRunTask sampleRunTask = null;

        public SampleRun_Form sampleRun_Form = null;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        public bool loaded = false;
        
		/// <summary>
		/// Stores the task and the hosting form for use by the control.
		/// </summary>
		public SampleRunTask_UserControl(SampleRunTask sampleRunTask, SampleRun_Form sampleRun_Form)
		{
			//
			// Required for Windows Form Designer support
			//
            InitializeComponent();

            this.sampleRunTask = sampleRunTask;
            
            this.sampleRun_Form = sampleRun_Form;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(296, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Have  to implemented";
            this.Controls.Add(this.label1);
            this.Name = "SampleRunTask_UserControl";
            this.Size = new System.Drawing.Size(328, 150);
            this.Load += new EventHandler(SampleRunTask_UserControl_Load);
            this.ResumeLayout(false);
        }
		#endregion


        /// <summary>
        /// The loaded flag makes any work here run only for the first Load event, even if the
        /// control is loaded again.
        /// </summary>
        private void SampleRunTask_UserControl_Load(object sender, EventArgs e)
        {
            if (this.loaded)
            {
                return;
            }

            this.loaded = true;
        }
	}
}
