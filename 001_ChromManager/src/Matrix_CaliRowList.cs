/*
 * Keeps the ordered, observable rows of one Matrix_Cali; row order is the equation order, which
 * Matrix_Cali's pivoting changes through the indexer. Inserting a row sets its OwnerList, and
 * inserts, removals and row edits are passed to ListChanged subscribers. Serialization writes the
 * row count and then each row, and mutations mark the list modified.
 */
namespace ChromManager
{
	using System;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using DevExpress.Data;
	using System.IO;
	using System.Runtime.Serialization;

	[Serializable()]
	public class Matrix_CaliRowList : CC_CollectionBase, IXtraListNotify
	{
		#region Fields
		
		private ListChangedEventHandler MyListChanged;
		#endregion
			
		#region constructor

		public Matrix_CaliRowList(object parent): base (parent)
		{
		}

		#endregion


		#region Serialization

		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			formatter.Serialize(stream, this.Count);
			for (int i = 0; i < this.Count; i++)
			{
				this[i].Serialize(stream, formatter);
			}
		}

		/// <summary>
		/// Clears existing rows, then for each counted row adds an empty row owned by this list and
		/// fills it from the stream, so ItemAdded fires before the row holds its data. The modified
		/// flag is cleared at the end because Add set it.
		/// </summary>
		public bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);
			this.Clear();
			int count = (int) formatter.Deserialize(stream);
			for (int i = 0; i < count; i++)
			{
				this.Add(new Matrix_CaliRow(this));
				this[i].DeSerialize(stream, formatter);
			}
			MemberModified = false;
			return true;
		}

		#endregion //Serialization

		#region protected methods to maintain the MBRObj
		/// <summary>
		/// Setting OwnerList here lets Matrix_CaliRow.OnRecordChanged reach this list.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			Matrix_CaliRow matrix_CaliRow = value as Matrix_CaliRow;
			if ( matrix_CaliRow != null) 
			{
				matrix_CaliRow.OwnerList = this;
			}
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
			MemberModified = true;
		}
		
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
			MemberModified = true;
		}


		protected internal void OnRecordChanged(ListChangedEventArgs e)
		{
			if (MyListChanged != null)
				MyListChanged(this, e);
		}

		#endregion




		#region Methods

		public int Add(Matrix_CaliRow matrix_CaliRow)
		{
			MemberModified = true;
			return List.Add(matrix_CaliRow);
		}
	
		public bool Contains(Matrix_CaliRow matrix_CaliRow)
		{
			return List.Contains(matrix_CaliRow);
		}
		
		public void Remove(Matrix_CaliRow matrix_CaliRow)
		{
			List.Remove(matrix_CaliRow);
			MemberModified = true;
		}

		public void Clear()
		{
			List.Clear();
			MemberModified = true;
		}
		
		public void Insert(int index, Matrix_CaliRow matrix_CaliRow)
		{
			List.Insert(index, matrix_CaliRow);
			MemberModified = true;
		}
	
		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}
		
		


		#endregion //Methods

		#region Properties
		public Matrix_CaliRow this[int index]
		{
			get { return ((Matrix_CaliRow)(List[index])); }
			// Matrix_Cali.PartialChangeRow swaps rows through this setter.
			set { List[index] = value; }
		}
		#endregion //Properties
		
		#region GetNextOrPreviousMatrix_CaliRow

		/// <summary>
		/// Returns null when the row is absent or is the last one.
		/// </summary>
		public Matrix_CaliRow NextMatrix_CaliRow(Matrix_CaliRow matrix_CaliRow)
		{
			int index = 	IndexOf(matrix_CaliRow);
			if ((index >= 0)&&(index + 1 < this.Count))
			{
				return this[index + 1];
			}
			return null; //null is the default return value
		}

		/// <summary>
		/// An absent row makes IndexOf return -1, so null is returned, as for the first row.
		/// </summary>
		public Matrix_CaliRow PreviousMatrix_CaliRow(Matrix_CaliRow matrix_CaliRow)
		{
			int index = 	IndexOf(matrix_CaliRow);
			if ((index - 1 >= 0))
			{
				return this[index - 1];
			}
			return null; //null is the default return value
		}
		#endregion



		/// <summary>
		/// Handler changes lock on the list instance.
		/// </summary>
		public event System.ComponentModel.ListChangedEventHandler ListChanged
		{
			add { lock (this) { MyListChanged += value; } }
			remove { lock (this) { MyListChanged -= value; } }
		}
	}

}
