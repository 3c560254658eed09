/*
 * Shows a dialog where a device's per-channel sampling-rate and gain lists can be edited in two
 * grids, each cell limited to the values the device type allows. The constructor copies the
 * device's lists into private working copies and binds those copies to the grids. On Load, combo
 * boxes of allowed values are built for the expected device type, and the grid columns, editors
 * and validation handlers are set up. Only the OK button writes the edited copies back to the
 * device.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace ChromManager
{
	public class AD_DA_AdvanceSettingForm : System.Windows.Forms.Form
	{
		public MainForm mainForm=null;
		public Used_Device used_Device=null;
		/// <summary>
		/// Working copy of the device's sampling-rate list and the data source of the first grid;
		/// edits land here until OK copies it back.
		/// </summary>
		public IndexedFloatValueList samplingRateList=null;
		/// <summary>
		/// Working copy of the device's gain list, bound to the second grid and copied back to the
		/// device on OK in the same way.
		/// </summary>
		public IndexedFloatValueList gainList=null;
		private DevExpress.XtraEditors.SimpleButton simpleButton_Ok;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;

        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.GroupBox groupBox_SamplingRateList;
        private DevExpress.XtraGrid.GridControl gridControl_SamplingRateList;
        private System.Windows.Forms.GroupBox groupBox_GainList;
        private DevExpress.XtraGrid.GridControl gridControl_GainList;

        public DevExpress.XtraGrid.Views.Grid.GridView gridView_SamplingRateList;
        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_SamplingRate;
        public DevExpress.XtraGrid.Views.Grid.GridView gridView_GainList;
        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_Gain;
        private DevExpress.XtraEditors.SimpleButton simpleButton_InternalRequestInternalRequest_PumpControl;

		public AD_DA_AdvanceSettingForm( Used_Device used_Device, MainForm mainForm ) 
		{
			InitializeComponent();
			
			this.used_Device=used_Device;
			this.mainForm=mainForm;

			// The copy lets grid edits change only this form's list, so the device keeps its old
			// values unless OK is clicked.
			samplingRateList=new IndexedFloatValueList(this);
			samplingRateList.CopyFrom(used_Device.samplingRateList);

			gainList=new IndexedFloatValueList(this);
			gainList.CopyFrom(used_Device.gainList);

			//mapping item between gridView and List, this is a K point!
			gridControl_SamplingRateList.DataSource = samplingRateList;
			gridControl_GainList.DataSource = gainList;

			////////////////////////////////////////////////////////////////////////////////
			//language
			this.Text=mainForm.phraseList["AdvanceSetting"];
			groupBox_SamplingRateList.Text=mainForm.phraseList["Sampling Rate List"];
			groupBox_SamplingRateList.Font=mainForm.UsedFont;

			groupBox_GainList.Text=mainForm.phraseList["Gain List"];
			groupBox_GainList.Font=mainForm.UsedFont;
		}

		/// <summary>
		/// Disposes the designer's component container only on an explicit dispose, then lets the
		/// base form release its own resources.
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
            this.simpleButton_Ok = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox_SamplingRateList = new System.Windows.Forms.GroupBox();
            this.gridControl_SamplingRateList = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.groupBox_GainList = new System.Windows.Forms.GroupBox();
            this.gridControl_GainList = new DevExpress.XtraGrid.GridControl();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.simpleButton_InternalRequestInternalRequest_PumpControl = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox_SamplingRateList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_SamplingRateList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.groupBox_GainList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_GainList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButton_Ok
            // 
            this.simpleButton_Ok.Location = new System.Drawing.Point(213, 344);
            this.simpleButton_Ok.Name = "simpleButton_Ok";
            this.simpleButton_Ok.Size = new System.Drawing.Size(100, 20);
            this.simpleButton_Ok.TabIndex = 12;
            this.simpleButton_Ok.Text = "OK";
            this.simpleButton_Ok.Click += new System.EventHandler(this.simpleButton_Ok_Click);
            // 
            // groupBox_SamplingRateList
            // 
            this.groupBox_SamplingRateList.Controls.Add(this.gridControl_SamplingRateList);
            this.groupBox_SamplingRateList.Location = new System.Drawing.Point(20, 13);
            this.groupBox_SamplingRateList.Name = "groupBox_SamplingRateList";
            this.groupBox_SamplingRateList.Size = new System.Drawing.Size(467, 140);
            this.groupBox_SamplingRateList.TabIndex = 11;
            this.groupBox_SamplingRateList.TabStop = false;
            this.groupBox_SamplingRateList.Text = "Sampling Rate List";
            // 
            // gridControl_SamplingRateList
            // 
            this.gridControl_SamplingRateList.EmbeddedNavigator.Name = "";
            this.gridControl_SamplingRateList.Location = new System.Drawing.Point(13, 20);
            this.gridControl_SamplingRateList.MainView = this.gridView1;
            this.gridControl_SamplingRateList.Name = "gridControl_SamplingRateList";
            this.gridControl_SamplingRateList.Size = new System.Drawing.Size(440, 113);
            this.gridControl_SamplingRateList.TabIndex = 2;
            this.gridControl_SamplingRateList.Text = "SamplingRateList";
            this.gridView1.GridControl = this.gridControl_SamplingRateList;
            this.gridView1.Name = "gridView1";
            // 
            // groupBox_GainList
            // 
            this.groupBox_GainList.Controls.Add(this.gridControl_GainList);
            this.groupBox_GainList.Location = new System.Drawing.Point(20, 167);
            this.groupBox_GainList.Name = "groupBox_GainList";
            this.groupBox_GainList.Size = new System.Drawing.Size(467, 140);
            this.groupBox_GainList.TabIndex = 13;
            this.groupBox_GainList.TabStop = false;
            this.groupBox_GainList.Text = "Gain List";
            // 
            // gridControl_GainList
            // 
            this.gridControl_GainList.EmbeddedNavigator.Name = "";
            this.gridControl_GainList.Location = new System.Drawing.Point(13, 20);
            this.gridControl_GainList.MainView = this.gridView2;
            this.gridControl_GainList.Name = "gridControl_GainList";
            this.gridControl_GainList.Size = new System.Drawing.Size(440, 113);
            this.gridControl_GainList.TabIndex = 2;
            this.gridControl_GainList.Text = "GainList";
            this.gridView2.GridControl = this.gridControl_GainList;
            this.gridView2.Name = "gridView2";
            // 
            // simpleButton_InternalRequestInternalRequest_PumpControl
            // 
            this.simpleButton_InternalRequestInternalRequest_PumpControl.Location = new System.Drawing.Point(24, 320);
            this.simpleButton_InternalRequestInternalRequest_PumpControl.Name = "simpleButton_InternalRequestInternalRequest_PumpControl";
            this.simpleButton_InternalRequestInternalRequest_PumpControl.Size = new System.Drawing.Size(184, 20);
            this.simpleButton_InternalRequestInternalRequest_PumpControl.TabIndex = 14;
            this.simpleButton_InternalRequestInternalRequest_PumpControl.Text = "Internal Request";
            this.simpleButton_InternalRequestInternalRequest_PumpControl.Visible = false;
            this.simpleButton_InternalRequestInternalRequest_PumpControl.Click += new System.EventHandler(this.simpleButton_InternalRequestInternalRequest_PumpControl_Click);
            // 
            // AD_DA_AdvanceSettingForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(499, 379);
            this.ControlBox = false;
            this.Controls.Add(this.simpleButton_InternalRequestInternalRequest_PumpControl);
            this.Controls.Add(this.groupBox_GainList);
            this.Controls.Add(this.simpleButton_Ok);
            this.Controls.Add(this.groupBox_SamplingRateList);
            this.Name = "AD_DA_AdvanceSettingForm";
            this.Text = "AD_DA_AdvanceSettingForm";
            this.Load += new System.EventHandler(this.AD_DA_AdvanceSettingForm_Load);
            this.groupBox_SamplingRateList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_SamplingRateList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.groupBox_GainList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_GainList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Commits both edited lists to the device and closes the dialog with an OK result; no
		/// other method here writes back to the device.
		/// </summary>
		private void simpleButton_Ok_Click(object sender, System.EventArgs e)
		{
			// Copies the values back rather than swapping references, so the device keeps its own
			// list objects.
			used_Device.samplingRateList.CopyFrom(samplingRateList);
			used_Device.gainList.CopyFrom(gainList);

			this.DialogResult=DialogResult.OK;
			return;
		}

		/// <summary>
		/// Builds the allowed-value combo boxes before the grid setup methods run, because their
		/// edit handlers hand out these combo boxes whenever a cell is edited.
		/// </summary>
		private void AD_DA_AdvanceSettingForm_Load(object sender, System.EventArgs e)
		{
			///////////////////////////////////////////////////////////////////////////////
			//repositoryItemComboBox_SamplingRate
			this.repositoryItemComboBox_SamplingRate=new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			
			// The branch sets which values the sampling-rate combo box offers; for example a
			// PDaq55 offers only 5, and any device type not named here offers only 10.
			if( used_Device.expectedDeviceType==Device.enum_DeviceType.MP640 ) 
			{
				this.repositoryItemComboBox_SamplingRate.Items.Add(1);
				this.repositoryItemComboBox_SamplingRate.Items.Add(2);
				this.repositoryItemComboBox_SamplingRate.Items.Add(3);
				this.repositoryItemComboBox_SamplingRate.Items.Add(4);
				this.repositoryItemComboBox_SamplingRate.Items.Add(5);
				this.repositoryItemComboBox_SamplingRate.Items.Add(6);
				this.repositoryItemComboBox_SamplingRate.Items.Add(7);
				this.repositoryItemComboBox_SamplingRate.Items.Add(8);
				this.repositoryItemComboBox_SamplingRate.Items.Add(9);
				this.repositoryItemComboBox_SamplingRate.Items.Add(10);
				this.repositoryItemComboBox_SamplingRate.Items.Add(20);
				this.repositoryItemComboBox_SamplingRate.Items.Add(30);
				this.repositoryItemComboBox_SamplingRate.Items.Add(40);
				this.repositoryItemComboBox_SamplingRate.Items.Add(50);
				this.repositoryItemComboBox_SamplingRate.Items.Add(60);
			} 
			else if( used_Device.expectedDeviceType==Device.enum_DeviceType.PDaq55 ) 
			{
				this.repositoryItemComboBox_SamplingRate.Items.Add(5);
			} 
			else if( used_Device.expectedDeviceType==Device.enum_DeviceType.None )
			{
				this.repositoryItemComboBox_SamplingRate.Items.Add(10);
				this.repositoryItemComboBox_SamplingRate.Items.Add(80);
			}
			else
			{
				this.repositoryItemComboBox_SamplingRate.Items.Add(10);
			}
 
			// These settings configure the combo box as a grid cell editor and give it a name.
			this.repositoryItemComboBox_SamplingRate.AutoHeight = false;
			this.repositoryItemComboBox_SamplingRate.Name = "repositoryItemComboBox_SamplingRate";

			// The main view is cast to a grid view and kept in a field so the setup and validation
			// code can use it.
			this.gridView_SamplingRateList=(GridView)gridControl_SamplingRateList.MainView;
			this.gridControl_SamplingRateList.CreateControl();//this is necessary, without this point, the gridView may be not initial before setup Column width!!!
			DO_Load_gridControl_SamplingRateList();
			
			///////////////////////////////////////////////////////////////////////////////
			//repositoryItemComboBox_Gain
			this.repositoryItemComboBox_Gain=new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			// Gain values are chosen per device type in the same way; an MP640 offers 1, 2, 4 and
			// 8, and both None and any device type not named here offer only 1.
			if( used_Device.expectedDeviceType==Device.enum_DeviceType.MP640 ) 
			{
				this.repositoryItemComboBox_Gain.Items.Add(1);
				this.repositoryItemComboBox_Gain.Items.Add(2);
				this.repositoryItemComboBox_Gain.Items.Add(4);
				this.repositoryItemComboBox_Gain.Items.Add(8);
			} 
			else if( used_Device.expectedDeviceType==Device.enum_DeviceType.PDaq55 ) 
			{
				this.repositoryItemComboBox_Gain.Items.Add(1);
				this.repositoryItemComboBox_Gain.Items.Add(8);
			} 
			else if( used_Device.expectedDeviceType==Device.enum_DeviceType.None ) 
			{
				this.repositoryItemComboBox_Gain.Items.Add(1);
			}
			else
			{
				this.repositoryItemComboBox_Gain.Items.Add(1);
			}
 
			this.repositoryItemComboBox_Gain.AutoHeight = false;
			this.repositoryItemComboBox_Gain.Name = "repositoryItemComboBox_Gain";
 
			this.gridView_GainList=(GridView)gridControl_GainList.MainView;
			this.gridControl_GainList.CreateControl();//this is necessary, without this point, the gridView may be not initial before setup Column width!!!
			DO_Load_gridControl_GainList();
		}

		/// <summary>
		/// Sets up the sampling-rate grid with no sorting, single-row selection and no group panel.
		/// It then hides every generated column, shows just the channel and value columns, and
		/// hooks the editor and validation events.
		/// </summary>
		private void DO_Load_gridControl_SamplingRateList()
		{
			this.gridView_SamplingRateList.OptionsCustomization.AllowSort = false;
			this.gridView_SamplingRateList.OptionsSelection.MultiSelect = false;
			this.gridView_SamplingRateList.GroupPanelText = "";
			this.gridView_SamplingRateList.OptionsView.ColumnAutoWidth = true;
			this.gridView_SamplingRateList.OptionsView.ShowGroupPanel=false;
			this.gridView_SamplingRateList.DetailHeight =100;

			int i;
			// Hiding every column first means any other member of the list stays out of view,
			// whatever columns the grid made from the data source.
			for( i=0; i<gridView_SamplingRateList.Columns.Count; i++ )
			{
				gridView_SamplingRateList.Columns[i].VisibleIndex=-1;//-1 hides the column
			}

			// Shows the 1-based index as the first column, captioned as the channel number.
			gridView_SamplingRateList.Columns["IndexInList_1_Based"].VisibleIndex=0;
			gridView_SamplingRateList.Columns["IndexInList_1_Based"].Width=30;
			gridView_SamplingRateList.Columns["IndexInList_1_Based"].Caption=mainForm.phraseList["Channel"];

			gridView_SamplingRateList.Columns["FloatValue"].VisibleIndex=1;
			gridView_SamplingRateList.Columns["FloatValue"].Width=160;
			gridView_SamplingRateList.Columns["FloatValue"].Caption=mainForm.phraseList["Sampling Rate"];

			// The handlers are added only here, so running this method a second time would attach
			// each handler twice.
			this.gridView_SamplingRateList.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(On_CustomRowCellEdit_gridView_SamplingRateList);
			this.gridView_SamplingRateList.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.On_ValidatingEditor_gridView_SamplingRateList);
		}

		/// <summary>
		/// Gives the value column the sampling-rate combo box as its editor; the channel column
		/// keeps its default editor.
		/// </summary>
		private void On_CustomRowCellEdit_gridView_SamplingRateList(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
		{
			if( e.Column.FieldName == "FloatValue" )
			{
				e.RepositoryItem = this.repositoryItemComboBox_SamplingRate;
			}
		}

		/// <summary>
		/// Rejects a sampling-rate entry that is not one of the combo box items, keeping the editor
		/// open with a translated error text.
		/// </summary>
		private void On_ValidatingEditor_gridView_SamplingRateList(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
		{
			GridView g = (GridView)sender;
			int i=g.FocusedRowHandle;

			// Negative row handles and rows past the end of the list are not checked, so only real
			// rows of the working list are validated.
			if( i<0 || i>=samplingRateList.Count ) return;

			// Items.Contains matches the entered value against the combo box items with object
			// equality, so only values listed for the device type pass.
			if( g.FocusedColumn.FieldName=="FloatValue" 
				&& !repositoryItemComboBox_SamplingRate.Items.Contains( e.Value ) )
			{
				e.ErrorText = mainForm.phraseList["The specified Sampling Rate is not supported, use available one instead"];
				e.Valid=false;
			}
		}


		/// <summary>
		/// Sets up the gain grid the same way as the sampling-rate grid: sorting off, single
		/// selection, only the channel and gain columns shown, and the editor and validation
		/// handlers attached.
		/// </summary>
		private void DO_Load_gridControl_GainList()
		{
			this.gridView_GainList.OptionsCustomization.AllowSort = false;
			this.gridView_GainList.OptionsSelection.MultiSelect = false;
			this.gridView_GainList.GroupPanelText = "";
			this.gridView_GainList.OptionsView.ColumnAutoWidth = true;
			this.gridView_GainList.OptionsView.ShowGroupPanel=false;
			this.gridView_GainList.DetailHeight =100;

			int i;
			for( i=0; i<gridView_GainList.Columns.Count; i++ )
			{
				gridView_GainList.Columns[i].VisibleIndex=-1;//-1 hides the column
			}

			gridView_GainList.Columns["IndexInList_1_Based"].VisibleIndex=0;
			gridView_GainList.Columns["IndexInList_1_Based"].Width=30;
			gridView_GainList.Columns["IndexInList_1_Based"].Caption=mainForm.phraseList["Channel"];

			gridView_GainList.Columns["FloatValue"].VisibleIndex=1;
			gridView_GainList.Columns["FloatValue"].Width=160;
			gridView_GainList.Columns["FloatValue"].Caption=mainForm.phraseList["Gain"];

			// Like the sampling-rate grid, these handlers are attached once per call, so this
			// method should run only once for each form.
			this.gridView_GainList.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(On_CustomRowCellEdit_gridView_GainList);
			this.gridView_GainList.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.On_ValidatingEditor_gridView_GainList);
		}

		/// <summary>
		/// Gives the gain value column the gain combo box as its editor.
		/// </summary>
		private void On_CustomRowCellEdit_gridView_GainList(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
		{
			if( e.Column.FieldName == "FloatValue" )
			{
				e.RepositoryItem = this.repositoryItemComboBox_Gain;
			}
		}

		/// <summary>
		/// Rejects any gain value not found among the gain combo box items, keeping the edit open
		/// with a translated error text.
		/// </summary>
		private void On_ValidatingEditor_gridView_GainList(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
		{
			GridView g = (GridView)sender;
			int i=g.FocusedRowHandle;

			// Skips validation when the focused handle does not point to a real row of the gain
			// list.
			if( i<0 || i>=gainList.Count ) return;

			if( g.FocusedColumn.FieldName=="FloatValue" 
				&& !repositoryItemComboBox_Gain.Items.Contains( e.Value ) )
			{
				e.ErrorText = mainForm.phraseList["The specified Gain is not supported, use available one instead"];
				e.Valid=false;
			}
		}

		/// <summary>
		/// Asks for a password and, when it matches a fixed value, sets the device's interface up
		/// for pump control. The designer code creates this button with Visible set to false.
		/// </summary>
		private void simpleButton_InternalRequestInternalRequest_PumpControl_Click(object sender, EventArgs e)
		{
			PassWordForm passWordForm = new PassWordForm();
			// Cancelling the password dialog ends the handler without a message.
			if ( passWordForm.ShowDialog() != DialogResult.OK )
				return;
			string strPassWord = System.Convert.ToString(passWordForm.textEdit_PassWord.EditValue);
			// The entered text is upper-cased before the comparison, so letter case in the input
			// does not matter.
			strPassWord = strPassWord.ToUpper();
			if(strPassWord!="ABDC" && strPassWord!="abdc")
			{
				MessageBox.Show("Correct PassWord is necessary");
				return;
			}

			// A message box shows when the setup call returns false; on success nothing more is
			// done here.
			if( !MP9401.SetFor_PumpControl( -1, used_Device.pCInterfacePos) )
			{
				MessageBox.Show("Not Successs to MP9401.SetFor_PumpControl");
				return;
			}
		}
	}
}
