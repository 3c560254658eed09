/*
 * Shows the steps of a sequence as an editable grid with two bands of columns, gives the CTC
 * columns drop-down editors, checks edited sample names, and exports the list to a text or Excel
 * file. InitializeComponent builds the toolbar and an empty grid. Load then binds stepList, throws
 * away the designer band, creates the Common and Others bands with their columns, and attaches the
 * editor and validation handlers. The two resize handlers keep the grid filling the form and widen
 * the Others band. Because Load and UpdatePhrases read mainForm.phraseList and mainForm.UsedFont,
 * the caller must set mainForm, sequence and stepList before the form loads.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;





namespace ChromManager

{
	public class CTCSampleList_Form : System.Windows.Forms.Form
	{
		/// <summary>
		/// Supplies translated captions, the shared font, the system directory and the file-name
		/// check. It is read during Load, so a null value there throws.
		/// </summary>
		public MainForm mainForm = null;
		/// <summary>
		/// Read only by the two export handlers, which hand the export to Export_SampleList.
		/// </summary>
		public Sequence sequence = null;
		/// <summary>
		/// Bound as the grid's data source in Load. Name validation indexes it by the focused row
		/// handle.
		/// </summary>
		public StepList stepList = null;

		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		public DevExpress.XtraGrid.GridControl gridControl_CTCSampleList;
		public DevExpress.XtraGrid.Views.BandedGrid.BandedGridView bandedGridView_CTCSampleList;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;
		private System.ComponentModel.Container components = null;

		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarSubItem barSubItem_ExportData;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_TextFile;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ExcelFile;
		/// <summary>
		/// Both bands stay null until Load builds them. The grid resize handler treats a null
		/// Common band as "not built yet".
		/// </summary>
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand_Common = null;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand_Other = null;

		/// <summary>
		/// Each combo editor is created on the first edit of its column in CustomRowCellEdit and
		/// then reused for every later cell. All six are public, so other code can reach them once
		/// they exist.
		/// </summary>
		public RepositoryItemComboBox repositoryItemComboBox_Status_CTC = null;
		public RepositoryItemComboBox repositoryItemComboBox_Method_CTC = null;
		public RepositoryItemComboBox repositoryItemComboBox_Volume_CTC = null;
		public RepositoryItemComboBox repositoryItemComboBox_Tray_CTC = null;
		public RepositoryItemComboBox repositoryItemComboBox_Vial = null;
		public RepositoryItemComboBox repositoryItemComboBox_SampleType_CTC = null;

		public CTCSampleList_Form()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region CTCSampleList_Form
		/// <summary>
		/// Designer layout. The grid's own band, gridBand1, is removed by Bands.Clear in Load, so
		/// only the toolbar items and the grid control survive as built here. MaxItemId is 4 while
		/// the highest item Id is 3.
		/// </summary>
		private void InitializeComponent()
		{
			this.barManager1 = new DevExpress.XtraBars.BarManager();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.gridControl_CTCSampleList = new DevExpress.XtraGrid.GridControl();
			this.bandedGridView_CTCSampleList = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
			this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.barSubItem_ExportData = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_TextFile = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_ExcelFile = new DevExpress.XtraBars.BarButtonItem();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_CTCSampleList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bandedGridView_CTCSampleList)).BeginInit();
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
																				  this.barSubItem_ExportData,
																				  this.barButtonItem_TextFile,
																				  this.barButtonItem_ExcelFile});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 4;
			// 
			// gridControl_CTCSampleList
			// 
			this.gridControl_CTCSampleList.EmbeddedNavigator.Name = "";
			this.gridControl_CTCSampleList.Location = new System.Drawing.Point(8, 64);
			this.gridControl_CTCSampleList.MainView = this.bandedGridView_CTCSampleList;
			this.gridControl_CTCSampleList.Name = "gridControl_CTCSampleList";
			this.gridControl_CTCSampleList.Size = new System.Drawing.Size(808, 232);
			this.gridControl_CTCSampleList.TabIndex = 4;
			this.gridControl_CTCSampleList.Text = "gridControl1";
			this.gridControl_CTCSampleList.SizeChanged += new System.EventHandler(this.gridControl_CTCSampleList_SizeChanged);
			// 
			// bandedGridView_CTCSampleList
			// 
			this.bandedGridView_CTCSampleList.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
																													 this.gridBand1});
			this.bandedGridView_CTCSampleList.GridControl = this.gridControl_CTCSampleList;
			this.bandedGridView_CTCSampleList.Name = "bandedGridView_CTCSampleList";
			this.bandedGridView_CTCSampleList.OptionsView.ShowGroupedColumns = false;
			// 
			// gridBand1
			// 
			this.gridBand1.Caption = "gridBand1";
			this.gridBand1.Name = "gridBand1";
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																							   new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_ExportData)});
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "Custom 1";
			// 
			// barSubItem_ExportData
			// 
			this.barSubItem_ExportData.Caption = "Export Data";
			this.barSubItem_ExportData.Id = 1;
			this.barSubItem_ExportData.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																												new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_TextFile),
																												new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ExcelFile)});
			this.barSubItem_ExportData.Name = "barSubItem_ExportData";
			// 
			// barButtonItem_TextFile
			// 
			this.barButtonItem_TextFile.Caption = "Text file";
			this.barButtonItem_TextFile.Id = 2;
			this.barButtonItem_TextFile.Name = "barButtonItem_TextFile";
			this.barButtonItem_TextFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_TextFile_ItemClick);
			// 
			// barButtonItem_ExcelFile
			// 
			this.barButtonItem_ExcelFile.Caption = "Excel File";
			this.barButtonItem_ExcelFile.Id = 3;
			this.barButtonItem_ExcelFile.Name = "barButtonItem_ExcelFile";
			this.barButtonItem_ExcelFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ExcelFile_ItemClick);
			// 
			// CTCSampleList_Form
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(896, 438);
			this.Controls.Add(this.gridControl_CTCSampleList);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "CTCSampleList_Form";
			this.Text = "CTCSampleList_Form";
			this.SizeChanged += new System.EventHandler(this.CTCSampleList_Form_SizeChanged);
			this.Load += new System.EventHandler(this.CTCSampleList_Form_Load);
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_CTCSampleList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bandedGridView_CTCSampleList)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Runs once the form is shown. It binds the data, replaces the bands, sizes the grid and
		/// translates the captions; everything after the binding depends on mainForm being set.
		/// </summary>
		private void CTCSampleList_Form_Load(object sender, System.EventArgs e)
		{
			this.gridControl_CTCSampleList.DataSource = stepList;

			// With sorting off and the group panel hidden, row order follows stepList. The name
			// validation relies on that when it indexes stepList by FocusedRowHandle.
			this.bandedGridView_CTCSampleList.OptionsCustomization.AllowSort = false;
			this.bandedGridView_CTCSampleList.OptionsSelection.MultiSelect = true;
			this.bandedGridView_CTCSampleList.GroupPanelText = "";
			this.bandedGridView_CTCSampleList.OptionsView.ColumnAutoWidth = false;
			this.bandedGridView_CTCSampleList.OptionsView.ShowGroupPanel = false;
			this.bandedGridView_CTCSampleList.ColumnPanelRowHeight = 20;

			// Removes the designer's gridBand1 so that only the two bands built below remain.
			this.bandedGridView_CTCSampleList.Bands.Clear();	
			// bands
			gridBand_Common = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			// Pins the Common band to the left, so the number, ID and run time stay in view while
			// the Others band scrolls sideways.
			gridBand_Common.Fixed = FixedStyle.Left;
			gridBand_Common.MinWidth = 0;
			gridBand_Common.Caption = mainForm.phraseList["Common"];
			this.bandedGridView_CTCSampleList.Bands.Add(gridBand_Common);
			// columns in the first band
			int indexInBand = 0;
			// The counter is incremented before each column, so visible indexes within a band run
			// 1, 2, 3 rather than starting at 0.
			indexInBand++;
			DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn column = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			column.FieldName = "IndexInList_1_Based";
			column.VisibleIndex = indexInBand;
			column.MinWidth = 10;
			column.Width = 30;
			column.Caption = mainForm.phraseList["#"];
			// The row number and run time are read-only; the sample ID stays editable and is
			// checked in ValidatingEditor.
			column.Options = column.Options | DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
			gridBand_Common.Columns.Add(column);
			// The band's MinWidth accumulates its column widths. For Common this gives 30 + 120 +
			// 90 = 240, and for Others 90 + 150 + 40 + 80 + 80 + 80 = 520.
			gridBand_Common.MinWidth = gridBand_Common.MinWidth + column.Width;
			indexInBand++;
			column = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			column.FieldName = "Name";
			column.VisibleIndex = indexInBand;
			column.MinWidth = 10;
			column.Width = 120;
			column.Caption = mainForm.phraseList["Sample ID"];
			gridBand_Common.Columns.Add(column);
			gridBand_Common.MinWidth = gridBand_Common.MinWidth + column.Width;
			indexInBand++;
			column = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			column.FieldName = "RunTime";
			column.VisibleIndex = indexInBand;
			column.MinWidth = 10;
			column.Width = 90;
			column.Caption = mainForm.phraseList["Run Time"];
			column.Options = column.Options | DevExpress.XtraGrid.Columns.ColumnOptions.ReadOnly;
			gridBand_Common.Columns.Add(column);
			gridBand_Common.MinWidth = gridBand_Common.MinWidth + column.Width;

			// bands
			gridBand_Other = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			gridBand_Other.MinWidth = 0;
			gridBand_Other.Caption = mainForm.phraseList["Others"];
			// The Others band is not fixed, so it is the part that scrolls and the part the grid
			// resize handler widens.
			bandedGridView_CTCSampleList.Bands.Add(gridBand_Other);
			// columns in the second band
			indexInBand = 0;
			indexInBand++;
			column = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			column.FieldName = "Status_CTC";
			column.VisibleIndex = indexInBand;
			column.MinWidth = 10;
			column.Width = 90;
			column.Caption = mainForm.phraseList["Status_CTC"];
			gridBand_Other.Columns.Add(column);
			gridBand_Other.MinWidth = gridBand_Other.MinWidth + column.Width;
			indexInBand++;
			column = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			column.FieldName = "Method_CTC";
			column.VisibleIndex = indexInBand;
			column.MinWidth = 10;
			column.Width = 150;
			column.Caption = mainForm.phraseList["Method_CTC"];
			gridBand_Other.Columns.Add(column);
			gridBand_Other.MinWidth = gridBand_Other.MinWidth + column.Width;
			indexInBand++;
			column = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			column.FieldName = "Volume_CTC";
			column.VisibleIndex = indexInBand;
			column.MinWidth = 10;
			column.Width = 40;
			column.Caption = mainForm.phraseList["Volume_CTC"];
			gridBand_Other.Columns.Add(column);
			gridBand_Other.MinWidth = gridBand_Other.MinWidth + column.Width;
			indexInBand++;
			column = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			column.FieldName = "Tray_CTC";
			column.VisibleIndex = indexInBand;
			column.MinWidth = 10;
			column.Width = 80;
			column.Caption = mainForm.phraseList["Tray_CTC"];
			gridBand_Other.Columns.Add(column);
			gridBand_Other.MinWidth = gridBand_Other.MinWidth + column.Width;
			indexInBand++;
			column = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			column.FieldName = "Vial";
			column.VisibleIndex = indexInBand;
			column.MinWidth = 10;
			column.Width = 80;
			column.Caption = mainForm.phraseList["Vial"];
			gridBand_Other.Columns.Add(column);
			gridBand_Other.MinWidth = gridBand_Other.MinWidth + column.Width;
			indexInBand++;
			column = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			column.FieldName = "SampleType_CTC";
			column.VisibleIndex = indexInBand;
			column.MinWidth = 10;
			column.Width = 80;
			column.Caption = mainForm.phraseList["SampleType_CTC"];
			gridBand_Other.Columns.Add(column);
			gridBand_Other.MinWidth = gridBand_Other.MinWidth + column.Width;

			// Both handlers are attached here, after the columns exist. Attaching them again on a
			// second Load would make each one fire twice.
			this.bandedGridView_CTCSampleList.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.bandedGridView_CTCSampleList_CustomRowCellEdit);
			this.bandedGridView_CTCSampleList.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.bandedGridView_CTCSampleList_ValidatingEditor);

			// Forces the top toolbar to 29 pixels. In Load the grid is then sized to the client
			// area minus 29 and placed at y = 58, twice the toolbar height. The form resize
			// handler later moves it to y = 29.
			this.barDockControlTop.Size = new Size(this.barDockControlTop.Size.Width, 29);
			int toolBar_Height = this.barDockControlTop.Size.Height;
			this.gridControl_CTCSampleList.Size = new Size(this.ClientSize.Width, this.ClientSize.Height - toolBar_Height);
			this.gridControl_CTCSampleList.Location = new Point(0, toolBar_Height * 2);

			this.UpdatePhrases();
		}
		/// <summary>
		/// Public so it can be run again to refresh the captions and font. The window title stays
		/// the fixed English text; only the three menu captions go through phraseList.
		/// </summary>
		public void UpdatePhrases()
		{
			this.Text = "CTC Sample List";

			this.barSubItem_ExportData.Caption = mainForm.phraseList["Export Data"];
			this.barSubItem_ExportData.UseOwnFont = true;
			// Each menu item is switched to its own font so that the application's chosen font
			// replaces the bar manager's default.
			this.barSubItem_ExportData.OwnFont = mainForm.UsedFont;

			this.barButtonItem_TextFile.Caption = mainForm.phraseList["Text File"];
			this.barButtonItem_TextFile.UseOwnFont = true;
			this.barButtonItem_TextFile.OwnFont = mainForm.UsedFont;

			this.barButtonItem_ExcelFile.Caption = mainForm.phraseList["Excel File"];
			this.barButtonItem_ExcelFile.UseOwnFont = true;
			this.barButtonItem_ExcelFile.OwnFont = mainForm.UsedFont;
		}
		#endregion CTCSampleList_Form

		#region Form Event Handlers
		/// <summary>
		/// On every form resize the grid takes the full client width and the client height minus
		/// the toolbar. For example, a 896 by 438 client with a 29-pixel toolbar gives a 896 by 409
		/// grid at y = 29.
		/// </summary>
		private void CTCSampleList_Form_SizeChanged(object sender, System.EventArgs e)
		{
			int toolBar_Height = this.barDockControlTop.Size.Height;
			this.gridControl_CTCSampleList.Size = new Size(this.ClientSize.Width, this.ClientSize.Height - toolBar_Height);
			this.gridControl_CTCSampleList.Location = new Point(0, toolBar_Height);
		}
		private void gridControl_CTCSampleList_SizeChanged(object sender, System.EventArgs e)
		{
			// Widens only the Others band, and only when both bands together are narrower than the
			// grid; it never shrinks them. For example, with Common at 240 and a grid 896 wide,
			// Others becomes 656. A resize while the form is shown can come before Load builds the
			// bands.
			if (gridBand_Common == null)
				return;
			if (gridBand_Common.Width + gridBand_Other.Width < gridControl_CTCSampleList.Width)
			{ 
				gridBand_Other.Width = gridControl_CTCSampleList.Width - gridBand_Common.Width;
			}
		}
		
		#endregion Form Event Handlers

		/// <summary>
		/// The grid asks for an editor for each cell. This handler answers only for the six CTC and
		/// Vial columns, matching on FieldName; every other column keeps its default editor.
		/// </summary>
		private void bandedGridView_CTCSampleList_CustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
		{
			if (e.Column.FieldName == "Status_CTC")
			{ 
				if (repositoryItemComboBox_Status_CTC == null)
				{
					repositoryItemComboBox_Status_CTC = new RepositoryItemComboBox();
					// The choices are the display strings from Step for the listed enum values, so
					// the grid cell holds that text.
					repositoryItemComboBox_Status_CTC.Items.Add(Step.GetString_status_CTC(Step.enum_Status_CTC.Generic));
					repositoryItemComboBox_Status_CTC.Items.Add(Step.GetString_status_CTC(Step.enum_Status_CTC.Unknown));
					repositoryItemComboBox_Status_CTC.AutoHeight = false;
					repositoryItemComboBox_Status_CTC.Name = "repositoryItemComboBox_Status_CTC";
				}
				e.RepositoryItem = repositoryItemComboBox_Status_CTC;
			}
			else if (e.Column.FieldName == "Method_CTC")
			{ 
				if (repositoryItemComboBox_Method_CTC == null)
				{
					repositoryItemComboBox_Method_CTC = new RepositoryItemComboBox();
					repositoryItemComboBox_Method_CTC.Items.Add(Step.GetString_method_CTC(Step.enum_Method_CTC.MultiStepLCInjection));
					repositoryItemComboBox_Method_CTC.Items.Add(Step.GetString_method_CTC(Step.enum_Method_CTC.SingleStepLCInjection));
					repositoryItemComboBox_Method_CTC.AutoHeight = false;
					repositoryItemComboBox_Method_CTC.Name = "repositoryItemComboBox_Method_CTC";
				}
				e.RepositoryItem = repositoryItemComboBox_Method_CTC;
			}
			else if (e.Column.FieldName == "Volume_CTC")
			{ 
				if (repositoryItemComboBox_Volume_CTC == null)
				{
					repositoryItemComboBox_Volume_CTC = new RepositoryItemComboBox();
					// Offers the whole numbers 0 through 499, added as int items rather than
					// strings.
					for (int i = 0; i < 500; i++)
					{ 
						repositoryItemComboBox_Volume_CTC.Items.Add(i);
					}
					repositoryItemComboBox_Volume_CTC.AutoHeight = false;
					repositoryItemComboBox_Volume_CTC.Name = "repositoryItemComboBox_Volume_CTC";
				}
				e.RepositoryItem = repositoryItemComboBox_Volume_CTC;
			}
			else if (e.Column.FieldName == "Tray_CTC")
			{ 
				if (repositoryItemComboBox_Tray_CTC == null)
				{
					repositoryItemComboBox_Tray_CTC = new RepositoryItemComboBox();
					repositoryItemComboBox_Tray_CTC.Items.Add(Step.GetString_tray_CTC(Step.enum_Tray_CTC.Tray1));
					repositoryItemComboBox_Tray_CTC.Items.Add(Step.GetString_tray_CTC(Step.enum_Tray_CTC.Tray2));
					repositoryItemComboBox_Tray_CTC.Items.Add(Step.GetString_tray_CTC(Step.enum_Tray_CTC.Stk1_01));
					repositoryItemComboBox_Tray_CTC.Items.Add(Step.GetString_tray_CTC(Step.enum_Tray_CTC.Stk1_02));
					repositoryItemComboBox_Tray_CTC.Items.Add(Step.GetString_tray_CTC(Step.enum_Tray_CTC.Stk1_03));
					repositoryItemComboBox_Tray_CTC.Items.Add(Step.GetString_tray_CTC(Step.enum_Tray_CTC.Stk1_04));
					repositoryItemComboBox_Tray_CTC.Items.Add(Step.GetString_tray_CTC(Step.enum_Tray_CTC.Stk1_05));
					repositoryItemComboBox_Tray_CTC.Items.Add(Step.GetString_tray_CTC(Step.enum_Tray_CTC.Stk1_06));
					// None is listed last, after the two trays and the six stack positions.
					repositoryItemComboBox_Tray_CTC.Items.Add(Step.GetString_tray_CTC(Step.enum_Tray_CTC.None));
					repositoryItemComboBox_Tray_CTC.AutoHeight = false;
					repositoryItemComboBox_Tray_CTC.Name = "repositoryItemComboBox_Tray_CTC";
				}
				e.RepositoryItem = repositoryItemComboBox_Tray_CTC;
			}
			else if (e.Column.FieldName == "Vial")
			{ 
				if (repositoryItemComboBox_Vial == null)
				{
					repositoryItemComboBox_Vial = new RepositoryItemComboBox();
					// Same 0 to 499 range as the volume editor, but kept in a separate cached
					// instance.
					for (int i = 0; i < 500; i++)
					{ 
						repositoryItemComboBox_Vial.Items.Add(i);
					}
					repositoryItemComboBox_Vial.AutoHeight = false;
					repositoryItemComboBox_Vial.Name = "repositoryItemComboBox_Vial";
				}
				e.RepositoryItem = repositoryItemComboBox_Vial;
			}
			else if (e.Column.FieldName == "SampleType_CTC")
			{ 
				if (repositoryItemComboBox_SampleType_CTC == null)
				{
					repositoryItemComboBox_SampleType_CTC = new RepositoryItemComboBox();
					repositoryItemComboBox_SampleType_CTC.Items.Add(Step.GetString_sampleType_CTC(Step.enum_SampleType_CTC.Unknown));
					repositoryItemComboBox_SampleType_CTC.Items.Add(Step.GetString_sampleType_CTC(Step.enum_SampleType_CTC.Standard));
					repositoryItemComboBox_SampleType_CTC.Items.Add(Step.GetString_sampleType_CTC(Step.enum_SampleType_CTC.Blank));
					repositoryItemComboBox_SampleType_CTC.Items.Add(Step.GetString_sampleType_CTC(Step.enum_SampleType_CTC.None));
					repositoryItemComboBox_SampleType_CTC.AutoHeight = false;
					repositoryItemComboBox_SampleType_CTC.Name = "repositoryItemComboBox_SampleType_CTC";
				}
				e.RepositoryItem = repositoryItemComboBox_SampleType_CTC;
			}
		}

		/// <summary>
		/// Checks only edits in the Name column; values in every other column pass unchanged. The
		/// duplicate check runs before the file-name check, and the first failure sets the
		/// translated error and rejects the value.
		/// </summary>
		private void bandedGridView_CTCSampleList_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
		{
			GridView gridView = (GridView)sender;
			if (gridView.FocusedColumn.FieldName == "Name") 
			{
				string value = Convert.ToString(e.Value);
				// Passes the step in the focused row together with the new text. A true result
				// means the name clashes and the edit is refused.
				if (this.stepList.CheckExistStepName(this.stepList[bandedGridView_CTCSampleList.FocusedRowHandle], value, true) == true)
				{ 
					e.ErrorText = this.mainForm.phraseList["Item names have to be unique"];
					e.Valid = false;
					return;
				}
				// Sample names must also pass the main form's file-name test, which implies they
				// are used in file names.
				if (! MainForm.ValidFileName(value))
				{
					e.ErrorText = this.mainForm.phraseList["Invalid item name"];
					e.Valid = false;
					return;
				}
			}
		}

		/// <summary>
		/// Builds the default property list for CTC sample lists, lets the user pick properties in
		/// the multi-selection dialog, and exports on OK. No file name is asked for; an empty
		/// string is passed to Export_SampleList.
		/// </summary>
		private void barButtonItem_ExcelFile_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{ 
			DisplayedPeakPropertyList displayedPeakPropertyList = new DisplayedPeakPropertyList(null);
			displayedPeakPropertyList.mainForm = this.mainForm;
			displayedPeakPropertyList.UpdateDefaultList(PeakList.enum_Usage.CTCSampleList);

			GenericListForMultiSelectionForm form = new GenericListForMultiSelectionForm();
			form.mainForm = this.mainForm;
			form.usage	= GenericListForMultiSelectionForm.enum_Usage.SelectedDisplayedPeakProperty;
			form.dataSource = displayedPeakPropertyList;

			// The data source was assigned just above, so the outcome rests on the dialog result;
			// cancelling exports nothing.
			if ((form.dataSource != null) && (form.ShowDialog() == DialogResult.OK))
			{ 
				this.sequence.Export_SampleList(""  , displayedPeakPropertyList, GenericIOs.enum_FileFormats.Excel);
			}
		}

		/// <summary>
		/// Asks for the target file first, so cancelling here returns before the property list is
		/// built. On OK it follows the same property selection as the Excel export, then passes the
		/// chosen path and the ASCII format.
		/// </summary>
		private void barButtonItem_TextFile_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			System.Windows.Forms.SaveFileDialog dialog = new SaveFileDialog();
			dialog.DefaultExt = "txt";
			// Opens in the ExportedRawDataFiles_TXT folder under the application's system
			// directory.
			dialog.InitialDirectory = this.mainForm.systemDirectory + "\\ExportedRawDataFiles_TXT";
			dialog.Title = this.mainForm.phraseList["Please keyin or select a text file(ASCII file) name to save the Data"];
			if (dialog.ShowDialog(this)!= DialogResult.OK) return;
			dialog.Dispose();

			DisplayedPeakPropertyList displayedPeakPropertyList = new DisplayedPeakPropertyList(null);
			displayedPeakPropertyList.mainForm = this.mainForm;
			displayedPeakPropertyList.UpdateDefaultList(PeakList.enum_Usage.CTCSampleList);

			GenericListForMultiSelectionForm form = new GenericListForMultiSelectionForm();
			form.mainForm = this.mainForm;
			form.usage	= GenericListForMultiSelectionForm.enum_Usage.SelectedDisplayedPeakProperty;
			form.dataSource = displayedPeakPropertyList;

			if ((form.dataSource != null) && (form.ShowDialog() == DialogResult.OK))
			{ 
				// The path the user chose in the save dialog is what the export receives.
				this.sequence.Export_SampleList(dialog.FileName, displayedPeakPropertyList, GenericIOs.enum_FileFormats.ASCII);
			}
		}
	}
}
