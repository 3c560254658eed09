using System.ComponentModel;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Remoting;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid;

namespace ChromManager
{
public class StdComponetList_Calculations_UserControl : UserControl
{
  public   RepositoryItemComboBox repositoryItemComboBox_DisplayedChannel;
  private BarManager barManager1;
  private DevExpress.XtraBars.BarDockControl barDockControlTop;
  private DevExpress.XtraBars.BarDockControl barDockControlBottom;
  private DevExpress.XtraBars.BarDockControl barDockControlLeft;
  private DevExpress.XtraBars.BarDockControl barDockControlRight;
  private Bar bar1;
  private RepositoryItemComboBox repositoryItemComboBox1;
  public  GridControl gridControl_StdComponetList_Calculations;
  public Sequence sequence = null;
  public Standards standards = null;
  public StdComponetList stdComponetList = null;
  public StepList stepList = null;
  public SamplePlate samplePlate = null;
  public MainForm mainForm = null;
  public Sequence_Form sequence_Form = null;
  public Sequence_UserControl sequence_UserControl = null;
  public DockPanel dockPanel = null;
  
  private System.ComponentModel.Container components = null;
  private BarEditItem barEditItem_DisplayedChannel;
  public Sample sample = null;
  public Calculations calculations = null;
  public bool loaded = false;
  public int displayedChannel = 0;
  private DevExpress.XtraBars.BarStaticItem barStaticItem_DisplayedChannel;
  private System.Drawing.Font textFont_On_CustomDrawCell = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point, (byte)(136));
  public DevExpress.XtraGrid.Views.BandedGrid.BandedGridView bandedGridView_StdComponetList_Calculations;
  private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;
  private DevExpress.XtraBars.BarButtonItem barButtonItem_calcFactorList;
  public StdComponetList_Calculations_UserControl()
  {
    InitializeComponent();
    this.bandedGridView_StdComponetList_Calculations = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView(this.gridControl_StdComponetList_Calculations);
    this.bandedGridView_StdComponetList_Calculations.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Always;
    this.gridControl_StdComponetList_Calculations.MainView = this.bandedGridView_StdComponetList_Calculations;
    gridControl_StdComponetList_Calculations_RefreshDataSourceDelegate = new GridControl_StdComponetList_Calculations_RefreshDataSourceDelegate(GridControl_StdComponetList_Calculations_RefreshDataSource);
  }

  public void On_SizeChanged_DockPanel(object sender, EventArgs e)
  {
    this.Size = new System.Drawing.Size(this.dockPanel.ClientSize.Width, this.dockPanel.ClientSize.Height);
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
    {
      components.Dispose();
    }
    base.Dispose(disposing);
  }

