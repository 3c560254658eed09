/*
 * Keeps an ordered list of runnable sections and saves it to a binary file per sample run, named
 * "RSL_<randomID>.bin", along with a "_Backup" copy. Serialize writes the base state, then the
 * item count, then each item's type name followed by that item's own data on the same stream.
 * DeSerialize reads the stream back in that same order and builds each item from its type name. If
 * reading fails, it restores the main file from the backup and tries once more. Most other methods
 * pass an operation on to each item, choosing the cast by comparing the item's runtime type name
 * with "GUI_TimeProgram" or "SampleRunTask". Add, Remove, Clear and Insert set MemberModified and
 * push it to the parent's MemberModified_InIndependentFiles property, and inserts and removals
 * raise ListChanged.
 */
#region USING_DIRECTIVES

using System;
using System.IO;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using DevExpress.Data;
#endregion

namespace ChromManager
{
#region RunnableSectionList

	public class RunnableSectionList : CC_CollectionBase, IXtraListNotify
    {
		#region ListChanged interface

		/// <summary>
		/// Backing delegate for the ListChanged event; OnRecordChanged invokes it.
		/// </summary>
		event ListChangedEventHandler listChanged;
		public event ListChangedEventHandler ListChanged
		{
			add
			{
				listChanged += value;
			}
			remove
			{
				listChanged -= value;
			}
		}
		#endregion

		#region Constructors
		public RunnableSectionList( object parent  ):  base( parent  )
        {
        }

        #endregion

        #region Methods
        /// <summary>
        /// Writes the file only when the list was modified or folderToSaveTo_Prev is non-empty.
        /// When neither holds, stream and binaryFormatter stay null, but each item's Serialize is
        /// still called with those nulls and with bMemberModified.
        /// </summary>
        public void Serialize( string folderToSaveTo, string folderToSaveTo_Prev  )
		{
			SampleRun sampleRun = ( SampleRun )Get_ParentObject( "SampleRun"  );

			Stream stream = null;
			BinaryFormatter binaryFormatter = null;

			// Read once, so opening the file, writing each item's name and closing the file all
			// follow the same decision.
			bool bMemberModified = MemberModified;

			// For example, folder "C:\Data" and randomID 42 give "C:\Data\RSL_42.bin"; DeSerialize
			// and Delete_ChildMembers_InIndependentFiles build the same name.
			string fileName = folderToSaveTo + "\\" + "RSL_" + Convert.ToString( sampleRun.randomID ) + ".bin";

			if ( ( bMemberModified  ||  folderToSaveTo_Prev != ""  )  )
			{
				stream = new FileStream(fileName,FileMode.Create,FileAccess.Write, FileShare.Read );
				binaryFormatter = new BinaryFormatter();
				base.Serialize( stream, binaryFormatter );
				// The count is written after the base state, which is the order DeSerialize reads
				// them in.
				binaryFormatter.Serialize( stream, Convert.ToInt32( base.Count) );
			}
			for( int i = 0; i < base.Count; i++ )
			{
				if ( ( bMemberModified  ||  folderToSaveTo_Prev != ""  )  )
				{
					// The type name comes just before the item's data so that DeSerialize can tell
					// which class to construct.
					binaryFormatter.Serialize( stream, ( ( MemberInfo ) ( ( RunnableSection ) ( this [ i] ) ).GetType()).Name );
				}
				if (((MemberInfo)(((RunnableSection)(this[i])).GetType())).Name == "GUI_TimeProgram")
				{
					((GUI_TimeProgram)(this[i])).Serialize( folderToSaveTo, folderToSaveTo_Prev, bMemberModified,stream,binaryFormatter);
				}
				else if (((MemberInfo)(((RunnableSection)(this[i])).GetType())).Name == "SampleRunTask")
				{
					((SampleRunTask)(this[i])).Serialize( folderToSaveTo, folderToSaveTo_Prev, bMemberModified,stream,binaryFormatter);
				}
			}
			if ( ( bMemberModified  ||  folderToSaveTo_Prev != ""  )  )
			{
				// The stream is closed before copying so the backup and the external copy get the
				// complete file.
				stream.Close();
				string fileName_Backup = folderToSaveTo + "\\" + "RSL_" + Convert.ToString( sampleRun.randomID ) + "_Backup.bin";
				File.Copy( fileName,fileName_Backup,true );

				// An optional third copy goes to the sequence's external backup path, under the
				// main file name without the "_Backup" suffix.
				if (this.Sequence.externalDuplicatedBackup)
				{
					string fileName_Backup_2 = this.Sequence.GetSequencePath_ExternalDuplicatedBackup(folderToSaveTo) + "\\" + "RSL_" + Convert.ToString( sampleRun.randomID ) + ".bin";
					File.Copy( fileName,fileName_Backup_2,true );
				}
			}
		}
		
