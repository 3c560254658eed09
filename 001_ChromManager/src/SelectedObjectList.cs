/*
 * Keeps an ordered collection of selections, links each inserted one back to this list, and
 * reports insertions and removals through ListChanged. Add, Remove, Clear and Insert also set
 * MemberModified after changing the list. Lookups by peak compare the wrapped object by reference.
 * Lookups by name scan from the start and stop at the first match, so with duplicate names only
 * the earliest entry is found or replaced.
 */
namespace ChromManager
{
	public class SelectedObjectList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
		public SelectedObjectList(object parent):base(parent)
		{
		}

		protected override void OnInsertComplete( int index, object value ) 
		{
			base.OnInsertComplete( index, value );
			SelectedObject n_SelectedObject = value as SelectedObject;
			if( n_SelectedObject != null )
			{
				n_SelectedObject.OwnerList = this;
			}
			this.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemAdded, index));
		} 
		protected override void OnRemoveComplete( int index, object value ) 
		{
			base.OnRemoveComplete( index, value );
			this.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemDeleted, index));
		}

		protected internal void OnRecordChanged(System.ComponentModel.ListChangedEventArgs e) 
		{
			if (ListChanged != null) 
			{
				ListChanged(this, e);
			}
		}
		public int Add( SelectedObject selectedObject)
		{
			// By the time MemberModified is set, the base list has already run its insert hook and
			// raised ItemAdded.
			int ret = List.Add(selectedObject);
			this.MemberModified = true;
			return ret;
		}

		public bool Contains( SelectedObject selectedObject )
		{
			return( List.Contains( selectedObject ) );
		}

		/// <summary>
		/// Compares by reference. A null argument matches the first entry whose selectedObject is
		/// null.
		/// </summary>
		public bool Contains(Peak leftSidePeak)
		{
			for( int t = 0; t < base.Count ; t++ )
			{
				if( this[t].selectedObject == leftSidePeak )
				{
					return true;
				}
			}
			return false;
		}
		public bool Contains(string name)
		{
			for( int t = 0; t < base.Count ; t++ )
			{
				// name belongs to the selection's base type, and comparing it with == on strings
				// compares content.
				if( this[t].name == name )
				{
					return true;
				}
			}
			return false;
		}
		public void Remove( SelectedObject selectedObject )
		{
			List.Remove( selectedObject );
			this.MemberModified = true;
		}
		public void Clear()
		{
			this.List.Clear();
			this.MemberModified = true;
		}
		public void Insert( int index, SelectedObject selectedObject )
		{
			List.Insert( index, selectedObject );
			this.MemberModified = true;
		}

		public int IndexOf( object value )
		{
			return( List.IndexOf( value ) );			
		}

		public SelectedObject this[int index]
		{
			get { return( (SelectedObject) List[index] ); }
			set { List[index] = value; }
		}

		public SelectedObject this[string name]
		{
			get 
			{ 
				for( int t = 0; t < base.Count ; t++ )
				{
					if( this[t].name == name )
					{
						return (SelectedObject) List[t];
					}
				}
				return null;
			}
			// When no entry has the name, the assignment is dropped and nothing is added. A
			// replacement set here is not linked to this list.
			set
			{ 
				for( int t = 0; t < base.Count ; t++ )
				{
					if( this[t].name == name )
					{
						List[t] = value;
						return;
					}
				}	
			}
		}

		public event System.ComponentModel.ListChangedEventHandler  ListChanged;

	}

}
