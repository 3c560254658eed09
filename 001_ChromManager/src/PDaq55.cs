/*
 * Drives a PDaq55 acquisition device through native driver entry points and keeps the open handle
 * in hDevice, where -1 means not connected. Construction fills the per-channel sampling-rate and
 * gain lists and one buffer per channel. It then calls TryToConnect, which opens the device,
 * clears the digital outputs, starts sequencing and launches StartToRun on a high-priority thread.
 * StartToRun loops until StopToRun clears isNotAskedToStop, storing analog values into each
 * channel's circular response buffer at its configured rate and decoded digital inputs into the DI
 * buffers. Readers pull new samples through GetAD_Remotable or wait for an input change through
 * WaitedTriggerCallBack, each keeping its own position in the circular buffers. Every driver call
 * goes through a ThreadSyn wrapper holding the tobeExclusivelyUsed mutex, and any failed call
 * drops the handle to -1.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.Threading ;
using System.Windows.Forms;

namespace ChromManager
{
	[Serializable]
	public class PDaq55: ChromManager.Device
	{
		#region import DIG PDAQ_USB_DRIVER API
		/// <summary>
		/// Opens the device. 
		/// </summary>
		/// <param name="hDevice">Receives the device handle.</param>
		/// <returns>Returns true on successful completion.</returns>
        [DllImport("IOTech.dll", EntryPoint = "PDaq55_OpenDevice", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern bool PDaq55_OpenDevice(ref int hDevice);

        /// <summary>
        /// Closes the device. 
        /// </summary>
		/// <param name="hDevice">Device handle.</param>
		/// <param name="pRawBuf">Raw data buffer.</param>
		[DllImport ("IOTech.dll", EntryPoint="PDaq55_CloseDevice", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
        public static extern int PDaq55_CloseDevice(int hDevice, [In] float[] pRawBuf);

        /// <summary>
        /// Start the device sequencing.
        /// </summary>
        /// <param name="hDevice">Device handle.</param>
        /// <param name="smallInputRangeUsed">Whether the small input range is used.</param>
        /// <param name="pRawBuf">Buffer to return raw data.</param>
        /// <param name="availableChannels">Number of channels to be converted.</param>
        /// <returns>Returns true on successful completion.</returns>
        [DllImport("IOTech.dll", EntryPoint = "PDaq55_Run", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern bool PDaq55_Run(int hDevice, bool smallInputRangeUsed, [In] [Out] float[] pRawBuf, int availableChannels);

		/// <summary>
		/// Reads the converted data of all channels and the digital input port. 
		/// </summary>
		/// <param name="hDevice">Device handle.</param>
		/// <param name="pRawBuf">Raw data buffer.</param>
		/// <param name="data_ADs">Receives the converted A/D data.</param>
		/// <param name="dataDI">Receives the digital input port.</param>
		/// <param name="availableChannels">Number of channels.</param>
		/// <returns>Returns true on successful completion.</returns>
		[DllImport ("IOTech.dll", EntryPoint="PDaq55_ReadAllData", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.StdCall)]
		public static extern bool PDaq55_ReadAllData(int hDevice, [In] float[] pRawBuf, [Out] float[] data_ADs, ref int dataDI, int availableChannels);

        /// <summary>
        /// Writes the value dataDO to the digital output port of an open device. The wrappers treat
        /// a false result as a lost device.
        /// </summary>
        [DllImport("IOTech.dll", EntryPoint = "PDaq55_DO", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern bool PDaq55_DO(int hDevice, [In] float[] pRawBuf, int dataDO);
		#endregion

		/// <summary>
		/// Number of digital input bits decoded from dataDI on each read. StartToRun and GetDI_Port
		/// both build arrays of this length.
		/// </summary>
		public static int PDaq55_Bits_DigiPort = 8;
		public static int PDaq55_DerrNoError = 0;

        public enum enum_SubType { ch1_24bit, ch2_24bit, ch5_24bit }
        /// <summary>
        /// Its names are what GetDeviceTaskNames returns, so the order here is the order callers
        /// receive.
        /// </summary>
        public enum enum_DeviceTaskNames { Start, Stop }

		/// <summary>
		/// Holds one entry per channel in Hz. StartToRun turns each entry into a storage interval,
		/// and StartToConnect clamps it to 10..60.
		/// </summary>
		public RemotableFloatList samplingRateList = null;
		/// <summary>
		/// Per-channel gains. Only the first entry is read, by PDaq55_Run_ThreadSyn, to choose the
		/// input range.
		/// </summary>
		public RemotableFloatList gainList = null;
		/// <summary>
		/// Receives the latest converted value of each channel from PDaq55_ReadAllData. StartToRun
		/// copies from it into the response buffers.
		/// </summary>
		public float[] data_ADs ;

		/// <summary>
		/// Watchdog thread that decides within about one second whether the external
		/// existence-check process counts as a present device.
		/// </summary>
		public System.Threading.Thread startToCheck_ProcessProgressing_Device_ExistanceCheck = null;
		/// <summary>
		/// Signaled when no existence check is in progress. It starts signaled, Connect resets it,
		/// and the watchdog sets it when done. StartToConnect blocks on it before opening the
		/// device.
		/// </summary>
		public System.Threading.ManualResetEvent notchecking_Device_Existance = new System.Threading.ManualResetEvent(true);
		public System.Threading.Thread startToConnect = null;

		/// <summary>
		/// Working buffer shared with the driver. PDaq55_Run_ThreadSyn reallocates it at 200 floats
		/// per channel before each run, and the read, output and close calls pass the same array
		/// back.
		/// </summary>
		public float[] pRawBuf = null;
		/// <summary>
		/// Raw digital input word from the last successful read. Bit j is decoded by GetDinState.
		/// </summary>
		public int dataDI = 0;
		/// <summary>
		/// Reset while TryToConnect is working and set again on each of its exits, so waiters see
		/// when an attempt has finished.
		/// </summary>
		public System.Threading.ManualResetEvent notTryToConnect = new System.Threading.ManualResetEvent(true); //  Only one thread can be tring


		/// <summary>
		/// Creates the device from its saved settings and tries to connect at once, so the
		/// constructor talks to hardware. Channels beyond the saved lists get 10 Hz and gain 1. For
		/// example, 5 channels with 2 saved rates give rates r0, r1, 10, 10, 10.
		/// </summary>
		public PDaq55(object parent, Used_Device used_Device)
			: base(parent)
		{
			deviceType = Device.enum_DeviceType.PDaq55;
			SubType = used_Device.subType;
			// Sets availableChannels, which the arrays and lists below are sized from, so it must
			// run first.
			SetSubTypeData(used_Device);
			data_ADs = new float[this.availableChannels];
            
			this.PCInterfacePos = used_Device.PCInterfacePos;

			samplingRateList = new RemotableFloatList(this);
			for (int i = 0; i < availableChannels; i++) {
				if (i < used_Device.samplingRateList.Count) {
					samplingRateList.Add(new RemotableFloat(samplingRateList, ((RemotableFloat)(used_Device.samplingRateList[i])).floatValue));
				} else {
					samplingRateList.Add(new RemotableFloat(samplingRateList, 10f));
				}
			}

			gainList = new RemotableFloatList(this);
			for (int i = 0; i < availableChannels; i++) {
				if (i < used_Device.gainList.Count) {
					gainList.Add(new RemotableFloat(gainList, ((RemotableFloat)(used_Device.gainList[i])).floatValue));
				} else {
					gainList.Add(new RemotableFloat(gainList, 1f));
				}
			}

			// Adds one RawDataBuffer per channel. StartToRun and the readers index these by
			// channel number.
			for (int i = 0; i < this.availableChannels; i++) {
				this.rawDataBufferList.Add(new RawDataBuffer(this.rawDataBufferList));
			}

			TryToConnect();
		}


		/// <summary>
		/// Probes for a device by opening and closing a temporary handle. It relies on the driver
		/// leaving -1 in the handle when opening fails. The position argument does not affect the
		/// probe.
		/// </summary>
		public static bool ExistanceAndAvailable(int pCInterfacePos)
		{
			int testDevice = -1;
			PDaq55_OpenDevice(ref testDevice);
			if (testDevice == -1) {
				return false;
			}

			PDaq55_CloseDevice(testDevice, null);
			return true;
		}


		/// <summary>
		/// Connects synchronously in this order: open, clear all digital outputs, start sequencing,
		/// then start the acquisition thread. A handle that is already open counts as success. A
		/// failure at any step leaves hDevice at -1 and device_Exist reset.
		/// </summary>
		public void TryToConnect()
		{
			notTryToConnect.Reset();

			if (hDevice != -1) {
				notTryToConnect.Set();
				this.device_Exist.Set();
				return;
			}

			// The return value is not needed because the wrapper writes the handle into hDevice
			// itself.
			PDaq55_OpenDevice_ThreadSyn();
			if (hDevice == -1) {
				notTryToConnect.Set();
				this.device_Exist.Reset();
				return;
			}

			// Outputs are driven to a known cleared state before sequencing starts.
			ClearDOutStates(dOutStates);
			if (!PDaq55_DO_ThreadSyn(this.GetDoutState_Port(dOutStates))) {
				notTryToConnect.Set();
				this.device_Exist.Reset();
				hDevice = -1;
				return;
			}

			if (!PDaq55_Run_ThreadSyn()) {
				notTryToConnect.Set();
				this.device_Exist.Reset();
				hDevice = -1;
				return;
			}

			startToRun = new System.Threading.Thread(new System.Threading.ThreadStart(this.StartToRun));
			startToRun.Priority = System.Threading.ThreadPriority.Highest;
			startToRun.Start();


			this.device_Exist.Set();
			notTryToConnect.Set();
		}



		public void SetSubTypeData(Used_Device used_Device)
		{
			availableChannels = used_Device.availableChannels;
			availableChannels_DI = used_Device.availableChannels_DI;
			availableChannels_DO = used_Device.availableChannels_DO;
		}


		/// <summary>
		/// Finalizer that stops acquisition and closes the handle if one is still open.
		/// </summary>
		~PDaq55()
		{
			DisConnect();
		}


		/// <summary>
		/// Returns true for every device configuration.
		/// </summary>
		public static bool GetDefault_Auto_DoPeakIdentification(Used_Device used_Device)
		{
			return true;
		}


        public virtual void Serialize(System.IO.Stream stream, IFormatter formatter)
        {
		}

		public virtual void DeSerialize(string fileFolder, System.IO.Stream stream, IFormatter formatter, ModiLogList serializeLogList)
		{
		}

        
		/// <summary>
		/// Returns "Start" and "Stop", taken from enum_DeviceTaskNames.
		/// </summary>
		public static string[] GetDeviceTaskNames()
		{
            string[] deviceTaskNames = System.Enum.GetNames(typeof(enum_DeviceTaskNames));
            return deviceTaskNames;
		}


		/// <summary>
		/// Connects asynchronously in two stages: an external process checks that the device
		/// exists, then a second thread opens it. The call blocks until StartToConnect signals
		/// isNotRunning_startToConnect. It returns true even if the connection failed, so callers
		/// must check IsDeviceValid afterwards.
		/// </summary>
		public bool Connect()
		{
			if (hDevice != -1) {
				return true;
			}

			notchecking_Device_Existance.Reset();
			StartProcess_Device_ExistanceCheck();
			startToCheck_ProcessProgressing_Device_ExistanceCheck = new System.Threading.Thread(new System.Threading.ThreadStart(this.StartToCheck_ProcessProgressing_Device_ExistanceCheck));
			startToCheck_ProcessProgressing_Device_ExistanceCheck.Priority = System.Threading.ThreadPriority.AboveNormal;
			startToCheck_ProcessProgressing_Device_ExistanceCheck.Start();

			this.isNotRunning_startToConnect.Reset();
			startToConnect = new System.Threading.Thread(new System.Threading.ThreadStart(this.StartToConnect));
			startToConnect.Priority = System.Threading.ThreadPriority.AboveNormal;
			startToConnect.Start();

			this.isNotRunning_startToConnect.WaitOne();
			return true;
		}

		/// <summary>
		/// Launches the checker with the device kind and interface position as arguments, without a
		/// window. The watchdog thread monitors the process through device_ExistanceCheck_Process.
		/// </summary>
		public void StartProcess_Device_ExistanceCheck()
		{
			ProcessStartInfo processStartInfo = new ProcessStartInfo("Device_ExistanceCheck.exe");
			processStartInfo.Arguments = "PDaq55" + " " + pCInterfacePos;
			processStartInfo.CreateNoWindow = true;
			device_ExistanceCheck_Process = Process.Start(processStartInfo);
		}


		/// <summary>
		/// Polls the checker every 200 ms. If the process exits within about one second, the device
		/// counts as existing and its exit code is not examined. If it is still running after one
		/// second, it is killed and device_Exist is reset. Either way notchecking_Device_Existance
		/// is set so StartToConnect can go on.
		/// </summary>
		public void StartToCheck_ProcessProgressing_Device_ExistanceCheck()
		{
			DateTime dateTime_Counter_startDateTime = DateTime.Now;

			while (true) {
				if ((DateTime.Now - dateTime_Counter_startDateTime).TotalSeconds > 1) {
					if (device_ExistanceCheck_Process.HasExited == false) {
						device_ExistanceCheck_Process.Kill();
				        device_Exist.Reset();
						break;
					}
				}

				if (device_ExistanceCheck_Process.HasExited == true) {
					device_Exist.Set();
					break;
				}

				Thread.Sleep(200);
			}

			notchecking_Device_Existance.Set();
		}

		/// <summary>
		/// Second stage of Connect. It waits for the existence check, reads device_Exist without
		/// blocking, and then follows the same open, clear outputs, run and start-thread order as
		/// TryToConnect. Every exit sets isNotRunning_startToConnect, because Connect is waiting on
		/// it.
		/// </summary>
		public void StartToConnect()
		{
			notchecking_Device_Existance.WaitOne();
			if (device_Exist.WaitOne(0, true) == false) {
				hDevice = -1;
				isNotRunning_startToConnect.Set();
				return;
			}


			hDevice = PDaq55_OpenDevice_ThreadSyn();
			if (hDevice == -1) {
				isNotRunning_startToConnect.Set();
				return;
			}


			// The clamped value is computed per channel within 10..60, but PDaq55_Run_ThreadSyn
			// takes no rate argument.
			int samplingRate = 10;
			ClearDOutStates(dOutStates);
			if (!PDaq55_DO_ThreadSyn(this.GetDoutState_Port(dOutStates))) {
				hDevice = -1;
				isNotRunning_startToConnect.Set();
				return;
			}
			for (int i = 0; i < this.availableChannels; i++) {
				samplingRate = (int)(samplingRateList[i].floatValue);
				if (samplingRate > 60) {
					samplingRate = 60;
				}
				if (samplingRate < 10) {
					samplingRate = 10;
				}
				if (!PDaq55_Run_ThreadSyn()) {
					hDevice = -1;
					isNotRunning_startToConnect.Set();
					return;
				}
			}

			startToRun = new System.Threading.Thread(new System.Threading.ThreadStart(this.StartToRun));
			startToRun.Priority = System.Threading.ThreadPriority.Highest;
			startToRun.Start();
			isNotRunning_startToConnect.Set();

			return;
		}


		/// <summary>
		/// A device counts as valid exactly when a handle is held. Every failing driver wrapper
		/// resets the handle to -1.
		/// </summary>
		public override bool IsDeviceValid()
		{
			if (hDevice != -1) {
				return true;
			} else {
				return false;
			}
		}


         public override float GetSamplingRate(int channelIndexIn_Device)
 		{
            return samplingRateList[channelIndexIn_Device].floatValue;
		}

		#region Connect To Acquire Data

		/// <summary>
		/// Acquisition loop for the run thread. It signals isNotRunning_startToRun only on exit,
		/// which lets StopToRun wait for it. On each pass it reads all channels, then for each
		/// channel stores the analog value if that channel's interval has elapsed, and refreshes
		/// the DI entry for every channel from the same dataDI word.
		/// </summary>
		public void StartToRun()
		{
			this.isNotAskedToStop.Set();
			this.isNotRunning_startToRun.Reset();

			// Resets each channel's latest response index so elapsed time is measured from slot
			// 0's timestamp.
			for (int i = 0; i < availableChannels; i++) {
				this.rawDataBufferList[i].IndexLatestUpdated_Response = 0;
			}

			for (int i = 0; i < this.availableChannels; i++) {
				float sampleRate_hz = samplingRateList[i].floatValue;
				// This is the minimum spacing in milliseconds between stored response samples.
				// Example: 10 Hz gives 100 ms, and 0.5 Hz gives 2000 ms.
				rawDataBufferList[i].dataInterval_Response = (int)(1000f / sampleRate_hz);
			}

			GetDI_Port();//To avoid the firsrt Interrupt
			for (int i = 0; i < this.availableChannels; i++) {
				this.rawDataBufferList[i].dateTimeLatestUpdated_Di = System.DateTime.Now;
			}

			while (this.isNotAskedToStop.WaitOne(0, true)) {
				System.DateTime start = DateTime.Now;
				this.GetAD();
				Thread.Sleep(5);
				for (int i = 0; i < availableChannels; i++) {
					// Time since the last stored sample of this channel. A sample is stored only
					// when this exceeds the channel's interval, so at 10 Hz values arrive about
					// every 100 ms even though the loop runs much faster.
					TimeSpan ts = DateTime.Now - this.rawDataBufferList[i].responseDateTimeAr[this.rawDataBufferList[i].IndexLatestUpdated_Response];
					//make sure the response value is updated only on time
					if (ts.TotalMilliseconds > this.rawDataBufferList[i].dataInterval_Response) {
						// Writes the next slot before advancing IndexLatestUpdated_Response, so
						// readers using that index never see a slot that is only half filled.
						this.rawDataBufferList[i].responseAr[this.rawDataBufferList[i].NextIndexToUpdated_Response] = data_ADs[i];
						this.rawDataBufferList[i].responseDateTimeAr[this.rawDataBufferList[i].NextIndexToUpdated_Response] = System.DateTime.Now;
						this.rawDataBufferList[i].IndexLatestUpdated_Response = this.rawDataBufferList[i].NextIndexToUpdated_Response;
					}

					Thread.Sleep(1);

					int[] dIn_Port = new int[PDaq55_Bits_DigiPort];
					for (int j = 0; j < PDaq55_Bits_DigiPort; j++) {
						dIn_Port[j] = GetDinState(dataDI, j);
					}

					for (int j = 0; j < availableChannels; j++) {
						// Inputs are stored inverted: a 0 bit becomes 1 in diAr and diAr_Changed,
						// which WaitedTriggerCallBack treats as a trigger.
						if (dIn_Port[j] == 0) {
							this.rawDataBufferList[j].diAr[this.rawDataBufferList[j].NextIndexToUpdated_Di] = 1;
							this.rawDataBufferList[j].diAr_Changed[this.rawDataBufferList[j].NextIndexToUpdated_Di] = 1;
						} else {
							this.rawDataBufferList[j].diAr[this.rawDataBufferList[j].NextIndexToUpdated_Di] = 0;
							this.rawDataBufferList[j].diAr_Changed[this.rawDataBufferList[j].NextIndexToUpdated_Di] = 0;
						}
						this.rawDataBufferList[j].IndexLatestUpdated_Di = this.rawDataBufferList[j].NextIndexToUpdated_Di;
						this.rawDataBufferList[j].dateTimeLatestUpdated_Di = System.DateTime.Now;
					}
				}
			}
			this.isNotRunning_startToRun.Set();
		}

		/// <summary>
		/// Reads all channels into data_ADs and dataDI. Returns false on mutex timeout or driver
		/// failure.
		/// </summary>
		public bool GetAD()
		{
			return PDaq55_ReadAllData_ThreadSyn();
		}

		/// <summary>
		/// Caller-side wrapper that runs GetAD_Remotable and unpacks its array back into the ref
		/// arguments: slot 0 is the next read index, 1 the values, 2 the timestamps, 3 the last
		/// seen latest index. On an exception it beeps, shows the error and leaves every ref
		/// argument unchanged.
		/// </summary>
		public static void GetAD(Device device, int channelIndexIn_Device, ref int indexOfRawDetectorPointInDevice, ref float[] responseAr, ref System.DateTime[] responseDateTimeAr, ref int indexLatestUpdated_Response_Previous, Device.enum_RemoteCallerType remoteCallerType)
		{
			PDaq55 aPDaq55 = (PDaq55)device;

			object[] ob = null;
			try {
				ob = aPDaq55.GetAD_Remotable(channelIndexIn_Device, indexOfRawDetectorPointInDevice, indexLatestUpdated_Response_Previous, remoteCallerType);
			} catch (Exception e) {
				MainForm.Beep(2000, 2000);//Beep in an independent thread!!!
				MessageBox.Show("PDaq55 -- GetAD(Device device ...Exception");
				MessageBox.Show(e.ToString());
				return;
			}

			indexOfRawDetectorPointInDevice = (int)ob[0];
			indexLatestUpdated_Response_Previous = (int)ob[3];
			responseAr = (float[])ob[1];
			responseDateTimeAr = (DateTime[])ob[2];

		}

		/// <summary>
		/// Returns the response samples of a channel added since the caller's last read, using the
		/// caller's own read index and last seen latest index. An index of -1 means a first call:
		/// it returns nothing and starts at the current latest sample. The result is always passed
		/// through Get_obAr_GetAD, so the caller gets back updated positions to pass in next time.
		/// </summary>
		public object[] GetAD_Remotable(int channelIndexIn_Device, int indexOfRawDetectorPointInDevice, int indexLatestUpdated_Response_Previous, Device.enum_RemoteCallerType remoteCallerType)
		{
			float[] responseAr = new float[0];
			DateTime[] responseDateTimeAr = new DateTime[0];

			try {
				int endDataPoint = rawDataBufferList[channelIndexIn_Device].IndexLatestUpdated_Response;

				int responseDataLength;
				if (indexOfRawDetectorPointInDevice == -1) {
					indexOfRawDetectorPointInDevice = endDataPoint;
					indexLatestUpdated_Response_Previous = endDataPoint;
					return Get_obAr_GetAD(indexOfRawDetectorPointInDevice, responseAr, responseDateTimeAr, indexLatestUpdated_Response_Previous);
				} else if (endDataPoint == indexLatestUpdated_Response_Previous) {
					return Get_obAr_GetAD(indexOfRawDetectorPointInDevice, responseAr, responseDateTimeAr, indexLatestUpdated_Response_Previous);
				} else {
					indexLatestUpdated_Response_Previous = endDataPoint;
				}
				responseDataLength = 0;
				if (indexOfRawDetectorPointInDevice == endDataPoint) {
					return Get_obAr_GetAD(indexOfRawDetectorPointInDevice, responseAr, responseDateTimeAr, indexLatestUpdated_Response_Previous);

				} else if (indexOfRawDetectorPointInDevice < endDataPoint) {
					// Straight copy of the slots from the read index through the latest index,
					// both included. Example: index 10 and latest 14 give 5 samples, and the next
					// index becomes 15.
					responseDataLength = endDataPoint - indexOfRawDetectorPointInDevice + 1;
					responseAr = new float[responseDataLength];
					responseDateTimeAr = new DateTime[responseDataLength];

					Array.Copy(rawDataBufferList[channelIndexIn_Device].responseAr, indexOfRawDetectorPointInDevice, responseAr, 0, responseDataLength);
					Array.Copy(rawDataBufferList[channelIndexIn_Device].responseDateTimeAr, indexOfRawDetectorPointInDevice, responseDateTimeAr, 0, responseDataLength);
				} else {
					// The buffer wrapped, so the copy takes the tail from the read index to the
					// buffer's end and then the head from slot 0 through the latest index.
					// Example: size 100, index 95 and latest 3 give 5 + 4 = 9 samples, and the
					// next index becomes 4.
					int responseDataLength_AfterCount = rawDataBufferList[channelIndexIn_Device].bufferSize_Response - 1 - indexOfRawDetectorPointInDevice + 1;
					int responseDataLength_BeforeCount = endDataPoint + 1;
					responseDataLength = responseDataLength_AfterCount + responseDataLength_BeforeCount;
					responseAr = new float[responseDataLength];
					responseDateTimeAr = new DateTime[responseDataLength];

					Array.Copy(rawDataBufferList[channelIndexIn_Device].responseAr, indexOfRawDetectorPointInDevice,
						responseAr, 0, rawDataBufferList[channelIndexIn_Device].bufferSize_Response - 1 - indexOfRawDetectorPointInDevice + 1);
					Array.Copy(rawDataBufferList[channelIndexIn_Device].responseDateTimeAr, indexOfRawDetectorPointInDevice,
						responseDateTimeAr, 0, rawDataBufferList[channelIndexIn_Device].bufferSize_Response - 1 - indexOfRawDetectorPointInDevice + 1);

					Array.Copy(rawDataBufferList[channelIndexIn_Device].responseAr, 0,
						responseAr, responseDataLength_AfterCount, responseDataLength_BeforeCount);
					Array.Copy(rawDataBufferList[channelIndexIn_Device].responseDateTimeAr, 0,
						responseDateTimeAr, responseDataLength_AfterCount, responseDataLength_BeforeCount);
				}

				// The next read starts just past the latest sample and wraps to 0 at the buffer
				// size.
				indexOfRawDetectorPointInDevice = endDataPoint + 1;
				if (indexOfRawDetectorPointInDevice >= rawDataBufferList[channelIndexIn_Device].bufferSize_Response) {
					indexOfRawDetectorPointInDevice = 0;
				}
				return Get_obAr_GetAD(indexOfRawDetectorPointInDevice, responseAr, responseDateTimeAr, indexLatestUpdated_Response_Previous);
			} catch (Exception e) {
				// On any exception the error is appended to a fixed log file. Whatever positions
				// and arrays were reached so far are still returned.
				string filePathName = @"C:\CEO_Exception_Log_GetAD_Remotable.txt";
				System.IO.Stream fileStream = new System.IO.FileStream(filePathName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read);
				fileStream.Position = fileStream.Length;
				System.IO.StreamWriter sw = new System.IO.StreamWriter(fileStream);
				sw.WriteLine(DateTime.Now.ToString() + " --- GetAD_Remotable(...)");
				sw.WriteLine(e.ToString());
				sw.Close();
				fileStream.Close();
				return Get_obAr_GetAD(indexOfRawDetectorPointInDevice, responseAr, responseDateTimeAr, indexLatestUpdated_Response_Previous);
			}
		}


		/// <summary>
		/// Packs the read results into the four-slot layout that the static GetAD unpacks. Slots 1
		/// and 2 end up holding the given arrays.
		/// </summary>
		public object[] Get_obAr_GetAD(int indexOfRawDetectorPointInDevice, float[] responseAr, DateTime[] responseDateTimeAr, int indexLatestUpdated_Response_Previous)
		{
			object[] ob = new object[4];
			ob[0] = indexOfRawDetectorPointInDevice;
			ob[3] = indexLatestUpdated_Response_Previous;
			ob[1] = new object[responseAr.Length];
			ob[1] = responseAr;
			ob[2] = new object[responseDateTimeAr.Length];
			ob[2] = responseDateTimeAr;
			return ob;
		}

		/// <summary>
		/// Blocks until the channel's digital input shows a trigger. It polls every 200 ms and
		/// gathers the DI entries stored since the first poll, wrapping around the buffer. It
		/// returns true when any gathered diAr_Changed entry is 1. If a new batch contains no
		/// trigger and both ids still match this instance's ids, it sets
		/// finished_ExitWaitedTriggerCallBack and returns false. Otherwise it keeps waiting.
		/// </summary>
		public bool WaitedTriggerCallBack(int channelIndexIn_Device, int parent_randomID, int trigerCallBack_randomID)
		{
			System.Collections.ArrayList diAr = new System.Collections.ArrayList();
			System.Collections.ArrayList diAr_Changed = new System.Collections.ArrayList();
			int firstIndex = -1;
			int lastIndex = -1;

			while (true) {
				System.Threading.Thread.Sleep(200);

				int endDataPoint = rawDataBufferList[channelIndexIn_Device].IndexLatestUpdated_Di;
				// The first poll only records the current position, so entries stored before the
				// call are never examined.
				if (firstIndex == -1) {
					firstIndex = endDataPoint;
					lastIndex = endDataPoint;
				} else if (endDataPoint == lastIndex) {
					continue;
				} else {
					lastIndex = endDataPoint;
				}

				int responseDataLength = 0;
				if (firstIndex != endDataPoint)
				{
					if (firstIndex < endDataPoint) {
						responseDataLength = endDataPoint - firstIndex + 1;

						for (int i = firstIndex; i < firstIndex + responseDataLength; i++) {
							diAr.Add(rawDataBufferList[channelIndexIn_Device].diAr[i]);
							diAr_Changed.Add(rawDataBufferList[channelIndexIn_Device].diAr_Changed[i]);
						}
					} else {
						int responseDataLength_AfterCount = rawDataBufferList[channelIndexIn_Device].bufferSize_Di - 1 - firstIndex + 1;
						int responseDataLength_BeforeCount = endDataPoint + 1;
						responseDataLength = responseDataLength_AfterCount + responseDataLength_BeforeCount;

						for (int i = firstIndex; i < firstIndex + responseDataLength_AfterCount; i++) {
							diAr.Add(rawDataBufferList[channelIndexIn_Device].diAr[i]);
							diAr_Changed.Add(rawDataBufferList[channelIndexIn_Device].diAr_Changed[i]);
						}
						for (int i = 0; i < responseDataLength_BeforeCount; i++) {
							diAr.Add(rawDataBufferList[channelIndexIn_Device].diAr[i]);
							diAr_Changed.Add(rawDataBufferList[channelIndexIn_Device].diAr_Changed[i]);
						}
					}

					firstIndex = endDataPoint + 1;
					if (firstIndex >= rawDataBufferList[channelIndexIn_Device].bufferSize_Di) {
						firstIndex = 0;
					}

					// Keeps at most bufferSize_Di of the newest entries by dropping the oldest
					// ones from the front.
					if (diAr.Count > rawDataBufferList[channelIndexIn_Device].bufferSize_Di) {
						diAr.RemoveRange(0, (diAr.Count - rawDataBufferList[channelIndexIn_Device].bufferSize_Di));
						diAr_Changed.RemoveRange(0, (diAr_Changed.Count - rawDataBufferList[channelIndexIn_Device].bufferSize_Di));
					}

					int countOfm_hitTriggered = 0;
					for (int i = diAr_Changed.Count - 1; i >= 0; i--) {
						if ((int)diAr_Changed[i] == 1) {
							countOfm_hitTriggered = 1;
							break;
						}
					}
					if (countOfm_hitTriggered == 0) {
						if (this.parent_randomID == parent_randomID && this.trigerCallBack_randomID == trigerCallBack_randomID) {
							this.finished_ExitWaitedTriggerCallBack.Set();
							return false;
						}
					} else {
						break;
					}
				}
			}

			return true;
		}
		#endregion

		/// <summary>
		/// Decodes a bit from the cached dataDI without reading the hardware, so the value is as
		/// fresh as the run thread's last read.
		/// </summary>
		public override int GetDI(int channelIndexIn_Device)
		{
			return GetDinState(dataDI, channelIndexIn_Device);
		}

        /// <summary>
        /// Reads the hardware first, then decodes all 8 input bits. Bit i of the port becomes
        /// element i.
        /// </summary>
        public override int[] GetDI_Port()
		{
			PDaq55_ReadAllData_ThreadSyn();
            int[] dIn_Port = new int[PDaq55_Bits_DigiPort];
			for (int i = 0; i < PDaq55_Bits_DigiPort; i++) {
				dIn_Port[i] = GetDinState(dataDI, i);
			}
			return dIn_Port;
		}



		/// <summary>
		/// Updates one output in dOutStates and then rewrites the whole port from the state array,
		/// so the other outputs keep their stored levels.
		/// </summary>
		public bool DO(int channelIndexIn_Device, enum_DOState dOState)
		{
			if (dOState == enum_DOState.High) {
				this.dOutStates[channelIndexIn_Device] = 1;
			} else {
				this.dOutStates[channelIndexIn_Device] = 0;
			}

			return PDaq55_DO_ThreadSyn(this.GetDoutState_Port(dOutStates));
		}

		public int GetDI_PortState()
		{
			return dataDI;
		}

		/// <summary>
		/// Stops the run thread before closing so no read reaches the driver after the close, then
		/// drops the handle.
		/// </summary>
		public void DisConnect()
		{
			if (hDevice != -1) {
				StopToRun();
				PDaq55_CloseDevice_ThreadSyn();
				hDevice = -1;
			}
		}

		/// <summary>
		/// Clears isNotAskedToStop only if it is still set, then waits for the run thread to signal
		/// that its loop has ended. A second call returns at once.
		/// </summary>
		public void StopToRun()
		{
			if (isNotAskedToStop != null && isNotAskedToStop.WaitOne(0, true) == true) {
				isNotAskedToStop.Reset();
				this.isNotRunning_startToRun.WaitOne();
			}
		}

		#region  PDaq55_Synchonous
		/// <summary>
		/// Opens the device under the exclusive-use mutex, waiting up to 3 s. On driver failure the
		/// handle is set to -1. On a mutex timeout the current hDevice is returned unchanged.
		/// </summary>
		public int PDaq55_OpenDevice_ThreadSyn()
		{
			if (tobeExclusivelyUsed.WaitOne(3000, true)) {
                bool ok = PDaq55_OpenDevice(ref this.hDevice);
				tobeExclusivelyUsed.ReleaseMutex();
                if (!ok)
                {
                    hDevice = -1;
                }
			}
			return hDevice;
		}

		/// <summary>
		/// Returns false only when the mutex is not obtained within 3 s. The driver result is
		/// ignored.
		/// </summary>
		public bool PDaq55_CloseDevice_ThreadSyn()
		{
			if (tobeExclusivelyUsed.WaitOne(3000, true)) {
				PDaq55_CloseDevice(this.hDevice, this.pRawBuf);
				tobeExclusivelyUsed.ReleaseMutex();
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// Starts sequencing under the mutex. The input range is small only when the first
		/// channel's gain is exactly 1.0. With more than one channel a progress window runs on its
		/// own thread while the driver call blocks.
		/// </summary>
		public bool PDaq55_Run_ThreadSyn()
		{
			// Allocated before taking the mutex and replaced on every run, so the other driver
			// calls must come after a run to get a buffer of the right size.
			pRawBuf = new float[200 * availableChannels];

			if (tobeExclusivelyUsed.WaitOne(3000, true)) {
				bool smallInputRangeUsed = true;
				if(gainList[0].floatValue == 1.0f)
				{
					smallInputRangeUsed = true;
				}
				else
				{
					smallInputRangeUsed = false;
				}

				System.Threading.Thread aThread;
				if (availableChannels > 1) {
					aThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.ProgressingForm_PDaq55_Run_ThreadSyn));
					aThread.Start(); 
				}

				bool ok = PDaq55_Run(this.hDevice, smallInputRangeUsed, this.pRawBuf, this.availableChannels);
				tobeExclusivelyUsed.ReleaseMutex();
                if (!ok)
                {
                    hDevice = -1;
					return false;
                }
				return true;
			} else {
				return false;
			}
		}



		/// <summary>
		/// Shows a progress window for about 1.6 s, advancing one step every 200 ms through 7 of 8
		/// steps, then disposes it. It does not track the driver call.
		/// </summary>
		public void ProgressingForm_PDaq55_Run_ThreadSyn()
		{
			ChromManager.ProgressingForm aProgressingForm = new ProgressingForm() ;

			aProgressingForm.Show();
			aProgressingForm.Text = "Try to connect to PDaq55 ..." ;
			aProgressingForm.totalCount = 8 ;

			System.Threading.Thread.Sleep(200);
			aProgressingForm.UpdateProgressingControls(1);

			System.Threading.Thread.Sleep(200);
			aProgressingForm.UpdateProgressingControls(2);
			
			System.Threading.Thread.Sleep(200);
			aProgressingForm.UpdateProgressingControls(3);
			
			System.Threading.Thread.Sleep(200);
			aProgressingForm.UpdateProgressingControls(4);

			System.Threading.Thread.Sleep(200);
			aProgressingForm.UpdateProgressingControls(5);
			
			System.Threading.Thread.Sleep(200);
			aProgressingForm.UpdateProgressingControls(6);
			
			System.Threading.Thread.Sleep(200);
			aProgressingForm.UpdateProgressingControls(7);
			
			System.Threading.Thread.Sleep(200);
			aProgressingForm.Dispose();
		}

		/// <summary>
		/// The digital word goes into a local first and is copied into dataDI, so dataDI is written
		/// once per successful read. Driver failure drops the handle. A mutex timeout returns false
		/// and keeps the handle.
		/// </summary>
		public bool PDaq55_ReadAllData_ThreadSyn()
		{
			if (tobeExclusivelyUsed.WaitOne(3000, true)) {
					int tmpDataDI=0;
	                bool ok = PDaq55_ReadAllData(this.hDevice, this.pRawBuf, this.data_ADs, ref tmpDataDI, this.availableChannels);
					dataDI = tmpDataDI;
					tobeExclusivelyUsed.ReleaseMutex();
					if(!ok)
					{
						hDevice = -1;
						return false;
					}
					return true;
			}
			else
			{
					return false;
			}
		}

		/// <summary>
		/// Writes the whole output port under the mutex. A driver failure drops the handle to -1,
		/// and a mutex timeout returns false without touching it.
		/// </summary>
		public bool PDaq55_DO_ThreadSyn(int do_data)
		{
			if (tobeExclusivelyUsed.WaitOne(3000, true)) {
				bool ok = PDaq55_DO(this.hDevice, this.pRawBuf, do_data);
				tobeExclusivelyUsed.ReleaseMutex();
                if (!ok)
                {
                    hDevice = -1;
					return false;
                }
				return true;
			} else {
				return false;
			}
		}
		#endregion
	}
}
