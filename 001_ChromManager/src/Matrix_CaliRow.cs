/*
 * Holds one row of a Matrix_Cali augmented matrix as float entries, with the coefficients first
 * and the right-hand side last, plus one extra float, metaData. A row reports its edits through
 * the Matrix_CaliRowList that inserted it. It serializes as base data, entry count, the entries,
 * then metaData.
 */
namespace ChromManager
{
	using System;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using System.Runtime.Serialization;
	using System.IO;
	using System.Collections;

	[Serializable()]
	public class Matrix_CaliRow : MBRObj
	{
		#region OnRecordChanged
		public  void OnRecordChanged()
		{
			if (OwnerList != null)
				OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
		}
		#endregion //OnRecordChanged

		public ArrayList rowEleAr = new ArrayList();
		private Matrix_CaliRowList ownerList = null;

		public float metaData;

		#region constructor
		public Matrix_CaliRow(object parent): base (parent)
		{
		}
		#endregion
		#region Serialization

		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			formatter.Serialize(stream, this.rowEleAr.Count);
			for (int i = 0; i < this.rowEleAr.Count; i++)
			{
				formatter.Serialize(stream, ConvertObjToFloat (this.rowEleAr[i]));
			}
			formatter.Serialize(stream, metaData);
		}

		/// <summary>
		/// Reads in the order Serialize writes; each entry is unboxed as float, so the stream must
		/// hold floats there.
		/// </summary>
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);
			int count = (int) formatter.Deserialize(stream);
			this.rowEleAr.Clear();
			for (int i = 0; i < count; i++)
			{
				float ele = (float)formatter.Deserialize(stream);
				this.rowEleAr.Add(ele);
			}
			metaData = (float)formatter.Deserialize(stream);
			MemberModified = false;
			return true;
		}
		#endregion //Serialization
		internal Matrix_CaliRowList OwnerList
		{
			get { return ownerList; }
			set { ownerList = value; }
		}

		public int IndexInList
		{
			// Assumes the parent is a Matrix_CaliRowList, as it is when that list deserializes its
			// rows.
			get { return ((Matrix_CaliRowList) this.parent).IndexOf(this);}
		}
		
		public int IndexInList_1_Based
		{
			get { return ((Matrix_CaliRowList) this.parent).IndexOf(this)+1;}
		}
	}
	
}
