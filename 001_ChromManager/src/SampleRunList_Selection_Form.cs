/*
 * Shows a run list in a grid so the user can mark runs as selected, then closes with OK. The
 * constructor binds the grid to the list and finds the main form through the list's parent lookup.
 * The Load event then uses that main form's phrase table for the title and column captions, and
 * trims the grid to its index and selection columns.
 */
using System.Windows.Forms;

using System;
using System.Drawing;
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace ChromManager
{
	public class SampleRunList_Selection_Form : System.Windows.Forms.Form
	{
		#region Variables...
		private DevExpress.XtraGrid.GridControl gridControl_sampleRunList;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView_sampleRunList;
		private DevExpress.XtraEditors.SimpleButton simpleButton_OK;

		/// <summary>
		/// Found in the constructor through the list's parent lookup, and later needed on Load for
		/// every translated text, so Load depends on that lookup having succeeded.
		/// </summary>
		public MainForm mainForm=null;
		public SampleRunList sampleRunList=null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructor and destructor...
		public SampleRunList_Selection_Form(SampleRunList sampleRunList)
		{
			InitializeComponent();

			this.sampleRunList=sampleRunList;
			// The grid is bound before Load, so its columns already exist when they are later
			// hidden or shown by field name.
			this.gridControl_sampleRunList.DataSource=sampleRunList;
			this.mainForm=(MainForm)sampleRunList.Get_ParentObject("MainForm");
		}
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
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SampleRunList_Selection_Form));
			this.gridControl_sampleRunList = new DevExpress.XtraGrid.GridControl();
			this.gridView_sampleRunList = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_sampleRunList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_sampleRunList)).BeginInit();
			this.SuspendLayout();
			// 
			// gridControl_sampleRunList
			// 
			this.gridControl_sampleRunList.EmbeddedNavigator.Name = "";
			this.gridControl_sampleRunList.Location = new System.Drawing.Point(0, 8);
			this.gridControl_sampleRunList.MainView = this.gridView_sampleRunList;
			this.gridControl_sampleRunList.Name = "gridControl_sampleRunList";
			this.gridControl_sampleRunList.Size = new System.Drawing.Size(544, 200);
			this.gridControl_sampleRunList.TabIndex = 0;
			this.gridControl_sampleRunList.Text = "gridControl1";
			// 
			// gridView_sampleRunList
			// 
			this.gridView_sampleRunList.GridControl = this.gridControl_sampleRunList;
			this.gridView_sampleRunList.Name = "gridView_sampleRunList";
			this.gridView_sampleRunList.OptionsView.ShowFilterPanel = false;
			this.gridView_sampleRunList.OptionsView.ShowGroupPanel = false;
			// 
			// simpleButton_OK
			// 
			this.simpleButton_OK.Location = new System.Drawing.Point(232, 224);
			this.simpleButton_OK.Name = "simpleButton_OK";
			this.simpleButton_OK.Size = new System.Drawing.Size(144, 23);
			this.simpleButton_OK.TabIndex = 1;
			this.simpleButton_OK.Text = "OK";
			this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
			// 
			// SampleRunList_Selection_Form
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(552, 266);
			this.Controls.Add(this.simpleButton_OK);
			this.Controls.Add(this.gridControl_sampleRunList);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "SampleRunList_Selection_Form";
			this.Text = "SampleRunList_Selection_Form";
			this.Load += new System.EventHandler(this.SampleRunList_Selection_Form_Load);
			((System.ComponentModel.ISupportInitialize)(this.gridControl_sampleRunList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_sampleRunList)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Initial_Load_Form and do the button event...
		private void SampleRunList_Selection_Form_Load(object sender, System.EventArgs e)
		{
			this.Text=mainForm.phraseList["SampleRun List"];

			DO_Load_gridControl_sampleRunList();
		}

		void DO_Load_gridControl_sampleRunList()
		{
			this.gridView_sampleRunList.OptionsCustomization.AllowSort=false;
			this.gridView_sampleRunList.OptionsSelection.MultiSelect=false;

			this.gridView_sampleRunList.GroupPanelText="";
			this.gridView_sampleRunList.OptionsView.ColumnAutoWidth=true;
			this.gridView_sampleRunList.OptionsView.ShowGroupPanel=false;

			//SampleRun
			this.gridView_sampleRunList.DetailHeight=100;

			// Every bound column is hidden first, so only the columns re-shown below appear,
			// whatever else the list exposes.
			for(int i=0;i<gridView_sampleRunList.Columns.Count;i++)
			{
				this.gridView_sampleRunList.Columns[i].VisibleIndex=-1;
			}
			// The row number comes first at position 0 and the Selected column second at position
			// 1.
			this.gridView_sampleRunList.Columns["IndexInList_1_Based"].VisibleIndex=0;
			this.gridView_sampleRunList.Columns["IndexInList_1_Based"].Width=30;
			this.gridView_sampleRunList.Columns["IndexInList_1_Based"].Caption=mainForm.phraseList["#"];

			this.gridView_sampleRunList.Columns["Selected"].VisibleIndex=1;
			this.gridView_sampleRunList.Columns["Selected"].Width=120;
			this.gridView_sampleRunList.Columns["Selected"].Caption=mainForm.phraseList["Selected"];


			this.gridView_sampleRunList.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler (this.On_ValidatingEditor_gridView_sampleRunList);
		}
		private void On_ValidatingEditor_gridView_sampleRunList (object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
		{
		}
		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			// No data is copied here; the grid was bound to the list passed into the constructor.
			this.DialogResult=DialogResult.OK ;
		}
		#endregion
	}
}
