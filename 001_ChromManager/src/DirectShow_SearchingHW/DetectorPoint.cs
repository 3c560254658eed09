/*
 * A single point with x, y and z coordinates, created either directly or as a scaled copy of
 * another point. It reports edits to its owning DetectorPointList.
 */
namespace DirectShow_SearchingHW
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Runtime.CompilerServices;

	/// <summary>
	/// DetectorPoint 的摘要描述。
	/// </summary>
	[Serializable]
	public class DetectorPoint: MBRObj
	{
		public float x=0;
		public float y=0;
		public float z=0;

		public virtual void OnRecordChanged()
		{
			// Does nothing until the point is inserted into a DetectorPointList, which sets
			// OwnerList.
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
		
		/// <summary>
		/// x is multiplied by 1000 whatever the factors are. A point at x 0.25 with factor_Y 2
		/// becomes x 250, with y twice the source y.
		/// </summary>
		public DetectorPoint(Object parent, DetectorPoint referenceDetectorPoint, float factor_Y, float factor_Z):base(parent)
		{
			this.x=referenceDetectorPoint.x*1000;
			this.y=referenceDetectorPoint.y*factor_Y;
			this.z=referenceDetectorPoint.z*factor_Z;
		}

		public DetectorPoint(Object parent, float x, float y, float z):base(parent)
		{
			this.x=x;
			this.y=y;
			this.z=z;
		}

		// Implement this method to serialize data. The method is called 
		// on serialization.
		public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{ 
		}

		// Implement this method to deserialize data. The method is called 
		// on deserialization.
		public override bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			return true;
		}

		public int IndexInList
		{
			// Needs OwnerList set. Gives -1 if the list no longer contains this point.
			get{return this.ownerList.IndexOf(this);}
		}

		public int IndexInList_1_Based
		{
			get{return this.ownerList.IndexOf(this)+1;}
		}

	}
}
