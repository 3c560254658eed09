/*
 * Hosts one shared instrument server for .NET remoting clients, which turns a device configuration
 * into live device objects, disconnects them again and hands them out by list position or by
 * usage. Loading reads the saved configuration under the device list folder or probes interface
 * positions when none is saved. A ManualResetEvent records whether loading has happened, so
 * repeated loads do nothing until UnLoadDevice resets it. The same folder holds the sound files
 * and the SystemSettings files; each setting file is written with a default on first read, then
 * deserialized through a binder that admits only Color, bool and string. Counters and lists that
 * all clients share sit beside this: connected clients, opened sequences, opened external device
 * handles and the position in the default color cycle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Threading;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace ChromManager
{
	/// <summary>
	/// Derives from MarshalByRefObject, so remoting clients reach this one instance through a proxy
	/// instead of receiving copies, and all counters and lists below are shared among them.
	/// </summary>
	[Serializable]
	public class InstrumentServer : MarshalByRefObject
	{
		/// <summary>
		/// Changed by one in IncreaseClientCount and DecreaseClientCount, which return the new
		/// value; nothing else in this class reads it except GetClientCount.
		/// </summary>
		public int clientCount = 0;
		private ClientSponsor clientSponsor = null;
		/// <summary>
		/// Signaled by LoadDevice once deviceList is filled and reset by UnLoadDevice; within this
		/// class it is only polled with a zero timeout, acting as a loaded flag.
		/// </summary>
		public ManualResetEvent devicesLoaded = null; 

		/// <summary>
		/// Holds the folder strings registered through Add_OpenedSequence; duplicates are stored as
		/// separate entries.
		/// </summary>
		public STRINGList openedSequenceList = new STRINGList(null);
		public System.Threading.Mutex toUse_openedSequenceList = new Mutex();

		public STRINGList openedExternalDeviceHandleList = new STRINGList(null);
		public System.Threading.Mutex toUse_openedExternalDeviceHandleList = new Mutex();

		public int count_OpenedCEO = 0;

		/// <summary>
		/// Holds the created device objects in the order of the configuration entries that produced
		/// them; it is built with this server as its owner.
		/// </summary>
		public DeviceList deviceList = null;
        public int version = 693;
		public int version_DeSerialize = -1;

		/// <summary>
		/// Base folder for LocalInstrumentDevices.bin, the Images sound files and the
		/// SystemSettings files, all joined with a backslash, so it should not end in one.
		/// </summary>
		public string deviceListPath = "";

		public bool validated_ReleaseManager = false;

		public enum enum_ModiLog_Type
		{
			ConfigureLocalInstrumentDevices
		}
        /// <summary>
        /// The event starts unsignaled so that the first LoadDevice call does the loading.
        /// </summary>
        public InstrumentServer()
        {
            devicesLoaded = new ManualResetEvent(false);
			deviceList = new DeviceList(this);
		}

		/// <summary>
		/// Runs when the server is collected, so devices still in the list get their DisConnect
		/// call then.
		/// </summary>
		~InstrumentServer()
		{
			this.UnLoadDevice();
		}
        public int Version
        {
            get
            {
                return this.version;
            }
            set
            {
                if (this.Version == value) return;
                this.version = value;
            }
        }
        

		public string DeviceListPath
		{
			get
			{
				return this.deviceListPath;
			}
			set
			{
				if (this.DeviceListPath == value) return;

				this.deviceListPath = value;
			}
		}
       
        /// <summary>
        /// Returns true when every created device has a handle other than -1, or at once when
        /// devices are already loaded; the path argument only matters on a real load.
        /// </summary>
        public bool LoadDevice(string deviceListPath)
        {
            // A zero timeout only tests the state without blocking, so a second call returns true
            // without touching the list.
            if (devicesLoaded.WaitOne(0, true) == true)
            {
                return true;
            }

            // Stored before the configuration is read because the sound and settings features
            // build their paths from the same folder.
            this.DeviceListPath = deviceListPath;

            // The configuration saved by System > Configure Local Instrument Devices, else the boards found.
            Used_DeviceList used_DeviceList = File.Exists(deviceListPath + "\\LocalInstrumentDevices.bin") ? Remotings.Load_LocalInstrumentDevices(deviceListPath) : SearchAvailableDevice();

			// Each entry is turned into the device class named by its expectedDeviceType, built
			// with the shared list and the entry; an entry of any other type produces no device.
			for(int i = 0; i < used_DeviceList.Count; i ++)
			{
				if(used_DeviceList[i].expectedDeviceType == Device.enum_DeviceType.MP9401)
				{
					MP9401 mp9401 = new MP9401(this.deviceList, used_DeviceList[i]);
                    // Only MP9401 devices copy the subtype name from the configuration entry.
                    mp9401.name_SubType = used_DeviceList[i].name_SubType;

					deviceList.Add(mp9401);
					continue;
				}
				if(used_DeviceList[i].expectedDeviceType == Device.enum_DeviceType.Valrovel_Prep)
				{
					Valrovel_Prep valrovel = new Valrovel_Prep(this.deviceList, used_DeviceList[i]);					
					this.deviceList.Add(valrovel);
					continue;
				}

				if (used_DeviceList[i].expectedDeviceType == Device.enum_DeviceType.MP640)
				{
					MP640 mp640 = new MP640(this.deviceList, used_DeviceList[i]);					
					this.deviceList.Add(mp640);
					continue;
				}

				if (used_DeviceList[i].expectedDeviceType == Device.enum_DeviceType.PDaq55)
				{
					PDaq55 pDaq55 = new PDaq55(this.deviceList, used_DeviceList[i]);					
					this.deviceList.Add(pDaq55);
					continue;
				}
				if(used_DeviceList[i].expectedDeviceType == Device.enum_DeviceType.MP411)
				{
					MP411 mp_411 = new MP411(this.deviceList, used_DeviceList[i]);
					this.deviceList.Add(mp_411);
					continue;
				}
				if(used_DeviceList[i].expectedDeviceType == Device.enum_DeviceType.AC6610P)
				{
					AC6610P ac6610p = new AC6610P(this.deviceList, used_DeviceList[i]);
					this.deviceList.Add(ac6610p);
					continue;
				}
			}
			// Signaled before the handle check, so even a false result marks the devices as loaded
			// and later calls return true until UnLoadDevice runs.
			this.devicesLoaded.Set();

			for(int i = 0; i < used_DeviceList.Count; i ++)
			{
				// A handle of -1 on any device makes the whole load report false, though every
				// device stays in the list.
				if (this.deviceList[i].hDevice == -1) return false;
			}

			return true;
		}


		/// <summary>
		/// Disconnects every listed device, empties the list and resets the event so the next
		/// LoadDevice builds the list again; it always returns true.
		/// </summary>
		public bool UnLoadDevice()
		{
			// An event handle equal to -1, the Win32 invalid handle value, is taken to mean there
			// is nothing to unload.
			if (this.devicesLoaded.Handle == new IntPtr(-1))
			{
				return true;
			}
			
			for(int i = 0; i < this.deviceList.Count; i ++)
			{
				// The device is matched by its runtime class name against the enum member text, so
				// a class must carry exactly the enum name to get its DisConnect call.
				if(this.deviceList[i].GetType().Name == Device.enum_DeviceType.MP9401.ToString())
				{
					((MP9401)this.deviceList[i]).DisConnect();
				}

				else if(this.deviceList[i].GetType().Name == Device.enum_DeviceType.Valrovel_Prep.ToString())
				{
					((Valrovel_Prep)this.deviceList[i]).DisConnect();
				}

				else if(this.deviceList[i].GetType().Name == Device.enum_DeviceType.MP640.ToString())
				{
					((MP640)this.deviceList[i]).DisConnect();
				}

				else if(this.deviceList[i].GetType().Name == Device.enum_DeviceType.PDaq55.ToString())
				{
					((PDaq55)this.deviceList[i]).DisConnect();
				}
				if(this.deviceList[i].GetType().Name == Device.enum_DeviceType.MP411.ToString())
				{
					((MP411)this.deviceList[i]).DisConnect();
				}
				if(this.deviceList[i].GetType().Name == Device.enum_DeviceType.AC6610P.ToString())
				{
					((AC6610P)this.deviceList[i]).DisConnect();
				}

			}

			// Clearing before the reset means a LoadDevice that sees the unsignaled event always
			// starts from an empty list.
			this.deviceList.Clear();
			this.devicesLoaded.Reset();


            return true;
		}

		/// <summary>
		/// Builds a configuration from hardware probing alone, used when no saved configuration
		/// file exists; the result may be empty.
		/// </summary>
		public Used_DeviceList SearchAvailableDevice()
        {
			Used_DeviceList usedDeviceList = new Used_DeviceList(null);
			
			// Probes interface positions 1 through 8 inclusive and adds one entry per position
			// where an MP9401 answers, recording that position in PCInterfacePos.
			for(int i = 1; i <= 8; i ++)
			{	
				if(MP9401.ExistanceAndAvailable(i) == true)
				{
					Used_Device used_Device = new Used_Device(usedDeviceList, Device.enum_DeviceType.MP9401, MP9401.enum_SubType.ch2_24bit);
					used_Device.PCInterfacePos = i;
					usedDeviceList.Add(used_Device);
                    used_Device.Name = Device.enum_DeviceType.MP9401.ToString();
                    // The subtype name becomes MP401 when an MP401 also answers at the same
                    // position, otherwise MP9401; the entry's device type stays MP9401 either way.
                    if (MP401.ExistanceAndAvailable(i) == false)
                    {
                        used_Device.name_SubType = Device.enum_DeviceType.MP9401.ToString();
                    }
                    else
                    {
                        used_Device.name_SubType = Device.enum_DeviceType.MP401.ToString();
                    }
                }
			}
			

			
			if(usedDeviceList.Count > 0)
			{				
				return usedDeviceList;
			}

			
            return usedDeviceList;
        }


       
		
        /// <summary>
        /// Sets the lease of the remoted server when it is first created so that it is not
        /// collected while clients hold proxies.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            ILease lease = (ILease)base.InitializeLifetimeService();
			
            if (lease.CurrentState == LeaseState.Initial)
            {
				// A zero initial lease time gives the remoting lease an unlimited lifetime, so the
				// server stays reachable for as long as the process runs.
				lease.InitialLeaseTime = TimeSpan.Zero;
			}

			else if (lease.CurrentState == LeaseState.Expired) 
			{
				// An expired lease is reported with a two-second beep and a message box on the
				// server side.
				MainForm.Beep(2000, 2000);
				System.Windows.Forms.MessageBox.Show("lease.CurrentState == LeaseState.Expired");
			}
			return lease;
        }
		

		/// <summary>
		/// Plain increment and decrement with no lower bound; each returns the count after the
		/// change.
		/// </summary>
		public int IncreaseClientCount()
		{
			this.clientCount ++;
			return this.clientCount;
		}

		public int DecreaseClientCount()
		{
			this.clientCount --;
			return this.clientCount;
		}

		public int GetClientCount()
		{
			return this.clientCount;
		}



		/// <summary>
		/// Stores a flag that IsReleaseManagerValid hands back unchanged; false until set.
		/// </summary>
		public void SetReleaseManagerStatus(bool validated)
		{
			this.validated_ReleaseManager = validated;
		}
		public bool IsReleaseManagerValid()
		{
			return this.validated_ReleaseManager;
		}


		/// <summary>
		/// Only the upper bound is checked; an index at or past the count gives null.
		/// </summary>
		public Device GetDevice(int indexIn_DeviceList_InstrumentServer)
		{
			if(indexIn_DeviceList_InstrumentServer >= this.deviceList.Count) return null;
			else
			{
				Device device = this.deviceList[indexIn_DeviceList_InstrumentServer];
				return this.deviceList[indexIn_DeviceList_InstrumentServer];
			}
		}

		/// <summary>
		/// Counts only devices of the type that fits the usage, from -1, and returns the device
		/// whose running count equals the requested index. Example: list [Valrovel_Prep, MP9401,
		/// MP9401], DetectorData, index 1: counts go -1, 0, 1, so deviceList[2] is returned.
		/// </summary>
		public Device GetDevice(int indexIn_DeviceList_InstrumentServer, int usage)
		{
			int index = -1;
			for(int i = 0; i < this.deviceList.Count; i ++)
			{
				Device device = this.deviceList[i];

				// DetectorData counts MP9401 devices and LC_PumpControl counts Valrovel_Prep
				// devices; any other usage leaves the count at -1.
				if(usage == Convert.ToInt32(Used_Device.enum_Usage.DetectorData)) 
				{
					if(device.deviceType == Device.enum_DeviceType.MP9401) 
					{
						index ++;
					}
				}
				else if(usage == Convert.ToInt32(Used_Device.enum_Usage.LC_PumpControl))
				{
					if(device.deviceType == Device.enum_DeviceType.Valrovel_Prep)
					{
						index ++;
					}
				}

				if(indexIn_DeviceList_InstrumentServer == index)
				{
					return this.deviceList[i];
				}
			}
			
			return null;
		}

		/// <summary>
		/// Asks the device at that list position whether it is valid; positions at or past the
		/// count give false.
		/// </summary>
		public bool IsDeviceValid(int indexIn_DeviceList_InstrumentServer)
		{
			if(indexIn_DeviceList_InstrumentServer >= this.deviceList.Count) return false;

			return this.deviceList[indexIn_DeviceList_InstrumentServer].IsDeviceValid();
		}

		/// <summary>
		/// Uses the same per-usage counting as GetDevice with usage, then returns that device's
		/// validity, or false when no device reaches the requested count.
		/// </summary>
		public bool IsDeviceValid(int indexIn_DeviceList_InstrumentServer, int usage)
		{
			int index = -1;
			for(int i = 0; i < this.deviceList.Count; i ++)
			{
				Device device = this.deviceList[i];

				if(usage == Convert.ToInt32(Used_Device.enum_Usage.DetectorData)) 
				{
					if(device.deviceType == Device.enum_DeviceType.MP9401) 
					{
						index ++;
					}
				}
				else if(usage == Convert.ToInt32(Used_Device.enum_Usage.LC_PumpControl))
				{
					if(device.deviceType == Device.enum_DeviceType.Valrovel_Prep)
					{
						index ++;
					}
				}

				if(indexIn_DeviceList_InstrumentServer == index)
				{
					return this.deviceList[i].IsDeviceValid();
				}
			}

			return false;			
		}

		public DeviceList GetDeviceList()
		{
			return this.deviceList;
		}

		/// <summary>
		/// An empty list gives true, since no device fails the check.
		/// </summary>
		public bool IsAllDeviceValid()
		{
			for(int i = 0; i < this.deviceList.Count; i ++)
			{
				if(this.deviceList[i].IsDeviceValid() == false) return false;
			}
			return true;
		}

		/// <summary>
		/// An empty list gives false, since no device passes the check.
		/// </summary>
		public bool IsSomeDeviceValid()
		{
			for(int i = 0; i < this.deviceList.Count; i ++)
			{
				if(this.deviceList[i].IsDeviceValid() == true) return true;
			}
			return false;
			
		}

		public int GetDeviceCount()
		{
			return this.deviceList.Count;
		}

        public void Beep(int freq, int duration, string message)
		{
			MainForm.Beep(freq, duration);
		}

		/// <summary>
		/// Plays a wave file from the Images folder under DeviceListPath; an empty name selects
		/// CEO_Dong.wav.
		/// </summary>
		public void AudioPlay(string fileName)
		{
            string path = "";
            if(fileName != "")
            {
                path = this.DeviceListPath +  @"\Images\" + fileName;
            }
            else
            {
                path = this.DeviceListPath + @"\Images\CEO_Dong.wav";
            }

			// The flags ask for a file path played asynchronously without waiting for a busy sound
			// device, so the call returns before playback ends.
			MainForm.PlaySoundFlags flags = MainForm.PlaySoundFlags.SND_ASYNC | MainForm.PlaySoundFlags.SND_NOWAIT | MainForm.PlaySoundFlags.SND_FILENAME;

			MainForm.PlaySound(path, new IntPtr(), flags);

		}

		/// <summary>
		/// Only ever increases and returns the new total.
		/// </summary>
		public int Add_OpenedCEO()
		{
			this.count_OpenedCEO ++;
			return this.count_OpenedCEO;
		}
				
		
		/// <summary>
		/// Opened sequences are tracked by their save folder text, so isExist_OpenedSequence
		/// compares whole strings.
		/// </summary>
		public void Add_OpenedSequence(string folderToSaveTo)
		{
			this.openedSequenceList.Add(folderToSaveTo);
		}
		public void Remove_OpenedSequence(string folderToSaveTo)
		{
			this.openedSequenceList.Remove(folderToSaveTo);
		}
		public bool isExist_OpenedSequence(string folderToSaveTo)
		{
			return this.openedSequenceList.Contains(folderToSaveTo);
		}

		/// <summary>
		/// Starts at -1 so that the first Get_NextDefaultSequenceColor call yields position 0.
		/// </summary>
		public int index_Current_DefaultSequenceColor = -1;
		public Color Get_NextDefaultSequenceColor()
		{
			Color [] colors = this.Get_DefaultSequenceColors();
			this.index_Current_DefaultSequenceColor ++;
			// For a counter of zero or more this is the remainder after division by 4. Example:
			// counter 5 gives 5 - 1*4 = 1, so colors[1]; counter 8 gives 0 and the cycle restarts.
			int index = this.index_Current_DefaultSequenceColor - this.index_Current_DefaultSequenceColor/4 * 4;
			return colors[index];
		}

		/// <summary>
		/// Equals the number of colors handed out so far, 0 before the first call.
		/// </summary>
		public int Get_index_Current_DefaultSequenceColor_OneBased()
		{
			return this.index_Current_DefaultSequenceColor + 1;
		}
		/// <summary>
		/// Reads the four default colors from SystemSettings, writing Gray, Blue, Yellow and Green
		/// first when the file is missing; the SystemSettings folder must already exist for the
		/// file to be created.
		/// </summary>
		public Color[] Get_DefaultSequenceColors()
		{
			Color color1 = Color.Gray;
			Color color2 = Color.Blue;
			Color color3 = Color.Yellow;
			Color color4 = Color.Green;



			string fileName = this.DeviceListPath + @"\SystemSettings\DefaultSequenceColor.bin";
			if(File.Exists(fileName) == false)
			{		
				Stream file = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read);
				IFormatter formatter = new BinaryFormatter();
				formatter.Serialize(file, color1);
				formatter.Serialize(file, color2);
				formatter.Serialize(file, color3);
				formatter.Serialize(file, color4);
				
				file.Close();
			}
			Stream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
			IFormatter formatter1 = new BinaryFormatter();
			// The binder restricts what the read accepts to Color, bool and string, so a file
			// holding any other type raises a SerializationException.
			formatter1.Binder = new SettingsSerializationBinder();

			Color [] ret = new Color[4];
			ret[0] = (Color)formatter1.Deserialize(fileStream);
			ret[1] = (Color)formatter1.Deserialize(fileStream);
			ret[2] = (Color)formatter1.Deserialize(fileStream);
			ret[3] = (Color)formatter1.Deserialize(fileStream);
			
			fileStream.Close();

			return ret;
		}
		/// <summary>
		/// Overwrites the color file with the first four entries; the array must have at least
		/// four, and any further entries are not saved.
		/// </summary>
		public void Set_DefaultSequenceColors(Color [] colors)
		{
			string fileName = this.DeviceListPath + @"\SystemSettings\DefaultSequenceColor.bin";
			Stream file = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read);
			IFormatter formatter1 = new BinaryFormatter();
			formatter1.Serialize(file, colors[0]);
			formatter1.Serialize(file, colors[1]);
			formatter1.Serialize(file, colors[2]);
			formatter1.Serialize(file, colors[3]);

			file.Close();
		}

		/// <summary>
		/// Each read opens the file again, so the value reflects the latest write by any client; a
		/// missing file is created holding false.
		/// </summary>
		public bool AutoRawDataExport
		{
			get
			{
				string fileName = this.DeviceListPath + @"\SystemSettings\AutoRawDataExport.bin";
				if(File.Exists(fileName) == false)
				{		
					Stream file = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
					IFormatter formatter = new BinaryFormatter();
					formatter.Serialize(file, false);
				
					file.Close();
				}
				Stream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				IFormatter formatter1 = new BinaryFormatter();
				formatter1.Binder = new SettingsSerializationBinder();
				bool ret = (bool)formatter1.Deserialize(fileStream);
				fileStream.Close();
				return ret;
			}
			set
			{
				string fileName = this.DeviceListPath + @"\SystemSettings\AutoRawDataExport.bin";
				Stream file = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
				IFormatter formatter1 = new BinaryFormatter();
				bool b = value;
				formatter1.Serialize(file, b);
				
				file.Close();
			}
		}

		/// <summary>
		/// Works like AutoRawDataExport, but a missing file is created holding true.
		/// </summary>
		public bool ExternalDuplicatedBackup
		{
			get
			{
				string fileName = this.DeviceListPath + @"\SystemSettings\ExternalDuplicatedBackup.bin";
				if(File.Exists(fileName) == false)
				{		
					Stream file = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
					IFormatter formatter = new BinaryFormatter();
					formatter.Serialize(file, true);
				
					file.Close();
				}
				Stream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				IFormatter formatter1 = new BinaryFormatter();
				formatter1.Binder = new SettingsSerializationBinder();
				bool ret = (bool)formatter1.Deserialize(fileStream);
				fileStream.Close();
				return ret;
			}
			set
			{
				string fileName = this.DeviceListPath + @"\SystemSettings\ExternalDuplicatedBackup.bin";
				Stream file = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
				IFormatter formatter1 = new BinaryFormatter();
				bool b = value;
				formatter1.Serialize(file, b);
				
				file.Close();
			}
		}

		/// <summary>
		/// A missing file is created holding the default backup folder path; the setter replaces
		/// the whole file with the new string.
		/// </summary>
		public string ExternalDuplicatedBackupPath
		{
			get
			{
				string fileName = this.DeviceListPath + @"\SystemSettings\ExternalDuplicatedBackupPath.bin";
				if(File.Exists(fileName) == false)
				{		
					Stream file = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read);
					IFormatter formatter = new BinaryFormatter();
					formatter.Serialize(file, @"C:\ChromBackup");
				
					file.Close();
				}
				Stream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				IFormatter formatter1 = new BinaryFormatter();
				formatter1.Binder = new SettingsSerializationBinder();
				string ret = (string)formatter1.Deserialize(fileStream);
				fileStream.Close();
				return ret;
			}
			set
			{
				string fileName = this.DeviceListPath + @"\SystemSettings\ExternalDuplicatedBackupPath.bin";
				Stream file = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read);
				IFormatter formatter1 = new BinaryFormatter();
				string path = value;
				formatter1.Serialize(file, path);
				
				file.Close();
			}
		}

		/// <summary>
		/// A missing file is created holding an empty string, which callers get back until a path
		/// is set.
		/// </summary>
		public string DefaultSequenceToRunWhileApplicationExecutedPath
		{
			get
			{
				string fileName = this.DeviceListPath + @"\SystemSettings\DefaultSequenceToRunWhileApplicationExecutedPath.bin";
				if(File.Exists(fileName) == false)
				{		
					Stream file = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read);
					IFormatter formatter = new BinaryFormatter();
					formatter.Serialize(file, "");
				
					file.Close();
				}
				Stream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				IFormatter formatter1 = new BinaryFormatter();
				formatter1.Binder = new SettingsSerializationBinder();
				string ret = (string)formatter1.Deserialize(fileStream);
				fileStream.Close();
				return ret;
			}
			set
			{
				string fileName = this.DeviceListPath + @"\SystemSettings\DefaultSequenceToRunWhileApplicationExecutedPath.bin";
				Stream file = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read);
				IFormatter formatter1 = new BinaryFormatter();
				string path = value;
				formatter1.Serialize(file, path);
				
				file.Close();
			}
		}
		
		/// <summary>
		/// A missing file is created holding true; the setter truncates and rewrites the file.
		/// </summary>
		public bool SampleMapDisplayed
		{
			get
			{
				string fileName = this.DeviceListPath + @"\SystemSettings\SampleMapDisplayed.bin";
				if(File.Exists(fileName) == false)
				{		
					Stream file = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
					IFormatter formatter = new BinaryFormatter();
					formatter.Serialize(file, true);
				
					file.Close();
				}
				Stream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				IFormatter formatter1 = new BinaryFormatter();
				formatter1.Binder = new SettingsSerializationBinder();
				bool ret = (bool)formatter1.Deserialize(fileStream);
				fileStream.Close();
				return ret;
			}
			set
			{
				string fileName = this.DeviceListPath + @"\SystemSettings\SampleMapDisplayed.bin";
				Stream file = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
				IFormatter formatter1 = new BinaryFormatter();
				bool b = value;
				formatter1.Serialize(file, b);
				
				file.Close();
			}
		}
		#region ExternalDevice

		/// <summary>
		/// Each entry stores the device type text as the string and the handle in int_Reserved, so
		/// removal and lookup are called with both.
		/// </summary>
		public void Add_OpenedExternalDeviceHandle(string deviceType, int hDevice)
		{
			STRING openedDevice = new STRING(this.openedExternalDeviceHandleList, deviceType);
			openedDevice.int_Reserved = hDevice;
			this.openedExternalDeviceHandleList.Add(openedDevice);
		}


		public void Remove_OpenedExternalDeviceHandle(string deviceType, int hDevice)
		{
			this.openedExternalDeviceHandleList.Remove_int_Reserved(deviceType, hDevice);
		}
		public bool isExist_OpenedExternalDeviceHandle(string deviceType, int hDevice)
		{
			return this.openedExternalDeviceHandleList.Contains_int_Reserved(deviceType, hDevice);
		}
		
		
		#endregion //ExternalDevice

		/// <summary>
        /// Thrown an exception on purpose to test the exception handing mechanism.
        /// </summary>
        //////////////////////////////////////////////////////////////
        public void ThrowException_Test ( )
        //////////////////////////////////////////////////////////////
        {

            float [ ] array = new float [  3  ];

            // Writing index 5 of a three-element array raises IndexOutOfRangeException.
            array [  5  ] = 0.0f;
        }

		/// <summary>
		/// Test one ISerializable parameter
		/// </summary>
		public void ISerializableParamTest(ref ISerializableClass1 rc1)
		{
			// Writes fixed values into both points and the nested class point, so a caller can
			// check which values it sees in its argument after the call.
			rc1.detectorPoint1.Time = 1000;
			rc1.detectorPoint1.Response = 1010;

			rc1.detectorPoint2.Time = 2000;
			rc1.detectorPoint2.Response = 2020;

			rc1.iSerializableClass2.detectorPoint1.Time = 12345;
			rc1.iSerializableClass2.detectorPoint1.Response =12345678;
			
		}
		

		public void WriteOneTextStringToOneFile(string dataFolder, 
			string userName, 
			string sequence_Name, 
			string fileName, 
			FileMode fileMode,
			string lineString)
		{
			// The helper object receives null as its first argument together with all the values
			// needed for the write.
			WriteOneTextStringToOneFile_Thread writeOneTextStringToOneFile_Thread = new WriteOneTextStringToOneFile_Thread(
				null,
				dataFolder, 
				userName, 
				sequence_Name, 
				fileName, 
				fileMode,
				lineString);

			// The write runs on a new thread that is never joined, so this method returns at once
			// and its caller sees neither the finished write nor any exception from it.
			Thread writeOneTextStringToOneFile_Run = new Thread(new ThreadStart(writeOneTextStringToOneFile_Thread.WriteOneTextStringToOneFile));
			writeOneTextStringToOneFile_Run.Start();
		}

        
	}

	/// <summary>
	/// Defines a sponsor for a remoting client.
	/// </summary>
	[Serializable]
	public class ClientSponsor : MarshalByRefObject, ISponsor
	{
		/// <summary>
		/// Called when the lease for the object this is registered with expires.
		/// </summary>
		///////////////////////////////////////////////////////////////////////////
		public TimeSpan Renewal(ILease lease)
		///////////////////////////////////////////////////////////////////////////
		{
			// Every renewal request extends the lease by three minutes, however often it is asked.
			return TimeSpan.FromMinutes(3);
		}
	}

	/// <summary>
	/// Limits the types read back from the settings files to the ones they hold.
	/// </summary>
	internal class SettingsSerializationBinder : SerializationBinder
	{
		/// <summary>
		/// The assembly name is ignored; only the full type name decides, and any name other than
		/// Color, bool or string throws.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			if (typeName == typeof(Color).FullName) return typeof(Color);
			if (typeName == typeof(bool).FullName) return typeof(bool);
			if (typeName == typeof(string).FullName) return typeof(string);
			throw new SerializationException("Unexpected type in settings file: " + typeName);
		}
	}
}
