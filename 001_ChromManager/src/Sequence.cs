using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Security.Principal;


namespace ChromManager
{
	/// <summary>
	/// Summary description for Sequence.
	/// </summary>
	[Serializable]
	
	public class Sequence:MBRObj
	{
		/// <summary>
		/// Reads as false whenever the step list holds more than 50 steps, whatever the field
		/// holds; otherwise it reads the field. Example: with 60 steps and the field true the
		/// getter returns false, and the map is reported as shown again once the list is down to 50
		/// steps or fewer.
		/// </summary>
		public bool SampleMapDisplayed
		{
			get
			{return (((this.stepList != null) && (this.stepList.Count > 50))? false:this.sampleMapDisplayed); }
			set
			{
				// The test compares against the getter, not the field, so with more than 50 steps
				// setting false returns here and leaves the field as it was. When the constructor
				// sets this, the owner list is still null, so the OnRecordChanged call below
				// notifies nobody.
				if (this.SampleMapDisplayed == value)    return;

				this.sampleMapDisplayed = value; 

				this.OnRecordChanged();
                this.MemberModified = true;
			}
		}


        /// <summary>
        /// Holds the per-user backup root. The setter appends the Windows account's short name to
        /// the folder it is given and creates that folder when it is missing, so the getter never
        /// returns the value that was passed in.
        /// </summary>
        public string ExternalDuplicatedBackupPath
        {
            get
            { return this.externalDuplicatedBackupPath; }
            set
            {
                System.Security.Principal.WindowsIdentity identity = System.Security.Principal.WindowsIdentity.GetCurrent();
                string identityUserName = System.IO.Path.GetFileName(identity.Name);

                this.externalDuplicatedBackupPath = value + "\\" + identityUserName;
                if (! Directory.Exists(this.externalDuplicatedBackupPath))
                {
                    Directory.CreateDirectory(this.externalDuplicatedBackupPath);
                }
               
            }
        }


        public string GetSequencePath_ExternalDuplicatedBackup(string folderToSaveTo)
        {
           
            // Check if the path has been created
            string sequencePath_ExternalDuplicatedBackup 
                = this.ExternalDuplicatedBackupPath + "\\" + Path.GetFileNameWithoutExtension(folderToSaveTo);
            if (! Directory.Exists(sequencePath_ExternalDuplicatedBackup))
            {
                Directory.CreateDirectory(sequencePath_ExternalDuplicatedBackup);
            }
            return sequencePath_ExternalDuplicatedBackup;
        }

        /// <summary>
        /// Tells whether a folder chosen for saving is exactly the backup folder that the local
        /// instrument server's backup root would produce for it, and shows the translated warning
        /// when it is. The test is a plain case-sensitive string comparison, and without a local
        /// instrument server the answer is false.
        /// </summary>
        static public bool IsLocatedIn_ExternalDuplicatedBackupPath(MainForm mainForm, string folderToSaveTo)
        {
            string warning = mainForm.phraseList["The folder is used in your system for External Duplicated Backup, please use other folder"];

            // Check if this is a local instrument
            if (mainForm.localInstrumentServer != null)
            {
               string localInstrument_ExternalDuplicatedBackupPath 
                    = mainForm.localInstrumentServer.ExternalDuplicatedBackupPath;
               string equalFolder = localInstrument_ExternalDuplicatedBackupPath + "\\" + Path.GetFileNameWithoutExtension(folderToSaveTo);
               if (equalFolder == folderToSaveTo)
               {
                   MessageBox.Show(warning);
                   return true;
               }
               else
               {
                   return false;
               }
              
            }
            else
            {
                return false;
             
            }
        }


        public void Do_CheckToUpdate_ExternalDuplicatedBackup()
        {
            return;
        }

        /// <summary>
        /// Copies the whole sequence folder into its backup folder when external backup is on. The
        /// flag is tested once before taking usingUserSerialization and again after, since another
        /// thread may switch it off in between; each return after the WaitOne releases the mutex
        /// first.
        /// </summary>
        public void Do_CheckToCopyDirectory_ExternalDuplicatedBackup()
        {
            if (!this.externalDuplicatedBackup)
            {
                return;
            }

            // Get the backup folder for this sequence
            this.usingUserSerialization.WaitOne();
            if (!this.externalDuplicatedBackup)
            {
                this.usingUserSerialization.ReleaseMutex();
                return;
            }
            string sequencePath_ExternalDuplicatedBackup = this.GetSequencePath_ExternalDuplicatedBackup(this.Name);
            // When the sequence was opened from its own backup folder, Name already equals the
            // target, and copying a folder onto itself is skipped.
            if (this.Name == sequencePath_ExternalDuplicatedBackup)
            {
                // Already backuped yet in the reading source
                this.usingUserSerialization.ReleaseMutex();
                return;
            }

            // The copy runs while the mutex is held, so no save through Serialize rewrites the
            // folder meanwhile. Serialize calls this method while it already owns the mutex; a
            // Mutex lets the owning thread take it again, and each take is paired with its own
            // release.
            GenericIOs.CopyDirectory(this.Name, sequencePath_ExternalDuplicatedBackup);
            this.usingUserSerialization.ReleaseMutex();
        }

		/// <summary>
		/// Address handed to Remotings when connecting to the instrument server; it is saved first
		/// among the externally serialized fields. The setter returns on an unchanged value, so the
		/// owner list is notified and the sequence marked modified only on a real change.
		/// </summary>
		public string InstrumentServer_IPAdd
		{
			get
			{return this.instrumentServer_IPAdd; }
			set
			{
				if (this.InstrumentServer_IPAdd == value)    return;

				this.instrumentServer_IPAdd = value; 

				this.OnRecordChanged();
				this.MemberModified = true;
			}
		}
		/// <summary>
		/// Appends one modification-log entry while holding usingUserSerialization, so entries
		/// added from the scheduler thread and from the UI thread do not interleave with each other
		/// or with a save.
		/// </summary>
		public void AddModiLog(string type, string descriptions)
		{
            usingUserSerialization.WaitOne();
			modiLogList.Add(new ModiLog(this.modiLogList, type, descriptions));
            // type arrives as an enum member name, so the Save_Sequence test is a string
            // comparison. Every other entry type marks the sequence modified, which makes the next
            // CheckToUpdate_Serialize_MemberModified save it; a save entry does not.
            if (type != enum_ModiLog_Type.Save_Sequence.ToString())
            {
			    this.MemberModified = true;
            }
            usingUserSerialization.ReleaseMutex();
		}

