////////////////////////////////////////////////////////////////////////////
// MainForm.StartAndHelpers.cs: the designer fields, the start of the main window and its state, the helpers
// that the rest of the program calls on MainForm.
//

namespace ChromManager
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.IO;
	using System.Media;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Security.Principal;
	using System.ServiceProcess;
	using System.Threading;
	using System.Windows.Forms;
	using Microsoft.Win32;

	public partial class MainForm : System.Windows.Forms.Form
	{
		#region Designer fields
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraBars.Docking.DockManager dm;
		private DevExpress.XtraBars.Docking.DockPanel dockPanel1;
		private DevExpress.XtraBars.Docking.ControlContainer dockPanel1_Container;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarSubItem barSubItem_Sequence;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Sequence_New;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Sequence_Open;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ApplyFrom;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_OpenDemoExampleSequence;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_QC_List_Over_Sequences;
		private DevExpress.XtraBars.BarSubItem barSubItem_Run;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Run_RunMultiSequences;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Run_StopMultiSequences;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Run_Batched_Sequences;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ReplayDemo_MultiSequences;
		private DevExpress.XtraBars.BarSubItem barSubItem_System;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_UserAccount;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_InstrumentDatings;
		private DevExpress.XtraBars.BarSubItem barSubItem_ChromManager_ReleaseKey_Management;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Add_ChromManager_ReleaseKey_File;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Remove_ChromManager_ReleaseKey_File;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ConfigureLocalInstrumentDevices;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_SystemModificationRecords;
		private DevExpress.XtraBars.BarSubItem barSubItem_Languages;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_English;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_TraditionalChinese;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_SimplifiedChinese;
		private DevExpress.XtraBars.BarSubItem barSubItem_DefaultOptions;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_DefaultFont;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_DefaultSequenceColor;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ClearSystemDefaultPage;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ClearSystemDefaultSequence;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_DefaultSequenceToRunWhileApplicationExecuted;
		private DevExpress.XtraBars.BarSubItem barSubItem_BackupOptions;
		private DevExpress.XtraBars.BarCheckItem barCheckItem_ExternalDuplicatedBackup;
		private DevExpress.XtraBars.BarCheckItem barCheckItem_AutoRawDataExport;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_RemoteDataServerSettings;
		private DevExpress.XtraBars.BarSubItem barSubItem_DisplayedOptions;
		private DevExpress.XtraBars.BarCheckItem barCheckItem_SampleMapDisplayed;
		private DevExpress.XtraBars.BarSubItem barSubItem_Languages_Languages;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Languages_English;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Languages_TraditionalChinese;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Languages_SimplifiedChinese;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Languages_Japanese;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Languages_Hindi;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Languages_German;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Languages_French;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Languages_Korean;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Languages_Thai;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Languages_Vietnamese;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Languages_Latin;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Languages_Greek;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Languages_Italian;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Languages_Spanish;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Languages_Portuguese;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Languages_Russian;
		private DevExpress.XtraBars.BarSubItem barSubItem_Help;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Manuals;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_AboutOBVENORChromManager;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_AboutOBVENOR;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_OurPartner;
		private DevExpress.XtraBars.BarButtonItem barButtonItem3;
		private DevExpress.XtraBars.BarSubItem barSubItem_Test;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Test1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Test2;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Test3;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_BeepEnabled;
		private DevExpress.XtraBars.Bar bar2;
		private DevExpress.XtraBars.BarStaticItem barStaticItem_ready;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Test0;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Japanese;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Korean;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_French;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Germany;
		private DevExpress.XtraBars.BarButtonItem barButtonItem1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_toPrint_SequncePrintModule;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_toPrint_All_SamplePrintModule;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_SampleMapDisplayed;
		private DevExpress.XtraBars.BarButtonItem barButtonItem2;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_View;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
		private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox1;
		#endregion

		#region State
		/// <summary>
		/// The folder of the exe, where the installer puts SystemSettings, Examples, Manuals,
		/// Images and Icons.
		/// </summary>
		public string systemDirectory = "";
		public PhraseList phraseList = null;
		public SecurityDB securityDB = null;
		/// <summary>
		/// The account of the Windows user running the program, or null when that user has no
		/// account.
		/// </summary>
		public UserAccount userAccount = null;
		public AccessesOpened accessesOpened = null;
		public bool ask_UserAccountPassWord_FromMinimizedState = false;
		public ModiLogList modiLogList = null;
		public RemoteDataServerSettings rdss = null;
		public ReleaseManager releaseManager = null;
		public InstrumentServer localInstrumentServer = null;
		public bool isCreator_localInstrumentServer = false;
		public OpenedFormList openedFormList = null;

		public GenericCommandFromOtherThread_Delegate genericCommandFromOtherThread_Delegate = null;
		public UpdateFromOtherThreads_Delegate updateFromOtherThreads_Delegate = null;
		public Refresh_OpenedFormList_UserControl_Delegate refresh_OpenedFormList_UserControl_Delegate = null;
		public DisposeWindow_Delegate disposeWindow_Delegate = null;
		public ShowWindow_Delegate showWindow_Delegate = null;
		public ToCreateToRunNextSameSequence_Delegate toCreateToRunNextSameSequence_Delegate = null;
		public PowerModeChangedEventHandler powerModeChangedEventHandler = null;

		public Mutex toUse_MainForm_Closing = new Mutex(false);
		public Mutex toUse_RandomIDObject = new Mutex(false);
		private Random randomIDObject = new Random();

		public ManualResetEvent beUsing_PlayOneDemoContent = new ManualResetEvent(false);
		public DateTime runDateTime_PlayOneDemoContent = DateTime.Now;

		public int version = 693;
		public static bool beepEnabled = true;
		public Font usedFont = null;
		public PrintDialog printDialog = null;
		public PrintedPage default_PrintedPage_Sample = null;
		public PrintedPage default_PrintedPage_Sequence = null;
		public bool memberModified = false;
		public bool saveToNewFolder = false;
		public string newFolderToSaveTo = "";
		public int createdDockPanelCount = 0;
		public bool finishedLoading = false;
		public int barHeight = 0;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel_InstrumentServer = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel_OpenedFormList = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel_OpenedFormList_Plate = null;
		public DevExpress.XtraBars.Docking.DockPanel dockPanel_Tab = null;
		private string cultureInfo_EnglishName_Latest = "English";
		#endregion

		/// <summary>
		/// Builds the window and the state that lives in memory only; the files beside the exe are
		/// read on Load, so systemDirectory may still be changed in between.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();

			systemDirectory = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
			phraseList = new PhraseList(this, cultureInfo_EnglishName_Latest);
			openedFormList = new OpenedFormList(this, this);
			modiLogList = new ModiLogList(this);
			securityDB = new SecurityDB(this);
			accessesOpened = new AccessesOpened(this);
			releaseManager = new ReleaseManager(this);

			genericCommandFromOtherThread_Delegate = new GenericCommandFromOtherThread_Delegate(GenericCommandFromOtherThread);
			updateFromOtherThreads_Delegate = new UpdateFromOtherThreads_Delegate(UpdateFromOtherThreads);
			refresh_OpenedFormList_UserControl_Delegate = new Refresh_OpenedFormList_UserControl_Delegate(Refresh_OpenedFormList_UserControl);
			disposeWindow_Delegate = new DisposeWindow_Delegate(DisposeWindow);
			showWindow_Delegate = new ShowWindow_Delegate(ShowWindow);
			toCreateToRunNextSameSequence_Delegate = new ToCreateToRunNextSameSequence_Delegate(ToCreateToRunNextSameSequence);
			powerModeChangedEventHandler = new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
		}

		/// <summary>
		/// Reads the settings, accounts, log and language of the last session, starts (or joins)
		/// the local instrument server, then lays out the docked panels and translates the
		/// captions. A sequence chosen to auto-run is opened and run once the window is up.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			// Every settings file lives here; the font getter would wait for ever without it.
			Directory.CreateDirectory(UserDirectory_SystemSettings);

			string fileName = UserDirectory_SystemSettings + "\\CultureInfo_EnglishName_Latest.bin";
			if(File.Exists(fileName))
			{
				Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				cultureInfo_EnglishName_Latest = (string)new BinaryFormatter().Deserialize(stream);
				stream.Close();
			}
			LoadPhraseList(CultureInfo_EnglishName_Latest);

			fileName = UserDirectory_SystemSettings + "\\SecurityDB.bin";
			if(File.Exists(fileName))
			{
				Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				securityDB.DeSerialize(stream, new BinaryFormatter());
				stream.Close();
			}
			Update_accessesOpened();

			fileName = UserDirectory_SystemSettings + "\\SystemModiLogList.bin";
			if(File.Exists(fileName))
			{
				Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				modiLogList.DeSerialize(stream, new BinaryFormatter());
				stream.Close();
			}

			rdss = new RemoteDataServerSettings(this);
			fileName = UserDirectory_SystemSettings + "\\RemoteDataServerSettings.bin";
			if(File.Exists(fileName))
			{
				Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				rdss.DeSerialize(stream, new BinaryFormatter());
				stream.Close();
			}

			Load_Default_PrintedPage();

			// The first copy of the program serves the instruments of this computer; later copies
			// connect to it.
			isCreator_localInstrumentServer = Remotings.CheckToCreateLocalInstrumentServer();
			Exception ex = new Exception();
			Remotings.CheckToConnectToInstrumentServer("Local Instrument", ref localInstrumentServer, ref ex);
			if(isCreator_localInstrumentServer && localInstrumentServer != null)
			{
				// Its settings are kept beside this exe; the devices are loaded later by the
				// instrument monitor from the same folder.
				localInstrumentServer.DeviceListPath = systemDirectory;
			}
			Do_RetryToLoad_releaseManager(false);

			SystemEvents.PowerModeChanged += powerModeChangedEventHandler;

			try
			{
				ServiceController controller = new ServiceController();
				controller.ServiceName = "CEO_Generic_Service_1";
				controller.ExecuteCommand((int)(MainForm.enum_CustomCommand_CEO_Generic_Service_1.Increase_runningCEO_Count));
			}
			catch
			{
			}

			if(userAccount != null)
			{
				AddModiLog(UserAccount.enum_ModiLog_Type.UserAccount_LogIn.ToString(), userAccount.userID);
			}
			else
			{
				AddModiLog(UserAccount.enum_ModiLog_Type.UserAccount_LogIn.ToString(), Path.GetFileName(WindowsIdentity.GetCurrent().Name));
			}

			// The panels come first, so that UpdatePhrases also translates their captions.
			StartToLoad();
			UpdatePhrases();

			this.BeginInvoke(new MethodInvoker(Do_DefaultSequenceToRunWhileApplicationExecuted));
		}

		/// <summary>
		/// Opens the sequence chosen under Default Options > Sequence to Auto-Run and runs it the
		/// way Run > Run multi-Sequences does; its checks, the release check among them, may refuse.
		/// </summary>
		private void Do_DefaultSequenceToRunWhileApplicationExecuted()
		{
			if(localInstrumentServer == null)
				return;

			string path = localInstrumentServer.DefaultSequenceToRunWhileApplicationExecutedPath;
			if(path == "" || !Directory.Exists(path))
				return;

			barButtonItem_DefaultSequenceToRunWhileApplicationExecuted.Caption = phraseList["Sequence to Auto-Run"] + ": " + path;
			Sequence sequence = Do_Sequence_Open(path);
			if(sequence == null || !accessesOpened.instrumentConnections)
				return;

			sequence.isRunningFor_DefaultSequenceToRunWhileApplicationExecutedPath = true;
			if(sequence.CheckToPrepare_Run() && sequence.CheckToCall_CheckToLetUserToSetSampleRunnable_BeforRun(false))
			{
				sequence.Run();
				AddModiLog(Sequence.enum_ModiLog_Type.Run_RunMultiSequences.ToString(), sequence.Name);
			}
			else
			{
				sequence.isRunningFor_DefaultSequenceToRunWhileApplicationExecutedPath = false;
			}
		}

		#region Settings folder, language, accounts, log
		/// <summary>
		/// The settings folder beside the exe: the default pages, the system default sequence,
		/// accounts, log, languages and fonts are all kept here.
		/// </summary>
		public string UserDirectory_SystemSettings
		{
			get { return systemDirectory + "\\SystemSettings"; }
		}

		/// <summary>
		/// The language chosen last (a CultureInfo English name such as "Chinese (Taiwan)"); it is
		/// kept for the next start.
		/// </summary>
		public string CultureInfo_EnglishName_Latest
		{
			get { return cultureInfo_EnglishName_Latest; }
			set
			{
				if(CultureInfo_EnglishName_Latest != value)
				{
					cultureInfo_EnglishName_Latest = value;

					Stream stream = new FileStream(UserDirectory_SystemSettings + "\\CultureInfo_EnglishName_Latest.bin", FileMode.Create, FileAccess.Write, FileShare.Read);
					new BinaryFormatter().Serialize(stream, value);
					stream.Close();
				}
			}
		}

		/// <summary>
		/// Makes the phrase table of the language englishName the current one and returns the
		/// file it is kept in. A language without a file starts with an empty table, which shows
		/// every text in English.
		/// </summary>
		public string LoadPhraseList(string englishName)
		{
			string fileName = UserDirectory_SystemSettings + "\\PhraseList_" + englishName + ".bin";
			PhraseList phraseList_ = new PhraseList(this, englishName);

			if(File.Exists(fileName))
			{
				Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				phraseList_.DeSerialize(stream, new BinaryFormatter());
				stream.Close();
			}
			phraseList = phraseList_;

			return fileName;
		}

		/// <summary>
		/// Finds the account of the Windows user running the program and takes its rights. Without
		/// accounts everything is open; a user without an account among others gets no rights.
		/// </summary>
		public void Update_accessesOpened()
		{
			string userNameLogon = Path.GetFileName(WindowsIdentity.GetCurrent().Name);

			userAccount = null;
			for(int i = 0; i < securityDB.userAccountList.Count; i++)
			{
				if(securityDB.userAccountList[i].userID == userNameLogon)
				{
					userAccount = securityDB.userAccountList[i];
					break;
				}
			}

			if(userAccount != null)
			{
				accessesOpened = userAccount.accessesOpened;
			}
			else
			{
				accessesOpened = new AccessesOpened(this);
				if(securityDB.userAccountList.Count > 0)
					accessesOpened.CloseAllAccesses();
			}
		}

		public void SaveSecurityDB()
		{
			Stream stream = new FileStream(UserDirectory_SystemSettings + "\\SecurityDB.bin", FileMode.Create, FileAccess.Write, FileShare.Read);
			securityDB.Serialize(stream, new BinaryFormatter());
			stream.Close();
		}

		/// <summary>
		/// Asks the current user for the password; true when it is given (or the user chose to
		/// view and print data only), and always true without a user account.
		/// </summary>
		public bool Check_UserAccountPassWord()
		{
			if(userAccount == null)
				return true;

			UserAccountPassWord_Form userAccountPassWord_Form = new UserAccountPassWord_Form(userAccount);
			userAccountPassWord_Form.mainForm = this;

			return userAccountPassWord_Form.ShowDialog(this) == DialogResult.OK;
		}

		public void AddModiLog(string type, string descriptions)
		{
			modiLogList.Add(new ModiLog(modiLogList, type, descriptions));
		}

		public void SaveModiLogList()
		{
			Stream stream = new FileStream(UserDirectory_SystemSettings + "\\SystemModiLogList.bin", FileMode.Create, FileAccess.Write, FileShare.Read);
			modiLogList.Serialize(stream, new BinaryFormatter());
			stream.Close();
		}

		public void SaveRemoteDataServerSettings()
		{
			Stream stream = new FileStream(UserDirectory_SystemSettings + "\\RemoteDataServerSettings.bin", FileMode.Create, FileAccess.Write, FileShare.Read);
			rdss.Serialize(stream, new BinaryFormatter());
			stream.Close();
		}
		#endregion

		#region Release key
		/// <summary>
		/// Reads the release code from the smart card (again when toReadAgain, else only while it
		/// is not validated) and checks it against the key files in SystemSettings. A missing card
		/// or a card of another product is never valid. This process's instrument server is told
		/// the result, which every run asks for.
		/// </summary>
		public void Do_RetryToLoad_releaseManager(bool toReadAgain)
		{
			if(releaseManager.validated && !toReadAgain)
				return;

			string code = ReleaseManager_Form.CheckTo_ReadSamrtCard();
			if(code == "")
			{
				releaseManager.descriptions = phraseList["Error reading Samrt Card"] + ", " + phraseList["The system is limited to least functionalities"];
				releaseManager.validated = false;
			}
			else
			{
				releaseManager.LoadFromBuffer(code);
				if(releaseManager.ProductNameVersions.IndexOf("CMR6.0") < 0)
				{
					releaseManager.descriptions = phraseList["The Samrt Card is not initialized for use"] + ", " + phraseList["The system is limited to least functionalities"];
					releaseManager.validated = false;
				}
				else
				{
					releaseManager.CheckToValidateFrom_ChromManager_ReleaseKey_Files();
				}
			}

			if(isCreator_localInstrumentServer && localInstrumentServer != null)
			{
				localInstrumentServer.SetReleaseManagerStatus(releaseManager.validated);
			}
		}

		private void barButtonItem_Add_ChromManager_ReleaseKey_File_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Title = phraseList["Add supported Release Serial Number file"];
			openFileDialog.Filter = "ChromManager_ReleaseKey_File_*.bin|ChromManager_ReleaseKey_File_*.bin";
			if(openFileDialog.ShowDialog(this) != DialogResult.OK)
			{
				openFileDialog.Dispose();
				return;
			}
			string fileName = openFileDialog.FileName;
			openFileDialog.Dispose();

			if(!new ReleaseManager(this).LoadFromFile(fileName))
			{
				MessageBox.Show(this, phraseList["Invalid Release Serial Number file"]);
				return;
			}
			File.Copy(fileName, UserDirectory_SystemSettings + "\\" + Path.GetFileName(fileName), true);
			Do_RetryToLoad_releaseManager(true);
		}

		private void barButtonItem_Remove_ChromManager_ReleaseKey_File_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			ReleaseManagerList releaseManagerList = new ReleaseManagerList(this);
			releaseManagerList.LoadFromFiles();

			ReleaseManagerList_Form releaseManagerList_Form = new ReleaseManagerList_Form(releaseManagerList);
			releaseManagerList_Form.ShowDialog(this);
			Do_RetryToLoad_releaseManager(true);
		}
		#endregion

		#region Help
		/// <summary>
		/// Opens the document of the Manuals folder that the installer lays down; with several,
		/// the user picks one.
		/// </summary>
		private void barButtonItem_Manuals_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			string manualsFolder = systemDirectory + "\\Manuals";
			string [] files = Directory.Exists(manualsFolder) ? Directory.GetFiles(manualsFolder) : new string[0];
			if(files.Length == 0)
			{
				MessageBox.Show(this, phraseList["No Manuals available"], phraseList["Install && User Manuals"]);
				return;
			}

			string fileName = files[0];
			if(files.Length > 1)
			{
				GenericListBoxForm genericListBoxForm = new GenericListBoxForm();
				genericListBoxForm.mainForm = this;
				genericListBoxForm.simpleButton_MoreItems.Visible = false;
				genericListBoxForm.Text = phraseList["Install && User Manuals"];
				genericListBoxForm.textBox_Descriptions.Text = phraseList["Install && User Manuals"];
				for(int i = 0; i < files.Length; i++)
				{
					genericListBoxForm.listBox_Items.Items.Add(Path.GetFileName(files[i]));
				}
				if(genericListBoxForm.ShowDialog(this) != DialogResult.OK || genericListBoxForm.listBox_Items.SelectedIndex == -1)
					return;
				fileName = files[genericListBoxForm.listBox_Items.SelectedIndex];
			}
			GenericIOs.OpenWithAssociatedProgram(fileName);
		}

		/// <summary>
		/// Shows the product, its features and its release state, with the reason when it is not
		/// released.
		/// </summary>
		private void barButtonItem_AboutOBVENORChromManager_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			CEO_ReleaseManager_Form cEO_ReleaseManager_Form = new CEO_ReleaseManager_Form(releaseManager);
			cEO_ReleaseManager_Form.ShowDialog(this);
		}

		private void barButtonItem_AboutOBVENOR_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			MessageBox.Show(this, "ChromManager, " + phraseList["Version"] + " " + version.ToString() + "\r\nOBVENOR", barButtonItem_AboutOBVENOR.Caption);
		}

		private void barButtonItem_OurPartner_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			MessageBox.Show(this, "ChromManager, " + phraseList["Version"] + " " + version.ToString() + "\r\nOBVENOR", barButtonItem_OurPartner.Caption);
		}
		#endregion

		#region Calls from other threads
		/// <summary>
		/// Commands that other threads (the instrument monitor, the open windows' list) send to
		/// this window.
		/// </summary>
		public void GenericCommandFromOtherThread(string command)
		{
			if(command == "Do_RetryToLoad_cEO_ReleaseManager();")
				Do_RetryToLoad_releaseManager(false);
			else if(command == "BringToFront();")
				this.BringToFront();
		}

		/// <summary>
		/// A step, run or sequence has stopped: the status bar tells which, and the views of the
		/// open windows show their new state.
		/// </summary>
		public void UpdateFromOtherThreads(object obj, string description)
		{
			MBRObj mBRObj = obj as MBRObj;
			barStaticItem_ready.Caption = phraseList[description] + (mBRObj != null ? ": " + mBRObj.name : "");
			Refresh_OpenedFormList_UserControl();
		}

		public void ShowWindow(System.Windows.Forms.Form form)
		{
			form.Show(this);
		}

		public void DisposeWindow(System.Windows.Forms.Form form)
		{
			form.Dispose();
		}

		/// <summary>
		/// A sequence set to run again when it ends is copied, with its standard chromatograms, to
		/// a new folder beside it, whose data are cleared as in Sequence > Apply from, and the copy
		/// is run.
		/// </summary>
		public void ToCreateToRunNextSameSequence(Sequence sequence_Prev)
		{
			string saveTo = sequence_Prev.Name + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss");
			bool startFromStandard = sequence_Prev.gUI_TimeProgramStopOptions.toStartFromStandardOrSample;

			GenericIOs.CopyDirectory(sequence_Prev.Name, saveTo);
			Sequence sequence = Do_Sequence_Open(saveTo);
			if(sequence == null)
				return;

			sequence.Clear_AllDetectorData_ForNewDataAcquistion(startFromStandard);
			sequence.CheckToSetSampleRunnable_toCreateToRunNextSameSequence(startFromStandard);
			if(startFromStandard)
			{
				sequence.InitialAll_RunDateTime_SampleRun(startFromStandard);
			}
			AddModiLog(Sequence.enum_ModiLog_Type.ApplyFrom_Sequence.ToString(), "From: " + sequence_Prev.Name + ", To: " + sequence.Name);

			if(sequence.CheckToPrepare_Run() && sequence.CheckToCall_CheckToLetUserToSetSampleRunnable_BeforRun(false))
			{
				sequence.Run();
				AddModiLog(Sequence.enum_ModiLog_Type.Run_RunMultiSequences.ToString(), sequence.Name);
			}
		}

		/// <summary>
		/// A new object ID, random so that objects made in another session (kept in files under
		/// their IDs) are not met again. Callers hold toUse_RandomIDObject.
		/// </summary>
		public int NextRandomID()
		{
			return randomIDObject.Next(1, int.MaxValue);
		}
		#endregion

		#region Helpers
		/// <summary>
		/// A font of another computer that this one lacks is replaced by the default font in the
		/// same size and style.
		/// </summary>
		public void CheckToAdjustToSystemFont(ref Font font)
		{
			if(font != null && font.OriginalFontName != null && string.Compare(font.OriginalFontName, font.Name, true) != 0)
			{
				font = new Font(UsedFont.FontFamily, font.Size, font.Style, font.Unit);
			}
		}

		/// <summary>
		/// Loads an image from a "\"-joined path, or null when there is none. The image is a copy,
		/// so the file is not held open.
		/// </summary>
		public static Image Image_FromFile(string fileName)
		{
			string path = fileName.Replace('\\', Path.DirectorySeparatorChar);
			if(!File.Exists(path))
				return null;

			try
			{
				using(Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
				using(Image image = Image.FromStream(stream))
				{
					return new Bitmap(image);
				}
			}
			catch(ArgumentException)
			{
				// The file is not an image.
				return null;
			}
		}

		public static bool ValidFileName(string fileName)
		{
			if(fileName == null)
				return false;

			return fileName.IndexOfAny(new char[] {'\\', '/', ':', '*', '?', '"', '<', '>', '|'}) < 0
				&& fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
		}

		public static Rectangle GetNormalizedRectangle(int point0_X, int point0_Y, int point1_X, int point1_Y)
		{
			return GraphicRelateds.GetNormalizedRectangle(point0_X, point0_Y, point1_X, point1_Y);
		}

		/// <summary>
		/// Draws a path (in the client coordinates of the control that graphics draws on). With
		/// toXOR it is drawn reversibly on the screen, so drawing it again removes it: the rubber
		/// band of a drag-select or a hovered outline. That needs the control under the mouse (or
		/// holding it) in the active window; without one the path is drawn with a plain pen.
		/// </summary>
		public static void Win32_DrawGraphicsPath(Graphics graphics, GraphicsPath graphicsPath, bool toXOR, string colorName, string penStyle, int penWidth)
		{
			Color color = (colorName == "") ? Color.Black : Color.FromName(colorName);

			Control control = toXOR ? Form.ActiveForm : null;
			if(control != null)
			{
				Control captured = Get_CapturedControl(control);
				if(captured != null)
				{
					control = captured;
				}
				else
				{
					for(Control child = control; child != null; child = child.GetChildAtPoint(child.PointToClient(Control.MousePosition), GetChildAtPointSkip.Invisible))
						control = child;
				}
				if(Size.Round(graphics.VisibleClipBounds.Size) != control.ClientSize)
					control = null;
			}

			if(control != null)
			{
				PointF [] points = graphicsPath.PathPoints;
				byte [] types = graphicsPath.PathTypes;
				int start = 0;
				for(int i = 1; i <= points.Length; i++)
				{
					bool figureEnds = (i == points.Length) || (types[i] & (byte)PathPointType.PathTypeMask) == (byte)PathPointType.Start;
					if(!figureEnds)
					{
						ControlPaint.DrawReversibleLine(control.PointToScreen(Point.Round(points[i - 1])), control.PointToScreen(Point.Round(points[i])), color);
						continue;
					}
					if((types[i - 1] & (byte)PathPointType.CloseSubpath) != 0 && i - 1 > start)
					{
						ControlPaint.DrawReversibleLine(control.PointToScreen(Point.Round(points[i - 1])), control.PointToScreen(Point.Round(points[start])), color);
					}
					start = i;
				}
				return;
			}

			Pen pen = new Pen(color, penWidth);
			if(penStyle == "PS_DASH")
				pen.DashStyle = DashStyle.Dash;
			else if(penStyle == "PS_DOT")
				pen.DashStyle = DashStyle.Dot;
			else if(penStyle == "PS_DASHDOT")
				pen.DashStyle = DashStyle.DashDot;
			graphics.DrawPath(pen, graphicsPath);
			pen.Dispose();
		}

		private static Control Get_CapturedControl(Control control)
		{
			if(control.Capture)
				return control;

			foreach(Control child in control.Controls)
			{
				Control captured = Get_CapturedControl(child);
				if(captured != null)
					return captured;
			}
			return null;
		}

		/// <summary>
		/// The folder through which windows (of this and other copies of the program) hand copied
		/// data to a paste; it lies beside the exe, where the local instrument server keeps its
		/// files.
		/// </summary>
		public static string Get_CEO_TemporaryFolder_localInstrumentServer_ForCopy()
		{
			string path = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/') + "\\CEO_TemporaryFolder_ForCopy";
			if(!Directory.Exists(path))
				Directory.CreateDirectory(path);

			return path;
		}

		public static void RemoveCopyedFiles_DeviceListPath_localInstrumentServer()
		{
			string path = Get_CEO_TemporaryFolder_localInstrumentServer_ForCopy();
			foreach(string file in Directory.GetFiles(path))
				File.Delete(file);
			foreach(string folder in Directory.GetDirectories(path))
				Directory.Delete(folder, true);
		}

		/// <summary>
		/// Clean-up of the program's system-wide traces at close.
		/// </summary>
		public class ChromSys
		{
			/// <summary>
			/// Drops the stack of data copied in this session for pasting.
			/// </summary>
			public static void Do_SysClearChromTower()
			{
				RemoveCopyedFiles_DeviceListPath_localInstrumentServer();
			}
		}

		public static void Beep(int frequency, int duration)
		{
			if(!beepEnabled)
				return;

			try
			{
				Console.Beep(frequency, duration);
			}
			catch
			{
				// No speaker or console here.
			}
		}

		/// <summary>
		/// Plays a .wav file, in the background with SND_ASYNC, else before returning. False when
		/// the file is missing or cannot be played.
		/// </summary>
		public static bool PlaySound(string fileName, IntPtr hmod, PlaySoundFlags flags)
		{
			string path = fileName.Replace('\\', Path.DirectorySeparatorChar);
			if(!File.Exists(path))
				return false;

			SoundPlayer soundPlayer = new SoundPlayer(path);
			if((flags & PlaySoundFlags.SND_ASYNC) == 0)
			{
				try
				{
					soundPlayer.PlaySync();
				}
				catch
				{
					return false;
				}
				return true;
			}

			Thread thread = new Thread(delegate()
			{
				try
				{
					soundPlayer.PlaySync();
				}
				catch
				{
					// No sound device here.
				}
			});
			thread.IsBackground = true;
			thread.Start();
			return true;
		}

		/// <summary>
		/// Plays a sound of the Images folder beside the exe, CEO_Dong.wav when no name is given.
		/// </summary>
		public static void AudioPlay(string fileName)
		{
			string path = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/') + @"\Images\" + (fileName != "" ? fileName : "CEO_Dong.wav");

			PlaySound(path, IntPtr.Zero, PlaySoundFlags.SND_ASYNC | PlaySoundFlags.SND_NOWAIT | PlaySoundFlags.SND_FILENAME);
		}
		#endregion
	}
}
