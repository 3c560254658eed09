/*
 * Tests the calibration code of ChromManager by driving it the way the application does. Each test
 * builds a sequence saved to a fresh temporary folder and marks plate positions as standards or
 * unknowns. It then writes synthetic Gaussian chromatograms as tab-separated text files, imports
 * them, and averages each sample's metadata. Levels are set next, the curve is fitted, and the
 * assays are calculated. The order matters: components come before
 * CheckToUpdate_stdComponetList_Calculations, imports before UpdateAll_MetaData, and levels before
 * the curve update. Tests that open modal dialogs answer them from a Windows Forms timer that
 * fires while the dialog's message loop runs.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ChromManager;
using Xunit;
using static ChromManager.Tests.Handlers;

namespace ChromManager.Tests
{
	/// <summary>
	/// Standards and calibration: components and levels, the linear fit, amounts of unknowns with
	/// calculation factors, and the GPC fit with the molecular weights of an unknown. Every
	/// sequence is built through the program's own code with imported text chromatograms.
	/// </summary>
	public class CalibrationTests
	{
		/// <summary>
		/// Uses a GUID-named folder under the temp path so tests never share files. The folder is
		/// passed on to UsedSample, which creates and deserializes each sample's calculations in
		/// it.
		/// </summary>
		static Sequence NewSavedSequence(MainForm mainForm, Standards.enum_Usage usage, out string folder)
		{
			folder = Path.Combine(Path.GetTempPath(), "cal_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			var sequence = new Sequence(mainForm, usage);
			sequence.Serialize(folder, "", true);
			return sequence;
		}

		/// <summary>Gaussian peaks (sigma 0.05 min) at the given times and heights on a flat baseline, 0-8 min.</summary>
		static string Chromatogram(double[] times, double[] heights)
		{
			// Samples 0 to 8 min in steps of 1/300 min, giving about 2400 points. A ripple of at
			// most ±0.01 is added so the baseline is not exactly flat.
			var text = new StringBuilder();
			for (int i = 0; i * (1.0 / 300) <= 8; i++)
			{
				double t = i * (1.0 / 300), y = 0.01 * Math.Sin(i);
				for (int p = 0; p < times.Length; p++)
					y += heights[p] * Math.Exp(-0.5 * Math.Pow((t - times[p]) / 0.05, 2));
				// Invariant culture keeps the decimal point a dot on any machine locale, so the
				// importer reads the same numbers everywhere.
				text.Append(t.ToString("F5", CultureInfo.InvariantCulture)).Append('\t')
					.Append(y.ToString("F4", CultureInfo.InvariantCulture)).Append("\r\n");
			}
			// A new GUID file per call, so imports of different samples within one test never
			// overwrite each other.
			string path = Path.Combine(Path.GetTempPath(), "cal_" + Guid.NewGuid().ToString("N") + ".txt");
			File.WriteAllText(path, text.ToString());
			return path;
		}

		/// <summary>A plate position in use, marked Standard or Unknown as the calculations tab does.</summary>
		static Sample UsedSample(MainForm mainForm, Sequence sequence, int index, Calculations.enum_Usage usage, string folder)
		{
			// The index is a plate position in the sequence's step list, and the test relies on it
			// holding a Sample.
			Sample sample = (Sample)sequence.stepList[index];
			sample.Exist = true;
			// The name is the usage plus the index, e.g. "Standard1" or "Unknown3".
			sample.Name = usage + index.ToString();
			sample.CheckToCreateDefaultMembers();
			// Calculations must exist before the usage is set on the next line, so this call comes
			// first.
			sample.CheckToCreate_calculations_And_CheckToDeSerializeFromIdle(folder);
			sample.calculations.Usage = mainForm.phraseList.GetPhrase_enum_Usage_Calculations(usage);
			return sample;
		}

		static DetectorData DetectorDataOf(Sample sample)
		{
			// Always the first run, the first time program and the first detector. Tests with a
			// second run index sampleRunList themselves.
			return sample.sampleRunList[0].runnableSectionList.Get_GUI_TimeProgram(0).detectorDataList[0];
		}

		static void Import(Sample sample, string path)
		{
			DetectorData detectorData = DetectorDataOf(sample);
			detectorData.importRawData_FilaPathName = path;
			detectorData.ImportRawData();
		}

		static StdComponet AddComponent(Sequence sequence, float time, string name)
		{
			// This template normally carries the dialog's "apply to all" choices. Passing a fresh
			// one means no dialog is needed.
			StdComponet applyToAll = new StdComponet(null); // the dialog's "apply to all" template: no dialog
			bool fixedTimeRange = false;
			// Passing -1 and -1 for the range leaves the component without an explicit time
			// window, unlike the 1.8 to 2.2 range used in the dialog test.
			return sequence.standards.Add_StdComponet(time, name, -1, -1, 1, ref applyToAll, ref fixedTimeRange);
		}

		/// <summary>Answers the program's modal dialogs while a handler waits on one.</summary>
		static Timer Answer(Action<Form> answer)
		{
			// Because this is a Windows Forms timer, its Tick runs on the UI thread even while a
			// modal dialog is showing. That is how the answer reaches a dialog the handler is
			// blocked on.
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				// Open forms are copied into an ArrayList first, because answering may close a
				// form and change Application.OpenForms during the loop.
				foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
					if (form.Modal && form.Visible && !form.IsDisposed) answer(form);
			};
			timer.Start();
			return timer;
		}

		static T Bare<T>()
		{
			// Builds the object without running any constructor, so every field starts at its
			// default. Callers then set only the fields the handler under test reads.
			return (T)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(T));
		}

		/// <summary>
		/// Standards Std2 (conc 10, peak height 40) and Std3 (conc 20, height 80) of component "A"
		/// at 2 min, and the unknown Unk4 (height 60): imported, averaged, levels set, curve fitted
		/// and the unknowns calculated.
		/// </summary>
		static Sample CalibratedLcgc(MainForm mainForm, out Sequence sequence, out StdComponet component)
		{
			string folder;
			// With heights 40 and 80 at concentrations 10 and 20, the response is proportional to
			// concentration. The unknown's height of 60 therefore maps to 15.
			sequence = NewSavedSequence(mainForm, Standards.enum_Usage.LCGC, out folder);
			Sample std10 = UsedSample(mainForm, sequence, 1, Calculations.enum_Usage.Standard, folder);
			Sample std20 = UsedSample(mainForm, sequence, 2, Calculations.enum_Usage.Standard, folder);
			Sample unknown = UsedSample(mainForm, sequence, 3, Calculations.enum_Usage.Unknown, folder);
			component = AddComponent(sequence, 2.0f, "A");
			// Creates the per-sample component rows. It must run after the component is added and
			// before the imports, so each sample's calculations include component A.
			sequence.CheckToUpdate_stdComponetList_Calculations(null, true, null);

			Import(std10, Chromatogram(new[] { 2.0 }, new[] { 40.0 }));
			Import(std20, Chromatogram(new[] { 2.0 }, new[] { 80.0 }));
			Import(unknown, Chromatogram(new[] { 2.0 }, new[] { 60.0 }));
			// Averages each sample's runs, which the curve update and the assay calculation then
			// read.
			foreach (Sample sample in new[] { std10, std20, unknown })
				sample.UpdateAll_MetaData(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, false, null);

			// The levels, as the per-sample concentration cells of the standard samples set them.
			std10.calculations.stdComponetList[component.IndexInList].Conc_StdSamples = 10;
			std20.calculations.stdComponetList[component.IndexInList].Conc_StdSamples = 20;
			// Fits the line only after both levels are set. Calling it earlier would fit fewer
			// than two points.
			sequence.standards.UpdateOneStandardCurve(component);
			sequence.standards.CalculateAssay_Samples(component, false, null);
			return unknown;
		}

		/// <summary>The components A (2 min) and B (5 min) and the unknown Unknown3 of two runs.</summary>
		static Sample UnknownOfTwoRuns(MainForm mainForm, out Sequence sequence, out StdComponet[] components, out string folder)
		{
			sequence = NewSavedSequence(mainForm, Standards.enum_Usage.LCGC, out folder);
			Sample unknown = UsedSample(mainForm, sequence, 3, Calculations.enum_Usage.Unknown, folder);
			unknown.CheckToAddOrRemoveSampleRun(2);
			components = new[] { AddComponent(sequence, 2.0f, "A"), AddComponent(sequence, 5.0f, "B") };
			sequence.CheckToUpdate_stdComponetList_Calculations(null, true, null);
			return unknown;
		}

		static Peak AveragedPeak(Sample sample, StdComponet component)
		{
			return sample.calculations.stdComponetList[component.IndexInList].peakList[0];
		}

		[Fact]
		public void TwoLevels_FitTheLine_TheCurveShowsTwoPointsOnIt_AndTheUnknownGetsItsAmount()
		{
			Sequence sequence;
			StdComponet component;
			Sample unknown = CalibratedLcgc(new MainForm(), out sequence, out component);

			Assert.Equal(2, component.stdLevelList.Count);
			Assert.True(component.allReferred_peak_Averaged_AveragedReady);
			// With exactly two levels, any straight fit passes through both points, so the
			// correlation is 1 regardless of the areas.
			Assert.Equal(1.0, component.regressionMethod.regCo_ByArea, 4);

			CaliCurve.DetectorData curve = sequence.standards.caliCurveList_ByArea[component.IndexInList];
			int points = 0;
			for (int i = 0; i < curve.detectorPointList.Count; i++)
			{
				CaliCurve.DetectorPoint point = curve.detectorPointList[i];
				// Every plotted point must lie on the fitted line to one decimal. The point's time
				// field is used here as the curve's x value.
				Assert.Equal(component.regressionMethod.GetCalibrated_MetaData_ByArea(point.time), point.response, 1);
				// Only the icons marked ForStdPoints are counted. They should equal the two
				// levels, while the other points just trace the line.
				if (point.caliIconUsage == CaliCurve.DisplayedCurve.enum_CaliIconUsage.ForStdPoints) points++;
			}
			Assert.Equal(2, points);

			// The amount: 15 between the levels 10 and 20, by area and by height, per run and averaged.
			Peak averaged = AveragedPeak(unknown, component);
			Assert.Equal(15.0, averaged.Assay_ByArea_Averaged, 1);
			Assert.Equal(15.0, averaged.Assay_ByHeight_Averaged, 1);
			Assert.False(averaged.ExtraPolated_ByArea);
			// Looks up the run's own peak by the component's randomID, to check that the per-run
			// amount matches the averaged one.
			Peak runPeak = DetectorDataOf(unknown).peakList.GetPeak_randomID_StdComponet(component.randomID);
			Assert.Equal(15.0, runPeak.Assay_ByArea, 1);
			// The displayed cell must be the averaged value formatted with two fraction digits,
			// e.g. "15.00".
			Assert.Equal(averaged.Assay_ByArea_Averaged.ToString("N2", CultureInfo.InvariantCulture),
				unknown.GetDisplayedPeakPropertyString(new DisplayedPeakProperty(null, "Assay_ByArea_Averaged") { fractionDigits = 2 }, 0, component));
		}

		[Fact]
		public void TwoComponents_ThreeLevels_TheUnknownsTwoRunsGetAmountsFromEachCurve()
		{
			string folder;
			Sequence sequence;
			StdComponet[] components;
			MainForm mainForm = new MainForm();
			Sample unknown = UnknownOfTwoRuns(mainForm, out sequence, out components, out folder);

			// S1 to S3: A (height 4 x level) and B (2 x level) at the levels 10, 20 and 40; the
			// unknown's two runs. Areas [sample, component], the unknown's runs as samples 3 and 4.
			float[] levels = { 10, 20, 40 };
			// Rows 0 to 2 are the standards S1 to S3; rows 3 and 4 are the unknown's first and
			// second runs. Columns are components A and B.
			double[,] areas = new double[5, 2];
			for (int s = 0; s < 5; s++)
			{
				Sample sample = s < 3 ? UsedSample(mainForm, sequence, s, Calculations.enum_Usage.Standard, folder) : unknown;
				// Standards use their only run. The unknown uses run s − 3, so s = 3 maps to run 0
				// and s = 4 to run 1.
				DetectorData detectorData = sample.sampleRunList[s < 3 ? 0 : s - 3].runnableSectionList.Get_GUI_TimeProgram(0).detectorDataList[0];
				detectorData.importRawData_FilaPathName = Chromatogram(new[] { 2.0, 5.0 },
					s < 3 ? new[] { 4.0 * levels[s], 2.0 * levels[s] } : s == 3 ? new[] { 100.0, 30.0 } : new[] { 104.0, 28.0 });
				detectorData.ImportRawData();
				for (int c = 0; c < 2; c++)
					areas[s, c] = detectorData.peakList.GetPeak_randomID_StdComponet(components[c].randomID).Area;
				sample.UpdateAll_MetaData(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, false, null);
				// The s < 3 test in the loop condition means only standard samples get
				// concentration cells; the unknown's rows are left unset.
				for (int c = 0; s < 3 && c < 2; c++)
					sample.calculations.stdComponetList[c].Conc_StdSamples = levels[s];   // the standard sample's concentration cells
			}
			sequence.standards.UpdateAllStandardCurve();
			// A null component calculates every component's assays.
			sequence.standards.CalculateAssay_Samples(null, false, null);
			sequence.stdComponetList_SummaryReport.UpdateAs_Standards();	// as Data > Summary Report opens

			for (int c = 0; c < 2; c++)
			{
				// By hand: the least-squares line of level on area through the three standards.
				double sx = 0, sy = 0, sxx = 0, sxy = 0;
				for (int s = 0; s < 3; s++)
				{
					sx += areas[s, c]; sy += levels[s]; sxx += areas[s, c] * areas[s, c]; sxy += areas[s, c] * levels[s];
				}
				// The ordinary least-squares slope, (nΣxy − ΣxΣy)/(nΣx² − (Σx)²), with n = 3,
				// followed by the intercept through the means.
				double slope = (3 * sxy - sx * sy) / (3 * sxx - sx * sx), intercept = (sy - slope * sx) / 3;
				double run1 = intercept + slope * areas[3, c], run2 = intercept + slope * areas[4, c];
				// The sample standard deviation of two values, with n − 1 = 1, reduces to |a −
				// b|/√2. For A's 25 and 26 that gives about 0.707.
				double mean = (run1 + run2) / 2, sd = Math.Abs(run1 - run2) / Math.Sqrt(2);
				Peak averaged = AveragedPeak(unknown, components[c]);
				Assert.Equal(mean, averaged.Assay_ByArea_Averaged, 2);
				Assert.Equal(sd, averaged.Assay_ByArea_SD, 2);
				Assert.Equal(100 * sd / mean, averaged.Assay_ByArea_RSD, 2);

				// The Calibration Curve view's curve goes through the three levels; the summary
				// report's row of the unknown holds the averaged amount.
				CaliCurve.DetectorData curve = sequence.standards.caliCurveList_ByArea[c];
				int points = 0;
				for (int i = 0; i < curve.detectorPointList.Count; i++)
					if (curve.detectorPointList[i].caliIconUsage == CaliCurve.DisplayedCurve.enum_CaliIconUsage.ForStdPoints) points++;
				Assert.Equal(3, points);
				for (int i = 0; i < sequence.displayedPeakPropertyList_SummaryReport.Count; i++)
					sequence.displayedPeakPropertyList_SummaryReport[i].Selected = sequence.displayedPeakPropertyList_SummaryReport[i].propertyName == "Assay_ByArea_Averaged";
				Assert.Equal(mean, double.Parse(unknown.GetValueString_SummaryReport(c), CultureInfo.InvariantCulture), 2);
			}
		}

		[Fact]
		public void TwoRunsImported_ThePercentsAveragedAreTheMeanOfTheRunsPercents()
		{
			string folder;
			Sequence sequence;
			StdComponet[] components;
			MainForm mainForm = new MainForm();
			// The components are not calibrated here; only area and height percents are compared.
			Sample unknown = UnknownOfTwoRuns(mainForm, out sequence, out components, out folder);

			// Each run imported as the run window's Import raw data does it: the peak search alone.
			float[,] percentArea = new float[2, 2], percentHeight = new float[2, 2];
			for (int r = 0; r < 2; r++)
			{
				DetectorData detectorData = unknown.sampleRunList[r].runnableSectionList.Get_GUI_TimeProgram(0).detectorDataList[0];
				detectorData.importRawData_FilaPathName = Chromatogram(new[] { 2.0, 5.0 }, r == 0 ? new[] { 100.0, 30.0 } : new[] { 60.0, 50.0 });
				// No UpdateAll_MetaData is called after the import. The averaged values are read
				// only after the calculations call further down.
				detectorData.ImportRawData();
				for (int c = 0; c < 2; c++)
				{
					Peak peak = detectorData.peakList.GetPeak_randomID_StdComponet(components[c].randomID);
					percentArea[r, c] = peak.percentArea;
					percentHeight[r, c] = peak.percentHeight;
				}
			}

			// The averaged percents asserted below are read after this call on the sample's
			// folder.
			unknown.CheckToCreate_calculations_And_CheckToDeSerializeFromIdle(folder);
			for (int c = 0; c < 2; c++)
			{
				Peak averaged = AveragedPeak(unknown, components[c]);
				Assert.Equal((percentArea[0, c] + percentArea[1, c]) / 2, averaged.PercentArea_Averaged, 2);
				Assert.Equal((percentHeight[0, c] + percentHeight[1, c]) / 2, averaged.PercentHeight_Averaged, 2);
				// Compared exactly: the component row's PercentArea must be the very same float as
				// the averaged value.
				Assert.Equal(averaged.PercentArea_Averaged, unknown.calculations.stdComponetList[c].PercentArea);	// the column a one-run sample's grid shows
			}
		}

		[Fact]
		public void AnUnknownWithoutTheFirstComponentsPeak_LeavesTheComponentsNumbers()
		{
			Sequence sequence;
			StdComponet[] components;
			string folder;
			Sample unknown = UnknownOfTwoRuns(new MainForm(), out sequence, out components, out folder);
			// Nothing elutes at A's 2 min. B's peak at 5 min comes first, and the 7 min peak
			// matches no component.
			Import(unknown, Chromatogram(new[] { 5.0, 7.0 }, new[] { 40.0, 20.0 }));	// B's peak, then a peak of no component
			Assert.Equal(2, components[1].IndexInList_1_Based);	// the "#" of the components' grid
		}

		[Fact]
		public void UnknownFactor_MultipliesOrDividesTheResponseBeforeTheCurve()
		{
			Sequence sequence;
			StdComponet component;
			MainForm mainForm = new MainForm();
			Sample unknown = CalibratedLcgc(mainForm, out sequence, out component);
			Peak averaged = AveragedPeak(unknown, component);
			RegressionMethod fit = component.regressionMethod;

			// A factor for all components of all unknowns, as the unknowns' factor list adds it (1).
			CalcFactor dilution = new CalcFactor(sequence.calcFactorList_Unknown);
			sequence.calcFactorList_Unknown.Add(dilution);
			dilution.applyType = CalcFactor.enum_ApplyType.ToAllStdComponetsOfAllUnknowns;
			// The -1 passes no particular factor index when adding a factor.
			sequence.calcFactorList_Unknown.PropagateCalcFactor(dilution, Standards.enum_PropagateCalcFactor.Add, -1);

			// Its cell in the unknown's row of the calculations grid set to 2: x2 on the response.
			StdComponetList_Calculations_UserControl calculationsGrid = Bare<StdComponetList_Calculations_UserControl>();
			calculationsGrid.sequence = sequence;
			calculationsGrid.mainForm = mainForm;
			calculationsGrid.stdComponetList = unknown.calculations.stdComponetList;
			var view = new DevExpress.XtraGrid.Views.Grid.GridView();
			var gridControl = new DevExpress.XtraGrid.GridControl();
			gridControl.MainView = view;
			gridControl.DataSource = calculationsGrid.stdComponetList;
			// CalcFactor_0 is the column of the first factor in the unknowns' list, which is the
			// one added above.
			view.FocusedColumn = view.Columns["CalcFactor_0"];
			// The row handle equals the component's index, because the grid's data source is this
			// sample's component list in order.
			view.FocusedRowHandle = component.IndexInList;
			var edit = new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs(2.0);
			// Runs the grid's validating handler by name with the value 2 as typed. A valid value
			// is expected to reach the calculations.
			Call(calculationsGrid, "On_ValidatingEditor_bandedGridView_StdComponetList_Calculations", view, edit);
			Assert.True(edit.Valid);
			Assert.Equal(fit.GetCalibrated_Conc_ByArea(2 * averaged.Area_Averaged), averaged.Assay_ByArea_Averaged, 2);
			// The area doubles to match a height of 120, which on the 10-per-40-height line gives
			// 30.
			Assert.Equal(30.0, averaged.Assay_ByArea_Averaged, 0);

			// Switched to divide in the factor list: the response is halved instead.
			dilution.toMultiplyOrDevide = false;
			// Index 0 is the factor changed. Halving the area gives the amount of a height-30
			// peak, which is 7.5.
			sequence.calcFactorList_Unknown.PropagateCalcFactor(dilution, Standards.enum_PropagateCalcFactor.ToMultiplyOrDevide, 0);
			Assert.Equal(fit.GetCalibrated_Conc_ByArea(averaged.Area_Averaged / 2), averaged.Assay_ByArea_Averaged, 2);

			// A factor of 0 is refused.
			edit = new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs(0.0);
			Call(calculationsGrid, "On_ValidatingEditor_bandedGridView_StdComponetList_Calculations", view, edit);
			// A factor of 0 fails validation, which blocks multiplying to zero or dividing by
			// zero.
			Assert.False(edit.Valid);
			gridControl.Dispose();
		}

		[Fact]
		public void Fit_OneLevel_GoesThroughTheOrigin()
		{
			Sequence sequence;
			StdComponet component;
			Sample unknown = CalibratedLcgc(new MainForm(), out sequence, out component);
			// Level index 1 is the 20 level, as the assertion below that area10 maps to 10 shows.
			// Only level 10 remains.
			component.stdLevelList[1].IncludedForCalc = false;
			sequence.standards.UpdateOneStandardCurve(component);

			Assert.True(component.regressionMethod.ForcedToZero);
			Assert.Equal(0.0, component.regressionMethod.GetCalibrated_Conc_ByArea(0), 3);
			// With one level, the largest area on the curve is the area of that single standard.
			float area10 = component.regressionMethod.metaData_Max_ByArea;
			Assert.Equal(10.0, component.regressionMethod.GetCalibrated_Conc_ByArea(area10), 2);

			// The unknown (height 60) now lies beyond the only level: extrapolated.
			sequence.standards.CalculateAssay_Samples(component, false, null);
			Peak averaged = AveragedPeak(unknown, component);
			Assert.True(averaged.ExtraPolated_ByArea);
			// The line through the origin and the 10 level maps height 60 to 15, as before. But 60
			// is above the only level's 40, so the result is flagged as extrapolated.
			Assert.Equal(15.0, averaged.Assay_ByArea_Averaged, 0);
		}

		[Fact]
		public void ComponentDialog_ClickOnTheChosenFixedTimeRange_KeepsIt()
		{
			string folder;
			MainForm mainForm = new MainForm();
			Sequence sequence = NewSavedSequence(mainForm, Standards.enum_Usage.LCGC, out folder);
			StdComponet applyToAll = new StdComponet(null);
			bool fixedTimeRange = false;
			// Unlike AddComponent, this gives an explicit 1.8 to 2.2 min window.
			StdComponet component = sequence.standards.Add_StdComponet(2.0f, "A", 1.8f, 2.2f, 1, ref applyToAll, ref fixedTimeRange);
			component.FixedTimeRange = true;
			Assert.True(component.FixedTimeRange);

			using (var form = new Add_StdComponet_Form(component))
			{
				form.mainForm = mainForm;
				form.Show();
				// The radio button is a private field, so it is read by reflection.
				var fixedRange = (RadioButton)typeof(Add_StdComponet_Form).GetField("radioButton_FixedTimeRange", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
				fixedRange.PerformClick();	// the user clicks the mode already chosen

				Assert.True(fixedRange.Checked);
			}
			Assert.True(component.FixedTimeRange);
		}

		[Fact]
		public void Chromatogram_AddToStandardComponentList_AddsTheUnmatchedPeakAndTheLevelsOfTheRows()
		{
			string folder;
			MainForm mainForm = new MainForm();
			Sequence sequence = NewSavedSequence(mainForm, Standards.enum_Usage.LCGC, out folder);
			Sample standard = UsedSample(mainForm, sequence, 0, Calculations.enum_Usage.Standard, folder);
			StdComponet a = AddComponent(sequence, 2.0f, "A");
			sequence.CheckToUpdate_stdComponetList_Calculations(null, true, null);
			Import(standard, Chromatogram(new[] { 2.0, 4.0 }, new[] { 40.0, 20.0 }));
			DetectorData detectorData = DetectorDataOf(standard);
			Peak peakAt4 = null;
			for (int i = 0; i < detectorData.peakList.Count; i++)
			{
				Peak peak = detectorData.peakList[i];
				// Only peaks whose function is Filtered are selected and searched, so other
				// entries in the list are skipped.
				if (peak.function != Peak.enum_SupportedFunctions.Filtered) continue;
				peak.Selected = true;	// both peaks selected on the curve
				// A tolerance of 0.05 min, one sigma, accepts the found apex of the 4 min peak.
				if (Math.Abs(peak.Time - 4.0) < 0.05) peakAt4 = peak;
			}
			Assert.NotNull(peakAt4);
			var host = new Form();
			var pictureBox = new PictureBox();
			host.Controls.Add(pictureBox);
			// Gives the picture box a shown parent window, as the curve has on screen.
			host.Show();
			var tag = new PictureBox_DetectorCurve_Tag(pictureBox);
			tag.sequence = sequence;
			tag.detectorData = detectorData;
			tag.detectorDataList = standard.sampleRunList[0].runnableSectionList.Get_GUI_TimeProgram(0).detectorDataList;

			string matchedName = null;
			var answered = new System.Collections.Generic.HashSet<Form>();
			Timer timer = Answer(form =>
			{
				// Answers each dialog only once, since the timer ticks every 200 ms while the
				// dialog stays open.
				if (!answered.Add(form)) return;
				// Posts the answer to run after the tick returns, instead of clicking inside the
				// tick handler.
				form.BeginInvoke((MethodInvoker)delegate
				{
					AddToStandardComponentList_Form rows = form as AddToStandardComponentList_Form;
					if (rows != null)
					{
						// Row 0 is the 2 min peak matched to A and gets level 10. Row 1 is the
						// unmatched 4 min peak and gets level 5.
						matchedName = rows.stdLevel_AddToStandardList[0].Name;
						rows.stdLevel_AddToStandardList[0].Conc = 10;
						rows.stdLevel_AddToStandardList[1].Conc = 5;
						rows.simpleButton_OK.PerformClick();
					}
					else if (form is Add_StdComponet_Form) ((Add_StdComponet_Form)form).simpleButton_OK.PerformClick();
					else form.Close();
				});
			});
			// The handler blocks on its modal dialogs until the timer has answered them.
			Call(tag, "barButtonItem_AddToStandardComponentList_ItemClick", null, null);
			// The timer is disposed after the handler returns so it cannot answer a later test's
			// forms.
			timer.Dispose();
			host.Dispose();

			Assert.Equal("A", matchedName);	// the 2-min peak's row names "A"
			Assert.Equal(2, sequence.standards.stdComponetList.Count);
			StdComponet b = sequence.standards.stdComponetList[1];
			Assert.Equal(peakAt4.randomID_StdComponet, b.randomID);
			Assert.Equal(10f, a.stdLevelList[0].conc);
			Assert.Equal(standard.randomID, a.stdLevelList[0].randomID_Sample);
			Assert.Equal(5f, b.stdLevelList[0].conc);
			Assert.Equal(standard.randomID, b.stdLevelList[0].randomID_Sample);
			// A single level leaves a line through the origin, as in
			// Fit_OneLevel_GoesThroughTheOrigin.
			Assert.True(a.allReferred_peak_Averaged_AveragedReady);	// one level: a line through the origin
			Assert.True(a.regressionMethod.ForcedToZero);
			Assert.Equal(2, b.IndexInList_1_Based);	// the "#" of the components' grid
		}

		[Fact]
		public void AddToStandardComponentList_TheGridRefusesAConcentrationThatIsNoNumber()
		{
			string folder;
			MainForm mainForm = new MainForm();
			Sequence sequence = NewSavedSequence(mainForm, Standards.enum_Usage.LCGC, out folder);
			Sample standard = UsedSample(mainForm, sequence, 0, Calculations.enum_Usage.Standard, folder);
			Import(standard, Chromatogram(new[] { 2.0 }, new[] { 40.0 }));
			DetectorData detectorData = DetectorDataOf(standard);
			for (int i = 0; i < detectorData.peakList.Count; i++) detectorData.peakList[i].Selected = true;
			// No window hosts this picture box, and the form is shown directly rather than
			// modally.
			var tag = new PictureBox_DetectorCurve_Tag(new PictureBox());
			tag.sequence = sequence;
			tag.detectorData = detectorData;
			tag.detectorDataList = standard.sampleRunList[0].runnableSectionList.Get_GUI_TimeProgram(0).detectorDataList;
			using (var form = new AddToStandardComponentList_Form(tag))
			{
				form.Show();
				// Keeps the concentration from before the edit, so the refused text can be shown
				// to change nothing.
				float conc = form.stdLevel_AddToStandardList[0].Conc;
				var view = form.gridView_StdLevel_AddToStandardList;
				view.FocusedRowHandle = 0;
				view.FocusedColumn = view.Columns["Conc"];
				view.ShowEditor();
				// "x1" does not parse as a number, so closing the editor must keep the old value.
				view.ActiveEditor.Text = "x1";	// typed, then Enter
				view.CloseEditor();
				Assert.Equal(conc, form.stdLevel_AddToStandardList[0].Conc);
			}
		}

		[Fact]
		public void Gpc_ThreeStandards_FitLogMpOnTime_AndGiveTheUnknownsMolecularWeights()
		{
			string folder;
			MainForm mainForm = new MainForm();
			Sequence sequence = NewSavedSequence(mainForm, Standards.enum_Usage.GPC, out folder);
			Assert.Equal(1, sequence.standards.caliCurveList_ByArea.Count);	// the GPC views' curve, empty
			// Calibrates against the position of each standard's peak.
			sequence.standards.gPCCaliType = Standards.enum_GPCCaliType.GPCCaliType_PeakPosition;
			Sample standard = UsedSample(mainForm, sequence, 0, Calculations.enum_Usage.Standard, folder);
			Sample unknown = UsedSample(mainForm, sequence, 1, Calculations.enum_Usage.Unknown, folder);

			// Three standards: Mp 100000 at 3 min, 10000 at 4 min, 1000 at 5 min (log Mp = 8 - t).
			double[] times = { 3.0, 4.0, 5.0 }, mp = { 100000, 10000, 1000 };
			StdComponet[] components = new StdComponet[3];
			for (int i = 0; i < 3; i++)
				components[i] = AddComponent(sequence, (float)times[i], "PS" + mp[i]);
			sequence.CheckToUpdate_stdComponetList_Calculations(null, true, null);
			Import(standard, Chromatogram(times, new[] { 50.0, 50.0, 50.0 }));
			// Matches the imported peaks to the three components by retention time before
			// averaging.
			DetectorDataOf(standard).UpdatePeakIdentification();
			standard.UpdateAll_MetaData(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, false, null);
			for (int i = 0; i < 3; i++)
				sequence.standards.AddOneStdLevel(components[i].IndexInList, (float)mp[i], standard.randomID);

			// The unknown: one peak at 4 min, its fixed range as an unknown component.
			Import(unknown, Chromatogram(new[] { 4.0 }, new[] { 30.0 }));
			StdComponet applyToAll = new StdComponet(null);
			// The template's fixed range carries the 3.5 to 4.5 min window to the unknown
			// component.
			applyToAll.fixedTimeRange = true;
			bool fixedTimeRange = false;
			sequence.standards.Add_StdComponet_GPCUnkown(4.0f, "P", 3.5f, 4.5f, 1, ref applyToAll, ref fixedTimeRange);
			DetectorDataOf(unknown).UpdatePeakIdentification();
			unknown.UpdateAll_MetaData(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, false, null);

			sequence.standards.UpdateStandardCurve_GPC();

			Assert.True(sequence.standards.AllReferred_peak_Averaged_AveragedReady_GPC);
			// The line log Mp = 8 − t has the value 8 at t = 0, which shows the fit is taken on
			// log Mp against time.
			Assert.Equal(8.0, sequence.standards.regressionMethod.GetCalibrated_Conc_ByArea(0), 1);
			Peak averaged = unknown.calculations.gPC_AveragedPeakListList[0][0];
			// The 4 min apex gives 10^(8 − 4) = 10000, accepted within ±500.
			Assert.InRange(averaged.gPC_Mp, 9500f, 10500f);
			// A symmetrical peak on a falling log M line: Mn < Mp-ish < Mw < Mz < Mz+1.
			Assert.True(averaged.gPC_Mn > 0 && averaged.gPC_Mn < averaged.gPC_Mw);
			Assert.True(averaged.gPC_Mw < averaged.gPC_Mz && averaged.gPC_Mz < averaged.gPC_Mz1);
			// MwDvdMn is the ratio Mw / Mn, checked to three decimals.
			Assert.Equal(averaged.gPC_Mw / averaged.gPC_Mn, averaged.gPC_MwDvdMn, 3);
		}
	}
}
