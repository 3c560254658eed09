/*
 * Keeps an ordered list of StdComponet items and reports inserts and removals through ListChanged,
 * setting MemberModified on each change; item changes can be raised through OnRecordChanged.
 * Inserted items get this list as their OwnerList. Serialize writes the base data, then a count,
 * then each item, and DeSerialize rebuilds the list in that same order. Beyond the list
 * operations, it finds components by name or time, makes unused names, and mirrors the sequence's
 * standard components. It also checks and adjusts clashes between components that sit at a single
 * time and those that cover a fixed baseline range.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Data;
using System.IO;
using System.Runtime.Serialization;

namespace ChromManager
{
	//StdComponetList---------------------------

	[Serializable]
	public class StdComponetList: CC_CollectionBase, IXtraListNotify
	{
		/// <summary>
		/// Raised by OnRecordChanged for inserts, removals and any item change passed to it.
		/// </summary>
		public event ListChangedEventHandler ListChanged;
		public int displayedChannel = 0;

		//---------------public method -----------------------

		// constructor
		public StdComponetList(object parent): base(parent)
		{
		}
		// deep copy
		public StdComponetList(object parent, StdComponetList stdComponetList_Referenced): base(parent)
		{
			// Passing false gives each copied component null in place of the source's
			// stdLevelList.
			CopyFrom(stdComponetList_Referenced, false);
		}
		// deep copy
		public StdComponetList(object parent, StdComponetList stdComponetList_Referenced, CalcFactorList calcFactorList_Referenced): base(parent)
		{
			// Each copied component is also given calcFactorList_Referenced.
			Clear();
			for(int i=0; i<stdComponetList_Referenced.Count; i++)
			{
				this.Add(new StdComponet(this, calcFactorList_Referenced, stdComponetList_Referenced[i]));
			}
		}
		// deep copy
		public void CopyFrom(StdComponetList stdComponetList_Referenced, bool stdLevelList_Copyed)
		{
			// Existing items are removed first, so the list ends up holding only copies of the
			// source's items.
			Clear();
			for(int i=0; i<stdComponetList_Referenced.Count; i++)
			{
				if(!stdLevelList_Copyed)
				{
					this.Add(new StdComponet(this, stdComponetList_Referenced[i], null));
				}
				else
				{
					this.Add(new StdComponet(this, stdComponetList_Referenced[i], stdComponetList_Referenced[i].stdLevelList));
				}
			}
		}

		// ---------------------Serialize lpeld and DeSerialize---------
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);
			
			// The count goes first so DeSerialize knows how many items to read; each item then
			// writes its own data in list order.
			formatter.Serialize(stream, this.Count);
			for(int i=0; i<this.Count; i++)
			{
				this[i].Serialize(stream, formatter);
			}
		}

		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);
			this.Clear();

			int count = (int)formatter.Deserialize(stream);
			for(int i=0; i<count; i++)
			{
				// Adding before reading puts the new item in the list, so OnInsertComplete has set
				// its OwnerList before its own data is read.
				this.Add(new StdComponet(this));
				this[i].DeSerialize(stream, formatter);
			}

			// Clear and Add set the flag along the way, so a fresh load is reset to unmodified
			// here.
			MemberModified = false;

			return true;
		}

		// ---------------------List changed events---------
		protected override void OnInsertComplete(int index, object value)
		{	
			base.OnInsertComplete(index, value);
			StdComponet stdComponet = value as StdComponet;
			if(stdComponet != null)
			{
				// Sets the back reference from the item to this list.
				stdComponet.OwnerList = this;
			}
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
			MemberModified = true;
		}	
			
		protected override void OnRemoveComplete(int index, object value)
		{	
			base.OnRemoveComplete(index, value);
			// The index is the position the item held before it was removed.
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
			MemberModified = true;
		}
		protected internal void OnRecordChanged(ListChangedEventArgs e)
		{
			if(ListChanged != null)
			{
				ListChanged(this, e);
			}
		}
		//----List-------
		public int Add(StdComponet stdComponet)
		{
			MemberModified = true;
			return List.Add(stdComponet);
		}

		public bool Contains(StdComponet stdComponet)
		{
			return List.Contains(stdComponet);
		}

		public void Remove(StdComponet stdComponet)
		{
			List.Remove(stdComponet);
			MemberModified = true;
		}

		public void RemoveAt(int index)
		{
			List.RemoveAt(index);
			MemberModified = true;
		}

		/// <summary>
		/// Removes, from every component, each level whose randomID_Sample equals the sample's
		/// randomID. Returns true if any level was removed.
		/// </summary>
		public bool RemoveAt(Sample sample)
		{
			bool isExist = false;
			for(int i=0; i<this.Count; i++)
			{
				StdComponet stdComponet = this[i];
				for(int j=0; j<stdComponet.stdLevelList.Count; j++)
				{
					StdLevel stdLevel = stdComponet.stdLevelList[j];
					if(stdLevel.randomID_Sample == sample.randomID)
					{
						stdComponet.stdLevelList.RemoveAt(j);
						isExist = true;
						// RemoveAt shifts the next level into position j, so j is stepped back to
						// test it. With levels [A, B] and A matching, A is removed, B moves to 0,
						// j becomes -1, and the loop's increment returns it to 0.
						j--;
					}
				}
			}
			// Set even when nothing matched.
			MemberModified = true;
			return isExist;
		}

		public void Clear()
		{
			List.Clear();
			MemberModified = true;
		}

		public void Insert(int index, StdComponet stdComponet)
		{
			List.Insert(index, stdComponet);
			MemberModified = true;
		}

		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}

		public StdComponet this[int index]
		{
			get{return (StdComponet)List[index];}
			set {List[index] = value;}
		}
		/// <summary>
		/// Returns the first component with that name, or null if none has it.
		/// </summary>
		public StdComponet this[string name]
		{
			get
			{
				for(int i=0; i<this.Count; i++)
				{
					StdComponet stdComponet = this[i];
					if(stdComponet.name == name)
						return stdComponet;
				}
				return null;
			}
			set
			{
				// With no match, this[name] is null and IndexOf gives -1, so nothing is replaced.
				int index = this.IndexOf(this[name]);
				if(index >= 0)
					this[index] = value;
			}
		}

		public StdComponet this[float time]
		{
			get
			{
				for(int i=0; i<this.Count; i++)
				{
					StdComponet stdComponet = this[i];
					// Matches only by exact float equality.
					if(stdComponet.Time == time)
						return stdComponet;
				}
				return null;
			}
		}

		public StdComponet NextStdComponet(StdComponet stdComponet)
		{
			int i = this.IndexOf(stdComponet);
			// Returns null when the component is last or not in the list.
			if(i >= 0  &&  i+1<this.Count)
			{
				return this[i+1];
			}
			return null;
		}
		public StdComponet PreviousStdComponet(StdComponet stdComponet)
		{
			int i = this.IndexOf(stdComponet);
			// A component not in the list gives i = -1, so i-1 is -2 and null is returned, just as
			// for the first item.
			if(i-1 >= 0)
			{
				return this[i-1];
			}
			return null;
		}
	
		//---------------- public method-----------------------
		public string GetNextNewComponetName()
		{
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

			// Appends 0, 1, 2 and so on to the phrase until a name is free. If name0 and name1 are
			// taken, it returns name2.
			string name = mainForm.phraseList["new Componet"];
			int i;
			i=0;
			while(true)
			{
				string name_Find = name + i;
				if(!IsNameExist(name_Find))
				{
					return name_Find;
				}
				i++;
			}
		}

		public bool IsNameExist(string newName)
		{
			for(int i=0; i<this.Count; i++)
			{
				StdComponet stdComponet = this[i];
				if(stdComponet.name == newName)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Makes this list match sequence.standards.stdComponetList in count and in names by index.
		/// Items at positions both lists share are kept and only renamed.
		/// </summary>
		public void UpdateAs_Standards()
		{
			Sequence sequence = (Sequence)Get_ParentObject("Sequence");

			StdComponetList stdComponetList_Standars = sequence.standards.stdComponetList;
			for(int i=0; i<stdComponetList_Standars.Count; i++)
			{
				StdComponet stdComponet;
				// When i reaches Count the list is one item short, so a new selected component is
				// appended before it is renamed.
				if(i == this.Count)
				{
					stdComponet = new StdComponet(this);
					stdComponet.Selected = true;
					Add(stdComponet);
				}
				stdComponet = this[i];
				stdComponet.Name = stdComponetList_Standars[i].Name;
			}

			// Surplus items are dropped from the end: with 3 standards and 5 items, indexes 4 and
			// then 3 are removed.
			while(this.Count > stdComponetList_Standars.Count)
			{
				RemoveAt(this.Count-1);
			}
		}

		/// <summary>
		/// Returns the first component, other than stdComponet_Excluded, whose time clashes with
		/// stdComponet_New, or null. A component counts as a point at its time unless it has
		/// FixedTimeRange and a timeBegin_BalseLine other than -1. In that case it counts as the
		/// inclusive range from timeBegin_BalseLine to timeEnd_BalseLine.
		/// </summary>
		public StdComponet IsTimeExist(StdComponet stdComponet_New, StdComponet stdComponet_Excluded)
		{
			for(int i=0; i<this.Count; i++)
			{
				StdComponet stdComponet = this[i];
				// Excluding a component lets it be checked against the list it already belongs to.
				if(stdComponet_Excluded == null  ||  stdComponet_Excluded != stdComponet)
				{
					// A point clashes with another point only at an equal time, and with a range
					// when it lies inside it, endpoints included.
					if(!stdComponet_New.FixedTimeRange  ||  stdComponet_New.timeBegin_BalseLine == -1)
					{
						if(!stdComponet.FixedTimeRange  ||  stdComponet.timeBegin_BalseLine == -1)
						{
							if(stdComponet.time == stdComponet_New.Time)
								return stdComponet;
						}
						else
						{
							if(
								stdComponet.timeBegin_BalseLine <= stdComponet_New.Time  && 
								stdComponet.timeEnd_BalseLine >= stdComponet_New.Time
								)
							{
								return stdComponet;
							}
						}
					}
					else
					{
						if(!stdComponet.FixedTimeRange  ||  stdComponet.timeBegin_BalseLine == -1)
						{
							if(
								stdComponet_New.timeBegin_BalseLine <= stdComponet.Time  && 
								stdComponet_New.timeEnd_BalseLine >= stdComponet.Time
								)
							{
								return stdComponet;
							}
						}
						else
						{ 
							// Ranges that overlap or share an endpoint clash. For a new range
							// 2.0–4.0 and an existing 1.5–3.0, the first two tests fail. The
							// third, 2.0 <= 3.0 and 4.0 >= 1.5, returns the existing one.
							if(
								stdComponet_New.timeBegin_BalseLine <= stdComponet.timeBegin_BalseLine  &&  
								stdComponet_New.timeEnd_BalseLine >= stdComponet.timeBegin_BalseLine
								)
							{
								return stdComponet;
							}
							if(
								stdComponet_New.timeBegin_BalseLine >= stdComponet.timeBegin_BalseLine  &&  
								stdComponet_New.timeEnd_BalseLine <= stdComponet.timeEnd_BalseLine
								)
							{
								return stdComponet;
							}
							if(
								stdComponet_New.timeBegin_BalseLine <= stdComponet.timeEnd_BalseLine  &&  
								stdComponet_New.timeEnd_BalseLine >= stdComponet.timeBegin_BalseLine
								)
							{
								return stdComponet;
							}
							if(
								stdComponet_New.timeBegin_BalseLine <= stdComponet.timeBegin_BalseLine  &&  
								stdComponet_New.timeEnd_BalseLine >= stdComponet.timeEnd_BalseLine
								)
							{
								return stdComponet;
							}
						}
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Tests whether stdComponet_Changing would clash with any other component if its
		/// fixedTimeRange field had the given value. The field is restored before returning, and
		/// true means no clash.
		/// </summary>
		public bool CheckIfSuitable_FixedTimeRange(StdComponet stdComponet_Changing, bool fixedTimeRange)
		{
			bool fixedTimeRange_Old = stdComponet_Changing.fixedTimeRange;
			stdComponet_Changing.fixedTimeRange = fixedTimeRange;
			StdComponet stdComponet=IsTimeExist(stdComponet_Changing, stdComponet_Changing);
			stdComponet_Changing.fixedTimeRange = fixedTimeRange_Old;
			if(stdComponet != null)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns the first fixed-range component whose range contains time, endpoints included,
		/// or null. Components without FixedTimeRange are skipped.
		/// </summary>
		public StdComponet IsStdComponetExist_FixedTimeRange(float time)
		{
			for(int i=0; i<this.Count; i++)
			{
				StdComponet stdComponet = this[i];
				if(stdComponet.FixedTimeRange  &&  time >= stdComponet.timeBegin_BalseLine  &&  time <= stdComponet.timeEnd_BalseLine)
				{
					return stdComponet;
				}
			}
			return null;
		}
		/// <summary>
		/// Compares each component with the one before it, from the end back. When they overlap or
		/// touch, it moves the later component's timeBegin_BalseLine to 0.05 after the earlier
		/// one's timeEnd_BalseLine; ends are not changed. With 1.0–2.0 followed by 1.8–3.0, the
		/// second begin becomes 2.05.
		/// </summary>
		public void CheckToAdjustNotOverlapped_FixedTimeRange()
		{
			// With fewer than two items there are no neighbours to compare.
			if(this.Count < 2)
				return;
			for(int i=this.Count-1; i>=1; i--)
			{
				if(this[i].timeBegin_BalseLine <= this[i-1].timeEnd_BalseLine)
				{
					this[i].timeBegin_BalseLine = this[i-1].timeEnd_BalseLine + 0.05f;
					// The field was written directly, so the item's flag is set here.
					this[i].MemberModified = true;
				}
			}
		}
	}//--------------------
}
