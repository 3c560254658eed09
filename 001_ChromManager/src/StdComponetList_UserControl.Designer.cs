using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;

namespace ChromManager
{
    public class StdComponetList_UserControl : System.Windows.Forms.UserControl
    {
        private BarManager barManager1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private Bar bar1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Add;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Remove;
        public DevExpress.XtraGrid.GridControl gridControl_StdComponetList;
        public DevExpress.XtraGrid.Views.Grid.GridView gridView_StdComponetList;

        public System.Drawing.RectangleF gridControl_StdComponetList_LocationRatio;
        private DevExpress.XtraBars.BarSubItem barSubItem_Components;
        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_TimeSearchWindow;
        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_RegressionFunction;
        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_BaseLineType;

        public Sequence sequence = null;
        public Standards standards = null;
        public StdComponetList stdComponetList = null;
        public StepList stepList = null;
        public SamplePlate samplePlate = null;
        public MainForm mainForm = null;
        public Sequence_Form sequence_Form = null;
        public Sequence_UserControl sequence_UserControl = null;
        public DockPanel dockPanel = null;

        // 設計時 UserControl 之長寬 
        public float designTime_Width = 680;
        public float designTime_Height = 206;
        // 設計時 UserControl 的 width/height 可用這數值推演出設計時 UserControl 之長寬之設計比例
        public float ratio_DesignTime_WidthToHeight = -1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        public bool loaded = false;

        private DevExpress.XtraEditors.BaseEdit editor;
        private System.EventHandler eventHandler;

        private System.Drawing.Font textFont_On_CustomDrawCell
            = new Font("Arial", 10, FontStyle.Regular, GraphicsUnit.Point, 136);

        public delegate void GridControl_StdComponetList_RefreshDataSource_Sort_TimeDelegate();
        public GridControl_StdComponetList_RefreshDataSource_Sort_TimeDelegate gridControl_StdComponetList_RefreshDataSource_Sort_TimeDelegate = null;
        public delegate void GridControl_StdComponetList_RefreshDataSourceDelegate();
        public GridControl_StdComponetList_RefreshDataSourceDelegate gridControl_StdComponetList_RefreshDataSourceDelegate = null;

        public StdComponet stdComponet_Update_StdComponet_Name = null;
        public delegate void GridControl_StdComponetList_Update_StdComponet_NameDelegate();
        public GridControl_StdComponetList_Update_StdComponet_NameDelegate gridControl_StdComponetList_Update_StdComponet_NameDelegate = null;

