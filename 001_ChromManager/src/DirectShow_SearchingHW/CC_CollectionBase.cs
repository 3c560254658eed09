/*
 * A collection base that keeps a link to an arbitrary parent object and reaches that parent only
 * through reflection, to forward calls and to inherit settings. SaveToNewFolder and
 * NewFolderToSaveTo use a local value when one is set and otherwise ask the parent, so a chain of
 * nested owners resolves to the nearest one that holds a value. Get_ParentObject climbs the same
 * chain by type name. Serialize and DeSerialize handle a fixed header of version, name and
 * modification log, which subclasses extend by calling the base first.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary; 

namespace DirectShow_SearchingHW
{
   public class CC_CollectionBase : System.Collections.CollectionBase
   {
      public object  parent;
      public int randomID;
      public ModiLogList modiLogList;
      /// <summary>
      /// Written as the first item of every stream; DeSerialize puts the value it reads into
      /// version_DeSerialize and leaves this field unchanged.
      /// </summary>
      public int version = 693;
      public int version_DeSerialize=-1;
      public string name = "";
      public bool  memberModified = false;
      public bool MemberModified
      {
         get
         {
            return memberModified;
         }
         set
         {
         }
      }
      public bool  memberModified_InIndependentFiles = false;
      public bool MemberModified_InIndependentFiles
      {
         get
         {
            return memberModified_InIndependentFiles;
         }
         set
         {
         }
      }
      /// <summary>
      /// Does nothing without a parent, and any reflection or invocation exception is swallowed, so
      /// the caller cannot tell whether the call ran.
      /// </summary>
      public void Do_InvokeParentMember(string name, System.Reflection.BindingFlags bindingFlags, System.Reflection.Binder binder, Object[] args)
      {
         if (parent != null)
         {
            Type controlType = parent.GetType();
            try
            {
               controlType.InvokeMember(name, bindingFlags, binder, parent, args);
            }
            catch { }
         }
      }
      
      public bool saveToNewFolder  = false ;
      public bool SaveToNewFolder
      {
         get
         {
            // A local true wins; a local false counts as unset and defers to the parent's
            // SaveToNewFolder, whose result must be a bool for the cast to succeed.
            if(saveToNewFolder)
               return saveToNewFolder;
            if (parent != null)
            {
               Type controlType = parent.GetType();
               return (bool)controlType.InvokeMember("SaveToNewFolder", BindingFlags.InvokeMethod | BindingFlags.GetProperty, null, parent, null);
            }
            else
               return false;
         }
         set
         {
            // Compares against the resolved value, so assigning what the parent already reports
            // leaves the local flag untouched.
            if (SaveToNewFolder != value)
            {
               saveToNewFolder = value;
            }
         }
      }
      public string newFolderToSaveTo = "";
      public string NewFolderToSaveTo
      {
         get
         {
            // An empty string counts as unset, so the parent's folder is returned instead.
            if (newFolderToSaveTo != "")
               return newFolderToSaveTo;
            if (parent != null)
            {
               Type controlType = parent.GetType();
               return (string)controlType.InvokeMember("NewFolderToSaveTo", BindingFlags.GetProperty, null, parent, null);
            }
            else
               return "";
         }
         set
         {
            if (NewFolderToSaveTo != value)
            {
               newFolderToSaveTo = value;
            }
         }
      }

      
      public CC_CollectionBase(object  parent)
      {
         modiLogList = new ModiLogList(this);
         this.parent=parent;
      }

      /// <summary>
      /// Climbs owners by exact type name: collection, then owner, then MainForm takes two
      /// recursive calls; a parent without Get_ParentObject, or any failure, ends the search with
      /// null.
      /// </summary>
      public object Get_ParentObject(string className)
      {
         if(parent==null) 
            return null;
         Type controlType = parent.GetType();
         if (controlType.Name == className)
         {
            return parent;
         }
         else
         {
            object returnObject;
            try
            {
               returnObject = controlType.InvokeMember("Get_ParentObject", BindingFlags.InvokeMethod, null, parent, new Object[] { className });
            }
            catch
            {
               returnObject = null;
            }
            return returnObject;
         }
      }

      public object AddNew() {
          return null;
      }
      public bool AllowEdit
      {
          get  
          {
              return true;
          }
      }
      /// <summary>
      /// The order is version, name, then log; DeSerialize reads them back in exactly this order.
      /// </summary>
      public virtual void Serialize(System.IO.Stream stream, IFormatter formatter)
      {
         formatter.Serialize(stream, (object)version);
         formatter.Serialize(stream, name);
         modiLogList.Serialize(stream, formatter);
         MemberModified = false;
      }
      public virtual Boolean DeSerialize(System.IO.Stream stream, IFormatter formatter)
      {
         version_DeSerialize = (int)formatter.Deserialize(stream);
         name = (string)formatter.Deserialize(stream);
         modiLogList.DeSerialize(stream, formatter);
         MemberModified = false;
         return true;
      }
   }
}
