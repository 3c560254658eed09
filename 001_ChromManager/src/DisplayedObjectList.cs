/*
 * Keeps an ordered list of DisplayedObject entries and serialises it. Every insert, removal, reset
 * and item change is reported through a ListChanged event so that a bound DevExpress view can
 * follow it. Inserted objects are linked back to this list as their owner, which lets them raise
 * their own item-changed notifications through OnRecordChanged. Most other methods pass one call
 * on to every entry in list order, covering idle loading and release of large arrays,
 * displayed-range setup, usage refresh and layout flags. Mutating methods set MemberModified, and
 * DeSerialize clears it once the whole list has been rebuilt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using DevExpress.Data;

using ChromManager;

namespace ChromManager
{
	public class DisplayedObjectList : CC_CollectionBase, IXtraListNotify
	{
		public DisplayedObjectList( object parent ):base( parent )
		{
		}

		public void CheckTo_CopyFrom_displayedCurveList_and_InitialDisplayedRanges_DisplayedObject()
		{
			for( int i = 0; i < this.Count; i ++ )
			{
				this[i].CheckTo_CopyFrom_displayedCurveList_and_InitialDisplayedRanges_DisplayedObject();
			}
		}

		/// <summary>
		/// Replaces the contents by copying each source entry into a new DisplayedObject parented
		/// to this list, so the source instances themselves are not put in this list. An empty
		/// source leaves this list empty.
		/// </summary>
		public void CopyFrom( DisplayedObjectList displayedObjectList )
		{
			this.Clear();
			for( int i = 0 ; i < displayedObjectList.Count; i ++ )
			{
				DisplayedObject displayedObject = new DisplayedObject( this );
				displayedObject.CopyFrom( displayedObjectList[i] );
				this.Add( displayedObject );
			}
		}

		/// <summary>
		/// Writes the base state, then the entry count, then each entry in index order; DeSerialize
		/// reads back exactly this sequence.
		/// </summary>
		public override void Serialize( Stream stream, IFormatter formatter )
		{
			base.Serialize( stream, formatter );
			formatter.Serialize( stream, Count ); // 记录数据点数
			for (int i = 0; i < Count; i ++)
			{
				this[i].Serialize( stream, formatter );
			}
		}

	    public override bool DeSerialize( Stream stream, IFormatter formatter )
	    {
	        base.DeSerialize( stream, formatter );
			// Clearing first drops any existing entries, so the loaded items are not appended
			// after them.
			this.Clear();
			
			int count = (int)formatter.Deserialize( stream );

			for (int i = 0; i < count; i ++)
			{
				DisplayedObject displayedObject = new DisplayedObject( this );
				displayedObject.DeSerialize( stream, formatter );
				this.Add( displayedObject );
			}
			
			// Clear and Add both set MemberModified during the rebuild, so the flag is reset only
			// here, after the loop.
			base.MemberModified = false;

            return true;
	    }


		public void CheckToDeSerializeFromIdle()
		{
			for (int i = 0; i < Count; i ++)
			{
				this[i].CheckToDeSerializeFromIdle();
			}
		}

		public void CheckToReleaseLargeArrayForIdle()
		{
			for (int i = 0; i < Count; i ++)
			{
				this[i].CheckToReleaseLargeArrayForIdle();
			}
		}

		/// <summary>
		/// Runs after every insert made through List, which includes Add and Insert. It sets the
		/// new entry's owner so the entry can report its own changes, then fires ItemAdded at the
		/// insert index.
		/// </summary>
		protected override void OnInsertComplete( int index, object value)
		{
			base.OnInsertComplete( index, value );			
			DisplayedObject displayedObject = value as DisplayedObject;
			if( displayedObject != null )
			{
				displayedObject.OwnerList = this;
			}
			OnRecordChanged( new System.ComponentModel.ListChangedEventArgs( System.ComponentModel.ListChangedType.ItemAdded, index ) );
		}

		protected override void OnRemoveComplete( int index, object value)
		{
			base.OnRemoveComplete( index, value );
			OnRecordChanged( new System.ComponentModel.ListChangedEventArgs( System.ComponentModel.ListChangedType.ItemDeleted, index ) );
		}

		private System.ComponentModel.ListChangedEventHandler onListChangedEvent;
		protected internal void OnRecordChanged( System.ComponentModel.ListChangedEventArgs e )
		{
			// With no subscribers the notification is dropped.
			if ( this.onListChangedEvent != null ) 
			{
				this.onListChangedEvent( this, e );
			}
		}

		public int Add(DisplayedObject displayedObject )
		{
			int result = List.Add( displayedObject );
			MemberModified = true;
			return result;
		}

		/// <summary>
		/// Adds straight to InnerList, so the owner link and ItemAdded event set up in
		/// OnInsertComplete are not applied, and MemberModified stays unchanged.
		/// </summary>
		public int Add_InnerList(DisplayedObject displayedObject )
		{
			return InnerList.Add( displayedObject );
		}

		public bool Contains(DisplayedObject displayedObject ) 
		{
			return List.Contains( displayedObject );
		}

		/// <summary>
		/// Compares the name field of each entry in order and stops at the first match; with
		/// duplicate names only the first counts.
		/// </summary>
		public bool Contains( string name ) 
		{
			for (int i = 0; i < this.Count; i ++)
			{
				if ( this[i].name == name )
				{
					return true;
				}
			}

			return false;
		}

		public void Remove( DisplayedObject displayedObject ) 
		{
			List.Remove( displayedObject );
			MemberModified = true;
		}

		public void Clear()
		{
			List.Clear();
			// A Reset with index -1 tells listeners to reload the whole list instead of one row.
			OnRecordChanged( new System.ComponentModel.ListChangedEventArgs( System.ComponentModel.ListChangedType.Reset, -1 ) );
			MemberModified = true;
		}

		public void Insert(int index, DisplayedObject displayedObject ) 
		{
			List.Insert( index, displayedObject );
			MemberModified = true;
		}

		public int IndexOf( object value )
		{
			return List.IndexOf( value );
		}

		public DisplayedObject this[ int index ]  
		{
			get 
			{
				return ( ( DisplayedObject )( List[index] ) );
			}
			set 
			{
				List[index] = value;
			}
		}


		/// <summary>
		/// Finds the first entry whose name matches. The getter returns null when no entry matches,
		/// and the setter then does nothing.
		/// </summary>
		public DisplayedObject this[ string name ]  
		{
			get 
			{
				for (int i = 0; i < this.Count; i ++)
				{
					if ( this[i].name == name )
					{
						return ( ( DisplayedObject )( List[i] ) );
					}
				}
				return null;
			}
			set 
			{
				for (int i = 0; i < this.Count; i ++)
				{
					if ( this[i].name == name )
					{
						List[i] = value;
						return;
					}
				}
			}
		}
		public event System.ComponentModel.ListChangedEventHandler ListChanged 
		{
			// Synchronized accessors lock on this instance, so concurrent subscribe and
			// unsubscribe calls do not interleave.
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				this.onListChangedEvent += value;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				this.onListChangedEvent -= value;
			}
		}

		public void CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage( DetectorData detectorData )
		{
			for( int i = 0; i < this.Count; i ++ )
			{
				this[i].CheckTo_InitialDisplayedRanges_DisplayedObject_DisplayedCurveList_PrintedPage( detectorData );
			}
		}
		
		public void Refresh_DisplayedObject_enum_Usage_DisplayedCurveList()
		{
			for( int i = 0; i < this.Count; i ++ )
			{
				// Both refresh steps run for one entry before the loop moves to the next.
				this[i].Refresh_DisplayedObject_enum_Usage_DisplayedCurveList();
				this[i].Refresh_DisplayedObject_enum_Usage_DisplayedCurveList_CaliCurve();
			}
		}

		public void Set_haveToReArrangeLayOut_DisplayedObject_DisplayedCurveList_PrintedPage()
		{
			for( int i = 0; i < this.Count; i ++ )
			{
				this[i].Set_haveToReArrangeLayOut_DisplayedObject_DisplayedCurveList_PrintedPage();
			}
		}

		/// <summary>
		/// Copies page index items from the given entry into every other entry with the same
		/// IndexInList. With IndexInList values 0, 1, 0 and the first entry as source, only the
		/// third entry is updated.
		/// </summary>
		public void CopyFrom_pageIndexItemList( DisplayedObject displayedObject_From )
		{
			for( int i = 0; i < this.Count; i ++ )
			{
				if( this[i] != displayedObject_From )
				{
					if( this[i].IndexInList == displayedObject_From.IndexInList )
					{
						this[i].CopyFrom_pageIndexItemList( displayedObject_From );
					}
				}
			}
		}
	}
}
