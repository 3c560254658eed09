/*
 * Shows a list of local instrument devices in a grid dialog; each row is a Used_Device from the
 * Used_DeviceList passed to the constructor. The constructor binds that list to the grid. The Load
 * handler then builds the combo-box editors, lays out six read-only columns, hooks the grid events
 * and puts in translated captions from mainForm.phraseList. CustomRowCellEdit picks an editor for
 * each column. The editor change handlers call ValidateEditor, so ValidatingEditor checks each
 * typed or chosen value and writes it into the focused device at once. Clicking the AdvanceSetting
 * cell opens AD_DA_AdvanceSettingForm for some device types, and OK closes the dialog with
 * DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System.Runtime.Remoting;

namespace ChromManager
{
    /// <summary>
    /// ControlBox is turned off in InitializeComponent, so the title bar has no close box and the
    /// OK button is how the user leaves the dialog. The Add Device and Remove Device buttons start
    /// hidden.
    /// </summary>
    public class Configure_LocalInstrumentDevices : System.Windows.Forms.Form
    {

        /// <summary>
        /// The four combo-box repository items are created in the Load handler, not in
        /// InitializeComponent, so they are null until the form has loaded. CustomRowCellEdit hands
        /// them out as cell editors, and On_ValidatingEditor checks entered values against their
        /// Items.
        /// </summary>
        public RepositoryItemComboBox repositoryItemComboBox_DeviceType;
        /// <summary>
        /// Only this combo gets items in the Load handler, filled from the names of
        /// Device.enum_PCPortType.
        /// </summary>
        public RepositoryItemComboBox repositoryItemComboBox_PCPortType;
        public RepositoryItemComboBox repositoryItemComboBox_PCInterfacePos;
        public RepositoryItemComboBox repositoryItemComboBox_DisplayMode;

        System.Windows.Forms.GroupBox groupBox_DeviceList;
        DevExpress.XtraGrid.GridControl gridControl_DeviceList;
        DevExpress.XtraEditors.SimpleButton simpleButton_Remove_Device;
        DevExpress.XtraEditors.SimpleButton simpleButton_Add_Device;
        /// <summary>
        /// This is the grid's MainView. The Load handler assigns the same object to
        /// gridView_DeviceList, so after Load both fields refer to one view.
        /// </summary>
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView_DeviceList;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Ok;
        private System.Windows.Forms.Label label_CloseAndRestartTheSoftwareToUpdateAvailableDevices;
        /// <summary>
        /// This list is the grid's data source. The Add and Remove handlers change it, and the
        /// advanced-settings window is given its entries.
        /// </summary>
        public Used_DeviceList used_DeviceList = null;
        /// <summary>
        /// Supplies the phraseList translations and UsedFont used throughout. It must not be null
        /// by the time the form loads, because the Load handler reads it without a check.
        /// </summary>
        public MainForm mainForm = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// InitializeComponent has to run first, because it creates gridControl_DeviceList, whose
        /// DataSource is set next. Column setup waits until Load, once the grid has a handle.
        /// </summary>
        public Configure_LocalInstrumentDevices(Used_DeviceList used_DeviceList, MainForm mainForm)
        {
            InitializeComponent();
            this.used_DeviceList = used_DeviceList;
            this.gridControl_DeviceList.DataSource = used_DeviceList;
            this.mainForm = mainForm;
        }

        /// <summary>
        /// Disposes the designer container when disposing explicitly, then lets the base form
        /// release its own controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The texts set here are English defaults. The Load handler replaces most of them with
        /// entries from mainForm.phraseList and applies mainForm.UsedFont.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox_DeviceList = new System.Windows.Forms.GroupBox();
            this.label_CloseAndRestartTheSoftwareToUpdateAvailableDevices = new System.Windows.Forms.Label();
            this.gridControl_DeviceList = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.simpleButton_Remove_Device = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Add_Device = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Ok = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox_DeviceList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_DeviceList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox_DeviceList
            // 
            this.groupBox_DeviceList.Controls.Add(this.label_CloseAndRestartTheSoftwareToUpdateAvailableDevices);
            this.groupBox_DeviceList.Controls.Add(this.gridControl_DeviceList);
            this.groupBox_DeviceList.Location = new System.Drawing.Point(7, 13);
            this.groupBox_DeviceList.Name = "groupBox_DeviceList";
            this.groupBox_DeviceList.Size = new System.Drawing.Size(857, 227);
            this.groupBox_DeviceList.TabIndex = 9;
            this.groupBox_DeviceList.TabStop = false;
            this.groupBox_DeviceList.Text = "Device List";
            // 
            // label_CloseAndRestartTheSoftwareToUpdateAvailableDevices
            // 
            this.label_CloseAndRestartTheSoftwareToUpdateAvailableDevices.Location = new System.Drawing.Point(16, 184);
            this.label_CloseAndRestartTheSoftwareToUpdateAvailableDevices.Name = "label_CloseAndRestartTheSoftwareToUpdateAvailableDevices";
            this.label_CloseAndRestartTheSoftwareToUpdateAvailableDevices.Size = new System.Drawing.Size(760, 23);
            this.label_CloseAndRestartTheSoftwareToUpdateAvailableDevices.TabIndex = 3;
            this.label_CloseAndRestartTheSoftwareToUpdateAvailableDevices.Text = "Close and Restart The Software to Update Available Devices";
            // 
            // gridControl_DeviceList
            // 
            this.gridControl_DeviceList.EmbeddedNavigator.Name = "";
            this.gridControl_DeviceList.Location = new System.Drawing.Point(13, 20);
            this.gridControl_DeviceList.MainView = this.gridView1;
            this.gridControl_DeviceList.Name = "gridControl_DeviceList";
            this.gridControl_DeviceList.Size = new System.Drawing.Size(819, 124);
            this.gridControl_DeviceList.TabIndex = 2;
            this.gridControl_DeviceList.Text = "Device List";
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl_DeviceList;
            this.gridView1.Name = "gridView1";
            // 
            // simpleButton_Remove_Device
            // 
            this.simpleButton_Remove_Device.Location = new System.Drawing.Point(160, 272);
            this.simpleButton_Remove_Device.Name = "simpleButton_Remove_Device";
            this.simpleButton_Remove_Device.Size = new System.Drawing.Size(140, 24);
            this.simpleButton_Remove_Device.TabIndex = 1;
            this.simpleButton_Remove_Device.Text = "Remove Device";
            this.simpleButton_Remove_Device.Visible = false;
            this.simpleButton_Remove_Device.Click += new System.EventHandler(this.simpleButton_Remove_usedDetector_Click);
            // 
            // simpleButton_Add_Device
            // 
            this.simpleButton_Add_Device.Location = new System.Drawing.Point(8, 272);
            this.simpleButton_Add_Device.Name = "simpleButton_Add_Device";
            this.simpleButton_Add_Device.Size = new System.Drawing.Size(133, 24);
            this.simpleButton_Add_Device.TabIndex = 0;
            this.simpleButton_Add_Device.Text = "Add Device";
            this.simpleButton_Add_Device.Visible = false;
            this.simpleButton_Add_Device.Click += new System.EventHandler(this.simpleButton_Add_usedDetector_Click);
            // 
            // simpleButton_Ok
            // 
            this.simpleButton_Ok.Location = new System.Drawing.Point(304, 264);
            this.simpleButton_Ok.Name = "simpleButton_Ok";
            this.simpleButton_Ok.Size = new System.Drawing.Size(100, 32);
            this.simpleButton_Ok.TabIndex = 10;
            this.simpleButton_Ok.Text = "OK";
            this.simpleButton_Ok.Click += new System.EventHandler(this.simpleButton_Ok_Click);
            // 
            // Configure_LocalInstrumentDevices
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(804, 326);
            this.ControlBox = false;
            this.Controls.Add(this.simpleButton_Ok);
            this.Controls.Add(this.groupBox_DeviceList);
            this.Controls.Add(this.simpleButton_Add_Device);
            this.Controls.Add(this.simpleButton_Remove_Device);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Configure_LocalInstrumentDevices";
            this.Text = "Configure_LocalInstrumentDevices";
            this.Load += new System.EventHandler(this.Configure_LocalInstrumentDevices_Load);
            this.groupBox_DeviceList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_DeviceList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);

        }

        

        /// <summary>
        /// Setting DialogResult on a form shown with ShowDialog closes it and returns OK to the
        /// caller.
        /// </summary>
        private void simpleButton_Ok_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Runs once when the form first loads. It creates the editors before configuring the grid,
        /// because DO_Load hooks events whose handlers use them.
        /// </summary>
        private void Configure_LocalInstrumentDevices_Load(object sender, System.EventArgs e)
        {

            this.repositoryItemComboBox_DeviceType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemComboBox_DeviceType.AutoHeight = false;
            this.repositoryItemComboBox_DeviceType.Name = "repositoryItemComboBox_DeviceType";

            this.repositoryItemComboBox_PCPortType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            // Each combo item is an enum member name as a string, so port values are stored and
            // compared as text, for example "USB".
            this.repositoryItemComboBox_PCPortType.Items.AddRange(System.Enum.GetNames(typeof(Device.enum_PCPortType)));
            this.repositoryItemComboBox_PCPortType.AutoHeight = false;
            this.repositoryItemComboBox_PCPortType.Name = "repositoryItemComboBox_PCPortType";

            this.repositoryItemComboBox_PCInterfacePos = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemComboBox_PCInterfacePos.AutoHeight = false;
            this.repositoryItemComboBox_PCInterfacePos.Name = "repositoryItemComboBox_PCInterfacePos";

            this.repositoryItemComboBox_DisplayMode = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemComboBox_DisplayMode.AutoHeight = false;
            this.repositoryItemComboBox_DisplayMode.Name = "repositoryItemComboBox_DisplayMode";

            // The view created in InitializeComponent is picked up here, so later code can reach
            // its columns by field name.
            this.gridView_DeviceList = (DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl_DeviceList.MainView;
            this.gridControl_DeviceList.CreateControl();    // force it to have a handle
            // DO_Load looks up columns such as "IndexInList_1_Based" by field name. It relies on
            // the columns generated from the bound list's properties, which is why the handle is
            // forced first.
            this.DO_Load_gridControl_DeviceList();

            // Each phraseList key is the English phrase, and the value is the text shown in the
            // current language.
            this.Text = mainForm.phraseList["Configure Local Instrument Devices"];
            this.groupBox_DeviceList.Text = mainForm.phraseList["Device List"];
            this.groupBox_DeviceList.Font = mainForm.UsedFont;
            this.simpleButton_Add_Device.Text = mainForm.phraseList["Add Device"];
            this.simpleButton_Add_Device.Font = mainForm.UsedFont;
            this.simpleButton_Remove_Device.Text = mainForm.phraseList["Remove Device"];
            this.simpleButton_Remove_Device.Font = mainForm.UsedFont;

            this.label_CloseAndRestartTheSoftwareToUpdateAvailableDevices.Text = mainForm.phraseList["Close and Restart The Software to Update Available Devices changed"];
            this.label_CloseAndRestartTheSoftwareToUpdateAvailableDevices.Font = mainForm.UsedFont;

        }

        /// <summary>
        /// Sets up the grid view once: no user sorting, single selection and no group panel. Every
        /// column is hidden first, then six chosen columns are shown in a fixed order and made
        /// read-only, and the view events that drive editing and the Edit link are hooked.
        /// </summary>
        private void DO_Load_gridControl_DeviceList()
        {
            
            this.gridView_DeviceList.OptionsCustomization.AllowSort = false;
            this.gridView_DeviceList.OptionsSelection.MultiSelect = false;
            this.gridView_DeviceList.GroupPanelText = "";
            this.gridView_DeviceList.OptionsView.ColumnAutoWidth = true;
            this.gridView_DeviceList.OptionsView.ShowGroupPanel = false;
            this.gridView_DeviceList.OptionsView.ShowGroupPanel = false;
            this.gridView_DeviceList.DetailHeight = 100;

            // A VisibleIndex of -1 hides a column. Any bound property not re-shown below,
            // AdvanceSetting included, stays hidden.
            for (int i = 0; i < this.gridView_DeviceList.Columns.Count; ++i)
            {
                this.gridView_DeviceList.Columns[i].VisibleIndex = -1;
            }

            // Visible order, left to right: index, position, device type, port type, sub type,
            // display mode.
            this.gridView_DeviceList.Columns["IndexInList_1_Based"].VisibleIndex = 0;
            this.gridView_DeviceList.Columns["IndexInList_1_Based"].Width = 30;
            this.gridView_DeviceList.Columns["IndexInList_1_Based"].Caption = mainForm.phraseList["#"];
            this.gridView_DeviceList.Columns["IndexInList_1_Based"].Options |= ColumnOptions.ReadOnly;


            this.gridView_DeviceList.Columns["PCInterfacePos"].VisibleIndex = 1;
            this.gridView_DeviceList.Columns["PCInterfacePos"].Width = 120;
            this.gridView_DeviceList.Columns["PCInterfacePos"].Caption = mainForm.phraseList["Position"];
            this.gridView_DeviceList.Columns["PCInterfacePos"].Options |= ColumnOptions.ReadOnly;
            

            this.gridView_DeviceList.Columns["ExpectedDeviceType"].VisibleIndex = 2;
            this.gridView_DeviceList.Columns["ExpectedDeviceType"].Width = 120;
            this.gridView_DeviceList.Columns["ExpectedDeviceType"].Caption = mainForm.phraseList["Device Type"];
            this.gridView_DeviceList.Columns["ExpectedDeviceType"].Options |= ColumnOptions.ReadOnly;

            this.gridView_DeviceList.Columns["PCPortType"].VisibleIndex = 3;
            this.gridView_DeviceList.Columns["PCPortType"].Width = 120;
            this.gridView_DeviceList.Columns["PCPortType"].Caption = mainForm.phraseList["Port Type"];
            this.gridView_DeviceList.Columns["PCPortType"].Options |= ColumnOptions.ReadOnly;

            this.gridView_DeviceList.Columns["SubType"].VisibleIndex = 4;
            this.gridView_DeviceList.Columns["SubType"].Width = 180;
            this.gridView_DeviceList.Columns["SubType"].Caption = mainForm.phraseList["Device SubType"];
            this.gridView_DeviceList.Columns["SubType"].Options |= ColumnOptions.ReadOnly;

            this.gridView_DeviceList.Columns["DisplayMode"].VisibleIndex = 5;
            this.gridView_DeviceList.Columns["DisplayMode"].Caption = mainForm.phraseList["Display Mode"]; 
            this.gridView_DeviceList.Columns["DisplayMode"].Options |= ColumnOptions.ReadOnly;

            // These handlers are added here and never removed. Load fires once per form, so each
            // handler is hooked only once.
            this.gridView_DeviceList.CustomRowCellEdit += On_CustomRowCellEdit_gridView_DeviceList;
            this.gridView_DeviceList.ValidatingEditor += On_ValidatingEditor_gridView_DeviceList;
            this.gridView_DeviceList.CustomDrawCell += gridView_DeviceList_CustomDrawCell;
            this.gridView_DeviceList.MouseDown += gridView_DeviceList_MouseDown;
            this.gridView_DeviceList.ShownEditor += gridView_DeviceList_ShownEditor;
            this.gridView_DeviceList.ShowingEditor += gridView_DeviceList_ShowingEditor;



            // ColumnAutoWidth is on, so these last widths act roughly as proportions of the grid's
            // width rather than exact pixels. They total 250, so the index column takes about
            // 20/250 of the width and the position column about 30/250.
            gridView_DeviceList.Columns["IndexInList_1_Based"].Width = 20;
            gridView_DeviceList.Columns["ExpectedDeviceType"].Width = 50;
            gridView_DeviceList.Columns["PCPortType"].Width = 50;
            gridView_DeviceList.Columns["PCInterfacePos"].Width = 30;
            gridView_DeviceList.Columns["SubType"].Width = 50;
            gridView_DeviceList.Columns["DisplayMode"].Width = 50;
        
        }

        /// <summary>
        /// Chooses the in-place editor for each cell by column field name. Columns not listed keep
        /// the grid's default editor.
        /// </summary>
        private void On_CustomRowCellEdit_gridView_DeviceList(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView grid = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
            // The device is taken from the focused row rather than from e.RowHandle.
            Used_Device usedDevice = (Used_Device)grid.GetRow(grid.FocusedRowHandle);
            
            
            if (e.Column.FieldName == "ExpectedDeviceType")
            {

                e.RepositoryItem = this.repositoryItemComboBox_DeviceType;
                return;
            }
            else if (e.Column.FieldName == "SubType")
            {
                // The sub-type list comes from the focused row's device, so different devices can
                // offer different choices.
                RepositoryItemComboBox repositoryItemComboBox_SubType = usedDevice.Get_repositoryItemComboBox_SubType();
                e.RepositoryItem = repositoryItemComboBox_SubType;
                return;
            }
            else if (e.Column.FieldName == "PCPortType")
            {
                // A negative handle, or one past the end of the list, does not point to a device.
                // In that case no editor is assigned and the default one stays.
                if(grid.FocusedRowHandle<0 || grid.FocusedRowHandle >= used_DeviceList.Count)
                {
                    return;
                }
                repositoryItemComboBox_PCPortType.Items.Clear();
                e.RepositoryItem = this.repositoryItemComboBox_PCPortType;
                return;
            }
            else if (e.Column.FieldName == "DisplayMode")
            {
                e.RepositoryItem = this.repositoryItemComboBox_DisplayMode;
                return;
            }
            else if (e.Column.FieldName == "PCInterfacePos")
            {
                e.RepositoryItem = this.repositoryItemComboBox_PCInterfacePos;
                return;
            }
            else if (e.Column.FieldName == "AdvanceSetting")
            {
                // A null RepositoryItem leaves this column on its default editor. Editing of the
                // column is stopped in ShowingEditor.
                e.RepositoryItem = null;
                return;
            }
        }

        /// <summary>
        /// Runs whenever the grid validates the active editor. The change handlers below call
        /// ValidateEditor on every keystroke, edit-value change and combo selection, so values
        /// reach the device while the user is still typing. If a value is not in the matching
        /// combo's Items, the handler sets an error text and marks it invalid.
        /// </summary>
        private void On_ValidatingEditor_gridView_DeviceList(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView grid = (DevExpress.XtraGrid.Views.Grid.GridView)sender;

            // Row handles outside 0..Count-1 do not refer to a device in the list, so nothing is
            // checked or written.
            if (grid.FocusedRowHandle < 0 || grid.FocusedRowHandle >= used_DeviceList.Count)
            {
                return;
            }

            Used_Device usedDevice = (Used_Device)grid.GetRow(grid.FocusedRowHandle);
            // Choosing a device type also sets its port type. MP9401, PDaq55 and MP411 get USB;
            // Valrovel_Prep and MP640 get RS232; AC6610P gets PCI. A name matching none of these
            // leaves both fields unchanged.
            if (grid.FocusedColumn.FieldName == "ExpectedDeviceType")
            {                
                // Even when the value is marked invalid, the code below still runs for it.
                if (!this.repositoryItemComboBox_DeviceType.Items.Contains(e.Value))
                {
                    e.ErrorText = mainForm.phraseList["The specified Device type is not supported, use available one instead"];
                    e.Valid = false;
                }

                // Each branch compares this text with the OEM display name returned by
                // Device.Get_OEM_DeviceName, not with the enum member name.
                String ExpectedDeviceType = System.Convert.ToString(e.Value);

                if (ExpectedDeviceType == Device.Get_OEM_DeviceName(Device.enum_DeviceType.MP9401))
                {
                    usedDevice.ExpectedDeviceType = Device.Get_OEM_DeviceName(Device.enum_DeviceType.MP9401);
                    usedDevice.PCPortType = Device.enum_PCPortType.USB.ToString();
                }
                else if(ExpectedDeviceType == Device.Get_OEM_DeviceName(Device.enum_DeviceType.Valrovel_Prep))
                {
                    usedDevice.ExpectedDeviceType = Device.Get_OEM_DeviceName(Device.enum_DeviceType.Valrovel_Prep);
                    usedDevice.PCPortType = Device.enum_PCPortType.RS232.ToString();
                }
                else if (ExpectedDeviceType == Device.Get_OEM_DeviceName(Device.enum_DeviceType.MP640))
                {
                    usedDevice.ExpectedDeviceType = Device.Get_OEM_DeviceName(Device.enum_DeviceType.MP640);
                    usedDevice.PCPortType = Device.enum_PCPortType.RS232.ToString();
                }
                else if (ExpectedDeviceType == Device.Get_OEM_DeviceName(Device.enum_DeviceType.PDaq55))
                {
                    usedDevice.ExpectedDeviceType = Device.Get_OEM_DeviceName(Device.enum_DeviceType.PDaq55);
                    usedDevice.PCPortType = Device.enum_PCPortType.USB.ToString();
                }
                else if (ExpectedDeviceType == Device.Get_OEM_DeviceName(Device.enum_DeviceType.MP411))
                {
                    usedDevice.ExpectedDeviceType = Device.Get_OEM_DeviceName(Device.enum_DeviceType.MP411);
                    usedDevice.PCPortType = Device.enum_PCPortType.USB.ToString();
                }
                else if (ExpectedDeviceType == Device.Get_OEM_DeviceName(Device.enum_DeviceType.AC6610P))
                {
                    usedDevice.ExpectedDeviceType = Device.Get_OEM_DeviceName(Device.enum_DeviceType.AC6610P);
                    usedDevice.PCPortType = Device.enum_PCPortType.PCI.ToString();
                }

                // Runs after every device-type edit, whether or not one of the names matched.
                usedDevice.SetSubTypeData();
                return;
            }
            else if (grid.FocusedColumn.FieldName == "SubType")
            {
                RepositoryItemComboBox repositoryItemComboBox_SubType = usedDevice.Get_repositoryItemComboBox_SubType();
                if (!repositoryItemComboBox_SubType.Items.Contains(e.Value))
                {
                    e.ErrorText = mainForm.phraseList["The specified Device Sub type is not supported, use available one instead"];
                    e.Valid = false;
                }
                // The sub type is stored first, then SetSubTypeData runs for the device.
                usedDevice.SubType = System.Convert.ToString(e.Value);
                usedDevice.SetSubTypeData();
                return;
                
            }
            else if (grid.FocusedColumn.FieldName == "PCPortType")
            {
                // For the port type, the value is only checked. This branch writes nothing into
                // the device.
                if (!repositoryItemComboBox_PCPortType.Items.Contains(e.Value))
                {
                    e.ErrorText = mainForm.phraseList["The specified PC Port type is not supported, use available one instead"];
                    e.Valid = false;                    
                }
            }            
            else if (grid.FocusedColumn.FieldName == "PCInterfacePos")
            {
                if (!repositoryItemComboBox_PCInterfacePos.Items.Contains(e.Value))
                {
                    e.ErrorText = mainForm.phraseList["The specified PC Interface Position is not supported, use available one instead"];
                    e.Valid = false;
                }
                // Convert.ToInt32 turns "3" into 3 and a null value into 0. Text that is not a
                // number throws FormatException.
                usedDevice.PCInterfacePos = System.Convert.ToInt32(e.Value);
                return;
            }
            else if (grid.FocusedColumn.FieldName == "DisplayMode")
            {
                if (!repositoryItemComboBox_DisplayMode.Items.Contains(e.Value))
                {
                    e.ErrorText = mainForm.phraseList["The specified Display Mode is not supported, use available one instead"];
                    e.Valid = false;
                }
                usedDevice.DisplayMode = System.Convert.ToString(e.Value);
                return;
            }
        }


        /// <summary>
        /// Draws the AdvanceSetting cell as the translated word "Edit" in blue. The font comes from
        /// GraphicRelateds.GetFont, given the cell bounds and mainForm.UsedFont. Setting Handled to
        /// true stops the grid's own drawing of that cell; every other cell is drawn normally.
        /// </summary>
        private void gridView_DeviceList_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            if (e.Column.FieldName == "AdvanceSetting")
            {
                Font f = GraphicRelateds.GetFont(e.Graphics, e.Bounds, mainForm.phraseList["Edit"], 5, mainForm.UsedFont);
                e.Graphics.DrawString(mainForm.phraseList["Edit"], f,
                    new System.Drawing.SolidBrush(Color.Blue), e.Bounds);
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }

        }

        /// <summary>
        /// Opens the advanced-settings window when a row cell in the AdvanceSetting column is
        /// clicked. Clicks on headers, empty space or other columns return early.
        /// </summary>
        private void gridView_DeviceList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info = gridView_DeviceList.CalcHitInfo(new System.Drawing.Point(e.X, e.Y));
            if (!info.InRowCell)
            {
                return;
            }
            
            // info.RowHandle is used directly as an index into used_DeviceList. That holds only
            // while the view is unsorted and ungrouped, which DO_Load keeps by turning off user
            // sorting and hiding the group panel.
            if (info.Column.FieldName == "AdvanceSetting")
            {
                // The advanced settings window opens only for MP640, PDaq55, Valrovel_Prep and
                // devices of type None. Clicks on other device types do nothing.
                if ((used_DeviceList[info.RowHandle].expectedDeviceType == Device.enum_DeviceType.MP640) ||
                    (used_DeviceList[info.RowHandle].expectedDeviceType == Device.enum_DeviceType.PDaq55)  ||
                    used_DeviceList[info.RowHandle].expectedDeviceType == Device.enum_DeviceType.None ||
                    used_DeviceList[info.RowHandle].expectedDeviceType == Device.enum_DeviceType.Valrovel_Prep)
                {
                        // The window gets the clicked row's device and mainForm, and it opens
                        // modally with this form as owner.
                        AD_DA_AdvanceSettingForm devAdvSetiingForm = new AD_DA_AdvanceSettingForm(used_DeviceList[info.RowHandle], mainForm);
                        devAdvSetiingForm.ShowDialog(this);
                }
            }

        }

        /// <summary>
        /// Adds a device to the list as an MP9401 with sub type ch2_24bit. The new Used_Device also
        /// receives the list it belongs to. This handler runs only if the hidden Add Device button
        /// is made visible.
        /// </summary>
        private void simpleButton_Add_usedDetector_Click(object sender, System.EventArgs e)
        {

            Used_Device newdevice = new Used_Device(used_DeviceList
                , Device.enum_DeviceType.MP9401, MP9401.enum_SubType.ch2_24bit);

            used_DeviceList.Add(newdevice);

        }
        private void simpleButton_Remove_usedDetector_Click(object sender, System.EventArgs e)
        {
            // The count check comes before the selection check. So with exactly one device,
            // removal is refused even if a row is focused, and the list can never be emptied from
            // here.
            if (used_DeviceList.Count == 1)
            {
                System.Windows.Forms.MessageBox.Show(mainForm.phraseList["At least One Detector have to be used"]);
                return;
            }

            if (gridView_DeviceList.FocusedRowHandle < 0)
            {
                System.Windows.Forms.MessageBox.Show(mainForm.phraseList["No Used Device selected"]);
                return;
            }
            // The focused row's device is removed from the bound list. RefreshDataSource then
            // makes the grid re-read the list and redraw without that row.
            Used_Device usedDevice = (Used_Device)gridView_DeviceList.GetRow(gridView_DeviceList.FocusedRowHandle);
            used_DeviceList.Remove(usedDevice);
            this.gridControl_DeviceList.RefreshDataSource();
        }


        /// <summary>
        /// Each time an in-place editor appears, this attaches change handlers that force
        /// validation at once. Each handler is removed before it is added, because the grid can
        /// reuse the same editor instance and the handler would otherwise run twice. Removing a
        /// handler that was never attached does nothing.
        /// </summary>
        private void gridView_DeviceList_ShownEditor(object sender, System.EventArgs e)
        {
            DevExpress.XtraEditors.BaseEdit edit = gridView_DeviceList.ActiveEditor;
            edit.TextChanged -= gridView_DeviceList_editor_TextChanged;
            edit.EditValueChanged -= editor_EditValueChanged;
            edit.TextChanged += gridView_DeviceList_editor_TextChanged;
            edit.EditValueChanged += editor_EditValueChanged;

            // The check matches the exact runtime type name, so only plain ComboBoxEdit editors
            // also get the selection handler.
            if (edit.GetType().Name == "ComboBoxEdit")
            {
                ((DevExpress.XtraEditors.ComboBoxEdit)edit).SelectedIndexChanged -= Configure_LocalInstrumentDevices_SelectedIndexChanged;
                ((DevExpress.XtraEditors.ComboBoxEdit)edit).SelectedIndexChanged += Configure_LocalInstrumentDevices_SelectedIndexChanged;
            }
        }
        /// <summary>
        /// Cancelling here means no editor opens on an AdvanceSetting cell. A click there is
        /// handled only by the MouseDown handler, which opens the settings window.
        /// </summary>
        private void gridView_DeviceList_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.gridView_DeviceList.FocusedColumn.FieldName == "AdvanceSetting")
            {
                e.Cancel = true;
            }
        }

        private void gridView_DeviceList_editor_TextChanged(object sender, EventArgs e)
        {
            // validate the current row when the editor value changes
            gridView_DeviceList.ValidateEditor();
        }

        private void editor_EditValueChanged(object sender, System.EventArgs e)
        {
            // validate the current row when the editor value changes, for example when the user presses a spinedit's spin button
            gridView_DeviceList.ValidateEditor();
        }

        /// <summary>
        /// A new combo selection is validated at once, so On_ValidatingEditor writes it into the
        /// device without waiting for the cell to lose focus.
        /// </summary>
        private void Configure_LocalInstrumentDevices_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            gridView_DeviceList.ValidateEditor();
        }
    }
}
