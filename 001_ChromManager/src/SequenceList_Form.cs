/*
 * Shows a TimedStringValueList in a grid bound directly to it, hides every generated column except
 * four and closes with OK or Cancel as the dialog result. The caller reads its choices back from
 * the same list after the dialog closes. Cancel only sets the result and does not undo edits the
 * grid has already written to the bound list.
 */
using System.Windows.Forms;

using System;
using System.Drawing;
using System.ComponentModel;

namespace ChromManager
{
	/// <summary>
	/// Pick list of the sequences found for the QC list: one row per sequence folder, oldest
	/// first, whose Activated box decides whether the QC list reads it.
	/// </summary>
	public class SequenceList_Form : System.Windows.Forms.Form
	{
		#region Variables...
		private DevExpress.XtraGrid.GridControl gridControl_sequenceList;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView_sequenceList;
		private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
		private DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;

		/// <summary>
		/// Both fields are set by the constructor; mainForm supplies every caption through
		/// phraseList when the form loads.
		/// </summary>
		public MainForm mainForm=null;
		public TimedStringValueList sequenceList=null;

		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructor and destructor...
		public SequenceList_Form(MainForm mainForm, TimedStringValueList sequenceList)
		{
			InitializeComponent();

			this.mainForm=mainForm;
			this.sequenceList=sequenceList;
			// Grid columns are built from the bound list, so the named columns used on Load exist
			// once the data source is set.
			this.gridControl_sequenceList.DataSource=sequenceList;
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
		private void InitializeComponent()
		{
			this.gridControl_sequenceList = new DevExpress.XtraGrid.GridControl();
			this.gridView_sequenceList = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_sequenceList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_sequenceList)).BeginInit();
			this.SuspendLayout();
			// 
			// gridControl_sequenceList
			// 
			this.gridControl_sequenceList.EmbeddedNavigator.Name = "";
			this.gridControl_sequenceList.Location = new System.Drawing.Point(0, 8);
			this.gridControl_sequenceList.MainView = this.gridView_sequenceList;
			this.gridControl_sequenceList.Name = "gridControl_sequenceList";
			this.gridControl_sequenceList.Size = new System.Drawing.Size(544, 300);
			this.gridControl_sequenceList.TabIndex = 0;
			this.gridControl_sequenceList.Text = "gridControl1";
			// 
			// gridView_sequenceList
			// 
			this.gridView_sequenceList.GridControl = this.gridControl_sequenceList;
			this.gridView_sequenceList.Name = "gridView_sequenceList";
			this.gridView_sequenceList.OptionsView.ShowFilterPanel = false;
			this.gridView_sequenceList.OptionsView.ShowGroupPanel = false;
			// 
			// simpleButton_OK
			// 
			this.simpleButton_OK.Location = new System.Drawing.Point(112, 324);
			this.simpleButton_OK.Name = "simpleButton_OK";
			this.simpleButton_OK.Size = new System.Drawing.Size(144, 32);
			this.simpleButton_OK.TabIndex = 1;
			this.simpleButton_OK.Text = "OK";
			this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
			// 
			// simpleButton_Cancel
			// 
			this.simpleButton_Cancel.Location = new System.Drawing.Point(288, 324);
			this.simpleButton_Cancel.Name = "simpleButton_Cancel";
			this.simpleButton_Cancel.Size = new System.Drawing.Size(144, 32);
			this.simpleButton_Cancel.TabIndex = 2;
			this.simpleButton_Cancel.Text = "Cancel";
			this.simpleButton_Cancel.Click += new System.EventHandler(this.simpleButton_Cancel_Click);
			// 
			// SequenceList_Form
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(552, 360);
			this.Controls.Add(this.simpleButton_Cancel);
			this.Controls.Add(this.simpleButton_OK);
			this.Controls.Add(this.gridControl_sequenceList);
			this.Name = "SequenceList_Form";
			this.Text = "SequenceList_Form";
			this.Load += new System.EventHandler(this.SequenceList_Form_Load);
			((System.ComponentModel.ISupportInitialize)(this.gridControl_sequenceList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_sequenceList)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Initial_Load_Form and do the button event...
		private void SequenceList_Form_Load(object sender, System.EventArgs e)
		{
			// Each caption is looked up by its English phrase, so mainForm must be set before Load
			// runs.
			this.Text=mainForm.phraseList["Please select Sequence(s)"];
			this.simpleButton_OK.Text=mainForm.phraseList["OK"];
			this.simpleButton_Cancel.Text=mainForm.phraseList["Cancel"];

			DO_Load_gridControl_sequenceList();
		}

		void DO_Load_gridControl_sequenceList()
		{
			// Rows stay in list order, the order of the folders' creation times.
			this.gridView_sequenceList.OptionsCustomization.AllowSort=false;
			this.gridView_sequenceList.OptionsSelection.MultiSelect=false;

			this.gridView_sequenceList.GroupPanelText="";
			this.gridView_sequenceList.OptionsView.ColumnAutoWidth=true;
			this.gridView_sequenceList.OptionsView.ShowGroupPanel=false;

			// Hide every generated column first so that only the four named below are shown, at
			// visible positions 0 to 3. The names must match properties of the list's items,
			// because these columns exist only as generated from the bound list.
			for(int i=0;i<gridView_sequenceList.Columns.Count;i++)
			{
				this.gridView_sequenceList.Columns[i].VisibleIndex=-1;
			}
			this.gridView_sequenceList.Columns["IndexInList"].VisibleIndex=0;
			this.gridView_sequenceList.Columns["IndexInList"].Width=30;
			this.gridView_sequenceList.Columns["IndexInList"].Caption=mainForm.phraseList["#"];
			// The # and Sequence columns are locked; Creation Time and Selected do not get the
			// ReadOnly flag.
			this.gridView_sequenceList.Columns["IndexInList"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;

			this.gridView_sequenceList.Columns["Name"].VisibleIndex=1;
			this.gridView_sequenceList.Columns["Name"].Width=220;
			this.gridView_sequenceList.Columns["Name"].Caption=mainForm.phraseList["Sequence"];
			this.gridView_sequenceList.Columns["Name"].Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;

			this.gridView_sequenceList.Columns["RecordedDateTime_String"].VisibleIndex=2;
			this.gridView_sequenceList.Columns["RecordedDateTime_String"].Width=160;
			this.gridView_sequenceList.Columns["RecordedDateTime_String"].Caption=mainForm.phraseList["Creation Time"];

			this.gridView_sequenceList.Columns["Activated"].VisibleIndex=3;
			this.gridView_sequenceList.Columns["Activated"].Width=80;
			this.gridView_sequenceList.Columns["Activated"].Caption=mainForm.phraseList["Selected"];
		}
		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
			// On a modal form, setting DialogResult closes it, and ShowDialog returns this value.
			this.DialogResult=DialogResult.OK ;
		}
		private void simpleButton_Cancel_Click(object sender, System.EventArgs e)
		{
			// Cancel returns its own result but leaves the list as the grid left it.
			this.DialogResult=DialogResult.Cancel ;
		}
		#endregion
	}
}
