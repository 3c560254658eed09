using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using ChromManager;
using Xunit;

namespace ChromManager.Tests
{
	/// <summary>
	/// Peak recognition settings (PRCS) on the program's own import and peak-search path: a text
	/// chromatogram with a flat noisy baseline and three separated Gaussian peaks is imported into
	/// the detector data of a sample run of a new LC/GC sequence.
	/// </summary>
	public class PeakSettingsTests
	{
		// Peak apex times (min) and heights (mV); sigma 0.05 min. Areas come out near 366, 141 and
		// 49 mV*s after the 3-point smoothing, heights near 49.5, 19.5 and 7.3 mV.
		static readonly double[,] Peaks = { { 2.0, 50 }, { 4.0, 20 }, { 6.0, 8 } };

		/// <summary>
		/// Writes "time(min)\tresponse(mV)" lines at 5 points/s: a baseline with the given drift
		/// (mV/min) and uniform noise of +-noise mV, plus the peaks when withPeaks.
		/// </summary>
		internal static string WriteChromatogram(double minutes, double noise, double drift, bool withPeaks)
		{
			var random = new Random(1);
			var text = new StringBuilder();
			double dt = 1.0 / 300;
			for (int i = 0; i * dt <= minutes; i++)
			{
				double t = i * dt, y = drift * t + (random.NextDouble() * 2 - 1) * noise;
				for (int p = 0; withPeaks && p < Peaks.GetLength(0); p++)
					y += Peaks[p, 1] * Math.Exp(-0.5 * Math.Pow((t - Peaks[p, 0]) / 0.05, 2));
				text.Append(t.ToString("F5", CultureInfo.InvariantCulture)).Append('\t')
					.Append(y.ToString("F4", CultureInfo.InvariantCulture)).Append("\r\n");
			}
			string path = Path.Combine(Path.GetTempPath(), "prcs_" + Guid.NewGuid().ToString("N") + ".txt");
			File.WriteAllText(path, text.ToString());
			return path;
		}