        public StdComponetList_UserControl(Sequence sequence)
        {
            InitializeComponent();

            this.sequence = sequence;
            this.standards = sequence.standards;
            this.gridControl_StdComponetList_RefreshDataSource_Sort_TimeDelegate =
                new GridControl_StdComponetList_RefreshDataSource_Sort_TimeDelegate(
                    this.GridControl_StdComponetList_RefreshDataSource_Sort_Time);
            this.gridControl_StdComponetList_RefreshDataSourceDelegate =
                new GridControl_StdComponetList_RefreshDataSourceDelegate(
                    this.GridControl_StdComponetList_RefreshDataSource);
            this.gridControl_StdComponetList_Update_StdComponet_NameDelegate =
                new GridControl_StdComponetList_Update_StdComponet_NameDelegate(
                    this.GridControl_StdComponetList_Update_StdComponet_Name);
        }
        public void On_SizeChanged_DockPanel(object sender, System.EventArgs e)
        {
            this.Size
                = new Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barSubItem_Components = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItem_Add = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Remove = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.gridControl_StdComponetList = new DevExpress.XtraGrid.GridControl();
            this.gridView_StdComponetList = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_StdComponetList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_StdComponetList)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barSubItem_Components,
            this.barButtonItem_Add,
            this.barButtonItem_Remove});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 5;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Components)});
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Custom 1";
            // 
            // barSubItem_Components
            // 
            this.barSubItem_Components.Caption = "Standard Components";
            this.barSubItem_Components.Id = 0;
            this.barSubItem_Components.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Add),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Remove)});
            this.barSubItem_Components.Name = "barSubItem_Components";
            // 
            // barButtonItem_Add
            // 
            this.barButtonItem_Add.Caption = "Add";
            this.barButtonItem_Add.Id = 1;
            this.barButtonItem_Add.Name = "barButtonItem_Add";
            this.barButtonItem_Add.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.barButtonItem_Add.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Add_ItemClick);
            // 
            // barButtonItem_Remove
            // 
            this.barButtonItem_Remove.Caption = "Remove";
            this.barButtonItem_Remove.Id = 3;
            this.barButtonItem_Remove.Name = "barButtonItem_Remove";
            this.barButtonItem_Remove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Remove_ItemClick);
            // 
            // gridControl_StdComponetList
            // 
            this.gridControl_StdComponetList.EmbeddedNavigator.Name = "";
            this.gridControl_StdComponetList.Location = new System.Drawing.Point(0, 24);
            this.gridControl_StdComponetList.MainView = this.gridView_StdComponetList;
            this.gridControl_StdComponetList.Name = "gridControl_StdComponetList";
            this.gridControl_StdComponetList.Size = new System.Drawing.Size(672, 176);
            this.gridControl_StdComponetList.TabIndex = 4;
            this.gridControl_StdComponetList.Text = "gridControl1";
            this.gridView_StdComponetList.GridControl = this.gridControl_StdComponetList;
            this.gridView_StdComponetList.GroupPanelText = "??";
            this.gridView_StdComponetList.Name = "gridView_StdComponetList";
            this.gridView_StdComponetList.OptionsView.ShowGroupPanel = false;
            // 
            // StdComponetList_UserControl
            // 
            this.Controls.Add(this.gridControl_StdComponetList);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "StdComponetList_UserControl";
            this.Size = new System.Drawing.Size(680, 206);
            this.Load += new System.EventHandler(this.StdComponetList_UserControl_Load);
            this.SizeChanged += new System.EventHandler(this.StdComponetList_UserControl_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_StdComponetList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_StdComponetList)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void StdComponetList_UserControl_Load(object sender, System.EventArgs e)
        {
            DoLoad();

            if (sequence.stepsScheduler == null)
            {
                this.Enabled = true;
            }
            else
            {
                this.Enabled = false;
            }
        }

        public void DoLoad()
        {
            ratio_DesignTime_WidthToHeight = designTime_Width / designTime_Height;

            GetLocationRatio_RectangleF_DesignTime();

            if (loaded == true)
            {
                return;
            }
            loaded = true;

            // Standard Components

            repositoryItemComboBox_TimeSearchWindow = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();

            for (int i = 5; i <= 15; i++)
            {
                repositoryItemComboBox_TimeSearchWindow.Items.Add(i);
            }
            this.repositoryItemComboBox_TimeSearchWindow.AutoHeight = false;
            this.repositoryItemComboBox_TimeSearchWindow.Name = "repositoryItemComboBox_TimeSearchWindow";

            repositoryItemComboBox_RegressionFunction = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();

            repositoryItemComboBox_RegressionFunction.Items.Add(mainForm.phraseList.GetPhrase_enum_RegressionFunction(RegressionMethod.enum_RegressionFunction.Linear));
            repositoryItemComboBox_RegressionFunction.Items.Add(mainForm.phraseList.GetPhrase_enum_RegressionFunction(RegressionMethod.enum_RegressionFunction.Qurdratic));
            repositoryItemComboBox_RegressionFunction.Items.Add(mainForm.phraseList.GetPhrase_enum_RegressionFunction(RegressionMethod.enum_RegressionFunction.Spline));

            this.repositoryItemComboBox_RegressionFunction.AutoHeight = false;
            this.repositoryItemComboBox_RegressionFunction.Name = "repositoryItemComboBox_RegressionFunction";

            repositoryItemComboBox_BaseLineType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();

            repositoryItemComboBox_BaseLineType.Items.Add(mainForm.phraseList.GetPhrase_enum_BaseLineType(StdComponet.enum_BaseLineType.Baseline));
            repositoryItemComboBox_BaseLineType.Items.Add(mainForm.phraseList.GetPhrase_enum_BaseLineType(StdComponet.enum_BaseLineType.Valley));

            this.repositoryItemComboBox_BaseLineType.AutoHeight = false;
            this.repositoryItemComboBox_BaseLineType.Name = "repositoryItemComboBox_BaseLineType";

            this.gridControl_StdComponetList.CreateControl();
            DO_Load_gridControl_StdComponetList();

            SetLocationRectangle();

            if (stdComponetList.name == "stdComponetList_Unkown")
            {
                this.barButtonItem_Add.Enabled = false;
            }
        }
        public void DO_Load_gridControl_StdComponetList()
        {
            this.gridView_StdComponetList.BeginUpdate();
            this.gridControl_StdComponetList.SuspendLayout();

            if (this.gridControl_StdComponetList.DataSource != null)
            {
                this.gridView_StdComponetList.Columns.Clear();
                this.gridControl_StdComponetList.DataSource = null;
            }

            this.gridControl_StdComponetList.DataSource = stdComponetList;

            this.gridView_StdComponetList = (DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl_StdComponetList.MainView;
            this.gridView_StdComponetList.OptionsCustomization.AllowSort = false;
            this.gridView_StdComponetList.OptionsSelection.MultiSelect = false;
            this.gridView_StdComponetList.OptionsView.ColumnAutoWidth = false;
            this.gridView_StdComponetList.OptionsView.ShowGroupPanel = false;

            for (int i = 0; i < gridView_StdComponetList.Columns.Count; i++)
            {
                this.gridView_StdComponetList.Columns[i].VisibleIndex = -1;
            }
            int nIdx = -1;

            // IndexInList_1_Based
            nIdx++;
            gridView_StdComponetList.Columns["IndexInList_1_Based"].VisibleIndex = nIdx;
            gridView_StdComponetList.Columns["IndexInList_1_Based"].Width = 80;
            gridView_StdComponetList.Columns["IndexInList_1_Based"].Caption = mainForm.phraseList["#"];
            gridView_StdComponetList.Columns["IndexInList_1_Based"].Options |= ColumnOptions.ReadOnly;

            // Name
            nIdx++;
            gridView_StdComponetList.Columns["Name"].VisibleIndex = nIdx;
            gridView_StdComponetList.Columns["Name"].Width = 160;
            gridView_StdComponetList.Columns["Name"].Caption = mainForm.phraseList["Name"];

            // Time
            if (standards.usage != Standards.enum_Usage.GPC 
                || stdComponetList.name != "stdComponetList_Unkown")
            {
                nIdx++;
                gridView_StdComponetList.Columns["Time"].VisibleIndex = nIdx;
                gridView_StdComponetList.Columns["Time"].Width = 160;
                gridView_StdComponetList.Columns["Time"].Caption = mainForm.phraseList["Time"];
                gridView_StdComponetList.Columns["Time"].Options |= ColumnOptions.ReadOnly;
            }

            if (standards.usage == Standards.enum_Usage.GPC
                && stdComponetList.name == "")
            {
                // GPC_Mp
                nIdx++;
                gridView_StdComponetList.Columns["GPC_Mp"].VisibleIndex = nIdx;
                gridView_StdComponetList.Columns["GPC_Mp"].Width = 4 * 30;
                gridView_StdComponetList.Columns["GPC_Mp"].Caption = mainForm.phraseList["GPC_Mp/Mw"];

                if (standards.gPCCaliType == Standards.enum_GPCCaliType.GPCCaliType_Universal)
                {
                    // GPC_aCnst
                    nIdx++;
                    gridView_StdComponetList.Columns["GPC_aCnst"].VisibleIndex = nIdx;
                    gridView_StdComponetList.Columns["GPC_aCnst"].Width = 2 * 30;
                    gridView_StdComponetList.Columns["GPC_aCnst"].Caption = mainForm.phraseList["GPC_aCnst"];

                    // GPC_KCnst
                    nIdx++;
                    gridView_StdComponetList.Columns["GPC_KCnst"].VisibleIndex = nIdx;
                    gridView_StdComponetList.Columns["GPC_KCnst"].Width = 2 * 30;
                    gridView_StdComponetList.Columns["GPC_KCnst"].Caption = mainForm.phraseList["GPC_KCnst"];
                }
            }
            // TimeSearchWindow
            if (standards.usage != Standards.enum_Usage.GPC || stdComponetList.name != "stdComponetList_Unkown")
            {
                nIdx++;
                gridView_StdComponetList.Columns["TimeSearchWindow"].VisibleIndex = nIdx;
                gridView_StdComponetList.Columns["TimeSearchWindow"].Width = 160;
                gridView_StdComponetList.Columns["TimeSearchWindow"].Caption =
                    mainForm.phraseList["Time Search Window%"];
            }

            // IsInternal
            if (standards.usage == Standards.enum_Usage.LCGC)
            {
                nIdx++;
                gridView_StdComponetList.Columns["IsInternal"].VisibleIndex = nIdx;
                gridView_StdComponetList.Columns["IsInternal"].Width = 160;
                gridView_StdComponetList.Columns["IsInternal"].Caption = mainForm.phraseList["Is Internal"];
            }

            // AssayUnit
            if (standards.usage == Standards.enum_Usage.LCGC)
            {
                nIdx++;
                gridView_StdComponetList.Columns["AssayUnit"].VisibleIndex = nIdx;
                gridView_StdComponetList.Columns["AssayUnit"].Width = 160;
                gridView_StdComponetList.Columns["AssayUnit"].Caption = mainForm.phraseList["Assay Unit"];
            }

            // LotCode
            nIdx++;
            gridView_StdComponetList.Columns["LotCode"].VisibleIndex = nIdx;
            gridView_StdComponetList.Columns["LotCode"].Width = 160;
            gridView_StdComponetList.Columns["LotCode"].Caption = mainForm.phraseList["Lot Code"];

            // RegressionFunction
            if (standards.usage == Standards.enum_Usage.LCGC)
            {
                nIdx++;
                gridView_StdComponetList.Columns["RegressionFunction"].VisibleIndex = nIdx;
                gridView_StdComponetList.Columns["RegressionFunction"].Width = 160;
                gridView_StdComponetList.Columns["RegressionFunction"].Caption = mainForm.phraseList["Regression Function"];
            }

            // BaseLineType
            nIdx++;
            gridView_StdComponetList.Columns["BaseLineType"].VisibleIndex = nIdx;
            gridView_StdComponetList.Columns["BaseLineType"].Width = 160;
            gridView_StdComponetList.Columns["BaseLineType"].Caption = mainForm.phraseList["BaseLine Type"];
            if (standards.usage == Standards.enum_Usage.GPC
                && stdComponetList.name == "stdComponetList_Unkown")
            {
                gridView_StdComponetList.Columns["BaseLineType"].Options |= ColumnOptions.ReadOnly;
            }

            // FixedTimeRange
            nIdx++;
            gridView_StdComponetList.Columns["FixedTimeRange"].VisibleIndex = nIdx;
            gridView_StdComponetList.Columns["FixedTimeRange"].Width = 160;
            gridView_StdComponetList.Columns["FixedTimeRange"].Caption = mainForm.phraseList["Fixed Time Range"];
            if (standards.usage == Standards.enum_Usage.GPC
                && stdComponetList.name == "stdComponetList_Unkown")
            {
                gridView_StdComponetList.Columns["FixedTimeRange"].Options |= ColumnOptions.ReadOnly;
            }

            // TimeBegin_BalseLine
            nIdx++;
            gridView_StdComponetList.Columns["TimeBegin_BalseLine"].VisibleIndex = nIdx;
            gridView_StdComponetList.Columns["TimeBegin_BalseLine"].Width = 160;
            gridView_StdComponetList.Columns["TimeBegin_BalseLine"].Caption = mainForm.phraseList["TimeBegin(BaseLine)"];

            // TimeEnd_BalseLine
            nIdx++;
            gridView_StdComponetList.Columns["TimeEnd_BalseLine"].VisibleIndex = nIdx;
            gridView_StdComponetList.Columns["TimeEnd_BalseLine"].Width = 160;
            gridView_StdComponetList.Columns["TimeEnd_BalseLine"].Caption = mainForm.phraseList["TimeEnd(BaseLine)"];

            // StandardLevels
            if (stdComponetList.name != "stdComponetList_Unkown")
            {
                nIdx++;
                gridView_StdComponetList.Columns["StandardLevels"].VisibleIndex = nIdx;
                gridView_StdComponetList.Columns["StandardLevels"].Width = 160;
                gridView_StdComponetList.Columns["StandardLevels"].Caption
                    = mainForm.phraseList["Standard Level(s)"] + "&" + mainForm.phraseList["Calculation Factors"];
                gridView_StdComponetList.Columns["StandardLevels"].Options |= ColumnOptions.ReadOnly;
            }

            gridView_StdComponetList.Columns["IndexInList_1_Based"].Width = 20;
            gridView_StdComponetList.Columns["Name"].Width = 80;
            gridView_StdComponetList.Columns["Time"].Width = 50;
            gridView_StdComponetList.Columns["TimeSearchWindow"].Width = 80;
            gridView_StdComponetList.Columns["IsInternal"].Width = 80;

            gridView_StdComponetList.Columns["AssayUnit"].Width = 60;
            gridView_StdComponetList.Columns["LotCode"].Width = 40;
            gridView_StdComponetList.Columns["RegressionFunction"].Width = 80;

            gridView_StdComponetList.Columns["FixedTimeRange"].Width = 60;
            gridView_StdComponetList.Columns["BaseLineType"].Width = 60;
            gridView_StdComponetList.Columns["TimeBegin_BalseLine"].Width = 60;
            gridView_StdComponetList.Columns["TimeEnd_BalseLine"].Width = 60;
            if (stdComponetList.name != "stdComponetList_Unkown")
            {
                gridView_StdComponetList.Columns["StandardLevels"].Width = 160;
            }

            if (standards.usage == Standards.enum_Usage.GPC
                && stdComponetList.name == "stdComponetList_Unkown")
            {
                gridView_StdComponetList.Columns["IndexInList_1_Based"].Width = 60;
                gridView_StdComponetList.Columns["Name"].Width = 160;
                gridView_StdComponetList.Columns["BaseLineType"].Width = 120;
                gridView_StdComponetList.Columns["FixedTimeRange"].Width = 120;
                gridView_StdComponetList.Columns["TimeBegin_BalseLine"].Width = 120;
                gridView_StdComponetList.Columns["TimeEnd_BalseLine"].Width = 120;
            }

            this.gridView_StdComponetList.CustomRowCellEdit -= new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.On_CustomRowCellEdit_gridView_StdComponetList);
            this.gridView_StdComponetList.CustomDrawCell -= new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_StdComponetList_CustomDrawCell);
            this.gridView_StdComponetList.ValidatingEditor -= new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.On_ValidatingEditor_gridView_StdComponetList);
            this.gridView_StdComponetList.ShowingEditor -= new System.ComponentModel.CancelEventHandler(this.gridView_StdComponetList_ShowingEditor);
            this.gridView_StdComponetList.ShownEditor -= new EventHandler(this.gridView_StdComponetList_ShownEditor);
            this.gridView_StdComponetList.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.On_CustomRowCellEdit_gridView_StdComponetList);
            this.gridView_StdComponetList.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_StdComponetList_CustomDrawCell);
            this.gridView_StdComponetList.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.On_ValidatingEditor_gridView_StdComponetList);
            this.gridView_StdComponetList.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView_StdComponetList_ShowingEditor);
            this.gridView_StdComponetList.ShownEditor += new EventHandler(this.gridView_StdComponetList_ShownEditor);
            
            this.gridView_StdComponetList.EndUpdate();
            this.gridControl_StdComponetList.ResumeLayout();
        }

        private void On_CustomRowCellEdit_gridView_StdComponetList(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
            if (e.Column.FieldName == "TimeSearchWindow")
            {
                e.RepositoryItem = repositoryItemComboBox_TimeSearchWindow;
            }
            else if (e.Column.FieldName == "RegressionFunction")
            {
                e.RepositoryItem = repositoryItemComboBox_RegressionFunction;
            }
            else if (e.Column.FieldName == "BaseLineType")
            {
                e.RepositoryItem = repositoryItemComboBox_BaseLineType;
            }
           
        }
        private void gridView_StdComponetList_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)sender;

            StdComponet stdComponet = stdComponetList[view.FocusedRowHandle];

            if (stdComponet.IsInternal == true)
            {
                if (gridView_StdComponetList.FocusedColumn.FieldName == "AssayUnit"
                    || gridView_StdComponetList.FocusedColumn.FieldName == "RegressionFunction"
                    || gridView_StdComponetList.FocusedColumn.FieldName == "BaseLineType")
                {
                    e.Cancel = true;
                }
            }
        }

        private void gridView_StdComponetList_ShownEditor(object sender, System.EventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)sender;

            StdComponet stdComponet = stdComponetList[view.FocusedRowHandle];

            if (gridView_StdComponetList.FocusedColumn.FieldName == "StandardLevels")
            {
                if (editor != null)
                {
                    editor.Click -= eventHandler;
                }

                this.editor = gridView_StdComponetList.ActiveEditor;
                eventHandler = new System.EventHandler(editor_Click);
                this.editor.Click += eventHandler;
            }
        }

        void editor_Click(object sender, System.EventArgs e)
        {
            if (sequence.stepsScheduler != null)
            {
                MessageBox.Show(mainForm.phraseList["The Sequence is running"]);
                return;
            }
            this.ShowDialog_ShownEditor();
        }
        void ShowDialog_ShownEditor()
        {
            StdComponet stdComponet = stdComponetList[gridView_StdComponetList.FocusedRowHandle];

            if (gridView_StdComponetList.FocusedColumn.FieldName == "StandardLevels")
            {
                StdLevelList_Form stdLevelList_Form = new StdLevelList_Form();
                stdLevelList_Form.sequence = sequence;
                stdLevelList_Form.stdComponet_Sequence = stdComponet;
                stdLevelList_Form.mainForm = mainForm;
                stdLevelList_Form.sequence_Form = sequence_Form;
                stdLevelList_Form.sequence_UserControl = sequence_UserControl;

                if (stdLevelList_Form.ShowDialog() == DialogResult.OK)
                {
                    DO_Load_gridControl_StdComponetList();
                    if (sequence_UserControl.stdLevelList_StdSamples_UserControl != null)
                    {
                        sequence_UserControl.stdLevelList_StdSamples_UserControl.DO_Load_gridControl_SampleList();
                    }
                    if (sequence_UserControl.stdLevelList_StdComponets_UserControl != null)
                    {
                        sequence_UserControl.stdLevelList_StdComponets_UserControl.DO_Load_gridControl_StdComponetList();
                    }

                }
            }
        }

        private void gridView_StdComponetList_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
            string inputString = "";
            StdComponet stdComponet = stdComponetList[e.RowHandle];
            inputString = stdComponet.GetDisplayedPeakPropertyString_Without_displayedPeakProperty(e.Column.FieldName);
            SizeF size = e.Graphics.MeasureString(inputString, this.textFont_On_CustomDrawCell);
            PointF p = new PointF(e.Bounds.Right - size.Width, e.Bounds.Top);
            e.Graphics.DrawString(inputString,
                this.textFont_On_CustomDrawCell,
                new SolidBrush(Color.Black),
                p);
            e.Handled = true;

        }
        private void On_ValidatingEditor_gridView_StdComponetList(object sender,
            DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            if (sequence.stepsScheduler != null)
            {
                e.ErrorText = mainForm.phraseList["The Sequence is running"];
                e.Valid = false;
                return;
            }

            DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
            if (view.FocusedRowHandle < 0 || view.FocusedRowHandle >= stdComponetList.Count)
            {
                return;
            }
            StdComponet stdComponet = stdComponetList[view.FocusedRowHandle];

            if (gridView_StdComponetList.FocusedColumn.FieldName == "Time")
            {
                if (Convert.ToDecimal(e.Value) < 0)
                {
                    e.ErrorText = mainForm.phraseList["The Time does not exist, use available one instead"];
                    e.Valid = false;
                    return;
                }
                StdComponet newStdComponet = new StdComponet(null);
                newStdComponet.Time = (float)Convert.ToDouble(e.Value);
                newStdComponet.timeBegin_BalseLine = stdComponet.timeBegin_BalseLine;
                newStdComponet.timeEnd_BalseLine = stdComponet.timeEnd_BalseLine;
                newStdComponet.FixedTimeRange = stdComponet.FixedTimeRange;
                if (stdComponetList.IsTimeExist(newStdComponet, null) != null)
                {
                    e.ErrorText = mainForm.phraseList["The Time have been exist, use new one instead"];
                    e.Valid = false;
                    return;
                }
                else
                {
                    sequence.AddModiLog(Standards.enum_ModiLog_Type.Standards_StdComponet_Changed_Time.ToString(), stdComponet.Name + ":" + stdComponet.Time + "-->" + newStdComponet.Time);
                }
            }
            else if (gridView_StdComponetList.FocusedColumn.FieldName == "Name")
            {
                if (stdComponet.Name == Convert.ToString(e.Value))
                {
                    return;
                }
                else if (stdComponetList.IsNameExist(Convert.ToString(e.Value)) == true)
                {
                    e.ErrorText = mainForm.phraseList["The Name have been exist, use new one instead"];
                    e.Valid = false;
                    return;
                }
                else
                {
                    sequence.AddModiLog(Standards.enum_ModiLog_Type.Standards_StdComponet_Changed_Name.ToString(), stdComponet.Name + "-->" + Convert.ToString(e.Value));
                }
            }
            else if (gridView_StdComponetList.FocusedColumn.FieldName == "TimeSearchWindow")
            {
                try
                {
                    Convert.ToDouble(e.Value);
                }
                catch (Exception)
                {
                    e.ErrorText = mainForm.phraseList["The value is out of limits"];
                    e.Valid = false;
                    return;
                }
                if (Convert.ToDouble(e.Value) < 0 || Convert.ToDouble(e.Value) > 20)
                {
                    e.ErrorText = mainForm.phraseList["The Time Search Window does not exist, use available one instead"];
                    e.Valid = false;
                    return;
                }
                else
                {
                    sequence.AddModiLog(Standards.enum_ModiLog_Type.Standards_StdComponet_Changed_TimeSearchWindow.ToString(), stdComponet.Name + ":" + Convert.ToString(stdComponet.timeSearchWindow) + "-->" + (float)Convert.ToDouble(e.Value));
                }
            }
            else if (gridView_StdComponetList.FocusedColumn.FieldName == "RegressionFunction")
            {
                if (repositoryItemComboBox_RegressionFunction.Items.Contains(Convert.ToString(e.Value)) == false)
                {
                    e.ErrorText = mainForm.phraseList["The Regression Function does not exist, use available one instead"];
                    e.Valid = false;
                    return;
                }
                else
                {
                    sequence.AddModiLog(Standards.enum_ModiLog_Type.Standards_StdComponet_Changed_RegressionFunction.ToString(), stdComponet.Name + ":" + stdComponet.RegressionFunction + "-->" + Convert.ToString(e.Value));
                }
            }
            else if (gridView_StdComponetList.FocusedColumn.FieldName == "FixedTimeRange")
            {
                sequence.AddModiLog(Standards.enum_ModiLog_Type.Standards_StdComponet_Changed_FixedTimeRange.ToString(), stdComponet.Name + ":" + Convert.ToString(stdComponet.fixedTimeRange) + "-->" + Convert.ToBoolean(e.Value));
            }
            else if (gridView_StdComponetList.FocusedColumn.FieldName == "TimeBegin_BalseLine")
            {
                float newTimeBegin_BalseLine = 0;
                try
                {
                    newTimeBegin_BalseLine = (float)Convert.ToDouble(e.Value);
                }
                catch
                {
                    e.ErrorText = mainForm.phraseList["The value is out of limits"];
                    e.Valid = false;
                    return;
                }

                StdComponet stdComponet_pre = stdComponetList.PreviousStdComponet(stdComponet);
                if (stdComponet_pre != null)
                {
                    if (newTimeBegin_BalseLine <= stdComponet_pre.timeEnd_BalseLine)
                    {
                        e.ErrorText = mainForm.phraseList["The value is out of limits"];
                        e.Valid = false;
                        return;
                    }
                }
                if (newTimeBegin_BalseLine >= stdComponet.timeEnd_BalseLine)
                {
                    e.ErrorText = mainForm.phraseList["The value is out of limits"];
                    e.Valid = false;
                    return;
                }

            }
            else if (gridView_StdComponetList.FocusedColumn.FieldName == "TimeEnd_BalseLine")
            {
                float newTimeEnd_BalseLine = 0;
                try
                {
                    newTimeEnd_BalseLine = (float)Convert.ToDouble(e.Value);
                }
                catch
                {
                    e.ErrorText = mainForm.phraseList["The value is out of limits"];
                    e.Valid = false;
                    return;
                }

                StdComponet stdComponet_next = stdComponetList.NextStdComponet(stdComponet);
                if (stdComponet_next != null)
                {
                    if (newTimeEnd_BalseLine >= stdComponet_next.timeBegin_BalseLine)
                    {
                        e.ErrorText = mainForm.phraseList["The value is out of limits"];
                        e.Valid = false;
                        return;
                    }
                }
                if (newTimeEnd_BalseLine <= stdComponet.timeBegin_BalseLine)
                {
                    e.ErrorText = mainForm.phraseList["The value is out of limits"];
                    e.Valid = false;
                    return;
                }
            }
            else if (gridView_StdComponetList.FocusedColumn.FieldName == "BaseLineType")
            {
                if (repositoryItemComboBox_BaseLineType.Items.Contains(Convert.ToString(e.Value)) == false)
                {
                    e.ErrorText = mainForm.phraseList["The BaseLine Type does not exist, use available one instead"];
                    e.Valid = false;
                    return;
                }
                else
                {
                    if (stdComponet.BaseLineType != Convert.ToString(e.Value))
                    {
                        sequence.AddModiLog(Standards.enum_ModiLog_Type.Standards_StdComponet_Changed_BaseLineType.ToString(),
                            stdComponet.Name + ":" + stdComponet.BaseLineType + "-->" + Convert.ToString(e.Value));
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else if (gridView_StdComponetList.FocusedColumn.FieldName == "GPC_Mp"
                || gridView_StdComponetList.FocusedColumn.FieldName == "GPC_aCnst"
                || gridView_StdComponetList.FocusedColumn.FieldName == "GPC_KCnst")
            {
                try
                {
                    Convert.ToDouble(e.Value);
                }
                catch (Exception ex)
                {
                    e.ErrorText = ex.Message;
                    e.Valid = false;
                    return;
                }

                if (gridView_StdComponetList.FocusedColumn.FieldName == "GPC_KCnst")
                {
                    if (Convert.ToDouble(e.Value) == 0)
                    {
                        e.ErrorText = mainForm.phraseList["GPC_KCnst"] + " " + mainForm.phraseList["can not be zero"];
                        e.Valid = false;
                        return;
                    }
                }
            }

            if (gridView_StdComponetList.FocusedColumn.FieldName == "Time")
            {
                stdComponet.time = (float)Convert.ToDouble(e.Value);
            }
            else if (gridView_StdComponetList.FocusedColumn.FieldName == "TimeSearchWindow")
            {
                try
                {
                    Convert.ToDouble(e.Value);
                }
                catch (Exception)
                {
                    e.ErrorText = mainForm.phraseList["The value is out of limits"];
                    e.Valid = false;
                    return;
                }
                float oldTimeSearchWindow = stdComponet.timeSearchWindow;

                stdComponet.timeSearchWindow = (float)Convert.ToDouble(e.Value);

                if (oldTimeSearchWindow != stdComponet.timeSearchWindow)
                {
                    sequence.AddModiLog(Standards.enum_ModiLog_Type.Standards_StdComponet_Changed_FixedTimeRange.ToString(), stdComponet.Name + ":" + oldTimeSearchWindow.ToString() + "-->" + stdComponet.timeSearchWindow);

                    if (MessageBox.Show(null, mainForm.phraseList["Apply To All Components"], mainForm.phraseList["Apply To All Components"], MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        for (int i = 0; i < stdComponetList.Count; i++)
                        {
                            if (stdComponetList[i] == stdComponet)
                            {
                                continue;
                            }
                            stdComponetList[i].timeSearchWindow = stdComponet.timeSearchWindow;
                            sequence.AddModiLog(Standards.enum_ModiLog_Type.Standards_StdComponet_Changed_TimeSearchWindow.ToString(), stdComponetList[i].Name + ":" + stdComponetList[i].FixedTimeRange.ToString() + "-->" + stdComponet.timeSearchWindow);
                        }
                    }
                    if(stdComponetList.name == "")
                    {
                        sequence.CheckToSet_randomID_StdComponet_AllPeaks(null, Calculations.enum_Usage.Standard);

                        sequence.UpdateAll_MetaData(null, Calculations.enum_Usage.Standard);
                    }
                    else if (stdComponetList.name == "stdComponetList_Unkown")
                    {
                        sequence.CheckToSet_randomID_StdComponet_AllPeaks(null, Calculations.enum_Usage.Unknown);

                        sequence.UpdateAll_MetaData(null, Calculations.enum_Usage.Unknown);
                    }

                    sequence.standards.UpdateAllStandardCurve();
                    stdComponet.MemberModified = true;
                }
            }
            else if (gridView_StdComponetList.FocusedColumn.FieldName == "RegressionFunction")
            {
                stdComponet.RegressionFunction = Convert.ToString(e.Value);

                if (sequence.standards.usage == Standards.enum_Usage.GPC)
                {
                    sequence.standards.UpdateStandardCurve_GPC();
                }
                else
                {
                    sequence.standards.UpdateOneStandardCurve(stdComponet);
                }
            }
            else if (gridView_StdComponetList.FocusedColumn.FieldName == "FixedTimeRange")
            {
                try
                {
                    Convert.ToDouble(e.Value);
                }
                catch (Exception)
                {
                    e.ErrorText = mainForm.phraseList["The value is out of limits"];
                    e.Valid = false;
                    return;
                }
                if (stdComponet.timeBegin_BalseLine != -1) // 自動篩峰沒有指出 Peak Start/End Time 的狀況不能用 FixedTimeRange.
                {
                    bool blOldFixedTimeRange = stdComponet.fixedTimeRange;
                    stdComponet.fixedTimeRange = Convert.ToBoolean(e.Value);

                    if (blOldFixedTimeRange != stdComponet.fixedTimeRange)
                    {
                        sequence.AddModiLog(Standards.enum_ModiLog_Type.Standards_StdComponet_Changed_FixedTimeRange.ToString(), stdComponet.Name + ":" + blOldFixedTimeRange.ToString() + "-->" + stdComponet.FixedTimeRange);

                        if (MessageBox.Show(null, mainForm.phraseList["Apply To All Components"], mainForm.phraseList["Apply To All Components"], MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            for (int i = 0; i < stdComponetList.Count; i++)
                            {
                                if (stdComponetList[i] == stdComponet)
                                {
                                    continue;
                                }
                                stdComponetList[i].fixedTimeRange = stdComponet.fixedTimeRange;
                                sequence.AddModiLog(Standards.enum_ModiLog_Type.Standards_StdComponet_Changed_FixedTimeRange.ToString(), stdComponetList[i].Name + ":" + stdComponetList[i].FixedTimeRange.ToString() + "-->" + stdComponet.FixedTimeRange);
                            }
                        }
                        if(stdComponetList.name == "")
                        {
                            sequence.UpdatePeakIdentification_AllPeaks(null, Calculations.enum_Usage.Standard, true);
                            sequence.CheckToSet_randomID_StdComponet_AllPeaks(null, Calculations.enum_Usage.Standard);
                            sequence.UpdateAll_MetaData(null, Calculations.enum_Usage.Standard);
                        }
                        else if (stdComponetList.name == "stdComponetList_Unkown")
                        {
                            sequence.UpdatePeakIdentification_AllPeaks(null, Calculations.enum_Usage.Unknown, true);
                            sequence.CheckToSet_randomID_StdComponet_AllPeaks(null, Calculations.enum_Usage.Unknown);
                            sequence.UpdateAll_MetaData(null, Calculations.enum_Usage.Unknown);
                        }

                        sequence.standards.UpdateAllStandardCurve();
                        stdComponet.MemberModified = true;
                    }
                }
            }
            else if (gridView_StdComponetList.FocusedColumn.FieldName == "BaseLineType")
            {
                if (stdComponet.FixedTimeRange == false)
                {
                    StdComponet.enum_BaseLineType oldBaseLineType = stdComponet.baseLineType;

                    string strNewBaseLineType = Convert.ToString(e.Value);
                    if (strNewBaseLineType == mainForm.phraseList.GetPhrase_enum_BaseLineType(StdComponet.enum_BaseLineType.Baseline))
                    {
                        stdComponet.baseLineType = StdComponet.enum_BaseLineType.Baseline;
                    }
                    else if (strNewBaseLineType == mainForm.phraseList.GetPhrase_enum_BaseLineType(StdComponet.enum_BaseLineType.Valley))
                    {
                        stdComponet.baseLineType = StdComponet.enum_BaseLineType.Valley;
                    }
                    if (oldBaseLineType != stdComponet.baseLineType)
                    {
                        if(stdComponetList.name == "")
                        {
                            sequence.UpdatePeakIdentification_AllPeaks(
                                null, Calculations.enum_Usage.Standard, true);
                            sequence.CheckToSet_randomID_StdComponet_AllPeaks(null, Calculations.enum_Usage.Standard);
                            sequence.UpdateAll_MetaData(null, Calculations.enum_Usage.Standard);
                        }
                        else if (stdComponetList.name == "stdComponetList_Unkown")
                        {
                            sequence.UpdatePeakIdentification_AllPeaks(
                                null, Calculations.enum_Usage.Unknown, true);
                            sequence.CheckToSet_randomID_StdComponet_AllPeaks(null, Calculations.enum_Usage.Unknown);
                            sequence.UpdateAll_MetaData(null, Calculations.enum_Usage.Unknown);
                        }
                        sequence.standards.UpdateAllStandardCurve();
                        stdComponet.MemberModified = true;
                    }
                }
            }

            else if (gridView_StdComponetList.FocusedColumn.FieldName == "IsInternal")
            {
                stdComponet.isInternal = Convert.ToBoolean(e.Value);

                if (stdComponet.isInternal == true)
                {
                    for (int i = 0; i < stdComponetList.Count; i++)
                    {
                        if (stdComponetList[i] == stdComponet)
                        {
                            continue;
                        }
                        stdComponetList[i].isInternal = false;
                    }
                }

                sequence.UpdateAll_MetaData(null, Calculations.enum_Usage.Standard);
                sequence.standards.UpdateAllStandardCurve();
            }

            else if (gridView_StdComponetList.FocusedColumn.FieldName == "AssayUnit")
            {
                stdComponet.assayUnit = Convert.ToString(e.Value);
            }
            else if (gridView_StdComponetList.FocusedColumn.FieldName == "LotCode")
            {
                stdComponet.lotCode = Convert.ToString(e.Value);
            }
            if (gridView_StdComponetList.FocusedColumn.FieldName == "Time")
            {
                Thread t_gridControl_StdComponetList_RefreshDataSource_Sort_Time
                    = new Thread(this.Thread_gridControl_StdComponetList_RefreshDataSource_Sort_Time);
                t_gridControl_StdComponetList_RefreshDataSource_Sort_Time.Start();
            }
            else if (gridView_StdComponetList.FocusedColumn.FieldName == "IsInternal")
            {
                Thread t_gridControl_StdComponetList_RefreshDataSource
                    = new Thread(this.Thread_gridControl_StdComponetList_RefreshDataSource);
                t_gridControl_StdComponetList_RefreshDataSource.Start();
            }
            else if (gridView_StdComponetList.FocusedColumn.FieldName == "Name")
            {
                stdComponet.name = Convert.ToString(e.Value);
                this.stdComponet_Update_StdComponet_Name = stdComponet;

                Thread t_gridControl_StdComponetList_RefreshDataSource
                    = new Thread(this.Thread_gridControl_StdComponetList_Update_StdComponet_Name);
                t_gridControl_StdComponetList_RefreshDataSource.Start();
            }

            if (stdComponetList.name == "")
            {
                if (gridView_StdComponetList.FocusedColumn.FieldName != "Time"
                    && gridView_StdComponetList.FocusedColumn.FieldName != "IsInternal")
                {
                    sequence.CheckToUpdate_stdComponetList_Calculations(this.sequence_UserControl.stdComponetList_Calculations_UserControl ,
                        true, null);
                }

                sequence_UserControl.caliCurves_UserControl.DoLoad();
            }
        }
        private void Thread_gridControl_StdComponetList_RefreshDataSource_Sort_Time()
        {
            Threadings.BeginInvoke(this, this.gridControl_StdComponetList_RefreshDataSource_Sort_TimeDelegate, new Object[] { });
        }
        public void GridControl_StdComponetList_RefreshDataSource_Sort_Time()
        {
        }
        private void Thread_gridControl_StdComponetList_RefreshDataSource()
        {
            Threadings.BeginInvoke(this, this.gridControl_StdComponetList_RefreshDataSourceDelegate, new Object[] { });
        }
        public void GridControl_StdComponetList_RefreshDataSource()
        {
            gridControl_StdComponetList.RefreshDataSource();
            sequence.CheckToUpdate_stdComponetList_Calculations(this.sequence_UserControl.stdComponetList_Calculations_UserControl ,
                true, null);
            StdLevelList_StdComponets_UserControl stdLevelList_StdComponets_UserControl = 
                this.sequence_UserControl.samplePlate_Settings_UserControl.standards_UserControl.stdLevelList_Main_UserControl.stdLevelList_StdComponets_UserControl;
            stdLevelList_StdComponets_UserControl.DO_Load_gridControl_StdComponetList();
        }

        private void Thread_gridControl_StdComponetList_Update_StdComponet_Name()
        {
            Threadings.BeginInvoke(this, this.gridControl_StdComponetList_Update_StdComponet_NameDelegate, new Object[] { });
        }
        public void GridControl_StdComponetList_Update_StdComponet_Name()
        {
            gridControl_StdComponetList.RefreshDataSource();

            if (stdComponetList.name == "")
            {
                sequence.CheckToSet_randomID_StdComponet_AllPeaks(null, Calculations.enum_Usage.Standard);
                if (sequence_UserControl.stdLevelList_StdSamples_UserControl != null)
                {
                    sequence_UserControl.stdLevelList_StdSamples_UserControl.gridControl_SampleList.RefreshDataSource();
                }
                if (sequence_UserControl.stdLevelList_StdComponets_UserControl != null)
                {
                    sequence_UserControl.stdLevelList_StdComponets_UserControl.gridControl_StdComponetList.RefreshDataSource();
                }

                sequence_UserControl.UpdateControls();
                sequence.Update_SampleRun_Form_All(stdComponetList, Calculations.enum_Usage.Both_Standard_Unknown);
            }
            else if (stdComponetList.name == "stdComponetList_Unkown")
            {
                sequence.CheckToSet_Name_ReferredPeaks_AllSample_GPCUnkown(this.stdComponet_Update_StdComponet_Name.randomID, this.stdComponet_Update_StdComponet_Name.name);
                sequence.Update_SampleRun_Form_All(stdComponetList, Calculations.enum_Usage.Unknown);
            }
            this.stdComponet_Update_StdComponet_Name = null;

        }
        public void UpdatePhrases()
        {
            // gridControl_StdComponetList Components
            this.barSubItem_Components.Caption = mainForm.phraseList["Components"];
            this.barSubItem_Components.UseOwnFont = true;
            this.barSubItem_Components.OwnFont = mainForm.UsedFont;

            this.barButtonItem_Add.Caption = mainForm.phraseList["Add"];
            this.barButtonItem_Add.UseOwnFont = true;
            this.barButtonItem_Add.OwnFont = mainForm.UsedFont;

            this.barButtonItem_Remove.Caption = mainForm.phraseList["Remove"];
            this.barButtonItem_Remove.UseOwnFont = true;
            this.barButtonItem_Remove.OwnFont = mainForm.UsedFont;

        }
        public void GetLocationRatio_RectangleF_DesignTime()
        {
            Rectangle UserControl_rct_vs_gridControl_StdComponetList_DesignTime = new Rectangle(0, 0, (int)designTime_Width, (int)designTime_Height);
            gridControl_StdComponetList_LocationRatio = GraphicRelateds.SetLocationRatio_RectangleF(UserControl_rct_vs_gridControl_StdComponetList_DesignTime,
                new Rectangle(gridControl_StdComponetList.Location.X, gridControl_StdComponetList.Location.Y, gridControl_StdComponetList.Size.Width, gridControl_StdComponetList.Size.Height));
        }
        public void SetLocationRectangle()
        {
            int offsetHeight;
            offsetHeight = this.barDockControlTop.Size.Height;
            this.gridControl_StdComponetList.Location = new Point(0, offsetHeight + 1);
            this.gridControl_StdComponetList.Size = new System.Drawing.Size(this.ClientRectangle.Width,
                this.ClientRectangle.Height - offsetHeight);
            this.UpdatePhrases();
        }

        private void StdComponetList_UserControl_SizeChanged(object sender, System.EventArgs e)
        {
            if (sequence_Form == null)
            {
                return;
            }
            if (sequence_Form.loaded == true)
            {
                SetLocationRectangle();
            }
        }

        private void barButtonItem_Add_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (sequence.stepsScheduler != null)
            {
                MessageBox.Show(mainForm.phraseList["The Sequence is running"]);
                return;
            }
            if (this.Add_StdComponet(0, "") == false)
            {
                return;
            }
        }
        public bool Add_StdComponet(float time, string name)
        {
            return true;
        }

        public void barButtonItem_Remove_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (sequence.stepsScheduler != null)
            {
                MessageBox.Show(mainForm.phraseList["The Sequence is running"]);
                return;
            }

            int i = gridView_StdComponetList.FocusedRowHandle;
            if (i < 0 || i >= stdComponetList.Count)
            {
                MessageBox.Show(null, mainForm.phraseList["No item selected"], mainForm.phraseList["No item selected"]);
                return;
            }

            StdComponet stdComponet = stdComponetList[i];
            if (stdComponetList.name == "")
            {
                sequence.AddModiLog(Standards.enum_ModiLog_Type.Standards_StdComponet_Remove.ToString(), stdComponet.Name + "--" + stdComponet.Time.ToString());
                stdComponetList.RemoveAt(i);

                gridControl_StdComponetList.RefreshDataSource();
                if(sequence_UserControl.stdLevelList_StdSamples_UserControl != null)
                {
                    sequence_UserControl.stdLevelList_StdSamples_UserControl.gridControl_SampleList.RefreshDataSource();
                }
                if (sequence_UserControl.stdLevelList_StdComponets_UserControl != null)
                {
                    sequence_UserControl.stdLevelList_StdComponets_UserControl.gridControl_StdComponetList.RefreshDataSource();
                }

                sequence.CheckToUpdate_stdComponetList_Calculations(sequence_UserControl);

                if (stdComponetList.name == "")
                {
                    sequence.CheckToClear_randomID_StdComponet_All(stdComponet, Calculations.enum_Usage.Standard);
                }
                else if (stdComponetList.name == "stdComponetList_Unkown")
                {
                    sequence.CheckToClear_randomID_StdComponet_All(stdComponet, Calculations.enum_Usage.Unknown);
                }

                if (stdComponet.IsInternal == false)
                {
                    if (standards.usage != Standards.enum_Usage.LCGC)
                    {
                        sequence.standards.UpdateStandardCurve_GPC();
                    }
                }
                else
                {
                    sequence.standards.UpdateAllStandardCurve();
                }

                if (sequence_UserControl.stdComponetList_Calculations_UserControl != null)
                {
                    sequence_UserControl.stdComponetList_Calculations_UserControl.DoLoad();
                }

                standards.caliCurveList_ByArea.Clear();
                standards.caliCurveList_ByHeight.Clear();
                if (sequence_UserControl.caliCurves_UserControl != null)
                {
                    sequence_UserControl.caliCurves_UserControl.DoLoad();
                }

                sequence.stdComponetList_SummaryReport.UpdateAs_Standards();
            }
            else if(stdComponetList.name == "stdComponetList_Unkown")
            {
                sequence.AddModiLog(Standards.enum_ModiLog_Type.Standards_GPCUnkownComponet_Remove.ToString(), stdComponet.Name + "--" + stdComponet.Time.ToString());
                stdComponetList.RemoveAt(i);
                gridControl_StdComponetList.RefreshDataSource();
                sequence.UpdatePeakIdentification_AllPeaks_GPCUnkown();
            }
        }
    }
}
