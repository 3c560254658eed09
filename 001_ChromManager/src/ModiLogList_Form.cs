/*
 * Hosts one log-list user control that fills the form's client area. Load builds the control from
 * the main form's log list and sets the title from the main form's phrase list, so the
 * constructor's main form must not be null. Size changes then refit the control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace ChromManager
{
	public class ModiLogList_Form : System.Windows.Forms.Form
	{
        /// <summary>
        /// Set by the constructor; Load dereferences it for the log list and title.
        /// </summary>
        public MainForm mainForm = null;

        /// <summary>
		/// 必要なデザイナ変数
		/// </summary>
		private System.ComponentModel.Container components = null;
        public ModiLogList_UserControl modiLogList_UserControl = null;



		public ModiLogList_Form(MainForm mainForm)
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
            this.mainForm = mainForm;

            

		}


		/// <summary>
		/// 使用されているすべてのリソースをクリーンアップします。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on explicit disposal, not on the finalizer
			// path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


        private void InitializeComponent()
        {
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(936, 414);
            this.Name = "ModiLogList_Form";
            this.Text = "ModiLogList_Form";
            this.SizeChanged += new System.EventHandler(this.ModiLogList_Form_SizeChanged);
            this.Load += new System.EventHandler(this.ModiLogList_Form_Load);

        }

        private void ModiLogList_Form_Load(object sender, System.EventArgs e)
        {
            modiLogList_UserControl = new ModiLogList_UserControl(ModiLogList_UserControl.enum_Usages.modiLogList_System, mainForm.modiLogList);
            modiLogList_UserControl.mainForm = mainForm;
            this.Controls.Add(modiLogList_UserControl);
            // Called directly with null arguments to fit the new control at once; the handler
            // ignores both arguments.
            ModiLogList_Form_SizeChanged(null, null);
            this.Text = mainForm.phraseList["System Events records"];
        }

        /// <summary>
        /// A size change before Load (the window being placed on the screen) has no user control
        /// to fit yet; Load fits it once it is created.
        /// </summary>
        private void ModiLogList_Form_SizeChanged(object sender, System.EventArgs e)
        {
            if (modiLogList_UserControl == null)
                return;
            modiLogList_UserControl.Location = new Point(0, 0);
            // Width from ClientRectangle and height from ClientSize both describe the same client
            // area.
            modiLogList_UserControl.Size = new Size(this.ClientRectangle.Width, this.ClientSize.Height);
        }



	}
}
