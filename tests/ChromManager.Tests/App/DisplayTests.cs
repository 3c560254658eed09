/*
 * Drives the program's chromatogram display classes, both directly and through opened windows, and
 * checks the results by reading pixels and state. The first group builds one synthetic channel
 * with NewDetectorData, lays it out and paints it into a 600 by 400 bitmap with Paint, then uses
 * ToScreen to turn time and response into pixels. Those pixels are probed for colours or fed as
 * mouse positions to zoom, scroll and selection calls. The later group starts a MainForm on a
 * temporary settings folder, imports generated Gaussian data with ShownRunOfImportedData, and
 * paints or drives the run window. Meanwhile a WinForms timer closes or answers modal dialogs
 * while Pump lets messages run, and each of these tests stops its timer when done.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ChromManager;
using Xunit;
using static ChromManager.Tests.Handlers;

namespace ChromManager.Tests
{
    /// <summary>
    /// The chromatogram display: layout, painting, zoom and scroll, peak edits, the device monitor
    /// drawing and the calibration curve, through the program's own classes.
    /// </summary>
    public class DisplayTests
    {
        /// <summary>
        /// Every bitmap painted here has this size, and the same rectangle is the layout area, so
        /// with its origin at 0,0 layout coordinates and bitmap pixels coincide.
        /// </summary>
        static readonly Rectangle Area = new Rectangle(0, 0, 600, 400);

        /// <summary>
        /// One channel of 6 min with a Gaussian peak at 3 min (height 100 mV) and one accepted
        /// peak found on it, shown with its axis on the left from -10 to 110 mV.
        /// </summary>
        static DetectorData NewDetectorData()
        {
            // The list gets a null parent, and the one channel added below is its only member.
            DetectorDataList detectorDataList = new DetectorDataList(null);
            DetectorData detectorData = new DetectorData(detectorDataList);
            detectorDataList.Add(detectorData);
            // Gives 601 samples, i from 0 to 600, so time runs 0 to 6 min in 0.01 min steps,
            // matching the time axis maximum set below.
            for (int i = 0; i <= 600; i++)
            {
                float time = i * 0.01f;
                // A Gaussian with its 100 mV apex at 3 min, where 0.2 sets the width. At 2.5 min
                // the exponent is (0.5/0.2)² = 6.25, so the response is 100·e^-6.25 ≈ 0.19 mV,
                // nearly baseline.
                float response = (float)(100 * Math.Exp(-Math.Pow((time - 3) / 0.2, 2)));
                detectorData.detectorPointList_Conditioned.Add(new DetectorPoint(detectorData.detectorPointList_Conditioned, time, response));
            }
            DisplayedCurve displayedCurve = new DisplayedCurve(detectorData.displayedCurveList);
            displayedCurve.AxisColor = Color.Blue;
            // A range of -10 to 110 leaves 10 mV of margin below the baseline and above the 100 mV
            // apex, so both are inside the plot.
            displayedCurve.displayedBegin = -10;
            displayedCurve.displayedEnd = 110;
            detectorData.displayedCurveList.Add(displayedCurve);
            DisplayedTimeAxis timeAxis = detectorData.displayedCurveList.displayedTimeAxis;
            timeAxis.displayedBegin = 0;
            timeAxis.displayedEnd = 6;
            // maximum is the value a failed time axis draw falls back to; the time axis test
            // further down expects the end reset to this 6.
            timeAxis.maximum = 6;

            detectorData.peakList = new PeakList(detectorData, PeakList.enum_Usage.Generic);
            Peak peak = new Peak(detectorData.peakList);
            // At 0.01 min per point, indices 250 to 350 are 2.5 to 3.5 min, and the maximum at
            // index 300 is 3 min, the apex.
            peak.indexInMatrix_Begin = 250;
            peak.indexInMatrix_End = 350;
            peak.indexInMatrix_Max = 300;
            // The baseline ends are read from the curve at those indices, about 0.19 mV each, so
            // the fill lies between the curve and a nearly flat line near zero.
            peak.baseLineBeginResponse = detectorData.detectorPointList_Conditioned[250].Response;
            peak.baseLineEndResponse = detectorData.detectorPointList_Conditioned[350].Response;
            // Filtered marks an accepted peak here: the exclude test expects it turned to
            // Original, and accept turns it back. Area and height are set by hand, not computed.
            peak.function = Peak.enum_SupportedFunctions.Filtered;
            peak.area = 35;
            peak.height = 100;
            detectorData.peakList.Add(peak);
            return detectorData;
        }

        static Bitmap Paint(DetectorData detectorData)
        {
            Bitmap bitmap = new Bitmap(Area.Width, Area.Height);
            using (Graphics gf = Graphics.FromImage(bitmap))
            {
                // Layout must come first because painting and ToScreen read the located rectangles
                // it sets. topStartsFrom starts at 0 and is passed by reference, so the layout may
                // move it. SetAll_haveToFillGraphPathOfPeaks is requested between layout and
                // paint, and the chromatogram test relies on the peak then being filled.
                int topStartsFrom = 0;
                Assert.True(GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(ref topStartsFrom, null, null, null, gf, null, Area, detectorData));
                detectorData.displayedCurveList.SetAll_haveToFillGraphPathOfPeaks();
                Assert.True(GraphicRelateds.PaintObjects_DisplayedCurveList(null, null, gf, Area, detectorData, new Rectangle(0, 0, 1024, 768)));
            }
            return bitmap;
        }

        static Point ToScreen(DetectorData detectorData, float time, float response)
        {
            // The list's locatedRectangle is the plot area; both mapped values are offsets inside
            // it, so its left and top are added.
            DisplayedCurveList list = detectorData.displayedCurveList;
            // Y uses the first curve's mapping, so responses must be in that curve's units, and
            // all of this is valid only after a layout has set the rectangles.
            return new Point(
                (int)list.displayedTimeAxis.GetMappedDisplayedValue(time) + list.locatedRectangle.Left,
                (int)list[0].GetMappedDisplayedValue(response) + list.locatedRectangle.Top);
        }

        [Fact]
        public void Chromatogram_IsDrawnWithAxesAndFilledPeak()
        {
            DetectorData detectorData = NewDetectorData();
            Bitmap bitmap = Paint(detectorData);
            DisplayedCurveList list = detectorData.displayedCurveList;

            // Axis strip on the left, plot area right of it, time axis below.
            Assert.True(list[0].locatedRectangle.Width > 0);
            // These are equalities, not orderings: the axis strip must end exactly where the plot
            // begins, and the time axis must start right under the plot.
            Assert.Equal(list[0].locatedRectangle.Right, list.locatedRectangle.Left);
            Assert.Equal(list.locatedRectangle.Bottom, list.displayedTimeAxis.locatedRectangle.Top);
            // The apex is drawn in the curve's colour, and the inside of the peak is filled.
            Point apex = ToScreen(detectorData, 3, 100);
            bool apexDrawn = false;
            for (int dy = -2; dy <= 2; dy++)
                if (bitmap.GetPixel(apex.X, apex.Y + dy).B > 200 && bitmap.GetPixel(apex.X, apex.Y + dy).R < 100)
                    apexDrawn = true;
            Assert.True(apexDrawn);
            // 40 mV at 3 min is under the apex and so inside the filled peak. The same height at 1
            // min is outside any peak, where the curve is near zero, so that pixel gives the plain
            // background to compare with.
            Point inside = ToScreen(detectorData, 3, 40);
            Color background = bitmap.GetPixel(ToScreen(detectorData, 1, 40).X, inside.Y);
            Assert.NotEqual(background, bitmap.GetPixel(inside.X, inside.Y));
            // Building the fill is also expected to leave a non-empty boundary path on the peak.
            Assert.Equal(1, detectorData.peakList[0].graphicsPath_Boundary.PointCount > 0 ? 1 : 0);
        }

        [Fact]
        public void DragSelect_ZoomsToTheRectangle()
        {
            DetectorData detectorData = NewDetectorData();
            Paint(detectorData);
            // The start corner is the upper left, since 80 mV sits higher on screen than 20 mV, so
            // FromLTRB gets a rectangle with positive width and height.
            Point from = ToScreen(detectorData, 2, 80), to = ToScreen(detectorData, 4, 20);

            GraphicRelateds.UpdateDisplayedDataRanges(detectorData, detectorData.displayedCurveList, Rectangle.FromLTRB(from.X, from.Y, to.X, to.Y));

            // The tolerances of ±0.05 min and ±2 mV absorb pixel rounding, both in ToScreen and in
            // mapping the rectangle back to data.
            Assert.InRange(detectorData.displayedCurveList.displayedTimeAxis.displayedBegin, 1.95f, 2.05f);
            Assert.InRange(detectorData.displayedCurveList.displayedTimeAxis.displayedEnd, 3.95f, 4.05f);
            Assert.InRange(detectorData.displayedCurveList[0].displayedBegin, 18f, 22f);
            Assert.InRange(detectorData.displayedCurveList[0].displayedEnd, 78f, 82f);
        }

        [Fact]
        public void Wheel_ZoomsIn_AndDoubleClick_StepsBack()
        {
            DetectorData detectorData = NewDetectorData();
            PictureBox pictureBox = new PictureBox();
            pictureBox.Size = Area.Size;
            PictureBox_DetectorCurve_Tag tag = new PictureBox_DetectorCurve_Tag(pictureBox);
            tag.detectorData = detectorData;
            Paint(detectorData);

            // One wheel notch (delta 120) at the middle of the area. The expected ends are what
            // halving each range from its begin gives: 0 + 6/2 = 3 min and -10 + 120/2 = 50 mV.
            tag.On_MouseWheel(pictureBox, new MouseEventArgs(MouseButtons.None, 0, 300, 200, 120));
            Assert.Equal(3f, detectorData.displayedCurveList.displayedTimeAxis.displayedEnd, 3);
            Assert.Equal(50f, detectorData.displayedCurveList[0].displayedEnd, 3);

            // The data is painted again before stepping back, and
            // BackToPreviuosDisplayedDataRanges must then restore the ranges from before the
            // wheel, 6 min and 110 mV.
            Paint(detectorData);
            Assert.True(GraphicRelateds.BackToPreviuosDisplayedDataRanges(detectorData.displayedCurveList));
            Assert.Equal(6f, detectorData.displayedCurveList.displayedTimeAxis.displayedEnd, 3);
            Assert.Equal(110f, detectorData.displayedCurveList[0].displayedEnd, 3);
        }

        [Fact]
        public void ZoomButtonAndScrollBar_MoveTheCurveRange()
        {
            DetectorData detectorData = NewDetectorData();
            DisplayedCurve displayedCurve = detectorData.displayedCurveList[0];
            Paint(detectorData);

            // The curve's own zoom-in button narrows its range to end at 50, as the wheel did;
            // only this curve's range is checked.
            displayedCurve.simpleButton_ZoomIn_Click(null, EventArgs.Empty);
            Assert.Equal(50f, displayedCurve.displayedEnd, 3);

            // No window supplies a scroll bar here, so one is attached by hand. SetData_vScrollBar
            // must succeed before the scroll event is sent.
            displayedCurve.vScrollBar = new VScrollBar();
            Assert.True(displayedCurve.SetData_vScrollBar());
            // ScrollEventArgs takes the old value (10) and then the new value (-20). The expected
            // result keeps the 60 mV span left by the zoom, -10 to 50, and shifts it to 20 to 80.
            displayedCurve.vScrollBar_Scroll(displayedCurve.vScrollBar, new ScrollEventArgs(ScrollEventType.ThumbPosition, 10, -20));
            Assert.Equal(20f, displayedCurve.displayedBegin, 3);
            Assert.Equal(80f, displayedCurve.displayedEnd, 3);
        }

        [Fact]
        public void ClickOnPeak_SelectsIt_AndExclude_TakesItOutOfTheAcceptedPeaks()
        {
            DetectorData detectorData = NewDetectorData();
            Bitmap bitmap = Paint(detectorData);
            Graphics gf = Graphics.FromImage(bitmap);

            // The point at 3 min and 40 mV is inside the peak's fill, so exactly one object is
            // picked and the peak counts as selected.
            SelectedObjectList selected = GraphicRelateds.CheckToSelectPointedObjects(gf, Area, detectorData, ToScreen(detectorData, 3, 40), false);
            Assert.Equal(1, selected.Count);
            Assert.Equal(1, GraphicRelateds.GetSelectedPeakCount(detectorData));

            // Excluding turns the selected peak from Filtered to Original and clears its
            // selection. It is therefore selected again by hand before accepting restores
            // Filtered.
            GraphicRelateds.CheckToExcludeSelectedPeaks(gf, Area, detectorData);
            Assert.Equal(Peak.enum_SupportedFunctions.Original, detectorData.peakList[0].function);
            Assert.False(detectorData.peakList[0].Selected);

            detectorData.peakList[0].Selected = true;
            GraphicRelateds.CheckToAcceptSelectedPeaks(gf, Area, detectorData);
            Assert.Equal(Peak.enum_SupportedFunctions.Filtered, detectorData.peakList[0].function);
        }

        [Fact]
        public void ClickBesidePeaks_SelectsNothing()
        {
            DetectorData detectorData = NewDetectorData();
            Bitmap bitmap = Paint(detectorData);
            // 1 min is outside the peak's 2.5 to 3.5 min span, so neither an object nor a peak
            // ends up selected.
            SelectedObjectList selected = GraphicRelateds.CheckToSelectPointedObjects(Graphics.FromImage(bitmap), Area, detectorData, ToScreen(detectorData, 1, 40), false);
            Assert.Equal(0, selected.Count);
            Assert.Equal(0, GraphicRelateds.GetSelectedPeakCount(detectorData));
        }

        [Fact]
        public void AxisLabelsThatCannotBeToldApart_ResetTheRange()
        {
            DetectorData detectorData = NewDetectorData();
            DisplayedCurve displayedCurve = detectorData.displayedCurveList[0];
            // minimum and maximum are what the response range is expected to fall back to when the
            // axis cannot be drawn.
            displayedCurve.minimum = -10;
            displayedCurve.maximum = 110;
            Bitmap bitmap = new Bitmap(Area.Width, Area.Height);
            Graphics gf = Graphics.FromImage(bitmap);
            int top = 0;
            GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(ref top, null, null, null, gf, null, Area, detectorData);
            // This span is about half a millionth of a mV, too small for distinct labels.
            // DisplayAxis must return false and reset begin and end to -10 and 110.
            displayedCurve.displayedBegin = 5f;
            displayedCurve.displayedEnd = 5.0000005f;

            Assert.False(displayedCurve.DisplayAxis(gf, detectorData));
            Assert.Equal(-10f, displayedCurve.displayedBegin);
            Assert.Equal(110f, displayedCurve.displayedEnd);
        }

        [Fact]
        public void TimeAxis_WithAZeroWidthRange_OrLabelsThatCannotBeToldApart_LeavesTheCallersClipAndTransform()
        {
            DetectorData detectorData = NewDetectorData();
            DisplayedTimeAxis timeAxis = detectorData.displayedCurveList.displayedTimeAxis;
            Graphics gf = Graphics.FromImage(new Bitmap(Area.Width, Area.Height));
            int top = 0;
            GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(ref top, null, null, null, gf, null, Area, detectorData);

            // A zero-width range still draws: DisplayAxis returns true, and the Graphics comes
            // back with an identity transform and an infinite clip, so whatever clip or transform
            // the axis sets is undone.
            timeAxis.displayedBegin = timeAxis.displayedEnd = 3;
            Assert.True(timeAxis.DisplayAxis(gf, detectorData));
            Assert.True(gf.Transform.IsIdentity);
            Assert.True(gf.Clip.IsInfinite(gf));

            // The near-zero span returns false and resets the end to the axis maximum of 6. The
            // Graphics must be unchanged on this early return too.
            timeAxis.displayedBegin = 5f;
            timeAxis.displayedEnd = 5.0000005f;
            Assert.False(timeAxis.DisplayAxis(gf, detectorData));
            Assert.Equal(6f, timeAxis.displayedEnd);
            Assert.True(gf.Transform.IsIdentity);
            Assert.True(gf.Clip.IsInfinite(gf));
        }

        [Fact]
        public void TimeAxisList_SavedAndLoaded_KeepsItsAxesAndTheirRanges()
        {
            DisplayedCurveList curveList = NewDetectorData().displayedCurveList;
            // displayedRangeSaved is set on the owning list before the axis list is built under it
            // and serialized.
            curveList.displayedRangeSaved = true;
            DisplayedTimeAxisList saved = new DisplayedTimeAxisList(curveList);
            DisplayedTimeAxis axis = new DisplayedTimeAxis(saved);
            axis.displayedBegin = 1;
            axis.displayedEnd = 4;
            saved.Add(axis);
            // The axis list is written with BinaryFormatter, then the stream is rewound to 0 so
            // DeSerialize reads from the start. The loaded list must hold one axis with begin 1
            // and end 4.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            saved.Serialize(stream, formatter);
            stream.Position = 0;

            DisplayedTimeAxisList loaded = new DisplayedTimeAxisList(curveList);
            Assert.True(loaded.DeSerialize(stream, formatter));
            Assert.Single(loaded);
            Assert.Equal(1f, loaded[0].displayedBegin);
            Assert.Equal(4f, loaded[0].displayedEnd);
        }

        [Fact]
        public void DeviceMonitor_DrawsTheLiveSignalOfEachChannel()
        {
            DetectorData detectorData = NewDetectorData();
            // The monitor view draws only the live signal, so the peak list is set to null.
            detectorData.peakList = null;
            PictureBox pictureBox = new PictureBox();
            pictureBox.Size = Area.Size;
            PictureBox_DeviceMonitorCurve_Tag tag = new PictureBox_DeviceMonitorCurve_Tag(pictureBox);
            tag.detectorData = detectorData;
            // The channel's parent is the DetectorDataList built in NewDetectorData, cast back so
            // the tag has the whole channel list.
            tag.detectorDataList = (DetectorDataList)detectorData.parent;
            Bitmap bitmap = new Bitmap(Area.Width, Area.Height);
            Graphics gf = Graphics.FromImage(bitmap);
            // The white background means any non-white pixel near the apex counts as drawn signal.
            gf.Clear(Color.White);

            // This overload takes the monitor tag type and no top offset, and the cast on null
            // picks it.
            GraphicRelateds.ReArrangeLayOut_DisplayedCurveList((PictureBox_DeviceMonitorCurve_Tag)null, gf, Area, detectorData);
            Assert.True(GraphicRelateds.PaintObjects_DisplayedCurveList(tag, gf, Area, detectorData));

            Point apex = ToScreen(detectorData, 3, 100);
            bool drawn = false;
            for (int dy = -2; dy <= 2; dy++)
                if (bitmap.GetPixel(apex.X, apex.Y + dy).ToArgb() != Color.White.ToArgb())
                    drawn = true;
            Assert.True(drawn);
        }

        [Fact]
        public void RectangleClip_CutsASegmentToTheRectangle_AndIgnoresOneOutside()
        {
            // The clip rectangle is 0,0 to 100,100. The segment from x -50 to 50 at y 50 crosses
            // the left edge, so a moves to x 0 while b, already inside, stays at 50, and the call
            // returns false.
            CaliCurve.CEO_RectangleClip clip = new CaliCurve.CEO_RectangleClip(0, 0, 100, 100);
            PointF a = new PointF(-50, 50), b = new PointF(50, 50), end = new PointF();
            bool ignored = false;

            Assert.False(clip.GetClippedLineToDraw(ref a, ref b, ref ignored, ref end, CaliCurve.CEO_RectangleClip.enum_GetClippedLineToDraw_Usages.Generics));
            Assert.Equal(0f, a.X);
            Assert.Equal(50f, b.X);

            // The segment at y -10 lies above the rectangle along its whole length. The call
            // returns true and sets ignored.
            PointF c = new PointF(-50, -10), d = new PointF(200, -10);
            Assert.True(clip.GetClippedLineToDraw(ref c, ref d, ref ignored, ref end, CaliCurve.CEO_RectangleClip.enum_GetClippedLineToDraw_Usages.Generics));
            Assert.True(ignored);
        }

        [Fact]
        public void CalibrationCurve_IsDrawnWithItsStandardPoints()
        {
            CaliCurve.DetectorDataList detectorDataList = new CaliCurve.DetectorDataList(null);
            CaliCurve.DetectorData detectorData = new CaliCurve.DetectorData(detectorDataList);
            detectorDataList.Add(detectorData);
            // Four points on y = 10x; only (1,10) and (2,20) are marked to be drawn with the
            // standard-point icon.
            float[][] points = { new float[] { 0, 0 }, new float[] { 1, 10 }, new float[] { 2, 20 }, new float[] { 3, 30 } };
            foreach (float[] xy in points)
            {
                CaliCurve.DetectorPoint point = new CaliCurve.DetectorPoint(detectorData.detectorPointList, xy[0], xy[1]);
                if (xy[0] == 1 || xy[0] == 2)
                    point.caliIconUsage = CaliCurve.DisplayedCurve.enum_CaliIconUsage.ForStdPoints;
                detectorData.detectorPointList.Add(point);
            }
            CaliCurve.DisplayedCurve curve = new CaliCurve.DisplayedCurve(detectorData.displayedCurveList);
            // The response axis ends at 40 and the time axis at 4, so all four points, up to
            // (3,30), fit inside the plot.
            curve.displayedEnd = 40;
            curve.axisColor = Color.Blue;
            detectorData.displayedCurveList.Add(curve);
            detectorData.displayedCurveList.displayedTimeAxis.displayedEnd = 4;
            PictureBox pictureBox = new PictureBox();
            pictureBox.Size = Area.Size;
            CaliCurve.PictureBox_DetectorCurve_Tag tag = new CaliCurve.PictureBox_DetectorCurve_Tag(pictureBox);
            tag.detectorData = detectorData;
            // The tag is given a curve user control with a CaliCurves_UserControl inside it,
            // because the layout and paint calls below take this tag.
            tag.detectorCurve_UserControl = new CaliCurve.DetectorCurve_UserControl();
            tag.detectorCurve_UserControl.caliCurves_UserControl = new CaliCurves_UserControl();
            Bitmap bitmap = new Bitmap(Area.Width, Area.Height);
            Graphics gf = Graphics.FromImage(bitmap);

            CaliCurve.GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(null, tag, null, gf, null, Area, detectorData);
            Assert.True(CaliCurve.GraphicRelateds.PaintObjects_DisplayedCurveList(null, tag, gf, Area, detectorData, new Rectangle(0, 0, 1024, 768)));

            // The icon of the standard point at (2, 20) is drawn in the curve's colour.
            CaliCurve.DisplayedCurveList list = detectorData.displayedCurveList;
            // The icon centre is mapped the same way ToScreen does it. The 7 by 7 window around
            // it, dx and dy -3 to 3, is searched for an exact Blue pixel.
            int x = (int)list.displayedTimeAxis.GetMappedDisplayedValue(2) + list.locatedRectangle.Left;
            int y = (int)curve.GetMappedDisplayedValue(20) + list.locatedRectangle.Top;
            bool iconDrawn = false;
            for (int dx = -3; dx <= 3; dx++)
                for (int dy = -3; dy <= 3; dy++)
                    if (bitmap.GetPixel(x + dx, y + dy).ToArgb() == Color.Blue.ToArgb())
                        iconDrawn = true;
            Assert.True(iconDrawn);
        }

        [Fact]
        public void CalibrationAxis_WithAZeroHeightRange_IsPaintedAndThePaintEnds()
        {
            CaliCurve.DetectorDataList detectorDataList = new CaliCurve.DetectorDataList(null);
            CaliCurve.DetectorData detectorData = new CaliCurve.DetectorData(detectorDataList);
            detectorDataList.Add(detectorData);
            detectorData.detectorPointList.Add(new CaliCurve.DetectorPoint(detectorData.detectorPointList, 1, 10));
            CaliCurve.DisplayedCurve curve = new CaliCurve.DisplayedCurve(detectorData.displayedCurveList);
            detectorData.displayedCurveList.Add(curve);
            detectorData.displayedCurveList.displayedTimeAxis.displayedEnd = 4;
            Graphics gf = Graphics.FromImage(new Bitmap(Area.Width, Area.Height));
            CaliCurve.GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(detectorData.displayedCurveList, null, null, gf, null, Area, detectorData);
            // With begin equal to end, the response range has zero height.
            curve.displayedBegin = curve.displayedEnd = 20;	// e.g. after a zero-height selection

            // The axis is painted on a background thread so a paint that never returns cannot keep
            // the process alive. Passing requires it to finish within 20 s.
            var paint = new System.Threading.Thread(() => curve.DisplayAxis(gf, detectorData)) { IsBackground = true };
            paint.Start();
            Assert.True(paint.Join(20000));
        }

        [Fact]
        public void CalibrationCurveList_HasItsTimeAxis_AndCurvesHaveTheirMutex()
        {
            CaliCurve.DisplayedCurveList list = new CaliCurve.DisplayedCurveList(null);
            CaliCurve.DisplayedCurve curve = new CaliCurve.DisplayedCurve(list);
            list.Add(curve);
            Bitmap bitmap = new Bitmap(Area.Width, Area.Height);
            Graphics gf = Graphics.FromImage(bitmap);

            // The layout runs with no detector data and no tag, only the bare list.
            CaliCurve.GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(list, null, null, gf, null, Area, null);

            Assert.NotNull(list.displayedTimeAxis);
            // WaitOne(0) returns at once, and true means the curve's mutex exists and is free. A
            // Mutex belongs to the thread that took it, so this same thread releases it.
            Assert.True(curve.tobeExclusivelyUsed.WaitOne(0));
            curve.tobeExclusivelyUsed.ReleaseMutex();
            Assert.Equal(list.locatedRectangle.Bottom, list.displayedTimeAxis.locatedRectangle.Top);
            Assert.Equal(curve.locatedRectangle.Right, list.locatedRectangle.Left);
        }

        /// <summary>
        /// The program started with the local instrument server and a new sequence in its window,
        /// as File > New does; the dialogs that may come up are closed.
        /// </summary>
        static MainForm StartedWithSequence(out Sequence sequence, out System.Windows.Forms.Timer closer, Standards.enum_Usage usage = Standards.enum_Usage.LCGC)
        {
            // Each call gets a fresh folder, so settings written by one test cannot reach another.
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "disp_" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(folder, "SystemSettings"));
            foreach (string art in new[] { "Images", "Icons" })   // the windows read the program's images and cursors
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(folder, art));
                // Files are copied from the Images and Icons folders in the test output directory;
                // GetFiles throws if either folder is missing there.
                foreach (string file in System.IO.Directory.GetFiles(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, art)))
                    System.IO.File.Copy(file, System.IO.Path.Combine(folder, art, System.IO.Path.GetFileName(file)));
            }
            InstrumentServer server = null;
            Exception ex = new Exception();
            // The server comes back through the ref argument and is used on the next line, so the
            // connection to "Local Instrument" has to succeed.
            Remotings.CheckToConnectToInstrumentServer("Local Instrument", ref server, ref ex);
            // The server keeps its settings in the temporary folder, with the external duplicated
            // backup turned off.
            server.DeviceListPath = folder;
            server.ExternalDuplicatedBackup = false;
            // A WinForms timer ticks only while messages are pumped, by Pump or by a modal
            // dialog's own loop. Every 200 ms it closes any modal form. OpenForms is copied into
            // an ArrayList first because closing a form changes that collection while it is being
            // enumerated.
            closer = new System.Windows.Forms.Timer();
            closer.Interval = 200;
            closer.Tick += delegate
            {
                foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
                    if (form.Modal) form.Close();
            };
            closer.Start();
            MainForm mainForm = new MainForm();
            // systemDirectory points the window at the same temporary folder that holds the
            // settings and images.
            mainForm.systemDirectory = folder;
            mainForm.Show();
            sequence = new Sequence(mainForm, usage);
            // The sequence is saved into the folder before it is opened in its own window, and ten
            // Pump rounds (at least 200 ms) let the window load.
            sequence.Serialize(folder, "", true);
            mainForm.Open_Sequence_Form(folder, sequence);
            Pump(10);
            return mainForm;
        }

        /// <summary>
        /// The first sample of a new sequence, with the windows of its runs open, as OK in the
        /// SampleRun List dialog opens them.
        /// </summary>
        static MainForm StartedWithRunWindows(int runs, out Sample sample, out System.Windows.Forms.Timer closer)
        {
            Sequence sequence;
            MainForm mainForm = StartedWithSequence(out sequence, out closer);
            // Step 0 is the first sample. It is marked as existing and given its default members
            // before its run count is set to runs.
            sample = (Sample)sequence.stepList[0];
            sample.Exist = true;
            sample.CheckToCreateDefaultMembers();
            sample.CheckToAddOrRemoveSampleRun(runs);
            // Each run's window is brought up through the sequence window, and 40 rounds of
            // pumping let them all open.
            foreach (SampleRun sampleRun in sample.sampleRunList)
                sequence.sequence_Form.BringToFront_SampleRun_Form(sampleRun, false);
            Pump(40);
            return mainForm;
        }

        static void Pump(int times)
        {
            // Each round runs pending messages, which lets WinForms timers and queued invokes
            // fire, and then sleeps 20 ms, so a call takes at least times × 20 ms.
            for (int i = 0; i < times; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>The run of plate position <paramref name="index"/> on imported Gaussian peaks (sigma 0.05 min, 0-8 min), shown in its window.</summary>
        static DetectorData ShownRunOfImportedData(Sequence sequence, int index, double[] times, double[] heights)
        {
            var text = new System.Text.StringBuilder();
            // Sampled every 1/300 min, so i runs 0 to 2400 up to 8 min, the 2401 points the
            // apply-to-all test expects. Each value starts from a 0.01·sin(i) ripple, so the
            // baseline is not exactly flat.
            for (int i = 0; i * (1.0 / 300) <= 8; i++)
            {
                double t = i * (1.0 / 300), y = 0.01 * Math.Sin(i);
                for (int p = 0; p < times.Length; p++)
                    y += heights[p] * Math.Exp(-0.5 * Math.Pow((t - times[p]) / 0.05, 2));
                // Invariant culture keeps a dot as the decimal point whatever the machine's
                // locale. Each line holds time, a tab, the response and CRLF.
                text.Append(t.ToString("F5", System.Globalization.CultureInfo.InvariantCulture)).Append('\t')
                    .Append(y.ToString("F4", System.Globalization.CultureInfo.InvariantCulture)).Append("\r\n");
            }
            Sample sample = (Sample)sequence.stepList[index];
            sample.Exist = true;
            sample.CheckToCreateDefaultMembers();
            sample.CheckToAddOrRemoveSampleRun(1);
            // The generated file is imported into the first detector channel of the run's GUI time
            // program 0; the tests then find the peaks in peakList. BringToFront shows the run in
            // its window, and 40 pumped rounds let it paint.
            DetectorData detectorData = sample.sampleRunList[0].runnableSectionList.Get_GUI_TimeProgram(0).detectorDataList[0];
            detectorData.importRawData_FilaPathName = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(detectorData.importRawData_FilaPathName, text.ToString());
            detectorData.ImportRawData();
            sample.sampleRunList[0].BringToFront(false);
            Pump(40);
            return detectorData;
        }

        /// <summary>The run's picture box painted by its own paint handler into a bitmap.</summary>
        static Bitmap PaintedWindow(DetectorData detectorData, bool reArrangeLayOut = true)
        {
            // Draws the run's picture box with its own Paint handler, but into a white bitmap of
            // the client size. Setting haveToReArrangeLayOut first makes the handler lay out
            // again, while passing false keeps the layout already in place, as the thumbnail test
            // needs.
            PictureBox_DetectorCurve_Tag tag = detectorData.detectorCurve_UserControl.pictureBox_DetectorCurve_Tag;
            Rectangle client = tag.pictureBox_DetectorCurve.ClientRectangle;
            Bitmap bitmap = new Bitmap(client.Width, client.Height);
            using (Graphics gf = Graphics.FromImage(bitmap))
            {
                gf.Clear(Color.White);
                if (reArrangeLayOut)
                    tag.haveToReArrangeLayOut.Set();
                tag.On_Paint(tag.pictureBox_DetectorCurve, new PaintEventArgs(gf, client));
            }
            return bitmap;
        }

        [Fact]
        public void SampleRunWindow_ShowsTheImportedPeaksFilled_AndTwoClicksAddAManualPeak()
        {
            Sequence sequence;
            System.Windows.Forms.Timer closer;
            MainForm mainForm = StartedWithSequence(out sequence, out closer);
            DetectorData detectorData = ShownRunOfImportedData(sequence, 0, new[] { 1.5, 3.0, 5.0 }, new[] { 40.0, 80.0, 25.0 });
            Bitmap bitmap = PaintedWindow(detectorData);
            DisplayedCurveList list = detectorData.displayedCurveList;

            // Three imported Gaussians give three peaks. At 3 min, 20 mV is inside the 80 mV peak;
            // at 2.5 min it lies between peaks, so the two pixels must differ if the peak is
            // filled.
            Assert.Equal(3, detectorData.peakList.Count);
            Assert.True(list[0].locatedRectangle.Width > 0 && list.displayedTimeAxis.locatedRectangle.Height > 0);
            Point inside = ToScreen(detectorData, 3, 20);
            Assert.NotEqual(bitmap.GetPixel(ToScreen(detectorData, 2.5f, 20).X, inside.Y), bitmap.GetPixel(inside.X, inside.Y));

            // Add manual peak, then a click at 2.7 min and one at 3.3 min.
            PictureBox_DetectorCurve_Tag tag = detectorData.detectorCurve_UserControl.pictureBox_DetectorCurve_Tag;
            // Puts the mouse into add-manual-peak mode, where each click is a down and an up at
            // one baseline point, first 2.7 then 3.3 min. Afterwards the new peak is expected at
            // index 1, after the 1.5 min peak, and the mouse back in Pointer mode.
            tag.barButtonItem_AddManualPeak_ItemClick(null, null);
            foreach (float time in new[] { 2.7f, 3.3f })
            {
                Point point = ToScreen(detectorData, time, 0);
                tag.On_MouseDown(tag.pictureBox_DetectorCurve, new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
                tag.On_MouseUp(tag.pictureBox_DetectorCurve, new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
            }
            Assert.Equal(4, detectorData.peakList.Count);
            Assert.True(detectorData.peakList[1].manualRecognized);
            Assert.Equal(PictureBox_DetectorCurve_Tag.enum_MouseStatus.Pointer, tag.mouseStatus);
            closer.Stop();
        }

        /// <summary>
        /// Answers the dialogs of Add to standard (or unknown) component list: the rows get the given
        /// concentrations, the component dialog applies to all selected peaks, any other dialog closes.
        /// </summary>
        static System.Windows.Forms.Timer AnswerAddToComponentList(params float[] concs)
        {
            // Unlike the closer, this timer answers the dialogs it knows instead of closing them,
            // and only visible ones. Row i gets concs[i], so there must be at least as many rows
            // as concentrations. With no concentrations given, the rows keep their own values.
            var answer = new System.Windows.Forms.Timer { Interval = 200 };
            answer.Tick += delegate
            {
                foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
                    if (form is AddToStandardComponentList_Form && form.Visible)
                    {
                        AddToStandardComponentList_Form rows = (AddToStandardComponentList_Form)form;
                        for (int i = 0; i < concs.Length; i++)
                            rows.stdLevel_AddToStandardList[i].Conc = concs[i];
                        rows.simpleButton_OK.PerformClick();
                    }
                    else if (form is Add_StdComponet_Form && form.Visible)
                    {
                        ((Add_StdComponet_Form)form).checkBox_ApplyToAll.Checked = true;
                        ((Add_StdComponet_Form)form).simpleButton_OK.PerformClick();
                    }
                    else if (form.Modal && form.Visible) form.Close();
            };
            answer.Start();
            return answer;
        }

        static void SelectPeaks(DetectorData detectorData)
        {
            for (int i = 0; i < detectorData.peakList.Count; i++)
                detectorData.peakList[i].Selected = true;
        }

        [Fact]
        public void AddToStandardComponentList_TwoPeaks_TheCalibrationCurveViewShowsACurveForEach()
        {
            Sequence sequence;
            System.Windows.Forms.Timer closer;
            StartedWithSequence(out sequence, out closer);
            // The closer is stopped at once so it cannot close the add-to-list dialogs before the
            // answering timer has filled them.
            closer.Stop();
            DetectorData detectorData = ShownRunOfImportedData(sequence, 0, new[] { 2.0, 5.0 }, new[] { 40.0, 20.0 });
            SelectPeaks(detectorData);
            var answer = AnswerAddToComponentList();
            // Every peak is selected, and the menu handler then runs while its dialogs are
            // answered by the timer.
            detectorData.detectorCurve_UserControl.pictureBox_DetectorCurve_Tag.barButtonItem_AddToStandardComponentList_ItemClick(null, null);

            // Standards > Calibration Curve: one curve by area and one by height per component.
            CaliCurves_UserControl view = sequence.sequence_Form.sequence_UserControl.caliCurves_UserControl;
            // DoLoad builds the view's curve controls while the answer timer still runs. Two peaks
            // must give two components with a height curve each, and the second control must show
            // the second component's area curve.
            view.DoLoad();
            answer.Stop();
            Assert.Equal(2, sequence.standards.stdComponetList.Count);
            Assert.Equal(2, sequence.standards.caliCurveList_ByHeight.Count);
            Assert.Same(sequence.standards.caliCurveList_ByArea[1], ((CaliCurve.DetectorCurve_UserControl)view.detectorCurve_UserControls[1]).detectorData);
        }

        [Fact]
        public void GpcUnknown_RunWindowShowsItsPeak_AndAddToUnknownComponentList_GivesMpMnMwMz()
        {
            Sequence sequence;
            System.Windows.Forms.Timer closer;
            MainForm mainForm = StartedWithSequence(out sequence, out closer, Standards.enum_Usage.GPC);
            closer.Stop();
            // The unknown's run window is open, large, while the standards are calibrated: Mp 100000,
            // 30000, 10000 and 3000 at 3, 4, 5 and 6 min, added from the standard's chromatogram.
            DetectorData unknownRun = ShownRunOfImportedData(sequence, 1, new[] { 4.5 }, new[] { 40.0 });
            // The window is enlarged before the update so that the layout checked below belongs to
            // a large window.
            unknownRun.detectorCurve_UserControl.FindForm().Size = new Size(1590, 990);
            DetectorData standardRun = ShownRunOfImportedData(sequence, 0, new[] { 3.0, 4.0, 5.0, 6.0 }, new[] { 50.0, 50.0, 50.0, 50.0 });
            Sample standard = (Sample)sequence.stepList[0];
            // The standard's usage is set through its translated phrase before its peaks are
            // identified and selected. They are then added with Mp concentrations 100000, 30000,
            // 10000 and 3000, in time order.
            standard.calculations.Usage = mainForm.phraseList.GetPhrase_enum_Usage_Calculations(Calculations.enum_Usage.Standard);
            standardRun.UpdatePeakIdentification();
            SelectPeaks(standardRun);
            double[] mp = { 100000, 30000, 10000, 3000 };
            var answer = AnswerAddToComponentList(100000, 30000, 10000, 3000);
            standardRun.detectorCurve_UserControl.pictureBox_DetectorCurve_Tag.barButtonItem_AddToStandardComponentList_ItemClick(null, null);
            Pump(40);

            // Data > Update peak identification in the unknown's window: the chart stays above the peak grid.
            unknownRun.detectorCurve_UserControl.UpdatePeakIdentification();
            Pump(40);
            PictureBox_DetectorCurve_Tag tag = unknownRun.detectorCurve_UserControl.pictureBox_DetectorCurve_Tag;
            // Both rectangles are converted to screen coordinates so the chart in the picture box
            // and the grid in another control can be compared.
            Rectangle timeAxis = tag.pictureBox_DetectorCurve.RectangleToScreen(unknownRun.displayedCurveList.displayedTimeAxis.locatedRectangle);
            Rectangle grid = unknownRun.detectorPeak_UserControl.RectangleToScreen(unknownRun.detectorPeak_UserControl.ClientRectangle);

            // A click on the peak, then Calculations > Add to unknown component list.
            Point point = ToScreen(unknownRun, 4.5f, 20);
            tag.On_MouseDown(tag.pictureBox_DetectorCurve, new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
            tag.On_MouseUp(tag.pictureBox_DetectorCurve, new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
            tag.barButtonItem_AddToUnkownComponentList_ItemClick(null, null);
            answer.Stop();
            Assert.True(timeAxis.Bottom <= grid.Top && grid.Height > 50);

            // By hand: the least-squares line of log Mp on the standards' times, then each slice's M.
            double st = 0, sy = 0, stt = 0, sty = 0;
            // This is the ordinary least-squares fit y = a + b·t with n = 4: b = (nΣty -
            // ΣtΣy)/(nΣt² - (Σt)²) and a = (Σy - bΣt)/n. If the peaks are found exactly at 3, 4, 5
            // and 6 min, Σt = 18, Σt² = 86 and the denominator is 4·86 - 18² = 20. The times come
            // from the found peaks, not the planned ones.
            for (int i = 0; i < 4; i++)
            {
                double t = standardRun.peakList[i].Time, y = Math.Log10(mp[i]);
                st += t; sy += y; stt += t * t; sty += t * y;
            }
            double b = (4 * sty - st * sy) / (4 * stt - st * st), a = (sy - b * st) / 4;
            Peak peak = unknownRun.peakList[0];
            // Each slice at time rV gets M = 10^(a + b·rV) and is weighted by its height h. Mn =
            // Σh/Σ(h/M), Mw = Σ(hM)/Σh, Mz = Σ(hM²)/Σ(hM), and Mp is M at the peak's time.
            double h = 0, hm = 0, hmm = 0, hdm = 0;
            foreach (GPCSlice slice in peak.gPC_Slices)
            {
                double m = Math.Pow(10, a + b * slice.rV);
                h += slice.height; hm += slice.height * m; hmm += slice.height * m * m; hdm += slice.height / m;
            }
            // Each average is checked as a ratio to 1 with 3 decimals, a relative test that holds
            // for masses in the thousands as well as the hundred thousands.
            Assert.Equal(1, Math.Pow(10, a + b * peak.Time) / peak.GPC_Mp, 3);
            Assert.Equal(1, h / hdm / peak.GPC_Mn, 3);
            Assert.Equal(1, hm / h / peak.GPC_Mw, 3);
            Assert.Equal(1, hmm / hm / peak.GPC_Mz, 3);
        }

        [Fact]
        public void GpcRunWindow_AfterItsWellsUsageChanged_ShowsThePeakGridBelowItsBar()
        {
            Sequence sequence;
            System.Windows.Forms.Timer closer;
            MainForm mainForm = StartedWithSequence(out sequence, out closer, Standards.enum_Usage.GPC);
            DetectorData run = ShownRunOfImportedData(sequence, 0, new[] { 3.0, 5.0, 7.0 }, new[] { 100.0, 60.0, 40.0 });

            // The sequence window's Calculations > Usage: Standard picked for the well, its run window open.
            SamplePlate_Settings_UserControl settings = sequence.sequence_Form.sequence_UserControl.samplePlate_Settings_UserControl;
            // Only the first step is selected, so the usage change applies to it alone.
            // UpdateControls refreshes the settings for that selection, and activating the
            // Calculations panel lets its combo take focus.
            sequence.stepList.UnselectAllSteps();
            sequence.stepList[0].Selected = true;
            sequence.sequence_Form.sequence_UserControl.UpdateControls();
            settings.dm.ActivePanel = settings.dockPanel_Calculations;
            Pump(10);
            DevExpress.XtraEditors.ComboBoxEdit usage = settings.calculations_UserControl.calculationsUsage_UserControl.comboBoxEdit_Usage;
            usage.Focus();
            Pump(5);
            ((ComboBox)usage.Controls[0]).SelectedIndex = 0;
            Pump(40);
            closer.Stop();

            Assert.Equal(Calculations.enum_Usage.Standard, ((Sample)sequence.stepList[0]).calculations_usage);
            DetectorPeak_UserControl peaks = run.detectorPeak_UserControl;
            // barDockControlTop is private, so it is read by reflection. The grid must start
            // exactly at the bar's bottom.
            Control bar = (Control)typeof(DetectorPeak_UserControl).GetField("barDockControlTop", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(peaks);
            Assert.Equal(bar.Bottom, peaks.gridControl_DetectorPeak.Top);
        }

        [Fact]
        public void PlateThumbnailOfAnImportedRun_IsDrawnOnThePlatesWindowThread()
        {
            Sequence sequence;
            System.Windows.Forms.Timer closer;
            MainForm mainForm = StartedWithSequence(out sequence, out closer);
            DetectorData detectorData = ShownRunOfImportedData(sequence, 0, new[] { 3.0 }, new[] { 80.0 });
            Sample sample = (Sample)sequence.stepList[0];
            sample.sampleRunList[0].TimeRun = 8;   // as the run window's Import raw data sets it

            // The window thread holds the sequence's serialization lock, as while it saves: a render
            // on another thread would wait for it, one on the window thread takes it again.
            sequence.usingUserSerialization.WaitOne();
            // Starts the thumbnail render, then waits up to 100 pumped rounds for
            // tryToCreating_bitmap_Contained to become null. Both the plain and the selected
            // bitmap must exist afterwards.
            sample.Update_bitmap_Contained();
            for (int i = 0; i < 100 && sample.tryToCreating_bitmap_Contained != null; i++)
                Pump(1);
            bool made = sample.bitmap_Contained != null && sample.bitmap_Contained_Selected != null;
            // The mutex is released before the assertion, so a failure cannot leave it held by
            // this thread.
            sequence.usingUserSerialization.ReleaseMutex();
            closer.Stop();
            Assert.True(made);
            // The curve runs along the thumbnail's lower half, not flat along its top.
            int curvePixels = 0;
            // Only the lower half is scanned for the curve's AxisColor. More than half the
            // thumbnail's width of such pixels means the baseline runs along the bottom.
            for (int y = sample.bitmap_Contained.Height / 2; y < sample.bitmap_Contained.Height; y++)
                for (int x = 0; x < sample.bitmap_Contained.Width; x++)
                    if (sample.bitmap_Contained.GetPixel(x, y).ToArgb() == detectorData.displayedCurveList[0].AxisColor.ToArgb())
                        curvePixels++;
            Assert.True(curvePixels > sample.bitmap_Contained.Width / 2);
            // The open run window's next paint fills its peak at its own scale, not the thumbnail's.
            Bitmap window = PaintedWindow(detectorData, false);
            Point inside = ToScreen(detectorData, 3, 20);
            Assert.NotEqual(window.GetPixel(ToScreen(detectorData, 2.5f, 20).X, inside.Y), window.GetPixel(inside.X, inside.Y));
        }

        [Fact]
        public void TwoRunWindowsOfASample_OneClosesByItsCloseBox_CloseAllSampleRunsClosesTheOther()
        {
            Sample sample;
            System.Windows.Forms.Timer closer;
            MainForm mainForm = StartedWithRunWindows(2, out sample, out closer);

            // Closing the second run's window, as its close box does, must dispose it at once.
            // Close all sample runs in the list view must then leave the first run with no linked
            // form.
            Form second = sample.sampleRunList[1].LinkedForm;
            second.Close();
            Assert.True(second.IsDisposed);
            // Call comes from Handlers through the static using and is given the control, the
            // handler's name, and null for sender and arguments.
            Call(mainForm.Get_OpenedFormList_UserControl(), "barButtonItem_CloseAllSampleRuns_ItemClick", null, null);
            Assert.Null(sample.sampleRunList[0].LinkedForm);
            closer.Stop();
        }

        [Fact]
        public void TwoRunWindowsOfASample_BothSelectedInTheIconView_CloseClosesBoth()
        {
            Sample sample;
            System.Windows.Forms.Timer closer;
            MainForm mainForm = StartedWithRunWindows(2, out sample, out closer);

            // The two run tiles follow each other in the list; a click on each selects it.
            for (int i = 0; i < mainForm.openedFormList.Count; i++)
                mainForm.openedFormList[i].selected = mainForm.openedFormList[i].obj is SampleRun;
            Call(mainForm.Get_OpenedFormList_Plate_UserControl(), "barButtonItem_Close_ItemClick", null, null);
            Assert.Null(sample.sampleRunList[0].LinkedForm);
            Assert.Null(sample.sampleRunList[1].LinkedForm);
            closer.Stop();
        }

        [Fact]
        public void IdleRunWindow_IsClosedByTheIdleCheck_AndTheListViewIsUpdatedOnTheWindowsThread()
        {
            Sample sample;
            System.Windows.Forms.Timer closer;
            MainForm mainForm = StartedWithRunWindows(1, out sample, out closer);
            SampleRun run = sample.sampleRunList[0];

            // The run's row has the focus; once the row is gone the focus moves up to the sequence.
            Form window = run.LinkedForm;
            OpenedFormList_UserControl list = mainForm.Get_OpenedFormList_UserControl();
            // Row 1 is the run's row, below the sequence at row 0. The handler records which
            // thread raises the focus change.
            list.gridView_OpenedFormList.FocusedRowHandle = 1;
            int focusThread = -1;
            list.gridView_OpenedFormList.FocusedRowChanged += delegate { focusThread = System.Threading.Thread.CurrentThread.ManagedThreadId; };
            // The last activity is dated one minute back, which the idle check is expected to act
            // on by closing the window.
            run.latestUserInterActiveDateTime = DateTime.Now.AddMinutes(-1);
            // The check runs on its own background thread. The window must still be disposed, and
            // the focus change must be raised on this test thread, which owns the windows. Abort
            // stops the checker once the pumping ends.
            System.Threading.Thread checker = new System.Threading.Thread(list.Check_latestUserInterActiveDateTime);
            checker.IsBackground = true;
            checker.Start();
            for (int i = 0; i < 200 && !window.IsDisposed; i++)
                Pump(1);
            Pump(10);
            checker.Abort();
            closer.Stop();
            Assert.True(window.IsDisposed);
            Assert.Equal(System.Threading.Thread.CurrentThread.ManagedThreadId, focusThread);
        }

        [Fact]
        public void RunWindowOfANewSample_ClosesAfterAClickIntoMinPeakWidth()
        {
            Sequence sequence;
            System.Windows.Forms.Timer closer;
            MainForm mainForm = StartedWithSequence(out sequence, out closer);
            Sample sample = (Sample)sequence.stepList[0];
            sample.Exist = true;
            sample.CheckToCreateDefaultMembers();
            sample.sampleRunList[0].BringToFront(false);
            Pump(40);
            Form window = sample.sampleRunList[0].LinkedForm;
            PeakSizeFilters_PRCS_UserControl sizeFilters = null;
            var controls = new System.Collections.Generic.List<Control> { window };
            // A breadth-first search: each control's children are appended to controls, and i
            // walks the list in order until the size filter control is found.
            for (int i = 0; sizeFilters == null; i++)
            {
                foreach (Control child in controls[i].Controls) controls.Add(child);
                sizeFilters = controls[i] as PeakSizeFilters_PRCS_UserControl;
            }
            Control minPeakWidth = (Control)typeof(PeakSizeFilters_PRCS_UserControl).GetField("comboBoxEdit_MinPeakWidth", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(sizeFilters);
            // Every TabPage between the control and the window is selected in its TabControl, so
            // the combo is shown and can take focus.
            for (Control c = sizeFilters; c != null; c = c.Parent)   // Peak filters > Size Filters
                if (c is TabPage) ((TabControl)c.Parent).SelectedTab = (TabPage)c;
            // With focus in the min peak width combo, closing the window must still dispose it.
            minPeakWidth.Focus();
            Pump(5);
            Assert.True(minPeakWidth.ContainsFocus);
            window.Close();
            Pump(5);
            Assert.True(window.IsDisposed);
            closer.Stop();
        }

        [Fact]
        public void Copy_LeavesTheChartAsItWas_AndPasteComparedGraphsOverlaysTheCopiedRun()
        {
            Sequence sequence;
            System.Windows.Forms.Timer closer;
            MainForm mainForm = StartedWithSequence(out sequence, out closer);
            DetectorData copied = ShownRunOfImportedData(sequence, 1, new[] { 2.0 }, new[] { 60.0 });
            // The chart's rectangle before Copy, which Copy must leave unchanged.
            Rectangle shown = copied.displayedCurveList.locatedRectangle;
            Call(copied.detectorCurve_UserControl, "barButtonItem_Copy_ItemClick", null, null);
            Assert.Equal(shown, copied.displayedCurveList.locatedRectangle);
            DetectorData detectorData = ShownRunOfImportedData(sequence, 0, new[] { 3.0 }, new[] { 80.0 });

            // Pasting into the other run must add the copied run as a second displayed curve
            // marked Compared.
            Call(detectorData.detectorCurve_UserControl, "barButtonItem_PasteComparedGraphs_ItemClick", null, null);
            Bitmap bitmap = PaintedWindow(detectorData);

            DisplayedCurveList list = detectorData.displayedCurveList;
            Assert.Equal(2, list.Count);
            Assert.Equal(DisplayedCurve.enum_Purposes.Compared, list[1].purpose);
            // The copied run's peak at 2 min is drawn over this run's flat baseline.
            int x = (int)list.displayedTimeAxis.GetMappedDisplayedValue(2) + list.locatedRectangle.Left;
            int y = (int)list[1].GetMappedDisplayedValue(60) + list.locatedRectangle.Top;
            bool drawn = false;
            for (int dy = -2; dy <= 2; dy++)
                if (bitmap.GetPixel(x, y + dy).ToArgb() != Color.White.ToArgb())
                    drawn = true;
            Assert.True(drawn);
            closer.Stop();
        }

        [Fact]
        public void Copy_AfterAPeakFilterChange_TheNextSaveKeepsTheSearchedPeaks()
        {
            Sequence sequence;
            System.Windows.Forms.Timer closer;
            MainForm mainForm = StartedWithSequence(out sequence, out closer);
            DetectorData detectorData = ShownRunOfImportedData(sequence, 0, new[] { 2.0, 5.0 }, new[] { 80.0, 10.0 });
            // Saved once before the filter change; the second save, after Copy, is the one the
            // reopened sequence is read from.
            sequence.CheckToUpdate_Serialize_MemberModified();
            // The minimum peak area raised above the small peak's, Data > Update peak identification, Copy, Save.
            detectorData.pRCS.MinPeakArea = 150;
            detectorData.detectorCurve_UserControl.UpdatePeakIdentification();
            Call(detectorData.detectorCurve_UserControl, "barButtonItem_Copy_ItemClick", null, null);
            sequence.CheckToUpdate_Serialize_MemberModified();

            // A second Sequence is opened from the saved files by name. CheckToDeSerializeFromIdle
            // loads the run's detector data, which the peak count needs.
            Sequence opened = new Sequence(mainForm, Standards.enum_Usage.LCGC);
            opened.DeSerialize(sequence.Name, false);
            SampleRun sampleRun = ((Sample)opened.stepList[0]).sampleRunList[0];
            sampleRun.CheckToDeSerializeFromIdle(sequence.Name);
            Assert.Equal(1, sampleRun.runnableSectionList.Get_GUI_TimeProgram(0).detectorDataList[0].peakList.GetPeakCount_Filtered());
            closer.Stop();
        }

        [Fact]
        public void AddRemark_DraggedOnTheCurve_ShowsItsTwoLinesThere_AndStaysAfterSaveAndOpen()
        {
            Sequence sequence;
            System.Windows.Forms.Timer closer;
            MainForm mainForm = StartedWithSequence(out sequence, out closer);
            DetectorData detectorData = ShownRunOfImportedData(sequence, 0, new[] { 3.0 }, new[] { 80.0 });
            closer.Stop();
            // The remark dialog is filled with two lines and confirmed, as a user does.
            System.Windows.Forms.Timer typist = new System.Windows.Forms.Timer();
            typist.Interval = 200;
            typist.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                    if (form is DisplayedObjectForm && form.Visible)
                    {
                        typist.Stop();
                        System.Reflection.BindingFlags any = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                        ((RichTextBox)typeof(DisplayedObjectForm).GetField("richTextBox_Remarks", any).GetValue(form)).Lines = new[] { "Injected twice", "see log" };
                        typeof(DisplayedObjectForm).GetMethod("simpleButton_OK_Click", any).Invoke(form, new object[] { null, EventArgs.Empty });
                        return;
                    }
            };
            typist.Start();

            PictureBox_DetectorCurve_Tag tag = detectorData.detectorCurve_UserControl.pictureBox_DetectorCurve_Tag;
            tag.barButtonItem_AddRemark_ItemClick(null, null);
            // The remark is dragged from 4.5 min at 70 mV down and right to 7.5 min at 40 mV. The
            // next paint must put dark pixels, red and blue below 100, inside that box.
            Point from = ToScreen(detectorData, 4.5f, 70), to = ToScreen(detectorData, 7.5f, 40);
            tag.On_MouseDown(tag.pictureBox_DetectorCurve, new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
            tag.On_MouseUp(tag.pictureBox_DetectorCurve, new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
            Bitmap bitmap = PaintedWindow(detectorData);

            Assert.Equal(1, detectorData.displayedObjectList.Count);
            Assert.Equal(new object[] { "Injected twice", "see log" }, detectorData.displayedObjectList[0].remarks.ToArray());
            bool textDrawn = false;
            for (int x = from.X + 1; x < to.X; x++)
                for (int y = from.Y + 1; y < to.Y; y++)
                    if (bitmap.GetPixel(x, y).R < 100 && bitmap.GetPixel(x, y).B < 100)
                        textDrawn = true;
            Assert.True(textDrawn);

            // After save and reopen, the remark must keep its lines and its place: time_Begin near
            // 4.5 and response_End near 70, within pixel rounding.
            sequence.CheckToUpdate_Serialize_MemberModified();
            Sequence opened = new Sequence(mainForm, Standards.enum_Usage.LCGC);
            opened.DeSerialize(sequence.Name, false);
            DisplayedObject remark = ((Sample)opened.stepList[0]).sampleRunList[0].runnableSectionList.Get_GUI_TimeProgram(0).detectorDataList[0].displayedObjectList[0];
            Assert.Equal(new object[] { "Injected twice", "see log" }, remark.remarks.ToArray());
            Assert.InRange(remark.time_Begin, 4.4f, 4.6f);
            Assert.InRange(remark.response_End, 68f, 72f);
        }

        [Fact]
        public void TimeScrollBarArrow_KeepsTheWindow_WhenTheDataIsShorterThanIt()
        {
            Sequence sequence;
            System.Windows.Forms.Timer closer;
            MainForm mainForm = StartedWithSequence(out sequence, out closer);
            DetectorData detectorData = ShownRunOfImportedData(sequence, 0, new[] { 3.0 }, new[] { 80.0 });
            DisplayedTimeAxis timeAxis = detectorData.displayedCurveList.displayedTimeAxis;
            // 0 to 24 min shown over 8 min of data, as while a run acquires; then the right arrow.
            timeAxis.displayedEnd = 24;
            timeAxis.hScrollBar_Scroll(timeAxis.hScrollBar, new ScrollEventArgs(ScrollEventType.SmallIncrement, 1));

            Assert.Equal(0f, timeAxis.displayedBegin);
            Assert.Equal(8f, timeAxis.displayedEnd, 2);
            closer.Stop();
        }

        [Fact]
        public void ApplyToAllSamples_SearchesBothRunsAgain_AndTheOtherOpenRunKeepsItsCurveAndData()
        {
            Sequence sequence;
            System.Windows.Forms.Timer closer;
            MainForm mainForm = StartedWithSequence(out sequence, out closer);
            DetectorData s1 = ShownRunOfImportedData(sequence, 0, new[] { 2.0, 5.0 }, new[] { 80.0, 10.0 });
            DetectorData s2 = ShownRunOfImportedData(sequence, 1, new[] { 2.0, 5.0 }, new[] { 80.0, 10.0 });
            // The plate draws S1's thumbnail and the sequence is saved; then, in S2, the minimum
            // peak area is raised above the small peak's and applied to all samples.
            ((Sample)sequence.stepList[0]).TryToCreating_bitmap_Contained();
            sequence.CheckToUpdate_Serialize_MemberModified();
            s2.pRCS.MinPeakArea = 150;
            sequence.Update_PeakFilters(s2);
            sequence.UpdatePeakIdentification_AllPeaks(s2, Calculations.enum_Usage.Both_Standard_Unknown, true);
            Assert.Equal(2401, s1.detectorPointList_Conditioned.Count);

            // Both runs, reopened from the saved files, must keep 2401 points and one filtered
            // peak each, so the new search reached S1 as well as S2.
            sequence.CheckToUpdate_Serialize_MemberModified();
            Sequence opened = new Sequence(mainForm, Standards.enum_Usage.LCGC);
            opened.DeSerialize(sequence.Name, false);
            for (int i = 0; i < 2; i++)
            {
                SampleRun sampleRun = ((Sample)opened.stepList[i]).sampleRunList[0];
                sampleRun.CheckToDeSerializeFromIdle(sequence.Name);
                DetectorData detectorData = sampleRun.runnableSectionList.Get_GUI_TimeProgram(0).detectorDataList[0];
                Assert.Equal(2401, detectorData.detectorPointList_Conditioned.Count);
                Assert.Equal(1, detectorData.peakList.GetPeakCount_Filtered());
            }
            closer.Stop();
        }
    }
}
