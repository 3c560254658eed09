/*
 * Solves a linear system held as an augmented matrix, where each row in matrix_CaliRowList holds
 * its coefficients followed by its right-hand side as the last entry. DoGaussElimination works
 * down the rows. For each row it first calls PartialChangeRow to move a scaled pivot row into
 * place, then PartialElimination to zero that column below it, and finally back-substitutes into
 * gaussSolutionsAr. The rows and solutions are also written to and read from a stream. The object
 * reports its own edits to the list that owns it.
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
	public class Matrix_Cali : MBRObj
	{
		#region OnRecordChanged
		/// <summary>
		/// Raises ItemChanged on the owning list at this object's current index; it does nothing
		/// until a list has set OwnerList on insert.
		/// </summary>
		public  void OnRecordChanged()
		{
			if (OwnerList != null)
				OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
		}
		#endregion //OnRecordChanged

		public Matrix_CaliRowList matrix_CaliRowList = null;
		public ArrayList gaussSolutionsAr = new ArrayList();
		private Matrix_CaliList ownerList = null;
		


		#region constructor
		public Matrix_Cali(object parent): base (parent)
		{
			matrix_CaliRowList = new Matrix_CaliRowList(this);
		}
		#endregion
		#region Serialization

		

		/// <summary>
		/// Writes the base data, then the rows, then the solution count and each solution as a
		/// float; DeSerialize must read them back in exactly this order.
		/// </summary>
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			matrix_CaliRowList.Serialize(stream, formatter);
			formatter.Serialize(stream, this.gaussSolutionsAr.Count);
			for (int i = 0; i < this.gaussSolutionsAr.Count; i++)
			{
				formatter.Serialize(stream, ConvertObjToFloat (this.gaussSolutionsAr[i]));
			}
		}

		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);
			matrix_CaliRowList.DeSerialize(stream, formatter);
			int count = (int) formatter.Deserialize(stream);
			this.gaussSolutionsAr.Clear();
			for (int i = 0; i < count; i++)
			{
				float ele = (float)formatter.Deserialize(stream);
				this.gaussSolutionsAr.Add(ele);
			}
			MemberModified = false;
			return true;
		}
		#endregion //Serialization
		internal Matrix_CaliList OwnerList
		{
			get { return ownerList; }
			set { ownerList = value; }
		}

		public int IndexInList
		{
			// Assumes the parent given to the constructor is a Matrix_CaliList, as it is when that
			// list deserializes its items.
			get { return ((Matrix_CaliList) this.parent).IndexOf(this);}
		}
		
		public int IndexInList_1_Based
		{
			get { return ((Matrix_CaliList) this.parent).IndexOf(this)+1;}
		}
		#region Guass Elimination

		/// <summary>
		/// Needs at least one row, and n unknowns need n rows of n+1 entries. Example: [2, 1 | 5]
		/// and [4, 3 | 11] reduce to [2, 1 | 5] and [0, 0.5 | 0.5], so x1 = 0.5/0.5 = 1 and x0 = (5
		/// - 1*1)/2 = 2.
		/// </summary>
		public void DoGaussElimination()
		{
			int iii;
			for (iii = 0; iii < this.matrix_CaliRowList.Count; iii++)
			{
				this.PartialChangeRow(iii);
				this.PartialElimination(iii);
			}
			this.gaussSolutionsAr.Clear();
			for (iii = 0; iii < this.matrix_CaliRowList.Count; iii++)
			{
				this.gaussSolutionsAr.Add(0);
			}
			this.gaussSolutionsAr[this.matrix_CaliRowList.Count-1] = Convert.ToSingle(ConvertObjToFloat(this.matrix_CaliRowList[this.matrix_CaliRowList.Count-1].rowEleAr[this.matrix_CaliRowList[this.matrix_CaliRowList.Count-1].rowEleAr.Count-1]) / ConvertObjToFloat(this.matrix_CaliRowList[this.matrix_CaliRowList.Count-1].rowEleAr[this.matrix_CaliRowList[this.matrix_CaliRowList.Count-1].rowEleAr.Count-2]));
			// Works upward from the row's right-hand side, subtracting each already solved unknown
			// to its right times its coefficient and dividing by the diagonal; a zero diagonal
			// yields an infinite or NaN float rather than an exception.
			for (iii = this.matrix_CaliRowList.Count-2; iii>-1; iii--)
			{
				int jjj;
				float tempSingle = ConvertObjToFloat(this.matrix_CaliRowList[iii].rowEleAr[this.matrix_CaliRowList[iii].rowEleAr.Count-1]);
				for (jjj = iii+1; jjj<this.matrix_CaliRowList.Count; jjj++)
				{
					tempSingle = tempSingle - ConvertObjToFloat(this.matrix_CaliRowList[iii].rowEleAr[jjj]) * ConvertObjToFloat(this.gaussSolutionsAr[jjj]);

				}
				this.gaussSolutionsAr[iii] = tempSingle / ConvertObjToFloat (this.matrix_CaliRowList[iii].rowEleAr[iii]);
			}
		}

		
		/// <summary>
		/// For each row from beginRow down, divides its entry in column beginRow by its largest
		/// absolute scanned entry, then swaps the row with the highest ratio into beginRow. Example
		/// with beginRow 0: rows [2, 10, ...] and [3, 4, ...] give 0.2 and 0.75, so the second row
		/// moves up.
		/// </summary>
		public void PartialChangeRow(int beginRow)
		{
			int i;
			int jjj;
			int index = beginRow;
			float tempSingle = 0.0f;
			float tempSingle1 = (float) -1.0;
			for (i = beginRow; i< this.matrix_CaliRowList.Count; i++)
			{
				float tempSingleBig= (float)0.0;
				int index1 = beginRow;
				for (jjj = beginRow; jjj < this.matrix_CaliRowList[i].rowEleAr.Count -2; jjj++)
				{
					tempSingle1 = ConvertObjToFloat(this.matrix_CaliRowList[i].rowEleAr[jjj]); 
					if (Math.Abs(tempSingle1)>tempSingleBig)
					{
						tempSingleBig = Math.Abs(tempSingle1);
						index1 = jjj;
					}

				}
				// Strictly greater, so a tie keeps the earlier row; a row whose scanned entries
				// are all zero gives 0/0, a NaN that never compares greater, so it is never
				// picked.
				if (Math.Abs( ConvertObjToFloat(this.matrix_CaliRowList[i].rowEleAr[beginRow]) / ConvertObjToFloat(this.matrix_CaliRowList[i].rowEleAr[index1]))> tempSingle)
				{
					tempSingle = Math.Abs(ConvertObjToFloat (this.matrix_CaliRowList[i].rowEleAr[beginRow]) / ConvertObjToFloat(this.matrix_CaliRowList[i].rowEleAr[index1]));
					index = i;
				}


			}
			if (index == beginRow)
			{
				return;
			}
			else
			{
				Matrix_CaliRow tempRow = this.matrix_CaliRowList[beginRow];
				this.matrix_CaliRowList[beginRow] = this.matrix_CaliRowList[index];
				this.matrix_CaliRowList[index] = tempRow;
			}
		}

		
		/// <summary>
		/// Scales each lower row with a nonzero entry in column beginRow so that entry equals the
		/// pivot, subtracts the pivot row, then sets the entry to zero. Scaling the row keeps its
		/// equation's solution; e.g. pivot [2, 1 | 5] and row [4, 3 | 11] give 3*2/4-1 = 0.5 and
		/// 11*2/4-5 = 0.5.
		/// </summary>
		public void PartialElimination(int beginRow)
		{
			if (beginRow> this.matrix_CaliRowList.Count -1)
			{
				return;
			}
			for (int iii = beginRow+1; iii< this.matrix_CaliRowList.Count; iii++)
			{
				if (((float)this.matrix_CaliRowList[iii].rowEleAr[beginRow]) != 0.0)
				{
					for (int jjj = beginRow +1; jjj < this.matrix_CaliRowList[iii].rowEleAr.Count; jjj++)
					{
						this.matrix_CaliRowList[iii].rowEleAr[jjj] = ConvertObjToFloat (this.matrix_CaliRowList[iii].rowEleAr[jjj]) * ConvertObjToFloat(this.matrix_CaliRowList[beginRow].rowEleAr[beginRow]) / ConvertObjToFloat (this.matrix_CaliRowList[iii].rowEleAr[beginRow])- ConvertObjToFloat (this.matrix_CaliRowList[beginRow].rowEleAr[jjj]) ;
					}
					this.matrix_CaliRowList[iii].rowEleAr[beginRow] = 0;
				}
			}
		}
		#endregion

	}

	
}
