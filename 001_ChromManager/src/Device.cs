/*
 * Holds one acquisition device's settings, its synchronisation objects and a 16-entry digital
 * output table, and routes every sampling, input, output and validity call to a model class chosen
 * by deviceType, by casting this object to that class. Calls with no matching case fall back to a
 * fixed default such as false, 0, 10 or null. DO hands each output request to a new DOHandler,
 * which sets the output, records it in dOutStates and, for a timed pulse, drives the opposite
 * level when its timer elapses. ExitWaitedTriggerCallBack blocks its caller until another thread
 * sets finished_ExitWaitedTriggerCallBack.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.Runtime;
using System.Runtime.Remoting.Lifetime;

namespace ChromManager
{
	[Serializable]
	public class Device:MarshalByRefObject
	{
        /// <summary>
        /// One entry per digital output, indexed by channel; the constructor fills 16 entries, so
        /// DOHandler throws for a channel of 16 or more.
        /// </summary>
        public ArrayList dOutStates;
		public DevExpress.XtraBars.Docking.DockPanel LinkedDockPanel
		{
			get
			{
				return linkedDockPanel;
			}
			set
			{
				// A reference comparison, so assigning the same panel again is a no-op.
				if(LinkedDockPanel==value)return;
				linkedDockPanel=value;
			}
		}
		public object parent=null;
		/// <summary>
		/// Starts unset; code elsewhere must set it before waits on it can pass.
		/// </summary>
		public ManualResetEvent device_Exist=new ManualResetEvent(false);
		public int availableChannels=2;
		public int availableChannels_DI=2;
		public int availableChannels_DO=3;

		public enum enum_DeviceType{None=-1,MP9401=0,MP640=1,MP411=2,AC6610P=3,PDaq55=4, MP401=5,Valrovel_Prep=10,CEHVFamilyControl=11};
		// An active (low) input is stored as 1 and marked changed, as the other models store it.
		public enum enum_DIState{High=0,Low=1};
		public enum enum_DI_Changed{UnChanged=0,Changed=1};
		public enum_DeviceType deviceType=enum_DeviceType.MP9401;
		public object subType=0;
		/// <summary>
		/// Chooses by the used_Device's expectedDeviceType rather than by this object's deviceType,
		/// so it can be asked before a Device exists.
		/// </summary>
		public static bool GetDefault_Auto_DoPeakIdentification(Used_Device used_Device)
		{
			switch (used_Device.expectedDeviceType)
			{
				case Device.enum_DeviceType.MP9401:return MP9401.GetDefault_Auto_DoPeakIdentification(used_Device);
				case Device.enum_DeviceType.MP640:return MP640.GetDefault_Auto_DoPeakIdentification(used_Device);
				case Device.enum_DeviceType.PDaq55:return PDaq55.GetDefault_Auto_DoPeakIdentification(used_Device);
				case Device.enum_DeviceType.MP411:return MP411.GetDefault_Auto_DoPeakIdentification(used_Device);
				case Device.enum_DeviceType.AC6610P:return AC6610P.GetDefault_Auto_DoPeakIdentification(used_Device);
				default:return false;
			}
		}
		
		public enum enum_PCPortType{RS232=0,USB=1,PCI=2};
		public enum_PCPortType pCPortType=enum_PCPortType.RS232;
		public int pCInterfacePos=0;
		public bool pumpControl=false;
		/// <summary>
		/// Starts at -1 until a model class assigns a handle.
		/// </summary>
		public int hDevice=-1;
		public System.Diagnostics.Process device_ExistanceCheck_Process=null;
		public string name="";
		public string name_SubType="";
		public Mutex tobeExclusivelyUsed=new Mutex();
		public RawDataBufferList rawDataBufferList=null;
		public ManualResetEvent isNotAskedToStop=null;
		public Thread startToRun=null;
		/// <summary>
		/// Starts set, so waits on it pass until the event is reset.
		/// </summary>
		public ManualResetEvent isNotRunning_startToRun=new ManualResetEvent(true);
		public Thread startToRun_DI=null;
		public ManualResetEvent isNotRunning_startToConnect=new ManualResetEvent(true);
		/// <summary>
		/// The parent argument is not stored, so the parent field stays null unless it is assigned
		/// after construction.
		/// </summary>
		public Device(object parent)
		{
            dOutStates = new ArrayList();
            // All 16 outputs start at 0 (Low), which GetDoutState_Port packs to 0.
            for (int i = 0; i < 16; i++)
            {
                dOutStates.Add(0);
            }
            this.pCInterfacePos = 0;
            
			rawDataBufferList=new RawDataBufferList(this);
			this.isNotAskedToStop=new ManualResetEvent(true);
		}
		public enum enum_RemoteCallerType {Detector_Scheduler=0,DeviceMonitor_Scheduler=1};

		public virtual void Serialize(System.IO.Stream stream,System.Runtime.Serialization.IFormatter formatter)
		{
			
		}
        public virtual void DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
		}
		
		
		public void RemoteMethod(string Message)
		{
			MessageBox.Show(Message);
		}
		/// <summary>
		/// Needs parent to be a DeviceList whose own parent is an InstrumentServer; otherwise the
		/// casts throw InvalidCastException.
		/// </summary>
		public void AudioPlay(string fileName)
		{
			((InstrumentServer)((DeviceList)this.parent).parent).AudioPlay(fileName);
		}
		/// <summary>
		/// Maps each type to its enum name; types without a case, such as CEHVFamilyControl, get
		/// the fallback text, which the DeviceType setter does not recognise.
		/// </summary>
		public static string  Get_OEM_DeviceName(enum_DeviceType deviceType)
		{
			switch(deviceType)
			{
				case enum_DeviceType.MP9401:return "MP9401";
				case enum_DeviceType.Valrovel_Prep:return "Valrovel_Prep";
				case enum_DeviceType.MP640:return "MP640";
				case enum_DeviceType.PDaq55:return "PDaq55";
				case enum_DeviceType.MP411:return "MP411";
				case enum_DeviceType.AC6610P:return "AC6610P";
				default:return @"Device Type Not Specified";
			}
		}
		
		/// <summary>
		/// The list includes Valrovel_Prep, which has no sampling, input or output driver case here.
		/// </summary>
		public static string[] GetSupportedDeviceNames()
		{
			string[] deviceNames=Enum.GetNames(typeof(enum_DeviceType));
			return deviceNames;
		}
		public string DeviceType
		{
			get
			{
				return Get_OEM_DeviceName(this.deviceType);
			}
			set
			{
				// An unrecognised string matches no branch below, so deviceType keeps its old
				// value and no error is raised.
				if(this.DeviceType==value)return;
				if(value==Get_OEM_DeviceName(enum_DeviceType.MP9401))
				{
					this.deviceType=enum_DeviceType.MP9401;
					return;
				}
				if(value==Get_OEM_DeviceName(enum_DeviceType.Valrovel_Prep))
				{
					this.deviceType=enum_DeviceType.Valrovel_Prep;
					return;
				}
				if(value==Get_OEM_DeviceName(enum_DeviceType.MP640))
				{
					this.deviceType=enum_DeviceType.MP640;
					return;
				}
				if(value==Get_OEM_DeviceName(enum_DeviceType.PDaq55))
				{
					this.deviceType=enum_DeviceType.PDaq55;
					return;
				}
				if(value==Get_OEM_DeviceName(enum_DeviceType.MP411))
				{
					this.deviceType=enum_DeviceType.MP411;
					return;
				}
				if(value==Get_OEM_DeviceName(enum_DeviceType.AC6610P))
				{
					this.deviceType=enum_DeviceType.AC6610P;
					return;
				}
			}
		}
		public object SubType
		{
			get
			{
				return this.subType;
			}
			set
			{
				// On object values == compares references, so an equal boxed number still gets
				// reassigned, with the same result.
				if(this.SubType==value)return;
				this.subType=value;
			}
		}
		
		public string PCPortType
		{
			get
			{
				return this.pCPortType.ToString();
			}
			set
			{
				// Only the exact enum names RS232, USB and PCI are accepted; anything else leaves
				// pCPortType unchanged.
				if(this.PCPortType==value)return;
				if(value==enum_PCPortType.RS232.ToString())
				{
					this.pCPortType=enum_PCPortType.RS232;
					return;
				}
				if(value==enum_PCPortType.USB.ToString())
				{
					this.pCPortType=enum_PCPortType.USB;
					return;
				}
				if(value==enum_PCPortType.PCI.ToString())
				{
					this.pCPortType=enum_PCPortType.PCI;
					return;
				}
			}
		}
		public int PCInterfacePos
		{
			get
			{
				return this.pCInterfacePos;
			}
			set
			{
				if(this.PCInterfacePos==value)return;
				this.pCInterfacePos=value;
			}
		}
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				if(this.Name==value)return;
				this.name=value;
			}
		}
		public int AvailableChannels
		{
			get
			{
				return this.availableChannels;
			}
			set
			{
				if(this.AvailableChannels==value)return;
				this.availableChannels=value;
			}
		}
		public int AvailableChannels_DI
		{
			get
			{
				return this.availableChannels_DI;
			}
			set
			{
				if(this.AvailableChannels_DI==value)return;
				this.availableChannels_DI=value;
			}
		}
        public int AvailableChannels_DO
        {
            get
            {
                return this.availableChannels_DO;
            }
            set
            {
                if (this.AvailableChannels_DO == value) return;
                this.availableChannels_DO = value;
            }
        }
		public Mutex tobeExclusivelyUsed_ExitWaitedTriggerCallBack=new Mutex();
		public ManualResetEvent finished_ExitWaitedTriggerCallBack=new ManualResetEvent(false);
		
		public DevExpress.XtraBars.Docking.DockPanel linkedDockPanel=null;
		public enum_RemoteCallerType remoteCallerType=enum_RemoteCallerType.Detector_Scheduler;
		public DOHandler dOHandler=null;
		/// <summary>
		/// Decides by the Name text, not by deviceType, and any other name gives 0. For the MP9401
		/// subtype the bit sits 4 places higher and is inverted: dinStates 16 with dinPosition 0
		/// tests bit 4, finds it set and returns 0. Other subtypes return 1 when the bit at
		/// dinPosition is set.
		/// </summary>
		public int GetDinState(int dinStates,int dinPosition)
		{
			if(this.Name=="MP9401")
			{
				if(this.name_SubType=="MP9401")
				{
					dinPosition=dinPosition+4;
					int pow;	
					pow=1;
					pow <<= dinPosition; 
					if((dinStates&pow)==pow)return 0;else return 1;
				}
				else
				{
					int pow;
					pow=1;
					pow <<= dinPosition; 
					if((dinStates&pow)==pow)return 1;else return 0;
				}
			}
			else
			{
				return 0;
			}
		}
        /// <summary>
        /// Packs the list into one integer, with entry i giving bit i when it equals 1. For
        /// example, entries 1, 0, 1 give 1 + 4 = 5. Entries with any other value add nothing.
        /// </summary>
        public int GetDoutState_Port(ArrayList dOutStates)
        {
            int dOutState_port = 0;
            double pow;
            for (int i = 0; i < dOutStates.Count; i++)
            {
                if ((int)dOutStates[i] == 1)
                {
                    pow = Math.Pow(2.0, i);
                    dOutState_port += (int)pow;
                }
            }
            return dOutState_port;
            
        }
        /// <summary>
        /// Sets every entry to 1, not 0, which packs all bits as set; the overload below takes the
        /// value to use.
        /// </summary>
        public void ClearDOutStates(ArrayList dOutStates)
        {
            for (int i = 0; i < dOutStates.Count; i++)
            {
                dOutStates[i] = 1;
            }
        }
        public void ClearDOutStates(ArrayList dOutStates, int state)
        {
            for (int i = 0; i < dOutStates.Count; i++)
            {
                dOutStates[i] = state;
            }
        }
		/// <summary>
		/// Each case casts this to the model class, so an object whose deviceType does not match
		/// its real class throws InvalidCastException.
		/// </summary>
		public virtual bool IsDeviceValid()
		{
			switch(this.deviceType)
			{
				case enum_DeviceType.MP9401:return ((MP9401)this).IsDeviceValid();
				case enum_DeviceType.Valrovel_Prep:return ((Valrovel_Prep)this).IsDeviceValid();
                case enum_DeviceType.MP640: return ((MP640)this).IsDeviceValid();
                case enum_DeviceType.PDaq55: return ((PDaq55)this).IsDeviceValid();
                case enum_DeviceType.MP411: return ((MP411)this).IsDeviceValid();
                case enum_DeviceType.AC6610P: return ((AC6610P)this).IsDeviceValid();
                default: return false;
			}
		}
		/// <summary>
		/// Types with no case, including Valrovel_Prep, get a fixed 10.
		/// </summary>
		public virtual float GetSamplingRate(int channelIndexIn_Device)
		{
			switch(this.deviceType)
			{
				case enum_DeviceType.MP9401:return ((MP9401)this).GetSamplingRate(channelIndexIn_Device);
                case enum_DeviceType.MP640: return ((MP640)this).GetSamplingRate(channelIndexIn_Device);
                case enum_DeviceType.PDaq55: return ((PDaq55)this).GetSamplingRate(channelIndexIn_Device);
                case enum_DeviceType.MP411: return ((MP411)this).GetSamplingRate(channelIndexIn_Device);
                case enum_DeviceType.AC6610P: return ((AC6610P)this).GetSamplingRate(channelIndexIn_Device);
                default: return (float)10;
			}
		}
		/// <summary>
		/// Static, so it switches on the passed device's type; for a type with no case the ref
		/// arguments come back unchanged.
		/// </summary>
		public static void GetAD(Device device,int channelIndexIn_Device,ref int indexOfRawDetectorPointInDevice,ref float[] responseAr,ref DateTime[] responseDateTimeAr,ref int indexLatestUpdated_Response_Previous,enum_RemoteCallerType remoteCallerType)
		{
			switch(device.deviceType)
			{
                case Device.enum_DeviceType.MP9401: MP9401.GetAD(device, channelIndexIn_Device, ref indexOfRawDetectorPointInDevice, ref responseAr, ref responseDateTimeAr, ref indexLatestUpdated_Response_Previous, remoteCallerType); break;
                case Device.enum_DeviceType.MP640: MP640.GetAD(device, channelIndexIn_Device, ref indexOfRawDetectorPointInDevice, ref responseAr, ref responseDateTimeAr, ref indexLatestUpdated_Response_Previous, remoteCallerType); break;
                case Device.enum_DeviceType.PDaq55: PDaq55.GetAD(device, channelIndexIn_Device, ref indexOfRawDetectorPointInDevice, ref responseAr, ref responseDateTimeAr, ref indexLatestUpdated_Response_Previous, remoteCallerType);break;
                case Device.enum_DeviceType.MP411: MP411.GetAD(device, channelIndexIn_Device, ref indexOfRawDetectorPointInDevice, ref responseAr, ref responseDateTimeAr, ref indexLatestUpdated_Response_Previous, remoteCallerType);break;
                case Device.enum_DeviceType.AC6610P: AC6610P.GetAD(device, channelIndexIn_Device, ref indexOfRawDetectorPointInDevice, ref responseAr, ref responseDateTimeAr, ref indexLatestUpdated_Response_Previous, remoteCallerType);break;
            }
		}
		/// <summary>
		/// Returns false for any type without a case, including Valrovel_Prep.
		/// </summary>
		public bool WaitedTriggerCallBack(int channelIndexIn_Device,int parent_randomID,int trigerCallBack_randomID)
		{
			{
				bool done=false;
				switch(deviceType)
				{
					case Device.enum_DeviceType.MP9401:
                        done = ((MP9401)this).WaitedTriggerCallBack(channelIndexIn_Device, parent_randomID, trigerCallBack_randomID);
                        break;
					case Device.enum_DeviceType.MP640:
                        done =((MP640)this).WaitedTriggerCallBack(channelIndexIn_Device, parent_randomID, trigerCallBack_randomID);
                        break;
					case Device.enum_DeviceType.PDaq55:
                        done = ((PDaq55)this).WaitedTriggerCallBack(channelIndexIn_Device, parent_randomID, trigerCallBack_randomID);
                        break;
					case Device.enum_DeviceType.MP411:
                        done = ((MP411)this).WaitedTriggerCallBack(channelIndexIn_Device, parent_randomID, trigerCallBack_randomID);
                        break;
					case Device.enum_DeviceType.AC6610P:
						done =((AC6610P)this).WaitedTriggerCallBack(channelIndexIn_Device,parent_randomID,trigerCallBack_randomID);
						break;
				}
				return done;
			}
		}
		/// <summary>
		/// The mutex lets only one caller at a time publish its two IDs. The event is reset before
		/// the IDs are stored, so this call waits for a new signal and not an old one. The call
		/// does not return, and the mutex is not released, until another thread sets
		/// finished_ExitWaitedTriggerCallBack.
		/// </summary>
		public void ExitWaitedTriggerCallBack(int parent_randomID,int trigerCallBack_randomID)		
		{
			this.tobeExclusivelyUsed_ExitWaitedTriggerCallBack.WaitOne();
			finished_ExitWaitedTriggerCallBack.Reset();
			this.parent_randomID=parent_randomID;
			this.trigerCallBack_randomID=trigerCallBack_randomID;
			finished_ExitWaitedTriggerCallBack.WaitOne();
			this.tobeExclusivelyUsed_ExitWaitedTriggerCallBack.ReleaseMutex();
		}
		public int parent_randomID=0;
		public int trigerCallBack_randomID=0;

		

		public virtual int GetDI(int channelIndexIn_Device)
		{
			switch(this.deviceType)
			{
                case enum_DeviceType.MP9401: return((MP9401)this).GetDI(channelIndexIn_Device);
                case enum_DeviceType.MP640: return((MP640)this).GetDI(channelIndexIn_Device);
                case enum_DeviceType.PDaq55: return((PDaq55)this).GetDI(channelIndexIn_Device);
                case enum_DeviceType.MP411: return((MP411)this).GetDI(channelIndexIn_Device);
                case enum_DeviceType.AC6610P: return((AC6610P)this).GetDI(channelIndexIn_Device);
                default: return 0;
			}
		}
		
		/// <summary>
		/// Returns null for types without a case, so callers must check before indexing.
		/// </summary>
		public virtual int[] GetDI_Port()
		{
			switch(this.deviceType)
			{
                case enum_DeviceType.MP9401: return ((MP9401)this).GetDI_Port();
                case enum_DeviceType.MP640: return ((MP640)this).GetDI_Port();
                case enum_DeviceType.PDaq55: return ((PDaq55)this).GetDI_Port();
                case enum_DeviceType.MP411: return ((MP411)this).GetDI_Port();
                case enum_DeviceType.AC6610P: return ((AC6610P)this).GetDI_Port();
                default: return null;
			}
		}
        
		public enum enum_DOType { Remain = 0, Period = 1 };
		public enum enum_DOState { Low = 0, High };
		/// <summary>
		/// Each call replaces the stored handler. The old timer is disabled only when the old
		/// handler drives the same channel; a handler for another channel is dropped with its timer
		/// still enabled. The method always returns true, whatever the model's output call does.
		/// </summary>
		public virtual bool DO(int channelIndexIn_Device,enum_DOState dOState,string period)
		{
            if (this.dOHandler != null)
            {
                if (this.dOHandler.channelIndexIn_Device == channelIndexIn_Device && this.dOHandler.period_Timer != null)
                {
                    this.dOHandler.period_Timer.Enabled = false;
                }
                this.dOHandler = null;
            }
            // The DOHandler constructor does the output write, so this line sets the hardware
            // state.
            this.dOHandler = new DOHandler(this, channelIndexIn_Device, dOState, period);
            return true;
		}
	}
    [Serializable]
    public class DOHandler : MarshalByRefObject
    {
        /// <summary>
        /// Cleared and then set again just below, so it holds the passed device from the
        /// constructor onward.
        /// </summary>
        public Device device;
        public int channelIndexIn_Device;
        public Device.enum_DOState dOState;
        public ObjectTimer period_Timer;

        public DOHandler(Device device, int channelIndexIn_Device, Device.enum_DOState dOState, string period)
        {
            this.device = null;
            this.period_Timer = null;
            this.device = device;
            this.channelIndexIn_Device = channelIndexIn_Device;
            this.dOState = dOState;
            // Stores the enum value (Low 0, High 1) in the table that GetDoutState_Port reads back
            // as 0 or 1.
            device.dOutStates[channelIndexIn_Device] = dOState;
            // Types without a case get only the table update and no hardware write.
            switch (device.deviceType)
            {
                case Device.enum_DeviceType.MP9401: ((MP9401)device).DO(channelIndexIn_Device, dOState); break;
                case Device.enum_DeviceType.MP640: ((MP640)device).DO(channelIndexIn_Device, dOState); break;
                case Device.enum_DeviceType.PDaq55: ((PDaq55)device).DO(channelIndexIn_Device, dOState); break;
                case Device.enum_DeviceType.MP411: ((MP411)device).DO(channelIndexIn_Device, dOState); break;
                case Device.enum_DeviceType.AC6610P: ((AC6610P)device).DO(channelIndexIn_Device, dOState); break;
            }

            if (period != Device.enum_DOType.Remain.ToString())
            {
                period_Timer = new ObjectTimer(System.Convert.ToDouble(period) * 1000, this);
                period_Timer.AutoReset = false;
                period_Timer.Elapsed += new System.Timers.ElapsedEventHandler(this.OnTimedEvent_period_Timer);
                period_Timer.Enabled = true;
            }
        }
        /// <summary>
        /// Drives the opposite of the level set in the constructor, so a High pulse with period "1"
        /// returns to Low after 1000 ms. It does not write dOutStates, so the table still shows the
        /// pulse level after the reset.
        /// </summary>
        public void OnTimedEvent_period_Timer(System.Object source, System.Timers.ElapsedEventArgs e)
        {
            Device.enum_DOState dOState_to_Reset;
            if (this.dOState == Device.enum_DOState.Low)
            {
                dOState_to_Reset = Device.enum_DOState.High;
            }
            else
            {
                dOState_to_Reset = Device.enum_DOState.Low;
            }
            
            switch (device.deviceType)
            {
                case Device.enum_DeviceType.MP9401: ((MP9401)device).DO(channelIndexIn_Device, dOState_to_Reset); break;
                case Device.enum_DeviceType.MP640: ((MP640)device).DO(channelIndexIn_Device, dOState_to_Reset); break;
                case Device.enum_DeviceType.PDaq55: ((PDaq55)device).DO(channelIndexIn_Device, dOState_to_Reset); break;
                case Device.enum_DeviceType.MP411: ((MP411)device).DO(channelIndexIn_Device, dOState_to_Reset); break;
                case Device.enum_DeviceType.AC6610P: ((AC6610P)device).DO(channelIndexIn_Device, dOState_to_Reset); break;
            }
        }
    }
}
