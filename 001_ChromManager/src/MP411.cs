/*
 * Drives an MP411 board through mp411.dll. It opens the board, scans its analog inputs, reads and
 * writes its digital port, and sets its analog outputs. Connect runs an external checker process
 * and a watchdog thread. A connect thread waits for the watchdog, opens the handle, clears the
 * outputs, sets the output mode and starts StartToRun. StartToRun keeps storing scaled readings in
 * per-channel ring buffers, while a timer records the digital inputs into the same buffers.
 * GetAD_Remotable and WaitedTriggerCallBack read those rings from a caller-held cursor. DisConnect
 * stops the loop, writes zero to output channels 0 and 1 and closes the handle.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using System.Xml.Serialization;

using System.Diagnostics;
using System.Security.Cryptography;

using System.Runtime.Remoting;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Soap;
using System.Runtime.Serialization.Formatters.Binary;


namespace ChromManager
{
	[Serializable]   public class MP411 : Device
	{
		/// <summary>
		/// Limits copied from Used_Device by SetSubTypeData. The CE conversions divide by
		/// maxVoltage - minVoltage and by maxControlVoltage, so these need distinct limits and a
		/// nonzero control voltage to give finite results.
		/// </summary>
		public float maxVoltage = 0;
		public float minVoltage = 0;
		public float maxCurrent = 0;
		public float minCurrent = 0;
		public float maxControlVoltage = 0;

		/// <summary>
		/// Passed unchanged as the gain argument to MP411_AD and MP411_AD_Scan by both GetAD
		/// overloads; SetSubTypeData overwrites it.
		/// </summary>
		public int gain = 1;
		/// <summary>
		/// For the CE subtypes, both GetAD overloads report this value as channel 0's reading in
		/// place of a converted input value.
		/// </summary>
		public float latest_User_CE_VoltageSetting = 0;


		/// <summary>
		/// Every handle is a plain int, and this class treats a -1 from MP411_OpenDevice as failure
		/// to open.
		/// </summary>
		[ DllImport("mp411.dll", EntryPoint="MP411_OpenDevice")]		            
		public static extern int MP411_OpenDevice(int dev_num);

		[ DllImport("mp411.dll", EntryPoint="MP411_CloseDevice")]		            
		public static extern int MP411_CloseDevice(int hDevice);

		[ DllImport("mp411.dll", EntryPoint="MP411_Info")]		            
		public static extern int MP411_Info(int hDevice, String modle);

		[ DllImport("mp411.dll", EntryPoint="MP411_AD")]		            
		public static extern int MP411_AD(int hDevice, int ch, int gain, int sidi, int naver);

		/// <summary>
		/// Callers size addata to endch - stch + 1 entries, for example 16 for channels 0 to 15.
		/// </summary>
		[ DllImport("mp411.dll", EntryPoint="MP411_AD_Scan")]		            
		public static extern int MP411_AD_Scan(int hDevice, int stch, int endch, int gain, int sidi, [In, Out] int[]addata);

		[ DllImport("mp411.dll", EntryPoint="MP411_DI")]		            
		public static extern int MP411_DI(int hDevice);


		[ DllImport("mp411.dll", EntryPoint="MP411_DO")]		            
		public static extern int MP411_DO(int hDevice, int dodata);
		
		/// <summary>
		/// Called with 1, 1 for ch8_5V and with 0, 0 for every other subtype.
		/// </summary>
		[ DllImport("mp411.dll", EntryPoint="MP411_DA_Mode")]		            
		public static extern int MP411_DA_Mode(int hDevice1, long dgs0, long dgs1);

		[ DllImport("mp411.dll", EntryPoint="MP411_DA_Data")]		            
		public static extern int MP411_DA_Data(int hDevice, int dch, int dadata);	


		/// <summary>
		/// Probes a board without keeping it open. PCInterfacePos is one-based, so it subtracts 1
		/// to get the device number. It runs one 16-channel scan as a test, closes the handle
		/// whether the scan succeeds or fails, and returns true only if both the open and the scan
		/// succeed.
		/// </summary>
		public static bool ExistanceAndAvailable(int pCInterfacePos)
		{
			int hDevice_Check = -1;
			hDevice_Check = MP411_OpenDevice(pCInterfacePos - 1);
			if(hDevice_Check == -1) return false;

			int[] adData = new int[16];
			int response = MP411_AD_Scan(hDevice_Check, 0, 15, 0, 0, adData);
			if(response < 0)
			{
				MP411_CloseDevice(hDevice_Check);
				return false;
			}

			MP411_CloseDevice(hDevice_Check);
			return true;
		}


		////////////////////////////////////
		public RemotableFloatList samplingRateList = null;
		/// <summary>
		/// One entry per channel, defaulting to 1 when Used_Device supplies fewer.
		/// </summary>
		public RemotableFloatList gainList = null;

		////////// Device_ExistanceCheck
		public Thread startToCheck_ProcessProgressing_Device_ExistanceCheck = null;
		/// <summary>
		/// Starts signalled. Connect resets it and the watchdog sets it when it finishes, so
		/// StartToConnect never reads device_Exist before the check has ended.
		/// </summary>
		public ManualResetEvent notchecking_Device_Existance = new ManualResetEvent(true);

		public Thread startToConnect = null;


		public enum enum_DeviceTaskNames {Start, Stop};
		/// <summary>
		/// The int subType is cast to this enum to choose the output mode and the conversion
		/// formulas in CalcDAData, Calc_ADVoltage and GetAD.
		/// </summary>
		public enum enum_SubType
		{
			CE_Control_60KV, 
			CE_Control_30KV,
			ch8_5V,
			ch16_10V
		};


		public MP411(object parent, Used_Device used_Device):base(parent)
		{
			deviceType = Device.enum_DeviceType.MP411; 
			SubType = used_Device.subType;
			// Must run before the loops below, because it sets availableChannels, which sizes
			// every per-channel list.
			SetSubTypeData(used_Device);
			PCInterfacePos= used_Device.PCInterfacePos;

			// Copies saved values by position and pads the rest with defaults. For example, 8
			// channels with 3 saved rates gives 3 copied rates and 5 rates of 10.
			samplingRateList= new RemotableFloatList(this);
			for(int i = 0; i < availableChannels; i ++)
			{
				if(i < used_Device.samplingRateList.Count)
				{
					samplingRateList.Add( new RemotableFloat(
						samplingRateList, used_Device.samplingRateList[i].floatValue));
				}
				else
				{
					samplingRateList.Add( new RemotableFloat(samplingRateList, 10));
				}
			}

			gainList= new RemotableFloatList(this);
			for(int i = 0; i < availableChannels; i ++)
			{
				if(i < used_Device.gainList.Count)
				{
					gainList.Add( new RemotableFloat(
						gainList, used_Device.gainList[i].floatValue));
				}
				else
				{
					gainList.Add( new RemotableFloat(gainList, 1));
				}
			}

			// One buffer per channel; these must exist before Connect, because StartToRun indexes
			// them by channel.
			for(int i = 0; i < availableChannels; i ++)
			{
				rawDataBufferList.Add(new RawDataBuffer(rawDataBufferList));
			}

			// Blocks until the connect thread finishes; afterwards IsDeviceValid shows whether the
			// open succeeded.
			Connect();
		}

		/// <summary>
		/// Opens the board directly, with no checker process and no acquisition thread. It sets the
		/// output mode and zeroes outputs 0 and 1. If the open fails, it returns with the handle at
		/// -1 and builds no lists.
		/// </summary>
		public MP411(Used_Device used_Device):base(null)
		{
			deviceType = Device.enum_DeviceType.MP411; 
			SubType = used_Device.subType;
			SetSubTypeData(used_Device);
			PCInterfacePos= used_Device.PCInterfacePos;

			hDevice = MP411.MP411_OpenDevice(pCInterfacePos-1);
			if( hDevice == -1)  return;

			if((enum_SubType)subType == enum_SubType.ch8_5V)
			{
				MP411_DA_Mode(hDevice, 1, 1);	
			}
			else
			{
				MP411_DA_Mode(hDevice, 0, 0);	
			}

			// With zero volts, ch8_5V gives 2048 on channel 0 and (0 - 5000) / 5000 * 2048 + 2048
			// = 0 on channel 1; the other subtypes give 0.
			MP411_DA_Data(hDevice, 0, CalcDAData(0, 0));
			MP411_DA_Data(hDevice, 1, CalcDAData(1, 0));
		}

		public MP411():base(null)
		{
		}


		/// <summary>
		/// Copies limits, channel counts and gain from the saved settings; anything sized by
		/// availableChannels depends on this running first.
		/// </summary>
		public void SetSubTypeData(Used_Device used_Device)
		{					
			minVoltage = used_Device.minVoltage;	
			maxVoltage = used_Device.maxVoltage;	
			minCurrent = used_Device.minCurrent;	
			maxCurrent = used_Device.maxCurrent;	
			maxControlVoltage = used_Device.maxControlVoltage;	
			availableChannels = used_Device.availableChannels;
			availableChannels_DI = used_Device.availableChannels_DI;
			availableChannels_DO = used_Device.availableChannels_DO;
			gain = used_Device.gain;
		}

   
		/// <summary>
		/// Runs on the finalizer thread and goes through DisConnect, which does nothing once the
		/// handle is -1.
		/// </summary>
		~MP411()
		{
			DisConnect();
		}

		/// <summary>
		/// Returns false for every argument.
		/// </summary>
		public static bool GetDefault_Auto_DoPeakIdentification(Used_Device used_Device)
		{
			return false;
		}


		public virtual void Serialize(Stream stream, IFormatter formatter)
		{
		}


		public virtual void DeSerialize(string fileFolder, Stream stream, IFormatter formatter, ModiLogList serializeLogList)
		{
		}


		/// <summary>
		/// Returns "Start" and "Stop" in declaration order.
		/// </summary>
		public static string[] GetDeviceTaskNames()
		{
			string[] deviceTaskNames = System.Enum.GetNames( typeof (enum_DeviceTaskNames) );
			return deviceTaskNames;
		}



		/// <summary>
		/// Returns true at once if a handle is already open. Otherwise it starts the checker
		/// process, the watchdog thread and the connect thread, then blocks until the connect
		/// thread signals. The result is true even when the open fails, so callers check
		/// IsDeviceValid.
		/// </summary>
		public bool Connect()
		{
			if(hDevice != -1) return true;

			// Reset before the watchdog starts, so StartToConnect cannot pass its wait on a signal
			// left over from an earlier attempt.
			notchecking_Device_Existance.Reset();
			// Device_ExistanceCheck
			StartProcess_Device_ExistanceCheck();
			startToCheck_ProcessProgressing_Device_ExistanceCheck = new Thread(new ThreadStart(StartToCheck_ProcessProgressing_Device_ExistanceCheck));
			startToCheck_ProcessProgressing_Device_ExistanceCheck.Priority = ThreadPriority.AboveNormal;
			startToCheck_ProcessProgressing_Device_ExistanceCheck.Start();


			// Reset before the thread starts, so the WaitOne below waits for this attempt's
			// signal.
			isNotRunning_startToConnect.Reset();
			startToConnect = new Thread(new ThreadStart(StartToConnect));
			startToConnect.Priority = ThreadPriority.AboveNormal;
			startToConnect.Start();


			isNotRunning_startToConnect.WaitOne();

			return true;
		}

		/// <summary>
		/// Only whether the process exits within the watchdog window is used; its exit code is not
		/// read.
		/// </summary>
		public void StartProcess_Device_ExistanceCheck()
		{
			ProcessStartInfo startInfo= new ProcessStartInfo("Device_ExistanceCheck.exe");
			startInfo.Arguments= "MP411 "+ pCInterfacePos.ToString();
			startInfo.CreateNoWindow= true;
			device_ExistanceCheck_Process= Process.Start(startInfo);
		}


		// Device_ExistanceCheck
		public void StartToCheck_ProcessProgressing_Device_ExistanceCheck()
		{
			DateTime startDateTime= DateTime.Now;
			while(true)
			{
				if((DateTime.Now - startDateTime).TotalSeconds > 1.0) 
				{
					if(!device_ExistanceCheck_Process.HasExited) 
					{
						device_ExistanceCheck_Process.Kill();
						device_Exist.Reset();
						break;
					}
				}

				if(device_ExistanceCheck_Process.HasExited)
				{
					device_Exist.Set();
					break;
				}
				Thread.Sleep(200);
			}	

			notchecking_Device_Existance.Set();
		}



		/// <summary>
		/// Waits for the watchdog, then tests device_Exist without blocking. Each of the three
		/// return paths sets isNotRunning_startToConnect, so Connect's wait always ends when this
		/// method returns.
		/// </summary>
		public void StartToConnect()
		{
			notchecking_Device_Existance.WaitOne();
			
			if(!device_Exist.WaitOne(0, true))
			{
				hDevice = -1;
				isNotRunning_startToConnect.Set();
				return;
			}

			hDevice = MP411.MP411_OpenDevice(pCInterfacePos -1);
			if( hDevice == -1)
			{
				isNotRunning_startToConnect.Set();
				return;
			}



			// Clears every cached output state and writes the whole port once, so the board starts
			// with all outputs at 0.
			ClearDOutStates(dOutStates);
			MP411_DO(hDevice, GetDoutState_Port(dOutStates));	


			if((enum_SubType)subType == enum_SubType.ch8_5V)
			{
				MP411_DA_Mode(hDevice, 1, 1);	
			}
			else
			{
				MP411_DA_Mode(hDevice, 0, 0);
			}

			// The acquisition thread starts only after a successful open, so it never scans a -1
			// handle.
			startToRun = new Thread(new ThreadStart(StartToRun));
			startToRun.Priority = ThreadPriority.Highest;
			startToRun.Start();

			isNotRunning_startToConnect.Set();
		}

		public override bool IsDeviceValid()
		{
			if(hDevice != -1) return true;
			else return false;
		}


		public override float GetSamplingRate(int channelIndexIn_Device)
		{
			return samplingRateList[channelIndexIn_Device].floatValue;
		}


		// StartToRun
		public void StartToRun()
		{
			isNotAskedToStop.Set();
			isNotRunning_startToRun.Reset();


			for(int i = 0; i < availableChannels; i ++)
			{
				// Every ring restarts with its latest index at slot 0, so readers see positions
				// from the start of the buffer.
				rawDataBufferList[i].IndexLatestUpdated_Response = 0;
			}
			
			int sampleSpeed = 0;
			for (int i = 0; i < availableChannels; i ++)
			{
				sampleSpeed = (int)samplingRateList[i].floatValue;
				// A rate of 10 gives 100 ms and a rate of 3 gives 333 ms; a rate of zero or below
				// falls back to 100 ms.
				if(samplingRateList[i].floatValue > 0)
					rawDataBufferList[i].dataInterval_Response = (int)(1000 / samplingRateList[i].floatValue);
				else
					rawDataBufferList[i].dataInterval_Response = 1000 / 10;
			}


				
			GetDI_Port();
			for (int i = 0; i < availableChannels; i ++)
			{			
				rawDataBufferList[i].dateTimeLatestUpdated_Di = System.DateTime.Now;
			}
			// With AutoReset the timer keeps calling diTimeTimer_Elapsed; the mutex in that
			// handler drops a tick that overlaps a running one.
			ObjectTimer diTimeTimer_OSTimer = new ObjectTimer(1, this);
			diTimeTimer_OSTimer.AutoReset = true;
			diTimeTimer_OSTimer.Elapsed += new System.Timers.ElapsedEventHandler(diTimeTimer_Elapsed);
			diTimeTimer_OSTimer.Enabled = true;

			// Tested without blocking, so after StopToRun resets the event the loop ends once the
			// current pass finishes.
			while(isNotAskedToStop.WaitOne(0, true))
			{
				float[] ad_volts = null;
				bool ok = GetAD(ref ad_volts);
					
				for (int i = 0; i < availableChannels; i ++)
				{	
					if(ok)
					{
						// Stores a channel only if more than its interval has passed since its
						// last stored timestamp. With 100 ms, a reading 50 ms after the last
						// sample is dropped and one 110 ms after is stored. The value and time are
						// written before the latest index moves, so readers that stop at that
						// index see complete slots.
						if( (System.DateTime.Now-  rawDataBufferList[i].responseDateTimeAr[rawDataBufferList[i].IndexLatestUpdated_Response]).TotalMilliseconds > rawDataBufferList[i].dataInterval_Response)
						{
							rawDataBufferList[i].responseAr[ rawDataBufferList[i].NextIndexToUpdated_Response ] =  ad_volts[i] ;
							rawDataBufferList[i].responseDateTimeAr[ rawDataBufferList[i].NextIndexToUpdated_Response ] = System.DateTime.Now;
							rawDataBufferList[i].IndexLatestUpdated_Response = rawDataBufferList[i].NextIndexToUpdated_Response;
						}
					}
	    
					// Each pass sleeps at least availableChannels + 10 ms; with 8 channels that is
					// about 18 ms, so shorter intervals cannot be kept.
					Thread.Sleep(1);
				}	

				Thread.Sleep(10);
			}

			// The timer is stopped and disposed before completion is signalled to StopToRun.
			diTimeTimer_OSTimer.Enabled = false;
			diTimeTimer_OSTimer.Dispose();

			isNotRunning_startToRun.Set();
		}

		public Mutex exclusivelyUsed_diTimeTimer_Elapsed = new Mutex();
		/// <summary>
		/// WaitOne(0) only tries to take the mutex, so a tick that finds it held returns at once
		/// instead of queueing.
		/// </summary>
		public void diTimeTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{		
			if(exclusivelyUsed_diTimeTimer_Elapsed.WaitOne(0, true))
			{
				int[] di = this.GetDI_Port();
				// di has AvailableChannels_DI entries, so this loop needs availableChannels to be
				// no larger than that.
				for(int i = 0; i < availableChannels; i ++)
				{
					// A 0 input is stored as Low and flagged Changed, and any other value as High
					// and UnChanged. The Changed flag therefore marks a low reading, not a
					// transition, and WaitedTriggerCallBack responds to it.
					if(di[i] == 0)
					{
						rawDataBufferList[i].diAr[ rawDataBufferList[i].NextIndexToUpdated_Di ] = (int)Device.enum_DIState.Low;		
						rawDataBufferList[i].diAr_Changed[ rawDataBufferList[i].NextIndexToUpdated_Di ] = (int)Device.enum_DI_Changed.Changed;	
					}
					else
					{
						rawDataBufferList[i].diAr[ rawDataBufferList[i].NextIndexToUpdated_Di ] = (int)Device.enum_DIState.High;
						rawDataBufferList[i].diAr_Changed[ rawDataBufferList[i].NextIndexToUpdated_Di ] = (int)Device.enum_DI_Changed.UnChanged;	
					}
					rawDataBufferList[i].IndexLatestUpdated_Di = rawDataBufferList[i].NextIndexToUpdated_Di;
					rawDataBufferList[i].dateTimeLatestUpdated_Di = System.DateTime.Now;
				}
				exclusivelyUsed_diTimeTimer_Elapsed.ReleaseMutex();
			}
		}


		/// <summary>
		/// With min 0, max 30000 and maxControlVoltage 10, a setting of 15000 gives 15000 / 30000 *
		/// 10000 = 5000, then 5000 / 10000 * 4095 = 2047.5, which the int cast truncates to 2047.
		/// </summary>
		public int CalcDAVoltageDataFrom_CE_Voltage_Setting(float voltage_Setting)
		{	
			float CE_Control_Voltage = (float)(voltage_Setting/(maxVoltage-minVoltage)*(maxControlVoltage*1000));	
			int voltageData = (int)( CE_Control_Voltage / 10000.0 * 4095.0 );
			return voltageData;
		}

		/// <summary>
		/// This is the scaling of CalcDAVoltageDataFrom_CE_Voltage_Setting run in reverse, mapped
		/// onto the current range. For example, 2047 gives about 4998.8, which divided by 10000 is
		/// about 0.49988; with a range of 0 to 100 that gives about 49.99.
		/// </summary>
		public float Calc_CE_CurrentFrom_DAVoltageData(int voltageData)
		{	
			float ad_volt = voltageData * 10000f / 4095f;
			float current = (float)((float)(ad_volt /(maxControlVoltage*1000) 
				* (maxCurrent-minCurrent) + minCurrent));	
			return current;
		}


		// Calc_DA_Data
		public int CalcDAData(int channel, float voltage_Setting)
		{
			int dadata = -1;

			if( (MP411.enum_SubType)subType == MP411.enum_SubType.CE_Control_60KV)
			{
				dadata = (int)( voltage_Setting / 10000.0 * 4095.0 );
			}
			else if( (MP411.enum_SubType)subType == MP411.enum_SubType.CE_Control_30KV)
			{
				dadata = (int)( voltage_Setting / 10000.0 * 4095.0 );
			}
			else if((MP411.enum_SubType)subType == MP411.enum_SubType.ch8_5V)
			{
				// 8ch
				if(channel == 1)
				{
					voltage_Setting -= 5000;
				}			


				dadata = (int)( voltage_Setting / 5000.0 * 2048.0 ) + 2048;
			}
			else if((MP411.enum_SubType)subType == MP411.enum_SubType.ch16_10V)
			{
				dadata = (int)( voltage_Setting / 10000.0 * 4095.0 );
			}


			return dadata;
		}


		// Calc_AD_Data
		public float Calc_ADVoltage(int voltageData)
		{
			if( (MP411.enum_SubType)subType == MP411.enum_SubType.CE_Control_60KV)
			{
				return 0;
			}
			else if( (MP411.enum_SubType)subType == MP411.enum_SubType.CE_Control_30KV)
			{
				return 0;
			}
			else if((MP411.enum_SubType)subType == MP411.enum_SubType.ch8_5V)
			{
				return ((int)voltageData - 2048) * 5000.0f / 2048.0f ;
			}
			else if((MP411.enum_SubType)subType == MP411.enum_SubType.ch16_10V)
			{
				return voltageData * 10000.0f / 4095.0f ;
			}
			
			return 0;
		}


		// GetAD
		public float GetAD(int channelIndexIn_Device)
		{
			// The native read runs even for CE channel 0, whose result is then ignored; CE
			// channels above 1 fall through to 0.
			int adData = MP411.MP411_AD( hDevice, channelIndexIn_Device, gain, 0, 0);
			
			if( (MP411.enum_SubType)subType == MP411.enum_SubType.CE_Control_60KV 
				|| (MP411.enum_SubType)subType == MP411.enum_SubType.CE_Control_30KV)
			{
				if(channelIndexIn_Device == 0)
				{
					return latest_User_CE_VoltageSetting;				
				}
				else if(channelIndexIn_Device == 1)
				{
					return Calc_CE_CurrentFrom_DAVoltageData(adData);
				}
			}
			else if((MP411.enum_SubType)subType == MP411.enum_SubType.ch8_5V
					|| (MP411.enum_SubType)subType == MP411.enum_SubType.ch16_10V)
			{
				return Calc_ADVoltage(adData);				
			}


			return 0;
		}



		// GetAD
		public bool GetAD(ref float[] ad_volts)
		{
			ad_volts = new float[availableChannels];

			int[] ad_int= new int[availableChannels];
			if(MP411.MP411_AD_Scan( hDevice, 0, availableChannels-1, gain, 0, ad_int) == -1) return false;

			if( (MP411.enum_SubType)subType == MP411.enum_SubType.CE_Control_60KV 
				|| (MP411.enum_SubType)subType == MP411.enum_SubType.CE_Control_30KV)
			{
				ad_volts[0] = latest_User_CE_VoltageSetting;				
				ad_volts[1] = Calc_CE_CurrentFrom_DAVoltageData(ad_int[1]);
			}
			else if((MP411.enum_SubType)subType == MP411.enum_SubType.ch8_5V
				|| (MP411.enum_SubType)subType == MP411.enum_SubType.ch16_10V)
			{
				for(int i = 0; i < availableChannels; i ++)
				{
					ad_volts[i] = Calc_ADVoltage(ad_int[i]);				
				}
			}


			return true;
		}



		// GetAD_ByRemoting
		public static void GetAD(Device device, 
			int channelIndexIn_Device, 
			ref int indexOfRawDetectorPointInDevice, 
			ref float[] responseAr,
			ref DateTime[] responseDateTimeAr,
			ref int indexLatestUpdated_Response_Previous,
			Device.enum_RemoteCallerType remoteCallerType)
		{    
			// Throws InvalidCastException if device is not an MP411.
			MP411 mp411 = (MP411)device;

			object[] obAr = null; 
			try
			{
				obAr = mp411.GetAD_Remotable(channelIndexIn_Device, indexOfRawDetectorPointInDevice, indexLatestUpdated_Response_Previous,		
					remoteCallerType);				
			}
			catch(Exception ex)
			{
				// On failure it beeps, shows two message boxes and returns with every ref argument
				// unchanged.
				MainForm.Beep(2000, 2000);
				System.Windows.Forms.MessageBox.Show("MP411 -- GetAD(Device device ...Exception");
				System.Windows.Forms.MessageBox.Show(ex.ToString());
				return;
			}


			// These indices must match the layout Get_obAr_GetAD builds.
			indexOfRawDetectorPointInDevice = (int)obAr[0];
			indexLatestUpdated_Response_Previous = (int)obAr[3];
			responseAr =(float[])obAr[1];
			responseDateTimeAr = (DateTime[])obAr[2];
		}



		// GetAD_Remotable
		public object[] GetAD_Remotable(int channelIndexIn_Device, 
							int indexOfRawDetectorPointInDevice,
							int indexLatestUpdated_Response_Previous,
							Device.enum_RemoteCallerType remoteCallerType)
		{	
			float[] responseAr = new float[0];
			DateTime[] responseDateTimeAr = new DateTime[0];			

			// Exception에 의한 변수값 이상을 막기 위한 코드.
			try
			{
            
				int indexLatestUpdated = rawDataBufferList[channelIndexIn_Device].IndexLatestUpdated_Response;

				if(indexOfRawDetectorPointInDevice == -1)
				{
					indexOfRawDetectorPointInDevice = indexLatestUpdated ;
					indexLatestUpdated_Response_Previous = indexLatestUpdated;
					return Get_obAr_GetAD(indexOfRawDetectorPointInDevice, responseAr, 
						responseDateTimeAr, indexLatestUpdated_Response_Previous);
				} 
				else if(indexLatestUpdated == indexLatestUpdated_Response_Previous)
				{
					return Get_obAr_GetAD(indexOfRawDetectorPointInDevice, responseAr, 
						responseDateTimeAr, indexLatestUpdated_Response_Previous);
				}


				// Recorded before the cursor test below, so even the empty return reports the new
				// latest index.
				indexLatestUpdated_Response_Previous = indexLatestUpdated;

				int numRawDataPoints_Between = 0;
			
				// Real 데이터가 없는 경우..
				if(indexOfRawDetectorPointInDevice == indexLatestUpdated)
				{
					return Get_obAr_GetAD(indexOfRawDetectorPointInDevice, responseAr, 
						responseDateTimeAr, indexLatestUpdated_Response_Previous);
				}

				// IndexOfRawDetectorPointInDevice < IndexLatestUpdated
				if(indexOfRawDetectorPointInDevice < indexLatestUpdated)
				{
					// With cursor 5 and latest 9, this copies slots 5 to 9, which is 5 points.
					numRawDataPoints_Between = indexLatestUpdated - indexOfRawDetectorPointInDevice + 1;
									
					responseAr = new float[numRawDataPoints_Between];
					responseDateTimeAr = new DateTime[numRawDataPoints_Between];

					Array.Copy(rawDataBufferList[channelIndexIn_Device].responseAr, 	
						indexOfRawDetectorPointInDevice, 
						responseAr, 
						0, 
						numRawDataPoints_Between);
					Array.Copy(rawDataBufferList[channelIndexIn_Device].responseDateTimeAr, 	
						indexOfRawDetectorPointInDevice , 
						responseDateTimeAr, 
						0, 
						numRawDataPoints_Between);	
				}
				// IndexOfRawDetectorPointInDevice > IndexLatestUpdated
				else
				{											
					// Before Round
					int numRawDataPoints_BeforeRound = rawDataBufferList[channelIndexIn_Device].bufferSize_Response - 1 - indexOfRawDetectorPointInDevice + 1;
					// Round
					int numRawDataPoints_RoundOnly = indexLatestUpdated + 1;

					// Before a Round + Until indexLatestUpdated
					numRawDataPoints_Between = numRawDataPoints_BeforeRound +  numRawDataPoints_RoundOnly;




					responseAr = new float[numRawDataPoints_Between];
					responseDateTimeAr = new DateTime[numRawDataPoints_Between];


					Array.Copy(rawDataBufferList[channelIndexIn_Device].responseAr, 	
						indexOfRawDetectorPointInDevice, 
						responseAr, 
						0, 
						rawDataBufferList[channelIndexIn_Device].bufferSize_Response - 1 - indexOfRawDetectorPointInDevice + 1);
					Array.Copy(rawDataBufferList[channelIndexIn_Device].responseDateTimeAr, 	
						indexOfRawDetectorPointInDevice , 
						responseDateTimeAr, 
						0, 
						rawDataBufferList[channelIndexIn_Device].bufferSize_Response - 1 - indexOfRawDetectorPointInDevice  + 1);


					Array.Copy(rawDataBufferList[channelIndexIn_Device].responseAr, 	
						0, 
						responseAr, 
						numRawDataPoints_BeforeRound, 
						numRawDataPoints_RoundOnly);
					Array.Copy(rawDataBufferList[channelIndexIn_Device].responseDateTimeAr, 	
						0  , 
						responseDateTimeAr, 
						numRawDataPoints_BeforeRound, 
						numRawDataPoints_RoundOnly);
				}


				// Past the last slot the cursor wraps to 0; for example, latest 99 in a ring of
				// 100 gives a cursor of 0.
				indexOfRawDetectorPointInDevice = indexLatestUpdated +1;
				if(indexOfRawDetectorPointInDevice >= rawDataBufferList[channelIndexIn_Device].bufferSize_Response) 
					indexOfRawDetectorPointInDevice = 0;
				
				return Get_obAr_GetAD(indexOfRawDetectorPointInDevice, responseAr, 
					responseDateTimeAr, indexLatestUpdated_Response_Previous);
			}
			catch(Exception ex)
			{
				// Opens the log with OpenOrCreate and seeks to the end, so each failure is
				// appended. The cursor only advances after both copies succeed, so the caller
				// retries from the same position.
				string catalogPath = "C:\\CEO_Exception_Log_GetAD_Remotable.txt";
				Stream exceptionStream = new FileStream(catalogPath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read);
				exceptionStream.Position = exceptionStream.Length;
			
				StreamWriter exceptionStreamWriter = new StreamWriter(exceptionStream);

				exceptionStreamWriter.WriteLine(DateTime.Now.ToString() + " --- GetAD_Remotable(...)");
				exceptionStreamWriter.WriteLine(ex.ToString());

				exceptionStreamWriter.Close();
				exceptionStream.Close();

					   
				return Get_obAr_GetAD(indexOfRawDetectorPointInDevice, responseAr, 
					responseDateTimeAr, indexLatestUpdated_Response_Previous);
			}
			// Exception에 의한 변수값 이상을 막기 위한 코드.
		}	
	
		// Get_obAr_GetAD
		public object[] Get_obAr_GetAD(int indexOfRawDetectorPointInDevice, 
			float[] responseAr,
			DateTime[] responseDateTimeAr,
			int indexLatestUpdated_Response_Previous)
		{
			// Fixed layout: 0 is the cursor, 1 the responses, 2 the timestamps and 3 the previous
			// latest index.
			object[] obAr = new object[4];
			obAr[0] = indexOfRawDetectorPointInDevice;	
			obAr[3] = indexLatestUpdated_Response_Previous;	
			object[] responseArToObject = new object[responseAr.Length];
			obAr[1] = responseAr;	
			object[] responseDateTimeArToObject = new object[responseDateTimeAr.Length];
			obAr[2] = responseDateTimeAr;
			return obAr;
		}


		// WaitedTriggerCallBack
		public bool WaitedTriggerCallBack(int channelIndexIn_Device, int parent_randomID, int trigerCallBack_randomID)
		{	    
			ArrayList diAr = new ArrayList();
			ArrayList diAr_Changed = new ArrayList();

			int updateIndex = -1;
			int updateIndex_Previous = -1;
			int updateIndex_LastChecked = -1;

			while(true)
			{
				System.Threading.Thread.Sleep(200);

				updateIndex = this.rawDataBufferList[channelIndexIn_Device].IndexLatestUpdated_Di;			


				if(updateIndex_Previous == -1) 
				{
					updateIndex_Previous = updateIndex;					
					updateIndex_LastChecked = updateIndex;
					continue;
				}				
				if(updateIndex_LastChecked == updateIndex) continue;
				

				updateIndex_LastChecked = updateIndex;


				int numAddedDIData = 0;
				if(updateIndex_Previous == updateIndex) continue;
				if(updateIndex_Previous < updateIndex)
				{
					// With previous 3 and latest 6, this collects slots 3 to 6, which is 4
					// entries.
					numAddedDIData = updateIndex- updateIndex_Previous + 1;
					for(int i = updateIndex_Previous; i < updateIndex_Previous + numAddedDIData; i ++)
					{
						diAr.Add(this.rawDataBufferList[channelIndexIn_Device].diAr[i]);		
						diAr_Changed.Add(this.rawDataBufferList[channelIndexIn_Device].diAr_Changed[i]);	
					}
				}
				else
				{
					int numAddedDIData_1 = this.rawDataBufferList[channelIndexIn_Device].bufferSize_Di - 1 - updateIndex_Previous  + 1;
					int numAddedDIData_2 = updateIndex  + 1;
					numAddedDIData = numAddedDIData_1 +  numAddedDIData_2;


					for(int i = updateIndex_Previous; i < updateIndex_Previous + numAddedDIData_1; i ++)
					{
						diAr.Add(this.rawDataBufferList[channelIndexIn_Device].diAr[i]);		
						diAr_Changed.Add(this.rawDataBufferList[channelIndexIn_Device].diAr_Changed[i]);	
					}

					for(int i = 0; i < numAddedDIData_2; i ++)
					{
						diAr.Add(this.rawDataBufferList[channelIndexIn_Device].diAr[i]);	
						diAr_Changed.Add(this.rawDataBufferList[channelIndexIn_Device].diAr_Changed[i]);
					}
				}
				

				updateIndex_Previous = updateIndex +1;
				if(updateIndex_Previous >= rawDataBufferList[channelIndexIn_Device].bufferSize_Di) 
							updateIndex_Previous = 0;		


			
				// Keeps only the newest bufferSize_Di entries, so the history grows no larger than
				// one ring.
				if(diAr.Count > this.rawDataBufferList[channelIndexIn_Device].bufferSize_Di) 
				{
					diAr.RemoveRange(0, diAr.Count - this.rawDataBufferList[channelIndexIn_Device].bufferSize_Di);	
					diAr_Changed.RemoveRange(0, diAr_Changed.Count - this.rawDataBufferList[channelIndexIn_Device].bufferSize_Di);	
				}
								
				int numDI_Changed = 0;
				for(int i = diAr_Changed.Count - 1; i >= 0; i --)
				{
					if((int)diAr_Changed[i] == (int) Device.enum_DI_Changed.Changed)
					{
						numDI_Changed = numDI_Changed + 1;		
						break;
					}
				}

				if(numDI_Changed > 0)
				{		
					break;
				}
				else
				{
					if(this.parent_randomID == parent_randomID	
						&& this.trigerCallBack_randomID == trigerCallBack_randomID )
					{
						finished_ExitWaitedTriggerCallBack.Set();
						
						return false;
					}
				}
			}
			return true;
		}



		// GetDI
		public override int GetDI(int channelIndexIn_Device)
		{
			// Reads the whole port and extracts this channel's state with GetDinState.
			int di = MP411.MP411_DI(hDevice);

			return GetDinState(di, channelIndexIn_Device);
		}


		// GetDI_port
		public override int[] GetDI_Port()
		{
			// One native read serves every input channel.
			int[] diAr = new int[AvailableChannels_DI];
			int di = MP411.MP411_DI(hDevice);

			for(int i = 0; i < AvailableChannels_DI; i ++)
			{
				diAr[i] = GetDinState( di, i);
			}

			return diAr;
		}


		// DO
		public bool DO(int channelIndexIn_Device, Device.enum_DOState dOState)
		{
			// Updates the cached state and then writes the whole port, so the other channels keep
			// their cached values; it returns true only when the native call returns 0.
			if(dOState == Device.enum_DOState.High) dOutStates[channelIndexIn_Device] = 1;
			else dOutStates[channelIndexIn_Device] = 0;

			int response= MP411.MP411_DO( hDevice, GetDoutState_Port(dOutStates));
			if(response == 0) return true;
			return false;
		}


		// GetDI_PortState
		public int GetDI_PortState()
		{
			int di = MP411.MP411_DI(hDevice);
			return di;
		}


		// DisConnect
		public void DisConnect()
		{					
			// Stops acquisition before the outputs are zeroed and the handle is closed, so the
			// loop does not scan a closed handle. Setting the handle to -1 makes repeat calls,
			// including the finalizer's, do nothing.
			if(hDevice != -1)
			{			
				StopToRun();

				MP411_DA_Data(hDevice, 0, CalcDAData(0, 0));
				MP411_DA_Data(hDevice, 1, CalcDAData(1, 0));

				MP411.MP411_CloseDevice(hDevice);
				hDevice = -1;
			}
		}

		public void StopToRun()
		{
			// Acts only while the run event is signalled. It resets the event and then blocks
			// until StartToRun signals that its loop has ended.
			if(isNotAskedToStop != null 
				&& isNotAskedToStop.WaitOne(0, true))
			{
				isNotAskedToStop.Reset();								
				isNotRunning_startToRun.WaitOne();	
			}
		}
	}
}
