/*
 * Wraps the native AC6610P.dll open, close, analog and digital I/O calls in methods that take the
 * inherited tobeExclusivelyUsed mutex, waiting up to 3 seconds for it. The constructor copies the
 * channel counts and interface position from the Used_Device, fills the per-channel sampling-rate
 * and gain lists, and then calls Connect. Connect starts an external existence-check process and a
 * watchdog thread that waits for it. It also starts a connect thread that waits on the watchdog
 * before opening the device, and it blocks until that thread signals isNotRunning_startToConnect.
 * After a successful open, the digital outputs and analog channels 0 and 1 are set to zero, and
 * DisConnect does the same before it closes the handle. The Calc methods convert between a voltage
 * or current setting and an integer analog-output code, using the range that
 * SetVoltageAndCurrentRange stores.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

namespace ChromManager
{
    [Serializable]
    public class AC6610P : Device
    {
        public float maxVoltage = 0;
        public float minVoltage = 0;
        public float maxCurrent = 0;
        public float minCurrent = 0;
        public float maxControlVoltage = 0;

        /// <summary>
        /// These three counts are static, so they are shared by every instance, and SetSubTypeData
        /// overwrites them. Constructing another AC6610P therefore changes the loop bounds used by
        /// instances that already exist.
        /// </summary>
        public static int availableChannels = 8;
        public static int availableChannels_DI = 16;
        public static int availableChannels_DO = 16;
        public int gain = 1;
        /// <summary>
        /// Both lists hold one entry per channel; the constructor fills them with 10 and 1.
        /// </summary>
        public RemotableFloatList samplingRateList = null;
        public RemotableFloatList gainList = null;

        public Thread startToCheck_ProcessProgressing_Device_ExistanceCheck = null;
        /// <summary>
        /// Signaled while no existence check is running. Connect resets it, the watchdog thread
        /// sets it when it finishes, and StartToConnect waits on it.
        /// </summary>
        public ManualResetEvent notchecking_Device_Existance = new ManualResetEvent(true);

        public Thread startToConnect = null;

        /// <summary>
        /// SetSubTypeData must run before the lists are filled, because the loops are bounded by
        /// availableChannels. The constructor does not return until Connect's connect thread has
        /// finished.
        /// </summary>
        public AC6610P(object parent, Used_Device used_Device)
            : base(parent) // 멤버 변수 초기화
        {
            this.deviceType = enum_DeviceType.AC6610P;

            this.SubType = used_Device.subType;

            this.SetSubTypeData(used_Device);

            this.PCInterfacePos = used_Device.PCInterfacePos;

            this.samplingRateList = new RemotableFloatList(this);
            for (int i = 0; i < availableChannels; i++)
            {
                this.samplingRateList.Add(new RemotableFloat(this.samplingRateList, 10));
            }

            this.gainList = new RemotableFloatList(this);
            for (int i = 0; i < availableChannels; i++)
            {
                this.gainList.Add(new RemotableFloat(this.gainList, 1));
            }

            this.Connect();
        }

        #region Finalize
        [DllImport("AC6610P.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int AC6610P_OpenDevice(int DeviceNum); // OpenDevice(Dev.No)

        [DllImport("AC6610P.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int AC6610P_CloseDevice(int hDevice); // CloseDevice(Device Handle)

        [DllImport("AC6610P.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int AC6610P_AD(int hDevice, int channel, int gain, int ps, int sidi);

        [DllImport("AC6610P.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int AC6610P_DAMode(int hDevice, int dgs0, int dgs1);

        [DllImport("AC6610P.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int AC6610P_DA(int hDevice, int dach, int dadata);

        [DllImport("AC6610P.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int AC6610P_DI(int hDevice);

        [DllImport("AC6610P.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int AC6610P_DO(int hDevice, int iodata);

        /// <summary>
        /// Returns the native handle, or -1 if the mutex is not acquired within 3 seconds. That is
        /// the same value a failed open leaves in hDevice.
        /// </summary>
        public int AC6610P_OpenDevice_ThreadSyn(int DeviceNum)
        {
            if (this.tobeExclusivelyUsed.WaitOne(3 * 1000, true))
            {
                int r = AC6610P_OpenDevice(DeviceNum);
                this.tobeExclusivelyUsed.ReleaseMutex();
                return r;
            }

            return -1;
        }

        /// <summary>
        /// In the bool wrappers, true only means the lock was acquired and the native call was
        /// made. The native return value is discarded.
        /// </summary>
        public bool AC6610P_CloseDevice_ThreadSyn(int hDevice)
        {
            if (this.tobeExclusivelyUsed.WaitOne(3 * 1000, true))
            {
                AC6610P_CloseDevice(hDevice);
                this.tobeExclusivelyUsed.ReleaseMutex();
                return true;
            }
            return false;
        }

        public bool AC6610P_AD_ThreadSyn(int hDevice, int channel, int gain, int ps, int sidi)
        {
            if (this.tobeExclusivelyUsed.WaitOne(3 * 1000, true))
            {
                AC6610P_AD(hDevice, channel, gain, ps, sidi);
                this.tobeExclusivelyUsed.ReleaseMutex();
                return true;
            }
            return false;
        }

        public bool AC6610P_DAMode_ThreadSyn(int hDevice, int dgs0, int dgs1)
        {
            if (this.tobeExclusivelyUsed.WaitOne(3 * 1000, true))
            {
                AC6610P_DAMode(hDevice, dgs0, dgs1);
                this.tobeExclusivelyUsed.ReleaseMutex();
                return true;
            }
            return false;
        }

        public bool AC6610P_DA_ThreadSyn(int hDevice, int dach, int dadata)
        {
            if (this.tobeExclusivelyUsed.WaitOne(3 * 1000, true))
            {
                AC6610P_DA(hDevice, dach, dadata);
                this.tobeExclusivelyUsed.ReleaseMutex();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns 0 when the lock times out, which is the same value as a port with every input
        /// low.
        /// </summary>
        public int AC6610P_DI_ThreadSyn(int hDevice)
        {
            if (this.tobeExclusivelyUsed.WaitOne(3 * 1000, true))
            {
                int r = AC6610P_DI(hDevice);
                this.tobeExclusivelyUsed.ReleaseMutex();
                return r;
            }
            return 0;
        }

        public bool AC6610P_DO_ThreadSyn(int hDevice, int iodata)
        {
            if (this.tobeExclusivelyUsed.WaitOne(3 * 1000, true))
            {
                AC6610P_DO(hDevice, iodata);
                this.tobeExclusivelyUsed.ReleaseMutex();
                return true;
            }
            return false;
        }

        public static bool ExistanceAndAvailable(int pCInterfacePos)
        {
            return false;
        }

        #endregion

        #region Serializable_DeSerializable

        #region SubType에 따른 디바이스 설정

        /// <summary>
        /// Writes the static counts, so the new values apply to all instances at once.
        /// </summary>
        public void SetSubTypeData(Used_Device used_Device)
        {
            availableChannels = used_Device.availableChannels;

            availableChannels_DI = used_Device.availableChannels_DI;
            availableChannels_DO = used_Device.availableChannels_DO;
        }

        /// <summary>
        /// Only the two CE_Control subtypes set a range. For ch8_5V and ch16_10V, the fields keep
        /// whatever values they already hold, which is 0 by default.
        /// </summary>
        public void SetVoltageAndCurrentRange()
        {
            if ((enum_SubType)this.subType == enum_SubType.CE_Control_60KV)
            {
                this.minVoltage = 0;
                this.maxVoltage = 60;
                this.minCurrent = 0;
                this.maxCurrent = 1.2F;
                this.maxControlVoltage = 10;
            }
            else if ((enum_SubType)this.subType == enum_SubType.CE_Control_30KV)
            {
                this.minVoltage = 0;
                this.maxVoltage = 30;
                this.minCurrent = 0;
                this.maxCurrent = 0.5F;
                this.maxControlVoltage = 5;
            }
        }

        #endregion

        /// <summary>
        /// Runs on the finalizer thread and releases the handle through DisConnect if one is still
        /// open.
        /// </summary>
        ~AC6610P() // 소멸자 코드
        {
            this.DisConnect();
        }

        #endregion

        #region Device Task

        public enum enum_DeviceTaskNames
        {
            Start,
            Stop
        }

        public enum enum_SubType
        {
            CE_Control_60KV,
            CE_Control_30KV,
            ch8_5V,
            ch16_10V
        }

        public static bool GetDefault_Auto_DoPeakIdentification(Used_Device used_Device)
        {
            return false;
        }

        #region Deserialize - As device class
        public virtual void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
        }

        public virtual void DeSerialize(string fileFolder, System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter, ModiLogList serializeLogList)
        {
        }

        #endregion

        /// <summary>
        /// 장치의 작업 이름들을 돌려준다.
        /// </summary>
        /// <returns></returns>
        public static string[] GetDeviceTaskNames()
        {
            string[] names = Enum.GetNames(typeof(enum_DeviceTaskNames));
            return names;
        }

        /// <summary>
        /// 장치의 유효성을 검사한다.
        /// </summary>
        /// <returns></returns>
        public override bool IsDeviceValid()
        {
            // An hDevice of -1 marks that no device is open.
            if (this.hDevice != -1) return true;
            return false;
        }
        #endregion

        /// <summary>
        /// Returns true even when no device was found or the open failed, so callers must use
        /// IsDeviceValid to learn the outcome.
        /// </summary>
        public bool Connect()
        {
            if (this.hDevice != -1) return true;

            // This is reset before the process and threads start, so StartToConnect cannot pass
            // its wait before this attempt's check has finished.
            this.notchecking_Device_Existance.Reset();
            this.StartProcess_Device_ExistanceCheck();

            this.startToCheck_ProcessProgressing_Device_ExistanceCheck = new Thread(new ThreadStart(this.StartToCheck_ProcessProgressing_Device_ExistanceCheck));
            this.startToCheck_ProcessProgressing_Device_ExistanceCheck.Priority = ThreadPriority.AboveNormal;
            this.startToCheck_ProcessProgressing_Device_ExistanceCheck.Start();

            // This is reset before the thread starts, so the wait below blocks until this attempt
            // ends rather than returning on an earlier signal.
            this.isNotRunning_startToConnect.Reset();
            this.startToConnect = new Thread(new ThreadStart(this.StartToConnect));
            this.startToConnect.Priority = ThreadPriority.AboveNormal;
            this.startToConnect.Start();

            this.isNotRunning_startToConnect.WaitOne();
            return true;
        }

        public void StartProcess_Device_ExistanceCheck()
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("Device_ExistanceCheck.exe");
            // The checker receives the device type name and the interface position as its
            // arguments.
            startInfo.Arguments = "AC6610P " + this.pCInterfacePos.ToString();
            startInfo.CreateNoWindow = true;
            this.device_ExistanceCheck_Process = Process.Start(startInfo);
        }

        /// <summary>
        /// Polls every 200 ms. If the checker process exits in time, device_Exist is set. Its exit
        /// code is not read, so only exiting within the limit counts as presence.
        /// </summary>
        public void StartToCheck_ProcessProgressing_Device_ExistanceCheck()
        {
            DateTime startTime = DateTime.Now;
            while (true)
            {
                if (this.device_ExistanceCheck_Process.HasExited)
                {
                    this.device_Exist.Set();
                    break;
                }

                // Polls happen at about 0, 200, 400 ms and so on. A process still running when a
                // poll sees more than 1 second elapsed, at about 1.2 s, is killed, a beep sounds
                // and device_Exist is reset.
                if ((DateTime.Now - startTime).TotalSeconds > 1)
                {
                    this.device_ExistanceCheck_Process.Kill();
                    MainForm.Beep(1000, 100);
                    this.device_Exist.Reset();
                    break;
                }

                Thread.Sleep(200);
            }
            // This is set on both branches, so StartToConnect is always released.
            this.notchecking_Device_Existance.Set();
        }

        public void StartToConnect()
        {
            this.notchecking_Device_Existance.WaitOne();

            // Checks the result with a zero timeout, because the watchdog has already finished by
            // this point. The position is passed to the open call unchanged.
            if (!this.device_Exist.WaitOne(0, true))
            {
                this.hDevice = -1;
                this.isNotRunning_startToConnect.Set();
                return;
            }

            this.hDevice = this.AC6610P_OpenDevice_ThreadSyn(this.pCInterfacePos);
            if (this.hDevice == -1)
            {
                this.isNotRunning_startToConnect.Set();
                return;
            }

            // Clears the cached digital outputs and writes them to the port. It then sets analog
            // mode 0,0 and writes 0 to analog channels 0 and 1, so the device starts with every
            // output at zero.
            this.ClearDOutStates(this.dOutStates);
            this.AC6610P_DO_ThreadSyn(this.hDevice, this.GetDoutState_Port(this.dOutStates));
            this.AC6610P_DAMode_ThreadSyn(this.hDevice, 0, 0);
            this.AC6610P_DA_ThreadSyn(this.hDevice, 0, 0);
            this.AC6610P_DA_ThreadSyn(this.hDevice, 1, 0);

            this.isNotRunning_startToConnect.Set();
        }

        public override float GetSamplingRate(int channelIndexIn_Device)
        {
            return this.samplingRateList[channelIndexIn_Device].floatValue;
        }

        /// <summary>
        /// Runs while isNotAskedToStop stays signaled. Each pass reads every channel in order,
        /// stores the value at the buffer's latest index, and advances that index. With 8 channels
        /// and a 20 ms sleep per channel, one full sweep takes at least 160 ms.
        /// </summary>
        public void StartToRun()
        {
            this.isNotRunning_startToRun.Reset();

            while (this.isNotAskedToStop.WaitOne(0, true))
            {
                for (int i = 0; i < availableChannels; i++)
                {
                    this.rawDataBufferList[i].responseAr[this.rawDataBufferList[i].IndexLatestUpdated_Response] = this.GetAD(i);
                    this.rawDataBufferList[i].IndexLatestUpdated_Response += 1;
                    Thread.Sleep(20);
                }
            }

            // Sets the stop event back to signaled once the loop exits, so a later run can start,
            // and then reports that this run has ended.
            this.isNotAskedToStop.Set();
            this.isNotRunning_startToRun.Set();
        }

        public float GetAD(int channelIndexIn_Device)
        {
            float voltage = 0;
            bool r = this.AC6610P_AD_ThreadSyn(this.hDevice, channelIndexIn_Device, 0, 0, 0);
            if (!r) return 0;
            return voltage;
        }

        public static void GetAD(Device device, int channelIndexIn_Device, ref int indexOfRawDetectorPointInDevice, ref float[] responseAr, ref DateTime[] responseDateTimeAr, ref int indexLatestUpdated_Response_Previous, Device.enum_RemoteCallerType remoteCallerType)
        {
        }

        /// <summary>
        /// Blocks, checking once per second, until both inherited ID fields equal the passed
        /// values, and then returns false.
        /// </summary>
        public bool WaitedTriggerCallBack(int channelIndexIn_Device, int parent_randomID, int trigerCallBack_randomID)
        {
            while (true)
            {
                if (this.parent_randomID == parent_randomID && this.trigerCallBack_randomID == trigerCallBack_randomID)
                    return false;

                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Reads the whole port under the lock, and GetDinState extracts this channel's state from
        /// it.
        /// </summary>
        public override int GetDI(int channelIndexIn_Device)
        {
            int diState = this.AC6610P_DI_ThreadSyn(this.hDevice);
            return GetDinState(diState, channelIndexIn_Device);
        }

        /// <summary>
        /// Updates the cached state for one channel and writes the whole port, so the other
        /// channels keep their cached levels. Here, true only means the lock was acquired.
        /// </summary>
        public bool DO(int channelIndexIn_Device, Device.enum_DOState dOState)
        {
            if (dOState == enum_DOState.High) this.dOutStates[channelIndexIn_Device] = 1;
            else this.dOutStates[channelIndexIn_Device] = 0;

            return this.AC6610P_DO_ThreadSyn(this.hDevice, this.GetDoutState_Port(this.dOutStates));
        }

        public int GetDI_PortState()
        {
            return this.AC6610P_DI_ThreadSyn(this.hDevice);
        }

        /// <summary>
        /// Asks the run loop to stop by resetting isNotAskedToStop and polls startToRun every 200
        /// ms until it ends. It then zeroes the outputs before closing. Setting hDevice to -1 makes
        /// a repeat call do nothing.
        /// </summary>
        public void DisConnect()
        {
            if (this.hDevice != -1)
            {
                this.isNotAskedToStop.Reset();
                while (this.startToRun.IsAlive)
                {
                    Thread.Sleep(200);
                }

                this.ClearDOutStates(this.dOutStates);
                this.AC6610P_DO_ThreadSyn(this.hDevice, this.GetDoutState_Port(this.dOutStates));
                this.AC6610P_DA_ThreadSyn(this.hDevice, 0, 0);
                this.AC6610P_DA_ThreadSyn(this.hDevice, 1, 0);
                this.AC6610P_CloseDevice_ThreadSyn(this.hDevice);
                this.hDevice = -1;
            }
        }

        /// <summary>
        /// Example with CE_Control_60KV (range 60, maxControlVoltage 10): a setting of 30 gives
        /// 30/60*10000 = 5000, then 5000/10000*4095 = 2047.5, which the cast truncates to 2047.
        /// </summary>
        public int CalcDAVoltageDataFromVoltage_Setting(float voltage_Setting)
        {
            float controlVoltage = voltage_Setting / (this.maxVoltage - this.minVoltage) * (this.maxControlVoltage * 1000);
            int voltageData = (int)(controlVoltage / 10000d * 4095d);
            return voltageData;
        }

        /// <summary>
        /// Example with CE_Control_30KV (range 0.5, maxControlVoltage 5): a setting of 0.25 gives
        /// 0.25/0.5*5000 = 2500, then 2500/10000*4095 = 1023.75, which truncates to 1023.
        /// </summary>
        public int CalcDAVoltageDataFromCurrent_Setting(float current_Setting)
        {
            float controlVoltage = current_Setting / (this.maxCurrent - this.minCurrent) * (this.maxControlVoltage * 1000);
            int voltageData = (int)(controlVoltage / 10000d * 4095d);
            return voltageData;
        }

        /// <summary>
        /// The inverse of the voltage conversion, with minVoltage added back. Under 60KV, 2047
        /// gives 2047*10000/4095 ≈ 4998.8, and 4998.8/10000*60 ≈ 29.99, so a round trip loses the
        /// truncated fraction.
        /// </summary>
        public float CalcVoltageFrom_DAVoltageData(int voltageData)
        {
            float controlVoltage = voltageData * 10000f / 4095f;
            float voltage = controlVoltage / (this.maxControlVoltage * 1000) * (this.maxVoltage - this.minVoltage) + this.minVoltage;
            return voltage;
        }

        public float CalcCurrentFrom_DAVoltageData(int voltageData)
        {
            float controlVoltage = voltageData * 10000f / 4095f;
            float current = controlVoltage / (this.maxControlVoltage * 1000) * (this.maxCurrent - this.minCurrent) + this.minCurrent;
            // The result is multiplied by 1000. Under 30KV, 1023 gives ≈ 2498.2, then
            // 2498.2/5000*0.5 ≈ 0.2498, which is returned as ≈ 249.8.
            return current * 1000;
        }
    }
}
