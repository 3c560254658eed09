/*
 * Drives the report designer's printed pages through the program's own classes. Sequences are
 * built in memory or saved to temp folders, a two-peak chromatogram is imported into a sample's
 * first detector, and displayed objects are added to a print module's first page. Display draws a
 * page into a bitmap and DarkPixels counts pixels darker than half brightness in a band, so text
 * and table rows are checked by looking at the image. Tests call Display once before
 * SetLocationRatio, so the page's margins rectangle, which the drawing sets, is laid out first.
 * Tests that need a list dialog go through NewDisplayedObject, whose timer answers each dialog
 * while its modal loop runs.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ChromManager;
using Xunit;

namespace ChromManager.Tests
{
	/// <summary>
	/// Printing and reports: the report designer's pages and objects on screen and on a printer,
	/// the peak tables, moving and sizing with the mouse, and the clipboard copy.
	/// Needs a printer (Mono's PageSettings throws InvalidPrinterException when none is installed).
	/// </summary>
	public class PrintingTests
	{
		/// <summary>
		/// Reads an instance field, public or not, by name through reflection, to reach designer
		/// controls the tests can't otherwise see.
		/// </summary>
		static T Field<T>(object owner, string name)
		{
			// If no field has that name, GetField gives null and GetValue throws
			// NullReferenceException; a field of another type throws InvalidCastException on the
			// cast.
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
		}

		/// <summary>Two Gaussian peaks (at 1 and 2.5 min) on a flat baseline, as a two-column text file.</summary>
		static string TwoPeaks()
		{
			var text = new StringBuilder();
			// Samples every 1/300 min, which is 5 points/s, from 0 to 4 min inclusive, giving 1201
			// lines.
			for (int i = 0; i * (1.0 / 300) <= 4; i++)
			{
				double t = i * (1.0 / 300);
				// Heights are 50 and 80 mV with sigma 0.05 min; 0.01*sin(i) adds a small ripple so
				// the baseline is not exactly flat.
				double y = 50 * Math.Exp(-0.5 * Math.Pow((t - 1.0) / 0.05, 2)) + 80 * Math.Exp(-0.5 * Math.Pow((t - 2.5) / 0.05, 2)) + 0.01 * Math.Sin(i);
				// Invariant culture keeps '.' as the decimal separator whatever the machine's
				// locale; each line is "time\tresponse" ending in CRLF.
				text.Append(t.ToString("F5", CultureInfo.InvariantCulture)).Append('\t').Append(y.ToString("F4", CultureInfo.InvariantCulture)).Append("\r\n");
			}
			// A GUID in the name keeps the files of repeated or parallel runs apart.
			string path = Path.Combine(Path.GetTempPath(), "prn_" + Guid.NewGuid().ToString("N") + ".txt");
			File.WriteAllText(path, text.ToString());
			return path;
		}

		/// <summary>A new LC/GC sequence saved to a new folder, as File > New does.</summary>
		static Sequence NewSavedSequence(MainForm mainForm)
		{
			// A fresh folder per call keeps the saved sequences of different tests from sharing
			// files.
			string folder = Path.Combine(Path.GetTempPath(), "prn_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			var sequence = new Sequence(mainForm, Standards.enum_Usage.LCGC);
			sequence.Serialize(folder, "", true);
			return sequence;
		}

		static DetectorData RunWithPeaks(Sequence sequence)
		{
			// The cast throws if the first plate step is not a Sample.
			Sample sample = (Sample)sequence.stepList[0];
			sample.Exist = true;
			// Asks for one sample run, so sampleRunList[0] exists on the next line.
			sample.CheckToAddOrRemoveSampleRun(1);
			DetectorData detectorData = sample.sampleRunList[0].runnableSectionList.Get_GUI_TimeProgram(0).detectorDataList[0];
			// Each call writes a new two-peak file; ImportRawData then reads it, and the peak
			// tables below rely on it having found at least two peaks.
			detectorData.importRawData_FilaPathName = TwoPeaks();
			detectorData.ImportRawData();
			return detectorData;
		}

		static DisplayedObject AddObject(PrintedPage page, DisplayedObject.enum_Usage usage)
		{
			// The object is built with the page's list as its owner and then added to that same
			// list, so it ends up last in displayedObjectList.
			var displayedObject = new DisplayedObject(page.displayedObjectList, usage);
			displayedObject.Activated = false;
			page.displayedObjectList.Add(displayedObject);
			return displayedObject;
		}

		/// <summary>Draws the page as the designer does at 100 % into a bitmap of the page's size.</summary>
		static Bitmap Display(PrintedPage page, Rectangle location)
		{
			// One pixel is added to Right and Bottom so the whole location, offset included, fits;
			// e.g. (10, 20, 425, 550) gives a 436 by 571 bitmap.
			var bitmap = new Bitmap(location.Right + 1, location.Bottom + 1);
			using (Graphics gf = Graphics.FromImage(bitmap))
			{
				// The same rectangle goes into all three rectangle arguments, with null as the
				// first argument and the Screen surface.
				page.Display(null, gf, location, location, location, Printings.enum_DisplaySurface.Screen);
			}
			// The caller owns the bitmap and disposes it.
			return bitmap;
		}

		static int DarkPixels(Bitmap bitmap, Rectangle band)
		{
			int count = 0;
			// The band is clipped to the bitmap, so a band partly outside counts only its inner
			// pixels and one fully outside gives 0.
			for (int x = Math.Max(0, band.Left); x < Math.Min(bitmap.Width, band.Right); x++)
				for (int y = Math.Max(0, band.Top); y < Math.Min(bitmap.Height, band.Bottom); y++)
					if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f)
						count++;
			return count;
		}

		[Fact]
		public void PageDisplay_LaysTheMarginsOfTheModuleListsPageSettingsOnTheLandscapePage()
		{
			var sequence = new Sequence(new MainForm(), Standards.enum_Usage.LCGC);
			PageSettings pageSettings = sequence.printModuleList.genericPageSettings.pageSettings;
			pageSettings.Landscape = true;
			pageSettings.Margins = new Margins(100, 60, 40, 20);
			// PaperSize is given upright, so Width and Height are swapped to get the landscape
			// page.
			Size paper = new Size(pageSettings.PaperSize.Height, pageSettings.PaperSize.Width);
			PrintedPage page = sequence.printModuleList[0].printedPageList[0];
			// A location half the paper's size at offset (10, 20) makes the page draw at a scale
			// of 0.5.
			Rectangle location = new Rectangle(10, 20, paper.Width / 2, paper.Height / 2);

			Display(page, location).Dispose();

			Assert.Equal(location, page.locationRectangle);
			// Margins(100, 60, 40, 20) are left, right, top and bottom; at half scale they become
			// 50, 30, 20 and 10 pixels inside the location, e.g. left = 10 + 50.
			Assert.Equal(Rectangle.FromLTRB(10 + 50, 20 + 20, location.Right - 30, location.Bottom - 10).ToString(), page.marginsRectangle.ToString());
		}

		[Fact]
		public void NewModulesPage_PrintsItsHeaderAboveAndItsFooterBelowTheMargins()
		{
			var sequence = new Sequence(new MainForm(), Standards.enum_Usage.LCGC);
			PrintedPage page = new PrintModule(sequence.printModuleList).printedPageList[0];
			// A module made with new PrintModule starts its first page with two PageIndex objects;
			// the checks below show the first is the header and the second the footer.
			Assert.Equal(DisplayedObject.enum_Usage.PageIndex, page.displayedObjectList[0].usage);
			Assert.Equal(DisplayedObject.enum_Usage.PageIndex, page.displayedObjectList[1].usage);

			using (Bitmap bitmap = Display(page, new Rectangle(0, 0, 850, 1100)))
			{
				Rectangle margins = page.marginsRectangle;
				Assert.True(page.displayedObjectList[0].locationRectangle.Bottom <= margins.Top);
				Assert.True(page.displayedObjectList[1].locationRectangle.Top >= margins.Bottom);
				Assert.True(DarkPixels(bitmap, Rectangle.FromLTRB(margins.Left, margins.Bottom, margins.Right, 1100)) > 0);	// "Page 1 / 1"
			}
		}

		[Fact]
		public void PeakTable_DrawsItsHeaderAndOneRowPerPeak()
		{
			var sequence = NewSavedSequence(new MainForm());
			DetectorData detectorData = RunWithPeaks(sequence);
			// The number of peaks that pass the view filters is the number of rows the table
			// should draw.
			int peaks = detectorData.RetrievePeakList_peakList_Filtered(detectorData.peakListViewFilters).Count;
			Assert.True(peaks >= 2);
			PrintedPage page = detectorData.printModuleList[0].printedPageList[0];
			DisplayedObject table = AddObject(page, DisplayedObject.enum_Usage.DetectorPeak_PrintedPage);
			table.displayedPeakPropertyList.UpdateDefaultList(PeakList.enum_Usage.Generic);
			Rectangle location = new Rectangle(0, 0, 850, 1100);
			// This first drawing lays out page.marginsRectangle; SetLocationRatio then stores the
			// table's place relative to those margins before the drawing that is checked.
			Display(page, location).Dispose();
			table.SetLocationRatio(page.marginsRectangle);

			using (Bitmap bitmap = Display(page, location))
			{
				DisplayedPeakProperty first = null;
				// The first selected column gives the header cell's geometry; if none were
				// selected, first stays null and the next line throws.
				for (int i = 0; i < table.displayedPeakPropertyList.Count && first == null; i++)
					if (table.displayedPeakPropertyList[i].Selected) first = table.displayedPeakPropertyList[i];
				int cellHeight = first.locationRectangle.Height;
				Assert.Equal(table.locationRectangle.Top, first.locationRectangle.Top);
				Assert.True(cellHeight > 0);
				// Rows follow the header one cellHeight each; the band is inset 2 px at the sides
				// and 1 px at top and bottom so grid lines don't count. Example: header bottom
				// 100, cellHeight 20, 2 peaks gives a last-row band from y 121, 18 tall, and the
				// empty band starts at 141.
				Rectangle lastRow = new Rectangle(first.locationRectangle.Left + 2, first.locationRectangle.Bottom + cellHeight * (peaks - 1) + 1, first.locationRectangle.Width - 4, cellHeight - 2);
				Rectangle afterRows = new Rectangle(lastRow.Left, lastRow.Top + cellHeight, lastRow.Width, lastRow.Height);
				Assert.True(DarkPixels(bitmap, lastRow) > 0);
				Assert.Equal(0, DarkPixels(bitmap, afterRows));
			}
		}

		[Fact]
		public void SummaryReport_DrawsTheComponentOverItsColumnsAndARowPerSample()
		{
			var sequence = NewSavedSequence(new MainForm());
			StdComponet applyToAll = new StdComponet(null);	// a template: no dialog
			bool fixedTimeRange = false;
			// Component A is placed at 2.5 min, where TwoPeaks puts its larger peak.
			StdComponet component = sequence.standards.Add_StdComponet(2.5f, "A", -1, -1, 1, ref applyToAll, ref fixedTimeRange);
			component.Selected = true;
			// The summary report's component list is set to the standards' own list, which now
			// holds A.
			sequence.stdComponetList_SummaryReport = sequence.standards.stdComponetList;
			RunWithPeaks(sequence);
			PrintedPage page = sequence.printModuleList[0].printedPageList[0];
			DisplayedObject report = AddObject(page, DisplayedObject.enum_Usage.SummaryReport_PrintedPage);
			report.displayedPeakPropertyList.UpdateDefaultList(PeakList.enum_Usage.Generic_Averaged_Summary);
			Rectangle location = new Rectangle(0, 0, 850, 1100);
			Display(page, location).Dispose();
			report.SetLocationRatio(page.marginsRectangle);

			using (Bitmap bitmap = Display(page, location))
			{
				DisplayedPeakProperty perComponent = null;
				for (int i = 0; i < report.displayedPeakPropertyList.Count && perComponent == null; i++)
				{
					DisplayedPeakProperty p = report.displayedPeakPropertyList[i];
					// Skips the selected index and sample-name columns to find the first other
					// selected column, taken as one under the component header.
					if (p.Selected && p.propertyName != "Name" && p.propertyName != "SampleName" && p.propertyName != "IndexInList_Filtered_FromAll_1_Based" && p.propertyName != "IndexInList_1_Based")
						perComponent = p;
				}
				Rectangle header = perComponent.locationRectangle;
				int cellHeight = header.Height / 2;	// the component's name above the column captions
				Assert.True(cellHeight > 0);
				// The first data row starts one pixel below the header and is inset like the
				// peak-table rows; e.g. a header 40 tall gives cellHeight 20 and a band 18 tall.
				Rectangle row = new Rectangle(report.locationRectangle.Left + 2, header.Bottom + 1, report.locationRectangle.Width - 4, cellHeight - 2);
				Assert.True(DarkPixels(bitmap, row) > 0);	// S1, the one existing sample
				// Moving the band down one cell height checks that no second row is drawn.
				row.Offset(0, cellHeight);
				Assert.Equal(0, DarkPixels(bitmap, row));
			}
		}

		[Fact]
		public void Mouse_SizesAnObjectByItsEdgeAndMovesItByItsCorner()
		{
			var sequence = new Sequence(new MainForm(), Standards.enum_Usage.LCGC);
			PrintModule printModule = sequence.printModuleList[0];
			using (var form = new PrintModule_Form(printModule))
			{
				// A fixed window size gives the picture box room to draw the page and take the
				// mouse events below.
				form.Size = new Size(1000, 800);
				form.Show();
				PictureBox_PrintModule box = printModule.pictureBox_PrintModule;
				PrintedPage page = printModule.printedPageList[0];
				DisplayedObject remark = AddObject(page, DisplayedObject.enum_Usage.MultiLineRemark);
				remark.remarks.Add("Remark");
				// Drawing the page lays out its margins before the remark is placed inside them.
				box.Refresh();
				Rectangle margins = page.marginsRectangle;
				// Places a 100 by 60 px box 50 px in from the top-left corner of the margins.
				remark.SetLocationRatio(new Rectangle(margins.Left + 50, margins.Top + 50, 100, 60));
				box.Refresh();
				Rectangle before = remark.locationRectangle;

				// Grabbing the right edge at mid-height and dragging 40 px right should widen the
				// object while its left stays put.
				Drag(box, new Point(before.Right, before.Top + 30), new Point(before.Right + 40, before.Top + 30));
				// Recomputes locationRectangle from the stored ratio before it is compared.
				remark.GetLocationRectangle();
				Near(before.Left, remark.locationRectangle.Left);
				Near(before.Right + 40, remark.locationRectangle.Right);

				before = remark.locationRectangle;
				// Starting 5 px outside the top-left corner and moving by (20, 30) moves the whole
				// object: left +20, top +30, width unchanged.
				Drag(box, new Point(before.Left - 5, before.Top - 5), new Point(before.Left + 15, before.Top + 25));
				remark.GetLocationRectangle();
				Near(before.Left + 20, remark.locationRectangle.Left);
				Near(before.Top + 30, remark.locationRectangle.Top);
				Near(before.Width, remark.locationRectangle.Width);
				// After both drags the new-object button's Tag still refers to the page holding
				// the remark.
				Assert.Same(page, printModule.pictureBox_PrintModule.printModule_Form.barButtonItem_NewDisplayedObject.Tag);
			}
		}

		[Fact]
		public void ZoomBox_TextThatIsNoWholeNumber_KeepsTheZoom()
		{
			PrintModule printModule = new Sequence(new MainForm(), Standards.enum_Usage.LCGC).printModuleList[0];
			using (var form = new PrintModule_Form(printModule))
			{
				form.Show();
				var zoom = Field<DevExpress.XtraBars.BarEditItem>(form, "barEditItem_ZoomingFactor");
				// 150 is set first as a valid zoom; then a non-number, the empty string and null
				// are written, and the factor must stay 150 after each.
				zoom.EditValue = 150;
				foreach (object typed in new object[] { "abc", "", null })
				{
					zoom.EditValue = typed;
					Assert.Equal(150, printModule.ZoomingFactor);
				}
			}
		}

		static void Near(int expected, int actual)
		{
			// Allows one pixel either way for rounding between stored ratios and pixels.
			Assert.InRange(actual, expected - 1, expected + 1);
		}

		static void Drag(PictureBox_PrintModule box, Point from, Point to)
		{
			// Mirrors a real mouse: a hover move with no button, a press, a move with the left
			// button held, and a release at the target.
			box.On_MouseMove(box, new MouseEventArgs(MouseButtons.None, 0, from.X, from.Y, 0));
			box.On_MouseDown(box, new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
			box.On_MouseMove(box, new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
			box.On_MouseUp(box, new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
		}

		/// <summary>
		/// New displayed object on the module's first page, through its window; each list dialog that comes up
		/// is answered with the item pick chooses. Gives back the object added last.
		/// </summary>
		static DisplayedObject NewDisplayedObject(PrintModule printModule, Func<GenericListBoxForm, int> pick)
		{
			using (var form = new PrintModule_Form(printModule))
			{
				form.Show();
				// The Windows Forms timer ticks on the UI thread, so it keeps firing inside the
				// modal loop of each dialog the click opens.
				var answer = new Timer { Interval = 200 };
				answer.Tick += delegate
				{
					// OpenForms is copied first, so a dialog that closes on its DialogResult does
					// not change the collection being walked.
					foreach (Form dialog in new System.Collections.ArrayList(Application.OpenForms))
					{
						GenericListBoxForm list = dialog as GenericListBoxForm;
						// Skips forms that are not list dialogs and those not shown.
						if (list == null || !list.Visible) continue;
						// pick's index is set as it is; -1 leaves no item selected.
						list.listBox_Items.SelectedIndex = pick(list);
						list.DialogResult = DialogResult.OK;
					}
				};
				answer.Start();
				try
				{
					// Blocks until every dialog the click opened has been answered.
					printModule.pictureBox_PrintModule.DO_barButtonItem_NewDisplayedObject_ItemClick(true);
				}
				finally
				{
					// Disposing the timer in finally stops it, so it answers no later dialog even
					// if the click throws.
					answer.Dispose();
				}
			}
			DisplayedObjectList objects = printModule.printedPageList[0].displayedObjectList;
			// Returns whatever object is last, which is the new one only if the click added one.
			return objects[objects.Count - 1];
		}

		[Fact]
		public void SamplePrintModule_NewDetectorPeakOfTheLastSample_TakesThatSample()
		{
			var mainForm = new MainForm();
			Sequence sequence = NewSavedSequence(mainForm);
			PrintModule printModule = RunWithPeaks(sequence).printModuleList[0];	// the first sample's print module
			Sample last = (Sample)sequence.stepList[1];
			last.Exist = true;
			// Puts the second plate step in use with one run, so it can be chosen as the last
			// sample.
			last.CheckToAddOrRemoveSampleRun(1);
			// New displayed object: Detector Peak, on the page, for the last sample of the list.
			DisplayedObject detectorPeak = NewDisplayedObject(printModule, list => list.Text == mainForm.phraseList["Please select a Sample"] ? list.listBox_Items.Items.Count - 1
				: Math.Max(0, list.listBox_Items.Items.IndexOf(mainForm.phraseList.GetDisplayedObjectUsagePhrase("DetectorPeak_PrintedPage"))));
			// pick answers the sample dialog with its last item and any other dialog with the
			// Detector Peak usage text, or item 0 when IndexOf gives -1; the new object must be a
			// peak table tied to the second sample.
			Assert.Equal(DisplayedObject.enum_Usage.DetectorPeak_PrintedPage, detectorPeak.usage);
			Assert.Equal(last.randomID, detectorPeak.randomID_Sample);
		}

		[Fact]
		public void NewCaliCurveObject_OfAComponentListedAfterAnInternalStandard_TakesThatComponent()
		{
			var mainForm = new MainForm();
			Sequence sequence = NewSavedSequence(mainForm);
			RunWithPeaks(sequence);
			StdComponet applyToAll = new StdComponet(null);	// no component dialog
			bool fixedTimeRange = false;
			// IS, A and B are added at 1.0, 2.0 and 2.5 min; IS is made internal only after all
			// three exist.
			StdComponet internalStandard = sequence.standards.Add_StdComponet(1.0f, "IS", -1, -1, 1, ref applyToAll, ref fixedTimeRange);
			sequence.standards.Add_StdComponet(2.0f, "A", -1, -1, 1, ref applyToAll, ref fixedTimeRange);
			StdComponet b = sequence.standards.Add_StdComponet(2.5f, "B", -1, -1, 1, ref applyToAll, ref fixedTimeRange);
			internalStandard.IsInternal = true;
			sequence.standards.ClearTo_Update_caliCurveList();	// one curve per component
			PrintModule printModule = sequence.printModuleList[0];
			// New displayed object: Cali Curve, for the first sample, of component B (the list leaves IS out).
			DisplayedObject caliCurve = NewDisplayedObject(printModule, list => list.Text == mainForm.phraseList["Please select a Standard Component"] ? list.listBox_Items.Items.IndexOf("B")
				: Math.Max(0, list.listBox_Items.Items.IndexOf(mainForm.phraseList.GetDisplayedObjectUsagePhrase("DisplayedCurveList_CaliCurve_PrintedPage"))));
			Assert.Equal(DisplayedObject.enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage, caliCurve.usage);
			Assert.Equal(b.randomID, caliCurve.randomID_StdComponet_Sequence);
			// The object must show the by-area calibration curve found at B's position in the
			// component list.
			Assert.Equal(sequence.standards.caliCurveList_ByArea[b.IndexInList].randomID, caliCurve.randomID_DisplayedObject);
		}

		[Fact]
		public void NewDetectorPeakOfAveragedData_WithNoDetectorChosen_AddsNothing()
		{
			var mainForm = new MainForm();
			Sequence sequence = NewSavedSequence(mainForm);
			RunWithPeaks(sequence);
			Sample sample = (Sample)sequence.stepList[0];
			// Asks for two runs of the first sample; pick answers the run dialog with the Averaged
			// data item.
			sample.CheckToAddOrRemoveSampleRun(2);
			DetectorDataList detectors = sample.sampleRunList[0].runnableSectionList.Get_GUI_TimeProgram(0).detectorDataList;
			detectors.Add(new DetectorData(detectors));	// a second detector, so the detector dialog comes up
			DisplayedObjectList objects = sequence.printModuleList[0].printedPageList[0].displayedObjectList;
			int count = objects.Count;
			// New displayed object: Detector Peak, of the first sample, "Averaged data", and no detector chosen.
			NewDisplayedObject(sequence.printModuleList[0], list => list.Text == mainForm.phraseList["Please select a Detector"] ? -1
				: list.Text == mainForm.phraseList["Please select a SampleRun"] ? list.listBox_Items.Items.IndexOf(mainForm.phraseList["Averaged data"])
				: Math.Max(0, list.listBox_Items.Items.IndexOf(mainForm.phraseList.GetDisplayedObjectUsagePhrase("DetectorPeak_PrintedPage"))));
			// The detector dialog is answered with -1, so no detector is chosen and the page's
			// object count must not change.
			Assert.Equal(count, objects.Count);
		}

		[Fact]
		public void AveragedSummaryDefaults_OfAListNotUnderASequence_AreTheLcgcColumns()
		{
			var mainForm = new MainForm();
			var list = new DisplayedPeakPropertyList(null);	// as the sequence window's data export makes it
			list.sequenceForReference = new Sequence(mainForm, Standards.enum_Usage.LCGC);
			list.mainForm = mainForm;
			// With the sequence set only for reference and no parent list, the defaults must be
			// these four columns in this order.
			list.UpdateDefaultList(PeakList.enum_Usage.Generic_Averaged_Summary);
			var names = new StringBuilder();
			for (int i = 0; i < list.Count; i++)
				names.Append(list[i].propertyName).Append(' ');
			// Each name is followed by a space, so the expected text ends in one.
			Assert.Equal("IndexInList_Filtered_FromAll_1_Based SampleName RunDateTime Assay_ByArea_Averaged ", names.ToString());
		}

		[Fact]
		public void ToPrint_PrintsEachPageInsideTheModuleListsMarginsAndOrientation()
		{
			var mainForm = new MainForm();
			var sequence = new Sequence(mainForm, Standards.enum_Usage.LCGC);
			PageSettings pageSettings = sequence.printModuleList.genericPageSettings.pageSettings;
			pageSettings.Landscape = true;
			pageSettings.Margins = new Margins(70, 70, 30, 30);
			PrintModule printModule = sequence.printModuleList[0];
			printModule.printedPageList.Add(new PrintedPage(printModule.printedPageList));
			string file = Path.Combine(Path.GetTempPath(), "prn_" + Guid.NewGuid().ToString("N") + ".ps");
			// Printing goes to the named file instead of paper, and the file's size is checked at
			// the end.
			mainForm.PrintDialog.PrinterSettings.PrintToFile = true;
			mainForm.PrintDialog.PrinterSettings.PrintFileName = file;

			// A second page was added above, and printedPageList[1] is read after this call.
			printModule.ToPrint(1, null);

			Rectangle margins = printModule.printedPageList[1].marginsRectangle;	// the printer's margin bounds
			// Margins.Left 70 and Top 30 come through as the rectangle's location, and landscape
			// makes it wider than tall.
			Assert.Equal(new Point(70, 30), margins.Location);
			Assert.True(margins.Width > margins.Height);
			Assert.True(new FileInfo(file).Length > 0);
		}

		[Fact]
		public void Copy_PutsTheDrawingOnTheClipboardAsAnImage()
		{
			using (var form = new Form())
			using (Graphics reference = form.CreateGraphics())
			{
				// The form's Graphics serves as the reference device for the metafile.
				var metafile = new CEO_GraphicsMetafile(reference, "");
				metafile.metaGraphics.DrawLine(Pens.Black, 0, 0, 100, 100);
				// Both the call's result and the clipboard's image flag are checked.
				Assert.True(metafile.PutEnhMetafileOnClipboard());
				Assert.True(Clipboard.ContainsImage());
			}
		}

		[Fact]
		public void PageListDialog_WritesATickedMarginsRectangleIntoThePage()
		{
			var sequence = new Sequence(new MainForm(), Standards.enum_Usage.LCGC);
			PrintedPageList pages = sequence.printModuleList[0].printedPageList;
			using (var form = new PrintedPageList_Form(pages))
			{
				form.Show();
				var grid = Field<DataGridView>(form, "dataGridView_PrintedPageList");
				Assert.Equal(pages.Count, grid.Rows.Count);
				// Ticks the third cell of the first row; the using block closes the form before
				// the page is checked.
				grid.Rows[0].Cells[2].Value = true;
			}
			Assert.True(pages[0].NeedMarginsRectangle);
		}

		[Fact]
		public void NewPageCopiedFromAPage_ShowsTheSameCaliDataAsItsObjects()
		{
			var sequence = new Sequence(new MainForm(), Standards.enum_Usage.LCGC);
			PrintedPageList pages = sequence.printModuleList[0].printedPageList;
			DisplayedObject caliData = AddObject(pages[0], DisplayedObject.enum_Usage.DisplayedCurveList_CaliData_PrintedPage);
			caliData.ByArea_ByHeight_CaliCurve = CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByHeight;
			// ByHeight and channel 1 are set on the original so the copy's values can be compared
			// with them.
			caliData.DisplayedChannel_CaliCurve = 1;

			var page = new PrintedPage(pages);
			page.CopyFrom(pages[0]);	// as New Page does with the last page

			// The copied object is the last one on the new page.
			DisplayedObject copied = page.displayedObjectList[page.displayedObjectList.Count - 1];
			Assert.Equal(CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByHeight, copied.ByArea_ByHeight_CaliCurve);
			Assert.Equal(1, copied.DisplayedChannel_CaliCurve);
		}

		[Fact]
		public void CaliDataDialog_WritesByHeightAndTheChannelOnOk()
		{
			var mainForm = new MainForm();
			var sequence = new Sequence(mainForm, Standards.enum_Usage.LCGC);
			PrintedPage page = sequence.printModuleList[0].printedPageList[0];
			DisplayedObject caliData = AddObject(page, DisplayedObject.enum_Usage.DisplayedCurveList_CaliData_PrintedPage);
			using (var form = new CaliData_Form(caliData, mainForm))
			{
				form.Show();
				// Ticks By height and clicks OK through the form's private controls.
				Field<RadioButton>(form, "radioButton_ByHeight").Checked = true;
				Field<Button>(form, "button_OK").PerformClick();
				Assert.Equal(DialogResult.OK, form.DialogResult);
			}
			// Checked after the form is disposed, so OK must already have written the value into
			// the object.
			Assert.Equal(CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByHeight, caliData.ByArea_ByHeight_CaliCurve);
		}

		[Fact]
		public void SampleNameObject_OfASampleNoLongerInTheSequence_OpensItsDialog()
		{
			var mainForm = new MainForm();
			var sequence = new Sequence(mainForm, Standards.enum_Usage.LCGC);
			DisplayedObject sampleName = AddObject(sequence.printModuleList[0].printedPageList[0], DisplayedObject.enum_Usage.SampleName);
			// The object refers to the last plate step, which is then removed, so its randomID
			// matches no step left.
			sampleName.randomID_DisplayedObject = sequence.stepList[sequence.stepList.Count - 1].randomID;
			sequence.stepList.RemoveAt(sequence.stepList.Count - 1);	// as the plates do when there are fewer wells
			using (var form = new DisplayedObjectForm(sampleName))
			{
				form.Show();
				// The title must be the Displayed Object phrase, " -- ", then the SampleName usage
				// phrase.
				Assert.Equal(mainForm.phraseList["Displayed Object"] + " -- " + mainForm.phraseList.GetDisplayedObjectUsagePhrase("SampleName"), form.Text);
			}
		}

		[Fact]
		public void PeakTableOfASampleNoLongerInTheSequence_OpensItsColumnsDialog()
		{
			var mainForm = new MainForm();
			Sequence sequence = NewSavedSequence(mainForm);
			DetectorData detectorData = RunWithPeaks(sequence);
			DisplayedObject peakTable = AddObject(sequence.printModuleList[0].printedPageList[0], DisplayedObject.enum_Usage.DetectorPeak_PrintedPage);
			peakTable.randomID_DisplayedObject = detectorData.randomID;
			// The table refers to the first sample's detector data, and that sample is then taken
			// out of stepList.
			sequence.stepList.RemoveAt(0);
			using (var form = new DisplayedPeakPropertyListForm(peakTable.displayedPeakPropertyList))
			{
				form.Show();
				// The dialog still opens, and its selections button shows the Change Selections
				// phrase.
				Assert.Equal(mainForm.phraseList["Change Selections"], Field<Control>(form, "simpleButton_Selections").Text);
			}
		}
	}
}
