/*
 * Represents one well of a sequence as a Step that owns its repeated runs, the averaged peak data
 * of its components and its pump gradient. Most public methods first call
 * CheckToCreateDefaultMembers so these children exist. Large peak data is loaded from its idle
 * file before use and released again before the method returns. Saving writes the base step, the
 * gradient and the run list into one binary file in that order, and loading reads them back in the
 * same order, falling back to a backup copy. Averaging gathers one component's peak from each
 * included run, computes mean, SD and RSD, and can then update a standard curve or an assay.
 * StartToRun runs the activated runs on separate threads, chained through allowNextSampleRunToRun,
 * and signals the sequence when they are done.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;

namespace ChromManager
{
	/// <summary>
	/// A well of the sample plate: a Step that holds its runs, its calculations (the averaged peaks
	/// of every standard component) and its pump gradient. Its own data goes to
	/// Sample_[randomID].bin in the sequence folder, with a _Backup.bin copy.
	/// </summary>
	[Serializable]
	public class Sample : Step
	{
		/// <summary>
		/// Declared new, so it hides the inherited enum of the same name; its two values are the
		/// log types for adding and removing a run.
		/// </summary>
		public new enum enum_ModiLog_Type
		{Sample_SampleRun_Add, Sample_SampleRun_Remove}

		/// <summary>
		/// This file only passes these purposes on, from UpdateAll_MetaData to each channel's
		/// CheckToSet_AveragedReady.
		/// </summary>
		public enum enum_CheckToSet_AveragedReadyPurposes
		{Generic, PeakRemoved, peak_Averaged_AveragedReady, CalcFactorUpdate_UnkownSample}

		/// <summary>
		/// Stays null until CheckToCreateDefaultMembers or DeSerialize_Members fills it. Entry j
		/// lines up with repetitions_Activated[j], which StartToRun reads by the same index.
		/// </summary>
		public SampleRunList					sampleRunList						=	null;
		// Declared new so that MBRObj.Calculations of the sample itself stays null and the
		// sample's own memberModified_DetectionDemand is used.
		public new Calculations					calculations						=	null;
		/// <summary>
		/// Starts as a copy of the first used pump's gradient in the sequence, and is copied again
		/// by Update_pumpGradientList.
		/// </summary>
		public PumpGradientList					pumpGradientList					=	null;
		/// <summary>
		/// Set to NotChanged while the default children are built and to SetToFalse while a file is
		/// read, then put back, so neither step counts as an edit of the sample.
		/// </summary>
		public MBRObj.enum_memberModified_DetectionDemand	memberModified_DetectionDemand	=	MBRObj.enum_memberModified_DetectionDemand.Normal;
		/// <summary>
		/// Created signalled, so the first run starts without waiting. StartToRun resets it before
		/// starting each run thread and waits on it before starting the next one.
		/// </summary>
		public ManualResetEvent					allowNextSampleRunToRun				=	new ManualResetEvent (true);
		/// <summary>
		/// When set, StartToRun runs only this run, runs it once even for an endless sample, and
		/// sets the field back to null at the end.
		/// </summary>
		public SampleRun						singleRunSampleRun					=	null;

		/// <summary>
		/// The children are made on demand by CheckToCreateDefaultMembers, so that building a
		/// plate of many wells stays cheap.
		/// </summary>
		public Sample (object parent)
			: base (parent)
		{
		}

		public Sample (object parent, bool bare)
			: base (parent)
		{
		}

		/// <summary>
		/// Sets only the name; the children are still created later, on demand.
		/// </summary>
		public Sample (object parent, string name)
			: base (parent)
		{
			this.name = name;
		}

		public float TimeRun
		{
			get
			{
				// Read-only view of the inherited timeRun value.
				return timeRun;
			}
		}

		/// <summary>
		/// Makes the missing children: one run per repetition (-1, endless, counts as one),
		/// the calculations and the pump gradient. Activation flags already held are kept, and so
		/// are the modified flags: making the defaults is no change of the sample.
		/// </summary>
		public new void CheckToCreateDefaultMembers ()
		{
			// Can be null while the sample is not attached to a sequence; in that case the new
			// gradient below stays at its defaults.
			Sequence sequence = (Sequence)Get_ParentObject ("Sequence");
			MBRObj.enum_memberModified_DetectionDemand demand_Old = this.memberModified_DetectionDemand;
			this.memberModified_DetectionDemand = MBRObj.enum_memberModified_DetectionDemand.NotChanged;
			if (this.sampleRunList == null)
			{
				// The flags are copied before Clear because adding the new runs refills
				// repetitions_Activated with each run's default flag.
				ArrayList activated_Old = new ArrayList (this.repetitions_Activated);
				this.repetitions_Activated . Clear ();
				this.sampleRunList = new SampleRunList (this);
				// Both -1 (endless) and 0 give one run. For example, repetitions 3 gives three
				// runs and -1 gives one.
				int count = Math . Max (1, this.repetitions);
				for (int i = 0 ; i < count ; i ++)
				{
					this.sampleRunList . Add (new SampleRun (this.sampleRunList));
				}
				// Bounded by both counts, so a changed repetition count never goes out of range.
				// Old flags [true, false] with three new runs replace only the first two defaults.
				for (int i = 0 ; i < activated_Old . Count && i < this.repetitions_Activated . Count ; i ++)
				{
					this.repetitions_Activated [i] = activated_Old [i];
				}
			}
			if (this.calculations == null)
			{
				this.calculations = new Calculations (this);
			}
			if (this.pumpGradientList == null)
			{
				this.pumpGradientList = new PumpGradientList (this);
				// The first used pump serves as the template gradient; with no used pump the
				// gradient stays empty.
				if (sequence != null && sequence . usedPumpList . Count > 0)
				{
					this.pumpGradientList . CopyFrom (sequence . usedPumpList [0] . pumpGradientList);
				}
			}
			// Restoring the saved demand instead of Normal also keeps a SetToFalse that was active
			// when a caller started loading.
			this.memberModified_DetectionDemand = demand_Old;
		}

		public void CheckToCreate_calculations_And_CheckToDeSerializeFromIdle (string folderToSaveTo)
		{
			// The calculations are stored in their own file and are not part of the sample file,
			// so they may still be null here after a load.
			if (this.calculations == null)
			{
				this.calculations = new Calculations (this);
			}
			// Each caller in this file calls CheckToReleaseLargeArrayForIdle on the calculations
			// again before it returns.
			this.calculations . CheckToDeSerializeFromIdle (folderToSaveTo);
		}

		/////////////////////////////////////////////////////////////

		/// <summary>
		/// Writes the sample file: the Step part, the pump gradient and the run list (each run's
		/// sections go to their own files), then the calculations to their own file. DeSerialize_Base
		/// reads the same order.
		/// </summary>
		public void Serialize (string folderToSaveTo, string folderToSaveTo_Prev, bool memberModified_Original)
		{
			Sequence sequence = (Sequence)Get_ParentObject ("Sequence");
			// Ensures the gradient, run list and calculations exist, because each of them is
			// serialized below.
			CheckToCreateDefaultMembers ();

			// The sample file is rewritten when the sample or its independent files changed, when
			// a previous folder is given, or when the caller passes memberModified_Original;
			// otherwise only the runs' section files get a chance to save themselves.
			if (this.MemberModified || this.memberModified_InIndependentFiles || folderToSaveTo_Prev != "" || memberModified_Original)
			{
				// The same name pattern is built in DeSerialize_Base and Clear; all three must
				// change together.
				string path = folderToSaveTo + "\\Sample_" + Convert . ToString (this.randomID) + ".bin";
				// FileMode.Create truncates any existing file, so the file holds only what is
				// written below.
				Stream stream = new FileStream (path, FileMode.Create, FileAccess.Write, FileShare.Read);
				BinaryFormatter formatter = new BinaryFormatter ();

				// The write order here (base step, gradient, run list) is the read order in
				// DeSerialize_Members; changing one without the other corrupts loading.
				base.Serialize (folderToSaveTo, folderToSaveTo_Prev, stream, formatter);
				this.pumpGradientList . Serialize (stream, formatter);
				// true makes the list and each run write their headers into this file whatever the
				// state of the step list, so the file always holds what DeSerialize_Base reads.
				this.sampleRunList . Serialize (folderToSaveTo, folderToSaveTo_Prev, true, stream, formatter);

				// The stream is closed before the copies are made, so each copy gets the complete
				// file.
				stream . Close ();

				string path_Backup = folderToSaveTo + "\\Sample_" + Convert . ToString (this.randomID) + "_Backup.bin";
				// The backup is overwritten with the new file on every full save.
				File . Copy (path, path_Backup, true);
				// When external duplicated backup is on, the fresh file is copied under both the
				// main name and the backup name in that folder.
				if (Sequence.externalDuplicatedBackup)
				{
					string path_EDB = Sequence.GetSequencePath_ExternalDuplicatedBackup (folderToSaveTo) + "\\Sample_" + Convert . ToString (this.randomID) + ".bin";
					File . Copy (path, path_EDB, true);
					path_EDB = Sequence.GetSequencePath_ExternalDuplicatedBackup (folderToSaveTo) + "\\Sample_" + Convert . ToString (this.randomID) + "_Backup.bin";
					File . Copy (path, path_EDB, true);
				}
			}
			else
			{
				// The sample file is left as it is, but each run's section list can still write
				// its own files.
				for (int i = 0 ; i < this.sampleRunList . Count ; i ++)
				{
					this.sampleRunList [i] . runnableSectionList . Serialize (folderToSaveTo, folderToSaveTo_Prev);
				}
			}

			// The calculations are passed on in both branches; they write to their own file,
			// separate from the sample file.
			this.calculations . Serialize (folderToSaveTo, folderToSaveTo_Prev);
		}

		/// <summary>
		/// Reads the sample file written by Serialize; a missing or unreadable file falls back to
		/// its _Backup copy once. The calculations are read later, on first use.
		/// </summary>
		public bool DeSerialize_Base (string folderToSaveTo, bool isRepeatedFromBackupFile)
		{
			string path = folderToSaveTo + "\\Sample_" + Convert . ToString (this.randomID) + ".bin";
			string path_Backup = folderToSaveTo + "\\Sample_" + Convert . ToString (this.randomID) + "_Backup.bin";

			// Only on the first attempt: a missing main file is restored from the backup before
			// reading, and with neither file present the load fails.
			if (! isRepeatedFromBackupFile && ! File . Exists (path))
			{
				if (! File . Exists (path_Backup))
				{
					return false;
				}
				File . Copy (path_Backup, path, true);
			}

			// Reading with SetToFalse keeps the values set during loading from counting as edits.
			this.memberModified_DetectionDemand = MBRObj.enum_memberModified_DetectionDemand.SetToFalse;

			Stream stream = null;
			try
			{
				stream = new FileStream (path, FileMode.Open, FileAccess.Read, FileShare.Read);
				BinaryFormatter formatter = new BinaryFormatter ();
				// The binder decides which types the records in the stream bind to while the
				// members are read.
				formatter.Binder = new SequenceSerializationBinder ();
				DeSerialize_Members (folderToSaveTo, stream, formatter);
				stream . Close ();
			}
			catch
			{
				if (stream != null)
				{
					stream . Close ();
				}
				this.memberModified_DetectionDemand = MBRObj.enum_memberModified_DetectionDemand.Normal;
				if (! isRepeatedFromBackupFile && File . Exists (path_Backup))
				{
					File . Copy (path_Backup, path, true);
					return DeSerialize_Base (folderToSaveTo, true);
				}
				return false;
			}

			// The calculations are not in the sample file, so an empty object is made here; its
			// data is read on first use through CheckToDeSerializeFromIdle.
			if (this.calculations == null)
			{
				this.calculations = new Calculations (this);
			}

			// A successful load leaves the sample and its independent files marked unmodified.
			this.memberModified_DetectionDemand = MBRObj.enum_memberModified_DetectionDemand.Normal;
			this.MemberModified = false;
			this.memberModified_InIndependentFiles = false;
			return true;
		}

		/// <summary>
		/// Files older than 693 hold the sample inline in sequence_structure.bin.
		/// </summary>
		public override bool DeSerialize (string folderToSaveTo, Stream stream, IFormatter formatter)
		{
			// Reads from a stream shared with other objects, so there is no backup fallback here;
			// an exception reaches the caller.
			this.memberModified_DetectionDemand = MBRObj.enum_memberModified_DetectionDemand.SetToFalse;
			DeSerialize_Members (folderToSaveTo, stream, formatter);
			if (this.calculations == null)
			{
				this.calculations = new Calculations (this);
			}
			this.memberModified_DetectionDemand = MBRObj.enum_memberModified_DetectionDemand.Normal;
			this.MemberModified = false;
			return true;
		}

		private void DeSerialize_Members (string folderToSaveTo, Stream stream, IFormatter formatter)
		{
			// The base step must be read first because it comes first in the stream, followed by
			// the gradient and then the run list.
			base.DeSerialize (folderToSaveTo, stream, formatter);

			// Loading the runs empties repetitions_Activated and refills it with each new run's
			// default, so the flags just read are put back afterwards.
			ArrayList activated_Read = new ArrayList (this.repetitions_Activated);

			// Existing lists are reused and only missing ones are created before they read from
			// the stream.
			if (this.pumpGradientList == null)
			{
				this.pumpGradientList = new PumpGradientList (this);
			}
			this.pumpGradientList . DeSerialize (stream, formatter);

			if (this.sampleRunList == null)
			{
				this.sampleRunList = new SampleRunList (this);
			}
			this.sampleRunList . DeSerialize (folderToSaveTo, stream, formatter, "Sample");

			// Puts back the flags that were read, bounded by both counts as in
			// CheckToCreateDefaultMembers.
			for (int i = 0 ; i < activated_Read . Count && i < this.repetitions_Activated . Count ; i ++)
			{
				this.repetitions_Activated [i] = activated_Read [i];
			}
		}

		/// <summary>
		/// Called before the well is replaced by an empty Sample: closes the run windows and
		/// deletes the files of the runs, the calculations and the sample.
		/// </summary>
		public void Clear ()
		{
			// The sequence name serves as the folder path here, so the sample must belong to a
			// sequence.
			Sequence sequence = (Sequence)Get_ParentObject ("Sequence");
			// Ensures the run list and calculations exist, because both are used in the deletions
			// below.
			CheckToCreateDefaultMembers ();

			for (int i = 0 ; i < this.sampleRunList . Count ; i ++)
			{
				SampleRun sampleRun = this.sampleRunList [i];
				// Open windows of the runs are closed before their files are deleted.
				if (sampleRun . LinkedForm != null)
				{
					sampleRun . LinkedForm . Close ();
				}
			}

			// Child files go first, then the sample file and its backup, all in the sequence
			// folder.
			this.sampleRunList . Delete_ChildMembers_InIndependentFiles (sequence . Name);
			this.calculations . Delete_ChildMembers_InIndependentFiles (sequence . Name);

			// The same name pattern that Serialize writes and DeSerialize_Base reads.
			string path = sequence . Name + "\\Sample_" + Convert . ToString (this.randomID) + ".bin";
			if (File . Exists (path))
			{
				File . Delete (path);
			}
			path = sequence . Name + "\\Sample_" + Convert . ToString (this.randomID) + "_Backup.bin";
			if (File . Exists (path))
			{
				File . Delete (path);
			}
		}

		public void SetRunnable ()
		{
			// The run list must exist before all repetitions can be activated.
			CheckToCreateDefaultMembers ();
			this.Activated_All_repetitions = true;
		}

		public void ToPrint_All_PrintModule ()
		{
			this.sampleRunList . ToPrint_All_PrintModule ();
		}

		/// <summary>
		/// Gives every component of this unknown sample the factors of the sequence's unknown
		/// factor list that apply to all unknowns.
		/// </summary>
		public void ApplyUnknownFactors ()
		{
			// Standard samples keep their own factors; only unknowns take the sequence's unknown
			// factors.
			if (this.calculations_usage == Calculations.enum_Usage.Standard)
			{
				return;
			}

			Sequence sequence = (Sequence)Get_ParentObject ("Sequence");
			// The sequence name is the folder from which the calculations reload their data.
			CheckToCreate_calculations_And_CheckToDeSerializeFromIdle (sequence . Name);

			for (int c = 0 ; c < this.calculations . stdComponetList . Count ; c ++)
			{
				CalcFactorList calcFactorList = this.calculations . stdComponetList [c] . calcFactorList;
				// Factors are matched by position, and the shorter of the two lists sets the
				// bound. Only entries whose apply type covers all unknowns are copied; the other
				// entries keep the component's own values.
				for (int f = 0 ; f < sequence . calcFactorList_Unknown . Count && f < calcFactorList . Count ; f ++)
				{
					CalcFactor calcFactor_Sequence = sequence . calcFactorList_Unknown [f];
					if (calcFactor_Sequence . applyType == CalcFactor.enum_ApplyType.ToAllStdComponetsOfAllUnknowns)
					{
						calcFactorList [f] . factor = calcFactor_Sequence . factor;
						calcFactorList [f] . toMultiplyOrDevide = calcFactor_Sequence . toMultiplyOrDevide;
					}
				}
			}

			// Marks the calculations and the sample's independent files as changed so the next
			// Serialize writes them, and then releases the loaded data.
			this.calculations . MemberModified = true;
			this.MemberModified_InIndependentFiles = true;
			this.calculations . CheckToReleaseLargeArrayForIdle ();
		}

		public void Update_pumpGradientList (bool toRefreshAll)
		{
			Sequence sequence = (Sequence)Get_ParentObject ("Sequence");
			CheckToCreateDefaultMembers ();
			// With no used pump, nothing is copied and nothing is marked modified.
			if (sequence . usedPumpList . Count > 0)
			{
				if (toRefreshAll)
				{
					this.pumpGradientList . CopyFrom (sequence . usedPumpList [0] . pumpGradientList);
				}
				else
				{
					this.pumpGradientList . CopyFrom_NotTo_toRefreshAll (sequence . usedPumpList [0] . pumpGradientList);
				}
				// Marked so that the next save writes the gradient.
				this.pumpGradientList . MemberModified = true;
			}
		}

		/// <summary>
		/// Copies the detection settings of each channel of the given run to the same channel of
		/// every run of this sample. A null run copies nothing.
		/// </summary>
		public void CopyFrom_PeakFilters_detectorData_first (SampleRun sampleRun_first)
		{
			if (sampleRun_first == null)
			{
				return;
			}
			CheckToCreateDefaultMembers ();

			// Time program 0 of each run is the one whose channels are used throughout this class.
			GUI_TimeProgram gUI_TimeProgram_first = sampleRun_first . runnableSectionList . Get_GUI_TimeProgram (0);
			if (gUI_TimeProgram_first == null)
			{
				return;
			}
			for (int j = 0 ; j < this.sampleRunList . Count ; j ++)
			{
				SampleRun sampleRun = this.sampleRunList [j];
				// The source run is skipped; it already holds the settings.
				if (sampleRun == sampleRun_first)
				{
					continue;
				}
				GUI_TimeProgram gUI_TimeProgram = sampleRun . runnableSectionList . Get_GUI_TimeProgram (0);
				if (gUI_TimeProgram == null)
				{
					continue;
				}
				// Channels are matched by index, and the smaller channel count sets the bound.
				for (int k = 0 ; k < gUI_TimeProgram . detectorDataList . Count && k < gUI_TimeProgram_first . detectorDataList . Count ; k ++)
				{
					gUI_TimeProgram . detectorDataList [k] . CopyFrom_PeakFilters_detectorData_first (gUI_TimeProgram_first . detectorDataList [k]);
				}
			}
		}

		/////////////////////////////////////////////////////////////

		/// <summary>
		/// Refreshes the averaged peaks from every channel of every run.
		/// </summary>
		public void UpdateAll_MetaData (enum_CheckToSet_AveragedReadyPurposes purpose, bool forFurtherCalculation, StdComponet stdComponet_Sequence)
		{
			Sequence sequence = (Sequence)Get_ParentObject ("Sequence");
			CheckToCreate_calculations_And_CheckToDeSerializeFromIdle (sequence . Name);
			CheckToCreateDefaultMembers ();

			for (int j = 0 ; j < this.sampleRunList . Count ; j ++)
			{
				SampleRun sampleRun = this.sampleRunList [j];
				// Each run's peak data is loaded before its channels are updated and released
				// before the next run is processed.
				sampleRun . CheckToDeSerializeFromIdle_calculations_peakList (sequence . Name);

				GUI_TimeProgram gUI_TimeProgram = sampleRun . runnableSectionList . Get_GUI_TimeProgram (0);
				if (gUI_TimeProgram != null)
				{
					for (int k = 0 ; k < gUI_TimeProgram . detectorDataList . Count ; k ++)
					{
						// Each channel decides for itself whether its peaks need to update the
						// averaged peaks of this sample.
						gUI_TimeProgram . detectorDataList [k] . CheckToSet_AveragedReady (purpose, forFurtherCalculation, stdComponet_Sequence);
					}
				}
				sampleRun . CheckToReleaseLargeArrayForIdle_calculations_peakList ();
			}

			this.calculations . CheckToReleaseLargeArrayForIdle ();
		}

		/// <summary>
		/// The only writer of Peak.AveragedReady and of the averaged values: the averaged peak of
		/// the given peak's component and channel is ready when every run included for averaging
		/// holds a peak of that component; it then gets the averages, SD and RSD over those runs, and
		/// each average stands in its plain value too, which the grids of a one-run sample show.
		/// A null component means the component of the given peak. With forFurtherCalculation the
		/// standard curve (standard sample) or the assay (unknown sample) is updated as well.
		/// </summary>
		public void CheckToSet_AveragedReady (enum_CheckToSet_AveragedReadyPurposes purpose, StdComponet stdComponet_Sequence, Peak peak, bool forFurtherCalculation)
		{
			if (peak == null)
			{
				// A null peak changes nothing.
				return;
			}
			Sequence sequence = (Sequence)Get_ParentObject ("Sequence");

			// While a sequence-wide update has switched averaging off, the peaks are left alone;
			// that update refreshes them afterwards through UpdateAll_MetaData.
			sequence . using_enable_Sample_CheckToSet_AveragedReady . WaitOne ();
			bool enabled = sequence . enable_Sample_CheckToSet_AveragedReady;
			sequence . using_enable_Sample_CheckToSet_AveragedReady . ReleaseMutex ();
			if (! enabled)
			{
				return;
			}

			DetectorData detectorData = (DetectorData)peak . Get_ParentObject ("DetectorData");
			// A peak without a parent channel is treated as channel 0.
			int indexInList_DetectorData = (detectorData != null) ? detectorData . IndexInList : 0;
			// For GPC standards, an unknown sample keeps its averaged peaks in per-channel lists
			// looked up by component ID instead of the standards list.
			bool isGPCUnknown = sequence . standards . usage == Standards.enum_Usage.GPC && this.calculations_usage == Calculations.enum_Usage.Unknown;
			// A given component wins; otherwise the peak's own component ID is used. A GPC unknown
			// peak with ID -1 falls back to its randomID_StdComponet_GPCUnkown, so a value of 57
			// there makes the code average component 57.
			int randomID_StdComponet = (stdComponet_Sequence != null) ? stdComponet_Sequence . randomID : peak . randomID_StdComponet;
			if (isGPCUnknown && stdComponet_Sequence == null && randomID_StdComponet == -1)
			{
				randomID_StdComponet = peak . randomID_StdComponet_GPCUnkown;
			}
			// Outside the GPC unknown case, the component must be found in the sequence standards
			// by its ID.
			if (stdComponet_Sequence == null && ! isGPCUnknown)
			{
				stdComponet_Sequence = sequence . standards . Get_StdComponet_randomID_StdComponet (randomID_StdComponet);
			}
			// A peak with no component, or whose component is not in the standards, leaves the
			// averaged peaks unchanged.
			if (randomID_StdComponet == -1 || (stdComponet_Sequence == null && ! isGPCUnknown))
			{
				return;
			}

			CheckToCreate_calculations_And_CheckToDeSerializeFromIdle (sequence . Name);
			CheckToCreateDefaultMembers ();

			Peak peak_Averaged = null;
			if (isGPCUnknown)
			{
				// This is called before the per-channel lists are indexed; the count is then
				// checked against the channel index.
				this.calculations . CheckToAdjust_gPC_AveragedPeakListList ();
				if (indexInList_DetectorData < this.calculations . gPC_AveragedPeakListList . Count)
				{
					PeakList peakList_Averaged = this.calculations . gPC_AveragedPeakListList [indexInList_DetectorData];
					peak_Averaged = peakList_Averaged . GetPeak_randomID_StdComponet (randomID_StdComponet);
					// A missing averaged peak is created as a Filtered peak that carries the
					// component ID and the name of the triggering peak.
					if (peak_Averaged == null)
					{
						peak_Averaged = new Peak (peakList_Averaged);
						peak_Averaged . function = Peak.enum_SupportedFunctions.Filtered;
						peak_Averaged . randomID_StdComponet = randomID_StdComponet;
						peak_Averaged . name = peak . name;
						peakList_Averaged . Add (peak_Averaged);
					}
				}
			}
			else
			{
				// The sample's component list is aligned by index with the sequence standards, and
				// each component's peak list is aligned by channel. An index out of range leaves
				// peak_Averaged null, and nothing is updated.
				int indexInList_StdComponet = stdComponet_Sequence . IndexInList;
				if (indexInList_StdComponet >= 0 && indexInList_StdComponet < this.calculations . stdComponetList . Count &&
					indexInList_DetectorData < this.calculations . stdComponetList [indexInList_StdComponet] . peakList . Count)
				{
					peak_Averaged = this.calculations . stdComponetList [indexInList_StdComponet] . peakList [indexInList_DetectorData];
				}
			}

			if (peak_Averaged != null)
			{
				// The result is null when an included run lacks the peak and empty when no run is
				// included; either case makes the averaged peak not ready.
				ArrayList peaks = GetPeaks_SampleRuns (randomID_StdComponet, indexInList_DetectorData, isGPCUnknown);
				bool averagedReady = peaks != null && peaks . Count > 0;
				peak_Averaged . AveragedReady = averagedReady;
				if (averagedReady)
				{
					float sd, rsd;
					float [] values = new float [peaks . Count];

					// Each property follows the same pattern: collect the value from every run,
					// store mean, SD and RSD, then copy the mean into the plain field. Areas 100,
					// 110 and 120 give a mean of 110, an SD of 10 and an RSD of about 9.09.
					for (int i = 0 ; i < peaks . Count ; i ++) values [i] = ((Peak)peaks [i]) . time;
					peak_Averaged . Time_Averaged = GetAveraged (values, out sd, out rsd); peak_Averaged . Time_SD = sd; peak_Averaged . Time_RSD = rsd;
					peak_Averaged . time = peak_Averaged . time_Averaged;

					for (int i = 0 ; i < peaks . Count ; i ++) values [i] = ((Peak)peaks [i]) . area;
					peak_Averaged . Area_Averaged = GetAveraged (values, out sd, out rsd); peak_Averaged . Area_SD = sd; peak_Averaged . Area_RSD = rsd;
					peak_Averaged . area = peak_Averaged . area_Averaged;

					for (int i = 0 ; i < peaks . Count ; i ++) values [i] = ((Peak)peaks [i]) . height;
					peak_Averaged . Height_Averaged = GetAveraged (values, out sd, out rsd); peak_Averaged . Height_SD = sd; peak_Averaged . Height_RSD = rsd;
					peak_Averaged . height = peak_Averaged . height_Averaged;

					for (int i = 0 ; i < peaks . Count ; i ++) values [i] = ((Peak)peaks [i]) . percentHeight;
					peak_Averaged . PercentHeight_Averaged = GetAveraged (values, out sd, out rsd); peak_Averaged . PercentHeight_SD = sd; peak_Averaged . PercentHeight_RSD = rsd;
					peak_Averaged . percentHeight = peak_Averaged . percentHeight_Averaged;

					for (int i = 0 ; i < peaks . Count ; i ++) values [i] = ((Peak)peaks [i]) . percentArea;
					peak_Averaged . PercentArea_Averaged = GetAveraged (values, out sd, out rsd); peak_Averaged . PercentArea_SD = sd; peak_Averaged . PercentArea_RSD = rsd;
					peak_Averaged . percentArea = peak_Averaged . percentArea_Averaged;

					for (int i = 0 ; i < peaks . Count ; i ++) values [i] = ((Peak)peaks [i]) . tweentyHeightWidth;
					peak_Averaged . TweentyHeightWidth_Averaged = GetAveraged (values, out sd, out rsd); peak_Averaged . TweentyHeightWidth_SD = sd; peak_Averaged . TweentyHeightWidth_RSD = rsd;
					peak_Averaged . tweentyHeightWidth = peak_Averaged . tweentyHeightWidth_Averaged;

					for (int i = 0 ; i < peaks . Count ; i ++) values [i] = ((Peak)peaks [i]) . tenthHeightWidth;
					peak_Averaged . TenthHeightWidth_Averaged = GetAveraged (values, out sd, out rsd); peak_Averaged . TenthHeightWidth_SD = sd; peak_Averaged . TenthHeightWidth_RSD = rsd;
					peak_Averaged . tenthHeightWidth = peak_Averaged . tenthHeightWidth_Averaged;

					for (int i = 0 ; i < peaks . Count ; i ++) values [i] = ((Peak)peaks [i]) . halfHeightWidth;
					peak_Averaged . HalfHeightWidth_Averaged = GetAveraged (values, out sd, out rsd); peak_Averaged . HalfHeightWidth_SD = sd; peak_Averaged . HalfHeightWidth_RSD = rsd;
					peak_Averaged . halfHeightWidth = peak_Averaged . halfHeightWidth_Averaged;

					for (int i = 0 ; i < peaks . Count ; i ++) values [i] = ((Peak)peaks [i]) . asysmentry;
					peak_Averaged . Asysmentry_Averaged = GetAveraged (values, out sd, out rsd); peak_Averaged . Asysmentry_SD = sd; peak_Averaged . Asysmentry_RSD = rsd;
					peak_Averaged . asysmentry = peak_Averaged . asysmentry_Averaged;

					for (int i = 0 ; i < peaks . Count ; i ++) values [i] = ((Peak)peaks [i]) . plateNumbers;
					peak_Averaged . PlateNumbers_Averaged = GetAveraged (values, out sd, out rsd); peak_Averaged . PlateNumbers_SD = sd; peak_Averaged . PlateNumbers_RSD = rsd;
					peak_Averaged . plateNumbers = peak_Averaged . plateNumbers_Averaged;

					for (int i = 0 ; i < peaks . Count ; i ++) values [i] = ((Peak)peaks [i]) . resolution;
					peak_Averaged . Resolution_Averaged = GetAveraged (values, out sd, out rsd); peak_Averaged . Resolution_SD = sd; peak_Averaged . Resolution_RSD = rsd;
					peak_Averaged . resolution = peak_Averaged . resolution_Averaged;

					for (int i = 0 ; i < peaks . Count ; i ++) values [i] = ((Peak)peaks [i]) . capacityFactor;
					peak_Averaged . CapacityFactor_Averaged = GetAveraged (values, out sd, out rsd); peak_Averaged . CapacityFactor_SD = sd; peak_Averaged . CapacityFactor_RSD = rsd;
					peak_Averaged . capacityFactor = peak_Averaged . capacityFactor_Averaged;

					for (int i = 0 ; i < peaks . Count ; i ++) values [i] = ((Peak)peaks [i]) . signalToNoiseRatio;
					peak_Averaged . SignalToNoiseRatio_Averaged = GetAveraged (values, out sd, out rsd); peak_Averaged . SignalToNoiseRatio_SD = sd; peak_Averaged . SignalToNoiseRatio_RSD = rsd;
					peak_Averaged . signalToNoiseRatio = peak_Averaged . signalToNoiseRatio_Averaged;

					// GPC unknowns skip the response and level data below.
					if (! isGPCUnknown)
					{
						// The internal standard's averaged peak of this channel divides the
						// responses, as in the run peaks.
						Peak peak_Internal = null;
						// The internal standard's averaged peak is skipped when the current
						// component is itself the internal standard.
						StdComponet stdComponet_Internal = sequence . standards . GetFirstInternalStdComponet ();
						if (stdComponet_Internal != null && stdComponet_Internal != stdComponet_Sequence &&
							stdComponet_Internal . IndexInList < this.calculations . stdComponetList . Count)
						{
							peak_Internal = this.calculations . stdComponetList [stdComponet_Internal . IndexInList] . peakList [indexInList_DetectorData];
						}
						// The level is null when no standard level refers to this sample and
						// channel.
						StdLevel stdLevel = stdComponet_Sequence . CheckIfReferredBy_StdLevel (this.randomID, indexInList_DetectorData);
						peak_Averaged . UpdateMetaData_referring_StdLevel (stdComponet_Sequence, stdLevel, peak_Internal);
						peak_Averaged . UpdateMetaData (stdComponet_Sequence, this.calculations . stdComponetList [stdComponet_Sequence . IndexInList], peak_Internal);
					}
				}
				else
				{
					// A peak that is not ready has its assay data cleared, so stale averages from
					// an earlier state are not reported.
					peak_Averaged . ClearAssayData ();
				}
				// The averaged peaks are saved with the calculations, so the sample's independent
				// files are marked changed.
				this.MemberModified_InIndependentFiles = true;
			}

			// The branch depends on the sample: a GPC unknown computes its averaged GPC assay; a
			// standard sample rebuilds the GPC curve or, for other standards, the curve of a
			// component that a level refers to; a non-GPC unknown gets an assay for non-internal
			// components only.
			if (forFurtherCalculation && peak_Averaged != null)
			{
				if (isGPCUnknown)
				{
					peak_Averaged . CalculateAssay_Averaged_GPC ();
				}
				else if (this.calculations_usage == Calculations.enum_Usage.Standard)
				{
					if (sequence . standards . usage == Standards.enum_Usage.GPC)
					{
						sequence . standards . UpdateStandardCurve_GPC ();
					}
					else if (stdComponet_Sequence . CheckIfReferredBy_StdLevel (this.randomID, indexInList_DetectorData) != null)
					{
						sequence . standards . UpdateOneStandardCurve (stdComponet_Sequence);
						if (sequence . autoUnknownCalculationWhileStandardChanged)
						{
							// With automatic calculation on, the unknowns are recalculated for
							// this component after the curve has changed.
							sequence . standards . CalculateAssay_Samples (stdComponet_Sequence, false, null);
						}
					}
				}
				else if (! stdComponet_Sequence . IsInternal)
				{
					peak_Averaged . CalculateAssay_Averaged (stdComponet_Sequence);
				}
			}

			this.calculations . CheckToReleaseLargeArrayForIdle ();
		}

		/// <summary>
		/// The filtered peaks of one component in one channel of every run included for
		/// averaging, or null when any of those runs has no such peak.
		/// </summary>
		private ArrayList GetPeaks_SampleRuns (int randomID_StdComponet, int indexInList_DetectorData, bool isGPCUnknown)
		{
			Sequence sequence = (Sequence)Get_ParentObject ("Sequence");
			ArrayList peaks = new ArrayList ();
			for (int j = 0 ; j < this.sampleRunList . Count ; j ++)
			{
				SampleRun sampleRun = this.sampleRunList [j];
				// Runs not included for averaging are skipped and neither add nor block a peak.
				if (! sampleRun . includedForSampleAveraging)
				{
					continue;
				}
				// Each run's peak data is loaded only for the lookup and released right after it.
				sampleRun . CheckToDeSerializeFromIdle_calculations_peakList (sequence . Name);
				GUI_TimeProgram gUI_TimeProgram = sampleRun . runnableSectionList . Get_GUI_TimeProgram (0);
				Peak peak_Run = null;
				if (gUI_TimeProgram != null && indexInList_DetectorData < gUI_TimeProgram . detectorDataList . Count)
				{
					PeakList peakList = gUI_TimeProgram . detectorDataList [indexInList_DetectorData] . peakList;
					peak_Run = peakList . GetPeak_randomID_StdComponet (randomID_StdComponet);
					// For a GPC unknown without a direct match, the first Filtered peak whose
					// randomID_StdComponet_GPCUnkown equals the ID is used; the loop stops as soon
					// as one is found.
					for (int p = 0 ; isGPCUnknown && peak_Run == null && p < peakList . Count ; p ++)
					{
						if (peakList [p] . function == Peak.enum_SupportedFunctions.Filtered && peakList [p] . randomID_StdComponet_GPCUnkown == randomID_StdComponet)
						{
							peak_Run = peakList [p];
						}
					}
				}
				sampleRun . CheckToReleaseLargeArrayForIdle_calculations_peakList ();
				if (peak_Run == null)
				{
					// One missing peak voids the whole set. With runs 1 and 3 included and run 3
					// lacking the peak, the result is null rather than one peak.
					return null;
				}
				peaks . Add (peak_Run);
			}
			return peaks;
		}

		/// <summary>
		/// Mean, sample standard deviation (n - 1) and relative standard deviation in percent; one
		/// value gives an SD of 0, a mean of 0 an RSD of 0.
		/// </summary>
		private static float GetAveraged (float [] values, out float sd, out float rsd)
		{
			// Sums in double to limit rounding before the result is cast back to float.
			double sum = 0;
			for (int i = 0 ; i < values . Length ; i ++)
			{
				sum += values [i];
			}
			// Callers pass only non-empty arrays; an empty one would give 0/0 here.
			double mean = sum / values . Length;
			double squares = 0;
			for (int i = 0 ; i < values . Length ; i ++)
			{
				squares += (values [i] - mean) * (values [i] - mean);
			}
			// For 2, 4 and 6 the mean is 4 and the squares add up to 8, so SD = sqrt(8 / 2) = 2
			// and RSD = 2 / 4 × 100 = 50.
			sd = (values . Length > 1) ? (float)Math . Sqrt (squares / (values . Length - 1)) : 0;
			// The absolute mean keeps RSD non-negative when the mean is negative.
			rsd = (mean != 0) ? (float)(sd / Math . Abs (mean) * 100.0) : 0;
			return (float)mean;
		}

		/// <summary>
		/// Computes the assay of the component's peak in the given channel of every run.
		/// </summary>
		public void CalculateAssay_SampleRuns (StdComponet stdComponet_Sequence, int indexInPeakList)
		{
			Sequence sequence = (Sequence)Get_ParentObject ("Sequence");
			StdComponet stdComponet_Internal = sequence . standards . GetFirstInternalStdComponet ();
			// The sample's component is taken at the same index as the sequence component.
			StdComponet stdComponet = this.calculations . stdComponetList [stdComponet_Sequence . IndexInList];

			// Every run is processed here, including runs excluded from averaging.
			for (int j = 0 ; j < this.sampleRunList . Count ; j ++)
			{
				SampleRun sampleRun = this.sampleRunList [j];
				sampleRun . CheckToDeSerializeFromIdle_calculations_peakList (sequence . Name);
				GUI_TimeProgram gUI_TimeProgram = sampleRun . runnableSectionList . Get_GUI_TimeProgram (0);
				if (gUI_TimeProgram != null && indexInPeakList < gUI_TimeProgram . detectorDataList . Count)
				{
					PeakList peakList = gUI_TimeProgram . detectorDataList [indexInPeakList] . peakList;
					Peak peak = peakList . GetPeak_randomID_StdComponet (stdComponet_Sequence . randomID);
					if (peak != null)
					{
						Peak peak_Internal = null;
						// The internal standard's run peak in the same channel is refreshed first,
						// because it is passed into the component peak's metadata below.
						if (stdComponet_Internal != null && stdComponet_Internal != stdComponet_Sequence)
						{
							peak_Internal = peakList . GetPeak_randomID_StdComponet (stdComponet_Internal . randomID);
							if (peak_Internal != null)
							{
								peak_Internal . UpdateMetaData (stdComponet_Internal, this.calculations . stdComponetList [stdComponet_Internal . IndexInList], null);
							}
						}
						// Metadata is refreshed before the assay is computed from the peak.
						peak . UpdateMetaData (stdComponet_Sequence, stdComponet, peak_Internal);
						peak . CalculateAssay (stdComponet_Sequence);
					}
				}
				sampleRun . CheckToReleaseLargeArrayForIdle_calculations_peakList ();
			}
		}

		/// <summary>
		/// Average, SD and RSD of the run assays of the averaged peak's component and channel.
		/// </summary>
		public void CheckToCalcAssayStatistics (StdComponet stdComponet_Sequence, Peak peak_Averaged)
		{
			PeakList peakList_Averaged = (PeakList)peak_Averaged . Get_ParentObject ("PeakList");
			// The channel is the averaged peak's position in its parent list, matching the
			// channel-by-index layout used in CheckToSet_AveragedReady.
			ArrayList peaks = GetPeaks_SampleRuns (stdComponet_Sequence . randomID, peakList_Averaged . IndexOf (peak_Averaged), false);
			// Without a complete set of run peaks, the averaged assay values are cleared.
			if (peaks == null || peaks . Count == 0)
			{
				peak_Averaged . ClearAssayData ();
				return;
			}
			float sd, rsd;
			float [] values = new float [peaks . Count];

			// Only assay by area and by height get statistics; no plain field is overwritten here.
			for (int i = 0 ; i < peaks . Count ; i ++) values [i] = ((Peak)peaks [i]) . assay_ByArea;
			peak_Averaged . Assay_ByArea_Averaged = GetAveraged (values, out sd, out rsd); peak_Averaged . Assay_ByArea_SD = sd; peak_Averaged . Assay_ByArea_RSD = rsd;

			for (int i = 0 ; i < peaks . Count ; i ++) values [i] = ((Peak)peaks [i]) . assay_ByHeight;
			peak_Averaged . Assay_ByHeight_Averaged = GetAveraged (values, out sd, out rsd); peak_Averaged . Assay_ByHeight_SD = sd; peak_Averaged . Assay_ByHeight_RSD = rsd;
		}

		/// <summary>
		/// Computes the molecular weights of the averaged peak's component in every run.
		/// </summary>
		public void CalculateAssay_SampleRuns_GPC (Peak peak_Averaged)
		{
			PeakList peakList_Averaged = (PeakList)peak_Averaged . Get_ParentObject ("PeakList");
			// The channel is the index of the averaged peak's list in gPC_AveragedPeakListList.
			ArrayList peaks = GetPeaks_SampleRuns (peak_Averaged . randomID_StdComponet, this.calculations . gPC_AveragedPeakListList . IndexOf (peakList_Averaged), true);
			// With a null set, because a run lacks the peak, no run is calculated.
			for (int i = 0 ; peaks != null && i < peaks . Count ; i ++)
			{
				((Peak)peaks [i]) . CalculateAssay_GPC (peak_Averaged);
			}
		}

		/// <summary>
		/// Averages the molecular weights of the runs into the averaged GPC peak.
		/// </summary>
		public void CheckToCalcAssayStatistics_GPC (Peak peak_Averaged)
		{
			PeakList peakList_Averaged = (PeakList)peak_Averaged . Get_ParentObject ("PeakList");
			ArrayList peaks = GetPeaks_SampleRuns (peak_Averaged . randomID_StdComponet, this.calculations . gPC_AveragedPeakListList . IndexOf (peakList_Averaged), true);
			// An incomplete set leaves the averaged GPC values unchanged, unlike
			// CheckToCalcAssayStatistics, which clears them.
			if (peaks == null || peaks . Count == 0)
			{
				return;
			}
			float sd, rsd;
			float [] values = new float [peaks . Count];

			// Only the means are kept; the SD and RSD outputs are discarded for the molecular
			// weights.
			for (int i = 0 ; i < peaks . Count ; i ++) values [i] = ((Peak)peaks [i]) . gPC_Mp;
			peak_Averaged . gPC_Mp = GetAveraged (values, out sd, out rsd);
			for (int i = 0 ; i < peaks . Count ; i ++) values [i] = ((Peak)peaks [i]) . gPC_Mw;
			peak_Averaged . gPC_Mw = GetAveraged (values, out sd, out rsd);
			for (int i = 0 ; i < peaks . Count ; i ++) values [i] = ((Peak)peaks [i]) . gPC_Mn;
			peak_Averaged . gPC_Mn = GetAveraged (values, out sd, out rsd);
			for (int i = 0 ; i < peaks . Count ; i ++) values [i] = ((Peak)peaks [i]) . gPC_Mv;
			peak_Averaged . gPC_Mv = GetAveraged (values, out sd, out rsd);
			for (int i = 0 ; i < peaks . Count ; i ++) values [i] = ((Peak)peaks [i]) . gPC_Mz;
			peak_Averaged . gPC_Mz = GetAveraged (values, out sd, out rsd);
			for (int i = 0 ; i < peaks . Count ; i ++) values [i] = ((Peak)peaks [i]) . gPC_Mz1;
			peak_Averaged . gPC_Mz1 = GetAveraged (values, out sd, out rsd);
			for (int i = 0 ; i < peaks . Count ; i ++) values [i] = ((Peak)peaks [i]) . gPC_IV;
			peak_Averaged . gPC_IV = GetAveraged (values, out sd, out rsd);

			// The ratios are updated only when Mn is non-zero; otherwise the previous ratios stay.
			// Mw 30000 with Mn 20000 gives 1.5.
			if (peak_Averaged . gPC_Mn != 0)
			{
				peak_Averaged . gPC_MwDvdMn = peak_Averaged . gPC_Mw / peak_Averaged . gPC_Mn;
				peak_Averaged . gPC_MvDvdMn = peak_Averaged . gPC_Mv / peak_Averaged . gPC_Mn;
				peak_Averaged . gPC_MzDvdMn = peak_Averaged . gPC_Mz / peak_Averaged . gPC_Mn;
				peak_Averaged . gPC_Mz1DvdMn = peak_Averaged . gPC_Mz1 / peak_Averaged . gPC_Mn;
			}
			// Marked so the averaged peak is saved.
			peak_Averaged . MemberModified = true;
		}

		/////////////////////////////////////////////////////////////

		/// <summary>
		/// One averaged property of one component in one channel as text; the sample's own
		/// columns (name, index, run date) are answered here.
		/// </summary>
		public string GetDisplayedPeakPropertyString (DisplayedPeakProperty displayedPeakProperty, int displayedChannel, StdComponet stdComponet_Sequence)
		{
			// The sample's own columns are answered before anything else, without touching the
			// sequence or the calculations.
			if (displayedPeakProperty . propertyName == "SampleName")
			{
				return this.Name;
			}
			else if (displayedPeakProperty . propertyName == "IndexInList_1_Based")
			{
				return this.IndexInList_1_Based . ToString ();
			}
			else if (displayedPeakProperty . propertyName == "RunDateTime")
			{
				return this.RunDateTime_String;
			}

			Sequence sequence = (Sequence)Get_ParentObject ("Sequence");
			CheckToCreateDefaultMembers ();
			// A null component or a negative channel gives an empty cell.
			if (stdComponet_Sequence == null || displayedChannel < 0)
			{
				return "";
			}

			// GPC unknowns look up the averaged peak by component ID in the channel's list; a
			// missing list or peak gives an empty cell.
			if (sequence . standards . usage == Standards.enum_Usage.GPC && this.calculations_usage == Calculations.enum_Usage.Unknown)
			{
				if (displayedChannel < this.calculations . gPC_AveragedPeakListList . Count)
				{
					Peak peak = this.calculations . gPC_AveragedPeakListList [displayedChannel] . GetPeak_randomID_StdComponet (stdComponet_Sequence . randomID);
					if (peak != null)
					{
						return peak . GetDisplayedPeakPropertyString (displayedPeakProperty);
					}
				}
				return "";
			}

			// Other samples index by component position and channel; any index out of range gives
			// an empty cell.
			int indexInList_StdComponet = stdComponet_Sequence . IndexInList;
			if (indexInList_StdComponet < 0 || indexInList_StdComponet >= this.calculations . stdComponetList . Count ||
				displayedChannel >= this.calculations . stdComponetList [indexInList_StdComponet] . peakList . Count)
			{
				return "";
			}
			return this.calculations . stdComponetList [indexInList_StdComponet] . GetDisplayedPeakPropertyString (displayedPeakProperty, displayedChannel);
		}

		/// <summary>
		/// The averaged-data block of a printed page: a header of the selected properties and one
		/// row per standard component, column widths after the properties' width ratios.
		/// </summary>
		public void Draw_StdComponetList (DisplayedPeakPropertyList displayedPeakPropertyList, PictureBox pictureBox_ToDisplay, DisplayedObject displayedObject, Rectangle locationRectangle, Graphics gf)
		{
			Sequence sequence = (Sequence)Get_ParentObject ("Sequence");
			CheckToCreate_calculations_And_CheckToDeSerializeFromIdle (sequence . Name);

			// A channel outside the sequence's used detectors falls back to channel 0.
			int displayedChannel = displayedObject . displayedChannel_CaliCurve;
			if (displayedChannel < 0 || displayedChannel >= sequence . usedDetectorList . Count)
			{
				displayedChannel = 0;
			}

			ArrayList properties = new ArrayList ();
			float totalRatio = 0;
			// Only selected properties become columns, and their width ratios are summed to share
			// out the width.
			for (int i = 0 ; i < displayedPeakPropertyList . Count ; i ++)
			{
				if (displayedPeakPropertyList [i] . Selected)
				{
					properties . Add (displayedPeakPropertyList [i]);
					totalRatio += displayedPeakPropertyList [i] . locationRatio_Width;
				}
			}
			if (properties . Count == 0)
			{
				this.calculations . CheckToReleaseLargeArrayForIdle ();
				return;
			}

			Font font = displayedObject . font;
			SolidBrush brush = new SolidBrush (Color . Black);
			Pen pen = new Pen (Color . Black);
			// The row height is the measured height of a sample text in the display font.
			float rowHeight = gf . MeasureString ("Ag", font) . Height;
			// Cells do not wrap; text that is too long is cut with an ellipsis.
			StringFormat stringFormat = new StringFormat (StringFormatFlags . NoWrap);
			stringFormat . Trimming = StringTrimming . EllipsisCharacter;

			float top = locationRectangle . Top;
			// Row -1 is the header; rows 0 and up follow the order of the sequence standards.
			for (int row = -1 ; row < sequence . standards . stdComponetList . Count ; row ++)
			{
				// Drawing stops at the first row that would cross the bottom edge, so the rest of
				// the rows are not drawn.
				if (top + rowHeight > locationRectangle . Bottom)
				{
					break;
				}
				float left = locationRectangle . Left;
				for (int i = 0 ; i < properties . Count ; i ++)
				{
					DisplayedPeakProperty displayedPeakProperty = (DisplayedPeakProperty)properties [i];
					// A 600-wide area with ratios 1, 2 and 3 gives columns 100, 200 and 300 wide;
					// a total of 0 splits the width evenly.
					float width = (totalRatio > 0) ? locationRectangle . Width * displayedPeakProperty . locationRatio_Width / totalRatio : (float)locationRectangle . Width / properties . Count;
					string text;
					if (row == -1)
					{
						text = displayedPeakProperty . PropertyName_PhraseList;
					}
					else
					{
						text = GetDisplayedPeakPropertyString (displayedPeakProperty, displayedChannel, sequence . standards . stdComponetList [row]);
					}
					gf . DrawString (text, font, brush, new RectangleF (left, top, width, rowHeight), stringFormat);
					left += width;
				}
				top += rowHeight;
				// A line is drawn only under the header.
				if (row == -1)
				{
					gf . DrawLine (pen, locationRectangle . Left, top, locationRectangle . Right, top);
				}
			}

			// The brush and pen made here are disposed; the font belongs to displayedObject and is
			// left alone.
			brush . Dispose ();
			pen . Dispose ();
			this.calculations . CheckToReleaseLargeArrayForIdle ();
		}

		/////////////////////////////////////////////////////////////

		/// <summary>
		/// Runs the activated runs one after another (or only singleRunSampleRun), each waiting
		/// for allowNextSampleRunToRun that the previous run sets at its end; an endless sample
		/// (-1 repetitions) starts over until stopped. At the end the sequence may start its next
		/// step.
		/// </summary>
		public new void StartToRun ()
		{
			Sequence sequence = (Sequence)Get_ParentObject ("Sequence");
			MainForm mainForm = (MainForm)Get_ParentObject ("MainForm");
			CheckToCreateDefaultMembers ();

			// The run date is taken at start, before any run begins.
			this.runDateTime = DateTime . Now;
			this.repetitions_Running = 0;
			// A fresh signalled stop event is created for each start; StopToRun resets it to ask
			// the loops to end.
			this.isNotAskedToStop = new ManualResetEvent (true);
			// Set so the first activated run starts without waiting.
			this.allowNextSampleRunToRun . Set ();

			bool anyStarted;
			do
			{
				anyStarted = false;
				// WaitOne with 0 only polls the stop event, so the loop ends at the next run after
				// a stop request.
				for (int j = 0 ; j < this.sampleRunList . Count && this.isNotAskedToStop . WaitOne (0, true) ; j ++)
				{
					SampleRun sampleRun = this.sampleRunList [j];
					if (this.singleRunSampleRun != null)
					{
						if (sampleRun != this.singleRunSampleRun)
						{
							continue;
						}
					}
					else if (! (bool)this.repetitions_Activated [j])
					{
						continue;
					}

					// Waits in 200 ms steps so that a stop request is noticed while the previous
					// run is still going.
					while (! this.allowNextSampleRunToRun . WaitOne (200, true) && this.isNotAskedToStop . WaitOne (0, true))
					{
					}
					if (! this.isNotAskedToStop . WaitOne (0, true))
					{
						break;
					}

					// Reset before the thread starts, so the next iteration waits until this run
					// sets the event at its end.
					this.allowNextSampleRunToRun . Reset ();
					sampleRun . startToRun = new Thread (new ThreadStart (sampleRun . StartToRun));
					sampleRun . startToRun . Start ();
					anyStarted = true;
				}
			}
			// An endless sample with no activated run has nothing to repeat.
			while (this.repetitions == -1 && this.singleRunSampleRun == null && anyStarted && this.isNotAskedToStop . WaitOne (0, true));

			// The last started run sets the event when it ends, also after a stop request.
			this.allowNextSampleRunToRun . WaitOne ();

			// Clearing the single run makes the next start run the activated runs again.
			this.singleRunSampleRun = null;

			// The form is told asynchronously that this step stopped, from the runner thread.
			Threadings . BeginInvoke (mainForm, mainForm . updateFromOtherThreads_Delegate,
				new object [] {this, "RunningStepStopped"});

			// The running members are cleared before the sequence is released to start its next
			// step.
			ClearRunningMembers ();

			sequence . allowNextStepToRun . Set ();
		}

		public override void StopToRun ()
		{
			// The event is null when no run is in progress, and it is reset only while it is still
			// signalled.
			if (this.isNotAskedToStop != null && this.isNotAskedToStop . WaitOne (0, true))
			{
				this.isNotAskedToStop . Reset ();
			}
			if (this.sampleRunList != null)
			{
				// Only runs that have a thread are told to stop.
				for (int j = 0 ; j < this.sampleRunList . Count ; j ++)
				{
					if (this.sampleRunList [j] . startToRun != null)
					{
						this.sampleRunList [j] . StopToRun ();
					}
				}
			}
		}

		public override void ClearRunningMembers ()
		{
			// Drops the thread, the timer and the stop event, so a later StopToRun finds nothing
			// to stop.
			this.startToRun = null;
			if (this.runTimeTimer != null)
			{
				this.runTimeTimer . Enabled = false;
				this.runTimeTimer = null;
			}
			this.isNotAskedToStop = null;
		}
	}
}
