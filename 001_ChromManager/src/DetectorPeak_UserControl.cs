/*
 * Shows the peaks of one detector's data in an editable DevExpress banded grid, with a toolbar for
 * switching between the Searched and Filtered peak lists, exporting them and copying that choice
 * to the whole sequence. The owner sets sequence, sampleRun and detectorData before Load. Load
 * resolves the main form, standards and sample from them, binds peakList_Filtered from
 * detectorData, builds the column bands from the standards and sample usage, and registers the
 * control on detectorData until it is disposed. Later list changes go through
 * Update_peakList_Filtered, whose delegate field is assigned only in Load. Cell edits to a peak's
 * name, colour flag, area or height are written straight into the Peak objects, relinking standard
 * components where needed. Follow-up work is handed to Threadings.BeginInvoke from short worker
 * threads, and a live curve view is told about each changed peak.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Threading;
using DevExpress.XtraGrid;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace ChromManager
{
	/// <summary>
	/// The grid is laid out by hand rather than docked: Load and the resize handler place it below
	/// the top dock control and size it to the remaining client area.
	/// </summary>
	public class DetectorPeak_UserControl : System.Windows.Forms.UserControl
    {
        #region GUI Variables
        private DevExpress.XtraBars.Bar bar2;

        public DevExpress.XtraGrid.GridControl gridControl_DetectorPeak;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarSubItem barSubItem_ExportData;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_TextFile;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ExcelFile;
        private DevExpress.XtraBars.BarCheckItem barCheckItem_Searched;
        private DevExpress.XtraBars.BarCheckItem barCheckItem_Filtered;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ApplyToAllSamples;
        private DevExpress.XtraBars.BarSubItem barSubItem_PeakListViewFilters;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_Test;
        public DevExpress.XtraGrid.Views.BandedGrid.BandedGridView gridView_DetectorPeak;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;

        #endregion

        #region Variables
        #region Other Form or UserControl
        public GUI_TimeProgram_UserControl gUI_TimeProgram_UserControl = null;
        #endregion
        #region Objects
        /// <summary>
        /// The owner must assign sequence, sampleRun and detectorData before Load runs, because
        /// Load dereferences each of them; standards, sample and mainForm are then filled in from
        /// them.
        /// </summary>
        public Sequence sequence = null;
        public Standards standards = null;
        public Sample sample = null;
        public SampleRun sampleRun = null;
        public GUI_TimeProgram gUI_TimeProgram = null;
        /// <summary>
        /// Source of the peak lists and of the current view filter; Load registers this control as
        /// its detectorPeak_UserControl and the Disposed handler sets that back to null.
        /// </summary>
        public DetectorData detectorData = null;
        #endregion
        #region Others
        /// <summary>
        /// Resolved in Load from the sequence's owner; it supplies the phrase table and font used
        /// for every caption, so UpdatePhrases and the column build both depend on Load having
        /// resolved it.
        /// </summary>
        public MainForm mainForm = null;
        public SampleRun_Form sampleRun_Form = null;
        public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;
        /// <summary>
        /// Optional companion curve view; the edit and click handlers check it for null and
        /// Disposing before telling it about a changed peak.
        /// </summary>
        public DetectorCurve_UserControl detectorCurve_UserControl = null;
        #endregion
        #region Main UI
        /// <summary>
        /// PeakList that specified by peakListViewFilters - either Searched or Filtered.
        /// </summary>
        public PeakList peakList_Filtered = null;
        /// <summary>
        /// Assigned only in Load; the Searched and Filtered handlers post through it with
        /// BeginInvoke, so they rely on Load having run.
        /// </summary>
        public Update_peakList_Filtered_Delegate update_peakList_Filtered_Delegate = null;
        #endregion
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Set at the end of Load, so a second Load call returns at once without rebinding the grid
        /// or rebuilding the columns.
        /// </summary>
        public bool loaded = false;

        /// <summary>
        /// When true, the next Update_peakList_Filtered call rebuilds all bands and columns, places
        /// the grid below the top bar again and clears the flag, all before the list is touched.
        /// </summary>
        public bool haveToReCall_DO_Load_gridControl_DetectorPeak = false;

        /// <summary>
        /// Both validation delegates are created in Load and are handed to Threadings.BeginInvoke
        /// from the worker threads that On_ValidatingEditor_gridView_DetectorPeak starts.
        /// </summary>
        public ValidatingEditor_RefreshDataSourceDelegate validatingEditor_RefreshDataSourceDelegate = null;
        public ValidatingEditor_Area_HeightDelegate validatingEditor_Area_HeightDelegate = null;
        /// <summary>
        /// Passes the peak whose Area or Height was just validated to ValidatingEditor_Area_Height,
        /// which reads it once and resets it to null.
        /// </summary>
        private Peak peak_ValidatingEditor_Area_Height = null;


        /// <summary>
        /// Created on first use by On_CustomRowCellEdit for the Name column and refilled with the
        /// standard component names on each call; Name validation tests typed names against its
        /// items, so it must exist by the time a Name edit is validated.
        /// </summary>
        public RepositoryItemComboBox repositoryItemComboBox_StdComponetNames = null;
        /// <summary>
        /// Font for the right-aligned values drawn in On_CustomDrawCell, built once for the control
        /// instead of once per cell.
        /// </summary>
        private Font textFont_On_CustomDrawCell = new Font("Arial", 10, FontStyle.Regular, GraphicsUnit.Point,
            ( System.Byte )( 136 ) );

        /// <summary>
        /// The active Area or Height editor and its KeyDown handler are kept so that
        /// gridView_DetectorPeak_ShownEditor can detach the handler before it attaches to the next
        /// editor.
        /// </summary>
        public DevExpress.XtraEditors.BaseEdit editor = null;
        public KeyEventHandler keyEventHandler_KeyDown = null;
        #endregion

        public DetectorPeak_UserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}


		#region Component Designer generated code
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

		/// <summary>
		/// Designer layout: builds the toolbar items and one placeholder band.
		/// DO_Load_gridControl_DetectorPeak later clears the bands and adds the real columns, and
		/// the Test button stays hidden.
		/// </summary>
		private void InitializeComponent()
		{
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.gridControl_DetectorPeak = new DevExpress.XtraGrid.GridControl();
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barSubItem_PeakListViewFilters = new DevExpress.XtraBars.BarSubItem();
            this.barCheckItem_Searched = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItem_Filtered = new DevExpress.XtraBars.BarCheckItem();
            this.barButtonItem_ApplyToAllSamples = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItem_ExportData = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItem_TextFile = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_ExcelFile = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Test = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.gridView_DetectorPeak = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_DetectorPeak)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_DetectorPeak)).BeginInit();
            this.SuspendLayout();
            // 
            // bar2
            // 
            this.bar2.BarName = "Custom 1";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Custom 1";
            // 
            // gridControl_DetectorPeak
            // 
            // 
            // gridControl_DetectorPeak.EmbeddedNavigator
            // 
            this.gridControl_DetectorPeak.EmbeddedNavigator.Name = "";
            this.gridControl_DetectorPeak.Location = new System.Drawing.Point(24, 48);
            this.gridControl_DetectorPeak.MainView = this.gridView_DetectorPeak;
            this.gridControl_DetectorPeak.Name = "gridControl_DetectorPeak";
            this.gridControl_DetectorPeak.TabIndex = 0;
            this.gridControl_DetectorPeak.Text = "gridControl1";
            this.gridControl_DetectorPeak.MouseEnter += new System.EventHandler(this.gridControl_DetectorPeak_MouseEnter);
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
            this.barButtonItem_ExcelFile,
            this.barSubItem_PeakListViewFilters,
            this.barCheckItem_Searched,
            this.barCheckItem_Filtered,
            this.barButtonItem_ApplyToAllSamples,
            this.barButtonItem_Test});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 15;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_PeakListViewFilters),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_ExportData),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Test)});
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Custom 1";
            // 
            // barSubItem_PeakListViewFilters
            // 
            this.barSubItem_PeakListViewFilters.Caption = "Peak List View Filters";
            this.barSubItem_PeakListViewFilters.Id = 5;
            this.barSubItem_PeakListViewFilters.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItem_Searched),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItem_Filtered),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ApplyToAllSamples)});
            this.barSubItem_PeakListViewFilters.Name = "barSubItem_PeakListViewFilters";
            // 
            // barCheckItem_Searched
            // 
            this.barCheckItem_Searched.Caption = "Searched";
            this.barCheckItem_Searched.Id = 10;
            this.barCheckItem_Searched.Name = "barCheckItem_Searched";
            this.barCheckItem_Searched.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItem_Searched_ItemClick);
            // 
            // barCheckItem_Filtered
            // 
            this.barCheckItem_Filtered.Caption = "Filtered";
            this.barCheckItem_Filtered.Id = 12;
            this.barCheckItem_Filtered.Name = "barCheckItem_Filtered";
            this.barCheckItem_Filtered.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItem_Filtered_ItemClick);
            // 
            // barButtonItem_ApplyToAllSamples
            // 
            this.barButtonItem_ApplyToAllSamples.Caption = "Apply To All Samples";
            this.barButtonItem_ApplyToAllSamples.Id = 13;
            this.barButtonItem_ApplyToAllSamples.Name = "barButtonItem_ApplyToAllSamples";
            this.barButtonItem_ApplyToAllSamples.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ApplyToAllSamples_ItemClick);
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
            this.barButtonItem_ExcelFile.Caption = "Excel file";
            this.barButtonItem_ExcelFile.Id = 3;
            this.barButtonItem_ExcelFile.Name = "barButtonItem_ExcelFile";
            this.barButtonItem_ExcelFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ExcelFile_ItemClick);
            // 
            // barButtonItem_Test
            // 
            this.barButtonItem_Test.Caption = "Test";
            this.barButtonItem_Test.Id = 14;
            this.barButtonItem_Test.Name = "barButtonItem_Test";
            this.barButtonItem_Test.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.barButtonItem_Test.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Test_ItemClick);
            // 
            // gridView_DetectorPeak
            // 
            this.gridView_DetectorPeak.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand1});
            this.gridView_DetectorPeak.GridControl = this.gridControl_DetectorPeak;
            this.gridView_DetectorPeak.Name = "gridView_DetectorPeak";
            this.gridView_DetectorPeak.OptionsView.ShowGroupedColumns = false;
            // 
            // gridBand1
            // 
            this.gridBand1.Caption = "gridBand1";
            this.gridBand1.Name = "gridBand1";
            // 
            // DetectorPeak_UserControl
            // 
            this.BackColor = System.Drawing.SystemColors.Info;
            this.Controls.Add(this.gridControl_DetectorPeak);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "DetectorPeak_UserControl";
            this.Size = new System.Drawing.Size(592, 344);
            this.Load += new System.EventHandler(this.DetectorPeak_UserControl_Load);
            this.SizeChanged += new System.EventHandler(this.DetectorPeak_UserControl_SizeChanged);
            this.MouseEnter += new System.EventHandler(this.DetectorPeak_UserControl_MouseEnter);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_DetectorPeak)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_DetectorPeak)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion


        /// <summary>
        /// Resizes this control to the dock panel's client area, so dockPanel must be set before
        /// this handler fires; when the size actually changes, DetectorPeak_UserControl_SizeChanged
        /// places the grid again.
        /// </summary>
        public void On_SizeChanged_DockPanel(Object sender, EventArgs e)
        {
            this.Size = new Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
        }

        /// <summary>
        /// Keeps the grid filling the client area below the top dock control; a 592x344 client with
        /// a 24-pixel top bar gives a 592x320 grid at (0, 24).
        /// </summary>
        private void DetectorPeak_UserControl_SizeChanged(object sender, EventArgs e)
        {
            int barDockControlTop_height;
            barDockControlTop_height = this.barDockControlTop.Size.Height;
            this.gridControl_DetectorPeak.Size = new Size(this.ClientSize.Width, this.ClientSize.Height - barDockControlTop_height);
            this.gridControl_DetectorPeak.Location = new Point(0, barDockControlTop_height);
        }

        /// <summary>
        /// The order matters: the owners are resolved before the grid is bound and built, because
        /// DO_Load_gridControl_DetectorPeak reads mainForm, standards and sample.
        /// </summary>
        public void DetectorPeak_UserControl_Load(object sender, EventArgs e)
        {
            if (loaded) return;
            bar1.Appearance.BackColor = Color.LightGray;
            bar1.Appearance.BackColor2 = Color.LightGray;

            // The owning MainForm and Sample are fetched by name and cast, so these lookups must
            // return objects of those types.
            mainForm = (MainForm)sequence.Get_ParentObject("MainForm");
            standards = sequence.standards;
            sample = (Sample)sampleRun.Get_ParentObject("Sample");

            // The grid is detached, the filtered list for the current view filter is fetched, and
            // then the grid is rebound, the same sequence a Retrieve uses in
            // Update_peakList_Filtered.
            gridControl_DetectorPeak.DataSource = null;
            peakList_Filtered = detectorData.RetrievePeakList_peakList_Filtered(detectorData.peakListViewFilters);
            gridControl_DetectorPeak.DataSource = peakList_Filtered;
            // The two check items work as a radio pair that mirrors
            // detectorData.PeakListViewFilters; any value other than Searched checks Filtered.
            if (detectorData.PeakListViewFilters == DetectorData.enum_PeakListViewFilters.Searched) {
                barCheckItem_Searched.Checked = true;
                barCheckItem_Filtered.Checked = false;
            }
            else {
                barCheckItem_Searched.Checked = false;
                barCheckItem_Filtered.Checked = true;
            }
            // Creates the grid control before its bands and columns are built.
            gridControl_DetectorPeak.CreateControl();
            DO_Load_gridControl_DetectorPeak();

            // From here detectorData can reach this control; the Disposed handler removes the link
            // again so that a disposed control is not left registered.
            detectorData.detectorPeak_UserControl = this;
            this.Disposed += new System.EventHandler(this.DetectorPeak_UserControl_Disposed);

            // Phrases
            UpdatePhrases();

            // Synchrnoiszed positions and sizes
            int barDockControlTop_height;
            // Same placement as in the resize handler; it is needed again because
            // DO_Load_gridControl_DetectorPeak moved the grid to (0, 0).
            barDockControlTop_height = this.barDockControlTop.Size.Height;
            this.gridControl_DetectorPeak.Size = new Size(this.ClientSize.Width, this.ClientSize.Height - barDockControlTop_height);
            this.gridControl_DetectorPeak.Location = new Point(0, barDockControlTop_height);

            // The three delegates exist only from this point on, so anything posted through them
            // has to come after Load.
            update_peakList_Filtered_Delegate = new Update_peakList_Filtered_Delegate(Update_peakList_Filtered);
            validatingEditor_RefreshDataSourceDelegate = new ValidatingEditor_RefreshDataSourceDelegate(ValidatingEditor_RefreshDataSource);
            validatingEditor_Area_HeightDelegate = new ValidatingEditor_Area_HeightDelegate(ValidatingEditor_Area_Height);

            // ColumnAutoWidth is off, so the bands keep their own widths, and the horizontal
            // scrollbar stays visible to reach columns past the right edge.
            this.gridView_DetectorPeak.HorzScrollVisibility = ScrollVisibility.Always;

            loaded = true;
        }

        /// <summary>
        /// Reapplies the localized captions and the main form's font to every toolbar item except
        /// the hidden Test button; it reads mainForm, so it only works after Load has resolved it.
        /// </summary>
        public void UpdatePhrases()
        {
            this.barSubItem_ExportData.Caption = mainForm.phraseList["Export Data"];
            this.barSubItem_ExportData.UseOwnFont = true;
            this.barSubItem_ExportData.OwnFont = mainForm.UsedFont;
            this.barButtonItem_TextFile.Caption = mainForm.phraseList["Text File"];
            this.barButtonItem_TextFile.UseOwnFont = true;
            this.barButtonItem_TextFile.OwnFont = mainForm.UsedFont;
            this.barButtonItem_ExcelFile.Caption = mainForm.phraseList["Excel File"];
            this.barButtonItem_ExcelFile.UseOwnFont = true;
            this.barButtonItem_ExcelFile.OwnFont = mainForm.UsedFont;
            this.barSubItem_PeakListViewFilters.Caption = mainForm.phraseList["Peak List View Filters"];
            this.barSubItem_PeakListViewFilters.UseOwnFont = true;
            this.barSubItem_PeakListViewFilters.OwnFont = mainForm.UsedFont;
            this.barCheckItem_Searched.Caption = mainForm.phraseList["Searched"];
            this.barCheckItem_Searched.UseOwnFont = true;
            this.barCheckItem_Searched.OwnFont = mainForm.UsedFont;
            this.barCheckItem_Filtered.Caption = mainForm.phraseList["Filtered"];
            this.barCheckItem_Filtered.UseOwnFont = true;
            this.barCheckItem_Filtered.OwnFont = mainForm.UsedFont;
            this.barButtonItem_ApplyToAllSamples.Caption = mainForm.phraseList["Apply to all Samples"];
            this.barButtonItem_ApplyToAllSamples.UseOwnFont = true;
            this.barButtonItem_ApplyToAllSamples.OwnFont = mainForm.UsedFont;
        }

        /// <summary>
        /// Central entry point for list changes. purpose selects the action, and the Retrieve,
        /// Clear and Refresh cases ignore peak and index.
        /// </summary>
        public void Update_peakList_Filtered(enum_Update_peakList_Filtered_Purposes purpose, Peak peak, int index)
        {
            if (haveToReCall_DO_Load_gridControl_DetectorPeak) {
                DO_Load_gridControl_DetectorPeak();
                DetectorPeak_UserControl_SizeChanged(this, EventArgs.Empty);   // placed below the top bar again, as Load does
                haveToReCall_DO_Load_gridControl_DetectorPeak = false;
            }

            // The check items are synced again from detectorData on every call, whatever the
            // purpose.
            if (detectorData.PeakListViewFilters == DetectorData.enum_PeakListViewFilters.Filtered) {
                barCheckItem_Filtered.Checked = true;
                barCheckItem_Searched.Checked = false;
            }
            else {
                barCheckItem_Searched.Checked = true;
                barCheckItem_Filtered.Checked = false;
            }

            // Add, Insert and Remove requests are turned into a Retrieve here, so each of them
            // reloads the whole filtered list from detectorData instead of editing it in place.
            if (purpose == enum_Update_peakList_Filtered_Purposes.Add_PeakList_Filtered ||
                purpose == enum_Update_peakList_Filtered_Purposes.Insert_PeakList_Filtered ||
                purpose == enum_Update_peakList_Filtered_Purposes.Remove_PeakList_Filtered) {
                purpose = enum_Update_peakList_Filtered_Purposes.Retrieve_PeakList_Filtered;
            }
            // Stays -1 unless a branch below sets it; a value outside 0..Count-1 leaves the focus
            // where the grid puts it.
            int focusedRowHandle = -1;
            // Retrieve rebinds the grid: detach it, refresh the empty grid, fetch a fresh list for
            // the current filter, attach it and refresh again. Afterwards peakList_Filtered refers
            // to the newly returned list object.
            if (purpose == enum_Update_peakList_Filtered_Purposes.Retrieve_PeakList_Filtered) {
                gridControl_DetectorPeak.DataSource = null;
                gridControl_DetectorPeak.RefreshDataSource();
                peakList_Filtered = detectorData.RetrievePeakList_peakList_Filtered(detectorData.peakListViewFilters);
                gridControl_DetectorPeak.DataSource = peakList_Filtered;
                gridControl_DetectorPeak.RefreshDataSource();
            }
            else if (purpose == enum_Update_peakList_Filtered_Purposes.Add_PeakList_Filtered) {
                if (peakList_Filtered.Contains(peak)) return;
                if (peak.function == Peak.enum_SupportedFunctions.Original) return;
                
                gridControl_DetectorPeak.DataSource = null;
                gridControl_DetectorPeak.RefreshDataSource();
                peakList_Filtered.Add(peak);
                gridControl_DetectorPeak.DataSource = peakList_Filtered;
                gridControl_DetectorPeak.RefreshDataSource();
                focusedRowHandle = peakList_Filtered.Count - 1;
                return;
            }
            else if (purpose == enum_Update_peakList_Filtered_Purposes.Insert_PeakList_Filtered) {
                if (peakList_Filtered.Contains(peak)) return;
                if (peak.function == Peak.enum_SupportedFunctions.Original) return;
            
                peakList_Filtered.Insert(index, peak);
                gridControl_DetectorPeak.RefreshDataSource();
                focusedRowHandle = index;
                return;
            }
            else if (purpose == enum_Update_peakList_Filtered_Purposes.Remove_PeakList_Filtered) {
                if (peakList_Filtered.Contains(peak) == false) return;

                peakList_Filtered.RemoveAt(index);
                focusedRowHandle = index;
                if (focusedRowHandle == peakList_Filtered.Count) {
                    // last position removed
                    focusedRowHandle = index - 1;
                }
                gridControl_DetectorPeak.RefreshDataSource();
            }
            else if (purpose == enum_Update_peakList_Filtered_Purposes.Clear_PeakList_Filtered) {
                // Clear empties peakList_Filtered while the grid is detached from it.
                gridControl_DetectorPeak.DataSource = null;
                gridControl_DetectorPeak.RefreshDataSource();
                peakList_Filtered.Clear();
                focusedRowHandle = -1;
                gridControl_DetectorPeak.RefreshDataSource();
            }
            else if (purpose == enum_Update_peakList_Filtered_Purposes.Refresh_DetectorCurve_UserControl) {
                // This purpose leaves the grid alone: it calls SetAll_haveToFillGraphPathOfPeaks
                // on the displayed curves, repaints the curve view and returns before the focus
                // step.
                detectorData.displayedCurveList.SetAll_haveToFillGraphPathOfPeaks();
                detectorCurve_UserControl.Refresh();

                return;
            }
            // Focus moves only when the handle indexes a row of the current list.
            if (focusedRowHandle > -1 && focusedRowHandle < peakList_Filtered.Count) {
                gridView_DetectorPeak.FocusedRowHandle = focusedRowHandle;
            }
        }

        private void DetectorPeak_UserControl_Disposed(object sender, EventArgs e)
        {
            detectorData.detectorPeak_UserControl = null;
        }

        /// <summary>
        /// Rebuilds every band and column from scratch, chosen by standards.usage and
        /// sample.calculations_usage, between BeginUpdate and EndUpdate so that the view is updated
        /// once at the end.
        /// </summary>
        private void DO_Load_gridControl_DetectorPeak()
        {
            gridView_DetectorPeak.BeginUpdate();
            gridControl_DetectorPeak.SuspendLayout();
            // Moves the grid to the origin; callers place it below the top bar afterwards.
            gridControl_DetectorPeak.Location = new Point(0, 0);
            gridView_DetectorPeak.ColumnPanelRowHeight = 20;
            gridView_DetectorPeak.OptionsCustomization.AllowSort = false;
            gridView_DetectorPeak.OptionsSelection.MultiSelect = false;
            gridView_DetectorPeak.GroupPanelText = "";

            gridView_DetectorPeak.OptionsView.ColumnAutoWidth = false;
            gridView_DetectorPeak.OptionsView.ShowGroupPanel = false;
            // Removes the designer band and any bands from an earlier build, so each call starts
            // from an empty layout.
            gridView_DetectorPeak.Bands.Clear();

            // Common
            BandedGridColumn column;

            // The Common band is pinned to the left, and its MinWidth grows by the width of each
            // counted column: #, Name and Time give 60 + 40 + 30 = 130, a GPC standard adds GPC_Mp
            // for 170, and an LCGC sample adds both Assay columns and IsInternal for 220.
            GridBand gridBandCommon =new GridBand();
            gridBandCommon.Fixed = FixedStyle.Left;
            gridBandCommon.MinWidth = 0;
            gridBandCommon.Caption = mainForm.phraseList["Common"];
            gridView_DetectorPeak.Bands.Add(gridBandCommon);

            // The counter is incremented before each use, so the Common columns get visible
            // indexes starting at 1.
            int columnIndex = 0;

            #region Common
            // Index in list
            column = new BandedGridColumn();
            column.FieldName = "IndexInList_Filtered_FromAll_1_Based";
            columnIndex++;
            column.VisibleIndex = columnIndex;
            // MinWidth 10 lets the user narrow this read-only row-number column well below the 60
            // it starts at.
            column.MinWidth = 10;
            column.Width = 60;
            column.Caption = mainForm.phraseList["#"];
            column.OptionsColumn.AllowEdit = false;
            gridBandCommon.Columns.Add(column);
            gridBandCommon.MinWidth += column.Width;

            // Name
            column = new BandedGridColumn();
            // Name is left editable; On_CustomRowCellEdit gives it the component combo box, and
            // On_ValidatingEditor applies its new value.
            column.FieldName = "Name";
            columnIndex++;
            column.VisibleIndex = columnIndex;
            column.Width = 40;
            column.Caption = mainForm.phraseList["Name"];
            gridBandCommon.Columns.Add(column);
            gridBandCommon.MinWidth += column.Width;

            // Time
            column = new BandedGridColumn();
            column.FieldName = "Time";
            columnIndex++;
            column.VisibleIndex = columnIndex;
            column.Width = 30;
            column.Caption = mainForm.phraseList["Time"];
            column.OptionsColumn.AllowEdit = false;
            gridBandCommon.Columns.Add(column);
            gridBandCommon.MinWidth += column.Width;

            // Three layouts are possible: GPC unknowns get only the Generic_GPC grouped band,
            // while every other case keeps the Common extras below and adds the Generic and
            // Generic_Validation bands.
            if (standards.usage == Standards.enum_Usage.GPC &&
                sample.calculations_usage == Calculations.enum_Usage.Unknown) {

                AddGroupedColumns(PeakList.enum_Usage.Generic_GPC);
            }
            else {

                if (standards.usage == Standards.enum_Usage.GPC &&
                    sample.calculations_usage == Calculations.enum_Usage.Standard) {
                
                    // GPC_Mp
                    column = new BandedGridColumn();
                    column.FieldName = "GPC_Mp";
                    columnIndex++;
                    column.VisibleIndex = columnIndex;
                    column.Width = 40;
                    column.Caption = mainForm.phraseList["GPC_Mp"];
                    column.OptionsColumn.AllowEdit = false;
                    gridBandCommon.Columns.Add(column);
                    gridBandCommon.MinWidth += column.Width;
                }
                    

                // The Assay columns appear only for LCGC standards, and only when the sample's
                // calculation usage is Standard or Unknown.
                if (standards.usage == Standards.enum_Usage.LCGC) {
                    if (sample.calculations_usage == Calculations.enum_Usage.Standard ||
                        sample.calculations_usage == Calculations.enum_Usage.Unknown) {

                        // Assay_ByArea
                        column = new BandedGridColumn();
                        column.FieldName = "Assay_ByArea";
                        columnIndex++;
                        column.VisibleIndex = columnIndex;
                        column.Width = 30;
                        column.Caption = mainForm.phraseList["Assay(ByArea)"];
                        column.OptionsColumn.AllowEdit = false;
                        gridBandCommon.Columns.Add(column);
                        gridBandCommon.MinWidth += column.Width;

                        // Assay_ByHeight
                        column = new BandedGridColumn();
                        column.FieldName = "Assay_ByHeight";
                        columnIndex++;
                        column.VisibleIndex = columnIndex;
                        column.Width = 30;
                        column.Caption = mainForm.phraseList["Assay(ByHeight)"];
                        column.OptionsColumn.AllowEdit = false;
                        gridBandCommon.Columns.Add(column);
                        gridBandCommon.MinWidth += column.Width;
                    }
                }

                // IsInternal
                column = new BandedGridColumn();
                // IsInternal is always added in this branch, but for GPC it is hidden by setting
                // its visible index to -1, and its width is then not counted in the band's
                // MinWidth.
                column.FieldName = "IsInternal";
                columnIndex++;
                column.VisibleIndex = columnIndex;
                column.Width = 30;
                column.Caption = mainForm.phraseList["Is Internal"];
                column.OptionsColumn.AllowEdit = false;
                gridBandCommon.Columns.Add(column);
                if (standards.usage == Standards.enum_Usage.GPC) {
                    gridView_DetectorPeak.Columns["IsInternal"].VisibleIndex = -1;
                }
                else {
                    gridBandCommon.MinWidth += column.Width;
                }

                AddGroupedColumns(PeakList.enum_Usage.Generic);
                AddGroupedColumns(PeakList.enum_Usage.Generic_Validation);
            }
            #endregion
            
            // Editing & validating
            gridView_DetectorPeak.ValidatingEditor -= new BaseContainerValidateEditorEventHandler(this.On_ValidatingEditor_gridView_DetectorPeak);
            // Each handler is removed before it is added, so repeated rebuilds do not stack
            // duplicate subscriptions.
            gridView_DetectorPeak.ValidatingEditor += new BaseContainerValidateEditorEventHandler(this.On_ValidatingEditor_gridView_DetectorPeak);

            // Repository
            gridView_DetectorPeak.CustomRowCellEdit -= new CustomRowCellEditEventHandler(this.On_CustomRowCellEdit_gridView_DetectorPeak);
            gridView_DetectorPeak.CustomRowCellEdit += new CustomRowCellEditEventHandler(this.On_CustomRowCellEdit_gridView_DetectorPeak);
            
            // Events
            gridView_DetectorPeak.CustomDrawCell -= new RowCellCustomDrawEventHandler(this.On_CustomDrawCell_gridView_DetectorPeak);
            gridView_DetectorPeak.CustomDrawCell += new RowCellCustomDrawEventHandler(this.On_CustomDrawCell_gridView_DetectorPeak);
            gridView_DetectorPeak.MouseDown -= new MouseEventHandler(this.On_MouseDown_gridView_DetectorPeak);
            gridView_DetectorPeak.MouseDown += new MouseEventHandler(this.On_MouseDown_gridView_DetectorPeak);
            gridView_DetectorPeak.ShowingEditor -= new System.ComponentModel.CancelEventHandler(this.gridView_DetectorPeak_ShowingEditor);
            gridView_DetectorPeak.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView_DetectorPeak_ShowingEditor);
            gridView_DetectorPeak.ShownEditor -= new EventHandler(this.gridView_DetectorPeak_ShownEditor);
            gridView_DetectorPeak.ShownEditor += new EventHandler(this.gridView_DetectorPeak_ShownEditor);
            gridView_DetectorPeak.MouseUp -= new MouseEventHandler(this.gridView_DetectorPeak_MouseUp);
            gridView_DetectorPeak.MouseUp += new MouseEventHandler(this.gridView_DetectorPeak_MouseUp);
            gridView_DetectorPeak.DragObjectDrop -= new DevExpress.XtraGrid.Views.Base.DragObjectDropEventHandler(gridView_DetectorPeak_DragObjectDrop);
            gridView_DetectorPeak.DragObjectDrop += new DevExpress.XtraGrid.Views.Base.DragObjectDropEventHandler(gridView_DetectorPeak_DragObjectDrop);

            gridControl_DetectorPeak.HandleDestroyed -= new EventHandler(this.gridControl_DetectorPeak_HandleDestroyed);
            gridControl_DetectorPeak.HandleDestroyed += new EventHandler(this.gridControl_DetectorPeak_HandleDestroyed);
            gridControl_DetectorPeak.SizeChanged -= new EventHandler(this.gridControl_DetectorPeak_SizeChanged);
            gridControl_DetectorPeak.SizeChanged += new EventHandler(this.gridControl_DetectorPeak_SizeChanged);

            gridView_DetectorPeak.EndUpdate();
            gridControl_DetectorPeak.ResumeLayout();
        }

        /// <summary>
        /// Adds one band of peak-property columns for the given usage. Property names and read-only
        /// flags come from a DisplayedPeakColumnList built for this control, and captions come from
        /// the phrase list.
        /// </summary>
        private void AddGroupedColumns(PeakList.enum_Usage usage)
        {
            GridBand gridBandGeneric = new GridBand();
            gridBandGeneric.MinWidth = 0;
            gridBandGeneric.Caption = mainForm.phraseList.Get_Usage_GroupedColumns_Phrase(usage);
            gridView_DetectorPeak.Bands.Add(gridBandGeneric);

            // Columns are 60 wide, or 90 for Generic_GPC; the band's MinWidth is their sum, so
            // four Generic_GPC columns give 360.
            int column_width = 60;
            if (usage == PeakList.enum_Usage.Generic_GPC) {
                column_width = 90;
            }

            BandedGridColumn column;

            // Visible indexes start again at 0 in each band and count only within that band.
            int columnIndex = 0;
            DisplayedPeakColumnList displayedPeakColumnList_temp = new DisplayedPeakColumnList(this, usage, false);
            for (int j = 0; j < displayedPeakColumnList_temp.Count; j++) {
                DisplayedPeakColumn displayedPeakColumn_temp = displayedPeakColumnList_temp[j];

                column = new BandedGridColumn();
                column.FieldName = displayedPeakColumn_temp.PropertyName;
                column.VisibleIndex = columnIndex;
                column.Width = column_width;
                // Columns flagged ReadOnly are locked; for Area and Height, editor_KeyDown can
                // unlock the column later.
                if (displayedPeakColumn_temp.ReadOnly) {
                    column.OptionsColumn.AllowEdit = false;
                }
                column.Caption = mainForm.phraseList.GetDisplayedPeakPropertyPhrase(displayedPeakColumn_temp.PropertyName);
                gridBandGeneric.Columns.Add(column);
                gridBandGeneric.MinWidth += column.Width;

                columnIndex++;
            }
        }

        /// <summary>
        /// Mouse entry over the control or over the grid stamps
        /// sampleRun.latestUserInterActiveDateTime with the current local time.
        /// </summary>
        private void DetectorPeak_UserControl_MouseEnter(object sender, EventArgs e)
        {
            sampleRun.latestUserInterActiveDateTime = DateTime.Now;
        }

        private void gridControl_DetectorPeak_MouseEnter(object sender, System.EventArgs e)
        {
            sampleRun.latestUserInterActiveDateTime = DateTime.Now;
        }

        /// <summary>
        /// Writes an accepted cell edit straight into the focused Peak. Rows outside
        /// peakList_Filtered are ignored, and only the Name, Colored, Area and Height fields are
        /// handled here.
        /// </summary>
        private void On_ValidatingEditor_gridView_DetectorPeak(object sender, BaseContainerValidateEditorEventArgs e)
        {
            GridView view = (GridView)sender;
            if (view.FocusedRowHandle < 0 || view.FocusedRowHandle >= peakList_Filtered.Count) return;
            Peak peak = peakList_Filtered[view.FocusedRowHandle];


            // A Name edit either renames a GPC unknown peak or relinks the peak to a standard
            // component.
            if (view.FocusedColumn.FieldName == "Name") {
                string strNew = Convert.ToString(e.Value);
                if (standards.usage == Standards.enum_Usage.GPC &&
                    sample.calculations_usage == Calculations.enum_Usage.Unknown) {
                    // Unknown for GPC
                    peak.name = strNew;
                    // A linked GPC unknown peak passes its new name on to the peak with the same
                    // component ID in the averaged GPC list at detectorData.IndexInList, if that
                    // list has one.
                    if (peak.randomID_StdComponet != -1) {
                        // detectorData.IndexInList: Assume PeakList is simply an groupType, not Standard and Unknown group
                        PeakList peakList_temp_Assume_simply_as_groupType = 
                            sample.calculations.gPC_AveragedPeakListList[detectorData.IndexInList];
                        Peak peak_temp_For_Assume_StdComponet_MolecularLRemovedMarkers = 
                                peakList_temp_Assume_simply_as_groupType.GetPeak_randomID_StdComponet(peak.randomID_StdComponet);
                        if (peak_temp_For_Assume_StdComponet_MolecularLRemovedMarkers != null)
                            peak_temp_For_Assume_StdComponet_MolecularLRemovedMarkers.Name = peak.name;
                    }
                    if (detectorCurve_UserControl != null && detectorCurve_UserControl.Disposing == false) {
                        detectorCurve_UserControl.UpdatePeak(peak);
                    }
                }
                else {
                    // Others
                    StdComponet stdComponet_old = null;
                    // The old link is looked up from the peak's component ID; -1 means the peak is
                    // not linked.
                    if (peak.randomID_StdComponet != -1) {
                        stdComponet_old = standards.Get_StdComponet_randomID_StdComponet(peak.randomID_StdComponet);
                    }
                    bool bRefreshView = false;
                    // A changed name breaks the old link at once and reports it to detectorData;
                    // an unchanged name on a linked peak ends the validation with nothing changed.
                    if (stdComponet_old != null) {
                        if (strNew != stdComponet_old.Name) {
                            peak.randomID_StdComponet = -1;
                            detectorData.UpdateChanging_randomID_StdComponet_OnePeak(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, stdComponet_old, peak);
                            // peak.name does not be cleared here
                            bRefreshView = true;
                        }
                        else {
                            // Do not update when the same. Or, will reset the assay_ByArea and assay_ByHeight.
                        
                            return;
                        }
                    }
                    // A name found among the combo box items is a component name. If another peak
                    // in the list holds that component, that peak first loses its link, its name
                    // and both assays; for example, with peak A linked to X, typing X on peak B
                    // clears A and links B.
                    if (repositoryItemComboBox_StdComponetNames.Items.Contains(strNew)) {
                        // peak.name - stdComponet_new
                        StdComponet stdComponet_new = standards.stdComponetList[strNew];
                        
                        Peak peak_stdComponet_new = peakList_Filtered.GetPeak_randomID_StdComponet(stdComponet_new.randomID);
                        if (peak_stdComponet_new != null) {
                            peak_stdComponet_new.randomID_StdComponet = -1;
                            peak_stdComponet_new.name = "";
                            peak_stdComponet_new.assay_ByArea = 0;
                            peak_stdComponet_new.assay_ByHeight = 0;
                            detectorData.UpdateChanging_randomID_StdComponet_OnePeak(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, stdComponet_new, peak_stdComponet_new);
                            if (detectorCurve_UserControl != null && detectorCurve_UserControl.Disposing == false) {
                                detectorCurve_UserControl.UpdatePeak(peak_stdComponet_new);
                            }
                            bRefreshView = true;
                        }

                        // target peak - stdComponetNew
                        stdComponet_new = standards.stdComponetList[strNew];
                        if (stdComponet_new != null) {
                            peak.name = strNew;
                            peak.randomID_StdComponet = stdComponet_new.randomID;
                            detectorData.UpdateChanging_randomID_StdComponet_OnePeak(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, stdComponet_new, peak);
                            bRefreshView = true;
                        }
                    }
                    
                    // The typed text becomes the peak's name whether or not it matched a
                    // component, and the peak is marked modified.
                    peak.name = strNew;
                    peak.MemberModified = true;
                    if (detectorCurve_UserControl != null && detectorCurve_UserControl.Disposing == false) {
                        detectorCurve_UserControl.UpdatePeak(peak);
                    }
                    // The worker thread's only job is to pass ValidatingEditor_RefreshDataSource
                    // to Threadings.BeginInvoke with this control, so the refresh is not run from
                    // inside this validation handler.
                    if (bRefreshView) {
                        // It cannot be called here directly.
                        System.Threading.Thread thread = new System.Threading.Thread(new ThreadStart(Thread_ValidatingEditor_RefreshDataSource));
                        thread.Start();
                    }
                }
            }
            else if (view.FocusedColumn.FieldName == "Colored") {
                // Colored is stored as a bool and passed on to the curve view straight away.
                peak.colored = Convert.ToBoolean(e.Value);
                peak.MemberModified = true;
                if (detectorCurve_UserControl != null && detectorCurve_UserControl.Disposing == false) {
                    detectorCurve_UserControl.UpdatePeak(peak);
                }
            }
            else if (view.FocusedColumn.FieldName == "Area" || view.FocusedColumn.FieldName == "Height") {
                if (view.FocusedColumn.FieldName == "Area") {
                    peak.area = MBRObj.ConvertObjToFloat(e.Value);
                }
                else if (view.FocusedColumn.FieldName == "Height") {
                    peak.height = MBRObj.ConvertObjToFloat(e.Value);
                }
                peak.MemberModified = true;
                peak_ValidatingEditor_Area_Height = peak;

				System.Threading.Thread thread = new System.Threading.Thread(new ThreadStart(Thread_ValidatingEditor_Area_Height));
                thread.Start();
            }
        }

        /// <summary>
        /// Runs on its own thread and only hands the UI-side refresh delegate to
        /// Threadings.BeginInvoke.
        /// </summary>
        private void Thread_ValidatingEditor_RefreshDataSource()
        {
            Threadings.BeginInvoke(this, validatingEditor_RefreshDataSourceDelegate, new object[0]);
        }

        /// <summary>
        /// Refreshes the grid, then has the sequence form's component calculations control update
        /// itself for its sample, if that control exists and has a sample; sequence.LinkedForm must
        /// be a Sequence_Form.
        /// </summary>
        public void ValidatingEditor_RefreshDataSource()
        {
            gridControl_DetectorPeak.RefreshDataSource();
            Sequence_Form sequence_Form = (Sequence_Form)sequence.LinkedForm;
            Sequence_UserControl sequence_UserControl = sequence_Form.sequence_UserControl;
            if (sequence_UserControl.stdComponetList_Calculations_UserControl != null &&
                sequence_UserControl.stdComponetList_Calculations_UserControl.sample != null) {
                sequence_UserControl.stdComponetList_Calculations_UserControl.UpdateControls(
                    sequence_UserControl.stdComponetList_Calculations_UserControl.sample);
            }
        }

        /// <summary>
        /// Same pattern as Thread_ValidatingEditor_RefreshDataSource, used for the Area and Height
        /// follow-up.
        /// </summary>
        private void Thread_ValidatingEditor_Area_Height()
        {
            Threadings.BeginInvoke(this, validatingEditor_Area_HeightDelegate, new object[0]);
        }

        public void ValidatingEditor_Area_Height()
        {
            // This uses the peak recorded when the edit was validated; without one, it reads the
            // focused row.
            Peak peak = peak_ValidatingEditor_Area_Height;
            // Reset at once, so a later call without a fresh validation falls back to the focused
            // row.
            peak_ValidatingEditor_Area_Height = null;
            if (peak == null) peak = peakList_Filtered[gridView_DetectorPeak.FocusedRowHandle];

            // Only a peak linked to a component makes its owning Sample run
            // CheckToSet_AveragedReady.
            if (peak.randomID_StdComponet != -1) {
                Sample sample_temp = (Sample)peak.Get_ParentObject("Sample");
                sample_temp.CheckToSet_AveragedReady(
                    Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, // To notify Generic (all peaks)
                    null,  // Although stdComponet should be the Peak.STDComponetName specified by peak.randomID, 
                    // stdComponetRatioList_order does not change, and process later on will get one from it.
                    peak, true);
            }
            
            // The grid refresh sits inside this check, so when there is no live curve view this
            // method does not refresh the grid.
            if (detectorCurve_UserControl != null && detectorCurve_UserControl.Disposing == false) {
                detectorCurve_UserControl.UpdatePeak(peak);
                gridControl_DetectorPeak.RefreshDataSource();
            }
        }

        /// <summary>
        /// Chooses the in-place editor for each cell: Color and GPC_Slices get a null repository
        /// item, and Name gets the component combo box.
        /// </summary>
        private void On_CustomRowCellEdit_gridView_DetectorPeak(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.Column.FieldName == "Color") {
                e.RepositoryItem = null;  
                
                return;
            }
            if (e.Column.FieldName == "Name") {

                if (repositoryItemComboBox_StdComponetNames != null) {
                    // The items are cleared and refilled from standards.stdComponetList on every
                    // call, so the choices follow the current component list.
                    repositoryItemComboBox_StdComponetNames.Items.Clear();
                }
                else {
                    repositoryItemComboBox_StdComponetNames = new RepositoryItemComboBox();
                }
                for (int i = 0; i < standards.stdComponetList.Count; i++) {
                    repositoryItemComboBox_StdComponetNames.Items.Add(standards.stdComponetList[i].Name);
                }
                repositoryItemComboBox_StdComponetNames.AutoHeight = false;
                repositoryItemComboBox_StdComponetNames.Name = "repositoryItemComboBox_StdComponetNames";
                
                e.RepositoryItem = repositoryItemComboBox_StdComponetNames;
                
                return;
            }

            if (e.Column.FieldName == "GPC_Slices") {
                e.RepositoryItem = null;  
                
                return;
            }
        }

        /// <summary>
        /// Draws every cell itself and marks it handled. The Color cell is filled with the peak's
        /// colour, Colored shows YES or NO, GPC_Slices shows the View phrase, and all other fields
        /// are drawn as right-aligned text taken from the peak.
        /// </summary>
        private void On_CustomDrawCell_gridView_DetectorPeak(object sender, RowCellCustomDrawEventArgs e)
        {
            GridView view = ( GridView )sender;
            // The row handle indexes peakList_Filtered directly, so grid rows and list entries
            // must stay in the same order; the column build turns sorting off for this reason.
            Peak peak = peakList_Filtered[e.RowHandle];

            if (e.Column.FieldName == "Color") {
                e.Graphics.FillRectangle(new SolidBrush(peak.Color), e.Bounds);
                e.Handled = true;
            }
            if (e.Column.FieldName == "Colored") {
                Font font = null;
                string str = ""; 
                if (peak.colored) {
                    str = "YES";
                }
                else {
                    str = "NO";
                }
                font = GraphicRelateds.GetFont(e.Graphics, e.Bounds, str, 8, mainForm.UsedFont);
                e.Graphics.DrawString(str, font, new SolidBrush(Color.Blue), e.Bounds);
                e.Handled = true;

                return;
            }
            

            if (e.Column.FieldName == "GPC_Slices") {
                Font font = GraphicRelateds.GetFont(e.Graphics, e.Bounds, mainForm.phraseList["View"], 8, mainForm.UsedFont);
                e.Graphics.DrawString(mainForm.phraseList["View"], font, new SolidBrush(Color.Blue), e.Bounds);
                e.Handled = true;

                return;
            }

            // The text comes from the peak's own formatting for the column's field name.
            string strDisplayedPeakPropertyString 
                = peak.GetDisplayedPeakPropertyString_Without_displayedPeakProperty(e.Column.FieldName);

            // Right alignment is done by hand: x is the right edge minus the measured width and y
            // is the cell top. With Bounds.Right = 200 and a 48-pixel string, the text starts at x
            // = 152.
            SizeF size = e.Graphics.MeasureString(strDisplayedPeakPropertyString, textFont_On_CustomDrawCell);
            System.Drawing.PointF point = new PointF(e.Bounds.Right - size.Width, e.Bounds.Top);

            e.Graphics.DrawString(strDisplayedPeakPropertyString, textFont_On_CustomDrawCell,
                new SolidBrush(Color.Black), point);
            
            e.Handled = true;
        }

        /// <summary>
        /// Mouse presses are hit-tested, and only row cells count. The Color cell opens a colour
        /// dialog seeded with the peak's colour; on OK it stores the colour, marks the peak
        /// modified and redraws the cell and the curve. The GPC_Slices cell opens GPC_Slices_Form
        /// modally for that peak.
        /// </summary>
        private void On_MouseDown_gridView_DetectorPeak(object sender, MouseEventArgs e)
        {
            GridHitInfo info = gridView_DetectorPeak.CalcHitInfo(new Point(e.X, e.Y));

            if (info.InRowCell == false) return;
            if (info.Column.FieldName == "Color") {
                Peak peak = peakList_Filtered[info.RowHandle];

                ColorDialog dlg = new ColorDialog();
                dlg.Color = peak.Color;
                if (dlg.ShowDialog(this) == DialogResult.OK) {
                    peak.color = dlg.Color;
                    peak.MemberModified = true;
                    gridView_DetectorPeak.InvalidateRowCell(info.RowHandle, info.Column);
                    gridView_DetectorPeak.UpdateCurrentRow();
                    if (detectorCurve_UserControl != null && detectorCurve_UserControl.Disposing == false) {
                        detectorCurve_UserControl.UpdatePeak(peakList_Filtered[info.RowHandle]);
                    }
                }
            }
            else if (info.Column.FieldName == "GPC_Slices") {
                GPC_Slices_Form gPC_Slices_Form = new GPC_Slices_Form(peakList_Filtered[info.RowHandle], mainForm, standards);
                gPC_Slices_Form.ShowDialog(this);
            }
        }

        /// <summary>
        /// The colour can only be changed through the dialog in On_MouseDown_gridView_DetectorPeak,
        /// so the in-place editor is cancelled for that column.
        /// </summary>
        private void gridView_DetectorPeak_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (gridView_DetectorPeak.FocusedColumn.FieldName == "Color") e.Cancel = true;
        }


        /// <summary>
        /// Detaches the KeyDown handler from the previous editor before tracking a new one, so only
        /// the latest editor keeps it; only Area and Height editors are tracked.
        /// </summary>
        private void gridView_DetectorPeak_ShownEditor(object sender, EventArgs e)
        {
            if (editor != null) {
                editor.KeyDown -= keyEventHandler_KeyDown;
                editor = null;
            }
            
            if (gridView_DetectorPeak.FocusedColumn.FieldName == "Area" ||
                gridView_DetectorPeak.FocusedColumn.FieldName == "Height") {
                editor = gridView_DetectorPeak.ActiveEditor;
                keyEventHandler_KeyDown = new KeyEventHandler(this.editor_KeyDown);
                editor.KeyDown += keyEventHandler_KeyDown;
            }
        }

        /// <summary>
        /// Any key pressed with Ctrl held in an Area or Height editor makes that column editable if
        /// it was locked. The setting stays on that column object until
        /// DO_Load_gridControl_DetectorPeak rebuilds the columns.
        /// </summary>
        private void editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control == true) {
                if (gridView_DetectorPeak.FocusedColumn.FieldName == "Area" ||
                    gridView_DetectorPeak.FocusedColumn.FieldName == "Height") {
                    if (gridView_DetectorPeak.FocusedColumn.OptionsColumn.AllowEdit == false) {
                        // Setting to editable
                        gridView_DetectorPeak.FocusedColumn.OptionsColumn.AllowEdit = true;
                    }
                }
            }
        }

        private void gridView_DetectorPeak_MouseUp(object sender, MouseEventArgs e)
        {
            GridHitInfo hitInfo = gridView_DetectorPeak.CalcHitInfo(new Point(e.X, e.Y));
            if (hitInfo.InColumn == false) return;
        }

        private void gridView_DetectorPeak_DragObjectDrop(object sender, DevExpress.XtraGrid.Views.Base.DragObjectDropEventArgs e)
        {
        }

        private void gridControl_DetectorPeak_HandleDestroyed(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// DetailHeight is the grid's client height minus one and a half top-bar heights; for
        /// example, 300 - (int)(24 * 1.5) = 264.
        /// </summary>
        private void gridControl_DetectorPeak_SizeChanged(object sender, EventArgs e)
        {
            int barDockControlTop_height;
            barDockControlTop_height = this.barDockControlTop.Size.Height;
            this.gridView_DetectorPeak.DetailHeight = this.gridControl_DetectorPeak.ClientSize.Height - (int)(barDockControlTop_height * 1.5); ;
        }


        /// <summary>
        /// Text export: asks for a target file, then for the peak properties to include, then
        /// writes the peaks of the current view filter as ASCII and opens the file with its
        /// associated program.
        /// </summary>
        private void barButtonItem_TextFile_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SaveFileDialog FD = new SaveFileDialog();
            FD.DefaultExt = "txt";
            FD.InitialDirectory = mainForm.systemDirectory + @"\ExportedRawDataFiles_TXT";
            FD.Title = mainForm.phraseList["Please keyin or select a text file(ASCII file) name to save the Data"];
            if (FD.ShowDialog(this) != DialogResult.OK) return;
            FD.Dispose();

            DisplayedPeakPropertyList displayedPeakPropertyList = new DisplayedPeakPropertyList(null);
            displayedPeakPropertyList.sequenceForReference = sequence;
            displayedPeakPropertyList.mainForm = mainForm;
            // The property defaults follow the standards usage. LCGC starts from Generic_All with
            // Generic selected, GPC uses the Standard or Unknown GPC set that matches the sample,
            // and any other combination keeps the list as constructed.
            if (sequence.standards.usage == Standards.enum_Usage.LCGC) {
                displayedPeakPropertyList.UpdateDefaultList(PeakList.enum_Usage.Generic_All);
                displayedPeakPropertyList.Select(PeakList.enum_Usage.Generic);
            }
            else if (sequence.standards.usage == Standards.enum_Usage.GPC) {
                if (sample.calculations_usage == Calculations.enum_Usage.Standard) {
                    displayedPeakPropertyList.UpdateDefaultList(PeakList.enum_Usage.Generic_GPC_Standard);
                    displayedPeakPropertyList.Select(PeakList.enum_Usage.Generic_GPC_Standard);
                }
                else if (sample.calculations_usage == Calculations.enum_Usage.Unknown) {
                    displayedPeakPropertyList.UpdateDefaultList(PeakList.enum_Usage.Generic_GPC_Unknown);
                    displayedPeakPropertyList.Select(PeakList.enum_Usage.Generic_GPC_Unknown);
                }
            }
            GenericListForMultiSelectionForm genericListForMultiSelectionForm = new GenericListForMultiSelectionForm();
            genericListForMultiSelectionForm.mainForm = mainForm;
            genericListForMultiSelectionForm.usage
                = GenericListForMultiSelectionForm.enum_Usage.SelectedDisplayedPeakProperty;
            genericListForMultiSelectionForm.dataSource = displayedPeakPropertyList;
            // The export runs only if the property dialog returns OK and detectorData.notIDCPI is
            // signalled within 10 seconds; on a timeout nothing is exported and no message is
            // shown. The handle is reset for the length of the export and set again afterwards.
            if (genericListForMultiSelectionForm.dataSource != null &&
                genericListForMultiSelectionForm.ShowDialog() == DialogResult.OK &&
                detectorData.notIDCPI.WaitOne(10000, true)) {
                detectorData.notIDCPI.Reset();

                InstrumentServer peakListCalculationServer = null;
                detectorData.Export_peakList(FD.FileName, GenericIOs.enum_FileFormats.ASCII, 
                    displayedPeakPropertyList, ref peakListCalculationServer, "", -1, detectorData.peakListViewFilters);

                detectorData.notIDCPI.Set();

                GenericIOs.OpenWithAssociatedProgram(FD.FileName);
            }
        }

        /// <summary>
        /// Same flow as the text export, but with no file dialog and no opening afterwards: an
        /// empty file name and the Excel format are passed to Export_peakList.
        /// </summary>
        private void barButtonItem_ExcelFile_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DisplayedPeakPropertyList displayedPeakPropertyList = new DisplayedPeakPropertyList(null);
            displayedPeakPropertyList.sequenceForReference = sequence;
            displayedPeakPropertyList.mainForm = mainForm;
            // Same property selection as in the text export.
            if (sequence.standards.usage == Standards.enum_Usage.LCGC) {
                displayedPeakPropertyList.UpdateDefaultList(PeakList.enum_Usage.Generic_All);
                displayedPeakPropertyList.Select(PeakList.enum_Usage.Generic);
            }
            else if (sequence.standards.usage == Standards.enum_Usage.GPC) {
                if (sample.calculations_usage == Calculations.enum_Usage.Standard) {
                    displayedPeakPropertyList.UpdateDefaultList(PeakList.enum_Usage.Generic_GPC_Standard);
                    displayedPeakPropertyList.Select(PeakList.enum_Usage.Generic_GPC_Standard);
                }
                else if (sample.calculations_usage == Calculations.enum_Usage.Unknown) {
                    displayedPeakPropertyList.UpdateDefaultList(PeakList.enum_Usage.Generic_GPC_Unknown);
                    displayedPeakPropertyList.Select(PeakList.enum_Usage.Generic_GPC_Unknown);
                }
            }
            GenericListForMultiSelectionForm genericListForMultiSelectionForm = new GenericListForMultiSelectionForm();
            genericListForMultiSelectionForm.mainForm = mainForm;
            genericListForMultiSelectionForm.usage
                = GenericListForMultiSelectionForm.enum_Usage.SelectedDisplayedPeakProperty;
            genericListForMultiSelectionForm.dataSource = displayedPeakPropertyList;
            if (genericListForMultiSelectionForm.dataSource != null &&
                genericListForMultiSelectionForm.ShowDialog() == DialogResult.OK &&
                detectorData.notIDCPI.WaitOne(10000, true)) {
                detectorData.notIDCPI.Reset();

                InstrumentServer peakListCalculationServer = null;
                detectorData.Export_peakList("", GenericIOs.enum_FileFormats.Excel,
                    displayedPeakPropertyList, ref peakListCalculationServer, "", -1, detectorData.peakListViewFilters);

                detectorData.notIDCPI.Set();
            }
        }

        /// <summary>
        /// Switches the view to the Searched list unless it is already active. The list reload is
        /// queued with BeginInvoke and runs after this handler returns, so the curve view's Refresh
        /// is called before the reload.
        /// </summary>
        private void barCheckItem_Searched_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (detectorData.PeakListViewFilters == DetectorData.enum_PeakListViewFilters.Searched) return;

            detectorData.PeakListViewFilters = DetectorData.enum_PeakListViewFilters.Searched;
            barCheckItem_Searched.Checked = true;
            barCheckItem_Filtered.Checked = false;

            this.BeginInvoke(update_peakList_Filtered_Delegate,
                enum_Update_peakList_Filtered_Purposes.Retrieve_PeakList_Filtered,
                null, -1);
            if (detectorCurve_UserControl != null && detectorCurve_UserControl.Disposing == false) {
                detectorCurve_UserControl.Refresh();
            }
        }

        /// <summary>
        /// Mirror of barCheckItem_Searched_ItemClick for the Filtered list.
        /// </summary>
        private void barCheckItem_Filtered_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (detectorData.PeakListViewFilters == DetectorData.enum_PeakListViewFilters.Filtered) return;
            
            detectorData.PeakListViewFilters = DetectorData.enum_PeakListViewFilters.Filtered;
            barCheckItem_Searched.Checked = false;
            barCheckItem_Filtered.Checked = true;

            this.BeginInvoke(update_peakList_Filtered_Delegate,
                enum_Update_peakList_Filtered_Purposes.Retrieve_PeakList_Filtered,
                null, -1);
            if (detectorCurve_UserControl != null && detectorCurve_UserControl.Disposing == false) {
                detectorCurve_UserControl.Refresh();
            }
        }

        /// <summary>
        /// Copies this detector's view filter to the whole sequence and updates the sequence's user
        /// controls; while the sequence has a steps scheduler it shows a message and changes
        /// nothing.
        /// </summary>
        private void barButtonItem_ApplyToAllSamples_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Sequence sequence_temp = (Sequence)detectorData.Get_ParentObject("Sequence");
            if (sequence_temp.stepsScheduler != null) {
                MessageBox.Show(mainForm.phraseList["The Sequence is running"]);
                return;
            }
            sequence_temp.CopyFrom_PeakListViewFilter(detectorData);
            sequence_temp.Update_UserControls_PeakListViewFilter(detectorData);
        }

        private void barButtonItem_Test_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Signatures used with BeginInvoke for the deferred list update and the two validation
        /// follow-ups.
        /// </summary>
        public delegate void Update_peakList_Filtered_Delegate(enum_Update_peakList_Filtered_Purposes purpose, Peak peak, int index);
        public delegate void ValidatingEditor_Area_HeightDelegate();
        public delegate void ValidatingEditor_RefreshDataSourceDelegate();

        /// <summary>
        /// Purposes accepted by Update_peakList_Filtered; that method treats Add, Insert and Remove
        /// as Retrieve.
        /// </summary>
        public enum enum_Update_peakList_Filtered_Purposes
        {
            Retrieve_PeakList_Filtered = 0,
            Add_PeakList_Filtered = 1,
            Insert_PeakList_Filtered = 2,
            Remove_PeakList_Filtered = 3,
            Clear_PeakList_Filtered = 4,
            Refresh_DetectorCurve_UserControl = 5,
        }
	}
}
