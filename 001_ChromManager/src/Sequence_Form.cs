/*
 * Hosts one loaded Sequence in a maximized window: a menu bar drives running and stopping, saving,
 * copying and pasting detector data, printing, exporting peak data and recalculating, while a
 * Sequence_UserControl built in Load fills the client area below the menu. The sequence field must
 * be set before the form loads, because Load finds mainForm through it, draws the numbered colour
 * icon, registers the form in mainForm.openedFormList and links the sequence back to this form.
 * Menu captions and fonts come from mainForm.phraseList and mainForm.UsedFont in UpdatePhrases.
 * Closing runs Do_Sequence_Form_Closing, which may ask to save and then tears the plate down, and
 * then drains pending step bitmaps. Delegate fields wrap several methods so they can be queued
 * onto this window's thread, as Load does for the title through Threadings.BeginInvoke.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace ChromManager
{
	public class Sequence_Form : System.Windows.Forms.Form
	{
		/// <summary>
		/// Menu items created and wired to their ItemClick handlers in InitializeComponent; several
		/// are set to BarItemVisibility.Never there and so never appear even though handlers exist.
		/// </summary>
		private DevExpress.XtraBars.BarSubItem barSubItem_Save;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Save;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_SaveAs;
		private DevExpress.XtraBars.BarSubItem barSubItem_Edit;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Copy;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_PasteComparedGraphs;
		private DevExpress.XtraBars.BarSubItem barSubItem_Print;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_toPrint_SequncePrintModule;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_toPrint_All_SamplePrintModule;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit repositoryItemMemoExEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ApplyToSystemDefaultSequence;
		private DevExpress.XtraBars.BarSubItem barSubItem_Descriptions;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Sequence_Descriptions;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_instrumentDescriptions;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_operationDescriptions;
		private DevExpress.XtraBars.BarSubItem barSubItem1_RunnableResumed;
		private DevExpress.XtraBars.BarButtonItem barSubItem1_RunnableResumed_All;
		private DevExpress.XtraBars.BarButtonItem barSubItem1_RunnableResumed_Selected;
		private DevExpress.XtraBars.BarSubItem barSubItem_Data;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ExportData;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_DefaultSettings;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_RunSelectedSamples;
		private DevExpress.XtraBars.BarSubItem barSubItem_View;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Open;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_SummaryReport;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_test0;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_test1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem2;
		private DevExpress.XtraBars.BarSubItem barSubItem_Configurations;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_UsedDetectorList;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_UsedPumpList;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Configurations;
		private DevExpress.XtraBars.BarSubItem barSubItem_Calculations;
		private DevExpress.XtraBars.BarSubItem barSubItem_UpdatePeakIdentification;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_UpdatePeakIdentification_Standard;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_UpdatePeakIdentification_Unknown;
		private DevExpress.XtraBars.BarSubItem barSubItem_UpdateCalculation;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_UpdateCalculation_AllSamples;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_UpdateCalculation_SelectedSamples;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_UpdatePeakIdentification_SelectedSamples;
		private DevExpress.XtraBars.BarButtonItem barSubItem_SystemWindow;

		/// <summary>
		/// Wraps BringToFront_SampleRun_Form; assigned only by the parameterless constructor, so it
		/// stays null on a form built with Sequence_Form(bool).
		/// </summary>
		public BringToFront_SampleRun_Form_Delegate bringToFront_SampleRun_Form_Delegate;

		/// <summary>
		/// Wraps GenericCommandFromOtherThread; it is created in Sequence_Form_Load, so it is null
		/// until the form has loaded.
		/// </summary>
		public GenericCommandFromOtherThread_Delegate genericCommandFromOtherThread_Delegate;

		/// <summary>
		/// Wraps PlayOneDemoContent; assigned by the parameterless constructor.
		/// </summary>
		public PlayOneDemoContent_Delegate playOneDemoContent_Delegate;

		/// <summary>
		/// Must be assigned before the form loads: Sequence_Form_Load dereferences it at once to
		/// find mainForm and build the user control.
		/// </summary>
		public Sequence sequence = null;
		/// <summary>
		/// Null until Sequence_Form_Load resolves it from the sequence; handlers that run before
		/// then, such as SizeChanged, must check it.
		/// </summary>
		public MainForm mainForm = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel = null;
		public StepList_UserControl stepList_UserControl = null;
		public Sequence_UserControl sequence_UserControl = null;
		public DevExpress.XtraBars.Docking.DockPanel tab_Container = null;
		public int createdDockPanelCount = -1;

		/// <summary>
		/// Sets the window title to the translated "Sequence window" phrase plus the save folder,
		/// adding a trailing "*" when memberModified is true; GPC sequences get a "GPC " prefix.
		/// For example an LCGC sequence saved in folder Seq1 shows "&lt;phrase&gt;: Seq1*" while
		/// modified and "&lt;phrase&gt;: Seq1" after saving. A usage other than LCGC or GPC leaves
		/// the title unchanged.
		/// </summary>
		public void MemberModified(bool memberModified)
		{
			if (memberModified)
			{
				if (sequence.standards.usage == Standards.enum_Usage.LCGC)
					this.Text = mainForm.phraseList["Sequence window"] + ": " + FolderToSaveTo + "*";
				else if (sequence.standards.usage == Standards.enum_Usage.GPC)
					this.Text = "GPC " + mainForm.phraseList["Sequence window"] + ": " + FolderToSaveTo + "*";
			}
			else
			{
				if (sequence.standards.usage == Standards.enum_Usage.LCGC)
					this.Text = mainForm.phraseList["Sequence window"] + ": " + FolderToSaveTo;
				else if (sequence.standards.usage == Standards.enum_Usage.GPC)
					this.Text = "GPC " + mainForm.phraseList["Sequence window"] + ": " + FolderToSaveTo;
			}
		}
		/// <summary>
		/// Created in Sequence_Form_Load and queued there with the combined modified flags, so the
		/// first title appears only after Load has finished.
		/// </summary>
		public MemberModified_Delegate memberModified_Delegate = null;

		/// <summary>
		/// Gives the same title rules as MemberModified, driven by the flag for changes held in
		/// separate files; the "*" appears whenever this argument is true.
		/// </summary>
		public void MemberModified_InIndependentFiles(bool memberModified_InIndependentFiles)
		{
			if (memberModified_InIndependentFiles)
			{
				if (sequence.standards.usage == Standards.enum_Usage.LCGC)
					this.Text = mainForm.phraseList["Sequence window"] + ": " + FolderToSaveTo + "*";
				else if (sequence.standards.usage == Standards.enum_Usage.GPC)
					this.Text = "GPC " + mainForm.phraseList["Sequence window"] + ": " + FolderToSaveTo + "*";
			}
			else
			{
				if (sequence.standards.usage == Standards.enum_Usage.LCGC)
					this.Text = mainForm.phraseList["Sequence window"] + ": " + FolderToSaveTo;
				else if (sequence.standards.usage == Standards.enum_Usage.GPC)
					this.Text = "GPC " + mainForm.phraseList["Sequence window"] + ": " + FolderToSaveTo;
			}
		}
		/// <summary>
		/// Created in Sequence_Form_Load next to memberModified_Delegate; its signature matches
		/// MemberModified_InIndependentFiles.
		/// </summary>
		public MemberModified_InIndependentFiles_Delegate memberModified_InIndependentFiles_Delegate = null;

		/// <summary>
		/// Accepts a command string from another thread through its delegate; only the exact text
		/// "BringToFront();" is acted on, and any other string is ignored.
		/// </summary>
		public void GenericCommandFromOtherThread(string command)
		{
			if (command == "BringToFront();")
				this.BringToFront();
		}

		/// <summary>
		/// Maps a demo button index from 0 to 7 onto one MillerUrey_DemoSensorResponsor content
		/// value, builds a MillerUrey_DemoContent_Form for this sequence and the given device, and
		/// titles it with a bilingual caption. Index 3, for example, opens the Condenser content.
		/// </summary>
		public void PlayOneDemoContent(int index_Button, Device device)
		{
			MillerUrey_DemoContent_Form obj = null;
			if (index_Button == 0)
			{
				obj = new MillerUrey_DemoContent_Form(sequence, MillerUrey_DemoSensorResponsor.enum_DemoContents.MainReactor, device);
				obj.Text = "主反應器(Main Reactor)";
			}
			else if (index_Button == 1)
			{
				obj = new MillerUrey_DemoContent_Form(sequence, MillerUrey_DemoSensorResponsor.enum_DemoContents.VaporGenerator, device);
				obj.Text = "蒸氣生成器(VaporGenerator)";
			}
			else if (index_Button == 2)
			{
				obj = new MillerUrey_DemoContent_Form(sequence, MillerUrey_DemoSensorResponsor.enum_DemoContents.UVLightSource, device);
				obj.Text = "紫外燈源(UV Light Source)";
			}
			else if (index_Button == 3)
			{
				obj = new MillerUrey_DemoContent_Form(sequence, MillerUrey_DemoSensorResponsor.enum_DemoContents.Condenser, device);
				obj.Text = "冷凝管(Condenser)";
			}
			else if (index_Button == 4)
			{
				obj = new MillerUrey_DemoContent_Form(sequence, MillerUrey_DemoSensorResponsor.enum_DemoContents.SolventReservoirs, device);
				obj.Text = "溶劑瓶(Solvent Reservoirs)";
			}
			else if (index_Button == 5)
			{
				obj = new MillerUrey_DemoContent_Form(sequence, MillerUrey_DemoSensorResponsor.enum_DemoContents.SampleInjectionUnit, device);
				obj.Text = "樣品進樣器(Sample Injection unit)";
			}
			else if (index_Button == 6)
			{
				obj = new MillerUrey_DemoContent_Form(sequence, MillerUrey_DemoSensorResponsor.enum_DemoContents.SeparationAndDetection, device);
				obj.Text = "樣品分離與檢測(Separation and Detection)";
			}
			else if (index_Button == 7)
			{
				obj = new MillerUrey_DemoContent_Form(sequence, MillerUrey_DemoSensorResponsor.enum_DemoContents.SignalConversionAndDataProcessing, device);
				obj.Text = "訊號接收及數據運算(Signal conversion and Data processing)";
			}
			// Show is non-modal, so the caller returns at once and several demo windows can be
			// open together.
			obj.Show();
		}

		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		/// <summary>
		/// Bar 1 is made the main menu and bar 2 the status bar in InitializeComponent.
		/// </summary>
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarSubItem barSubItem_Run;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Run_RunCurrentSequence;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Run_Stop;
		private DevExpress.XtraBars.Bar bar2;
		/// <summary>
		/// Shows "Ready" from InitializeComponent; nothing in this class changes it afterwards.
		/// </summary>
		private DevExpress.XtraBars.BarStaticItem barStaticItem_Status;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Builds only the designer layout: unlike the parameterless constructor it neither clears
		/// the icon nor creates the bring-to-front and demo delegates.
		/// </summary>
		public Sequence_Form(bool forTest)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Normal constructor; Load still needs sequence to be assigned before the form is shown.
		/// </summary>
		public Sequence_Form()
		{
			// Cleared first; InitializeComponent then loads the resource icon, and Load may
			// replace it with a drawn one.
			this.Icon = null;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Both delegates are created after InitializeComponent, so they exist before the form
			// is shown.
			bringToFront_SampleRun_Form_Delegate = new BringToFront_SampleRun_Form_Delegate(BringToFront_SampleRun_Form);
			playOneDemoContent_Delegate = new PlayOneDemoContent_Delegate(PlayOneDemoContent);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed components are disposed only on an explicit Dispose, not from a finalizer.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Sequence_Form));
			this.barManager1 = new DevExpress.XtraBars.BarManager();
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.barSubItem_Run = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_Run_RunCurrentSequence = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_RunSelectedSamples = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_Run_Stop = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem1_RunnableResumed = new DevExpress.XtraBars.BarSubItem();
			this.barSubItem1_RunnableResumed_All = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem1_RunnableResumed_Selected = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_Save = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_Save = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_SaveAs = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_ApplyToSystemDefaultSequence = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_Edit = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_Copy = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_PasteComparedGraphs = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_View = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_Open = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_Print = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_toPrint_SequncePrintModule = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_toPrint_All_SamplePrintModule = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_Descriptions = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_Sequence_Descriptions = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_instrumentDescriptions = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_operationDescriptions = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_Data = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_SummaryReport = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_ExportData = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_Calculations = new DevExpress.XtraBars.BarSubItem();
			this.barSubItem_UpdateCalculation = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_UpdateCalculation_SelectedSamples = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_UpdateCalculation_AllSamples = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_UpdatePeakIdentification = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_UpdatePeakIdentification_SelectedSamples = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_UpdatePeakIdentification_Unknown = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_UpdatePeakIdentification_Standard = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_Configurations = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_DefaultSettings = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_test0 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_test1 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem_SystemWindow = new DevExpress.XtraBars.BarButtonItem();
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.barStaticItem_Status = new DevExpress.XtraBars.BarStaticItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.barSubItem_Configurations = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem_UsedDetectorList = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_UsedPumpList = new DevExpress.XtraBars.BarButtonItem();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemMemoExEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
			this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
			this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoExEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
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
																				  this.barButtonItem_Run_RunCurrentSequence,
																				  this.barButtonItem_Run_Stop,
																				  this.barStaticItem_Status,
																				  this.barSubItem_Save,
																				  this.barButtonItem_Save,
																				  this.barButtonItem_SaveAs,
																				  this.barSubItem_Edit,
																				  this.barButtonItem_Copy,
																				  this.barButtonItem_PasteComparedGraphs,
																				  this.barSubItem_Print,
																				  this.barButtonItem_toPrint_SequncePrintModule,
																				  this.barButtonItem_toPrint_All_SamplePrintModule,
																				  this.barButtonItem_ApplyToSystemDefaultSequence,
																				  this.barSubItem_Descriptions,
																				  this.barButtonItem_Sequence_Descriptions,
																				  this.barButtonItem_instrumentDescriptions,
																				  this.barButtonItem_operationDescriptions,
																				  this.barSubItem1_RunnableResumed,
																				  this.barSubItem1_RunnableResumed_All,
																				  this.barSubItem1_RunnableResumed_Selected,
																				  this.barSubItem_Data,
																				  this.barButtonItem_ExportData,
																				  this.barButtonItem_DefaultSettings,
																				  this.barButtonItem_RunSelectedSamples,
																				  this.barSubItem_View,
																				  this.barButtonItem_Open,
																				  this.barButtonItem_SummaryReport,
																				  this.barButtonItem_test0,
																				  this.barButtonItem_test1,
																				  this.barButtonItem1,
																				  this.barButtonItem2,
																				  this.barSubItem_Configurations,
																				  this.barButtonItem_UsedDetectorList,
																				  this.barButtonItem_UsedPumpList,
																				  this.barButtonItem_Configurations,
																				  this.barSubItem_Calculations,
																				  this.barSubItem_UpdatePeakIdentification,
																				  this.barButtonItem_UpdatePeakIdentification_Standard,
																				  this.barButtonItem_UpdatePeakIdentification_Unknown,
																				  this.barButtonItem_UpdatePeakIdentification_SelectedSamples,
																				  this.barSubItem_UpdateCalculation,
																				  this.barButtonItem_UpdateCalculation_AllSamples,
																				  this.barButtonItem_UpdateCalculation_SelectedSamples,
																				  this.barSubItem_SystemWindow});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 62;
			this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
																												this.repositoryItemTextEdit1,
																												this.repositoryItemMemoExEdit1,
																												this.repositoryItemMemoEdit1,
																												this.repositoryItemTextEdit2});
			this.barManager1.StatusBar = this.bar2;
			// 
			// bar1
			// 
			this.bar1.Appearance.BackColor = System.Drawing.Color.LightGray;
			this.bar1.Appearance.BackColor2 = System.Drawing.Color.LightGray;
			this.bar1.Appearance.Options.UseBackColor = true;
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																							 new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Run),
																							 new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Save),
																							 new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Edit),
																							 new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_View),
																							 new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Print),
																							 new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Descriptions),
																							 new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Data),
																							 new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Calculations),
																							 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Configurations),
																							 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_DefaultSettings),
																							 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_test0),
																							 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_test1),
																							 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
																							 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2),
																							 new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_SystemWindow)});
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "Custom 1";
			// 
			// barSubItem_Run
			// 
			this.barSubItem_Run.Caption = "Run";
			this.barSubItem_Run.Id = 4;
			this.barSubItem_Run.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																										new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Run_RunCurrentSequence),
																										new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_RunSelectedSamples),
																										new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Run_Stop),
																										new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem1_RunnableResumed)});
			this.barSubItem_Run.Name = "barSubItem_Run";
			// 
			// barButtonItem_Run_RunCurrentSequence
			// 
			this.barButtonItem_Run_RunCurrentSequence.Caption = "Run current sequence";
			this.barButtonItem_Run_RunCurrentSequence.Id = 5;
			this.barButtonItem_Run_RunCurrentSequence.Name = "barButtonItem_Run_RunCurrentSequence";
			this.barButtonItem_Run_RunCurrentSequence.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Run_RunCurrentSequence_ItemClick);
			// 
			// barButtonItem_RunSelectedSamples
			// 
			this.barButtonItem_RunSelectedSamples.Caption = "Run selected Samples";
			this.barButtonItem_RunSelectedSamples.Id = 36;
			this.barButtonItem_RunSelectedSamples.Name = "barButtonItem_RunSelectedSamples";
			this.barButtonItem_RunSelectedSamples.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.barButtonItem_RunSelectedSamples.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_RunSelectedSamples_ItemClick);
			// 
			// barButtonItem_Run_Stop
			// 
			this.barButtonItem_Run_Stop.Caption = "Stop";
			this.barButtonItem_Run_Stop.Id = 6;
			this.barButtonItem_Run_Stop.Name = "barButtonItem_Run_Stop";
			this.barButtonItem_Run_Stop.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Run_Stop_ItemClick);
			// 
			// barSubItem1_RunnableResumed
			// 
			this.barSubItem1_RunnableResumed.Caption = "Runnable resumed";
			this.barSubItem1_RunnableResumed.Id = 29;
			this.barSubItem1_RunnableResumed.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																													new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem1_RunnableResumed_All),
																													new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem1_RunnableResumed_Selected)});
			this.barSubItem1_RunnableResumed.Name = "barSubItem1_RunnableResumed";
			this.barSubItem1_RunnableResumed.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			// 
			// barSubItem1_RunnableResumed_All
			// 
			this.barSubItem1_RunnableResumed_All.Caption = "All";
			this.barSubItem1_RunnableResumed_All.Id = 30;
			this.barSubItem1_RunnableResumed_All.Name = "barSubItem1_RunnableResumed_All";
			this.barSubItem1_RunnableResumed_All.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barSubItem1_RunnableResumed_All_ItemClick);
			// 
			// barSubItem1_RunnableResumed_Selected
			// 
			this.barSubItem1_RunnableResumed_Selected.Caption = "Selected";
			this.barSubItem1_RunnableResumed_Selected.Id = 31;
			this.barSubItem1_RunnableResumed_Selected.Name = "barSubItem1_RunnableResumed_Selected";
			this.barSubItem1_RunnableResumed_Selected.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barSubItem1_RunnableResumed_Selected_ItemClick);
			// 
			// barSubItem_Save
			// 
			this.barSubItem_Save.Caption = "Save";
			this.barSubItem_Save.Id = 8;
			this.barSubItem_Save.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Save),
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_SaveAs),
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ApplyToSystemDefaultSequence)});
			this.barSubItem_Save.Name = "barSubItem_Save";
			// 
			// barButtonItem_Save
			// 
			this.barButtonItem_Save.Caption = "Save";
			this.barButtonItem_Save.Id = 9;
			this.barButtonItem_Save.Name = "barButtonItem_Save";
			this.barButtonItem_Save.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Save_ItemClick);
			// 
			// barButtonItem_SaveAs
			// 
			this.barButtonItem_SaveAs.Caption = "Save As";
			this.barButtonItem_SaveAs.Id = 12;
			this.barButtonItem_SaveAs.Name = "barButtonItem_SaveAs";
			this.barButtonItem_SaveAs.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.barButtonItem_SaveAs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_SaveAs_ItemClick);
			// 
			// barButtonItem_ApplyToSystemDefaultSequence
			// 
			this.barButtonItem_ApplyToSystemDefaultSequence.Caption = "Apply to System Default Sequence";
			this.barButtonItem_ApplyToSystemDefaultSequence.Id = 23;
			this.barButtonItem_ApplyToSystemDefaultSequence.Name = "barButtonItem_ApplyToSystemDefaultSequence";
			this.barButtonItem_ApplyToSystemDefaultSequence.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ApplyToSystemDefaultSequence_ItemClick);
			// 
			// barSubItem_Edit
			// 
			this.barSubItem_Edit.Caption = "Edit";
			this.barSubItem_Edit.Id = 13;
			this.barSubItem_Edit.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Copy),
																										 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_PasteComparedGraphs)});
			this.barSubItem_Edit.Name = "barSubItem_Edit";
			// 
			// barButtonItem_Copy
			// 
			this.barButtonItem_Copy.Caption = "Copy";
			this.barButtonItem_Copy.Id = 14;
			this.barButtonItem_Copy.Name = "barButtonItem_Copy";
			this.barButtonItem_Copy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Copy_ItemClick);
			// 
			// barButtonItem_PasteComparedGraphs
			// 
			this.barButtonItem_PasteComparedGraphs.Caption = "Paste compared graph(s)";
			this.barButtonItem_PasteComparedGraphs.Id = 15;
			this.barButtonItem_PasteComparedGraphs.Name = "barButtonItem_PasteComparedGraphs";
			this.barButtonItem_PasteComparedGraphs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_PasteComparedGraphs_ItemClick);
			// 
			// barSubItem_View
			// 
			this.barSubItem_View.Caption = "View";
			this.barSubItem_View.Id = 37;
			this.barSubItem_View.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																										  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Open)});
			this.barSubItem_View.Name = "barSubItem_View";
			// 
			// barButtonItem_Open
			// 
			this.barButtonItem_Open.Caption = "Open";
			this.barButtonItem_Open.Id = 39;
			this.barButtonItem_Open.Name = "barButtonItem_Open";
			this.barButtonItem_Open.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Open_ItemClick);
			// 
			// barSubItem_Print
			// 
			this.barSubItem_Print.Caption = "Print";
			this.barSubItem_Print.Id = 16;
			this.barSubItem_Print.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																										  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_toPrint_SequncePrintModule),
																										  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_toPrint_All_SamplePrintModule)});
			this.barSubItem_Print.Name = "barSubItem_Print";
			// 
			// barButtonItem_toPrint_SequncePrintModule
			// 
			this.barButtonItem_toPrint_SequncePrintModule.Caption = "to Print All Sequnce Print Module(s)";
			this.barButtonItem_toPrint_SequncePrintModule.Id = 17;
			this.barButtonItem_toPrint_SequncePrintModule.Name = "barButtonItem_toPrint_SequncePrintModule";
			this.barButtonItem_toPrint_SequncePrintModule.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_toPrint_SequncePrintModule_ItemClick);
			// 
			// barButtonItem_toPrint_All_SamplePrintModule
			// 
			this.barButtonItem_toPrint_All_SamplePrintModule.Caption = "to Print All Sample Print Module(s)";
			this.barButtonItem_toPrint_All_SamplePrintModule.Id = 18;
			this.barButtonItem_toPrint_All_SamplePrintModule.Name = "barButtonItem_toPrint_All_SamplePrintModule";
			this.barButtonItem_toPrint_All_SamplePrintModule.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_toPrint_All_SamplePrintModule_ItemClick);
			// 
			// barSubItem_Descriptions
			// 
			this.barSubItem_Descriptions.Caption = "Descriptions";
			this.barSubItem_Descriptions.Id = 25;
			this.barSubItem_Descriptions.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																												new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Sequence_Descriptions),
																												new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_instrumentDescriptions),
																												new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_operationDescriptions)});
			this.barSubItem_Descriptions.Name = "barSubItem_Descriptions";
			// 
			// barButtonItem_Sequence_Descriptions
			// 
			this.barButtonItem_Sequence_Descriptions.Caption = "Sequence Descriptions";
			this.barButtonItem_Sequence_Descriptions.Id = 26;
			this.barButtonItem_Sequence_Descriptions.Name = "barButtonItem_Sequence_Descriptions";
			this.barButtonItem_Sequence_Descriptions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Sequence_Descriptions_ItemClick);
			// 
			// barButtonItem_instrumentDescriptions
			// 
			this.barButtonItem_instrumentDescriptions.Caption = "Instrument Descriptions";
			this.barButtonItem_instrumentDescriptions.Id = 27;
			this.barButtonItem_instrumentDescriptions.Name = "barButtonItem_instrumentDescriptions";
			this.barButtonItem_instrumentDescriptions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_instrumentDescriptions_ItemClick);
			// 
			// barButtonItem_operationDescriptions
			// 
			this.barButtonItem_operationDescriptions.Caption = "Operation Descriptions";
			this.barButtonItem_operationDescriptions.Id = 28;
			this.barButtonItem_operationDescriptions.Name = "barButtonItem_operationDescriptions";
			this.barButtonItem_operationDescriptions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_operationDescriptions_ItemClick);
			// 
			// barSubItem_Data
			// 
			this.barSubItem_Data.Caption = "Data";
			this.barSubItem_Data.Id = 32;
			this.barSubItem_Data.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																										  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_SummaryReport),
																										  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ExportData)});
			this.barSubItem_Data.Name = "barSubItem_Data";
			// 
			// barButtonItem_SummaryReport
			// 
			this.barButtonItem_SummaryReport.Caption = "Summary Report";
			this.barButtonItem_SummaryReport.Id = 40;
			this.barButtonItem_SummaryReport.Name = "barButtonItem_SummaryReport";
			this.barButtonItem_SummaryReport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_SummaryReport_ItemClick);
			// 
			// barButtonItem_ExportData
			// 
			this.barButtonItem_ExportData.Caption = "Export Summary Report Data";
			this.barButtonItem_ExportData.Id = 33;
			this.barButtonItem_ExportData.Name = "barButtonItem_ExportData";
			this.barButtonItem_ExportData.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ExportData_ItemClick);
			// 
			// barSubItem_Calculations
			// 
			this.barSubItem_Calculations.Caption = "Calculations";
			this.barSubItem_Calculations.Id = 49;
			this.barSubItem_Calculations.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																												new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_UpdateCalculation),
																												new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_UpdatePeakIdentification)});
			this.barSubItem_Calculations.Name = "barSubItem_Calculations";
			// 
			// barSubItem_UpdateCalculation
			// 
			this.barSubItem_UpdateCalculation.Caption = "Update Calculation";
			this.barSubItem_UpdateCalculation.Id = 58;
			this.barSubItem_UpdateCalculation.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																													 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_UpdateCalculation_SelectedSamples),
																													 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_UpdateCalculation_AllSamples)});
			this.barSubItem_UpdateCalculation.Name = "barSubItem_UpdateCalculation";
			// 
			// barButtonItem_UpdateCalculation_SelectedSamples
			// 
			this.barButtonItem_UpdateCalculation_SelectedSamples.Caption = "Selected Samples";
			this.barButtonItem_UpdateCalculation_SelectedSamples.Id = 60;
			this.barButtonItem_UpdateCalculation_SelectedSamples.Name = "barButtonItem_UpdateCalculation_SelectedSamples";
			this.barButtonItem_UpdateCalculation_SelectedSamples.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_UpdateCalculation_SelectedSamples_ItemClick);
			// 
			// barButtonItem_UpdateCalculation_AllSamples
			// 
			this.barButtonItem_UpdateCalculation_AllSamples.Caption = "All Samples";
			this.barButtonItem_UpdateCalculation_AllSamples.Id = 59;
			this.barButtonItem_UpdateCalculation_AllSamples.Name = "barButtonItem_UpdateCalculation_AllSamples";
			this.barButtonItem_UpdateCalculation_AllSamples.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_UpdateCalculation_AllSamples_ItemClick);
			// 
			// barSubItem_UpdatePeakIdentification
			// 
			this.barSubItem_UpdatePeakIdentification.Caption = "Update Peak Identification";
			this.barSubItem_UpdatePeakIdentification.Id = 53;
			this.barSubItem_UpdatePeakIdentification.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																															  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_UpdatePeakIdentification_SelectedSamples),
																															  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_UpdatePeakIdentification_Unknown),
																															  new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_UpdatePeakIdentification_Standard)});
			this.barSubItem_UpdatePeakIdentification.Name = "barSubItem_UpdatePeakIdentification";
			// 
			// barButtonItem_UpdatePeakIdentification_SelectedSamples
			// 
			this.barButtonItem_UpdatePeakIdentification_SelectedSamples.Caption = "Selected Samples";
			this.barButtonItem_UpdatePeakIdentification_SelectedSamples.Id = 56;
			this.barButtonItem_UpdatePeakIdentification_SelectedSamples.Name = "barButtonItem_UpdatePeakIdentification_SelectedSamples";
			this.barButtonItem_UpdatePeakIdentification_SelectedSamples.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_UpdatePeakIdentification_SelectedSamples_ItemClick);
			// 
			// barButtonItem_UpdatePeakIdentification_Unknown
			// 
			this.barButtonItem_UpdatePeakIdentification_Unknown.Caption = "Unknown";
			this.barButtonItem_UpdatePeakIdentification_Unknown.Id = 55;
			this.barButtonItem_UpdatePeakIdentification_Unknown.Name = "barButtonItem_UpdatePeakIdentification_Unknown";
			this.barButtonItem_UpdatePeakIdentification_Unknown.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_UpdatePeakIdentification_Unknown_ItemClick);
			// 
			// barButtonItem_UpdatePeakIdentification_Standard
			// 
			this.barButtonItem_UpdatePeakIdentification_Standard.Caption = "Standard";
			this.barButtonItem_UpdatePeakIdentification_Standard.Id = 54;
			this.barButtonItem_UpdatePeakIdentification_Standard.Name = "barButtonItem_UpdatePeakIdentification_Standard";
			this.barButtonItem_UpdatePeakIdentification_Standard.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_UpdatePeakIdentification_Standard_ItemClick);
			// 
			// barButtonItem_Configurations
			// 
			this.barButtonItem_Configurations.Caption = "Configurations";
			this.barButtonItem_Configurations.Id = 48;
			this.barButtonItem_Configurations.Name = "barButtonItem_Configurations";
			this.barButtonItem_Configurations.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Configurations_ItemClick_1);
			// 
			// barButtonItem_DefaultSettings
			// 
			this.barButtonItem_DefaultSettings.Caption = "DefaultSettings";
			this.barButtonItem_DefaultSettings.Id = 35;
			this.barButtonItem_DefaultSettings.Name = "barButtonItem_DefaultSettings";
			this.barButtonItem_DefaultSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_DefaultSettings_ItemClick);
			// 
			// barButtonItem_test0
			// 
			this.barButtonItem_test0.Caption = "test0";
			this.barButtonItem_test0.Id = 41;
			this.barButtonItem_test0.Name = "barButtonItem_test0";
			this.barButtonItem_test0.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.barButtonItem_test0.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_test0_ItemClick);
			// 
			// barButtonItem_test1
			// 
			this.barButtonItem_test1.Caption = "test1";
			this.barButtonItem_test1.Id = 42;
			this.barButtonItem_test1.Name = "barButtonItem_test1";
			this.barButtonItem_test1.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.barButtonItem_test1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_test1_ItemClick);
			// 
			// barButtonItem1
			// 
			this.barButtonItem1.Caption = "t2";
			this.barButtonItem1.Id = 43;
			this.barButtonItem1.Name = "barButtonItem1";
			this.barButtonItem1.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
			// 
			// barButtonItem2
			// 
			this.barButtonItem2.Caption = "t3";
			this.barButtonItem2.Id = 44;
			this.barButtonItem2.Name = "barButtonItem2";
			this.barButtonItem2.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
			// 
			// barSubItem_SystemWindow
			// 
			this.barSubItem_SystemWindow.Caption = "System window";
			this.barSubItem_SystemWindow.Id = 61;
			this.barSubItem_SystemWindow.Name = "barSubItem_SystemWindow";
			this.barSubItem_SystemWindow.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barSubItem_SystemWindow_ItemClick);
			// 
			// bar2
			// 
			this.bar2.BarName = "Custom 2";
			this.bar2.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
			this.bar2.DockCol = 0;
			this.bar2.DockRow = 0;
			this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
			this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																							 new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_Status)});
			this.bar2.OptionsBar.AllowQuickCustomization = false;
			this.bar2.OptionsBar.DrawDragBorder = false;
			this.bar2.OptionsBar.UseWholeRow = true;
			this.bar2.Text = "Custom 2";
			// 
			// barStaticItem_Status
			// 
			this.barStaticItem_Status.Caption = "Ready";
			this.barStaticItem_Status.Id = 7;
			this.barStaticItem_Status.Name = "barStaticItem_Status";
			this.barStaticItem_Status.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barSubItem_Configurations
			// 
			this.barSubItem_Configurations.Caption = "Configurations";
			this.barSubItem_Configurations.Id = 45;
			this.barSubItem_Configurations.Name = "barSubItem_Configurations";
			// 
			// barButtonItem_UsedDetectorList
			// 
			this.barButtonItem_UsedDetectorList.Caption = "Used Detector List";
			this.barButtonItem_UsedDetectorList.Id = 46;
			this.barButtonItem_UsedDetectorList.Name = "barButtonItem_UsedDetectorList";
			// 
			// barButtonItem_UsedPumpList
			// 
			this.barButtonItem_UsedPumpList.Caption = "Used Pump List";
			this.barButtonItem_UsedPumpList.Id = 47;
			this.barButtonItem_UsedPumpList.Name = "barButtonItem_UsedPumpList";
			// 
			// repositoryItemTextEdit1
			// 
			this.repositoryItemTextEdit1.AutoHeight = false;
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// repositoryItemMemoExEdit1
			// 
			this.repositoryItemMemoExEdit1.AutoHeight = false;
			this.repositoryItemMemoExEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												   new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph)});
			this.repositoryItemMemoExEdit1.Name = "repositoryItemMemoExEdit1";
			// 
			// repositoryItemMemoEdit1
			// 
			this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
			// 
			// repositoryItemTextEdit2
			// 
			this.repositoryItemTextEdit2.AutoHeight = false;
			this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
			// 
			// Sequence_Form
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 18);
			this.ClientSize = new System.Drawing.Size(825, 399);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Sequence_Form";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Sequence_Form_Closing);
			this.SizeChanged += new System.EventHandler(this.Sequence_Form_SizeChanged);
			this.Load += new System.EventHandler(this.Sequence_Form_Load);
			this.Closed += new System.EventHandler(this.Sequence_Form_Closed);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Sequence_Form_MouseMove);
			this.MouseEnter += new System.EventHandler(this.Sequence_Form_MouseEnter);
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoExEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Guards Sequence_Form_Load so its setup, which adds the user control and registers the
		/// form, runs at most once per instance.
		/// </summary>
		public bool loaded = false;

		private void Sequence_Form_Load(object sender, System.EventArgs e)
		{
			// A second Load event returns here instead of adding a second user control and a
			// second entry in openedFormList.
			if (loaded)
				return;
            
			// Set before any other work, so a Load raised again during the progress window's
			// message processing also returns early.
			loaded = true;
			
			// Resolves the main window through the sequence's parent chain; every later step of
			// Load and most handlers depend on this reference.
			mainForm = (MainForm)sequence.Get_ParentObject("MainForm");

			// The coloured icon is drawn only when a local instrument server exists; otherwise the
			// icon from the resources is kept.
			if (mainForm.localInstrumentServer != null)
			{
				// Takes the server's next default sequence colour, so each opened sequence gets
				// its own colour and that colour is stored on the sequence.
				sequence.defaultColor = mainForm.localInstrumentServer.Get_NextDefaultSequenceColor();
				// A 16 by 16 bitmap is filled with the colour and given a 2-pixel white border;
				// the sequence keeps it in bmp_Icon.
				sequence.bmp_Icon = new Bitmap(16, 16);
				Rectangle rect = new Rectangle(0, 0, 16, 16);
				// This one-based number is the text drawn in the middle of the icon.
				int sequence_index = mainForm.localInstrumentServer.Get_index_Current_DefaultSequenceColor_OneBased();
				Graphics g = Graphics.FromImage(sequence.bmp_Icon);
				g.FillRectangle(new SolidBrush(sequence.defaultColor), rect);
				g.DrawRectangle(new Pen(Color.White, 2), new Rectangle(1, 1, rect.Width - 2, rect.Height - 2));
				Font font = null;
				// Searches downward from 32 points for the first Arial size whose measured text is
				// narrower and shorter than 16 pixels. Each pass builds the font before testing,
				// so font is never null after the loop; at size 2 the loop stops without measuring
				// and that size is used even if the text still overflows.
				for (int i = 32; ; i--)
				{
					font = new Font("Arial", i, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
					if (i == 2)
						break;
					SizeF sf = g.MeasureString(sequence_index.ToString(), font);
					if (sf.Width < rect.Width && sf.Height < rect.Height)
						break;
					continue;
				}
				// Yellow is the one colour drawn with black text; every other colour gets white
				// text.
				if (sequence.defaultColor != Color.Yellow)
					g.DrawString(sequence_index.ToString(), font, new SolidBrush(Color.White), rect);
				else
					g.DrawString(sequence_index.ToString(), font, new SolidBrush(Color.Black), rect);
				// GetHicon can fail; the catch reports it and the form keeps its current icon.
				try
				{
					IntPtr hico = sequence.bmp_Icon.GetHicon();
					this.Icon = System.Drawing.Icon.FromHandle(hico);
				}
				catch
				{
					MessageBox.Show("error ---this.Icon = Icon.FromHandle(hico)");
				}
			}

			// Created here rather than in a constructor, so commands from other threads can reach
			// this form only after it has loaded.
			genericCommandFromOtherThread_Delegate = new GenericCommandFromOtherThread_Delegate(GenericCommandFromOtherThread);
			this.GotFocus += new EventHandler(Sequence_Form_GotFocus);

			// Reapplies the light grey menu background set in InitializeComponent.
			this.bar1.Appearance.BackColor = Color.LightGray;
			this.bar1.Appearance.BackColor2 = Color.LightGray;

			// Registers this sequence in the main window's open list; Do_Sequence_Form_Closing
			// removes it again by sequence.
			this.mainForm.openedFormList.Add(new OpenedForm(this.mainForm.openedFormList, sequence));
			// Back link from the sequence to its window, set before the user control exists.
			this.sequence.LinkedForm = this;

			memberModified_Delegate = new MemberModified_Delegate(MemberModified);
			memberModified_InIndependentFiles_Delegate = new MemberModified_InIndependentFiles_Delegate(MemberModified_InIndependentFiles);
			// Queued rather than called, with the two modified flags OR-ed, so the title shows "*"
			// if either kind of change is pending.
			Threadings.BeginInvoke(this, memberModified_Delegate, new object[] { sequence.MemberModified || sequence.MemberModified_InIndependentFiles });

			// Progress window with five steps, updated at 1, 2, 4 and 5 with 100 ms sleeps between
			// them on this thread, so Load takes about 400 ms longer.
			ProgressingForm progressingForm = new ProgressingForm();
			progressingForm.Show();
			progressingForm.Text = mainForm.phraseList["Loading"] + mainForm.phraseList["Sequence"] + ": " + sequence.Name + " ...";
			progressingForm.totalCount = 5;
			progressingForm.UpdateProgressingControls(1);
			System.Threading.Thread.Sleep(100);
			progressingForm.UpdateProgressingControls(2);
			System.Threading.Thread.Sleep(100);
			progressingForm.UpdateProgressingControls(4);
			System.Threading.Thread.Sleep(100);
			// The user control is built around the sample plate of the sequence's step list.
			this.sequence_UserControl = new Sequence_UserControl(this.sequence.stepList.samplePlate);
			this.sequence_UserControl.mainForm = this.mainForm;
			this.sequence_UserControl.sequence_Form = this;
			// Sizes the new control before it is added, placing it below the menu bar and filling
			// the rest of the client area.
			Do_Sequence_Form_SizeChanged();
			this.sequence_UserControl.Name = "Sequence_UserControl";
			this.sequence_UserControl.sequence = this.sequence;
			// Gives the sample plate a reference back to the control that draws it.
			this.sequence.stepList.samplePlate.sequence_UserControl = this.sequence_UserControl;
			this.Controls.Add(this.sequence_UserControl);
			progressingForm.UpdateProgressingControls(5);
			System.Threading.Thread.Sleep(100);

			// Disposed before the menus are translated; the window itself is maximized after this.
			progressingForm.Dispose();

			// Runs only now, because every caption depends on mainForm, which was resolved earlier
			// in Load.
			UpdatePhrases();

			// GPC sequences cannot open the summary report; its handler also returns early for
			// GPC.
			if (sequence.standards.usage == Standards.enum_Usage.GPC)
				this.barButtonItem_SummaryReport.Enabled = false;
			
			this.BringToFront();
			this.WindowState = FormWindowState.Maximized;
			// Called after the window has been maximized, so it runs on the final window size.
			sequence_UserControl.SetLocationRectangle();
			
			loaded = true;
		}

		/// <summary>
		/// Replaces every visible menu caption with the translated phrase from mainForm.phraseList
		/// and applies mainForm.UsedFont. UseOwnFont is switched on for each item so that its
		/// OwnFont is used instead of the bar font. Items not handled here, such as test0, test1,
		/// t2, t3 and the Configurations sub-menu, keep their designer captions.
		/// </summary>
		public void UpdatePhrases()
		{
			this.barSubItem_Run.Caption = mainForm.phraseList["Run"];
			this.barButtonItem_RunSelectedSamples.Caption = mainForm.phraseList["Run selected Samples"];
			this.barButtonItem_Run_RunCurrentSequence.Caption = mainForm.phraseList["Run Current Sequence"];
			this.barButtonItem_Run_Stop.Caption = mainForm.phraseList["Stop"];
			this.barSubItem_Save.Caption = mainForm.phraseList["Save"];
			this.barButtonItem_Save.Caption = mainForm.phraseList["Save"];
			this.barButtonItem_SaveAs.Caption = mainForm.phraseList["SaveAs"];

			this.barSubItem_Run.UseOwnFont = true;
			this.barButtonItem_RunSelectedSamples.UseOwnFont = true;
			this.barButtonItem_Run_RunCurrentSequence.UseOwnFont = true;
			this.barButtonItem_Run_Stop.UseOwnFont = true;
			this.barSubItem_Save.UseOwnFont = true;
			this.barButtonItem_Save.UseOwnFont = true;
			this.barButtonItem_SaveAs.UseOwnFont = true;

			this.barSubItem_Run.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_RunSelectedSamples.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_Run_RunCurrentSequence.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_Run_Stop.OwnFont = this.mainForm.UsedFont;
			this.barSubItem_Save.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_Save.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_SaveAs.OwnFont = this.mainForm.UsedFont;

			this.barSubItem1_RunnableResumed.Caption = mainForm.phraseList["Runnable resumed"];
			this.barSubItem1_RunnableResumed.UseOwnFont = true;
			this.barSubItem1_RunnableResumed.OwnFont = this.mainForm.UsedFont;
			this.barSubItem1_RunnableResumed_All.Caption = mainForm.phraseList["All"];
			this.barSubItem1_RunnableResumed_All.UseOwnFont = true;
			this.barSubItem1_RunnableResumed_All.OwnFont = this.mainForm.UsedFont;
			this.barSubItem1_RunnableResumed_Selected.Caption = mainForm.phraseList["Selected"];
			this.barSubItem1_RunnableResumed_Selected.UseOwnFont = true;
			this.barSubItem1_RunnableResumed_Selected.OwnFont = this.mainForm.UsedFont;
			
			this.barSubItem_Edit.Caption = mainForm.phraseList["Edit"];
			this.barSubItem_Edit.UseOwnFont = true;
			this.barSubItem_Edit.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_Copy.Caption = mainForm.phraseList["Copy"];
			this.barButtonItem_Copy.UseOwnFont = true;
			this.barButtonItem_Copy.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_PasteComparedGraphs.Caption = mainForm.phraseList["Paste compared graph(s)"];
			this.barButtonItem_PasteComparedGraphs.UseOwnFont = true;
			this.barButtonItem_PasteComparedGraphs.OwnFont = this.mainForm.UsedFont;

			this.barSubItem_Data.Caption = mainForm.phraseList["Data"];
			this.barSubItem_Data.UseOwnFont = true;
			this.barSubItem_Data.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_SummaryReport.Caption = mainForm.phraseList["Summary Report"];
			this.barButtonItem_SummaryReport.UseOwnFont = true;
			this.barButtonItem_SummaryReport.OwnFont = this.mainForm.UsedFont;
			// Built from two phrases, giving a caption of the form "<Export Data>(<Summary
			// Report>)".
			this.barButtonItem_ExportData.Caption = mainForm.phraseList["Export Data"] + "(" + mainForm.phraseList["Summary Report"] + ")";
			this.barButtonItem_ExportData.UseOwnFont = true;
			this.barButtonItem_ExportData.OwnFont = this.mainForm.UsedFont;

			this.barSubItem_Calculations.Caption = mainForm.phraseList["Calculations"];
			this.barSubItem_Calculations.UseOwnFont = true;
			this.barSubItem_Calculations.OwnFont = this.mainForm.UsedFont;
            
			// The key here is "Configures", not "Configurations".
			this.barButtonItem_Configurations.Caption = mainForm.phraseList["Configures"];
			this.barButtonItem_Configurations.UseOwnFont = true;
			this.barButtonItem_Configurations.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_DefaultSettings.Caption = mainForm.phraseList["Default Settings"];
			this.barButtonItem_DefaultSettings.UseOwnFont = true;
			this.barButtonItem_DefaultSettings.OwnFont = this.mainForm.UsedFont;

			this.barSubItem_Print.Caption = mainForm.phraseList["Print"];
			this.barSubItem_Print.UseOwnFont = true;
			this.barSubItem_Print.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_toPrint_SequncePrintModule.Caption = mainForm.phraseList["to Print All Sequnce Print Module(s)"];
			this.barButtonItem_toPrint_SequncePrintModule.UseOwnFont = true;
			this.barButtonItem_toPrint_SequncePrintModule.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_toPrint_All_SamplePrintModule.Caption = mainForm.phraseList["to Print All Sample Print Module(s)"];
			this.barButtonItem_toPrint_All_SamplePrintModule.UseOwnFont = true;
			this.barButtonItem_toPrint_All_SamplePrintModule.OwnFont = this.mainForm.UsedFont;

			this.barSubItem_View.Caption = mainForm.phraseList["View"];
			this.barSubItem_View.UseOwnFont = true;
			this.barSubItem_View.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_Open.Caption = mainForm.phraseList["Open"];
			this.barButtonItem_Open.UseOwnFont = true;
			this.barButtonItem_Open.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_ApplyToSystemDefaultSequence.Caption = mainForm.phraseList["Apply to System Default Sequence"];
			this.barButtonItem_ApplyToSystemDefaultSequence.UseOwnFont = true;
			this.barButtonItem_ApplyToSystemDefaultSequence.OwnFont = this.mainForm.UsedFont;

			this.barSubItem_Descriptions.Caption = mainForm.phraseList["Descriptions"];
			this.barSubItem_Descriptions.UseOwnFont = true;
			this.barSubItem_Descriptions.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_Sequence_Descriptions.Caption = mainForm.phraseList["Sequence Descriptions"];
			this.barButtonItem_Sequence_Descriptions.UseOwnFont = true;
			this.barButtonItem_Sequence_Descriptions.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_instrumentDescriptions.Caption = mainForm.phraseList["Instrument Descriptions"];
			this.barButtonItem_instrumentDescriptions.UseOwnFont = true;
			this.barButtonItem_instrumentDescriptions.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_operationDescriptions.Caption = mainForm.phraseList["Operation Descriptions"];
			this.barButtonItem_operationDescriptions.UseOwnFont = true;
			this.barButtonItem_operationDescriptions.OwnFont = this.mainForm.UsedFont;

			// GPC sequences hide the whole Calculations menu; the captions below are still set, so
			// this does not depend on order.
			if (sequence.standards.usage == Standards.enum_Usage.GPC)
				this.barSubItem_Calculations.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;

			this.barSubItem_UpdateCalculation.Caption = mainForm.phraseList["Update Calculation"];
			this.barSubItem_UpdateCalculation.UseOwnFont = true;
			this.barSubItem_UpdateCalculation.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_UpdateCalculation_AllSamples.Caption = mainForm.phraseList["All Samples"];
			this.barButtonItem_UpdateCalculation_AllSamples.UseOwnFont = true;
			this.barButtonItem_UpdateCalculation_AllSamples.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_UpdateCalculation_SelectedSamples.Caption = mainForm.phraseList["Selected Samples"];
			this.barButtonItem_UpdateCalculation_SelectedSamples.UseOwnFont = true;
			this.barButtonItem_UpdateCalculation_SelectedSamples.OwnFont = this.mainForm.UsedFont;
			this.barSubItem_UpdatePeakIdentification.Caption = mainForm.phraseList["Update peak identification"];
			this.barSubItem_UpdatePeakIdentification.UseOwnFont = true;
			this.barSubItem_UpdatePeakIdentification.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_UpdatePeakIdentification_Standard.Caption = mainForm.phraseList["Standard"];
			this.barButtonItem_UpdatePeakIdentification_Standard.UseOwnFont = true;
			this.barButtonItem_UpdatePeakIdentification_Standard.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_UpdatePeakIdentification_Unknown.Caption = mainForm.phraseList["Unknown"];
			this.barButtonItem_UpdatePeakIdentification_Unknown.UseOwnFont = true;
			this.barButtonItem_UpdatePeakIdentification_Unknown.OwnFont = this.mainForm.UsedFont;
			this.barButtonItem_UpdatePeakIdentification_SelectedSamples.Caption = mainForm.phraseList["Selected Samples"];
			this.barButtonItem_UpdatePeakIdentification_SelectedSamples.UseOwnFont = true;
			this.barButtonItem_UpdatePeakIdentification_SelectedSamples.OwnFont = this.mainForm.UsedFont;
			this.barSubItem_SystemWindow.Caption = mainForm.phraseList["System window"];
			this.barSubItem_SystemWindow.UseOwnFont = true;
			this.barSubItem_SystemWindow.OwnFont = this.mainForm.UsedFont;
		}

		/// <summary>
		/// Undoes any restore while the main window is waiting for a password after being
		/// minimized: this window is minimized again and the main window maximized. In any other
		/// case it relays to Do_Sequence_Form_SizeChanged.
		/// </summary>
		private void Sequence_Form_SizeChanged(object sender, System.EventArgs e)
		{
			// mainForm is null until Load sets it, and SizeChanged can fire earlier.
			if (mainForm != null && mainForm.ask_UserAccountPassWord_FromMinimizedState && this.WindowState != FormWindowState.Minimized)
			{
				this.WindowState = FormWindowState.Minimized;
				mainForm.WindowState = FormWindowState.Maximized;
				return;
			}
			Do_Sequence_Form_SizeChanged();
		}

		/// <summary>
		/// Places the user control one pixel below the top dock control and stretches it over the
		/// rest of the client area. With a top dock height of 24 and a client size of 825 by 399, y
		/// is 25 and the control becomes 825 by 374.
		/// </summary>
		private void Do_Sequence_Form_SizeChanged()
		{
			// No layout while minimized, so the control keeps the size it had before minimizing.
			if (this.WindowState == FormWindowState.Minimized)
				return;
			// Null before Load creates the control.
			if (this.sequence_UserControl != null)
			{
				int y = this.barDockControlTop.Size.Height + 1;
				sequence_UserControl.Location = new Point(0, y);
				sequence_UserControl.Size = new Size(this.ClientSize.Width, this.ClientSize.Height - y);
			}
		}

		/// <summary>
		/// Starts the sequence without the access check or the start-request event used by the menu
		/// handler, and passes true to the runnable check where the menu passes false.
		/// </summary>
		public void Direct_Run_RunCurrentSequence()
		{
			if (sequence.CheckToPrepare_Run())
			{
				if (sequence.CheckToCall_CheckToLetUserToSetSampleRunnable_BeforRun(true))
					sequence.Run();
			}
		}

		/// <summary>
		/// Runs the whole sequence after the instrument-connection access check. The start-request
		/// event is set before the user is asked which samples may run and reset if that check
		/// returns false, so it stays set only when Run is actually called.
		/// </summary>
		public void barButtonItem_Run_RunCurrentSequence_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (!mainForm.accessesOpened.instrumentConnections)
			{
				MessageBox.Show(mainForm.phraseList["Instrument Connections"] + ", " + mainForm.phraseList["Access have to be Opened"]);
				return;
			}
			if (sequence.CheckToPrepare_Run())
			{
				// Must be set before the runnable check, which may show dialogs while the request
				// is pending.
				sequence.processingUserStartRequest.Set();
				if (sequence.CheckToCall_CheckToLetUserToSetSampleRunnable_BeforRun(false))
					sequence.Run();
				else
					sequence.processingUserStartRequest.Reset();
			}
		}

		/// <summary>
		/// Same flow as the run-current-sequence handler, except that the selected run steps are
		/// prepared first; its menu item is hidden in InitializeComponent.
		/// </summary>
		private void barButtonItem_RunSelectedSamples_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (!mainForm.accessesOpened.instrumentConnections)
			{
				MessageBox.Show(mainForm.phraseList["Instrument Connections"] + ", " + mainForm.phraseList["Access have to be Opened"]);
				return;
			}
			if (sequence.CheckToPrepare_Run())
			{
				sequence.CheckToPrepare_selectedRunSteps();
				sequence.processingUserStartRequest.Set();
				if (sequence.CheckToCall_CheckToLetUserToSetSampleRunnable_BeforRun(false))
					sequence.Run();
				else
					sequence.processingUserStartRequest.Reset();
			}
			
		}

		/// <summary>
		/// Acts only while the scheduler thread exists and is alive; the stop-request event is set
		/// before StopToRun so the request is visible while stopping runs.
		/// </summary>
		public void barButtonItem_Run_Stop_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (sequence.stepsScheduler != null && sequence.stepsScheduler.IsAlive)
			{
				sequence.processingUserStopRequest.Set();
				sequence.StopToRun();
			}
		}

		/// <summary>
		/// Cancels the close while the main window is waiting for a password and shows that window
		/// instead. Otherwise Do_Sequence_Form_Closing decides, the closing flag is raised, pending
		/// step bitmaps are drained, and any demo sensor responder is stopped.
		/// </summary>
		private void Sequence_Form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (mainForm.ask_UserAccountPassWord_FromMinimizedState)
			{
				e.Cancel = true;
				mainForm.WindowState = FormWindowState.Maximized;
				return;
			}
			// A false result means the close must not go ahead: a close already in progress, a
			// running sequence, or the user cancelling the save question.
			bool cancelClick = Do_Sequence_Form_Closing();
			if (!cancelClick)
				e.Cancel = true;

			this.closing = true;
			// Runs the renders queued on this window thread until every step's
			// tryToCreating_bitmap_Contained is null; each returns at once, since closing is set.
			// toWait stays true only when no step holds one.
			while (true)
			{
				bool toWait = true;
				for (int i = 0; i < sequence.stepList.Count; i++)
				{
					if (sequence.stepList[i].tryToCreating_bitmap_Contained != null)
						toWait = false;
				}
				if (toWait)
					break;
				else
					Application.DoEvents();
			}

			// Stops the demo responder on every pass that gets here, including passes whose close
			// was cancelled above.
			if (sequence.millerUrey_DemoSensorResponsor != null)
				sequence.millerUrey_DemoSensorResponsor.StopToRun();
		}

		/// <summary>
		/// Raised by Sequence_Form_Closing and never cleared in this class.
		/// </summary>
		public bool closing = false;

		/// <summary>
		/// Decides whether the window may close and, when it may, detaches the sequence. A running
		/// scheduler or a Cancel answer returns false. With unsaved changes, Yes saves and backs up
		/// if save access is open; without save access, or on No, the close goes ahead with nothing
		/// saved. The open list, the server's open list and the step list are then cleared and the
		/// plate picture box disposed.
		/// </summary>
		public bool Do_Sequence_Form_Closing()
		{
			// Non-blocking test: if another call has already set the event, for example a close
			// raised while a message box here is open, this call refuses at once.
			if (usingDo_Sequence_Form_Closing.WaitOne(0, true))
				return false;
			// An earlier call (the main window's closing) has saved and cleared this sequence already: a
			// later Closing of this window neither asks nor saves the emptied plate again.
			if (sequence_UserControl.pictureBox_SamplePlate.IsDisposed)
				return true;
			// Set only after the disposed test, and reset on every later return path, so the event
			// marks exactly one call in progress.
			usingDo_Sequence_Form_Closing.Set();
			if (sequence.stepsScheduler != null && sequence.stepsScheduler.IsAlive)
			{
				this.BringToFront();
				MessageBox.Show(mainForm.phraseList["The Sequence is running"]);
				usingDo_Sequence_Form_Closing.Reset();
				return false;
			}
			// Either kind of pending change triggers the question.
			if (sequence.MemberModified || sequence.MemberModified_InIndependentFiles)
			{
				DialogResult dr = MessageBox.Show(this, mainForm.phraseList["The Sequence have changed, will you save now ?"] + ": " + sequence.Name, mainForm.phraseList["To save ?"], MessageBoxButtons.YesNoCancel);
				if (dr == DialogResult.Yes)
				{
					if (!mainForm.accessesOpened.sequenceSave)
						MessageBox.Show(mainForm.phraseList["Sequence Save"] + ", " + mainForm.phraseList["Access have to be Opened"]);
					else
					{
						// The backup copy is refreshed only when the save reports that it wrote
						// something.
						if (sequence.CheckToUpdate_Serialize_MemberModified())
							sequence.Do_CheckToUpdate_ExternalDuplicatedBackup();
					}
				}
				else if (dr == DialogResult.Cancel)
				{
					usingDo_Sequence_Form_Closing.Reset();
					return false;
				}
			}
			// Removal happens after the save so that the save still sees the full sequence.
			mainForm.openedFormList.Remove(sequence);
			if (mainForm.localInstrumentServer != null)
				mainForm.localInstrumentServer.Remove_OpenedSequence(sequence.Name);
			sequence.stepList.Clear();
            
			// Disposing the picture box is what the early check at the top of this method tests on
			// a later call.
			sequence_UserControl.pictureBox_SamplePlate.Dispose();
			usingDo_Sequence_Form_Closing.Reset();

			return true;
		}

		/// <summary>
		/// Used as a flag rather than a lock: it is only polled with a zero timeout and never
		/// waited on.
		/// </summary>
		public ManualResetEvent usingDo_Sequence_Form_Closing = new ManualResetEvent(false);

		private void Sequence_Form_Closed(object sender, System.EventArgs e)
		{
		}

		private void Sequence_Form_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		/// <summary>
		/// Target of bringToFront_SampleRun_Form_Delegate; it forwards to the sample run's own
		/// BringToFront.
		/// </summary>
		public void BringToFront_SampleRun_Form(SampleRun sampleRun, bool tobeMaximized)
		{
			sampleRun.BringToFront(tobeMaximized);
		}

		/// <summary>
		/// The save folder shown in the window title; setting it does not refresh the title, so
		/// callers call MemberModified afterwards, as Do_SaveAs does.
		/// </summary>
		public string FolderToSaveTo
		{
			get
			{
				return folderToSaveTo;
			}
			set
			{
				// Assigning the same value returns here and changes nothing.
				if (FolderToSaveTo == value)
					return;

				folderToSaveTo = value;
			}
		}
		/// <summary>
		/// Public backing field; writing it directly bypasses the equality check in the property.
		/// </summary>
		public string folderToSaveTo = "";

		/// <summary>
		/// Saves after the sequence-save access check. Any non-null scheduler, alive or not, blocks
		/// the save, unlike Stop, which also checks IsAlive. The backup and the log entry follow
		/// only when the serialization reports true.
		/// </summary>
		public void barButtonItem_Save_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (!mainForm.accessesOpened.sequenceSave)
			{
				MessageBox.Show(mainForm.phraseList["Sequence Save"] + ", " + mainForm.phraseList["Access have to be Opened"]);
				return;
			}
			if (sequence.stepsScheduler != null)
			{
				MessageBox.Show(mainForm.phraseList["The Sequence is running"]);
				return;
			}
			if (sequence.CheckToUpdate_Serialize_MemberModified())
			{
				sequence.Do_CheckToUpdate_ExternalDuplicatedBackup();
				sequence.AddModiLog(Sequence.enum_ModiLog_Type.Save_Sequence.ToString(), "");
			}
		}

		/// <summary>
		/// Save As is hidden in the menu but callable; the sequence's serialization mutex is held
		/// across the folder dialog and the whole save.
		/// </summary>
		public void barButtonItem_SaveAs_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (!mainForm.accessesOpened.sequenceSave)
			{
				MessageBox.Show(mainForm.phraseList["Sequence Save"] + ", " + mainForm.phraseList["Access have to be Opened"]);
				return;
			}
			if (sequence.stepsScheduler != null)
			{
				MessageBox.Show(mainForm.phraseList["The Sequence is running"]);
				return;
			}
			sequence.usingUserSerialization.WaitOne();
			this.Do_SaveAs();
			sequence.usingUserSerialization.ReleaseMutex();
		}

		/// <summary>
		/// Replaces the system default sequence with a copy of this sequence's folder. The running
		/// check comes before any deletion, so a running sequence leaves the existing default
		/// untouched; otherwise the old folder is deleted recursively and recreated empty before
		/// copying.
		/// </summary>
		private void barButtonItem_ApplyToSystemDefaultSequence_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (!mainForm.accessesOpened.sequenceSave)
			{
				MessageBox.Show(mainForm.phraseList["Sequence Save"] + ", " + mainForm.phraseList["Access have to be Opened"]);
				return;
			}
			string userDirectory = mainForm.UserDirectory_SystemSettings + "\\SystemDefaultSequence";
			if (sequence.stepsScheduler != null)
			{
				MessageBox.Show(mainForm.phraseList["The Sequence is running"]);
				return;
			}
			if (Directory.Exists(userDirectory))
				Directory.Delete(userDirectory, true);
			Directory.CreateDirectory(userDirectory);
			// The copy runs under the serialization mutex, so no serialization holding that mutex
			// can change the folder while it is being copied.
			sequence.usingUserSerialization.WaitOne();
			this.Do_ApplyToSystemDefaultSequence(userDirectory);
			sequence.usingUserSerialization.ReleaseMutex();
		}

		/// <summary>
		/// Asks for a target folder, allowing a new one to be created; only OK leads to a save, and
		/// the dialog is disposed in both cases.
		/// </summary>
		private void Do_SaveAs()
		{
			FolderBrowserDialog folderBrowserDlg = new FolderBrowserDialog();
			folderBrowserDlg.Description = mainForm.phraseList["Please create a new folder and select it to save all files of current Sequence"];
			folderBrowserDlg.ShowNewFolderButton = true;
			if (folderBrowserDlg.ShowDialog(this) == DialogResult.OK)
				Do_SaveAs(folderBrowserDlg.SelectedPath);
			folderBrowserDlg.Dispose();
		}

		/// <summary>
		/// Writes every file of the sequence into folderToSaveTo; the previous folder is passed so
		/// that data released for idle are read from there. The window then shows the new folder.
		/// </summary>
		public void Do_SaveAs(string folderToSaveTo)
		{
			// A folder that already holds sequence_structure.bin is refused, so one sequence can
			// never overwrite another.
			if (File.Exists(folderToSaveTo + "\\sequence_structure.bin"))
			{
				MessageBox.Show(this, mainForm.phraseList["One Sequence have been stored in the folder, please save to other folder"], mainForm.phraseList["Data already exist"]);
				return;
			}
			// A folder inside the external duplicated backup path is rejected without a message
			// from this method.
			if (Sequence.IsLocatedIn_ExternalDuplicatedBackupPath(mainForm, folderToSaveTo))
				return;
			// The sequence Name is the folder it was loaded from and is passed as the source for
			// data that were released while idle.
			string folderToSaveTo_Prev = sequence.Name;
			// These main-window flags are set only for the duration of Serialize and cleared right
			// after it.
			mainForm.SaveToNewFolder = true;
			mainForm.NewFolderToSaveTo = folderToSaveTo;
			sequence.Serialize(folderToSaveTo, folderToSaveTo_Prev, true);
			mainForm.SaveToNewFolder = false;
			mainForm.NewFolderToSaveTo = "";
			// The server's list of open sequences swaps the old folder for the new one.
			if (mainForm.localInstrumentServer != null)
			{
				mainForm.localInstrumentServer.Remove_OpenedSequence(folderToSaveTo_Prev);
				mainForm.localInstrumentServer.Add_OpenedSequence(folderToSaveTo);
			}
			this.FolderToSaveTo = folderToSaveTo;
			// Clears the "*" and shows the new folder in the title now that FolderToSaveTo has
			// changed.
			MemberModified(false);
			sequence.AddModiLog(Sequence.enum_ModiLog_Type.Save_Sequence.ToString(), folderToSaveTo);
			// The main window's open-form list is refreshed asynchronously on its own thread.
			Threadings.BeginInvoke(mainForm, mainForm.refresh_OpenedFormList_UserControl_Delegate, new object[0]);
		}

		/// <summary>
		/// Copies the sequence folder, named by sequence.Name, into the prepared default directory.
		/// </summary>
		private void Do_ApplyToSystemDefaultSequence(string userDirectory)
		{
			GenericIOs.CopyDirectory(sequence.Name, userDirectory);
			MessageBox.Show(mainForm.phraseList["The Sequence have applied to System Default Sequence"]);
		}

		/// <summary>
		/// Copies detector data of the selected samples into Detector_structure.bin in the shared
		/// copy folder. For each selected step the first GUI_TimeProgram of its first sample run is
		/// collected, loading the run from idle and releasing it again. With several detectors the
		/// user picks one channel; the file then holds the format tag, the count, and one block per
		/// time program, in the order the paste handler reads them.
		/// </summary>
		private void barButtonItem_Copy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			ArrayList stepList = sequence.stepList.GetSelectedSteps_Current_SamplePlate_For_SampleRunType();
			ArrayList timeProgramList = new ArrayList();
			for (int i = 0; i < stepList.Count; i++)
			{
				Sample sample = (Sample)stepList[i];
				sample.CheckToCreateDefaultMembers();
				if (sample.sampleRunList.Count > 0)
				{
					SampleRun sampleRun = (SampleRun)sample.sampleRunList[0];
					sampleRun.CheckToDeSerializeFromIdle(sequence.Name);
					for (int j = 0; j < sampleRun.runnableSectionList.Count; j++)
					{
						// The section type is matched by class name, and only the first match per
						// sample run is taken.
						if (sampleRun.runnableSectionList[j].GetType().Name == "GUI_TimeProgram")
						{
							GUI_TimeProgram timeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[j];
							timeProgramList.Add(timeProgram);
							break;
						}
					}
					// Large arrays are released again right after the time program is found, so
					// they stay loaded only briefly.
					sampleRun.CheckToReleaseLargeArrayForIdle();
				}
			}
			// Nothing is written, and the copy folder is left alone, when no selected sample has a
			// time program.
			if (timeProgramList.Count == 0)
			{
				MessageBox.Show(null, mainForm.phraseList["No item selected"], mainForm.phraseList["No item selected"]);
				return;
			}
			int indexToSelect = 0;
			// The combo lists channels 1 to n; the choice is converted to a zero-based index, so
			// choosing 2 gives indexToSelect 1. Cancel returns before any file is touched.
			if (this.sequence.usedDetectorList.Count > 1)
			{
				GenericCombo genericCombo = new GenericCombo();
				genericCombo.mainForm = mainForm;
				genericCombo.Text = mainForm.phraseList["Please select one of the multi-channels"];
				genericCombo.textBox_Descriptions.Text = mainForm.phraseList["Please select one of the multi-channels"];
				for (int i = 0; i < this.sequence.usedDetectorList.Count; i++)
					genericCombo.comboBoxEdit_Items.Properties.Items.Add(i + 1);
				genericCombo.comboBoxEdit_Items.EditValue = 1;
				if (genericCombo.ShowDialog(this) != DialogResult.OK)
					return;
				indexToSelect = Convert.ToInt32(genericCombo.comboBoxEdit_Items.EditValue) - 1;
			}


			// Earlier copied files are removed before the new file is created.
			MainForm.RemoveCopyedFiles_DeviceListPath_localInstrumentServer();
			string temporaryFolderTo = MainForm.Get_CEO_TemporaryFolder_localInstrumentServer_ForCopy();
			System.IO.Stream stream = null;
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			string fileName = temporaryFolderTo + "\\Detector_structure.bin";
			stream = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read);

			// The format tag goes first; the paste handler rejects a file whose tag differs.
			binFormatter.Serialize(stream, GraphicRelateds.enum_CEO_CopyFormat.DetectorData_MultiSelected);

			// The count is written before the blocks so the reader knows how many to read; three
			// selected samples give a count of 3 followed by three detector blocks.
			binFormatter.Serialize(stream, timeProgramList.Count);
			for (int i = 0; i < timeProgramList.Count; i++)
			{
				GUI_TimeProgram timeProgram = (GUI_TimeProgram)timeProgramList[i];
				SampleRun sampleRun = (SampleRun)timeProgram.Get_ParentObject("SampleRun");
				// Each run is loaded again from idle while its detector data are written, then
				// released.
				sampleRun.CheckToDeSerializeFromIdle(sequence.Name);
				timeProgram.CopyOneDetectorData(stream, binFormatter, temporaryFolderTo, indexToSelect);
				sampleRun.CheckToReleaseLargeArrayForIdle();
			}

			stream.Close();
		}

		/// <summary>
		/// Pastes every detector block from Detector_structure.bin into the time program of the
		/// first selected step. The step must be a Sample with a sample run whose time program's
		/// detector scheduler is not running; otherwise "No item selected" is shown. After the
		/// blocks are pasted the sample run window is brought to the front and the hovered sample
		/// control is refreshed.
		/// </summary>
		private void barButtonItem_PasteComparedGraphs_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			GUI_TimeProgram timeProgram = null;
			int index_Selected = 0;
			bool more = false;
			bool superSelected = false;
			bool alreadySuperSelected = false;
			Step step = sequence_UserControl.samplePlate.GetFirstSelectedStep(ref index_Selected, ref more, ref superSelected, ref alreadySuperSelected);
			Sample sample = null;
			SampleRun sampleRun = null;
			if (step != null)
			{
				if ((int)step.function == (int)Step.enum_SupportedFunctions.Sample)
				{
					sample = (Sample)step;
					sample.CheckToCreateDefaultMembers();
					if (sample.sampleRunList.Count > 0)
					{
						sampleRun = sample.sampleRunList[0];
						for (int j = 0; j < sampleRun.runnableSectionList.Count; j++)
						{
							if (sampleRun.runnableSectionList[j].GetType().Name == "GUI_TimeProgram")
							{
								timeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[j];
								// Zero-timeout test: a signalled handle means the detector
								// scheduler is idle; a running one makes the program unusable as a
								// paste target.
								if (((System.Threading.WaitHandle)(timeProgram.isNotRunning_Detector_Scheduler)).WaitOne(0, true))
									break;
								else
								{
									timeProgram = null;
									break;
								}
							}
						}
					}
				}
			}
			if (timeProgram == null)
			{
				MessageBox.Show(null, mainForm.phraseList["No item selected"], mainForm.phraseList["No item selected"]);
				return;
			}

			string temporaryFolderTo = MainForm.Get_CEO_TemporaryFolder_localInstrumentServer_ForCopy();
			System.IO.Stream stream = null;
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binFormatter = null;
			string fileName = temporaryFolderTo + "\\Detector_structure.bin";
			// The copy handler must have produced this file first.
			if (!System.IO.File.Exists(fileName))
			{
				MessageBox.Show(mainForm.phraseList["Source data have to be copied"]);
				return;
			}
			stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
			binFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

			// The first object must be the multi-selected detector format tag; any other tag
			// closes the stream and stops here.
			GraphicRelateds.enum_CEO_CopyFormat enum_Copy_Format = (GraphicRelateds.enum_CEO_CopyFormat)binFormatter.Deserialize(stream);
			if (enum_Copy_Format != GraphicRelateds.enum_CEO_CopyFormat.DetectorData_MultiSelected)
			{
				stream.Close();
				MessageBox.Show(mainForm.phraseList["No data available"]);
				return;
			}
			int sampleRunCount = (int)binFormatter.Deserialize(stream);
			// All copied blocks go into the same time program, one after another.
			for (int j = 0; j < sampleRunCount; j++)
			{
				timeProgram.PasteOneDetectorData(stream, binFormatter, temporaryFolderTo, null);
			}

			stream.Close();
			
			sampleRun.BringToFront(true);
			sequence_UserControl.hoveredStep_Sample_UserControl.UpdateControls(true);
		}

		/// <summary>
		/// Opens the sequence's print module list in a modal dialog.
		/// </summary>
		private void barButtonItem_toPrint_SequncePrintModule_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			PrintModuleList_Form printModuleList_Form = new PrintModuleList_Form(sequence.printModuleList);
			printModuleList_Form.ShowDialog(this);
		}

		private void barButtonItem_toPrint_All_SamplePrintModule_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Prints every sample's print modules, then releases large arrays held for display and
			// logs the action.
			sequence.stepList.ToPrint_All_SamplePrintModule();
			sequence.CheckToReleaseLargeArrayForIdle_DisplayedObject();
			sequence.AddModiLog(Sequence.enum_ModiLog_Type.Sequence_ToPrint_All_SamplePrintModule.ToString(), "");
        }

		private void Sequence_Form_MouseEnter(object sender, System.EventArgs e)
		{
		}

		private void Sequence_Form_GotFocus(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// The sequence is marked modified only when the dialog returns OK; any other result leaves
		/// the flag unchanged.
		/// </summary>
		private void barButtonItem_Sequence_Descriptions_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			GenericRemarkBoxForm genericRemarkBoxForm = new GenericRemarkBoxForm(sequence.descriptions);
			genericRemarkBoxForm.Text = mainForm.phraseList["Sequence Descriptions"];
			if (genericRemarkBoxForm.ShowDialog() == DialogResult.OK)
				sequence.MemberModified = true;
		}

		/// <summary>
		/// Same pattern for the instrument descriptions.
		/// </summary>
		private void barButtonItem_instrumentDescriptions_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			GenericRemarkBoxForm genericRemarkBoxForm = new GenericRemarkBoxForm(sequence.instrumentDescriptions);
			genericRemarkBoxForm.Text = mainForm.phraseList["Instrument Descriptions"];
			if (genericRemarkBoxForm.ShowDialog() == DialogResult.OK)
				sequence.MemberModified = true;
		}

		/// <summary>
		/// Same pattern for the operation descriptions.
		/// </summary>
		private void barButtonItem_operationDescriptions_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			GenericRemarkBoxForm genericRemarkBoxForm = new GenericRemarkBoxForm(sequence.operationDescriptions);
			genericRemarkBoxForm.Text = mainForm.phraseList["Operation Descriptions"];
			if (genericRemarkBoxForm.ShowDialog() == DialogResult.OK)
				sequence.MemberModified = true;
		}

		/// <summary>
		/// Hidden menu path that marks all samples runnable again.
		/// </summary>
		private void barSubItem1_RunnableResumed_All_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			sequence.SetRunnable_All();
		}

		/// <summary>
		/// Lets the user choose which samples become runnable again.
		/// </summary>
		private void barSubItem1_RunnableResumed_Selected_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			sequence.CheckToLetUserToSetSampleRunnable(false);
		}

		/// <summary>
		/// Exports summary peak data through a chain of dialogs: target file, peak properties, a
		/// component, samples, then a detector. LCGC offers the non-internal standard components
		/// and existing samples; other usages offer the unknown components and, for GPC, the
		/// unknown samples. Cancelling any dialog disposes the forms created so far and returns
		/// with nothing written.
		/// </summary>
		private void barButtonItem_ExportData_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Export needs at least one standard component, whatever the usage.
			if (sequence.standards.stdComponetList.Count == 0)
			{
				MessageBox.Show(mainForm.phraseList["No Standard Component"]);
				return;
			}
			System.Windows.Forms.SaveFileDialog saveDialog = new SaveFileDialog();
			saveDialog.DefaultExt = "txt";
			saveDialog.InitialDirectory = mainForm.systemDirectory + "\\ExportedRawDataFiles_TXT";
			saveDialog.Title = mainForm.phraseList["Please keyin or select a text file(ASCII file) name to save the Data"];
			if (saveDialog.ShowDialog(this) != DialogResult.OK)
				return;
			saveDialog.Dispose();
			DisplayedPeakPropertyList displayedPeakPropertyList = new DisplayedPeakPropertyList(null);
			displayedPeakPropertyList.sequenceForReference = sequence;
			displayedPeakPropertyList.mainForm = mainForm;
			// The default property list is built for all averaged values and the generic averaged
			// summary entries are then pre-selected.
			displayedPeakPropertyList.UpdateDefaultList(PeakList.enum_Usage.Averaged_All);
			displayedPeakPropertyList.Select(PeakList.enum_Usage.Generic_Averaged_Summary);
			GenericListForMultiSelectionForm genericListForMultiSelectionForm = new GenericListForMultiSelectionForm();
			genericListForMultiSelectionForm.mainForm = mainForm;
			genericListForMultiSelectionForm.usage = GenericListForMultiSelectionForm.enum_Usage.SelectedDisplayedPeakProperty;
			genericListForMultiSelectionForm.dataSource = displayedPeakPropertyList;
			if (genericListForMultiSelectionForm.dataSource != null)
			{
			    if (genericListForMultiSelectionForm.ShowDialog() == DialogResult.OK)
			    {
			        GenericListBoxForm genericListBoxForm_StdComponets = new GenericListBoxForm();
			        genericListBoxForm_StdComponets.mainForm = mainForm;
			        if (sequence.standards.usage == Standards.enum_Usage.LCGC)
			        {
			            genericListBoxForm_StdComponets.Text = mainForm.phraseList["Please select a Standard Component"];
			            for (int j = 0; j < sequence.standards.stdComponetList.Count; j++)
			            {
			                if (!sequence.standards.stdComponetList[j].IsInternal)
			                    genericListBoxForm_StdComponets.listBox_Items.Items.Add(sequence.standards.stdComponetList[j].Name);
			            }
			            // Nothing is pre-selected; pressing OK with no selection falls through to
			            // the disposal below and exports nothing.
			            genericListBoxForm_StdComponets.listBox_Items.SelectedIndex = -1;
			        }
			        else
			        {
			            genericListBoxForm_StdComponets.Text = mainForm.phraseList["Please select a Unkown Component"];
			            for (int j = 0; j < sequence.standards.stdComponetList_Unkown.Count; j++)
			                genericListBoxForm_StdComponets.listBox_Items.Items.Add(sequence.standards.stdComponetList_Unkown[j].Name);
			            genericListBoxForm_StdComponets.listBox_Items.SelectedIndex = -1;
			        }
			        if (genericListBoxForm_StdComponets.ShowDialog(this) == DialogResult.OK)
			        {
			            if (genericListBoxForm_StdComponets.listBox_Items.SelectedIndex != -1)
			            {
			                GenericListForMultiSelectionForm genericListForMultiSelectionForm2 = new GenericListForMultiSelectionForm();
			                genericListForMultiSelectionForm2.mainForm = mainForm;
			                genericListForMultiSelectionForm2.usage = GenericListForMultiSelectionForm.enum_Usage.SelectedSamples;
			                Step_ProSimpList stepList = null;
			                if (sequence.standards.usage == Standards.enum_Usage.LCGC)
			                {
			                    stepList = sequence.stepList.GetExistingSamples_Step_ProSimp();
			                    genericListForMultiSelectionForm2.dataSource = stepList;
			                }
			                else if (sequence.standards.usage == Standards.enum_Usage.GPC)
			                {
			                    stepList = sequence.stepList.GetExistingSamples_Unkown_Step_ProSimp();
			                    genericListForMultiSelectionForm2.dataSource = stepList;
			                }
			                if (genericListForMultiSelectionForm2.dataSource != null)
			                {
			                    if (genericListForMultiSelectionForm2.ShowDialog() == DialogResult.OK)
			                    {
			                        GenericListBoxForm genericListBoxForm_Detectors = new GenericListBoxForm();
			                        genericListBoxForm_Detectors.mainForm = mainForm;
			                        genericListBoxForm_Detectors.Text = mainForm.phraseList["Please select a Detector"];
			                        for (int j = 0; j < sequence.usedDetectorList.Count; j++)
			                            genericListBoxForm_Detectors.listBox_Items.Items.Add((j + 1).ToString());
			                        genericListBoxForm_Detectors.listBox_Items.SelectedIndex = -1;
			                        if (genericListBoxForm_Detectors.ShowDialog() == DialogResult.OK)
			                        {
			                            // OK with no detector chosen falls back to the first
			                            // detector.
			                            if (genericListBoxForm_Detectors.listBox_Items.SelectedIndex == -1)
			                                genericListBoxForm_Detectors.listBox_Items.SelectedIndex = 0;
			                            ArrayList selectedSampleRandomIDList = new ArrayList();
			                            for (int j = 0; j < stepList.Count; j++)
			                            {
			                                // Only existing, selected Sample steps go into the
			                                // export; they are identified by randomID.
			                                if (stepList[j].Exist && stepList[j].Selected && stepList[j].Function == Step.enum_SupportedFunctions.Sample.ToString())
			                                    selectedSampleRandomIDList.Add(stepList[j].randomID);
			                            }
			                            if (sequence.standards.usage == Standards.enum_Usage.LCGC)
			                            {
			                                // The component is looked up by the name shown in the
			                                // list.
			                                StdComponet stdComponent = sequence.standards.stdComponetList[genericListBoxForm_StdComponets.listBox_Items.Items[genericListBoxForm_StdComponets.listBox_Items.SelectedIndex].ToString()];
			                                sequence.Export_DetectorPeak_SelectedSamples(saveDialog.FileName, displayedPeakPropertyList, stdComponent, genericListBoxForm_Detectors.listBox_Items.SelectedIndex, selectedSampleRandomIDList);
			                            }
			                            else if (sequence.standards.usage == Standards.enum_Usage.GPC)
			                            {
			                                StdComponet unkownComponent = sequence.standards.stdComponetList_Unkown[genericListBoxForm_StdComponets.listBox_Items.Items[genericListBoxForm_StdComponets.listBox_Items.SelectedIndex].ToString()];
			                                sequence.Export_DetectorPeak_SelectedSamples(saveDialog.FileName, displayedPeakPropertyList, unkownComponent, genericListBoxForm_Detectors.listBox_Items.SelectedIndex, selectedSampleRandomIDList);
			                            }
			                            // The written file is opened with the program associated
			                            // with its extension.
			                            GenericIOs.OpenWithAssociatedProgram(saveDialog.FileName);
			                        }
			                        genericListBoxForm_Detectors.Dispose();
			                        genericListForMultiSelectionForm2.Dispose();
			                        genericListBoxForm_StdComponets.Dispose();
			                        genericListForMultiSelectionForm.Dispose();
			                        return;
			                    }
			                    genericListBoxForm_StdComponets.Dispose();
			                    genericListForMultiSelectionForm.Dispose();
			                    return;
			                }
			            }
			            genericListBoxForm_StdComponets.Dispose();
			            genericListForMultiSelectionForm.Dispose();
			            return;
			        }
			        genericListForMultiSelectionForm.Dispose();
			        return;
			    }
			    genericListForMultiSelectionForm.Dispose();
			}
		}

		/// <summary>
		/// Opens the configurations dialog modally after the instrument-configuring access check,
		/// then logs a configure entry whatever the dialog's result.
		/// </summary>
		private void barButtonItem_Configurations_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (!mainForm.accessesOpened.instrumentConfigurings)
			{
				MessageBox.Show(mainForm.phraseList["Instrument Configurings"] + ", " + mainForm.phraseList["Access have to be Opened"]);
				return;
			}
			SequenceConfigurations_Form sequenceConfigurations_Form = new SequenceConfigurations_Form(sequence);
			sequenceConfigurations_Form.ShowDialog();
			sequence.AddModiLog(Sequence.enum_ModiLog_Type.Sequence_InstrumentConfigure.ToString(), "");
		}

		/// <summary>
		/// Opens the sequence default settings dialog modally; nothing is logged.
		/// </summary>
		private void barButtonItem_DefaultSettings_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			SequenceDefaultSettings_Form sequenceDefaultSettings_Form = new SequenceDefaultSettings_Form(sequence);
			sequenceDefaultSettings_Form.ShowDialog();
		}

		/// <summary>
		/// Opens sample run windows only when exactly one step is selected; any other count does
		/// nothing.
		/// </summary>
		private void barButtonItem_Open_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			ArrayList stepList = sequence_UserControl.stepList.GetSelectedSteps_Current_SamplePlate_For_SampleRunType();
			if (stepList.Count == 1)
			{
				Step step = (Step)stepList[0];
				step.OpenSelected_SampleRun_Form_s();
			}
		}

		/// <summary>
		/// GPC sequences return without opening the report, matching the item disabled in Load.
		/// </summary>
		private void barButtonItem_SummaryReport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (sequence.standards.usage == Standards.enum_Usage.GPC)
				return;
			SummaryReport_Form summaryReport_Form = new SummaryReport_Form();
			summaryReport_Form.sequence = sequence;
			summaryReport_Form.mainForm = mainForm;
			summaryReport_Form.ShowDialog();
		}

		/// <summary>
		/// Hidden probe of the first sample's calculations mutex with a zero timeout, showing
		/// "true" when it was acquired and released at once, otherwise "false". Because a Mutex is
		/// reentrant for the thread that owns it, running this on the window thread reports "true"
		/// whenever that thread already holds it.
		/// </summary>
		private void barButtonItem_test0_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Sample sample = sequence.stepList[0] as Sample;
			sample.CheckToCreateDefaultMembers();
			SampleRun sampleRun = (SampleRun)sample.sampleRunList[0];
			if (!(sample.calculations.toUse_askedToKeepLargeArrayForIdle_Count.WaitOne(0, true)))
				System.Windows.Forms.MessageBox.Show("false");
			else
			{
				sample.calculations.toUse_askedToKeepLargeArrayForIdle_Count.ReleaseMutex();
				System.Windows.Forms.MessageBox.Show("true");
			}
		}

		/// <summary>
		/// Same probe as test0; run on a new thread by test1, it reports "false" whenever any other
		/// thread, including the window thread, holds the mutex.
		/// </summary>
		public void TestThread()
		{
			Sample sample = sequence.stepList[0] as Sample;
			sample.CheckToCreateDefaultMembers();
			SampleRun sampleRun = (SampleRun)sample.sampleRunList[0];
			if (!(sample.calculations.toUse_askedToKeepLargeArrayForIdle_Count.WaitOne(0, true)))
				System.Windows.Forms.MessageBox.Show("false");
			else
			{
				sample.calculations.toUse_askedToKeepLargeArrayForIdle_Count.ReleaseMutex();
				System.Windows.Forms.MessageBox.Show("true");
			}
		}

		/// <summary>
		/// Starts TestThread on a new thread so the probe runs off the window thread.
		/// </summary>
		private void barButtonItem_test1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Thread thread = new Thread(new ThreadStart(TestThread));
			thread.Start();
		}

		/// <summary>
		/// Probes the first sample run's own mutex on the window thread, with the same true or
		/// false display.
		/// </summary>
		private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Sample sample = sequence.stepList[0] as Sample;
			sample.CheckToCreateDefaultMembers();
			SampleRun sampleRun = (SampleRun)sample.sampleRunList[0];
			if (!(sampleRun.toUse_askedToKeepLargeArrayForIdle_Count.WaitOne(0, true)))
				System.Windows.Forms.MessageBox.Show("false");
			else
			{
				sampleRun.toUse_askedToKeepLargeArrayForIdle_Count.ReleaseMutex();
				System.Windows.Forms.MessageBox.Show("true");
			}
		}

		/// <summary>
		/// Same sample-run probe, meant to run on a new thread started by the t3 item.
		/// </summary>
		public void TestThread2()
		{
			Sample sample = sequence.stepList[0] as Sample;
			sample.CheckToCreateDefaultMembers();
			SampleRun sampleRun = (SampleRun)sample.sampleRunList[0];
			if (!(sampleRun.toUse_askedToKeepLargeArrayForIdle_Count.WaitOne(0, true)))
				System.Windows.Forms.MessageBox.Show("false");
			else
			{
				sampleRun.toUse_askedToKeepLargeArrayForIdle_Count.ReleaseMutex();
				System.Windows.Forms.MessageBox.Show("true");
			}
		}

		/// <summary>
		/// Starts TestThread2 on a new thread.
		/// </summary>
		private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Thread thread = new Thread(new ThreadStart(TestThread2));
			thread.Start();
		}

        /// <summary>
        /// The handler the Configurations menu item is wired to in InitializeComponent: access
        /// check, modal configurations dialog, then a configure log entry.
        /// </summary>
        private void barButtonItem_Configurations_ItemClick_1(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
			if (!mainForm.accessesOpened.instrumentConfigurings)
			{
				MessageBox.Show(mainForm.phraseList["Instrument Configurings"] + ", " + mainForm.phraseList["Access have to be Opened"]);
				return;
			}
			SequenceConfigurations_Form sequenceConfigurations_Form = new SequenceConfigurations_Form(sequence);
			sequenceConfigurations_Form.ShowDialog();
			sequence.AddModiLog(Sequence.enum_ModiLog_Type.Sequence_InstrumentConfigure.ToString(), "");
        }

		/// <summary>
		/// Recalculates assays with false as the second argument where the selected-samples handler
		/// passes true, refreshes every sample run window for both standards and unknowns, then
		/// refreshes the component calculation control if it exists.
		/// </summary>
		private void barButtonItem_UpdateCalculation_AllSamples_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			sequence.standards.CalculateAssay_Samples(null, false, null);
			sequence.Update_SampleRun_Form_All(null, Calculations.enum_Usage.Both_Standard_Unknown);
			if (sequence.sequence_Form.sequence_UserControl != null && (sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl != null))
				sequence.Update_stdComponetList_Calculations_UserControl(sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl);
		}

		/// <summary>
		/// Same steps restricted to selected samples: true for the assay call and SelectedSamples
		/// for the window refresh.
		/// </summary>
		private void barButtonItem_UpdateCalculation_SelectedSamples_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			sequence.standards.CalculateAssay_Samples(null, true, null);
			this.sequence.Update_SampleRun_Form_All(null, Calculations.enum_Usage.SelectedSamples);
			if (sequence.sequence_Form.sequence_UserControl != null && (sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl != null))
				this.sequence.Update_stdComponetList_Calculations_UserControl(sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl);
		}

		/// <summary>
		/// Re-identifies peaks for standards, refreshes their sample run windows and the hovered
		/// sample control, then the component calculation control when present.
		/// </summary>
		private void barButtonItem_UpdatePeakIdentification_Standard_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			sequence.UpdatePeakIdentification_AllPeaks(null, Calculations.enum_Usage.Standard, false);
			this.sequence.Update_SampleRun_Form_All(null, Calculations.enum_Usage.Standard);
			this.sequence_UserControl.hoveredStep_Sample_UserControl.UpdateControls(false);
			if (sequence.sequence_Form.sequence_UserControl != null && (sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl != null))
				this.sequence.Update_stdComponetList_Calculations_UserControl(sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl);
		}

		/// <summary>
		/// Same sequence of refreshes for unknown samples.
		/// </summary>
		private void barButtonItem_UpdatePeakIdentification_Unknown_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			sequence.UpdatePeakIdentification_AllPeaks(null, Calculations.enum_Usage.Unknown, false);
			this.sequence.Update_SampleRun_Form_All(null, Calculations.enum_Usage.Unknown);
			this.sequence_UserControl.hoveredStep_Sample_UserControl.UpdateControls(false);
			if (sequence.sequence_Form.sequence_UserControl != null && (sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl != null))
				this.sequence.Update_stdComponetList_Calculations_UserControl(sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl);
		}

		/// <summary>
		/// Same sequence of refreshes for the selected samples only.
		/// </summary>
		private void barButtonItem_UpdatePeakIdentification_SelectedSamples_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			sequence.UpdatePeakIdentification_AllPeaks(null, Calculations.enum_Usage.SelectedSamples, false);
			this.sequence.Update_SampleRun_Form_All(null, Calculations.enum_Usage.SelectedSamples);
			this.sequence_UserControl.hoveredStep_Sample_UserControl.UpdateControls(false);
			if (sequence.sequence_Form.sequence_UserControl != null && (sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl != null))
				this.sequence.Update_stdComponetList_Calculations_UserControl(sequence.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl);
		}

		/// <summary>
		/// Makes the main window visible, brings it forward and maximizes it; this window stays
		/// open.
		/// </summary>
		private void barSubItem_SystemWindow_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			mainForm.Visible = true;
			mainForm.BringToFront();
			mainForm.WindowState = FormWindowState.Maximized;
		}

		/// <summary>
		/// Signatures match the methods wrapped in the fields above, so those instances can be
		/// handed to Invoke-style calls such as Threadings.BeginInvoke.
		/// </summary>
		public delegate void BringToFront_SampleRun_Form_Delegate(SampleRun sampleRun, bool tobeMaximized);
		public delegate void GenericCommandFromOtherThread_Delegate(string command);
		public delegate void MemberModified_Delegate(bool memberModified);
		public delegate void MemberModified_InIndependentFiles_Delegate(bool memberModified_InIndependentFiles);
		public delegate void PlayOneDemoContent_Delegate(int index_Button, Device device);
	}
}
