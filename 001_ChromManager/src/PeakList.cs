/*
 * Holds the peaks of one detector trace as a collection of Peak objects and stores them in their
 * own binary file, DPKL_ followed by the owning DetectorData's randomID. Each write also makes a
 * _Backup copy and, when the sequence asks for it, an external duplicate. Every file is written
 * and read in the same order: base collection data, the peak count, each peak, then usage. The
 * ...StdComponet and ...gPC_AveragedPeaks pairs use that order without the trailing usage. The
 * isMemberClearedOnIdle event records whether the peaks are held in memory:
 * CheckToReleaseLargeArrayForIdle empties an unchanged list and sets it, and
 * CheckToDeSerializeFromIdle resets it and reloads from disk. During acquisition,
 * Initial_IntervalStorrings, repeated Do_IntervalStorrings and CloseIntervalStorrings are called
 * in that order to keep the file current.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace ChromManager
{
	[Serializable]
	public class PeakList : CC_CollectionBase, IXtraListNotify
	{
		/// <summary>
		/// The later groups start at fixed values, so Generic_GPC_Standard is 21 and Averaged_GPC
		/// is 23. The value is stored as the last item of the file, so renumbering a member changes
		/// what existing files decode to.
		/// </summary>
		public enum enum_Usage
		{
			Generic, Generic_Validation,
			Generic_Averaged, Averaged_Statistics, Generic_All,
            Averaged_Validation, Averaged_Validation_Statistics, Averaged_All,
            Generic_GPC = 20, Generic_GPC_Standard, Generic_GPC_Unknown,
            Averaged_GPC, RetrievePeakList_peakList_Filtered = 30, Generic_Averaged_Summary = 40,
            CTCSampleList = 50
		}

		// for internal use only by PeakListList
		internal PeakListList OwnerList
		{
			get {return ownerList;}
			set {ownerList = value;}
		}
		/// <summary>
		/// Looks itself up in the parent cast to PeakListList, so the cast throws if the parent is
		/// of another type.
		/// </summary>
		public int IndexInList
		{
			get
			{
				return ((PeakListList) this.parent).IndexOf (this);
			}
		}
		public int IndexInList_1_Based
		{
			get
			{
				return ((PeakListList) this.parent).IndexOf (this) + 1;
			}
		}
		/// <summary>
		/// Tells the owning PeakListList that this list changed, as an ItemChanged at this list's
		/// position there; it does nothing when no owner is set.
		/// </summary>
		public void OnRecordChanged ()
		{
			if (OwnerList != null)
				OwnerList.OnRecordChanged (new ListChangedEventArgs (ListChangedType.ItemChanged, OwnerList.IndexOf (this)));
		}

		// attributes
		private PeakListList ownerList = null;
        /// <summary>
        /// Starts signalled, so a new list counts as not loaded. Until CheckToDeSerializeFromIdle
        /// or Initial_IntervalStorrings resets it, DeSerialize returns at once without reading, and
        /// Serialize with an empty previous folder writes nothing. WaitOne(0, true) throughout only
        /// tests the state without blocking.
        /// </summary>
        public ManualResetEvent isMemberClearedOnIdle = new ManualResetEvent(true);

		public PeakList.enum_Usage usage = enum_Usage.Generic;

		public MainForm mainForm = null;

		// pointers
		public Sequence sequence = null;
        public GUI_TimeProgram gUI_TimeProgram = null;
        public Mutex tobeExclusivelyUsed = new Mutex();

		public PeakList (object parent) : base(parent) {}

		public PeakList (object parent, PeakList.enum_Usage usage) : base(parent) { this.usage = usage; }

		/// <summary>
		/// Writes the peaks to folderToSaveTo. With an empty folderToSaveTo_Prev it is a plain
		/// save, skipped when the peaks are released or unchanged. Otherwise, released peaks are
		/// first read back from the previous folder, so the new folder gets their content rather
		/// than an empty list. No exception is caught here, so a failed write reaches the caller.
		/// </summary>
		public void Serialize (string folderToSaveTo, string folderToSaveTo_Prev)
		{
			if (folderToSaveTo_Prev == "")
			{
				if (isMemberClearedOnIdle.WaitOne(0, true) || !this.MemberModified)
					return;
			}
			else
			{
				if (isMemberClearedOnIdle.WaitOne(0, true))
					CheckToDeSerializeFromIdle(folderToSaveTo_Prev);
			}
				
            // randomID names all files of this list; the same name pattern is rebuilt in every
            // method here and must stay matched for DeSerialize to find what was written.
            DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
            String filename = folderToSaveTo + "\\DPKL_" + Convert.ToString(detectorData.randomID) + ".bin";
			Stream stream = new FileStream (filename, FileMode.Create, FileAccess.Write, FileShare.Write);
			BinaryFormatter binaryFormatter = new BinaryFormatter();

			base.Serialize (stream, binaryFormatter);

			binaryFormatter.Serialize (stream, this.Count);
			// Above 300 peaks the same loop runs with a progress window whose title shows the
			// sample name, its 1-based run number and the file name.
			if (this.Count > 300)
			{
				// begin of ProgressingForm
				MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
				Sample sample = (Sample)Get_ParentObject("Sample");
				SampleRun sampleRun = (SampleRun)Get_ParentObject("SampleRun");

			    ProgressingForm progressingForm = new ProgressingForm();
                progressingForm.Show();
                progressingForm.Text = mainForm.phraseList["Saving file..."] + " " + sample.Name + "(" + sampleRun.IndexInList_1_Based.ToString() + "), " + filename;
  				progressingForm.totalCount = this.Count;
				for (int i = 0; i < this.Count; i++)
				{
					this[i].Serialize (stream, binaryFormatter);
					if (progressingForm.UpdateProgressingControls (i))
						Thread.Sleep(1);
				}
				progressingForm.Dispose();
				// end of ProgressingForm
			}
			else
			{
				for (int i = 0; i < this.Count; i++)
					this[i].Serialize (stream, binaryFormatter);
			}
			// usage is written after all peaks, so DeSerialize can read it only once every peak
			// has been read.
			binaryFormatter.Serialize (stream, this.usage);
            if (stream.Length == 240)
                MainForm.Beep(1000, 3000);
			stream.Close();

			// The backup is an overwritten copy of the fresh main file, which DeSerialize falls
			// back on when the main file is missing or unreadable. With externalDuplicatedBackup,
			// both the main and backup names are written to the external path.
			string filename_Backup = folderToSaveTo + "\\DPKL_" + Convert.ToString(detectorData.randomID) + "_Backup.bin";
			File.Copy(filename, filename_Backup, true);
            if (this.Sequence.externalDuplicatedBackup)
            {
                string filename_ExternalBackup = this.Sequence.GetSequencePath_ExternalDuplicatedBackup(folderToSaveTo) +
                                                 "\\DPKL_" + Convert.ToString(detectorData.randomID) + ".bin";
                File.Copy(filename, filename_ExternalBackup, true);

                filename_ExternalBackup = this.Sequence.GetSequencePath_ExternalDuplicatedBackup(folderToSaveTo) +
                                                 "\\DPKL_" + Convert.ToString(detectorData.randomID) + "_Backup.bin";
                File.Copy(filename, filename_ExternalBackup, true);
            }
		}
		/// <summary>
		/// Writes into a caller's stream with the file's order but without usage;
		/// DeSerialize_StdComponet reads it back and must be kept in step.
		/// </summary>
		public void Serialize_StdComponet (Stream stream, IFormatter formatter)
		{
			base.Serialize (stream, formatter);

			formatter.Serialize (stream, this.Count);
			for (int i = 0; i < this.Count; i++)
				this[i].Serialize (stream, formatter);
		}

		/// <summary>
		/// Same order as Serialize_StdComponet, paired with DeSerialize_gPC_AveragedPeaks.
		/// </summary>
		public void Serialize_gPC_AveragedPeaks (Stream stream, IFormatter formatter)
		{
			base.Serialize (stream, formatter);

			formatter.Serialize (stream, this.Count);
			for (int i = 0; i < this.Count; i++)
				this[i].Serialize (stream, formatter);
		}

		//------------------------------------------------------------------
		public int prevIndex_IntervalStorrings = -1;
		/// <summary>
		/// Starts interval storing: it empties the list, marks it loaded by resetting the idle
		/// event, and writes a file with zero peaks into the folder given by the sequence's Name.
		/// It also writes a backup and, when enabled, an external copy of the main name only.
		/// prevIndex_IntervalStorrings of -1 makes the next Do_IntervalStorrings write at once.
		/// </summary>
		public void Initial_IntervalStorrings ()
		{
			prevIndex_IntervalStorrings = -1;
			// Clear also sets MemberModified to true, which lets a later Serialize with an empty
			// previous folder write.
			Clear();
			
			isMemberClearedOnIdle.Reset();

            Sequence sequence = (Sequence)Get_ParentObject("Sequence");
            DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
            string filename = sequence.Name + "\\DPKL_" + Convert.ToString(detectorData.randomID) + ".bin";
			Stream stream = new FileStream (filename, FileMode.Create, FileAccess.Write,FileShare.Write);
			BinaryFormatter binaryFormatter = new BinaryFormatter();

			base.Serialize (stream, binaryFormatter);

			binaryFormatter.Serialize (stream, this.Count);
			for (int i = 0; i < this.Count; i++)
				this[i].Serialize (stream, binaryFormatter);
			binaryFormatter.Serialize (stream, this.usage);

			stream.Close();

			string filename_Backup = sequence.Name + "\\DPKL_" + Convert.ToString(detectorData.randomID) + "_Backup.bin";
			File.Copy(filename, filename_Backup, true);
            if (this.Sequence.externalDuplicatedBackup)
            {
                string filename_ExternalBackup = this.Sequence.GetSequencePath_ExternalDuplicatedBackup(sequence.Name) +
                                                 "\\DPKL_" + Convert.ToString(detectorData.randomID) + ".bin";
                File.Copy(filename, filename_ExternalBackup, true);
            }
		}

		/// <summary>
		/// Rewrites the whole file when the list is non-empty and either nothing has been stored
		/// since the counter was reset or at least 10 peaks were added since the last store.
		/// Example: a store at 5 peaks sets prevIndex_IntervalStorrings to 4, so the next store
		/// happens once Count reaches 14.
		/// </summary>
		public void Do_IntervalStorrings ()
		{
			if (this.Count == 0)
				return;

			bool doExecute = false;
			if (prevIndex_IntervalStorrings == -1)
				doExecute = true;
			else if (this.Count - prevIndex_IntervalStorrings >= 10)
				doExecute = true;
			if (!doExecute)
				return;

			Sequence sequence = (Sequence)Get_ParentObject("Sequence");
            DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
            String filename = sequence.Name + "\\DPKL_" + Convert.ToString(detectorData.randomID) + ".bin";
			Stream stream = null;
			try
			{
				// FileMode.Create truncates the file, so each store holds a complete snapshot
				// rather than an appended part.
				stream = new FileStream (filename, FileMode.Create, FileAccess.Write, FileShare.Write);
				BinaryFormatter binaryFormatter = new BinaryFormatter();

				stream.Position = stream.Length;

				base.Serialize (stream, binaryFormatter);
				binaryFormatter.Serialize (stream, this.Count);
				for (int i = 0; i < this.Count; i++)
					this[i].Serialize (stream, binaryFormatter);
				binaryFormatter.Serialize (stream, this.usage);

				stream.Close();
			}
			catch (Exception)
			{
				// Write failures are swallowed after the stream is closed; the backup copy below
				// still runs and copies whatever the main file holds.
				if (stream != null)
					stream.Close();
			}

			try
			{
				string filename_Backup = sequence.Name + "\\DPKL_" + Convert.ToString(detectorData.randomID) + "_Backup.bin";
				File.Copy(filename, filename_Backup, true);
                if (this.Sequence.externalDuplicatedBackup)
                {
                    string filename_ExternalBackup = this.Sequence.GetSequencePath_ExternalDuplicatedBackup(sequence.Name) +
                                                     "\\DPKL_" + Convert.ToString(detectorData.randomID) + ".bin";
                    File.Copy(filename, filename_ExternalBackup, true);
                }
			}
			catch (Exception)
			{
			}

			// Advances even when the write or copy failed, so the next attempt waits for 10 more
			// peaks.
			prevIndex_IntervalStorrings = this.Count - 1;
		}

		/// <summary>
		/// Ends interval storing with a normal Serialize into the sequence folder, then clears
		/// MemberModified here and in the parent. It resets the counter for the next run. Serialize
		/// writes only if the list is still loaded and modified.
		/// </summary>
		public void CloseIntervalStorrings ()
		{
			Sequence sequence = (Sequence)Get_ParentObject("Sequence");
            DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
            String filename = sequence.Name + "\\DPKL_" + Convert.ToString(detectorData.randomID) + ".bin";
			this.Serialize (sequence.Name, "");
			this.MemberModified = false;
            Do_InvokeParentMember("MemberModified_InIndependentFiles", BindingFlags.SetProperty, null, new object[1] { this.MemberModified });

			string filename_Backup = sequence.Name + "\\DPKL_" + Convert.ToString(detectorData.randomID) + "_Backup.bin";
			File.Copy(filename, filename_Backup, true);
            if (this.Sequence.externalDuplicatedBackup)
            {
                string filename_ExternalBackup = this.Sequence.GetSequencePath_ExternalDuplicatedBackup(sequence.Name) +
                                                 "\\DPKL_" + Convert.ToString(detectorData.randomID) + ".bin";
                File.Copy(filename, filename_ExternalBackup, true);
            }

			prevIndex_IntervalStorrings = -1;
		}

		/// <summary>
		/// Removes the main and _Backup files from the given folder when present; external
		/// duplicates are left in place.
		/// </summary>
		public void Delete_ChildMembers_InIndependentFiles (string folderToSaveTo)
		{
            DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
            String filename = folderToSaveTo + "\\DPKL_" + Convert.ToString(detectorData.randomID) + ".bin";
			if (File.Exists(filename))
				File.Delete(filename);

			filename = folderToSaveTo + "\\DPKL_" + Convert.ToString(detectorData.randomID) + "_Backup.bin";
			if (File.Exists(filename))
				File.Delete(filename);
		}
		//------------------------------------------------------------------

		public bool DeSerialize (string folderToSaveTo, bool isRepeatedFromBackupFile)
		{
			// Loads the peaks from folderToSaveTo and returns true on success or when nothing
			// needs reading. isRepeatedFromBackupFile is true only on the single retry made after
			// the backup has been copied over a broken main file, which stops further recursion.
			Stream stream;
			// Released lists are not read here, so CheckToDeSerializeFromIdle resets the event
			// first; calling this directly on a released list only clears the modified flag.
			if (isMemberClearedOnIdle.WaitOne(0, true))
			{
				this.MemberModified = false;
                Do_InvokeParentMember("MemberModified_InIndependentFiles", BindingFlags.SetProperty, null, new object[1] { this.MemberModified });
				return true;
			}

            DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
            String filename = folderToSaveTo + "\\DPKL_" + Convert.ToString(detectorData.randomID) + ".bin";
            String filename_Backup = folderToSaveTo + "\\DPKL_" + Convert.ToString(detectorData.randomID) + "_Backup.bin";
			// When the main file is missing it is restored from the backup. If there is no backup
			// either, the in-memory peaks are written out as a new file. Setting memberModified
			// around that Serialize call forces the write past its unchanged check.
			if (!isRepeatedFromBackupFile && !File.Exists(filename))
			{
                if (!File.Exists(filename_Backup))
                {
                    this.memberModified = true;
                    this.Serialize(folderToSaveTo, "");
                    this.memberModified = false;
                    Do_InvokeParentMember("MemberModified_InIndependentFiles", BindingFlags.SetProperty, null, new object[1] { this.MemberModified });
                    return true;
                }
				File.Copy (filename_Backup, filename, true);
			}

			bool result = false;
			stream = null;
			try
			{
				stream = new FileStream (filename, FileMode.Open, FileAccess.Read, FileShare.Read);
				// An empty file is replaced by the in-memory content instead of being parsed.
				if (stream.Length == 0)
				{
					stream.Close();
					Serialize(folderToSaveTo, "");
					this.MemberModified = false;
                    Do_InvokeParentMember("MemberModified_InIndependentFiles", BindingFlags.SetProperty, null, new object[1] { this.MemberModified });
					return true;
				}
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				binaryFormatter.Binder = new SequenceSerializationBinder();

				// Reading follows the written order exactly: base data, count, peaks, usage.
				base.DeSerialize (stream, binaryFormatter);

				// Clear empties any peaks still held, so the file's peaks are not appended to
				// them. It also sets MemberModified, which the end of the method turns back off.
				this.Clear();
				int index = (int) binaryFormatter.Deserialize (stream);
				// Above 5 peaks a progress window is shown while loading, a lower threshold than
				// the 300 used when saving.
				if (index > 5)
				{
					// begin of ProgressingForm
                    MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
                    Sample sample = (Sample)Get_ParentObject("Sample");
                    SampleRun sampleRun = (SampleRun)Get_ParentObject("SampleRun");

					ProgressingForm progressingForm = new ProgressingForm();
                    progressingForm.Show();
                    progressingForm.Text = mainForm.phraseList["Loading file..."] + " " + sample.Name + "(" + sampleRun.IndexInList_1_Based.ToString() + "), " + filename;
                    progressingForm.totalCount = index;
					for (int i = 0; i < index; i++)
					{
						// Each Peak is added before it reads its own data, so during its
						// DeSerialize it already sits in this list with OwnerList set by
						// OnInsertComplete.
						this.Add (new Peak(this));
						this[i].DeSerialize (stream, binaryFormatter);
						if (progressingForm.UpdateProgressingControls (i))
							Thread.Sleep(1);
					}
					progressingForm.Dispose();
					// end of ProgressingForm
				}
				else
				{
					for (int i = 0; i < index; i++)
					{
						this.Add (new Peak(this));
						this[i].DeSerialize (stream, binaryFormatter);
					}
				}
				this.usage = (PeakList.enum_Usage) binaryFormatter.Deserialize (stream);
				stream.Close();
			}
			catch
			{
				// On any read error it returns false if there is no backup or this is already the
				// retry, keeping whatever peaks were read so far. Otherwise the backup overwrites
				// the main file and the read is tried once more.
				if (stream != null)
					stream.Close();
				if (isRepeatedFromBackupFile || !File.Exists(filename_Backup))
					return result;
				File.Copy (filename_Backup, filename, true);
				return this.DeSerialize (folderToSaveTo, true);
			}
			this.MemberModified = false;
            Do_InvokeParentMember("MemberModified_InIndependentFiles", BindingFlags.SetProperty, null, new object[1] { this.MemberModified });
			return true;
		}

		/// <summary>
		/// Reads what Serialize_StdComponet wrote from the caller's stream; no usage value follows
		/// the peaks.
		/// </summary>
		public void DeSerialize_StdComponet (Stream stream, IFormatter formatter)
		{
			base.DeSerialize (stream, formatter);

			this.Clear();
			int index = (int) formatter.Deserialize (stream);
			for (int i = 0; i < index; i++)
			{
				this.Add (new Peak(this));
				this[i].DeSerialize (stream, formatter);
			}
		}

		public void DeSerialize_gPC_AveragedPeaks (Stream stream, IFormatter formatter)
		{
			base.DeSerialize (stream, formatter);

			this.Clear();
			int index = (int) formatter.Deserialize (stream);
			for (int i = 0; i < index; i++)
			{
				this.Add (new Peak(this));
				this[i].DeSerialize (stream, formatter);
			}
		}


		/// <summary>
		/// Reloads released peaks from the folder and returns true if a reload was attempted; the
		/// DeSerialize result itself is not passed on. The event must be reset before the call,
		/// because DeSerialize skips reading while it is set.
		/// </summary>
		public bool CheckToDeSerializeFromIdle (string folderToSaveTo)
		{
			bool result = false;
			if (isMemberClearedOnIdle.WaitOne(0, true))
			{
				isMemberClearedOnIdle.Reset();
				this.DeSerialize (folderToSaveTo, false);
				result = true;
			}
			return result;
		}
		/// <summary>
		/// Frees memory only when there are no unsaved changes, because released peaks are later
		/// reloaded from the file. The event is set before Clear, so Serialize with an empty
		/// previous folder skips the emptied list.
		/// </summary>
		public void CheckToReleaseLargeArrayForIdle ()
		{
			if (this.MemberModified)
				return;
			isMemberClearedOnIdle.Set();
			this.Clear();
		}

		/// <summary>
		/// Runs after an insert through List: it gives a Peak its back reference to this list and
		/// raises ListChanged with ItemAdded at the insert position.
		/// </summary>
		protected override void OnInsertComplete (int index, object value)
		{
			base.OnInsertComplete (index, value);
			// manage the OwnerList of the inserted object if it is a peak
			Peak peak = value as Peak;
			if (peak != null)
				peak.OwnerList = this;
			// notify collection change
			OnRecordChanged (new ListChangedEventArgs (ListChangedType.ItemAdded, index));
		}
		/// <summary>
		/// Raises ListChanged with ItemDeleted at the removed position.
		/// </summary>
		protected override void OnRemoveComplete (int index, object value)
		{
			base.OnRemoveComplete (index, value);
			// notify collection change
			OnRecordChanged (new ListChangedEventArgs (ListChangedType.ItemDeleted, index));
		}
		// raise OnRecordChanged event
		protected internal void OnRecordChanged (ListChangedEventArgs e)
		{
			// This overload raises this list's own ListChanged, unlike the parameterless one,
			// which notifies the owning PeakListList.
			if (_ListChanged != null)
				_ListChanged (this, e);
		}
		#region ListChanged event
		private event ListChangedEventHandler _ListChanged;
		public event ListChangedEventHandler ListChanged
		{
			// Synchronized makes each accessor lock the instance, so handlers added or removed
			// from several threads are not lost.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add	{_ListChanged = (ListChangedEventHandler) System.Delegate.Combine (_ListChanged, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove	{ _ListChanged = (ListChangedEventHandler) System.Delegate.Remove (_ListChanged, value); }
		}
		#endregion ListChanged event

		/// <summary>
		/// Goes through List, so OnInsertComplete sets OwnerList and raises ListChanged. Unlike
		/// Insert, it leaves MemberModified unchanged.
		/// </summary>
		public int Add (Peak peak)
		{
			int index = this.List.Add (peak);
			return index;
		}
		/// <summary>
		/// Adds straight to InnerList, bypassing the insert hooks: no ListChanged, no OwnerList and
		/// no modified flag.
		/// </summary>
		public int Add_Internal (Peak peak)
		{
			return this.InnerList.Add (peak);
		}
		/// <summary>
		/// Adds only if this same Peak object is not already present; returns -1 when it is.
		/// </summary>
		public int Add_MoveBaseLine (Peak peak)
		{
			int index = -1;
			if (!Contains (peak))
				index = this.List.Add (peak);
			return index;
		}

		public bool Contains (Peak peak)
		{
			return this.List.Contains (peak);
		}
		/// <summary>
		/// Matches on name and returns at the first hit.
		/// </summary>
		public bool Contains (string name)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].name == name)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Remove, Clear and Insert mark the list modified and pass the flag to the parent's
		/// MemberModified_InIndependentFiles by reflection, so the next plain Serialize writes.
		/// </summary>
		public void Remove (Peak peak)
		{
			this.List.Remove(peak);
			this.MemberModified = true;
            Do_InvokeParentMember("MemberModified_InIndependentFiles", BindingFlags.SetProperty, null, new object[1] { this.MemberModified });
		}

		public void Clear ()
		{
			this.List.Clear();
			this.MemberModified = true;
            Do_InvokeParentMember("MemberModified_InIndependentFiles", BindingFlags.SetProperty, null, new object[1] { this.MemberModified });
		}

		public void Insert (int index, Peak peak)
		{
			this.List.Insert(index, peak);
			this.MemberModified = true;
            Do_InvokeParentMember("MemberModified_InIndependentFiles", BindingFlags.SetProperty, null, new object[1] { this.MemberModified });
		}

		public int IndexOf (object value)
		{
			return this.List.IndexOf (value);
		}

		public Peak this [int index]
		{
			get {return (Peak)this.List[index];}
			set {this.List[index] = value;}
		}
		/// <summary>
		/// Returns the first peak with that name, or null. The setter replaces the first match and
		/// does nothing when no peak has the name.
		/// </summary>
		public Peak this [string name]
		{
			get
			{
				for (int i = 0; i < this.Count; i++)
				{
					if (this[i].name == name)
						return (Peak)this.List[i];
				}
				return null;
			}
			set
			{
				for (int i = 0; i < this.Count; i++)
				{
					if (this[i].name == name)
					{
						this.List[i] = value;
						return;
					}
				}
			}
		}
		/// <summary>
		/// Searches only peaks whose function is Filtered, matching randomID_StdComponet; returns
		/// the first match or null.
		/// </summary>
		public Peak GetPeak_randomID_StdComponet (int randomID_StdComponet)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].function == Peak.enum_SupportedFunctions.Filtered
					&& this[i].randomID_StdComponet == randomID_StdComponet)
				{
					return this[i];
				}
			}
			return null;
		}
		/// <summary>
		/// The argument is compared with each Filtered peak's randomID, not its
		/// randomID_StdComponet.
		/// </summary>
		public Peak GetPeak_randomID (int randomID_StdComponet)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].function == Peak.enum_SupportedFunctions.Filtered
					&& this[i].randomID == randomID_StdComponet)
				{
					return this[i];
				}
			}
			return null;
		}
		public int GetPeakCount_Filtered ()
		{
			int count = 0;
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].function == Peak.enum_SupportedFunctions.Filtered)
					count++;
			}
			return count;
		}

		//--------------------------------------------------------------------------
		// ClearGraphicsPaths - clear GraphicsPath objects for all peaks
		//--------------------------------------------------------------------------
		public void ClearGraphicsPaths ()
		{
			for (int i = 0; i < this.Count; i++)
				this[i].ClearGraphicsPaths();
		}

		//--------------------------------------------------------------------------
		// CalcPercentAreaAndPercentHeightOfFilteredPeaks
		//--------------------------------------------------------------------------
		public void CalcPercentAreaAndPercentHeightOfFilteredPeaks ()
		{
			// Percentages are shares of the totals over Filtered peaks only; other peaks keep
			// their values. Example: Filtered areas 30 and 90 give 25 and 75. With a total of zero
			// the float division yields NaN or infinity rather than throwing.
			float totalArea = 0;
			float totalHeight = 0;
			for (int i = 0; i < this.Count; i++)
			{
				Peak peak = (Peak)this[i];
				if (peak.function == Peak.enum_SupportedFunctions.Filtered)
				{
					totalArea += peak.Area;
					totalHeight += peak.Height;
				}
			}
			for (int i = 0; i < this.Count; i++)
			{
				Peak peak = (Peak)this[i];
				if (peak.function == Peak.enum_SupportedFunctions.Filtered)
				{
					peak.PercentArea = peak.Area / totalArea * 100;
					peak.PercentHeight = peak.Height / totalHeight * 100;
				}
			}
		}

		//--------------------------------------------------------------------------
		// NextPeak()
		//--------------------------------------------------------------------------
		public Peak NextPeak (Peak peak)
		{
			// Returns null when the peak is absent or is the last one.
			int index = IndexOf(peak);
			if (index >= 0 && index+1 < this.Count)
				return (Peak)this[index+1];
			return null;
		}

		//--------------------------------------------------------------------------
		// PreviousPeak()
		//--------------------------------------------------------------------------
		public Peak PreviousPeak (Peak peak)
		{
            // An absent peak gives index -1, so index - 1 is negative and null is returned, just
            // as for the first peak.
            int index = IndexOf(peak);
			if (index -1 >= 0)
				return (Peak)this[index-1];
			return null;
		}
        public Peak PreviousPeak_Filtered(Peak peak)
        {
            // Walks backwards to the nearest earlier Filtered peak; returns null for the first
            // peak, for an absent one, or when no Filtered peak precedes it.
            int index = IndexOf(peak);
            for (int i = index - 1; i >= 0; i--)
            {
                if (this[i].function == Peak.enum_SupportedFunctions.Filtered)
                    return this[i];
            }
            return null;
        }

		//--------------------------------------------------------------------------
		// UpdateAllStandardCurve
		//--------------------------------------------------------------------------
		public void UpdateAllStandardCurve_Referenced (StdComponetList stdComponetList_Referenced)
		{
            // With a null list, every Filtered peak whose randomID_StdComponet is not -1 triggers
            // an update, so a component shared by several peaks is updated once per peak.
            // Otherwise only the given components are updated.
            Sequence sequence = (Sequence)Get_ParentObject("Sequence");

			// if referenced stdComponets are not determined, updatge all standard curve
			if (stdComponetList_Referenced == null)
			{
				for (int i = 0; i < this.Count; i++)
				{
					Peak peak = this[i];
					if (peak.function == Peak.enum_SupportedFunctions.Filtered && peak.randomID_StdComponet != -1)
					{
						StdComponet stdComponet = sequence.standards.Get_StdComponet_randomID_StdComponet (peak.randomID_StdComponet);
						sequence.standards.UpdateOneStandardCurve (stdComponet);
					}
				}
				return;
			}
			// update only the referenced stdComponets
			for (int i = 0; i < stdComponetList_Referenced.Count; i++)
			{
				StdComponet stdComponet = stdComponetList_Referenced[i];
				sequence.standards.UpdateOneStandardCurve (stdComponet);
			}
		}

		//--------------------------------------------------------------------------
		// GetReferencedStdComponetList
		//--------------------------------------------------------------------------
		public StdComponetList Get_StdComponetList_Referenced ()
		{
            Sequence sequence = (Sequence)Get_ParentObject("Sequence");

			// Collects each referenced standard component once, checking its randomID against
			// those already added; -1 marks a peak without a standard.
			StdComponetList stdComponetList_Referenced = new StdComponetList (sequence.standards);
			for (int i = 0; i < this.Count; i++)
			{
				Peak peak = this[i];
				if (peak.function == Peak.enum_SupportedFunctions.Filtered && peak.randomID_StdComponet != -1)
				{
					bool isRegisted = false;
					for (int j = 0; j < stdComponetList_Referenced.Count; j++)
					{
						if (stdComponetList_Referenced[j].randomID == peak.randomID_StdComponet)
							isRegisted = true;
					}
					if (!isRegisted)
					{
						StdComponet stdComponet = sequence.standards.Get_StdComponet_randomID_StdComponet (peak.randomID_StdComponet);
						stdComponetList_Referenced.Add (stdComponet);
					}
				}
			}
			return stdComponetList_Referenced;
		}
	}
}
