/*
 * Tests the wells of a sample plate: the default twelve wells, saving and reopening, adding and
 * removing repetitions, clearing a well, running with nothing to run, and averaging peaks over
 * runs. NewSavedSequence also returns the folder, because a sample's calculations and peak lists
 * are read from that folder with the CheckTo... DeSerializeFromIdle calls. Synthetic traces from
 * OnePeak are imported into a run's first detector, reached through DetectorDataOf, and the tests
 * then check what the sample derives from its runs.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using ChromManager;
using Xunit;

namespace ChromManager.Tests
{
	/// <summary>
	/// The wells of the sample plate (Sample): the default plate of a new sequence, save and open,
	/// repetitions, clearing, and the averaging of the runs' peaks.
	/// </summary>
	public class SampleTests
	{
		/// <summary>A new LC/GC sequence saved to a new folder, as File > New does.</summary>
		static Sequence NewSavedSequence(MainForm mainForm, out string folder)
		{
			folder = Path.Combine(Path.GetTempPath(), "smp_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			var sequence = new Sequence(mainForm, Standards.enum_Usage.LCGC);
			sequence.Serialize(folder, "", true);
			return sequence;
		}

		/// <summary>One Gaussian peak (sigma 0.05 min) of the given height at 2 min on a flat baseline.</summary>
		static string OnePeak(double height)
		{
			var text = new StringBuilder();
			for (int i = 0; i * (1.0 / 300) <= 4; i++)
			{
				// Sigma 0.05 min at t = 2.0. For a fixed width the area grows in proportion to
				// height, so heights 40 and 60 give areas in the ratio 2:3. The 0.01 * sin(i)
				// ripple is tiny next to either height.
				double t = i * (1.0 / 300), y = height * Math.Exp(-0.5 * Math.Pow((t - 2.0) / 0.05, 2)) + 0.01 * Math.Sin(i);
				text.Append(t.ToString("F5", CultureInfo.InvariantCulture)).Append('\t')
					.Append(y.ToString("F4", CultureInfo.InvariantCulture)).Append("\r\n");
			}
			string path = Path.Combine(Path.GetTempPath(), "smp_" + Guid.NewGuid().ToString("N") + ".txt");
			File.WriteAllText(path, text.ToString());
			return path;
		}

		static DetectorData DetectorDataOf(SampleRun sampleRun)
		{
			// The first detector of the first GUI time program in the run's sections, where
			// imported data is placed.
			return sampleRun.runnableSectionList.Get_GUI_TimeProgram(0).detectorDataList[0];
		}

		[Fact]
		public void NewSequence_Holds12SamplesS1ToS12()
		{
			var sequence = new Sequence(new MainForm(), Standards.enum_Usage.LCGC);

			Assert.Equal(12, sequence.stepList.Count);
			for (int i = 0; i < 12; i++)
			{
				Assert.Equal("Sample", sequence.stepList[i].GetType().Name);
				Assert.Equal("S" + (i + 1), sequence.stepList[i].Name);
			}
		}

		[Fact]
		public void SaveAndOpen_KeepsNameRunTimeRepetitionsActivatedRunsAndCalculations()
		{
			var mainForm = new MainForm();
			string folder;
			Sequence sequence = NewSavedSequence(mainForm, out folder);
			Sample sample = (Sample)sequence.stepList[1];
			sample.Exist = true;
			sample.Name = "Std A";
			sample.RunTime = TimeSpan.FromMinutes(12.5);
			sample.CheckToAddOrRemoveSampleRun(3);
			// Turning off the second of three runs gives the activation pattern true, false, true,
			// which must survive the round trip.
			sample.sampleRunList[1].Activated = false;
			// Calculations are created and loaded from the folder before their Usage is set,
			// because the next line writes to sample.calculations.
			sample.CheckToCreate_calculations_And_CheckToDeSerializeFromIdle(folder);
			// Usage is set through its displayed phrase; after reopening it comes back both as the
			// enum value and as the calculations' usage.
			sample.calculations.Usage = mainForm.phraseList.GetPhrase_enum_Usage_Calculations(Calculations.enum_Usage.Standard);
			sequence.Serialize(folder, "", true);

			var opened = new Sequence(mainForm, Standards.enum_Usage.LCGC);
			// A fresh sequence is read from the folder, so every asserted value comes from the
			// saved files and not from memory.
			opened.DeSerialize(folder, false);
			Sample loaded = (Sample)opened.stepList[1];

			Assert.Equal("Std A", loaded.Name);
			Assert.Equal(12.5, loaded.RunTime.TotalMinutes, 6);
			Assert.Equal(3, loaded.Repetitions);
			Assert.Equal(3, loaded.sampleRunList.Count);
			Assert.Equal(new object[] { true, false, true }, loaded.repetitions_Activated.ToArray());
			Assert.Equal(Calculations.enum_Usage.Standard, loaded.calculations_usage);
			// Recreating the calculations from the folder must give the same Standard usage that
			// the sample itself reports.
			loaded.CheckToCreate_calculations_And_CheckToDeSerializeFromIdle(folder);
			Assert.Equal(Calculations.enum_Usage.Standard, loaded.calculations.usage);
		}

		[Fact]
		public void Repetitions_AddAndRemoveRuns()
		{
			string folder;
			Sample sample = (Sample)NewSavedSequence(new MainForm(), out folder).stepList[0];

			// The run list and the activation flags grow and shrink together, staying the same
			// length as the repetitions.
			sample.CheckToAddOrRemoveSampleRun(3);
			Assert.Equal(3, sample.sampleRunList.Count);
			Assert.Equal(3, sample.repetitions_Activated.Count);

			sample.CheckToAddOrRemoveSampleRun(1);
			Assert.Equal(1, sample.sampleRunList.Count);
			Assert.Equal(1, sample.repetitions_Activated.Count);
		}

		[Fact]
		public void Repetitions_Endless_IsKeptWithOneRun()
		{
			string folder;
			Sample sample = (Sample)NewSavedSequence(new MainForm(), out folder).stepList[0];

			// -1 stands for endless repetitions; it is stored as such but keeps exactly one run.
			sample.CheckToAddOrRemoveSampleRun(-1);

			Assert.Equal(-1, sample.Repetitions);
			Assert.Equal(1, sample.sampleRunList.Count);
		}

		[Fact]
		public void ClearSelected_ReplacesTheSampleWithAnEmptyOneAndDeletesItsFile()
		{
			string folder;
			Sequence sequence = NewSavedSequence(new MainForm(), out folder);
			Sample sample = (Sample)sequence.stepList[0];
			sample.Exist = true;
			// Saving after Exist is set writes the sample's own file, named after its randomID.
			sequence.Serialize(folder, "", true);
			string file = Path.Combine(folder, "Sample_" + sample.randomID + ".bin");
			// Both path spellings are accepted, whichever way the separator was joined.
			Assert.True(File.Exists(file) || File.Exists(folder + "\\Sample_" + sample.randomID + ".bin"));

			sample.Selected = true;
			// Clearing replaces the selected sample with a new empty one in the same slot, whose
			// run list is null, and deletes the old file.
			sequence.stepList.ClearSelectedSteps();

			Sample empty = (Sample)sequence.stepList[0];
			Assert.NotSame(sample, empty);
			Assert.False(empty.Exist);
			Assert.Null(empty.sampleRunList);
			Assert.False(File.Exists(file) || File.Exists(folder + "\\Sample_" + sample.randomID + ".bin"));
		}

		[Fact]
		public void StartToRun_WithNoActivatedRun_LetsTheSequenceGoOn()
		{
			var sequence = new Sequence(new MainForm(), Standards.enum_Usage.LCGC);
			Sample sample = (Sample)sequence.stepList[0];
			sample.CheckToAddOrRemoveSampleRun(2);
			sample.Activated_All_repetitions = false;
			// The event is reset first, so finding it set afterwards shows that StartToRun itself
			// released the next step.
			sequence.allowNextStepToRun.Reset();

			sample.StartToRun();

			// WaitOne(0) checks the event's state without blocking.
			Assert.True(sequence.allowNextStepToRun.WaitOne(0));
			Assert.Null(sample.startToRun);
			Assert.True(sample.allowNextSampleRunToRun.WaitOne(0));
		}

		[Fact]
		public void SectionScheduler_TaskWithNoSteps_LetsTheSampleRunEnd()
		{
			var sequence = new Sequence(new MainForm(), Standards.enum_Usage.LCGC);
			Sample sample = (Sample)sequence.stepList[0];
			sample.CheckToAddOrRemoveSampleRun(1);
			SampleRun sampleRun = sample.sampleRunList[0];
			// The run's sections are replaced by a single empty task, so the scheduler has nothing
			// to run.
			sampleRun.runnableSectionList.Clear();
			sampleRun.runnableSectionList.Add(new SampleRunTask(sampleRun.runnableSectionList));

			// A background thread keeps the test process from waiting on a scheduler that never
			// returns.
			var scheduler = new System.Threading.Thread(sampleRun.Section_Scheduler) { IsBackground = true };
			scheduler.Start();
			// The scheduler gets up to 10 seconds to end on its own.
			bool ended = scheduler.Join(10000);
			if (!ended)
				sampleRun.isNotAskedToStop_Section_Scheduler.Reset();   // lets the scheduler go

			Assert.True(ended);
			Assert.True(sampleRun.allowNextRunnableSectionToRun.WaitOne(0));
		}

		[Fact]
		public void TwoRunsOfImportedData_AverageTheComponentPeak()
		{
			string folder;
			Sequence sequence = NewSavedSequence(new MainForm(), out folder);
			StdComponet applyToAll = new StdComponet(null); // a template, as "apply to all" leaves it: no dialog
			bool fixedTimeRange = false;
			// Component "A" is placed at 2.0 min, where OnePeak puts its peak, so both runs assign
			// their peak to it.
			StdComponet component = sequence.standards.Add_StdComponet(2.0f, "A", -1, -1, 1, ref applyToAll, ref fixedTimeRange);
			Sample sample = (Sample)sequence.stepList[0];
			sample.Exist = true;
			sample.CheckToAddOrRemoveSampleRun(2);
			// The component list is pushed into the calculations before the data is imported.
			sequence.CheckToUpdate_stdComponetList_Calculations(null, true, null);

			DetectorData run1 = DetectorDataOf(sample.sampleRunList[0]), run2 = DetectorDataOf(sample.sampleRunList[1]);
			run1.importRawData_FilaPathName = OnePeak(40);
			run1.ImportRawData();
			run2.importRawData_FilaPathName = OnePeak(60);
			run2.ImportRawData();
			// Computes the sample's averaged peak values from the included runs.
			sample.UpdateAll_MetaData(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, false, null);
			sample.CheckToCreate_calculations_And_CheckToDeSerializeFromIdle(folder);
			// Each run's peak list is loaded from the folder before its areas are read.
			sample.sampleRunList[0].CheckToDeSerializeFromIdle_calculations_peakList(folder);
			sample.sampleRunList[1].CheckToDeSerializeFromIdle_calculations_peakList(folder);

			float area1 = run1.peakList.GetPeak_randomID_StdComponet(component.randomID).area;
			float area2 = run2.peakList.GetPeak_randomID_StdComponet(component.randomID).area;
			Peak averaged = sample.calculations.stdComponetList[component.IndexInList].peakList[0];
			Assert.True(averaged.AveragedReady);
			Assert.Equal((area1 + area2) / 2, averaged.Area_Averaged, 2);
			// The sample standard deviation of two values a and b is |a - b| / sqrt(2). For
			// example, areas 40 and 60 give a mean of 50, an SD of about 14.14 and an RSD of about
			// 28.28 %.
			double sd = Math.Abs(area1 - area2) / Math.Sqrt(2);
			Assert.Equal(sd / ((area1 + area2) / 2) * 100, averaged.Area_RSD, 2);
			// The displayed string for Area_Averaged, with fractionDigits 1, must match the value
			// formatted as N1 in the invariant culture.
			Assert.Equal(averaged.Area_Averaged.ToString("N1", CultureInfo.InvariantCulture),
				sample.GetDisplayedPeakPropertyString(new DisplayedPeakProperty(null, "Area_Averaged") { fractionDigits = 1 }, 0, component));

			// A run left out of the averaging no longer counts: one run alone gives no spread.
			sample.sampleRunList[1].IncludedForSampleAveraging = false;
			// Recomputing after a run is excluded leaves a single run, so the average equals that
			// run's area and the RSD is 0.
			sample.UpdateAll_MetaData(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, false, null);
			Assert.Equal(area1, averaged.Area_Averaged, 2);
			Assert.Equal(0f, averaged.Area_RSD);
		}
	}
}
