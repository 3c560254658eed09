using System;
using System.Collections;
using DevExpress.Data;
using System.ComponentModel;
using System.IO ;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Principal;

namespace DirectShow_SearchingHW
{
	/// <summary>
	/// Ordered, change-notifying list of ModiLog entries; grids bound through IXtraListNotify are
	/// told of adds, removals and edits via ListChanged.
	/// </summary>
	public class ModiLogList : CollectionBase, IXtraListNotify
	{
        public object parent;												// the parent object reference

        public int version = 69;
        public int version_DeSerialize = -1;

        public bool	memberModified = false;								// member variables has been modified?

		// event for the root and external object property grid's update display on "Refresh()"
		private ListChangedEventHandler onListChangedEvent;
		
		public ModiLogList ()
		{
            parent = null;	
		}
		public ModiLogList ( object parent )
		{
            this.parent = parent ;	
		}

        public object Get_ParentObject(string className)
        {
            if (parent == null)
                return null;

            Type objType = parent.GetType();
            if (objType.Name == className)
            {
                return (parent);
            }

            // Not the wanted type, so the lookup climbs one level by calling the parent's own
            // Get_ParentObject via reflection; the parent must expose that method, or InvokeMember
            // throws MissingMethodException.
            return objType.InvokeMember("Get_ParentObject", BindingFlags.InvokeMethod,
                                       null, parent, new Object[] { className });
        }   

        public bool MemberModified
        {
            get { return (memberModified); }	
            set 
            {	
                memberModified = value;  

                // Only a true value propagates upward; clearing the flag here never clears the
                // parent's flag, so one modified child keeps the whole document marked modified.
                if ((memberModified == true ) && (parent != null))
                {

                    Type objType = parent.GetType();

                    // The parent must expose a settable MemberModified property taking a bool, or
                    // this setter throws.
                    objType.InvokeMember("MemberModified",
                                   BindingFlags.SetProperty,
                                   null,
                                   parent,
                                   new Object[] { true   });                    
                }
            }					
        }

        public bool saveToNewFolder = false;
        public bool SaveToNewFolder
        {
            get
            {
                // A local true wins; a local false falls through to the parent, so this list
                // cannot force false while its parent says true.
                if (saveToNewFolder == true)
                {
                    return (saveToNewFolder);
                }

                if (parent != null)
                {
                    Type objType = parent.GetType();

                    // The parent must expose a readable bool SaveToNewFolder property, or the cast
                    // or lookup fails.
                    return (bool)objType.InvokeMember("SaveToNewFolder",
                                   BindingFlags.GetProperty,
                                   null,
                                   parent,
                                   null);
                }

                return (false);
            }
            set
            {
                // Compares against the effective (possibly inherited) value, so setting false
                // while the parent reports false leaves the field untouched.
                if (SaveToNewFolder == value)
                {
                    return;
                }

                saveToNewFolder = value;
            }
        }


        public string newFolderToSaveTo;
        public string NewFolderToSaveTo
        {
            get
            {
                // Null and empty both count as unset and defer to the parent, so an empty folder
                // cannot be stored as a local override.
                if (!string.IsNullOrEmpty(newFolderToSaveTo))
                {
                    return (newFolderToSaveTo);
                }

                if (parent != null)
                {
                    Type objType = parent.GetType();

                    return (string)objType.InvokeMember("NewFolderToSaveTo",
                                   BindingFlags.GetProperty,
                                   null,
                                   parent,
                                   null);
                }

                return ("");
            }
            set
            {
                // Compares with the inherited value, so assigning the parent's folder stores
                // nothing locally and the list keeps following the parent.
                if (NewFolderToSaveTo == value)
                {
                    return;
                }

                newFolderToSaveTo = value;
            }
        }