        /// <summary>
        /// Inform the owner of changed data via collectoion objects
        /// </summary>
        public void OnRecordChanged()
        {
            // IndexOf gives this sequence's position in the owner's list, which the owner receives
            // as an ItemChanged notice so bound views can redraw that row. With no owner nothing
            // happens.
            if (this.OwnerList != null)
                this.OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged,
                    this.OwnerList.IndexOf(this)));
        }

        /// <summary>
        /// Stays null until assigned from outside this class; while it is null OnRecordChanged does
        /// nothing.
        /// </summary>
        internal SequenceList OwnerList
        {
            get { return ownerList; }
            set { ownerList = value; }
        }


        // basic
        public Sequence_Form sequence_Form = null;
        /// <summary>
        /// Guards enable_Sample_CheckToSet_AveragedReady: the bulk peak-identification, dilution
        /// and signal-conditioning methods take it, may clear the flag while they run, and set the
        /// flag to true before releasing.
        /// </summary>
        public Mutex using_enable_Sample_CheckToSet_AveragedReady = new Mutex();
        /// <summary>
        /// Cleared only by methods holding the mutex above; they always put it back to true, not to
        /// whatever value it had before.
        /// </summary>
        public bool enable_Sample_CheckToSet_AveragedReady = true;

        public System.Drawing.Color defaultColor = System.Drawing.Color.LightGray;
        public System.Drawing.Bitmap bmp_Icon = null;

        // basic
        public bool sampleMapDisplayed = true;
        public bool autoRawDataExport = false;
        public bool internalDoubleSizedBackup = false;

        /// <summary>
        /// Switches the per-user backup on or off: Serialize copies each rewritten structure file
        /// there and Do_CheckToCopyDirectory_ExternalDuplicatedBackup copies the whole folder only
        /// while it is true.
        /// </summary>
        public bool externalDuplicatedBackup = true;
        /// <summary>
        /// Per-user backup root written by the ExternalDuplicatedBackupPath setter; it stays empty
        /// when no local instrument server supplied a root at construction.
        /// </summary>
        public string externalDuplicatedBackupPath = "";


        // configure sequence
        public StepList stepList = null;
        public PrintModuleList printModuleList = null;
        public DisplayedPeakPropertyList displayedPeakPropertyList_SummaryReport = null;
        public StdComponetList stdComponetList_SummaryReport = null;
        public int displayedChannel_SummaryReport_Form = 0;

		/// <summary>
		/// Default server address kept until the setter or a loaded file replaces it.
		/// </summary>
		public string instrumentServer_IPAdd = "Local Instrument";
		/// <summary>
		/// Connection opened by CheckToConnectToInstrumentServer_ForAllDevices and closed by the
		/// scheduler after a run ends.
		/// </summary>
		public InstrumentServer instrumentServer = null;
		/// <summary>
		/// The three description lists hold strings: Serialize casts each entry to string and
		/// writes the count followed by the items, so any other entry type throws an
		/// InvalidCastException there.
		/// </summary>
		public ArrayList descriptions = new ArrayList();
		public ArrayList instrumentDescriptions  = new ArrayList();
		public ArrayList operationDescriptions = new ArrayList();
		
		/// <summary>
		/// Saved in the structure file as the enum value and also exposed as text through
		/// SampleRun_GUI_TimeProgram_StartType, which matches these member names.
		/// </summary>
		public enum enum_sampleRun_GUI_TimeProgram_StartType {WaitExternalTriger, SendReadySignalToExtrnalDeviceThenWaitExternalDeviceTriger, AutoStart, AutoStart_And_SendReadySignalToExtrnalDevice}
		public enum_sampleRun_GUI_TimeProgram_StartType sampleRun_GUI_TimeProgram_StartType = enum_sampleRun_GUI_TimeProgram_StartType.WaitExternalTriger;
        /// <summary>
        /// Kept as text; it is saved and loaded as a string and is not parsed in this class.
        /// </summary>
        public string sampleRun_GUI_TimeProgram_Start_DO_Period = "1";

        public enum enum_TheoreticalPlateNumberStandard {USP, EUP, JP}; // United States, Europe, japan
        public enum_TheoreticalPlateNumberStandard theoreticalPlateNumberStandard = enum_TheoreticalPlateNumberStandard.USP;

        /// <summary>
        /// Read back only from files of version 68 or later; older files keep the Generic default.
        /// </summary>
        public enum enum_SupportedFunctions { Generic, GPC }
        public enum_SupportedFunctions function = enum_SupportedFunctions.Generic;

        /// <summary>
        /// Members reach the log as names through ToString, and AddModiLog compares the
        /// Save_Sequence name as a string, so renaming a member changes the logged text and that
        /// test.
        /// </summary>
        public enum enum_ModiLog_Type
        {
            Sequence_InstrumentConfigure = 0,
            New_Sequence = 1,
            ApplyFrom_Sequence = 2,
            Sequence_StructureConfigure = 3,
            Open_Sequence = 4,
            Save_Sequence = 5,
            Run_RunMultiSequences = 6,
            Stop_MultiSequences = 7,
            Sequence_StartToRun = 8,
            Sequence_StopToRun = 9,
            Sequence_ToPrint_All_SamplePrintModule = 10,
            Sequence_ToPrint_SequncePrintModule = 11,
            Sequence_ToPrint_ModiLogList = 12,
            Sequence_InstrumentConfigure_UsedPumpList = 20,
            Sequence_Step_Add = 30,
            Sequence_Step_Remove = 31,
            Sequence_CalcFactor_Standard_Add = 33,
            Sequence_CalcFactor_Standard_Insert = 33,
            Sequence_CalcFactor_Standard_Remove = 34,
            Sequence_CalcFactor_Standard_Changed = 35,
            Sequence_CalcFactor_Unknown_Add = 36,
            Sequence_CalcFactor_Unknown_Insert = 37,
            Sequence_CalcFactor_Unknown_Remove = 38,
            Sequence_CalcFactor_Unknown_Changed = 39,
            Sequence_ModulizedPrint = 40,
            Sequence_Step_Insert = 41,
        }
		
		/// <summary>
		/// Saved right after the function value and restored by its own DeSerialize at the same
		/// position.
		/// </summary>
		public GUI_TimeProgramStopOptions gUI_TimeProgramStopOptions = null;

		/// <summary>
		/// This flag is read back only from files of version 691 on, and the next one only from
		/// version 692 on; older files keep these defaults.
		/// </summary>
		public bool autoUnknownCalculationWhileStandardChanged = true;
        public bool calculationOnlyForUnknownsSamplesAfterAdditionalStandard = true;

        public bool autoDisplayRangeWhileRunning = true;
        /// <summary>
        /// The constructor fills it with -20 and 200; it is restored only from files of version 691
        /// on.
        /// </summary>
        public TimedTwoFloatValue displayRangeWhileRunning = null;

        public FCSliceList fCSliceList = null;

		/// <summary>
		/// Detectors in use, each addressed by its index in the instrument server's device list.
		/// Their count decides how many detector data entries each run's time program keeps.
		/// </summary>
		public Used_DeviceList usedDetectorList = null;

		public Used_DeviceList usedCE_HVList = null;

		/// <summary>
		/// Pumps in use; when an older file is upgraded, the first one's gradient is copied into
		/// every sample.
		/// </summary>
		public Used_DeviceList usedPumpList = null;

		public Used_DeviceList usedTTLInList = null;

		public Used_DeviceList usedTTLOutPutList = null;

		public Used_DeviceList usedValveOnOffList = null;
		
		/// <summary>
		/// The standards hold the components, their levels and the calibration curves; their usage
		/// (LCGC or GPC) decides which curve update most methods here run.
		/// </summary>
		public Standards standards = null;
        /// <summary>
        /// Factor lists for standard samples and for unknowns; AddDefaultCalcFactors adds four
        /// defaults to each when it holds at most one factor.
        /// </summary>
        public CalcFactorList calcFactorList_Standard = null;
        public CalcFactorList calcFactorList_Unknown = null;

		public bool enabled_UpdateStandardCurve = true;
		/// <summary>
		/// Update_stdComponetList_Calculations_UserControl returns at once while this is false.
		/// </summary>
		public bool enabled_UpdateControls_StdLevelList_Form = true;
        public bool enabled_RunnableSectionList_DeSerialize = true;
		
		public MainForm mainForm = null;
		public Mutex usingExecuting = new Mutex();
		/// <summary>
		/// Gate between steps: the scheduler starts a step only while this is set and resets it as
		/// it starts one, so the following step waits until it is set again outside this class.
		/// </summary>
		public ManualResetEvent allowNextStepToRun = new ManualResetEvent(true);
		/// <summary>
		/// Set while the scheduler may keep walking the steps; StopToRun resets it to end the walk,
		/// and the scheduler sets it again once it has stopped.
		/// </summary>
		public ManualResetEvent isNotAskedToStop = new ManualResetEvent(true);
        /// <summary>
        /// Polled when a run ends: when set, the scheduler resets it and skips printing, exports
        /// and the automatic repeat of the sequence.
        /// </summary>
        public ManualResetEvent processingUserStopRequest = new ManualResetEvent(false);
        /// <summary>
        /// Polled before a run to decide whether the user is asked about runnable repetitions; the
        /// scheduler resets it when a run ends.
        /// </summary>
        public ManualResetEvent processingUserStartRequest = new ManualResetEvent(false);
        /// <summary>
        /// Stops the question about runnable repetitions when set; the scheduler clears it at the
        /// end of each run.
        /// </summary>
        public bool isRunningFor_DefaultSequenceToRunWhileApplicationExecutedPath = false;
		/// <summary>
		/// Set by Run and RunCurrentSampleRun and cleared by the scheduler as it finishes, so a
		/// non-null value makes CheckToPrepare_Run, RunCurrentSampleRun and Remove_StdComponet_GPC
		/// refuse.
		/// </summary>
		public Thread stepsScheduler = null;
		/// <summary>
		/// Step the scheduler last started; when the walk ends it is stopped and waited for.
		/// </summary>
		public Step runningStep = null;
        /// <summary>
        /// When set, the scheduler runs only this step, skips printing and exports afterwards, and
        /// clears it.
        /// </summary>
        public Step singleRunStep = null;
        /// <summary>
        /// When set, only these steps with an activated repetition run; in the scheduler it takes
        /// priority over singleRunStep, and it is cleared when the run ends.
        /// </summary>
        public StepList selectedRunSteps = null;

		/// <summary>
		/// Serializes saves, loads, log entries and detector clearing across threads. A thread that
		/// owns it may take it again and must release it once per take.
		/// </summary>
		public Mutex usingUserSerialization = new Mutex();
		/// <summary>
		/// These two manual-reset events mark a load or a save in progress: each is waited on and
		/// reset on entry and set again before leaving.
		/// </summary>
		public ManualResetEvent notUsingDeSerialization = new ManualResetEvent(true);
		public ManualResetEvent notUsingSerialization = new ManualResetEvent(true);
		/// <summary>
		/// Reset at the start of the constructor and set once all members exist.
		/// </summary>
		public ManualResetEvent notCreating = new ManualResetEvent(true);
		public ManualResetEvent notCheckToAddOrRemoveStepsToMatchTotalPlateBoundary = new ManualResetEvent(true);

        private SequenceList ownerList = null;

        public MillerUrey_DemoSensorResponsor millerUrey_DemoSensorResponsor = null;
        /// <summary>
        /// Cleared by the scheduler at the end of every run.
        /// </summary>
        public bool simulationTesting = false;

        #region "Create"
        /// <summary>
		/// Initialize a new sequence
		/// </summary>
		public Sequence(object parent, Standards.enum_Usage usage_Standards)
			: base(parent)
		{
			// Stays reset until the end of the constructor, when every member below has been
			// created.
			this.notCreating.Reset();

			// The parent chain must contain a MainForm; the cast and the uses below assume one.
			this.mainForm = (MainForm)this.Get_ParentObject("MainForm");

            // Map, export and backup preferences come from the local instrument server when there
            // is one; the backup path goes through the property, which appends the user name and
            // creates the folder.
            if (mainForm.localInstrumentServer != null)
            {
                this.SampleMapDisplayed = mainForm.localInstrumentServer.SampleMapDisplayed;
                this.autoRawDataExport = mainForm.localInstrumentServer.AutoRawDataExport;

                this.externalDuplicatedBackup = mainForm.localInstrumentServer.ExternalDuplicatedBackup;
                this.ExternalDuplicatedBackupPath = mainForm.localInstrumentServer.ExternalDuplicatedBackupPath;
            }

			this.gUI_TimeProgramStopOptions = new GUI_TimeProgramStopOptions(this);
            this.displayRangeWhileRunning = new TimedTwoFloatValue(this);
            // Default display range while running: -20 as the first value and 200 as the second.
            this.displayRangeWhileRunning.floatValue_1 = -20.0F;
            this.displayRangeWhileRunning.floatValue_2 = 200.0F;
            this.fCSliceList = new FCSliceList(this);

			this.usedDetectorList = new Used_DeviceList(this);
			this.usedCE_HVList = new Used_DeviceList(this);
			this.usedPumpList = new Used_DeviceList(this);
			this.usedTTLInList = new Used_DeviceList(this);
			this.usedTTLOutPutList = new Used_DeviceList(this);
			this.usedValveOnOffList = new Used_DeviceList(this);


            Used_Device usedDevice = null;
            // Every new sequence starts with one detector: device 0 of the server, channel 0, with
            // its peak-identification default taken from its device type.
            usedDevice = new Used_Device(this.usedDetectorList, Device.enum_DeviceType.MP9401, 
                MP9401.enum_SubType.ch2_24bit);
            usedDevice.IndexIn_DeviceList_InstrumentServer = 0;
            usedDevice.ChannelIndexIn_Device = 0;
            usedDevice.Auto_DoPeakIdentification = Device.GetDefault_Auto_DoPeakIdentification(usedDevice);
            this.usedDetectorList.Add(usedDevice);
          	
            this.standards = new Standards(this);
            this.standards.usage =  usage_Standards;
            this.calcFactorList_Standard = new CalcFactorList(this);
            this.calcFactorList_Unknown = new CalcFactorList(this);

            this.stepList = new StepList(this);
            // Adds or removes steps so the list matches the sample plate's boundary before the
            // factor and report lists are built.
            this.stepList.samplePlate.CheckToAddOrRemoveStepsToMatchTotalPlateBoundary();
            
            // A new sequence has no standards to fit yet, and no folder for its runs' files: the
            // refit that adding the default factors asks for (GPC redraws every run) waits; only
            // the (empty) GPC curve that the GPC views show is made.
            this.enabled_UpdateStandardCurve = false;
            this.AddDefaultCalcFactors();
            this.enabled_UpdateStandardCurve = true;
            if (this.standards.usage == Standards.enum_Usage.GPC)
            {
                this.standards.ClearTo_Update_caliCurveList_GPC();
            }

            this.printModuleList = new PrintModuleList(this);
           
            this.displayedPeakPropertyList_SummaryReport = new DisplayedPeakPropertyList(this);
            // Fills the summary report's property list with the defaults for averaged peaks.
            this.displayedPeakPropertyList_SummaryReport.UpdateDefaultList(PeakList.enum_Usage.Averaged_All);

            this.stdComponetList_SummaryReport = new StdComponetList(this);

            // Reconciles the default detector and the empty pump list with the server named by
            // InstrumentServer_IPAdd; when that server cannot be reached both calls leave the
            // lists as they are.
            this.CheckToUpdate_Used_DetectorList_For_InstrumentServer();
            this.CheckToUpdate_Used_PumpList_For_InstrumentServer(true);

			this.notCreating.Set();

            // Both flags are set so the first save writes the structure file and the step files.
            this.MemberModified = true;
            this.MemberModified_InIndependentFiles = true;
		}

        /// <summary>
        /// Returns the display mode of the first used detector as stored in the local device file
        /// under the system directory, read with a BinaryFormatter. It falls back to Generic when
        /// the file is missing or the detector's server index is past the end of the stored list.
        /// usedDetectorList must hold at least one entry.
        /// </summary>
        public Used_Device.enum_DisplayMode GetCorresponding_DisplayMode()
        {
            MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");

            // Retrieve the usde device from loaclInactivated
            Used_DeviceList loaclInactivated = new Used_DeviceList(null);
            string deviceName_LoaclInactivated = mainForm.systemDirectory + "\\" + "LocalInstrumentDevices" + ".bin";
            if (File.Exists(deviceName_LoaclInactivated))
            {
                Stream stream = new FileStream(deviceName_LoaclInactivated, FileMode.Open, FileAccess.Read, FileShare.Read);
                IFormatter formatter = new BinaryFormatter();

                loaclInactivated.DeSerialize(stream, formatter);

                stream.Close();
            }
            else
            {
                return Used_Device.enum_DisplayMode.Generic;
            }

            // Example: with two stored devices, server index 3 returns Generic and index 1 returns
            // that entry's mode.
            if (usedDetectorList[0].IndexIn_DeviceList_InstrumentServer < loaclInactivated.Count)
            {
                return loaclInactivated[usedDetectorList[0].IndexIn_DeviceList_InstrumentServer].displayMode;
            }

            return Used_Device.enum_DisplayMode.Generic;
        }
        
        /// <summary>
        /// Brings usedDetectorList in line with the devices now on the instrument server. It
        /// returns false and changes nothing when any used detector is missing there, and true when
        /// it cannot connect at all or after reconciling. Entries whose device is not one of the
        /// two accepted detector types are dropped; the rest take the server's OEM device name and
        /// subtype, and a renamed entry gets its peak-identification default again. Any change
        /// resizes every run's detector data list.
        /// </summary>
        public bool CheckToUpdate_Used_DetectorList_For_InstrumentServer()
        {
			InstrumentServer tempInstrumentServer_IPAdd_refreshedList = null;
			Exception exceptionContent = new Exception();
			// A failed connection leaves the local reference null, so the whole body is skipped
			// and the method still returns true.
			Remotings.CheckToConnectToInstrumentServer(this.InstrumentServer_IPAdd, ref tempInstrumentServer_IPAdd_refreshedList, ref exceptionContent);
			if (tempInstrumentServer_IPAdd_refreshedList != null)
			{
				// This first pass only checks: one missing device aborts before the list is
				// touched, and the temporary connection is closed before returning false.
				for (int i = 0; i < this.usedDetectorList.Count; i ++)
				{
					Device tempDetector = tempInstrumentServer_IPAdd_refreshedList.GetDevice(this.usedDetectorList[i].IndexIn_DeviceList_InstrumentServer,
                        Convert.ToInt32(this.usedDetectorList[i].usage));
					if (tempDetector == null)
					{
						Remotings.CheckToDisConnectToInstrumentServer(ref tempInstrumentServer_IPAdd_refreshedList);
						return false;
					}
				}
				bool found = false;
				// The second pass edits the list in place; after a RemoveAt, i is stepped back so
				// the entry that slid into position i is examined next. Example: with [A, B, C]
				// and B rejected, index 1 is removed, i goes back to 0, and the loop's i++ visits
				// C at index 1.
				for (int i = 0; i < this.usedDetectorList.Count; i ++)
				{
					Device tempUsedDetector = tempInstrumentServer_IPAdd_refreshedList.GetDevice(this.usedDetectorList[i].IndexIn_DeviceList_InstrumentServer,
                        Convert.ToInt32(this.usedDetectorList[i].usage));
					if (tempUsedDetector == null)
					{
						this.usedDetectorList.RemoveAt(i);
						found = true;
						i --;
						continue;
					}

					bool typeNameChanged = false;
					// Only the two accepted detector device types stay in the list.
					if ((tempUsedDetector.deviceType != Device.enum_DeviceType.MP9401) && (tempUsedDetector.deviceType != Device.enum_DeviceType.MP401))
					{
						this.usedDetectorList.RemoveAt(i);
						found = true;
						i --;
						continue;
					}
					else
					{
                        if (this.usedDetectorList[i].ExpectedDeviceType != Device.Get_OEM_DeviceName(tempUsedDetector.deviceType))
                        {
                            this.usedDetectorList[i].ExpectedDeviceType = Device.Get_OEM_DeviceName(tempUsedDetector.deviceType); 
                            typeNameChanged = true;
                        }

                        MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
                        if (this.usedDetectorList[i].SubType != mainForm.phraseList.GetPhrase_enum_SubType(tempUsedDetector))
						{
                            this.usedDetectorList[i].SubType = mainForm.phraseList.GetPhrase_enum_SubType(tempUsedDetector); 
							typeNameChanged = true;
						}
						if (typeNameChanged)
						{
							this.usedDetectorList[i].Auto_DoPeakIdentification = Device.GetDefault_Auto_DoPeakIdentification(this.usedDetectorList[i]);	
							found = true;
						}
					}
				}		
				// found covers both removals and renames; only then are the runs' detector data
				// lists resized and redrawn.
				if (found)
				{
					CheckToAdjust_All_SampleRuns_GUI_TimeProgram_detectorDataList();
				}
				Remotings.CheckToDisConnectToInstrumentServer(ref tempInstrumentServer_IPAdd_refreshedList);
			}
            return true;
        }

        /// <summary>
        /// Pump counterpart of the detector reconciliation: the same two passes and the same false
        /// and true results, but only the single accepted pump device type is kept. When anything
        /// changed, toRefreshAll_sample_pumpGradientList is passed on to each sample's gradient
        /// update.
        /// </summary>
        public bool CheckToUpdate_Used_PumpList_For_InstrumentServer(bool toRefreshAll_sample_pumpGradientList)
        {
            InstrumentServer tempInstrumentServer_IPAdd_refreshedList = null;
            Exception exceptionContent = new Exception();
            Remotings.CheckToConnectToInstrumentServer(this.InstrumentServer_IPAdd, ref tempInstrumentServer_IPAdd_refreshedList, ref exceptionContent);
            if (tempInstrumentServer_IPAdd_refreshedList != null)
            {
                for (int i = 0; i < this.usedPumpList.Count; i++)
                {
                    Device tempPump = tempInstrumentServer_IPAdd_refreshedList.GetDevice(this.usedPumpList[i].IndexIn_DeviceList_InstrumentServer,
                        Convert.ToInt32(this.usedPumpList[i].usage));
                    if (tempPump == null)
                    {
                        Remotings.CheckToDisConnectToInstrumentServer(ref tempInstrumentServer_IPAdd_refreshedList);
                        return false;
                    }
                }
                bool found = false;
                for (int i = 0; i < this.usedPumpList.Count; i++)
                {
                    Device tempUsedPump = tempInstrumentServer_IPAdd_refreshedList.GetDevice(this.usedPumpList[i].IndexIn_DeviceList_InstrumentServer,
                        Convert.ToInt32(this.usedPumpList[i].usage));
                    if (tempUsedPump == null)
                    {
                        this.usedPumpList.RemoveAt(i);
                        found = true;
                        i--;
                        continue;
                    }

                    bool typeNameChanged = false;
                    // Every device that is not the accepted pump type is dropped from
                    // usedPumpList.
                    if ((tempUsedPump.deviceType != Device.enum_DeviceType.Valrovel_Prep))
                    {
                        this.usedPumpList.RemoveAt(i);
                        found = true;
                        i--;
                        continue;
                    }
                    else
                    {
                        if (this.usedPumpList[i].ExpectedDeviceType != Device.Get_OEM_DeviceName(tempUsedPump.deviceType))
                        {
                            this.usedPumpList[i].ExpectedDeviceType = Device.Get_OEM_DeviceName(tempUsedPump.deviceType); 
                            typeNameChanged = true;
                        }

                        MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
                        if (this.usedPumpList[i].SubType != mainForm.phraseList.GetPhrase_enum_SubType(tempUsedPump))
                        {
                            this.usedPumpList[i].SubType = mainForm.phraseList.GetPhrase_enum_SubType(tempUsedPump); 
                            typeNameChanged = true;
                        }
                        if (typeNameChanged)
                        {
                            this.usedPumpList[i].Auto_DoPeakIdentification = Device.GetDefault_Auto_DoPeakIdentification(this.usedPumpList[i]);
                            found = true;
                        }
                    }
                }
                
                if (found)
                {
                    CheckToAdjust_All_SampleRuns_GUI_TimeProgram_used_PumpList(toRefreshAll_sample_pumpGradientList);
                }
                Remotings.CheckToDisConnectToInstrumentServer(ref tempInstrumentServer_IPAdd_refreshedList);
            }
            return true;
        }

        #endregion

		#region "Standards and Calcuations"

        /// <summary>
        /// Pushes a newly added factor into whichever factor list owns it and, when asked,
        /// refreshes the standards views, the sample metadata and the calibration curves. The list
        /// call always propagates as Add at position -1, whatever propagateCalcFactor and
        /// indexInList hold. A null calcFactor skips the list step and later refreshes the metadata
        /// of standards and unknowns alike.
        /// </summary>
        public void PropagateCalcFactor_Add(CalcFactor calcFactor, Standards.enum_PropagateCalcFactor propagateCalcFactor, int indexInList,
            bool toUpdateControls)
		{
            CalcFactorList calcFactorList = null;
            if (calcFactor != null)
            {
                // The owning list is found through the parent chain; a factor outside the standard
                // list is handled as one of the unknown list.
                calcFactorList = (CalcFactorList)calcFactor.Get_ParentObject("CalcFactorList");
                if (calcFactorList == this.calcFactorList_Standard)
                {
                    this.calcFactorList_Standard.PropagateCalcFactor(calcFactor, Standards.enum_PropagateCalcFactor.Add, -1);
                }
                else
                {
                    this.calcFactorList_Unknown.PropagateCalcFactor(calcFactor, Standards.enum_PropagateCalcFactor.Add, -1);

                }
            }

            // Everything from here to the end of the method sits inside this block, so with
            // toUpdateControls false, as AddDefaultCalcFactors passes, or without an open form,
            // nothing after the list propagation runs: no metadata update and no curve refit.
            if (toUpdateControls && (this.sequence_Form != null))
            {
                Sequence_UserControl sequence_UserControl = this.sequence_Form.sequence_UserControl;
                if (sequence_UserControl.stdLevelList_StdComponets_UserControl != null)
                {
                    sequence_UserControl.stdLevelList_StdComponets_UserControl.DO_Load_gridControl_StdComponetList();
                }
                if (sequence_UserControl.stdLevelList_StdSamples_UserControl != null)
                {
                    sequence_UserControl.stdLevelList_StdSamples_UserControl.DO_Load_gridControl_SampleList();
                }

            if (calcFactor != null)
            {
                // "Refresh" calcFactorList_Sample in this.stdComponetList_Calculations_UserControl.gridControl_StdComponetList_Calculations
                if (calcFactorList == this.calcFactorList_Standard)
                {
                    // UpdateAll_MetaData with Standard or Unknown recomputes only the samples on
                    // the factor's side.
                    this.UpdateAll_MetaData(null, Calculations.enum_Usage.Standard);

                }
                else // unknowns
                {
                    this.UpdateAll_MetaData(null, Calculations.enum_Usage.Unknown);

                }
            }
            else // required to update from CalcFactorList_Standard.removed, and unknown. Both of them are required to update
            {
                this.UpdateAll_MetaData(null, Calculations.enum_Usage.Both_Standard_Unknown);
            }


            // Curves are refit only after the metadata pass above; usage then picks which
            // calibration data rebuild follows.
            this.standards.UpdateAllStandardCurve();

            if (this.standards.usage == Standards.enum_Usage.LCGC)
            {
                this.standards.Update_caliCurveData();
            }
            else if (this.standards.usage == Standards.enum_Usage.GPC)
            {
                this.standards.Update_caliCurveData_GPC();
            }


                // The calibration view is reloaded last, after the curve data it shows has been
                // rebuilt.
                if (sequence_UserControl.caliCurves_UserControl != null)
                {
                    sequence_UserControl.caliCurves_UserControl.DoLoad();
                }
            }
	    }

        /// <summary>
        /// Applies one factor change to a single component of one sample, recomputes that sample's
        /// averages, then refreshes the calculations grid on a new thread so the caller does not
        /// wait for it. iStdComponet indexes both the standards' component list and the sample's
        /// own, so both lists must hold the same components in the same order. sequence_Form must
        /// be set, as it is dereferenced without a test.
        /// </summary>
        public void UpdateAll_MetaData_StdComponetList_Calculations_UserControl_PropagateCalcFactor_Calculations(
             Sample sample, int iStdComponet, 
            CalcFactor calcFactor, Standards.enum_PropagateCalcFactor propagateCalcFactor, int indexInList)
        {
            StdComponet tempStdComponet = this.standards.stdComponetList[iStdComponet];
            sample.calculations.stdComponetList[iStdComponet].PropagateCalcFactor(calcFactor, propagateCalcFactor, indexInList);

            // Refresh Average, error of REP and ByUnit in sample.calculations
            sample.UpdateAll_MetaData(Sample.enum_CheckToSet_AveragedReadyPurposes.CalcFactorUpdate_UnkownSample, true, tempStdComponet);

            // Refresh Average, error of REP and ByUnit in whole sample sequence
            if (this.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl != null)
            {
                System.Threading.Thread thread = new System.Threading.Thread(
                    sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl.Thread_gridControl_StdComponetList_Calculations_RefreshDataSource);
                thread.Start();
            }
        }

        /// <summary>
        /// Reverses the averaged peak metadata of the non-standard samples that a factor change
        /// touches, one component at a time, with progress text naming the sample, component and
        /// factor. Add, Insert and Name change nothing; ApplyType, Remove and ToMultiplyOrDevide
        /// reverse every component; Factor reverses all components or only the factor's own
        /// component, by apply type.
        /// </summary>
        public void Reverse_metaData_AsUnkown_ForAveragedPeakData_PropagateCalcFactor_Calculations(
            CalcFactor calcFactor, Standards.enum_PropagateCalcFactor propagateCalcFactor, int indexInList)
        {
            CalcFactorList calcFactorList = null;
            Sample sample = null;
            StdComponet stdComponet = null;

            if (calcFactor != null)
            {
                calcFactorList = (CalcFactorList)calcFactor.Get_ParentObject("CalcFactorList");
                // Parents are looked up only for factors outside the unknown list; for
                // unknown-list factors sample and stdComponet stay null, so the one-unknown apply
                // types below match no sample.
                if (calcFactorList != this.calcFactorList_Unknown)
                {
                    sample = (Sample)calcFactor.Get_ParentObject("Sample");
                    stdComponet = (StdComponet)calcFactor.Get_ParentObject("StdComponet");
                }
            }

            MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
            ProgressingForm progressingForm = new ProgressingForm();
            progressingForm.totalCount = 2;
            progressingForm.Show();

            for (int i = 0; i < this.stepList.Count; i++)
            {
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].function == Step.enum_SupportedFunctions.Sample)
                    {
                        Sample sample_curStepList = (Sample)this.stepList[i];
                        if (sample_curStepList.calculations_usage != Calculations.enum_Usage.Standard)
                        {
                            // A sample is processed when there is no factor, when the factor does
                            // not target a single unknown, or when this sample is the factor's
                            // own.
                            if ((calcFactor == null) || ((calcFactor.applyType != CalcFactor.enum_ApplyType.ToAllStdComponetsOfOneUnknown) &&
                                (calcFactor.applyType != CalcFactor.enum_ApplyType.ToOneStdComponetOfOneUnknowns)) ||
                                (sample == sample_curStepList))
                            {
                                // Makes sure the calculations exist and are loaded from idle
                                // storage before use; they are released again after this sample.
                                sample_curStepList.CheckToCreate_calculations_And_CheckToDeSerializeFromIdle(this.Name);
                                // Modification detection is switched to SetToFalse while the
                                // components change and back to Normal afterwards, and the
                                // independent files are then marked modified once.
                                sample_curStepList.memberModified_DetectionDemand = MBRObj.enum_memberModified_DetectionDemand.SetToFalse;

                                for (int j = 0; j < sample_curStepList.calculations.stdComponetList.Count; j++)
                                {
                                    if (calcFactor != null)
                                    {
                                        progressingForm.Text
                                            = mainForm.phraseList["Updating"] + "---" + 
                                            sample_curStepList.Name + "---" + 
                                            this.standards.stdComponetList[j].Name + "---" + 
                                            calcFactor.Name;
                                    }
                                    else
                                    {
                                        progressingForm.Text
                                            = mainForm.phraseList["Updating"] + "---" + 
                                            sample_curStepList.Name + "---" +  
                                            this.standards.stdComponetList[j].Name;
                                    }


                                    if ((propagateCalcFactor == Standards.enum_PropagateCalcFactor.Add) ||
                                     (propagateCalcFactor == Standards.enum_PropagateCalcFactor.Insert) ||
                                     (propagateCalcFactor == Standards.enum_PropagateCalcFactor.Name))
                                    {
                                    }
                                    else if (propagateCalcFactor == Standards.enum_PropagateCalcFactor.ApplyType)
                                    {
                                        sample_curStepList.calculations.stdComponetList[j].Reverse_metaData_AsUnkown_ForAveragedPeakData();
                                    }
                                    else if ((propagateCalcFactor == Standards.enum_PropagateCalcFactor.Remove) ||
                                        (propagateCalcFactor == Standards.enum_PropagateCalcFactor.ToMultiplyOrDevide))
                                    {
                                        sample_curStepList.calculations.stdComponetList[j].Reverse_metaData_AsUnkown_ForAveragedPeakData();
                                    }
                                    else if (propagateCalcFactor == Standards.enum_PropagateCalcFactor.Factor)
                                    {
                                        if (calcFactor.applyType == CalcFactor.enum_ApplyType.ToAllStdComponetsOfAllUnknowns)
                                        {
                                            sample_curStepList.calculations.stdComponetList[j].Reverse_metaData_AsUnkown_ForAveragedPeakData();
                                        }
                                        else if (calcFactor.applyType == CalcFactor.enum_ApplyType.ToAllStdComponetsOfOneUnknown)
                                        {
                                            sample_curStepList.calculations.stdComponetList[j].Reverse_metaData_AsUnkown_ForAveragedPeakData();
                                        }
                                        else if (calcFactor.applyType == CalcFactor.enum_ApplyType.ToOneStdComponetOfAllUnknowns)
                                        {
                                            // Components are matched by name, not by object.
                                            if ( sample_curStepList.calculations.stdComponetList[j].Name == stdComponet.Name)
                                            {
                                                sample_curStepList.calculations.stdComponetList[j].Reverse_metaData_AsUnkown_ForAveragedPeakData();
                                            }
                                        }
                                        else if (calcFactor.applyType == CalcFactor.enum_ApplyType.ToOneStdComponetOfOneUnknowns)
                                        {
                                         
                                            if (sample_curStepList.calculations.stdComponetList[j].Name == stdComponet.Name)
                                            {
                                                sample_curStepList.calculations.stdComponetList[j].Reverse_metaData_AsUnkown_ForAveragedPeakData();
                                            }
                                        }
                                    }
                                }

                                sample_curStepList.memberModified_DetectionDemand = MBRObj.enum_memberModified_DetectionDemand.Normal;
                                sample_curStepList.MemberModified_InIndependentFiles = true;
                                sample_curStepList.calculations.CheckToReleaseLargeArrayForIdle();

                            }
                        }
                    }                
                }
            }
            progressingForm.Dispose();

        }


        /// <summary>
        /// Applies a factor change to the components of every affected non-standard sample and,
        /// except for Add, Insert and Name, recomputes the assays from the averaged peak data, with
        /// progress shown; the calculations grid is then refreshed on a new thread. For kinds other
        /// than Factor every non-standard sample is processed; for Factor only the samples the
        /// apply type covers. calcFactor may be null only when the kind is not Factor, since the
        /// Factor test reads its apply type.
        /// </summary>
        public void PropagateCalcFactor_Calculations(
            CalcFactor calcFactor, Standards.enum_PropagateCalcFactor propagateCalcFactor, int indexInList)
        {
            CalcFactorList calcFactorList = null;
            Sample sample = null;
            StdComponet stdComponet = null;

            if (calcFactor != null)
            {
                calcFactorList = (CalcFactorList)calcFactor.Get_ParentObject("CalcFactorList");
                // Parents are looked up for every non-null factor here, unlike in the reversing
                // method above.
                sample = (Sample)calcFactor.Get_ParentObject("Sample");
                stdComponet = (StdComponet)calcFactor.Get_ParentObject("StdComponet");           
            }

            MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
            ProgressingForm progressingForm = new ProgressingForm();
            progressingForm.totalCount = 2;
            progressingForm.Show();


            for (int i = 0; i < this.stepList.Count; i++)
            {
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].function == Step.enum_SupportedFunctions.Sample)
                    {
                        Sample sample_curStepList = (Sample)this.stepList[i];
                        if (sample_curStepList.calculations_usage != Calculations.enum_Usage.Standard)
                        {
                            // Example: Remove processes every non-standard sample, while Factor
                            // with ToAllStdComponetsOfOneUnknown processes only the factor's own
                            // sample.
                            if ((propagateCalcFactor == Standards.enum_PropagateCalcFactor.Name) ||
                                (propagateCalcFactor == Standards.enum_PropagateCalcFactor.Add) || 
                                (propagateCalcFactor == Standards.enum_PropagateCalcFactor.Insert) || 
                                (propagateCalcFactor == Standards.enum_PropagateCalcFactor.Remove) || 
                                (propagateCalcFactor == Standards.enum_PropagateCalcFactor.ToMultiplyOrDevide) ||
                                (propagateCalcFactor == Standards.enum_PropagateCalcFactor.ApplyType) ||
                            (
                                ((calcFactor.applyType != CalcFactor.enum_ApplyType.ToAllStdComponetsOfOneUnknown) &&
                                 (calcFactor.applyType != CalcFactor.enum_ApplyType.ToOneStdComponetOfOneUnknowns)) ||
                                (sample == sample_curStepList)))
                            {
                                sample_curStepList.CheckToCreate_calculations_And_CheckToDeSerializeFromIdle(this.Name);
                                sample_curStepList.memberModified_DetectionDemand = MBRObj.enum_memberModified_DetectionDemand.SetToFalse;

                                for (int j = 0; j < sample_curStepList.calculations.stdComponetList.Count; j++)
                                {
                                    if (calcFactor != null)
                                    {
                                        progressingForm.Text
                                            = mainForm.phraseList["Updating"] + "---" + 
                                            sample_curStepList.Name + "---" + 
                                            this.standards.stdComponetList[j].Name + "---" + 
                                            calcFactor.Name;
                                    }
                                    else
                                    {
                                        progressingForm.Text
                                            = mainForm.phraseList["Updating"] + "---" + 
                                            sample_curStepList.Name + "---" +  
                                            this.standards.stdComponetList[j].Name;
                                    }


                                    if ((propagateCalcFactor == Standards.enum_PropagateCalcFactor.Add) ||
                                     (propagateCalcFactor == Standards.enum_PropagateCalcFactor.Insert) ||
                                     (propagateCalcFactor == Standards.enum_PropagateCalcFactor.Name))
                                    {
                                        // Add, Insert and Name only carry the factor into the
                                        // component; no assay is recomputed for them.
                                        sample_curStepList.calculations.stdComponetList[j].PropagateCalcFactor(calcFactor, propagateCalcFactor, indexInList);
                                    }
                                    else if (propagateCalcFactor == Standards.enum_PropagateCalcFactor.ApplyType)
                                    {
                                        sample_curStepList.calculations.stdComponetList[j].PropagateCalcFactor(calcFactor, propagateCalcFactor, indexInList);
                                        sample_curStepList.calculations.stdComponetList[j].UpdateAssayCalculationOnlyFromAveragedPeakData();// required for calcFactor.applyType, 20160207
                                        
                                    }
                                    else if ((propagateCalcFactor == Standards.enum_PropagateCalcFactor.Remove) ||
                                        (propagateCalcFactor == Standards.enum_PropagateCalcFactor.ToMultiplyOrDevide))
                                    {
                                        sample_curStepList.calculations.stdComponetList[j].PropagateCalcFactor(calcFactor, propagateCalcFactor, indexInList);
                                        sample_curStepList.calculations.stdComponetList[j].UpdateAssayCalculationOnlyFromAveragedPeakData();// required for calcFactor.applyType, 20160207
                                    }
                                    else if (propagateCalcFactor == Standards.enum_PropagateCalcFactor.Factor)
                                    {
                                        if (calcFactor.applyType == CalcFactor.enum_ApplyType.ToAllStdComponetsOfAllUnknowns)
                                        {
                                            sample_curStepList.calculations.stdComponetList[j].PropagateCalcFactor(calcFactor, propagateCalcFactor, indexInList);
                                            sample_curStepList.calculations.stdComponetList[j].UpdateAssayCalculationOnlyFromAveragedPeakData();// required for calcFactor.applyType, 20160207
                                        }
                                        else if (calcFactor.applyType == CalcFactor.enum_ApplyType.ToAllStdComponetsOfOneUnknown)
                                        {
                                            sample_curStepList.calculations.stdComponetList[j].PropagateCalcFactor(calcFactor, propagateCalcFactor, indexInList);
                                            sample_curStepList.calculations.stdComponetList[j].UpdateAssayCalculationOnlyFromAveragedPeakData();// required for calcFactor.applyType, 20160207
                                        }
                                        else if (calcFactor.applyType == CalcFactor.enum_ApplyType.ToOneStdComponetOfAllUnknowns)
                                        {
                                            // One-component apply types change only the component
                                            // whose name matches the factor's component; the
                                            // others keep their values.
                                            if ( sample_curStepList.calculations.stdComponetList[j].Name == stdComponet.Name)
                                            {
                                                sample_curStepList.calculations.stdComponetList[j].PropagateCalcFactor(calcFactor, propagateCalcFactor, indexInList);
                                                sample_curStepList.calculations.stdComponetList[j].UpdateAssayCalculationOnlyFromAveragedPeakData();// required for calcFactor.applyType, 20160207
                                            }
                                        }
                                        else if (calcFactor.applyType == CalcFactor.enum_ApplyType.ToOneStdComponetOfOneUnknowns)
                                        {
                                         
                                            if (sample_curStepList.calculations.stdComponetList[j].Name == stdComponet.Name)
                                            {
                                                sample_curStepList.calculations.stdComponetList[j].PropagateCalcFactor(calcFactor, propagateCalcFactor, indexInList);
                                                sample_curStepList.calculations.stdComponetList[j].UpdateAssayCalculationOnlyFromAveragedPeakData();// required for calcFactor.applyType, 20160207
                                            }
                                        }
                                    }
                                }

                                sample_curStepList.memberModified_DetectionDemand = MBRObj.enum_memberModified_DetectionDemand.Normal;
                                sample_curStepList.MemberModified_InIndependentFiles = true;
                                sample_curStepList.calculations.CheckToReleaseLargeArrayForIdle();
                           }
                        }
                    }                
                }
            }
            progressingForm.Dispose();


            // The grid refresh starts only when the sequence form and the calculations control
            // both exist.
            if ((this.sequence_Form != null) && 
                (this.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl != null))
            {
                Thread thread = new Thread(new ThreadStart(
                    this.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl.Thread_gridControl_StdComponetList_Calculations_RefreshDataSource));
                thread.Start();
            }

        }
        
        /// <summary>
        /// Moves the retention times of non-fixed components to where their peaks were found in one
        /// run. Each peak of the first detector of the first time program that references a
        /// component gives new max, begin and end times, applied only when IsTimeExist returns null
        /// for them. When anything moved, the component grid is refreshed, or the sample
        /// calculations are rebuilt when that grid is not loaded.
        /// </summary>
        public void CheckToUpdateRTsOfStdComponets(SampleRun sampleRun)
        {
            GUI_TimeProgram gUI_TimeProgram = sampleRun.runnableSectionList.Get_GUI_TimeProgram(0);
            DetectorData detectorData = gUI_TimeProgram.detectorDataList[0];

            bool needUpdate = false;
            for (int p = 0; p < gUI_TimeProgram.detectorDataList[0].peakList.Count; p++)
            {
                Peak peak = detectorData.peakList[p];
                if (peak.randomID_StdComponet != -1)
                {
                    // The peak's component id must name a component in the standards; the result
                    // is used without a null test.
                    StdComponet stdComponet = this.standards.Get_StdComponet_randomID_StdComponet(peak.randomID_StdComponet);
                    if (!stdComponet.FixedTimeRange)
                    {
                        // A component with no parent carries the candidate times so IsTimeExist
                        // can compare them with the other components, with the real component
                        // passed alongside.
                        StdComponet stdComponet_Temp = new StdComponet(null);
                        // The times are read from the conditioned point list at the peak's max,
                        // begin and end indices.
                        stdComponet_Temp.Time = detectorData.detectorPointList_Conditioned[peak.indexInMatrix_Max].Time;
                        stdComponet_Temp.timeBegin_BalseLine = detectorData.detectorPointList_Conditioned[peak.indexInMatrix_Begin].Time;
                        stdComponet_Temp.timeEnd_BalseLine = detectorData.detectorPointList_Conditioned[peak.indexInMatrix_End].Time;
                        stdComponet_Temp.FixedTimeRange = stdComponet.FixedTimeRange;
                        
                        if (this.standards.stdComponetList.IsTimeExist(stdComponet_Temp, stdComponet) == null)
                        {
                            stdComponet.time = stdComponet_Temp.time;
                            stdComponet.timeBegin_BalseLine = stdComponet_Temp.timeBegin_BalseLine;
                            stdComponet.timeEnd_BalseLine = stdComponet_Temp.timeEnd_BalseLine;
                            needUpdate = true;
                        }

                    }
                }
            }

            if (needUpdate)
            {
                // The sequence form's control is read without a null test, so a form must be open.
                StdComponetList_UserControl stdComponetList_UserControl = this.sequence_Form.sequence_UserControl.stdComponetList_UserControl;
                if ((stdComponetList_UserControl != null) && stdComponetList_UserControl.loaded)
                {
                    // BeginInvoke posts the refresh to the control's UI thread without waiting for
                    // it.
                    Threadings.BeginInvoke(stdComponetList_UserControl,
                        stdComponetList_UserControl.gridControl_StdComponetList_RefreshDataSourceDelegate, new object[0]);
                }
                else
                {
                    this.CheckToUpdate_stdComponetList_Calculations(
                        this.sequence_Form.sequence_UserControl.stdComponetList_Calculations_UserControl, true, null);
                }

            }

        }


        /// <summary>
        /// Rebuilds the component lists of the sample calculations for every sample when
        /// notForSingleStep is true, or for the single matching step, with progress. After a full
        /// rebuild, or whenever step is null, the LCGC curve lists are rebuilt and the given
        /// calculations control and the calibration view are reloaded. Example: notForSingleStep
        /// false with step null updates no sample, yet still runs that final refresh.
        /// </summary>
        public void CheckToUpdate_stdComponetList_Calculations(
            StdComponetList_Calculations_UserControl stdComponetList_Calculations_UserControl, 
            bool notForSingleStep, Step step)
        {
            MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
            ProgressingForm progressingForm = new ProgressingForm();
            progressingForm.Show();
            progressingForm.totalCount = this.stepList.Count;
            for (int i = 0; i < this.stepList.Count; i++)
            {
                if (notForSingleStep || (!(step == null) && (step == this.stepList[i])))
                {
                    if (this.stepList[i].Exist)
                    {
                        if (this.stepList[i].function == Step.enum_SupportedFunctions.Sample)
                        {
                            Sample sample = (Sample)this.stepList[i];
                            sample.CheckToCreateDefaultMembers();
                            sample.calculations.CheckToDeSerializeFromIdle(this.Name);
                            // Progress shows the sample name, or its 1-based position when the
                            // name is empty.
                            if (sample.Name != "")
                            {
                                progressingForm.Text = mainForm.phraseList["Updating StdComponetList_Calculations"]
                                    + "..." + sample.Name;
                            }
                            else
                            {
                                progressingForm.Text = mainForm.phraseList["Updating StdComponetList_Calculations"]
                                    + "..." + sample.IndexInList_1_Based.ToString();
                            }

                            sample.calculations.CheckToUpdate_stdComponetList();
                            sample.calculations.CheckToReleaseLargeArrayForIdle();
                        }
                    }
                }
            }
            progressingForm.Dispose();

            if (notForSingleStep || (step == null))
            {
                // The curve lists follow the components as the samples' lists have just done: one
                // area and one height curve per component.
                if (this.standards.usage == Standards.enum_Usage.LCGC)
                {
                    this.standards.ClearTo_Update_caliCurveList();
                }
                if ((stdComponetList_Calculations_UserControl != null) && (stdComponetList_Calculations_UserControl.gridControl_StdComponetList_Calculations != null))
                {
                    stdComponetList_Calculations_UserControl.gridControl_StdComponetList_Calculations.RefreshDataSource();

                    stdComponetList_Calculations_UserControl.DO_Load_gridControl_StdComponetList_Calculations();
                    stdComponetList_Calculations_UserControl.Update_repositoryItemComboBox_DisplayedChannel();

                    if (stdComponetList_Calculations_UserControl.sequence_UserControl.caliCurves_UserControl != null)
                    {
                        stdComponetList_Calculations_UserControl.sequence_UserControl.caliCurves_UserControl.DoLoad();
                        stdComponetList_Calculations_UserControl.sequence_UserControl.caliCurves_UserControl.Update_repositoryItemComboBox_DisplayedChannel();
                    }
                }
            }
        }


        /// <summary>
        /// Wraps the full rebuild in a grid rebinding: the grid's data source is detached first so
        /// it does not read the list while it is rebuilt, then bound to the control's calculations
        /// component list and refreshed. Without a control it only runs the rebuild.
        /// </summary>
        public void CheckToUpdate_stdComponetList_Calculations(
            Sequence_UserControl sequence_UserControl) 
        {
            if (sequence_UserControl.stdComponetList_Calculations_UserControl == null)
            {
                this.CheckToUpdate_stdComponetList_Calculations(sequence_UserControl.stdComponetList_Calculations_UserControl, true, null);
                return;
            }
            sequence_UserControl.stdComponetList_Calculations_UserControl.gridControl_StdComponetList_Calculations.DataSource = null;

            this.CheckToUpdate_stdComponetList_Calculations(sequence_UserControl.stdComponetList_Calculations_UserControl, true, null);
            sequence_UserControl.stdComponetList_Calculations_UserControl.gridControl_StdComponetList_Calculations.DataSource
                = sequence_UserControl.stdComponetList_Calculations_UserControl.calculations.stdComponetList;

            sequence_UserControl.stdComponetList_Calculations_UserControl.gridControl_StdComponetList_Calculations.RefreshDataSource();

        }

        public void Update_stdComponetList_Calculations_UserControl(
            StdComponetList_Calculations_UserControl stdComponetList_Calculations_UserControl)
        {
            if (!this.enabled_UpdateControls_StdLevelList_Form)    return;

            if ((stdComponetList_Calculations_UserControl != null) && (stdComponetList_Calculations_UserControl.gridControl_StdComponetList_Calculations != null))
            {
                stdComponetList_Calculations_UserControl.gridControl_StdComponetList_Calculations.RefreshDataSource();
                stdComponetList_Calculations_UserControl.DO_Load_gridControl_StdComponetList_Calculations();
            }
        }

        #endregion

		#region "GPC"
        /// <summary>
        /// One stdComponet of GPC
        /// </summary>
        public void Remove_StdComponet_GPC(StdComponet stdComponet)
		{
            // Nothing is removed while a scheduler thread exists, so components cannot disappear
            // under a running sequence.
            if (this.stepsScheduler != null) return;

            // A null component skips the removal and the log entry but still runs every refresh
            // below.
            if (stdComponet != null)
            {
                this.AddModiLog(Standards.enum_ModiLog_Type.Standards_StdComponet_Remove.ToString(), stdComponet.Name + "--" + stdComponet.Time.ToString());
                this.standards.stdComponetList.Remove(stdComponet);
            }



            // Update Control Sample
            Sequence_UserControl sequence_UserControl = this.sequence_Form.sequence_UserControl;

            // The refreshes run in a set order: grids first, then the sample calculations, then
            // peak links to the remaining components, then the GPC curve list before the displayed
            // curves and the curve view that show it.
            if (sequence_UserControl.stdComponetList_UserControl != null)
            {
                sequence_UserControl.stdComponetList_UserControl.gridControl_StdComponetList.RefreshDataSource();
            }

            if (sequence_UserControl.stdLevelList_StdSamples_UserControl != null)
            {
                sequence_UserControl.stdLevelList_StdSamples_UserControl.gridControl_SampleList.RefreshDataSource();
            }

            if (sequence_UserControl.stdLevelList_StdComponets_UserControl != null)
            {
                sequence_UserControl.stdLevelList_StdComponets_UserControl.gridControl_StdComponetList.RefreshDataSource();
            }

            // Update metaData in Sample
            this.CheckToUpdate_stdComponetList_Calculations(sequence_UserControl);

            // Update randomID_StdComponet for the displayed date in graph and report
            this.CheckToSet_randomID_StdComponet_AllPeaks(null, Calculations.enum_Usage.Standard);

            // Update sequence_Form in case of Using in combox   
            if (sequence_UserControl.stdComponetList_Calculations_UserControl != null)
            {
                sequence_UserControl.stdComponetList_Calculations_UserControl.DoLoad();
            }

            // Update caliCurve Curve and List in Standard. 
            this.standards.ClearTo_Update_caliCurveList_GPC();

            // Update display data in Sample for displate according to referred peak search
            this.Update_displayedCurveList_All_SampleRuns_GUI_TimeProgram_detectorDataList();

            // Update CaliCurves
            if (sequence_UserControl.caliCurves_UserControl != null)
            {
                sequence_UserControl.caliCurves_UserControl.DoLoad();
            }

            // Update StdComponetList_SummaryReport
            this.stdComponetList_SummaryReport.UpdateAs_Standards();

		}
		#endregion GPC
		/// <summary>
		/// Redraws every open run form of this sequence whose sample passes the usage filter.
		/// Standard skips unknown samples, Unknown skips standards, SelectedSamples skips
		/// unselected samples, and any other usage passes all.
		/// </summary>
		public void Update_SampleRun_Form_All(StdComponetList stdComponetList, Calculations.enum_Usage usage)
		{
			MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
			for (int i = 0; i < mainForm.openedFormList.Count; i ++)
			{
				OpenedForm openedForm = (OpenedForm)mainForm.openedFormList[i];
				// Opened forms are told apart by the type name of the object they show; only
				// SampleRun objects whose parent sequence is this one count.
				if (openedForm.obj.GetType().Name == "SampleRun")
				{
					SampleRun sampleRun_curOpenedFormList = (SampleRun)openedForm.obj;
					Sequence sequence_curSampleRun = (Sequence)sampleRun_curOpenedFormList.Get_ParentObject("Sequence");
					if (sequence_curSampleRun == this)
					{
						Sample sample = (Sample)sampleRun_curOpenedFormList.Get_ParentObject("Sample");
						if (!((usage == Calculations.enum_Usage.Standard) && (sample.calculations_usage == Calculations.enum_Usage.Unknown)) &&
							!((usage == Calculations.enum_Usage.Unknown) && (sample.calculations_usage == Calculations.enum_Usage.Standard)) &&
							!((usage == Calculations.enum_Usage.SelectedSamples) && (!sample.Selected)))
						{
							if (sampleRun_curOpenedFormList.LinkedForm != null)
							{
								if (sampleRun_curOpenedFormList.LinkedForm.GetType().Name == "SampleRun_Form")
								{
									GUI_TimeProgram gUI_TimeProgram = sampleRun_curOpenedFormList.runnableSectionList.Get_GUI_TimeProgram(0);
									for (int j = 0; j < gUI_TimeProgram.detectorDataList.Count; j ++)
									{
										DetectorData detectorData = (DetectorData)gUI_TimeProgram.detectorDataList[j];
										detectorData.Update_SampleRun_Form();
									}
								}
							}
						}
					}
				}
			}

		}

        /// <summary>
        /// Re-runs peak identification on the samples passing the usage filter, either on every
        /// detector or only on the one at curDetectorData's index. The averaged-ready mutex is held
        /// throughout and, when asked, the enable flag is cleared for the duration and set to true
        /// afterwards. Each sample's calculations and each run are loaded from idle storage first
        /// and released after.
        /// </summary>
        public void UpdatePeakIdentification_AllPeaks(DetectorData curDetectorData, Calculations.enum_Usage usage,
            bool toDisable_enable_Sample_CheckToSet_AveragedReady)
        {
            this.using_enable_Sample_CheckToSet_AveragedReady.WaitOne();

            if (toDisable_enable_Sample_CheckToSet_AveragedReady)
            {
                this.enable_Sample_CheckToSet_AveragedReady = false;
            }

            for (int i = 0; i < this.stepList.Count; i++)
            {
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].function == Step.enum_SupportedFunctions.Sample)
                    {
                        Sample sample = (Sample)this.stepList[i];
                        if ((usage == Calculations.enum_Usage.Standard) && (sample.calculations_usage == Calculations.enum_Usage.Unknown))
                        {
                            continue;
                        }
                        if ((usage == Calculations.enum_Usage.Unknown) && (sample.calculations_usage == Calculations.enum_Usage.Standard))
                        {
                            continue;
                        }
                        if ((usage == Calculations.enum_Usage.SelectedSamples) && (!sample.Selected))
                        {
                            continue;
                        }
                       
                            sample.CheckToCreateDefaultMembers();
                            sample.calculations.CheckToDeSerializeFromIdle(this.Name);

                            for (int j = 0; j < sample.sampleRunList.Count; j++)
                            {
                                SampleRun sampleRun = sample.sampleRunList[j];
                                sampleRun.CheckToDeSerializeFromIdle(this.Name);

                                GUI_TimeProgram gUI_TimeProgram = sampleRun.runnableSectionList.Get_GUI_TimeProgram(0);

                                for (int k = 0; k < gUI_TimeProgram.detectorDataList.Count; k++)
                                {
                                    // With a given detector, only the entry at the same index in
                                    // each run is processed, and the loop then breaks.
                                    if (curDetectorData != null)
                                    {
                                        if (k != curDetectorData.IndexInList) continue;

                                        DetectorData detectorData_tmp = (DetectorData)gUI_TimeProgram.detectorDataList[k];
                                        detectorData_tmp.UpdatePeakIdentification();
                                        break;
                                    }
                                    else
                                    {
                                        DetectorData detectorData_tmp = (DetectorData)gUI_TimeProgram.detectorDataList[k];
                                        detectorData_tmp.UpdatePeakIdentification();
                                    }
                                }
                                sampleRun.CheckToReleaseLargeArrayForIdle();
                            }
                            sample.calculations.CheckToReleaseLargeArrayForIdle();
                      

                    }
                }
            }
            if (toDisable_enable_Sample_CheckToSet_AveragedReady)
            {
                this.enable_Sample_CheckToSet_AveragedReady = true;
            }

            this.using_enable_Sample_CheckToSet_AveragedReady.ReleaseMutex();
        }

        /// <summary>
        /// GPC variant: only unknown samples, every detector of each run's first time program,
        /// under the same mutex but without touching the enable flag.
        /// </summary>
        public void UpdatePeakIdentification_AllPeaks_GPCUnkown()
        {
            this.using_enable_Sample_CheckToSet_AveragedReady.WaitOne();

            for (int i = 0; i < this.stepList.Count; i++)
            {
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].function == Step.enum_SupportedFunctions.Sample)
                    {
                        Sample sample = (Sample)this.stepList[i];
                        if (sample.calculations_usage == Calculations.enum_Usage.Unknown)
                        {
                            sample.CheckToCreateDefaultMembers();
                            sample.calculations.CheckToDeSerializeFromIdle(this.Name);

                            for (int j = 0; j < sample.sampleRunList.Count; j++)
                            {
                                SampleRun sampleRun = sample.sampleRunList[j];
                                sampleRun.CheckToDeSerializeFromIdle(this.Name);

                                GUI_TimeProgram gUI_TimeProgram = sampleRun.runnableSectionList.Get_GUI_TimeProgram(0);

                                for (int k = 0; k < gUI_TimeProgram.detectorDataList.Count; k++)
                                {
                                    DetectorData detectorData_tmp = (DetectorData)gUI_TimeProgram.detectorDataList[k];
                                    detectorData_tmp.UpdatePeakIdentification();
                                }
                                sampleRun.CheckToReleaseLargeArrayForIdle();
                            }
                            sample.calculations.CheckToReleaseLargeArrayForIdle();
                        }


                    }
                }
            }
            this.using_enable_Sample_CheckToSet_AveragedReady.ReleaseMutex();
        }
        
        /// <summary>
        /// Dilutes the raw data of every detector of every run that is not acquiring, using
        /// samplingRate, and retunes peak search for the diluted curves. Each detector is claimed
        /// through its notIDCPI event with a wait of up to 10 seconds; a detector not freed in time
        /// is skipped. When at least one detector was diluted, peak identification, component
        /// links, metadata, standard curves and assays are all recomputed afterwards.
        /// </summary>
        public void Dilute_RawData(int samplingRate)
        {
            bool diluted = false;

            this.using_enable_Sample_CheckToSet_AveragedReady.WaitOne();
            this.enable_Sample_CheckToSet_AveragedReady = false;

            for (int i = 0; i < this.stepList.Count; i++)
			{
                if (this.stepList[i].Exist)
                {
                    // Sample steps are recognised here by type name rather than by the step's
                    // function.
                    if (this.stepList[i].GetType().Name == "Sample")
                    {
                        Sample sample = (Sample)this.stepList[i];
                        sample.calculations.CheckToDeSerializeFromIdle(this.Name);

                        for (int j = 0; j < sample.sampleRunList.Count; j++)
                        {
                            SampleRun sampleRun = sample.sampleRunList[j];
                            sampleRun.CheckToDeSerializeFromIdle(this.Name);

                            for (int k = 0; k < sampleRun.runnableSectionList.Count; k++)
                            {
                                if (sampleRun.runnableSectionList[k].GetType().Name == "GUI_TimeProgram")
                                {
                                    GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[k];
                                    // A non-null detector_Scheduler marks a time program that is
                                    // still acquiring; its data is left alone.
                                    if (gUI_TimeProgram.detector_Scheduler == null)
                                    {
                                        for (int l = 0; l < gUI_TimeProgram.detectorDataList.Count; l++)
                                        {
                                            DetectorData detectorData = (DetectorData)gUI_TimeProgram.detectorDataList[l];
                                            // WaitOne(10000, true) waits up to 10 s for the
                                            // detector to be free; Reset then holds it until the
                                            // Set below, so other users of notIDCPI wait
                                            // meanwhile.
                                            if (detectorData.notIDCPI.WaitOne(10000, true))
                                            {
                                                detectorData.notIDCPI.Reset();
                                                if (detectorData.Dilute_RawData(samplingRate))
                                                {
                                                    // to enlarge the window for the data for noisy curve
                                                    if (!diluted)
                                                    {
                                                        // Only the first successful dilution across the
                                                        // whole sequence sets the search windows of all
                                                        // components to 3.
                                                        for (int m = 0; m < this.standards.stdComponetList.Count; m++)
                                                        {
                                                            this.standards.stdComponetList[m].TimeSearchWindow = 3;
                                                        }
                                                        diluted = true;
                                                    }
                                                    detectorData.detectorCondition.SmoothingPoint = 5;
                                                    // LCGC and GPC get different fixed peak-search
                                                    // thresholds after a dilution; any other usage keeps
                                                    // its own.
                                                    if (this.standards.usage == Standards.enum_Usage.LCGC)
                                                    {
                                                        detectorData.pRCS.NoiseAmplititude = 0.005F;
                                                        detectorData.pRCS.MinPeakWidth = 0.001F;
                                                        detectorData.pRCS.MinPeakArea = 0.001F;
                                                        detectorData.pRCS.MinPeakHeight = 0.001F;
                                                    }
                                                    else if (this.standards.usage == Standards.enum_Usage.GPC)
                                                    {
                                                        detectorData.pRCS.noiseAmplititude = 0.5F;
                                                        detectorData.pRCS.minPeakWidth = 0.5F;
                                                        detectorData.pRCS.minPeakArea = 6;
                                                        detectorData.pRCS.minPeakHeight = 1;
                                                    }

                                                    detectorData.UpdateDetectorSignalConditionning();
                                                }
                                                else
                                                {
                                                    // When nothing was diluted, GPC thresholds are only
                                                    // raised to their floors, never lowered. Example:
                                                    // minPeakArea 2 becomes 6 while 8 stays 8, and
                                                    // noiseAmplititude 0.3 becomes 0.5.
                                                    if (this.standards.usage == Standards.enum_Usage.GPC)
                                                    {
                                                        if (detectorData.pRCS.noiseAmplititude < 0.5)
                                                        {
                                                            detectorData.pRCS.noiseAmplititude = 0.5F;
                                                        }

                                                        if (detectorData.pRCS.minPeakWidth < 0.5)
                                                        {
                                                            detectorData.pRCS.minPeakWidth = 0.5F;
                                                        }

                                                        if (detectorData.pRCS.minPeakArea < 6)
                                                        {
                                                            detectorData.pRCS.minPeakArea = 6F;
                                                        }

                                                        if (detectorData.pRCS.minPeakHeight < 1)
                                                        {
                                                            detectorData.pRCS.minPeakHeight = 1F;
                                                        }
                                                    }
                                                }
                                                detectorData.notIDCPI.Set();
                                            }
                                        }
                                    }
                                }
                            }
                            sampleRun.CheckToReleaseLargeArrayForIdle();
                        }
                        sample.calculations.CheckToReleaseLargeArrayForIdle();
                    }
                }
            }
            this.enable_Sample_CheckToSet_AveragedReady = true;
            this.using_enable_Sample_CheckToSet_AveragedReady.ReleaseMutex();

            // The recomputation follows the release; UpdatePeakIdentification_AllPeaks takes the
            // mutex again itself and clears the enable flag for its own duration.
            if (diluted)
            {
                this.UpdatePeakIdentification_AllPeaks(null, Calculations.enum_Usage.Both_Standard_Unknown, true);
                this.CheckToSet_randomID_StdComponet_AllPeaks(null, Calculations.enum_Usage.Both_Standard_Unknown);
                this.UpdateAll_MetaData(null, Calculations.enum_Usage.Both_Standard_Unknown);
                

                this.standards.UpdateAllStandardCurve();
                this.standards.CalculateAssay_Samples(null, false, null);

            }

        }


        /// <summary>
        /// Re-conditions the detector at detectorData's index in every run that is not acquiring,
        /// under the averaged-ready mutex with the enable flag cleared. Each detector is claimed
        /// through notIDCPI with a 10 s wait and skipped on timeout, and the acquiring check comes
        /// only after the claim. Every run's time program must hold a detector at that index.
        /// </summary>
        public void UpdateDetectorSignalConditionning(DetectorData detectorData)
        {
            this.using_enable_Sample_CheckToSet_AveragedReady.WaitOne();
            this.enable_Sample_CheckToSet_AveragedReady = false;

            for (int i = 0; i < this.stepList.Count; i++)
			{
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].GetType().Name == "Sample")
                    {
                        Sample sample = (Sample)this.stepList[i];
                        sample.CheckToCreateDefaultMembers();
                        sample.calculations.CheckToDeSerializeFromIdle(this.Name);

                        for (int j = 0; j < sample.sampleRunList.Count; j++)
                        {
                            SampleRun sampleRun = sample.sampleRunList[j];
                            sampleRun.CheckToDeSerializeFromIdle(this.Name);

                            for (int k = 0; k < sampleRun.runnableSectionList.Count; k++)
                            {
                                if (sampleRun.runnableSectionList[k].GetType().Name == "GUI_TimeProgram")
                                {
                                    GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[k];
                                    DetectorData detectorData_tmp = gUI_TimeProgram.detectorDataList[detectorData.IndexInList];
                                    if (detectorData_tmp.notIDCPI.WaitOne(10000, true))
                                    {
                                        detectorData_tmp.notIDCPI.Reset();

                                        if (gUI_TimeProgram.detector_Scheduler == null)
                                        {
                                            detectorData_tmp.UpdateDetectorSignalConditionning();
                                            for (int l = 0; l < gUI_TimeProgram.detectorDataList.Count; l++)
                                            {
                                                // for GPC
                                                this.CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage(gUI_TimeProgram.detectorDataList[l]);
                                            }
                                        }
                                        detectorData_tmp.notIDCPI.Set();
                                    }
                                }
                            }
                            sampleRun.CheckToReleaseLargeArrayForIdle();
                        }
                        sample.calculations.CheckToReleaseLargeArrayForIdle();
                    }
                }
            }
            this.enable_Sample_CheckToSet_AveragedReady = true;
            this.using_enable_Sample_CheckToSet_AveragedReady.ReleaseMutex();
		}
        /// <summary>
        /// Copies the noise-level settings of detectorData's PRCS into the detector at the same
        /// index in every run of every sample, the source detector included. Unlike the Update_
        /// methods it loads nothing from idle storage, and every run's time program must hold a
        /// detector at that index.
        /// </summary>
        public void CopyFrom_NoiseLevels(DetectorData detectorData)
        {
            for (int i = 0; i < this.stepList.Count; i++)
			{
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].GetType().Name == "Sample")
                    {
                        Sample sample = (Sample)this.stepList[i];
                        sample.CheckToCreateDefaultMembers();

                        for (int j = 0; j < sample.sampleRunList.Count; j++)
                        {
                            SampleRun sampleRun = sample.sampleRunList[j];

                            for (int k = 0; k < sampleRun.runnableSectionList.Count; k++)
                            {
                                if (sampleRun.runnableSectionList[k].GetType().Name == "GUI_TimeProgram")
                                {
                                    GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[k];
                                    gUI_TimeProgram.detectorDataList[detectorData.IndexInList].pRCS.CopyFrom_NoiseLevels(detectorData.pRCS);
                                }
                            }
                        } 
                    }
                }
            }
		}

        /// <summary>
        /// Refreshes the noise-level control of the same-index detector in every run where one
        /// exists and is not disposing, loading each run from idle storage around it.
        /// </summary>
        public void Update_NoiseLevels_PRCS_UserControl(DetectorData detectorData)
        {
            for (int i = 0; i < this.stepList.Count; i++)
            {
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].GetType().Name == "Sample")
                    {
                        Sample sample = (Sample)this.stepList[i];
                        sample.CheckToCreateDefaultMembers();
                        sample.calculations.CheckToDeSerializeFromIdle(this.Name);

                        for (int j = 0; j < sample.sampleRunList.Count; j++)
                        {
                            SampleRun sampleRun = sample.sampleRunList[j];
                            sampleRun.CheckToDeSerializeFromIdle(this.Name);

                            for (int k = 0; k < sampleRun.runnableSectionList.Count; k++)
                            {
                                if (sampleRun.runnableSectionList[k].GetType().Name == "GUI_TimeProgram")
                                {
                                    GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[k];
                                    if ((gUI_TimeProgram.detectorDataList[detectorData.IndexInList].noiseLevels_PRCS_UserControl != null) && 
                                        (!gUI_TimeProgram.detectorDataList[detectorData.IndexInList].noiseLevels_PRCS_UserControl.Disposing))
                                    {
                                        gUI_TimeProgram.detectorDataList[detectorData.IndexInList].noiseLevels_PRCS_UserControl.UpdateControls();
                                    }
                                }
                            }
                            sampleRun.CheckToReleaseLargeArrayForIdle();
                        }
                        sample.calculations.CheckToReleaseLargeArrayForIdle();
                    }
                }
            }
        }

		/// <summary>
		/// Copies the peak-size filters to the same-index detector of every run, skipping the
		/// source detector itself.
		/// </summary>
		public void CopyFrom_PeakSizeFilters(DetectorData detectorData)
		{
            for (int i = 0; i < this.stepList.Count; i++)
			{
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].GetType().Name == "Sample")
                    {
                        Sample sample = (Sample)this.stepList[i];
                        sample.CheckToCreateDefaultMembers();

                        for (int j = 0; j < sample.sampleRunList.Count; j++)
                        {
                            SampleRun sampleRun = sample.sampleRunList[j];

                            for (int k = 0; k < sampleRun.runnableSectionList.Count; k++)
                            {
                                if (sampleRun.runnableSectionList[k].GetType().Name == "GUI_TimeProgram")
                                {
                                    GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[k];
                                    // Reference comparison: the source's own entry is not copied
                                    // onto itself.
                                    if (gUI_TimeProgram.detectorDataList[detectorData.IndexInList] != detectorData)
                                    {
                                        gUI_TimeProgram.detectorDataList[detectorData.IndexInList].pRCS.CopyFrom_PeakSizeFilters(detectorData.pRCS);
                                    }
                                }
                            }
                        }
                    }
                }
            }
		}

        /// <summary>
        /// Refreshes the open, non-disposing peak-size filter controls of the same-index detector
        /// in every run, loading each run from idle storage around it.
        /// </summary>
        public void Update_PeakSizeFilters_PRCS_UserContro(DetectorData detectorData)
		{
            for (int i = 0; i < this.stepList.Count; i++)
			{
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].GetType().Name == "Sample")
                    {
                        Sample sample = (Sample)this.stepList[i];
                        sample.CheckToCreateDefaultMembers();
                        sample.calculations.CheckToDeSerializeFromIdle(this.Name);

                        for (int j = 0; j < sample.sampleRunList.Count; j++)
                        {
                            SampleRun sampleRun = sample.sampleRunList[j];
                            sampleRun.CheckToDeSerializeFromIdle(this.Name);

                            for (int k = 0; k < sampleRun.runnableSectionList.Count; k++)
                            {
                                if (sampleRun.runnableSectionList[k].GetType().Name == "GUI_TimeProgram")
                                {
                                    GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[k];
                                    if ((gUI_TimeProgram.detectorDataList[detectorData.IndexInList].peakSizeFilters_PRCS_UserControl != null) && 
                                        (!gUI_TimeProgram.detectorDataList[detectorData.IndexInList].peakSizeFilters_PRCS_UserControl.Disposing))
                                    {
                                        gUI_TimeProgram.detectorDataList[detectorData.IndexInList].peakSizeFilters_PRCS_UserControl.UpdateControls();
                                    }
                                }
                            }
                            sampleRun.CheckToReleaseLargeArrayForIdle();
                        }
                        sample.calculations.CheckToReleaseLargeArrayForIdle();
                    }
                }
            }
		}

        /// <summary>
        /// Copies the peak-time filters to the same-index detector of every run, the source
        /// included, without loading from idle storage.
        /// </summary>
        public void CopyFrom_PeakTimeFilters(DetectorData detectorData)
		{
            for (int i = 0; i < this.stepList.Count; i++)
			{
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].GetType().Name == "Sample")
                    {
                        Sample sample = (Sample)this.stepList[i];
                        sample.CheckToCreateDefaultMembers();

                        for (int j = 0; j < sample.sampleRunList.Count; j++)
                        {
                            SampleRun sampleRun = sample.sampleRunList[j];

                            for (int k = 0; k < sampleRun.runnableSectionList.Count; k++)
                            {
                                if (sampleRun.runnableSectionList[k].GetType().Name == "GUI_TimeProgram")
                                {
                                    GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[k];
                                    gUI_TimeProgram.detectorDataList[detectorData.IndexInList].pRCS.CopyFrom_PeakTimeFilters(detectorData.pRCS);
                                }
                            }
                        }
                    }
                }
            }
		}

        /// <summary>
        /// Refreshes the open peak-time filter controls of the same-index detector in every run.
        /// </summary>
        public void Update_PeakTimeFilters_PRCS_UserControl(DetectorData detectorData)
		{
            for (int i = 0; i < this.stepList.Count; i++)
			{
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].GetType().Name == "Sample")
                    {
                        Sample sample = (Sample)this.stepList[i];
                        sample.CheckToCreateDefaultMembers();
                        sample.calculations.CheckToDeSerializeFromIdle(this.Name);

                        for (int j = 0; j < sample.sampleRunList.Count; j++)
                        {
                            SampleRun sampleRun = sample.sampleRunList[j];
                            sampleRun.CheckToDeSerializeFromIdle(this.Name);

                            for (int k = 0; k < sampleRun.runnableSectionList.Count; k++)
                            {
                                if (sampleRun.runnableSectionList[k].GetType().Name == "GUI_TimeProgram")
                                {
                                    GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[k];
                                    if ((gUI_TimeProgram.detectorDataList[detectorData.IndexInList].peakTimeFilters_PRCS_UserControl != null) && 
                                        (!gUI_TimeProgram.detectorDataList[detectorData.IndexInList].peakTimeFilters_PRCS_UserControl.Disposing))
                                    {
                                        gUI_TimeProgram.detectorDataList[detectorData.IndexInList].peakTimeFilters_PRCS_UserControl.UpdateControls();
                                    }
                                }
                            }
                            sampleRun.CheckToReleaseLargeArrayForIdle();
                        }
                        sample.calculations.CheckToReleaseLargeArrayForIdle();
                    }
                }
            }
		}

        /// <summary>
        /// Copies the peak-search settings to the same-index detector of every run, the source
        /// included.
        /// </summary>
        public void CopyFrom_PeakSearch(DetectorData detectorData)
		{
            for (int i = 0; i < this.stepList.Count; i++)
			{
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].GetType().Name == "Sample")
                    {
                        Sample sample = (Sample)this.stepList[i];
                        sample.CheckToCreateDefaultMembers();

                        for (int j = 0; j < sample.sampleRunList.Count; j++)
                        {
                            SampleRun sampleRun = sample.sampleRunList[j];

                            for (int k = 0; k < sampleRun.runnableSectionList.Count; k++)
                            {
                                if (sampleRun.runnableSectionList[k].GetType().Name == "GUI_TimeProgram")
                                {
                                    GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[k];
                                    gUI_TimeProgram.detectorDataList[detectorData.IndexInList].pRCS.CopyFrom_PeakSearch(detectorData.pRCS);
                                }
                            }
                        }
                    }
                }
            }
		}

        /// <summary>
        /// Refreshes the open peak-search controls of the same-index detector in every run.
        /// </summary>
        public void Update_PeakSearch_UserControl(DetectorData detectorData)
		{
            for (int i = 0; i < this.stepList.Count; i++)
            {
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].GetType().Name == "Sample")
                    {
                        Sample sample = (Sample)this.stepList[i];
                        sample.CheckToCreateDefaultMembers();
                        sample.calculations.CheckToDeSerializeFromIdle(this.Name);

                        for (int j = 0; j < sample.sampleRunList.Count; j++)
                        {
                            SampleRun sampleRun = sample.sampleRunList[j];
                            sampleRun.CheckToDeSerializeFromIdle(this.Name);

                            for (int k = 0; k < sampleRun.runnableSectionList.Count; k++)
                            {
                                if (sampleRun.runnableSectionList[k].GetType().Name == "GUI_TimeProgram")
                                {
                                    GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[k];
                                    if ((gUI_TimeProgram.detectorDataList[detectorData.IndexInList].peakSearch_UserControl != null) && 
                                        (!gUI_TimeProgram.detectorDataList[detectorData.IndexInList].peakSearch_UserControl.Disposing))
                                    {
                                        gUI_TimeProgram.detectorDataList[detectorData.IndexInList].peakSearch_UserControl.UpdateControls();
                                    }
                                }
                            }
                            sampleRun.CheckToReleaseLargeArrayForIdle();
                        }
                        sample.calculations.CheckToReleaseLargeArrayForIdle();
                    }
                }
            }
		}

        /// <summary>
        /// Copies the detector condition to the same-index detector of every run, the source
        /// included.
        /// </summary>
        public void CopyFrom_DetectorCondition(DetectorData detectorData)
		{
            for (int i = 0; i < this.stepList.Count; i++)
			{
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].GetType().Name == "Sample")
                    {
                        Sample sample = (Sample)this.stepList[i];
                        sample.CheckToCreateDefaultMembers();

                        for (int j = 0; j < sample.sampleRunList.Count; j++)
                        {
                            SampleRun sampleRun = sample.sampleRunList[j];

                            for (int k = 0; k < sampleRun.runnableSectionList.Count; k++)
                            {
                                if (sampleRun.runnableSectionList[k].GetType().Name == "GUI_TimeProgram")
                                {
                                    GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[k];
                                    gUI_TimeProgram.detectorDataList[detectorData.IndexInList].detectorCondition.CopyFrom(detectorData.detectorCondition);
                                }
                            }
                        }
                    }
                }
            }

		}

        /// <summary>
        /// Refreshes the open detector condition controls of the same-index detector in every run.
        /// </summary>
        public void Update_DetectorCondition_UserControl(DetectorData detectorData)
        {
            for (int i = 0; i < this.stepList.Count; i++)
            {
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].GetType().Name == "Sample")
                    {
                        Sample sample = (Sample)this.stepList[i];
                        sample.CheckToCreateDefaultMembers();
                        sample.calculations.CheckToDeSerializeFromIdle(this.Name);

                        for (int j = 0; j < sample.sampleRunList.Count; j++)
                        {
                            SampleRun sampleRun = sample.sampleRunList[j];
                            sampleRun.CheckToDeSerializeFromIdle(this.Name);

                            for (int k = 0; k < sampleRun.runnableSectionList.Count; k++)
                            {
                                if (sampleRun.runnableSectionList[k].GetType().Name == "GUI_TimeProgram")
                                {
                                    GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[k];
                                    if (gUI_TimeProgram.detectorDataList[detectorData.IndexInList].detectorCondition_UserControl != null)
                                    {
                                        if (!gUI_TimeProgram.detectorDataList[detectorData.IndexInList].detectorCondition_UserControl.Disposing)
                                        {
                                            gUI_TimeProgram.detectorDataList[detectorData.IndexInList].detectorCondition_UserControl.UpdateControls();
                                        }
                                    }
                                }
                            }
                            sampleRun.CheckToReleaseLargeArrayForIdle();
                        }
                        sample.calculations.CheckToReleaseLargeArrayForIdle();
                    }
                }
            }
        }

        /// <summary>
        /// Spreads all of detectorData's settings to the same-index detector of every run; each
        /// copy is followed by the refresh of the matching open controls, so they show the copied
        /// values.
        /// </summary>
        public void Update_PeakFilters(DetectorData detectorData)
        {
            this.CopyFrom_DetectorCondition(detectorData);

            this.CopyFrom_NoiseLevels(detectorData);
            this.Update_NoiseLevels_PRCS_UserControl(detectorData);

            this.CopyFrom_DetectorCondition(detectorData);
            this.Update_DetectorCondition_UserControl(detectorData);

            this.CopyFrom_PeakSearch(detectorData);
            this.Update_PeakSearch_UserControl(detectorData);

            this.CopyFrom_PeakSizeFilters(detectorData);
            this.Update_PeakSizeFilters_PRCS_UserContro(detectorData);

            this.CopyFrom_PeakTimeFilters(detectorData);
            this.Update_PeakTimeFilters_PRCS_UserControl(detectorData);

        }

        /// <summary>
        /// Assigns detectorData's list view filter to the same-index detector of every run; nothing
        /// is loaded from idle storage and no control is refreshed here, which
        /// Update_UserControls_PeakListViewFilter does.
        /// </summary>
        public void CopyFrom_PeakListViewFilter(DetectorData detectorData)
        {
            for (int i = 0; i < this.stepList.Count; i++)
            {
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].GetType().Name == "Sample")
                    {
                        Sample sample = (Sample)this.stepList[i];
                        sample.CheckToCreateDefaultMembers();

                        for (int j = 0; j < sample.sampleRunList.Count; j++)
                        {
                            SampleRun sampleRun = sample.sampleRunList[j];

                            for (int k = 0; k < sampleRun.runnableSectionList.Count; k++)
                            {
                                if (sampleRun.runnableSectionList[k].GetType().Name == "GUI_TimeProgram")
                                {
                                    GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[k];
                                    gUI_TimeProgram.detectorDataList[detectorData.IndexInList].peakListViewFilters = detectorData.peakListViewFilters;
                                }
                            }
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Makes every other component's level list a copy of the referenced component's levels,
		/// field by field, then updates the metadata of each sample that the levels point to.
		/// </summary>
		public void CopyFrom_StdLevelList(StdComponet stdComponet_Referenced)
        {
            for (int i = 0; i < this.standards.stdComponetList.Count; i++)
            {
                StdComponet stdComponet_tmp = this.standards.stdComponetList[i];
                if (stdComponet_tmp != stdComponet_Referenced)
                {
                    // Existing levels are dropped, so afterwards levels match only by position; a
                    // component that had more levels loses the extra ones.
                    stdComponet_tmp.stdLevelList.Clear();
                    for (int j = 0; j < stdComponet_Referenced.stdLevelList.Count; j++)
                    {
                        StdLevel stdLevel_tmp = new StdLevel(stdComponet_tmp.stdLevelList);
                        stdComponet_tmp.stdLevelList.Add(stdLevel_tmp);
                        // IncludedForCalc is set through its property while the other values are
                        // copied as fields.
                        stdLevel_tmp.IncludedForCalc = stdComponet_Referenced.stdLevelList[j].includedForCalc;
                        stdLevel_tmp.conc = stdComponet_Referenced.stdLevelList[j].conc;
                        stdLevel_tmp.concUnit = stdComponet_Referenced.stdLevelList[j].concUnit;
                        stdLevel_tmp.gPC_aCnst = stdComponet_Referenced.stdLevelList[j].gPC_aCnst;
                        stdLevel_tmp.gPC_KCnst = stdComponet_Referenced.stdLevelList[j].gPC_KCnst;
                        stdLevel_tmp.usedDataChannel = stdComponet_Referenced.stdLevelList[j].usedDataChannel;
                        stdLevel_tmp.randomID_Sample = stdComponet_Referenced.stdLevelList[j].randomID_Sample;  
                    }
                }
            }


            for (int j = 0; j < stdComponet_Referenced.stdLevelList.Count; j++)
            {
                StdLevel stdLevel_tmp = stdComponet_Referenced.stdLevelList[j]; 
                // Each level's sample id must name a sample in the step list; the result is used
                // without a null test.
                Sample sample = this.Get_Sample(stdLevel_tmp.randomID_Sample);
                sample.CheckToCreateDefaultMembers();

                sample.UpdateAll_MetaData(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, false, null);
            }
        }

        /// <summary>
        /// Redraws the curve control and posts a filtered-peak-list retrieval to the peak control
        /// of the same-index detector in every run, for controls that exist and are not disposing.
        /// </summary>
        public void Update_UserControls_PeakListViewFilter(DetectorData detectorData)
        {
            for (int i = 0; i < this.stepList.Count; i++)
            {
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].GetType().Name == "Sample")
                    {
                        Sample sample = (Sample)this.stepList[i];
                        sample.CheckToCreateDefaultMembers();

                        for (int j = 0; j < sample.sampleRunList.Count; j++)
                        {
                            SampleRun sampleRun = sample.sampleRunList[j];

                            for (int k = 0; k < sampleRun.runnableSectionList.Count; k++)
                            {
                                if (sampleRun.runnableSectionList[k].GetType().Name == "GUI_TimeProgram")
                                {
                                    GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[k];
                                    DetectorCurve_UserControl detectorCurve_UserControl
                                        = gUI_TimeProgram.detectorDataList[detectorData.IndexInList].detectorCurve_UserControl;
                                    if ((detectorCurve_UserControl != null) && (!detectorCurve_UserControl.Disposing))
                                    {
                                        detectorCurve_UserControl.Refresh();
                                    }

                                    DetectorPeak_UserControl detectorPeak_UserControl
                                        = gUI_TimeProgram.detectorDataList[detectorData.IndexInList].detectorPeak_UserControl;
                                    if ((detectorPeak_UserControl != null) && (!detectorPeak_UserControl.Disposing))
                                    {
                                        // BeginInvoke lets the peak control's UI thread re-filter
                                        // while this loop continues; the purpose value and the two
                                        // numbers are passed to the delegate as given.
                                        detectorPeak_UserControl.BeginInvoke(
                                            detectorPeak_UserControl.update_peakList_Filtered_Delegate,
                                            DetectorPeak_UserControl.enum_Update_peakList_Filtered_Purposes.Retrieve_PeakList_Filtered, 0, -1);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Recomputes averaged values through CheckToSet_AveragedReady for the samples passing the
		/// usage filter, on one detector index or on all. GPC unknowns are skipped. Each run loads
		/// only its calculations and peak lists from idle storage and releases them again.
		/// </summary>
		public void UpdateAll_MetaData(
            DetectorData curDetectorData, Calculations.enum_Usage usage)
		{
			#region "if section > other codes"
			// Following code is to calculate averaged value
			MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
            ProgressingForm progressingForm = new ProgressingForm();
			progressingForm.Show();
            progressingForm.Text = mainForm.phraseList["Update data"];

            // Progress stays fixed at 5 of 10, so the bar shows activity while the text names the
            // current sample.
            progressingForm.totalCount = 10;
            progressingForm.UpdateProgressingControls(5);

			for (int i = 0; i < this.stepList.Count; i ++)
			{
				if (this.stepList[i].Exist)
				{
					if (this.stepList[i].function == Step.enum_SupportedFunctions.Sample)
					{
						Sample sample = (Sample)this.stepList[i];
						if (!((usage == Calculations.enum_Usage.Standard) && (sample.calculations_usage == Calculations.enum_Usage.Unknown)) &&
							!((usage == Calculations.enum_Usage.Unknown) && (sample.calculations_usage == Calculations.enum_Usage.Standard)) &&
							!((usage == Calculations.enum_Usage.SelectedSamples) && (!sample.Selected)))
						{
                            if (!((this.standards.usage == Standards.enum_Usage.GPC) && 
                                (sample.calculations_usage == Calculations.enum_Usage.Unknown)))
                            {
                                sample.CheckToCreateDefaultMembers();
                                sample.calculations.CheckToDeSerializeFromIdle(this.Name);

                                progressingForm.Text = mainForm.phraseList["Update data"]
                                    + ", " + mainForm.phraseList["Sample"] + ": " + sample.Name;

                                for (int j = 0; j < sample.sampleRunList.Count; j++)
                                {
                                    SampleRun sampleRun = sample.sampleRunList[j];
                                    sampleRun.CheckToDeSerializeFromIdle_calculations_peakList(this.Name);

                                    GUI_TimeProgram gUI_TimeProgram = sampleRun.runnableSectionList.Get_GUI_TimeProgram(0);

                                    for (int k = 0; k < gUI_TimeProgram.detectorDataList.Count; k++)
                                    {
                                        if (curDetectorData != null)
                                        {
                                            if (k != curDetectorData.IndexInList)
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                DetectorData detectorData_tmp = (DetectorData)gUI_TimeProgram.detectorDataList[k];
                                                detectorData_tmp.CheckToSet_AveragedReady(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic,
                                                    false, null);

                                                break;
                                            }
                                        }
                                        else
                                        {
                                            DetectorData detectorData_tmp = (DetectorData)gUI_TimeProgram.detectorDataList[k];
                                            detectorData_tmp.CheckToSet_AveragedReady(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic,
                                                false, null);
                                        }
                                    }
                                    sampleRun.CheckToReleaseLargeArrayForIdle_calculations_peakList();
                                }
                                sample.calculations.CheckToReleaseLargeArrayForIdle();
                            }
                        }
					}
				}
			}
			progressingForm.Dispose();
			#endregion
		}
        public void UpdateAll_MetaData_CalcPercentAreaAndPercentHeightOfFilteredPeaks_CheckToSet_AveragedReady()
        {
        }
        /// <summary>
        /// Re-links the peaks of the samples passing the usage filter to the standard components,
        /// on one detector index or on all; GPC unknowns are skipped and each run is fully loaded
        /// from idle storage.
        /// </summary>
        public void CheckToSet_randomID_StdComponet_AllPeaks(
            DetectorData curDetectorData, Calculations.enum_Usage usage)
		{
			for (int i = 0; i < this.stepList.Count; i ++)
			{
				if (this.stepList[i].Exist)
				{
					if (this.stepList[i].GetType().Name == "Sample")
					{
						Sample sample = (Sample)this.stepList[i];
						if (!((usage == Calculations.enum_Usage.Standard) && (sample.calculations_usage == Calculations.enum_Usage.Unknown)) &&
							!((usage == Calculations.enum_Usage.Unknown) && (sample.calculations_usage == Calculations.enum_Usage.Standard)) &&
							!((usage == Calculations.enum_Usage.SelectedSamples) && (!sample.Selected)))
						{
                            if (!((this.standards.usage == Standards.enum_Usage.GPC) && 
                                (sample.calculations_usage == Calculations.enum_Usage.Unknown)))
                            {
                                sample.CheckToCreateDefaultMembers();
                                sample.calculations.CheckToDeSerializeFromIdle(this.Name);
                                for (int j = 0; j < sample.sampleRunList.Count; j ++)
                                {
                                    SampleRun sampleRun = sample.sampleRunList[j];
                                    sampleRun.CheckToDeSerializeFromIdle(this.Name);

                                    GUI_TimeProgram gUI_TimeProgram = sampleRun.runnableSectionList.Get_GUI_TimeProgram(0);

                                    for (int k = 0; k < gUI_TimeProgram.detectorDataList.Count; k ++)
                                    {
                                        if (curDetectorData != null)
                                        {
                                            if (k != curDetectorData.IndexInList)
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                DetectorData detectorData_tmp = (DetectorData)gUI_TimeProgram.detectorDataList[k];
                                                detectorData_tmp.CheckToSet_randomID_StdComponet_AllPeaks();
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            DetectorData detectorData_tmp = (DetectorData)gUI_TimeProgram.detectorDataList[k];
                                            detectorData_tmp.CheckToSet_randomID_StdComponet_AllPeaks();
                                        }
                                    }
                                    sampleRun.CheckToReleaseLargeArrayForIdle();
                                }
                                sample.calculations.CheckToReleaseLargeArrayForIdle();
                            }
						}
                            
					}
				}
			}
		}

		/// <summary>
		/// Unlinks the given component from the filtered peaks of the samples passing the usage
		/// filter, skipping GPC unknowns. In each detector only the first matching filtered peak is
		/// cleared: its id becomes -1 and its name empty.
		/// </summary>
		public void CheckToClear_randomID_StdComponet_All(StdComponet stdComponet, Calculations.enum_Usage usage)
		{
			MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
			ProgressingForm progressingForm = new ProgressingForm();
			progressingForm.Show();
			progressingForm.totalCount = this.stepList.Count;
			for (int i = 0; i < this.stepList.Count; i ++)
			{
				if (this.stepList[i].Exist)
				{
					if (this.stepList[i].GetType().Name == "Sample")
					{
						Sample sample = (Sample)this.stepList[i];
						if (!((usage == Calculations.enum_Usage.Standard) && (sample.calculations_usage == Calculations.enum_Usage.Unknown)) &&
							!((usage == Calculations.enum_Usage.Unknown) && (sample.calculations_usage == Calculations.enum_Usage.Standard)) &&
							!((usage == Calculations.enum_Usage.SelectedSamples) && (!sample.Selected)))
						{
                            if (!((this.standards.usage == Standards.enum_Usage.GPC) && 
                                (sample.calculations_usage == Calculations.enum_Usage.Unknown)))
                            {
                                sample.CheckToCreateDefaultMembers();
                                sample.calculations.CheckToDeSerializeFromIdle(this.Name);

                                progressingForm.Text = mainForm.phraseList["Clearing Referenced Peak"]
                                    + "..." + sample.Name;

                                for (int j = 0; j < sample.sampleRunList.Count; j++)
                                {
                                    SampleRun sampleRun = sample.sampleRunList[j];
                                    sampleRun.CheckToDeSerializeFromIdle(this.Name);

                                    GUI_TimeProgram gUI_TimeProgram = sampleRun.runnableSectionList.Get_GUI_TimeProgram(0);
                                    for (int l = 0; l < gUI_TimeProgram.detectorDataList.Count; l++)
                                    {
                                        DetectorData detectorData = (DetectorData)gUI_TimeProgram.detectorDataList[l];
                                        for (int p = 0; p < detectorData.peakList.Count; p ++)
                                        {
                                            Peak peak = detectorData.peakList[p];
                                            if ((peak.function == Peak.enum_SupportedFunctions.Filtered) && (peak.randomID_StdComponet == stdComponet.randomID))
                                            {
                                                peak.randomID_StdComponet = -1;
                                                peak.Name = "";
                                                // Stops at the first match, so a second peak linked
                                                // to the same component in that detector keeps its
                                                // link.
                                                break;
                                            }
                                        }
                                    }
                                    sampleRun.CheckToReleaseLargeArrayForIdle();
                                }
                                sample.calculations.CheckToReleaseLargeArrayForIdle();
                            }
                        }
					}
				}
			}
			progressingForm.Dispose();
		}


        /// <summary>
        /// Renames, in every non-standard sample, the first peak of each detector whose GPC unknown
        /// id matches, and gives the same name to the linked peak in the sample's GPC averaged peak
        /// list for that detector.
        /// </summary>
        public void CheckToSet_Name_ReferredPeaks_AllSample_GPCUnkown(int randomID_StdComponet_GPCUnkown, string newPeakName)
        {
            for (int i = 0; i < this.stepList.Count; i++)
            {
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].function == Step.enum_SupportedFunctions.Sample)
                    {
                        Sample sample = (Sample)this.stepList[i];
                        if (sample.calculations_usage != Calculations.enum_Usage.Standard)
                        {
                            sample.CheckToCreateDefaultMembers();
                            sample.calculations.CheckToDeSerializeFromIdle(this.Name);

                            for (int j = 0; j < sample.sampleRunList.Count; j++)
                            {
                                SampleRun sampleRun = sample.sampleRunList[j];
                                sampleRun.CheckToDeSerializeFromIdle(this.Name);

                                for (int k = 0; k < sampleRun.runnableSectionList.Count; k++)
                                {
                                    if (sampleRun.runnableSectionList[k].GetType().Name == "GUI_TimeProgram")
                                    {
                                        GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[k];

                                        for (int l = 0; l < gUI_TimeProgram.detectorDataList.Count; l++)
                                        {
                                            DetectorData detectorData = (DetectorData)gUI_TimeProgram.detectorDataList[l];

                                            for (int p = 0; p < detectorData.peakList.Count; p++)
                                            {
                                                Peak peak = detectorData.peakList[p];
                                                if (peak.randomID_StdComponet_GPCUnkown == randomID_StdComponet_GPCUnkown)
                                                {
                                                    peak.Name = newPeakName;

                                                    // The averaged list is indexed by the detector's
                                                    // position and must hold a peak for the renamed
                                                    // peak's component id; the lookup result is used
                                                    // without a null test.
                                                    PeakList peakList = sample.calculations.gPC_AveragedPeakListList[detectorData.IndexInList];
                                                    Peak peak_gPCFitting = peakList.GetPeak_randomID_StdComponet(peak.randomID_StdComponet);
                                                    peak_gPCFitting.Name = peak.name;

                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                sampleRun.CheckToReleaseLargeArrayForIdle();
                            }
                            sample.calculations.CheckToReleaseLargeArrayForIdle();
                        }

                    }
                }
            }
        }

        #region "Serialization"
		/// <summary>
		/// Saves the sequence into folderToSaveTo. The structure file is rewritten when the
		/// sequence is modified, when a previous folder is given, or when memberModified_Original
		/// is true; otherwise only the step list saves its own files. A rewrite also copies the
		/// structure file to a backup beside it and, with external backup on, to two names in the
		/// per-user backup folder. Both modified flags are cleared at the end.
		/// </summary>
		public void Serialize(string folderToSaveTo, string folderToSaveTo_Prev, bool memberModified_Original)
		{
            // Decided before Name changes, from the backup folder of the folder Name held until
            // now: when neither structure file is there yet, the whole folder is copied over after
            // saving.
            bool firstTimeToBackup = false;
            string sequencePath_ExternalDuplicatedBackup = GetSequencePath_ExternalDuplicatedBackup(this.Name);       
            if ((!File.Exists(sequencePath_ExternalDuplicatedBackup + "\\" + "sequence_structure.bin")) && 
                 (!File.Exists(sequencePath_ExternalDuplicatedBackup + "\\" + "sequence_structure_Backup.bin")))
            {
                firstTimeToBackup = true;
            }

			// Lock order: the user mutex first, then the serialization event, which is waited on
			// and reset so it stays reset until the save ends.
			usingUserSerialization.WaitOne();
			notUsingSerialization.WaitOne();	
			notUsingSerialization.Reset();

			if (!Directory.Exists(folderToSaveTo + "\\" + "RawDataFiles_TXT"))
			{
				  Directory.CreateDirectory(folderToSaveTo + "\\" + "RawDataFiles_TXT");
			}
			Stream stream = null;
			IFormatter formatter = null;

			// Setting Name to a different folder marks the sequence modified through the setter,
			// so the test below passes and a save to a new folder always writes the structure
			// file.
			this.Name = folderToSaveTo;		

			if (this.MemberModified || (folderToSaveTo_Prev != "") || memberModified_Original)
			{
				string structureFileName = folderToSaveTo + "\\" + "sequence_structure" + ".bin";
				// FileMode.Create truncates an existing structure file.
				stream = new FileStream(structureFileName,
					FileMode.Create,
					FileAccess.Write, FileShare.Read);
				formatter = new BinaryFormatter();           

				// serialize sequence structure
				base.Serialize(stream, formatter);
 
                // Externally serialized members
				formatter.Serialize(stream, this.instrumentServer_IPAdd);

                // Each list is written as its count followed by its strings. DeSerialize reads
                // every value back in exactly this order, so a new field has to go in at the same
                // position on both sides, behind a version test when reading.
                formatter.Serialize(stream, this.descriptions.Count);
                for (int i = 0; i < this.descriptions.Count; i ++)
                {
                    formatter.Serialize(stream, (string)this.descriptions[i]);
                }

                formatter.Serialize(stream, this.instrumentDescriptions.Count);
                for (int i = 0; i < this.instrumentDescriptions.Count; i ++)
                {
                    formatter.Serialize(stream, (string)this.instrumentDescriptions[i]);
                }

                formatter.Serialize(stream, this.operationDescriptions.Count);
                for (int i = 0; i < this.operationDescriptions.Count; i ++)
                {
                    formatter.Serialize(stream, (string)this.operationDescriptions[i]);
                }

                formatter.Serialize(stream, this.sampleRun_GUI_TimeProgram_StartType);

                formatter.Serialize(stream, this.sampleRun_GUI_TimeProgram_Start_DO_Period);

                formatter.Serialize(stream, this.theoreticalPlateNumberStandard);

                // function
                formatter.Serialize(stream, this.function);

                // Sub-objects write themselves into the same stream in turn, in the order
                // DeSerialize expects.
                this.gUI_TimeProgramStopOptions.Serialize(stream, formatter);


				formatter.Serialize(stream, this.autoUnknownCalculationWhileStandardChanged);
                formatter.Serialize(stream, this.calculationOnlyForUnknownsSamplesAfterAdditionalStandard);

				formatter.Serialize(stream, this.autoDisplayRangeWhileRunning);

                this.displayRangeWhileRunning.Serialize(stream, formatter);
                
                this.fCSliceList.Serialize(stream, formatter);


                this.usedDetectorList.Serialize(stream, formatter);
                this.usedCE_HVList.Serialize(stream, formatter);
                this.usedPumpList.Serialize(stream, formatter);
                this.usedTTLInList.Serialize(stream, formatter);
                this.usedTTLOutPutList.Serialize(stream, formatter);
                this.usedValveOnOffList.Serialize(stream, formatter);

                this.standards.Serialize(stream, formatter);
                this.calcFactorList_Standard.Serialize(stream, formatter);
                this.calcFactorList_Unknown.Serialize(stream, formatter);

                // The step list receives both folders and the original flag along with the stream.
                this.stepList.Serialize(folderToSaveTo, folderToSaveTo_Prev, memberModified_Original, stream, formatter);

                // printModuleList
                this.printModuleList.Serialize(stream, formatter);

                // displayedPeakPropertyList_SummaryReport
                this.displayedPeakPropertyList_SummaryReport.Serialize(stream, formatter);

                // stdComponetList_SummaryReport
                this.stdComponetList_SummaryReport.Serialize(stream, formatter);

                stream.Close();

				// for backup
                string structureFileName_Backup = folderToSaveTo + "\\" + "sequence_structure_Backup" + ".bin";
                // The backup is a byte copy of the file just closed and overwrites any older
                // backup.
                File.Copy(structureFileName, structureFileName_Backup, true);

                if (this.externalDuplicatedBackup)
                {
                    // Both external names receive the same freshly written structure file.
                    string structureFileName_ExternalDuplicatedBackup = this.GetSequencePath_ExternalDuplicatedBackup(folderToSaveTo) + "\\" + "sequence_structure" + ".bin";
                    File.Copy(structureFileName, structureFileName_ExternalDuplicatedBackup, true);

                    structureFileName_ExternalDuplicatedBackup = this.GetSequencePath_ExternalDuplicatedBackup(folderToSaveTo) + "\\" + "sequence_structure_Backup" + ".bin";
                    File.Copy(structureFileName, structureFileName_ExternalDuplicatedBackup, true);
                }

			}
			else
			{
				// Unchanged structure: a null stream and formatter are passed, so the step list
				// saves only its own files.
				this.stepList.Serialize(folderToSaveTo, folderToSaveTo_Prev, memberModified_Original, null, null);
			}
            // Runs while the mutex is still held; Do_CheckToCopyDirectory_ExternalDuplicatedBackup
            // takes it again on the same thread, which the owning thread may do.
            if (firstTimeToBackup)
            {
                this.Do_CheckToCopyDirectory_ExternalDuplicatedBackup();
            }
			notUsingSerialization.Set();
			usingUserSerialization.ReleaseMutex();

			// The flags are cleared only after both locks have been released.
			this.MemberModified = false;
            this.MemberModified_InIndependentFiles = false;
		}

		/// <summary>
		/// Loads the sequence from folderToSaveTo and returns whether it succeeded. A missing
		/// structure file is first restored from its backup, and a read that throws is retried once
		/// from the backup copy. Values come back in the order Serialize wrote them, with version
		/// tests skipping fields that older files lack. Files older than version 693 are upgraded
		/// in memory afterwards.
		/// </summary>
		public bool DeSerialize(string folderToSaveTo, bool isRepeatedFromBackupFile)
		{
			this.usingUserSerialization.WaitOne();
			notUsingDeSerialization.WaitOne();	
			notUsingDeSerialization.Reset();
			
			string structureFileName = folderToSaveTo + "\\" + "sequence_structure" + ".bin";
			string structureFileName_Backup = folderToSaveTo + "\\" + "sequence_structure_Backup" + ".bin";

            // Without a main file and without a backup there is nothing to load: both locks are
            // released and false is returned.
            if (!isRepeatedFromBackupFile && !File.Exists(structureFileName))
			{
				if (!File.Exists(structureFileName_Backup))
				{
					notUsingDeSerialization.Set();
					usingUserSerialization.ReleaseMutex();

					return false;
				}
				else
				{
					File.Copy(structureFileName_Backup, structureFileName, true);
				}
			}

			Stream stream = null;
			try
			{
				stream = new FileStream(folderToSaveTo + "\\" + "sequence_structure" + ".bin",
					FileMode.Open,
					FileAccess.Read, FileShare.Read);
				IFormatter formatter =  new BinaryFormatter();
				// The binder limits which types the formatter may create while reading this file.
				formatter.Binder = new SequenceSerializationBinder();

				// Sequence Object
				base.DeSerialize(stream, formatter);

				// Name becomes the folder path; through the property it notifies the owner list.
				this.Name = folderToSaveTo;

                // Externally serialized members
				this.instrumentServer_IPAdd = (string)formatter.Deserialize(stream);

                this.descriptions.Clear();
                // Count, then strings, mirroring Serialize; each list is cleared first, so a
                // reload does not append to old entries.
                int i = (int)formatter.Deserialize(stream);
                for (int j = 0; j < i; j ++)
                {
                    string description = (string)formatter.Deserialize(stream);
                    this.descriptions.Add(description);
                }
                
                this.instrumentDescriptions.Clear();
                i = (int)formatter.Deserialize(stream);
                for (int j = 0; j < i; j ++)
                {
                    string instrumentDescription = (string)formatter.Deserialize(stream);
                    this.instrumentDescriptions.Add(instrumentDescription);
                }

                this.operationDescriptions.Clear();
                i = (int)formatter.Deserialize(stream);
                for (int j = 0; j < i; j ++)
                {
                    string operationDescription = (string)formatter.Deserialize(stream);
                    this.operationDescriptions.Add(operationDescription);
                }

                this.sampleRun_GUI_TimeProgram_StartType = (enum_sampleRun_GUI_TimeProgram_StartType)formatter.Deserialize(stream);

                this.sampleRun_GUI_TimeProgram_Start_DO_Period = (string)formatter.Deserialize(stream);

                this.theoreticalPlateNumberStandard = (enum_TheoreticalPlateNumberStandard)formatter.Deserialize(stream);

                // function
                {
                    // Example: a version 70 file reads function here, skips the 691 block, reads
                    // both summary lists and is upgraded at the end; a version 60 file also skips
                    // the summary lists and keeps their constructor defaults.
                    if (this.version_DeSerialize >= 68)
                    {
                        this.function = (enum_SupportedFunctions)formatter.Deserialize(stream);
                    }
                }

                this.gUI_TimeProgramStopOptions.DeSerialize(stream, formatter);

                if (this.version_DeSerialize >= 691)
                {
				    this.autoUnknownCalculationWhileStandardChanged = (bool)formatter.Deserialize(stream);
                    if (this.version_DeSerialize >= 692)
                    {
                        this.calculationOnlyForUnknownsSamplesAfterAdditionalStandard = (bool)formatter.Deserialize(stream);
                    }

                    this.autoDisplayRangeWhileRunning = (bool)formatter.Deserialize(stream);

                    this.displayRangeWhileRunning.DeSerialize(stream, formatter);

                    this.fCSliceList.DeSerialize(stream, formatter);

                }

                this.usedDetectorList.DeSerialize(stream, formatter);
                this.usedCE_HVList.DeSerialize(stream, formatter);
                this.usedPumpList.DeSerialize(stream, formatter);
                this.usedTTLInList.DeSerialize(stream, formatter);
                this.usedTTLOutPutList.DeSerialize(stream, formatter);
                this.usedValveOnOffList.DeSerialize(stream, formatter);

                this.standards.DeSerialize(stream, formatter);
                this.calcFactorList_Standard.DeSerialize(stream, formatter);
                this.calcFactorList_Unknown.DeSerialize(stream, formatter);
				this.stepList.DeSerialize(folderToSaveTo, stream, formatter);
                this.printModuleList.DeSerialize(stream, formatter);

                if (this.version_DeSerialize >= 61)
                {
                    this.displayedPeakPropertyList_SummaryReport.DeSerialize(stream, formatter);
                    this.stdComponetList_SummaryReport.DeSerialize(stream, formatter);
                }


				stream.Close();
			}
			catch
			{
                if (stream != null)
                    stream.Close();

				// On the retry, or without a backup, the load fails. Otherwise the backup
				// overwrites the main file and the method calls itself with
				// isRepeatedFromBackupFile true. The event is set before that call so the nested
				// WaitOne does not block, and the nested call takes the user mutex again on this
				// thread and releases it, before this call releases its own take.
				if ((isRepeatedFromBackupFile) || (!File.Exists(structureFileName_Backup)))
				{
					notUsingDeSerialization.Set();
					usingUserSerialization.ReleaseMutex();

					return false;
				}
				else
				{
					File.Copy(structureFileName_Backup, structureFileName, true);
					notUsingDeSerialization.Set();

					bool result_DeSerialize = this.DeSerialize(folderToSaveTo, true);
					usingUserSerialization.ReleaseMutex();
					
					return result_DeSerialize;
				}
			}
			
			notUsingDeSerialization.Set();
		
			// A freshly loaded sequence counts as unmodified unless the upgrade below marks
			// objects again.
			this.MemberModified = false;
            this.MemberModified_InIndependentFiles = false;

            // The upgrade runs after the flags are cleared, so whatever it marks stays marked for
            // the next save.
            if (this.version_DeSerialize < 693)
            {
                this.Set_MemberModified_true_ForUpdateToVer693();
            }


			usingUserSerialization.ReleaseMutex();
			return true;
		}

        /// <summary>
        /// Adds four named default factors to the standard list and four to the unknown list, each
        /// list only when it holds at most one factor, and propagates each one without refreshing
        /// views. Example: a list holding one factor ends with five, while a list of two is left
        /// alone.
        /// </summary>
        public void AddDefaultCalcFactors()
        {
            if (this.calcFactorList_Standard.Count <= 1)
            {
                    CalcFactor calcFactor = new CalcFactor(this.calcFactorList_Standard);
                    // Standard-side defaults: T_Weight and R_Weight apply to all levels of one
                    // component and differ only in toMultiplyOrDevide; the two dilution factors
                    // apply to all levels of all components and to one level of all components.
                    calcFactor.name = "T_Weight";
                    calcFactor.toMultiplyOrDevide = true;
                    calcFactor.applyType = CalcFactor.enum_ApplyType.ToAllLevelsOfOneStdComponet;
                    this.calcFactorList_Standard.Add(calcFactor);

                    this.PropagateCalcFactor_Add(
                        calcFactor, Standards.enum_PropagateCalcFactor.Add, -1, false);

                    calcFactor = new CalcFactor(this.calcFactorList_Standard);
                    calcFactor.name = "R_Weight";
                    calcFactor.toMultiplyOrDevide = false;
                    calcFactor.applyType = CalcFactor.enum_ApplyType.ToAllLevelsOfOneStdComponet;
                    this.calcFactorList_Standard.Add(calcFactor);

                    this.PropagateCalcFactor_Add(
                        calcFactor, Standards.enum_PropagateCalcFactor.Add, -1, false);

                    calcFactor = new CalcFactor(this.calcFactorList_Standard);
                    calcFactor.name = "Dilute_All";
                    calcFactor.toMultiplyOrDevide = true;
                    calcFactor.applyType = CalcFactor.enum_ApplyType.ToAllLevelsOfAllStdComponets;
                    this.calcFactorList_Standard.Add(calcFactor);

                    this.PropagateCalcFactor_Add(
                        calcFactor, Standards.enum_PropagateCalcFactor.Add, -1, false);

                    calcFactor = new CalcFactor(this.calcFactorList_Standard);
                    calcFactor.name = "Dilute_One";
                    calcFactor.toMultiplyOrDevide = true;
                    calcFactor.applyType = CalcFactor.enum_ApplyType.ToOneLevelOfAllStdComponets;
                    this.calcFactorList_Standard.Add(calcFactor);

                    this.PropagateCalcFactor_Add(
                        calcFactor, Standards.enum_PropagateCalcFactor.Add, -1, false);
            }
            

            if (this.calcFactorList_Unknown.Count <= 1)
            {
                CalcFactor calcFactor;


                calcFactor = new CalcFactor(this.calcFactorList_Unknown);
                // Unknown-side defaults reuse the names with apply types over unknowns: one
                // component of all unknowns, one component of one unknown, all components of all
                // unknowns, and all components of one unknown.
                calcFactor.name = "T_Weight";
                calcFactor.toMultiplyOrDevide = true;
                calcFactor.applyType = CalcFactor.enum_ApplyType.ToOneStdComponetOfAllUnknowns;
                this.calcFactorList_Unknown.Add(calcFactor);

                this.PropagateCalcFactor_Add(
                    calcFactor, Standards.enum_PropagateCalcFactor.Add, -1, false);

                calcFactor = new CalcFactor(this.calcFactorList_Unknown);
                calcFactor.name = "R_Weight";
                calcFactor.toMultiplyOrDevide = false;
                calcFactor.applyType = CalcFactor.enum_ApplyType.ToOneStdComponetOfOneUnknowns;
                this.calcFactorList_Unknown.Add(calcFactor);

                this.PropagateCalcFactor_Add(
                    calcFactor, Standards.enum_PropagateCalcFactor.Add, -1, false);

                calcFactor = new CalcFactor(this.calcFactorList_Unknown);
                calcFactor.name = "Dilute_All";
                calcFactor.toMultiplyOrDevide = true;
                calcFactor.applyType = CalcFactor.enum_ApplyType.ToAllStdComponetsOfAllUnknowns;
                this.calcFactorList_Unknown.Add(calcFactor);

                this.PropagateCalcFactor_Add(
                    calcFactor, Standards.enum_PropagateCalcFactor.Add, -1, false);

                calcFactor = new CalcFactor(this.calcFactorList_Unknown);
                calcFactor.name = "Dilute_One";
                calcFactor.toMultiplyOrDevide = true;
                calcFactor.applyType = CalcFactor.enum_ApplyType.ToAllStdComponetsOfOneUnknown;
                this.calcFactorList_Unknown.Add(calcFactor);

                this.PropagateCalcFactor_Add(
                    calcFactor, Standards.enum_PropagateCalcFactor.Add, -1, false);
            }

        }

        /// <summary>
        /// Upgrades, in memory, a sequence read from a file older than version 693. It adds
        /// defaults that older files lack and marks standards, factors, peaks, runs and
        /// calculations modified, since Serialize tests these flags before writing. It also takes
        /// each sample's usage from its calculations, sets its repetitions to its run count and its
        /// run time from its first run, copies the first used pump's gradient into every sample,
        /// and finally refreshes every displayed curve.
        /// </summary>
        public void Set_MemberModified_true_ForUpdateToVer693()
        {
            for (int i = 0; i < this.standards.stdComponetList.Count; i++)
            {
                this.standards.stdComponetList[i].fCSliceList.MemberModified = true;
                this.standards.stdComponetList[i].qCLimitsAndControl.MemberModified = true;
            }
            this.AddDefaultCalcFactors();

            this.displayedPeakPropertyList_SummaryReport.UpdateDefaultList(PeakList.enum_Usage.Averaged_All);

            this.displayedPeakPropertyList_SummaryReport.MemberModified = true;


            for (int i = 0; i < this.standards.stdComponetList.Count; i++)
            {
                for (int j = 0; j < this.standards.stdComponetList[i].stdLevelList.Count; j++)
                {
                    for (int k = 0; k < this.standards.stdComponetList[i].stdLevelList[j].calcFactorList.Count; k++)
                    {
                        this.standards.stdComponetList[i].stdLevelList[j].calcFactorList[k].MemberModified = true;
                    }
                }
            }

            this.calcFactorList_Standard.MemberModified = true;
            this.calcFactorList_Unknown.MemberModified = true;

            for (int i = 0; i < this.stepList.Count; i++)
            {
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].function == Step.enum_SupportedFunctions.Sample)
                    {
                        Sample sample = (Sample)this.stepList[i];
                        
                        // Without a used pump the samples keep their own gradients.
                        if (this.usedPumpList.Count > 0)
                        {
                            sample.pumpGradientList.CopyFrom(this.usedPumpList[0].pumpGradientList);
                            sample.pumpGradientList.MemberModified = true;
                        }

                        sample.calculations.CheckToDeSerializeFromIdle(this.Name);
                        sample.calculations_usage = sample.calculations.usage;
                        for (int j = 0; j < sample.calculations.stdComponetList.Count; j++)
                        {
                            for (int k = 0; k < sample.calculations.stdComponetList[j].calcFactorList.Count; k++)
                            {
                                sample.calculations.stdComponetList[j].calcFactorList[k].MemberModified = true;
                            }
                        }

                        for (int j = 0; j < sample.calculations.stdComponetList.Count; j++)
                        {
                            StdComponet stdComponet = sample.calculations.stdComponetList[j];
                            for (int p = 0; p < stdComponet.peakList.Count; p ++)
                            {
                                Peak peak = stdComponet.peakList[p];
                                peak.MemberModified = true;                           
                            }
                        }

                        for (int j = 0; j < sample.calculations.gPC_AveragedPeakListList.Count; j++)
                        {
                            PeakList peakList = sample.calculations.gPC_AveragedPeakListList[j];
                            for (int p = 0; p < peakList.Count; p ++)
                            {
                                Peak peak = peakList[p];
                                peak.MemberModified = true;                           
                            }
                        }

                        // Example: a sample with three runs gets Repetitions 3 and the first run's
                        // RunDateTime.
                        sample.Repetitions = sample.sampleRunList.Count;
                        for (int j = 0; j < sample.sampleRunList.Count; j++)
                        {
                            SampleRun sampleRun = sample.sampleRunList[j];
                            sampleRun.CheckToDeSerializeFromIdle(this.Name);

                            if (j == 0)
                            {
                                sample.RunDateTime = sampleRun.RunDateTime;
                            }

                            for (int k = 0; k < sampleRun.runnableSectionList.Count; k++)
                            {
                                if (sampleRun.runnableSectionList[k].GetType().Name == "GUI_TimeProgram")
                                {
                                    GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[k];
                                    for (int l = 0; l < gUI_TimeProgram.detectorDataList.Count; l ++)
                                    {
                                        DetectorData detectorData = gUI_TimeProgram.detectorDataList[l];
                                        for (int p = 0; p < detectorData.peakList.Count; p ++)
                                        {
                                            Peak peak = detectorData.peakList[p];
                                            peak.MemberModified = true;                           
                                        }
                                    }
                                }
                            }
                            sampleRun.MemberModified = true;
                            sampleRun.CheckToReleaseLargeArrayForIdle();
                        }
                        sample.calculations.MemberModified = true;
                        sample.calculations.CheckToReleaseLargeArrayForIdle();
                    }
                }
            }

            this.standards.regressionMethod.MemberModified = true;
            this.standards.stdComponetList_Unkown.MemberModified = true;
            this.standards.caliCurveList_ByArea.MemberModified = true;

            this.MemberModified = true;
            this.MemberModified_InIndependentFiles = true;

            // Update display data in Sample for displate according to referred peak search
            this.Update_displayedCurveList_All_SampleRuns_GUI_TimeProgram_detectorDataList();
        }
        
        #region "Ability to save a file"


		public void CheckToReleaseLargeArrayForIdle_DisplayedObject()
		{
		}
        #endregion
		#endregion

        #region "Properties"
        /// <summary>
        /// Holds the path of the folder the sequence was saved to or loaded from; Serialize and
        /// DeSerialize set it, and backup folders and idle loading are derived from it.
        /// </summary>
        public string Name
		{
			get
			{return name; }
			set
			{
				if (this.Name == value)    return;

				name = value; 

				this.OnRecordChanged();
				this.MemberModified = true;
			}
		}

		public bool AutoUnknownCalculationWhileStandardChanged
		{
			get
			{return autoUnknownCalculationWhileStandardChanged; }
			set
			{
				if (this.AutoUnknownCalculationWhileStandardChanged == value)    return;

				autoUnknownCalculationWhileStandardChanged = value; 

				this.OnRecordChanged();
				this.MemberModified = true;
			}
		}

        public bool CalculationOnlyForUnknownsSamplesAfterAdditionalStandard
        {
            get
            { return calculationOnlyForUnknownsSamplesAfterAdditionalStandard; }
            set
            {
                if (this.CalculationOnlyForUnknownsSamplesAfterAdditionalStandard == value) return;

                calculationOnlyForUnknownsSamplesAfterAdditionalStandard = value;

                this.OnRecordChanged();
                this.MemberModified = true;
            }
        }

		public bool AutoDisplayRangeWhileRunning
		{
			get
			{return autoDisplayRangeWhileRunning; }
			set
			{
				if (this.AutoDisplayRangeWhileRunning == value)    return;

				autoDisplayRangeWhileRunning = value; 

				this.OnRecordChanged();
				this.MemberModified = true;
			}
		}

        /// <summary>
        /// Exposes the start type as its enum member name. The setter changes the field only for
        /// one of the four names; any other text leaves it as it was but still notifies the owner
        /// and marks the sequence modified. Example: setting AutoStart stores AutoStart, while
        /// setting X stores nothing yet sets MemberModified to true.
        /// </summary>
        public string SampleRun_GUI_TimeProgram_StartType
        {
            get
            {
                if (this.sampleRun_GUI_TimeProgram_StartType == enum_sampleRun_GUI_TimeProgram_StartType.AutoStart)
                {
                    return enum_sampleRun_GUI_TimeProgram_StartType.AutoStart.ToString();
                }
                else if (this.sampleRun_GUI_TimeProgram_StartType == enum_sampleRun_GUI_TimeProgram_StartType.AutoStart_And_SendReadySignalToExtrnalDevice)
                {
                    return enum_sampleRun_GUI_TimeProgram_StartType.AutoStart_And_SendReadySignalToExtrnalDevice.ToString();
                }
                else if (this.sampleRun_GUI_TimeProgram_StartType == enum_sampleRun_GUI_TimeProgram_StartType.SendReadySignalToExtrnalDeviceThenWaitExternalDeviceTriger)
                {
                    return enum_sampleRun_GUI_TimeProgram_StartType.SendReadySignalToExtrnalDeviceThenWaitExternalDeviceTriger.ToString();
                }
                else if (this.sampleRun_GUI_TimeProgram_StartType == enum_sampleRun_GUI_TimeProgram_StartType.WaitExternalTriger)
                {
                    return enum_sampleRun_GUI_TimeProgram_StartType.WaitExternalTriger.ToString();
                }

                return enum_sampleRun_GUI_TimeProgram_StartType.WaitExternalTriger.ToString();
            }
            set
            {
                if (this.SampleRun_GUI_TimeProgram_StartType == value) return;

                if (value == enum_sampleRun_GUI_TimeProgram_StartType.AutoStart.ToString())
                {
                    this.sampleRun_GUI_TimeProgram_StartType = enum_sampleRun_GUI_TimeProgram_StartType.AutoStart;
                }
                else if (value == enum_sampleRun_GUI_TimeProgram_StartType.AutoStart_And_SendReadySignalToExtrnalDevice.ToString())
                {
                    this.sampleRun_GUI_TimeProgram_StartType = enum_sampleRun_GUI_TimeProgram_StartType.AutoStart_And_SendReadySignalToExtrnalDevice;
                }
                else if (value == enum_sampleRun_GUI_TimeProgram_StartType.SendReadySignalToExtrnalDeviceThenWaitExternalDeviceTriger.ToString())
                {
                    this.sampleRun_GUI_TimeProgram_StartType = enum_sampleRun_GUI_TimeProgram_StartType.SendReadySignalToExtrnalDeviceThenWaitExternalDeviceTriger;
                }
                else if (value == enum_sampleRun_GUI_TimeProgram_StartType.WaitExternalTriger.ToString())
                {
                    this.sampleRun_GUI_TimeProgram_StartType = enum_sampleRun_GUI_TimeProgram_StartType.WaitExternalTriger;
                }


                this.OnRecordChanged();
                this.MemberModified = true;
            }
        }

		#endregion

        #region "Operations"

		/// <summary>
		/// Connects this.instrumentServer to the configured server and fetches every used
		/// detector's and pump's device object. It returns false on a failed connection, on the
		/// first device the server reports invalid, or when the release manager is not valid. The
		/// release manager is checked once per device, so with no detectors and no pumps it is
		/// never checked. On false the connection may stay open; the callers shown disconnect it.
		/// </summary>
		public bool CheckToConnectToInstrumentServer_ForAllDevices()
		{
			Exception exceptionContent = new Exception();
			Remotings.CheckToConnectToInstrumentServer(this.InstrumentServer_IPAdd, ref this.instrumentServer, ref exceptionContent);
			if (this.instrumentServer == null)
			{
				return false;
			}
			for (int i = 0; i < this.usedDetectorList.Count; i ++)
			{
				// All detectors' devices are fetched before any is validated, so even on a false
				// return every entry holds the server's current device object.
				this.usedDetectorList[i].device =  this.instrumentServer.GetDevice(this.usedDetectorList[i].IndexIn_DeviceList_InstrumentServer,
                    Convert.ToInt32(this.usedDetectorList[i].usage));

			}
			for (int i = 0; i < this.usedDetectorList.Count; i ++)
			{
                bool valid = this.instrumentServer.IsDeviceValid(this.usedDetectorList[i].IndexIn_DeviceList_InstrumentServer,
                    Convert.ToInt32(this.usedDetectorList[i].usage));
				if (!valid)
				{
					return false;
				}
                if (!this.instrumentServer.IsReleaseManagerValid())
			    {
				    return false;
			    }
			}

			for (int i = 0; i < this.usedPumpList.Count; i ++)
			{
				this.usedPumpList[i].device =  this.instrumentServer.GetDevice(this.usedPumpList[i].IndexIn_DeviceList_InstrumentServer,
                    Convert.ToInt32(this.usedPumpList[i].usage));
			}
			for (int i = 0; i < this.usedPumpList.Count; i ++)
			{
				bool valid = this.instrumentServer.IsDeviceValid(this.usedPumpList[i].IndexIn_DeviceList_InstrumentServer, 
                    Convert.ToInt32(this.usedPumpList[i].usage));
				if (!valid)
				{
					return false;
				}
                if (!this.instrumentServer.IsReleaseManagerValid())
                {
                    return false;
                }
			}

			return true;
		}

		/// <summary>
		/// Lets the user switch single repetitions on or off before a run and returns whether the
		/// run may go on. A single-step run, or toCheck_have_sampleRun_NotRunnable true, returns
		/// true without asking. Otherwise every repetition of every existing sample, limited to
		/// selectedRunSteps when that is set, becomes one row of a multi-selection dialog, and
		/// Cancel returns false.
		/// </summary>
		public bool CheckToLetUserToSetSampleRunnable(bool toCheck_have_sampleRun_NotRunnable)
		{
			if (this.singleRunStep != null)    return true;

			if (!toCheck_have_sampleRun_NotRunnable)
			{
				TimedIntValueList timedIntValueList = new TimedIntValueList(null);
				for (int i = 0; i < this.stepList.Count; i ++)
				{
					Step step_curList = this.stepList[i];
					if (step_curList .Exist && (step_curList .GetType().Name == "Sample"))
					{
						if ((this.selectedRunSteps != null) && (!this.selectedRunSteps.Contains(step_curList)))
						{
							continue;
						}

						// Each row carries the sample name, the repetition's activated state and
						// its 1-based number. Example: sample A with two repetitions and B with
						// three give rows A1, A2, B1, B2, B3.
						for (int j = 0; j < step_curList.repetitions_Activated.Count; j ++)
						{
							TimedIntValue timedIntValue = new TimedIntValue(timedIntValueList);
							timedIntValue.name = step_curList.name;
							timedIntValue.activated = (bool)step_curList.repetitions_Activated[j];
							timedIntValue.intValue = j + 1;
							timedIntValueList.Add(timedIntValue);
						}
					}
				}

                GenericListForMultiSelectionForm genericListForMultiSelectionForm = new GenericListForMultiSelectionForm();
                genericListForMultiSelectionForm.mainForm = this.mainForm;
                genericListForMultiSelectionForm.sequence = this;
                genericListForMultiSelectionForm.usage = GenericListForMultiSelectionForm.enum_Usage.AllStepSampleRunList;
                genericListForMultiSelectionForm.dataSource = timedIntValueList;


				if (genericListForMultiSelectionForm.ShowDialog() == DialogResult.OK)
				{
					// The write-back walks the steps in the same order with a running row index,
					// so rows map back one to one while the step list stays unchanged during the
					// dialog. Example: row index 3 is B's second repetition. Only changed
					// repetitions mark their step modified.
					int indexInList = -1;
					for (int i = 0; i < this.stepList.Count; i ++)
					{
						Step step_curList = this.stepList[i];
						if (step_curList.Exist && step_curList.GetType().Name == "Sample")
						{
							if ((this.selectedRunSteps != null) && (!this.selectedRunSteps.Contains(step_curList)))
							{
								continue;
							}

							for (int j = 0; j < step_curList.repetitions_Activated.Count; j ++)
							{
								indexInList ++;
								if ((bool)step_curList.repetitions_Activated[j] != timedIntValueList[indexInList].activated)
								{
									step_curList.repetitions_Activated[j] = timedIntValueList[indexInList].activated;
									step_curList.MemberModified = true;
								}
							}
						}
					}

					if (this.LinkedForm != null)
					{
						Sequence_Form sequence_Form = (Sequence_Form)this.LinkedForm;
                        StepList_UserControl stepList_UserControl = sequence_Form.sequence_UserControl.samplePlate_StepList_UserControl.stepList_UserControl;

						// The grid refresh is posted to the control's UI thread.
						stepList_UserControl.BeginInvoke(stepList_UserControl.refreshDataSource_Delegate);
					}

					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return true;
			}
		}

        /// <summary>
        /// Snapshots the existing, selected Sample steps into a new list that restricts the next
        /// scheduler run; the scheduler clears it when that run ends.
        /// </summary>
        public void CheckToPrepare_selectedRunSteps()
        {
            this.selectedRunSteps = new StepList(null);
            for (int i = 0; i < this.stepList.Count; i ++)
            {
                Step step_curList = this.stepList[i];
                if (step_curList.Exist && step_curList.Selected && (step_curList.GetType().Name == "Sample"))
                {
                    this.selectedRunSteps.Add(step_curList);
                }
            }
        }
        
		/// <summary>
		/// Clears the detector data of every GUI_TimeProgram of the samples to be rerun, under the
		/// user serialization mutex that saves also hold. Unknowns are always cleared, standards
		/// only when toStartFromStandardOrSample is true, and samples of any other usage never.
		/// </summary>
		public void Clear_AllDetectorData_ForNewDataAcquistion(bool toStartFromStandardOrSample)
		{
			this.usingUserSerialization.WaitOne();
			
			for (int i = 0; i < this.stepList.Count; i ++)
			{
                Step step = this.stepList[i];
				if (step.Exist && (step.GetType().Name == "Sample"))
				{
					Sample sample = (Sample)step;

					bool toClear = false;
					if (sample.calculations_usage == Calculations.enum_Usage.Standard)
					{
						toClear = toStartFromStandardOrSample;
					}
					else if (sample.calculations_usage == Calculations.enum_Usage.Unknown)
					{
						toClear = true;
					}
						
					if (toClear)
					{
						sample.CheckToCreateDefaultMembers();
                        sample.calculations.CheckToDeSerializeFromIdle(this.Name);

						for (int j = 0; j < sample.sampleRunList.Count; j ++)
						{
							SampleRun sampleRun = sample.sampleRunList[j];
							sampleRun.CheckToDeSerializeFromIdle(this.Name);

							for (int k = 0; k < sampleRun.runnableSectionList.Count; k ++)
							{
								if (sampleRun.runnableSectionList[k].GetType().Name == "GUI_TimeProgram")
								{
									GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[k];
									gUI_TimeProgram.Clear_AllDetectorData_ForNewDataAcquistion();
								}
							}
							sampleRun.CheckToReleaseLargeArrayForIdle();
						}
                        sample.calculations.CheckToReleaseLargeArrayForIdle();
					}
				}
			}
			usingUserSerialization.ReleaseMutex();

			if (this.LinkedForm != null)
			{
                Sequence_Form sequence_Form = (Sequence_Form)this.LinkedForm;
                StepList_UserControl stepList_UserControl = sequence_Form.sequence_UserControl.samplePlate_StepList_UserControl.stepList_UserControl;

                stepList_UserControl.BeginInvoke(stepList_UserControl.refreshDataSource_Delegate);
            }
		}		
        
        /// <summary>
        /// Activates every run of the samples chosen by the same rule as
        /// Clear_AllDetectorData_ForNewDataAcquistion; the value assigned inside the branch is
        /// always true.
        /// </summary>
        public void CheckToSetSampleRunnable_toCreateToRunNextSameSequence(bool toStartFromStandardOrSample)
		{
			for (int i = 0; i < this.stepList.Count; i ++)
			{
                Step step = this.stepList[i];
				if (step.Exist && (step.GetType().Name == "Sample"))
				{
					Sample sample = (Sample)step;

					bool toClear = false;
					if (sample.calculations_usage == Calculations.enum_Usage.Standard)
					{
						toClear = toStartFromStandardOrSample;
					}
					else if (sample.calculations_usage == Calculations.enum_Usage.Unknown)
					{
						toClear = true;
					}
						
					if (toClear)
					{
						sample.CheckToCreateDefaultMembers();
                        sample.calculations.CheckToDeSerializeFromIdle(this.Name);

						for (int j = 0; j < sample.sampleRunList.Count; j ++)
						{
							SampleRun sampleRun = sample.sampleRunList[j];
                            sampleRun.Activated = toClear;
						}
                        sample.calculations.CheckToReleaseLargeArrayForIdle();
					}
				}
			}
            
			if (this.LinkedForm != null)
			{
                Sequence_Form sequence_Form = (Sequence_Form)this.LinkedForm;
                StepList_UserControl stepList_UserControl = sequence_Form.sequence_UserControl.samplePlate_StepList_UserControl.stepList_UserControl;

                stepList_UserControl.BeginInvoke(stepList_UserControl.refreshDataSource_Delegate);
            }
		}

		/// <summary>
		/// Saves into the current folder when either modified flag is set and returns whether it
		/// saved. An empty previous folder with memberModified_Original true makes Serialize
		/// rewrite the structure file each time. Errors are shown in a message box instead of being
		/// thrown.
		/// </summary>
		public bool CheckToUpdate_Serialize_MemberModified()
		{
            bool serialized = false;

			try
			{
                // Taken here and again inside Serialize by the same thread; each take has its own
                // release.
                this.usingUserSerialization.WaitOne();

				if (this.MemberModified || this.MemberModified_InIndependentFiles)
				{
					this.Serialize(this.Name, "", true);
                    serialized = true;
				}
                
				usingUserSerialization.ReleaseMutex();

			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show("Sequence--CheckToUpdate_Serialize_MemberModified--" + e.Message);
			}

            return serialized;
		}
		#endregion

        #region "Start, Stop"
		/// <summary>
		/// Checks what a scheduler run needs and returns false, after telling the user, at the
		/// first problem: a run already going, an invalid release manager when this process created
		/// the local instrument server, or an unavailable device. The standards' concentration
		/// order is checked first, by usage. Pending changes are saved before true is returned.
		/// </summary>
		public bool CheckToPrepare_Run()
		{
			if (this.stepsScheduler != null)
			{
				System.Windows.Forms.MessageBox.Show(this.mainForm.phraseList["The Sequence is running"]);
				return false;
			}

            if (this.standards.usage == Standards.enum_Usage.LCGC)
            {
                this.standards.CheckIfConcentrationOrdered_All_StdComponet();
            }
            else if (this.standards.usage == Standards.enum_Usage.GPC)
            {
                this.standards.CheckIfConcentrationOrdered_GPC();
            }

            if (mainForm.isCreator_localInstrumentServer)
            {
                mainForm.Do_RetryToLoad_releaseManager(true);

                if (!mainForm.releaseManager.validated)
                {
                    MessageBox.Show(this.mainForm.releaseManager.descriptions);
                    return false;
                }
            }

			if (!CheckToConnectToInstrumentServer_ForAllDevices())
			{
				if (this.instrumentServer != null)
				{
                    // A copy of the reference is passed by ref, so the disconnect cannot change
                    // this.instrumentServer itself.
                    InstrumentServer instrumentServer_ToDisConnect = this.instrumentServer;
					Remotings.CheckToDisConnectToInstrumentServer(ref instrumentServer_ToDisConnect);
				}
                // Sequences whose folder name contains the fixed demo-system marker fail without a
                // message.
                if (this.Name.IndexOf("MillerUrey_DemoSystem_1") < 0)
                {
                    MessageBox.Show(this.mainForm.phraseList["One or more Instrument Device(s) is not available, please exit this system and check connected Instrument Device(s)"]);
                }
				return false;
			}

            if (this.CheckToUpdate_Serialize_MemberModified())
            {
                this.Do_CheckToUpdate_ExternalDuplicatedBackup();

            }

			return true;
		}

		public bool CheckToCall_CheckToLetUserToSetSampleRunnable_BeforRun(bool toCheck_have_sampleRun_NotRunnable)
		{
            // WaitOne(0, true) only polls the event. The user is asked when a start request is
            // being processed, or when the run is neither the default run at application start nor
            // an automatic repeat of the same sequence.
            if ((this.processingUserStartRequest.WaitOne(0, true)) 
                || ((!this.isRunningFor_DefaultSequenceToRunWhileApplicationExecutedPath) && (!this.gUI_TimeProgramStopOptions.toCreateToRunNextSameSequence)))
			{
                if (!this.CheckToLetUserToSetSampleRunnable(toCheck_have_sampleRun_NotRunnable))
				{
					return false;
				}
			}
            return true;
		}

		/// <summary>
		/// Starts the scheduler on a new thread and returns at once; the result is always true.
		/// </summary>
		public bool Run()
		{
			this.stepsScheduler = new Thread(new ThreadStart(this.StepsScheduler));
			this.stepsScheduler.Start();
			return true;
		}

		/// <summary>
		/// Thread body of a sequence run. It refreshes the device lists, disables the sequence
		/// controls and walks the step list by index, starting a step on its own thread only while
		/// the allowNextStepToRun gate is open and closing the gate as it does. At the end of the
		/// list it waits for the gate to open and then ends the walk itself; StopToRun ends it
		/// early. Afterwards it stops the running step, disconnects, logs, saves, optionally prints
		/// and exports, re-enables the controls and may post a new run.
		/// </summary>
		public void StepsScheduler()
		{
            Threadings.TryTo_GCCollect();

            this.CheckToUpdate_Used_DetectorList_For_InstrumentServer();
            this.CheckToUpdate_Used_PumpList_For_InstrumentServer(false);

            Threadings.BeginInvoke(this.mainForm, this.mainForm.refresh_OpenedFormList_UserControl_Delegate, new object[0]);

			// An empty list ends at once with both gates set and stepsScheduler cleared, before
			// any control is disabled or anything is logged.
			if (this.stepList.Count == 0)
			{
				this.runningStep = null;
				this.stepsScheduler = null;
				this.allowNextStepToRun.Set();
				this.isNotAskedToStop.Set();
				return;
			}

            if (this.LinkedForm != null)
			{
                Sequence_Form sequence_Form = (Sequence_Form)(this.LinkedForm);

                Threadings.BeginInvoke(sequence_Form.sequence_UserControl,
                    sequence_Form.sequence_UserControl.enableControls_for_StepsScheduler_Delegate, new object[] { false });
			}

            if (this.mainForm.rdss.ToExportSummaryReportFile_WhileEach_SampleDataCollected)
            {
                this.Export_peakList_SummaryReport(GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected, null);
            }

            int stepIndex = 0;
			this.AddModiLog(enum_ModiLog_Type.Sequence_StartToRun.ToString(), "");
			// isNotAskedToStop is polled without blocking; resetting it, here at the end of the
			// list or from StopToRun, is the only way out of the loop. While the gate is closed
			// the loop sleeps 200 ms per try.
			while (this.isNotAskedToStop.WaitOne(0, true)) 
			{

				// At the end of the list the walk ends only once the gate is open again.
				if (stepIndex == this.stepList.Count)
				{
					if (this.allowNextStepToRun.WaitOne(0, true))
					{
						this.isNotAskedToStop.Reset();
						break;
					}
					else
					{
						Thread.Sleep(200);
					}
				}
				else
				{
					if (this.allowNextStepToRun.WaitOne(0, true))
					{
						// Steps that do not exist or are not chosen to run are passed over without
						// touching the gate.
						if (this.stepList[stepIndex].Exist)
						{     	
							bool runStep = false;
							// Choice order: with selectedRunSteps set, a member with an activated
							// repetition; otherwise with singleRunStep set, only that step;
							// otherwise any step with an activated repetition. Example: with
							// singleRunStep set, every other step is passed over even when
							// activated.
							if (this.selectedRunSteps != null)
							{
								if ((this.selectedRunSteps.Contains(this.stepList[stepIndex])) && (this.stepList[stepIndex].Activated_any_repetitions))
								{
									runStep = true;
								}
							}
							else if (((this.singleRunStep == null) && (this.stepList[stepIndex].Activated_any_repetitions)) || 
                                ((this.singleRunStep != null) && (this.stepList[stepIndex] == this.singleRunStep)))
							{
								runStep = true;
							}

							if (runStep)
							{
								// Closed before the step thread starts, so the loop waits until
								// the gate is set again.
								this.allowNextStepToRun.Reset();

								this.runningStep = this.stepList[stepIndex];
								this.runningStep.sequence = this;

								// Sample steps run the Sample's own StartToRun; pause,
								// derived-sample and other steps run the step's StartToRun.
								if (this.runningStep.function == Step.enum_SupportedFunctions.Sample)
								{
									Sample sample = (Sample)this.runningStep;
									this.runningStep.startToRun = new Thread(new ThreadStart(sample.StartToRun));
								}

                                else if (this.runningStep.function == Step.enum_SupportedFunctions.Pause)
                                {
                                    this.runningStep.startToRun = new Thread(new ThreadStart(this.runningStep.StartToRun));
                                }

                                else if (this.runningStep.function == Step.enum_SupportedFunctions.DerivedSample)
								{
                                    this.runningStep.startToRun = new Thread(new ThreadStart(this.runningStep.StartToRun));
								}

                                else if (this.runningStep.function == Step.enum_SupportedFunctions.Others)
								{
                                    this.runningStep.startToRun = new Thread(new ThreadStart(this.runningStep.StartToRun));
								}
								this.runningStep.startToRun.Start();  							
							}			
						}
						stepIndex ++;
					}
					else
					{
						Thread.Sleep(200);
					}
				}
			}

			// The last started step is told to stop, and its thread is polled every 100 ms until
			// it has ended, before the shared state below is reset.
			if (this.runningStep != null)
			{
				if (this.runningStep.startToRun != null)
				{
					this.runningStep.StopToRun();
				}

				while ((this.runningStep.startToRun != null) && (this.runningStep.startToRun.IsAlive))
				{
					Thread.Sleep(100);
				}
			}

			this.runningStep = null;
			// The gate is reopened so a later run starts open.
			this.allowNextStepToRun.Set();

            Threadings.BeginInvoke(this.mainForm, this.mainForm.updateFromOtherThreads_Delegate, new object[] { this, "RunningSequenceStopped" });

            Threadings.BeginInvoke(this.mainForm, this.mainForm.refresh_OpenedFormList_UserControl_Delegate, new object[0]);
			this.isNotAskedToStop.Set();

            // Closes the connection opened by CheckToConnectToInstrumentServer_ForAllDevices.
            Remotings.CheckToDisConnectToInstrumentServer(ref this.instrumentServer);

			this.AddModiLog(enum_ModiLog_Type.Sequence_StopToRun.ToString(), "");
			// Logged before the save, so the stop entry is saved with the sequence.
			if (this.CheckToUpdate_Serialize_MemberModified())
			{
                this.Do_CheckToUpdate_ExternalDuplicatedBackup();
			}

            bool userForceToStop = false;
            // A user stop suppresses printing, exports and the automatic repeat; a single-step run
            // skips printing and exports as well.
            if ((this.processingUserStopRequest.WaitOne(0, true)))
            {
                userForceToStop = true;
                this.processingUserStopRequest.Reset();
            }
            else if (this.singleRunStep == null)
            {
                if (this.gUI_TimeProgramStopOptions.ToPrint_All_SamplePrintModule_AfterAll_SampleDataCollected)
                {
                    // Print
                    this.stepList.ToPrint_All_SamplePrintModule();
                }

                if (this.gUI_TimeProgramStopOptions.ToPrint_SequncePrintModule_AfterAll_SampleDataCollected)
                {
                    this.printModuleList.ToPrint();
                }

                if (this.mainForm.rdss.ToExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected)
                {
                    this.Export_peakList_AllExistSamples(GenericIOs.enum_FileFormats.Check_ToExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected); 
                }
            }

			if (this.selectedRunSteps != null)
			{
				this.selectedRunSteps.Clear();
				this.selectedRunSteps = null;
			}
            this.isRunningFor_DefaultSequenceToRunWhileApplicationExecutedPath = false;

			// Cleared before the controls are re-enabled, so a run started from them passes the
			// running checks.
			this.stepsScheduler = null;

            if (this.LinkedForm != null)
			{
                Sequence_Form sequence_Form = (Sequence_Form)(this.LinkedForm);
                Threadings.BeginInvoke(sequence_Form.sequence_UserControl,
                    sequence_Form.sequence_UserControl.enableControls_for_StepsScheduler_Delegate, new object[] { true });
			}


            Threadings.TryTo_GCCollect();

            // A single-step run only clears its step; otherwise, unless the user forced the stop,
            // a repeat of the same sequence is posted to the main form when that stop option is
            // set.
            if (this.singleRunStep != null)
            {
                this.singleRunStep = null;
            }
            else if (!userForceToStop)
            {
                // To run the sequence again after the sequence is stopped, 201605
                if (this.gUI_TimeProgramStopOptions.toCreateToRunNextSameSequence)
                {
                    Threadings.BeginInvoke(this.mainForm, this.mainForm.toCreateToRunNextSameSequence_Delegate, new object[] { this });
                }
            }

            if ((this.processingUserStartRequest.WaitOne(0, true)))
            {
                this.processingUserStartRequest.Reset();
             }

            this.simulationTesting = false;
		}

		/// <summary>
		/// Runs one run of one sample through the normal scheduler: after the running and device
		/// checks it sets singleRunStep and the sample's single run, saves pending changes and
		/// starts the scheduler thread, which then starts only that step.
		/// </summary>
		public void RunCurrentSampleRun(Sample sample, SampleRun sampleRun)
		{
			if (this.stepsScheduler != null)
			{
				System.Windows.Forms.MessageBox.Show(this.mainForm.phraseList["The Sequence is running"]);
				return;
			}

			if (!CheckToConnectToInstrumentServer_ForAllDevices())
			{
				if (this.instrumentServer != null)
				{
                    InstrumentServer instrumentServer_ToDisConnect = this.instrumentServer;
					Remotings.CheckToDisConnectToInstrumentServer(ref instrumentServer_ToDisConnect);
				}
				MessageBox.Show(this.mainForm.phraseList["One or more Instrument Device(s) is not available, please exit this system and check connected Instrument Device(s)"]);
				return;
			}

			this.singleRunStep = sample;
			sample.singleRunSampleRun = sampleRun;

			this.CheckToUpdate_Serialize_MemberModified();

			this.stepsScheduler = new Thread(new ThreadStart(this.StepsScheduler));
			this.stepsScheduler.Start();
		}

		public void BringToFront()
		{
			if (this.LinkedForm != null)
			{
				Sequence_Form sequence_Form = (Sequence_Form)(this.LinkedForm);

				sequence_Form.Visible = true;
				sequence_Form.WindowState = FormWindowState.Maximized;
				sequence_Form.BringToFront();
			}
		}

		/// <summary>
		/// Only resets the event while it is set; the scheduler notices on its next poll and then
		/// stops the running step.
		/// </summary>
		public void StopToRun()
		{
			if (this.isNotAskedToStop != null)
			{
				if (this.isNotAskedToStop.WaitOne(0, true))
				{
					this.isNotAskedToStop.Reset();
				}
			}
		}

		public void SetRunnable_All()
		{
			for (int i = 0; i < this.stepList.Count; i ++)
			{
				if (this.stepList[i].Exist && (this.stepList[i].GetType().Name == "Sample"))
				{
					Sample sample = (Sample)this.stepList[i];
					sample.SetRunnable();
				}
			}
		}

		public void SetRunnable_Selected()
		{
			for (int i = 0; i < this.stepList.Count; i ++)
			{
				if (this.stepList[i].Exist && (this.stepList[i].Selected) && (this.stepList[i].GetType().Name == "Sample"))
				{
					Sample sample = (Sample)this.stepList[i];
					sample.SetRunnable();

				}
			}
		}

        /// <summary>
        /// Resizes every GUI_TimeProgram's detector data list to the number of used detectors,
        /// rebuilds the displayed curves, clears the compared list and posts a reload to any open
        /// run form. Steps are recognised by type name and Exist is not tested, so samples marked
        /// as not existing are adjusted too.
        /// </summary>
        public void CheckToAdjust_All_SampleRuns_GUI_TimeProgram_detectorDataList()
        {
            for (int i = 0; i < this.stepList.Count; i ++)
            {
                if (this.stepList[i].GetType().Name == "Sample")
                {
                    Sample sample = (Sample)this.stepList[i];
                    sample.CheckToCreateDefaultMembers();

                    for (int j = 0; j < sample.sampleRunList.Count; j ++)
                    {
                        SampleRun sampleRun = sample.sampleRunList[j];
                        sampleRun.CheckToDeSerializeFromIdle(this.Name);

                        for (int k = 0; k < sampleRun.runnableSectionList.Count; k ++)
                        {
                            if (sampleRun.runnableSectionList[k].GetType().Name == "GUI_TimeProgram")
                            {
                                GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[k];

                                // New entries are appended and surplus ones removed from the end,
                                // so remaining detectors keep their positions. Example: 1 entry
                                // with 3 detectors adds two; 3 entries with 1 detector remove the
                                // last two.
                                while (gUI_TimeProgram.detectorDataList.Count < this.usedDetectorList.Count)
                                {
                                    gUI_TimeProgram.detectorDataList.Add(new DetectorData(gUI_TimeProgram.detectorDataList));
                                }
                                while (gUI_TimeProgram.detectorDataList.Count > this.usedDetectorList.Count)
                                {
                                    gUI_TimeProgram.detectorDataList.RemoveAt(gUI_TimeProgram.detectorDataList.Count -1);
                                }

                                for (int l = 0; l < gUI_TimeProgram.detectorDataList.Count; l ++)
                                {
                                    gUI_TimeProgram.detectorDataList[l].Update_displayedCurveList();
                                }
                                gUI_TimeProgram.detectorDataList_Compared.Clear();
                            }
                        }

                        if (sampleRun.LinkedForm != null)
                        {
                            if (sampleRun.LinkedForm.GetType().Name == "SampleRun_Form")
                            {
                                SampleRun_Form sampleRun_Form = (SampleRun_Form)(sampleRun.LinkedForm);
                                Threadings.BeginInvoke(sampleRun_Form, sampleRun_Form.reLoad_displayed_RunnableSection_Delegate,
                                    new object[] { sampleRun_Form.displayed_RunnableSection });
                            }
                        }

                        sampleRun.CheckToReleaseLargeArrayForIdle();
                    }
                }
                // This sits inside the step loop, so the sequence form is brought to the front
                // once per step.
                if (this.LinkedForm != null)
                {
                    if ((this.LinkedForm.GetType().Name == "Sequence_Form"))
                    {
                        Sequence_Form sequence_Form = (Sequence_Form)(this.LinkedForm);
                        sequence_Form.BringToFront();
                    }
                }
            }
        }

      	/// <summary>
      	/// Refreshes each sample's pump gradient, passing the flag on, and the displayed curves of
      	/// its runs, then posts reloads to open run forms; the detector lists keep their size.
      	/// </summary>
      	public void CheckToAdjust_All_SampleRuns_GUI_TimeProgram_used_PumpList(bool toRefreshAll_sample_pumpGradientList)
        {
            for (int i = 0; i < this.stepList.Count; i ++)
            {
                if (this.stepList[i].GetType().Name == "Sample")
                {
                    Sample sample = (Sample)this.stepList[i];
                    sample.CheckToCreateDefaultMembers();

                    sample.Update_pumpGradientList(toRefreshAll_sample_pumpGradientList);

                    for (int j = 0; j < sample.sampleRunList.Count; j ++)
                    {
                        SampleRun sampleRun = sample.sampleRunList[j];
                        sampleRun.CheckToDeSerializeFromIdle(this.Name);

                        for (int k = 0; k < sampleRun.runnableSectionList.Count; k ++)
                        {
                            if (sampleRun.runnableSectionList[k].GetType().Name == "GUI_TimeProgram")
                            {
                                GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[k];


                                for (int l = 0; l < gUI_TimeProgram.detectorDataList.Count; l ++)
                                {
                                    gUI_TimeProgram.detectorDataList[l].Update_displayedCurveList();
                                }
                                gUI_TimeProgram.detectorDataList_Compared.Clear();
                            }
                        }
                        if (sampleRun.LinkedForm != null)
                        {
                            if (sampleRun.LinkedForm.GetType().Name == "SampleRun_Form")
                            {
                                SampleRun_Form sampleRun_Form = (SampleRun_Form)(sampleRun.LinkedForm);
                                Threadings.BeginInvoke(sampleRun_Form, sampleRun_Form.reLoad_displayed_RunnableSection_Delegate,
                                    new object[] { sampleRun_Form.displayed_RunnableSection });
                            }
                        }

                        sampleRun.CheckToReleaseLargeArrayForIdle();
                    }
                }
                if (this.LinkedForm != null)
                {
                    if ((this.LinkedForm.GetType().Name == "Sequence_Form"))
                    {
                        Sequence_Form sequence_Form = (Sequence_Form)(this.LinkedForm);
                        sequence_Form.BringToFront();
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the displayed curves and their initial ranges for every detector of every run,
        /// and refreshes the GPC calibration curve data from the standards. Each time program must
        /// hold a GPC calibration detector at index 0.
        /// </summary>
        public void Update_displayedCurveList_All_SampleRuns_GUI_TimeProgram_detectorDataList()
        {
            for (int i = 0; i < this.stepList.Count; i++)
            {
                if (this.stepList[i].GetType().Name == "Sample")
                {
                    Sample sample = (Sample)this.stepList[i];
                    sample.CheckToCreateDefaultMembers();

                    sample.calculations.CheckToDeSerializeFromIdle(this.Name);

                    for (int j = 0; j < sample.sampleRunList.Count; j++)
                    {
                        SampleRun sampleRun = sample.sampleRunList[j];
                        sampleRun.CheckToDeSerializeFromIdle(this.Name);

                        for (int k = 0; k < sampleRun.runnableSectionList.Count; k++)
                        {
                            if (sampleRun.runnableSectionList[k].GetType().Name == "GUI_TimeProgram")
                            {
                                GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[k];

                                for (int l = 0; l < gUI_TimeProgram.detectorDataList.Count; l++)
                                {
                                    gUI_TimeProgram.detectorDataList[l].Update_displayedCurveList();

                                    gUI_TimeProgram.detectorDataList[l].InitialDisplayedRanges(null);
                                }

                                gUI_TimeProgram.detectorDataList_GPC_CaliCurve[0].detectorPointList_Conditioned.UpdateFrom_GPC_StandardsCaliCurve();
                                gUI_TimeProgram.detectorDataList_GPC_CaliCurve[0].detectorPointList_Conditioned.isMemberClearedOnIdle.Reset();
                            }
                        }

                        if (sampleRun.LinkedForm != null)
                        {
                            if (sampleRun.LinkedForm.GetType().Name == "SampleRun_Form")
                            {
                                SampleRun_Form sampleRun_Form = (SampleRun_Form)(sampleRun.LinkedForm);
                                Threadings.BeginInvoke(sampleRun_Form, sampleRun_Form.reLoad_displayed_RunnableSection_Delegate,
                                    new object[] { sampleRun_Form.displayed_RunnableSection });
                            }
                        }

                        sampleRun.CheckToReleaseLargeArrayForIdle();
                    }
                    sample.calculations.CheckToReleaseLargeArrayForIdle();
                }
                if (this.LinkedForm != null)
                {
                    if ((this.LinkedForm.GetType().Name == "Sequence_Form"))
                    {
                        Sequence_Form sequence_Form = (Sequence_Form)(this.LinkedForm);
                        sequence_Form.BringToFront();
                    }
                }
            }
        }

        /// <summary>
        /// Lets each existing sample's calculations bring their GPC averaged peak lists in line,
        /// loading and releasing the calculations around it.
        /// </summary>
        public void CheckToAdjust_All_Samples_Calculations_gPC_AveragedPeakListList()
        {
            for (int i = 0; i < this.stepList.Count; i++)
            {
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].function == Step.enum_SupportedFunctions.Sample)
                    {
                        Sample sample = (Sample)this.stepList[i];
                        sample.CheckToCreateDefaultMembers();
                        sample.calculations.CheckToDeSerializeFromIdle(this.Name);

                        sample.calculations.CheckToAdjust_gPC_AveragedPeakListList();
                        sample.calculations.CheckToReleaseLargeArrayForIdle();
                    }
                }
            }
        }

		/// <summary>
		/// Stamps the current time and a zero elapsed run time on every run of the samples about to
		/// run: all samples when toStartFromStandardOrSample is true, otherwise only unknowns.
		/// Every step whose type is Sample is visited, existing or not.
		/// </summary>
		public void InitialAll_RunDateTime_SampleRun(bool toStartFromStandardOrSample)
		{
			for (int i = 0; i < this.stepList.Count; i ++)
			{
				if (this.stepList[i].GetType().Name == "Sample")
				{
					Sample sample = (Sample)this.stepList[i];
					sample.CheckToCreateDefaultMembers();
                    sample.calculations.CheckToDeSerializeFromIdle(this.Name);

					if (toStartFromStandardOrSample || (sample.calculations_usage == Calculations.enum_Usage.Unknown))
					{
						for (int j = 0; j < sample.sampleRunList.Count; j ++)
						{
							SampleRun sampleRun = sample.sampleRunList[j];
							sampleRun.RunDateTime = System.DateTime.Now;
							sampleRun.TimeRun = 0F;
						}
					}
                    sample.calculations.CheckToReleaseLargeArrayForIdle();
				}
			}
		}

		/// <summary>
		/// Returns run 0 of the first existing Sample step, or null when there is none; that sample
		/// must have at least one run.
		/// </summary>
		public SampleRun GetFirstSampleRun()
		{
			for (int i = 0; i < this.stepList.Count; i ++)
			{
				Step step_curList = this.stepList[i];
				if (step_curList.Exist && (step_curList.GetType().Name == "Sample"))
				{
					step_curList.CheckToCreateDefaultMembers();

					return (SampleRun)((Sample)step_curList).sampleRunList[0];
				}
			}
			return null;
		}

        /// <summary>
        /// Finds the detector data a displayed object refers to by its random id. When the object's
        /// sample id is still -1 it is filled from the parent sample; if it stays -1 every sample
        /// is searched, otherwise only the matching one. Runs are not loaded from idle storage
        /// here.
        /// </summary>
        public DetectorData Get_DetectorData(DisplayedObject displayedObject)
        {
            if (displayedObject.randomID_Sample == -1)
            {
                Sample sample = (Sample)displayedObject.Get_ParentObject("Sample");
            	if (sample != null)
            	{
            		displayedObject.randomID_Sample = sample.randomID;
            	}
            }

            for (int i = 0; i < this.stepList.Count; i++)
            {
                if (this.stepList[i].GetType().Name == "Sample")
                {
                    Sample sample = (Sample)this.stepList[i];
                    if ((displayedObject.randomID_Sample == -1) || (sample.randomID == displayedObject.randomID_Sample))
                	{
                    
                    sample.CheckToCreateDefaultMembers();

                    for (int j = 0; j < sample.sampleRunList.Count; j++)
                    {
                        SampleRun sampleRun = sample.sampleRunList[j];
                        for (int k = 0; k < sampleRun.runnableSectionList.Count; k++)
                        {
                            if (sampleRun.runnableSectionList[k].GetType().Name == "GUI_TimeProgram")
                            {
                                GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[k];
                                for (int l = 0; l < gUI_TimeProgram.detectorDataList.Count; l ++)
                                {
                                    if (gUI_TimeProgram.detectorDataList[l].randomID
                                        == displayedObject.randomID_DisplayedObject)
                                    {
                                        return gUI_TimeProgram.detectorDataList[l];
                                    }
                                }
                            }
                        }
                    }
                }
                }
            }
            return null;

        }
        /// <summary>
        /// Searches the by-area curves first and then the by-height curves, so an id present in
        /// both lists returns the by-area curve.
        /// </summary>
        public CaliCurve.DetectorData Get_DetectorData_CaliCurve(int randomID_DetectorData)
        {
            for (int i = 0; i < this.standards.caliCurveList_ByArea.Count; i++)
            {
                if (this.standards.caliCurveList_ByArea[i].randomID == randomID_DetectorData)
                {
                    return this.standards.caliCurveList_ByArea[i];
                }
            }
            for (int i = 0; i < this.standards.caliCurveList_ByHeight.Count; i++)
            {
                if (this.standards.caliCurveList_ByHeight[i].randomID == randomID_DetectorData)
                {
                    return this.standards.caliCurveList_ByHeight[i];
                }
            }

            return null;
        }
        /// <summary>
        /// Picks the curve at the component's position in the by-area or by-height list; null when
        /// that position is past the list's end or the kind is neither.
        /// </summary>
        public CaliCurve.DetectorData Get_DetectorData_CaliCurve(
            CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight byArea_ByHeight_CaliCurve,
            StdComponet stdComponet)
        {
            if (byArea_ByHeight_CaliCurve == CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea)
            {
                if (stdComponet.IndexInList < this.standards.caliCurveList_ByArea.Count)
                {
                    return this.standards.caliCurveList_ByArea[stdComponet.IndexInList];
                }
            }
            else if (byArea_ByHeight_CaliCurve == CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByHeight)
            {
                if (stdComponet.IndexInList < this.standards.caliCurveList_ByHeight.Count)
                {
                    return this.standards.caliCurveList_ByHeight[stdComponet.IndexInList];
                }
            }

            return null;
        }

        /// <summary>
        /// Linear search by random id over all Sample steps, existing or not; null when none
        /// matches.
        /// </summary>
        public Sample Get_Sample(int randomID_Sample)
        {
            for (int i = 0; i < this.stepList.Count; i ++)
            {
                if (this.stepList[i].GetType().Name == "Sample")
                {
                    Sample sample = (Sample)this.stepList[i];
                    if (sample.randomID == randomID_Sample)
                    {
                        return sample;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Linear search by random id over the runs of all Sample steps; null when none matches.
        /// </summary>
        public SampleRun Get_SampleRun(int randomID_SampleRun)
        {
            for (int i = 0; i < this.stepList.Count; i ++)
            {
                if (this.stepList[i].GetType().Name == "Sample")
                {
                    Sample sample = (Sample)this.stepList[i];
                    sample.CheckToCreateDefaultMembers();

                    for (int j = 0; j < sample.sampleRunList.Count; j ++)
                    {
                        SampleRun sampleRun = sample.sampleRunList[j];
                        if (sampleRun.randomID == randomID_SampleRun)
                        {
                            return sampleRun;
                        }
                    }

                }
            }
            return null;
        }

		#endregion

		public void CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage(DetectorData detectorData)
		{
		}

		/// <summary>
		/// Refreshes the displayed curve usage in the sequence's print modules and in each
		/// detector's print modules, holding each detector list's tobeExclusivelyUsed mutex while
		/// walking it.
		/// </summary>
		public void Refresh_DisplayedObject_enum_Usage_DisplayedCurveList()
		{
			this.printModuleList.Refresh_DisplayedObject_enum_Usage_DisplayedCurveList();
			
			for (int i = 0; i < this.stepList.Count; i ++)
			{
				if (this.stepList[i].GetType().Name == "Sample")
				{
					Sample sample = (Sample)this.stepList[i];
					sample.CheckToCreateDefaultMembers();

					for (int j = 0; j < sample.sampleRunList.Count; j ++)
					{
						SampleRun sampleRun = sample.sampleRunList[j];
						for (int k = 0; k < sampleRun.runnableSectionList.Count; k ++)
						{
							if (sampleRun.runnableSectionList[k].GetType().Name == "GUI_TimeProgram")
							{
								GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)sampleRun.runnableSectionList[k];
								gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.WaitOne();
								for (int l = 0; l < gUI_TimeProgram.detectorDataList.Count; l ++)
								{
									DetectorData detectorData = (DetectorData)gUI_TimeProgram.detectorDataList[l];
									detectorData.printModuleList.Refresh_DisplayedObject_enum_Usage_DisplayedCurveList();
								}
								gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes a text table of one component over the chosen samples: heading lines with the
		/// sequence name, component name and 1-based channel, a blank line, a line of selected
		/// property captions, then one line per sample id. The file is closed after the caption
		/// line when there are no samples or no properties. An id that matches no sample yields an
		/// empty line.
		/// </summary>
		public void Export_DetectorPeak_SelectedSamples(string filePathName, DisplayedPeakPropertyList displayedPeakPropertyList,
            StdComponet stdComponet_Sequence, int displayedChannel, ArrayList selectedSamples)
		{
			MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");

			Stream stream = new FileStream(filePathName, FileMode.Create, FileAccess.Write, FileShare.Read);

			StreamWriter streamWriter = new StreamWriter(stream);

			// 1. Exportname
			string line = mainForm.phraseList["Export Data"]
				+ ": "
				+ mainForm.phraseList["Sequence"]
				+ mainForm.phraseList["Name"]
				+ ": " + this.Name;
			streamWriter.WriteLine("{0}", line);

			line = mainForm.phraseList.GetDisplayedPeakPropertyPhrase("Name") + ": " + stdComponet_Sequence.Name;
			streamWriter.WriteLine("{0}", line);

			// Channels are 0-based in memory and printed 1-based: channel 0 prints as 1.
			line = mainForm.phraseList["Channel"] + ": " + (displayedChannel + 1).ToString();
			streamWriter.WriteLine("{0}", line);

			line = "";
			streamWriter.WriteLine("{0}", line);


			// 2. propertyNam 
			line = "";      	
			for (int i = 0; i < displayedPeakPropertyList.Count; i ++)
			{
				DisplayedPeakProperty displayedPeakProperty_cur = (DisplayedPeakProperty)displayedPeakPropertyList[i];
				if (displayedPeakProperty_cur.Selected)
				{
                    string preChange = "";
					// An empty caption falls back to the translated property name.
					if (displayedPeakProperty_cur.Caption == "")
					{
                        preChange =  mainForm.phraseList.GetDisplayedPeakPropertyPhrase(displayedPeakProperty_cur.propertyName);
					}
                    else
                    {
                        preChange = displayedPeakProperty_cur.Caption;
                    }
                    preChange = STRING.CheckToAdjust_drawedString_UnicodeCategory(preChange, displayedPeakProperty_cur);

					if (line == "")
					{
						line += preChange;
					}
					else
					{
						line = line + ", " + preChange;
					}
				}
			}
			streamWriter.WriteLine("{0}", line);     


			// 3. Favored proerties for Sample
			if ((selectedSamples.Count == 0) || (displayedPeakPropertyList.Count == 0))
            {
                streamWriter.Close();
                stream.Close();
                return;
            }

			// 4. PeakList  

			ProgressingForm progress = new ProgressingForm();
			progress.Show();
			progress.totalCount = selectedSamples.Count;

			for (int k = 0; k < selectedSamples.Count; k ++)
			{
				// selectedSamples holds boxed int sample ids.
				Sample sample = this.Get_Sample((int)selectedSamples[k]);

				line = "";
				if (sample != null)
				{
					progress.Text = mainForm.phraseList["Openning Sample"] + "..." + sample.Name;

					sample.CheckToCreate_calculations_And_CheckToDeSerializeFromIdle(this.Name);

					for (int i = 0; i < displayedPeakPropertyList.Count; i ++)
					{
						DisplayedPeakProperty displayedPeakProperty_cur = (DisplayedPeakProperty)displayedPeakPropertyList[i];
						if (displayedPeakProperty_cur.Selected)
						{
							string strPeakProperty = sample.GetDisplayedPeakPropertyString(displayedPeakProperty_cur, 
								displayedChannel, stdComponet_Sequence);

                            strPeakProperty = STRING.CheckToAdjust_drawedString_UnicodeCategory(strPeakProperty, displayedPeakProperty_cur);
                            if (line == "")
							{
								line += strPeakProperty;
							}
							else
							{
								line = line + ", " + strPeakProperty;
							}
						}
					}
					sample.calculations.CheckToReleaseLargeArrayForIdle();
				}
				streamWriter.WriteLine("{0}", line);  
			}

			streamWriter.Close();
			stream.Close();
			progress.Dispose();
		}

      	/// <summary>
      	/// Writes the summary table as an ASCII file, into a new spreadsheet through COM late
      	/// binding, or, for the data-server format, as one text sent to the instrument server. Rows
      	/// are a title, a blank row, a row with component names, a row of captions, then one row
      	/// per step. Index and name properties take one column per row; each selected component
      	/// takes one column per other selected property. The data-server format reports every
      	/// standards component.
      	/// </summary>
      	public void Export_SummaryReport(string filePathName, GenericIOs.enum_FileFormats fileFormat,
            DisplayedPeakPropertyList displayedPeakPropertyList_Provided,
            ref InstrumentServer instrumentServer, string dataFolder)
		{
            MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");

            DisplayedPeakPropertyList displayedPeakPropertyList = null;
            if (displayedPeakPropertyList_Provided != null)
            {
                displayedPeakPropertyList = displayedPeakPropertyList_Provided;
            }
            else
            {
                displayedPeakPropertyList = this.displayedPeakPropertyList_SummaryReport;
            }


            StdComponetList stdComponetList_saved = this.stdComponetList_SummaryReport;
            // For the data-server format every standards component is selected, and stays selected
            // afterwards, and the report uses the standards list until its save branch restores
            // the saved list.
            if (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected)
            {
                for (int i = 0; i < this.standards.stdComponetList.Count; i ++)
                {
                    this.standards.stdComponetList[i].Selected = true;
                }
                this.stdComponetList_SummaryReport = this.standards.stdComponetList;
            }



            Stream stream = null;
            StreamWriter streamWriter = null;

			object excel = new object();
			object workbooks = new object();
			object workbook = new object();
			object worksheets = new object();
			object worksheet = new object();
			// Only the ASCII format opens a file; the Excel format starts the automation server,
			// and the data-server format collects its text in line.
			if (fileFormat == GenericIOs.enum_FileFormats.ASCII)
            {
                stream = new FileStream(filePathName,
				FileMode.Create,
				FileAccess.Write, FileShare.Read);
                streamWriter = new StreamWriter(stream);
            }
            else if (fileFormat == GenericIOs.enum_FileFormats.Excel)
            {
                try
                {
                    // Late binding by ProgID through reflection, so no interop assembly is
                    // referenced; any failure shows a message and ends the export.
                    Type excelType = Type.GetTypeFromProgID("Excel.Application");
                    excel = Activator.CreateInstance(excelType);
                    workbooks = excel.GetType().InvokeMember("Workbooks",
                        System.Reflection.BindingFlags.GetProperty,
                        null, excel, null);
                    workbook = workbooks.GetType().InvokeMember("Add",
                        System.Reflection.BindingFlags.InvokeMethod,
                        null, workbooks, null);
                    worksheets = workbook.GetType().InvokeMember("Worksheets",
                        System.Reflection.BindingFlags.GetProperty,
                        null, workbook, null);

                    object[] index = new object[1] { 1 };
                    worksheet = worksheets.GetType().InvokeMember("Item",
                        System.Reflection.BindingFlags.GetProperty,
                        null, worksheets, index);
                }
                catch (Exception eException)
                {
                    string errorMessage = "Error: ";
                    errorMessage += eException.Message;
                    errorMessage += " Line: ";
                    errorMessage += eException.Source;

                    MessageBox.Show(errorMessage, "Error");
                    return;
                }
            }

			string line = "";
            // currLines is the spreadsheet row and currItems the column passed to WriteExcelCell,
            // both 0-based and advanced as rows and cells are produced.
            int currLines = -1;

            #region "export sequence's information"
            line = mainForm.phraseList["Summary Report"]
				+ ": "
				+ mainForm.phraseList["Sequence"]
				+ mainForm.phraseList["Name"]
				+ ": " + this.Name;
            currLines ++;
            if (fileFormat == GenericIOs.enum_FileFormats.ASCII)
            {
                streamWriter.WriteLine("{0}", line);
            }
            else if (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected)
            {
                line += "\r\n";
            }
            else if (fileFormat == GenericIOs.enum_FileFormats.Excel)
			{
				GenericIOs.WriteExcelCell(worksheet, 0, currLines, line);
			}
            // line is emptied here for every format other than the searched-peaks file, the
            // data-server format included, so that format's text starts from the header row.
            if (fileFormat != GenericIOs.enum_FileFormats.Check_ToExportSearchedPeaksFile_While_SampleDataCollected)
            {
                line = "";
            }
            currLines ++;
            if (fileFormat == GenericIOs.enum_FileFormats.ASCII)
            {
                streamWriter.WriteLine("{0}", line);
            }
            else if (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected)
            {
                line += "\r\n";
            }
            else if (fileFormat == GenericIOs.enum_FileFormats.Excel)
			{
				GenericIOs.WriteExcelCell(worksheet, 0, currLines, line);
			}
            if (fileFormat != GenericIOs.enum_FileFormats.Check_ToExportSearchedPeaksFile_While_SampleDataCollected)
            {
                line = "";
            }
			currLines ++;
            #endregion


            #region "Want to export properties"
            // 1. Headder
            int currItems = -1;
            bool notFirst = false;
            for (int i = 0; i < displayedPeakPropertyList.Count; i ++)
            {
                DisplayedPeakProperty displayedPeakProperty_cur = (DisplayedPeakProperty)displayedPeakPropertyList[i];
                if (displayedPeakProperty_cur.Selected)
                {
                    // Index and name properties open each row once; in this first header row their
                    // cells hold empty text.
                    if ((displayedPeakProperty_cur.propertyName == "Name") || 
                        (displayedPeakProperty_cur.propertyName == "SampleName") || 
                        (displayedPeakProperty_cur.propertyName == "IndexInList_Filtered_FromAll_1_Based") ||
						(displayedPeakProperty_cur.propertyName == "IndexInList_1_Based"))
                    {
                        currItems ++;
                        string preChange = "";

                        if ((fileFormat == GenericIOs.enum_FileFormats.ASCII) ||
                            (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected))
                        {
                            preChange = STRING.CheckToAdjust_drawedString_UnicodeCategory(preChange, displayedPeakProperty_cur);
                        }
                        else if (fileFormat == GenericIOs.enum_FileFormats.Excel)
                        {
                            GenericIOs.WriteExcelCell(worksheet, currItems, currLines, preChange);
                        }
                        if (!notFirst)
                        {
                            line += preChange;
                        }
                        else
                        {
                            line = line + ", " + preChange;
                        }
                        notFirst = true;
                    }
                }
            }

            int stdComponetItems = -1;
			for (int i = 0; i < this.stdComponetList_SummaryReport.Count; i ++)
            {
                StdComponet stdComponet = this.stdComponetList_SummaryReport[i];
                bool stdComponetIncluded = false;
                if (stdComponet.Selected)
                {
                    notFirst = false;
                    for (int j = 0; j < displayedPeakPropertyList.Count; j ++)
                    {
                        DisplayedPeakProperty displayedPeakProperty_cur = (DisplayedPeakProperty)displayedPeakPropertyList[j];
                        if ((displayedPeakProperty_cur.propertyName != "Name") &&
                            (displayedPeakProperty_cur.propertyName != "SampleName") && 
                            (displayedPeakProperty_cur.propertyName != "IndexInList_Filtered_FromAll_1_Based") &&
							(displayedPeakProperty_cur.propertyName != "IndexInList_1_Based") &&
                            displayedPeakProperty_cur.Selected)
                        {
                            // stdComponetItems counts value columns across all components and
                            // stops at Step.maximplemented_SummaryReport_Properties; the same
                            // running count later names the SummaryReport_ property read for each
                            // cell.
                            if (stdComponetItems >= Step.maximplemented_SummaryReport_Properties - 1)   break;

                            stdComponetItems ++;
                            currItems ++;

                            string preChange = "";
							// Only a component's first column carries its name in this row; its
							// other columns stay empty.
							if (!stdComponetIncluded)
                            {
                                preChange = stdComponet.Name;
                                stdComponetIncluded = true;
                            }

                            if ((fileFormat == GenericIOs.enum_FileFormats.ASCII) ||
                                (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected))
                            {
                                preChange = STRING.CheckToAdjust_drawedString_UnicodeCategory(preChange, displayedPeakProperty_cur);
                            }
                            else if (fileFormat == GenericIOs.enum_FileFormats.Excel)
                            {
                                GenericIOs.WriteExcelCell(worksheet, currItems, currLines, preChange);
                            }

                            if (!notFirst)
                            {
                                line += preChange;
                            }
                            else
                            {
                                line = line + ", " + preChange;
                            }
                            notFirst = true;
                        }      
                    }
                    if (stdComponetItems >= Step.maximplemented_SummaryReport_Properties - 1)    break;
                }
            }

            if (fileFormat == GenericIOs.enum_FileFormats.ASCII)
            {
                streamWriter.WriteLine("{0}", line);
            }
            else if (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected)
            {
                line += "\r\n";
            }
			currLines ++;
			currItems = -1;

            #endregion

            #region "Want to export properties - unit"
            // The data-server format keeps everything in one growing text with CRLF between rows;
            // the other formats start each row afresh.
            if (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected)
            {
                line += "\r\n";
            }
            else
            {
                line = "";
            }

            // 1. Headder
            notFirst = false;
            for (int i = 0; i < displayedPeakPropertyList.Count; i ++)
            {
                DisplayedPeakProperty displayedPeakProperty_cur = (DisplayedPeakProperty)displayedPeakPropertyList[i];
                if (displayedPeakProperty_cur.Selected)
                {
                    if ((displayedPeakProperty_cur.propertyName == "Name") || 
                        (displayedPeakProperty_cur.propertyName == "SampleName") || 
                        (displayedPeakProperty_cur.propertyName == "IndexInList_Filtered_FromAll_1_Based") ||
						(displayedPeakProperty_cur.propertyName == "IndexInList_1_Based"))
                    {
                        currItems ++;

                        string preChange = "";
                        // Name and SampleName headers read Sample name when no caption was set.
                        if (displayedPeakProperty_cur.Caption == "")
                        {
                            if ((displayedPeakProperty_cur.propertyName == "Name") ||
                                (displayedPeakProperty_cur.propertyName == "SampleName"))
                            {
                                preChange = mainForm.phraseList["Sample name"];
                            }
                            else
                            {
                                preChange = mainForm.phraseList.GetDisplayedPeakPropertyPhrase(displayedPeakProperty_cur.propertyName);
                            }
                        }
                        else
                        {
                            preChange = displayedPeakProperty_cur.Caption;
                        }

                        if ((fileFormat == GenericIOs.enum_FileFormats.ASCII) ||
                            (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected))
                        {
                            preChange = STRING.CheckToAdjust_drawedString_UnicodeCategory(preChange, displayedPeakProperty_cur);
                        }
                        else if (fileFormat == GenericIOs.enum_FileFormats.Excel)
                        {
                            GenericIOs.WriteExcelCell(worksheet, currItems, currLines, preChange);
                        }
                        if (!notFirst)
                        {
                            line += preChange;
                        }
                        else
                        {
                            line = line + ", " + preChange;
                        }
                        notFirst = true;
                    }
                }
            }

            stdComponetItems = -1;
			for (int i = 0; i < this.stdComponetList_SummaryReport.Count; i ++)
            {
                StdComponet stdComponet = this.stdComponetList_SummaryReport[i];
                if (stdComponet.Selected)
                {
                    notFirst = false;
                    for (int j = 0; j < displayedPeakPropertyList.Count; j ++)
                    {
                        DisplayedPeakProperty displayedPeakProperty_cur = (DisplayedPeakProperty)displayedPeakPropertyList[j];
                        if ((displayedPeakProperty_cur.propertyName != "Name") &&
                            (displayedPeakProperty_cur.propertyName != "SampleName") && 
                            (displayedPeakProperty_cur.propertyName != "IndexInList_Filtered_FromAll_1_Based") &&
							(displayedPeakProperty_cur.propertyName != "IndexInList_1_Based") &&
                            displayedPeakProperty_cur.Selected)
                        {
                            if (stdComponetItems >= Step.maximplemented_SummaryReport_Properties - 1)   break;

                            stdComponetItems ++;
                            currItems ++;
                            string preChange = "";
                            if (displayedPeakProperty_cur.Caption == "")
                            {
                                preChange = mainForm.phraseList.GetDisplayedPeakPropertyPhrase(displayedPeakProperty_cur.propertyName);
                            }
                            else
                            {
                                preChange = displayedPeakProperty_cur.Caption;
                            }

                            if ((fileFormat == GenericIOs.enum_FileFormats.ASCII) ||
                                (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected))
                            {
                                preChange = STRING.CheckToAdjust_drawedString_UnicodeCategory(preChange, displayedPeakProperty_cur);
                            }
                            else if (fileFormat == GenericIOs.enum_FileFormats.Excel)
                            {
                                GenericIOs.WriteExcelCell(worksheet, currItems, currLines, preChange);
                            }
                            if (!notFirst)
                            {
                                line += preChange;
                            }
                            else
                            {
                                line = line + ", " + preChange;
                            }
                            notFirst = true;
                        }      
                    }
                    if (stdComponetItems >= Step.maximplemented_SummaryReport_Properties - 1)    break;
                }
            }


            if (fileFormat == GenericIOs.enum_FileFormats.ASCII)
            {
                streamWriter.WriteLine("{0}", line);
            }
            else if (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected)
            {
                line += "\r\n";
            }

            // export the report data 
            for (int k = 0; k < this.stepList.Count; k ++)
            {
                Step step = (Step)this.stepList[k];

                currLines ++;
                currItems = -1;
                if (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected)
                {
                    line += "\r\n";
                }
                else
                {
                    line = "";
                }

                notFirst = false;
                for (int i = 0; i < displayedPeakPropertyList.Count; i ++)
                {
                    DisplayedPeakProperty displayedPeakProperty_cur = (DisplayedPeakProperty)displayedPeakPropertyList[i];
                    if (displayedPeakProperty_cur.Selected)
                    {
                        if ((displayedPeakProperty_cur.propertyName == "Name") || 
                            (displayedPeakProperty_cur.propertyName == "SampleName") ||
                            (displayedPeakProperty_cur.propertyName == "IndexInList_Filtered_FromAll_1_Based") ||
							(displayedPeakProperty_cur.propertyName == "IndexInList_1_Based"))
                        {
                            currItems ++;

                            string preChange = "";

                            if ((displayedPeakProperty_cur.propertyName == "Name") ||
                                (displayedPeakProperty_cur.propertyName == "SampleName"))
                            {
                                preChange = step.Name;
                            }
                            else if ((displayedPeakProperty_cur.propertyName == "IndexInList_Filtered_FromAll_1_Based") ||
                                (displayedPeakProperty_cur.propertyName == "IndexInList_1_Based"))
							{
								preChange = step.IndexInList_1_Based.ToString();
							}
                            if ((fileFormat == GenericIOs.enum_FileFormats.ASCII) ||
                                (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected))
                            {
                                preChange = STRING.CheckToAdjust_drawedString_UnicodeCategory(preChange, displayedPeakProperty_cur);
                            }
                            else if (fileFormat == GenericIOs.enum_FileFormats.Excel)
                            {
                                GenericIOs.WriteExcelCell(worksheet, currItems, currLines, preChange);
                            }

                            if (!notFirst)
                            {
                                line += preChange;
                            }
                            else
                            {
                                line = line + ", " + preChange;
                            }
                            notFirst = true;
                        }
                    }
                }
                stdComponetItems = -1;
                for (int i = 0; i < this.stdComponetList_SummaryReport.Count; i ++)
                {
                    StdComponet stdComponet = this.stdComponetList_SummaryReport[i];
                    if (stdComponet.Selected)
                    {
                        notFirst = false;
                        for (int j = 0; j < displayedPeakPropertyList.Count; j ++)
                        {
                            DisplayedPeakProperty displayedPeakProperty_cur = (DisplayedPeakProperty)displayedPeakPropertyList[j];
                            if ((displayedPeakProperty_cur.propertyName != "Name") &&
                                (displayedPeakProperty_cur.propertyName != "SampleName") &&
                                (displayedPeakProperty_cur.propertyName != "IndexInList_Filtered_FromAll_1_Based") &&
								(displayedPeakProperty_cur.propertyName != "IndexInList_1_Based") &&
                                displayedPeakProperty_cur.Selected)
                            {
                                if (stdComponetItems >= Step.maximplemented_SummaryReport_Properties - 1)   break;

                                stdComponetItems ++;
                                currItems ++;

                                string strPeakProperty = "--";
                                // Cell values come from the step's SummaryReport_n property
                                // through reflection, with n the running column count. Example:
                                // two components with three value columns each read
                                // SummaryReport_0 to SummaryReport_2 for the first and
                                // SummaryReport_3 to SummaryReport_5 for the second. Steps that do
                                // not exist show --.
                                if (step.Exist)
                                {
                                    string strGetProperty
                                        = "SummaryReport_" + stdComponetItems.ToString();
                                    System.Type type = step.GetType();

                                    strPeakProperty = (string)(type.InvokeMember(strGetProperty, 
                                        System.Reflection.BindingFlags.GetProperty,
                                        null, step, null));
                                }

                                if ((fileFormat == GenericIOs.enum_FileFormats.ASCII) ||
                                    (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected))
                                {
                                    strPeakProperty = STRING.CheckToAdjust_drawedString_UnicodeCategory(strPeakProperty, displayedPeakProperty_cur);
                                }
                                else if (fileFormat == GenericIOs.enum_FileFormats.Excel)
                                {
                                    GenericIOs.WriteExcelCell(worksheet, currItems, currLines, strPeakProperty);
                                }
                                if (!notFirst)
                                {
                                    line += strPeakProperty;
                                }
                                else
                                {
                                    line = line + ", " + strPeakProperty;
                                }
                                notFirst = true;
                            }
                        }
                        if (stdComponetItems >= Step.maximplemented_SummaryReport_Properties - 1)    break;
                    }
                }
                if (fileFormat == GenericIOs.enum_FileFormats.ASCII)
                {
                    streamWriter.WriteLine("{0}", line);
                }
                else if (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected)
                {
                    line += "\r\n";
                }
            }
            #endregion

			#region "Save"
			if (fileFormat == GenericIOs.enum_FileFormats.ASCII)
			{
                streamWriter.Close();
                stream.Close();
			}
			else if (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected)
			{
				// The data-server text goes out under the Windows account's short name and the
				// sequence name with FileMode.Create; any failure is ignored.
				string tempFileName = "SummaryReport.txt";

                // Save it to the data server
                try
                {
                    // Get the windows login as identityName
                    System.Security.Principal.WindowsIdentity identity = System.Security.Principal.WindowsIdentity.GetCurrent();
                    string identityUserName = Path.GetFileName(identity.Name);
                    instrumentServer.WriteOneTextStringToOneFile(dataFolder, identityUserName, this.Name,
                        tempFileName, FileMode.Create, line);
                }
                catch
                {

                }
                if (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected)
                {
                    // Restores the component list replaced at the start.
                    this.stdComponetList_SummaryReport = stdComponetList_saved;
                }
			}
			else if (fileFormat == GenericIOs.enum_FileFormats.Excel)
			{
                // Shows the spreadsheet and gives control to the user; the workbook is not saved
                // here.
                object[] index = new object[1] { true };
                excel.GetType().InvokeMember("Visible",
				System.Reflection.BindingFlags.SetProperty,
				null, excel, index);
                excel.GetType().InvokeMember("UserControl",
                    System.Reflection.BindingFlags.SetProperty,
                    null, excel, index);
            }
			#endregion
		}

		/// <summary>
		/// Builds the summary report in parts: with step null it produces only the header (title
		/// with the current time, sequence name, the index, name and run-time captions, then one
		/// text line per component with its value captions); with a step it produces that step's
		/// single row. For the data-server format the header is sent only when the file is not
		/// there yet, while a row is sent with OpenOrCreate. The ASCII format writes to
		/// filePathName.
		/// </summary>
		public void Export_SummaryReport(string filePathName, GenericIOs.enum_FileFormats fileFormat,
            DisplayedPeakPropertyList displayedPeakPropertyList_Provided,
            ref InstrumentServer instrumentServer, string dataFolder, Step step)
		{
			MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");

            DisplayedPeakPropertyList displayedPeakPropertyList = null;
            if (displayedPeakPropertyList_Provided != null)
            {
                displayedPeakPropertyList = displayedPeakPropertyList_Provided;
            }
            else
            {
                displayedPeakPropertyList = this.displayedPeakPropertyList_SummaryReport;
            }

            StdComponetList stdComponetList_saved = this.stdComponetList_SummaryReport;


            Stream stream = null;
            StreamWriter streamWriter = null;

			if (fileFormat == GenericIOs.enum_FileFormats.ASCII)
            {
                stream = new FileStream(filePathName,
				FileMode.Create,
				FileAccess.Write, FileShare.Read);
                streamWriter = new StreamWriter(stream);
            }



			string line = "";
            int currLines = -1;
            int currItems = -1;
            bool notFirst = false;
            int stdComponetItems = -1;

            if (step == null)
            {
                #region "export sequence's information"
                line = mainForm.phraseList["Summary Report"] + ": ";
                line += DateTime.Now.ToString();
                line += "\r\n";
                line = line
                    + mainForm.phraseList["Sequence"]
                    + mainForm.phraseList["Name"]
                    + ": " + this.Name;
                currLines ++;
                if (fileFormat == GenericIOs.enum_FileFormats.ASCII)
                {
                    streamWriter.WriteLine("{0}", line);
                }
                else if (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected)
                {
                    line += "\r\n";
                }
                // Unlike the full report, the data-server text keeps its lines here, so the title
                // reaches the server.
                if ((fileFormat != GenericIOs.enum_FileFormats.Check_ToExportSearchedPeaksFile_While_SampleDataCollected) &&
                    (fileFormat != GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected))
                {
                    line = "";
                }
                currLines ++;
                if (fileFormat == GenericIOs.enum_FileFormats.ASCII)
                {
                    streamWriter.WriteLine("{0}", line);
                }
                else if (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected)
                {
                    line += "\r\n";
                }
                if ((fileFormat != GenericIOs.enum_FileFormats.Check_ToExportSearchedPeaksFile_While_SampleDataCollected) &&
                    (fileFormat != GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected))
                {
                    line = "";
                }
                #endregion


                #region "Want to export properties"
                // 1. Headder
                currLines ++;
                currItems = -1;
                notFirst = false;
                for (int i = 0; i < displayedPeakPropertyList.Count; i ++)
                {
                    DisplayedPeakProperty displayedPeakProperty_cur = (DisplayedPeakProperty)displayedPeakPropertyList[i];
                    if (displayedPeakProperty_cur.Selected)
                    {
                        if ((displayedPeakProperty_cur.propertyName == "Name") || 
                            (displayedPeakProperty_cur.propertyName == "SampleName") || 
                            (displayedPeakProperty_cur.propertyName == "IndexInList_Filtered_FromAll_1_Based") ||
						    (displayedPeakProperty_cur.propertyName == "IndexInList_1_Based") ||
                            (displayedPeakProperty_cur.propertyName == "RunDateTime"))
                        {				
                            currItems ++;		    
                            string preChange = "";
                            if (displayedPeakProperty_cur.Caption == "")
                            {
                                if ((displayedPeakProperty_cur.propertyName == "Name") ||
                                    (displayedPeakProperty_cur.propertyName == "SampleName"))
                                {
                                    preChange = mainForm.phraseList["Sample name"];
                                }
                                else
                                {
                                    preChange = mainForm.phraseList.GetDisplayedPeakPropertyPhrase(displayedPeakProperty_cur.propertyName);
                                }
                            }
                            else
                            {
                                preChange = displayedPeakProperty_cur.Caption;
                            }

                            if (!notFirst)
                            {
                                line += preChange;
                            }
                            else
                            {
                                line = line + ", " + preChange;
                            }
                            notFirst = true;
                        }
                    }
                }

			    line += ",    ";
                stdComponetItems = -1;
			    for (int i = 0; i < this.stdComponetList_SummaryReport.Count; i ++)
                {
                    StdComponet stdComponet = this.stdComponetList_SummaryReport[i];
                    if (stdComponet.Selected)
                    {
					    notFirst = false;
					    // Each component begins a new text line: its name, an arrow, then its
					    // value captions.
					    line += "\r\n";
					    line += mainForm.phraseList["Components"] + mainForm.phraseList["Name"] + ": " + stdComponet.Name;
					    line += "-->>";
                        for (int j = 0; j < displayedPeakPropertyList.Count; j ++)
                        {
                            DisplayedPeakProperty displayedPeakProperty_cur = (DisplayedPeakProperty)displayedPeakPropertyList[j];
                            if ((displayedPeakProperty_cur.propertyName != "Name") &&
                                (displayedPeakProperty_cur.propertyName != "SampleName") && 
                                (displayedPeakProperty_cur.propertyName != "IndexInList_Filtered_FromAll_1_Based") &&
							    (displayedPeakProperty_cur.propertyName != "IndexInList_1_Based") &&
							    (displayedPeakProperty_cur.propertyName != "RunDateTime") &&
                                displayedPeakProperty_cur.Selected)
                            {
                                if (stdComponetItems >= Step.maximplemented_SummaryReport_Properties - 1)   break;

                                stdComponetItems ++;
                                currItems ++;

                                string preChange = "";
                                if (displayedPeakProperty_cur.Caption == "")
                                {
                                    preChange = mainForm.phraseList.GetDisplayedPeakPropertyPhrase(displayedPeakProperty_cur.propertyName);
                                }
                                else
                                {
                                    preChange = displayedPeakProperty_cur.Caption;
                                }

                                if (!notFirst)
                                {
                                    line += preChange;
                                }
                                else
                                {
                                    line = line + ", " + preChange;
                                }
                                notFirst = true;
                            }      
                        }
                        if (stdComponetItems >= Step.maximplemented_SummaryReport_Properties - 1)    break;
                    }
                }

                if (fileFormat == GenericIOs.enum_FileFormats.ASCII)
                {
                    streamWriter.WriteLine("{0}", line);
                    streamWriter.Close();
                    stream.Close();
                }
                #endregion

                #region "Save"
                if (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected)
                {
                    string tempFileName = "SummaryReport.txt";

                    // Save it to the data server only if it is not there yet
                    try
                    {
                        // Get the windows login as identityName
                        System.Security.Principal.WindowsIdentity identity = System.Security.Principal.WindowsIdentity.GetCurrent();
                        string identityUserName = Path.GetFileName(identity.Name);
                        string sequencePath_ExternalDuplicatedBackup = dataFolder + "\\" + identityUserName;
                        string sequencePath_ExternalDuplicatedBackup_folderToSaveTo 
                            = sequencePath_ExternalDuplicatedBackup + "\\" + Path.GetFileNameWithoutExtension(this.Name);
                        string sequencePath_ExternalDuplicatedBackup_folderToSaveTo_tempFileName
                            = sequencePath_ExternalDuplicatedBackup_folderToSaveTo + "\\" + tempFileName;
                        if (!File.Exists(sequencePath_ExternalDuplicatedBackup_folderToSaveTo_tempFileName))
                        {
                            instrumentServer.WriteOneTextStringToOneFile(dataFolder, identityUserName, this.Name,
                                tempFileName, FileMode.Create, line);
                        }
                    }
                    catch
                    {

                    }

                    if (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected)
                    {
                        this.stdComponetList_SummaryReport = stdComponetList_saved;
                        return;
                    }
                }
                #endregion
            }
            else
            {
                #region "export the report data"
                for (int k = 0; k < this.stepList.Count; k ++)
                {
                    // Only the given step's row is built; the loop breaks after it.
                    if (stepList[k] != step)    continue;

                    currLines ++;
                    currItems = -1;

                    notFirst = false;
                    for (int i = 0; i < displayedPeakPropertyList.Count; i ++)
                    {
                        DisplayedPeakProperty displayedPeakProperty_cur = (DisplayedPeakProperty)displayedPeakPropertyList[i];
                        if (displayedPeakProperty_cur.Selected)
                        {
                            if ((displayedPeakProperty_cur.propertyName == "Name") || 
                                (displayedPeakProperty_cur.propertyName == "SampleName") ||
                                (displayedPeakProperty_cur.propertyName == "IndexInList_Filtered_FromAll_1_Based") ||
							    (displayedPeakProperty_cur.propertyName == "IndexInList_1_Based") ||
                                (displayedPeakProperty_cur.propertyName == "RunDateTime"))
                            {
                                currItems ++;

                                string preChange = "";

                                if ((displayedPeakProperty_cur.propertyName == "Name") ||
                                    (displayedPeakProperty_cur.propertyName == "SampleName"))
                                {
                                    preChange = step.Name;
                                }
                                else if ((displayedPeakProperty_cur.propertyName == "IndexInList_Filtered_FromAll_1_Based") ||
                                    (displayedPeakProperty_cur.propertyName == "IndexInList_1_Based"))
							    {
								    preChange = step.IndexInList_1_Based.ToString();
							    }
                                else if (displayedPeakProperty_cur.propertyName == "RunDateTime")
							    {
								    // This overload also reports RunDateTime, which the full
								    // report leaves out.
								    preChange = step.RunDateTime.ToString();
							    }

                                if ((fileFormat == GenericIOs.enum_FileFormats.ASCII) ||
                                    (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected))
                                {
                                    preChange = STRING.CheckToAdjust_drawedString_UnicodeCategory(preChange, displayedPeakProperty_cur);
                                }

 
                                if (!notFirst)
                                {
                                    line += preChange;
                                }
                                else
                                {
                                    line = line + ", " + preChange;
                                }
                                notFirst = true;
                            }
                        }
                    }
				    line += ",    ";
                    stdComponetItems = -1;
                    for (int i = 0; i < this.stdComponetList_SummaryReport.Count; i ++)
                    {
                        StdComponet stdComponet = this.stdComponetList_SummaryReport[i];
                        if (stdComponet.Selected)
                        {
                            notFirst = false;
                            for (int j = 0; j < displayedPeakPropertyList.Count; j ++)
                            {
                                DisplayedPeakProperty displayedPeakProperty_cur = (DisplayedPeakProperty)displayedPeakPropertyList[j];
                                if ((displayedPeakProperty_cur.propertyName != "Name") &&
                                    (displayedPeakProperty_cur.propertyName != "SampleName") &&
                                    (displayedPeakProperty_cur.propertyName != "IndexInList_Filtered_FromAll_1_Based") &&
								    (displayedPeakProperty_cur.propertyName != "IndexInList_1_Based") &&
								    (displayedPeakProperty_cur.propertyName != "RunDateTime") &&
                                    displayedPeakProperty_cur.Selected)
                                {
                                    if (stdComponetItems >= Step.maximplemented_SummaryReport_Properties - 1)   break;

                                    stdComponetItems ++;
                                    currItems ++;

                                    string strPeakProperty = "--";
                                    if (step.Exist)
                                    {
                                        string strGetProperty
                                            = "SummaryReport_" + stdComponetItems.ToString();
                                        System.Type type = step.GetType();

                                        strPeakProperty = (string)(type.InvokeMember(strGetProperty, 
                                            System.Reflection.BindingFlags.GetProperty,
                                            null, step, null));
                                    }


                                    if ((fileFormat == GenericIOs.enum_FileFormats.ASCII) ||
                                        (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected))
                                    {
                                        strPeakProperty = STRING.CheckToAdjust_drawedString_UnicodeCategory(strPeakProperty, displayedPeakProperty_cur);
                                    }
 
                                    if (!notFirst)
                                    {
                                        line += strPeakProperty;
                                    }
                                    else
                                    {
                                        line = line + ", " + strPeakProperty;
                                    }
                                    notFirst = true;
                                }
                            }
                            if (stdComponetItems >= Step.maximplemented_SummaryReport_Properties - 1)    break;
                        }
                    }
                    if (fileFormat == GenericIOs.enum_FileFormats.ASCII)
                    {
                        streamWriter.WriteLine("{0}", line);
                    }
                    break;
                }
                #endregion
            
                #region "Save"
			    if (fileFormat == GenericIOs.enum_FileFormats.ASCII)
			    {
                    streamWriter.Close();
                    stream.Close();
                    return;
			    }
			    if (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected)
			    {
				    string tempFileName = "SummaryReport" + ".txt";
                    // Save it to the data server
                    try
                    {
                        // Get the windows login as identityName
                        System.Security.Principal.WindowsIdentity identity = System.Security.Principal.WindowsIdentity.GetCurrent();
                        string identityUserName = Path.GetFileName(identity.Name);

                        // Passed with FileMode.OpenOrCreate, where the header call passed
                        // FileMode.Create.
                        instrumentServer.WriteOneTextStringToOneFile(dataFolder, identityUserName, this.Name,
                            tempFileName, FileMode.OpenOrCreate, line);
                    }
                    catch
                    {

                    }

                    if (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected)
                    {
                        this.stdComponetList_SummaryReport = stdComponetList_saved;
                    }
			    }
                #endregion
            }
		}

        /// <summary>
        /// Works only for the after-collection format: for each activated data-server location it
        /// connects, exports the peak list of every detector of every run of every existing sample
        /// into that location's data folder, and disconnects. A failure at one location is
        /// swallowed and does not stop the other.
        /// </summary>
        public void Export_peakList_AllExistSamples(
			GenericIOs.enum_FileFormats fileFormat)
		{
			MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");			
			if (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected)
			{
                InstrumentServer tempInstrumentServer = null;
                Exception exceptionContent = new Exception();
                if (mainForm.rdss.activated_dataServerLocation_1)
                {
                    try
                    {
                        Remotings.CheckToConnectToInstrumentServer(mainForm.rdss.dataServerLocation_1, ref tempInstrumentServer, ref exceptionContent);
                        if (tempInstrumentServer != null)
                        {
                            for (int k = 0; k < this.stepList.Count; k ++)
                            {
                                Step step = (Step)this.stepList[k];
                                if (step.Exist && (step.GetType().Name == "Sample"))
                                {
                                    Sample sample = (Sample)this.stepList[k];
                                    sample.CheckToCreateDefaultMembers();

                                    for (int l = 0; l < sample.sampleRunList.Count; l ++)
                                    {
                                        SampleRun sampleRun = sample.sampleRunList[l];
                                        GUI_TimeProgram gUI_TimeProgram = sampleRun.runnableSectionList.Get_GUI_TimeProgram(0);
                                        for (int l1 = 0; l1 < gUI_TimeProgram.detectorDataList.Count; l1 ++)
                                        {
                                            DetectorData detectorData = gUI_TimeProgram.detectorDataList[l1];

                                            // Each detector uses its own list view filter together
                                            // with the export property list and the
                                            // samples-per-file count from the main form's
                                            // settings.
                                            detectorData.Export_peakList(null, GenericIOs.enum_FileFormats.Check_ToExportSearchedPeaksFile_While_SampleDataCollected,
                                                mainForm.rdss.displayedPeakPropertyList_ExportSearchedPeaksFile, ref tempInstrumentServer, 
                                                mainForm.rdss.dataFolder_1, mainForm.rdss.howManySamplesDataInADataFile, detectorData.peakListViewFilters);
                                        }
                                    }
                                }
                            }
                            Remotings.CheckToDisConnectToInstrumentServer(ref tempInstrumentServer);
                        }
                    }
                    catch
                    {

                    }

                }

                if (mainForm.rdss.activated_dataServerLocation_2)
                {
                    try
                    {
                        Remotings.CheckToConnectToInstrumentServer(mainForm.rdss.dataServerLocation_2, ref tempInstrumentServer, ref exceptionContent);
                        if (tempInstrumentServer != null)
                        {
                            for (int k = 0; k < this.stepList.Count; k ++)
                            {
                                Step step = (Step)this.stepList[k];
                                if (step.Exist && (step.GetType().Name == "Sample"))
                                {
                                    Sample sample = (Sample)this.stepList[k];
                                    sample.CheckToCreateDefaultMembers();

                                    for (int l = 0; l < sample.sampleRunList.Count; l ++)
                                    {
                                        SampleRun sampleRun = sample.sampleRunList[l];
                                        GUI_TimeProgram gUI_TimeProgram = sampleRun.runnableSectionList.Get_GUI_TimeProgram(0);
                                        for (int l1 = 0; l1 < gUI_TimeProgram.detectorDataList.Count; l1 ++)
                                        {
                                            DetectorData detectorData = gUI_TimeProgram.detectorDataList[l1];

                                            detectorData.Export_peakList(null, GenericIOs.enum_FileFormats.Check_ToExportSearchedPeaksFile_While_SampleDataCollected,
                                                mainForm.rdss.displayedPeakPropertyList_ExportSearchedPeaksFile, ref tempInstrumentServer,
                                                mainForm.rdss.dataFolder_2, mainForm.rdss.howManySamplesDataInADataFile, detectorData.peakListViewFilters);
                                        }
                                    }
                                }
                            }
                            Remotings.CheckToDisConnectToInstrumentServer(ref tempInstrumentServer);
                        }
                    }
                    catch
                    {

                    }

                }

			}
		}

        /// <summary>
        /// Sends the full summary report, with the main form's export property list, to each
        /// activated data-server location, connecting and disconnecting around each; errors are
        /// ignored.
        /// </summary>
        public void Export_peakList_SummaryReport(
            GenericIOs.enum_FileFormats fileFormat)
        {
            MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
            if (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected)
            {
                InstrumentServer tempInstrumentServer = null;
                Exception exceptionContent = new Exception();
                if (mainForm.rdss.activated_dataServerLocation_1)
                {
                    try
                    {
                        Remotings.CheckToConnectToInstrumentServer(mainForm.rdss.dataServerLocation_1, ref tempInstrumentServer, ref exceptionContent);
                        if (tempInstrumentServer != null)
                        {
                            this.Export_SummaryReport("", GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected, 
                                mainForm.rdss.displayedPeakPropertyList_ExportSummaryReportFile, 
                                ref tempInstrumentServer, mainForm.rdss.dataFolder_1);
                            Remotings.CheckToDisConnectToInstrumentServer(ref tempInstrumentServer);
                        }
                    }
                    catch
                    {

                    }

                }

                if (mainForm.rdss.activated_dataServerLocation_2)
                {
                    try
                    {
                        Remotings.CheckToConnectToInstrumentServer(mainForm.rdss.dataServerLocation_2, ref tempInstrumentServer, ref exceptionContent);
                        if (tempInstrumentServer != null)
                        {
                            this.Export_SummaryReport("", GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected, 
                                mainForm.rdss.displayedPeakPropertyList_ExportSummaryReportFile,
                                ref tempInstrumentServer, mainForm.rdss.dataFolder_2);
                            Remotings.CheckToDisConnectToInstrumentServer(ref tempInstrumentServer);
                        }
                    }
                    catch
                    {

                    }

                }

            }
        }

        /// <summary>
        /// Per-step variant: sends one step's row, or the header when step is null, using the
        /// sequence's own summary property list.
        /// </summary>
        public void Export_peakList_SummaryReport(
            GenericIOs.enum_FileFormats fileFormat, Step step)
        {
            MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
            if (fileFormat == GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected)
            {
                InstrumentServer tempInstrumentServer = null;
                Exception exceptionContent = new Exception();
                if (mainForm.rdss.activated_dataServerLocation_1)
                {
                    try
                    {
                        Remotings.CheckToConnectToInstrumentServer(mainForm.rdss.dataServerLocation_1, ref tempInstrumentServer, ref exceptionContent);
                        if (tempInstrumentServer != null)
                        {
                            this.Export_SummaryReport("", GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected, 
                                this.displayedPeakPropertyList_SummaryReport,
                                ref tempInstrumentServer, mainForm.rdss.dataFolder_1, step);
                            Remotings.CheckToDisConnectToInstrumentServer(ref tempInstrumentServer);
                        }
                    }
                    catch
                    {

                    }

                }

                if (mainForm.rdss.activated_dataServerLocation_2)
                {
                    try
                    {
                        Remotings.CheckToConnectToInstrumentServer(mainForm.rdss.dataServerLocation_2, ref tempInstrumentServer, ref exceptionContent);
                        if (tempInstrumentServer != null)
                        {
                            this.Export_SummaryReport("", GenericIOs.enum_FileFormats.Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected, 
                                this.displayedPeakPropertyList_SummaryReport,
                                ref tempInstrumentServer, mainForm.rdss.dataFolder_2, step);
                            Remotings.CheckToDisConnectToInstrumentServer(ref tempInstrumentServer);
                        }
                    }
                    catch
                    {

                    }

                }

            }
        }

        /// <summary>
        /// Exports a step table: a caption row for the selected properties, then one row per step
        /// whose cells are read by reflection from the step's property of the same name and turned
        /// into text with Convert.ToString. Steps that do not exist show --. Output goes to an
        /// ASCII file or to a new spreadsheet.
        /// </summary>
        public void Export_SampleList(string filePathName, DisplayedPeakPropertyList displayedPeakPropertyList,
            GenericIOs.enum_FileFormats fileFormat)
        {
            MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");

			Stream stream = null;
			StreamWriter streamWriter = null;

			object excel = new object();
			object workbooks = new object();
			object workbook = new object();
			object worksheets = new object();
			object worksheet = new object();
            if (fileFormat == GenericIOs.enum_FileFormats.ASCII)
            {
                stream = new FileStream(filePathName,
                    FileMode.Create,
                    FileAccess.Write, FileShare.Read);

                streamWriter = new StreamWriter(stream);
            }
            else
            {
                if (fileFormat == GenericIOs.enum_FileFormats.Excel)
                {
                    try
                    {
                        Type excelType = Type.GetTypeFromProgID("Excel.Application");
                        excel = Activator.CreateInstance(excelType);
                        workbooks = excel.GetType().InvokeMember("Workbooks",
                            System.Reflection.BindingFlags.GetProperty,
                            null, excel, null);
                        workbook = workbooks.GetType().InvokeMember("Add",
                            System.Reflection.BindingFlags.InvokeMethod,
                            null, workbooks, null);
                        worksheets = workbook.GetType().InvokeMember("Worksheets",
                            System.Reflection.BindingFlags.GetProperty,
                            null, workbook, null);

                        object[] index = new object[1] { 1 };
                        worksheet = worksheets.GetType().InvokeMember("Item",
                            System.Reflection.BindingFlags.GetProperty,
                            null, worksheets, index);
                    }
                    catch (Exception eException)
                    {
                        string errorMessage = "Error: ";
                        errorMessage += eException.Message;
                        errorMessage += " Line: ";
                        errorMessage += eException.Source;

                        MessageBox.Show(errorMessage, "Error");
                        return;
                    }
                }
            }


            // properties and units
            string line = "";
            int currLines = -1;
            line = "";
            currLines ++;


            // 1. Headder
            int currItems = -1;


            for (int i = 0; i < displayedPeakPropertyList.Count; i ++)
            {
                DisplayedPeakProperty displayedPeakProperty_cur = (DisplayedPeakProperty)displayedPeakPropertyList[i];
                if (displayedPeakProperty_cur.Selected)
                {
                    currItems ++;

                    string preChange = "";
                    if (displayedPeakProperty_cur.Caption == "")
                    {
                        preChange = mainForm.phraseList.GetDisplayedPeakPropertyPhrase(displayedPeakProperty_cur.propertyName);
                    }
                    else
                    {
                        preChange = displayedPeakProperty_cur.Caption;
                    }

                    if (fileFormat == GenericIOs.enum_FileFormats.ASCII)
                    {
                        preChange = STRING.CheckToAdjust_drawedString_UnicodeCategory(preChange, displayedPeakProperty_cur);
                    }
                    else if (fileFormat == GenericIOs.enum_FileFormats.Excel)
                    {
                        GenericIOs.WriteExcelCell(worksheet,   currItems, currLines, preChange);
                    }

                    if (line == "")
                    {
                        line += preChange;
                    }
                    else
                    {
                        line = line + ", " + preChange;
                    }
                }
            }
            if (fileFormat == GenericIOs.enum_FileFormats.ASCII)
            {
                streamWriter.WriteLine("{0}", line);
            }

            if (displayedPeakPropertyList.Count > 0)
            {
                for (int j = 0; j < this.stepList.Count; j ++)
                {
                    Step step = (Step)this.stepList[j];

                    currItems = -1;
                    line = "";
                    currLines ++;
                    for (int i = 0; i < displayedPeakPropertyList.Count; i ++)
                    {
                        DisplayedPeakProperty displayedPeakProperty_cur = (DisplayedPeakProperty)displayedPeakPropertyList[i];
                        if (displayedPeakProperty_cur.Selected)
                        {
                            currItems ++;

                            string str = "--";
                            if (step.Exist)
                            {
                                System.Type type = step.GetType();
                                // propertyName must name a readable public property of the step's
                                // runtime type, or InvokeMember throws.
                                object obj = type.InvokeMember(displayedPeakProperty_cur.propertyName,
                                    System.Reflection.BindingFlags.GetProperty,
                                    null, step, null);
                                str = System.Convert.ToString(obj);
                            }

                            if (fileFormat == GenericIOs.enum_FileFormats.ASCII)
                            {
                                str = STRING.CheckToAdjust_drawedString_UnicodeCategory(str, displayedPeakProperty_cur);
                            }
                            else if (fileFormat == GenericIOs.enum_FileFormats.Excel)
                            {
                                GenericIOs.WriteExcelCell(worksheet, currItems, currLines, str);
                            }
                            if (line == "")
                            {
                                line += str;
                            }
                            else
                            {
                                line = line + ", " + str;
                            }
                        }
                    }

                    if (fileFormat == GenericIOs.enum_FileFormats.ASCII)
                    {
                        streamWriter.WriteLine("{0}", line);
                    }
                }
            }



            if (fileFormat == GenericIOs.enum_FileFormats.ASCII)
            {
                streamWriter.Close();
                stream.Close();
            }
            else if (fileFormat == GenericIOs.enum_FileFormats.Excel)
            {
                object[] index = new object[1] { true };
                excel.GetType().InvokeMember("Visible",
				System.Reflection.BindingFlags.SetProperty,
				null, excel, index);
                excel.GetType().InvokeMember("UserControl",
                    System.Reflection.BindingFlags.SetProperty,
                    null, excel, index);
            }
        }

		/// <summary>
		/// Collects the existing standard samples into a new list that shares the step list's
		/// parent, with progress by step index.
		/// </summary>
		public StepList GetStandardSampleList()
		{
			StepList standardSampleList = new StepList(null);
			ProgressingForm progressingForm = new ProgressingForm();
			progressingForm.Show();
			progressingForm.Text = this.mainForm.phraseList["Loading calculation data ..."];
			progressingForm.totalCount = this.stepList.Count;
			for (int i = 0; i < this.stepList.Count; i ++)
			{
				if (this.stepList[i].Exist)
				{
					if (this.stepList[i].function == Step.enum_SupportedFunctions.Sample)
					{
						Sample sample = (Sample)this.stepList[i];
						progressingForm.Text = this.mainForm.phraseList["Loading calculation data ..."] + " " + sample.Name;
						progressingForm.UpdateProgressingControls(i);
						if (sample.calculations_usage == Calculations.enum_Usage.Standard)
						{
							standardSampleList.Add(sample);
						}
					}
				}
			}
			standardSampleList.parent = this.stepList.parent;
			progressingForm.Dispose();
			return standardSampleList;
		}

        /// <summary>
        /// Loads every existing sample's calculations from idle storage, and its runs too, except
        /// that onlyForStd limits run loading to non-unknown samples;
        /// CheckToReleaseLargeArrayForIdle_All is the matching release.
        /// </summary>
        public void CheckToDeSerializeFromIdle_All(bool onlyForStd)
		{
            Threadings.TryTo_GCCollect();

            MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
            ProgressingForm progressingForm = new ProgressingForm();
            progressingForm.Show();
            progressingForm.totalCount = this.stepList.Count;

            for (int i = 0; i < this.stepList.Count; i ++)
            {
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].function == Step.enum_SupportedFunctions.Sample)
                    {
                        Sample sample = (Sample)this.stepList[i];
                        sample.CheckToCreateDefaultMembers();
                        progressingForm.Text = mainForm.phraseList["Loading Sample"] + "..." + sample.Name;


                        sample.calculations.CheckToDeSerializeFromIdle(this.Name);

                        if ((!onlyForStd) || (sample.calculations_usage != Calculations.enum_Usage.Unknown))
                        {
                            for (int j = 0; j < sample.sampleRunList.Count; j ++)
                            {
                            	SampleRun sampleRun = sample.sampleRunList[j];
                            	sampleRun.CheckToDeSerializeFromIdle(this.Name);
                            }
                        }
                    }
                }
            }
            progressingForm.Dispose();
            
        }

        /// <summary>
        /// Releases the runs and calculations of the samples chosen by the same rule, then asks for
        /// a garbage collection.
        /// </summary>
        public void CheckToReleaseLargeArrayForIdle_All(bool onlyForStd)
        {
            for (int i = 0; i < this.stepList.Count; i ++)
            {
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].function == Step.enum_SupportedFunctions.Sample)
                    {
                        Sample sample = (Sample)this.stepList[i];
                        if ((!onlyForStd) || (sample.calculations_usage != Calculations.enum_Usage.Unknown))
                        {
                            for (int j = 0; j < sample.sampleRunList.Count; j ++)
                            {
                                SampleRun sampleRun = sample.sampleRunList[j];
                                sampleRun.CheckToReleaseLargeArrayForIdle();
                            }
                            sample.calculations.CheckToReleaseLargeArrayForIdle();
                        }
                    }
                }
            }

            Threadings.TryTo_GCCollect();
        }


        /// <summary>
        /// Loads the calculations of every existing sample but the runs only of standards; the
        /// release method below mirrors that.
        /// </summary>
        public void CheckToDeSerializeFromIdle_StandardSampleList()
        {
            Threadings.TryTo_GCCollect();

            for (int i = 0; i < this.stepList.Count; i ++)
            {
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].function == Step.enum_SupportedFunctions.Sample)
                    {
                        Sample sample = (Sample)this.stepList[i];
                        sample.CheckToCreateDefaultMembers();
                        sample.calculations.CheckToDeSerializeFromIdle(this.Name);

                        if (sample.calculations_usage == Calculations.enum_Usage.Standard)
                        {
                            for (int j = 0; j < sample.sampleRunList.Count; j ++)
                            {
                            	SampleRun sampleRun = sample.sampleRunList[j];
                            	sampleRun.CheckToDeSerializeFromIdle(this.Name);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Releases only standard runs but every existing sample's calculations, then asks for a
        /// garbage collection.
        /// </summary>
        public void CheckToReleaseLargeArrayForIdle_StandardSampleList()
        {
            for (int i = 0; i < this.stepList.Count; i ++)
            {
                if (this.stepList[i].Exist)
                {
                    if (this.stepList[i].function == Step.enum_SupportedFunctions.Sample)
                    {
                        Sample sample = (Sample)this.stepList[i];
                        if (sample.calculations_usage == Calculations.enum_Usage.Standard)
                        {
                            for (int j = 0; j < sample.sampleRunList.Count; j ++)
                            {
                                SampleRun sampleRun = sample.sampleRunList[j];
                                sampleRun.CheckToReleaseLargeArrayForIdle();
                            }
                        }
                        sample.calculations.CheckToReleaseLargeArrayForIdle();
                    }
                }
            }

            Threadings.TryTo_GCCollect();
        }


		
		/// <summary>
		/// Creates missing calculations and loads them for every existing sample, with progress.
		/// </summary>
		public void CheckToDeSerializeFromIdle_calculations_All()
		{
            Threadings.TryTo_GCCollect();

            MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
			ProgressingForm progressingForm = new ProgressingForm();
			progressingForm.Show();
			progressingForm.totalCount = this.stepList.Count; 

			for (int i = 0; i < this.stepList.Count; i ++)
			{
				if (this.stepList[i].Exist)
				{
					if (this.stepList[i].function == Step.enum_SupportedFunctions.Sample)
					{
						Sample sample = (Sample)this.stepList[i];
						progressingForm.Text = mainForm.phraseList["Openning Sample"] + "..." + sample.Name;

						sample.CheckToCreate_calculations_And_CheckToDeSerializeFromIdle(
							this.Name);
					}
				}
			}
			progressingForm.Dispose();
		}

		public void CheckToReleaseLargeArrayForIdle_calculations_All()
		{
			MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
			ProgressingForm progressingForm = new ProgressingForm();
			progressingForm.Show();
			progressingForm.totalCount = this.stepList.Count;

			for (int i = 0; i < this.stepList.Count; i ++)
			{
				if (this.stepList[i].Exist)
				{
					if (this.stepList[i].function == Step.enum_SupportedFunctions.Sample)
					{
						Sample sample = (Sample)this.stepList[i];
						progressingForm.Text = mainForm.phraseList["Closing Sample"] + "..." + sample.Name;

						sample.calculations.CheckToReleaseLargeArrayForIdle();
					}
				}
			}
			progressingForm.Dispose();
            
            Threadings.TryTo_GCCollect();
        }


		/// <summary>
		/// Loads each sample's calculations and, for each run, only its calculations and peak
		/// lists, a lighter load than a full run load.
		/// </summary>
		public void CheckToDeSerializeFromIdle_calculations_peakList_All()
		{
            Threadings.TryTo_GCCollect();

            MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
			ProgressingForm progressingForm = new ProgressingForm();
			progressingForm.Show();
			progressingForm.totalCount = this.stepList.Count; 

			for (int i = 0; i < this.stepList.Count; i ++)
			{
				if (this.stepList[i].Exist)
				{
					if (this.stepList[i].function == Step.enum_SupportedFunctions.Sample)
					{
						Sample sample = (Sample)this.stepList[i];
						sample.CheckToCreateDefaultMembers();

						sample.calculations.CheckToDeSerializeFromIdle(this.Name);
						for (int k = 0; k < sample.sampleRunList.Count; k ++)
						{
							SampleRun sampleRun = sample.sampleRunList[k];
						
							progressingForm.Text = mainForm.phraseList["Openning Sample"] + "..." + sample.Name + "(" + sampleRun.IndexInList_1_Based.ToString() + ")";
						
							sampleRun.CheckToDeSerializeFromIdle_calculations_peakList(this.Name);
						}
					}
				}
			}
			progressingForm.Dispose();
		}

		public void CheckToReleaseLargeArrayForIdle_calculations_peakList_All()
		{
			MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
			ProgressingForm progressingForm = new ProgressingForm();
			progressingForm.Show();
			progressingForm.totalCount = this.stepList.Count; 

			for (int i = 0; i < this.stepList.Count; i ++)
			{
				if (this.stepList[i].Exist)
				{
					if (this.stepList[i].function == Step.enum_SupportedFunctions.Sample)
					{
						Sample sample = (Sample)this.stepList[i];
						for (int k = 0; k < sample.sampleRunList.Count; k ++)
						{
							SampleRun sampleRun = sample.sampleRunList[k];
							
							progressingForm.Text = mainForm.phraseList["Closing Sample"] + "..." + sample.Name + "(" + sampleRun.IndexInList_1_Based.ToString() + ")";
							progressingForm.UpdateProgressingControls(i);
							sampleRun.CheckToReleaseLargeArrayForIdle_calculations_peakList();
						}
						sample.calculations.CheckToReleaseLargeArrayForIdle();
					}
				}
			}
			progressingForm.Dispose();            

            Threadings.TryTo_GCCollect();
        }

		/// <summary>
		/// Brings everything that depends on the standards' order up to date after the
		/// concentration order changed: peak links and metadata of standards, curve lists by usage,
		/// the curve view, the standard sample grid, the component grid, the summary list, the GPC
		/// curve, and the calculations and hovered-sample controls. An open sequence form is
		/// needed.
		/// </summary>
		public void UpdateFor_ConcentrationOrdered()
		{
            Sequence_UserControl sequence_UserControl = this.sequence_Form.sequence_UserControl;

			this.CheckToSet_randomID_StdComponet_AllPeaks(null, Calculations.enum_Usage.Standard);
			this.UpdateAll_MetaData(null, Calculations.enum_Usage.Standard);

            if (this.standards.usage == Standards.enum_Usage.LCGC)
            {
                this.standards.ClearTo_Update_caliCurveList();
            }
            else if (this.standards.usage == Standards.enum_Usage.GPC)
            {
                this.standards.ClearTo_Update_caliCurveList_GPC();
            }

            if (sequence_UserControl.caliCurves_UserControl != null)
            {
                sequence_UserControl.caliCurves_UserControl.DoLoad();
            }


			if (sequence_UserControl.stdLevelList_StdSamples_UserControl != null)
			{
                StdLevelList_StdSamples_UserControl stdLevelList_StdSamples_UserControl
                    = sequence_UserControl.stdLevelList_StdSamples_UserControl;

                // The grid is unbound before its list is replaced and bound again afterwards, so
                // it never reads the old list while the new one is built.
                stdLevelList_StdSamples_UserControl.gridControl_SampleList.DataSource = null;
                stdLevelList_StdSamples_UserControl.standardSampleList = this.GetStandardSampleList();
                stdLevelList_StdSamples_UserControl.gridControl_SampleList.DataSource = stdLevelList_StdSamples_UserControl.standardSampleList;

                stdLevelList_StdSamples_UserControl.DO_Load_gridControl_SampleList();
			}

			if (sequence_UserControl.stdLevelList_StdComponets_UserControl != null)
			{
				sequence_UserControl.stdLevelList_StdComponets_UserControl.gridControl_StdComponetList.RefreshDataSource();
			}
            this.stdComponetList_SummaryReport.UpdateAs_Standards();

            if (this.standards.usage == Standards.enum_Usage.GPC)
            {
                this.standards.UpdateStandardCurve_GPC();
            }

            // Update StdComponetList_Calculations_UserControl
            if (sequence_UserControl.stdComponetList_Calculations_UserControl != null)
			{
                sequence_UserControl.stdComponetList_Calculations_UserControl.DO_Load_gridControl_StdComponetList_Calculations();
			}

            // Update hoveredStep_Sample_UserControl
            if (sequence_UserControl.hoveredStep_Sample_UserControl != null)
            {
                sequence_UserControl.hoveredStep_Sample_UserControl.UpdateControls(true);
            }
		}


        //
        // Table of one component over the selected samples on a printed page: one row per sample
        //
        public void Draw_DetectorPeak_SelectedSamples_PrintedPage(DisplayedPeakPropertyList displayedPeakPropertyList, PictureBox pictureBox_ToDisplay,
            DisplayedObject displayedObject, System.Drawing.Rectangle locationRectangle, System.Drawing.Graphics gf)
        {
            // The component is looked up by GPC unknown id when the standards are GPC and by
            // standard component id otherwise; when none is found the title says so and no rows
            // are drawn.
            MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
            StdComponet stdComponet_Sequence = null;
            if (this.standards.usage == Standards.enum_Usage.GPC)
            {
                stdComponet_Sequence = this.standards.Get_StdComponet_randomID_StdComponet_GPCUnkown(displayedObject.randomID_StdComponet_Sequence);
            }
            else
            {
                stdComponet_Sequence = this.standards.Get_StdComponet_randomID_StdComponet(displayedObject.randomID_StdComponet_Sequence);
            }

            ArrayList columns = new ArrayList(), widths = new ArrayList(), headerLines = new ArrayList(), rows = new ArrayList();
            displayedPeakPropertyList.GetSelectedColumns(columns, widths, headerLines);
            if (columns.Count == 0)
            {
                return;
            }
            string[] title = new string[columns.Count];
            // The title fills the first cell of an extra header line placed above the column
            // headers; the channel is shown 1-based.
            title[0] = (stdComponet_Sequence != null ? stdComponet_Sequence.Name : mainForm.phraseList["No object referenced"])
                + ", " + mainForm.phraseList["Channel"] + ": " + (displayedObject.displayedChannel_CaliCurve + 1).ToString();
            headerLines.Insert(0, title);

            // The loop condition also ends the loop at once when no component was found.
            for (int k = 0; k < displayedObject.selectedSamples.Count && stdComponet_Sequence != null; k++)
            {
                Sample sample = this.Get_Sample((int)displayedObject.selectedSamples[k]);
                if (sample == null)
                {
                    continue;
                }
                sample.CheckToCreate_calculations_And_CheckToDeSerializeFromIdle(this.Name);
                string[] row = new string[columns.Count];
                for (int i = 0; i < columns.Count; i++)
                {
                    row[i] = sample.GetDisplayedPeakPropertyString((DisplayedPeakProperty)columns[i], displayedObject.displayedChannel_CaliCurve, stdComponet_Sequence);
                }
                sample.calculations.CheckToReleaseLargeArrayForIdle();
                rows.Add(row);
            }
            displayedPeakPropertyList.DrawTable(gf, locationRectangle, columns, widths, headerLines, rows);
        }

        //
        // Summary report on a printed page: one row per sample; the sample's index and name once,
        //   then the other selected properties for each selected component of the summary report
        //
        public void Draw_SummaryReport_PrintedPage(DisplayedPeakPropertyList displayedPeakPropertyList, PictureBox pictureBox_ToDisplay,
            DisplayedObject displayedObject, System.Drawing.Rectangle locationRectangle, System.Drawing.Graphics gf)
        {
            // Column layout: index and name columns first, then one column per selected value
            // property for each selected component. components holds null for the first kind and
            // the component for the second, which later decides how each cell is filled.
            MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
            displayedPeakPropertyList.Update_locationRatio_Width_SummaryReport();

            ArrayList columns = new ArrayList(), widths = new ArrayList(), components = new ArrayList();
            ArrayList componentNames = new ArrayList(), captions = new ArrayList();
            for (int i = 0; i < displayedPeakPropertyList.Count; i++)
            {
                DisplayedPeakProperty displayedPeakProperty = displayedPeakPropertyList[i];
                if (displayedPeakProperty.Selected && IsOneTime_SummaryReport(displayedPeakProperty))
                {
                    columns.Add(displayedPeakProperty);
                    widths.Add(displayedPeakProperty.locationRatio_Width_SummaryReport);
                    components.Add(null);
                    componentNames.Add(null);
                    captions.Add(displayedPeakProperty.Caption == "" && (displayedPeakProperty.propertyName == "Name" || displayedPeakProperty.propertyName == "SampleName")
                        ? mainForm.phraseList["Sample name"] : DisplayedPeakPropertyList.GetCaption(displayedPeakProperty));
                }
            }
            for (int c = 0; c < this.stdComponetList_SummaryReport.Count; c++)
            {
                StdComponet stdComponet = this.stdComponetList_SummaryReport[c];
                if (!stdComponet.Selected)
                {
                    continue;
                }
                bool stdComponetIncluded = false;
                for (int i = 0; i < displayedPeakPropertyList.Count; i++)
                {
                    DisplayedPeakProperty displayedPeakProperty = displayedPeakPropertyList[i];
                    if (displayedPeakProperty.Selected && !IsOneTime_SummaryReport(displayedPeakProperty))
                    {
                        columns.Add(displayedPeakProperty);
                        widths.Add(displayedPeakProperty.locationRatio_Width_SummaryReport);
                        components.Add(stdComponet);
                        // Only a component's first column gets its name in the top header line;
                        // the rest get null.
                        componentNames.Add(stdComponetIncluded ? null : stdComponet.Name);
                        captions.Add(DisplayedPeakPropertyList.GetCaption(displayedPeakProperty));
                        stdComponetIncluded = true;
                    }
                }
            }
            if (columns.Count == 0)
            {
                return;
            }
            ArrayList headerLines = new ArrayList(), rows = new ArrayList();
            // Two header lines: component names on top, captions below.
            headerLines.Add((string[])componentNames.ToArray(typeof(string)));
            headerLines.Add((string[])captions.ToArray(typeof(string)));

            for (int k = 0; k < this.stepList.Count; k++)
            {
                Step step = (Step)this.stepList[k];
                // Only existing Sample steps get rows here, while the text report lists every
                // step.
                if (!step.Exist || step.function != Step.enum_SupportedFunctions.Sample)
                {
                    continue;
                }
                Sample sample = (Sample)step;
                sample.CheckToCreate_calculations_And_CheckToDeSerializeFromIdle(this.Name);
                string[] row = new string[columns.Count];
                for (int i = 0; i < columns.Count; i++)
                {
                    DisplayedPeakProperty displayedPeakProperty = (DisplayedPeakProperty)columns[i];
                    if (components[i] == null)
                    {
                        // Name columns show the step name; both index kinds show
                        // IndexInList_1_Based.
                        row[i] = (displayedPeakProperty.propertyName == "Name" || displayedPeakProperty.propertyName == "SampleName") ? step.Name : step.IndexInList_1_Based.ToString();
                    }
                    else
                    {
                        row[i] = sample.GetDisplayedPeakPropertyString(displayedPeakProperty, displayedObject.displayedChannel_CaliCurve, (StdComponet)components[i]);
                    }
                }
                sample.calculations.CheckToReleaseLargeArrayForIdle();
                rows.Add(row);
            }
            displayedPeakPropertyList.DrawTable(gf, locationRectangle, columns, widths, headerLines, rows);
        }

        // Index and name columns stand once in a summary report row, the others once per component
        private static bool IsOneTime_SummaryReport(DisplayedPeakProperty displayedPeakProperty)
        {
            return displayedPeakProperty.propertyName == "Name" || displayedPeakProperty.propertyName == "SampleName"
                || displayedPeakProperty.propertyName == "IndexInList_Filtered_FromAll_1_Based" || displayedPeakProperty.propertyName == "IndexInList_1_Based";
        }
    }

	/// <summary>
	/// Limits the types read back from the files of a sequence folder to the ones they hold:
	/// primitives, strings, enums, DateTime, TimeSpan, Color and Font.
	/// </summary>
	internal class SequenceSerializationBinder : SerializationBinder
	{
		/// <summary>
		/// Resolves each type name read from a sequence file, ignoring assemblyName. string,
		/// DateTime, TimeSpan, Color and Font are returned directly; any other name is looked up in
		/// this code's assembly, then in the drawing assembly, then in the core library, and
		/// accepted only as an enum or a primitive. Everything else throws SerializationException,
		/// which DeSerialize's catch treats as a failed read.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			if (typeName == typeof(string).FullName) return typeof(string);
			if (typeName == typeof(DateTime).FullName) return typeof(DateTime);
			if (typeName == typeof(TimeSpan).FullName) return typeof(TimeSpan);
			if (typeName == typeof(System.Drawing.Color).FullName) return typeof(System.Drawing.Color);
			if (typeName == typeof(System.Drawing.Font).FullName) return typeof(System.Drawing.Font);
			// Example: System.Int32 is found in the core library and is primitive, so it is
			// accepted; System.Collections.ArrayList is found but is neither enum nor primitive,
			// and a class of this code's own assembly is refused the same way.
			Type type = typeof(Sequence).Assembly.GetType(typeName) ?? typeof(System.Drawing.Font).Assembly.GetType(typeName) ?? typeof(int).Assembly.GetType(typeName);
			if (type != null && (type.IsEnum || type.IsPrimitive)) return type;
			throw new SerializationException("Unexpected type in sequence file: " + typeName);
		}
	}
}
