/*
 * Keeps an ordered, observable collection of StdLevel entries. It can be built as a copy of
 * another list, and it can answer which levels are included in calculation and whether a
 * concentration is already present. Inserts set each level's OwnerList and raise ItemAdded,
 * removals raise ItemDeleted, and Clear raises Reset. Serialization writes the count and then each
 * level, and mutating methods mark the list modified.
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
	public class StdLevelList : CC_CollectionBase, IXtraListNotify
	{
		#region Fields
		
		private ListChangedEventHandler MyListChanged;
		#endregion
			
		#region constructor

		public StdLevelList(object parent): base (parent)
		{
		}

		public StdLevelList(object parent, StdLevelList stdLevelList_Referenced): base(parent)
		{
			CopyFom(stdLevelList_Referenced);
		}

		/// <summary>
		/// Replaces the contents with new StdLevel objects owned by this list, each filled by
		/// StdLevel.CopyFom from the matching source entry. Subscribers see one Reset, then one
		/// ItemAdded per copy. A null source throws after this list has already been cleared.
		/// </summary>
		public void CopyFom(StdLevelList stdLevelList_Referenced)
		{
			this.Clear();
			for (int i = 0; i < stdLevelList_Referenced.Count ; i++)
			{
				StdLevel stdLevel = new StdLevel(this);
				stdLevel.CopyFom(stdLevelList_Referenced[i]);
				this.Add(stdLevel);
			}
		}

		#endregion


		#region Serialization

		public void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			formatter.Serialize(stream, this.Count);
			for (int i = 0; i < this.Count; i++)
			{
				this[i].Serialize(stream, formatter);
			}
		}

		/// <summary>
		/// Clear raises Reset, and each added level raises ItemAdded before its data is read from
		/// the stream; the modified flag is reset only at the end.
		/// </summary>
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);
			this.Clear();
			int count = (int) formatter.Deserialize(stream);
			for (int i = 0; i < count; i++)
			{
				this.Add(new StdLevel(this));
				this[i].DeSerialize(stream, formatter);
			}
			MemberModified = false;
			return true;
		}
		#endregion

		#region protected methods to maintain the MBRObj
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			StdLevel stdLevel = value as StdLevel;
			if ( stdLevel != null) 
			{
				stdLevel.OwnerList = this;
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

		#endregion //protected methods to maintain the MBRObj
		#region Methods

		public int Add(StdLevel stdLevel)
		{
			MemberModified = true;
			return List.Add(stdLevel);
		}
	
		public bool Contains(StdLevel stdLevel)
		{
			return List.Contains(stdLevel);
		}
		
		public void Remove(StdLevel stdLevel)
		{
			List.Remove(stdLevel);
			MemberModified = true;
		}

		public void Clear()
		{
			List.Clear();
			// Reset with index -1 tells subscribers the whole list changed rather than one item.
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
			MemberModified = true;
		}
		
		public void Insert(int index, StdLevel stdLevel)
		{
			List.Insert(index, stdLevel);
			MemberModified = true;
		}
	
		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}

		#endregion //Methods

		#region Properties
		public StdLevel this[int index]
		{
			get { return ((StdLevel)(List[index])); }
			set { List[index] = value; }
		}
		#endregion //Properties

		#region GetNextOrPreviousStdLevel

		public StdLevel NextStdLevel(StdLevel stdLevel)
		{
			int index = 	IndexOf(stdLevel);
			if ((index >= 0)&&(index + 1 < this.Count))
			{
				return this[index + 1];
			}
			return null; //null is the default return value
		}

		public StdLevel PreviousStdLevel(StdLevel stdLevel)
		{
			int index = 	IndexOf(stdLevel);
			if ((index - 1 >= 0))
			{
				return this[index - 1];
			}
			return null; //null is the default return value
		}
		#endregion



		public event System.ComponentModel.ListChangedEventHandler ListChanged
		{
			add { lock (this) { MyListChanged += value; } }
			remove { lock (this) { MyListChanged -= value; } }
		}
		#region Methods  By Levels
		/// <summary>
		/// Stops at the first included level; an empty list gives false.
		/// </summary>
		public bool IsAtLeastOneLevelIncludedForCalc()
		{
			for (int i = 0; i<this.Count; i++)
			{
				StdLevel stdLevel = this[i];
				if (stdLevel.IncludedForCalc)
				{
					return true;
				}
			}
			return false;
		}

		public int GetCounts_LevelIncludedForCalc()
		{
			int count = 0;
			for (int i = 0; i<this.Count; i++)
			{
				StdLevel stdLevel = this[i];
				if (stdLevel.IncludedForCalc)
				{
					count ++;
				}
			}
			return count;
		}

		/// <summary>
		/// Returns the first level whose Conc equals newConc exactly as a float, or null; values
		/// that differ only in their last bits are not matched.
		/// </summary>
		public StdLevel IsStdLevelExist(float newConc)
		{
			StdLevel stdLevelTemp = null;
			for (int i = 0; i<this.Count; i++)
			{
				stdLevelTemp = this[i];
				if (stdLevelTemp.Conc == newConc)
				{
					return stdLevelTemp;
				}
			}
			return null;
		}
		#endregion
	}

}
