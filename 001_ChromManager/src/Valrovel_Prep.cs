/*
 * Represents a Device whose per-channel sampling rates and gains are copied from a Used_Device
 * configuration, and whose handle is set to a connected value during construction. Connect
 * launches an external existence-check program plus a watcher thread that kills the program after
 * about a second. It then runs a connect thread and waits for that thread's completion signal.
 * DisConnect asks any run to stop and sets the handle to -1. The two events declared here start
 * signalled, so waits on them return at once until a task resets them.
 */
using System;
using System.Threading;
using System.Runtime.Serialization;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.Serialization;
namespace ChromManager
{
    /// <summary>
    /// Summary description for Valrovel_Prep.
    /// </summary>
    [Serializable]
    public class Valrovel_Prep:Device 
    {
 

        public enum enum_SubType
        {
            SubType_1_4,
            SubType_1_8
        }
        
        //- Analog Output(声音输出)
        public RemotableFloatList samplingRateList = null;
        public RemotableFloatList gainList = null;

        public static bool ExistanceAndAvailable(int pCInterfacePos)
        {
            // Reports availability for any interface position without checking the hardware.
            return true;
        }

        //** Thread-Job-Related ****************
        public enum enum_DeviceTaskNames
        {
            Start,
            Stop
        }




		/// <summary>
		/// The existence-check watcher thread. Its event is reset when a check starts and set when
		/// the watcher finishes.
		/// </summary>
		public Thread startToCheck_ProcessProgressing_Device_ExistanceCheck = null;
		public ManualResetEvent notchecking_Device_Existance = new ManualResetEvent(true);
        public Thread startToConnect=null;
        /// <summary>
        /// IsDeviceValid waits on this event.
        /// </summary>
        public ManualResetEvent notTryToConnect = new ManualResetEvent(true);



        public Valrovel_Prep(object parent, Used_Device used_Device)
            : base(parent)
        {
            deviceType = used_Device.expectedDeviceType;
            pCPortType = used_Device.pCPortType;
            SubType = used_Device.subType;
            Name = used_Device.Name;
            
            SetSubTypeData(used_Device);
            PCInterfacePos = used_Device.PCInterfacePos;
            
            // SampleRateList
            // 关于SampleRate与通道数的问题详见Gelai-USB370的文档
            this.samplingRateList = new RemotableFloatList(this);
		    // One sampling rate per available channel. Configured values are taken by index and
		    // missing ones default to 10, so 4 channels with 2 configured rates give those 2
		    // values followed by 10 and 10.
		    for (int i=0;i<this.availableChannels; i++)
		    {
                if (i<used_Device.samplingRateList.Count)
			        this.samplingRateList.Add(new RemotableFloat(this.samplingRateList,
				        used_Device.samplingRateList[i].floatValue));
                else
                    this.samplingRateList.Add(new RemotableFloat(this.samplingRateList,
                        10f));
            }

            // GainList
            this.gainList = new RemotableFloatList(this);
            // Follows the same filling rule as the rates, with 1 as the default gain.
            for (int i=0;i<this.availableChannels; i++)
            {
                if (i<used_Device.gainList.Count)
                    this.gainList.Add(new RemotableFloat(this.gainList,
                        used_Device.gainList[i].floatValue));
                else
                    this.gainList.Add(new RemotableFloat(this.gainList,
                        1f));

			}
            // Adds one raw data buffer per channel to the base device's buffer list.
            for (int i = 0; i < availableChannels; i++)
			{
				this.rawDataBufferList.Add(new RawDataBuffer(rawDataBufferList));
            }  

            // 准备访问设备
			// 初始化函数.         
            TryToConnect();
        }

        public void TryToConnect()
        {
            // Any value other than -1 counts as connected in Connect, IsDeviceValid and
            // DisConnect.
            hDevice = 1;
        }

        public void SetSubTypeData(Used_Device used_Device)
        {
            availableChannels = used_Device.availableChannels;

            availableChannels_DI = used_Device.availableChannels_DI;
            availableChannels_DO = used_Device.availableChannels_DO;

        }
        

        ~Valrovel_Prep()
        {
            // Disconnects, which can block in StopToRun while it waits for a running task to
            // finish.
            DisConnect();
        }


        public virtual void Serialize(Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
        }

