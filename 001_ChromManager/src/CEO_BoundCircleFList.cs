/*
 * Keeps an ordered collection of circles and turns changes in membership into ListChanged events.
 * Circles added through Add or Insert reach OnInsertComplete, which links each one back to this
 * list so that its own setters can notify listeners. Removals raise ItemDeleted, and Clear unlinks
 * every circle before it empties the list and raises Reset.
 */
using System;
using System.ComponentModel;


namespace ChromManager
{
	public class CEO_BoundCircleFList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
		public CEO_BoundCircleFList( object parent ):base(parent)
		{
		}

		protected override void OnInsertComplete( int index, object value ) 
		{
			base.OnInsertComplete( index, value );
			CEO_BoundCircleF n_CEO_BondCF = value as CEO_BoundCircleF;
			if( n_CEO_BondCF != null )
			{
				n_CEO_BondCF.OwnerList = this;
			}
			// The link is set before the event is raised, so a listener that edits the new circle
			// already triggers ItemChanged here.
			this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));

		} 
		protected override void OnRemoveComplete( int index, object value ) 
		{
			base.OnRemoveComplete( index, value );
			this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}
		protected internal void OnRecordChanged(ListChangedEventArgs e) 
		{
			if (ListChanged != null) 
			{
				ListChanged(this, e);
			}
		}
		public int Add( CEO_BoundCircleF cP_BoundF)
		{			
			return( List.Add(cP_BoundF));
		}

		public bool Contains( CEO_BoundCircleF cP_BoundF )
		{
			return( List.Contains( cP_BoundF ) );
		}

		public void Remove( CEO_BoundCircleF cP_BoundF )
		{
			List.Remove( cP_BoundF );
		}
		/// <summary>
		/// Unlinking first means that later edits to a removed circle raise no events on this list.
		/// The Reset event uses index -1 because it covers the whole list.
		/// </summary>
		public void Clear()
		{
			foreach( object item in this.List )
			{
				CEO_BoundCircleF n_CEO_BondCF = item as CEO_BoundCircleF;
				if( n_CEO_BondCF != null )
				{
					n_CEO_BondCF.OwnerList = null;
				}
			}
			this.List.Clear();
			this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}                 
		
		public int Count()
		{
			return( List.Count );
		}

		public void Insert( int index, CEO_BoundCircleF cP_BoundF )
		{
			List.Insert( index, cP_BoundF );
		}

		public int IndexOf( object value )
		{
			return( List.IndexOf( value ) );			
		}

		public CEO_BoundCircleF this[int index]
		{
			get { return( (CEO_BoundCircleF) List[index] ); }
			// Stores the new circle, points it at this list when it is not null, and then raises
			// ItemChanged for that index.
			set
			{
				List[index] = value;
				if( value != null )
				{
					value.OwnerList = this;
				}
				this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
			}
		}

		public CEO_BoundCircleF NextCEO_BoundCircleF(CEO_BoundCircleF cP_BoundF)
		{
			int inx = IndexOf(cP_BoundF);
			// Returns null at both ends: a circle that is not found gives -1, and the last circle
			// has no successor. With three circles, passing the third yields null.
			if( inx >= 0 && inx + 1 < Count() )
			{
				return this[inx + 1];
			}
			else
			{
				return null;
			}
		}

		public CEO_BoundCircleF PreviousCEO_BoundCircleF(CEO_BoundCircleF cP_BoundF)
		{
			int inx = IndexOf(cP_BoundF);

			// A circle that is not found gives -1, and -2 fails the test, so null comes back.
			// Passing the first circle also gives null.
			if( inx - 1 >= 0 )
			{
				return this[inx - 1];			
			}
			else
			{
				return null;
			}
		}


		public event System.ComponentModel.ListChangedEventHandler  ListChanged;


	}
}