		/// <summary>
		/// Removes the main and backup list files if they exist, then lets each item delete its own
		/// files in the same folder.
		/// </summary>
		public void Delete_ChildMembers_InIndependentFiles( string folderToSaveTo )
		{
			SampleRun sampleRun = ( SampleRun )Get_ParentObject( "SampleRun"  );

			string fileName = folderToSaveTo + "\\" + "RSL_" + Convert.ToString( sampleRun.randomID ) + ".bin";
			if ( File.Exists( fileName ) )
			{
				File.Delete( fileName);
			}
			fileName = folderToSaveTo + "\\" + "RSL_" + Convert.ToString( sampleRun.randomID ) + "_Backup.bin";
			if ( File.Exists( fileName ) )
			{
				File.Delete( fileName);
			}

			for( int i = 0; i < base.Count; i++ )
			{
				if (((MemberInfo)(((RunnableSection)(this[i])).GetType())).Name == "GUI_TimeProgram")
				{
					((GUI_TimeProgram)(this[i])).Delete_ChildMembers_InIndependentFiles( folderToSaveTo);
				}
				else if (((MemberInfo)(((RunnableSection)(this[i])).GetType())).Name == "SampleRunTask")
				{
					((SampleRunTask)(this[i])).Delete_ChildMembers_InIndependentFiles( folderToSaveTo);
				}
			}
		}
		/// <summary>
		/// Passes the call to each GUI_TimeProgram or SampleRunTask item; items of any other type
		/// are skipped.
		/// </summary>
		public void Clear_ChildMembers_ForNotExist()
		{
			for( int i = 0; i < base.Count; i++ )
			{
				if (((MemberInfo)(((RunnableSection)(this[i])).GetType())).Name == "GUI_TimeProgram")
				{
					((GUI_TimeProgram)(this[i])).Clear_ChildMembers_ForNotExist();
				}
				else if (((MemberInfo)(((RunnableSection)(this[i])).GetType())).Name == "SampleRunTask")
				{
					((SampleRunTask)(this[i])).Clear_ChildMembers_ForNotExist();
				}
			}
		}

