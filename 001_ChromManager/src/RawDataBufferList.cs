/*
 * Holds a typed list of RawDataBuffer items on top of CC_CollectionBase. The insert and remove
 * hooks mark MemberModified and raise ListChanged, and an insert also gives a RawDataBuffer an
 * OwnerList back-reference. The typed Add, Remove, Insert, Clear and indexer members go through
 * List, so these hooks run for the changes they make.
 */
using System;
using System.ComponentModel;
using DevExpress.Data;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Soap;
using System.Runtime.Serialization.Formatters.Binary;

namespace ChromManager
{
   [Serializable]
   public class RawDataBufferList : CC_CollectionBase, IXtraListNotify
   {
      private ListChangedEventHandler recordChanged;

      public RawDataBufferList(object parent) : base(parent)
      {
		  
      }

      /// <summary>
      /// A value that is not a RawDataBuffer is still announced as added, but it gets no owner.
      /// </summary>
      protected override void OnInsertComplete(int index, object value)
      {
         base.OnInsertComplete(index, value);
         RawDataBuffer rawDataBuffer = value as RawDataBuffer;
         if(rawDataBuffer!=null)
         {
            rawDataBuffer.OwnerList=this;
         }
         OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
         MemberModified= true;
      }

      /// <summary>
      /// The removed buffer keeps its OwnerList reference.
      /// </summary>
      protected override void OnRemoveComplete(int index, object value)
      {
         base.OnRemoveComplete(index, value);
         OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
         MemberModified= true;
      }
		
      /// <summary>
      /// Does nothing when no handler is subscribed.
      /// </summary>
      protected internal void OnRecordChanged(ListChangedEventArgs e)
      {
         if(recordChanged != null)
            recordChanged(this, e);
      }		
		

      public int Add(RawDataBuffer rawDataBuffer)
      {
         MemberModified= true;
         return List.Add(rawDataBuffer);
      }

      public bool Contains(RawDataBuffer rawDataBuffer)
      {
         return List.Contains(rawDataBuffer);
      }

      public void Remove(RawDataBuffer rawDataBuffer)
      {
         List.Remove(rawDataBuffer);
         MemberModified= true;
      }

      public void Clear()
      {
         List.Clear();
         MemberModified= true;
      }

      public void Insert(int index, RawDataBuffer rawDataBuffer)
      {
         List.Insert(index, rawDataBuffer);
         MemberModified= true;
      }

      public int IndexOf(object value)
      {
         return List.IndexOf(value);
      }	


      /// <summary>
      /// The getter throws InvalidCastException if the stored item is not a RawDataBuffer.
      /// </summary>
      new public RawDataBuffer this[int index]
      {
         get
         {
            return (RawDataBuffer) List[index];
         }
         set
         {
            List[index]= value;
         }
      }
	

      /// <summary>
      /// Returns null when the buffer is missing or is the last item.
      /// </summary>
      public RawDataBuffer NextRawDataBuffer(RawDataBuffer rawDataBuffer)
      {
         int index= IndexOf(rawDataBuffer);
         if(index >= 0 && index+1 < Count) return this[index+1];
         
         return null;
      }
	

      /// <summary>
      /// A missing buffer gives IndexOf -1, so index - 1 is -2 and the result is null, the same as
      /// for the first item.
      /// </summary>
      public RawDataBuffer PreviousRawDataBuffer(RawDataBuffer rawDataBuffer)
      {
         int index= IndexOf(rawDataBuffer);
         if(index-1 >=0) return this[index-1];
         
         return null;
      }


      public event ListChangedEventHandler ListChanged
      {
         // Synchronized instance accessors lock on this list, so adding and removing handlers from
         // different threads do not interleave.
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
         add
         {
            recordChanged += value;
         }
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
         remove
         {
            recordChanged -= value;
         }
      }
	
   }
}
