/*
 * Holds the settings for one channel of a measuring or control device: device type, boxed subtype
 * enum, usage, PC port, channel index, per-channel sampling rates and gains, a pump gradient
 * table, voltage and current limits, and display options. The typed constructor sets port and
 * usage, builds the lists, then calls SetSubTypeData, which fills channel counts and limits and
 * finally calls CheckToUpdate_samplingRateList_And_gainList to size the lists. The string
 * properties used by the grid convert between enums and phrases looked up through the MainForm's
 * phraseList. Their setters return early on an equal value, otherwise assign, call OnRecordChanged
 * and set MemberModified. Serialize and DeSerialize write and read the fields in one fixed order
 * that must stay identical on both sides.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Drawing;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace ChromManager
{
	/// <summary>
	/// One device channel record in a Used_DeviceList. The fields hold the state; the capitalised
	/// properties are what grid editors bind to.
	/// </summary>
	[Serializable]
	public class Used_Device : MBRObj
    {
		/// <summary>
		/// Tells the owning list that this record changed by raising ItemChanged with this record's
		/// current index, so a bound view can refresh that row. Does nothing while the record has
		/// no owner list.
		/// </summary>
		public virtual void OnRecordChanged() // 20130530
		{
			if (OwnerList!=null)
				OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
		}

		// OwnerList *******************************************
		#region OwnerList
		internal virtual Used_DeviceList OwnerList
		{
			// Null until assigned. OnRecordChanged checks for null; IndexInList and
			// IndexInList_1_Based do not.
			set {ownerList = value;}
			get {return ownerList;}
		}
		#endregion

		// expectedDeviceType_GUI **********************************
		public Device.enum_DeviceType expectedDeviceType = Device.enum_DeviceType.MP9401;

		// subType_GUI *****************************************
		public object subType = MP9401.enum_SubType.ch2_24bit;
        public string name_SubType = "";

        // usage_GUI **********************************
        public enum enum_Usage : int {
			/// <summary>
			/// The values are grouped in tens by role. Usage is written to the stream through the
			/// formatter, so renumbering a member changes how saved records read back.
			/// </summary>
			AI=0, AO=1, DI=2, DO=3,           // generic input/output
			DetectorData=10,              // input
			CE_VoltageSetting=20, CE_VoltageReading=21, CE_CurrentReading=22, //input
			LC_PumpControl=30 // output (Flow-Rate, Concentration)
		}
		/// <summary>
		/// The default usage pairs with the default MP9401 type. The SubType and Usage setters
		/// replace it, and the Usage combo box lists which values each subtype offers.
		/// </summary>
		public Used_Device.enum_Usage usage = enum_Usage.DetectorData;

		// PCPortType***************************************************
		public Device.enum_PCPortType pCPortType = Device.enum_PCPortType.USB;

		// pCInterfacePos_GUI *********************************
		public int pCInterfacePos = 1;

		// indexIn_DeviceList_InstrumentServer_GUI *****************************************
		public int indexIn_DeviceList_InstrumentServer = 0;

		// channelIndexIn_Device_GUI; 0-based *************************************************
		public int channelIndexIn_Device = 0;

		// samplingRateList_GUI ***************************************
		public RemotableFloatList samplingRateList = null;

		// gainList_GUI ****************************************
		public RemotableFloatList gainList = null;

		// lineColor *****************************
		public System.Drawing.Color lineColor = Color.Black;

		// auto_DoPeakIdentification *********************************
		public bool auto_DoPeakIdentification = true;

		// minVoltage_GUI, maxVoltage_GUI, minCurrent_GUI, maxCurrent_GUI, maxControlVoltage_GUI
		public float minVoltage = 0, maxVoltage = 60, minCurrent = 0, maxCurrent = 1.2f; // in mA
		/// <summary>
		/// These limits keep their field values unless SetSubTypeData matches an MP411 or AC6610P
		/// subtype. Those subtypes either set a 60 or 30 range or zero all five limits.
		/// </summary>
		public float maxControlVoltage = 10.0f;

		// available_Channels, and others
		public int availableChannels = 16;
		/// <summary>
		/// SetSubTypeData overwrites the DI and DO counts only for subtypes that set them. A
		/// Valrovel_Prep record keeps these defaults of 16.
		/// </summary>
		public int availableChannels_DI = 16;
		public int availableChannels_DO = 16;

		// gain -----
		public int gain=1;
		
        // displayMode_GUI
		public enum enum_DisplayMode:int {
			/// <summary>
			/// Generic is the only member, so the DisplayMode setter can resolve any text only to
			/// this value.
			/// </summary>
			Generic=0 // 一般
        }
		/// <summary>
		/// The stored mode is translated to text by DisplayMode through the phrase list.
		/// </summary>
		public Used_Device.enum_DisplayMode displayMode = enum_DisplayMode.Generic;

		// device_GUI ******************************************
		public Device device = null;

		// pumpGradientList_GUI **********************************
		public PumpGradientList pumpGradientList = null;

		// OWNER *************************************
		private Used_DeviceList ownerList = null;

		// Constructor *********************************************
		public Used_Device(object parent): base(parent) 
		{
			// containers *************************
			samplingRateList = new RemotableFloatList(this);
			// Each list gets this record as its parent object. Serialize and DeSerialize call into
			// these lists, so they must exist before any load or save.
			gainList = new RemotableFloatList(this);
			pumpGradientList = new PumpGradientList(this);
			// Seeds five gradient rows at times 0, 5, 10, 20 and 30, each with flow rate 1 and
			// every other column 0. This constructor does not call SetSubTypeData, so channel
			// counts stay at the field defaults and the rate and gain lists start empty.
			pumpGradientList.Add(new PumpGradient((object)pumpGradientList, 
				0,   // Time
				1,   // Flow_Rate
				0,   // Concentration_A
				0, // Concentration_B 
				0, // Concentration_C 
				0, // Concentration_D 
				0, // Pressure
				0, // PressureLimit
				0, // IO_Bits
				0)); // IO_Bits_Mask
			pumpGradientList.Add(new PumpGradient((object)pumpGradientList, 
				5,   // Time
				1,   // Flow_Rate
				0,   // Concentration_A
				0, // Concentration_B 
				0, // Concentration_C 
				0, // Concentration_D 
				0, // Pressure
				0, // PressureLimit
				0, // IO_Bits
				0)); // IO_Bits_Mask
			pumpGradientList.Add(new PumpGradient((object)pumpGradientList, 
				10,   // Time
				1,   // Flow_Rate
				0,   // Concentration_A
				0, // Concentration_B 
				0, // Concentration_C 
				0, // Concentration_D 
				0, // Pressure
				0, // PressureLimit
				0, // IO_Bits
				0)); // IO_Bits_Mask
			pumpGradientList.Add(new PumpGradient((object)pumpGradientList, 
				20,   // Time
				1,   // Flow_Rate
				0,   // Concentration_A
				0, // Concentration_B 
				0, // Concentration_C 
				0, // Concentration_D 
				0, // Pressure
				0, // PressureLimit
				0, // IO_Bits
				0)); // IO_Bits_Mask
			pumpGradientList.Add(new PumpGradient((object)pumpGradientList, 
				30,   // Time
				1,   // Flow_Rate
				0,   // Concentration_A
				0, // Concentration_B 
				0, // Concentration_C 
				0, // Concentration_D 
				0, // Pressure
				0, // PressureLimit
				0, // IO_Bits
				0)); // IO_Bits_Mask
			//*******************************
		}
		/// <summary>
		/// Builds a record for a known device type. It sets port and usage first, stores the
		/// subtype, creates the lists and seeds the gradient, then calls SetSubTypeData. That call
		/// must stay last because its resize step reads samplingRateList.Count and gainList.Count.
		/// </summary>
		public Used_Device(object parent, Device.enum_DeviceType expectedDeviceType, object subType): base(parent) 
		{
			this.expectedDeviceType = expectedDeviceType;

			// Only MP9401 (USB, DetectorData) and Valrovel_Prep (RS232, LC_PumpControl) get their
			// own port and usage here. Other types keep the field defaults of USB and
			// DetectorData.
			if (expectedDeviceType==Device.enum_DeviceType.MP9401)
			{
				pCPortType = Device.enum_PCPortType.USB;
				usage = enum_Usage.DetectorData;
			}
			else if (expectedDeviceType==Device.enum_DeviceType.Valrovel_Prep)
			{
				pCPortType = Device.enum_PCPortType.RS232;
				usage = enum_Usage.LC_PumpControl;
			}
			
			// subType must be a boxed value of the enum that belongs to expectedDeviceType,
			// because SetSubTypeData and the properties unbox it with that device's enum cast.
			this.subType = subType;
			// containers *************************
			samplingRateList = new RemotableFloatList(this);
			gainList = new RemotableFloatList(this);
			pumpGradientList = new PumpGradientList(this);
			// Seeds the same five default gradient rows as the parameterless constructor.
			pumpGradientList.Add(new PumpGradient((object)pumpGradientList, 
				0,   // Time
				1,   // Flow_Rate
				0,   // Concentration_A
				0, // Concentration_B 
				0, // Concentration_C 
				0, // Concentration_D 
				0, // Pressure
				0, // PressureLimit
				0, // IO_Bits
				0)); // IO_Bits_Mask
			pumpGradientList.Add(new PumpGradient((object)pumpGradientList, 
				5,   // Time
				1,   // Flow_Rate
				0,   // Concentration_A
				0, // Concentration_B 
				0, // Concentration_C 
				0, // Concentration_D 
				0, // Pressure
				0, // PressureLimit
				0, // IO_Bits
				0)); // IO_Bits_Mask
			pumpGradientList.Add(new PumpGradient((object)pumpGradientList, 
				10,   // Time
				1,   // Flow_Rate
				0,   // Concentration_A
				0, // Concentration_B 
				0, // Concentration_C 
				0, // Concentration_D 
				0, // Pressure
				0, // PressureLimit
				0, // IO_Bits
				0)); // IO_Bits_Mask
			pumpGradientList.Add(new PumpGradient((object)pumpGradientList, 
				20,   // Time
				1,   // Flow_Rate
				0,   // Concentration_A
				0, // Concentration_B 
				0, // Concentration_C 
				0, // Concentration_D 
				0, // Pressure
				0, // PressureLimit
				0, // IO_Bits
				0)); // IO_Bits_Mask
			pumpGradientList.Add(new PumpGradient((object)pumpGradientList, 
				30,   // Time
				1,   // Flow_Rate
				0,   // Concentration_A
				0, // Concentration_B 
				0, // Concentration_C 
				0, // Concentration_D 
				0, // Pressure
				0, // PressureLimit
				0, // IO_Bits
				0)); // IO_Bits_Mask
			//*******************************
			SetSubTypeData();
		}

		/// <summary>
		/// Maps the device type and subtype pair to channel counts and, for MP411 and AC6610P, to
		/// voltage and current limits and gain. A pair not listed leaves those fields as they are.
		/// The method always ends by resizing the rate and gain lists. Example: PDaq55 ch5_24bit
		/// gives 5 analog, 5 DI and 3 DO channels, then both lists are grown to 5 entries.
		/// </summary>
		public void SetSubTypeData()
		{
			if (expectedDeviceType==Device.enum_DeviceType.MP9401)
			{
				// MP9401 handles only its ch2_24bit subtype, which gives 2 analog, 2 DI and 3 DO
				// channels.
				if ((MP9401.enum_SubType)subType == MP9401.enum_SubType.ch2_24bit)
				{
					availableChannels = 2;

					availableChannels_DI = 2;
					availableChannels_DO = 3;
				}
			}
			else if (expectedDeviceType == Device.enum_DeviceType.Valrovel_Prep)
			{
				// Valrovel_Prep subtypes set only the analog channel count (4 or 8), leaving the
				// DI and DO counts untouched.
				if ((Valrovel_Prep.enum_SubType)subType ==
					Valrovel_Prep.enum_SubType.SubType_1_4)
				{
					availableChannels = 4;
				}
				else if ((Valrovel_Prep.enum_SubType)subType ==
					Valrovel_Prep.enum_SubType.SubType_1_8)
				{
					availableChannels = 8;
				}
			}
			else if (expectedDeviceType == Device.enum_DeviceType.MP640)
			{
				// MP640 has 8 DO channels in both variants; only the analog and DI counts differ
				// (2 or 4).
				if ((MP640.enum_SubType)subType ==
					MP640.enum_SubType.ch2_24bit)
				{
					availableChannels = 2;

					availableChannels_DI = 2;
					availableChannels_DO = 8;
				}
				else if ((MP640.enum_SubType)subType ==
					MP640.enum_SubType.ch4_24bit)
				{
					availableChannels = 4;

					availableChannels_DI = 4;
					availableChannels_DO = 8;
				}
			}
			else if (expectedDeviceType == Device.enum_DeviceType.PDaq55)
			{
				// All three PDaq55 variants have 3 DO channels, and their DI count equals their
				// analog count.
				if ((PDaq55.enum_SubType)subType ==
					PDaq55.enum_SubType.ch5_24bit)
				{
					availableChannels = 5;

					availableChannels_DI = 5;
					availableChannels_DO = 3;
				}
				else if ((PDaq55.enum_SubType)subType ==
					PDaq55.enum_SubType.ch1_24bit)
				{
					availableChannels = 1;

					availableChannels_DI = 1;
					availableChannels_DO = 3;
				}
				else if ((PDaq55.enum_SubType)subType ==
					PDaq55.enum_SubType.ch2_24bit)
				{
					availableChannels = 2;

					availableChannels_DI = 2;
					availableChannels_DO = 3;
				}
			}
			else if (expectedDeviceType == Device.enum_DeviceType.MP411)
			{
				if ((MP411.enum_SubType)subType ==
					MP411.enum_SubType.CE_Control_60KV)
				{
					// For the 60 kV variant the range is 0 to 60 for voltage and 0 to 1.2 for
					// current (the field comment gives mA), with a control voltage of 10 and 2
					// channels of each kind.
					minVoltage = 0; maxVoltage = 60; minCurrent = 0; maxCurrent = 1.2f; maxControlVoltage = 10;
					
					availableChannels = 2;

					availableChannels_DI = 2;
					availableChannels_DO = 2;

					gain=1;
				}
				else if ((MP411.enum_SubType)subType ==
					MP411.enum_SubType.CE_Control_30KV)
				{
					// For the 30 kV variant the voltage maximum, current maximum and control
					// voltage are halved or lower: 30, 0.5 and 5.
					minVoltage = 0; maxVoltage = 30; minCurrent = 0; maxCurrent = 0.5f; maxControlVoltage = 5;
					
					availableChannels = 2;

					availableChannels_DI = 2;
					availableChannels_DO = 2;

					gain=1;
				}
				else if ((MP411.enum_SubType)subType ==
					MP411.enum_SubType.ch8_5V)
				{
					// The chained assignment zeroes all five limits, since this plain input
					// subtype has no CE range. It then sets 8 analog channels with 16 DI and 16
					// DO.
					maxVoltage = minVoltage = maxCurrent = minCurrent = maxControlVoltage = 0;
					
					availableChannels = 8;

					availableChannels_DI = 16;
					availableChannels_DO = 16;

					// ch8_5V is the only subtype given gain 2; every other branch that sets gain
					// sets 1.
					gain=2;
				}
				else if ((MP411.enum_SubType)subType ==
					MP411.enum_SubType.ch16_10V)
				{
					// The 16-channel 10 V input variant also zeroes all limits, but keeps gain at
					// 1.
					maxVoltage = minVoltage = maxCurrent = minCurrent = maxControlVoltage = 0;
					
					availableChannels = 16;

					availableChannels_DI = 16;
					availableChannels_DO = 16;

					gain=1;
				}
			}
			else if (expectedDeviceType == Device.enum_DeviceType.AC6610P)
			{
				if ((AC6610P.enum_SubType)subType ==
					AC6610P.enum_SubType.CE_Control_60KV)
				{
					// The AC6610P branches repeat the MP411 table value for value, subtype by
					// subtype.
					minVoltage = 0; maxVoltage = 60; minCurrent = 0; maxCurrent = 1.2f; maxControlVoltage = 10;
					
					availableChannels = 2;

					availableChannels_DI = 2;
					availableChannels_DO = 2;

					gain=1;
				}
				else if ((AC6610P.enum_SubType)subType ==
					AC6610P.enum_SubType.CE_Control_30KV)
				{
					minVoltage = 0; maxVoltage = 30; minCurrent = 0; maxCurrent = 0.5f; maxControlVoltage = 5;
					
					availableChannels = 2;

					availableChannels_DI = 2;
					availableChannels_DO = 2;
					gain=1;
				}
				else if ((AC6610P.enum_SubType)subType ==
					AC6610P.enum_SubType.ch8_5V)
				{
					// Same zeroed limits and 8/16/16 channel layout as the MP411 ch8_5V branch.
					maxVoltage = minVoltage = maxCurrent = minCurrent = maxControlVoltage = 0;
					
					availableChannels = 8;

					availableChannels_DI = 16;
					availableChannels_DO = 16;

					gain=2;
				}
				else if ((AC6610P.enum_SubType)subType ==
					AC6610P.enum_SubType.ch16_10V)
				{
					maxVoltage = minVoltage = maxCurrent = minCurrent = maxControlVoltage = 0;
					
					availableChannels = 16;

					availableChannels_DI = 16;
					availableChannels_DO = 16;

					gain=1;
				}
			}
		
			// Called for every device type. The resize only acts on MP640, PDaq55 and MP9401, so
			// other types leave the lists as they are.
			CheckToUpdate_samplingRateList_And_gainList();
		}

		/// <summary>
		/// Makes the sampling-rate and gain lists exactly availableChannels long, but only for
		/// MP640, PDaq55 and MP9401. It trims from the end and appends defaults, so entries at
		/// lower indices keep their values. Example: 5 entries with 2 channels removes indices 4, 3
		/// and 2; 0 entries with 4 channels appends four entries of 10 Hz and gain 1.00.
		/// </summary>
		public void CheckToUpdate_samplingRateList_And_gainList()
		{
			if (expectedDeviceType == Device.enum_DeviceType.MP640)
			{
				while (samplingRateList.Count>availableChannels) samplingRateList.Remove(samplingRateList[samplingRateList.Count-1]);
				// Grows the list with new entries, each created with the list as parent before
				// being added.
				while (samplingRateList.Count<availableChannels) 
				{
					RemotableFloat samling_rate = new RemotableFloat(this.samplingRateList);
					samling_rate.floatValue = 10.0f; // default = 10 Hz
					samplingRateList.Add(samling_rate);
				}
				
				while (gainList.Count>availableChannels) gainList.Remove(gainList[gainList.Count-1]);
				while (gainList.Count<availableChannels) 
				{
					RemotableFloat gain = new RemotableFloat(this.gainList);
					gain.floatValue = 1.00f; // default = 1.00f
					gainList.Add(gain);
				}
			}
			else if (expectedDeviceType == Device.enum_DeviceType.PDaq55)
			{
				while (samplingRateList.Count>availableChannels) samplingRateList.Remove(samplingRateList[samplingRateList.Count-1]);
				// Same resize rule as the MP640 branch, with the same defaults of 10 Hz and gain
				// 1.00.
				while (samplingRateList.Count<availableChannels) 
				{
					RemotableFloat samling_rate = new RemotableFloat(this.samplingRateList);
					samling_rate.floatValue = 10.0f; // default = 10 Hz
					samplingRateList.Add(samling_rate);
				}
				
				while (gainList.Count>availableChannels) gainList.Remove(gainList[gainList.Count-1]);
				while (gainList.Count<availableChannels) 
				{
					RemotableFloat gain = new RemotableFloat(this.gainList);
					gain.floatValue = 1.00f; // default = 1.00f
					gainList.Add(gain);
				}
			}
			else if (expectedDeviceType == Device.enum_DeviceType.MP9401)
			{
				while (samplingRateList.Count>availableChannels) samplingRateList.Remove(samplingRateList[samplingRateList.Count-1]);
				// Same resize rule again, here for MP9401.
				while (samplingRateList.Count<availableChannels) 
				{
					RemotableFloat samling_rate = new RemotableFloat(this.samplingRateList);
					samling_rate.floatValue = 10.0f; // default = 10 Hz
					samplingRateList.Add(samling_rate);
				}
				
				while (gainList.Count>availableChannels) gainList.Remove(gainList[gainList.Count-1]);
				while (gainList.Count<availableChannels) 
				{
					RemotableFloat gain = new RemotableFloat(this.gainList);
					gain.floatValue = 1.00f; // default = 1.00f
					gainList.Add(gain);
				}
			}
		}
		
		// TO SAVE THE DATA *********************************************
		#region Serialize
		public override void Serialize(Stream stream, IFormatter formatter)// virtual
		{
			// The base data goes first, then the fields in a fixed order. DeSerialize reads in
			// exactly this order, so any addition or reordering here must be mirrored there.
			base.Serialize(stream, formatter);

			formatter.Serialize(stream, indexIn_DeviceList_InstrumentServer);
			formatter.Serialize(stream, channelIndexIn_Device);

			formatter.Serialize(stream, expectedDeviceType);
			// subType is written as its boxed enum. The reader decides which enum to cast to from
			// expectedDeviceType, so the type must be written before the subtype.
			formatter.Serialize(stream, subType);

			formatter.Serialize(stream, usage);

			formatter.Serialize(stream, pCPortType);
			formatter.Serialize(stream, pCInterfacePos);

			// The lists write themselves into the same stream at this point, between the scalar
			// fields.
			samplingRateList.Serialize(stream, formatter);
			gainList.Serialize(stream, formatter);
			
			// The gradient table is always written, but DeSerialize reads it back only when
			// version_DeSerialize is at least 691.
			pumpGradientList.Serialize(stream, formatter);

			formatter.Serialize(stream, lineColor);

			formatter.Serialize(stream, auto_DoPeakIdentification);

			// The channel counts and limits are stored as they are rather than recomputed. A
			// loaded record keeps any values that SetSubTypeData did not set.
			formatter.Serialize(stream, availableChannels);
			formatter.Serialize(stream, availableChannels_DI);
			formatter.Serialize(stream, availableChannels_DO);
			
			formatter.Serialize(stream, minVoltage);
			formatter.Serialize(stream, maxVoltage);
			formatter.Serialize(stream, minCurrent);
			formatter.Serialize(stream, maxCurrent);
			formatter.Serialize(stream, maxControlVoltage);

			formatter.Serialize(stream, gain);

			formatter.Serialize(stream, displayMode);
		}
		#endregion

		// TO READ THE DATA *****************************************************
		#region DeSerialize
		public override bool DeSerialize(Stream stream, IFormatter formatter)// virtual
		{
			// Reads the base data first, then mirrors Serialize field by field. Every cast must
			// match the type written at the same position.
			base.DeSerialize(stream, formatter);

			indexIn_DeviceList_InstrumentServer = (int)formatter.Deserialize(stream);
			channelIndexIn_Device = (int)formatter.Deserialize(stream);

			expectedDeviceType = (Device.enum_DeviceType)formatter.Deserialize(stream);

			// The expectedDeviceType read just above selects which subtype enum the next value is
			// unboxed as. Each of the six known types has its own branch.
			if (expectedDeviceType == Device.enum_DeviceType.AC6610P)
			{
				subType = (AC6610P.enum_SubType)formatter.Deserialize(stream);
			}
			else if (expectedDeviceType == Device.enum_DeviceType.MP411)
			{
				subType = (MP411.enum_SubType)formatter.Deserialize(stream);
			}
			else if (expectedDeviceType == Device.enum_DeviceType.MP640)
			{
				subType = (MP640.enum_SubType)formatter.Deserialize(stream);
			}
			else if (expectedDeviceType == Device.enum_DeviceType.PDaq55)
			{
				subType = (PDaq55.enum_SubType)formatter.Deserialize(stream);
			}
			else if (expectedDeviceType == Device.enum_DeviceType.MP9401)
			{
				subType = (MP9401.enum_SubType)formatter.Deserialize(stream);
			}
			else if (expectedDeviceType == Device.enum_DeviceType.Valrovel_Prep)
			{
				subType = (Valrovel_Prep.enum_SubType)formatter.Deserialize(stream);
			}

			usage = (enum_Usage)formatter.Deserialize(stream);

			pCPortType = (Device.enum_PCPortType)formatter.Deserialize(stream);
			pCInterfacePos = (int)formatter.Deserialize(stream);

			// The values are read into the lists that the constructor already created, so the
			// object must be constructed before it is loaded.
			samplingRateList.DeSerialize(stream, formatter);
			gainList.DeSerialize(stream, formatter);
			// Data whose version_DeSerialize is below 691 has no gradient in the stream. The
			// record then keeps the five default rows from the constructor, and reading goes
			// straight on to lineColor.
			if (version_DeSerialize>=691)
			{
				pumpGradientList.DeSerialize(stream, formatter);
			}

			lineColor = (System.Drawing.Color)formatter.Deserialize(stream);

			auto_DoPeakIdentification = (bool)formatter.Deserialize(stream);

			availableChannels = (int)formatter.Deserialize(stream);
			availableChannels_DI = (int)formatter.Deserialize(stream);
			availableChannels_DO = (int)formatter.Deserialize(stream);

			minVoltage = (float)formatter.Deserialize(stream);
			maxVoltage = (float)formatter.Deserialize(stream);
			minCurrent = (float)formatter.Deserialize(stream);
			maxCurrent = (float)formatter.Deserialize(stream);
			maxControlVoltage = (float)formatter.Deserialize(stream);

			gain = (int)formatter.Deserialize(stream);
			
			displayMode = (enum_DisplayMode)formatter.Deserialize(stream);
			// Clears the modified flag so that a freshly loaded record is not reported as edited.
			// The method always returns true.
			MemberModified = false;

			return true;
		}
		#endregion

		// Name needs not to be unique, it's just a user-defined name ****************************
		public virtual string Name
		{
			get {return name;}
			set 
			{
				// Compares through the getter, so assigning an equal name raises no list change
				// and leaves MemberModified unchanged.
				if (Name == value) return;
				name = value; OnRecordChanged();
				MemberModified = true;
			}
		}

		// Description ****************************
		public virtual string Descriptions
		{
			get {return descriptions;}
			set 
			{
				// Uses the same equality guard and notification order as Name.
				if (Descriptions == value) return;
				descriptions = value; OnRecordChanged();
				MemberModified = true;
			}
		}

		/// 1. GUI PROPERTIES **************************************************
		//String ExpectedDeviceType get/set **************************
		public string ExpectedDeviceType
		{
			// Shows the device type as the display name from Device.Get_OEM_DeviceName. The setter
			// matches text against those same names.
			get { return Device.Get_OEM_DeviceName(expectedDeviceType);}
			set
			{
				// Text equal to the current display name is ignored. Text matching no known type
				// leaves the type unchanged, but still raises a change and marks the record
				// modified.
				if (ExpectedDeviceType == value ) return;

				// The phrase list used below is reached through the parent chain by the name
				// "MainForm".
				MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

				// devices **********************************
			    if (value == Device.Get_OEM_DeviceName(Device.enum_DeviceType.MP9401))
				{
					// expectedDeviceType must be assigned before SubType, because the SubType
					// setter branches on it. SubType receives phrase text and converts it back to
					// an enum. That path changes subType, usage and the channel index, but does
					// not call SetSubTypeData, so channel counts and lists are not recomputed
					// here.
					expectedDeviceType = Device.enum_DeviceType.MP9401;
					pCPortType = Device.enum_PCPortType.USB;
					SubType = mainForm.phraseList.GetPhrase_enum_SubType_MP9401(MP9401.enum_SubType.ch2_24bit);
				}
				else if (value == Device.Get_OEM_DeviceName(Device.enum_DeviceType.Valrovel_Prep))
				{
					expectedDeviceType = Device.enum_DeviceType.Valrovel_Prep;
					pCPortType = Device.enum_PCPortType.RS232;
					SubType = mainForm.phraseList.GetPhrase_enum_SubType_Valrovel_Prep(Valrovel_Prep.enum_SubType.SubType_1_4);
				}
				else if (value == Device.Get_OEM_DeviceName(Device.enum_DeviceType.MP640))
				{
					expectedDeviceType = Device.enum_DeviceType.MP640;
					// MP640 and Valrovel_Prep default to RS232, MP9401, PDaq55 and MP411 to USB,
					// and AC6610P to PCI.
					pCPortType = Device.enum_PCPortType.RS232;
					SubType = mainForm.phraseList.GetPhrase_enum_SubType_MP640(MP640.enum_SubType.ch2_24bit);
				}
				else if (value == Device.Get_OEM_DeviceName(Device.enum_DeviceType.PDaq55))
				{
					expectedDeviceType = Device.enum_DeviceType.PDaq55;
					pCPortType = Device.enum_PCPortType.USB;
					SubType = mainForm.phraseList.GetPhrase_enum_SubType_PDaq55(PDaq55.enum_SubType.ch2_24bit);
				}
				else if (value == Device.Get_OEM_DeviceName(Device.enum_DeviceType.MP411))
				{
					expectedDeviceType = Device.enum_DeviceType.MP411;
					pCPortType = Device.enum_PCPortType.USB;
					SubType = mainForm.phraseList.GetPhrase_enum_SubType_MP411(MP411.enum_SubType.CE_Control_60KV);
				}
				else if (value == Device.Get_OEM_DeviceName(Device.enum_DeviceType.AC6610P))
				{
					expectedDeviceType = Device.enum_DeviceType.AC6610P;
					pCPortType = Device.enum_PCPortType.PCI;
					SubType = mainForm.phraseList.GetPhrase_enum_SubType_AC6610P(AC6610P.enum_SubType.CE_Control_60KV);
				}
				// The change is raised once here, after the nested SubType setter has raised its
				// own change.
				OnRecordChanged();
				MemberModified = true;
			}
		}

		// String((int)enum_SubType), get/set ************************************
		public string SubType
		{
			get 
			{
                // Converts the boxed subtype to phrase text through the converter for the current
                // device type. An unknown type returns the literal "Error".
                MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
            
				// enum **********************
				if (expectedDeviceType == Device.enum_DeviceType.AC6610P)
				{
					return mainForm.phraseList.GetPhrase_enum_SubType_AC6610P(subType);
				}
				if (expectedDeviceType == Device.enum_DeviceType.MP411)
				{
					return mainForm.phraseList.GetPhrase_enum_SubType_MP411(subType);
				}
				if (expectedDeviceType == Device.enum_DeviceType.MP640)
				{
					return mainForm.phraseList.GetPhrase_enum_SubType_MP640(subType);
				}
				if (expectedDeviceType == Device.enum_DeviceType.PDaq55)
				{
					return mainForm.phraseList.GetPhrase_enum_SubType_PDaq55(subType);
				}
				if (expectedDeviceType == Device.enum_DeviceType.MP9401)
				{
					return mainForm.phraseList.GetPhrase_enum_SubType_MP9401(subType);
				}
				if (expectedDeviceType == Device.enum_DeviceType.Valrovel_Prep)
				{
					return mainForm.phraseList.GetPhrase_enum_SubType_Valrovel_Prep(subType);
				}
				return "Error";
			}
			set 
			{
				// Update the usage, ... *****************************
                MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
                // Each branch converts the text to the device's subtype enum and returns early if
                // it equals the current one. Otherwise it stores the enum and picks a default
                // usage. CE control subtypes get CE_CurrentReading, Valrovel_Prep gets
                // LC_PumpControl, and every other subtype gets DetectorData.
                if (expectedDeviceType == Device.enum_DeviceType.MP9401)
				{
					// enum **********************
					if (mainForm.phraseList.Get_enum_SubType_MP9401(value) == (MP9401.enum_SubType)subType) return;
					subType = mainForm.phraseList.Get_enum_SubType_MP9401(value);
					usage = enum_Usage.DetectorData;
				}
				else if (expectedDeviceType == Device.enum_DeviceType.Valrovel_Prep)
				{
					if (mainForm.phraseList.Get_enum_SubType_Valrovel_Prep(value) == (Valrovel_Prep.enum_SubType)subType) return;
					subType = mainForm.phraseList.Get_enum_SubType_Valrovel_Prep(value);
				    usage = enum_Usage.LC_PumpControl;
				}
				else if (expectedDeviceType == Device.enum_DeviceType.MP640)
				{					
					if (mainForm.phraseList.Get_enum_SubType_MP640(value) == (MP640.enum_SubType)subType) return;
					subType = mainForm.phraseList.Get_enum_SubType_MP640(value);

					// enum **********************
					if ((MP640.enum_SubType)subType == MP640.enum_SubType.ch2_24bit)
					{
						usage = enum_Usage.DetectorData;
					}
					else if ((MP640.enum_SubType)subType == MP640.enum_SubType.ch4_24bit)
					{
						usage = enum_Usage.DetectorData;
					}
				}
				else if (expectedDeviceType == Device.enum_DeviceType.PDaq55)
				{					
					if (mainForm.phraseList.Get_enum_SubType_PDaq55(value) == (PDaq55.enum_SubType)subType) return;
					subType = mainForm.phraseList.Get_enum_SubType_PDaq55(value);

					// enum **********************
					if ((PDaq55.enum_SubType)subType == PDaq55.enum_SubType.ch5_24bit)
					{
						usage = enum_Usage.DetectorData;
					}
					else if ((PDaq55.enum_SubType)subType == PDaq55.enum_SubType.ch1_24bit)
					{
						usage = enum_Usage.DetectorData;
					}
					else if ((PDaq55.enum_SubType)subType == PDaq55.enum_SubType.ch2_24bit)
					{
						usage = enum_Usage.DetectorData;
					}
				}
				else if (expectedDeviceType == Device.enum_DeviceType.MP411)
				{					
					// For MP411, the 60 kV and 30 kV subtypes default to CE_CurrentReading, and
					// the 5 V and 10 V input subtypes default to DetectorData.
					if (mainForm.phraseList.Get_enum_SubType_MP411(value) == (MP411.enum_SubType)subType) return; 
					subType = mainForm.phraseList.Get_enum_SubType_MP411(value);

					// enum **********************
					if ((MP411.enum_SubType)subType == MP411.enum_SubType.CE_Control_60KV)
					{
						usage = enum_Usage.CE_CurrentReading;
					}
					else if ((MP411.enum_SubType)subType == MP411.enum_SubType.CE_Control_30KV)
					{
						usage = enum_Usage.CE_CurrentReading;
					}
					else if ((MP411.enum_SubType)subType == MP411.enum_SubType.ch8_5V)
					{
						usage = enum_Usage.DetectorData;
					}
					else if ((MP411.enum_SubType)subType == MP411.enum_SubType.ch16_10V)
					{
						usage = enum_Usage.DetectorData;
					}
				}
				else if (expectedDeviceType == Device.enum_DeviceType.AC6610P)
				{					
					if (mainForm.phraseList.Get_enum_SubType_AC6610P(value) == (AC6610P.enum_SubType)subType) return;
					subType = mainForm.phraseList.Get_enum_SubType_AC6610P(value);

					// enum **********************
					if ((AC6610P.enum_SubType)subType == AC6610P.enum_SubType.CE_Control_60KV)
					{
						usage = enum_Usage.CE_CurrentReading;
					}
					else if ((AC6610P.enum_SubType)subType == AC6610P.enum_SubType.CE_Control_30KV)
					{
						usage = enum_Usage.CE_CurrentReading;
					}
					else if ((AC6610P.enum_SubType)subType == AC6610P.enum_SubType.ch8_5V)
					{
						usage = enum_Usage.DetectorData;
					}
					else if ((AC6610P.enum_SubType)subType == AC6610P.enum_SubType.ch16_10V)
					{
						usage = enum_Usage.DetectorData;
					}
				}

				// Resets to the first channel because the new subtype or usage may offer fewer
				// channels. Index 0 is within range for every subtype listed in the channel combo.
				// Example: channel 4 of ch4_24bit would not exist after switching to ch2_24bit.
				channelIndexIn_Device = 0;

				OnRecordChanged();
				MemberModified = true;
			}
		}

		/// String(enum_SubType) ************************************
		public string SubType_Descriptions
		{
			// Uses the same per-type phrase mapping as the SubType getter. An unknown type returns
			// the phrase list's "Not Available" entry instead of "Error".
			get 
			{
                MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
                switch (expectedDeviceType)
				{
					case Device.enum_DeviceType.MP9401:
						return mainForm.phraseList.GetPhrase_enum_SubType_MP9401(subType);
					case Device.enum_DeviceType.Valrovel_Prep:
						return mainForm.phraseList.GetPhrase_enum_SubType_Valrovel_Prep(subType);
					case Device.enum_DeviceType.MP640:
						return mainForm.phraseList.GetPhrase_enum_SubType_MP640(subType);
					case Device.enum_DeviceType.PDaq55:
						return mainForm.phraseList.GetPhrase_enum_SubType_PDaq55(subType);
					case Device.enum_DeviceType.MP411:
						return mainForm.phraseList.GetPhrase_enum_SubType_MP411(subType);
					case Device.enum_DeviceType.AC6610P:
						return mainForm.phraseList.GetPhrase_enum_SubType_AC6610P(subType);
					default:
						return mainForm.phraseList["Not Available"];
				}
			}
		}
        
        // string PCPortType get/set ******************
		public string PCPortType
		{
			// The port is shown as the enum member name.
			get {return pCPortType.ToString();}
			set
			{
				// Only the exact member names RS232, USB and PCI are accepted. Any other text
				// keeps the current port but still raises a change.
				if (PCPortType == value ) return;
				if (value == Device.enum_PCPortType.RS232.ToString()) pCPortType = Device.enum_PCPortType.RS232;
				else if (value == Device.enum_PCPortType.USB.ToString()) pCPortType = Device.enum_PCPortType.USB;
				else if (value == Device.enum_PCPortType.PCI.ToString()) pCPortType = Device.enum_PCPortType.PCI;
				OnRecordChanged();
				MemberModified = true;
			}
		}
		// int PCInterfacePos get/set ************************
		public int PCInterfacePos
		{
			get {return pCInterfacePos;}
			set 
			{
				if (PCInterfacePos == value) return;
				// No range check is made; the value is stored as given.
				pCInterfacePos = value;
				OnRecordChanged();
				MemberModified = true;
			}
		}
		// int IndexIn_DeviceList_InstrumentServer get/set ************************************
		public int IndexIn_DeviceList_InstrumentServer
		{
			get {return indexIn_DeviceList_InstrumentServer;}
			set 
			{
				if (IndexIn_DeviceList_InstrumentServer == value) return;
				indexIn_DeviceList_InstrumentServer = value;
				OnRecordChanged();
				MemberModified = true;
			}
		}
		// int IndexIn_DeviceList_InstrumentServer_1_Based get/set ************************************
		public int IndexIn_DeviceList_InstrumentServer_1_Based
		{
			// Presents the 0-based stored index as 1-based for display. Example: setting 3 stores
			// 2, and reading it back gives 3.
			get {return indexIn_DeviceList_InstrumentServer + 1;}
			set 
			{
				if (IndexIn_DeviceList_InstrumentServer_1_Based == value) return;
				indexIn_DeviceList_InstrumentServer = value-1;
				OnRecordChanged();
				MemberModified = true;
			}
		}
		// String Usage get/set ************************
		public string Usage
		{
			get 
			{
				MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
				// Gets the display text for the stored usage enum from the phrase list.
				return mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(usage);
			}
			set
			{
				// Text that matches no known phrase falls back to DetectorData.
				MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
				// filter in *********************************
				enum_Usage eUsage = enum_Usage.DetectorData;
				// Each candidate phrase is built on demand and compared by exact string equality,
				// so the text must match the phrase list output exactly.
				if (value == mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.AI)) 
					eUsage = enum_Usage.AI;
				else if (value == mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.AO)) 
					eUsage = enum_Usage.AO;
				else if (value == mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.CE_CurrentReading)) 
					eUsage = enum_Usage.CE_CurrentReading;
				else if (value == mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.CE_VoltageReading)) 
					eUsage = enum_Usage.CE_VoltageReading;
				else if (value == mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.CE_VoltageSetting)) 
					eUsage = enum_Usage.CE_VoltageSetting;
				else if (value == mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.DetectorData)) 
					eUsage = enum_Usage.DetectorData;
				else if (value == mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.DI)) 
					eUsage = enum_Usage.DI;
				else if (value == mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.DO)) 
					eUsage = enum_Usage.DO;
				else if (value == mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.LC_PumpControl))
					eUsage = enum_Usage.LC_PumpControl;

				// Compares the resolved enum rather than the text, so two texts that map to the
				// same usage cause no change.
				if (eUsage == usage) return;

				usage = eUsage;

				// Resets the channel index because for CE control subtypes the channel combo
				// offers channels only for the CE usages.
				channelIndexIn_Device = 0;
				OnRecordChanged();
				MemberModified = true;
			}
		}

		// RepositoryItemComboBox Get_repositoryItemComboBox_SubType() ****************
		public DevExpress.XtraEditors.Repository.RepositoryItemComboBox 
			Get_repositoryItemComboBox_SubType()
		{
            // Builds a new combo box editor on each call. Its items are the phrase texts that the
            // SubType setter converts back, so they must come from the same phrase list.
            MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
            DevExpress.XtraEditors.Repository.RepositoryItemComboBox ritemcbx = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ritemcbx.AutoHeight = false;
            ritemcbx.Name = "repositoryItemComboBox_SubType";
			// MP9401 offers a single subtype, Valrovel_Prep and MP640 offer two, PDaq55 three, and
			// MP411 and AC6610P four each.
			if (expectedDeviceType == Device.enum_DeviceType.MP9401)
			{
				ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_enum_SubType_MP9401(MP9401.enum_SubType.ch2_24bit).ToString());
			}
			else if (expectedDeviceType == Device.enum_DeviceType.Valrovel_Prep)
			{
				ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_enum_SubType_Valrovel_Prep(Valrovel_Prep.enum_SubType.SubType_1_4).ToString());
				ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_enum_SubType_Valrovel_Prep(Valrovel_Prep.enum_SubType.SubType_1_8).ToString());
			}
			else if (expectedDeviceType == Device.enum_DeviceType.MP640)
			{
				ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_enum_SubType_MP640(MP640.enum_SubType.ch2_24bit).ToString());
				ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_enum_SubType_MP640(MP640.enum_SubType.ch4_24bit).ToString());
			}
			else if (expectedDeviceType == Device.enum_DeviceType.PDaq55)
			{
				ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_enum_SubType_PDaq55(PDaq55.enum_SubType.ch1_24bit).ToString());
				ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_enum_SubType_PDaq55(PDaq55.enum_SubType.ch2_24bit).ToString());
				ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_enum_SubType_PDaq55(PDaq55.enum_SubType.ch5_24bit).ToString());
			}
			else if (expectedDeviceType == Device.enum_DeviceType.MP411)
			{
				ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_enum_SubType_MP411(MP411.enum_SubType.CE_Control_60KV).ToString());
				ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_enum_SubType_MP411(MP411.enum_SubType.CE_Control_30KV).ToString());
				ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_enum_SubType_MP411(MP411.enum_SubType.ch8_5V).ToString());
				ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_enum_SubType_MP411(MP411.enum_SubType.ch16_10V).ToString());
			}
			else if (expectedDeviceType == Device.enum_DeviceType.AC6610P)
			{
				ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_enum_SubType_AC6610P(AC6610P.enum_SubType.CE_Control_60KV).ToString());
				ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_enum_SubType_AC6610P(AC6610P.enum_SubType.CE_Control_30KV).ToString());
				ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_enum_SubType_AC6610P(AC6610P.enum_SubType.ch8_5V).ToString());
				ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_enum_SubType_AC6610P(AC6610P.enum_SubType.ch16_10V).ToString());
			}
			return ritemcbx;
		}
		// RepositoryItemComboBox Get_repositoryItemComboBox_Usage() ****************
		public DevExpress.XtraEditors.Repository.RepositoryItemComboBox 
			Get_repositoryItemComboBox_Usage()
		{
            // Builds a new combo box of the usages allowed for the current type and subtype. AI,
            // AO, DI and DO are never offered here.
            MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
            DevExpress.XtraEditors.Repository.RepositoryItemComboBox ritemcbx = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ritemcbx.AutoHeight = false;
            ritemcbx.Name = "repositoryItemComboBox_Usage";
			if (expectedDeviceType == Device.enum_DeviceType.MP9401)
			{
				ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.DetectorData).ToString());
			}
			else if (expectedDeviceType == Device.enum_DeviceType.Valrovel_Prep)
			{
				ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.LC_PumpControl).ToString());
			}
			else if (expectedDeviceType == Device.enum_DeviceType.MP640)
			{
				// The MP640 and PDaq55 branches add no items, so for these types the editor's list
				// is empty.
				if ((MP640.enum_SubType)subType == MP640.enum_SubType.ch2_24bit)
				{
				}
				else if ((MP640.enum_SubType)subType == MP640.enum_SubType.ch4_24bit)
				{
				}
			}
			else if (expectedDeviceType == Device.enum_DeviceType.PDaq55)
			{
				if ((PDaq55.enum_SubType)subType == PDaq55.enum_SubType.ch5_24bit)
				{
				}
				else if ((PDaq55.enum_SubType)subType == PDaq55.enum_SubType.ch1_24bit)
				{
				}
				else if ((PDaq55.enum_SubType)subType == PDaq55.enum_SubType.ch2_24bit)
				{
				}
			}
			else if (expectedDeviceType == Device.enum_DeviceType.MP411)
			{
				// The CE control subtypes offer current reading, voltage setting and voltage
				// reading; the 5 V and 10 V input subtypes offer only DetectorData.
				if ((MP411.enum_SubType)subType == MP411.enum_SubType.CE_Control_60KV)
				{
					ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.CE_CurrentReading).ToString());
					ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.CE_VoltageSetting).ToString());
					ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.CE_VoltageReading).ToString());
				}
				else if ((MP411.enum_SubType)subType == MP411.enum_SubType.CE_Control_30KV)
				{
					ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.CE_CurrentReading).ToString());
					ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.CE_VoltageSetting).ToString());
					ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.CE_VoltageReading).ToString());
				}
				else if ((MP411.enum_SubType)subType == MP411.enum_SubType.ch8_5V)
				{
					ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.DetectorData).ToString());
				}
				else if ((MP411.enum_SubType)subType == MP411.enum_SubType.ch16_10V)
				{
					ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.DetectorData).ToString());
				}
			}
			else if (expectedDeviceType == Device.enum_DeviceType.AC6610P)
			{
				if ((AC6610P.enum_SubType)subType == AC6610P.enum_SubType.CE_Control_60KV)
				{
					ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.CE_CurrentReading).ToString());
					ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.CE_VoltageSetting).ToString());
					ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.CE_VoltageReading).ToString());
				}
				else if ((AC6610P.enum_SubType)subType == AC6610P.enum_SubType.CE_Control_30KV)
				{
					ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.CE_CurrentReading).ToString());
					ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.CE_VoltageSetting).ToString());
					ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.CE_VoltageReading).ToString());
				}
				else if ((AC6610P.enum_SubType)subType == AC6610P.enum_SubType.ch8_5V)
				{
					ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.DetectorData).ToString());
				}
				else if ((AC6610P.enum_SubType)subType == AC6610P.enum_SubType.ch16_10V)
				{
					ritemcbx.Items.Add(mainForm.phraseList.GetPhrase_Used_Device_enum_Usage(enum_Usage.DetectorData).ToString());
				}
			}
			return ritemcbx;
		}
		
		// int ChannelIndexIn_Device get/set
		public int ChannelIndexIn_Device
		{
			get {return channelIndexIn_Device;}
			set 
			{
				if (ChannelIndexIn_Device == value) return;
				// No range check is made against availableChannels; the combo box below limits
				// what the grid offers.
				channelIndexIn_Device = value;
				OnRecordChanged();
				MemberModified = true;
			}
		}

		// int ChannelIndexIn_Device_1_Based get/set
		public int ChannelIndexIn_Device_1_Based
		{
			// Shows the 0-based channel index as 1-based. Example: stored 0 reads as 1, and
			// setting 5 stores 4.
			get {return channelIndexIn_Device+1;}
			set 
			{
				if (ChannelIndexIn_Device_1_Based == value) return;
				channelIndexIn_Device = value-1;
				OnRecordChanged();
				MemberModified = true;
			}
		}
        
		// RepositoryItemComboBox Get_repositoryItemComboBox_ChannelIndexIn_Device_1_Based() ****
		public DevExpress.XtraEditors.Repository.RepositoryItemComboBox 
			Get_repositoryItemComboBox_ChannelIndexIn_Device_1_Based()
		{
            // Lists channel numbers 1 to n as integer items that match
            // ChannelIndexIn_Device_1_Based. n comes from the type and subtype, not from
            // availableChannels.
            MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
            DevExpress.XtraEditors.Repository.RepositoryItemComboBox ritemcbx = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ritemcbx.AutoHeight = false;
            ritemcbx.Name = "repositoryItemComboBox_ChannelIndexIn_Device_1_Based";
			// A value of -1 means no channels. The loop then adds nothing, which is the result for
			// Valrovel_Prep and for any unmatched subtype.
			int availablePoints = -1;
			if (expectedDeviceType == Device.enum_DeviceType.MP9401)
			{
				if ((MP9401.enum_SubType)subType == MP9401.enum_SubType.ch2_24bit)
				    availablePoints = 2;
			}
			else if (expectedDeviceType == Device.enum_DeviceType.MP640)
			{
				if ((MP640.enum_SubType)subType == MP640.enum_SubType.ch2_24bit)
				    availablePoints = 2;
				else if ((MP640.enum_SubType)subType == MP640.enum_SubType.ch4_24bit)
					availablePoints = 4;
			}
			else if (expectedDeviceType == Device.enum_DeviceType.PDaq55)
			{
				if ((PDaq55.enum_SubType)subType == PDaq55.enum_SubType.ch5_24bit)
				    availablePoints = 5;
				else if ((PDaq55.enum_SubType)subType == PDaq55.enum_SubType.ch1_24bit)
					availablePoints = 1;
				else if ((PDaq55.enum_SubType)subType == PDaq55.enum_SubType.ch2_24bit)
					availablePoints = 2;
			}
			else if (expectedDeviceType == Device.enum_DeviceType.MP411)
			{
				// CE control subtypes offer a single channel, but only when usage is one of the
				// three CE usages. Any other usage leaves -1 and an empty list.
				if (((MP411.enum_SubType)subType == MP411.enum_SubType.CE_Control_60KV) ||
					((MP411.enum_SubType)subType == MP411.enum_SubType.CE_Control_30KV))
				{
					if (usage == enum_Usage.CE_CurrentReading) availablePoints = 1;
					if (usage == enum_Usage.CE_VoltageSetting) availablePoints = 1;
					if (usage == enum_Usage.CE_VoltageReading) availablePoints = 1;
				}
				else if ((MP411.enum_SubType)subType == MP411.enum_SubType.ch8_5V)
					availablePoints = 8;
				else if ((MP411.enum_SubType)subType == MP411.enum_SubType.ch16_10V)
					availablePoints = 16;
			}
			else if (expectedDeviceType == Device.enum_DeviceType.AC6610P)
			{
				if (((AC6610P.enum_SubType)subType == AC6610P.enum_SubType.CE_Control_60KV) ||
					((AC6610P.enum_SubType)subType == AC6610P.enum_SubType.CE_Control_30KV))
				{
					if (usage == enum_Usage.CE_CurrentReading) availablePoints = 1;
					if (usage == enum_Usage.CE_VoltageSetting) availablePoints = 1;
					if (usage == enum_Usage.CE_VoltageReading) availablePoints = 1;
				}
				else if ((AC6610P.enum_SubType)subType == AC6610P.enum_SubType.ch8_5V)
					availablePoints = 8;
				else if ((AC6610P.enum_SubType)subType == AC6610P.enum_SubType.ch16_10V)
					availablePoints = 16;
			}
			// Example: PDaq55 ch5_24bit gives items 1, 2, 3, 4 and 5.
			for (int i=1; i<=availablePoints; i++) ritemcbx.Items.Add(i);
			return ritemcbx;
		}

		// System.Drawing.Color LineColor get/set **********************************
		public System.Drawing.Color LineColor
		{
			get {return lineColor;}
			set 
			{
				// Color equality decides whether the change is raised.
				if (LineColor == value) return;
				lineColor = value;
				OnRecordChanged();
				MemberModified = true;
			}
		}

		// bool Auto_DoPeakIdentification get/set ****************
		public bool Auto_DoPeakIdentification
		{
			get {return auto_DoPeakIdentification;}
			set 
			{
				// Uses the same guard, notification and modified flag as the other setters.
				if (Auto_DoPeakIdentification == value) return;
				auto_DoPeakIdentification = value;
				OnRecordChanged();
				MemberModified = true;
			}
		}
		// string DisplayMode get/set ****************
		public string DisplayMode
		{
			get 
			{
				// Gets the display text for the stored display mode from the phrase list.
				MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
				return mainForm.phraseList.GetPhrase_Used_Device_enum_DisplayMode(displayMode);
			}
			set
			{
				MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
				// filter in *********************************
				enum_DisplayMode eDisplayMode = enum_DisplayMode.Generic;
				// Every input text resolves to Generic. The setter therefore changes something
				// only when displayMode holds a value other than Generic.
				if (value == mainForm.phraseList.GetPhrase_Used_Device_enum_DisplayMode(enum_DisplayMode.Generic)) 
					eDisplayMode = enum_DisplayMode.Generic;
				
				if (eDisplayMode == displayMode) return;

				displayMode = eDisplayMode;
				OnRecordChanged();
				MemberModified = true;
			}
		}

		/// 2. OTHER PROROPERTIES **************************************************
		// IndexInList ***************************
		public int IndexInList
		{
			// Requires the record to be in an owner list. Unlike OnRecordChanged, this property
			// does not check ownerList for null.
			get {return ownerList.IndexOf(this);}
		}
		// IndexInList_1_Based ***************************
		public int IndexInList_1_Based
		{
			// Adds 1 to the list position for display, under the same owner list requirement.
			get {return ownerList.IndexOf(this)+1;}
		}

		// AdvanceSetting ***************************
		public string AdvanceSetting
		{
			// Returns a fixed English caption that is not looked up through the phrase list.
			get {return "Advance Setting";}
		}

    }

}