		/// <summary>
		/// Returns true without reading when the parent Sequence has this deserialization disabled.
		/// Returns false when neither file exists, or when reading fails and the backup cannot be
		/// retried. isRepeatedFromBackupFile is true only on the recursive retry, which limits
		/// recovery to one attempt.
		/// </summary>
		public bool DeSerialize( string folderToSaveTo , bool isRepeatedFromBackupFile )
		{
			Sequence sequence = ( Sequence )Get_ParentObject( "Sequence"  );
			if ( ! sequence.enabled_RunnableSectionList_DeSerialize  )
			{
				return ( true );
			}

			SampleRun sampleRun = ( SampleRun )Get_ParentObject( "SampleRun"  );

			string fileName = folderToSaveTo + "\\" + "RSL_" + Convert.ToString( sampleRun.randomID ) + ".bin";
			string fileName_Backup = folderToSaveTo + "\\" + "RSL_" + Convert.ToString( sampleRun.randomID ) + "_Backup.bin";

			// On a first attempt, a missing main file is recreated from the backup before it is
			// opened.
			if ( ! isRepeatedFromBackupFile  &&  ! ( File.Exists( fileName ) ) )
			{
				if ( ! ( File.Exists( fileName_Backup ) ) )
				{
					return ( false );
				}

				File.Copy( fileName_Backup,fileName,true );
			}

			Stream stream = null;
			
			try
			{
				stream = new FileStream(fileName,FileMode.Open,FileAccess.Read, FileShare.Read );
			
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				// The binder is assigned before the first Deserialize call so it applies to every
				// object read from this stream.
				binaryFormatter.Binder = new SequenceSerializationBinder();
				base.DeSerialize( stream, binaryFormatter );
			
				// The existing items are dropped after the base state is read and before the items
				// are rebuilt. Clear marks the list modified, and that mark is reset after a
				// successful load.
				Clear();

				// The count is followed by nOfElements pairs, each a type name and then that
				// item's data.
				int nOfElements = Convert.ToInt32( ( int ) ( binaryFormatter.Deserialize( stream ) ) );
				for( int i = 0; i < nOfElements; i++ )
				{
					string memberName = ( string ) ( binaryFormatter.Deserialize( stream ) ); 
					if ( memberName == "GUI_TimeProgram" )
					{
						GUI_TimeProgram gTimeProgram = new GUI_TimeProgram( this );
						// The item is added before its data is read, so this[i] refers to it and
						// OnInsertComplete has already set its OwnerList.
						Add( ( (RunnableSection)gTimeProgram ) );

						((GUI_TimeProgram)(this[i])).DeSerialize( folderToSaveTo, stream, binaryFormatter );
					}
					else if ( memberName == "SampleRunTask" )
					{
						SampleRunTask sampleRunTask = new SampleRunTask( this );
						Add( ( (RunnableSection)sampleRunTask ) );

						((SampleRunTask)(this[i])).DeSerialize( folderToSaveTo, stream, binaryFormatter );
					}
				}
				stream.Close();
			}
			
			catch
			{
				if ( stream != null )
				{
					stream.Close();
				}
				// Any exception during reading lands here. The backup overwrites the main file and
				// the whole load runs once more with the retry flag set. A second failure, or a
				// missing backup, returns false.
				if ( ! ( isRepeatedFromBackupFile ) && ( File.Exists( fileName_Backup ) ) )
				{
					File.Copy( fileName_Backup,fileName,true );
					return ( DeSerialize( folderToSaveTo, true ) );
				}
				else
				{
					return ( false );
				}
			}
		
			// The loaded list matches its file, so the modified flag is cleared and pushed to the
			// parent, undoing the marks set by Clear and Add.
			MemberModified = false;
			string sMemberName = "MemberModified_InIndependentFiles";
			BindingFlags bindingFlags = BindingFlags.SetProperty ;
			Object[] parameters = new Object[]{MemberModified};
			Do_InvokeParentMember( sMemberName,bindingFlags,null,parameters);
 
			return ( true );
		}

		/// <summary>
		/// Passes the print request to each GUI_TimeProgram or SampleRunTask item in list order.
		/// </summary>
		public void ToPrint_All_PrintModule()
		{
			for( int i = 0; i < base.Count; i++ )
			{
				if (((MemberInfo)(((RunnableSection)(this[i])).GetType())).Name == "GUI_TimeProgram")
				{
					((GUI_TimeProgram)(this[i])).ToPrint_All_PrintModule();
				}
				else if (((MemberInfo)(((RunnableSection)(this[i])).GetType())).Name == "SampleRunTask")
				{
					((SampleRunTask)(this[i])).ToPrint_All_PrintModule();
				}
			}
		}
		/// <summary>
		/// Forwards the folder to each known item type so each item can run its own idle check.
		/// </summary>
		public void CheckToDeSerializeFromIdle( string folderToSaveTo )
		{
			for( int i = 0; i < base.Count; i++ )
			{
				if (((MemberInfo)(((RunnableSection)(this[i])).GetType())).Name == "GUI_TimeProgram")
				{
					((GUI_TimeProgram)(this[i])).CheckToDeSerializeFromIdle( folderToSaveTo);
				}
				else if (((MemberInfo)(((RunnableSection)(this[i])).GetType())).Name == "SampleRunTask")
				{
					((SampleRunTask)(this[i])).CheckToDeSerializeFromIdle( folderToSaveTo);
				}
			}
		}
		/// <summary>
		/// Same dispatch as CheckToDeSerializeFromIdle, for the calculations_peakList variant.
		/// </summary>
		public void CheckToDeSerializeFromIdle_calculations_peakList( string folderToSaveTo )
		{
			for( int i = 0; i < base.Count; i++ )
			{
				if (((MemberInfo)(((RunnableSection)(this[i])).GetType())).Name == "GUI_TimeProgram")
				{
					((GUI_TimeProgram)(this[i])).CheckToDeSerializeFromIdle_calculations_peakList( folderToSaveTo);
				}
				else if (((MemberInfo)(((RunnableSection)(this[i])).GetType())).Name == "SampleRunTask")
				{
					((SampleRunTask)(this[i])).CheckToDeSerializeFromIdle_calculations_peakList( folderToSaveTo);
				}
			}
		}