		/// <summary>
		/// A new sequence in a new folder (named by it, as File/New does) with its first two plate
		/// positions in use, as a click on the plate does.
		/// </summary>
		static Sequence NewSequence()
		{
			string folder = Path.Combine(Path.GetTempPath(), "prcs_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			Sequence sequence = new Sequence(new MainForm(), Standards.enum_Usage.LCGC);
			sequence.stepList[0].Exist = true;
			sequence.stepList[1].Exist = true;
			sequence.Name = folder;
			return sequence;
		}

		/// <summary>
		/// The first channel of the first run of each sample in use, read back into memory the
		/// way the program does before it works on a run.
		/// </summary>
		static List<DetectorData> DetectorDataOfSamples(Sequence sequence)
		{
			var list = new List<DetectorData>();
			for (int i = 0; i < sequence.stepList.Count; i++)
			{
				Sample sample = sequence.stepList[i] as Sample;
				if (sample == null || !sample.Exist) continue;
				sample.CheckToCreateDefaultMembers();
				SampleRun sampleRun = sample.sampleRunList[0];
				sampleRun.CheckToDeSerializeFromIdle(sequence.Name);
				list.Add(sampleRun.runnableSectionList.Get_GUI_TimeProgram(0).detectorDataList[0]);
			}
			return list;
		}

		static DetectorData Import(DetectorData detectorData, string path)
		{
			detectorData.importRawData_FilaPathName = path;
			detectorData.ImportRawData();
			return detectorData;
		}

		static List<Peak> Filtered(DetectorData detectorData)
		{
			var peaks = new List<Peak>();
			for (int i = 0; i < detectorData.peakList.Count; i++)
				if (detectorData.peakList[i].function == Peak.enum_SupportedFunctions.Filtered)
					peaks.Add(detectorData.peakList[i]);
			return peaks;
		}

		static DetectorData ImportedThreePeaks()
		{
			return Import(DetectorDataOfSamples(NewSequence())[0], WriteChromatogram(8, 0.02, 0, true));
		}

		[Fact]
		public void PeakSearch_FindsTheThreePeaksAndNoneInTheNoise()
		{
			DetectorData detectorData = ImportedThreePeaks();

			Assert.Equal(3, detectorData.peakList.Count);
			List<Peak> peaks = Filtered(detectorData);
			Assert.Equal(3, peaks.Count);
			for (int p = 0; p < 3; p++)
				Assert.InRange(peaks[p].Time, Peaks[p, 0] - 0.05, Peaks[p, 0] + 0.05);
		}

		[Fact]
		public void RaisingMinPeakArea_RemovesTheSmallestPeak()
		{
			DetectorData detectorData = DetectorDataOfSamples(NewSequence())[0];
			detectorData.pRCS.MinPeakArea = 100;
			Import(detectorData, WriteChromatogram(8, 0.02, 0, true));

			List<Peak> peaks = Filtered(detectorData);
			Assert.Equal(2, peaks.Count);
			Assert.True(peaks.TrueForAll(p => p.Time < 5));
		}

		[Fact]
		public void LoweringMaxPeakHeight_RemovesTheHighestPeak()
		{
			DetectorData detectorData = DetectorDataOfSamples(NewSequence())[0];
			detectorData.pRCS.MaxPeakHeight = 30;
			Import(detectorData, WriteChromatogram(8, 0.02, 0, true));

			List<Peak> peaks = Filtered(detectorData);
			Assert.Equal(2, peaks.Count);
			Assert.True(peaks.TrueForAll(p => p.Time > 3));
		}

		[Fact]
		public void ExcludedRange_RemovesThePeakInside()
		{
			DetectorData detectorData = DetectorDataOfSamples(NewSequence())[0];
			var range = new ExcludedRange_PRCS(detectorData.pRCS.excludedRange_PRCSList);
			detectorData.pRCS.excludedRange_PRCSList.Add(range);
			range.EndTime = 4.5f;
			range.BeginTime = 3.5f;
			Import(detectorData, WriteChromatogram(8, 0.02, 0, true));

			List<Peak> peaks = Filtered(detectorData);
			Assert.Equal(2, peaks.Count);
			Assert.True(peaks.TrueForAll(p => p.Time < 3.5 || p.Time > 4.5));
		}

		[Fact]
		public void TimeFiltersAdd_TheGridTakesInTheNewRangeAtOnce()
		{
			Sequence sequence = NewSequence();
			var timeFilters = new PeakTimeFilters_PRCS_UserControl();
			timeFilters.detectorData = DetectorDataOfSamples(sequence)[0];
			timeFilters.mainForm = (MainForm)sequence.Get_ParentObject("MainForm");
			using (var host = new Form())
			{
				host.Controls.Add(timeFilters);
				host.Show();
				var add = (Button)typeof(PeakTimeFilters_PRCS_UserControl).GetField("simpleButton_Add", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(timeFilters);
				add.PerformClick();
				for (int i = 0; i < 5; i++) Application.DoEvents();

				Assert.Single(timeFilters.detectorData.pRCS.excludedRange_PRCSList);
				Assert.Equal(0, timeFilters.gridView_ExcludedRange_PRCSList.FocusedRowHandle);	// the row that Remove acts on
			}
		}

		[Fact]
		public void PeakCountLimit_HoldsWithinOnePass()
		{
			DetectorData detectorData = DetectorDataOfSamples(NewSequence())[0];
			typeof(DetectorData).GetField("peakList_CountLimit", BindingFlags.NonPublic | BindingFlags.Instance)
				.SetValue(detectorData, 2);
			Import(detectorData, WriteChromatogram(8, 0.02, 0, true));

			Assert.Equal(2, Filtered(detectorData).Count);
		}

		[Fact]
		public void Conditioning_ShiftsTheTimesOfTheLastPointsToo()
		{
			DetectorData detectorData = DetectorDataOfSamples(NewSequence())[0];
			detectorData.detectorCondition.TimeOffSet = 30; // s
			Import(detectorData, WriteChromatogram(8, 0.02, 0, true));

			DetectorPointList raw = detectorData.detectorPointList_Raw, conditioned = detectorData.detectorPointList_Conditioned;
			Assert.Equal(raw[raw.Count - 1].Time + 0.5f, conditioned[conditioned.Count - 1].Time, 4);
			Assert.Equal(raw[raw.Count - 2].Time + 0.5f, conditioned[conditioned.Count - 2].Time, 4);
		}

		[Fact]
		public void NoiseDetection_WithAutoRead_FillsAmplitudeFrequencyAndDrift()
		{
			DetectorData detectorData = Import(DetectorDataOfSamples(NewSequence())[0], WriteChromatogram(1.5, 1, 4, false));
			detectorData.pRCS.AutoReadDataWhileStart_NoiseAndDrift = true;
			((GUI_TimeProgram)detectorData.Get_ParentObject("GUI_TimeProgram")).runDateTime = DateTime.Now.AddHours(-1);

			detectorData.Initial_NoiseDetection();
			detectorData.DO_NoiseDetection();
			detectorData.Finalize_NoiseDetection(detectorData.pRCS.AutoReadDataWhileStart_NoiseAndDrift);

			Assert.True(detectorData.pRCS.NoiseAmplititude > 0.5f);
			Assert.NotEqual(30f, detectorData.pRCS.NoiseFrequency);
			Assert.True(detectorData.pRCS.BaseLineDrift > 0); // uses FactorAutoRead_BaseLineDrift (1), not the old drift (0)
		}

		[Fact]
		public void CopyPaste_CarriesOneGroupThroughTheClipboardFile()
		{
			// As the Copy/Paste handlers of the peak-filter controls do: the whole PRCS is written,
			// a PRCS without parent reads it, and one group is copied.
			DetectorData source = DetectorDataOfSamples(NewSequence())[0];
			source.pRCS.MinPeakTime = 1.5f;
			source.pRCS.excludedRange_PRCSList.Add(new ExcludedRange_PRCS(source.pRCS.excludedRange_PRCSList));
			source.pRCS.MinPeakArea = 42;
			var stream = new MemoryStream();
			var formatter = new BinaryFormatter();
			source.pRCS.Serialize(stream, formatter);
			stream.Position = 0;
			PRCS pRCS_Fake = new PRCS(null);
			pRCS_Fake.DeSerialize(stream, formatter);
			PRCS target = new PRCS(null);
			target.CopyFrom_PeakTimeFilters(pRCS_Fake);

			Assert.Equal(stream.Length, stream.Position);
			Assert.Equal(1.5f, target.MinPeakTime);
			Assert.Equal(1, target.excludedRange_PRCSList.Count);
			Assert.NotSame(source.pRCS.excludedRange_PRCSList[0], target.excludedRange_PRCSList[0]);
			Assert.NotEqual(42f, target.MinPeakArea);
		}

		[Fact]
		public void ApplyToAllSamples_CarriesTheSizeFilters()
		{
			Sequence sequence = NewSequence();
			List<DetectorData> all = DetectorDataOfSamples(sequence);
			all[0].pRCS.MinPeakArea = 77;

			sequence.CopyFrom_PeakSizeFilters(all[0]);

			Assert.True(all.Count > 1);
			Assert.Equal(77f, DetectorDataOfSamples(sequence)[all.Count - 1].pRCS.MinPeakArea);
		}

		[Fact]
		public void Settings_SurviveSaveAndOpen()
		{
			Sequence sequence = NewSequence();
			DetectorData detectorData = DetectorDataOfSamples(sequence)[0];
			detectorData.pRCS.MinPeakArea = 55;
			detectorData.pRCS.NoiseFrequency = 12;
			detectorData.pRCS.excludedRange_PRCSList.Add(new ExcludedRange_PRCS(detectorData.pRCS.excludedRange_PRCSList));
			detectorData.pRCS.excludedRange_PRCSList[0].EndTime = 7;
			sequence.Serialize(sequence.Name, "", true);

			Sequence opened = new Sequence(sequence.mainForm, Standards.enum_Usage.LCGC);
			Assert.True(opened.DeSerialize(sequence.Name, false));
			PRCS pRCS = DetectorDataOfSamples(opened)[0].pRCS;

			Assert.Equal(55f, pRCS.MinPeakArea);
			Assert.Equal(12f, pRCS.NoiseFrequency);
			Assert.Equal(7f, pRCS.excludedRange_PRCSList[0].EndTime);
		}

		[Fact]
		public void UpdateSlopes_PutsNoiseInsideTheBandAroundTheDrift()
		{
			PRCS pRCS = new PRCS(null);
			pRCS.NoiseAmplititude = 0.5f;
			pRCS.NoiseFrequency = 30;
			pRCS.BaseLineDrift = 6;
			pRCS.UpdateSlopes();

			// Drift 6 mV/min is 0.1 mV/s; the steepest slope of sine noise of 0.5 mV between nodes
			// 2 s apart is pi/2 * 0.25 mV/s.
			double noiseSlope = Math.PI / 2 * 0.5 * 30 / 60;
			Assert.True(pRCS.BeginSlope > 0.1 + noiseSlope);
			Assert.True(pRCS.EndSlope < 0.1 - noiseSlope);
			Assert.Equal(0.1f, (pRCS.BeginSlope + pRCS.EndSlope) / 2, 4);
		}
	}
}
