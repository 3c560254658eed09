/*
 * Lets the user edit a device's pump gradient table in a DevExpress grid and writes to the
 * device's own list only when OK succeeds. The constructor fills a separate PumpGradientList from
 * used_Device.pumpGradientList with CopyFrom and binds it as the grid's data source. The Load
 * handler builds the combo-box editors, shows and captions the columns it needs, and hooks the
 * cell-editor and validation events. Each committed cell passes through the validator, and OK
 * checks the whole list with IsAllFlowRateReasonable before copying it back with CopyFrom.
 * Captions and messages come from mainForm.phraseList, so both constructor arguments must be
 * non-null.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;

namespace ChromManager
{
	public class PumpGradientList_Form : System.Windows.Forms.Form
    {
        private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Remove_PumpGradient;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Add_PumpGradient;
        private DevExpress.XtraGrid.GridControl gridControl_PumpGradientList;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView_PumpGradientList;
        /// <summary>
        /// Created in the Load handler, so it is null until the form has loaded; it serves as the
        /// editor for the total column and the absolute flow-rate columns.
        /// </summary>
        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_FlowRate;
        /// <summary>
        /// Also created on Load; it offers the ratio presets 10, 20 … 100 for the ratio columns.
        /// </summary>
        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_Ratio;

		/// <summary>
		/// Supplies phraseList, which gives every caption, title and message shown here.
		/// </summary>
		public MainForm mainForm = null;
		/// <summary>
		/// The list the grid edits. The device's list receives its contents only in the OK handler.
		/// </summary>
		public PumpGradientList pumpGradientList = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        public Used_Device used_Device = null;

        /// <summary>
        /// InitializeComponent must run first, because it creates the grid control that the data
        /// source is assigned to below.
        /// </summary>
        public PumpGradientList_Form(Used_Device used_Device, MainForm mainForm)
        {
            InitializeComponent();

            this.used_Device = used_Device;
			this.mainForm=mainForm;

            // The new list receives this form in its constructor.
            pumpGradientList = new PumpGradientList(this);
            pumpGradientList.CopyFrom(used_Device.pumpGradientList);
            // DO_Load_gridControl_PumpGradientList looks columns up by field name and never
            // creates them. It therefore depends on the columns the grid builds from this data
            // source, and a missing property name would make those lookups fail.
            gridControl_PumpGradientList.DataSource = pumpGradientList;

			// The title is set here rather than in the designer code because it is looked up in
			// the current phrase list.
			this.Text = mainForm.phraseList["PumpGradientList"];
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
            this.gridControl_PumpGradientList = new DevExpress.XtraGrid.GridControl();
            this.gridView_PumpGradientList = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Remove_PumpGradient = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Add_PumpGradient = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_PumpGradientList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_PumpGradientList)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl_PumpGradientList
            // 
            this.gridControl_PumpGradientList.EmbeddedNavigator.Name = "";
            this.gridControl_PumpGradientList.Location = new System.Drawing.Point(32, 96);
            this.gridControl_PumpGradientList.MainView = this.gridView_PumpGradientList;
            this.gridControl_PumpGradientList.Name = "gridControl_PumpGradientList";
            this.gridControl_PumpGradientList.Size = new System.Drawing.Size(760, 240);
            this.gridControl_PumpGradientList.TabIndex = 2;
            this.gridControl_PumpGradientList.Text = "gridControl1";
            // 
            // gridView_PumpGradientList
            // 
            this.gridView_PumpGradientList.GridControl = this.gridControl_PumpGradientList;
            this.gridView_PumpGradientList.Name = "gridView_PumpGradientList";
            // 
            // simpleButton_OK
            // 
            this.simpleButton_OK.Location = new System.Drawing.Point(384, 416);
            this.simpleButton_OK.Name = "simpleButton_OK";
            this.simpleButton_OK.Size = new System.Drawing.Size(144, 32);
            this.simpleButton_OK.TabIndex = 17;
            this.simpleButton_OK.Text = "OK";
            this.simpleButton_OK.Click += new System.EventHandler(this.simpleButton_OK_Click);
            // 
            // simpleButton_Remove_PumpGradient
            // 
            this.simpleButton_Remove_PumpGradient.Location = new System.Drawing.Point(424, 352);
            this.simpleButton_Remove_PumpGradient.Name = "simpleButton_Remove_PumpGradient";
            this.simpleButton_Remove_PumpGradient.Size = new System.Drawing.Size(256, 32);
            this.simpleButton_Remove_PumpGradient.TabIndex = 16;
            this.simpleButton_Remove_PumpGradient.Text = "Remove Pump Gradient";
            this.simpleButton_Remove_PumpGradient.Click += new System.EventHandler(this.simpleButton_Remove_PumpGradient_Click);
            // 
            // simpleButton_Add_PumpGradient
            // 
            this.simpleButton_Add_PumpGradient.Location = new System.Drawing.Point(144, 352);
            this.simpleButton_Add_PumpGradient.Name = "simpleButton_Add_PumpGradient";
            this.simpleButton_Add_PumpGradient.Size = new System.Drawing.Size(256, 32);
            this.simpleButton_Add_PumpGradient.TabIndex = 15;
            this.simpleButton_Add_PumpGradient.Text = "Add Pump Gradient";
            this.simpleButton_Add_PumpGradient.Click += new System.EventHandler(this.simpleButton_Add_PumpGradient_Click);
            // 
            // PumpGradientList_Form
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(840, 462);
            this.Controls.Add(this.simpleButton_OK);
            this.Controls.Add(this.simpleButton_Remove_PumpGradient);
            this.Controls.Add(this.simpleButton_Add_PumpGradient);
            this.Controls.Add(this.gridControl_PumpGradientList);
            this.Name = "PumpGradientList_Form";
            this.Text = "PumpGradientList_Form";
            this.Load += new System.EventHandler(this.PumpGradientList_Form_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_PumpGradientList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_PumpGradientList)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

		/// <summary>
		/// The combos are built before DO_Load_gridControl_PumpGradientList attaches
		/// CustomRowCellEdit. This means that handler never hands the grid a null editor.
		/// </summary>
		private void PumpGradientList_Form_Load(object sender, System.EventArgs e)
		{
            /********************Initialize CoulmnEdits***************************/
            repositoryItemComboBox_FlowRate = new RepositoryItemComboBox();
            // Only Valrovel_Prep gets preset totals, 10 through 10^7 stored as doubles. For other
            // device types the flow-rate combo has no preset entries.
            if (used_Device.expectedDeviceType == Device.enum_DeviceType.Valrovel_Prep)
            {
                // Math.Pow returns doubles, so the presets are 10, 100 … 10000000 as double
                // values.
                for (int i = 1; i <= 7; i++) repositoryItemComboBox_FlowRate.Items.Add(Math.Pow(10, i));
            }
            repositoryItemComboBox_FlowRate.AutoHeight = false;
            repositoryItemComboBox_FlowRate.Name = "repositoryItemComboBox_FlowRate";
            repositoryItemComboBox_Ratio = new RepositoryItemComboBox();
            // Integer presets 10 through 100 in steps of ten, matching the 0 to 100 range the
            // validator allows for ratios.
            for (int i = 1; i <= 10; i++) repositoryItemComboBox_Ratio.Items.Add(i * 10);
            repositoryItemComboBox_Ratio.AutoHeight = false;
            repositoryItemComboBox_Ratio.Name = "repositoryItemComboBox_Ratio";
            /********************Initialize CoulmnEdits***************************/

            gridView_PumpGradientList = (GridView)gridControl_PumpGradientList.MainView;
            DO_Load_gridControl_PumpGradientList();
		}

        /// <summary>
        /// Configures the view once per load: fixed row order, single selection, no grouping panel,
        /// and a chosen set of columns in a fixed order with translated captions.
        /// </summary>
        private void DO_Load_gridControl_PumpGradientList()
        {
            // With sorting off, rows stay in list order, which keeps the 1-based index column
            // meaningful.
            gridView_PumpGradientList.OptionsCustomization.AllowSort = false;
            gridView_PumpGradientList.OptionsSelection.MultiSelect = false;
            gridView_PumpGradientList.GroupPanelText = "";
            gridView_PumpGradientList.OptionsView.ColumnAutoWidth = false;
            gridView_PumpGradientList.OptionsView.ShowGroupPanel = false;

            gridView_PumpGradientList.DetailHeight = 100;

            /*****************************Initialize Columns***********************************/
            for (int i = 0; i < gridView_PumpGradientList.Columns.Count; i++)
            {
                // Every column built from the data source starts hidden. A property added to the
                // list later stays invisible unless it is given a VisibleIndex below.
                gridView_PumpGradientList.Columns[i].VisibleIndex = -1; //Don't display any column first
            }

            gridView_PumpGradientList.Columns["IndexInList_1_Based"].VisibleIndex = 0; gridView_PumpGradientList.Columns["IndexInList_1_Based"].Width = 30; gridView_PumpGradientList.Columns["IndexInList_1_Based"].Caption = mainForm.phraseList["#"];
            gridView_PumpGradientList.Columns["Time"].VisibleIndex = 1; gridView_PumpGradientList.Columns["Time"].Width = 100; gridView_PumpGradientList.Columns["Time"].Caption = mainForm.phraseList["Time"];
            gridView_PumpGradientList.Columns["FlowRate_Total"].VisibleIndex = 2; gridView_PumpGradientList.Columns["FlowRate_Total"].Width = 100; gridView_PumpGradientList.Columns["FlowRate_Total"].Caption = mainForm.phraseList["FlowRate_Total"];
            // byRatio_flowRate selects one of two column sets at positions 3 onward. Ratio columns
            // FlowRate_Ratio_n are used in one case and absolute FlowRate_n columns in the other,
            // so only one set is ever visible.
            if (pumpGradientList.byRatio_flowRate)
            {
                gridView_PumpGradientList.Columns["FlowRate_Ratio_1"].VisibleIndex = 3; gridView_PumpGradientList.Columns["FlowRate_Ratio_1"].Width = 100; gridView_PumpGradientList.Columns["FlowRate_Ratio_1"].Caption = mainForm.phraseList["FlowRate_Ratio_1"];
                gridView_PumpGradientList.Columns["FlowRate_Ratio_2"].VisibleIndex = 4; gridView_PumpGradientList.Columns["FlowRate_Ratio_2"].Width = 100; gridView_PumpGradientList.Columns["FlowRate_Ratio_2"].Caption = mainForm.phraseList["FlowRate_Ratio_2"];
                gridView_PumpGradientList.Columns["FlowRate_Ratio_3"].VisibleIndex = 5; gridView_PumpGradientList.Columns["FlowRate_Ratio_3"].Width = 100; gridView_PumpGradientList.Columns["FlowRate_Ratio_3"].Caption = mainForm.phraseList["FlowRate_Ratio_3"];
                gridView_PumpGradientList.Columns["FlowRate_Ratio_4"].VisibleIndex = 6; gridView_PumpGradientList.Columns["FlowRate_Ratio_4"].Width = 100; gridView_PumpGradientList.Columns["FlowRate_Ratio_4"].Caption = mainForm.phraseList["FlowRate_Ratio_4"];
                // Channels 5 to 8 appear only on a Valrovel_Prep of SubType_1_8. Every other
                // device shows four channels.
                if (used_Device.expectedDeviceType == Device.enum_DeviceType.Valrovel_Prep && (Valrovel_Prep.enum_SubType)used_Device.subType == Valrovel_Prep.enum_SubType.SubType_1_8)
                {
                    gridView_PumpGradientList.Columns["FlowRate_Ratio_5"].VisibleIndex = 7; gridView_PumpGradientList.Columns["FlowRate_Ratio_5"].Width = 100; gridView_PumpGradientList.Columns["FlowRate_Ratio_5"].Caption = mainForm.phraseList["FlowRate_Ratio_5"];
                    gridView_PumpGradientList.Columns["FlowRate_Ratio_6"].VisibleIndex = 8; gridView_PumpGradientList.Columns["FlowRate_Ratio_6"].Width = 100; gridView_PumpGradientList.Columns["FlowRate_Ratio_6"].Caption = mainForm.phraseList["FlowRate_Ratio_6"];
                    gridView_PumpGradientList.Columns["FlowRate_Ratio_7"].VisibleIndex = 9; gridView_PumpGradientList.Columns["FlowRate_Ratio_7"].Width = 100; gridView_PumpGradientList.Columns["FlowRate_Ratio_7"].Caption = mainForm.phraseList["FlowRate_Ratio_7"];
                    gridView_PumpGradientList.Columns["FlowRate_Ratio_8"].VisibleIndex = 10; gridView_PumpGradientList.Columns["FlowRate_Ratio_8"].Width = 100; gridView_PumpGradientList.Columns["FlowRate_Ratio_8"].Caption = mainForm.phraseList["FlowRate_Ratio_8"];
                }
            }
            else
            {
                // Same layout as the ratio branch, using the absolute flow-rate fields instead.
                gridView_PumpGradientList.Columns["FlowRate_1"].VisibleIndex = 3; gridView_PumpGradientList.Columns["FlowRate_1"].Width = 100; gridView_PumpGradientList.Columns["FlowRate_1"].Caption = mainForm.phraseList["FlowRate_1"];
                gridView_PumpGradientList.Columns["FlowRate_2"].VisibleIndex = 4; gridView_PumpGradientList.Columns["FlowRate_2"].Width = 100; gridView_PumpGradientList.Columns["FlowRate_2"].Caption = mainForm.phraseList["FlowRate_2"];
                gridView_PumpGradientList.Columns["FlowRate_3"].VisibleIndex = 5; gridView_PumpGradientList.Columns["FlowRate_3"].Width = 100; gridView_PumpGradientList.Columns["FlowRate_3"].Caption = mainForm.phraseList["FlowRate_3"];
                gridView_PumpGradientList.Columns["FlowRate_4"].VisibleIndex = 6; gridView_PumpGradientList.Columns["FlowRate_4"].Width = 100; gridView_PumpGradientList.Columns["FlowRate_4"].Caption = mainForm.phraseList["FlowRate_4"];
                if (used_Device.expectedDeviceType == Device.enum_DeviceType.Valrovel_Prep && (Valrovel_Prep.enum_SubType)used_Device.subType == Valrovel_Prep.enum_SubType.SubType_1_8)
                {
                    gridView_PumpGradientList.Columns["FlowRate_5"].VisibleIndex = 7; gridView_PumpGradientList.Columns["FlowRate_5"].Width = 100; gridView_PumpGradientList.Columns["FlowRate_5"].Caption = mainForm.phraseList["FlowRate_5"];
                    gridView_PumpGradientList.Columns["FlowRate_6"].VisibleIndex = 8; gridView_PumpGradientList.Columns["FlowRate_6"].Width = 100; gridView_PumpGradientList.Columns["FlowRate_6"].Caption = mainForm.phraseList["FlowRate_6"];
                    gridView_PumpGradientList.Columns["FlowRate_7"].VisibleIndex = 9; gridView_PumpGradientList.Columns["FlowRate_7"].Width = 100; gridView_PumpGradientList.Columns["FlowRate_7"].Caption = mainForm.phraseList["FlowRate_7"];
                    gridView_PumpGradientList.Columns["FlowRate_8"].VisibleIndex = 10; gridView_PumpGradientList.Columns["FlowRate_8"].Width = 100; gridView_PumpGradientList.Columns["FlowRate_8"].Caption = mainForm.phraseList["FlowRate_8"];
                }
            }

            gridView_PumpGradientList.Columns["IndexInList_1_Based"].Width = 30;
            /*****************************Initialize Columns***********************************/

            gridView_PumpGradientList.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(On_CustomRowCellEdit_gridView_PumpGradientList);
            gridView_PumpGradientList.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(On_ValidatingEditor_gridView_PumpGradientList);
        }

        /// <summary>
        /// Picks the editor for each cell from its field name. The total column always gets the
        /// flow-rate combo. Ratio fields get the percentage combo and absolute fields get the
        /// flow-rate combo, following the same byRatio_flowRate switch that chose the visible
        /// columns.
        /// </summary>
        private void On_CustomRowCellEdit_gridView_PumpGradientList(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.Column.FieldName == "FlowRate_Total") e.RepositoryItem= repositoryItemComboBox_FlowRate;
            if (pumpGradientList.byRatio_flowRate)
            {
                // All eight ratio names are listed even when only four columns are visible. Hidden
                // columns never request an editor, so the extra names have no effect.
                if (e.Column.FieldName == "FlowRate_Ratio_1" ||
                        e.Column.FieldName == "FlowRate_Ratio_2" ||
                        e.Column.FieldName == "FlowRate_Ratio_3" ||
                        e.Column.FieldName == "FlowRate_Ratio_4" ||
                        e.Column.FieldName == "FlowRate_Ratio_5" ||
                        e.Column.FieldName == "FlowRate_Ratio_6" ||
                        e.Column.FieldName == "FlowRate_Ratio_7" ||
                        e.Column.FieldName == "FlowRate_Ratio_8"
                        )
                {
                    e.RepositoryItem = repositoryItemComboBox_Ratio;
                }
            }
            else
            {
                if (e.Column.FieldName == "FlowRate_1" ||
                        e.Column.FieldName == "FlowRate_2" ||
                        e.Column.FieldName == "FlowRate_3" ||
                        e.Column.FieldName == "FlowRate_4" ||
                        e.Column.FieldName == "FlowRate_5" ||
                        e.Column.FieldName == "FlowRate_6" ||
                        e.Column.FieldName == "FlowRate_7" ||
                        e.Column.FieldName == "FlowRate_8"
                        )
                {
                    e.RepositoryItem = repositoryItemComboBox_FlowRate;
                }
            }
        }

        /// <summary>
        /// Runs when a cell editor commits a value. It sets e.Valid to false, with a localized
        /// e.ErrorText for range failures, so the grid keeps the editor open.
        /// </summary>
        private void On_ValidatingEditor_gridView_PumpGradientList(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            GridView View = (GridView)sender;
            // Negative handles, which the grid uses for non-data rows, and handles past the list's
            // end are left unchecked.
            if (View.FocusedRowHandle < 0 || View.FocusedRowHandle >= pumpGradientList.Count) return;

            // The value must be numeric. A null converts to 0, and non-numeric text marks the
            // cell invalid.
            float value;
            try
            {
                // Text is parsed with the current culture, so the decimal separator follows the
                // machine's settings. For example, "12.5" becomes 12.5f on a machine that uses a
                // point.
                value = (float)Convert.ToDouble(e.Value);
            }
            catch (FormatException)
            {
                e.Valid = false;
                return;
            }

            // Columns not named in any branch, such as Time, only need to pass the numeric test
            // above.
            if (View.FocusedColumn.FieldName == "FlowRate_Total")
            {
                // Negative totals are rejected. The bound is inclusive, so a value exactly equal
                // to the limit is accepted.
                if (value < 0 || value > Math.Pow(7, 10))
                {
                    e.ErrorText = mainForm.phraseList["The specified FlowRate is not supported, use available one instead"];
                    e.Valid = false;
                    return;
                }
            }
            else
            {
                if (pumpGradientList.byRatio_flowRate)
                {
                    if (View.FocusedColumn.FieldName == "FlowRate_Ratio_1" ||
                            View.FocusedColumn.FieldName == "FlowRate_Ratio_2" ||
                            View.FocusedColumn.FieldName == "FlowRate_Ratio_3" ||
                            View.FocusedColumn.FieldName == "FlowRate_Ratio_4" ||
                            View.FocusedColumn.FieldName == "FlowRate_Ratio_5" ||
                            View.FocusedColumn.FieldName == "FlowRate_Ratio_6" ||
                            View.FocusedColumn.FieldName == "FlowRate_Ratio_7" ||
                            View.FocusedColumn.FieldName == "FlowRate_Ratio_8"
                            )
                    {
                        // Each ratio cell is checked on its own, from 0 to 100 inclusive: 100
                        // passes and 100.5 fails. The whole list is checked again only when OK is
                        // pressed.
                        if (value < 0 || value > 100)
                        {
                            e.ErrorText = mainForm.phraseList["The specified FlowRate_Ratio is not supported, use available one instead"];
                            e.Valid = false;
                            return;
                        }
                    }
                }
                else
                {
                    if (View.FocusedColumn.FieldName == "FlowRate_1" ||
                            View.FocusedColumn.FieldName == "FlowRate_2" ||
                            View.FocusedColumn.FieldName == "FlowRate_3" ||
                            View.FocusedColumn.FieldName == "FlowRate_4" ||
                            View.FocusedColumn.FieldName == "FlowRate_5" ||
                            View.FocusedColumn.FieldName == "FlowRate_6" ||
                            View.FocusedColumn.FieldName == "FlowRate_7" ||
                            View.FocusedColumn.FieldName == "FlowRate_8"
                            )
                    {
                        // Same inclusive range as the total column. The missing return has no
                        // effect because nothing follows in the method.
                        if (value < 0 || value > Math.Pow(7, 10))
                        {
                            e.ErrorText = mainForm.phraseList["The specified FlowRate is not supported, use available one instead"];
                            e.Valid = false;
                        }
                    }
                }
            }
        }

        private void simpleButton_Add_PumpGradient_Click(object sender, System.EventArgs e)
        {
        }

        private void simpleButton_Remove_PumpGradient_Click(object sender, System.EventArgs e)
        {

        }

		/// <summary>
		/// When the check fails, the message is shown and the form stays open with all edits kept.
		/// When it passes, the edited rows are copied into the device's list before DialogResult is
		/// set. Setting DialogResult closes the form when it was opened with ShowDialog.
		/// </summary>
		private void simpleButton_OK_Click(object sender, System.EventArgs e)
		{
            // The device is passed in so the check can depend on the device it belongs to.
            if (!pumpGradientList.IsAllFlowRateReasonable(used_Device))
            {
                MessageBox.Show(mainForm.phraseList["Not All FlowRate Reasonable"]);
                return;
            }
            used_Device.pumpGradientList.CopyFrom(pumpGradientList);
			this.DialogResult = DialogResult.OK;
		}
	}
}