		/// <summary>
		/// Passes the release request to each known item type; the list itself holds no arrays.
		/// </summary>
		public void CheckToReleaseLargeArrayForIdle()
		{
			for( int i = 0; i < base.Count; i++ )
			{
				if (((MemberInfo)(((RunnableSection)(this[i])).GetType())).Name == "GUI_TimeProgram")
				{
					((GUI_TimeProgram)(this[i])).CheckToReleaseLargeArrayForIdle();
				}
				else if (((MemberInfo)(((RunnableSection)(this[i])).GetType())).Name == "SampleRunTask")
				{
					((SampleRunTask)(this[i])).CheckToReleaseLargeArrayForIdle();
				}
			}
		}
		/// <summary>
		/// Same dispatch, for the calculations_peakList variant.
		/// </summary>
		public void CheckToReleaseLargeArrayForIdle_calculations_peakList()
		{
			for( int i = 0; i < base.Count; i++ )
			{
				if (((MemberInfo)(((RunnableSection)(this[i])).GetType())).Name == "GUI_TimeProgram")
				{
					((GUI_TimeProgram)(this[i])).CheckToReleaseLargeArrayForIdle_calculations_peakList();
				}
				else if (((MemberInfo)(((RunnableSection)(this[i])).GetType())).Name == "SampleRunTask")
				{
					((SampleRunTask)(this[i])).CheckToReleaseLargeArrayForIdle_calculations_peakList();
				}
			}
		}
		/// <summary>
		/// Same dispatch, for the calculations_peakList_Excluded variant.
		/// </summary>
		public void CheckToReleaseLargeArrayForIdle_calculations_peakList_Excluded()
		{
			for( int i = 0; i < base.Count; i++ )
			{
				if (((MemberInfo)(((RunnableSection)(this[i])).GetType())).Name == "GUI_TimeProgram")
				{
					((GUI_TimeProgram)(this[i])).CheckToReleaseLargeArrayForIdle_calculations_peakList_Excluded();
				}
				else if (((MemberInfo)(((RunnableSection)(this[i])).GetType())).Name == "SampleRunTask")
				{
					((SampleRunTask)(this[i])).CheckToReleaseLargeArrayForIdle_calculations_peakList_Excluded();
				}
			}
		}

		#endregion

		#region overrides
        /// <summary>
        /// Sets the back-reference from the inserted section to this list, then reports ItemAdded
        /// at the insert index to ListChanged subscribers.
        /// </summary>
        protected override void OnInsertComplete( int index, object value )
        {
            base.OnInsertComplete( index, value );
            RunnableSection runnableSection = value as RunnableSection;
            if ( runnableSection != null )
                runnableSection.OwnerList = this;

            OnRecordChanged( new ListChangedEventArgs( ListChangedType.ItemAdded, index) );
        }

        /// <summary>
        /// Reports ItemDeleted with the former index; OwnerList on the removed item is left as it
        /// was.
        /// </summary>
        protected override void OnRemoveComplete( int index, object value )
        {
            base.OnRemoveComplete( index, value );

            OnRecordChanged( new ListChangedEventArgs( ListChangedType.ItemDeleted, index) );
        }

        /// <summary>
        /// Does nothing when there are no subscribers.
        /// </summary>
        protected internal void OnRecordChanged( ListChangedEventArgs e )
        {
            if ( listChanged != null )
                listChanged( this, e );
        }

        #endregion

		#region indexer

		//indexer
		public RunnableSection this[int index]
		{
			get
			{
				return( (RunnableSection)(List[index]) );
			}

			set
			{
				List[index] = value;
			}
		}
 
