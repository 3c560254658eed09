using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Drawing.Drawing2D;
using System.ServiceProcess;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data;
using DevExpress.Utils;

using DevExpress.XtraBars.Docking;


using System.Collections.Generic;



namespace ChromManager
{
	/// <summary>
	/// The Portal Form of our complete ChromManager Software Package!
	/// </summary>
	public partial class MainForm : System.Windows.Forms.Form
	{

    /// <summary>
    /// Designer-generated layout. Item Ids must stay unique and below MaxItemId (109), or the bar
    /// manager misbinds links. Several items are hidden with Visibility.Never but still registered,
    /// so their handlers must keep existing.
    /// </summary>
    private void InitializeComponent()
    {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
      this.dm = new DevExpress.XtraBars.Docking.DockManager();
      this.dockPanel1 = new DevExpress.XtraBars.Docking.DockPanel();
      this.dockPanel1_Container = new DevExpress.XtraBars.Docking.ControlContainer();
      this.barManager1 = new DevExpress.XtraBars.BarManager();
      this.bar1 = new DevExpress.XtraBars.Bar();
      this.barSubItem_Sequence = new DevExpress.XtraBars.BarSubItem();
      this.barButtonItem_Sequence_New = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Sequence_Open = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_ApplyFrom = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_OpenDemoExampleSequence = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_QC_List_Over_Sequences = new DevExpress.XtraBars.BarButtonItem();
      this.barSubItem_Run = new DevExpress.XtraBars.BarSubItem();
      this.barButtonItem_Run_RunMultiSequences = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Run_StopMultiSequences = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Run_Batched_Sequences = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_ReplayDemo_MultiSequences = new DevExpress.XtraBars.BarButtonItem();
      this.barSubItem_System = new DevExpress.XtraBars.BarSubItem();
      this.barButtonItem_UserAccount = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_InstrumentDatings = new DevExpress.XtraBars.BarButtonItem();
      this.barSubItem_ChromManager_ReleaseKey_Management = new DevExpress.XtraBars.BarSubItem();
      this.barButtonItem_Add_ChromManager_ReleaseKey_File = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Remove_ChromManager_ReleaseKey_File = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_ConfigureLocalInstrumentDevices = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_SystemModificationRecords = new DevExpress.XtraBars.BarButtonItem();
      this.barSubItem_Languages = new DevExpress.XtraBars.BarSubItem();
      this.barButtonItem_English = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_TraditionalChinese = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_SimplifiedChinese = new DevExpress.XtraBars.BarButtonItem();
      this.barSubItem_DefaultOptions = new DevExpress.XtraBars.BarSubItem();
      this.barButtonItem_DefaultFont = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_DefaultSequenceColor = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_ClearSystemDefaultPage = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_ClearSystemDefaultSequence = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_DefaultSequenceToRunWhileApplicationExecuted = new DevExpress.XtraBars.BarButtonItem();
      this.barSubItem_BackupOptions = new DevExpress.XtraBars.BarSubItem();
      this.barCheckItem_ExternalDuplicatedBackup = new DevExpress.XtraBars.BarCheckItem();
      this.barCheckItem_AutoRawDataExport = new DevExpress.XtraBars.BarCheckItem();
      this.barButtonItem_RemoteDataServerSettings = new DevExpress.XtraBars.BarButtonItem();
      this.barSubItem_DisplayedOptions = new DevExpress.XtraBars.BarSubItem();
      this.barCheckItem_SampleMapDisplayed = new DevExpress.XtraBars.BarCheckItem();
      this.barSubItem_Languages_Languages = new DevExpress.XtraBars.BarSubItem();
      this.barButtonItem_Languages_English = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Languages_TraditionalChinese = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Languages_SimplifiedChinese = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Languages_Japanese = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Languages_Hindi = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Languages_German = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Languages_French = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Languages_Korean = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Languages_Thai = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Languages_Vietnamese = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Languages_Latin = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Languages_Greek = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Languages_Italian = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Languages_Spanish = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Languages_Portuguese = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Languages_Russian = new DevExpress.XtraBars.BarButtonItem();
      this.barSubItem_Help = new DevExpress.XtraBars.BarSubItem();
      this.barButtonItem_Manuals = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_AboutOBVENORChromManager = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_AboutOBVENOR = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_OurPartner = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
      this.barSubItem_Test = new DevExpress.XtraBars.BarSubItem();
      this.barButtonItem_Test1 = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Test2 = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Test3 = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_BeepEnabled = new DevExpress.XtraBars.BarButtonItem();
      this.bar2 = new DevExpress.XtraBars.Bar();
      this.barStaticItem_ready = new DevExpress.XtraBars.BarStaticItem();
      this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
      this.barButtonItem_Test0 = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Japanese = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Korean = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_French = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_Germany = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_toPrint_SequncePrintModule = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_toPrint_All_SamplePrintModule = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_SampleMapDisplayed = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem_View = new DevExpress.XtraBars.BarButtonItem();
      this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
      this.repositoryItemImageComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
      ((System.ComponentModel.ISupportInitialize)(this.dm)).BeginInit();
      this.dockPanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).BeginInit();
      this.SuspendLayout();
      // 
      // dm
      // 
      this.dm.Form = this;
      this.dm.HiddenPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
                                                                                  this.dockPanel1});
      this.dm.TopZIndexControls.AddRange(new string[] {
                                                        "DevExpress.XtraBars.BarDockControl",
                                                        "System.Windows.Forms.StatusBar"});
      this.dm.ActiveChildChanged += new DevExpress.XtraBars.Docking.DockPanelEventHandler(this.dockManager1_ActiveChildChanged);
      // 
      // dockPanel1
      // 
      this.dockPanel1.Controls.Add(this.dockPanel1_Container);
      this.dockPanel1.Dock = DevExpress.XtraBars.Docking.DockingStyle.Float;
      this.dockPanel1.FloatLocation = new System.Drawing.Point(222, 286);
      this.dockPanel1.Font = new System.Drawing.Font("DFKai-SB", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
      this.dockPanel1.ID = new System.Guid("53b2df4c-3755-4b8f-995b-0e3417f9646e");
      this.dockPanel1.Location = new System.Drawing.Point(0, 0);
      this.dockPanel1.Name = "dockPanel1";
      this.dockPanel1.SavedIndex = 0;
      this.dockPanel1.Text = "中文";
      this.dockPanel1.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
      // 
      // dockPanel1_Container
      // 
      this.dockPanel1_Container.Location = new System.Drawing.Point(3, 27);
      this.dockPanel1_Container.Name = "dockPanel1_Container";
      this.dockPanel1_Container.Size = new System.Drawing.Size(194, 170);
      this.dockPanel1_Container.TabIndex = 0;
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
      this.barManager1.DockManager = this.dm;
      this.barManager1.Form = this;
      this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
                                                                          this.barSubItem_Test,
                                                                          this.barButtonItem_Test0,
                                                                          this.barButtonItem_Test1,
                                                                          this.barButtonItem_Test2,
                                                                          this.barButtonItem_Test3,
                                                                          this.barSubItem_Sequence,
                                                                          this.barButtonItem_Sequence_New,
                                                                          this.barSubItem_Run,
                                                                          this.barButtonItem_Run_RunMultiSequences,
                                                                          this.barButtonItem_Run_StopMultiSequences,
                                                                          this.barStaticItem_ready,
                                                                          this.barSubItem_System,
                                                                          this.barButtonItem_ConfigureLocalInstrumentDevices,
                                                                          this.barButtonItem_Japanese,
                                                                          this.barButtonItem_Korean,
                                                                          this.barButtonItem_French,
                                                                          this.barButtonItem_Germany,
                                                                          this.barButtonItem_Sequence_Open,
                                                                          this.barButtonItem_BeepEnabled,
                                                                          this.barSubItem_Help,
                                                                          this.barButtonItem_AboutOBVENORChromManager,
                                                                          this.barSubItem_Languages,
                                                                          this.barButtonItem_English,
                                                                          this.barButtonItem_TraditionalChinese,
                                                                          this.barButtonItem_SimplifiedChinese,
                                                                          this.barButtonItem_OpenDemoExampleSequence,
                                                                          this.barButtonItem1,
                                                                          this.barButtonItem_toPrint_SequncePrintModule,
                                                                          this.barButtonItem_toPrint_All_SamplePrintModule,
                                                                          this.barSubItem_ChromManager_ReleaseKey_Management,
                                                                          this.barButtonItem_Add_ChromManager_ReleaseKey_File,
                                                                          this.barButtonItem_Remove_ChromManager_ReleaseKey_File,
                                                                          this.barButtonItem_ApplyFrom,
                                                                          this.barButtonItem_Manuals,
                                                                          this.barSubItem_BackupOptions,
                                                                          this.barSubItem_DefaultOptions,
                                                                          this.barButtonItem_DefaultFont,
                                                                          this.barButtonItem_DefaultSequenceColor,
                                                                          this.barButtonItem_ClearSystemDefaultPage,
                                                                          this.barButtonItem_ClearSystemDefaultSequence,
                                                                          this.barCheckItem_ExternalDuplicatedBackup,
                                                                          this.barSubItem_DisplayedOptions,
                                                                          this.barButtonItem_SampleMapDisplayed,
                                                                          this.barCheckItem_SampleMapDisplayed,
                                                                          this.barCheckItem_AutoRawDataExport,
                                                                          this.barButtonItem_UserAccount,
                                                                          this.barButtonItem_InstrumentDatings,
                                                                          this.barButtonItem_SystemModificationRecords,
                                                                          this.barButtonItem_Run_Batched_Sequences,
                                                                          this.barButtonItem2,
                                                                          this.barButtonItem_RemoteDataServerSettings,
                                                                          this.barButtonItem_DefaultSequenceToRunWhileApplicationExecuted,
                                                                          this.barSubItem_Languages_Languages,
                                                                          this.barButtonItem_Languages_English,
                                                                          this.barButtonItem_Languages_TraditionalChinese,
                                                                          this.barButtonItem_Languages_SimplifiedChinese,
                                                                          this.barButtonItem_AboutOBVENOR,
                                                                          this.barButtonItem_OurPartner,
                                                                          this.barButtonItem3,
                                                                          this.barButtonItem_Languages_Japanese,
                                                                          this.barButtonItem_Languages_Hindi,
                                                                          this.barButtonItem_Languages_German,
                                                                          this.barButtonItem_Languages_Korean,
                                                                          this.barButtonItem_Languages_Thai,
                                                                          this.barButtonItem_Languages_Latin,
                                                                          this.barButtonItem_Languages_Greek,
                                                                          this.barButtonItem_Languages_Italian,
                                                                          this.barButtonItem_Languages_French,
                                                                          this.barButtonItem_Languages_Spanish,
                                                                          this.barButtonItem_Languages_Portuguese,
                                                                          this.barButtonItem_Languages_Russian,
                                                                          this.barButtonItem_Languages_Vietnamese,
                                                                          this.barButtonItem_View,
                                                                          this.barButtonItem_QC_List_Over_Sequences,
                                                                          this.barButtonItem_ReplayDemo_MultiSequences});
      this.barManager1.MainMenu = this.bar1;
      this.barManager1.MaxItemId = 109;
      this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
                                                                                                        this.repositoryItemTextEdit1,
                                                                                                        this.repositoryItemComboBox1,
                                                                                                        this.repositoryItemImageComboBox1});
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
      this.bar1.FloatLocation = new System.Drawing.Point(95, 149);
      this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                                                                                      new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Sequence),
                                                                                      new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Run),
                                                                                      new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_System),
                                                                                      new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Languages_Languages),
                                                                                      new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Help),
                                                                                      new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Test)});
      this.bar1.OptionsBar.MultiLine = true;
      this.bar1.OptionsBar.UseWholeRow = true;
      this.bar1.Text = "Custom 1";
      // 
      // barSubItem_Sequence
      // 
      this.barSubItem_Sequence.Caption = "Sequence";
      this.barSubItem_Sequence.Id = 6;
      this.barSubItem_Sequence.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                                                                                                     new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Sequence_New),
                                                                                                     new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Sequence_Open),
                                                                                                     new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ApplyFrom),
                                                                                                     new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_OpenDemoExampleSequence),
                                                                                                     new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_QC_List_Over_Sequences)});
      this.barSubItem_Sequence.Name = "barSubItem_Sequence";
      // 
      // barButtonItem_Sequence_New
      // 
      this.barButtonItem_Sequence_New.Caption = "New";
      this.barButtonItem_Sequence_New.Id = 7;
      this.barButtonItem_Sequence_New.Name = "barButtonItem_Sequence_New";
      this.barButtonItem_Sequence_New.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Sequence_New_ItemClick);
      // 
      // barButtonItem_Sequence_Open
      // 
      this.barButtonItem_Sequence_Open.Caption = "Open";
      this.barButtonItem_Sequence_Open.Id = 31;
      this.barButtonItem_Sequence_Open.Name = "barButtonItem_Sequence_Open";
      this.barButtonItem_Sequence_Open.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Sequence_Open_ItemClick);
      // 
      // barButtonItem_ApplyFrom
      // 
      this.barButtonItem_ApplyFrom.Caption = "Apply from";
      this.barButtonItem_ApplyFrom.Id = 50;
      this.barButtonItem_ApplyFrom.Name = "barButtonItem_ApplyFrom";
      this.barButtonItem_ApplyFrom.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ApplyFrom_ItemClick);
      // 
      // barButtonItem_OpenDemoExampleSequence
      // 
      this.barButtonItem_OpenDemoExampleSequence.Caption = "Open Demo Example Sequence";
      this.barButtonItem_OpenDemoExampleSequence.Id = 41;
      this.barButtonItem_OpenDemoExampleSequence.Name = "barButtonItem_OpenDemoExampleSequence";
      this.barButtonItem_OpenDemoExampleSequence.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_OpenDemoExampleSequence_ItemClick);
      // 
      // barButtonItem_QC_List_Over_Sequences
      // 
      this.barButtonItem_QC_List_Over_Sequences.Caption = "QC_List_Over_Sequences";
      this.barButtonItem_QC_List_Over_Sequences.Id = 106;
      this.barButtonItem_QC_List_Over_Sequences.Name = "barButtonItem_QC_List_Over_Sequences";
      this.barButtonItem_QC_List_Over_Sequences.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
      this.barButtonItem_QC_List_Over_Sequences.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_QC_List_Over_Sequences_ItemClick);
      // 
      // barSubItem_Run
      // 
      this.barSubItem_Run.Caption = "Run";
      this.barSubItem_Run.Id = 11;
      this.barSubItem_Run.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                                                                                                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Run_RunMultiSequences),
                                                                                                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Run_StopMultiSequences),
                                                                                                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Run_Batched_Sequences),
                                                                                                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ReplayDemo_MultiSequences)});
      this.barSubItem_Run.Name = "barSubItem_Run";
      // 
      // barButtonItem_Run_RunMultiSequences
      // 
      this.barButtonItem_Run_RunMultiSequences.Caption = "Run multi-Sequences";
      this.barButtonItem_Run_RunMultiSequences.Id = 14;
      this.barButtonItem_Run_RunMultiSequences.Name = "barButtonItem_Run_RunMultiSequences";
      this.barButtonItem_Run_RunMultiSequences.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Run_RunMultiSequences_ItemClick);
      // 
      // barButtonItem_Run_StopMultiSequences
      // 
      this.barButtonItem_Run_StopMultiSequences.Caption = "Stop multi-Sequences";
      this.barButtonItem_Run_StopMultiSequences.Id = 15;
      this.barButtonItem_Run_StopMultiSequences.Name = "barButtonItem_Run_StopMultiSequences";
      this.barButtonItem_Run_StopMultiSequences.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Run_StopMultiSequences_ItemClick);
      // 
      // barButtonItem_Run_Batched_Sequences
      // 
      this.barButtonItem_Run_Batched_Sequences.Caption = "Run batched-Sequences";
      this.barButtonItem_Run_Batched_Sequences.Id = 74;
      this.barButtonItem_Run_Batched_Sequences.Name = "barButtonItem_Run_Batched_Sequences";
      this.barButtonItem_Run_Batched_Sequences.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
      this.barButtonItem_Run_Batched_Sequences.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Run_Batched_Sequences_ItemClick);
      // 
      // barButtonItem_ReplayDemo_MultiSequences
      // 
      this.barButtonItem_ReplayDemo_MultiSequences.Caption = "Replay Demo Multi-Sequences";
      this.barButtonItem_ReplayDemo_MultiSequences.Id = 108;
      this.barButtonItem_ReplayDemo_MultiSequences.Name = "barButtonItem_ReplayDemo_MultiSequences";
      this.barButtonItem_ReplayDemo_MultiSequences.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ReplayDemo_MultiSequences_ItemClick);
      // 
      // barSubItem_System
      // 
      this.barSubItem_System.Caption = "System";
      this.barSubItem_System.Id = 20;
      this.barSubItem_System.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                                                                                                   new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_UserAccount),
                                                                                                   new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_InstrumentDatings),
                                                                                                   new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_ChromManager_ReleaseKey_Management),
                                                                                                   new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ConfigureLocalInstrumentDevices),
                                                                                                   new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_SystemModificationRecords),
                                                                                                   new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_Languages),
                                                                                                   new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_DefaultOptions),
                                                                                                   new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_BackupOptions),
                                                                                                   new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem_DisplayedOptions)});
      this.barSubItem_System.Name = "barSubItem_System";
      // 
      // barButtonItem_UserAccount
      // 
      this.barButtonItem_UserAccount.Caption = "User Account";
      this.barButtonItem_UserAccount.Id = 71;
      this.barButtonItem_UserAccount.Name = "barButtonItem_UserAccount";
      this.barButtonItem_UserAccount.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_UserAccount_ItemClick);
      // 
      // barButtonItem_InstrumentDatings
      // 
      this.barButtonItem_InstrumentDatings.Caption = "Instrument Datings";
      this.barButtonItem_InstrumentDatings.Id = 72;
      this.barButtonItem_InstrumentDatings.Name = "barButtonItem_InstrumentDatings";
      this.barButtonItem_InstrumentDatings.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
      this.barButtonItem_InstrumentDatings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_InstrumentDatings_ItemClick);
      // 
      // barSubItem_ChromManager_ReleaseKey_Management
      // 
      this.barSubItem_ChromManager_ReleaseKey_Management.Caption = "ChromManager_ReleaseKey Management";
      this.barSubItem_ChromManager_ReleaseKey_Management.Id = 47;
      this.barSubItem_ChromManager_ReleaseKey_Management.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                                                                                                                               new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Add_ChromManager_ReleaseKey_File),
                                                                                                                               new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Remove_ChromManager_ReleaseKey_File)});
      this.barSubItem_ChromManager_ReleaseKey_Management.Name = "barSubItem_ChromManager_ReleaseKey_Management";
      this.barSubItem_ChromManager_ReleaseKey_Management.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
      // 
      // barButtonItem_Add_ChromManager_ReleaseKey_File
      // 
      this.barButtonItem_Add_ChromManager_ReleaseKey_File.Caption = "Add ChromManager_ReleaseKey File";
      this.barButtonItem_Add_ChromManager_ReleaseKey_File.Id = 48;
      this.barButtonItem_Add_ChromManager_ReleaseKey_File.Name = "barButtonItem_Add_ChromManager_ReleaseKey_File";
      this.barButtonItem_Add_ChromManager_ReleaseKey_File.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Add_ChromManager_ReleaseKey_File_ItemClick);
      // 
      // barButtonItem_Remove_ChromManager_ReleaseKey_File
      // 
      this.barButtonItem_Remove_ChromManager_ReleaseKey_File.Caption = "Remove ChromManager_ReleaseKey File";
      this.barButtonItem_Remove_ChromManager_ReleaseKey_File.Id = 49;
      this.barButtonItem_Remove_ChromManager_ReleaseKey_File.Name = "barButtonItem_Remove_ChromManager_ReleaseKey_File";
      this.barButtonItem_Remove_ChromManager_ReleaseKey_File.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Remove_ChromManager_ReleaseKey_File_ItemClick);
      // 
      // barButtonItem_ConfigureLocalInstrumentDevices
      // 
      this.barButtonItem_ConfigureLocalInstrumentDevices.Caption = "Configure Local Instrument Devices";
      this.barButtonItem_ConfigureLocalInstrumentDevices.Id = 21;
      this.barButtonItem_ConfigureLocalInstrumentDevices.Name = "barButtonItem_ConfigureLocalInstrumentDevices";
      this.barButtonItem_ConfigureLocalInstrumentDevices.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ConfigureLocalInstrumentDevices_ItemClick);
      // 
      // barButtonItem_SystemModificationRecords
      // 
      this.barButtonItem_SystemModificationRecords.Caption = "System Events Records";
      this.barButtonItem_SystemModificationRecords.Id = 73;
      this.barButtonItem_SystemModificationRecords.Name = "barButtonItem_SystemModificationRecords";
      this.barButtonItem_SystemModificationRecords.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_SystemModificationRecords_ItemClick);
      // 
      // barSubItem_Languages
      // 
      this.barSubItem_Languages.Caption = "Languages";
      this.barSubItem_Languages.Id = 36;
      this.barSubItem_Languages.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                                                                                                      new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_English),
                                                                                                      new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_TraditionalChinese),
                                                                                                      new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_SimplifiedChinese)});
      this.barSubItem_Languages.Name = "barSubItem_Languages";
      this.barSubItem_Languages.OwnFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.barSubItem_Languages.UseOwnFont = true;
      this.barSubItem_Languages.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
      // 
      // barButtonItem_English
      // 
      this.barButtonItem_English.Caption = "English";
      this.barButtonItem_English.Id = 37;
      this.barButtonItem_English.Name = "barButtonItem_English";
      this.barButtonItem_English.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_English_ItemClick);
      // 
      // barButtonItem_TraditionalChinese
      // 
      this.barButtonItem_TraditionalChinese.Caption = "Traditional Chinese";
      this.barButtonItem_TraditionalChinese.Id = 38;
      this.barButtonItem_TraditionalChinese.Name = "barButtonItem_TraditionalChinese";
      this.barButtonItem_TraditionalChinese.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_TraditionalChinese_ItemClick);
      // 
      // barButtonItem_SimplifiedChinese
      // 
      this.barButtonItem_SimplifiedChinese.Caption = "Simplified Chinese";
      this.barButtonItem_SimplifiedChinese.Id = 39;
      this.barButtonItem_SimplifiedChinese.Name = "barButtonItem_SimplifiedChinese";
      this.barButtonItem_SimplifiedChinese.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_SimplifiedChinese_ItemClick);
      // 
      // barSubItem_DefaultOptions
      // 
      this.barSubItem_DefaultOptions.Caption = "Default Options";
      this.barSubItem_DefaultOptions.Id = 58;
      this.barSubItem_DefaultOptions.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                                                                                                           new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_DefaultFont),
                                                                                                           new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_DefaultSequenceColor),
                                                                                                           new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ClearSystemDefaultPage),
                                                                                                           new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ClearSystemDefaultSequence),
                                                                                                           new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_DefaultSequenceToRunWhileApplicationExecuted)});
      this.barSubItem_DefaultOptions.Name = "barSubItem_DefaultOptions";
      // 
      // barButtonItem_DefaultFont
      // 
      this.barButtonItem_DefaultFont.Caption = "Default Font";
      this.barButtonItem_DefaultFont.Id = 59;
      this.barButtonItem_DefaultFont.Name = "barButtonItem_DefaultFont";
      this.barButtonItem_DefaultFont.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_DefaultFont_ItemClick);
      // 
      // barButtonItem_DefaultSequenceColor
      // 
      this.barButtonItem_DefaultSequenceColor.Caption = "Default Sequence Color";
      this.barButtonItem_DefaultSequenceColor.Id = 60;
      this.barButtonItem_DefaultSequenceColor.Name = "barButtonItem_DefaultSequenceColor";
      this.barButtonItem_DefaultSequenceColor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_DefaultSequenceColor_ItemClick);
      // 
      // barButtonItem_ClearSystemDefaultPage
      // 
      this.barButtonItem_ClearSystemDefaultPage.Caption = "Clear System Default Page";
      this.barButtonItem_ClearSystemDefaultPage.Id = 61;
      this.barButtonItem_ClearSystemDefaultPage.Name = "barButtonItem_ClearSystemDefaultPage";
      this.barButtonItem_ClearSystemDefaultPage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ClearSystemDefaultPage_ItemClick);
      // 
      // barButtonItem_ClearSystemDefaultSequence
      // 
      this.barButtonItem_ClearSystemDefaultSequence.Caption = "Clear System Default Sequence";
      this.barButtonItem_ClearSystemDefaultSequence.Id = 62;
      this.barButtonItem_ClearSystemDefaultSequence.Name = "barButtonItem_ClearSystemDefaultSequence";
      this.barButtonItem_ClearSystemDefaultSequence.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ClearSystemDefaultSequence_ItemClick);
      // 
      // barButtonItem_DefaultSequenceToRunWhileApplicationExecuted
      // 
      this.barButtonItem_DefaultSequenceToRunWhileApplicationExecuted.Caption = "Sequence to Auto-Run";
      this.barButtonItem_DefaultSequenceToRunWhileApplicationExecuted.Id = 80;
      this.barButtonItem_DefaultSequenceToRunWhileApplicationExecuted.Name = "barButtonItem_DefaultSequenceToRunWhileApplicationExecuted";
      this.barButtonItem_DefaultSequenceToRunWhileApplicationExecuted.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_DefaultSequenceToRunWhileApplicationExecuted_ItemClick);
      // 
      // barSubItem_BackupOptions
      // 
      this.barSubItem_BackupOptions.Caption = "Backup Options";
      this.barSubItem_BackupOptions.Id = 57;
      this.barSubItem_BackupOptions.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                                                                                                          new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItem_ExternalDuplicatedBackup),
                                                                                                          new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItem_AutoRawDataExport),
                                                                                                          new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_RemoteDataServerSettings)});
      this.barSubItem_BackupOptions.Name = "barSubItem_BackupOptions";
      // 
      // barCheckItem_ExternalDuplicatedBackup
      // 
      this.barCheckItem_ExternalDuplicatedBackup.Caption = "External Duplicated Backup";
      this.barCheckItem_ExternalDuplicatedBackup.Id = 64;
      this.barCheckItem_ExternalDuplicatedBackup.Name = "barCheckItem_ExternalDuplicatedBackup";
      this.barCheckItem_ExternalDuplicatedBackup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItem_ExternalDuplicatedBackup_ItemClick);
      // 
      // barCheckItem_AutoRawDataExport
      // 
      this.barCheckItem_AutoRawDataExport.Caption = "Auto RawData Export";
      this.barCheckItem_AutoRawDataExport.Id = 70;
      this.barCheckItem_AutoRawDataExport.Name = "barCheckItem_AutoRawDataExport";
      this.barCheckItem_AutoRawDataExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItem_AutoRawDataExport_ItemClick);
      // 
      // barButtonItem_RemoteDataServerSettings
      // 
      this.barButtonItem_RemoteDataServerSettings.Caption = "Remote Data Server Settings";
      this.barButtonItem_RemoteDataServerSettings.Id = 78;
      this.barButtonItem_RemoteDataServerSettings.Name = "barButtonItem_RemoteDataServerSettings";
      this.barButtonItem_RemoteDataServerSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_RemoteDataServerSettings_ItemClick);
      // 
      // barSubItem_DisplayedOptions
      // 
      this.barSubItem_DisplayedOptions.Caption = "Displayed Options";
      this.barSubItem_DisplayedOptions.Id = 67;
      this.barSubItem_DisplayedOptions.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                                                                                                             new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItem_SampleMapDisplayed)});
      this.barSubItem_DisplayedOptions.Name = "barSubItem_DisplayedOptions";
      // 
      // barCheckItem_SampleMapDisplayed
      // 
      this.barCheckItem_SampleMapDisplayed.Caption = "Sample Map Displayed";
      this.barCheckItem_SampleMapDisplayed.Id = 69;
      this.barCheckItem_SampleMapDisplayed.Name = "barCheckItem_SampleMapDisplayed";
      this.barCheckItem_SampleMapDisplayed.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItem_SampleMapDisplayed_ItemClick);
      // 
      // barSubItem_Languages_Languages
      // 
      this.barSubItem_Languages_Languages.Caption = "LANGUAGE";
      this.barSubItem_Languages_Languages.Id = 82;
      this.barSubItem_Languages_Languages.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                                                                                                                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Languages_English),
                                                                                                                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Languages_TraditionalChinese),
                                                                                                                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Languages_SimplifiedChinese),
                                                                                                                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Languages_Japanese),
                                                                                                                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Languages_Hindi),
                                                                                                                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Languages_German),
                                                                                                                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Languages_French),
                                                                                                                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Languages_Korean),
                                                                                                                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Languages_Thai),
                                                                                                                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Languages_Vietnamese),
                                                                                                                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Languages_Latin),
                                                                                                                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Languages_Greek),
                                                                                                                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Languages_Italian),
                                                                                                                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Languages_Spanish),
                                                                                                                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Languages_Portuguese),
                                                                                                                new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Languages_Russian)});
      this.barSubItem_Languages_Languages.Name = "barSubItem_Languages_Languages";
      // 
      // barButtonItem_Languages_English
      // 
      this.barButtonItem_Languages_English.Caption = "ENGLISH";
      this.barButtonItem_Languages_English.Id = 83;
      this.barButtonItem_Languages_English.Name = "barButtonItem_Languages_English";
      this.barButtonItem_Languages_English.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_English_ItemClick);
      // 
      // barButtonItem_Languages_TraditionalChinese
      // 
      this.barButtonItem_Languages_TraditionalChinese.Caption = "TRADITIONAL CHINESE";
      this.barButtonItem_Languages_TraditionalChinese.Id = 84;
      this.barButtonItem_Languages_TraditionalChinese.Name = "barButtonItem_Languages_TraditionalChinese";
      this.barButtonItem_Languages_TraditionalChinese.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_TraditionalChinese_ItemClick);
      // 
      // barButtonItem_Languages_SimplifiedChinese
      // 
      this.barButtonItem_Languages_SimplifiedChinese.Caption = "SIMPLIFIED CHINESE";
      this.barButtonItem_Languages_SimplifiedChinese.Id = 85;
      this.barButtonItem_Languages_SimplifiedChinese.Name = "barButtonItem_Languages_SimplifiedChinese";
      this.barButtonItem_Languages_SimplifiedChinese.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_SimplifiedChinese_ItemClick);
      // 
      // barButtonItem_Languages_Japanese
      // 
      this.barButtonItem_Languages_Japanese.Caption = "JAPANESE";
      this.barButtonItem_Languages_Japanese.Id = 89;
      this.barButtonItem_Languages_Japanese.Name = "barButtonItem_Languages_Japanese";
      this.barButtonItem_Languages_Japanese.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Languages_Japanese_ItemClick);
      // 
      // barButtonItem_Languages_Hindi
      // 
      this.barButtonItem_Languages_Hindi.Caption = "HINDI";
      this.barButtonItem_Languages_Hindi.Id = 90;
      this.barButtonItem_Languages_Hindi.Name = "barButtonItem_Languages_Hindi";
      this.barButtonItem_Languages_Hindi.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Languages_Hindi_ItemClick);
      // 
      // barButtonItem_Languages_German
      // 
      this.barButtonItem_Languages_German.Caption = "GERMAN";
      this.barButtonItem_Languages_German.Id = 91;
      this.barButtonItem_Languages_German.Name = "barButtonItem_Languages_German";
      this.barButtonItem_Languages_German.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Languages_German_ItemClick);
      // 
      // barButtonItem_Languages_French
      // 
      this.barButtonItem_Languages_French.Caption = "FRENCH";
      this.barButtonItem_Languages_French.Id = 97;
      this.barButtonItem_Languages_French.Name = "barButtonItem_Languages_French";
      this.barButtonItem_Languages_French.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Languages_French_ItemClick);
      // 
      // barButtonItem_Languages_Korean
      // 
      this.barButtonItem_Languages_Korean.Caption = "KOREAN";
      this.barButtonItem_Languages_Korean.Id = 92;
      this.barButtonItem_Languages_Korean.Name = "barButtonItem_Languages_Korean";
      this.barButtonItem_Languages_Korean.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Languages_Korean_ItemClick);
      // 
      // barButtonItem_Languages_Thai
      // 
      this.barButtonItem_Languages_Thai.Caption = "THAI";
      this.barButtonItem_Languages_Thai.Id = 93;
      this.barButtonItem_Languages_Thai.Name = "barButtonItem_Languages_Thai";
      this.barButtonItem_Languages_Thai.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Languages_Thai_ItemClick);
      // 
      // barButtonItem_Languages_Vietnamese
      // 
      this.barButtonItem_Languages_Vietnamese.Caption = "VIETNAMESE";
      this.barButtonItem_Languages_Vietnamese.Id = 101;
      this.barButtonItem_Languages_Vietnamese.Name = "barButtonItem_Languages_Vietnamese";
      this.barButtonItem_Languages_Vietnamese.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Languages_Vietnamese_ItemClick);
      // 
      // barButtonItem_Languages_Latin
      // 
      this.barButtonItem_Languages_Latin.Caption = "LATIN";
      this.barButtonItem_Languages_Latin.Id = 94;
      this.barButtonItem_Languages_Latin.Name = "barButtonItem_Languages_Latin";
      this.barButtonItem_Languages_Latin.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Languages_Latin_ItemClick);
      // 
      // barButtonItem_Languages_Greek
      // 
      this.barButtonItem_Languages_Greek.Caption = "GREEK";
      this.barButtonItem_Languages_Greek.Id = 95;
      this.barButtonItem_Languages_Greek.Name = "barButtonItem_Languages_Greek";
      this.barButtonItem_Languages_Greek.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Languages_Greek_ItemClick);
      // 
      // barButtonItem_Languages_Italian
      // 
      this.barButtonItem_Languages_Italian.Caption = "ITALIN";
      this.barButtonItem_Languages_Italian.Id = 96;
      this.barButtonItem_Languages_Italian.Name = "barButtonItem_Languages_Italian";
      this.barButtonItem_Languages_Italian.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Languages_Italian_ItemClick);
      // 
      // barButtonItem_Languages_Spanish
      // 
      this.barButtonItem_Languages_Spanish.Caption = "SPANISH";
      this.barButtonItem_Languages_Spanish.Id = 98;
      this.barButtonItem_Languages_Spanish.Name = "barButtonItem_Languages_Spanish";
      this.barButtonItem_Languages_Spanish.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Languages_Spanish_ItemClick);
      // 
      // barButtonItem_Languages_Portuguese
      // 
      this.barButtonItem_Languages_Portuguese.Caption = "PORTUGUESE";
      this.barButtonItem_Languages_Portuguese.Id = 99;
      this.barButtonItem_Languages_Portuguese.Name = "barButtonItem_Languages_Portuguese";
      this.barButtonItem_Languages_Portuguese.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Languages_Portuguese_ItemClick);
      // 
      // barButtonItem_Languages_Russian
      // 
      this.barButtonItem_Languages_Russian.Caption = "RUSSIAN";
      this.barButtonItem_Languages_Russian.Id = 100;
      this.barButtonItem_Languages_Russian.Name = "barButtonItem_Languages_Russian";
      this.barButtonItem_Languages_Russian.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Languages_Russian_ItemClick);
      // 
      // barSubItem_Help
      // 
      this.barSubItem_Help.Caption = "Help";
      this.barSubItem_Help.Id = 34;
      this.barSubItem_Help.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                                                                                                 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Manuals),
                                                                                                 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_AboutOBVENORChromManager),
                                                                                                 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_AboutOBVENOR),
                                                                                                 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_OurPartner),
                                                                                                 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3)});
      this.barSubItem_Help.Name = "barSubItem_Help";
      // 
      // barButtonItem_Manuals
      // 
      this.barButtonItem_Manuals.Caption = "Install && User Manuals";
      this.barButtonItem_Manuals.Id = 54;
      this.barButtonItem_Manuals.Name = "barButtonItem_Manuals";
      this.barButtonItem_Manuals.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Manuals_ItemClick);
      // 
      // barButtonItem_AboutOBVENORChromManager
      // 
      this.barButtonItem_AboutOBVENORChromManager.AllowAllUp = true;
      this.barButtonItem_AboutOBVENORChromManager.Caption = "About ChromManager";
      this.barButtonItem_AboutOBVENORChromManager.Id = 35;
      this.barButtonItem_AboutOBVENORChromManager.Name = "barButtonItem_AboutOBVENORChromManager";
      this.barButtonItem_AboutOBVENORChromManager.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_AboutOBVENORChromManager_ItemClick);
      // 
      // barButtonItem_AboutOBVENOR
      // 
      this.barButtonItem_AboutOBVENOR.Caption = "About OBVENOR";
      this.barButtonItem_AboutOBVENOR.Id = 86;
      this.barButtonItem_AboutOBVENOR.Name = "barButtonItem_AboutOBVENOR";
      this.barButtonItem_AboutOBVENOR.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_AboutOBVENOR_ItemClick);
      // 
      // barButtonItem_OurPartner
      // 
      this.barButtonItem_OurPartner.Caption = "About Our Partners";
      this.barButtonItem_OurPartner.Id = 87;
      this.barButtonItem_OurPartner.Name = "barButtonItem_OurPartner";
      this.barButtonItem_OurPartner.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
      this.barButtonItem_OurPartner.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_OurPartner_ItemClick);
      // 
      // barButtonItem3
      // 
      this.barButtonItem3.Caption = "barButtonItem3";
      this.barButtonItem3.Id = 88;
      this.barButtonItem3.Name = "barButtonItem3";
      this.barButtonItem3.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
      // 
      // barSubItem_Test
      // 
      this.barSubItem_Test.Caption = "Test";
      this.barSubItem_Test.Id = 1;
      this.barSubItem_Test.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                                                                                                 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Test1),
                                                                                                 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Test2),
                                                                                                 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Test3),
                                                                                                 new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_BeepEnabled)});
      this.barSubItem_Test.Name = "barSubItem_Test";
      this.barSubItem_Test.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
      // 
      // barButtonItem_Test1
      // 
      this.barButtonItem_Test1.Caption = "Test1";
      this.barButtonItem_Test1.Id = 3;
      this.barButtonItem_Test1.Name = "barButtonItem_Test1";
      this.barButtonItem_Test1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Test1_ItemClick);
      // 
      // barButtonItem_Test2
      // 
      this.barButtonItem_Test2.Caption = "Test2";
      this.barButtonItem_Test2.Id = 4;
      this.barButtonItem_Test2.Name = "barButtonItem_Test2";
      this.barButtonItem_Test2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Test2_ItemClick);
      // 
      // barButtonItem_Test3
      // 
      this.barButtonItem_Test3.Caption = "Test3";
      this.barButtonItem_Test3.Id = 5;
      this.barButtonItem_Test3.Name = "barButtonItem_Test3";
      this.barButtonItem_Test3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Test3_ItemClick);
      // 
      // barButtonItem_BeepEnabled
      // 
      this.barButtonItem_BeepEnabled.Caption = "BeepEnabled";
      this.barButtonItem_BeepEnabled.Id = 32;
      this.barButtonItem_BeepEnabled.Name = "barButtonItem_BeepEnabled";
      this.barButtonItem_BeepEnabled.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_BeepEnabled_ItemClick);
      // 
      // bar2
      // 
      this.bar2.BarName = "Custom 2";
      this.bar2.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
      this.bar2.DockCol = 0;
      this.bar2.DockRow = 0;
      this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
      this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                                                                                      new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem_ready)});
      this.bar2.OptionsBar.AllowQuickCustomization = false;
      this.bar2.OptionsBar.DrawDragBorder = false;
      this.bar2.OptionsBar.UseWholeRow = true;
      this.bar2.Text = "Custom 2";
      // 
      // barStaticItem_ready
      // 
      this.barStaticItem_ready.Caption = "ready";
      this.barStaticItem_ready.Id = 16;
      this.barStaticItem_ready.Name = "barStaticItem_ready";
      this.barStaticItem_ready.TextAlignment = System.Drawing.StringAlignment.Near;
      // 
      // barButtonItem_Test0
      // 
      this.barButtonItem_Test0.Caption = "Test0";
      this.barButtonItem_Test0.Id = 2;
      this.barButtonItem_Test0.Name = "barButtonItem_Test0";
      this.barButtonItem_Test0.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Test0_ItemClick);
      // 
      // barButtonItem_Japanese
      // 
      this.barButtonItem_Japanese.Caption = "Japanese";
      this.barButtonItem_Japanese.Id = 26;
      this.barButtonItem_Japanese.Name = "barButtonItem_Japanese";
      // 
      // barButtonItem_Korean
      // 
      this.barButtonItem_Korean.Caption = "Korean";
      this.barButtonItem_Korean.Id = 27;
      this.barButtonItem_Korean.Name = "barButtonItem_Korean";
      // 
      // barButtonItem_French
      // 
      this.barButtonItem_French.Caption = "French";
      this.barButtonItem_French.Id = 28;
      this.barButtonItem_French.Name = "barButtonItem_French";
      // 
      // barButtonItem_Germany
      // 
      this.barButtonItem_Germany.Caption = "Germany";
      this.barButtonItem_Germany.Id = 29;
      this.barButtonItem_Germany.Name = "barButtonItem_Germany";
      // 
      // barButtonItem1
      // 
      this.barButtonItem1.Caption = "Test0";
      this.barButtonItem1.Id = 42;
      this.barButtonItem1.Name = "barButtonItem1";
      this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Test0_ItemClick);
      // 
      // barButtonItem_toPrint_SequncePrintModule
      // 
      this.barButtonItem_toPrint_SequncePrintModule.Caption = "to Print All Sequnce Print Module(s)";
      this.barButtonItem_toPrint_SequncePrintModule.Id = 44;
      this.barButtonItem_toPrint_SequncePrintModule.Name = "barButtonItem_toPrint_SequncePrintModule";
      // 
      // barButtonItem_toPrint_All_SamplePrintModule
      // 
      this.barButtonItem_toPrint_All_SamplePrintModule.Caption = "to Print All Sample Print Module(s)";
      this.barButtonItem_toPrint_All_SamplePrintModule.Id = 45;
      this.barButtonItem_toPrint_All_SamplePrintModule.Name = "barButtonItem_toPrint_All_SamplePrintModule";
      // 
      // barButtonItem_SampleMapDisplayed
      // 
      this.barButtonItem_SampleMapDisplayed.Caption = "Sample Map Displayed";
      this.barButtonItem_SampleMapDisplayed.Id = 68;
      this.barButtonItem_SampleMapDisplayed.Name = "barButtonItem_SampleMapDisplayed";
      // 
      // barButtonItem2
      // 
      this.barButtonItem2.Caption = "barButtonItem2";
      this.barButtonItem2.Id = 75;
      this.barButtonItem2.Name = "barButtonItem2";
      // 
      // barButtonItem_View
      // 
      this.barButtonItem_View.Caption = "View";
      this.barButtonItem_View.Id = 103;
      this.barButtonItem_View.Name = "barButtonItem_View";
      // 
      // repositoryItemTextEdit1
      // 
      this.repositoryItemTextEdit1.AutoHeight = false;
      this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
      // 
      // repositoryItemComboBox1
      // 
      this.repositoryItemComboBox1.AutoHeight = false;
      this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
      // 
      // repositoryItemImageComboBox1
      // 
      this.repositoryItemImageComboBox1.AutoHeight = false;
      this.repositoryItemImageComboBox1.Name = "repositoryItemImageComboBox1";
      // 
      // MainForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(8, 18);
      this.BackColor = System.Drawing.SystemColors.Control;
      this.ClientSize = new System.Drawing.Size(792, 358);
      this.Controls.Add(this.barDockControlLeft);
      this.Controls.Add(this.barDockControlRight);
      this.Controls.Add(this.barDockControlBottom);
      this.Controls.Add(this.barDockControlTop);
      this.Font = new System.Drawing.Font("DFKai-SB", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(136)));
      this.ForeColor = System.Drawing.SystemColors.ControlText;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "MainForm";
      this.Text = "ChromManager";
      this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
      this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
      this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
      this.Load += new System.EventHandler(this.MainForm_Load);
      this.Closed += new System.EventHandler(this.MainForm_Closed);
      ((System.ComponentModel.ISupportInitialize)(this.dm)).EndInit();
      this.dockPanel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).EndInit();
      this.ResumeLayout(false);

    }
	}
}
