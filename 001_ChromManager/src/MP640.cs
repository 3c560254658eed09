/*
 * Drives an MP640 acquisition device over a COM port through native mp640.dll calls, each wrapped
 * so it runs only while the tobeExclusivelyUsed mutex is held. The constructor copies the
 * per-channel sampling rates and gains, creates one raw buffer per channel and calls Connect.
 * Connect starts an external existence-check process, a watcher thread that turns the process
 * outcome into the device_Exist verdict, and a connect thread that opens the port, clears outputs,
 * calibrates each channel and starts the StartToRun polling thread. StartToRun fills per-channel
 * ring buffers with AD readings and DI states until StopToRun clears isNotAskedToStop.
 * GetAD_Remotable and WaitedTriggerCallBack read those rings from a caller-held index up to the
 * latest written index, handling wrap-around, and DisConnect, also run by the finalizer, stops
 * polling and closes the handle.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Remoting;
using System.Threading;



namespace ChromManager
{
	/// <summary>
	/// Connection state lives in hDevice, where -1 means no open device; Connect, IsDeviceValid and
	/// DisConnect all decide by comparing against that value.
	/// </summary>
	[ Serializable]
	public class MP640 : Device 
	{
		#region CalculationProcedure
		////>> Device AD DI DO
		[DllImport("mp640.dll",CallingConvention=CallingConvention.StdCall,CharSet=CharSet.Ansi)]
		public static extern int MP_640_CreateDevice(string ComPort,ref int hDevice);
		/// <summary>
		/// Closes a handle obtained from MP_640_CreateDevice; the wrapper below ignores its int
		/// result.
		/// </summary>
		[DllImport("mp640.dll",CallingConvention=CallingConvention.StdCall,CharSet=CharSet.Ansi)]
		public static extern int MP_640_CloseDevice(int hDevice);
		/// <summary>
		/// Calibrates one channel with a gain and speed; StartToConnect passes the speed clamped to
		/// 10..60 and the gain truncated to int.
		/// </summary>
		[DllImport("mp640.dll",CallingConvention=CallingConvention.StdCall,CharSet=CharSet.Ansi)]
		public static extern int MP_640_CAL(int hDevice,int chn,int gain,int speed,ref int ad_cal);
		/// <summary>
		/// Reads one channel, giving a raw count in ad_data and a voltage in ad_volt; the wrapper
		/// keeps only the voltage.
		/// </summary>
		[DllImport("mp640.dll",CallingConvention=CallingConvention.StdCall,CharSet=CharSet.Ansi)]
		public static extern int MP_640_AD(int hDevice,int chn,ref int ad_data,ref float ad_volt);
		/// <summary>
		/// Reads the whole digital input port as one int, which GetDinState later splits per
		/// channel.
		/// </summary>
		[DllImport("mp640.dll",CallingConvention=CallingConvention.StdCall,CharSet=CharSet.Ansi)]
		public static extern int MP_640_DI (int hDevice,ref int di_data);
		/// <summary>
		/// Writes the whole digital output port from do_data, which callers build from dOutStates
		/// with GetDoutState_Port; doi_data is discarded by the wrapper.
		/// </summary>
		[DllImport("mp640.dll",CallingConvention=CallingConvention.StdCall,CharSet=CharSet.Ansi)]
		public static extern int MP_640_DO(int hDevice,ref int doi_data,int do_data);

		/// <summary>
		/// GetDeviceTaskNames exposes these member names as strings.
		/// </summary>
		public enum enum_DeviceTaskNames
		{
			Start,
			Stop
		}

		/// <summary>
		/// ret starts at -1, so a mutex wait longer than 3000 ms yields -1, the same value the rest
		/// of the class treats as not connected; otherwise the result is whatever the DLL wrote
		/// into ret, and the DLL's own return code is ignored.
		/// </summary>
		public int MP_640_CreateDevice_ThreadSyn(string ComPort)
		{
			int ret=-1;
			if(tobeExclusivelyUsed.WaitOne(3000,true))
			{
				MP_640_CreateDevice(ComPort,ref ret);
				tobeExclusivelyUsed.ReleaseMutex();
			}
			return ret;
		}

		/// <summary>
		/// Returns true whenever the mutex was acquired, whatever the DLL reports; false only on
		/// the 3000 ms timeout.
		/// </summary>
		public bool MP_640_CloseDevice_ThreadSyn(int hDevice)
		{
			if(tobeExclusivelyUsed.WaitOne(3000,true))
			{
				MP_640_CloseDevice(hDevice);
				tobeExclusivelyUsed.ReleaseMutex();
				return true;
			}
			else
			{
				return false;
			}
		}

		
		/// <summary>
		/// The calibration value written into ad_cal is dropped; the bool reports only whether the
		/// mutex was obtained.
		/// </summary>
		public bool MP_640_CAL_ThreadSyn(int hDevice,int chn,int gain,int speed)
		{
			if(tobeExclusivelyUsed.WaitOne(3000,true))
			{
				int ad_cal=0;
				MP_640_CAL(hDevice,chn,gain,speed,ref ad_cal);
				tobeExclusivelyUsed.ReleaseMutex();
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// On timeout ad_volt keeps the caller's value, which GetAD relies on by starting from 0.
		/// </summary>
		public bool MP_640_AD_ThreadSyn(int hDevice,int chn,ref float ad_volt)
		{
			if(tobeExclusivelyUsed.WaitOne(3000,true))
			{
				int ad_data=0;
				MP_640_AD(hDevice,chn,ref ad_data,ref ad_volt);
				tobeExclusivelyUsed.ReleaseMutex();
				return true;
			}
			else
			{
				return false;
			}
		}


		/// <summary>
		/// di_data is written only when the mutex is acquired; callers start it at 0.
		/// </summary>
		public bool MP_640_DI_ThreadSyn(int hDevice,ref int di_data)
		{
			if(tobeExclusivelyUsed.WaitOne(3000,true))
			{
				MP_640_DI(hDevice,ref di_data);
				tobeExclusivelyUsed.ReleaseMutex();
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Sends do_data as the full output port state; the readback in doi_data is not returned.
		/// </summary>
		public bool MP_640_DO_ThreadSyn(int hDevice,int do_data)
		{
			if(tobeExclusivelyUsed.WaitOne(3000,true))
			{
				int doi_data=0;
				MP_640_DO(hDevice,ref doi_data,do_data);
				tobeExclusivelyUsed.ReleaseMutex();
				return true;
			}
			else
			{
				return false;
			}
		}


		////<< Device AD DI DO
		#endregion CalculationProcedure

		public RemotableFloatList samplingRateList=null;
		/// <summary>
		/// Both lists hold one entry per available channel, filled by the constructor; a rate of 10
		/// and a gain of 1 stand in for channels the saved device does not cover.
		/// </summary>
		public RemotableFloatList gainList=null;

		/// <summary>
		/// Runs Device_ExistanceCheck.exe with "MP640 &lt;pos&gt;" and polls every 200 ms: the
		/// process exiting on its own counts as present and returning true, while still running
		/// after 1500 ms gets it killed and false returned; the calling thread blocks for up to
		/// roughly 1.7 s.
		/// </summary>
		public static bool ExistanceAndAvailable(int pCInterfacePos)
		{
			ProcessStartInfo processStartInfo=new ProcessStartInfo("Device_ExistanceCheck.exe");
			processStartInfo.Arguments="MP640 "+pCInterfacePos.ToString();
			processStartInfo.CreateNoWindow =true;
			Process process=Process.Start(processStartInfo);
			DateTime curDateTime=DateTime.Now;
			bool ret=true;
			while(true)
			{
				// Past the deadline a final HasExited check decides, so a process that ended just
				// before this poll still yields true.
				if((DateTime.Now-curDateTime).TotalMilliseconds>1500)
				{
					if(!process.HasExited)
					{
						process.Kill();
						ret=false;
						
						break;
					}
					else
					{
						ret=true;
						break;
					}
				}
				else
				{
					if(process.HasExited)
					{
						ret=true;
						break;
					}
				}
				System.Threading.Thread.Sleep(200);
			}
			
			
			return ret;
		}

		/// <summary>
		/// Runs StartToCheck_ProcessProgressing_Device_ExistanceCheck; notchecking_Device_Existance
		/// starts signaled, Connect resets it and the watcher sets it once device_Exist is decided,
		/// which is what StartToConnect waits on.
		/// </summary>
		public Thread startToCheck_ProcessProgressing_Device_ExistanceCheck=null;
		public ManualResetEvent notchecking_Device_Existance=new ManualResetEvent(true);

		/// <summary>
		/// Order matters: SetSubTypeData must set availableChannels before the loops size the
		/// lists, and Connect comes last because the connect thread reads those lists. Example:
		/// availableChannels 4 with two saved rates gives rates [r0, r1, 10, 10].
		/// </summary>
		public MP640(object parent,Used_Device used_Device):base(parent)
		{
			deviceType=enum_DeviceType.MP640;

			SubType=used_Device.subType;
			SetSubTypeData(used_Device);

			PCInterfacePos=used_Device.PCInterfacePos;

			samplingRateList=new RemotableFloatList(this);
			for(int i=0;i<availableChannels;i++)
			{
				if(i<used_Device.samplingRateList.Count)
				{
					samplingRateList.Add(new RemotableFloat(samplingRateList,used_Device.samplingRateList[i].floatValue));
				}
				else
				{
					samplingRateList.Add(new RemotableFloat(samplingRateList,10));
				}
			}
			gainList=new RemotableFloatList(this);
			for(int i=0;i<availableChannels;i++)
			{
				if(i<used_Device.gainList.Count)
				{
					gainList.Add(new RemotableFloat(gainList,used_Device.gainList[i].floatValue));
				}
				else
				{
					gainList.Add(new RemotableFloat(gainList,1));
				}
			}
			
			// One RawDataBuffer per analog channel; StartToRun, GetAD_Remotable and
			// WaitedTriggerCallBack index these by channel number.
			for(int i=0;i<availableChannels;i++)
			{
				rawDataBufferList.Add(new RawDataBuffer(rawDataBufferList));
			}

			Connect();
		}

		/// <summary>
		/// Copies only the analog, DI and DO channel counts from the saved device.
		/// </summary>
		public void SetSubTypeData(Used_Device used_Device)
		{	
			availableChannels=used_Device.availableChannels;
			availableChannels_DI=used_Device.availableChannels_DI;
			availableChannels_DO=used_Device.availableChannels_DO;

		}

		/// <summary>
		/// DisConnect may block here until the polling thread finishes its current pass.
		/// </summary>
		~MP640()
		{
			DisConnect();
		}

		/// <summary>
		/// Returns true for every argument.
		/// </summary>
		public static bool GetDefault_Auto_DoPeakIdentification(Used_Device used_Device)
		{
			return true;
		}

		/// <summary>
		/// Both members have empty bodies, so nothing is written or read.
		/// </summary>
		public virtual void Serialize(System.IO.Stream stream,IFormatter formatter)
		{
		}
		public virtual void DeSerialize(string fileFolder,System.IO.Stream stream,IFormatter formatter,
			ModiLogList serializeLogList)
		{
		}

		public static string[] GetDeviceTaskNames()
		{
			string[] retAr=Enum.GetNames(typeof(MP640.enum_DeviceTaskNames));
			
			return retAr;
		}

		/// <summary>
		/// Names the two supported channel layouts.
		/// </summary>
		public enum enum_SubType
		{
			ch2_24bit,
			ch4_24bit
		}

		///////////
		public bool Connect()
		{
			
			// An open handle short-circuits, so repeated Connect calls do not start new threads.
			if(hDevice!=-1)
			{
				return true;
			}

			// Reset before the watcher starts, so StartToConnect cannot read device_Exist before
			// the verdict is in.
			notchecking_Device_Existance.Reset();
			StartProcess_Device_ExistanceCheck();
			startToCheck_ProcessProgressing_Device_ExistanceCheck=new Thread(this.StartToCheck_ProcessProgressing_Device_ExistanceCheck);
			startToCheck_ProcessProgressing_Device_ExistanceCheck.Priority=ThreadPriority.AboveNormal;
			startToCheck_ProcessProgressing_Device_ExistanceCheck.Start();

			isNotRunning_startToConnect.Reset();
			startToConnect=new Thread(this.StartToConnect);
			startToConnect.Priority=ThreadPriority.AboveNormal;
			startToConnect.Start();
			// Blocks until StartToConnect signals on any exit path; true is returned even when the
			// device was not opened, so callers must check IsDeviceValid.
			this.isNotRunning_startToConnect.WaitOne();

			return true;
		}



		/// <summary>
		/// Stores the process in device_ExistanceCheck_Process, which the watcher reads; Connect
		/// calls this before starting the watcher.
		/// </summary>
		public void StartProcess_Device_ExistanceCheck()
		{
			ProcessStartInfo processStartInfo=new ProcessStartInfo("Device_ExistanceCheck.exe");
			processStartInfo.Arguments="MP640 " + this.pCInterfacePos.ToString();
			processStartInfo.CreateNoWindow =true;
			device_ExistanceCheck_Process=Process.Start(processStartInfo);
		}
		/// <summary>
		/// Same polling as ExistanceAndAvailable but with a one-second limit, and the result goes
		/// to device_Exist instead of a return value; notchecking_Device_Existance is set on every
		/// path.
		/// </summary>
		public void StartToCheck_ProcessProgressing_Device_ExistanceCheck()
		{
			DateTime curDateTime=DateTime.Now;
			while(true)
			{
				if(DateTime.Now.Subtract(curDateTime).TotalSeconds>1.0)
				{
					if(!this.device_ExistanceCheck_Process.HasExited)
					{
						this.device_ExistanceCheck_Process.Kill();
						this.device_Exist.Reset();
						break;
					}
					else
					{
						this.device_Exist.Set();
						break;
					}
				}
				else
				{
					if(this.device_ExistanceCheck_Process.HasExited)
					{
						this.device_Exist.Set();
						break;
					}
				}
				System.Threading.Thread.Sleep(200);
			}
			this.notchecking_Device_Existance.Set();
		}

		public void StartToConnect()
		{
			// WaitOne(0) below only samples device_Exist, so this wait is what guarantees the
			// watcher has already decided.
			this.notchecking_Device_Existance.WaitOne();

			if(!this.device_Exist.WaitOne(0,true))
			{
				hDevice=-1;
				isNotRunning_startToConnect.Set();
				return ;
			}

			// The port name is "COM" plus the interface position, e.g. position 3 gives "COM3".
			hDevice=MP_640_CreateDevice_ThreadSyn("COM"+pCInterfacePos);
			if(hDevice==-1)
			{
				isNotRunning_startToConnect.Set();
				return ;
			}

			int sampSpeed=10;
			// Outputs are cleared in dOutStates and written to the port before calibration, so the
			// device starts with every cached output at 0.
			ClearDOutStates(dOutStates);
			MP_640_DO_ThreadSyn(hDevice,GetDoutState_Port(dOutStates));
			for(int i=0;i<availableChannels;i++)
			{
				sampSpeed=(int)samplingRateList[i].floatValue;
				// Clamps the calibration speed: 5 becomes 10, 100 becomes 60, 25 stays 25.
				if(sampSpeed>60) sampSpeed=60;
				if(sampSpeed<10) sampSpeed=10;
				MP_640_CAL_ThreadSyn(hDevice,i,(int)gainList[i].floatValue,sampSpeed);
			} 

			// Polling starts only after a successful open; isNotRunning_startToConnect is set
			// afterwards so Connect returns with the thread already launched.
			startToRun=new Thread(StartToRun);
			startToRun.Priority=ThreadPriority.Highest;
			startToRun.Start();
			this.isNotRunning_startToConnect.Set();
		}
		///////////
		public override bool IsDeviceValid()
		{
			// Any handle other than -1 counts as valid.
			if(hDevice!=-1)
			{
				return true;
			}
			return false;
		}

		////////////////
		public override float GetSamplingRate(int channelIndexIn_Device)
		{
			return samplingRateList[channelIndexIn_Device].floatValue;
		}

		///////////////////
		public void StartToRun()
		{

			// isNotAskedToStop is set before the loop and isNotRunning_startToRun reset, which
			// lets StopToRun tell that the loop is running and wait for it.
			this.isNotAskedToStop.Set();
			this.isNotRunning_startToRun.Reset();

			for(int i=0;i<availableChannels;i++)
			{
				rawDataBufferList[i].IndexLatestUpdated_Response=0;
			}

			for(int i=0;i<availableChannels;i++)
			{
				int samplingRate=(int)samplingRateList[i].floatValue;
				// Integer milliseconds between samples: rate 10 gives 100 ms, rate 60 gives 16 ms.
				this.rawDataBufferList[i].dataInterval_Response=(int)(1000/samplingRate);
			}

			// The port is read once before polling and the result discarded.
			GetDI_Port();

			for(int i=0;i<availableChannels;i++)
			{
				rawDataBufferList[i].dateTimeLatestUpdated_Di=DateTime.Now;
			}
			while(this.isNotAskedToStop.WaitOne(0,true))
			{
				Thread.Sleep(5);

				for(int i=0;i<availableChannels;i++)
				{
					// A channel is sampled only when more than its interval has passed since its
					// latest stored sample, so actual spacing is at least the interval plus the
					// loop's sleeps and native call time.
					if((DateTime.Now-this.rawDataBufferList[i].responseDateTimeAr[rawDataBufferList[i].IndexLatestUpdated_Response]).TotalMilliseconds>rawDataBufferList[i].dataInterval_Response)
					{ 
						// Value and time are written before the latest index moves, so readers
						// that copy up to IndexLatestUpdated_Response reach a slot only after both
						// are filled.
						this.rawDataBufferList[i].responseAr[rawDataBufferList[i].NextIndexToUpdated_Response]=this.GetAD(i);
						this.rawDataBufferList[i].responseDateTimeAr[rawDataBufferList[i].NextIndexToUpdated_Response]=DateTime.Now;
						this.rawDataBufferList[i].IndexLatestUpdated_Response=rawDataBufferList[i].NextIndexToUpdated_Response;
					}
					Thread.Sleep(1);
				}
				{
					// The DI port is read on every pass, independent of the AD intervals; for
					// channel i, diAr_Changed receives GetDinState of input i and diAr receives
					// element i+4 of the port array.
					int[] tmpAr=this.GetDI_Port();
					for(int i=0;i<availableChannels;i++)
					{
						this.rawDataBufferList[i].diAr[rawDataBufferList[i].NextIndexToUpdated_Di]=tmpAr[i+4];
						this.rawDataBufferList[i].diAr_Changed[rawDataBufferList[i].NextIndexToUpdated_Di]=tmpAr[i];
						this.rawDataBufferList[i].IndexLatestUpdated_Di=rawDataBufferList[i].NextIndexToUpdated_Di;
						this.rawDataBufferList[i].dateTimeLatestUpdated_Di=DateTime.Now;
					}
				}
			}
			// Signals StopToRun that the loop has exited.
			this.isNotRunning_startToRun.Set();
		}



		/// <summary>
		/// A mutex timeout returns 0.0, indistinguishable from a real 0 V reading.
		/// </summary>
		public float GetAD(int channelIndexIn_Device)
		{
			float retVal=0;
			{
				bool bRet= MP_640_AD_ThreadSyn(hDevice,channelIndexIn_Device,ref retVal);
				if(bRet==false)
				{
					return 0.0f;
				}			
			}
			return retVal;
		}




		/// <summary>
		/// Casts device to MP640 and unpacks GetAD_Remotable's array: [0] next start index, [1]
		/// values, [2] timestamps, [3] latest index seen. On an exception it beeps, shows two
		/// message boxes and leaves every ref argument unchanged.
		/// </summary>
		public static void GetAD(Device device,int channelIndexIn_Device,ref int indexOfRawDetectorPointInDevice,
			ref float[] responseAr,ref System.DateTime[] responseDateTimeAr,
			ref int indexLatestUpdated_Response_Previous,enum_RemoteCallerType remoteCallerType)
		{
			#region method0618
			MP640 mP640=(MP640)device;
			object[] retAr=null;
			try
			{
				retAr=mP640.GetAD_Remotable(channelIndexIn_Device,indexOfRawDetectorPointInDevice,indexLatestUpdated_Response_Previous,remoteCallerType);
			}
			catch(Exception e)
			{
				MainForm.Beep( 2000 , 2000 );
				MessageBox.Show("MP640 -- GetAD(Device device ...Exception");
				MessageBox.Show(e.ToString());
				return;
			}

			indexOfRawDetectorPointInDevice=(int)retAr[0];
			indexLatestUpdated_Response_Previous=(int)retAr[3];
			responseAr=(float[])retAr[1];  //modify the reference, not that the value of reference;
			responseDateTimeAr=(System.DateTime[])retAr[2];
			#endregion method0618
		}
		//>> RemoteMethod
		public object[] GetAD_Remotable(int channelIndexIn_Device,int indexOfRawDetectorPointInDevice,int indexLatestUpdated_Response_Previous,enum_RemoteCallerType remoteCallerType)
		{
			// Returns the samples written since the caller's start index, with updated indexes the
			// caller passes back next time; both arrays stay empty when nothing new is available.
			float[] retAr=new float[0];
			DateTime[] dateAr=new DateTime[0];
			try
			{
				int indexLatestUpdated_Response_Current=this.rawDataBufferList[channelIndexIn_Device].IndexLatestUpdated_Response;
				// -1 marks a first call: nothing is returned and both indexes jump to the current
				// latest slot. Example: latest 7 gives start 7, previous 7; once latest reaches 10
				// the next call copies slots 7..10, four values, and sets start to 11.
				if(indexOfRawDetectorPointInDevice==-1)
				{
					indexOfRawDetectorPointInDevice=indexLatestUpdated_Response_Current;
					indexLatestUpdated_Response_Previous=indexLatestUpdated_Response_Current;
					return Get_obAr_GetAD(indexOfRawDetectorPointInDevice,retAr,dateAr,indexLatestUpdated_Response_Previous);
				}
				else
				{
					// Latest index unchanged since last call, so empty arrays and unchanged
					// indexes are returned.
					if(indexLatestUpdated_Response_Current==indexLatestUpdated_Response_Previous)
					{
						return Get_obAr_GetAD(indexOfRawDetectorPointInDevice,retAr,dateAr,indexLatestUpdated_Response_Previous);
					}
					else   //New efficient AD value
					{
						indexLatestUpdated_Response_Previous=indexLatestUpdated_Response_Current;
						int length=0;
						// Previous is updated but the start is not advanced, so that slot is
						// returned by a later call.
						if(indexOfRawDetectorPointInDevice==indexLatestUpdated_Response_Current)
						{
							return Get_obAr_GetAD(indexOfRawDetectorPointInDevice,retAr,dateAr,indexLatestUpdated_Response_Previous);
						}
						else if(indexOfRawDetectorPointInDevice<indexLatestUpdated_Response_Current)
						{
							length=indexLatestUpdated_Response_Current-indexOfRawDetectorPointInDevice+1;
							retAr=new float[length];
							dateAr=new DateTime[length];
							System.Array.Copy(this.rawDataBufferList[channelIndexIn_Device].responseAr,indexOfRawDetectorPointInDevice,retAr,0,length);
							System.Array.Copy(this.rawDataBufferList[channelIndexIn_Device].responseDateTimeAr,indexOfRawDetectorPointInDevice,dateAr,0,length);
						}
						else
						{
							// Wrapped range. Example: bufferSize_Response 1000, start 998, latest
							// 2: length1 = 2 (slots 998, 999), length2 = 3 (slots 0..2), five
							// values in order.
							int length1=this.rawDataBufferList[channelIndexIn_Device].bufferSize_Response-1-indexOfRawDetectorPointInDevice+1;
							int length2=indexLatestUpdated_Response_Current+1;
							length=length1+length2;
							retAr=new float[length];
							dateAr=new DateTime[length];
							System.Array.Copy(this.rawDataBufferList[channelIndexIn_Device].responseAr,indexOfRawDetectorPointInDevice,retAr,0,
								this.rawDataBufferList[channelIndexIn_Device].bufferSize_Response-1-indexOfRawDetectorPointInDevice+1);
							System.Array.Copy(this.rawDataBufferList[channelIndexIn_Device].responseDateTimeAr,indexOfRawDetectorPointInDevice,dateAr,0,
								this.rawDataBufferList[channelIndexIn_Device].bufferSize_Response-1-indexOfRawDetectorPointInDevice+1);

							System.Array.Copy(this.rawDataBufferList[channelIndexIn_Device].responseAr,0,retAr,length1,length2);
							System.Array.Copy(this.rawDataBufferList[channelIndexIn_Device].responseDateTimeAr,0,dateAr,length1,length2);
						}
						// The next start is one past latest, wrapping to 0 at the buffer end.
						indexOfRawDetectorPointInDevice=indexLatestUpdated_Response_Current+1;
						if(indexOfRawDetectorPointInDevice>=this.rawDataBufferList[channelIndexIn_Device].bufferSize_Response)
							indexOfRawDetectorPointInDevice=0;
						return Get_obAr_GetAD(indexOfRawDetectorPointInDevice,retAr,dateAr,indexLatestUpdated_Response_Previous);
					}
				}
			}
			catch(Exception e)
			{
				// Appends the exception to a log file, then returns whatever arrays were built so
				// far along with the current indexes.
				string fileName="C:\\CEO_Exception_Log_GetAD_Remotable.txt";
				FileStream fileStream=new FileStream(fileName,FileMode.OpenOrCreate,FileAccess.ReadWrite,FileShare.Read);
				fileStream.Position=fileStream.Length;
				StreamWriter streamWriter=new StreamWriter(fileStream);
				streamWriter.WriteLine(DateTime.Now.ToString()+" --- GetAD_Remotable(...)");
				streamWriter.WriteLine(e.ToString());
				streamWriter.Close();
				fileStream.Close();
				return Get_obAr_GetAD(indexOfRawDetectorPointInDevice,retAr,dateAr,indexLatestUpdated_Response_Previous);
			}
		}
		//<< RemoteMethod

		///////////////////
		public object[] Get_obAr_GetAD(int indexOfRawDetectorPointInDevice,float[] responseAr,System.DateTime[] responseDateTimeAr,int indexLatestUpdated_Response_Previous)
		{
			// Slot order must match the unpacking in the static GetAD.
			object[] obAr=new object[4];
			obAr[0]=indexOfRawDetectorPointInDevice;
			obAr[3]=indexLatestUpdated_Response_Previous;

			obAr[1]=responseAr;
			obAr[2]=responseDateTimeAr;
			return obAr;
		}
		
		/// <summary>
		/// Polls the channel's DI ring every 200 ms, first recording the current latest index as
		/// the starting point. Each later change collects diAr and diAr_Changed entries from the
		/// unprocessed index to the latest. Any collected diAr_Changed entry equal to 1 returns
		/// true; otherwise, when this instance's parent_randomID and trigerCallBack_randomID equal
		/// the arguments, it sets finished_ExitWaitedTriggerCallBack and returns false. With
		/// neither, it keeps waiting.
		/// </summary>
		public bool WaitedTriggerCallBack(int channelIndexIn_Device,int parent_randomID,int trigerCallBack_randomID)
		{
			System.Collections.ArrayList diList=new System.Collections.ArrayList();
			System.Collections.ArrayList changedList=new System.Collections.ArrayList();
			int indexUnProcessedZeroDi=-1;
			int indexLatestUpdated_Di_Previous=-1;
			while(true)
			{
				System.Threading.Thread.Sleep(200);
				{
					int indexLatestUpdated_Di=this.rawDataBufferList[channelIndexIn_Device].IndexLatestUpdated_Di;
					if(indexUnProcessedZeroDi==-1)
					{
						indexUnProcessedZeroDi=indexLatestUpdated_Di;
						indexLatestUpdated_Di_Previous=indexLatestUpdated_Di;
					}
					else if(indexLatestUpdated_Di!=indexLatestUpdated_Di_Previous)
					{//New Di value
						indexLatestUpdated_Di_Previous=indexLatestUpdated_Di;
						int length=0;
						// An unprocessed index equal to latest means no new slot, so nothing is
						// collected or checked on this pass.
						if(indexUnProcessedZeroDi!=indexLatestUpdated_Di)
						{
							if(indexUnProcessedZeroDi<indexLatestUpdated_Di)
							{
								length=indexLatestUpdated_Di-indexUnProcessedZeroDi+1;
								for(int i=indexUnProcessedZeroDi;i<indexUnProcessedZeroDi+length;i++)
								{
									diList.Add(this.rawDataBufferList[channelIndexIn_Device].diAr[i]);
									changedList.Add(this.rawDataBufferList[channelIndexIn_Device].diAr_Changed[i]);
								}
							}
							else
							{
								// Wrap example: bufferSize_Di 100, unprocessed 98, latest 1: slots
								// 98, 99, then 0, 1.
								int length1=this.rawDataBufferList[channelIndexIn_Device].bufferSize_Di-1-indexUnProcessedZeroDi+1;
								int length2=indexLatestUpdated_Di+1;
								length=length1+length2;
								for(int i=indexUnProcessedZeroDi;i<indexUnProcessedZeroDi+length1;i++)
								{
									diList.Add(this.rawDataBufferList[channelIndexIn_Device].diAr[i]);
									changedList.Add(this.rawDataBufferList[channelIndexIn_Device].diAr_Changed[i]);
								}
								for(int i=0;i<length2;i++)
								{
									diList.Add(this.rawDataBufferList[channelIndexIn_Device].diAr[i]);
									changedList.Add(this.rawDataBufferList[channelIndexIn_Device].diAr_Changed[i]);
								}
							}
							indexUnProcessedZeroDi=indexLatestUpdated_Di+1;
							if(indexUnProcessedZeroDi>=this.rawDataBufferList[channelIndexIn_Device].bufferSize_Di)
								indexUnProcessedZeroDi=0;
							// The lists grow across passes and are trimmed to the newest
							// bufferSize_Di entries.
							if(diList.Count>this.rawDataBufferList[channelIndexIn_Device].bufferSize_Di)
							{
								diList.RemoveRange(0,diList.Count-this.rawDataBufferList[channelIndexIn_Device].bufferSize_Di);
								changedList.RemoveRange(0,changedList.Count-this.rawDataBufferList[channelIndexIn_Device].bufferSize_Di);
							}

							//Check whether fall zero edge
							int t=0;
							for(int i=changedList.Count-1;i>=0;i--)
							{
								if((int)changedList[i]==1)
								{
									t+=1;
									break;
								}
							}
							if(t>0)
							{
								break;
							}
							else
							{
								if(this.parent_randomID==parent_randomID&&this.trigerCallBack_randomID==trigerCallBack_randomID)
								{
									this.finished_ExitWaitedTriggerCallBack.Set();
									return false;
								}
							}
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Decodes one input from the whole port; a mutex timeout returns 0.
		/// </summary>
		public override int GetDI(int channelIndexIn_Device)
		{
			int retVal=0;
			{
				bool bRet=MP_640_DI_ThreadSyn(hDevice,ref retVal);
				if(bRet==false)
				{
					return 0;
				}
			}
			return GetDinState(retVal,channelIndexIn_Device);
		}
	
		public override int[] GetDI_Port()
		{
			// Sized AvailableChannels_DI+4 but only the first AvailableChannels_DI entries are
			// filled; the rest stay 0, and a timeout returns all zeros.
			int[] diAr=new int[this.AvailableChannels_DI+4];
			int retVal=0;
			{
				bool bRet=MP_640_DI_ThreadSyn(hDevice,ref retVal);
				if(bRet==false)
				{
					return diAr;
				}
			}
			for(int i=0;i<this.AvailableChannels_DI;i++)
			{
				diAr[i]=GetDinState(retVal,i);
			}
			return diAr;
		}

		/// <summary>
		/// Updates the cached dOutStates and rewrites the whole port, so other outputs keep their
		/// cached states; any state other than High writes 0.
		/// </summary>
		public bool DO(int channelIndexIn_Device,enum_DOState dOState)
		{
			if(dOState==enum_DOState.High)
			{
				dOutStates[channelIndexIn_Device]=1;
			}
			else
			{
				dOutStates[channelIndexIn_Device]=0;
			}
			return MP_640_DO_ThreadSyn(hDevice,GetDoutState_Port(dOutStates));
		}
		
		/// <summary>
		/// Raw port value without per-channel decoding; 0 on timeout.
		/// </summary>
		public int GetDI_PortState()
		{
			int retVal=0;
			{
				bool bRet=MP_640_DI_ThreadSyn(hDevice,ref retVal);
				if(bRet==false)
				{
					return 0;
				}
			}
			return retVal;
		}

		public void DisConnect()
		{
			// Polling is stopped before the close so the loop no longer calls the DLL with this
			// handle; setting -1 afterwards makes a second call do nothing.
			if(hDevice!=-1)
			{
				StopToRun();
				MP_640_CloseDevice_ThreadSyn(hDevice);
				hDevice=-1;
			}
		}

		public void StopToRun()
		{
			// Acts only while the loop is running (event signaled): clearing isNotAskedToStop ends
			// the loop, and the wait returns once StartToRun sets isNotRunning_startToRun.
			if(this.isNotAskedToStop!=null&&this.isNotAskedToStop.WaitOne(0,true))
			{
				this.isNotAskedToStop.Reset();
				this.isNotRunning_startToRun.WaitOne();
			}
		}

		
		#region DeviceStaffs
		///////////////////////////////
		public Thread startToConnect=null;
		#endregion DeviceStaffs

	}
}
