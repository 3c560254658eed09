/*
 * Keeps an ordered, observable collection of Matrix_Cali objects. Inserting an item sets its
 * OwnerList so it can report its own edits, and inserts, removals and item edits reach subscribers
 * through ListChanged. The list serializes as a count followed by each item, and its mutating
 * methods mark it modified.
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
	public class Matrix_CaliList : CC_CollectionBase, IXtraListNotify
	{
		#region Fields
		
		private ListChangedEventHandler MyListChanged;
		#endregion
			
		#region constructor

		public Matrix_CaliList(object parent): base (parent)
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
		/// Reads the count and rebuilds each item in turn, so the stream must come from Serialize.
		/// Each Add raises ItemAdded before that item's data is read, and the modified flag is
		/// cleared only after Clear and Add have set it.
		/// </summary>
		public bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);
			this.Clear();
			int count = (int) formatter.Deserialize(stream);
			for (int i = 0; i < count; i++)
			{
				this.Add(new Matrix_Cali(this));
				this[i].DeSerialize(stream, formatter);
			}
			MemberModified = false;
			return true;
		}

		#endregion //Serialization

		#region protected methods to maintain the MBRObj
		/// <summary>
		/// Setting OwnerList here is what lets Matrix_Cali.OnRecordChanged find this list.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			Matrix_Cali matrix_Cali = value as Matrix_Cali;
			if ( matrix_Cali != null) 
			{
				matrix_Cali.OwnerList = this;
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


		/// <summary>
		/// Invokes subscribers synchronously; with none attached, the notification is simply
		/// dropped.
		/// </summary>
		protected internal void OnRecordChanged(ListChangedEventArgs e)
		{
			if (MyListChanged != null)
				MyListChanged(this, e);
		}

		#endregion




		#region Methods

		public int Add(Matrix_Cali matrix_Cali)
		{
			MemberModified = true;
			return List.Add(matrix_Cali);
		}
	
		public bool Contains(Matrix_Cali matrix_Cali)
		{
			return List.Contains(matrix_Cali);
		}
		
		public void Remove(Matrix_Cali matrix_Cali)
		{
			List.Remove(matrix_Cali);
			MemberModified = true;
		}

		/// <summary>
		/// Unlike StdLevelList.Clear, this raises no Reset event of its own.
		/// </summary>
		public void Clear()
		{
			List.Clear();
			MemberModified = true;
		}
		
		public void Insert(int index, Matrix_Cali matrix_Cali)
		{
			List.Insert(index, matrix_Cali);
			MemberModified = true;
		}
	
		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}
		
		


		#endregion //Methods

		#region Properties
		public Matrix_Cali this[int index]
		{
			get { return ((Matrix_Cali)(List[index])); }
			set { List[index] = value; }
		}
		#endregion //Properties
		
		#region GetNextOrPreviousMatrix_Cali

		public Matrix_Cali NextMatrix_Cali(Matrix_Cali matrix_Cali)
		{
			int index = 	IndexOf(matrix_Cali);
			if ((index >= 0)&&(index + 1 < this.Count))
			{
				return this[index + 1];
			}
			return null; //null is the default return value
		}

		/// <summary>
		/// An absent item makes IndexOf return -1, so the check fails and null is returned, just as
		/// for the first item.
		/// </summary>
		public Matrix_Cali PreviousMatrix_Cali(Matrix_Cali matrix_Cali)
		{
			int index = 	IndexOf(matrix_Cali);
			if ((index - 1 >= 0))
			{
				return this[index - 1];
			}
			return null; //null is the default return value
		}
		#endregion



		/// <summary>
		/// Adding and removing handlers lock on the list instance, while raising reads the delegate
		/// field without that lock.
		/// </summary>
		public event System.ComponentModel.ListChangedEventHandler ListChanged
		{
			add { lock (this) { MyListChanged += value; } }
			remove { lock (this) { MyListChanged -= value; } }
		}
	}
}
