/*
 * The designer code places a DevExpress vertical grid and an OK button on a form with no close
 * box, and the Load handler does nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors.Repository;

using ChromManager;

namespace ChromManager
{
	public class PeakPropertiesForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Public, and no Click handler is attached to it in this class.
		/// </summary>
		public DevExpress.XtraEditors.SimpleButton simpleButton_OK;
		/// <summary>
		/// Vertical grid whose rows and data are not set anywhere in this class.
		/// </summary>
		private DevExpress.XtraVerticalGrid.VGridControl vGridControl_PeakProperties;
		
        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PeakPropertiesForm()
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
			// Managed components are released only when disposing is true; the base form is
			// disposed in both cases.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
            this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
            this.vGridControl_PeakProperties = new DevExpress.XtraVerticalGrid.VGridControl();
            ((System.ComponentModel.ISupportInitialize)(this.vGridControl_PeakProperties)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButton_OK
            // 
            this.simpleButton_OK.Location = new System.Drawing.Point(256, 384);
            this.simpleButton_OK.Name = "simpleButton_OK";
            this.simpleButton_OK.Size = new System.Drawing.Size(88, 24);
            this.simpleButton_OK.Style = new DevExpress.Utils.ViewStyle("ControlStyle", null, new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136))), "", DevExpress.Utils.StyleOptions.StyleEnabled, true, false, false, DevExpress.Utils.HorzAlignment.Center, DevExpress.Utils.VertAlignment.Center, null, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlText);
            this.simpleButton_OK.TabIndex = 36;
            this.simpleButton_OK.Text = "OK";
            // 
            // vGridControl_PeakProperties
            // 
            this.vGridControl_PeakProperties.Location = new System.Drawing.Point(32, 24);
            this.vGridControl_PeakProperties.Name = "vGridControl_PeakProperties";
            this.vGridControl_PeakProperties.Size = new System.Drawing.Size(528, 336);
            this.vGridControl_PeakProperties.TabIndex = 37;
            this.vGridControl_PeakProperties.Text = "vGridControl1";
            // 
            // PeakPropertiesForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(600, 422);
            this.ControlBox = false;
            this.Controls.Add(this.vGridControl_PeakProperties);
            this.Controls.Add(this.simpleButton_OK);
            this.Name = "PeakPropertiesForm";
            this.Text = "PeakPropertiesForm";
            this.Load += new System.EventHandler(this.PeakPropertiesForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.vGridControl_PeakProperties)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

	//     ***************************************************************************
	//     ***************************************************************************
	private void PeakPropertiesForm_Load(object sender, System.EventArgs e)
	{
	}
	//     ***************************************************************************
	//     ***************************************************************************
	}
}
