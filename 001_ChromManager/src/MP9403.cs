/*
 * Drives an MP9403 spectrometer board through exports of mp9403.dll: it opens the device, loads
 * calibration from its EEPROM, acquires spectrum frames, samples digital inputs into per-channel
 * ring buffers and sets digital outputs. The full constructor copies settings from a Used_Device
 * and calls TryToConnect. TryToConnect opens the handle, reads calibration, power-cycles the
 * sensor, discards warm-up frames and then starts StartToRun on its own thread. StartToRun keeps a
 * timer sampling DI until StopToRun clears isNotAskedToStop, and DisConnect stops that loop before
 * closing the handle. hDevice equal to -1 marks a closed device, and ManualResetEvents let other
 * threads wait for connect and shutdown.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceProcess;
using System.Timers;

using System.Security.Permissions;
using System.Security.Principal;

namespace ChromManager
{
	[Serializable()]
	public class MP9403 : Device
	{
		///////////////////Interface_DLL/////////////////////
		[DllImport("mp9403.dll",EntryPoint="MP9403_OpenDevice")]
		public static extern int MP9403_OpenDevice(int deviceNum);

		[DllImport("mp9403.dll",EntryPoint="MP9403_CloseDevice")]
		public static extern int MP9403_CloseDevice(int hDevice);

		[DllImport("mp9403.dll", EntryPoint = "MP9403_Power")]
		public static extern int MP9403_Power(int hDevice, int ccd_gain, int psw);

		[DllImport("mp9403.dll", EntryPoint = "MP9403_AD")]
		public static extern int MP9403_AD(int hDevice, int tdata);

		[DllImport("mp9403.dll",EntryPoint="MP9403_Poll")]
		public static extern int MP9403_Poll(int hDevice);

		[DllImport("mp9403.dll",EntryPoint="MP9403_Read")]
		public static extern int MP9403_Read(int hDevice, [Out] int[] addata, int rlen);

		[DllImport("mp9403.dll",EntryPoint="MP9403_DI")]
		public static extern int MP9403_DI(int hDevice);

		[DllImport("mp9403.dll",EntryPoint="MP9403_DO")]
		public static extern int MP9403_DO(int hDevice, int dodata);

		[DllImport("mp9403.dll", EntryPoint = "MP9403_EEPROM_Write")]
		public static extern int MP9403_EEPROM_Write(int hDevice, int address, int length, [In] byte[] bytes);

		[DllImport("mp9403.dll", EntryPoint = "MP9403_EEPROM_Read")]
		public static extern int MP9403_EEPROM_Read(int hDevice, int address, int length, [Out] byte[] bytes);

		/// <summary>
		/// Stores each float as a fixed-point decimal number split into four bytes of two decimal
		/// digits each. With fractionDigit 1, 12.3 becomes 123, padded to "00000123", and is stored
		/// as bytes 0, 0, 1, 23. Each scaled value must fit Int16, or Convert.ToInt16 throws. Bytes
		/// are collected in a 64-byte page buffer and flushed after every 16 values or at the last
		/// one. With length 20, that is 64 bytes at address and 16 bytes at address+64.
		/// </summary>
		public void WriteEEPROM_Float(int hDevice, int address, int length, float[] floats, int fractionDigit)
		{
			int MP9403_pageunit = 64;

			byte[] writeBytes = new byte[MP9403_pageunit];
			int resultAddress = address;
			int writeBytes_count = -1;

			for(int i=0; i<length; i++)
			{
				int tmp_digit = -1;
				tmp_digit = Convert.ToInt16(floats[i]*(float)Math.Pow(10, fractionDigit));

				string tmp_string = tmp_digit.ToString();
				while(tmp_string.Length<8)
					tmp_string = "0" + tmp_string;

				writeBytes_count ++;
				string tmp_byteString = tmp_string.Substring(0, 2);
				writeBytes[writeBytes_count] = Convert.ToByte(tmp_byteString);

				writeBytes_count ++;
				tmp_byteString = tmp_string.Substring(2, 2);
				writeBytes[writeBytes_count] = Convert.ToByte(tmp_byteString);

				writeBytes_count ++;
				tmp_byteString = tmp_string.Substring(4, 2);
				writeBytes[writeBytes_count] = Convert.ToByte(tmp_byteString);

				writeBytes_count ++;
				tmp_byteString = tmp_string.Substring(6, 2);
				writeBytes[writeBytes_count] = Convert.ToByte(tmp_byteString);

				// writeBytes_count is the index of the last filled byte, 4k-1 after k values, so
				// the test first holds at 63, when the buffer is full.
				if( ((writeBytes_count+4)>=MP9403_pageunit) || ((i+1)==length))
				{
					MP9403_EEPROM_Write(hDevice, resultAddress, writeBytes_count+1, writeBytes);

					// Advances the EEPROM address by the bytes just written and restarts filling
					// at index 0 of the same buffer.
					resultAddress += (writeBytes_count+1);
					writeBytes_count = -1;
				}
			}

		}
		/// <summary>
		/// Reverses WriteEEPROM_Float. Each stored value occupies four bytes, and each byte is
		/// printed as two decimal digits and joined into an eight-digit number. Bytes 0, 0, 1, 23
		/// give "00000123", so 123, then 12.3 after dividing by 10 with fractionDigit 1. It reads
		/// in chunks of up to 64 bytes (16 values) and fills floats in order, so floats needs at
		/// least length entries.
		/// </summary>
		public void ReadEEPROM_Float(int hDevice, int address, int length, float[] floats, int fractionDigit)
		{
			int MP9403_pageunit = 64;

			byte[] tmpBytes = new byte[MP9403_pageunit];
			int resultAddress = address;
			int tmpBytes_count = -1;
			int floats_count = 0;
			for(int i=0; i<length; i++)
			{
				tmpBytes_count ++;
				tmpBytes_count ++;
				tmpBytes_count ++;
				tmpBytes_count ++;

				// Same flush rule as the writer, so both sides split the data into identical
				// 64-byte chunks.
				if( ((tmpBytes_count+4)>=MP9403_pageunit) || ((i+1)==length))
				{
					MP9403_EEPROM_Read(hDevice, resultAddress, tmpBytes_count+1, tmpBytes);

					// Decodes the chunk just read, four bytes per value, until every byte of the
					// chunk is used.
					string staticString = "";
					string tmp_string = "";
					int j=0;
					while(j<(tmpBytes_count+1))
					{
						tmp_string = tmpBytes[j].ToString();
						if(tmp_string.Length==1) tmp_string = "0" + tmp_string;
						staticString = tmp_string;
						j++;
						tmp_string = tmpBytes[j].ToString();
						if(tmp_string.Length==1) tmp_string = "0" + tmp_string;
						staticString += tmp_string;
						j++;
						tmp_string = tmpBytes[j].ToString();
						if(tmp_string.Length==1) tmp_string = "0" + tmp_string;
						staticString += tmp_string;
						j++;
						tmp_string = tmpBytes[j].ToString();
						if(tmp_string.Length==1) tmp_string = "0" + tmp_string;
						staticString += tmp_string;
						j++;
                        floats[floats_count] = Convert.ToSingle(staticString);
						floats[floats_count] = floats[floats_count] / Convert.ToSingle(Math.Pow(10, fractionDigit));
						floats_count ++;
					}

					resultAddress += (tmpBytes_count+1);
					tmpBytes_count = -1;
				}
			}

		}

		//////////// Interface_DLL End ////////////

		public static bool ExistanceAndAvailable(int pCInterfacePos)
		{
			// pCInterfacePos is one-based and the DLL index is zero-based, so position 1 opens
			// device 0. A returned handle of -1 means the device cannot be opened. It is closed
			// again at once, so this only tests availability.
			int hDevice = -1;
			hDevice = MP9403_OpenDevice(pCInterfacePos-1);
			if (hDevice == -1) return false;

			// close
			MP9403_CloseDevice(hDevice);
			return true;
		}

		///// FEATURE SETTING BY USER ///////
		public int[] spectrumFrame_Dark = null;
		public int[] spectrumFrame_Blank = null;
		public int[] spectrumFrame = null;

		/// <summary>
		/// Passed to MP9403_Power as the ccd_gain argument.
		/// </summary>
		public int sensitivity = 1; // 1 or 2
		public int samplingRate = 1;
		/// <summary>
		/// Exposure in milliseconds, derived in the constructor as 1000/samplingRate with integer
		/// division.
		/// </summary>
		public float shutterTime = 50;

		public int countSplitted = 1;
		/// <summary>
		/// With shutterTime 100 this is 45458, or 11364 when samplingRate exceeds 2.
		/// </summary>
		public int shutterValue = -1;
		///// FEATURE SETTING BY USER ///////

		public int scansAveraged = 1;
		public int boxcarWidth = 1;

		public RemotableFloatList samplingRateList = null;
		public RemotableFloatList gainList = null;

		//// For Device Existance Check
		public Thread startToCheck_ProcessProgressing_Device_ExistanceCheck = null;
		/// <summary>
		/// Starts signalled.
		/// </summary>
		public ManualResetEvent notchecking_Device_Existance = new ManualResetEvent(true); // not checking_Device_Existance

		//////////////////////// for Connect ////////////////////////
		public Thread startToConnect = null;
		/// <summary>
		/// Reset while TryToConnect runs and set on every exit path, so IsDeviceValid can wait for
		/// a connect attempt to finish.
		/// </summary>
		public ManualResetEvent notTryToConnect = new ManualResetEvent(true); // notTryToConnect

		/// <summary>
		/// Taken without waiting by diTimeTimer_Elapsed, so a tick that overlaps a running one is
		/// skipped instead of queued.
		/// </summary>
		public Mutex exclusivelyUsed_diTimeTimer_Elapsed = new Mutex();


		public enum enum_SubType
		{
			ch1024_16bit=0,
		}

		///////////// DeviceTasks //////////////
		public enum enum_DeviceTaskNames
		{
			Start, // = 0
			Stop   // = 1
		}

		/// <summary>
		/// Sets only the pixel count. The frame buffers stay null and no connection is attempted.
		/// </summary>
		public MP9403() : base(null)
		{
			// Each frame holds 1024 pixel values, read in one MP9403_Read call.
			pixelForOneFrame = 1024;
		}

		public MP9403(object parent, Used_Device used_Device) : base(parent)
		{
			deviceType = enum_DeviceType.MP9403;
			SubType = used_Device.subType;
			SetSubTypeData(used_Device);

			pixelForOneFrame = 1024;
			// Default wavelength calibration points. TryToConnect replaces them with EEPROM values
			// when the device carries the calibration marker.
			wLCaliStdList = new WLCaliStdList(this);
			wLCaliStdList.Add(new WLCaliStd(wLCaliStdList, 200, 200));
			wLCaliStdList.Add(new WLCaliStd(wLCaliStdList, 400, 400));
			wLCaliStdList.Add(new WLCaliStd(wLCaliStdList, 600, 600));
			wLCaliStdList.Add(new WLCaliStd(wLCaliStdList, 800, 800));
			wLCaliStdList.Add(new WLCaliStd(wLCaliStdList, 1200, 1200));
			spectrumFrame_Dark = new int[pixelForOneFrame];
			spectrumFrame_Blank = new int[pixelForOneFrame];
			spectrumFrame = new int[pixelForOneFrame];

			PCInterfacePos = used_Device.PCInterfacePos;
			// samplingRateList holds four settings by position: sensitivity, sampling rate, scans
			// to average and boxcar width.
			sensitivity = (int)used_Device.samplingRateList[0].floatValue;
			samplingRate = (int)used_Device.samplingRateList[1].floatValue;
			// Example: samplingRate 10 gives shutterTime 100 ms, and samplingRate 3 gives 333
			// because of integer division.
			shutterTime = 1000/samplingRate;
			countSplitted = 1;
			shutterValue = (int)(shutterTime * 454.58);
			if(samplingRate>2)
				shutterValue = (int)(shutterTime * 454.58 / 4);
			scansAveraged = (int)used_Device.samplingRateList[2].floatValue;
			boxcarWidth = (int)used_Device.samplingRateList[3].floatValue;

			// One raw data buffer per channel, which StartToRun and the DI timer index by channel.
			for(int i=0; i<availableChannels; i++)
			{
				rawDataBufferList.Add(new RawDataBuffer(rawDataBufferList));
			}

			TryToConnect();
		}

		public void TryToConnect()
		{
			// Reset first so IsDeviceValid blocks until this attempt has settled.
			notTryToConnect.Reset();
			
			// Already open: report the device as present without reopening it.
			if (hDevice != -1)
			{
				notTryToConnect.Set();
				device_Exist.Set();
				return;
			}

			hDevice = MP9403_OpenDevice(pCInterfacePos-1);
			if (hDevice == -1) // No Such Device is Available
			{
				notTryToConnect.Set();
				device_Exist.Reset();
				return;
			}
			// END : Check if requested device is connectable

			byte[] id = new byte[10];
			// The device counts as calibrated only if the ten marker bytes read 0, 1, ..., 9.
			// Otherwise a blocking message box is shown and the default calibration list is kept.
			MP9403_EEPROM_Read(hDevice, address_IsDeviceCalibrated, 10, id);
			bool isCalibrated = true;
			for(int i=0; i<id.Length; i++)
			{
				if(id[i]!=i)
				{
					isCalibrated = false;
					MessageBox.Show("The Device is not calibrated yet, contact provider for calibration");
					break;
				}
			}

			if(isCalibrated)
			{
				float[] ddata = new float[4];
				// Four consecutive 4-byte values starting at address 32, each with one fractional
				// digit.
				ReadEEPROM_Float(hDevice, address_pixelStart, 4, ddata, 1);
				pixelStart = ddata[0];
				pixelEnd = ddata[1];
				waveLengthStart = ddata[2];
				waveLengthEnd = ddata[3];

                byte[] count = new byte[1];
				// A single byte at address 64 gives how many calibration values follow from
				// address 65.
				MP9403_EEPROM_Read(hDevice, address_WaveLengthCaliCount, 1, count);
				float[] wlpoints = new float[count[0]];
				ReadEEPROM_Float(hDevice, address_WaveLengthCaliPoints, count[0], wlpoints, 1);

				wLCaliStdList.Clear();
                // Values are stored as consecutive pairs, and each pair becomes one WLCaliStd
                // entry.
                for(int i=0; i<wlpoints.Length; i+=2)
				    wLCaliStdList.Add(new WLCaliStd(wLCaliStdList, wlpoints[i], wlpoints[i+1]));
				CheckAndCorrectErrorFeaturesSetting();
				CheckToCorrect_wLCaliStdList();


				// reset
				((WLCaliStd)wLCaliStdList[0]).slope_WLCali = -1;
			}


			// Drives all outputs to their cleared state before acquisition starts.
			ClearDOutStates(dOutStates);
			MP9403_DO(hDevice, GetDoutState_Port(dOutStates));

			// Powers the sensor off and on with 100 ms pauses, using sensitivity as the gain.
			MP9403_Power(hDevice, sensitivity, 0);
			Thread.Sleep(100);
			MP9403_Power(hDevice, sensitivity, 1);
			Thread.Sleep(100);

			// Device Setting after openning device
			for(int i=0; i<20; i++)
				GetSpectrumFrame(spectrumFrame_Dark, -1);

			// Start Transfering
			startToRun = new Thread(new ThreadStart(StartToRun));
			startToRun.Priority = ThreadPriority.Highest;

			startToRun.Start();

			// device_Exist is set before notTryToConnect, so a caller released by IsDeviceValid
			// already sees the device as present.
			device_Exist.Set();
			notTryToConnect.Set();

		}

		public void SetSubTypeData(Used_Device used_Device)
		{
			availableChannels = used_Device.availableChannels;
			availableChannels_DI = used_Device.availableChannels_DI;
			availableChannels_DO = used_Device.availableChannels_DO;

		}

		/// <summary>
		/// Closes the handle and stops the acquisition thread if the object is collected while
		/// still connected.
		/// </summary>
		~MP9403()
		{
			DisConnect();
		}

		public static bool GetDefault_Auto_DoPeakIdentification(Used_Device used_Device)
		{
			return true;
		}

		public virtual void Serialize(Stream stream, IFormatter formatter)
		{

		}
		public virtual void DeSerialize(String fileFolder, Stream stream, IFormatter formatter, ModiLogList serializeLogList)
		{

		}

		public static string[] GetDeviceTaskNames()
		{
			// Returns the names in declaration order: "Start" and then "Stop".
			string[] deviceTaskNames = Enum.GetNames(typeof(enum_DeviceTaskNames));
			return deviceTaskNames;
		}

		public override bool IsDeviceValid()
		{
			// Waits up to 5 s for any connect attempt to finish. A timeout or a closed handle both
			// return false.
			if (notTryToConnect.WaitOne(5000,true))
			{
				if (hDevice != -1) return true;
				else return false;
			}
			return false;
		}

		public float GetSamplingRate()
		{
			return samplingRate;
		}


		/// <summary>
		/// EEPROM layout: device ID at bytes 0-19, calibration marker at 20-31, pixelStart at 32,
		/// pixelEnd at 36, waveLengthStart at 40, waveLengthEnd at 44, calibration count at 64 and
		/// calibration points from 65.
		/// </summary>
		public static int address_Page = 64;
		public static int address_IsDeviceID = 0; //20bytes
		public static int address_IsDeviceCalibrated = MP9403.address_IsDeviceID + 20; //12bytes
		public static int address_pixelStart = MP9403.address_IsDeviceCalibrated + 12; //4bytes(int)
		public static int address_pixelEnd = MP9403.address_pixelStart + 4; //4bytes(int)
		public static int address_waveLengthStart = MP9403.address_pixelEnd + 4; //4bytes(int)
		public static int address_waveLengthEnd = MP9403.address_waveLengthStart + 4; //4bytes(int)
		public static int address_WaveLengthCaliCount = MP9403.address_Page; // 1byte
		public static int address_WaveLengthCaliPoints = MP9403.address_WaveLengthCaliCount + 1; //4bytes(int)

		/// <summary>
		/// Runs on its own thread. It resets the ring-buffer indices, starts the DI sampling timer
		/// and then checks the stop flag every 300 ms. After StopToRun resets isNotAskedToStop, it
		/// disables and disposes the timer and only then sets isNotRunning_startToRun.
		/// </summary>
		public void StartToRun()
		{
			isNotAskedToStop.Set();
			isNotRunning_startToRun.Reset();

			for (int indexInSpectrumList = 0; indexInSpectrumList < availableChannels; indexInSpectrumList++)
			{
				rawDataBufferList[indexInSpectrumList].IndexLatestUpdated_Response = 0;
			}

			for (int indexInSpectrumList = 0; indexInSpectrumList < availableChannels; indexInSpectrumList++)
			{
				// Each channel's response interval is set to the exposure time in milliseconds.
				rawDataBufferList[indexInSpectrumList].dataInterval_Response = (int)(shutterTime); // ms
			}

			GetDI_Port(); // <= to work for a long time

			for (int indexInSpectrumList = 0; indexInSpectrumList < availableChannels; indexInSpectrumList++)
			{
				rawDataBufferList[indexInSpectrumList].dateTimeLatestUpdated_Di = System.DateTime.Now;
			}

			ObjectTimer diTimeTimer = new ObjectTimer(1, this);
			diTimeTimer.AutoReset = true;
			diTimeTimer.Elapsed += new ElapsedEventHandler(diTimeTimer_Elapsed);
			diTimeTimer.Enabled = true;

			while (isNotAskedToStop.WaitOne(0,true))
			{
				Thread.Sleep(300);
			}

			diTimeTimer.Enabled = false;
			diTimeTimer.Dispose();

			isNotRunning_startToRun.Set();
		}

		/// <summary>
		/// Reads the whole DI port once and writes one inverted sample per DI channel into that
		/// channel's ring buffer: a raw 0 is stored as 1. The sample goes to the buffer's next
		/// slot, which then becomes the latest index read by WaitedTriggerCallBack. If the mutex is
		/// held by an earlier tick, the sample is dropped.
		/// </summary>
		public void diTimeTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			if (exclusivelyUsed_diTimeTimer_Elapsed.WaitOne(0,true))
			{
				int[] di = GetDI_Port();
				for (int indexInSpectrumList = 0; indexInSpectrumList < this.AvailableChannels_DI; indexInSpectrumList++)
				{
					if (di[indexInSpectrumList] == 0)
					{
						rawDataBufferList[indexInSpectrumList].diAr[rawDataBufferList[indexInSpectrumList].NextIndexToUpdated_Di] = 1;
						rawDataBufferList[indexInSpectrumList].diAr_Changed[rawDataBufferList[indexInSpectrumList].NextIndexToUpdated_Di] = 1; // by now, only for the software trigger
					}
					else
					{
						rawDataBufferList[indexInSpectrumList].diAr[rawDataBufferList[indexInSpectrumList].NextIndexToUpdated_Di] = 0;
						rawDataBufferList[indexInSpectrumList].diAr_Changed[rawDataBufferList[indexInSpectrumList].NextIndexToUpdated_Di] = 0; // by now, only for the software trigger				
					}
					rawDataBufferList[indexInSpectrumList].IndexLatestUpdated_Di = rawDataBufferList[indexInSpectrumList].NextIndexToUpdated_Di;
					rawDataBufferList[indexInSpectrumList].dateTimeLatestUpdated_Di = System.DateTime.Now;
				}

				exclusivelyUsed_diTimeTimer_Elapsed.ReleaseMutex();
			}
		}

		/// <summary>
		/// Returns false if the device is closed or a conversion does not finish within the poll
		/// limit. Otherwise it acquires scansAveraged*countSplitted frames, averages them and
		/// optionally applies a boxcar smoothing. The result is left in the caller's array.
		/// </summary>
		public bool GetSpectrumFrame(int[] spectrumFrame, int shutterValue)
		{
			if (hDevice == -1) return false;

			long[] tmpFrame = null;
			int scansToBeAveraged = scansAveraged * countSplitted;
			if(scansToBeAveraged > 1)
				tmpFrame = new long[pixelForOneFrame];

			for(int i=0; i<scansToBeAveraged; i++)
			{
				// Equals 454580/samplingRate, for example 45458 at samplingRate 10.
				int tmp_shutterValue = (int)(1000f/samplingRate/1000f*454580);

				MP9403_AD(hDevice, tmp_shutterValue);


				int tmp_poll = 1;
				int count = 0;
				
				// Polls until A/D conversion ends, sleeping shutterTime/10 between polls. Polling
				// stops after 101 polls, and if more than 100 polls were needed the frame is
				// rejected.
				while(tmp_poll!=0 && count<=100)
				{
					tmp_poll = MP9403_Poll(hDevice);		//wait A/D end
					count ++;
					Thread.Sleep((int)(shutterTime/10));
				}
				if(count>100)
				{
					return false;
				}

				MP9403_Read(hDevice, spectrumFrame, pixelForOneFrame);

				if(scansToBeAveraged>1)
				{
					for(int j=0; j<pixelForOneFrame; j++)
					{
						tmpFrame[j] = tmpFrame[j] + spectrumFrame[j];
					}
				}
			}

			if(scansToBeAveraged>1)
			{
				for(int i=0; i<pixelForOneFrame; i++)
				{
					// Example with three scans reading 100, 101 and 105 at a pixel: 306 / 3 gives
					// 102.
					spectrumFrame[i] = (int)(((float)(tmpFrame[i]))/(float)(scansToBeAveraged));
				}
			}
			
		
			// The window is boxcarWidth/2*2+1 pixels, so a width of 4 gives a 5-pixel window.
			// Windows read the unsmoothed frame, with results staged in tmpFrame. The edge pixels
			// that have no full window copy the nearest smoothed value. With width 3, pixel 0
			// takes pixel 1 and pixel 1023 takes pixel 1022.
			if (boxcarWidth > 1)
			{
				if (tmpFrame == null)
					tmpFrame = new long[pixelForOneFrame];
				for (int i = boxcarWidth/2; i<pixelForOneFrame-boxcarWidth/2; i++)
				{
					int tmp = 0;
					for (int j = i - boxcarWidth/2; j <= i + boxcarWidth/2; j++)
					{
						tmp += spectrumFrame[j];
					}
					tmpFrame[i] = (long)((float)tmp / (float)(boxcarWidth/2*2+1));
				}
				for (int i = boxcarWidth/2; i < pixelForOneFrame-boxcarWidth/2; i++)
					spectrumFrame[i] = (int)tmpFrame[i];
				for (int i = 0; i < boxcarWidth/2; i++)
					spectrumFrame[i] = spectrumFrame[boxcarWidth/2];
				for (int i = pixelForOneFrame-boxcarWidth/2; i < pixelForOneFrame; i++)
					spectrumFrame[i] = spectrumFrame[pixelForOneFrame-boxcarWidth/2-1];
			}
			return true;
		}


#region WaitedTriggerCallBack

		/// <summary>
		/// Polls the channel's DI ring buffer every 200 ms. On the first pass it records the
		/// current latest index as the start. After that, whenever the latest index moves, it
		/// collects the entries from the start through the latest index, inclusive. If any
		/// collected change flag is 1, it returns true.
		/// </summary>
		public bool WaitedTriggerCallBack(int channelIndexIn_Device, int parent_randomID, int trigerCallBack_randomID)
		{
			ArrayList outputs = new ArrayList();
			ArrayList outputChanges = new ArrayList();

			int startedBufferId = -1;
			int lastBufferId = -1;

			while (true)
			{
				Thread.Sleep(200);

				int latestBuffer = rawDataBufferList[channelIndexIn_Device].IndexLatestUpdated_Di;

				if (startedBufferId == -1)
				{
					startedBufferId = latestBuffer;
					lastBufferId = latestBuffer;
				}
				else
				{
					// if new data is get.
					if (latestBuffer != lastBufferId)  // update lastBufferId
					{
						lastBufferId = latestBuffer;

						int countNewBuffer = 0;

						// if new data is to be processed.
						if (startedBufferId != latestBuffer)
						{
							// get new data
							if (startedBufferId < latestBuffer)
							{
								countNewBuffer = latestBuffer - startedBufferId + 1;
								for (int i = startedBufferId; i < startedBufferId + countNewBuffer; i++)
								{
									outputs.Add(rawDataBufferList[channelIndexIn_Device].diAr[i]);
									outputChanges.Add(rawDataBufferList[channelIndexIn_Device].diAr_Changed[i]);
								}
							}
							else
							{
								// Wrapped range. With bufferSize_Di 100, a start of 95 and a
								// latest index of 3, this takes 5 entries (95-99) and then 4
								// entries (0-3), and the next start becomes 4.
								int count1 = rawDataBufferList[channelIndexIn_Device].bufferSize_Di - 1 - startedBufferId + 1;
								int count2 = latestBuffer + 1;
								countNewBuffer = count1 + count2;

								for (int i = startedBufferId; i < startedBufferId + count1; i++)
								{
									outputs.Add(rawDataBufferList[channelIndexIn_Device].diAr[i]);
									outputChanges.Add(rawDataBufferList[channelIndexIn_Device].diAr_Changed[i]);
								}
								for (int i = 0; i < count2; i++)
								{
									outputs.Add(rawDataBufferList[channelIndexIn_Device].diAr[i]);
									outputChanges.Add(rawDataBufferList[channelIndexIn_Device].diAr_Changed[i]);
								}
							}

							startedBufferId = latestBuffer + 1;
							if (startedBufferId >= rawDataBufferList[channelIndexIn_Device].bufferSize_Di)
								startedBufferId = 0;

							// Keeps at most one buffer's worth of history, discarding the oldest
							// entries first.
							if (outputs.Count > rawDataBufferList[channelIndexIn_Device].bufferSize_Di)
							{
								outputs.RemoveRange(0, outputs.Count - rawDataBufferList[channelIndexIn_Device].bufferSize_Di);
								outputChanges.RemoveRange(0, outputChanges.Count - rawDataBufferList[channelIndexIn_Device].bufferSize_Di);
							}

							// suppose to exist at the end
							int exist = 0;
							for (int i = outputChanges.Count - 1; i >= 0; i--)
							{
								if ((int)outputChanges[i] == 1)
								{
									exist = 1;
									break;
								}
							}
							if (exist > 0)
								break; // main while(true)
							else
							{
								// If abandoned
								if ((this.parent_randomID != parent_randomID) || (this.trigerCallBack_randomID != trigerCallBack_randomID))
									continue;

								finished_ExitWaitedTriggerCallBack.Set();
								return false;
							}
						}
					}
				}
			}


			return true;
		}



#endregion WaitedTriggerCallBack


		public override int GetDI(int channelIndexIn_Device)
		{
			// Only the requested channel is decoded from the port value.
			int diVal = MP9403_DI(hDevice);
			return GetDinState(diVal, channelIndexIn_Device);
		}
		public override int[] GetDI_Port()
		{
			// All channels are decoded from a single port read, so they come from the same sample.
			int[] dis = new int[this.AvailableChannels_DI];
			int diVal = MP9403_DI(hDevice);
			for (int i = 0; i < this.AvailableChannels_DI; i++)
			{
				dis[i] = GetDinState(diVal, i);
			}
			return dis;
		}


		/// <summary>
		/// Updates the cached state of one output and writes the whole port. It returns true only
		/// when the DLL returns 0, and the cached state is kept even if the write fails.
		/// </summary>
		public bool DO(int channelIndexIn_Device, enum_DOState dOState)
		{
			if (dOState == enum_DOState.High)
				(dOutStates[channelIndexIn_Device]) = 1;
			else
				(dOutStates[channelIndexIn_Device]) = 0;

			int retVal = MP9403_DO(hDevice, MP9403.GetDoutState_Port(dOutStates));

			if (retVal == 0)
				return true;
			else
				return false;
		}


		public int GetDI_PortState()
		{
			// Returns the undecoded port value with all input bits.
			int retVal = MP9403_DI(hDevice);

			return retVal;
		}

		public void DisConnect()
		{
			if (hDevice != -1 )
			{
				// Stops the acquisition thread first, so its timer is gone before the handle is
				// closed.
				StopToRun();

				MP9403_CloseDevice(hDevice);
				// Resetting to -1 lets TryToConnect open the device again.
				hDevice = -1; // for another connect
			}
		}



		public void StopToRun()
		{
			if (isNotAskedToStop != null)
			{
				// Acts only when no stop has been requested yet, so repeated calls do not block.
				// It then waits until StartToRun has disposed its timer and exited.
				if (isNotAskedToStop.WaitOne(0,true))
				{
					isNotAskedToStop.Reset(); // AskedToStop
					isNotRunning_startToRun.WaitOne();		// till StartToRun is exited
				}
			}
		}

	}
}