		// member related methods used in serialization
		public void Serialize(Stream stream, IFormatter formatter)
		{
            // Stream layout: version, entry count, then each entry's own record; DeSerialize must
            // read them in exactly this order.
            formatter.Serialize(stream, version);   

			formatter.Serialize(stream, this.Count);

			for (int i = 0; i < this.Count; i++ )
			{
                this [i].Serialize(stream, formatter);                     
			}
             
            // Writing counts as saving, so the flag is cleared; a false value is never passed to
            // the parent.
            MemberModified = false ;
        }
		public void DeSerialize(Stream stream, IFormatter formatter)
		{
            // The stored version is kept apart from version so callers can tell which layout
            // produced the data.
            version_DeSerialize = (int)formatter.Deserialize(stream); 

            // Existing entries are discarded first, so loading replaces the log rather than
            // appending to it.
            this.Clear();
			
			int listCount = (int) formatter.Deserialize(stream);

			for (int i = 0; i < listCount; i++ )
			{
                // Each entry is added empty and then filled; the add raises ItemAdded before its
                // fields are read.
                this.Add(new ModiLog (this,"")) ;
                this [i].DeSerialize(stream, formatter ) ; 
			}
            
            MemberModified = false ;

		} 		
        protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);

            ModiLog modiLog = value as ModiLog;			
			if (modiLog != null)
			{
				// Links the entry back to this list so later edits to it can raise ItemChanged
				// here.
				modiLog.OwnerList = this;
			}

			OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(ListChangedType.ItemAdded, index));						        
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
            OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(ListChangedType.ItemDeleted, index));			
		}
		protected internal void OnRecordChanged(ListChangedEventArgs e)
		{
			if (onListChangedEvent != null)
			{
				onListChangedEvent(this, e);
			}
		}   
        public event ListChangedEventHandler  ListChanged
		{
			// Synchronized serializes subscribe and unsubscribe on this instance; raising the
			// event is not locked.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				onListChangedEvent += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				onListChangedEvent -= value;
			}
		} 		

        #region BaseList Method

        // add a new element to the end of the collection.
        // the Add method accepts any object of type ModiLog.
        public int Add (ModiLog ModiLog)	 
        {            
            return (List.Add (ModiLog)) ;               
        }

        // find out if a particular element exists in the collection.
        // the Contains method accepts any object of type ModiLog.
        public bool Contains (ModiLog ModiLog)
        {
            return (List.Contains (ModiLog)) ;
        }

        // remove a particular element from the collection.
        // the Remove method accepts any object of type ModiLog.
        public void Remove (ModiLog ModiLog)
        {
            List.Remove (ModiLog) ;
        }

        // insert a new element at a particular location in the collection.
        // the location is specified using a numeric index.  the index of
        // the first element is 0 and the index of the last element is N-1
        // where N is the number of elements in the collection.
        // the Insert method accepts any object of type ModiLog.
        public void Insert (int index, ModiLog ModiLog)
        {
            List.Insert (index, ModiLog) ;
        }

        // indexOf takes an item as a parameter and returns its 
        // location in the collection.
        public int IndexOf(object value)
        {
            return List.IndexOf(value);
        }
 
        // read from, or write to a particular element in the collection.
        // an object that is read from (or written to) using a numeric index is
        // sometimes called an "indexer" or an "indexed property".
        public ModiLog this[int index]                  
        {
            get
            {
                return (ModiLog) List[index];            
            }   

            set
            {
                List[index] = value;         
            }
        }
        #endregion BaseList Method
	}

	/// <summary>
	/// One log record: type, time, Windows user and description. Its parent is stored on
	/// construction, and its owner list is set only when a ModiLogList inserts it.
	/// </summary>
	public class ModiLog : MarshalByRefObject
	{
        
        public object parent;												// the parent object reference

		public	DateTime modifiedTime;										// the time the modification was made
        public	string newFolderToSaveTo;

        private ModiLogList	ownerList;										// the owner list of this log, for value change event transfer only.

        protected void OnRecordChanged()
        {
            if (this.OwnerList == null)
                return;

            // IndexOf returns -1 if the entry was removed but still points at this list.
            OwnerList.OnRecordChanged(new ListChangedEventArgs(
                ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
        }

        public int version = 69;
        public int version_DeSerialize = -1;

        public string type = "";

        public string userID = "";
        public string descriptions = "";                      // the description of the modification

        public bool memberModified = false;                   // member variables has been modified

        public bool saveToNewFolder = false;

        /// <summary>
        /// Used by DeSerialize; time, user and description stay at defaults until the stream fills
        /// them.
        /// </summary>
        public ModiLog (object parent, string type)
		{
            this.parent = parent ;
            this.type = type;
		}
        public ModiLog(object parent, string type, string descriptions)
        {
            this.parent = parent;
            this.type = type;

            // Local time, not UTC, is stored and later shown as is.
            modifiedTime = DateTime.Now;
            WindowsIdentity objUser = WindowsIdentity.GetCurrent();
            // Path.GetFileName drops the part before the backslash, e.g. a name of the form
            // "DOMAIN\jdoe" becomes "jdoe".
            this.userID = Path.GetFileName(objUser.Name);
            this.descriptions = descriptions;

            this.ownerList = null;//將OwnerList預設為Null代表這個ModiLog還沒定下所屬的OwnerList，但此預設值必須要在
                                  //其它的OnInsertComplete事件之後程式碼執行，否則會覆寫插入之值。
        }

        public object Get_ParentObject(string className) 
        {
            if (parent == null)            
                return null;            

            Type objType = parent.GetType();
            if (objType.Name == className)
            {
                return (parent);
            }

            return objType.InvokeMember("Get_ParentObject", BindingFlags.InvokeMethod,
                                       null, parent, new Object[] { className });
        }   

        public bool MemberModified
        {
            get { return (memberModified); }	
            set 
            {	
                memberModified = value;  

                if ((memberModified == true ) && (parent != null))
                {

                    Type objType = parent.GetType();

                    objType.InvokeMember("MemberModified",
                                   BindingFlags.SetProperty,
                                   null,
                                   parent,
                                   new Object[] { true   });                    
                }
            }					
        }

        public bool SaveToNewFolder
        {
            get
            {
                // Same rule as on the list: only a true local value overrides the parent.
                if (saveToNewFolder == true)
                {
                    return (saveToNewFolder);
                }

                if (parent != null)
                {
                    Type objType = parent.GetType();

                    return (bool)objType.InvokeMember("SaveToNewFolder",
                                   BindingFlags.GetProperty,
                                   null,
                                   parent,
                                   null);
                }

                return (false);
            }
            set
            {
                if (SaveToNewFolder == value)
                {
                    return;
                }
                
                saveToNewFolder = value;
            }
        }

        public string NewFolderToSaveTo
        {
            get
            {
                if (!string.IsNullOrEmpty(newFolderToSaveTo))
                {
                    return (newFolderToSaveTo);
                }

                if (parent != null)
                {
                    Type objType = parent.GetType();

                    return (string)objType.InvokeMember("NewFolderToSaveTo",
                                   BindingFlags.GetProperty,
                                   null,
                                   parent,
                                   null);
                }

                return ("");
            }
            set
            {
                if (NewFolderToSaveTo == value)
                {
                    return;
                }

                newFolderToSaveTo = value;
            }
        }


		// member related methods used in serialization
		public void Serialize(Stream stream, IFormatter formatter)
		{
            // Record order: version, type, time, user, description; must match DeSerialize field
            // for field.
            formatter.Serialize(stream, version);   
                formatter.Serialize(stream, type);
                formatter.Serialize(stream, modifiedTime);
                formatter.Serialize(stream, userID);
                formatter.Serialize(stream, descriptions);
			
			MemberModified = false ;
        }
		public void DeSerialize(Stream stream, IFormatter formatter)
		{
            // No branching on the read version, so every stored record must use this five-field
            // layout.
            version_DeSerialize = (int)formatter.Deserialize(stream); 
                this.type   			    = (string) formatter.Deserialize(stream); 
                this.modifiedTime			= (DateTime) formatter.Deserialize(stream); 
                this.userID					= (string) formatter.Deserialize(stream);                 
                this.descriptions			= (string) formatter.Deserialize(stream);                                 
			
			MemberModified = false ;
		}

        /// <summary>
        /// The type of this log, read only, seted in constructor.
        /// </summary>
        public string Type
        {
            get { return (type);}
        }
		/// <summary>
		/// Get the date and time of the modification
		/// </summary>
		public string ModifiedTime
		{
			// Formatted with the current culture, so the shown text differs between machines; sort
			// on modifiedTime instead.
			get {return ( this.modifiedTime.ToLongDateString() + " : " +
						  this.modifiedTime.ToLongTimeString() );}			
		}
		/// <summary>
		/// Get the user name from the network domain
		/// </summary>
		public string UserID
		{
			get {return ( this.userID );}			
		}
		/// <summary>
		/// Get the comments
		/// </summary>
		public string Descriptions
		{
			get {return ( this.descriptions );}			
		}
        internal ModiLogList OwnerList
        {
            get { return (ownerList); }
            set { ownerList = value; }
        }
	}
}
