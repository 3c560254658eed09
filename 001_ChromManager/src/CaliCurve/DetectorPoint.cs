/*
 * Holds one calibration point: a time, a response, a standard-level concentration, a value used
 * for calibration and an icon usage tag. Property setters raise an item-changed notice through the
 * owning DetectorPointList, but only when the value actually changes. Serialize writes time,
 * response, concentration and icon usage in that order. DeSerialize reads them back and skips the
 * concentration for data written before format version 68.
 */
namespace CaliCurve
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Runtime.CompilerServices;
	using ChromManager;

	/// <summary>
	/// DetectorPoint 的摘要描述。
	/// </summary>
	[Serializable]
	public class DetectorPoint: MBRObj
	{
		public float time=0;
		public float response=0;
		public float gPC_StdLevelConc;
		/// <summary>
		/// Serialize does not write this field and DeSerialize does not read it, so it returns to 0
		/// after a load.
		/// </summary>
		public float gPCMpForCali=0;
		public DisplayedCurve.enum_CaliIconUsage caliIconUsage=DisplayedCurve.enum_CaliIconUsage.NotDefined;

		public virtual void OnRecordChanged()
		{
			// Does nothing until a list has set OwnerList. The event carries the point's current
			// position in that list.
			if(OwnerList!=null)
				OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
		}

		internal virtual DetectorPointList OwnerList
		{
			get
			{
				return this.ownerList;
			}
			set
			{
				this.ownerList = value;
			}
		}

		private DetectorPointList ownerList = null;


		public DetectorPoint(Object parent):base(parent)
		{

		}

		public DetectorPoint(Object parent, float time, float response):base(parent)
		{
			this.time=time;
			this.response=response;
		}

		public DetectorPoint(Object parent, float time, float response, float gPC_StdLevelConc):base(parent)
		{
			this.time=time;
			this.response=response;
			this.gPC_StdLevelConc=gPC_StdLevelConc;
		}

		// Implement this method to serialize data. The method is called 
		// on serialization.
		public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			formatter.Serialize(stream, time);
			formatter.Serialize(stream, this.response);
			formatter.Serialize(stream, this.gPC_StdLevelConc);
			formatter.Serialize(stream, this.caliIconUsage);
		}

		// Implement this method to deserialize data. The method is called 
		// on deserialization.
		public override bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			time = (float)formatter.Deserialize(stream);
			response = (float)formatter.Deserialize(stream);
			// The format version comes from the nearest DetectorDataList up the parent chain, so a
			// point must be deserialized under one.
			DetectorDataList detectorDataList = (DetectorDataList)Get_ParentObject("DetectorDataList");
			if(detectorDataList.version_DeSerialize>=68)
				this.gPC_StdLevelConc = (float)formatter.Deserialize(stream);
			this.caliIconUsage = (DisplayedCurve.enum_CaliIconUsage)formatter.Deserialize(stream);
			return true;
		}

		public float Time
		{
			get{return this.time;}
			set
			{
				// Assigning the same value returns early, so listeners get no change event. Each
				// property setter below follows this rule.
				if(this.Time==value)
					return;
				this.time=value;
				this.OnRecordChanged();
			}
		}

		public float Response
		{
			get{return this.response;}
			set
			{
				if(this.Response==value)
					return;
				this.response=value;
				this.OnRecordChanged();
			}
		}

		public float GPC_StdLevelConc
		{
			get{return this.gPC_StdLevelConc;}
			set
			{
				if(this.GPC_StdLevelConc==value)
					return;
				this.gPC_StdLevelConc=value;
				this.OnRecordChanged();
			}
		}

		public float GPCMpForCali
		{
			get{return this.gPCMpForCali;}
			set
			{
				if(this.GPCMpForCali==value)
					return;
				this.gPCMpForCali=value;
				this.OnRecordChanged();
			}
		}

		public int IndexInList
		{
			// Requires OwnerList to be set. Returns -1 if the list no longer holds this point, so
			// the 1-based form then gives 0.
			get{return this.ownerList.IndexOf(this);}
		}

		public int IndexInList_1_Based
		{
			get{return this.ownerList.IndexOf(this)+1;}
		}

	}
}
