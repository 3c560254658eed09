/*
 * Hosts the chromatogram view for one detector's data in a sample run. It combines a menu bar of
 * run, save, edit, view, data, calculation, print and window commands with a picture box for the
 * curve, and a progress strip and a noise strip above the curve. Load wires everything once: it
 * creates a PictureBox_DetectorCurve_Tag that takes over painting, mouse input and the
 * peak-editing menu items, and it binds the public delegates other code uses to push raw data,
 * progress, noise text and repaints. Those update paths draw only after winning a non-blocking try
 * on the sample run form's mutex. Data-changing commands hold detectorData.notIDCPI reset while
 * they work and set it again on every exit. Copy and paste pass detector data through a binary
 * file in a temporary folder, and printing lays out a title, the curve and a peak table on one
 * page.
 */
namespace ChromManager
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Drawing.Printing;
	using System.Drawing.Text;
	using System.Threading;
	using System.Runtime.Serialization.Formatters.Binary;

	using DevExpress.XtraEditors;
	using DevExpress.Utils;
	using DevExpress.XtraBars;



	/// <summary>
	/// User control tied to a single DetectorData. Load reads mainForm, sequence, sampleRun,
	/// detectorData and gUI_TimeProgram_UserControl without null checks, so the owner must assign
	/// them before the control is first loaded.
	/// </summary>
	public class DetectorCurve_UserControl : System.Windows.Forms.UserControl
	{
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.Bar bar1;
		/// <summary>
		/// Print job whose PrintPage handler draws the one-page report; only the Simple Print
		/// command starts it.
		/// </summary>
		private System.Drawing.Printing.PrintDocument printDocument1;

		/// <summary>
		/// Purpose of the latest progress update, which Do_SizeChanged uses to decide whether the
		/// progress strip is shown. Dispose hides it, Detector_Scheduler shows it only while the
		/// detector scheduler's not-running handle is unsignaled, and Clear or ProgressPercent
		/// always show it.
		/// </summary>
		public enum enum_UpdateProgressingControls_Purposes
		{
			Detector_Scheduler, ProgressPercent, Clear, Dispose
		}

		/// <summary>
		/// Pushes new raw detector points lying between two times onto the curve; the field stays
		/// null until Load binds it to UpdateRawData, so callers must expect null before the
		/// control has loaded.
		/// </summary>
		public delegate void UpdateRawData_Delegate(float beginTime_detectorPoint, float endTime_detectorPoint);
		public UpdateRawData_Delegate updateRawData_Delegate = null;

		/// <summary>
		/// Progress-strip update with a purpose, a percent used only by ProgressPercent, and a text
		/// used only by ProgressPercent; Load binds the field to UpdateProgressingControls.
		/// </summary>
		public delegate void UpdateProgressingControls_Delegate(
			enum_UpdateProgressingControls_Purposes purpose,
			float progressPercent, string displayedText);
		public UpdateProgressingControls_Delegate updateProgressingControls_Delegate = null;

		/// <summary>
		/// Bound in Load to InitialDisplayedRanges, which resets the detector's ranges and forces a
		/// re-layout and repaint of the curve.
		/// </summary>
		public delegate void InitialDisplayedRanges_Delegate();
		public InitialDisplayedRanges_Delegate initialDisplayedRanges_Delegate = null;

		/// <summary>
		/// Bound in Load to UpdateNoiseDisplay; an empty status string makes the strip build its
		/// text from the detector's noise figures.
		/// </summary>
		public delegate void UpdateNoiseDisplay_Delegate(string status);
		public UpdateNoiseDisplay_Delegate updateNoiseDisplay_Delegate = null;
		
		/// <summary>
		/// Bound in Load to UpdateDisplayedDataRanges, which re-lays out and repaints the curve
		/// without changing the ranges themselves.
		/// </summary>
		public delegate void UpdateDisplayedDataRanges_Delegate();
		public UpdateDisplayedDataRanges_Delegate updateDisplayedDataRanges_Delegate = null;

		/// <summary>
		/// Bound in Load to UpdateArea, which repaints only the given rectangle of the curve and
		/// does so at once instead of waiting for the message loop.
		/// </summary>
		public delegate void UpdateArea_Delegate(Rectangle clipRectangle);
		public UpdateArea_Delegate updateArea_Delegate = null;

		/// <summary>
		/// Bound in Load to UpdatePeak, which hands the peak straight to the curve tag.
		/// </summary>
		public delegate void UpdatePeak_Delegate(Peak peak);
		public UpdatePeak_Delegate updatePeak_Delegate = null;

		/// <summary>
		/// Last status text passed to UpdateNoiseDisplay, kept so the control's Paint handler can
		/// redraw the noise strip with the same text.
		/// </summary>
		public string noiseStatus = "";

		/// <summary>
		/// Bound in Load to Dispose_AllComparedDisplayedCurve_Controls, which releases the scroll
		/// bar, slider and zoom buttons of every compared curve.
		/// </summary>
		public delegate void Dispose_AllComparedDisplayedCurve_Controls_Delegate();
		public Dispose_AllComparedDisplayedCurve_Controls_Delegate
			dispose_AllComparedDisplayedCurve_Controls_Delegate = null;

		/// <summary>
		/// Only forwarded to the curve tag during Load.
		/// </summary>
		public GUI_TimeProgram_UserControl gUI_TimeProgram_UserControl = null;

        /// <summary>
        /// Picture box the chromatogram is drawn into; its paint, size and mouse events are routed
        /// to pictureBox_DetectorCurve_Tag in Load, not handled by this class.
        /// </summary>
        public PictureBox pictureBox_DetectorCurve;

		private DevExpress.XtraBars.Bar bar2;
		private DevExpress.XtraBars.BarSubItem barSubItem_Run;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_RunCurrentSequence;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_RunCurrentSampleRun;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Stop;
		private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit1;
        /// <summary>
        /// Strip above the curve that shows run progress or the waiting message;
        /// UpdateProgressingControls draws on it directly through CreateGraphics, so its content is
        /// lost on the next ordinary repaint until another update arrives.
        /// </summary>
        public PictureBox pictureBox_Progressing;
		private DevExpress.XtraBars.BarSubItem barSubItem_Data;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_DoPeakIdentification;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ss;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ImportRawData;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit2;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ReplayDemo;
        /// <summary>
        /// Strip right of the progress strip that shows noise figures; Do_SizeChanged and
        /// UpdateNoiseDisplay keep it visible only while sampleRun.isInWaitingState is signaled.
        /// </summary>
        private PictureBox pictureBox_NoiseDisplay;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ClearPeakIdentification;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Copy;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_UpdateDetectorSignalConditionning;
		private DevExpress.XtraBars.BarSubItem barSubItem_Edit;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_AddRemark;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_AddImage;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ClearComparedGraphs;
		private DevExpress.XtraBars.BarSubItem barSubItem_View;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_DisplayedCurveList;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_InitialDisplayedRanges;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_PasteComparedGraphs;
		/// <summary>
		/// Supplies every translated caption and message through phraseList, plus the menu font,
		/// access rights and system directory; UpdatePhrases reads it in Load, so it must be set
		/// first.
		/// </summary>
		public MainForm mainForm = null;
		private DevExpress.XtraBars.BarSubItem barSubItem_Save;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Save;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_SaveAs;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_AcceptPeaks;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ExcludePeaks;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_RemovePeaks;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_AddManualPeak;
		public DevExpress.XtraBars.BarStaticItem barStaticItem_Test0;
		private DevExpress.XtraBars.BarSubItem barSubItem_Calculations;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_AddToStandardComponentList;
		/// <summary>
		/// Assigned in Load only when the sample run's linked form is a SampleRun_Form. While it is
		/// null, UpdateRawData, UpdateProgressingControls and UpdateNoiseDisplay return without
		/// drawing, because they all lock through its tobeExclusivelyUsed mutex.
		/// </summary>
		public SampleRun_Form sampleRun_Form = null;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_RunnableResumed;
		private DevExpress.XtraBars.BarSubItem barSubItem_Print;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_SimplePrint;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ModulizedPrint;
		/// <summary>
		/// Panel whose client size On_SizeChanged_DockPanel copies onto this control; it must be
		/// set before that handler fires.
		/// </summary>
		public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;
		private DevExpress.XtraBars.BarSubItem barSubItem_ExportRawData;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_TextFile;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ExcelFile;
		private DevExpress.XtraBars.BarButtonItem barButtonItem1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_AddToUnkownComponentList;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_UpdateCalculation;
		private DevExpress.XtraBars.BarButtonItem barSubItem_SystemWindow;
		private DevExpress.XtraBars.BarButtonItem barSubItem_Sequence;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Created in Load; owns the curve's drawing and mouse handling and shares this control's
		/// data references, so it is null until the control has loaded.
		/// </summary>
		public PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag = null;
		public Sequence sequence = null;
		/// <summary>
		/// Set on the first Load so that a repeated Load returns at once and no event handler is
		/// subscribed twice.
		/// </summary>
		public bool loaded = false;

		/// <summary>
		/// Starts as Dispose, so the progress strip stays hidden until the first progress update
		/// with another purpose arrives.
		/// </summary>
		public enum_UpdateProgressingControls_Purposes progressing_Purposes = enum_UpdateProgressingControls_Purposes.Dispose;
		/// <summary>
		/// Raised by the noise strip's Disposed event; UpdateNoiseDisplay and the Paint handler
		/// check it so they never draw on a disposed picture box.
		/// </summary>
		public bool is_pictureBox_NoiseDisplay_Disposed = false;
		public Sample sample = null;
		public SampleRun sampleRun = null;
		public GUI_TimeProgram gUI_TimeProgram = null;
		public Thread continuousRunCurrentSample = null;
		public DetectorData detectorData = null;
		/// <summary>
		/// Filled in Load from detectorData's parent chain; used when every detector in the list
		/// needs its displayed ranges re-checked or its compared curves cleared.
		/// </summary>
		public DetectorDataList detectorDataList = null;

		/// <summary>
		/// Only builds the bars and picture boxes; everything that depends on the data fields
		/// happens in Load.
		/// </summary>
		public DetectorCurve_UserControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Disposes the component container when it exists; the Disposed event handler registered
		/// in Load then detaches the control from its DetectorData.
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

		#region Component Designer generated code
		/// <summary>
		/// Creates the menu bar bar1 with Run, Save, Edit, View, Data, Calculations, Print and
		/// window items, the status bar bar2, and the three picture boxes, and hooks Load,
		/// SizeChanged and Paint. Save As, Excel File, Runnable resumed, Test0 and test1 are set to
		/// Visibility Never. The peak, remark, image and component-list items get no handler here;
		/// Load attaches them to the curve tag.
		/// </summary>
		private void InitializeComponent()
		{
			this.barManager1 = new DevExpress.XtraBars.BarManager();
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.barSubItem_Run = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_RunCurrentSampleRun = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_RunCurrentSequence = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_Stop = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_RunnableResumed = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_ReplayDemo = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_Save = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_Save = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_SaveAs = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_Edit = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_ExcludePeaks = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_AddManualPeak = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_AcceptPeaks = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_RemovePeaks = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_Copy = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_PasteComparedGraphs = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_ClearComparedGraphs = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_AddRemark = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_AddImage = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_View = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_DisplayedCurveList = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_InitialDisplayedRanges = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_Data = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_DoPeakIdentification = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_ClearPeakIdentification = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_UpdateDetectorSignalConditionning = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_ImportRawData = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_ExportRawData = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_TextFile = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_ExcelFile = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_Calculations = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_AddToStandardComponentList = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_AddToUnkownComponentList = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_UpdateCalculation = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_Print = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_SimplePrint = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_ModulizedPrint = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_SystemWindow = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_Sequence = new DevExpress.XtraBars.BarButtonItem();
			this.barStaticItem_Test0 = new DevExpress.XtraBars.BarStaticItem();
			this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.barButtonItem_ss = new DevExpress.XtraBars.BarButtonItem();
			this.repositoryItemPictureEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemPictureEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
			this.pictureBox_DetectorCurve = new System.Windows.Forms.PictureBox();
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();
			this.pictureBox_Progressing = new System.Windows.Forms.PictureBox();
			this.pictureBox_NoiseDisplay = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit2)).BeginInit();
			this.SuspendLayout();
			// 
			// barManager1
			// 
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
																			 this.bar1,
																			 this.bar2});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
																				 this.barSubItem_Run,
																				 this.barButtonItem_RunCurrentSequence,
																				 this.barButtonItem_RunCurrentSampleRun,
																				 this.barButtonItem_Stop,
																				 this.barSubItem_Data,
																				 this.barButtonItem_DoPeakIdentification,
																				 this.barButtonItem_ss,
																				 this.barButtonItem_ImportRawData,
																				 this.barButtonItem_ReplayDemo,
																				 this.barButtonItem_ClearPeakIdentification,
																				 this.barSubItem_Edit,
																				 this.barButtonItem_Copy,
																				 this.barButtonItem_UpdateDetectorSignalConditionning,
																				 this.barButtonItem_AddRemark,
																				 this.barButtonItem_AddImage,
																				 this.barButtonItem_PasteComparedGraphs,
																				 this.barButtonItem_ClearComparedGraphs,
																				 this.barSubItem_View,
																				 this.barButtonItem_DisplayedCurveList,
																				 this.barButtonItem_InitialDisplayedRanges,
																				 this.barSubItem_Save,
																				 this.barButtonItem_Save,
																				 this.barButtonItem_SaveAs,
																				 this.barButtonItem_ExcludePeaks,
																				 this.barButtonItem_AcceptPeaks,
																				 this.barButtonItem_AddManualPeak,
																				 this.barButtonItem_RemovePeaks,
																				 this.barStaticItem_Test0,
																				 this.barSubItem_Calculations,
																				 this.barButtonItem_AddToStandardComponentList,
																				 this.barButtonItem_RunnableResumed,
																				 this.barSubItem_Print,
																				 this.barButtonItem_SimplePrint,
																				 this.barButtonItem_ModulizedPrint,
																				 this.barSubItem_ExportRawData,
																				 this.barButtonItem_TextFile,
																				 this.barButtonItem_ExcelFile,
																				 this.barButtonItem1,
																				 this.barButtonItem_AddToUnkownComponentList,
																				 this.barButtonItem_UpdateCalculation,
																				 this.barSubItem_SystemWindow,
																				 this.barSubItem_Sequence});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 59;
			this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
																												this.repositoryItemPictureEdit1,
																												this.repositoryItemTextEdit1,
																												this.repositoryItemPictureEdit2});
			this.barManager1.StatusBar = this.bar2;
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Run),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Save),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Edit),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_View),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Data),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Calculations),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Print),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_SystemWindow),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Sequence),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_Test0),
																							  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1)});
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "Custom 1";
			// 
			// barSubItem_Run
			// 
			this.barSubItem_Run.Caption = "Run";
			this.barSubItem_Run.Id = 7;
			this.barSubItem_Run.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																										new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_RunCurrentSampleRun),
																										new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_RunCurrentSequence),
																										new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Stop),
																										new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_RunnableResumed),
																										new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ReplayDemo)});
			this.barSubItem_Run.Name = "barSubItem_Run";
			// 
			// barButtonItem_RunCurrentSampleRun
			// 
			this.barButtonItem_RunCurrentSampleRun.Caption = "Run Current SampleRun";
			this.barButtonItem_RunCurrentSampleRun.Id = 9;
			this.barButtonItem_RunCurrentSampleRun.Name = "barButtonItem_RunCurrentSampleRun";
			this.barButtonItem_RunCurrentSampleRun.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_RunCurrentSampleRun_ItemClick);
			// 
			// barButtonItem_RunCurrentSequence
			// 
			this.barButtonItem_RunCurrentSequence.Caption = "Run Current Sequence";
			this.barButtonItem_RunCurrentSequence.Id = 8;
			this.barButtonItem_RunCurrentSequence.Name = "barButtonItem_RunCurrentSequence";
			this.barButtonItem_RunCurrentSequence.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_RunCurrentSequence_ItemClick);
			// 
			// barButtonItem_Stop
			// 
			this.barButtonItem_Stop.Caption = "Stop";
			this.barButtonItem_Stop.Id = 10;
			this.barButtonItem_Stop.Name = "barButtonItem_Stop";
			this.barButtonItem_Stop.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Stop_ItemClick);
			// 
			// barButtonItem_RunnableResumed
			// 
			this.barButtonItem_RunnableResumed.Caption = "Runnable resumed";
			this.barButtonItem_RunnableResumed.Id = 46;
			this.barButtonItem_RunnableResumed.Name = "barButtonItem_RunnableResumed";
			this.barButtonItem_RunnableResumed.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.barButtonItem_RunnableResumed.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_RunnableResumed_ItemClick);
			// 
			// barButtonItem_ReplayDemo
			// 
			this.barButtonItem_ReplayDemo.Caption = "Replay Demo";
			this.barButtonItem_ReplayDemo.Id = 20;
			this.barButtonItem_ReplayDemo.Name = "barButtonItem_ReplayDemo";
			this.barButtonItem_ReplayDemo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ReplayDemo_ItemClick);
			// 
			// barSubItem_Save
			// 
			this.barSubItem_Save.Caption = "Save";
			this.barSubItem_Save.Id = 34;
			this.barSubItem_Save.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Save),
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_SaveAs)});
			this.barSubItem_Save.Name = "barSubItem_Save";
			// 
			// barButtonItem_Save
			// 
			this.barButtonItem_Save.Caption = "Save";
			this.barButtonItem_Save.Id = 35;
			this.barButtonItem_Save.Name = "barButtonItem_Save";
			this.barButtonItem_Save.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Save_ItemClick);
			// 
			// barButtonItem_SaveAs
			// 
			this.barButtonItem_SaveAs.Caption = "Save As";
			this.barButtonItem_SaveAs.Id = 36;
			this.barButtonItem_SaveAs.Name = "barButtonItem_SaveAs";
			this.barButtonItem_SaveAs.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.barButtonItem_SaveAs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_SaveAs_ItemClick);
			// 
			// barSubItem_Edit
			// 
			this.barSubItem_Edit.Caption = "Edit";
			this.barSubItem_Edit.Id = 22;
			this.barSubItem_Edit.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ExcludePeaks),
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_AddManualPeak),
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_AcceptPeaks),
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_RemovePeaks),
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Copy),
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_PasteComparedGraphs),
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ClearComparedGraphs),
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_AddRemark),
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_AddImage)});
			this.barSubItem_Edit.Name = "barSubItem_Edit";
			// 
			// barButtonItem_ExcludePeaks
			// 
			this.barButtonItem_ExcludePeaks.Caption = "Exclude peak(s)";
			this.barButtonItem_ExcludePeaks.Id = 37;
			this.barButtonItem_ExcludePeaks.Name = "barButtonItem_ExcludePeaks";
			// 
			// barButtonItem_AddManualPeak
			// 
			this.barButtonItem_AddManualPeak.Caption = "Add manual peak";
			this.barButtonItem_AddManualPeak.Id = 39;
			this.barButtonItem_AddManualPeak.Name = "barButtonItem_AddManualPeak";
			// 
			// barButtonItem_AcceptPeaks
			// 
			this.barButtonItem_AcceptPeaks.Caption = "Accept peak(s)";
			this.barButtonItem_AcceptPeaks.Id = 38;
			this.barButtonItem_AcceptPeaks.Name = "barButtonItem_AcceptPeaks";
			// 
			// barButtonItem_RemovePeaks
			// 
			this.barButtonItem_RemovePeaks.Caption = "Remove peak(s)";
			this.barButtonItem_RemovePeaks.Id = 40;
			this.barButtonItem_RemovePeaks.Name = "barButtonItem_RemovePeaks";
			// 
			// barButtonItem_Copy
			// 
			this.barButtonItem_Copy.Caption = "Copy";
			this.barButtonItem_Copy.Id = 23;
			this.barButtonItem_Copy.Name = "barButtonItem_Copy";
			this.barButtonItem_Copy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Copy_ItemClick);
			// 
			// barButtonItem_PasteComparedGraphs
			// 
			this.barButtonItem_PasteComparedGraphs.Caption = "Paste compared graph(s)";
			this.barButtonItem_PasteComparedGraphs.Id = 27;
			this.barButtonItem_PasteComparedGraphs.Name = "barButtonItem_PasteComparedGraphs";
			this.barButtonItem_PasteComparedGraphs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_PasteComparedGraphs_ItemClick);
			// 
			// barButtonItem_ClearComparedGraphs
			// 
			this.barButtonItem_ClearComparedGraphs.Caption = "Clear compared graph(s)";
			this.barButtonItem_ClearComparedGraphs.Id = 29;
			this.barButtonItem_ClearComparedGraphs.Name = "barButtonItem_ClearComparedGraphs";
			this.barButtonItem_ClearComparedGraphs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ClearComparedGraphs_ItemClick);
			// 
			// barButtonItem_AddRemark
			// 
			this.barButtonItem_AddRemark.Caption = "Add remark";
			this.barButtonItem_AddRemark.Id = 25;
			this.barButtonItem_AddRemark.Name = "barButtonItem_AddRemark";
			// 
			// barButtonItem_AddImage
			// 
			this.barButtonItem_AddImage.Caption = "Add image";
			this.barButtonItem_AddImage.Id = 26;
			this.barButtonItem_AddImage.Name = "barButtonItem_AddImage";
			// 
			// barSubItem_View
			// 
			this.barSubItem_View.Caption = "View";
			this.barSubItem_View.Id = 30;
			this.barSubItem_View.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_DisplayedCurveList),
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_InitialDisplayedRanges)});
			this.barSubItem_View.Name = "barSubItem_View";
			// 
			// barButtonItem_DisplayedCurveList
			// 
			this.barButtonItem_DisplayedCurveList.Caption = "Displayed Curve List";
			this.barButtonItem_DisplayedCurveList.Id = 31;
			this.barButtonItem_DisplayedCurveList.Name = "barButtonItem_DisplayedCurveList";
			this.barButtonItem_DisplayedCurveList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_DisplayedCurveList_ItemClick);
			// 
			// barButtonItem_InitialDisplayedRanges
			// 
			this.barButtonItem_InitialDisplayedRanges.Caption = "Initial displayed ranges";
			this.barButtonItem_InitialDisplayedRanges.Id = 32;
			this.barButtonItem_InitialDisplayedRanges.Name = "barButtonItem_InitialDisplayedRanges";
			this.barButtonItem_InitialDisplayedRanges.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_InitialDisplayedRanges_ItemClick);
			// 
			// barSubItem_Data
			// 
			this.barSubItem_Data.Caption = "Data";
			this.barSubItem_Data.Id = 13;
			this.barSubItem_Data.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_DoPeakIdentification),
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ClearPeakIdentification),
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_UpdateDetectorSignalConditionning),
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ImportRawData),
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_ExportRawData)});
			this.barSubItem_Data.Name = "barSubItem_Data";
			// 
			// barButtonItem_DoPeakIdentification
			// 
			this.barButtonItem_DoPeakIdentification.Caption = "Update peak identification";
			this.barButtonItem_DoPeakIdentification.Id = 14;
			this.barButtonItem_DoPeakIdentification.Name = "barButtonItem_DoPeakIdentification";
			this.barButtonItem_DoPeakIdentification.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_DoPeakIdentification_ItemClick);
			// 
			// barButtonItem_ClearPeakIdentification
			// 
			this.barButtonItem_ClearPeakIdentification.Caption = "Clear peak identification";
			this.barButtonItem_ClearPeakIdentification.Id = 21;
			this.barButtonItem_ClearPeakIdentification.Name = "barButtonItem_ClearPeakIdentification";
			this.barButtonItem_ClearPeakIdentification.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ClearPeakIdentification_ItemClick);
			// 
			// barButtonItem_UpdateDetectorSignalConditionning
			// 
			this.barButtonItem_UpdateDetectorSignalConditionning.Caption = "Update detector Signal Conditionning";
			this.barButtonItem_UpdateDetectorSignalConditionning.Id = 24;
			this.barButtonItem_UpdateDetectorSignalConditionning.Name = "barButtonItem_UpdateDetectorSignalConditionning";
			this.barButtonItem_UpdateDetectorSignalConditionning.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_UpdateDetectorSignalConditionning_ItemClick);
			// 
			// barButtonItem_ImportRawData
			// 
			this.barButtonItem_ImportRawData.Caption = "Import raw data";
			this.barButtonItem_ImportRawData.Id = 16;
			this.barButtonItem_ImportRawData.Name = "barButtonItem_ImportRawData";
			this.barButtonItem_ImportRawData.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportRawData_ItemClick);
			// 
			// barSubItem_ExportRawData
			// 
			this.barSubItem_ExportRawData.Caption = "Export Raw Data";
			this.barSubItem_ExportRawData.Id = 51;
			this.barSubItem_ExportRawData.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																												  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_TextFile),
																												  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ExcelFile)});
			this.barSubItem_ExportRawData.Name = "barSubItem_ExportRawData";
			// 
			// barButtonItem_TextFile
			// 
			this.barButtonItem_TextFile.Caption = "Text File";
			this.barButtonItem_TextFile.Id = 52;
			this.barButtonItem_TextFile.Name = "barButtonItem_TextFile";
			this.barButtonItem_TextFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_TextFile_ItemClick);
			// 
			// barButtonItem_ExcelFile
			// 
			this.barButtonItem_ExcelFile.Caption = "Excel File";
			this.barButtonItem_ExcelFile.Id = 53;
			this.barButtonItem_ExcelFile.Name = "barButtonItem_ExcelFile";
			this.barButtonItem_ExcelFile.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.barButtonItem_ExcelFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ExcelFile_ItemClick);
			// 
			// barSubItem_Calculations
			// 
			this.barSubItem_Calculations.Caption = "Calculations";
			this.barSubItem_Calculations.Id = 44;
			this.barSubItem_Calculations.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																												 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_AddToStandardComponentList),
																												 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_AddToUnkownComponentList),
																												 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_UpdateCalculation)});
			this.barSubItem_Calculations.Name = "barSubItem_Calculations";
			// 
			// barButtonItem_AddToStandardComponentList
			// 
			this.barButtonItem_AddToStandardComponentList.Caption = "Add to standard component list";
			this.barButtonItem_AddToStandardComponentList.Id = 45;
			this.barButtonItem_AddToStandardComponentList.Name = "barButtonItem_AddToStandardComponentList";
			// 
			// barButtonItem_AddToUnkownComponentList
			// 
			this.barButtonItem_AddToUnkownComponentList.Caption = "Add to unknown component list";
			this.barButtonItem_AddToUnkownComponentList.Id = 55;
			this.barButtonItem_AddToUnkownComponentList.Name = "barButtonItem_AddToUnkownComponentList";
			// 
			// barButtonItem_UpdateCalculation
			// 
			this.barButtonItem_UpdateCalculation.Caption = "Update Calculation";
			this.barButtonItem_UpdateCalculation.Id = 56;
			this.barButtonItem_UpdateCalculation.Name = "barButtonItem_UpdateCalculation";
			this.barButtonItem_UpdateCalculation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_UpdateCalculation_ItemClick);
			// 
			// barSubItem_Print
			// 
			this.barSubItem_Print.Caption = "Print";
			this.barSubItem_Print.Id = 48;
			this.barSubItem_Print.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																										  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_SimplePrint),
																										  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ModulizedPrint)});
			this.barSubItem_Print.Name = "barSubItem_Print";
			// 
			// barButtonItem_SimplePrint
			// 
			this.barButtonItem_SimplePrint.Caption = "Simple Print";
			this.barButtonItem_SimplePrint.Id = 49;
			this.barButtonItem_SimplePrint.Name = "barButtonItem_SimplePrint";
			this.barButtonItem_SimplePrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_SimplePrint_ItemClick);
			// 
			// barButtonItem_ModulizedPrint
			// 
			this.barButtonItem_ModulizedPrint.Caption = "Modulized Print";
			this.barButtonItem_ModulizedPrint.Id = 50;
			this.barButtonItem_ModulizedPrint.Name = "barButtonItem_ModulizedPrint";
			this.barButtonItem_ModulizedPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ModulizedPrint_ItemClick);
			// 
			// barSubItem_SystemWindow
			// 
			this.barSubItem_SystemWindow.Caption = "System window";
			this.barSubItem_SystemWindow.Id = 57;
			this.barSubItem_SystemWindow.Name = "barSubItem_SystemWindow";
			this.barSubItem_SystemWindow.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barSubItem_SystemWindow_ItemClick);
			// 
			// barSubItem_Sequence
			// 
			this.barSubItem_Sequence.Caption = "Sequence";
			this.barSubItem_Sequence.Id = 58;
			this.barSubItem_Sequence.Name = "barSubItem_Sequence";
			this.barSubItem_Sequence.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barSubItem_Sequence_ItemClick);
			// 
			// barStaticItem_Test0
			// 
			this.barStaticItem_Test0.Caption = "Test0";
			this.barStaticItem_Test0.Id = 43;
			this.barStaticItem_Test0.Name = "barStaticItem_Test0";
			this.barStaticItem_Test0.TextAlignment = System.Drawing.StringAlignment.Near;
			this.barStaticItem_Test0.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.barStaticItem_Test0.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barStaticItem_Test0_ItemClick);
			// 
			// barButtonItem1
			// 
			this.barButtonItem1.Caption = "test1";
			this.barButtonItem1.Id = 54;
			this.barButtonItem1.Name = "barButtonItem1";
			this.barButtonItem1.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
			// 
			// bar2
			// 
			this.bar2.BarName = "Custom 2";
			this.bar2.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
			this.bar2.DockCol = 0;
			this.bar2.DockRow = 0;
			this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
			this.bar2.OptionsBar.AllowQuickCustomization = false;
			this.bar2.OptionsBar.DrawDragBorder = false;
			this.bar2.OptionsBar.UseWholeRow = true;
			this.bar2.Text = "Custom 2";
			// 
			// barButtonItem_ss
			// 
			this.barButtonItem_ss.Caption = "barButtonItem2";
			this.barButtonItem_ss.Id = 15;
			this.barButtonItem_ss.Name = "barButtonItem_ss";
			// 
			// repositoryItemPictureEdit1
			// 
			this.repositoryItemPictureEdit1.Name = "repositoryItemPictureEdit1";
			// 
			// repositoryItemTextEdit1
			// 
			this.repositoryItemTextEdit1.AutoHeight = false;
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// repositoryItemPictureEdit2
			// 
			this.repositoryItemPictureEdit2.Name = "repositoryItemPictureEdit2";
			// 
			// pictureBox_DetectorCurve
			// 
			this.pictureBox_DetectorCurve.BackColor = System.Drawing.Color.LightGreen;
			this.pictureBox_DetectorCurve.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox_DetectorCurve.Location = new System.Drawing.Point(16, 80);
			this.pictureBox_DetectorCurve.Name = "pictureBox_DetectorCurve";
			this.pictureBox_DetectorCurve.Size = new System.Drawing.Size(544, 208);
			this.pictureBox_DetectorCurve.TabIndex = 5;
			this.pictureBox_DetectorCurve.TabStop = false;
			// 
			// printDocument1
			// 
			this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
			// 
			// pictureBox_Progressing
			// 
			this.pictureBox_Progressing.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox_Progressing.Location = new System.Drawing.Point(24, 48);
			this.pictureBox_Progressing.Name = "pictureBox_Progressing";
			this.pictureBox_Progressing.Size = new System.Drawing.Size(176, 24);
			this.pictureBox_Progressing.TabIndex = 6;
			this.pictureBox_Progressing.TabStop = false;
			// 
			// pictureBox_NoiseDisplay
			// 
			this.pictureBox_NoiseDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox_NoiseDisplay.Location = new System.Drawing.Point(216, 48);
			this.pictureBox_NoiseDisplay.Name = "pictureBox_NoiseDisplay";
			this.pictureBox_NoiseDisplay.Size = new System.Drawing.Size(344, 24);
			this.pictureBox_NoiseDisplay.TabIndex = 7;
			this.pictureBox_NoiseDisplay.TabStop = false;
			// 
			// DetectorCurve_UserControl
			// 
			this.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.Controls.Add(this.pictureBox_NoiseDisplay);
			this.Controls.Add(this.pictureBox_Progressing);
			this.Controls.Add(this.pictureBox_DetectorCurve);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "DetectorCurve_UserControl";
			this.Size = new System.Drawing.Size(608, 336);
			this.Load += new System.EventHandler(this.DetectorCurve_UserControl_Load);
			this.SizeChanged += new System.EventHandler(this.DetectorCurve_UserControl_SizeChanged);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.DetectorCurve_UserControl_Paint);
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit2)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Handler an owner can attach to the dock panel's SizeChanged so the control always fills
		/// the panel's client area; the resulting SizeChanged then re-lays out the picture boxes
		/// through Do_SizeChanged.
		/// </summary>
		public void On_SizeChanged_DockPanel(object sender, System.EventArgs e)
		{
			this.Size = new Size(
				this.dockPanel.ClientSize.Width,
				this.dockPanel.ClientSize.Height);
		}

		/// <summary>
		/// One-time wiring that needs the data fields: it derives sample, gUI_TimeProgram and
		/// detectorDataList from the parent chains, binds the update delegates, builds the curve
		/// tag and routes events to it, translates captions, and links to the sample run form. Each
		/// step depends on the ones before it, for example the tag copies gUI_TimeProgram and
		/// detectorDataList, which must already be resolved.
		/// </summary>
		private void DetectorCurve_UserControl_Load(object sender, System.EventArgs e)
		{
			if (loaded)
			{
				return;
			}

			// Set before any other work, so even a Load that throws part way is not repeated.
			loaded = true;

			// The sample is found by walking the sample run's parents by type name; a null result
			// would fail later, where the Import, Print and Run commands read sample.
			sample = (Sample)sampleRun.Get_ParentObject("Sample");

			bar1.Appearance.BackColor = Color.LightGray;
			bar1.Appearance.BackColor2 = Color.LightGray;

			// The picture box takes the background colour stored with the displayed curve list, so
			// a saved colour choice survives reopening.
			this.pictureBox_DetectorCurve.BackColor = detectorData.displayedCurveList.BackColor;

			gUI_TimeProgram = (GUI_TimeProgram)(detectorData.Get_ParentObject("GUI_TimeProgram"));

			detectorDataList = (DetectorDataList)(detectorData.Get_ParentObject("DetectorDataList"));

			// Ranges are reset only when gUI_TimeProgram has no detector_Scheduler and no range
			// was saved. A saved zoom is therefore kept, and nothing is reset while a scheduler
			// exists.
			if ((gUI_TimeProgram.detector_Scheduler == null) &&
				(!detectorData.displayedCurveList.DisplayedRangeSaved))
			{
				detectorData.InitialDisplayedRanges(null);
			}

			// gUI_TimeProgram is now set, so layout can run; earlier SizeChanged calls stop at its
			// null check unless the owner assigned it.
			Do_SizeChanged();

			// From here on the public delegate fields are non-null, and code holding this control
			// can invoke them to update the display.
			updateRawData_Delegate = new UpdateRawData_Delegate(this.UpdateRawData);

			updateProgressingControls_Delegate = new UpdateProgressingControls_Delegate(this.UpdateProgressingControls);

			initialDisplayedRanges_Delegate = new InitialDisplayedRanges_Delegate(this.InitialDisplayedRanges);

			updateNoiseDisplay_Delegate = new UpdateNoiseDisplay_Delegate(this.UpdateNoiseDisplay);

			updateDisplayedDataRanges_Delegate = new UpdateDisplayedDataRanges_Delegate(this.UpdateDisplayedDataRanges);

			updateArea_Delegate = new UpdateArea_Delegate(this.UpdateArea);
			
			updatePeak_Delegate = new UpdatePeak_Delegate(this.UpdatePeak);
			
			dispose_AllComparedDisplayedCurve_Controls_Delegate
				= new Dispose_AllComparedDisplayedCurve_Controls_Delegate(
					this.Dispose_AllComparedDisplayedCurve_Controls);
			
			// Registered here, not in the constructor, so the detach steps only run for a control
			// that was actually wired to a DetectorData.
			this.Disposed += new EventHandler(DetectorCurve_UserControl_Disposed);

			// The tag receives the same sequence, run, program and data references as this
			// control, so both sides draw from one set of objects.
			pictureBox_DetectorCurve_Tag = new PictureBox_DetectorCurve_Tag(pictureBox_DetectorCurve);
			
			pictureBox_DetectorCurve_Tag.gUI_TimeProgram_UserControl = this.gUI_TimeProgram_UserControl;
			
			pictureBox_DetectorCurve_Tag.detectorCurve_UserControl = this;

			pictureBox_DetectorCurve_Tag.sequence = this.sequence;
			pictureBox_DetectorCurve_Tag.sampleRun = this.sampleRun;
			pictureBox_DetectorCurve_Tag.gUI_TimeProgram = this.gUI_TimeProgram;
			pictureBox_DetectorCurve_Tag.detectorData = this.detectorData;
			pictureBox_DetectorCurve_Tag.detectorDataList = this.detectorDataList;

			// Gives the DetectorData a back-reference to this view; the Disposed handler clears it
			// again so the data does not keep a disposed control alive.
			detectorData.detectorCurve_UserControl = this;

			// All drawing and mouse interaction on the curve go through the tag's handlers; this
			// class only asks for repaints.
			pictureBox_DetectorCurve.SizeChanged += new
				System.EventHandler(
				pictureBox_DetectorCurve_Tag.On_SizeChanged);

			pictureBox_DetectorCurve.Paint += new
				System.Windows.Forms.PaintEventHandler(
				pictureBox_DetectorCurve_Tag.On_Paint);


			pictureBox_DetectorCurve.MouseEnter += new
				EventHandler(pictureBox_DetectorCurve_Tag.On_MouseEnter);

			pictureBox_DetectorCurve.MouseLeave += new
				EventHandler(pictureBox_DetectorCurve_Tag.On_MouseLeave);

			pictureBox_DetectorCurve.MouseDown += new
				System.Windows.Forms.MouseEventHandler(
				pictureBox_DetectorCurve_Tag.On_MouseDown);

			pictureBox_DetectorCurve.MouseMove += new
				System.Windows.Forms.MouseEventHandler(
				pictureBox_DetectorCurve_Tag.On_MouseMove);

			pictureBox_DetectorCurve.MouseUp += new
				System.Windows.Forms.MouseEventHandler(
				pictureBox_DetectorCurve_Tag.On_MouseUp);

			pictureBox_DetectorCurve.MouseWheel += new
				MouseEventHandler(
				pictureBox_DetectorCurve_Tag.On_MouseWheel);

			pictureBox_DetectorCurve.LostFocus += new EventHandler(
				pictureBox_DetectorCurve_Tag.On_LostFocus);

			pictureBox_DetectorCurve.DoubleClick += new EventHandler(
				pictureBox_DetectorCurve_Tag.On_DoubleClick);

			// These Edit and Calculations items had no click handler after InitializeComponent;
			// they are attached here because the tag is created only now.
			this.barButtonItem_AcceptPeaks.ItemClick += new ItemClickEventHandler(
				pictureBox_DetectorCurve_Tag.barButtonItem_AcceptPeaks_ItemClick);

			this.barButtonItem_ExcludePeaks.ItemClick += new ItemClickEventHandler(
				pictureBox_DetectorCurve_Tag.barButtonItem_ExcludePeaks_ItemClick);

			this.barButtonItem_AddManualPeak.ItemClick += new ItemClickEventHandler(
				pictureBox_DetectorCurve_Tag.barButtonItem_AddManualPeak_ItemClick);

			this.barButtonItem_RemovePeaks.ItemClick += new ItemClickEventHandler(
				pictureBox_DetectorCurve_Tag.barButtonItem_RemovePeaks_ItemClick);

			this.barButtonItem_AddRemark.ItemClick += new ItemClickEventHandler(
				pictureBox_DetectorCurve_Tag.barButtonItem_AddRemark_ItemClick);

			this.barButtonItem_AddImage.ItemClick += new ItemClickEventHandler(
				pictureBox_DetectorCurve_Tag.barButtonItem_AddImage_ItemClick);

			this.barButtonItem_AddToStandardComponentList.ItemClick += new ItemClickEventHandler(
				pictureBox_DetectorCurve_Tag.barButtonItem_AddToStandardComponentList_ItemClick);

			this.barButtonItem_AddToUnkownComponentList.ItemClick += new ItemClickEventHandler(
				pictureBox_DetectorCurve_Tag.barButtonItem_AddToUnkownComponentList_ItemClick);

			// Hidden until a progress update arrives; Do_SizeChanged shows it again when
			// progressing_Purposes calls for it.
			pictureBox_Progressing.Visible = false;

			UpdatePhrases();

			// The linked form is recognised by its type name string. Only then is sampleRun_Form
			// assigned and the tag subscribed to that form's load delegate; otherwise
			// sampleRun_Form stays null and the locked update paths never draw.
			if (sampleRun.LinkedForm != null)
			{
				if (sampleRun.LinkedForm.GetType().Name == "SampleRun_Form")
				{
					this.sampleRun_Form = (SampleRun_Form)sampleRun.LinkedForm;

					this.sampleRun_Form.sampleRun_Form_Load_Delegate
						+= new SampleRun_Form.SampleRun_Form_Load_Delegate(
						pictureBox_DetectorCurve_Tag.SampleRun_Form_Load);
				}
			}

			// Keeps is_pictureBox_NoiseDisplay_Disposed in step with the strip, because the noise
			// strip can be disposed while this control still receives Paint events.
			this.pictureBox_NoiseDisplay.Disposed += new EventHandler(pictureBox_NoiseDisplay_Disposed);
		}

		/// <summary>
		/// Sets each menu item's caption from mainForm.phraseList by its key and forces
		/// mainForm.UsedFont as its own font. Items not listed here, such as Test0 and test1, keep
		/// their built-in captions. It can be run again to reapply the current phrases and font.
		/// </summary>
		public void UpdatePhrases()
		{
			barSubItem_Run.Caption = mainForm.phraseList["Run"];
			barSubItem_Run.UseOwnFont = true;
			barSubItem_Run.OwnFont = mainForm.UsedFont;

			barButtonItem_RunCurrentSequence.Caption = mainForm.phraseList["Run Current Sequence"];
			barButtonItem_RunCurrentSequence.UseOwnFont = true;
			barButtonItem_RunCurrentSequence.OwnFont = mainForm.UsedFont;

			barButtonItem_RunCurrentSampleRun.Caption = mainForm.phraseList["Run Current SampleRun"];
			barButtonItem_RunCurrentSampleRun.UseOwnFont = true;
			barButtonItem_RunCurrentSampleRun.OwnFont = mainForm.UsedFont;

			barButtonItem_Stop.Caption = mainForm.phraseList["Stop"];
			barButtonItem_Stop.UseOwnFont = true;
			barButtonItem_Stop.OwnFont = mainForm.UsedFont;

			barButtonItem_RunnableResumed.Caption = mainForm.phraseList["Runnable resumed"];
			barButtonItem_RunnableResumed.UseOwnFont = true;
			barButtonItem_RunnableResumed.OwnFont = mainForm.UsedFont;

			barButtonItem_ReplayDemo.Caption = mainForm.phraseList["Replay Demo"];
			barButtonItem_ReplayDemo.UseOwnFont = true;
			barButtonItem_ReplayDemo.OwnFont = mainForm.UsedFont;

			barSubItem_View.Caption = mainForm.phraseList["View"];
			barSubItem_View.UseOwnFont = true;
			barSubItem_View.OwnFont = mainForm.UsedFont;

			barButtonItem_DisplayedCurveList.Caption = mainForm.phraseList["Displayed Curve List"];
			barButtonItem_DisplayedCurveList.UseOwnFont = true;
			barButtonItem_DisplayedCurveList.OwnFont = mainForm.UsedFont;

			barButtonItem_InitialDisplayedRanges.Caption = mainForm.phraseList["Initial displayed ranges"];
			barButtonItem_InitialDisplayedRanges.UseOwnFont = true;
			barButtonItem_InitialDisplayedRanges.OwnFont = mainForm.UsedFont;

			barSubItem_Save.Caption = mainForm.phraseList["Save"];
			barSubItem_Save.UseOwnFont = true;
			barSubItem_Save.OwnFont = mainForm.UsedFont;

			barButtonItem_Save.Caption = mainForm.phraseList["Save"];
			barButtonItem_Save.UseOwnFont = true;
			barButtonItem_Save.OwnFont = mainForm.UsedFont;

			barButtonItem_SaveAs.Caption = mainForm.phraseList["SaveAs"];
			barButtonItem_SaveAs.UseOwnFont = true;
			barButtonItem_SaveAs.OwnFont = mainForm.UsedFont;

			barSubItem_Edit.Caption = mainForm.phraseList["Edit"];
			barSubItem_Edit.UseOwnFont = true;
			barSubItem_Edit.OwnFont = mainForm.UsedFont;

			barButtonItem_Copy.Caption = mainForm.phraseList["Copy"];
			barButtonItem_Copy.UseOwnFont = true;
			barButtonItem_Copy.OwnFont = mainForm.UsedFont;

			barButtonItem_PasteComparedGraphs.Caption = mainForm.phraseList["Paste compared graph(s)"];
			barButtonItem_PasteComparedGraphs.UseOwnFont = true;
			barButtonItem_PasteComparedGraphs.OwnFont = mainForm.UsedFont;

			barButtonItem_ClearComparedGraphs.Caption = mainForm.phraseList["Clear compared graphs(s)"];
			barButtonItem_ClearComparedGraphs.UseOwnFont = true;
			barButtonItem_ClearComparedGraphs.OwnFont = mainForm.UsedFont;

			barButtonItem_AcceptPeaks.Caption = mainForm.phraseList["Accept peak(s)"];
			barButtonItem_AcceptPeaks.UseOwnFont = true;
			barButtonItem_AcceptPeaks.OwnFont = mainForm.UsedFont;

			barButtonItem_ExcludePeaks.Caption = mainForm.phraseList["Exclude peak(s)"];
			barButtonItem_ExcludePeaks.UseOwnFont = true;
			barButtonItem_ExcludePeaks.OwnFont = mainForm.UsedFont;

			barButtonItem_AddManualPeak.Caption = mainForm.phraseList["Add manual peak"];
			barButtonItem_AddManualPeak.UseOwnFont = true;
			barButtonItem_AddManualPeak.OwnFont = mainForm.UsedFont;

			barButtonItem_RemovePeaks.Caption = mainForm.phraseList["Remove peak(s)"];
			barButtonItem_RemovePeaks.UseOwnFont = true;
			barButtonItem_RemovePeaks.OwnFont = mainForm.UsedFont;

			barButtonItem_AddRemark.Caption = mainForm.phraseList["Add remark"];
			barButtonItem_AddRemark.UseOwnFont = true;
			barButtonItem_AddRemark.OwnFont = mainForm.UsedFont;

			barButtonItem_AddImage.Caption = mainForm.phraseList["Add image"];
			barButtonItem_AddImage.UseOwnFont = true;
			barButtonItem_AddImage.OwnFont = mainForm.UsedFont;

			barSubItem_Data.Caption = mainForm.phraseList["Data"];
			barSubItem_Data.UseOwnFont = true;
			barSubItem_Data.OwnFont = mainForm.UsedFont;

			barButtonItem_DoPeakIdentification.Caption = mainForm.phraseList["Update peak identification"];
			barButtonItem_DoPeakIdentification.UseOwnFont = true;
			barButtonItem_DoPeakIdentification.OwnFont = mainForm.UsedFont;

			barButtonItem_ClearPeakIdentification.Caption = mainForm.phraseList["Clear peak identification"];
			barButtonItem_ClearPeakIdentification.UseOwnFont = true;
			barButtonItem_ClearPeakIdentification.OwnFont = mainForm.UsedFont;

			barButtonItem_UpdateDetectorSignalConditionning.Caption = mainForm.phraseList["Update detector Signal Conditionning"];
			barButtonItem_UpdateDetectorSignalConditionning.UseOwnFont = true;
			barButtonItem_UpdateDetectorSignalConditionning.OwnFont = mainForm.UsedFont;

			barButtonItem_ImportRawData.Caption = mainForm.phraseList["Import raw data"];
			barButtonItem_ImportRawData.UseOwnFont = true;
			barButtonItem_ImportRawData.OwnFont = mainForm.UsedFont;

			barSubItem_ExportRawData.Caption = mainForm.phraseList["Export raw rata"];
			barSubItem_ExportRawData.UseOwnFont = true;
			barSubItem_ExportRawData.OwnFont = mainForm.UsedFont;

			barButtonItem_TextFile.Caption = mainForm.phraseList["Text File"];
			barButtonItem_TextFile.UseOwnFont = true;
			barButtonItem_TextFile.OwnFont = mainForm.UsedFont;

			barButtonItem_ExcelFile.Caption = mainForm.phraseList["Excel File"];
			barButtonItem_ExcelFile.UseOwnFont = true;
			barButtonItem_ExcelFile.OwnFont = mainForm.UsedFont;
			
			barSubItem_Print.Caption = mainForm.phraseList["Print"];
			barSubItem_Print.UseOwnFont = true;
			barSubItem_Print.OwnFont = mainForm.UsedFont;

			barButtonItem_SimplePrint.Caption = mainForm.phraseList["Simple Print"];
			barButtonItem_SimplePrint.UseOwnFont = true;
			barButtonItem_SimplePrint.OwnFont = mainForm.UsedFont;

			barButtonItem_ModulizedPrint.Caption = mainForm.phraseList["Modulized Print"];
			barButtonItem_ModulizedPrint.UseOwnFont = true;
			barButtonItem_ModulizedPrint.OwnFont = mainForm.UsedFont;

			barSubItem_Calculations.Caption = mainForm.phraseList["Calculations"];
			barSubItem_Calculations.UseOwnFont = true;
			barSubItem_Calculations.OwnFont = mainForm.UsedFont;

			barButtonItem_AddToStandardComponentList.Caption = mainForm.phraseList["Add to standard component list"];
			barButtonItem_AddToStandardComponentList.UseOwnFont = true;
			barButtonItem_AddToStandardComponentList.OwnFont = mainForm.UsedFont;

			barButtonItem_AddToUnkownComponentList.Caption = mainForm.phraseList["Add to unknown component list"];
			barButtonItem_AddToUnkownComponentList.UseOwnFont = true;
			barButtonItem_AddToUnkownComponentList.OwnFont = mainForm.UsedFont;

			barButtonItem_UpdateCalculation.Caption = mainForm.phraseList["Update Calculation"];
			barButtonItem_UpdateCalculation.UseOwnFont = true;
			barButtonItem_UpdateCalculation.OwnFont = mainForm.UsedFont;

			barSubItem_SystemWindow.Caption = mainForm.phraseList["System window"];
			barSubItem_SystemWindow.UseOwnFont = true;
			barSubItem_SystemWindow.OwnFont = mainForm.UsedFont;

			barSubItem_Sequence.Caption = mainForm.phraseList["Sequence"];
			barSubItem_Sequence.UseOwnFont = true;
			barSubItem_Sequence.OwnFont = mainForm.UsedFont;
		}

		/// <summary>
		/// Detach steps run when the control goes away: the DetectorData drops its reference to
		/// this view, the tag is told to release its own links, and the peaks' cached graphics
		/// paths are cleared so they are rebuilt for the next view.
		/// </summary>
		private void DetectorCurve_UserControl_Disposed(object sender, System.EventArgs e)
		{
			detectorData.detectorCurve_UserControl = null;

			pictureBox_DetectorCurve_Tag.On_DetectorCurve_UserControl_Disposed();

			detectorData.peakList.ClearGraphicsPaths();
		}

		private void DetectorCurve_UserControl_SizeChanged(object sender, System.EventArgs e)
		{
			Do_SizeChanged();
		}

		/// <summary>
		/// Places the progress strip, the noise strip and the curve below the top bar dock. Example
		/// with a 608 by 336 client area and a 24-pixel top dock: pictureBox_Height = 336 - 48 - 10
		/// = 278, and 278 / 20 = 13 is raised to 20. With the strip shown, the progress strip is
		/// 202 wide, the noise strip 405 wide at x = 202, and the curve 598 by 258 at y = 44.
		/// </summary>
		public void Do_SizeChanged()
		{
			int clientRectangle_Top, pictureBox_Height, progressingBar_Height;

			bool showingProgressingBar;

			clientRectangle_Top = barDockControlTop.Size.Height;
			// Twice the top dock height and another 10 pixels are subtracted, which leaves room
			// for the bottom status bar and a margin.
			pictureBox_Height = this.ClientRectangle.Height - clientRectangle_Top*2 - 10;

			progressingBar_Height = pictureBox_Height / 20;

			// A minimum of 20 pixels keeps the strip text readable on small controls, where one
			// twentieth of the height would be too thin.
			if (progressingBar_Height < 20)
			{
				progressingBar_Height = 20;
			}

			// The sizes are computed first but nothing moves until Load has resolved
			// gUI_TimeProgram, because the scheduler check below dereferences it.
			if (gUI_TimeProgram == null)
			{
				return;
			}

			showingProgressingBar = false;

			if (progressing_Purposes !=
				enum_UpdateProgressingControls_Purposes.Dispose)
			{
				if (progressing_Purposes ==
					enum_UpdateProgressingControls_Purposes.Detector_Scheduler)
				{
					// WaitOne with a zero timeout only tests the handle. An unsignaled
					// isNotRunning_Detector_Scheduler means the scheduler is running, so a
					// Detector_Scheduler strip is shown only during a run.
					if (!gUI_TimeProgram.isNotRunning_Detector_Scheduler.WaitOne(0, true))
					{
						showingProgressingBar = true;
					}
				}
				else
				{
					showingProgressingBar = true;
				}

			}

			// The progress strip's position is set even when it is hidden, so it is already in
			// place when it next becomes visible.
			pictureBox_Progressing.Location = new Point(0, clientRectangle_Top);

			if (showingProgressingBar)
			{
				pictureBox_Progressing.Visible = true;
				pictureBox_Progressing.Size = new Size(
					this.ClientRectangle.Width/3, progressingBar_Height);

				// The noise strip appears only while the run is waiting to start, taking the two
				// thirds of the width the progress strip leaves free.
				if (sampleRun.isInWaitingState.WaitOne(0, true))
				{
					pictureBox_NoiseDisplay.Visible = true;
					pictureBox_NoiseDisplay.Location = new Point(
						pictureBox_Progressing.Location.X + pictureBox_Progressing.Width, clientRectangle_Top);
					pictureBox_NoiseDisplay.Size = new Size(
						this.ClientRectangle.Width*2/3, progressingBar_Height);
				}
				else
				{
					pictureBox_NoiseDisplay.Visible = false;
				}

				// The curve moves down by the strip height and loses that much height, so curve
				// and strips never overlap.
				pictureBox_DetectorCurve.Location = new Point(0, clientRectangle_Top + progressingBar_Height);
				pictureBox_DetectorCurve.Size = new Size(ClientRectangle.Width - 10,
					pictureBox_Height - progressingBar_Height);
			}
			else
			{
				pictureBox_Progressing.Visible = false;
				pictureBox_NoiseDisplay.Visible = false;
				
				pictureBox_DetectorCurve.Location = new Point(0, clientRectangle_Top);
				pictureBox_DetectorCurve.Size = new Size(ClientRectangle.Width - 10,
					pictureBox_Height);
			}
		}

		/// <summary>
		/// Redraws the curve for new raw points between two times by handing a fresh Graphics of
		/// the curve box to the tag's On_DaqUpdate. If the sample run form's mutex is already held,
		/// this update is skipped rather than waited for, so a late caller never blocks on drawing.
		/// </summary>
		private void UpdateRawData(
			float beginTime_detectorPoint, float endTime_detectorPoint)
		{
			Rectangle clientRectangle;

			if (sampleRun_Form == null || sampleRun_Form.Disposing)
			{
				return;
			}

			// A zero-timeout try on a Mutex; on success this thread owns it and must release it on
			// every path, which both the normal exit and the catch do.
			if (!sampleRun_Form.tobeExclusivelyUsed.WaitOne(0, true))
			{
				return;
			}

			try
			{
				clientRectangle = pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.ClientRectangle;

				pictureBox_DetectorCurve_Tag.On_DaqUpdate(
					clientRectangle,
					pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.CreateGraphics(),
					beginTime_detectorPoint, endTime_detectorPoint, detectorData);
			}
			catch
			{
				// Any drawing failure is swallowed after releasing the mutex, so one bad update
				// does not leave the form's mutex held.
				sampleRun_Form.tobeExclusivelyUsed.ReleaseMutex();
				return;
			}

			sampleRun_Form.tobeExclusivelyUsed.ReleaseMutex();
		}

		/// <summary>
		/// Resets the displayed ranges from the data, then sets haveToReArrangeLayOut before
		/// Refresh so the next paint recomputes the layout for the new ranges instead of reusing
		/// the old one.
		/// </summary>
		public void InitialDisplayedRanges()
		{
			detectorData.InitialDisplayedRanges(null);

			pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();

			pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
		}

		/// <summary>
		/// Draws the progress strip under the sample run form's mutex. Clear blanks it,
		/// Detector_Scheduler shows either a waiting message or time-based progress while the
		/// scheduler runs, and ProgressPercent fills by the given percent with the given text.
		/// Dispose re-lays out the control, which hides the strip because progressing_Purposes is
		/// Dispose.
		/// </summary>
		public void UpdateProgressingControls(
			enum_UpdateProgressingControls_Purposes progressing_Purposes,
			float progressPercent, string displayedText)
		{
			if (sampleRun_Form == null || sampleRun_Form.Disposing)
			{
				return;
			}

			if (!sampleRun_Form.tobeExclusivelyUsed.WaitOne(0, true))
			{
				return;
			}

			// Stored before any drawing so Do_SizeChanged, called below or later, lays out the
			// strips according to this update's purpose.
			this.progressing_Purposes = progressing_Purposes;

			try
			{
				if (progressing_Purposes !=
					enum_UpdateProgressingControls_Purposes.Dispose)
				{
					Graphics g;
					string displayedString;
					int fontSize;
				
					g = pictureBox_Progressing.CreateGraphics();
					displayedString = "";
					fontSize = 12;

					// The first update after a hidden state re-lays out and refreshes the whole
					// control so the strip becomes visible and the curve shrinks before the strip
					// is drawn.
					if (!pictureBox_Progressing.Visible)
					{
						Do_SizeChanged();
						this.Refresh();
					}

					// Refresh repaints the strip's own background first; the direct drawing below
					// then goes on top of it.
					pictureBox_Progressing.Refresh();

					SizeF sizeF;
					Font font;
					Pen pen;

					pen = new
						Pen(new SolidBrush(Color.Black), 1);

					if (progressing_Purposes ==
						enum_UpdateProgressingControls_Purposes.Clear)
					{
						// Clear only blanks the strip with its own back colour; the black border
						// is still drawn below.
						g.FillRectangle(new SolidBrush(pictureBox_Progressing.BackColor),
						pictureBox_Progressing.ClientRectangle);
					}
					else if (progressing_Purposes ==
						enum_UpdateProgressingControls_Purposes.Detector_Scheduler)
					{
						if (!gUI_TimeProgram.isNotRunning_Detector_Scheduler.WaitOne(0, true))
						{
							// While the run waits to start, the strip is filled blue and shows the
							// translated waiting message instead of a progress bar.
							if (sampleRun.isInWaitingState.WaitOne(0, true))
							{
								g.FillRectangle(new SolidBrush(Color.Blue),
									pictureBox_Progressing.ClientRectangle);

								displayedString = mainForm.phraseList["Waiting to start ..."];

								#region//Calculates the appropriate font size to use
								// The font shrinks one point at a time from 12 until the text fits
								// inside the strip in both height and width. The size-1 check sits
								// after the font is created, so the loop always ends with a usable
								// font even when nothing fits.
								while (true)
								{
									font = new Font("Arial", fontSize, FontStyle.Regular, GraphicsUnit.Point, 136);

									if (fontSize == 1) break;

									sizeF = g.MeasureString(displayedString, font);

									if (sizeF.Height < pictureBox_Progressing.ClientRectangle.Height)
									{
										if (sizeF.Width < pictureBox_Progressing.ClientRectangle.Width)
										{
											break;
										}
									}


									fontSize--;
								}
								#endregion

								g.DrawString(displayedString, font, new SolidBrush(Color.White),
									pictureBox_Progressing.ClientRectangle);
							}
							else
							{
								Rectangle rectProgressBall;
								double locatePercent;
								float locatePercentMinutes, rectProgressValueMinutes;
								Font new_Font;
								
								// Progress is elapsed time over planned run time. Example: a run
								// started 3 minutes ago with a 10-minute RunTime gives 0.3, so a
								// 200-pixel strip gets a 60-pixel green bar and shows 7 minutes
								// remaining.
								locatePercentMinutes = (float)((DateTime.Now - gUI_TimeProgram.runDateTime).TotalMinutes);
								rectProgressValueMinutes = (float)((gUI_TimeProgram.RunTime).TotalMinutes);
								locatePercent = locatePercentMinutes / rectProgressValueMinutes;
								rectProgressBall = new Rectangle(
									pictureBox_Progressing.ClientRectangle.Left,
									pictureBox_Progressing.ClientRectangle.Top,
									(int)(pictureBox_Progressing.ClientRectangle.Width*locatePercent),
									pictureBox_Progressing.ClientRectangle.Height);

								g.FillRectangle(new SolidBrush(Color.LightBlue),
									pictureBox_Progressing.ClientRectangle);
								g.FillRectangle(new SolidBrush(Color.Green),
									rectProgressBall);

								float timeRemained;
								
								// The remaining minutes are rounded to two decimals before being
								// formatted into the text.
								timeRemained = (float)Math.Round(
									rectProgressValueMinutes - locatePercentMinutes, 2);

								displayedString = mainForm.phraseList["Time Remained"] + ": " +
									timeRemained.ToString() + " " + mainForm.phraseList["Minute(s)"];


								#region//Calculates the appropriate font size to use
								while (true)
								{
									new_Font = new Font("Arial", fontSize, FontStyle.Regular, GraphicsUnit.Point, 136);

									if (fontSize == 1) break;

									sizeF = g.MeasureString(displayedString, new_Font);

									if (sizeF.Height < pictureBox_Progressing.ClientRectangle.Height)
									{
										if (sizeF.Width < pictureBox_Progressing.ClientRectangle.Width)
										{
											break;
										}
									}

									fontSize--;
								}
								#endregion

								g.DrawString(displayedString, new_Font, new SolidBrush(Color.White),
									pictureBox_Progressing.ClientRectangle);
							}
						}
					}
					else if (progressing_Purposes ==
						enum_UpdateProgressingControls_Purposes.ProgressPercent)
					{
						Rectangle rectProgressBall;
						double locatePercent;

						float locatePercentMinutes, rectProgressValueMinutes;
						Font new_Font;
								
						locatePercentMinutes = (float)((DateTime.Now - gUI_TimeProgram.runDateTime).TotalMinutes);
						rectProgressValueMinutes = (float)((gUI_TimeProgram.RunTime).TotalMinutes);

						// Here progress comes from the caller's percent: 45 fills 0.45 of the
						// width, for example 90 pixels of a 200-pixel strip.
						locatePercent = progressPercent/100;
						rectProgressBall = new Rectangle(
							pictureBox_Progressing.ClientRectangle.Left,
							pictureBox_Progressing.ClientRectangle.Top,
							(int)(pictureBox_Progressing.ClientRectangle.Width*locatePercent),
							pictureBox_Progressing.ClientRectangle.Height);

						g.FillRectangle(new SolidBrush(Color.LightBlue),
							pictureBox_Progressing.ClientRectangle);
						g.FillRectangle(new SolidBrush(Color.Green),
							rectProgressBall);

						// For ProgressPercent the caller's text is shown as given, drawn in blue
						// over the bar.
						displayedString = displayedText;

						#region//Calculates the appropriate font size to use
						while (true)
						{
							new_Font = new Font("Arial", fontSize, FontStyle.Regular, GraphicsUnit.Point, 136);

							if (fontSize == 1) break;

							sizeF = g.MeasureString(displayedString, new_Font);

							if (sizeF.Height < pictureBox_Progressing.ClientRectangle.Height)
							{
								if (sizeF.Width < pictureBox_Progressing.ClientRectangle.Width)
								{
									break;
								}
							}

							
							fontSize--;
						}
						#endregion

						g.DrawString(displayedString, new_Font, new SolidBrush(Color.Blue),
							pictureBox_Progressing.ClientRectangle);
					}

					// Every purpose except Dispose ends with a one-pixel black border around the
					// strip.
					g.DrawRectangle(pen, pictureBox_Progressing.ClientRectangle);
				}
				else
				{
					// The Dispose purpose draws nothing; re-layout hides both strips and gives the
					// curve its full height again.
					Do_SizeChanged();
					this.Refresh();
				}
			}
			catch
			{
				// Drawing errors are swallowed after releasing the mutex, matching UpdateRawData.
				sampleRun_Form.tobeExclusivelyUsed.ReleaseMutex();
				return;
			}

			sampleRun_Form.tobeExclusivelyUsed.ReleaseMutex();
		}

		/// <summary>
		/// Only records the disposal; the drawing paths read this flag before touching the strip.
		/// </summary>
		private void pictureBox_NoiseDisplay_Disposed(object sender, EventArgs e)
		{
			is_pictureBox_NoiseDisplay_Disposed = true;
		}

		/// <summary>
		/// Draws the noise text into the noise strip under the sample run form's mutex. The status
		/// is kept in noiseStatus even when the strip is then hidden, so the Paint handler can
		/// later redraw the same text.
		/// </summary>
		public void UpdateNoiseDisplay(string noiseStatus)
		{
			Graphics g;
			string displayedString;
			int fontSize;
			Font font;
			Pen pen;
			SizeF sizeF;

			if (is_pictureBox_NoiseDisplay_Disposed)
			{
				return;
			}
				
			if (sampleRun_Form == null || sampleRun_Form.Disposing)
			{
				return;
			}

			if (!sampleRun_Form.tobeExclusivelyUsed.WaitOne(0, true))
			{
				return;
			}

			this.noiseStatus = noiseStatus;

			// Outside the waiting state the strip is hidden and the mutex released before
			// returning, so noise text is only ever shown while the run waits to start.
			if (!sampleRun.isInWaitingState.WaitOne(0, true))
			{
				pictureBox_NoiseDisplay.Visible = false;
				sampleRun_Form.tobeExclusivelyUsed.ReleaseMutex();
				return;
			}

			g = pictureBox_NoiseDisplay.CreateGraphics();
			displayedString = "";
			fontSize = 12;
									
			// The check is on the progress strip: if it is hidden, the whole control is laid out
			// again so both strips get their positions before drawing.
			if (!pictureBox_Progressing.Visible)
			{
				Do_SizeChanged();
				this.Refresh();
			}

			pictureBox_NoiseDisplay.Refresh();

			pen = new
				Pen(new SolidBrush(Color.Black), 1);

			g.FillRectangle(new SolidBrush(Color.Blue),
				pictureBox_NoiseDisplay.ClientRectangle);

			// An empty status builds a sentence from the detector's noise amplitude, noise
			// frequency and baseline drift with their translated units; any other status is shown
			// as given.
			if (noiseStatus == "")
			{
				displayedString = mainForm.phraseList["Noise Amplititude"] + "= "
					+ Convert.ToString(detectorData.noiseAmplititude)
					+ mainForm.phraseList["(mV)"]
					+ ", " + mainForm.phraseList["Noise Frequency"] + "= "
					+ Convert.ToString(detectorData.noiseFrequency)
					+ mainForm.phraseList["(counts/min)"]
					+ ", " + mainForm.phraseList["Base Line Drift"] + "= "
					+ Convert.ToString(detectorData.baseLineDrift) +
					mainForm.phraseList["(mV/min)"] + ".";
			}
			else
			{
				displayedString = noiseStatus;
			}

			// Every message gets the monitored-range note appended, so the font loop below
			// measures the full string.
			displayedString = displayedString +
				"(" + mainForm.phraseList["Monitored range"] + ": "
				+ mainForm.phraseList["latest one minute"] + ")";

			#region//Calculates the appropriate font size to use
			// Same shrink-to-fit loop as in UpdateProgressingControls: it starts at 12 points and
			// stops at the first size that fits, or at 1.
			while (true)
			{
				font = new Font("Arial", fontSize, FontStyle.Regular, GraphicsUnit.Point, 136);

				if (fontSize == 1) break;

				sizeF = g.MeasureString(displayedString, font);

				if (sizeF.Height < pictureBox_NoiseDisplay.ClientRectangle.Height)
				{
					if (sizeF.Width < pictureBox_NoiseDisplay.ClientRectangle.Width)
					{
						break;
					}
				}


				fontSize--;
			}
			#endregion

			g.DrawString(displayedString, font, new SolidBrush(Color.SkyBlue),
				pictureBox_NoiseDisplay.ClientRectangle);

			// The mutex is released only at the end of a successful draw; the early return above
			// releases it on its own.
			sampleRun_Form.tobeExclusivelyUsed.ReleaseMutex();
		}

		/// <summary>
		/// Keeps the current ranges but marks the layout stale, so the Refresh that follows
		/// rebuilds the layout before painting.
		/// </summary>
		public void UpdateDisplayedDataRanges()
		{
			pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();

			pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
		}

		/// <summary>
		/// Invalidate marks only the given rectangle and Update paints it synchronously, so the
		/// change appears before this call returns.
		/// </summary>
		public void UpdateArea(Rectangle clipRectangle)
		{
			pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Invalidate(clipRectangle);
			pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Update();
		}

		/// <summary>
		/// Thin forwarder so outside code can reach the tag's peak update through
		/// updatePeak_Delegate.
		/// </summary>
		public void UpdatePeak(Peak peak)
		{
			pictureBox_DetectorCurve_Tag.UpdatePeak(peak);
		}

		/// <summary>
		/// Walks the displayed curve list and, for curves whose purpose is Compared, disposes and
		/// nulls the scroll bar, slider and zoom buttons. Nulling each field makes a second call
		/// skip controls already released, while the curve entries themselves remain in the list.
		/// </summary>
		public void Dispose_AllComparedDisplayedCurve_Controls()
		{
			int index;

			for (index = 0; index < detectorData.displayedCurveList.Count; index ++)
			{
				DisplayedCurve tempDisplayedCurve;

				tempDisplayedCurve = detectorData.displayedCurveList[index];

				if (tempDisplayedCurve.purpose == DisplayedCurve.enum_Purposes.Compared)
				{
					if (tempDisplayedCurve.vScrollBar != null)
					{
						tempDisplayedCurve.vScrollBar.Dispose();
						tempDisplayedCurve.vScrollBar = null;
					}

					if (tempDisplayedCurve.pictureBox_Slider != null)
					{
						tempDisplayedCurve.pictureBox_Slider.Dispose();
						tempDisplayedCurve.pictureBox_Slider = null;
					}

					if (tempDisplayedCurve.simpleButton_ZoomIn != null)
					{
						tempDisplayedCurve.simpleButton_ZoomIn.Dispose();
						tempDisplayedCurve.simpleButton_ZoomIn = null;
					}

					if (tempDisplayedCurve.simpleButton_ZoomOut != null)
					{
						tempDisplayedCurve.simpleButton_ZoomOut.Dispose();
						tempDisplayedCurve.simpleButton_ZoomOut = null;
					}
				}
			}
		}

		/// <summary>
		/// Puts the curve on the clipboard as an enhanced metafile and also writes this detector's
		/// data to a binary file that Paste compared graph(s) reads. It is refused while the
		/// detector scheduler runs. The layout is computed for a large off-screen rectangle and
		/// then restored for the screen rectangle.
		/// </summary>
		private void barButtonItem_Copy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			CEO_GraphicsMetafile metafile;
			Rectangle copyRect;

			if (!gUI_TimeProgram.isNotRunning_Detector_Scheduler.WaitOne(0, true))
			{
				MessageBox.Show(mainForm.phraseList["The SampleRun is running"]);
				return;
			}

			#region //Copy the object onto the clipboard as a Metafile
			metafile = new CEO_GraphicsMetafile(
				pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.CreateGraphics(), "");

			// The metafile is laid out into a fixed 3366 by 1949 rectangle instead of the
			// on-screen size, so the copy does not depend on the window size.
			copyRect = new Rectangle(0, 0, 3366, 1949);

			// Peak graphics paths are marked for refill before each re-layout because they are
			// cached per layout; without this the metafile would reuse paths sized for the screen.
			detectorData.displayedCurveList.SetAll_haveToFillGraphPathOfPeaks();

			int initialTopY1 = 0;

			GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(
				ref initialTopY1, null, pictureBox_DetectorCurve_Tag,
				null, metafile.metaGraphics, null, copyRect, detectorData);

			GraphicRelateds.PaintObjects_DisplayedCurveList_CEO_GraphicsMetafile(
				null, pictureBox_DetectorCurve_Tag,
				metafile.metaGraphics, copyRect, detectorData,
				copyRect);

			metafile.PutEnhMetafileOnClipboard();

			#endregion


			#region//Restore the original screen meaning of the control

			// The second layout pass uses the screen rectangle again so the visible curve is not
			// left scaled to the metafile size.
			copyRect = pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.ClientRectangle;

			detectorData.displayedCurveList.SetAll_haveToFillGraphPathOfPeaks();
			
			GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(
				ref initialTopY1, null, pictureBox_DetectorCurve_Tag,
				null, metafile.metaGraphics, null, copyRect, detectorData);

			pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Invalidate();
			pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Update();
			#endregion

			// Earlier copied files are removed before this one is written, so the temporary folder
			// holds one copy at a time.
			MainForm.RemoveCopyedFiles_DeviceListPath_localInstrumentServer();

			string tempFolder = MainForm.Get_CEO_TemporaryFolder_localInstrumentServer_ForCopy();

			System.IO.Stream stream = null;

			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bFormatter
				= new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

			// Paste reads this same file name from the same folder, so the two commands only work
			// together when both names match.
			string filePathName = tempFolder + "\\" + "Detector_structure.bin";

			stream = new System.IO.FileStream(
				filePathName, System.IO.FileMode.Create,
				System.IO.FileAccess.Write, System.IO.FileShare.Read);

			// The file layout is a format tag, then a count, then one record per detector. The
			// paste handler reads in exactly this order and rejects any other format tag.
			bFormatter.Serialize(stream,
				GraphicRelateds.enum_CEO_CopyFormat.DetectorData_MultiSelected);

			// The count is always 1 here because this command copies only its own detector.
			bFormatter.Serialize(stream, 1);

			// The detector's data follows the header in the same stream, indexed by its position
			// in the list; the stream is closed only after this call.
			gUI_TimeProgram.CopyOneDetectorData(
				stream, bFormatter, tempFolder, detectorData.IndexInList);

			stream.Close();
		}

		/// <summary>
		/// Shows the curve list editor modally, disposes it, then forces a re-layout and repaint so
		/// any change to the list or its settings becomes visible.
		/// </summary>
		private void barButtonItem_DisplayedCurveList_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			DisplayedCurveList_Form displayedCurveList_Form =
				new DisplayedCurveList_Form(detectorData.displayedCurveList, mainForm);
		
			displayedCurveList_Form.ShowDialog(this);
			displayedCurveList_Form.Dispose();

			pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
			pictureBox_DetectorCurve.Refresh();
		}

		/// <summary>
		/// Starts the whole sequence when instrument-connection access is open and the sequence
		/// agrees to prepare a run.
		/// </summary>
		private void barButtonItem_RunCurrentSequence_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (!mainForm.accessesOpened.instrumentConnections)
			{
				MessageBox.Show(mainForm.phraseList["Instrument Connections"]
					+ ", " + mainForm.phraseList["Access have to be Opened"]);
				return;
			}

			if (sequence.CheckToPrepare_Run())
			{
				// processingUserStartRequest is raised before the runnable check. If the user
				// declines, it is reset again so the sequence does not stay marked as starting.
				sequence.processingUserStartRequest.Set();

				if (!sequence.CheckToCall_CheckToLetUserToSetSampleRunnable_BeforRun(false))
				{
					sequence.processingUserStartRequest.Reset();
					return;
				}

				sequence.Run();
			}
		}

		/// <summary>
		/// Runs only this control's sample run through the sequence, with the same access and
		/// prepare checks as Run Current Sequence but without the runnable question.
		/// </summary>
		private void barButtonItem_RunCurrentSampleRun_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (!mainForm.accessesOpened.instrumentConnections)
			{
				MessageBox.Show(mainForm.phraseList["Instrument Connections"]
					+ ", " + mainForm.phraseList["Access have to be Opened"]);
				return;
			}

			if (sequence.CheckToPrepare_Run())
			{
				sequence.processingUserStartRequest.Set();

				sequence.RunCurrentSampleRun(sample, sampleRun);
			}
		}

		/// <summary>
		/// Stop acts only when the sequence's steps scheduler thread exists and is alive; it raises
		/// processingUserStopRequest before asking the sequence to stop.
		/// </summary>
		private void barButtonItem_Stop_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (sequence.stepsScheduler != null)
			{
				if (sequence.stepsScheduler.IsAlive)
				{
					sequence.processingUserStopRequest.Set();

					sequence.StopToRun();
				}
			}
		}

		/// <summary>
		/// Repeats five times: wait until the sequence has no steps scheduler, start this sample
		/// run, wait until it finishes, then send Stop. Each wait polls every 100 ms, so the method
		/// blocks its thread for the whole series and must not run on the UI thread.
		/// </summary>
		public void ContinuousRunCurrentSample()
		{
			SampleRun currentSampleRun;
			int count;

			currentSampleRun = (SampleRun)detectorData.Get_ParentObject("SampleRun");

			for (count = 0; count < 5; count++)
			{
				while (sequence.stepsScheduler != null)
				{
					Thread.Sleep(100);
				}

				this.barButtonItem_RunCurrentSampleRun_ItemClick(null, null);

				while (sequence.stepsScheduler != null)
				{
					Thread.Sleep(100);
				}

				this.barButtonItem_Stop_ItemClick(null, null);
			}
		}

		/// <summary>
		/// Replaces the detector's raw data with points from a chosen text file. Peaks are removed
		/// first; for a standard sample the referenced standard list is captured beforehand and
		/// standard curves and calibration views are updated afterwards. The work runs with
		/// detectorData.notIDCPI reset, and every exit sets it again.
		/// </summary>
		private void barButtonItem_ImportRawData_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			OpenFileDialog openFileDialog1;

			// Waits up to 10 seconds for notIDCPI; if it stays reset the click does nothing.
			// Resetting it then blocks the other data commands until this one sets it again.
			if (detectorData.notIDCPI.WaitOne(10000, true))
			{
				detectorData.notIDCPI.Reset();
				detectorData.displayedCurveList.SetAll_haveToFillGraphPathOfPeaks();

				StdComponetList peakList_Referenced;

				if (!gUI_TimeProgram.isNotRunning_Detector_Scheduler.WaitOne(0, true))
				{
					MessageBox.Show(mainForm.phraseList["The GUI_TimeProgram is running"]);
					detectorData.notIDCPI.Set();
					return;
				}

				// mainForm is read again from the data's parent chain, replacing the field's value
				// before the dialog uses it.
				mainForm = (MainForm)detectorData.Get_ParentObject("MainForm");

				openFileDialog1 = new OpenFileDialog();
				openFileDialog1.DefaultExt = "txt";
				openFileDialog1.InitialDirectory = mainForm.systemDirectory
					+ "\\" + @"RawDataFiles_TXT_ToBeImported";
				openFileDialog1.Title =
					mainForm.phraseList["Please select a Raw Data Points text file(ASCII file)"];

				if (openFileDialog1.ShowDialog(this) != DialogResult.OK)
				{
					openFileDialog1.Dispose();
					detectorData.notIDCPI.Set();
					return;
				}

				detectorData.importRawData_FilaPathName = openFileDialog1.FileName;

				// For standard samples, standard-curve and level-list updates are switched off
				// during import so they do not run on half-imported data, then switched back on in
				// order before the curves are rebuilt.
				if (sample.calculations_usage == Calculations.enum_Usage.Standard)
				{
					sequence.enabled_UpdateStandardCurve = false;
					sequence.enabled_UpdateControls_StdLevelList_Form = false;

					// The referenced list has to be taken before RemoveAllPeaks, because it is
					// built from the peaks being removed; it lets the LCGC curve update relink the
					// new peaks to the same standards.
					peakList_Referenced = detectorData.peakList.Get_StdComponetList_Referenced();

					detectorData.RemoveAllPeaks();

					detectorData.ImportRawData();

					sequence.enabled_UpdateStandardCurve = true;

					if (sequence.standards.usage == Standards.enum_Usage.LCGC)
					{
						detectorData.peakList.UpdateAllStandardCurve_Referenced(peakList_Referenced);
					}
					else if (sequence.standards.usage == Standards.enum_Usage.GPC)
					{
						sequence.standards.UpdateStandardCurve_GPC();
					}

					sequence.enabled_UpdateControls_StdLevelList_Form = true;
					
					if (sequence.standards.usage == Standards.enum_Usage.LCGC)
					{
						sequence.standards.ClearTo_Update_caliCurveList();
					}
					else if (sequence.standards.usage == Standards.enum_Usage.GPC)
					{
						sequence.standards.ClearTo_Update_caliCurveList_GPC();
					}

					if (sequence.sequence_Form.sequence_UserControl != null)
					{
						if (sequence.sequence_Form.sequence_UserControl.caliCurves_UserControl != null)
						{
							sequence.sequence_Form.sequence_UserControl.caliCurves_UserControl.DoLoad();
						}

						if (sequence.sequence_Form.sequence_UserControl.stdLevelList_StdComponets_UserControl != null)
						{
							sequence.sequence_Form.sequence_UserControl.stdLevelList_StdComponets_UserControl.DoLoad();
						}

						if (sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl != null)
						{
							sequence.Update_stdComponetList_Calculations_UserControl(
								sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl);
						}
					}
				}
				else
				{
					detectorData.RemoveAllPeaks();
					detectorData.ImportRawData();
				}

				openFileDialog1.Dispose();

				// notIDCPI is set before the follow-up updates, so other data commands may start
				// while the sample bitmap and views are refreshed.
				detectorData.notIDCPI.Set();

				SampleRun sampleRun_FirstInList = sample.sampleRunList[0];
				SampleRun currentSampleRun = (SampleRun)detectorData.Get_ParentObject("SampleRun");

				if (currentSampleRun == sampleRun_FirstInList)
				{
					// When this run is the first in its sample, its TimeRun becomes the time of
					// the last imported raw point.
					currentSampleRun.TimeRun = detectorData.detectorPointList_Raw[(detectorData.detectorPointList_Raw.Count - 1)].Time;
				}

				sample.Update_bitmap_Contained();

				if (sequence.SampleMapDisplayed)
				{
					// When the sequence shows the sample map, the click pauses two seconds on the
					// UI thread before refreshing the curve and the sequence controls.
					Thread.Sleep(2000);
				}

				pictureBox_DetectorCurve.Refresh();
				((Sequence_Form)sequence.LinkedForm).sequence_UserControl.UpdateControls();
			}
		}

		private void barButtonItem_DoPeakIdentification_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			UpdatePeakIdentification();
		}

		/// <summary>
		/// Recomputes peak identification under notIDCPI, with the same standard-curve switching as
		/// import. No peaks are removed here, so no referenced list is captured and null goes to
		/// UpdateAllStandardCurve_Referenced. The calculations view is refreshed for every sample
		/// type, not only standards.
		/// </summary>
		public void UpdatePeakIdentification()
		{
			if (detectorData.notIDCPI.WaitOne(10000, true))
			{
				detectorData.notIDCPI.Reset();

				GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)detectorData.Get_ParentObject("GUI_TimeProgram");

				if (!gUI_TimeProgram.isNotRunning_Detector_Scheduler.WaitOne(0, true))
				{
					MessageBox.Show(mainForm.phraseList["The GUI_TimeProgram is running"]);
					detectorData.notIDCPI.Set();
					return;
				}

				if (sample.calculations_usage == Calculations.enum_Usage.Standard)
				{
					sequence.enabled_UpdateStandardCurve = false;
					sequence.enabled_UpdateControls_StdLevelList_Form = false;

					detectorData.UpdatePeakIdentification();
					
					sequence.enabled_UpdateStandardCurve = true;

					if (sequence.standards.usage == Standards.enum_Usage.LCGC)
					{
						detectorData.peakList.UpdateAllStandardCurve_Referenced(null);
					}
					else if (sequence.standards.usage == Standards.enum_Usage.GPC)
					{
						sequence.standards.UpdateStandardCurve_GPC();
					}

					sequence.enabled_UpdateControls_StdLevelList_Form = true;

					if (sequence.standards.usage == Standards.enum_Usage.LCGC)
					{
						sequence.standards.ClearTo_Update_caliCurveList();
					}
					else if (sequence.standards.usage == Standards.enum_Usage.GPC)
					{
						sequence.standards.ClearTo_Update_caliCurveList_GPC();
					}

					if (sequence.sequence_Form.sequence_UserControl != null)
					{
						if (sequence.sequence_Form.sequence_UserControl.caliCurves_UserControl != null)
						{
							sequence.sequence_Form.sequence_UserControl.caliCurves_UserControl.DoLoad();
						}

						if (sequence.sequence_Form.sequence_UserControl.stdLevelList_StdComponets_UserControl != null)
						{
							sequence.sequence_Form.sequence_UserControl.stdLevelList_StdComponets_UserControl.DoLoad();
						}
					}
				}
				else
				{
					detectorData.UpdatePeakIdentification();
				}

				if (sequence.sequence_Form.sequence_UserControl != null)
				{
					if (sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl!=null)
					{
						sequence.Update_stdComponetList_Calculations_UserControl(
							sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl);
					}
				}

				detectorData.notIDCPI.Set();
			}
		}

		/// <summary>
		/// Demo replay: after an access check and a confirmation that the chromatograms will be
		/// removed, it marks the run as simulationTesting and starts it like Run Current SampleRun.
		/// The flag is set before the run starts so the run sees it from its beginning.
		/// </summary>
		private void barButtonItem_ReplayDemo_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (!mainForm.accessesOpened.instrumentConnections)
			{
				MessageBox.Show(mainForm.phraseList["Instrument Connections"]
					+ ", " + mainForm.phraseList["Access have to be Opened"]);
				return;
			}

			if (MessageBox.Show(
				null,
				mainForm.phraseList["Please make sure to remove this Chromatograms without recovery ?"],
				mainForm.phraseList["Please make sure to remove this Chromatograms without recovery ?"],
				MessageBoxButtons.OKCancel) != DialogResult.OK)
			{
				return;
			}

			if (sequence.CheckToPrepare_Run())
			{
				sequence.processingUserStartRequest.Set();

				sampleRun.simulationTesting = true;

				sequence.RunCurrentSampleRun(sample, sampleRun);
			}
		}

		/// <summary>
		/// Removes peak identification through the detector list, which receives this detector as
		/// its argument. It takes no notIDCPI lock and is only refused while the scheduler runs.
		/// </summary>
		private void barButtonItem_ClearPeakIdentification_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)detectorData.Get_ParentObject("GUI_TimeProgram");

			if (!gUI_TimeProgram.isNotRunning_Detector_Scheduler.WaitOne(0, true))
			{
				MessageBox.Show(mainForm.phraseList["The GUI_TimeProgram is running"]);
				return;
			}

			DetectorDataList detectorDataList = (DetectorDataList)detectorData.Get_ParentObject("DetectorDataList");
			detectorDataList.Remove_AllPeakIdentification(detectorData);

			if (sequence.sequence_Form.sequence_UserControl != null)
			{
				if (sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl != null)
				{
					sequence.Update_stdComponetList_Calculations_UserControl(
						sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl);
				}
			}
		}

		/// <summary>
		/// Reapplies signal conditioning under notIDCPI, following the same remove-peaks,
		/// update-standard-curves path as import. Afterwards every detector in the list has its
		/// displayed ranges and printed-page curve lists checked by the sequence, because the
		/// conditioned signal can change the value range.
		/// </summary>
		private void barButtonItem_UpdateDetectorSignalConditionning_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			int index;

			if (detectorData.notIDCPI.WaitOne(10000, true))
			{
				detectorData.notIDCPI.Reset();
				detectorData.displayedCurveList.SetAll_haveToFillGraphPathOfPeaks();

				StdComponetList peakList_Referenced;

				GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)detectorData.Get_ParentObject("GUI_TimeProgram");

				if (!gUI_TimeProgram.isNotRunning_Detector_Scheduler.WaitOne(0, true))
				{
					MessageBox.Show(mainForm.phraseList["The GUI_TimeProgram is running"]);
					detectorData.notIDCPI.Set();
					return;
				}

				if (sample.calculations_usage == Calculations.enum_Usage.Standard)
				{
					sequence.enabled_UpdateStandardCurve = false;
					sequence.enabled_UpdateControls_StdLevelList_Form = false;

					peakList_Referenced = detectorData.peakList.Get_StdComponetList_Referenced();
	
					detectorData.RemoveAllPeaks();

					detectorData.UpdateDetectorSignalConditionning();

					sequence.enabled_UpdateStandardCurve = true;

					if (sequence.standards.usage == Standards.enum_Usage.LCGC)
					{
						detectorData.peakList.UpdateAllStandardCurve_Referenced(peakList_Referenced);
					}
					else if (sequence.standards.usage == Standards.enum_Usage.GPC)
					{
						sequence.standards.UpdateStandardCurve_GPC();
					}

					sequence.enabled_UpdateControls_StdLevelList_Form = true;

					if (sequence.standards.usage == Standards.enum_Usage.LCGC)
					{
						sequence.standards.ClearTo_Update_caliCurveList();
					}
					else if (sequence.standards.usage == Standards.enum_Usage.GPC)
					{
						sequence.standards.ClearTo_Update_caliCurveList_GPC();
					}

					if (sequence.sequence_Form.sequence_UserControl != null)
					{
						if (sequence.sequence_Form.sequence_UserControl.caliCurves_UserControl != null)
						{
							sequence.sequence_Form.sequence_UserControl.caliCurves_UserControl.DoLoad();
						}

						if (sequence.sequence_Form.sequence_UserControl.stdLevelList_StdComponets_UserControl != null)
						{
							sequence.sequence_Form.sequence_UserControl.stdLevelList_StdComponets_UserControl.DoLoad();
						}

						if (sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl != null)
						{
							sequence.Update_stdComponetList_Calculations_UserControl(
								sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl);
						}
					}
				}
				else
				{
					detectorData.RemoveAllPeaks();
					detectorData.UpdateDetectorSignalConditionning();
				}

				for (index = 0; index < detectorDataList.Count; index ++)
				{
					sequence.CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage(
						detectorDataList[index]);
				}

				detectorData.notIDCPI.Set();
			}
		}

		/// <summary>
		/// Redraws the noise strip whenever the control paints, because UpdateNoiseDisplay draws
		/// through CreateGraphics and that drawing would otherwise be erased. The disposed flag is
		/// checked first so a disposed strip is never touched.
		/// </summary>
		private void DetectorCurve_UserControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (is_pictureBox_NoiseDisplay_Disposed)
			{
				return;
			}

			if (pictureBox_NoiseDisplay.Visible)
			{
				UpdateNoiseDisplay(noiseStatus);
			}
		}

		/// <summary>
		/// Adds detector data copied by the Copy command as compared curves of this detector. It is
		/// refused while the scheduler runs, or when the copy file is missing or carries another
		/// format tag. Afterwards every detector's ranges are re-checked and the sequence view is
		/// updated.
		/// </summary>
		private void barButtonItem_PasteComparedGraphs_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (!gUI_TimeProgram.isNotRunning_Detector_Scheduler.WaitOne(0, true))
			{
				MessageBox.Show(mainForm.phraseList["The SampleRun is running"]);
				return;
			}

			string tempFolder;
			System.IO.Stream stream;
			BinaryFormatter bFormatter;
			string filePathName;

			tempFolder = MainForm.Get_CEO_TemporaryFolder_localInstrumentServer_ForCopy();

			stream = null;
			bFormatter = null;
			filePathName = tempFolder + "\\" + "Detector_structure.bin";

			if (!System.IO.File.Exists(filePathName))
			{
				MessageBox.Show(mainForm.phraseList["Source data have to be copied"]);
				return;
			}

			stream = new System.IO.FileStream(
				filePathName,
				System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);

			bFormatter = new BinaryFormatter();

			// The first object in the file must be the format tag written by Copy; anything else
			// closes the stream and reports that no data is available.
			GraphicRelateds.enum_CEO_CopyFormat copyFormat =
				(GraphicRelateds.enum_CEO_CopyFormat)bFormatter.Deserialize(stream);

			if (copyFormat != GraphicRelateds.enum_CEO_CopyFormat.
				DetectorData_MultiSelected)
			{
				stream.Close();
				MessageBox.Show(mainForm.phraseList["No data available"]);
				return;
			}

			int count, totalCount;

			// The count written by Copy decides how many detector records are read; each
			// PasteOneDetectorData call consumes exactly one record from the stream.
			totalCount = (int)bFormatter.Deserialize(stream);

			for (count = 0; count < totalCount; count++)
			{
				gUI_TimeProgram.PasteOneDetectorData(
					stream, bFormatter, tempFolder, detectorData);
			}

			stream.Close();

			int index;

			// Pasted curves can widen the value range, so the displayed ranges of every detector
			// are re-checked before the sequence view is refreshed.
			for (index = 0; index < detectorDataList.Count; index++)
			{
				sequence.CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage(
					detectorDataList[index]);
			}

			(
				(Sequence_Form)sequence.LinkedForm).sequence_UserControl.hoveredStep_Sample_UserControl.UpdateControls(true);

			sampleRun_Form.BringToFront();
		}

		/// <summary>
		/// Removes all compared detector data and clears the compared curves of every detector. The
		/// work runs while holding the detector list's mutex, and unlike the drawing paths it waits
		/// for that mutex without a timeout.
		/// </summary>
		private void barButtonItem_ClearComparedGraphs_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			detectorDataList.tobeExclusivelyUsed.WaitOne();

			gUI_TimeProgram.Remove_AllDetectorData_Compared();

			// Ranges are reset for this detector right after the compared data is removed, so its
			// view no longer covers the removed curves.
			gUI_TimeProgram.InitialDisplayedRanges(detectorData);

			int index;

			for (index = 0; index < detectorDataList.Count; index++)
			{
				detectorDataList[index].ClearAll_DisplayedCurve_Compared();

				sequence.CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage(
					detectorDataList[index]);
			}

			detectorDataList.tobeExclusivelyUsed.ReleaseMutex();

			(
				(Sequence_Form)sequence.LinkedForm).sequence_UserControl.hoveredStep_Sample_UserControl.UpdateControls(true);

			sampleRun_Form.BringToFront();
		}

		/// <summary>
		/// Sets enableAutoRunning_SetDisplayedDataRanges_Response before the reset, so the range
		/// change triggered by gUI_TimeProgram.InitialDisplayedRanges is handled automatically.
		/// </summary>
		private void barButtonItem_InitialDisplayedRanges_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			detectorData.enableAutoRunning_SetDisplayedDataRanges_Response =
				true;

			gUI_TimeProgram.InitialDisplayedRanges(detectorData);
		}

		/// <summary>
		/// After the sequence-save access check, it forwards to the sequence form's Save handler
		/// with the same arguments, so saving always covers the whole sequence.
		/// </summary>
		private void barButtonItem_Save_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (!mainForm.accessesOpened.sequenceSave)
			{
				MessageBox.Show(mainForm.phraseList["Sequence Save"]
					+ ", " + mainForm.phraseList["Access have to be Opened"]);
				return;
			}

			((Sequence_Form)sequence.LinkedForm).barButtonItem_Save_ItemClick(sender, e);
		}

		/// <summary>
		/// Same as Save but forwards to Save As; the menu item itself is hidden.
		/// </summary>
		private void barButtonItem_SaveAs_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (!mainForm.accessesOpened.sequenceSave)
			{
				MessageBox.Show(mainForm.phraseList["Sequence Save"]
					+ ", " + mainForm.phraseList["Access have to be Opened"]);
				return;
			}

			((Sequence_Form)sequence.LinkedForm).barButtonItem_SaveAs_ItemClick(sender, e);
		}

		/// <summary>
		/// Sets the run's Activated flag; the menu item that calls it is hidden.
		/// </summary>
		private void barButtonItem_RunnableResumed_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			sampleRun.Activated = true;
		}

		/// <summary>
		/// Draws a one-page report: sample title and run date, the chromatogram, then a peak table
		/// whose columns depend on the standards usage. The curve is laid out for the page first,
		/// then laid out again for the screen rectangle so the on-screen view is restored.
		/// </summary>
		private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			// When the printing helper returns true, this handler stops without drawing anything
			// itself.
			if (Printings.DrawThroughImage(sender, e, printDocument1_PrintPage))
				return;
			PeakList peakList;
			Rectangle clipRect_Title, clipRect_Curve, clipRect_Screen, clipRect_List;
			string displayedString;
			int initialTopY1, cellHeight, indexOfPeak;
			Pen pen;

			// Only peaks that pass the detector's view filters are printed and counted for the
			// layout below.
			peakList = detectorData.RetrievePeakList_peakList_Filtered(detectorData.peakListViewFilters);

			#region//Calculate interest regiions
			// More peaks leave less room for the curve. Above 40 it gets a quarter of the margin
			// height, above 30 a third, otherwise half; 35 peaks on a 1000-pixel margin give 333
			// pixels.
			if (peakList.Count > 40)
			{
			 	clipRect_Curve = new Rectangle(
					e.MarginBounds.Left, 0 + 0, e.MarginBounds.Width,
					e.MarginBounds.Height/4);
			}
			else if (peakList.Count > 30)
			{
				clipRect_Curve = new Rectangle(
					e.MarginBounds.Left, 0 + 0, e.MarginBounds.Width,
					e.MarginBounds.Height/3);
			}
			else
			{
				clipRect_Curve = new Rectangle(
					e.MarginBounds.Left, 0 + 0, e.MarginBounds.Width,
					e.MarginBounds.Height/2);
			}

			// Each title line is one fortieth of the margin height, 25 pixels for 1000, and also
			// caps the table row height below.
			clipRect_Title = new Rectangle(e.MarginBounds.Left, e.MarginBounds.Top, e.MarginBounds.Width,
				e.MarginBounds.Height/40);
			#endregion

			#region//Draws the title

			displayedString = sample.Name;

			// The run number is added only when the sample has more than one run, for example "S1,
			// SampleRun(2)".
			if (sample.sampleRunList.Count > 1)
			{
				displayedString = displayedString + ", "
					+ mainForm.phraseList["SampleRun"] + "(" + sampleRun.IndexInList_1_Based
					+ ")";
			}

			e.Graphics.DrawString(displayedString,
				GraphicRelateds.GetFont(e.Graphics, clipRect_Title, displayedString, 6, null),
				new SolidBrush(Color.Black),
				clipRect_Title);

			// The second title line is placed directly below the first with the same height.
			clipRect_Title = new Rectangle(e.MarginBounds.Left, clipRect_Title.Bottom, e.MarginBounds.Width, clipRect_Title.Height);

			displayedString = mainForm.phraseList["Run Date Time"] + ": " + gUI_TimeProgram.runDateTime;

			e.Graphics.DrawString(displayedString,
				GraphicRelateds.GetFont(e.Graphics, clipRect_Title, displayedString, 6, null),
				new SolidBrush(Color.Black),
				clipRect_Title);
			#endregion


			#region//Draws the chromatogram

			// The curve keeps the height chosen above but now starts three pixels under the title
			// lines.
			clipRect_Curve = new Rectangle(e.MarginBounds.Left, clipRect_Title.Bottom+3, e.MarginBounds.Width, clipRect_Curve.Height);

			initialTopY1 = 0;

			// Peak paths are refilled before and after the page layout, because each layout scales
			// them to its own rectangle.
			detectorData.displayedCurveList.SetAll_haveToFillGraphPathOfPeaks();

			GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(
				ref initialTopY1, null, null,
				null, e.Graphics, null, clipRect_Curve, detectorData);

			GraphicRelateds.PaintObjects_DisplayedCurveList((DisplayedCurveList)null, null,
				e.Graphics, clipRect_Curve, detectorData, clipRect_Curve);

			detectorData.displayedCurveList.SetAll_haveToFillGraphPathOfPeaks();


			// The on-screen layout is restored here, before the table is drawn, so closing the
			// print job leaves the curve box laid out for its own size again.
			clipRect_Screen =
				pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.ClientRectangle;

			GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(
				ref initialTopY1, null, pictureBox_DetectorCurve_Tag,
				null, e.Graphics, null, clipRect_Screen, detectorData);
			#endregion


			#region//Draws the peak identification table

			// The table takes all remaining margin height below the curve, with a three-pixel gap.
			clipRect_List = new Rectangle(e.MarginBounds.Left, clipRect_Curve.Bottom+3, e.MarginBounds.Width,
				e.MarginBounds.Bottom - (clipRect_Curve.Bottom + 3));

			pen = new Pen(new SolidBrush(Color.Black), 1);

			e.Graphics.DrawRectangle(pen, clipRect_List);

			// Each row gets an equal share of the table height, one extra row for the headers,
			// capped at the title height. Example: 600 pixels and 29 peaks give 20, kept if the
			// title height is 25.
			cellHeight = (int)(clipRect_List.Height/(float)(peakList.Count + 1));

			if (cellHeight > clipRect_Title.Height)
			{
				cellHeight = clipRect_Title.Height;
			}

			bool showsAreaColumns, showsGPCColumns;

			// Area columns are printed for LCGC standards, or for GPC when the sample is a
			// standard.
			showsAreaColumns = (sequence.standards.usage == Standards.enum_Usage.LCGC) ||
				(sequence.standards.usage == Standards.enum_Usage.GPC &&
				sample.calculations_usage == Calculations.enum_Usage.Standard);

			// GPC molecular-weight columns are printed only for GPC with an unknown sample; in
			// every other case only the number and retention-time columns appear.
			showsGPCColumns = !showsAreaColumns &&
				sequence.standards.usage == Standards.enum_Usage.GPC &&
				sample.calculations_usage == Calculations.enum_Usage.Unknown;

			#region//Determines the location of each column
			// Column widths in twenty-fifths of the table width: 1 for the number, 3 each for
			// retention time and the four value columns, and 9 for the name or Mz column, 25 in
			// total.
			Rectangle columnClipRect1, columnClipRect2, columnClipRect3, columnClipRect4, columnClipRect5, columnClipRect6, columnClipRect7;

			columnClipRect1 = new Rectangle(
				e.MarginBounds.Left, clipRect_List.Top,
				clipRect_List.Width/25, cellHeight);
			e.Graphics.DrawLine(pen, columnClipRect1.Right, clipRect_List.Top,
				columnClipRect1.Right,
				clipRect_List.Bottom);

			columnClipRect2 = new Rectangle(
				columnClipRect1.Right + 1, clipRect_List.Top,
				clipRect_List.Width*3/25, cellHeight);
			e.Graphics.DrawLine(pen, columnClipRect2.Right, clipRect_List.Top,
				columnClipRect2.Right,
				clipRect_List.Bottom);

			// Columns 3 to 7 start empty so the header and row code below can reference them even
			// when only two columns are shown.
			columnClipRect3 = new Rectangle(0, 0, 0, 0);
			columnClipRect4 = new Rectangle(0, 0, 0, 0);
			columnClipRect5 = new Rectangle(0, 0, 0, 0);
			columnClipRect6 = new Rectangle(0, 0, 0, 0);
			columnClipRect7 = new Rectangle(0, 0, 0, 0);

			if (showsAreaColumns || showsGPCColumns)
			{
				columnClipRect3 = new Rectangle(
					columnClipRect2.Right + 1, clipRect_List.Top,
					clipRect_List.Width*3/25, cellHeight);
				e.Graphics.DrawLine(pen, columnClipRect3.Right, clipRect_List.Top,
					columnClipRect3.Right,
					clipRect_List.Bottom);

				columnClipRect4 = new Rectangle(
					columnClipRect3.Right + 1, clipRect_List.Top,
					clipRect_List.Width*3/25, cellHeight);
				e.Graphics.DrawLine(pen, columnClipRect4.Right, clipRect_List.Top,
					columnClipRect4.Right,
					clipRect_List.Bottom);

				columnClipRect5 = new Rectangle(
					columnClipRect4.Right + 1, clipRect_List.Top,
					clipRect_List.Width*3/25, cellHeight);
				e.Graphics.DrawLine(pen, columnClipRect5.Right, clipRect_List.Top,
					columnClipRect5.Right,
					clipRect_List.Bottom);

				columnClipRect6 = new Rectangle(
					columnClipRect5.Right + 1, clipRect_List.Top,
					clipRect_List.Width*3/25, cellHeight);
				e.Graphics.DrawLine(pen, columnClipRect6.Right, clipRect_List.Top,
					columnClipRect6.Right,
					clipRect_List.Bottom);

				columnClipRect7 = new Rectangle(
					columnClipRect6.Right + 1, clipRect_List.Top,
					clipRect_List.Width*9/25, cellHeight);
			}
			#endregion

			#region//Draws each title

			displayedString = mainForm.phraseList["#"];

			e.Graphics.DrawString(displayedString,
				GraphicRelateds.GetFont(e.Graphics, columnClipRect1, displayedString, 6, null),
				new SolidBrush(Color.Black),
				columnClipRect1);
			displayedString = mainForm.phraseList["R.T."];

			e.Graphics.DrawString(displayedString,
				GraphicRelateds.GetFont(e.Graphics, columnClipRect2, displayedString, 6, null),
				new SolidBrush(Color.Black),
				columnClipRect2);

			if (showsAreaColumns)
			{
			
				displayedString = mainForm.phraseList["Area"];

				e.Graphics.DrawString(displayedString,
					GraphicRelateds.GetFont(e.Graphics, columnClipRect3, displayedString, 6, null),
					new SolidBrush(Color.Black),
					columnClipRect3);

				displayedString = mainForm.phraseList["Percent Area"];

				e.Graphics.DrawString(displayedString,
					GraphicRelateds.GetFont(e.Graphics, columnClipRect4, displayedString, 6, null),
					new SolidBrush(Color.Black),
					columnClipRect4);

				displayedString = mainForm.phraseList["Height"];

				e.Graphics.DrawString(displayedString,
					GraphicRelateds.GetFont(e.Graphics, columnClipRect5, displayedString, 6, null),
					new SolidBrush(Color.Black),
					columnClipRect5);

				displayedString = mainForm.phraseList["Percent Height"];

				e.Graphics.DrawString(displayedString,
					GraphicRelateds.GetFont(e.Graphics, columnClipRect6, displayedString, 6, null),
					new SolidBrush(Color.Black),
					columnClipRect6);

				displayedString = mainForm.phraseList["Peak Name"];

				e.Graphics.DrawString(displayedString,
					GraphicRelateds.GetFont(e.Graphics, columnClipRect7, displayedString, 6, null),
					new SolidBrush(Color.Black),
					columnClipRect7);
			}
			else if (showsGPCColumns)
			{
				displayedString = mainForm.phraseList["GPC_Mp"];

				e.Graphics.DrawString(displayedString,
					GraphicRelateds.GetFont(
					e.Graphics, columnClipRect3, displayedString, 6, null),
					new SolidBrush(Color.Black),
					columnClipRect3);

				displayedString = mainForm.phraseList["GPC_Mw"];

				e.Graphics.DrawString(displayedString,
					GraphicRelateds.GetFont(
					e.Graphics, columnClipRect4, displayedString, 6, null),
					new SolidBrush(Color.Black),
					columnClipRect4);

				displayedString = mainForm.phraseList["GPC_Mn"];

				e.Graphics.DrawString(displayedString,
					GraphicRelateds.GetFont(
					e.Graphics, columnClipRect5, displayedString, 6, null),
					new SolidBrush(Color.Black),
					columnClipRect5);

				displayedString = mainForm.phraseList["GPC_Mv"];

				e.Graphics.DrawString(displayedString,
					GraphicRelateds.GetFont(
					e.Graphics, columnClipRect6, displayedString, 6, null),
					new SolidBrush(Color.Black),
					columnClipRect6);

				displayedString = mainForm.phraseList["GPC_Mz"];

				e.Graphics.DrawString(displayedString,
					GraphicRelateds.GetFont(
					e.Graphics, columnClipRect7, displayedString, 6, null),
					new SolidBrush(Color.Black),
					columnClipRect7);
			}
			#endregion

			#region//Draws peak identification table
			int topCell;

			// Rows start one pixel below the header row; each row draws its top line before its
			// cells, and the last row also draws the closing line.
			topCell = (int)(columnClipRect1.Bottom + 1);

			for (indexOfPeak = 0; indexOfPeak < peakList.Count; indexOfPeak ++)
			{
				Rectangle cellClipRect;

				e.Graphics.DrawLine(pen, clipRect_List.Left, topCell,
					clipRect_List.Right,
					topCell);

				cellClipRect = new Rectangle(
					columnClipRect1.Left, topCell,
					columnClipRect1.Width, cellHeight);

				// The printed number is the peak's 1-based position among filtered peaks, so it
				// matches the numbering of the filtered list.
				displayedString = (peakList[indexOfPeak].IndexInList_Filtered_FromAll_1_Based).ToString();

				e.Graphics.DrawString(displayedString,
					GraphicRelateds.GetFont(
					e.Graphics, cellClipRect, displayedString, 6, null),
					new SolidBrush(Color.Black),
					cellClipRect);

				cellClipRect = new Rectangle(
					columnClipRect2.Left, topCell,
					columnClipRect2.Width, cellHeight);

				// Retention time is rounded to two decimals; the area, height and GPC values below
				// are rounded to three, except Mz, which is printed unrounded.
				displayedString = (Math.Round(peakList[indexOfPeak].Time, 2)).ToString();

				e.Graphics.DrawString(displayedString,
					GraphicRelateds.GetFont(
					e.Graphics, cellClipRect, displayedString, 6, null),
					new SolidBrush(Color.Black),
					cellClipRect);

				if (showsAreaColumns)
				{
					cellClipRect = new Rectangle(
						columnClipRect3.Left, topCell,
						columnClipRect3.Width, cellHeight);

					displayedString = (Math.Round(peakList[indexOfPeak].Area, 3)).ToString();

					e.Graphics.DrawString(displayedString,
						GraphicRelateds.GetFont(
						e.Graphics, cellClipRect, displayedString, 6,
						null),
						new SolidBrush(Color.Black),
						cellClipRect);

					cellClipRect = new Rectangle(
						columnClipRect4.Left, topCell,
						columnClipRect4.Width, cellHeight);

					displayedString = (Math.Round(peakList[indexOfPeak].PercentArea, 3)).ToString();

					e.Graphics.DrawString(displayedString,
						GraphicRelateds.GetFont(
						e.Graphics, cellClipRect, displayedString, 6,
						null),
						new SolidBrush(Color.Black),
						cellClipRect);

					cellClipRect = new Rectangle(
						columnClipRect5.Left, topCell,
						columnClipRect5.Width, cellHeight);

					displayedString = (Math.Round(peakList[indexOfPeak].Height, 3)).ToString();

					e.Graphics.DrawString(displayedString,
						GraphicRelateds.GetFont(
						e.Graphics, cellClipRect, displayedString, 6,
						null),
						new SolidBrush(Color.Black),
						cellClipRect);

					cellClipRect = new Rectangle(
						columnClipRect6.Left, topCell,
						columnClipRect6.Width, cellHeight);

					displayedString = (Math.Round(peakList[indexOfPeak].PercentHeight, 3)).ToString();

					e.Graphics.DrawString(displayedString,
						GraphicRelateds.GetFont(
						e.Graphics, cellClipRect, displayedString, 6,
						null),
						new SolidBrush(Color.Black),
						cellClipRect);

					cellClipRect = new Rectangle(
						columnClipRect7.Left, topCell,
						columnClipRect7.Width, cellHeight);

					displayedString = peakList[indexOfPeak].Name.ToString();

					e.Graphics.DrawString(displayedString,
						GraphicRelateds.GetFont(
						e.Graphics, cellClipRect, displayedString, 6, null),
						new SolidBrush(Color.Black),
						cellClipRect);
				}
				else if (showsGPCColumns)
				{
					cellClipRect = new Rectangle(
						columnClipRect3.Left, topCell,
						columnClipRect3.Width, cellHeight);

					displayedString = (Math.Round(peakList[indexOfPeak].GPC_Mp, 3)).ToString();

					e.Graphics.DrawString(displayedString,
						GraphicRelateds.GetFont(
						e.Graphics, cellClipRect, displayedString, 6, null),
						new SolidBrush(Color.Black),
						cellClipRect);

					cellClipRect = new Rectangle(
						columnClipRect4.Left, topCell,
						columnClipRect4.Width, cellHeight);

					displayedString = (Math.Round(peakList[indexOfPeak].GPC_Mw, 3)).ToString();

					e.Graphics.DrawString(displayedString,
						GraphicRelateds.GetFont(
						e.Graphics, cellClipRect, displayedString, 6,
						null),
						new SolidBrush(Color.Black),
						cellClipRect);

					cellClipRect = new Rectangle(
						columnClipRect5.Left, topCell,
						columnClipRect5.Width, cellHeight);

					displayedString = (Math.Round(peakList[indexOfPeak].GPC_Mn, 3)).ToString();

					e.Graphics.DrawString(displayedString,
						GraphicRelateds.GetFont(
						e.Graphics, cellClipRect, displayedString, 6,
						null),
						new SolidBrush(Color.Black),
						cellClipRect);

					cellClipRect = new Rectangle(
						columnClipRect6.Left, topCell,
						columnClipRect6.Width, cellHeight);

					displayedString = (Math.Round(peakList[indexOfPeak].GPC_Mv, 3)).ToString();

					e.Graphics.DrawString(displayedString,
						GraphicRelateds.GetFont(
						e.Graphics, cellClipRect, displayedString, 6,
						null),
						new SolidBrush(Color.Black),
						cellClipRect);

					cellClipRect = new Rectangle(
						columnClipRect7.Left, topCell,
						columnClipRect7.Width, cellHeight);

					displayedString = (peakList[indexOfPeak].GPC_Mz).ToString();

					e.Graphics.DrawString(displayedString,
						GraphicRelateds.GetFont(
						e.Graphics, cellClipRect, displayedString, 6, null),
						new SolidBrush(Color.Black),
						cellClipRect);
				}

				topCell = topCell + cellHeight;

				if (indexOfPeak == (peakList.Count - 1))
				{
					e.Graphics.DrawLine(pen, clipRect_List.Left, topCell,
						clipRect_List.Right,
						topCell);
				}
			}
			#endregion
			#endregion
		}

		/// <summary>
		/// Prints the one-page report after a print-report access check. The page range is fixed to
		/// 1..1 and printing to file and network browsing are disabled in the dialog.
		/// </summary>
		private void barButtonItem_SimplePrint_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (!mainForm.accessesOpened.printReport)
			{
				MessageBox.Show(mainForm.phraseList["Print Report"]
					+ ", " + mainForm.phraseList["Access have to be Opened"]);
				return;
			}

			printDocument1.PrinterSettings.MinimumPage = 1;
            printDocument1.PrinterSettings.MaximumPage = 1;
			printDocument1.PrinterSettings.FromPage = printDocument1.PrinterSettings.MinimumPage;
			printDocument1.PrinterSettings.ToPage = printDocument1.PrinterSettings.MaximumPage;

			PrintDialog dlg = new PrintDialog();
			dlg.AllowPrintToFile = false;
			dlg.ShowNetwork = false;
			dlg.PrinterSettings = printDocument1.PrinterSettings;

			#region//Print the document
			// Any result other than Cancel prints.
			if (dlg.ShowDialog()!= DialogResult.Cancel)
			{
				printDocument1.Print();
			}
			#endregion

			Sequence tempSequence;
			string tempString;
			Sample tempSample;
			SampleRun tempSampleRun;

			tempSequence = (Sequence)detectorData.Get_ParentObject("Sequence");

			tempSample = (Sample)detectorData.Get_ParentObject("Sample");
			tempSampleRun = (SampleRun)detectorData.Get_ParentObject("SampleRun");

			// A SimplePrint entry is logged on the sequence after the dialog whatever its result,
			// tagged as sample name, run number and detector number, for example "S1-2-1".
			tempString = DetectorData.enum_ModiLog_Type.DetectorData_SimplePrint.ToString();

			tempSequence.AddModiLog(tempString,
				tempSample.Name + "-" + tempSampleRun.IndexInList_1_Based.ToString()
				+ "-" + detectorData.IndexInList_1_Based);
		}

		/// <summary>
		/// Opens the editor for the detector's print module list modally, after the same access
		/// check as Simple Print.
		/// </summary>
		private void barButtonItem_ModulizedPrint_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (!mainForm.accessesOpened.printReport)
			{
				MessageBox.Show(mainForm.phraseList["Print Report"]
					+ ", " + mainForm.phraseList["Access have to be Opened"]);
				return;
			}

			PrintModuleList_Form
				printModuleList_Form =
				new PrintModuleList_Form(
					detectorData.printModuleList);

			printModuleList_Form.ShowDialog(this);
		}

		

		/// <summary>
		/// Probes the detector list's mutex with a zero timeout and reports "true" or "false". A
		/// Mutex can be re-acquired by the thread that already owns it, so running this on its own
		/// thread shows whether any other thread holds the mutex.
		/// </summary>
		public void TestThread()
		{
			if (!gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.WaitOne(0, true))
			{
				MessageBox.Show("false");
				return;
			}

			gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();

			MessageBox.Show("true");

		}

		/// <summary>
		/// Starts TestThread on a new thread so the probe does not run on the UI thread; the item
		/// is hidden.
		/// </summary>
		private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Thread TestThread1 = new Thread(new
				ThreadStart(TestThread));

			TestThread1.Start();
		}

		/// <summary>
		/// The same probe on the UI thread, which also gets "true" when the UI thread itself
		/// already owns the mutex; the item is hidden.
		/// </summary>
		private void barStaticItem_Test0_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (!gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.WaitOne(0, true))
			{
				MessageBox.Show("false");
				return;
			}

			gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();

			MessageBox.Show("true");
		}

		/// <summary>
		/// Exports the raw points as ASCII text under notIDCPI, then opens the file with its
		/// associated program. A cancelled dialog sets notIDCPI again and disposes the dialog
		/// before returning.
		/// </summary>
		private void barButtonItem_TextFile_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (detectorData.notIDCPI.WaitOne(10000, true))
			{
				detectorData.notIDCPI.Reset();

				SaveFileDialog saveFileDialog1;

				saveFileDialog1 = new SaveFileDialog();
				saveFileDialog1.DefaultExt = "txt";
				saveFileDialog1.InitialDirectory = mainForm.systemDirectory
						+ "\\" + @"ExportedRawDataFiles_TXT";
				saveFileDialog1.Title =
					mainForm.phraseList["Please keyin or select a text file(ASCII file) name to save the Raw Data Points"];

				if (saveFileDialog1.ShowDialog(this) !=
					DialogResult.OK)
				{
					detectorData.notIDCPI.Set();

					saveFileDialog1.Dispose();

					return;
				}

				detectorData.ExportRawData_Txt(
					saveFileDialog1.FileName,
					GenericIOs.enum_FileFormats.ASCII);

				// notIDCPI is set again before the exported file is opened, so other data commands
				// are not held up while the file opens.
				detectorData.notIDCPI.Set();
				GenericIOs.OpenWithAssociatedProgram(saveFileDialog1.FileName);

				saveFileDialog1.Dispose();
			}
		}

		/// <summary>
		/// Runs the Excel-format export under notIDCPI without a file dialog here; the menu item is
		/// hidden.
		/// </summary>
		private void barButtonItem_ExcelFile_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (detectorData.notIDCPI.WaitOne(10000, true))
			{
				detectorData.notIDCPI.Reset();

				detectorData.ExportRawData_Txt(
					"",
					GenericIOs.enum_FileFormats.Excel);

				detectorData.notIDCPI.Set();
			}
		}

		/// <summary>
		/// Recalculates assays for this sample through the sequence's standards. It then queues a
		/// refresh of the peak table control when one exists, so the table shows the new results.
		/// </summary>
		private void barButtonItem_UpdateCalculation_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			sequence.standards.CalculateAssay_Samples(null, true, sample);

			if (detectorData.detectorPeak_UserControl != null)
			{
				// BeginInvoke queues the refresh instead of running it inline, so this handler
				// returns without waiting for the peak control to redraw.
				Threadings.BeginInvoke(
					detectorData.detectorPeak_UserControl,
					detectorData.detectorPeak_UserControl.validatingEditor_RefreshDataSourceDelegate,
					new object[0]);
			}
		}

		/// <summary>
		/// Shows, raises and maximises the main form.
		/// </summary>
		private void barSubItem_SystemWindow_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.mainForm.Visible = true;
			
			this.mainForm.BringToFront();

			this.mainForm.WindowState = FormWindowState.Maximized;
		}

		/// <summary>
		/// Shows, raises and maximises the sequence form of this control's sequence.
		/// </summary>
		private void barSubItem_Sequence_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.sequence.sequence_Form.Visible = true;

			this.sequence.sequence_Form.BringToFront();

			this.sequence.sequence_Form.WindowState = FormWindowState.Maximized;
		}
	}
}
