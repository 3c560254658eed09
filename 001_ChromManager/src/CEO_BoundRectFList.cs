/*
 * Keeps an ordered collection of boxes and reports insertions and removals through ListChanged.
 * Each inserted box is linked back to this list, so its edge setters notify listeners too. Add,
 * Insert, navigation and indexing work as in the circle list, but here Clear and the indexer
 * setter neither link, unlink nor raise events themselves.
 */
using System;
using System.ComponentModel;


namespace ChromManager
{
	public class CEO_BoundRectFList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
		public CEO_BoundRectFList( object parent ):base(parent)
		{
		}

		protected override void OnInsertComplete( int index, object value ) 
		{
			base.OnInsertComplete( index, value );
			CEO_BoundRectF n_CEO_BoundR = value as CEO_BoundRectF;
			if( n_CEO_BoundR != null )
			{
				n_CEO_BoundR.OwnerList = this;
			}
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
		public int Add( CEO_BoundRectF cP_BoundF)
		{			
			return( List.Add(cP_BoundF));
		}

		public bool Contains( CEO_BoundRectF cP_BoundF )
		{
			return( List.Contains( cP_BoundF ) );
		}

		public void Remove( CEO_BoundRectF cP_BoundF )
		{
			List.Remove( cP_BoundF );
		}
		/// <summary>
		/// Boxes emptied out this way keep their OwnerList link, and this method raises no Reset
		/// event itself.
		/// </summary>
		public void Clear()
		{
			this.List.Clear();
		}                 
		
		public int Count()
		{
			return( List.Count );
		}

		public void Insert( int index, CEO_BoundRectF cP_BoundF )
		{
			List.Insert( index, cP_BoundF );
		}

		public int IndexOf( object value )
		{
			return( List.IndexOf( value ) );			
		}

		public CEO_BoundRectF this[int index]
		{
			get { return( (CEO_BoundRectF) List[index] ); }
			// Assigns through the base list only; this code does not link the new box to this
			// list.
			set { List[index] = value; }
		}

		public CEO_BoundRectF NextCEO_BoundRectF(CEO_BoundRectF cP_BoundF)
		{
			int inx = IndexOf(cP_BoundF);
			// Returns null when the box is not in the list or is the last one.
			if( inx >= 0 && inx + 1 < Count() )
			{
				return this[inx + 1];
			}
			else
			{
				return null;
			}
		}

		public CEO_BoundRectF PreviousCEO_BoundRectF(CEO_BoundRectF cP_BoundF)
		{
			int inx = IndexOf(cP_BoundF);

			// Returns null when the box is the first one, or is not in the list, since -1 - 1 is
			// negative.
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
