/*
 * Acquires two analog channels and a digital input port from an MP9401 board through mp9401.dll,
 * or through the MP401 API when the device Name is not exactly "MP9401", and offers the board as a
 * Device. The constructor copies the configured channel settings and then calls TryToConnect.
 * TryToConnect opens the board at its interface position minus one, drives the outputs low, sets
 * the speed from channel 0's sampling rate and waits for auto calibration; when that succeeds it
 * starts StartToRun on its own thread. StartToRun keeps writing A/D values, or simulated points,
 * into the per-channel ring buffers in rawDataBufferList, and a timer samples the digital inputs
 * into the same buffers. GetAD_Remotable and WaitedTriggerCallBack copy out whatever arrived since
 * the caller's last index. The tobeExclusivelyUsed mutex serializes A/D access, and
 * ManualResetEvents order the connect, existence-check and stop steps, so DisConnect stops the
 * worker before it closes the handle.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;

namespace ChromManager
{
    /// <summary>
    /// Device for the MP9401 board and, when its Name is "MP401", the MP401 board; hDevice equal to
    /// -1 means no board is open.
    /// </summary>
    [Serializable]
        public class MP9401: Device
    {
        #region Definition

        public enum enum_SubType
        {
            ch2_24bit,
        }

        /// <summary>
        /// Task names returned by GetDeviceTaskNames, in declaration order.
        /// </summary>
        public enum enum_DeviceTaskNames
        {
            Start,
            Stop
        }

        // 디바이스에 대한 자세한 정보는 MP9401_an.chm을 참조
        [DllImport("mp9401.dll", EntryPoint = "MP9401_OpenDevice", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 MP9401_OpenDevice(int dev_num);// 디바이스 초기화 함수. 0^3 의 번호를 가지며 - 모든 기능을 초기화
        [DllImport("mp9401.dll", EntryPoint = "MP9401_CloseDevice", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 MP9401_CloseDevice(Int32 hDevice);// 디바이스를 닫는다. 
        [DllImport("mp9401.dll", EntryPoint = "MP9401_Info", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 MP9401_Info(Int32 hDevice, string modle); //모델명을 얻어온다.
        /// <summary>
        /// TryToConnect and StartToConnect pass 0 or 1 here, chosen from channel 0's sampling rate.
        /// </summary>
        [DllImport("mp9401.dll", EntryPoint = "MP9401_SPEED", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 MP9401_SPEED(Int32 hDevice, Int32 speed);// A/D 속도를 설정
        [DllImport("mp9401.dll", EntryPoint = "MP9401_CAL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 MP9401_CAL(Int32 hDevice);     //오토 영점조정 (AD 들어오는 신호의 영점을 수정한다.)
        /// <summary>
        /// Called repeatedly after MP9401_CAL; the connect code treats a return of 0 as calibration
        /// finished.
        /// </summary>
        [DllImport("mp9401.dll", EntryPoint = "MP9401_POLL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 MP9401_POLL(Int32 hDevice);    //자동 영점 유무를 파악
        [DllImport("mp9401.dll", EntryPoint = "MP9401_ADRUN", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 MP9401_ADRUN(Int32 hDevice);   // A/D를 실행(SPEED 쪽에서 A/D를 수행함)
        /// <summary>
        /// One call returns both channels; a return of 0 means the conversion started by
        /// MP9401_ADRUN is ready, and the raw counts are offset-binary around 8388608, as converted
        /// in GetAD.
        /// </summary>
        [DllImport("mp9401.dll", EntryPoint = "MP9401_ADREAD", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 MP9401_ADREAD(Int32 hDevice, ref Int32 data0, ref Int32 data1);//각 채널의 AD값을 얻어온다.
        [DllImport("mp9401.dll", EntryPoint = "MP9401_DI", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 MP9401_DI(Int32 hDevice);      // 입력을 확인
        [DllImport("mp9401.dll", EntryPoint = "MP9401_DO", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 MP9401_DO(Int32 hDevice, Int32 dodata);     // 출력을 내보냄
        /// <summary>
        /// Used with address 0 and length 24 to store the pump-control tag.
        /// </summary>
        [DllImport("mp9401.dll", EntryPoint = "MP9401_WriteEEPROM", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 MP9401_WriteEEPROM(Int32 hDevice, Int32 address, Int32 length, Byte[] bytes);
        /// <summary>
        /// The [Out] marshaling lets the native side fill the managed array that is passed in.
        /// </summary>
        [DllImport("mp9401.dll", EntryPoint = "MP9401_ReadEEPROM", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 MP9401_ReadEEPROM(Int32 hDevice, Int32 address, Int32 length, [Out] Byte[] bytes);

        #endregion

        #region General Functions

        /// <summary>
        /// Probes whether a board answers at a 1-based position: position 1 opens device number 0.
        /// It returns false when the open gives -1 or the speed call returns nonzero, and closes
        /// the handle only on the success path.
        /// </summary>
        public static bool ExistanceAndAvailable(int pCInterfacePos)
        {
            Int32 hDevice = -1;

            hDevice = MP9401_OpenDevice(pCInterfacePos - 1);
            if (hDevice == -1)
                return false;

            Int32 result = MP9401_SPEED(hDevice, 10);
            if (result != 0)
                return false;

            MP9401_CloseDevice(hDevice);

            return true;
        }

        /// <summary>
        /// Tells whether the board's EEPROM holds the pump-control tag. Pass an open handle to
        /// reuse it, or -1 to have the method open device pCInterfacePos - 1 itself. Only a handle
        /// opened here is closed, so a caller's handle stays open afterwards.
        /// </summary>
        public static bool IsFor_PumpControl(int hDevice, int pCInterfacePos)
        {
            bool needsToCloseDevice = false;
            if (hDevice == -1)
            {
                hDevice = MP9401_OpenDevice(pCInterfacePos - 1);
                if (hDevice != -1)
                    needsToCloseDevice = true;
            }
            if (hDevice == -1)
                return false;

            // Same 24-byte length that SetFor_PumpControl writes.
            Byte[] readData = new Byte[24];
            Int32 result = MP9401_ReadEEPROM(hDevice, 0, 24, readData);

            // The handle is closed before the comparison, so it is released on both outcomes.
            if (needsToCloseDevice)
                MP9401_CloseDevice(hDevice);

            // True only when the read returned 0 and bytes 0 to 17 spell MP9401_PUMPCONTROL in
            // ASCII; bytes 18 to 23 are not compared.
            if (result == 0 && readData[0] == Convert.ToByte(Convert.ToChar("M")) &&
                                  readData[1] == Convert.ToByte(Convert.ToChar("P")) &&
                                  readData[2] == Convert.ToByte(Convert.ToChar("9")) &&
                                  readData[3] == Convert.ToByte(Convert.ToChar("4")) &&
                                  readData[4] == Convert.ToByte(Convert.ToChar("0")) &&
                                  readData[5] == Convert.ToByte(Convert.ToChar("1")) &&
                                  readData[6] == Convert.ToByte(Convert.ToChar("_")) &&
                                  readData[7] == Convert.ToByte(Convert.ToChar("P")) &&
                                  readData[8] == Convert.ToByte(Convert.ToChar("U")) &&
                                  readData[9] == Convert.ToByte(Convert.ToChar("M")) &&
                                  readData[10] == Convert.ToByte(Convert.ToChar("P")) &&
                                  readData[11] == Convert.ToByte(Convert.ToChar("C")) &&
                                  readData[12] == Convert.ToByte(Convert.ToChar("O")) &&
                                  readData[13] == Convert.ToByte(Convert.ToChar("N")) &&
                                  readData[14] == Convert.ToByte(Convert.ToChar("T")) &&
                                  readData[15] == Convert.ToByte(Convert.ToChar("R")) &&
                                  readData[16] == Convert.ToByte(Convert.ToChar("O")) &&
                                  readData[17] == Convert.ToByte(Convert.ToChar("L")))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Writes the tag that IsFor_PumpControl checks for, using the same rule: reuse the handle
        /// passed in, or open one and close it again when -1 is passed.
        /// </summary>
        public static bool SetFor_PumpControl(int hDevice, int pCInterfacePos)
        {
            bool needsToCloseDevice = false;
            if (hDevice == -1)
            {
                hDevice = MP9401_OpenDevice(pCInterfacePos - 1);
                if (hDevice != -1)
                    needsToCloseDevice = true;
            }
            if (hDevice == -1)
                return false;

            // Bytes 18 to 23 keep their default of zero, so the 24-byte block is the 18-character
            // tag followed by six zero bytes.
            Byte[] data = new Byte[24];
            data[0] = Convert.ToByte(Convert.ToChar("M"));
            data[1] = Convert.ToByte(Convert.ToChar("P"));
            data[2] = Convert.ToByte(Convert.ToChar("9"));
            data[3] = Convert.ToByte(Convert.ToChar("4"));
            data[4] = Convert.ToByte(Convert.ToChar("0"));
            data[5] = Convert.ToByte(Convert.ToChar("1"));
            data[6] = Convert.ToByte(Convert.ToChar("_"));
            data[7] = Convert.ToByte(Convert.ToChar("P"));
            data[8] = Convert.ToByte(Convert.ToChar("U"));
            data[9] = Convert.ToByte(Convert.ToChar("M"));
            data[10] = Convert.ToByte(Convert.ToChar("P"));
            data[11] = Convert.ToByte(Convert.ToChar("C"));
            data[12] = Convert.ToByte(Convert.ToChar("O"));
            data[13] = Convert.ToByte(Convert.ToChar("N"));
            data[14] = Convert.ToByte(Convert.ToChar("T"));
            data[15] = Convert.ToByte(Convert.ToChar("R"));
            data[16] = Convert.ToByte(Convert.ToChar("O"));
            data[17] = Convert.ToByte(Convert.ToChar("L"));

            // The result of the write is overwritten by the read-back below.
            Int32 result = MP9401_WriteEEPROM(hDevice, 0, 24, data);

            Byte[] readData = new Byte[24];
            // Success depends only on this read returning 0; the bytes read back are not compared
            // with the bytes written.
            result = MP9401_ReadEEPROM(hDevice, 0, 24, readData);

            if (needsToCloseDevice)
                MP9401_CloseDevice(hDevice);

            if (result != 0)
                return false;

            return true;
        }

        #endregion

        #region Constructor 

        /// <summary>
        /// Copies the name, types and channel counts first, because the loops below size every
        /// per-channel list by availableChannels.
        /// </summary>
        public MP9401(object parent, Used_Device used_Device)
            :base(parent)
        {
            this.deviceType = used_Device.expectedDeviceType;
            this.pCPortType = used_Device.pCPortType;
            this.SubType = used_Device.subType;
            this.Name = used_Device.Name;
            // Needs Name, assigned just above, because SetSubTypeData applies the MP401 channel
            // counts only when Name is "MP401".
            this.SetSubTypeData(used_Device);

            this.PCInterfacePos = used_Device.PCInterfacePos; // MP9401의 경우 Printer Port의 Pos(번호)를 말함.
            // One rate per channel. Configured values are used where the configuration has them,
            // and any extra channel defaults to 10. Example: a configuration with one rate and
            // availableChannels 2 gives [configured rate, 10].
            this.samplingRateList = new RemotableFloatList(this);
            for(int channelIndex = 0; channelIndex < this.availableChannels; channelIndex++)
            {
                if(channelIndex < used_Device.samplingRateList.Count)
                    this.samplingRateList.Add( new RemotableFloat(this.samplingRateList, used_Device.samplingRateList[channelIndex].floatValue));
                else
                    this.samplingRateList.Add(new RemotableFloat(this.samplingRateList, 10));//10Hz로 초기 설정
            }
            // Same fill rule for the gains, with 1 as the default.
            this.gainList = new RemotableFloatList(this);
            for(int channelIndex = 0; channelIndex < this.availableChannels; channelIndex++)
            {
                if(channelIndex < used_Device.gainList.Count)
                    this.gainList.Add( new RemotableFloat(this.gainList, used_Device.gainList[channelIndex].floatValue));
                else
                    this.gainList.Add( new RemotableFloat(this.gainList, 1));
            }

            // One ring buffer per analog channel. StartToRun and the DI timer write to these
            // buffers; GetAD_Remotable and WaitedTriggerCallBack read from them.
            for(int channelIndex = 0; channelIndex < this.availableChannels; channelIndex++)
                this.rawDataBufferList.Add( new RawDataBuffer(this.rawDataBufferList));

            // Connection is tried last, once every list that StartToRun reads exists.
            this.TryToConnect();
        }

        //MP9401 와 MP9401_PumpControl 을 구분한다. 이는 EEPROM에 기록된 정보를 읽어 판단한다
        public void TryToConnect()
        {
            notTryToConnect.Reset();// count back to 0 in order to return false in the IsDeviceValid 

            // A handle that is already open is kept as it is: calibration and starting a new
            // worker thread are both skipped.
            if (hDevice != -1)
            {
                notTryToConnect.Set();// count back to 1 
                device_Exist.Set();
                return;
            }
            // Converts the 1-based position to a 0-based device number; -1 means no board
            // answered.
            hDevice = MP9401_OpenDevice(pCInterfacePos - 1);
            if (hDevice == -1)
            {
                notTryToConnect.Set();// count back to 1
                device_Exist.Reset();
                return;
            }

            // 기본적으로 Low로 출력(해당출력이 있을 경우)
            this.ClearDOutStates(dOutStates);
            // Clears every cached output bit, then writes the combined port value so all outputs
            // start low before acquisition begins.
            MP9401_DO(hDevice, this.GetDoutState_Port(dOutStates));

            // Only channel 0's rate counts, because both branches break on the first pass.
            // Example: a rate of 20 on channel 0 gives 80 and a rate of 5 gives 10, whatever
            // channel 1 holds.
            int samplingRate = 10;
            for (int channelIndex = 0; channelIndex < availableChannels; channelIndex++)
            {
                samplingRate = (int)this.samplingRateList[channelIndex].floatValue;
                if (samplingRate > 10)
                {
                    samplingRate = 80;
                    break;
                }
                else
                {
                    samplingRate = 10;
                    break;
                }
            }

            // Name chooses the API. Exactly "MP9401" uses the mp9401.dll calls and the EEPROM tag
            // check; any other name goes through MP401.
            if (this.Name == "MP9401")
            {
                if (samplingRate <= 10)
                {
                    MP9401_SPEED(hDevice, 0); //분당 10회
                }
                else
                {
                    MP9401_SPEED(hDevice, 1); //분당 80회
                }
                MP9401_CAL(hDevice);//오토 영점조정 (AD 들어오는 신호의 영점을 수정한다.)

                //Start여도 영점 조정이 안된 상태면 Start가 될 때까지 대기(아주 길진 않다)
                int result = 1;
                int waitValue = 0;
                // This loop stops after about 200 polls (about 40 s). The waitValue > 200 test
                // below then rejects calibrations that took over 200 polls.
                while (result != 0 && waitValue <= 200)
                {
                    result = MP9401_POLL(hDevice);
                    waitValue++;
                    Thread.Sleep(200);
                }
                // 200회 이상 대기했으면 Exit
                if (waitValue > 200)
                {
                    // On calibration timeout the device is reported absent, and no worker thread
                    // is started.
                    hDevice = -1;
                    notTryToConnect.Set();
                    device_Exist.Reset();
                    return;
                }

                // Called with the open handle, so IsFor_PumpControl leaves it open for
                // acquisition.
                this.pumpControl = IsFor_PumpControl(hDevice, pCInterfacePos);
            }
            else
            {
                // MP401 세팅에 대한 자세한 정보는 MP9201_ch2_24bit_ThermoCpl_an.chm을 참조(MP9201 API를 표준으로 기술)
                MP401.MP401_DO(hDevice, this.GetDoutState_Port(dOutStates));
                int result = -1;
                result = MP401.MP401_DA(hDevice, 0, 0);
                MP401.MP401_DA(hDevice, 0, 1);

                // Same 10-or-less threshold as the MP9401 branch.
                if (samplingRate <= 10)
                {
                    MP401.MP401_ADSET(hDevice, 0, 0, 0); // 10Sps 설정(100Sps이상에 대해서는 80Sps가 권장됨)
                }
                else
                {
                    MP401.MP401_ADSET(hDevice, 0, 0, 1); // 80Sps 설정(100Sps이상에 대해서는 80Sps가 권장됨)
                }

                MP401.MP401_CAL(hDevice);// 영점잡기

                // Status의 0x80비트가 0이 될때까지 기다림. Status의 0x80 비트가 1이면, MP9201이 명령을 수행하는 중이고 0이면 수행이 끝난것임.
                // MP9201의 Status 비트의 내용 : 6666 5555 4444 3333  2222 1111 0000 0000
                //                               7654 3210 9876 0543  2109 8765 4321 0987
                //                               ---- ---- ---- --b-  XXXX bbbb ---- ----
                //                               XXXX : MP9201 ID Code, bbbb : Software버전
                //                               기타 : MP9201 명령수행중
                //                               byte0 : 명령수행중(0x80일경우), byte1-2 : 실제 AD에 들어오는 값
                //                               따라서 MP9201_CalPoll에 들어가는 Status값은 0x80 또는 0이다.
                for (int waitValue = 0; waitValue < 20; waitValue++)
                {
                    result = MP401.MP401_CALPOLL(hDevice);// byte0 이 80이면 계속 대기. 0이면 빠져나감.
                    System.Threading.Thread.Sleep(100);
                    if (result == 0)//이 비트가 0이면 영점잡기가 끝난 것이다.
                        break;
                }
                // After at most 20 polls about 100 ms apart, roughly 2 s in all, a nonzero status
                // means calibration did not finish. The board is then reported absent, as in the
                // MP9401 branch.
                if (result != 0)
                {
                    hDevice = -1;
                    notTryToConnect.Set();
                    device_Exist.Reset();
                    return;
                }
            }

            // Acquisition runs on its own thread at highest priority. The thread starts before
            // device_Exist and notTryToConnect are set, so a waiting IsDeviceValid returns only
            // after the worker exists.
            startToRun = new Thread(new ThreadStart(StartToRun));
            startToRun.Priority = ThreadPriority.Highest;
            startToRun.Start(); // 별도의 스레드에서 device로 부터 데이타를 가져옴.

            // Setting notTryToConnect last releases any IsDeviceValid caller that is waiting on
            // it.
            device_Exist.Set();
            notTryToConnect.Set();
        }

        /// <summary>
        /// Takes the channel counts from the configuration. The name MP401 overrides them with 2
        /// analog channels, 8 digital inputs and 8 digital outputs, so Name must be set before this
        /// call.
        /// </summary>
        public void SetSubTypeData(Used_Device used_Device)
        {
            this.availableChannels = used_Device.availableChannels;
            this.availableChannels_DI = used_Device.availableChannels_DI;
            this.availableChannels_DO = used_Device.availableChannels_DO;
            if (this.Name == "MP401")
            {
                // MP401은 채널 구성이 다름
                this.availableChannels = 2;
                this.availableChannels_DI = 8;
                this.availableChannels_DO = 8;
            }
        }

        /// <summary>
        /// Finalizer: stops the worker and closes the handle through DisConnect when a handle is
        /// still open.
        /// </summary>
        ~MP9401()
        {
            this.DisConnect();
        }

        #endregion

        #region static function

        /// <summary>
        /// Returns true for every configuration; the argument is not read.
        /// </summary>
        public static bool GetDefault_Auto_DoPeakIdentification(Used_Device used_Device)
        {
            return true;
        }

        #endregion

        #region Serializable

        public virtual void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
        }

        public virtual void DeSerialize(string fileFolder, System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter, ModiLogList serializeLogList)
        {
        }

        #endregion

        #region property
        #endregion

        #region public field

        /// <summary>
        /// Returns {"Start", "Stop"} from enum_DeviceTaskNames.
        /// </summary>
        public static string[] GetDeviceTaskNames()
        {
            string[] deviceTaskNames = Enum.GetNames(typeof(enum_DeviceTaskNames));

            return deviceTaskNames;
        }

        #endregion

        #region public field
        #endregion

        #region private or protected field

        /// <summary>
        /// Per-channel sampling rates, indexed like rawDataBufferList. Channel 0's value sets the
        /// board speed and the pause between passes in StartToRun.
        /// </summary>
        public RemotableFloatList samplingRateList = null;
        public RemotableFloatList gainList = null;

        /// <summary>
        /// Simulation state for channel 0; the next five fields hold the same state for channel 1.
        /// StartToSimulation sets it, and StartToRun replaces real samples with list points while
        /// the flag is true and points remain.
        /// </summary>
        public bool simulationTesting_ch0 = false;
        public DetectorPointList detectorPointList_StartToSimulation_ch0 = null;
        public float gainOfSignal_StartToSimulation_ch0 = 1f;
        public int curIndex_detectorPointList_StartToSimulation_ch0 = 0;
        /// <summary>
        /// Time zero for simulated points; each point's time is read as minutes after this value.
        /// </summary>
        public DateTime dateTime_StartToSimulation_ch0 = DateTime.Now;
        public bool simulationTesting_ch1 = false;
        public DetectorPointList detectorPointList_StartToSimulation_ch1 = null;
        public float gainOfSignal_StartToSimulation_ch1 = 1f;
        public int curIndex_detectorPointList_StartToSimulation_ch1 = 0;
        public DateTime dateTime_StartToSimulation_ch1 = DateTime.Now;
        #endregion

        #region public method

        //강제적으로 연결 시도를 multithreading을 만들어 실행시킨다.
        public System.Threading.Thread startToCheck_ProcessProgressing_Device_ExistanceCheck = null;
        /// <summary>
        /// Signaled while no existence check is running. Connect resets it and the watcher thread
        /// sets it, which lets StartToConnect go on.
        /// </summary>
        public System.Threading.ManualResetEvent notchecking_Device_Existance = new System.Threading.ManualResetEvent(true);
        /// <summary>
        /// Returns at once when a handle is open. Otherwise it starts the external presence check,
        /// a watcher thread for it and the connect thread, then blocks until StartToConnect signals
        /// isNotRunning_startToConnect. It returns true in every case, so the outcome must be read
        /// from IsDeviceValid or hDevice.
        /// </summary>
        public bool Connect()
        {
            if (hDevice != -1)
                return true;

            notchecking_Device_Existance.Reset();
            // The process must exist before the watcher thread starts, because the watcher reads
            // device_ExistanceCheck_Process right away.
            StartProcess_Device_ExistanceCheck();
            startToCheck_ProcessProgressing_Device_ExistanceCheck = new Thread(new ThreadStart(StartToCheck_ProcessProgressing_Device_ExistanceCheck));
            startToCheck_ProcessProgressing_Device_ExistanceCheck.Priority = ThreadPriority.AboveNormal;
            startToCheck_ProcessProgressing_Device_ExistanceCheck.Start();

            isNotRunning_startToConnect.Reset();
            this.startToConnect = new Thread(new ThreadStart(StartToConnect));
            this.startToConnect.Priority = ThreadPriority.AboveNormal;
            this.startToConnect.Start();

            isNotRunning_startToConnect.WaitOne();

            return true;
        }

        /// <summary>
        /// Runs Device_ExistanceCheck.exe with arguments such as "MP9401 1" for position 1, without
        /// a console window, and keeps the Process object for the watcher.
        /// </summary>
        public void StartProcess_Device_ExistanceCheck()
        {
            ProcessStartInfo psi = new ProcessStartInfo(@"Device_ExistanceCheck.exe");
            psi.Arguments = "MP9401" + " " + this.pCInterfacePos.ToString();
            psi.CreateNoWindow = true; //콘솔창을 띄우지 않는다.
            device_ExistanceCheck_Process = Process.Start(psi);
        }

        /// <summary>
        /// Counts the device as present when the helper exits within about a second. It checks
        /// every 200 ms; once more than 1 s has passed, a still-running process is killed and
        /// device_Exist is reset. The exit code is not read. Example: a helper that exits at 0.5 s
        /// is seen at the next check and sets device_Exist.
        /// </summary>
        public void StartToCheck_ProcessProgressing_Device_ExistanceCheck()
        {
            DateTime startTime = DateTime.Now;
            while (true)
            {
                if ((DateTime.Now - startTime).TotalSeconds > 1)
                {
                    if (!device_ExistanceCheck_Process.HasExited)
                    {
                        device_ExistanceCheck_Process.Kill();
                        device_Exist.Reset();
                        break;
                    }
                }

                if (device_ExistanceCheck_Process.HasExited)
                {
                    device_Exist.Set();
                    break;
                }
                else
                { //다 못한 경우 0.2초 간 대기 
                    System.Threading.Thread.Sleep(200);
                }
            }
            // Set on both outcomes, so StartToConnect never waits on a check that has already
            // finished.
            notchecking_Device_Existance.Set();
        }

        /// <summary>
        /// Signaled except while TryToConnect runs; IsDeviceValid waits on it for up to 5 s.
        /// </summary>
        public System.Threading.ManualResetEvent notTryToConnect = new System.Threading.ManualResetEvent(true);
        public System.Threading.Thread startToConnect = null;
        /// <summary>
        /// Thread body for Connect. It waits for the existence check, then opens the board, clears
        /// the outputs, sets the speed, calibrates and starts StartToRun, like the MP9401 branch of
        /// TryToConnect. It always uses the mp9401.dll calls and touches neither the pump-control
        /// tag, device_Exist nor notTryToConnect. Every exit path sets isNotRunning_startToConnect
        /// so that Connect's wait ends.
        /// </summary>
        public void StartToConnect()
        {
            //Device_ExistanceCheck가 끝날 때까지 기다린다.
            notchecking_Device_Existance.WaitOne();
            //지정된 시간에 Device_ExistanceCheck에서 기록한 존재 여부를 읽는다.
            if (!device_Exist.WaitOne(0, true))
            {// device가 존재하지 않음
                // device_Exist is only tested, with a 0 timeout; a reset event means the helper
                // timed out or the check failed.
                hDevice = -1;
                isNotRunning_startToConnect.Set();
                return;
            }

            //현재 지정된 시리얼 번호의 Device에 연결이 되어 있는지 검토해 본다.
            hDevice = MP9401.MP9401_OpenDevice(this.pCInterfacePos - 1);
            if (hDevice == -1)
            {
                isNotRunning_startToConnect.Set();
                return;
            }

            // 기본적으로 Low로 출력(해당출력이 있을 경우)
            this.ClearDOutStates(dOutStates);
            MP9401_DO(hDevice, this.GetDoutState_Port(dOutStates));

            int samplingRate = 10;
            // Same rule as in TryToConnect: channel 0 alone decides between 10 and 80.
            for (int channelIndex = 0; channelIndex < availableChannels; channelIndex++)
            {
                samplingRate = (int)this.samplingRateList[channelIndex].floatValue;
                if (samplingRate > 10)
                {
                    samplingRate = 80;
                    break;
                }
                else
                {
                    samplingRate = 10;
                    break;
                }
            }
            if (samplingRate <= 10)
            {
                MP9401_SPEED(hDevice, 0); //분당 10회
            }
            else
            {
                MP9401_SPEED(hDevice, 1); //분당 80회
            }
            MP9401_CAL(hDevice);//오토 영점조정 (AD 들어오는 신호의 영점을 수정한다.)

            //Start여도 영점 조정이 안된 상태면 Start가 될 때까지 대기(아주 길진 않다)
            int result = 1;
            int waitValue = 0;
            // Polls until MP9401_POLL returns 0, for at most 201 polls 200 ms apart.
            while (result != 0 && waitValue <= 200)
            {
                result = MP9401_POLL(hDevice);
                waitValue++;
                Thread.Sleep(200);
            }
            // 200회 이상 대기했으면 Exit
            if (waitValue > 200)
            {
                // Calibration timed out, so the connect ends with no handle and no worker thread.
                hDevice = -1;
                isNotRunning_startToConnect.Set();
                return;
            }

            startToRun = new Thread(new ThreadStart(StartToRun));
            startToRun.Priority = ThreadPriority.Highest;
            startToRun.Start(); // 별도의 스레드에서 device로 부터 데이타를 가져옴.

            isNotRunning_startToConnect.Set();
        }

        /// <summary>
        /// Waits up to 5 s for any TryToConnect in progress to finish, then reports whether a
        /// handle is open. A timed-out wait returns false even when a handle exists.
        /// </summary>
        public override bool IsDeviceValid()
        {
            bool result = notTryToConnect.WaitOne(5000, true);
            if (result)
            {
                if (hDevice != -1)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }
        
        /// <summary>
        /// Returns the configured rate, not the speed setting chosen from it. Example: a configured
        /// 20 returns 20, while the board runs at its 80 setting.
        /// </summary>
        public override float GetSamplingRate(int channelIndexIn_Device)
        {
            return samplingRateList[channelIndexIn_Device].floatValue;
        }

        // 별도의 thread에서 수행됨. AD를 통하여 입력되는 정보를 모니터 하거나 harddisk에 저장한다.
        public void StartToRun()
        {
            // Marks the loop as wanted and running. StopToRun resets isNotAskedToStop and waits on
            // isNotRunning_startToRun, which is set when this method ends.
            this.isNotAskedToStop.Set();
            this.isNotRunning_startToRun.Reset();

            // Each start puts the newest-sample index of every channel back at slot 0.
            for(int channelIndex = 0; channelIndex < availableChannels; channelIndex++)
                this.rawDataBufferList[channelIndex].IndexLatestUpdated_Response = 0;

            // Nominal spacing in milliseconds: 1000 / rate up to a rate of 10 (5 gives 200, 10
            // gives 100), and a fixed 1500 above 10.
            for (int channelIndex = 0; channelIndex < availableChannels; channelIndex++)
            {
                int samplingRate = (int)this.samplingRateList[channelIndex].floatValue;
                if (samplingRate <= 10)
                    rawDataBufferList[channelIndex].dataInterval_Response = 1000 / samplingRate;// milli sec.
                else
                    rawDataBufferList[channelIndex].dataInterval_Response = 1500;
            }

            // Start 동안 di의 값을 memoryDataBuffer에 저장(1000ms/interval) 값만큼 데이타가 쌓이면 이전 데이타를 지우고 현재 데이타를 저장하게됨.
            this.GetDI_Port(); // first data.
            // DI timestamps start at the current time, so readers see a fresh time before the
            // first timer tick.
            for (int channelIndex = 0; channelIndex < this.availableChannels; channelIndex++)
                this.rawDataBufferList[channelIndex].dateTimeLatestUpdated_Di = DateTime.Now;
            // A timer samples the digital inputs on pool threads alongside this loop; it is
            // disabled and disposed when the loop ends.
            ObjectTimer diTimeTimer = new ObjectTimer(1, this);// 일정시간 간격의 한번씩 실행
            diTimeTimer.AutoReset = true;
            diTimeTimer.Elapsed += new System.Timers.ElapsedEventHandler(diTimeTimer_Elapsed);
            diTimeTimer.Enabled = true;

            // Runs until StopToRun resets isNotAskedToStop; the 0 timeout means this test never
            // blocks.
            while (this.isNotAskedToStop.WaitOne(0, true))
            {
                float adValue_0 = 0, adValue_1 = 0;
                bool adResult = true;
                // MP9401 reads both channels in one conversion. Other names read each channel
                // through GetAD_MP401, which gives 0 on timeout and has no failure flag, so
                // adResult stays true for them.
                if (this.Name == "MP9401")
                    adResult = this.GetAD(ref adValue_0, ref adValue_1);
                else
                {
                    adValue_0 = this.GetAD_MP401(0);
                    adValue_1 = this.GetAD_MP401(1);
                }

                // A failed MP9401 read stores nothing for either channel on this pass.
                if (adResult == true)
                {
                    for (int channelIndex = 0; channelIndex < availableChannels; channelIndex++)
                    {
                        if (channelIndex == 0)
                        {
                            // Real data is used when simulation is off or its list is used up. The
                            // flag is tested first, so the list is not read while simulation is
                            // off.
                            if (this.simulationTesting_ch0 == false || this.curIndex_detectorPointList_StartToSimulation_ch0 >= this.detectorPointList_StartToSimulation_ch0.Count)
                            {
                                //* 그래픽 및 HardDisk에 AD값을 쓴다.
                                this.rawDataBufferList[channelIndex].responseAr[rawDataBufferList[channelIndex].NextIndexToUpdated_Response] = adValue_0;
                                this.rawDataBufferList[channelIndex].responseDateTimeAr[rawDataBufferList[channelIndex].NextIndexToUpdated_Response] = DateTime.Now;
                            }
                            else
                            {
                                float simulationTime = detectorPointList_StartToSimulation_ch0[this.curIndex_detectorPointList_StartToSimulation_ch0].time;
                                // Points with negative time are skipped. If all the remaining
                                // points are negative, the index reaches Count and no sample is
                                // written for this channel on this pass.
                                while (simulationTime < 0)
                                {
                                    this.curIndex_detectorPointList_StartToSimulation_ch0++;
                                    if (this.curIndex_detectorPointList_StartToSimulation_ch0 >= this.detectorPointList_StartToSimulation_ch0.Count)
                                        break;
                                    simulationTime = detectorPointList_StartToSimulation_ch0[this.curIndex_detectorPointList_StartToSimulation_ch0].time;
                                }
                                // continue skips the IndexLatestUpdated_Response update below, so
                                // readers see no new sample for this channel.
                                if (this.curIndex_detectorPointList_StartToSimulation_ch0 >= this.detectorPointList_StartToSimulation_ch0.Count)
                                    continue;
                                float simulationResponse = detectorPointList_StartToSimulation_ch0[this.curIndex_detectorPointList_StartToSimulation_ch0].response;
                                this.rawDataBufferList[channelIndex].responseAr[rawDataBufferList[channelIndex].NextIndexToUpdated_Response] = simulationResponse * this.gainOfSignal_StartToSimulation_ch0;
                                // Example: a point with time 1.5 is stamped 90 s after
                                // StartToSimulation, and a response of 2 with gain 3 is stored as
                                // 6.
                                this.rawDataBufferList[channelIndex].responseDateTimeAr[rawDataBufferList[channelIndex].NextIndexToUpdated_Response] = this.dateTime_StartToSimulation_ch0 + TimeSpan.FromMinutes(simulationTime);
                                this.curIndex_detectorPointList_StartToSimulation_ch0++;
                            }
                        }
                        else
                        {
                            // Every channel index other than 0 takes this branch, with adValue_1
                            // and the ch1 simulation fields.
                            if (this.simulationTesting_ch1 == false || this.curIndex_detectorPointList_StartToSimulation_ch1 >= this.detectorPointList_StartToSimulation_ch1.Count)
                            {
                                //* 그래픽 및 HardDisk에 AD값을 쓴다.
                                this.rawDataBufferList[channelIndex].responseAr[rawDataBufferList[channelIndex].NextIndexToUpdated_Response] = adValue_1;
                                this.rawDataBufferList[channelIndex].responseDateTimeAr[rawDataBufferList[channelIndex].NextIndexToUpdated_Response] = DateTime.Now;
                            }
                            else
                            {
                                float simulationTime = detectorPointList_StartToSimulation_ch1[this.curIndex_detectorPointList_StartToSimulation_ch1].time;
                                while (simulationTime < 0)
                                {
                                    this.curIndex_detectorPointList_StartToSimulation_ch1++;
                                    if (this.curIndex_detectorPointList_StartToSimulation_ch1 >= this.detectorPointList_StartToSimulation_ch1.Count)
                                        break;
                                    simulationTime = detectorPointList_StartToSimulation_ch1[this.curIndex_detectorPointList_StartToSimulation_ch1].time;
                                }
                                if (this.curIndex_detectorPointList_StartToSimulation_ch1 >= this.detectorPointList_StartToSimulation_ch1.Count)
                                    continue;
                                float simulationResponse = detectorPointList_StartToSimulation_ch1[this.curIndex_detectorPointList_StartToSimulation_ch1].response;
                                this.rawDataBufferList[channelIndex].responseAr[rawDataBufferList[channelIndex].NextIndexToUpdated_Response] = simulationResponse * this.gainOfSignal_StartToSimulation_ch1;
                                this.rawDataBufferList[channelIndex].responseDateTimeAr[rawDataBufferList[channelIndex].NextIndexToUpdated_Response] = this.dateTime_StartToSimulation_ch1 + TimeSpan.FromMinutes(simulationTime);
                                this.curIndex_detectorPointList_StartToSimulation_ch1++;
                            }

                        }
                        // Publishes the slot just written; readers take it as the newest valid
                        // sample.
                        this.rawDataBufferList[channelIndex].IndexLatestUpdated_Response = this.rawDataBufferList[channelIndex].NextIndexToUpdated_Response;
                    }
                }
                
                // Channel 0's rate sets the pacing: 400 ms per pass up to a rate of 10, otherwise
                // 1 ms, on top of the time spent waiting for the conversion.
                int samplingRate = (int)this.samplingRateList[0].floatValue;
                if (samplingRate <= 10)
                    Thread.Sleep(400);// 400 ms 단위로 Schedule
                else
                    Thread.Sleep(1);// 1 ms 단위로 Schedule
            }
            // The timer is disabled before isNotRunning_startToRun is set, so StopToRun returns
            // only after the timer is switched off.
            diTimeTimer.Enabled = false;
            diTimeTimer.Dispose();
            this.isNotRunning_startToRun.Set();
        }

        /// <summary>
        /// Starts replaying detectorPointList on channel 0 or 1 with the given gain, from the first
        /// point, with the current time as time zero; other channel indexes are ignored. The flag
        /// is set last, after the list, index and start time are in place.
        /// </summary>
        public void StartToSimulation(DetectorPointList detectorPointList, int channelIndex, float gainOfSignal)
        {
            if(channelIndex == 0)
            {
                this.detectorPointList_StartToSimulation_ch0 = detectorPointList;
                this.gainOfSignal_StartToSimulation_ch0 = gainOfSignal;
                this.curIndex_detectorPointList_StartToSimulation_ch0 = 0;
                this.dateTime_StartToSimulation_ch0 = DateTime.Now;
                this.simulationTesting_ch0 = true;
            }
            else if(channelIndex == 1)
            {
                this.detectorPointList_StartToSimulation_ch1 = detectorPointList;
                this.gainOfSignal_StartToSimulation_ch1 = gainOfSignal;
                this.curIndex_detectorPointList_StartToSimulation_ch1 = 0;
                this.dateTime_StartToSimulation_ch1 = DateTime.Now;
                this.simulationTesting_ch1 = true;
            }
        }
        /// <summary>
        /// Ends the replay so StartToRun goes back to real A/D values. The flag is cleared before
        /// the list is nulled, and StartToRun tests the flag first.
        /// </summary>
        public void StopToSimulation(int channelIndex)
        {
            if(channelIndex == 0)
            {
                this.simulationTesting_ch0 = false;
                this.detectorPointList_StartToSimulation_ch0 = null;
            }
            else if(channelIndex == 1)
            {
                this.simulationTesting_ch1 = false;
                this.detectorPointList_StartToSimulation_ch1 = null;
            }
        }

        /// <summary>
        /// Lets only one DI timer tick run at a time.
        /// </summary>
        public System.Threading.Mutex exclusivelyUsed_diTimeTimer_Elapsed = new Mutex();
        /// <summary>
        /// Timer handler. With a 0 timeout it skips the tick outright while the previous tick still
        /// holds the mutex; otherwise it reads the DI port once and stores one entry per analog
        /// channel.
        /// </summary>
        public void diTimeTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (exclusivelyUsed_diTimeTimer_Elapsed.WaitOne(0, true))
            {
                int[] diPortData = this.GetDI_Port();
                for (int channelIndex = 0; channelIndex < availableChannels; channelIndex++)
                {
                    // Inverted: a state of 0 is stored as 1 in both diAr and diAr_Changed, and any
                    // other state as 0. WaitedTriggerCallBack looks for these 1 entries.
                    if (diPortData[channelIndex] == 0)
                    {
                        rawDataBufferList[channelIndex].diAr[rawDataBufferList[channelIndex].NextIndexToUpdated_Di] = 1;
                        rawDataBufferList[channelIndex].diAr_Changed[rawDataBufferList[channelIndex].NextIndexToUpdated_Di] = 1;
                    }
                    else
                    {
                        rawDataBufferList[channelIndex].diAr[rawDataBufferList[channelIndex].NextIndexToUpdated_Di] = 0;//low
                        rawDataBufferList[channelIndex].diAr_Changed[rawDataBufferList[channelIndex].NextIndexToUpdated_Di] = 0;
                    }
                    rawDataBufferList[channelIndex].IndexLatestUpdated_Di = rawDataBufferList[channelIndex].NextIndexToUpdated_Di;
                    rawDataBufferList[channelIndex].dateTimeLatestUpdated_Di = DateTime.Now;
                }
                exclusivelyUsed_diTimeTimer_Elapsed.ReleaseMutex();
            }
        }

        /// <summary>
        /// Reads one MP401 channel in millivolts. It selects the channel, starts a conversion and
        /// polls ADREAD every 50 ms, up to 41 times (about 2 s). It returns 0 when the mutex is not
        /// obtained within 3 s or no data becomes ready.
        /// </summary>
        public float GetAD_MP401(int channelIndexIn_Device)
        {
            float rt_value = 0;//mili Volt Sign

            if (this.tobeExclusivelyUsed.WaitOne(3000, true))
            {
                // 0'th AD Channel. 범위는 5V. 23 bit. 따라서 범위는 -8388608 (0x800000)~(+8388607).
                MP401.MP401_ADSET(this.hDevice, channelIndexIn_Device, 0, 1);
                MP401.MP401_ADDELAY(this.hDevice);
                MP401.MP401_ADRUN(this.hDevice);
                Int32 i = 0;
                Int32[] adData = new Int32[7];
                do
                {
                    System.Threading.Thread.Sleep(50);
                    if (MP401.MP401_ADREAD(this.hDevice, adData) == 0)
                    {// 0이면 Data Ready가 된 경우임.
                        // Converts offset-binary counts to millivolts over ±5000: raw 8388608
                        // gives 0, 0 gives -5000, and 12582912 gives 2500.
                        rt_value = (float)((adData[0] - 8388608) * 5.0) / 8388608f * 1000f; //mili Volt Sign
                        break;
                    }
                    i++;
                }
                while (i <= 40);

                tobeExclusivelyUsed.ReleaseMutex();
            }
            return rt_value;
        }

        /// <summary>
        /// Single-channel form of the MP9401 read. One conversion fills both channels and only the
        /// requested one is returned: index 0 gives channel 0, any other index gives channel 1. A
        /// mutex timeout or no ready data returns 0, the same as a real 0 mV.
        /// </summary>
        public float GetAD(int channelIndexIn_Device)
        {
            float adData0 = 0;
            float adData1 = 0;

            if (this.tobeExclusivelyUsed.WaitOne(3000, true))
            {
                //device의 data가 ready 상태가 될때 까지, 시간이 걸리는 부분으로 thread를 별도로 수행하여 UI가 프리즈될
                MP9401.MP9401_ADRUN(this.hDevice);
                int tmpData0 = 0, tmpData1 = 0;

                Int32 i = 0;
                do
                {
                    // Polls every 5 ms for up to 1001 tries, about 5 s plus the time the calls
                    // take.
                    System.Threading.Thread.Sleep(5);
                    if (MP9401.MP9401_ADREAD(this.hDevice, ref tmpData0, ref tmpData1) == 0)
                    {// 0이면 Data Ready가 된 경우임.
                        // Counts centred on 8388608 map to ±1250 mV: 8388608 gives 0, 4194304
                        // gives -625, and 12582912 gives 625.
                        adData0 = (tmpData0 - 8388608) / 8388608f * 1250f;  // mili Volt Sign
                        adData1 = (tmpData1 - 8388608) / 8388608f * 1250f;  // mili Volt Sign
                        break;
                    }
                    i++;
                }
                while (i <= 1000);
                this.tobeExclusivelyUsed.ReleaseMutex();
            }
            if (channelIndexIn_Device == 0)
                return adData0;
            else
                return adData1;
        }

        /// <summary>
        /// Same conversion, but it reports success. It returns true only when the mutex was
        /// obtained within 3 s and data became ready; on failure the ref arguments keep their
        /// incoming values. StartToRun uses the result to skip storing a sample.
        /// </summary>
        public bool GetAD(ref float ad_volt_0, ref float ad_volt_1)
        {
            if (this.tobeExclusivelyUsed.WaitOne(3000, true))
            {
                //device의 data가 ready 상태가 될때 까지, 시간이 걸리는 부분으로 thread를 별도로 수행하여 UI가 프리즈될
                MP9401.MP9401_ADRUN(this.hDevice);
                int tmpData0 = 0, tmpData1 = 0;
                bool isDataReady = false;

                Int32 i = 0;
                do
                {
                    System.Threading.Thread.Sleep(5);
                    if (MP9401.MP9401_ADREAD(this.hDevice, ref tmpData0, ref tmpData1) == 0)
                    {// 0이면 Data Ready가 된 경우임.
                        ad_volt_0 = (tmpData0 - 8388608) / 8388608f * 1250f;  // mili Volt Sign
                        ad_volt_1 = (tmpData1 - 8388608) / 8388608f * 1250f;  // mili Volt Sign
                        isDataReady = true;
                        break;
                    }
                    i++;
                }
                while (i <= 1000);
                // The mutex is released before the result check, so both exits free the board.
                this.tobeExclusivelyUsed.ReleaseMutex();
                if (!isDataReady)
                    return false;
            }
            else
                return false;

            return true;
        }

        /// <summary>
        /// Caller-side wrapper: passes the caller's read state to GetAD_Remotable and copies the
        /// four-slot result back into the ref arguments. On an exception it beeps, shows two
        /// message boxes and leaves every ref argument unchanged. The cast to MP9401 sits outside
        /// the try block.
        /// </summary>
        public static void GetAD(Device device,
                                  int channelIndexIn_Device,
                                  ref int indexOfRawDetectorPointInDevice,
                                  ref float[] responseAr,
                                  ref DateTime[] responseDateTimeAr,
                                  ref int indexLatestUpdated_Response_Previous,
                                  enum_RemoteCallerType remoteCallerType)
        {
            MP9401 mP9401 = (MP9401)device;
            object[] returnObjectAr = null;
            try
            {
                returnObjectAr = mP9401.GetAD_Remotable(channelIndexIn_Device, indexOfRawDetectorPointInDevice, indexLatestUpdated_Response_Previous, remoteCallerType);
            }
            catch (Exception exception)
            {
                MainForm.Beep(2000, 2000);
                MessageBox.Show("MP9401 -- GetAD(Device device ...Exception");
                MessageBox.Show(exception.ToString());
                return;
            }

            // Slot order must match Get_obAr_GetAD: 0 is the next read index, 1 the values, 2 the
            // timestamps, and 3 the newest index seen.
            indexOfRawDetectorPointInDevice = (int)returnObjectAr[0];
            indexLatestUpdated_Response_Previous = (int)returnObjectAr[3];

            responseAr = (float[])returnObjectAr[1];
            responseDateTimeAr = (DateTime[])returnObjectAr[2];
        }

        /// <summary>
        /// Copies the samples of one channel that arrived since the caller's last read.
        /// indexOfRawDetectorPointInDevice is the next slot to read, or -1 on the first call.
        /// indexLatestUpdated_Response_Previous is the newest slot seen last time; both come back
        /// in the result for the next call. Empty arrays are returned on the first call, when
        /// nothing is new, and on error.
        /// </summary>
        public object[] GetAD_Remotable(int channelIndexIn_Device,
                                         int indexOfRawDetectorPointInDevice,
                                         int indexLatestUpdated_Response_Previous,
                                         enum_RemoteCallerType remoteCallerType)
        {
            float[] responseAr = new float[0];
            DateTime[] responseDateTimeAr = new DateTime[0];
            try
            {
                int indexLatestUpdated_Response = this.rawDataBufferList[channelIndexIn_Device].IndexLatestUpdated_Response;
                // The first call only syncs to the current newest slot; earlier samples are not
                // returned.
                if (indexOfRawDetectorPointInDevice == -1)// First Time
                {
                    indexOfRawDetectorPointInDevice = indexLatestUpdated_Response;

                    indexLatestUpdated_Response_Previous = indexLatestUpdated_Response;
                    return this.Get_obAr_GetAD(indexOfRawDetectorPointInDevice, responseAr, responseDateTimeAr, indexLatestUpdated_Response_Previous);
                }
                else
                {
                    // No new write since the previous call, so there is nothing to copy.
                    if (indexLatestUpdated_Response == indexLatestUpdated_Response_Previous)
                        return this.Get_obAr_GetAD(indexOfRawDetectorPointInDevice, responseAr, responseDateTimeAr, indexLatestUpdated_Response_Previous);
                    else
                        indexLatestUpdated_Response_Previous = indexLatestUpdated_Response;
                }


                int numberOfDataInDevice = 0;

                if (indexOfRawDetectorPointInDevice == indexLatestUpdated_Response)
                {
                    return this.Get_obAr_GetAD(indexOfRawDetectorPointInDevice, responseAr, responseDateTimeAr, indexLatestUpdated_Response_Previous);
                }
                else
                {
                    // Straight range with both ends included. Example: read position 10 and newest
                    // 14 copy 5 samples, slots 10 to 14.
                    if (indexOfRawDetectorPointInDevice < indexLatestUpdated_Response)// numberOfDataInDevice가 0이 될 수는 없다.
                    {
                        numberOfDataInDevice = indexLatestUpdated_Response - indexOfRawDetectorPointInDevice + 1;
                        responseAr = new float[numberOfDataInDevice];
                        responseDateTimeAr = new DateTime[numberOfDataInDevice];
                        Array.Copy(this.rawDataBufferList[channelIndexIn_Device].responseAr, indexOfRawDetectorPointInDevice, responseAr, 0, numberOfDataInDevice);
                        Array.Copy(this.rawDataBufferList[channelIndexIn_Device].responseDateTimeAr, indexOfRawDetectorPointInDevice, responseDateTimeAr, 0, numberOfDataInDevice);
                    }
                    else
                    {
                        // Wrapped range: the tail from the read position to the end of the buffer,
                        // then the head from 0 to the newest slot. Example: bufferSize_Response
                        // 100, read position 95, newest 3 gives 5 + 4 = 9 samples.
                        int firstPart_NumberOfDataInDevice = this.rawDataBufferList[channelIndexIn_Device].bufferSize_Response - 1 - indexOfRawDetectorPointInDevice + 1;
                        int secondPart_NumberOfDataInDevice = indexLatestUpdated_Response + 1;
                        numberOfDataInDevice = firstPart_NumberOfDataInDevice + secondPart_NumberOfDataInDevice;
                        responseAr = new float[numberOfDataInDevice];
                        responseDateTimeAr = new DateTime[numberOfDataInDevice];

                        Array.Copy(this.rawDataBufferList[channelIndexIn_Device].responseAr, indexOfRawDetectorPointInDevice, responseAr, 0, this.rawDataBufferList[channelIndexIn_Device].bufferSize_Response - 1 - indexOfRawDetectorPointInDevice + 1);
                        Array.Copy(this.rawDataBufferList[channelIndexIn_Device].responseDateTimeAr, indexOfRawDetectorPointInDevice, responseDateTimeAr, 0, this.rawDataBufferList[channelIndexIn_Device].bufferSize_Response - 1 - indexOfRawDetectorPointInDevice + 1);

                        Array.Copy(this.rawDataBufferList[channelIndexIn_Device].responseAr, 0, responseAr, firstPart_NumberOfDataInDevice, secondPart_NumberOfDataInDevice);
                        Array.Copy(this.rawDataBufferList[channelIndexIn_Device].responseDateTimeAr, 0, responseDateTimeAr, firstPart_NumberOfDataInDevice, secondPart_NumberOfDataInDevice);
                    }

                    // The next read starts after the newest slot and wraps to 0; in the example
                    // above it becomes 4.
                    indexOfRawDetectorPointInDevice = indexLatestUpdated_Response + 1;
                    if (indexOfRawDetectorPointInDevice >= this.rawDataBufferList[channelIndexIn_Device].bufferSize_Response)
                        indexOfRawDetectorPointInDevice = 0;

                    return this.Get_obAr_GetAD(indexOfRawDetectorPointInDevice, responseAr, responseDateTimeAr, indexLatestUpdated_Response_Previous);
                }
            }
            catch (Exception exception)
            {
                //MainForm마다 Log 파일을 별도로 만들면 시리얼 번호가 다른 프로젝트에서 status.txt 파일을 사용할 경우 메모리 문제가 발생할 수 있어 C:의 파일을 사용함.
                string fileFullName = @"C:\CEO_Exception_Log_GetAD_Remotable.txt";
                // Appends the exception text at the end of the log file. The caller's state is
                // returned as it stood when the exception occurred.
                System.IO.Stream msLog = new System.IO.FileStream(fileFullName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read);
                msLog.Position = msLog.Length;
                System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(msLog);
                streamWriter.WriteLine(System.DateTime.Now.ToString() + " --- GetAD_Remotable(...)");
                streamWriter.WriteLine(exception.ToString());
                streamWriter.Close();
                msLog.Close();

                return this.Get_obAr_GetAD(indexOfRawDetectorPointInDevice, responseAr, responseDateTimeAr, indexLatestUpdated_Response_Previous);
            }
        }

        /// <summary>
        /// Packs results into the four-slot array that the static GetAD unpacks; keep the slot
        /// order the same in both places.
        /// </summary>
        public object[] Get_obAr_GetAD(int indexOfRawDetectorPointInDevice,
                                       float[] responseAr,
                                       DateTime[] responseDateTimeAr,
                                       int indexLatestUpdated_Response_Previous)
        {
            object[] obAr = new object[4];
            obAr[0] = (int)indexOfRawDetectorPointInDevice;

            obAr[1] = responseAr;

            obAr[2] = responseDateTimeAr;

            obAr[3] = indexLatestUpdated_Response_Previous;

            return obAr;
        }

        /// <summary>
        /// Checks every 200 ms until the channel's DI buffer shows new entries, then judges what
        /// arrived; the first pass only records the newest slot. Entries collect across passes. It
        /// returns true when any collected entry has diAr_Changed equal to 1. When none has, it
        /// keeps waiting while this device's parent_randomID or trigerCallBack_randomID differ from
        /// the arguments; otherwise it sets finished_ExitWaitedTriggerCallBack and returns false.
        /// </summary>
        public bool WaitedTriggerCallBack(int channelIndexIn_Device, int parent_randomID, int trigerCallBack_randomID)
        {
            ArrayList diArList = new ArrayList();
            ArrayList diArList_Changed = new ArrayList();

            int index_latestUpdated = -1;
            int index_latestUpdated_previous = -1;

            while (true)
            {
                System.Threading.Thread.Sleep(200);

                int index_latestUpdated_Request = rawDataBufferList[channelIndexIn_Device].IndexLatestUpdated_Di;
                if (index_latestUpdated == -1)// start
                {
                    index_latestUpdated = index_latestUpdated_Request;
                    index_latestUpdated_previous = index_latestUpdated_Request;
                    continue;
                }
                else if (index_latestUpdated_Request == index_latestUpdated_previous)
                    continue;
                else
                    index_latestUpdated_previous = index_latestUpdated_Request;

                int numberOfData = 0;
                if (index_latestUpdated != index_latestUpdated_Request)
                {
                    if (index_latestUpdated < index_latestUpdated_Request)// numberOfDataInDevice가 0이 될 수는 없다.
                    {
                        // Example: index_latestUpdated 10 and request 12 collect 3 entries: 10, 11
                        // and 12.
                        numberOfData = index_latestUpdated_Request - index_latestUpdated + 1;
                        for (int index = index_latestUpdated; index < (index_latestUpdated + numberOfData); index++)
                        {
                            diArList.Add(rawDataBufferList[channelIndexIn_Device].diAr[index]);
                            diArList_Changed.Add(rawDataBufferList[channelIndexIn_Device].diAr_Changed[index]);
                        }
                    }
                    else
                    {
                        // Wrap example: bufferSize_Di 100, from slot 98 to request 1, collects 2
                        // entries (98, 99) and then 2 more (0, 1).
                        int firstPart_NumberOfDataInDevice = rawDataBufferList[channelIndexIn_Device].bufferSize_Di - 1 - index_latestUpdated + 1;
                        int secondPart_NumberOfDataInDevice = index_latestUpdated_Request + 1;
                        numberOfData = firstPart_NumberOfDataInDevice + secondPart_NumberOfDataInDevice;
                        for (int index = index_latestUpdated; index < (index_latestUpdated + firstPart_NumberOfDataInDevice); index++)
                        {
                            diArList.Add(rawDataBufferList[channelIndexIn_Device].diAr[index]);
                            diArList_Changed.Add(rawDataBufferList[channelIndexIn_Device].diAr_Changed[index]);
                        }

                        for (int index = 0; index < secondPart_NumberOfDataInDevice; index++)
                        {
                            diArList.Add(rawDataBufferList[channelIndexIn_Device].diAr[index]);
                            diArList_Changed.Add(rawDataBufferList[channelIndexIn_Device].diAr_Changed[index]);
                        }
                    }

                    index_latestUpdated = index_latestUpdated_Request + 1;
                    if (index_latestUpdated >= rawDataBufferList[channelIndexIn_Device].bufferSize_Di)
                        index_latestUpdated = 0;

                    // Only the latest bufferSize_Di collected entries are kept.
                    if (diArList.Count > rawDataBufferList[channelIndexIn_Device].bufferSize_Di)
                    {
                        diArList.RemoveRange(0, diArList.Count - rawDataBufferList[channelIndexIn_Device].bufferSize_Di);
                        diArList_Changed.RemoveRange(0, diArList_Changed.Count - rawDataBufferList[channelIndexIn_Device].bufferSize_Di);
                    }

                    int numberOfDiChanged = 0;
                    // Scans from the newest entry and stops at the first 1, so numberOfDiChanged
                    // ends as 0 or 1.
                    for (int index = diArList_Changed.Count - 1; index >= 0; index--)
                    {
                        if ((int)diArList_Changed[index] == 1)
                        {
                            numberOfDiChanged++;
                            break;
                        }
                    }
                    if (numberOfDiChanged <= 0)
                    {
                        if (this.parent_randomID != parent_randomID || this.trigerCallBack_randomID != trigerCallBack_randomID)
                            continue;

                        this.finished_ExitWaitedTriggerCallBack.Set();
                        return false;
                    }
                    else
                        return true;
                }
            }
        }

        /// <summary>
        /// Reads the whole DI port once and extracts one channel with GetDinState.
        /// </summary>
        public override int GetDI(int channelIndexIn_Device)
        {
            int dig = MP9401.MP9401_DI(hDevice);

            return this.GetDinState(dig, channelIndexIn_Device);
        }
        /// <summary>
        /// One port read serves all AvailableChannels_DI channels, so they all reflect the same
        /// instant.
        /// </summary>
        public override int[] GetDI_Port()
        {
            int[] returnValue = new int[AvailableChannels_DI];

            Int32 diDec = MP9401.MP9401_DI(hDevice);

            for (int channelIndex = 0; channelIndex < AvailableChannels_DI; channelIndex++)
            {
                returnValue[channelIndex] = this.GetDinState(diDec, channelIndex);
            }

            return returnValue;
        }

        /// <summary>
        /// Updates one bit of the cached output state and writes the whole port, so every other
        /// output keeps the value it was last given. Returns true when MP9401_DO returns 0.
        /// </summary>
        public bool DO(int channelIndexIn_Device, Device.enum_DOState dOState)
        {
            if (dOState == Device.enum_DOState.High)
                dOutStates[channelIndexIn_Device] = 1;
            else
                dOutStates[channelIndexIn_Device] = 0;

            Int32 doDec = this.GetDoutState_Port(this.dOutStates);

            int result = MP9401.MP9401_DO(hDevice, doDec);

            if (result == 0)
                return true;

            return false;
        }

        /// <summary>
        /// Returns the raw port value without splitting it into channels.
        /// </summary>
        public int GetDI_PortState()
        {
            Int32 diDec = MP9401.MP9401_DI(hDevice);
            return diDec;
        }

        /// <summary>
        /// The worker is stopped first, since StartToRun reads through hDevice; only then is the
        /// handle closed and set to -1. Nothing happens when no handle is open.
        /// </summary>
        public void DisConnect()
        {
            if (hDevice != -1)
            {
                this.StopToRun();
                MP9401.MP9401_CloseDevice(hDevice);
                hDevice = -1;
            }
        }

        /// <summary>
        /// Asks the loop to end and blocks until StartToRun sets isNotRunning_startToRun; it does
        /// nothing when isNotAskedToStop is already reset. The wait can last a full loop pass,
        /// including an A/D wait of several seconds.
        /// </summary>
        public void StopToRun()
        {
            if (this.isNotAskedToStop != null)
            {
                if (this.isNotAskedToStop.WaitOne(0, true))
                {
                    this.isNotAskedToStop.Reset();
                    this.isNotRunning_startToRun.WaitOne();
                }
            }
        }

        #endregion // for MP9401
        #region public event and delegate declaration
        #endregion
    }
}