        public virtual void DeSerialize(string fileFolder, Stream stream, System.Runtime.Serialization.IFormatter formatter,
            ModiLogList serializeLogList)
        {             
        }


		public static string[] GetDeviceTaskNames()
		{
			// Enum.GetNames already returns a string array, so the cast only changes the static
			// type. The result is "Start" and "Stop".
			Array itemValues=Enum.GetNames(typeof(Valrovel_Prep.enum_DeviceTaskNames));
			return (string[])itemValues;
		}
        



        // 执行对设备的连接.
        public bool Connect()
        {
            // Any handle other than -1 returns at once. Because the constructor sets hDevice to 1,
            // the thread path below runs only after DisConnect.
            if (hDevice != -1)
                return true; 
            
            // The existence check runs alongside the connect thread. Connect waits only for the
            // connect signal, not for the check.
            notchecking_Device_Existance.Reset();
            StartProcess_Device_ExistanceCheck();
            startToCheck_ProcessProgressing_Device_ExistanceCheck = new Thread(
                StartToCheck_ProcessProgressing_Device_ExistanceCheck);
            startToCheck_ProcessProgressing_Device_ExistanceCheck.Priority = ThreadPriority.Highest;
            startToCheck_ProcessProgressing_Device_ExistanceCheck.Start();

            // Reset before the thread starts, so the wait below blocks until StartToConnect sets
            // the event again.
            isNotRunning_startToConnect.Reset();
            startToConnect = new Thread(StartToConnect);
            startToConnect.Priority = ThreadPriority.Highest;
			startToConnect.Start();
            // 等待操作完成，或退出
            WaitHandle.WaitAll(new ManualResetEvent[]{isNotRunning_startToConnect});

            return true;
        }


		public void StartProcess_Device_ExistanceCheck()
		{
			// The helper program is found by relative file name and receives the device name and
			// interface position as arguments.
			ProcessStartInfo psi=new ProcessStartInfo("Device_ExistanceCheck.exe");
			psi.Arguments="Valrovel_Prep "+pCInterfacePos.ToString();
			psi.CreateNoWindow=true;

            device_ExistanceCheck_Process=Process.Start(psi);
		}

		public void StartToCheck_ProcessProgressing_Device_ExistanceCheck()
		{
			// Polls every 200 ms. Once more than a second has passed, a still-running check is
			// killed and the device is marked absent. An exit before that marks the device
			// present, and the exit code is not examined.
			DateTime beginingDate=DateTime.Now;

			while (true)
			{
				if ((DateTime.Now-beginingDate).TotalSeconds>1)
				{
					if (!device_ExistanceCheck_Process.HasExited)
					{
						device_ExistanceCheck_Process.Kill();
						//设置为设备不存在.
						device_Exist.Reset();
						break;
					}
				}

				if (device_ExistanceCheck_Process.HasExited)
				{
					device_Exist.Set();
					break;
				}
				Thread.Sleep(200);
			}			
			// Signals that no check is running, whichever way the loop ended.
			notchecking_Device_Existance.Set();
		}

        public void StartToConnect()
        {
            isNotRunning_startToConnect.Set();
        }

        // 判断设备是否可以实际使用
        public override bool IsDeviceValid()
        {            
            // Waits up to 5 seconds for notTryToConnect. On timeout the device counts as invalid;
            // otherwise it is valid when hDevice is not -1.
            if (WaitHandle.WaitAll(new ManualResetEvent[] { notTryToConnect }, 5000, true))
            {
                if (hDevice != -1)
                    return true;
                else
                    return false;
            }
            else
            {
                return false;
            }
        }

        // 执行对设备的解除连接.
        public void DisConnect()
        {

            // Stops any run before clearing the handle, so a second call does nothing.
            if (hDevice!=-1)
            {

                StopToRun();
                hDevice=-1;
            }
        }

        public  void StopToRun()
        {
            // WaitOne(0) tests the stop event without blocking. Only while it is still signalled
            // is it reset and the call waits for isNotRunning_startToRun, so a repeated call
            // returns at once.
            if ((isNotAskedToStop != null) && isNotAskedToStop.WaitOne(0, true))
            {
                isNotAskedToStop.Reset();

                WaitHandle.WaitAll(new ManualResetEvent[]{isNotRunning_startToRun});
            }
        }

    
    }	
}
