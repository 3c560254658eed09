/*
 * Keeps lists tied to an owning object and walks up that chain of owners by reflection to find
 * ancestors by type name, such as MainForm, Sequence, Sample, SampleRun or Calculations. The two
 * modified-flag setters ask those ancestors' wait handles and detection demands before they accept
 * a value, and they pass a true flag up to the parent's property of the same name. Serialize
 * writes the version, then the name, then the modification log, and DeSerialize reads them back in
 * that order. StdLevel_AddToStandardList is a typed list that sets each inserted item's owner and
 * raises ListChanged for listeners.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Collections;
using System.Reflection;
using DevExpress.Data;
using System.ComponentModel;

namespace ChromManager
{
	public class CC_CollectionBase : System.Collections.CollectionBase
	{
		/// <summary>
		/// Serialize writes this number first; version_DeSerialize keeps the number read back and
		/// stays -1 until DeSerialize runs.
		/// </summary>
		public int version = 693;
		public int version_DeSerialize = -1;
		public object parent = null;
		public string name = "";
		/// <summary>
		/// Set only in the constructor when a parent exists; it stays 0 when there is no parent or
		/// no MainForm ancestor.
		/// </summary>
		public int randomID;
		public bool memberModified = false;
		public bool memberModified_InIndependentFiles = false;
		public ModiLogList modiLogList;
		public bool AllowEdit {get {return true;}}

		/// <summary>
		/// These are caches that the Sample, SampleRun and Calculations getters fill on first use;
		/// a null result is looked up again on every access.
		/// </summary>
		public SampleRun sampleRun = null;
		public Sample sample = null;
		public Calculations calculations = null;

		public CC_CollectionBase(object parent)
		{
			modiLogList = new ModiLogList(this);
			this.parent = parent;
			// The parent must be assigned before GetNextRandomID, because that method finds
			// MainForm by walking up from parent.
			if (parent != null)
			{
				randomID = this.GetNextRandomID();
			}
		}
		public int GetNextRandomID()
		{
			MainForm mainForm = (MainForm)this.Get_ParentObject("MainForm");
			if (mainForm == null)
			{
				return 0;
			}
			// The mutex serializes calls to NextRandomID, so concurrent collections draw their IDs
			// one at a time.
			mainForm.toUse_RandomIDObject.WaitOne();
			int outVal = 0;
			outVal = mainForm.NextRandomID();
			mainForm.toUse_RandomIDObject.ReleaseMutex();
			return outVal;
		}
		public MainForm MainForm
		{
			get {return (MainForm)this.Get_ParentObject("MainForm");}
		}
		public Sequence Sequence
		{
			get {return (Sequence)this.Get_ParentObject("Sequence");}
		}
		/// <summary>
		/// Compares only the type's short Name, not its namespace. On a mismatch it calls the
		/// parent's own Get_ParentObject, so the search climbs as long as each ancestor has that
		/// method. For example, with collection→Sample→Sequence, asking for "Sequence" skips Sample
		/// and returns Sample's parent.
		/// </summary>
		public object Get_ParentObject(string className)
		{
			if (parent == null)
			{
				return null;
			}
			Type pType = parent.GetType();
			if (pType.Name == className)
			{
				return parent;
			}
			if (pType.GetMethod("Get_ParentObject") != null)
			{
				return pType.InvokeMember("Get_ParentObject", BindingFlags.InvokeMethod, null, parent, new object[] {className});
			}
			else
			{
				return null;
			}
		}

		public bool MemberModified
		{
			get {return memberModified;}
			set 
			{
				// WaitOne(0, true) tests a handle without blocking; an unsignaled handle means the
				// sequence is busy. During serialization or deserialization the flag is forced to
				// false whatever value is passed.
				Sequence tmpSeq = (Sequence)this.Get_ParentObject("Sequence");
				if (tmpSeq != null &&
					(!tmpSeq.notUsingDeSerialization.WaitOne(0, true) || !tmpSeq.notUsingSerialization.WaitOne(0, true)))
				{
					memberModified = false;
					return;
				}
				// While the sequence is being created, every change counts as a modification.
				if (tmpSeq != null && !tmpSeq.notCreating.WaitOne(0, true))
				{
					memberModified = true;
					return;
				}
				// During the plate-boundary step adjustment the assignment is ignored, and the
				// previous flag is kept.
				if (tmpSeq != null && !tmpSeq.notCheckToAddOrRemoveStepsToMatchTotalPlateBoundary.WaitOne(0, true))
				{
					return;
				}
				object tmpDD = this.Get_ParentObject("DetectorData");
				// Get_ParentObject matches by short name only, so the namespace check makes sure
				// the object is this program's DetectorData before the cast.
				if (tmpDD != null && tmpDD.GetType().Namespace == "ChromManager")
				{
					DetectorData detectorData = (DetectorData)tmpDD;
					if (!detectorData.notIDCPI.WaitOne(0, true))
					{
						memberModified = true;
						return;
					}
				}

				// Callers start from Normal; a SetToFalse, SetToTrue or NotChanged demand from an
				// ancestor overrides the requested value, and only Normal lets it through.
				MBRObj.enum_memberModified_DetectionDemand memberModified_DetectionDemand = MBRObj.enum_memberModified_DetectionDemand.Normal;
				this.GetMemberModified_DetectionDemand(ref memberModified_DetectionDemand);
				if (memberModified_DetectionDemand == MBRObj.enum_memberModified_DetectionDemand.SetToFalse)
				{
					memberModified = false;
					return;
				}
				if (memberModified_DetectionDemand == MBRObj.enum_memberModified_DetectionDemand.SetToTrue)
				{
					memberModified = true;
					return;
				}
				if (memberModified_DetectionDemand == MBRObj.enum_memberModified_DetectionDemand.NotChanged)
				{
					return;
				}

				memberModified = value;
				// Only true is passed upward, so clearing a child never clears its parent. The
				// GetMember check skips parents that have no such property.
				if (memberModified && this.parent != null)
				{
					System.Type thisType = this.parent.GetType();
					System.Reflection.MemberInfo[] memberInfo = thisType.GetMember("MemberModified");
					if (memberInfo.Length > 0)
					{
						thisType.InvokeMember("MemberModified", BindingFlags.SetProperty, null, this.parent, new object[] {true});
					}
				}
			}
		}
		public bool MemberModified_InIndependentFiles
		{
			get {return memberModified_InIndependentFiles;}
			// Mirrors MemberModified for data kept in separate files; its early exits write this
			// flag, not memberModified.
			set 
			{
				Sequence tmpSeq = (Sequence)this.Get_ParentObject("Sequence");
				if (tmpSeq != null &&
					(!tmpSeq.notUsingDeSerialization.WaitOne(0, true) || !tmpSeq.notUsingSerialization.WaitOne(0, true)))
				{
					memberModified_InIndependentFiles = false;
					return;
				}
				if (tmpSeq != null && !tmpSeq.notCreating.WaitOne(0, true))
				{
					memberModified_InIndependentFiles = true;
					return;
				}
				if (tmpSeq != null && !tmpSeq.notCheckToAddOrRemoveStepsToMatchTotalPlateBoundary.WaitOne(0, true))
				{
					return;
				}
				object tmpDD = this.Get_ParentObject("DetectorData");
				if (tmpDD != null && tmpDD.GetType().Namespace == "ChromManager")
				{
					DetectorData detectorData = (DetectorData)tmpDD;
					if (!detectorData.notIDCPI.WaitOne(0, true))
					{
						memberModified_InIndependentFiles = true;
						return;
					}
				}

				MBRObj.enum_memberModified_DetectionDemand memberModified_DetectionDemand = MBRObj.enum_memberModified_DetectionDemand.Normal;
				this.GetMemberModified_DetectionDemand(ref memberModified_DetectionDemand);
				if (memberModified_DetectionDemand == MBRObj.enum_memberModified_DetectionDemand.SetToFalse)
				{
					memberModified_InIndependentFiles = false;
					return;
				}
				if (memberModified_DetectionDemand == MBRObj.enum_memberModified_DetectionDemand.SetToTrue)
				{
					memberModified_InIndependentFiles = true;
					return;
				}
				if (memberModified_DetectionDemand == MBRObj.enum_memberModified_DetectionDemand.NotChanged)
				{
					return;
				}

				memberModified_InIndependentFiles = value;
				if (memberModified_InIndependentFiles && this.parent != null)
				{
					Type thisType = this.parent.GetType();
					System.Reflection.MemberInfo[] memberInfo = thisType.GetMember("MemberModified_InIndependentFiles");
					if (memberInfo.Length > 0)
					{
						thisType.InvokeMember("MemberModified_InIndependentFiles", BindingFlags.SetProperty, null, this.parent, new object[] {true});
					}
				}
			}
		}
		/// <summary>
		/// Calculations takes precedence. When both Sample and SampleRun exist, a non-Normal Sample
		/// demand wins over SampleRun. When no ancestor is found, the ref value is left as the
		/// caller passed it.
		/// </summary>
		public void GetMemberModified_DetectionDemand(ref MBRObj.enum_memberModified_DetectionDemand memberModified_DetectionDemand)
		{
			if (this.Calculations != null)
			{
				memberModified_DetectionDemand = this.Calculations.memberModified_DetectionDemand;
			}
			else if (this.Sample != null && this.SampleRun != null)
			{
				if (this.Sample.memberModified_DetectionDemand != MBRObj.enum_memberModified_DetectionDemand.Normal)
				{
					memberModified_DetectionDemand = this.Sample.memberModified_DetectionDemand;
				}
				else
				{
					memberModified_DetectionDemand = this.SampleRun.memberModified_DetectionDemand;
				}
			}
			else if (this.Sample != null)
			{
				memberModified_DetectionDemand = this.Sample.memberModified_DetectionDemand;
			}
			else if (this.SampleRun != null)
			{
				memberModified_DetectionDemand = this.SampleRun.memberModified_DetectionDemand;
			}
		}
		public Sample Sample
		{
			get
			{
				if (sample == null)
				{
					sample = (Sample)this.Get_ParentObject("Sample");
				}
				return sample;
			}
		}
		public SampleRun SampleRun
		{
			get
			{
				if (sampleRun == null)
				{
					sampleRun = (SampleRun)this.Get_ParentObject("SampleRun");
				}
				return sampleRun;
			}
		}

		public Calculations Calculations
		{
			get
			{
				if (calculations == null)
				{
					calculations = (Calculations)this.Get_ParentObject("Calculations");
				}
				return calculations;
			}
		}
		/// <summary>
		/// Any exception thrown by the invoked member is caught and discarded, so the caller cannot
		/// tell whether the call succeeded.
		/// </summary>
		public void Do_InvokeParentMember(string name, BindingFlags bindingFlags, System.Reflection.Binder binder, object[] args)
		{
			if (this.parent != null)
			{
				System.Type thisType = this.parent.GetType();
				try
				{
					thisType.InvokeMember(name, bindingFlags, binder, this.parent, args);
				}
				catch {}
			}
		}
		public bool saveToNewFolder = false;
		public string newFolderToSaveTo = "";
		public bool SaveToNewFolder
		{
			get
			{
				// A local true wins; a local false defers to the parent's SaveToNewFolder, so the
				// answer can come from any ancestor.
				if (this.saveToNewFolder == true)
				{
					return this.saveToNewFolder;
				}
				if (this.parent != null)
				{
					System.Type thisType = this.parent.GetType();
					return (bool)thisType.InvokeMember("SaveToNewFolder", BindingFlags.GetProperty, null, this.parent, null);
				}
				return false;
			}
			set
			{
				// The comparison uses the effective value, including the parent's answer, so
				// assigning what the chain already reports leaves the local field untouched.
				if (this.SaveToNewFolder == value)
				{
					return;
				}
				this.saveToNewFolder = value;
			}
		}
		public string NewFolderToSaveTo
		{
			get
			{
				// An empty local folder means "inherit": the parent's NewFolderToSaveTo is
				// returned instead.
				if (this.newFolderToSaveTo != "")
				{
					return this.newFolderToSaveTo;
				}
				if (this.parent != null)
				{
					System.Type thisType = this.parent.GetType();
					return (string)thisType.InvokeMember("NewFolderToSaveTo", BindingFlags.GetProperty, null, this.parent, null);
				}
				return "";
			}
			set
			{
				if (this.NewFolderToSaveTo == value)
				{
					return;
				}
				this.newFolderToSaveTo = value;
			}
		}

		public virtual void Serialize(Stream stream, IFormatter formatter)
		{
			formatter.Serialize(stream, this.version);
			formatter.Serialize(stream, name);
			modiLogList.Serialize(stream, formatter);
			// Clearing goes through the MemberModified setter, so its guards apply; during
			// sequence serialization it is forced false anyway.
			this.MemberModified = false;
		}
		public virtual bool DeSerialize(Stream stream, IFormatter formatter)
		{
			// The read version goes into its own field so that version still holds the current
			// format number.
			this.version_DeSerialize = (int)formatter.Deserialize(stream);
			this.name = (string)formatter.Deserialize(stream);
			modiLogList.DeSerialize(stream, formatter);
			this.MemberModified = false;
			return true;
		}
	}
	public class StdLevel_AddToStandardList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
		public StdLevel_AddToStandardList(object parent) : base(parent)
		{
		}

		/// <summary>
		/// OwnerList is set only for StdLevel_AddToStandard items; other objects inserted through
		/// IList still raise ItemAdded.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			StdLevel_AddToStandard stdLevel_AddToStandard = value as StdLevel_AddToStandard;
			if (stdLevel_AddToStandard != null)
			{
				((StdLevel_AddToStandard)stdLevel_AddToStandard).OwnerList = this;
			}
			this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}

		protected internal void OnRecordChanged(ListChangedEventArgs e)
		{
			if(ListChanged != null)
			ListChanged(this, e);
		}

		public event ListChangedEventHandler ListChanged;

		/// <summary>
		/// List.Add runs OnInsertComplete, so the ItemAdded event fires before the collection is
		/// marked modified.
		/// </summary>
		public int Add(StdLevel_AddToStandard stdLevel_AddToStandard)
		{
			int tmp = List.Add(stdLevel_AddToStandard);
			MemberModified = true;
			return tmp;
		}

		public bool Contains(StdLevel_AddToStandard stdLevel_AddToStandard)
		{
			return List.Contains(stdLevel_AddToStandard);
		}
		/// <summary>
		/// Linear search with exact, case-sensitive string equality; it stops at the first match.
		/// </summary>
		public bool Contains(string name)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].name == name)
				{
					return true;
				}
			}
			return false;
		}

		public void Remove(StdLevel_AddToStandard stdLevel_AddToStandard)
		{
			List.Remove(stdLevel_AddToStandard);
			MemberModified = true;
		}

		/// <summary>
		/// CollectionBase clearing does not call OnRemoveComplete for each item, so a single Reset
		/// event with index -1 tells listeners to reload.
		/// </summary>
		public void Clear()
		{
			List.Clear();
			this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
			MemberModified = true;
		}
		/// <summary>
		/// The ItemAdded event comes from OnInsertComplete, with the insertion index.
		/// </summary>
		public void Insert(int index, StdLevel_AddToStandard stdLevel_AddToStandard)
		{
			List.Insert(index, stdLevel_AddToStandard);
			MemberModified = true;
		}

		public int IndexOf(Object value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// Assigning through this indexer goes through CollectionBase's set path, not the insert
		/// path. It raises no ListChanged, does not set OwnerList and does not mark the collection
		/// modified.
		/// </summary>
		public StdLevel_AddToStandard this[int index]
		{
			get {return (StdLevel_AddToStandard)List[index];}
			set {   List[index] = value;}
		}
		/// <summary>
		/// Returns the first item whose name matches, or null. The setter replaces only that first
		/// match and does nothing when no item has the name.
		/// </summary>
		public StdLevel_AddToStandard this[string name]
		{
			get
			{
				for (int i = 0; i < this.Count; i++)
				{
					if (this[i].name == name)
					{
						return (StdLevel_AddToStandard)List[i];
					}
				}
				return null;
			}
			set
			{
				for (int i = 0; i < this.Count; i++)
				{
					if (this[i].name == name)
					{
						List[i] = value;
						break;
					}
				}
			}
		}
	}
}
