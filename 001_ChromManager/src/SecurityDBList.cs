/*
 * Keeps an ordered collection of SecurityDB objects and reports inserts, removals and item edits
 * through its ListChanged event. Serialize writes the base data, then the item count, then each
 * item; DeSerialize reads them back in that order and rebuilds the items. Inserting an item sets
 * its OwnerList back-reference, so the item can raise ItemChanged through this list. Mutating
 * methods set MemberModified, and loading resets it.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.Serialization;
using DevExpress.XtraEditors;
using System.ServiceProcess;
using System.Runtime.Remoting;

namespace ChromManager
{
	public class SecurityDBList:CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
		//event
		private ListChangedEventHandler ListChanged_; 
 
 
		/// <summary>
		/// Handlers are kept in ListChanged_ instead of the base event this one hides; the
		/// synchronized accessors lock the instance, so concurrent subscribes and unsubscribes do
		/// not lose handlers.
		/// </summary>
		public new event ListChangedEventHandler ListChanged 
		{ 
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
			add { ListChanged_ += value; } 
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
			remove { ListChanged_ -= value; } 
		} 
		//Constructor
		public SecurityDBList(Object parent):base(parent)
		{
        
		}

		public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize (stream, formatter);
			formatter.Serialize(stream, this.Count);
			for(int i = 0; i < this.Count; i++)
			{
				this[i].Serialize(stream, formatter);
			}
		}
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize (stream, formatter);

			// Starting from an empty list means the item added on pass i sits at index i, which
			// this[i] in the loop relies on.
			this.Clear();

			int count_Temp;

			count_Temp = (int)formatter.Deserialize(stream);
			for(int i = 0; i < count_Temp; i++)
			{
				this.Add(new SecurityDB(this));

				//construct data in the above statement. When this.Add(securityDB) is called, the size of securityDBList is updated/included the above new securityDB
				this[i].DeSerialize(stream, formatter);
			}
		
			// Clear and Add set the flag while loading, so it is reset here to mark the loaded
			// list as unmodified.
			MemberModified = false;
			return true;
		}
		/// <summary>
		/// The back-reference is set before ItemAdded is raised, so handlers already see an item
		/// that can report its own changes.
		/// </summary>
		protected override void OnInsertComplete(int index, Object value)
		{
			base.OnInsertComplete(index, value);
			if(value is SecurityDB)
				((SecurityDB)value).OwnerList = this;
			this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}
		protected override void OnRemoveComplete(int index, Object value)
		{
			base.OnRemoveComplete (index, value);
			
			// Reports the index the item held before it was removed.
			this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}
		protected internal void OnRecordChanged(ListChangedEventArgs e)
		{
			if(ListChanged_ != null)
				ListChanged_(this, e);
		}
		public int Add(SecurityDB securityDB)
		{
			
			int index =  List.Add(securityDB);
  
		
			MemberModified = true;

			return index;

		}

		public bool Contains(SecurityDB securityDB)
		{
			return List.Contains(securityDB);
		}

		/// <summary>
		/// Linear scan that returns true on the first item whose name equals the argument, and
		/// false for an empty list.
		/// </summary>
		public bool Contains(string name)
		{

			for(int i = 0; i < this.Count; i++)
			{
				if(this[i].name == name)
					return true;
			}
			return false;
		}
		public void Remove(SecurityDB securityDB)
		{
			List.Remove(securityDB);
			MemberModified = true;

		}
		public void Clear()
		{
			List.Clear();
			MemberModified = true;
		}
		public void Insert(int index, SecurityDB securityDB)
		{
			List.Insert(index, securityDB);
			MemberModified = true;
		}
		public int IndexOf(object value)
		{
			return List.IndexOf (value);
		}


		//Indexers
		public SecurityDB this[int index]
		{
			get
			{
				return (SecurityDB)List[index];
        
			}

			set {List[index] = value;}

		} 
  
		/// <summary>
		/// The getter returns the first item with a matching name, or null if there is none. The
		/// setter replaces only that first match and does nothing when no item has the name.
		/// </summary>
		public SecurityDB this[string name]
		{
			get
			{

				for(int i = 0; i < this.Count; i++)
				{
					if(this[i].name == name)
						return (SecurityDB)List[i];
				}
				return null;
			}

			set
			{

				for(int i = 0; i < this.Count; i++)
				{
					if(this[i].name == name)
					{
						List[i] = value;
						return;
					}
				}
			}

		} 
	}
}
