/*
 * Controls a six-channel board through native calls in mp401.dll. The constructor takes
 * per-channel sampling rates and gains from the Used_Device, padding missing entries with 80 and
 * 1, and creates one raw-data buffer per channel. It then opens the device on the calling thread
 * through TryToConnect, which clears the digital outputs and runs an offset calibration polled up
 * to 20 times. notTryToConnect is unsignaled while a connect attempt runs, so IsDeviceValid waits
 * up to five seconds for it before judging the handle. GetAD selects a channel, starts a
 * conversion and polls for a reading under the shared mutex, while the digital I/O and DA_Volt
 * calls go to the library directly.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace ChromManager
{
    [Serializable]
    public class MP401 : Device
    {
        public RemotableFloatList samplingRateList = null;
        public RemotableFloatList gainList = null;

        public Thread startToCheck_ProcessProgressing_Device_ExistanceCheck = null;
        public ManualResetEvent notchecking_Device_Existance = new ManualResetEvent(true);

        public Thread startToConnect = null;
        /// <summary>
        /// Signaled whenever no connect attempt is in progress.
        /// </summary>
        public ManualResetEvent notTryToConnect = new ManualResetEvent(true);

        /// <summary>
        /// SetSubTypeData fixes the channel count at 6 before the loops run. For example, a
        /// Used_Device with 4 sampling rates gives channels 0–3 its values and channels 4–5 the
        /// default 80.
        /// </summary>
        public MP401(object parent, Used_Device used_Device)
            : base(parent)
        {
            this.deviceType = enum_DeviceType.MP401;

            this.SubType = used_Device.subType;

            this.SetSubTypeData(used_Device);

            this.PCInterfacePos = used_Device.PCInterfacePos;

            this.samplingRateList = new RemotableFloatList(this);
            for (int i = 0; i < availableChannels; i++)
            {
                if (i < used_Device.samplingRateList.Count)
                    this.samplingRateList.Add(new RemotableFloat(this.samplingRateList, used_Device.samplingRateList[i].floatValue));
                else
                    this.samplingRateList.Add(new RemotableFloat(this.samplingRateList, 80));
            }

            this.gainList = new RemotableFloatList(this);
            for (int i = 0; i < availableChannels; i++)
            {
                if (i < used_Device.gainList.Count)
                    this.gainList.Add(new RemotableFloat(this.gainList, used_Device.gainList[i].floatValue));
                else
                    this.gainList.Add(new RemotableFloat(this.gainList, 1));
            }

            // Appends one raw-data buffer per channel, so the buffer index matches the channel
            // index.
            for (int i = 0; i < availableChannels; i++)
            {
                this.rawDataBufferList.Add(new RawDataBuffer(this.rawDataBufferList));
            }

            // Connects synchronously, so construction can take about 2 seconds if calibration
            // keeps polling.
            this.TryToConnect();
        }

        #region Finalize
        [DllImport("mp401.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int MP401_OpenDevice(int dev_num);

        [DllImport("mp401.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int MP401_CloseDevice(int hDevice);

        [DllImport("mp401.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int MP401_Info(int hDevice, System.Text.StringBuilder modle);

        [DllImport("mp401.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int MP401_ADSET(int hDevice, int channel, int gain, int speed);

        [DllImport("mp401.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int MP401_CAL(int hDevice);

        [DllImport("mp401.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int MP401_CALPOLL(int hDevice);

        [DllImport("mp401.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int MP401_ADDELAY(int hDevice);

        [DllImport("mp401.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int MP401_ADRUN(int hDevice);

        [DllImport("mp401.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int MP401_ADREAD(int hDevice, [Out] int[] addata);

        [DllImport("mp401.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int MP401_DI(int hDevice);

        [DllImport("mp401.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int MP401_DO(int hDevice, int dodata);

        [DllImport("mp401.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int MP401_DA(int hDevice, int channel, int dadata);

        /// <summary>
        /// Returns ch6_24bit for any input, because the enum has only that member.
        /// </summary>
        public static MP401.enum_SubType Get_enum_SubType_MP401(string subType)
        {
            if (subType == MP401.enum_SubType.ch6_24bit.ToString()) return MP401.enum_SubType.ch6_24bit;
            return MP401.enum_SubType.ch6_24bit;
        }

        /// <summary>
        /// Opens a temporary handle and closes it on every path that has one. The position is
        /// 1-based, so 1 opens device number 0. Returns true only when the calibration poll reaches
        /// 0 within 20 tries.
        /// </summary>
        public static bool ExistanceAndAvailable(int pCInterfacePos)
        {
            int hDevice = -1;

            hDevice = MP401_OpenDevice(pCInterfacePos - 1);

            if (hDevice == -1) return false;

            //모델 확인
            // The native call writes the model name into this buffer.
            System.Text.StringBuilder modle = new System.Text.StringBuilder(256);
            MP401_Info(hDevice, modle);
            // A board whose reported model text contains this name is rejected.
            if (modle.ToString().IndexOf("MP9401") > -1)
            {
                MP401_CloseDevice(hDevice);
                return false;
            }

            //채널셋팅
            int r = MP401_ADSET(hDevice, 0, 0, 1);

            // Any nonzero return from the channel setup counts as failure.
            if (r != 0)
            {
                MP401_CloseDevice(hDevice);
                return false;
            }

            //오프셋 교정
            MP401_CAL(hDevice);

            // Polls at most 20 times, with a 100 ms sleep after each poll even on success, so the
            // worst case is about 2 seconds. r keeps the last poll result for the check below.
            for (int i = 0; i < 20; i++)
            {
                r = MP401_CALPOLL(hDevice);
                Thread.Sleep(100);
                if (r == 0) break;
            }

            if (r != 0)
            {
                MP401_CloseDevice(hDevice);
                return false;
            }

            MP401_CloseDevice(hDevice);
            return true;
        }

        #endregion

        #region Device Task

        public enum enum_DeviceTaskNames
        {
            Start,
            Stop
        }

        /// <summary>
        /// Always returns true.
        /// </summary>
        public static bool GetDefault_Auto_DoPeakIdentification()
        {
            return true;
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
        /// 폴링방식으로 장치의 유효성을 검사한다.
        /// </summary>
        /// <returns></returns>
        public override bool IsDeviceValid()
        {
            // Waits up to 5 seconds for a running connect attempt to finish. On timeout it reports
            // the device as invalid, even if a handle exists.
            if (this.notTryToConnect.WaitOne(5 * 1000, true))
            {
                if (this.hDevice != -1) return true;
                return false;
            }
            else return false;
        }

        #endregion

        #region Device method

        public enum enum_SubType
        {
            ch6_24bit
        }

        #region 사용되는 함수들

        /// <summary>
        /// No mutex is taken. For example, 5 V gives 5/10*4095 = 2047.5, which truncates to 2047.
        /// </summary>
        public void DA_Volt(int channel, float voltage_Setting)
        {
            MP401_DA(this.hDevice, channel, (int)(voltage_Setting / 10d * 4095d));
        }

        /// <summary>
        /// Returns 0 if the lock is not acquired within 3 seconds or if no read succeeds.
        /// </summary>
        public float GetAD(int channelIndexIn_Device)
        {
            float voltage = 0;

            if (tobeExclusivelyUsed.WaitOne(3 * 1000, true))
            {
                MP401_ADSET(hDevice, channelIndexIn_Device, 0, 1);
                MP401_ADDELAY(hDevice);
                MP401_ADRUN(hDevice);

                int cnt = 0;
                // The native read fills this buffer, but only element 0 is used.
                int[] foundData = new int[7];

                do
                {
                    Thread.Sleep(50);
                    int r = MP401_ADREAD(hDevice, foundData);
                    if (r == 0)
                    {
                        // Worked values: a raw 8388608 gives 0, 12582912 gives
                        // (4194304*5)/8388608*1000 = 2500, and 0 gives -5000.
                        voltage = (float)(((double)foundData[0] - 8388608d) * 5.0d) / 8388608 * 1000;
                        break;
                    }

                    // cnt runs from 0 to 40 before the loop ends, so there are at most 41 reads
                    // about 50 ms apart, roughly 2 seconds in total.
                    cnt++;
                } while (cnt <= 40);

                tobeExclusivelyUsed.ReleaseMutex();
            }
            return voltage;
        }

        public override int GetDI(int channelIndexIn_Device)
        {
            int diState = MP401_DI(hDevice);
            return GetDinState(diState, channelIndexIn_Device);
        }

        /// <summary>
        /// Reads the port once and splits it into one entry per digital input channel.
        /// </summary>
        public override int[] GetDI_Port()
        {
            int[] diStates = new int[AvailableChannels_DI];

            int diState = MP401_DI(hDevice);

            for (int i = 0; i < AvailableChannels_DI; i++)
            {
                diStates[i] = GetDinState(diState, i);
            }

            return diStates;
        }

        /// <summary>
        /// Updates the cached state for one channel and writes the whole port. Returns true only
        /// when the native call returns 0.
        /// </summary>
        public bool DO(int channelIndexIn_Device, Device.enum_DOState dOState)
        {
            if (dOState == enum_DOState.High) this.dOutStates[channelIndexIn_Device] = 1;
            else this.dOutStates[channelIndexIn_Device] = 0;

            int state = MP401_DO(hDevice, this.GetDoutState_Port(this.dOutStates));
            if (state == 0) return true;
            else return false;
        }

        public int GetDI_PortState()
        {
            int diState = MP401_DI(hDevice);
            return diState;
        }

        #endregion

        #endregion

        /// <summary>
        /// 장치와 연결한다.
        /// </summary>
        public void TryToConnect()
        {
            // Reset on entry so IsDeviceValid waits, and set again on every return path.
            this.notTryToConnect.Reset();

            // If a handle is already open, the device is marked present and no new open is
            // attempted.
            if (this.hDevice != -1)
            {
                this.notTryToConnect.Set();
                this.device_Exist.Set();
                return;
            }

            // The position is 1-based, as in ExistanceAndAvailable, so 1 opens device number 0.
            this.hDevice = MP401_OpenDevice(this.pCInterfacePos - 1);
            if (this.hDevice == -1)
            {
                this.notTryToConnect.Set();
                this.device_Exist.Reset();
                return;
            }

            // Outputs are cleared before channel 0 is selected and calibrated, in the same setup
            // order as ExistanceAndAvailable.
            this.ClearDOutStates(this.dOutStates);
            MP401_DO(this.hDevice, this.GetDoutState_Port(this.dOutStates));

            MP401_ADSET(this.hDevice, 0, 0, 1);
            MP401_CAL(this.hDevice);
            int r = -1;
            for (int i = 0; i < 20; i++)
            {
                r = MP401_CALPOLL(this.hDevice);
                Thread.Sleep(100);
                if (r == 0) break;
            }

            // device_Exist is reset on both failure paths and set only after calibration succeeds.
            if (r != 0)
            {
                // When calibration fails the handle is closed and dropped.
                MP401_CloseDevice(this.hDevice);
                this.hDevice = -1;
                this.notTryToConnect.Set();
                this.device_Exist.Reset();
                return;
            }

            this.device_Exist.Set();
            this.notTryToConnect.Set();
        }

        #region SubType에 따른 디바이스 설정

        public void SetSubTypeData(Used_Device used_Device)
        {
            // The analog channel count is always 6, whatever the Used_Device holds; only the
            // digital counts are copied from it.
            availableChannels = 6;

            availableChannels_DI = used_Device.availableChannels_DI;
            availableChannels_DO = used_Device.availableChannels_DO;
        }

        #endregion

        /// <summary>
        /// Runs on the finalizer thread and closes the handle through DisConnect if one is open.
        /// </summary>
        ~MP401()
        {
            this.DisConnect();
        }

        /// <summary>
        /// Stops any run loop before closing. Setting hDevice to -1 makes a second call do nothing.
        /// </summary>
        public void DisConnect()
        {
            if (this.hDevice != -1)
            {
                //StartToRun를 중지한다.
                this.StopToRun();

                MP401_CloseDevice(this.hDevice);
                this.hDevice = -1;
            }
        }

        public void StopToRun()
        {
            // Acts only if a stop has not already been requested. It resets the event and then
            // waits, with no timeout, until the run loop signals that it has ended.
            if (this.isNotAskedToStop != null && this.isNotAskedToStop.WaitOne(0, true))
            {
                this.isNotAskedToStop.Reset();
                this.isNotRunning_startToRun.WaitOne();
            }
        }
    }
}