  #region Component Designer generated code
  /// <summary> 
  /// Required method for Designer support - do not modify 
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent()
  {
      this.barManager1 = new DevExpress.XtraBars.BarManager();
      this.bar1 = new DevExpress.XtraBars.Bar();
      this.barStaticItem_DisplayedChannel = new DevExpress.XtraBars.BarStaticItem();
      this.barEditItem_DisplayedChannel = new DevExpress.XtraBars.BarEditItem();
      this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
      this.barButtonItem_calcFactorList = new DevExpress.XtraBars.BarButtonItem();
      this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
      this.gridControl_StdComponetList_Calculations = new DevExpress.XtraGrid.GridControl();
      this.bandedGridView_StdComponetList_Calculations = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
      this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
      ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridControl_StdComponetList_Calculations)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.bandedGridView_StdComponetList_Calculations)).BeginInit();
      this.SuspendLayout();
      // barManager1
      this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
      this.barManager1.DockControls.Add(this.barDockControlTop);
      this.barManager1.DockControls.Add(this.barDockControlBottom);
      this.barManager1.DockControls.Add(this.barDockControlLeft);
      this.barManager1.DockControls.Add(this.barDockControlRight);
      this.barManager1.Form = this;
      this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barEditItem_DisplayedChannel,
            this.barStaticItem_DisplayedChannel,
            this.barButtonItem_calcFactorList});
      this.barManager1.MainMenu = this.bar1;
      this.barManager1.MaxItemId = 10;
      this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1});
      // bar1
      this.bar1.BarName = "Custom 1";
      this.bar1.DockCol = 0;
      this.bar1.DockRow = 0;
      this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
      this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_DisplayedChannel),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.barEditItem_DisplayedChannel, "", false, true, true, 54),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_calcFactorList)});
      this.bar1.OptionsBar.MultiLine = true;
      this.bar1.OptionsBar.UseWholeRow = true;
      this.bar1.Text = "Custom 1";
      // barStaticItem_DisplayedChannel
      this.barStaticItem_DisplayedChannel.Caption = "Displayed Channel";
      this.barStaticItem_DisplayedChannel.Id = 4;
      this.barStaticItem_DisplayedChannel.Name = "barStaticItem_DisplayedChannel";
      this.barStaticItem_DisplayedChannel.TextAlignment = System.Drawing.StringAlignment.Near;
      // barEditItem_DisplayedChannel
      this.barEditItem_DisplayedChannel.Caption = "Displayed Channel";
      this.barEditItem_DisplayedChannel.Edit = this.repositoryItemComboBox1;
      this.barEditItem_DisplayedChannel.Id = 1;
      this.barEditItem_DisplayedChannel.Name = "barEditItem_DisplayedChannel";
      this.barEditItem_DisplayedChannel.EditValueChanged += new System.EventHandler(this.barEditItem_DisplayedChannel_EditValueChanged);
      // repositoryItemComboBox1
      this.repositoryItemComboBox1.AutoHeight = false;
      this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
      // barButtonItem_calcFactorList
      this.barButtonItem_calcFactorList.Caption = "Calculation factors";
      this.barButtonItem_calcFactorList.Id = 9;
      this.barButtonItem_calcFactorList.Name = "barButtonItem_calcFactorList";
      this.barButtonItem_calcFactorList.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
      this.barButtonItem_calcFactorList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_calcFactorList_ItemClick);
      // gridControl_StdComponetList_Calculations
      this.gridControl_StdComponetList_Calculations.EmbeddedNavigator.Name = "";
      this.gridControl_StdComponetList_Calculations.Location = new System.Drawing.Point(16, 40);
      this.gridControl_StdComponetList_Calculations.MainView = this.bandedGridView_StdComponetList_Calculations;
      this.gridControl_StdComponetList_Calculations.Name = "gridControl_StdComponetList_Calculations";
      this.gridControl_StdComponetList_Calculations.Size = new System.Drawing.Size(656, 160);
      this.gridControl_StdComponetList_Calculations.TabIndex = 4;
      this.gridControl_StdComponetList_Calculations.Text = "gridControl1";
      this.bandedGridView_StdComponetList_Calculations.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand1});
      this.bandedGridView_StdComponetList_Calculations.GridControl = this.gridControl_StdComponetList_Calculations;
      this.bandedGridView_StdComponetList_Calculations.Name = "bandedGridView_StdComponetList_Calculations";
      this.bandedGridView_StdComponetList_Calculations.OptionsView.ShowGroupedColumns = false;
      this.bandedGridView_StdComponetList_Calculations.OptionsView.ShowGroupPanel = false;
      // gridBand1
      this.gridBand1.Caption = "gridBand1";
      this.gridBand1.Name = "gridBand1";
      // StdComponetList_Calculations_UserControl
      this.Controls.Add(this.gridControl_StdComponetList_Calculations);
      this.Controls.Add(this.barDockControlLeft);
      this.Controls.Add(this.barDockControlRight);
      this.Controls.Add(this.barDockControlBottom);
      this.Controls.Add(this.barDockControlTop);
      this.Name = "StdComponetList_Calculations_UserControl";
      this.Size = new System.Drawing.Size(680, 224);
      this.Load += new System.EventHandler(this.StdComponetList_Calculations_UserControl_Load);
      this.SizeChanged += new System.EventHandler(this.StdComponetList_Calculations_UserControl_SizeChanged);
      ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridControl_StdComponetList_Calculations)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.bandedGridView_StdComponetList_Calculations)).EndInit();
      this.ResumeLayout(false);

  }
  #endregion

  public void UpdateControls(Step step)
  {
    if (calculations != null)
    {
      calculations.CheckToReleaseLargeArrayForIdle();
    }  

    if (step != null && step.function == Step.enum_SupportedFunctions.Sample && step.Exist)
    {
      sample = (Sample)step;
      calculations = sample.calculations;
      calculations.CheckToDeSerializeFromIdle(sequence.Name);
    }
    else
    {
      sample = null;
      calculations = null;
    }
    DO_Load_gridControl_StdComponetList_Calculations();
  }

  private void StdComponetList_Calculations_UserControl_Load(object sender, EventArgs e)
  {
    DoLoad();
    SetEventHnadlers_bandedGridView_StdComponetList_Calculations();
  }

  public void DoLoad()
  {
    Update_repositoryItemComboBox_DisplayedChannel();
    DO_Load_gridControl_StdComponetList_Calculations();
    SetLocationRectangle();
  }

  public void Update_repositoryItemComboBox_DisplayedChannel()
  {
    displayedChannel = 0;
    this.repositoryItemComboBox_DisplayedChannel = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
    for (int i = 0; i < this.sequence.usedDetectorList.Count; i++)
    {
      this.repositoryItemComboBox_DisplayedChannel.Items.Add((i + 1).ToString());
    }
    this.repositoryItemComboBox_DisplayedChannel.AutoHeight = false;
    this.repositoryItemComboBox_DisplayedChannel.Name = "repositoryItemComboBox_DisplayedChannel";
    this.barEditItem_DisplayedChannel.Edit = repositoryItemComboBox_DisplayedChannel;
    this.barEditItem_DisplayedChannel.EditValue = displayedChannel + 1;
  }

  private void barEditItem_DisplayedChannel_EditValueChanged(object sender, EventArgs e)
  {
    displayedChannel = Convert.ToInt32(barEditItem_DisplayedChannel.EditValue) - 1;
    DO_Load_gridControl_StdComponetList_Calculations();  
   }

  public void DO_Load_gridControl_StdComponetList_Calculations()
  {
    // Must RefreshData in each "Response" section, because the record could be modified
    this.bandedGridView_StdComponetList_Calculations.BeginUpdate();
    this.gridControl_StdComponetList_Calculations.SuspendLayout();
    standards = sequence.standards;
    if (calculations == null)
    {
      stdComponetList = null;
      this.gridControl_StdComponetList_Calculations.DataSource = null;
      this.gridControl_StdComponetList_Calculations.RefreshDataSource();
      this.sequence_UserControl.stdComponetList_Calculations_UserControl = null;
      this.bandedGridView_StdComponetList_Calculations.EndUpdate();
      this.gridControl_StdComponetList_Calculations.ResumeLayout();
      return;
    }
    else
    {
      stdComponetList = calculations.stdComponetList;
      stdComponetList.displayedChannel = displayedChannel;
      if (standards.usage == Standards.enum_Usage.LCGC || standards.usage == Standards.enum_Usage.GPC && sample.calculations_usage == Calculations.enum_Usage.Standard)
      {
        this.gridControl_StdComponetList_Calculations.DataSource = stdComponetList;      
      }
      else if (standards.usage == Standards.enum_Usage.GPC && sample.calculations_usage == Calculations.enum_Usage.Unknown)
      {
         this.gridControl_StdComponetList_Calculations.DataSource = sample.calculations.gPC_AveragedPeakListList[displayedChannel];
      }
      this.gridControl_StdComponetList_Calculations.RefreshDataSource();
      this.sequence_UserControl.stdComponetList_Calculations_UserControl = this;
      this.bandedGridView_StdComponetList_Calculations.OptionsCustomization.AllowSort = false;
      this.bandedGridView_StdComponetList_Calculations.OptionsSelection.MultiSelect = false;
      this.bandedGridView_StdComponetList_Calculations.OptionsView.ColumnAutoWidth = false;
      this.bandedGridView_StdComponetList_Calculations.OptionsView.ShowGroupPanel = false;
      
      this.bandedGridView_StdComponetList_Calculations.Bands.Clear();    
        
       // "Common"
      DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand_Common = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
      gridBand_Common.Fixed = DevExpress.XtraGrid.Columns.FixedStyle.Left;
      gridBand_Common.MinWidth = 0;
      gridBand_Common.Caption = this.mainForm.phraseList["Common"];
      this.bandedGridView_StdComponetList_Calculations.Bands.Add(gridBand_Common);
      int index_column = 0;
      DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn col;
      col = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
      col.FieldName = "IndexInList_1_Based";
      index_column += 1;
      col.VisibleIndex = index_column;
      col.MinWidth = 20;
      col.Width = 20;
      col.Caption = this.mainForm.phraseList["#"];
      col.Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
      gridBand_Common.Columns.Add(col);
      gridBand_Common.MinWidth += col.Width;
      
      col = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
      col.FieldName = "Name";
      index_column += 1;
      col.VisibleIndex = index_column;
      col.Width = 80;
      col.Caption = this.mainForm.phraseList["Name"];
      col.Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
      gridBand_Common.Columns.Add(col);
      gridBand_Common.MinWidth += col.Width;
      
      col = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
      col.FieldName = "Time";
      index_column += 1;
      col.VisibleIndex = index_column;
      col.Width = 30;
      col.Caption = this.mainForm.phraseList["Time"];
      col.Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
      gridBand_Common.Columns.Add(col);
      gridBand_Common.MinWidth += col.Width;
    
      

      if (standards.usage == Standards.enum_Usage.GPC)
      {
        if (sample.calculations_usage == Calculations.enum_Usage.Unknown)
        {
          DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand_Generic_GPC 
            = AddGroupedColumns(PeakList.enum_Usage.Generic_GPC);
          
          // Hide useless columns
          gridBand_Generic_GPC.Columns["GPC_Slices"].VisibleIndex = -1;
        }
        else if (sample.calculations_usage == Calculations.enum_Usage.Standard)
        {
          col = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
          col.FieldName = "GPC_Mp";
          index_column += 1;
          col.VisibleIndex = index_column;
          col.Width = 40;
          col.Caption = this.mainForm.phraseList["GPC_Mp"];
          col.Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
          gridBand_Common.Columns.Add(col);
          gridBand_Common.MinWidth += col.Width;

          if (standards.gPCCaliType == Standards.enum_GPCCaliType.GPCCaliType_Universal)
          {
            col = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            col.FieldName = "GPC_aCnst";
            index_column += 1;
            col.VisibleIndex = index_column;
            col.Width = 40;
            col.Caption = this.mainForm.phraseList["GPC_aCnst"];
            gridBand_Common.Columns.Add(col);
            gridBand_Common.MinWidth += col.Width;


            col = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            col.FieldName = "GPC_KCnst";
            index_column += 1;
            col.VisibleIndex = index_column;
            col.Width = 40;
            col.Caption = this.mainForm.phraseList["GPC_KCnst"];
            gridBand_Common.Columns.Add(col);
            gridBand_Common.MinWidth += col.Width;
          }

          col = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
          col.FieldName = "LotCode";
          index_column += 1;
          col.VisibleIndex = index_column;
          col.Width = 30;
          col.Caption = this.mainForm.phraseList["Lot Code"];
          col.Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
          gridBand_Common.Columns.Add(col);
          gridBand_Common.MinWidth += col.Width;


          if (sample.sampleRunList.Count == 1)
          {
            AddGroupedColumns(PeakList.enum_Usage.Generic);
            AddGroupedColumns(PeakList.enum_Usage.Generic_Validation);
          }
          else
          {
            AddGroupedColumns(PeakList.enum_Usage.Generic_Averaged);
            AddGroupedColumns(PeakList.enum_Usage.Averaged_Statistics);
            AddGroupedColumns(PeakList.enum_Usage.Averaged_Validation);
            AddGroupedColumns(PeakList.enum_Usage.Averaged_Validation_Statistics);
          }     
        }

      }
      else if (standards.usage == Standards.enum_Usage.LCGC)
      {
        
        if (sample.calculations_usage == Calculations.enum_Usage.Standard || sample.calculations_usage == Calculations.enum_Usage.Unknown)
        {
          col = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
          col.FieldName = "Assay_ByArea";
          index_column += 1;
          col.VisibleIndex = index_column;
          col.Width = 30;
          col.Caption = this.mainForm.phraseList["Assay(ByArea)"];
          col.Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
          gridBand_Common.Columns.Add(col);
          gridBand_Common.MinWidth += col.Width;

          col = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
          col.FieldName = "Assay_ByHeight";
          index_column += 1;
          col.VisibleIndex = index_column;
          col.Width = 30;
          col.Caption = this.mainForm.phraseList["Assay(ByHeight)"];
          col.Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
          gridBand_Common.Columns.Add(col);
          gridBand_Common.MinWidth += col.Width;

          col = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
          col.FieldName = "IsInternal";
          index_column += 1;
          col.VisibleIndex = index_column;
          col.Width = 30;
          col.Caption = this.mainForm.phraseList["Is Internal"];
          col.Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
          gridBand_Common.Columns.Add(col);
          if (standards.usage == Standards.enum_Usage.GPC)
          {  // hide it 
            this.bandedGridView_StdComponetList_Calculations.Columns["IsInternal"].VisibleIndex = -1;
          }
          else
          {
            gridBand_Common.MinWidth += col.Width;
          }


          col = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
          col.FieldName = "LotCode";
          index_column += 1;
          col.VisibleIndex = index_column;
          col.Width = 30;
          col.Caption = this.mainForm.phraseList["Lot Code"];
          col.Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
          gridBand_Common.Columns.Add(col);
          gridBand_Common.MinWidth += col.Width;
        }

        if (sample.sampleRunList.Count == 1)
        {
          AddGroupedColumns(PeakList.enum_Usage.Generic);
          AddGroupedColumns(PeakList.enum_Usage.Generic_Validation);
        }
        else
        {
          AddGroupedColumns(PeakList.enum_Usage.Generic_Averaged);
          AddGroupedColumns(PeakList.enum_Usage.Averaged_Statistics);
          AddGroupedColumns(PeakList.enum_Usage.Averaged_Validation);
          AddGroupedColumns(PeakList.enum_Usage.Averaged_Validation_Statistics);
        }
      }
   
      
      this.bandedGridView_StdComponetList_Calculations.EndUpdate();
      this.gridControl_StdComponetList_Calculations.ResumeLayout();
    }

  }

  public void SetEventHnadlers_bandedGridView_StdComponetList_Calculations()
  {
    this.bandedGridView_StdComponetList_Calculations.CustomDrawCell +=
      new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(bandedGridView_StdComponetList_Calculations_CustomDrawCell);
    this.bandedGridView_StdComponetList_Calculations.ValidatingEditor += 
      new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.On_ValidatingEditor_bandedGridView_StdComponetList_Calculations);
    this.bandedGridView_StdComponetList_Calculations.MouseDown += 
      new MouseEventHandler(this.bandedGridView_StdComponetList_Calculations_MouseDown);
    this.bandedGridView_StdComponetList_Calculations.ShowingEditor += 
      new System.ComponentModel.CancelEventHandler(this.bandedGridView_StdComponetList_Calculations_ShowingEditor);
       this.bandedGridView_StdComponetList_Calculations.MouseUp += 
      new MouseEventHandler(this.bandedGridView_StdComponetList_Calculations_MouseUp);
     

  }

  private DevExpress.XtraGrid.Views.BandedGrid.GridBand
    AddGroupedColumns(PeakList.enum_Usage usage)
  {
    DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand_Generic_GPC = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
    gridBand_Generic_GPC.MinWidth = 0;
    gridBand_Generic_GPC.Caption = this.mainForm.phraseList.Get_Usage_GroupedColumns_Phrase(usage);
    this.bandedGridView_StdComponetList_Calculations.Bands.Add(gridBand_Generic_GPC);

    int default_width = 60;
    if (usage == PeakList.enum_Usage.Generic_GPC)
    {
      default_width = 90;
    }

    int index_column = 0;
    DisplayedPeakColumnList displayedPeakColumnList = new DisplayedPeakColumnList(this, usage, false);
    for (int i = 0; i < displayedPeakColumnList.Count; i++)
    {
      DisplayedPeakColumn displayedPeakProperty = displayedPeakColumnList[i];

      DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn col;
      col = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
      col.FieldName = displayedPeakProperty.PropertyName;
      col.Name = displayedPeakProperty.PropertyName;
      col.VisibleIndex = index_column;
      col.Width = default_width;
      if (displayedPeakProperty.ReadOnly)
      {
        col.Options |= DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
      }
      col.Caption = this.mainForm.phraseList.GetDisplayedPeakPropertyPhrase(displayedPeakProperty.PropertyName);
      gridBand_Generic_GPC.Columns.Add(col);
      gridBand_Generic_GPC.MinWidth += col.Width;

      index_column += 1;
    }
    return gridBand_Generic_GPC;
  }

  private void bandedGridView_StdComponetList_Calculations_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
  {
    DevExpress.XtraGrid.Views.Grid.GridView view = (GridView)sender;
    if (standards.usage == Standards.enum_Usage.GPC && sample.calculations_usage == Calculations.enum_Usage.Unknown)
    {
      return;
    }
    StdComponet stdComponet = this.stdComponetList[view.FocusedRowHandle];
    StdComponet referenceStdComponet = this.sequence.standards.stdComponetList[stdComponet.IndexInList];

    if (referenceStdComponet.IsInternal && view.FocusedColumn.FieldName.IndexOf("CalcFactor_") > -1)
    {
      e.Cancel = true;
    }
  }

  private void bandedGridView_StdComponetList_Calculations_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
  {
    DevExpress.XtraGrid.Views.BandedGrid.BandedGridView view = (DevExpress.XtraGrid.Views.BandedGrid.BandedGridView)sender;

    if (e.Column.FieldName.IndexOf("CalcFactor_") > -1)
    {
      StdComponet stdComponet = stdComponetList[e.RowHandle];
      CalcFactor calcFactor = stdComponet.Get_CalcFactor(e.Column.FieldName);
      if (calcFactor != null)
      {
        string show_value = "";
        if (calcFactor.toMultiplyOrDevide == true)
        {
          show_value = "* ";
        }
        else
        {
          show_value = "/ ";
        }

        show_value += Math.Round((double)calcFactor.factor, 3).ToString();
        System.Drawing.Font font = GraphicRelateds.GetFont(e.Graphics, e.Bounds, show_value, 2, mainForm.UsedFont);
        e.Graphics.DrawString(show_value, font, new System.Drawing.SolidBrush(System.Drawing.Color.Black), e.Bounds);
        e.Handled = true;
      }
   
      e.Handled = true;
      return;
    }

    string displayed_string = "";

    if (standards.usage == Standards.enum_Usage.LCGC
      || standards.usage == Standards.enum_Usage.GPC && sample.calculations_usage == Calculations.enum_Usage.Standard)
    {
      StdComponet stdComponet = this.stdComponetList[e.RowHandle];
      displayed_string = stdComponet.GetDisplayedPeakPropertyString_Without_displayedPeakProperty(e.Column.FieldName);
    }
    else if (standards.usage == Standards.enum_Usage.GPC && sample.calculations_usage == Calculations.enum_Usage.Unknown)
    {
      Peak peak = sample.calculations.gPC_AveragedPeakListList[displayedChannel][e.RowHandle];
      displayed_string = peak.GetDisplayedPeakPropertyString_Without_displayedPeakProperty(e.Column.FieldName);      
    }

    System.Drawing.SizeF sizeF = e.Graphics.MeasureString(displayed_string, textFont_On_CustomDrawCell);
    System.Drawing.PointF pointF = new System.Drawing.PointF(e.Bounds.Right - sizeF.Width, e.Bounds.Top);
    e.Graphics.DrawString(displayed_string, textFont_On_CustomDrawCell, new System.Drawing.SolidBrush(System.Drawing.Color.Black), pointF);
    e.Handled = true;
  }

  private void On_ValidatingEditor_bandedGridView_StdComponetList_Calculations(
    object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
  {
    DevExpress.XtraGrid.Views.Grid.GridView view = (GridView)sender;
    if (view.FocusedRowHandle < 0 || view.FocusedRowHandle >= stdComponetList.Count)
    {
      return;
    }
    
    StdComponet stdComponet = stdComponetList[view.FocusedRowHandle];       
    
    // A factor cell of an unknown: the old factor is taken out of the averaged responses, the
    // new one stored and spread by its apply type, and the amounts recomputed.
    if (view.FocusedColumn.FieldName.IndexOf("CalcFactor_") > -1)
    {
      if (Convert.ToDouble(e.Value) <= 0)
      {
        e.ErrorText = mainForm.phraseList["The Factor does not exist, use available one instead"];
        e.Valid = false;
        return;
      }
      CalcFactor calcFactor = stdComponet.Get_CalcFactor(view.FocusedColumn.FieldName);
      if (calcFactor == null || calcFactor.Factor == (float)Convert.ToDouble(e.Value))
      {
        return;
      }
      sequence.Reverse_metaData_AsUnkown_ForAveragedPeakData_PropagateCalcFactor_Calculations(calcFactor, Standards.enum_PropagateCalcFactor.Factor, calcFactor.IndexInList);
      calcFactor.Factor = (float)Convert.ToDouble(e.Value);
      sequence.PropagateCalcFactor_Calculations(calcFactor, Standards.enum_PropagateCalcFactor.Factor, calcFactor.IndexInList);
    }
  }

  public delegate void GridControl_StdComponetList_Calculations_RefreshDataSourceDelegate();
  public GridControl_StdComponetList_Calculations_RefreshDataSourceDelegate gridControl_StdComponetList_Calculations_RefreshDataSourceDelegate = null;
  public void Thread_gridControl_StdComponetList_Calculations_RefreshDataSource()
  {
    Threadings.BeginInvoke(this, gridControl_StdComponetList_Calculations_RefreshDataSourceDelegate, new object[0]);
  }
  public void GridControl_StdComponetList_Calculations_RefreshDataSource()
  {
    this.gridControl_StdComponetList_Calculations.RefreshDataSource();
    // Only the task of Sample has this display
    if (calculations != null)
    {
      Sample sample = (Sample)calculations.Get_ParentObject("Sample");
      sample.CheckToCreateDefaultMembers();
      if (this.sequence_UserControl.caliCurves_UserControl != null)
      {
        this.sequence_UserControl.caliCurves_UserControl.UpdateControls(sample);
      }
    }
  }

  public void UpdatePhrases()
  {
    this.barStaticItem_DisplayedChannel.Caption = this.mainForm.phraseList["Displayed Channel"];
    this.barStaticItem_DisplayedChannel.UseOwnFont = true;
    this.barStaticItem_DisplayedChannel.OwnFont = this.mainForm.UsedFont;

    this.barButtonItem_calcFactorList.Caption = this.mainForm.phraseList["Sample"]
      + "(" + this.mainForm.phraseList["Unknown"] + ") " + this.mainForm.phraseList["Calculation Factors"];
    this.barButtonItem_calcFactorList.UseOwnFont = true;
    this.barButtonItem_calcFactorList.OwnFont = this.mainForm.UsedFont;
  }

  public void SetLocationRectangle()
  {
    int menuBarHeight;
    menuBarHeight = this.barDockControlTop.Size.Height;
    this.gridControl_StdComponetList_Calculations.Location 
      = new System.Drawing.Point(0, menuBarHeight + 1);
    this.gridControl_StdComponetList_Calculations.Size = 
      new System.Drawing.Size(this.ClientRectangle.Width, this.ClientRectangle.Height - menuBarHeight);
    UpdatePhrases();
  }

  private void StdComponetList_Calculations_UserControl_SizeChanged(object sender, EventArgs e)
  {
    if (this.sequence_Form == null)
    {
      return;
    }
    if (this.sequence_Form.loaded)
    {
      SetLocationRectangle();
    }
  }

  private void bandedGridView_StdComponetList_Calculations_MouseUp(object sender, MouseEventArgs e)
  {
    GridHitInfo hitInfo = bandedGridView_StdComponetList_Calculations.CalcHitInfo(new System.Drawing.Point(e.X, e.Y));
    // if mouse at header while dragging, column order should be changed, save order at this moment
    if (!hitInfo.InColumn)  return; 
    haveToUpdate_displayedPeakColumnList = true;  
  }

  private void bandedGridView_StdComponetList_Calculations_DragObjectDrop(object sender, DevExpress.XtraGrid.Views.Base.DragObjectDropEventArgs e)
  {
    haveToUpdate_displayedPeakColumnList = true;
  }
  public bool haveToUpdate_displayedPeakColumnList = false;
  private void gridControl_DetectorPeak_HandleDestroyed(object sender, EventArgs e)
  {
  }

  private void barButtonItem_calcFactorList_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
  {
    CalcFactorList_Form calcFactorList_Form = new CalcFactorList_Form();
    calcFactorList_Form.sequence = sequence;
    calcFactorList_Form.mainForm = mainForm;
    calcFactorList_Form.sequence_Form = sequence_Form;
    calcFactorList_Form.sequence_UserControl = sequence_UserControl;
    calcFactorList_Form.standards = this.sequence.standards;
    calcFactorList_Form.calcFactorList = sequence.calcFactorList_Unknown;
    if (calcFactorList_Form.ShowDialog(this) == DialogResult.OK)
    {
      DO_Load_gridControl_StdComponetList_Calculations();
    }
  }

  private void bandedGridView_StdComponetList_Calculations_MouseDown(object sender, MouseEventArgs e)
  {
  }
}//public class 
}//namespace
