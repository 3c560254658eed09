/*
 * Keeps one detector's source device name and signal channel, saves and restores those two values
 * after the base object's data, and notifies the detector list that owns it when the record
 * changes. The owning list is set by DetectorList when the detector is inserted, so a detector not
 * in any list raises no change event.
 */
namespace ChromManager
{
	using System;
	using System.Threading;
	using System.ComponentModel;
	using System.IO;
	using System.Runtime.Serialization;

	[Serializable]
	public class Detector: MBRObj
	{
		public string				sourceDeviceName = "";
		public int				sourceDeviceChannel_Signal = 0;

		public Device				sourceDevice = null;

		/// <summary>
		/// Created signaled in the constructor.
		/// </summary>
		public ManualResetEvent	detectorNotUsing;

		public string				state = "";

		/// <summary>
		/// Raises ItemChanged on the owning list, using this detector's current position there as
		/// the index.
		/// </summary>
		public void OnRecordChanged()
		{
			if(OwnerList != null)
				OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
		}

		private DetectorList		ownerList = null;
		internal DetectorList		OwnerList {
			get {return ownerList;}
			set {ownerList = value;}
		}
 
		public Detector(object parent): base(parent)
		{
			detectorNotUsing		= new ManualResetEvent(true);
		}

		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize (stream, formatter);

			formatter.Serialize(stream, sourceDeviceName);
			formatter.Serialize(stream, sourceDeviceChannel_Signal);
		}

		/// <summary>
		/// Reads the fields in the same order Serialize wrote them, then clears MemberModified so
		/// freshly loaded data does not count as an edit.
		/// </summary>
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize (stream, formatter);

			sourceDeviceName			= (string)formatter.Deserialize(stream);
			sourceDeviceChannel_Signal = (int)formatter.Deserialize(stream);

			MemberModified		= false;

			return true;
		}
	}
}
