/*
 * Keeps an ordered list of steps, each wrapping a source Step whose Name, Function, Activated and
 * Exist it passes through, and tells ListChanged subscribers when items are added, removed or
 * change selection. Serialize writes the base data, then the item count, then each item in order,
 * and DeSerialize reads back in that same order. Inserting an item links it to this list through
 * OwnerList, which lets the item's Selected setter report an ItemChanged event at its current
 * index.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.ComponentModel;
 
namespace ChromManager
{
	public class Step_ProSimpList: CC_CollectionBase , DevExpress.Data.IXtraListNotify
	{
		public Step_ProSimpList(object parent):base(parent)
		{
		}

		public override void Serialize(Stream stream, IFormatter formatter) 
		{		
			base.Serialize(stream, formatter);

			// The count goes before the items so DeSerialize knows how many to read back.
			formatter.Serialize(stream, this.Count);
			for (int i=0; i < Count; i++) this[i].Serialize(stream, formatter);
		}
		public override bool DeSerialize(Stream stream, IFormatter formatter) 
		{
			base.DeSerialize(stream, formatter);

			// Clearing first means the item added in loop pass i sits at index i, so this[i]
			// refers to that new item. Clear also sets MemberModified, which is reset once loading
			// ends.
			this.Clear();
			int count = (int)formatter.Deserialize(stream);
			for (int i=0; i<count; i++) 
			{
				this.Add(new Step_ProSimp(this));
				// Each item is added before its data is read, so OwnerList is already set while it
				// loads.
				this[i].DeSerialize(stream, formatter);
			}
			// A freshly loaded list counts as unmodified, even though Clear and Add set the flag
			// during loading.
			MemberModified = false;
			return true;
		}
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);

			Step_ProSimp item = value as Step_ProSimp;
			// This link lets an item raise ItemChanged on this list later.
			if (item != null) item.OwnerList = this as Step_ProSimpList;

			this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}
		protected internal void OnRecordChanged(ListChangedEventArgs e) 
		{
			if (cb != null) cb(this, e);
		}
		 
		public int Add(Step_ProSimp step_ProSimp) 
		{
			int i = List.Add (step_ProSimp); 
			MemberModified = true;
			return i;
		}			

		public bool Contains(Step_ProSimp step_ProSimp) 
		{
			return List.Contains (step_ProSimp);
		}

		/// <summary>
		/// Compares the lowercase name field, not the Name property, and stops at the first match.
		/// </summary>
		public bool Contains(string name) 
		{
			for(int i=0; i<this.Count; i++) 
				if (this[i].name == name) return true;

			return false;
		}

		public void Remove(Step_ProSimp step_ProSimp) 
		{
			List.Remove (step_ProSimp); 
			MemberModified = true;
		}			
			
		public void Clear() 
		{
			List.Clear (); 
			MemberModified = true;
		}				
		 
		public void Insert(int index, Step_ProSimp step_ProSimp) 
		{
			List.Insert (index, step_ProSimp); 
			MemberModified = true;
		}			

		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}
		public  Step_ProSimp this[int index] 
		{
			get	{
				return (Step_ProSimp)List[index]; 
			}
			set 
			{
				List[index] = value; 
			}
		} 
		/// <summary>
		/// With duplicate names the first match wins; the getter returns null when no name matches.
		/// </summary>
		public  Step_ProSimp this[string name] 
		{
			get	{
				for(int i=0; i<this.Count; i++) 
					if (this[i].name == name)
						return (Step_ProSimp)List[i]; 

				return null;
			}
			// When no item has the given name, the setter changes nothing and adds nothing.
			set 
			{
				for(int i=0; i<this.Count; i++) 
					if (this[i].name == name)
					{
						List[i] = value; 
						return;
					}
			}
		} 

		private ListChangedEventHandler cb;
		public event ListChangedEventHandler ListChanged 
		{
			// Synchronized accessors lock the instance, so concurrent subscribe and unsubscribe
			// calls do not lose handlers.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add  { cb += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { cb -= value; }
		}
 
	}

	[Serializable]
	public class Step_ProSimp: MBRObj
	{ 	 
		public Step sourceStep  = null;
		private Step_ProSimpList ownerList  = null;
		public bool selected = true;

		public void OnRecordChanged()
		{
			if (this.OwnerList != null)
				this.OwnerList.OnRecordChanged(new ListChangedEventArgs(
					ListChangedType.ItemChanged, this.OwnerList.IndexOf(this)));
		}

		internal Step_ProSimpList OwnerList 
		{
			get { return ownerList; }
			set { ownerList = value; }
		}

		public Step_ProSimp(object parent):base(parent)
		{
		}
		/// <summary>
		/// sourceStep must not be null, since randomID is copied from it and the pass-through
		/// properties read it.
		/// </summary>
		public Step_ProSimp(object parent, Step sourceStep):base(parent)
		{
			this.sourceStep = sourceStep;
			randomID = sourceStep.randomID;
		}
		public override void Serialize(Stream stream, IFormatter formatter) 
		{
			base.Serialize(stream,formatter);
		}
		public override bool DeSerialize(Stream stream, IFormatter formatter) 
		{
			base.DeSerialize(stream, formatter);
			MemberModified = false;

			return true;
		}

		public string Name
		{
			get 
			{
				return sourceStep.Name;
			}
		}
		public string Function
		{
			get 
			{
				return sourceStep.Function;
			}
		}

		/// <summary>
		/// Gives -1 when no parent list is found, and 0 when the list is found but this item is not
		/// in it (IndexOf -1 plus 1).
		/// </summary>
		public int IndexInList_1_Based
		{
			get{
				Step_ProSimpList l = (Step_ProSimpList)this.Get_ParentObject("Step_ProSimpList");
				if (l != null) return l.IndexOf(this) + 1;
				else return -1;
			}
		}

		public int IndexInList
		{
			get{
				Step_ProSimpList l = (Step_ProSimpList)this.Get_ParentObject("Step_ProSimpList");
				if (l != null) return l.IndexOf(this);
				else return -1;
			}
		}

		public virtual bool Activated 
		{
			get{return sourceStep.Activated_any_repetitions;}
		}
		public virtual bool Exist 
		{
			get{return sourceStep.Exist;}
		}
		public bool Selected 
		{
			get { return selected; }
			set 
			{
				// Assigning the current value returns early, so listeners get no event.
				if (this.Selected == value) return;
				this.selected = value;
				this.OnRecordChanged();
			}
		}
 
	}
}
