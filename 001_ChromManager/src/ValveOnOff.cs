/*
 * Describes one valve on/off binding to a source device, given by name and signal channel, with a
 * state string and a wait handle. Serialize writes only the device name and channel after the base
 * data, so sourceDevice and state are not restored by DeSerialize and must be set again after
 * loading.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

using System.Runtime.Serialization;


namespace ChromManager
{
	[Serializable] 
	public class ValveOnOff:MBRObj
	{
		public string sourceDeviceName = "";
		public int sourceDeviceChannel_Signal = 0;//0,1,2 RelayState or KeyPressState    
		public Device sourceDevice = null;

		public string state = "";//"OFF", "ON"

		public ManualResetEvent valveOnOffNotUsing;

		public void OnRecordChanged()
		{
			if(OwnerList != null)
				OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
		}
		
		internal ValveOnOffList OwnerList
		{
			get
			{
				return ownerList;
			}
			set
			{
				ownerList = value;
			}
		}

		
		//data
		private ValveOnOffList ownerList = null;

		//Constructor
		public ValveOnOff(Object parent):base(parent)
		{

			// Created signaled, so a WaitOne on valveOnOffNotUsing returns at once until Reset is
			// called.
			valveOnOffNotUsing = new ManualResetEvent(true);
				
		}
        
       
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize (stream, formatter);
 
		
			formatter.Serialize(stream, sourceDeviceName);
			formatter.Serialize(stream, sourceDeviceChannel_Signal);

		
		}
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize (stream, formatter);
	
			sourceDeviceName = (string)(formatter.Deserialize(stream));
			sourceDeviceChannel_Signal = (int)(formatter.Deserialize(stream));

			MemberModified = false;
			return true;
		}
 
	}
}
