/*
 * Keeps an ordered collection of graphics paths; a path also uses one of these to hold its child
 * paths, which its Reset walks. Inserting a path links it back to this list, so its
 * OnRecordChanged can raise ItemChanged here with its current index. Insertions and removals raise
 * ItemAdded and ItemDeleted. Clear and the indexer setter go straight to the base list, without
 * linking or raising events themselves.
 */
using System;
using System.ComponentModel;

namespace ChromManager
{
	public class CEO_GraphicsPathList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
		public CEO_GraphicsPathList( object parent ):base(parent)
		{
		}

		protected override void OnInsertComplete( int index, object value ) 
		{
			base.OnInsertComplete( index, value );
			CEO_GraphicsPath n_cEO_GraphicsPath = value as CEO_GraphicsPath;
			if( n_cEO_GraphicsPath != null )
			{
				n_cEO_GraphicsPath.OwnerList = this;
			}
			this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));

		} 
		protected override void OnRemoveComplete( int index, object value ) 
		{
			base.OnRemoveComplete( index, value );
			this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}
		/// <summary>
		/// Listeners run in the caller's thread, one after another; when none are attached nothing
		/// happens.
		/// </summary>
		protected internal void OnRecordChanged(ListChangedEventArgs e) 
		{
			if (ListChanged != null) 
			{
				ListChanged(this, e);
			}
		}
		public int Add( CEO_GraphicsPath cEO_GraphicsPath)
		{			
			return( List.Add(cEO_GraphicsPath));
		}

		public bool Contains( CEO_GraphicsPath cEO_GraphicsPath )
		{
			return( List.Contains( cEO_GraphicsPath ) );
		}

		public void Remove( CEO_GraphicsPath cEO_GraphicsPath )
		{
			List.Remove( cEO_GraphicsPath );
		}
		public void Clear()
		{
			this.List.Clear();
		}
		public void Insert( int index, CEO_GraphicsPath cEO_GraphicsPath )
		{
			List.Insert( index, cEO_GraphicsPath );
		}

		public int IndexOf( object value )
		{
			return( List.IndexOf( value ) );			
		}

		public CEO_GraphicsPath this[int index]
		{
			get { return( (CEO_GraphicsPath) List[index] ); }
			set { List[index] = value; }
		}

		public CEO_GraphicsPath NextCEO_GraphicsPath(CEO_GraphicsPath cEO_GraphicsPath)
		{
			int inx = IndexOf(cEO_GraphicsPath);
			// Here Count is the base collection's property, not a method. Null comes back for a
			// path that is not found or for the last one.
			if( inx >= 0 && inx + 1 < Count )
			{
				return this[inx + 1];
			}
			else
			{
				return null;
			}
		}

		public CEO_GraphicsPath PreviousCEO_GraphicsPath(CEO_GraphicsPath cEO_GraphicsPath)
		{
			int inx = IndexOf(cEO_GraphicsPath);

			// Null for the first path, or for one not in the list, since -1 - 1 is negative.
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