		/// <summary>
		/// Lookup by name is a linear scan. The getter returns the first match or null, and the
		/// setter replaces the first match or does nothing when no item has that name. Neither
		/// setter marks the list modified.
		/// </summary>
		public RunnableSection this[string name]
		{
			get
			{
				for ( int i = 0; i < Count; i++ )
				{
					if (( ( RunnableSection ) this[i]).name == name)
					{
						return( ( RunnableSection ) List [ i] );
					}
				}
				return( null );
			}

			set
			{
				for ( int i = 0; i < Count; i++ )
				{
					if (( ( RunnableSection ) this[i]).name == name)
					{
						List [ i] = value;
						return;
					}
				}
			}
		}

		//method Add
		public int Add( RunnableSection runnableSection )
		{
			// Returns the position that List.Add gives the new item.
			int i  = List.Add( runnableSection );

			// Marks the list dirty and sets the parent's MemberModified_InIndependentFiles
			// property through reflection, so the next Serialize writes the file.
			MemberModified = true;
			string sMemberName = "MemberModified_InIndependentFiles";
			BindingFlags bindingFlags = BindingFlags.SetProperty ;
			Object[] parameters = new Object[]{MemberModified};
			Do_InvokeParentMember( sMemberName,bindingFlags,null,parameters);
 
			return( i );
		}

		//method Contains
		public bool Contains( RunnableSection runnableSection )
		{
			return( List.Contains( runnableSection ) );
		}

		/// <summary>
		/// Linear search that returns true on the first item whose name matches.
		/// </summary>
		public bool Contains( string name )
		{
			for( int i = 0; i < Count; i ++ )
			{
				if( this[ i].name == name )
				{
					return( true );
				}
			}
			return( false );
		}

		//method Remove
		public void Remove( RunnableSection runnableSection )
		{
			// The modified flag is set even when the section was not in the list.
			List.Remove( runnableSection );

			MemberModified = true;
			string sMemberName = "MemberModified_InIndependentFiles";
			BindingFlags bindingFlags = BindingFlags.SetProperty ;
			Object[] parameters = new Object[]{MemberModified};
			Do_InvokeParentMember( sMemberName,bindingFlags,null,parameters);
		}

		//method Clear
		public void Clear()
		{
			List.Clear();

			MemberModified = true;
			string sMemberName = "MemberModified_InIndependentFiles";
			BindingFlags bindingFlags = BindingFlags.SetProperty ;
			Object[] parameters = new Object[]{MemberModified};
			Do_InvokeParentMember( sMemberName,bindingFlags,null,parameters);
		}

		//method Insert
		public void Insert( int index, RunnableSection runnableSection )
		{
			List.Insert( index ,runnableSection );

			MemberModified = true;
			string sMemberName = "MemberModified_InIndependentFiles";
			BindingFlags bindingFlags = BindingFlags.SetProperty ;
			Object[] parameters = new Object[]{MemberModified};
			Do_InvokeParentMember( sMemberName,bindingFlags,null,parameters);
		}
		
		//method IndexOf
		public Int32 IndexOf( Object value )
		{
			return( List.IndexOf( value ) );
		}

		/// <summary>
		/// The argument is a zero-based position counted among GUI_TimeProgram items only. For the
		/// list [SampleRunTask, GUI_TimeProgram, GUI_TimeProgram] and argument 1, the counter goes
		/// from -1 to 0 at index 1 and to 1 at index 2, so the item at index 2 is returned. The
		/// method returns null when there are fewer such items.
		/// </summary>
		public GUI_TimeProgram Get_GUI_TimeProgram( int sequenceByGUI_TimeProgram )
		{
			int nOf_GUI_TimeProgram = -1;
			for( int i = 0; i < base.Count; i++ )
			{
				if (((MemberInfo)(((RunnableSection)(this[i])).GetType())).Name == "GUI_TimeProgram")
				{
					nOf_GUI_TimeProgram ++;
					if ( nOf_GUI_TimeProgram == sequenceByGUI_TimeProgram )
					{
						return ( ( GUI_TimeProgram ) ( this [ i] ) );
					}
				}
			}
			return( null );
		}
		#endregion
	}
#endregion

}
