/*
 * Holds the SampleRun items of one parent, writes and reads them through an IFormatter stream, and
 * raises ListChanged notifications when items are inserted or removed. Add, Remove and Clear keep
 * the parent Sample's repetitions_Activated list matched to this list's items, when such a parent
 * exists. DeSerialize reads back the layout that Serialize writes: base data, then the count, then
 * each run's randomID followed by that run's own data.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Drawing.Drawing2D;


namespace ChromManager
{
	public class SampleRunList: CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
		public  SampleRunList (Object parent) : base(parent)
		{
		}

		public  void Serialize (String folderToSaveTo, String folderToSaveTo_Prev, Boolean memberModified_Original,  Stream stream,  IFormatter formatter)
		{
			StepList stepList = (StepList) Get_ParentObject("StepList");

			// The same condition gates each randomID below, so the base data, count and ids are
			// either all written or all left out, while each run's own Serialize is called either
			// way.
			if(stepList.MemberModified || folderToSaveTo_Prev != "" || memberModified_Original)
			{
				base.Serialize(stream, formatter);

				formatter.Serialize(stream, Count);
			}

			for (int i = 0; i < Count; ++i)
			{
				if(stepList.MemberModified || folderToSaveTo_Prev != "" || memberModified_Original)
				{
					formatter.Serialize(stream, this[i].randomID);
				}

				this[i].Serialize(folderToSaveTo, folderToSaveTo_Prev, memberModified_Original, stream, formatter);
			}
		}

		public  void Delete_ChildMembers_InIndependentFiles (String folderToSaveTo)
		{
			for (int i = 0; i < Count; ++i)
			{
				this[i].runnableSectionList.Delete_ChildMembers_InIndependentFiles(folderToSaveTo);
			}
		}

		public  void Clear_ChildMembers_ForNotExist ()
		{
			for (int i = 0; i < Count; ++i)
			{
				this[i].runnableSectionList.Clear_ChildMembers_ForNotExist();
			}
		}

		public  Boolean DeSerialize (String folderToSaveTo,  Stream stream,  IFormatter formatter, String caller)
		{
			base.DeSerialize(stream, formatter);

			// Clear also empties the parent Sample's repetitions_Activated and sets
			// MemberModified, which is reset at the end.
			Clear();

			Int32 count = (Int32) formatter.Deserialize(stream);

			for (Int32 i = 0; i < count; ++i)
			{
				Int32 randomID = (Int32) formatter.Deserialize(stream);

				SampleRun sampleRun = new SampleRun(this);

				sampleRun.randomID = randomID;

				// The run is added before its own DeSerialize runs, so it is already in this list,
				// and its activated flag is already in repetitions_Activated, while its data is
				// read.
				Add(sampleRun);

				sampleRun.DeSerialize(folderToSaveTo, stream, formatter, caller);
			}

			// Add and Clear above set MemberModified, so a freshly loaded list is marked unchanged
			// here.
			MemberModified = false;
			return true;
			
		}

		public  void ToPrint_All_PrintModule ()
		{
			for (int i = 0; i < Count; ++i)
			{
				this[i].ToPrint_All_PrintModule();
			}
		}

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);

            // Only SampleRun values get OwnerList set, but every insert raises ItemAdded.
            SampleRun Item = value as SampleRun;

            if (Item != null)
            {
                Item.OwnerList = this;
            }

            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);

            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        protected internal void OnRecordChanged(ListChangedEventArgs e)
        {
            if (recordChanged != null)
                recordChanged(this, e);
        }

        private ListChangedEventHandler recordChanged = null;
		public event ListChangedEventHandler ListChanged 
        {
            add { recordChanged += value; }
            remove { recordChanged -= value; }
		}
		


		/// <summary>
		/// The activated flag is appended to the parent's list before the item is stored, so if the
		/// two lists start equal in length, a run stored at index 2 has its flag at index 2 too.
		/// </summary>
		public Int32 Add (SampleRun sampleRun)
		{
			Sample sample = (Sample) Get_ParentObject("Sample");
			if (sample != null)
				sample.repetitions_Activated.Add(sampleRun.activated);
			
			Int32 index = List.Add(sampleRun as Object);

	        MemberModified = true;

			return index;				
		}

		public Boolean Contains (SampleRun sampleRun)
		{
			return List.Contains(sampleRun);
		}

		public Boolean Contains (String name)
		{
			for (Int32 i = 0; i < Count; ++i)
			{
				if(this[i].name == name)
					return true;
			}
			return false;
		}

		public  void Remove (SampleRun sampleRun)
		{
			Sample sample = (Sample) Get_ParentObject("Sample");
			// The flag is removed by the run's IndexInList before List.Remove runs, while that
			// position still matches the run.
			if (sample != null)
				sample.repetitions_Activated.RemoveAt(sampleRun.IndexInList);
			
			List.Remove(sampleRun);

			MemberModified = true;
		}

		public new  void Clear ()
		{
			Sample sample = (Sample) Get_ParentObject("Sample");
			if (sample != null)
				sample.repetitions_Activated.Clear();
			
			List.Clear();

			MemberModified = true;
		}

		public Int32 IndexOf (Object value)
		{
			return List.IndexOf(value);
		}

		public SampleRun this[Int32 index] {
			get {
				return (SampleRun)List[index];
			}
			set {
				List[index] = value as object;
			}
		}

		/// <summary>
		/// The getter returns the first run with a matching name, or null. The setter replaces only
		/// the first match and does nothing if no name matches. It writes List directly, so
		/// repetitions_Activated and MemberModified are not updated.
		/// </summary>
		public SampleRun this[String name] {
			get {
				for (Int32 i = 0; i < Count; ++i)
				{
					if(this[i].name == name)
						return (SampleRun)List[i];
				}
				return null;
			}
			set {
				for (Int32 i = 0; i < Count; ++i)
				{
					if(this[i].name == name)
					{
						List[i] = value as object;
						break;
					}
				}
			}
		}
	}
}
