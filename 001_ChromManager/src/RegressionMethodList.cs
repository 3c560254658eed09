/*
 * Holds an ordered list of RegressionMethod items, each of which converts between a measured value
 * and a concentration, using either area or height. The list writes itself to a formatter stream
 * as base data, then an item count, then each item, and it reads them back in that same order.
 * Inserts and removes reported by the base collection are raised as ListChanged events. Changes to
 * an item's function or zero-forcing are also raised, through OwnerList, which the list sets when
 * the item is inserted. Both classes track unsaved edits with MemberModified, which is cleared
 * after a load.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.IO;
using DevExpress.Data;
using System.Windows.Forms;
using System.Runtime.Remoting;
using Microsoft.Win32;

namespace ChromManager
{
	// -------------------------------------------------------
	//   class  :  public class RegressionMethodList: CC_CollectionBase, IXtraListNotify
	// -------------------------------------------------------

	[Serializable] 

	public class RegressionMethodList: CC_CollectionBase, IXtraListNotify
	{


		// private fields
		private System.ComponentModel.ListChangedEventHandler onListChanged;


		// constructors
		public RegressionMethodList(object parent)
			: base(parent)
		{
			
		}

		public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			// Base data is written first, so the stream holds base data, then the count, then each
			// item. DeSerialize reads in exactly this order, so any change here needs the same
			// change there.
			base.Serialize(stream, formatter);

			int i, count; 

			count = this.Count;
			// The count goes before the items so DeSerialize knows how many records follow; an
			// empty list writes only a zero.
			formatter.Serialize(stream, count);
			for(i=0;i<this.Count;i++)
			{
				this[i].Serialize(stream, formatter);
			}
		}

		public bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);

			// Existing items are dropped so that the loaded items replace the list rather than
			// extend it.
			this.Clear();
			
			int i, count;

			count = (int)(formatter.Deserialize(stream));
			for(i=0; i<count; i++)
			{
				// Each item is created with this list as its parent, which IndexInList relies on.
				// It is added before reading so that this[i] refers to it, and then it reads its
				// own fields in the order its Serialize wrote them.
				this.Add(new RegressionMethod(this));

				this[i].DeSerialize(stream, formatter);
			}

			// Clear and Add set MemberModified to true, so it is reset here to mark the freshly
			// loaded list as unchanged.
			MemberModified = false;

			return true;
		}

		/// <summary>
		/// After the base collection completes an insert, this links a RegressionMethod to this
		/// list so its later property changes can be reported. It then announces the new index as
		/// ItemAdded and marks the list modified.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			if(value as RegressionMethod != null)
			{
				(value as RegressionMethod).OwnerList = this;
			}
			this.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemAdded, index));
			MemberModified = true;

		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			// Subscribers receive the index the item had before it was removed, as ItemDeleted.
			this.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemDeleted, index));
			MemberModified = true;
		}



		/// <summary>
		/// This is the single place where ListChanged is raised, and items call it through
		/// OwnerList. With no subscriber, nothing happens.
		/// </summary>
		protected internal void OnRecordChanged(System.ComponentModel.ListChangedEventArgs e)
		{
			if (onListChanged != null) onListChanged(this, e);
		}
		#region Methods and Properties

		public int Add(RegressionMethod regressionMethod)
		{
			MemberModified = true;
			return this.List.Add(regressionMethod);
		}

		public bool Contains(RegressionMethod regressionMethod) 
		{
			return this.List.Contains(regressionMethod);
		}

		public void Remove(RegressionMethod regressionMethod) 
		{
			this.List.Remove(regressionMethod);
			MemberModified = true;
		}

		public void Clear()
		{
			this.List.Clear();
			MemberModified = true;
		}

		public void Insert(int index, RegressionMethod regressionMethod)
		{
			this.List.Insert(index, regressionMethod);
			MemberModified = true;
		}

		public int IndexOf(object value) 
		{
			return this.List.IndexOf(value);
		}

		public RegressionMethod this[int index] 
		{
			get 
			{
				return (RegressionMethod)(this.List[index]);
			}
			set 
			{
				this.List[index] = value;
			}
		}

		public RegressionMethod NextRegressionMethod(RegressionMethod regressionMethod)
		{
			int i;
			i = this.IndexOf(regressionMethod);
			// Returns null when the argument is not in the list (IndexOf gives -1) or is the last
			// item; with three items, the one at index 2 gives null.
			if((i>=0) && (i+1<this.Count))
			{
				return this[i+1];
			}
			return null;

		}

		public RegressionMethod PreviousRegressionMethod(RegressionMethod regressionMethod)
		{
			int i;
			i = this.IndexOf(regressionMethod);
			// A missing item gives -1 and the first item gives 0, so both return null; an item at
			// index 2 returns the one at index 1.
			if(i-1 >= 0)
			{
				return this[i-1];
			}
			return null;

		}

		#endregion

		// IXtraListNotify implementation
		public event System.ComponentModel.ListChangedEventHandler ListChanged
		{
			// Synchronized add and remove lock on the instance, so concurrent subscribe and
			// unsubscribe calls do not overwrite each other's handler changes.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { onListChanged += value; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { onListChanged -= value; }
		}

		

	


	}



	// -------------------------------------------------------
	//   class  :  public class RegressionMethod: MBRObj
	// -------------------------------------------------------

	[Serializable()]
	public class RegressionMethod: MBRObj
	{
		public void OnRecordChanged()
		{
			// An item not inserted into a list has no OwnerList and raises nothing; otherwise the
			// list reports this item's current index as ItemChanged.
			if(OwnerList != null)
			{
				OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
			}
		}

		public enum enum_RegressionFunction
		{
			Linear,
			Qurdratic,
			Spline
		}
		/// <summary>
		/// Chooses the formula in the GetCalibrated methods; only Linear is evaluated there, and
		/// every other value returns 0.
		/// </summary>
		public enum_RegressionFunction regressionFunction = enum_RegressionFunction.Linear;

		public float coVariance_X_Y_ByArea = 0;
		public float coVariance_X_Y_ByHeight = 0;
		public bool forcedToZero = false;

		public Matrix_Cali matrix_Cali_ByArea = null;
		public Matrix_Cali matrix_Cali_ByHeight = null;

		public float regCo_ByArea = 0;
		public float regCo_ByHeight = 0;

		public float metaData_Min_ByArea = -1; // when it is -1, it is not active
		public float metaData_Max_ByArea = -1; 
		public float metaData_Min_ByHeight = -1; // when it is -1, it is not active
		public float metaData_Max_ByHeight = -1; 
		private RegressionMethodList ownerList = null;
		public RegressionMethod(object parent)
			: base(parent)
		{

			// Both matrices are created here, so DeSerialize and the GetCalibrated methods can use
			// them without null checks.
			matrix_Cali_ByArea = new Matrix_Cali(this);
			matrix_Cali_ByHeight = new Matrix_Cali(this);
		}
		public RegressionMethod(object parent, enum_RegressionFunction regressionFunction)
			: base(parent)
		{
			this.regressionFunction = regressionFunction;
			matrix_Cali_ByArea = new Matrix_Cali(this);
			matrix_Cali_ByHeight = new Matrix_Cali(this);

		}
		public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			base.Serialize(stream, formatter);

			// The field order here is the stream format. DeSerialize reads and casts the same
			// fields in the same order, so adding or reordering a field must be done in both
			// methods.
			formatter.Serialize(stream, regressionFunction);
			formatter.Serialize(stream, coVariance_X_Y_ByArea);
			formatter.Serialize(stream, coVariance_X_Y_ByHeight);
			formatter.Serialize(stream, forcedToZero);

			matrix_Cali_ByArea.Serialize(stream, formatter);
			matrix_Cali_ByHeight.Serialize(stream, formatter);

			formatter.Serialize(stream, regCo_ByArea);
			formatter.Serialize(stream, regCo_ByHeight);
			
			formatter.Serialize(stream, metaData_Min_ByArea);
			formatter.Serialize(stream, metaData_Max_ByArea);

			formatter.Serialize(stream, metaData_Min_ByHeight);
			formatter.Serialize(stream, metaData_Max_ByHeight);

		}

		public override bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);

			regressionFunction = (enum_RegressionFunction)formatter.Deserialize(stream);
			coVariance_X_Y_ByArea = (float)formatter.Deserialize(stream);
			coVariance_X_Y_ByHeight = (float)formatter.Deserialize(stream);
			forcedToZero = (bool)formatter.Deserialize(stream);

			// The matrices read into the instances the constructor made rather than into new ones.
			matrix_Cali_ByArea.DeSerialize(stream, formatter);
			matrix_Cali_ByHeight.DeSerialize(stream, formatter);

			regCo_ByArea = (float)formatter.Deserialize(stream);
			regCo_ByHeight = (float)formatter.Deserialize(stream);

			
			metaData_Min_ByArea = (float)formatter.Deserialize(stream);
			metaData_Max_ByArea = (float)formatter.Deserialize(stream);

			metaData_Min_ByHeight = (float)formatter.Deserialize(stream);
			metaData_Max_ByHeight = (float)formatter.Deserialize(stream);


			// A load counts as no edit, so the flag is cleared once every field has been read.
			MemberModified = false;

			return true;
		}

		internal RegressionMethodList OwnerList
		{
			get
			{
				return ownerList;
			}
			set 
			{
				ownerList = (RegressionMethodList)value;
			}
		}

		public string RegressionFunction
		{
			get
			{
				// The display text is the phrase for the enum value, taken from the MainForm found
				// through the parent chain.
				MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

				return mainForm.phraseList.GetPhrase_enum_RegressionFunction(regressionFunction);
			}
			set 
			{
				// Assigning the text already shown does nothing, so no change event fires.
				if(RegressionFunction == value)
					return;

				MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

				if(value == mainForm.phraseList.GetPhrase_enum_RegressionFunction(enum_RegressionFunction.Linear))
				{
					regressionFunction = enum_RegressionFunction.Linear;
				}
				else if(value == mainForm.phraseList.GetPhrase_enum_RegressionFunction(enum_RegressionFunction.Qurdratic))
				{
					regressionFunction = enum_RegressionFunction.Qurdratic;
				}
				else if(value == mainForm.phraseList.GetPhrase_enum_RegressionFunction(enum_RegressionFunction.Spline))
				{
					regressionFunction = enum_RegressionFunction.Spline;
				}
				else
				{
					// Text that matches none of the three phrases falls back to Linear.
					regressionFunction  = enum_RegressionFunction.Linear;
				}

				// Reports an ItemChanged for this item's index before marking it modified.
				OnRecordChanged();
				MemberModified = true;
			}
		}

		public bool ForcedToZero
		{
			get
			{
				return forcedToZero;
			}
			set
			{
				if(ForcedToZero == value)
					return;
				forcedToZero = value;
				OnRecordChanged();
				MemberModified = true;
			}
		}

		public int IndexInList
		{
			get
			{
				// Assumes parent is the owning RegressionMethodList, as it is for items made by
				// DeSerialize; an item that is absent gives -1.
				return ((RegressionMethodList)this.parent).IndexOf(this);
			}
		}

		public int IndexInList_1_Based
		{
			get
			{
				// Index 0 shows as 1, and an absent item shows as 0.
				return ((RegressionMethodList)this.parent).IndexOf(this) + 1;
			}
		}

		public float GetCalibrated_Conc_ByArea(float metaData)
		{
			switch(regressionFunction)
			{
				case enum_RegressionFunction.Linear:
				{
					// With an empty solution array there is no calibration, so the result is 0.
					if(matrix_Cali_ByArea.gaussSolutionsAr.Count == 0)
						return 0;

					// Linear model conc = s0 + s1 × metaData, from the first two solutions; with
					// s0 = 0.5 and s1 = 2, a metaData of 3 gives 6.5.
					return MBRObj.ConvertObjToFloat(matrix_Cali_ByArea.gaussSolutionsAr[0]) + MBRObj.ConvertObjToFloat(matrix_Cali_ByArea.gaussSolutionsAr[1]) * metaData;
				}

				default:
				return 0;
			}
		}

		public float GetCalibrated_MetaData_ByArea(float conc)
		{
			switch(regressionFunction)
			{
				case enum_RegressionFunction.Linear:
				{
					if(matrix_Cali_ByArea.gaussSolutionsAr.Count == 0)
						return 0;

					// Inverts the linear model as (conc − s0) / s1, so a conc of 6.5 with s0 = 0.5
					// and s1 = 2 gives 3. An s1 of 0 produces an infinite or NaN float rather than
					// an exception.
					return (conc - MBRObj.ConvertObjToFloat(matrix_Cali_ByArea.gaussSolutionsAr[0])) / MBRObj.ConvertObjToFloat(matrix_Cali_ByArea.gaussSolutionsAr[1]);
				}

				default:
				return 0;
			}
		}

		/// <summary>
		/// Same model as the by-area version, but using the height matrix.
		/// </summary>
		public float GetCalibrated_Conc_ByHeight(float metaData)
		{
			switch(regressionFunction)
			{
				case enum_RegressionFunction.Linear:
				{
					if(matrix_Cali_ByHeight.gaussSolutionsAr.Count == 0)
						return 0;

					return MBRObj.ConvertObjToFloat(matrix_Cali_ByHeight.gaussSolutionsAr[0]) + MBRObj.ConvertObjToFloat(matrix_Cali_ByHeight.gaussSolutionsAr[1]) * metaData;
				}

				default:
				return 0;
			}
		}

		/// <summary>
		/// Inverse of GetCalibrated_Conc_ByHeight, done the same way as
		/// GetCalibrated_MetaData_ByArea.
		/// </summary>
		public float GetCalibrated_MetaData_ByHeight(float conc)
		{
			switch(regressionFunction)
			{
				case enum_RegressionFunction.Linear:
				{
					if(matrix_Cali_ByHeight.gaussSolutionsAr.Count == 0)
						return 0;

					return (conc - MBRObj.ConvertObjToFloat(matrix_Cali_ByHeight.gaussSolutionsAr[0])) / MBRObj.ConvertObjToFloat(matrix_Cali_ByHeight.gaussSolutionsAr[1]);
				}

				default:
				return 0;
			}
		}
	}
}
