/*
 * Hosts a calibration-curve view split in two: a picture box on the left where a helper tag object
 * draws and handles mouse input, and a grid on the right listing calibration data. The host must
 * set the public context fields (sequence, stdComponet, caliCurves_UserControl, mainForm) before
 * the first Load. Load then picks the DetectorData curve, wires the picture box events to the tag,
 * fills the grid and triggers a layout and repaint. Other code redraws the control through the
 * public delegates, and Dispose breaks the back-links between this control, the data and the tag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Repository;
using ChromManager;

namespace CaliCurve
{
	/// <summary>
	/// User control that pairs a curve drawing with its calibration table; almost all behaviour
	/// depends on the public fields below being filled in by the owner before Load.
	/// </summary>
	public class DetectorCurve_UserControl : System.Windows.Forms.UserControl
	{
		public PictureBox pictureBox_DetectorCurve;
	    private DevExpress.XtraBars.BarManager barManager1;
	    private DevExpress.XtraBars.BarDockControl barDockControlTop;
	    private DevExpress.XtraBars.BarDockControl barDockControlBottom;
	    private DevExpress.XtraBars.BarDockControl barDockControlLeft;
	    private DevExpress.XtraBars.BarDockControl barDockControlRight;
	    private DevExpress.XtraBars.Bar bar1;
	    private DevExpress.XtraBars.BarSubItem barSubItem_Edit;
	    private DevExpress.XtraBars.BarSubItem barSubItem_View;
	    private DevExpress.XtraBars.BarButtonItem barButtonItem_Print;
	    private DevExpress.XtraBars.BarButtonItem barButtonItem_Copy;
	    private DevExpress.XtraBars.BarButtonItem barButtonItem_DisplayedCurveList;
	    private DevExpress.XtraBars.BarButtonItem barButtonItem_InitialDisplayedRanges;
	    /// <summary>
	    /// Context supplied by the owner; standards, detectorDataList and detectorData are
	    /// overwritten in DO_DetectorCurve_UserControl_Load rather than read from the owner.
	    /// </summary>
	    public DetectorData detectorData = null;
	    public DetectorDataList detectorDataList = null;
	    public ChromManager.Standards standards = null;
	    public ChromManager.Sequence sequence = null;
	    public ChromManager.StepList stepList = null;
	    public ChromManager.SamplePlate samplePlate = null;
	    public ChromManager.StdComponet stdComponet = null;
	    public ChromManager.MainForm mainForm = null;
	    public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;
	    public PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag = null;
	    public ChromManager.CaliCurves_UserControl caliCurves_UserControl = null;

		/// <summary>
		/// Handed out so other code can ask for a partial redraw covering the time span from
		/// beginTime_detectorPoint to endTime_detectorPoint; it is bound to UpdateRawData during
		/// load.
		/// </summary>
		public delegate void UpdateRawData_Delegate(
			float beginTime_detectorPoint, float endTime_detectorPoint);
		public UpdateRawData_Delegate updateRawData_Delegate = null;
		public delegate void UpdateProgressingControls_Delegate(enum_UpdateProgressingControls_Purposes purpose, 
			float progressPercent, string displayedText);
		public UpdateProgressingControls_Delegate updateProgressingControls_Delegate = null;
		public delegate void InitialDisplayedRanges_Delegate();
		public InitialDisplayedRanges_Delegate initialDisplayedRanges_Delegate = null;
		private DevExpress.XtraGrid.GridControl gridControl_CaliData;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView_CaliData;
		public enum enum_UpdateProgressingControls_Purposes{Detector_Scheduler, ProgressPercent, 
			Clear, Dispose};

		public delegate void UpdateNoiseDisplay_Delegate(string status);
		public UpdateNoiseDisplay_Delegate updateNoiseDisplay_Delegate = null;
		public delegate void UpdateDisplayedDataRanges_Delegate();
		public UpdateDisplayedDataRanges_Delegate updateDisplayedDataRanges_Delegate = null;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;

		/// <summary>
		/// Set on the first Load so that later Load events do not subscribe the picture box
		/// handlers a second time.
		/// </summary>
		public bool loaded = false;
		///<summary>
		/// Required designer variable.
		///</summary>
		private System.ComponentModel.Container components = null;

		public DetectorCurve_UserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBox_DetectorCurve = new System.Windows.Forms.PictureBox();
			this.barManager1 = new DevExpress.XtraBars.BarManager();
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.barSubItem_View = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_DisplayedCurveList = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_InitialDisplayedRanges = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_Edit = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_Copy = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_Print = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.gridControl_CaliData = new DevExpress.XtraGrid.GridControl();
			this.gridView_CaliData = new DevExpress.XtraGrid.Views.Grid.GridView();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_CaliData)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_CaliData)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox_DetectorCurve
			// 
			this.pictureBox_DetectorCurve.Location = new System.Drawing.Point(0, 40);
			this.pictureBox_DetectorCurve.Name = "pictureBox_DetectorCurve";
			this.pictureBox_DetectorCurve.Size = new System.Drawing.Size(280, 208);
			this.pictureBox_DetectorCurve.TabIndex = 0;
			this.pictureBox_DetectorCurve.TabStop = false;
			this.pictureBox_DetectorCurve.DoubleClick += new System.EventHandler(this.pictureBox_DetectorCurve_DoubleClick);
			// 
			// barManager1
			// 
			this.barManager1.AllowCustomization = false;
			this.barManager1.AllowQuickCustomization = false;
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
																																this.bar1});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
																															this.barSubItem_Edit,
																															this.barSubItem_View,
																															this.barButtonItem_Print,
																															this.barButtonItem_Copy,
																															this.barButtonItem_DisplayedCurveList,
																															this.barButtonItem_InitialDisplayedRanges});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 10;
			this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
																																				 this.repositoryItemTextEdit1});
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 1";
			this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																																				new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_View),
																																				new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Edit),
																																				new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Print)});
			this.bar1.OptionsBar.AllowQuickCustomization = false;
			this.bar1.OptionsBar.DisableCustomization = true;
			this.bar1.OptionsBar.DrawDragBorder = false;
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "Custom 1";
			// 
			// barSubItem_View
			// 
			this.barSubItem_View.Caption = "View";
			this.barSubItem_View.Id = 5;
			this.barSubItem_View.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																																					 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_DisplayedCurveList),
																																					 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_InitialDisplayedRanges)});
			this.barSubItem_View.Name = "barSubItem_View";
			// 
			// barButtonItem_DisplayedCurveList
			// 
			this.barButtonItem_DisplayedCurveList.Caption = "Displayed Curve List";
			this.barButtonItem_DisplayedCurveList.Id = 8;
			this.barButtonItem_DisplayedCurveList.Name = "barButtonItem_DisplayedCurveList";
			this.barButtonItem_DisplayedCurveList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_DisplayedCurveList_ItemClick);
			// 
			// barButtonItem_InitialDisplayedRanges
			// 
			this.barButtonItem_InitialDisplayedRanges.Caption = "Initial displayed ranges";
			this.barButtonItem_InitialDisplayedRanges.Id = 9;
			this.barButtonItem_InitialDisplayedRanges.Name = "barButtonItem_InitialDisplayedRanges";
			this.barButtonItem_InitialDisplayedRanges.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_InitialDisplayedRanges_ItemClick);
			// 
			// barSubItem_Edit
			// 
			this.barSubItem_Edit.Caption = "Edit";
			this.barSubItem_Edit.Id = 4;
			this.barSubItem_Edit.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																																					 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Copy)});
			this.barSubItem_Edit.Name = "barSubItem_Edit";
			// 
			// barButtonItem_Copy
			// 
			this.barButtonItem_Copy.Caption = "Copy";
			this.barButtonItem_Copy.Id = 7;
			this.barButtonItem_Copy.Name = "barButtonItem_Copy";
			// 
			// barButtonItem_Print
			// 
			this.barButtonItem_Print.Caption = "Print";
			this.barButtonItem_Print.Id = 6;
			this.barButtonItem_Print.Name = "barButtonItem_Print";
			// 
			// repositoryItemTextEdit1
			// 
			this.repositoryItemTextEdit1.AutoHeight = false;
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// gridControl_CaliData
			// 
			this.gridControl_CaliData.EmbeddedNavigator.Name = "";
			this.gridControl_CaliData.Location = new System.Drawing.Point(288, 32);
			this.gridControl_CaliData.MainView = this.gridView_CaliData;
			this.gridControl_CaliData.Name = "gridControl_CaliData";
			this.gridControl_CaliData.Size = new System.Drawing.Size(288, 216);
			this.gridControl_CaliData.TabIndex = 4;
			this.gridControl_CaliData.Text = "gridControl1";
			// 
			// gridView_CaliData
			// 
			this.gridView_CaliData.GridControl = this.gridControl_CaliData;
			this.gridView_CaliData.Name = "gridView_CaliData";
			this.gridView_CaliData.OptionsView.ShowColumnHeaders = false;
			this.gridView_CaliData.OptionsView.ShowGroupPanel = false;
			// 
			// DetectorCurve_UserControl
			// 
			this.Controls.Add(this.gridControl_CaliData);
			this.Controls.Add(this.pictureBox_DetectorCurve);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "DetectorCurve_UserControl";
			this.Size = new System.Drawing.Size(592, 272);
			this.Load += new System.EventHandler(this.DetectorCurve_UserControl_Load);
			this.SizeChanged += new System.EventHandler(this.DetectorCurve_UserControl_SizeChanged);
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl_CaliData)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView_CaliData)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public void On_SizeChanged_DockPanel(Object sender, System.EventArgs e)
		{
			// Matches the dock panel's client area, which raises SizeChanged and so re-lays out
			// the picture box and the grid.
			this.Size = new System.Drawing.Size(dockPanel.ClientSize.Width, dockPanel.ClientSize.Height);
		}

		private void DetectorCurve_UserControl_Load(object sender, System.EventArgs e)
		{
			if(loaded) return;
			loaded = true;
			DO_DetectorCurve_UserControl_Load();
			DO_Load_gridControl_CaliData();
			// The order matters: the first call sets standards, detectorData and the tag, and both
			// later calls read them.
			UpdateUsedDetectorData();
		}//DetectorCurve_UserControl_Load

		public void DO_DetectorCurve_UserControl_Load()
		{
			// The sequence is read without a null check, so it must be assigned before Load.
			this.standards = this.sequence.standards;

			// By area, an LCGC standard uses the curve at the component's index, while GPC always
			// uses the first curve. By height, the index is taken from the component whatever the
			// usage.
			if(this.caliCurves_UserControl.byArea_ByHeight == 
				DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea)
			{
				this.detectorDataList = this.standards.caliCurveList_ByArea;

				if(this.sequence.standards.usage 
					== ChromManager.Standards.enum_Usage.LCGC)
				{
					this.detectorData = this.standards.caliCurveList_ByArea[
						(int) this.stdComponet.IndexInList];
				}
				else if(this.sequence.standards.usage 
					== ChromManager.Standards.enum_Usage.GPC)
				{
					this.detectorData = this.standards.caliCurveList_ByArea[0];
				}
			}
			else if(this.caliCurves_UserControl.byArea_ByHeight == 
				DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByHeight)
			{
				this.detectorDataList = this.standards.caliCurveList_ByHeight;
				this.detectorData = this.standards.caliCurveList_ByHeight[
					(int) this.stdComponet.IndexInList];
			}

			// set the delegates;
			this.updateRawData_Delegate = new 
					UpdateRawData_Delegate(UpdateRawData);
			this.initialDisplayedRanges_Delegate = new 
				InitialDisplayedRanges_Delegate(InitialDisplayedRanges);
			this.updateDisplayedDataRanges_Delegate = new 
				UpdateDisplayedDataRanges_Delegate(SetDisplayedDataRanges);
			
			// The tag object receives all the picture box's drawing and mouse events and keeps
			// references back to this control and its data.
			this.pictureBox_DetectorCurve_Tag = new 
				PictureBox_DetectorCurve_Tag(this.pictureBox_DetectorCurve);
			this.pictureBox_DetectorCurve_Tag.detectorCurve_UserControl = this;
			this.pictureBox_DetectorCurve_Tag.detectorData = this.detectorData;
			// Lets the data reach this control; the link is cleared again in
			// DetectorCurve_UserControl_Disposed.
			this.detectorData.detectorCurve_UserControl = this;
			this.pictureBox_DetectorCurve.SizeChanged += 
				new EventHandler(this.pictureBox_DetectorCurve_Tag.On_SizeChanged);
			this.pictureBox_DetectorCurve.Paint+= new 
				System.Windows.Forms.PaintEventHandler(
				this.pictureBox_DetectorCurve_Tag.On_Paint);
			this.pictureBox_DetectorCurve.MouseEnter += new 
				EventHandler(this.pictureBox_DetectorCurve_Tag.On_MouseEnter);
			this.pictureBox_DetectorCurve.MouseLeave += new 
				EventHandler(this.pictureBox_DetectorCurve_Tag.On_MouseLeave);
			this.pictureBox_DetectorCurve.MouseDown += new MouseEventHandler(
				this.pictureBox_DetectorCurve_Tag.On_MouseDown);
			this.pictureBox_DetectorCurve.MouseMove += new MouseEventHandler(
				this.pictureBox_DetectorCurve_Tag.On_MouseMove);
			this.pictureBox_DetectorCurve.MouseUp += new MouseEventHandler(
				this.pictureBox_DetectorCurve_Tag.On_MouseUp);
			this.pictureBox_DetectorCurve.MouseWheel += new MouseEventHandler(
				this.pictureBox_DetectorCurve_Tag.On_MouseWheel);
			this.pictureBox_DetectorCurve.LostFocus += new System.EventHandler(
				this.pictureBox_DetectorCurve_Tag.On_LostFocus);
			// The designer has already wired pictureBox_DetectorCurve_DoubleClick, so a
			// double-click runs both that handler and the tag's handler.
			this.pictureBox_DetectorCurve.DoubleClick += new EventHandler(
				this.pictureBox_DetectorCurve_Tag.On_DoubleClick);

			this.Disposed += new EventHandler(
				this.DetectorCurve_UserControl_Disposed);

			this.UpdatePhrases();
		}//DO_DetectorCurve_UserControl_Load

		/// <summary>
		/// Each menu caption is looked up in mainForm.phraseList using its English text as the key.
		/// Each item also takes mainForm.UsedFont, so this can be called again after a language or
		/// font change.
		/// </summary>
		public void UpdatePhrases()
		{
			this.barSubItem_View.Caption = 
				this.mainForm.phraseList["View"];
			this.barSubItem_View.UseOwnFont = true;
			this.barSubItem_View.OwnFont = (Font) this.mainForm.UsedFont;
			this.barButtonItem_DisplayedCurveList.Caption = 
				this.mainForm.phraseList["Displayed Curve List"];
			this.barButtonItem_DisplayedCurveList.UseOwnFont = true;
			this.barButtonItem_DisplayedCurveList.OwnFont = (Font) this.mainForm.UsedFont;
			this.barButtonItem_InitialDisplayedRanges.Caption = 
				this.mainForm.phraseList["Initial displayed ranges"];
			this.barButtonItem_InitialDisplayedRanges.UseOwnFont = true;
			this.barButtonItem_InitialDisplayedRanges.OwnFont = (Font) this.mainForm.UsedFont;
			this.barSubItem_Edit.Caption = 
				this.mainForm.phraseList["Edit"];
			this.barSubItem_Edit.UseOwnFont = true;
			this.barSubItem_Edit.OwnFont = (Font) this.mainForm.UsedFont;
			this.barButtonItem_Copy.Caption = 
				this.mainForm.phraseList["Copy"];
			this.barButtonItem_Copy.UseOwnFont = true;
			this.barButtonItem_Copy.OwnFont = (Font) this.mainForm.UsedFont;
			this.barButtonItem_Print.Caption = 
				this.mainForm.phraseList["Print"];
			this.barButtonItem_Print.UseOwnFont = true;
			this.barButtonItem_Print.OwnFont = (Font) this.mainForm.UsedFont;
		}//UpdatePhrases
		
		/// <summary>
		/// Brings the view in line with the current detectorData: it applies the curve list's back
		/// colour and computes default ranges only when none are saved. It then repoints the tag
		/// and the data at this control and redoes the layout. Refresh repaints at once, so the
		/// paint handler sees the layout signal that was just set.
		/// </summary>
		public void UpdateUsedDetectorData()
		{
			this.pictureBox_DetectorCurve.BackColor 
				= this.detectorData.displayedCurveList.BackColor;
			if(!this.detectorData.displayedCurveList.DisplayedRangeSaved)
			{
				this.detectorData.InitialDisplayedRanges(
					this.detectorData.displayedCurveList);
			}

			this.pictureBox_DetectorCurve_Tag.detectorCurve_UserControl = this;
			this.pictureBox_DetectorCurve_Tag.detectorData = this.detectorData;
			this.detectorData.detectorCurve_UserControl = this;
			
			this.Do_SizeChanged();
			this.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set(); // rearrange the layout

			this.pictureBox_DetectorCurve.Refresh();
		}//UpdateUsedDetectorData

		/// <summary>
		/// Rebinds the grid for the current standard. Any previous columns and data source are
		/// dropped first so the new source generates its own columns.
		/// </summary>
		public void DO_Load_gridControl_CaliData()
		{
			this.gridView_CaliData.BeginUpdate();
			this.gridControl_CaliData.SuspendLayout();
			
			if(this.gridControl_CaliData.DataSource != null)
			{
				this.gridView_CaliData.Columns.Clear();
				this.gridControl_CaliData.DataSource = null;
			}

			// LCGC calibration data comes from the component itself, while GPC data comes from the
			// whole standard. Both use the area-or-height choice, the sample and the channel from
			// caliCurves_UserControl.
			if(this.standards.usage == ChromManager.Standards.enum_Usage.LCGC)
			{
				if(this.caliCurves_UserControl != null)
				{
					this.gridControl_CaliData.DataSource = this.stdComponet.GetCaliData(
						this.caliCurves_UserControl.byArea_ByHeight, 
						this.caliCurves_UserControl.sample, 
						this.caliCurves_UserControl.displayedChannel);
				}
				else
				{
					this.gridControl_CaliData.DataSource = this.stdComponet.GetCaliData(
						this.caliCurves_UserControl.byArea_ByHeight,
						null,
						this.caliCurves_UserControl.displayedChannel);
				}
			}
			else if(this.standards.usage == ChromManager.Standards.enum_Usage.GPC)
			{
				this.gridControl_CaliData.DataSource = this.standards.GetCaliData_GPC(
					this.caliCurves_UserControl.byArea_ByHeight, 
					this.caliCurves_UserControl.sample, 
					this.caliCurves_UserControl.displayedChannel);
			}
			this.gridView_CaliData = (GridView) this.gridControl_CaliData.MainView;
			this.gridView_CaliData.OptionsCustomization.AllowSort = false;
			this.gridView_CaliData.OptionsSelection.MultiSelect = false;
			this.gridView_CaliData.OptionsView.ColumnAutoWidth=true;
			this.gridView_CaliData.OptionsView.ShowGroupPanel = false;

			this.gridView_CaliData.DetailHeight = 30;
			
			// By default hide every column
			for(int i=0; i< this.gridView_CaliData.Columns.Count; i++)
			{
				this.gridView_CaliData.Columns[i].VisibleIndex=-1;          
			}
			this.gridView_CaliData.Columns["Name"].VisibleIndex=0;         
			this.gridView_CaliData.Columns["Name"].Width=80;
			this.gridView_CaliData.Columns["Name"].Caption=
				this.mainForm.phraseList["#"];
			this.gridView_CaliData.Columns["Name"].Options |= ColumnOptions.ReadOnly;

			this.gridView_CaliData.EndUpdate();
			this.gridControl_CaliData.ResumeLayout();
		}//DO_Load_gridControl_CaliData

		private void DetectorCurve_UserControl_SizeChanged(object sender, System.EventArgs e)
		{
			this.Do_SizeChanged();
		}//DetectorCurve_UserControl_SizeChanged

		/// <summary>
		/// The picture box takes the left half below the menu bar and the grid takes the right
		/// half, with 2 px gaps. For example, a 592×272 client with a 24 px bar gives a 296×248
		/// picture at (0,24) and a 294×224 grid at (298,24). The grid height subtracts the bar
		/// twice.
		/// </summary>
		public void Do_SizeChanged()
		{
			int barHeight = this.barDockControlTop.Size.Height;
			
			this.pictureBox_DetectorCurve.Size = new System.Drawing.Size(
				this.ClientRectangle.Width / 2, 
				this.ClientRectangle.Height - barHeight);
			this.pictureBox_DetectorCurve.Location = new System.Drawing.Point(0, barHeight);
			
			this.gridControl_CaliData.Size = new System.Drawing.Size(
				this.ClientRectangle.Width / 2 - 2, 
				this.ClientRectangle.Height - barHeight * 2);
			this.gridControl_CaliData.Location = new System.Drawing.Point(
				this.ClientRectangle.Width / 2 + 2, barHeight);
		}//Do_SizeChanged

		/// <summary>
		/// Draws straight onto a new Graphics from CreateGraphics instead of waiting for Paint,
		/// passing the tag the picture's client rectangle and the requested time span.
		/// </summary>
		private void UpdateRawData(
			float beginTime_detectorPoint, float endTime_detectorPoint)
		{
			try
			{
				this.pictureBox_DetectorCurve_Tag.On_DaqUpdate(
					this.pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.ClientRectangle, 
					this.pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.CreateGraphics(),
					beginTime_detectorPoint, endTime_detectorPoint, 
					detectorData);
			}
			catch
			{
			}
		}//UpdateRawData

		/// <summary>
		/// Reached through initialDisplayedRanges_Delegate. Unlike the menu and double-click
		/// handlers, it passes null instead of displayedCurveList; how null is handled is decided
		/// inside DetectorData.InitialDisplayedRanges.
		/// </summary>
		public void InitialDisplayedRanges()
		{
			this.detectorData.InitialDisplayedRanges(null);
			this.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
			this.pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
		}//InitialDisplayedRanges

		/// <summary>
		/// Only signals a layout rearrangement and repaints; the ranges themselves must already
		/// have been changed by the caller.
		/// </summary>
		public void SetDisplayedDataRanges()
		{
			this.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
			this.pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
		}//SetDisplayedDataRanges

		private void barButtonItem_DisplayedCurveList_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The dialog edits displayedCurveList directly and is modal, so the layout signal and
			// repaint after it reflect any changes the user made.
			DisplayedCurveList_Form displayedCurveList_Form = new 
				DisplayedCurveList_Form(
				this.detectorData.displayedCurveList, 
				this.mainForm);
			displayedCurveList_Form.detectorCurve_UserControl = this;
			displayedCurveList_Form.ShowDialog(this);
			displayedCurveList_Form.Dispose();
			this.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
			this.pictureBox_DetectorCurve.Refresh();
		}//barButtonItem_DisplayedCurveList_ItemClick

		/// <summary>
		/// A double-click resets the view to its default ranges; the menu item below does the same.
		/// </summary>
		private void pictureBox_DetectorCurve_DoubleClick(object sender, System.EventArgs e)
		{
			this.detectorData.InitialDisplayedRanges(
				this.detectorData.displayedCurveList);
			this.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
			this.pictureBox_DetectorCurve.Refresh();
		}//pictureBox_DetectorCurve_DoubleClick

		private void barButtonItem_InitialDisplayedRanges_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.detectorData.InitialDisplayedRanges(
				this.detectorData.displayedCurveList);
			this.pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
			this.pictureBox_DetectorCurve.Refresh();
		}//barButtonItem_InitialDisplayedRanges_ItemClick

		/// <summary>
		/// Clears the data's reference to this control and lets the tag release its own state.
		/// </summary>
		public void DetectorCurve_UserControl_Disposed(Object sender, EventArgs e)
		{
			this.detectorData.detectorCurve_UserControl = null;
			this.pictureBox_DetectorCurve_Tag.On_DetectorCurve_UserControl_Disposed();
		}

	}//DetectorCurve_UserControl class
}//CaliCurve namespace  
