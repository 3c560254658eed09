/*
 * One signal curve is mapped onto a vertical strip. UpdateMappingData turns
 * displayedBegin..displayedEnd and the strip height into a linear factor and displacement, which
 * GetMappedDisplayedValue and GetPointedValue then apply in both directions. Every range change
 * (zoom, scroll, drag selection, step back) goes through the DisplayedBegin and DisplayedEnd
 * setters, refreshes the mapping and repaints the owner. DisplayAxis and DisplayCurve draw under a
 * translate matrix and restore the caller's clip and transform. Peak outlines are cached on each
 * Peak as graphics paths that haveToFillGraphPathOfPeaks tells DisplayPeaks to rebuild; hit-tests,
 * selection and peak edits read those paths or request a rebuild.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ChromManager
{
    /// <summary>
    /// One curve of a DisplayedCurveList: its vertical axis (range, mapping, zoom and scroll
    /// controls) and the drawing of its detector data with the peaks found on it. The axis part
    /// follows CaliCurve.DisplayedCurve; the curve is the conditioned signal of the detector data
    /// at IndexInList (Generic), of a compared run (Compared) or of the GPC calibration curve.
    /// </summary>
    [Serializable]
    public class DisplayedCurve : MBRObj
    {
        /// <summary>
        /// Purpose decides where Get_SourceDetectorData finds the data: by this curve's index in
        /// the list, by sourceRandomID among compared runs, or as the first GPC calibration curve.
        /// </summary>
        public enum enum_Purposes : int { Generic = 0, Compared = 1, GPC_CaliCurve = 2 }
        public enum enum_Usages : int { Generic = 0, DetectorCurve = 1 }
        public enum enum_CaliIconType : int { NotDefined = 0, Cicle = 1, FilledCicle = 2, Triangular = 3, FilledTriangular = 4, Square = 5, FilledSquare = 6 }

        /// <summary>
        /// When it is set, each property change raises an ItemChanged event at this curve's index
        /// in that list; while it is null, OnRecordChanged does nothing.
        /// </summary>
        private DisplayedCurveList ownerList;
        internal DisplayedCurveList OwnerList
        {
            get { return ownerList; }
            set { ownerList = value; }
        }//of internal DisplayedCurveList OwnerList

        /// <summary>
        /// RefreshOwnerView tries the detector-curve tag first, then the device-monitor tag, and
        /// otherwise falls back to the parent DisplayedObject.
        /// </summary>
        public PictureBox_DetectorCurve_Tag pictureBox_DetectorCurve_Tag;
        public PictureBox_DeviceMonitorCurve_Tag pictureBox_DeviceMonitorCurve_Tag;
        public HoveredStep_SampleRun_PictureBox pictureBox_HoveredStep_SampleRun_PictureBox;
        /// <summary>
        /// Created outside this class. DisposeZommingAndScrollingControls frees it together with
        /// the scroll bar and zoom buttons, and Display_PositionTip does nothing while it is null.
        /// </summary>
        public PictureBox pictureBox_Slider;
        public Font pictureBox_Slider_Font;
        public VScrollBar vScrollBar;
        public SimpleButton simpleButton_ZoomIn;
        public SimpleButton simpleButton_ZoomOut;
        /// <summary>
        /// Set when the peak paths must be rebuilt from the current mapping (after a layout or a
        /// range change); DisplayCurve rebuilds them and resets it.
        /// </summary>
        [NonSerialized]
        public System.Threading.ManualResetEvent haveToFillGraphPathOfPeaks = new System.Threading.ManualResetEvent(true);

        /// <summary>
        /// Holds the data last found by Get_SourceDetectorData, including null when the Generic
        /// lookup found none.
        /// </summary>
        public object sourceObject;
        /// <summary>
        /// The strip in picture-box coordinates. Its height drives the mapping, and its top
        /// converts mouse y values to strip-local ones.
        /// </summary>
        public Rectangle locatedRectangle;
        /// <summary>
        /// The transform DisplayAxis draws under, so its strip-local coordinates land on the strip.
        /// </summary>
        public Matrix translateMatrix;
        public string sourceObjectTypeName = "";
        public int sourceIndex;
        /// <summary>
        /// Selects the compared run when purpose is Compared; -1 by default.
        /// </summary>
        public int sourceRandomID = -1;
        public enum_Usages usage = enum_Usages.Generic;
        public enum_Purposes purpose = enum_Purposes.Generic;
        public bool curveDisplayed = true;
        public bool axisDisplayed = true;
        public bool peakDataDisplayed = true;
        public bool peakNumberDisplayed = true;
        public bool peakTimeDisplayed = true;
        public bool peakNameDisplayed = true;
        public bool peakAreaDisplayed = false;
        public bool peakHeightDisplayed = false;
        public bool peakConcentrationDisplayed = false;
        public bool axisLocatedLeft = true;
        public string axisText = "";
        public Color axisColor = Color.Blue;
        public int curveLineWidth = 1;
        /// <summary>
        /// The value at the bottom of the strip (begin) and at its top (end); equal values make
        /// UpdateMappingData fall back to a factor of 1.
        /// </summary>
        public float displayedBegin = 0;
        public float displayedEnd = 100;
        /// <summary>
        /// These are valid only after UpdateMappingData has run with the current range and height;
        /// every drawing and range method calls it first.
        /// </summary>
        public float mappingFactor;
        public float mappingDisplace;
        /// <summary>
        /// The range history that DisplayCurve pushes and BackToPreviuosDisplayedDataRanges pops.
        /// This class adds and removes entries on both lists in pairs.
        /// </summary>
        public IndexedFloatValueList displayedBegin_RecentList;
        public IndexedFloatValueList displayedEnd_RecentList;
        /// <summary>
        /// Limits for scrolling and for the range reset in DisplayAxis; a limit beyond ±1000000
        /// counts there as unset.
        /// </summary>
        public float maximum = 10000000;
        public float minimum = -10000000;
        /// <summary>
        /// Time of the start point marked for a manual peak, -1 while none is marked.
        /// </summary>
        public float newPeak_StartTime = -1;

        /// <summary>
        /// The list becomes the parent, which IndexInList and DisplayCurve cast back to
        /// DisplayedCurveList.
        /// </summary>
        public DisplayedCurve(DisplayedCurveList displayedCurveList) : base(displayedCurveList)
        {
        }//of public DisplayedCurve(DisplayedCurveList displayedCurveList)

        /// <summary>
        /// Lets a bound view of the owner list refresh this row.
        /// </summary>
        public void OnRecordChanged()
        {
            if (OwnerList != null)
                OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
        }//of public void OnRecordChanged()

        /// <summary>
        /// Each setter ignores an unchanged value; otherwise it stores the value, notifies the
        /// owner list and marks the record modified.
        /// </summary>
        public string AxisText { get { return axisText; } set { if (AxisText != value) { axisText = value; OnRecordChanged(); MemberModified = true; } } }
        public Color AxisColor { get { return axisColor; } set { if (AxisColor != value) { axisColor = value; OnRecordChanged(); MemberModified = true; } } }
        public int CurveLineWidth { get { return curveLineWidth; } set { if (CurveLineWidth != value) { curveLineWidth = value; OnRecordChanged(); MemberModified = true; } } }
        public bool AxisLocatedLeft { get { return axisLocatedLeft; } set { if (AxisLocatedLeft != value) { axisLocatedLeft = value; OnRecordChanged(); MemberModified = true; } } }
        public bool CurveDisplayed { get { return curveDisplayed; } set { if (CurveDisplayed != value) { curveDisplayed = value; OnRecordChanged(); MemberModified = true; } } }
        public bool AxisDisplayed { get { return axisDisplayed; } set { if (AxisDisplayed != value) { axisDisplayed = value; OnRecordChanged(); MemberModified = true; } } }
        public bool PeakDataDisplayed { get { return peakDataDisplayed; } set { if (PeakDataDisplayed != value) { peakDataDisplayed = value; OnRecordChanged(); MemberModified = true; } } }
        /// <summary>
        /// The position among the parent list's curves. With Generic purpose it also picks the
        /// detector data of the same index.
        /// </summary>
        public int IndexInList { get { return ((DisplayedCurveList)parent).IndexOf(this); } }
        /// <summary>
        /// A range change marks the record modified only when the list saves its displayed ranges.
        /// </summary>
        public float DisplayedBegin
        {
            get { return displayedBegin; }
            set
            {
                if (DisplayedBegin == value)
                    return;
                displayedBegin = value;
                OnRecordChanged();
                // The list is found through the parent chain. Without one the change still
                // notifies but never marks the record modified.
                DisplayedCurveList displayedCurveList = (DisplayedCurveList)Get_ParentObject("DisplayedCurveList");
                if (displayedCurveList != null && displayedCurveList.DisplayedRangeSaved)
                    MemberModified = true;
            }
        }//of public float DisplayedBegin
        public float DisplayedEnd
        {
            get { return displayedEnd; }
            set
            {
                if (DisplayedEnd == value)
                    return;
                displayedEnd = value;
                OnRecordChanged();
                DisplayedCurveList displayedCurveList = (DisplayedCurveList)Get_ParentObject("DisplayedCurveList");
                if (displayedCurveList != null && displayedCurveList.DisplayedRangeSaved)
                    MemberModified = true;
            }
        }//of public float DisplayedEnd

        /// <summary>
        /// Each control is set to null after disposal, so a repeated call and the later null checks
        /// treat it as gone.
        /// </summary>
        public void DisposeZommingAndScrollingControls()
        {
            if (vScrollBar != null) { vScrollBar.Dispose(); vScrollBar = null; }
            if (pictureBox_Slider != null) { pictureBox_Slider.Dispose(); pictureBox_Slider = null; }
            if (simpleButton_ZoomIn != null) { simpleButton_ZoomIn.Dispose(); simpleButton_ZoomIn = null; }
            if (simpleButton_ZoomOut != null) { simpleButton_ZoomOut.Dispose(); simpleButton_ZoomOut = null; }
        }//of public void DisposeZommingAndScrollingControls()

        /// <summary>
        /// The detector data this curve shows, found by its purpose.
        /// </summary>
        DetectorData Get_SourceDetectorData(DetectorData mainDetectorData)
        {
            DetectorData detectorData = null;
            // Generic takes the sibling detector data at this curve's own index, so curve n shows
            // detector n; an index past the end of the list gives null.
            if (purpose == enum_Purposes.Generic)
            {
                DetectorDataList detectorDataList = (DetectorDataList)mainDetectorData.Get_ParentObject("DetectorDataList");
                if (detectorDataList != null && IndexInList < detectorDataList.Count)
                    detectorData = detectorDataList[IndexInList];
            }
            else
            {
                // Compared and GPC data hang off the GUI_TimeProgram ancestor. Without one the
                // method returns null before sourceObject is updated, so sourceObject keeps its
                // previous value.
                GUI_TimeProgram guiTimeProgram = (GUI_TimeProgram)mainDetectorData.Get_ParentObject("GUI_TimeProgram");
                if (guiTimeProgram == null)
                    return null;
                if (purpose == enum_Purposes.Compared)
                    detectorData = guiTimeProgram.detectorDataList_Compared.GetDetectorData_RandomID(sourceRandomID);
                else if (guiTimeProgram.detectorDataList_GPC_CaliCurve.Count > 0)
                    detectorData = guiTimeProgram.detectorDataList_GPC_CaliCurve[0];
            }
            sourceObject = detectorData;
            return detectorData;
        }//of DetectorData Get_SourceDetectorData

        /// <summary>
        /// Asks the view that owns this curve to lay out and repaint.
        /// </summary>
        void RefreshOwnerView()
        {
            // haveToReArrangeLayOut is signalled before Refresh, which repaints at once, so that
            // paint sees the signal for the new range.
            if (pictureBox_DetectorCurve_Tag != null)
            {
                pictureBox_DetectorCurve_Tag.haveToReArrangeLayOut.Set();
                pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve.Refresh();
            }
            else if (pictureBox_DeviceMonitorCurve_Tag != null)
            {
                pictureBox_DeviceMonitorCurve_Tag.haveToReArrangeLayOut.Set();
                pictureBox_DeviceMonitorCurve_Tag.pictureBox_DeviceMonitorCurve.Refresh();
            }
            else
            {
                // A curve on a printed object has no picture-box tag, so the DisplayedObject
                // ancestor redraws it instead.
                DisplayedObject displayedObject = (DisplayedObject)Get_ParentObject("DisplayedObject");
                if (displayedObject != null)
                    displayedObject.UpdateDislay();
            }
        }//of void RefreshOwnerView()

        /// <summary>
        /// Draws the vertical axis: ticks and value labels that do not overlap, the axis line and
        /// the axis title. It returns false when two labels read the same (the range is then too
        /// narrow to tell ticks apart): the range is reset to minimum..maximum and a new layout is
        /// requested.
        /// </summary>
        public bool DisplayAxis(Graphics gf, DetectorData detectorData)
        {
            // A zero range skips the tick loop entirely; the ruler line and the title are still
            // drawn.
            float displayedRange = Math.Abs(displayedEnd - displayedBegin);
            Rectangle drawingRectangle = new Rectangle(0, 0, locatedRectangle.Width, locatedRectangle.Height);
            // The mapping is refreshed first so the ticks match the current range and strip
            // height.
            UpdateMappingData();
            Region originalClip = gf.Clip;
            Matrix originalTransformMatrix = gf.Transform;
            // Drawing uses strip-local coordinates. The clip extends one pixel beyond the top,
            // bottom and right, so ticks at the very ends are not cut off.
            gf.Transform = translateMatrix;
            gf.Clip = new Region(new RectangleF(drawingRectangle.Left, drawingRectangle.Top - 1, drawingRectangle.Width + 1, drawingRectangle.Height + 2));

            int rulerLeft, rulerLeftZoom, charPixel, txtHeightRegion;
            // A left axis has its ruler on the right edge with ticks pointing left, a right axis
            // on the left edge with ticks pointing right. The value labels stand next to the
            // ruler, the title in the half that holds the zoom buttons and the scroll bar.
            rulerLeftZoom = drawingRectangle.Width / 2 * 2 / 10;
            txtHeightRegion = drawingRectangle.Width / 2 * 8 / 10;
            if (AxisLocatedLeft) { rulerLeft = drawingRectangle.Width - 1; charPixel = drawingRectangle.Width / 2; }
            else { rulerLeft = 0; charPixel = rulerLeftZoom + 1; }
            // A band of at least 2 pixels gives the font search below a size it can reach.
            if (txtHeightRegion < 2) txtHeightRegion = 2;

            SizeF recordSize;
            // The search starts at 72 pixels and stops at the first size whose "0" measures less
            // than the band height; at size 1 it stops without measuring. With a band of 24, every
            // size from 72 down is tried until one fits.
            int sizeF = 72;
            Font txtDrawer = null;
            // The font steps down until a line fits the label band; each font that does not fit
            // is freed here, not left to the finalizer thread.
            while (true) { txtDrawer = new Font(GraphicRelateds.arialFontFamily, sizeF, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(136))); if (sizeF == 1) break; recordSize = gf.MeasureString("0", txtDrawer); if (recordSize.Height < txtHeightRegion) break; txtDrawer.Dispose(); sizeF--; }
            // The same colour draws the labels, the ticks, the ruler and the title.
            SolidBrush txtBrush = new SolidBrush(AxisColor);
            Pen rulerPen = new Pen(AxisColor, 1);

            // maxCtrl scales values so that whole numbers fall on tick positions, as on the time
            // axis: a range of 250 ticks every 100, a range of 0.05 every 0.01.
            float maxCtrl = 1;
            // The integer division finds the first power of ten above the range. For 250: 250/10
            // is 25, 250/100 is 2 and 250/1000 is 0 at p=3, so maxCtrl is 1/100. Below 1 the loop
            // finds the first power whose product passes 1: for 0.05, 0.5 and then 5 at p=2, so
            // maxCtrl is 100. A range of exactly 1 takes the second branch and gives 10, so ticks
            // fall every 0.1.
            if (displayedRange > 1) { double p = 1; while (true) { if (((long)displayedRange) / ((long)Math.Pow(10, p)) == 0) { maxCtrl = (float)1 / (float)Math.Pow(10, p - 1); break; } p = p + 1; } }
            else if (displayedRange > 0) { double p = 1; while (true) { if (displayedRange * Math.Pow(10, p) > 1) { maxCtrl = (float)Math.Pow(10, p); break; } p = p + 1; } }
            // The scaled ends are truncated: begin 37 with maxCtrl 0.01 gives 0, so the loop
            // starts below the range and the range test below drops the ticks that fall outside.
            long currentValue = (long)(displayedBegin * maxCtrl), maxNumber = (long)(displayedEnd * maxCtrl);

            // Collects the spaced rectangles of the labels already drawn, for the overlap test.
            Region txtRegion = new Region(); txtRegion.MakeEmpty();
            int scaleCount = 0; float scaleFactorX = 0;
            // The first pass uses whole steps with scaleFactorX at 0; the divider and count then
            // drive the shifted passes.
            bool scaleFactorDividerUsed = false; int scaleFactorDivider = 1, scaleFactorDividerCount = 0;
            string currentText = "";
            // Whole steps first, then steps shifted by tenths to fill gaps; overlapping labels are
            // skipped; at most about 60 labels.
            while (displayedRange > 0)
            {
                // The loop runs one step beyond each end, so a tick lost to truncation at either
                // end is still tried.
                for (long i = currentValue - 1; i <= maxNumber + 1; i++)
                {
                    // The candidate value in data units: the step index plus the current
                    // fractional shift, scaled back by maxCtrl.
                    float iD = (float)((float)i + scaleFactorX) / (float)maxCtrl;
                    if (iD < displayedBegin || iD > displayedEnd)
                        continue;
                    float testValue = GetMappedDisplayedValue(iD);
                    float roundingValue = iD;
                    int digitsRoundUp = 3;
                    // Rounds to 3 decimals, or to 5, 7 and so on up to 13 digits when fewer would
                    // give zero: 0.00042 rounds to 0 at 3 digits and stays 0.00042 at 5. A value
                    // of exactly 0 skips the loop.
                    while (iD != 0 && digitsRoundUp < 15) { roundingValue = (float)Math.Round(iD, digitsRoundUp); if (roundingValue != 0) { break; } digitsRoundUp = digitsRoundUp + 2; }
                    string showingText = roundingValue.ToString();
                    recordSize = gf.MeasureString(showingText, txtDrawer);
                    // Labels are vertical, so the measured width runs along y; they are kept
                    // inside the axis height.
                    float top = testValue - recordSize.Width / 2;
                    if (top + recordSize.Width > drawingRectangle.Height) top = drawingRectangle.Height - recordSize.Width;
                    if (top < 0) top = 0;
                    // The rectangle is as wide as the text is high, because DrawVerticalString
                    // turns the text a quarter turn.
                    RectangleF txtRectangle = new RectangleF(charPixel, top, recordSize.Height, recordSize.Width);
                    // A label keeps a gap of a quarter of its length to its neighbours.
                    RectangleF spacedRectangle = RectangleF.Inflate(txtRectangle, 0, recordSize.Width / 4);
                    Region sRgn1 = new Region(spacedRectangle);
                    // A non-empty intersection with the labels already drawn means the candidate
                    // would crowd a neighbour.
                    sRgn1.Intersect(txtRegion);
                    if (!sRgn1.IsEmpty(gf))
                        continue;
                    // currentText is the last label actually drawn in any pass. An equal text
                    // means rounding has mapped two different ticks to the same string.
                    if (showingText == currentText)
                    {
                        // Rounding can no longer tell ticks apart: back to the full range.
                        gf.Clip = originalClip; gf.Transform = originalTransformMatrix;
                        // With the default limits of ±10000000, the range becomes 0..1000. The
                        // clip and transform are restored before returning, and the setters notify
                        // the owner list.
                        DisplayedBegin = (minimum < -1000000) ? 0 : minimum;
                        DisplayedEnd = (maximum > 1000000) ? 1000 : maximum;
                        return false;
                    }
                    DrawVerticalString(gf, showingText, txtDrawer, txtBrush, txtRectangle);
                    txtRegion.Union(spacedRectangle);
                    scaleCount++;
                    currentText = showingText;
                    // A left axis draws its ticks leftward from the right edge; a right axis draws
                    // them rightward from x 0.
                    if (AxisLocatedLeft) gf.DrawLine(rulerPen, rulerLeft - rulerLeftZoom, testValue, rulerLeft, testValue);
                    else gf.DrawLine(rulerPen, rulerLeft, testValue, rulerLeft + rulerLeftZoom, testValue);
                }
                // The count is checked only after a whole pass, so one pass may draw more than 60
                // labels.
                if (scaleCount > 60) break;
                // After the whole-step pass the divider becomes 10. The next pass still uses a
                // shift of 0, and the passes after it shift by 0.1, 0.2 and so on up to 0.9 of a
                // step. The loop ends when the count reaches 10, before a shift of one whole step
                // would be drawn.
                if (!scaleFactorDividerUsed) { scaleFactorDivider = scaleFactorDivider * 10; scaleFactorDividerCount = 0; scaleFactorDividerUsed = true; }
                else { scaleFactorDividerCount++; scaleFactorX = (float)1 / (float)scaleFactorDivider * (float)scaleFactorDividerCount; if (scaleFactorDividerCount == scaleFactorDivider) break; }
            }
            // The ruler spans the full strip height at the ruler edge.
            gf.DrawLine(rulerPen, rulerLeft, 0, rulerLeft, drawingRectangle.Height);

            // The title runs vertically in the inner half of the strip, centred on its height. A
            // smaller title font replaces one that the loop made, which is freed; the label font is
            // kept.
            Font titleFont = txtDrawer;
            // The title starts at the label font size and steps down one pixel at a time until its
            // length fits the strip height or the size reaches 2.
            recordSize = gf.MeasureString(axisText, titleFont);
            while (recordSize.Width > drawingRectangle.Height && titleFont.Size > 2) { Font smallerFont = new Font(GraphicRelateds.arialFontFamily, titleFont.Size - 1, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(136))); if (titleFont != txtDrawer) titleFont.Dispose(); titleFont = smallerFont; recordSize = gf.MeasureString(axisText, titleFont); }
            // The title lies in the half away from the ruler. On a left axis it ends one pixel
            // before the middle; on a right axis it ends one pixel before the right edge.
            float titleLeft = AxisLocatedLeft ? drawingRectangle.Width / 2 - recordSize.Height - 1 : drawingRectangle.Width - recordSize.Height - 1;
            DrawVerticalString(gf, axisText, titleFont, txtBrush, new RectangleF(titleLeft, drawingRectangle.Height / 2 - recordSize.Width / 2, recordSize.Height, recordSize.Width));

            // The caller's clip and transform are restored so that later drawing on the same
            // Graphics is not shifted or clipped.
            gf.Clip = originalClip;
            gf.Transform = originalTransformMatrix;
            return true;
        }//of public bool DisplayAxis

        /// <summary>
        /// Text running downward from the rectangle's top right, as a vertical string format
        /// draws it, done by rotating the drawing so it looks the same on every GDI+.
        /// </summary>
        static void DrawVerticalString(Graphics gf, string text, Font font, Brush brush, RectangleF rectangle)
        {
            // Saving the state keeps the caller's transform. After moving to the top-right corner,
            // a 90-degree rotation turns the text's x direction downward and its height leftward,
            // so the text fills the rectangle from the right edge.
            GraphicsState state = gf.Save();
            gf.TranslateTransform(rectangle.Right, rectangle.Top);
            gf.RotateTransform(90);
            gf.DrawString(text, font, brush, 0, 0);
            gf.Restore(state);
        }//of static void DrawVerticalString

        public void Display_PositionTip(Point point)
        {
            // Without a slider box there is nowhere to show the value.
            if (pictureBox_Slider == null)
                return;
            // Any exception while positioning or drawing is swallowed, so the tip is simply left
            // as it stands.
            try
            {
                pictureBox_Slider.Visible = true;
                // The box is 50 pixels tall with its bottom at the pointer. It sits in the half of
                // the strip away from the ruler: the left half for a left axis and the right half
                // for a right axis.
                if (AxisLocatedLeft) { pictureBox_Slider.Location = new Point(locatedRectangle.Left + 1, point.Y - 50); }
                else { pictureBox_Slider.Location = new Point(locatedRectangle.Left + locatedRectangle.Width / 2 + 1, point.Y - 50); }
                pictureBox_Slider.Size = new Size(locatedRectangle.Width / 2 - 1, 50);
                // Refresh clears the box first. The drawing that follows uses CreateGraphics
                // directly, so it lasts only until the box is next repainted.
                pictureBox_Slider.Refresh();
                Rectangle drawingRectangle = new Rectangle(0, 0, pictureBox_Slider.ClientRectangle.Width - 1, pictureBox_Slider.ClientRectangle.Height - 1);
                Graphics gf = pictureBox_Slider.CreateGraphics();
                SolidBrush txtBrush = new SolidBrush(AxisColor);
                gf.DrawRectangle(new Pen(txtBrush, 1), drawingRectangle);
                // Rounded the same way as the axis labels.
                float pointedValue = GetPointedValue(point.Y - locatedRectangle.Top); float roundingValue = pointedValue; int digitsRoundUp = 3;
                while (pointedValue != 0 && digitsRoundUp < 15) { roundingValue = (float)Math.Round(pointedValue, digitsRoundUp); if (roundingValue != 0) { break; } digitsRoundUp = digitsRoundUp + 2; }
                DrawVerticalString(gf, roundingValue.ToString(), pictureBox_Slider_Font, txtBrush, drawingRectangle);
                gf.Dispose();
            }
            catch (Exception) { }
        }//of public void Display_PositionTip(Point point)

        public void Invisible_PositionTip()
        {
            if (pictureBox_Slider != null)
                pictureBox_Slider.Visible = false;
        }//of public void Invisible_PositionTip()

        /// <summary>
        /// Screen y grows downward: the bottom of the selection gives begin, the top gives end.
        /// </summary>
        public void UpdateDisplayedDataRange(Rectangle selectedRectangle)
        {
            // With the strip at y 0, height 200 and a range of 0..100, a selection from y 50 to y
            // 150 gives begin 25 and end 75.
            float begin = GetPointedValue(selectedRectangle.Bottom - locatedRectangle.Top);
            float end = GetPointedValue(selectedRectangle.Top - locatedRectangle.Top);
            DisplayedBegin = begin;
            DisplayedEnd = end;
            // The mapping is refreshed so that later conversions use the new range.
            UpdateMappingData();
        }//of public void UpdateDisplayedDataRange

        /// <summary>
        /// Below 1 keeps begin and shortens the range (0..100 with 0.5 gives 0..50); above 1 adds
        /// range*factor to end (0..100 with 2 gives 0..300).
        /// </summary>
        public void ExpandDisplayedDataRange(float factor)
        {
            float gap = (displayedEnd - displayedBegin) * factor;
            // A factor of exactly 1 leaves the range unchanged.
            if (factor < 1) DisplayedEnd = displayedBegin + gap;
            else if (factor > 1) DisplayedEnd = displayedEnd + gap;
            UpdateMappingData();
        }//of public void ExpandDisplayedDataRange(float factor)

        public void TranslateDisplayedDataRange(float displacement)
        {
            // Both ends move by the same amount, so the width of the range is kept.
            DisplayedBegin = displayedBegin + displacement;
            DisplayedEnd = displayedEnd + displacement;
            UpdateMappingData();
        }//of public void TranslateDisplayedDataRange(float displacement)

        /// <summary>
        /// Begin maps to the bottom of the strip and end to its top: height 200, 0..100 gives
        /// factor -2 and displacement 200.
        /// </summary>
        public void UpdateMappingData()
        {
            // An empty range uses a factor of 1, which keeps the mapping finite and lets
            // GetPointedValue divide.
            if (displayedEnd - displayedBegin != 0) mappingFactor = locatedRectangle.Height / (displayedBegin - displayedEnd);
            else mappingFactor = 1;
            mappingDisplace = locatedRectangle.Height - mappingFactor * displayedBegin;
        }//of public void UpdateMappingData()

        public float GetMappedDisplayedValue(float rawValue)
        {
            // For the example above, a value of 25 maps to -2*25+200 = 150.
            return mappingFactor * rawValue + mappingDisplace;
        }//of public float GetMappedDisplayedValue(float rawValue)

        public float GetPointedValue(float pointed_Y)
        {
            // The factor is zero only when the strip height is zero; the method then returns 0.
            if (mappingFactor != 0)
                return (pointed_Y - mappingDisplace) / mappingFactor;
            return 0;
        }//of public float GetPointedValue(float pointed_Y)

        public bool BackToPreviuosDisplayedDataRanges()
        {
            if (displayedBegin_RecentList == null)
                return false;
            // The top entries are the current range; they are dropped and the ones below applied.
            if (displayedBegin_RecentList.Count > 0) displayedBegin_RecentList.RemoveAt(displayedBegin_RecentList.Count - 1);
            if (displayedEnd_RecentList.Count > 0) displayedEnd_RecentList.RemoveAt(displayedEnd_RecentList.Count - 1);
            if (displayedBegin_RecentList.Count > 0) DisplayedBegin = displayedBegin_RecentList[displayedBegin_RecentList.Count - 1].FloatValue;
            if (displayedEnd_RecentList.Count > 0) DisplayedEnd = displayedEnd_RecentList[displayedEnd_RecentList.Count - 1].FloatValue;
            // With entries A, B and C, where C is current, one call applies B and leaves A and B.
            // When the pop empties the lists, the range is not changed and the method returns
            // false.
            return displayedBegin_RecentList.Count > 0 || displayedEnd_RecentList.Count > 0;
        }//of public bool BackToPreviuosDisplayedDataRanges()

        /// <summary>
        /// The bar holds the negated begin (a vertical bar grows downward); a range outside
        /// minimum..maximum is pulled back with its gap kept and false is returned.
        /// </summary>
        public bool SetData_vScrollBar()
        {
            // The gap is capped at the whole limit span.
            float displayedGap = displayedEnd - displayedBegin;
            if (displayedGap > maximum - minimum) displayedGap = maximum - minimum;
            // A begin outside the limits moves to the nearer limit, with end following at the same
            // gap. The bar is not updated, and the caller gets false.
            if (displayedBegin < minimum) { DisplayedBegin = minimum; DisplayedEnd = displayedBegin + displayedGap; return false; }
            if (displayedBegin > maximum) { DisplayedBegin = maximum; DisplayedEnd = displayedBegin + displayedGap; return false; }
            // The limits are negated: minimum 0 and maximum 1000 give a bar range of -1000..0, and
            // begin 200 sets the value to -200, so moving the thumb down lowers begin. This method
            // requires vScrollBar to exist.
            vScrollBar.Minimum = -(int)maximum;
            vScrollBar.Maximum = -(int)minimum;
            vScrollBar.Value = -(int)displayedBegin;
            // The small step is a tenth of the gap and the large step a third, each at least 1: a
            // gap of 90 gives 9 and 30.
            if ((int)(displayedGap / 10) > 1) vScrollBar.SmallChange = (int)(displayedGap / 10); else vScrollBar.SmallChange = 1;
            if ((int)(displayedGap / 3) > 1) vScrollBar.LargeChange = (int)(displayedGap / 3); else vScrollBar.LargeChange = 1;
            return true;
        }//of public bool SetData_vScrollBar()

        public void vScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // The gap is read before begin changes, so end keeps the same distance; begin is the
            // negated bar value.
            float gap = displayedEnd - displayedBegin;
            DisplayedBegin = -e.NewValue;
            DisplayedEnd = displayedBegin + gap;
            RefreshOwnerView();
        }//of public void vScrollBar_Scroll

        public void simpleButton_ZoomIn_Click(object sender, EventArgs e)
        {
            // Halves the range while keeping begin: 0..100 becomes 0..50.
            ExpandDisplayedDataRange(0.5f);
            RefreshOwnerView();
        }//of public void simpleButton_ZoomIn_Click

        public void simpleButton_ZoomOut_Click(object sender, EventArgs e)
        {
            // Adds two ranges on top: 0..100 becomes 0..300. Zooming that back in gives 0..150.
            ExpandDisplayedDataRange(2f);
            RefreshOwnerView();
        }//of public void simpleButton_ZoomOut_Click

        /// <summary>
        /// Draws the conditioned signal inside the plot area of the list, and for the own channel
        /// its peaks: accepted peaks filled, excluded ones with a dashed baseline only, selected
        /// ones hatched, each with its baseline ends and (when PeakDataDisplayed) a vertical label.
        /// </summary>
        public void DisplayCurve(Graphics gf, Rectangle clippedRectangle, DetectorData mainDetectorData, Rectangle primaryScreen_Bounds)
        {
            // The parent list supplies the time axis, the plot rectangle and the translate matrix.
            DisplayedCurveList mainDisplayedCurveList = (DisplayedCurveList)parent;
            // Without conditioned data nothing is drawn and the range history is left unchanged.
            DetectorData detectorData = Get_SourceDetectorData(mainDetectorData);
            if (detectorData == null || detectorData.detectorPointList_Conditioned == null)
                return;
            DisplayedTimeAxis timeAxis = mainDisplayedCurveList.displayedTimeAxis;
            // Both mappings are refreshed so the curve and its peaks match the current ranges and
            // sizes.
            UpdateMappingData();
            timeAxis.UpdateMappingData();

            Rectangle listRectangle = mainDisplayedCurveList.locatedRectangle;
            // Both rectangles are in picture-box coordinates, and only their overlap is drawn.
            Rectangle clip = Rectangle.Intersect(clippedRectangle, listRectangle);
            if (clip.Width <= 0 || clip.Height <= 0)
                return;
            Region originalClip = gf.Clip;
            Matrix originalTransformMatrix = gf.Transform;
            gf.Transform = mainDisplayedCurveList.translateMatrix;
            // The clip is made list-local because the transform shifts drawing to the list's
            // origin.
            gf.Clip = new Region(new Rectangle(clip.Left - listRectangle.Left, clip.Top - listRectangle.Top, clip.Width, clip.Height));

            // The time span reaches one pixel beyond the clip on each side, so segments that cross
            // the clip edges are included.
            float timeBegin = timeAxis.GetPointedValue(clip.Left - listRectangle.Left - 1);
            float timeEnd = timeAxis.GetPointedValue(clip.Right - listRectangle.Left + 1);
            DetectorPointList points = detectorData.detectorPointList_Conditioned;

            // The points of the clip's time span plus one on each side, with positions kept
            // within a range GDI+ can draw.
            System.Collections.Generic.List<PointF> line = new System.Collections.Generic.List<PointF>();
            for (int i = 0; i < points.Count; i++)
            {
                DetectorPoint detectorPoint = points[i];
                // A point is skipped only when the next one is also before timeBegin, so the last
                // point before the span is kept. The loop stops after the first point past
                // timeEnd, which relies on the points being ordered by time.
                if (detectorPoint.Time < timeBegin && i + 1 < points.Count && points[i + 1].Time < timeBegin) continue;
                line.Add(MapPoint(timeAxis, detectorPoint.Time, detectorPoint.Response));
                if (detectorPoint.Time > timeEnd) break;
            }
            Pen linePen = new Pen(AxisColor, CurveLineWidth);
            // DrawLines needs at least two points.
            if (line.Count > 1)
                gf.DrawLines(linePen, line.ToArray());

            // Peaks and remarks are drawn only when this curve shows the main detector data
            // itself, so compared curves, the GPC curve and other channels show only their signal.
            if (purpose == enum_Purposes.Generic && detectorData.peakList != null && detectorData == mainDetectorData)
                DisplayPeaks(gf, detectorData, timeAxis, listRectangle.Height, primaryScreen_Bounds);
            if (purpose == enum_Purposes.Generic && detectorData == mainDetectorData && mainDisplayedCurveList.RemarksDisplayed && detectorData.displayedObjectList != null)
                DisplayRemarks(gf, detectorData, timeAxis, primaryScreen_Bounds);

            gf.Clip = originalClip;
            gf.Transform = originalTransformMatrix;

            // Each paint keeps the current range as a begin/end pair (at most 5, no repeat of the
            // last), so BackToPreviuosDisplayedDataRanges can step back to the one before.
            if (displayedBegin_RecentList == null) { displayedBegin_RecentList = new IndexedFloatValueList(null); displayedEnd_RecentList = new IndexedFloatValueList(null); }
            // count is taken before the add, so adding a sixth entry drops the oldest and five
            // remain.
            int count = displayedBegin_RecentList.Count;
            if (count == 0 || displayedBegin_RecentList[count - 1].FloatValue != displayedBegin || displayedEnd_RecentList[count - 1].FloatValue != displayedEnd)
            {
                displayedBegin_RecentList.Add(new IndexedFloatValue(displayedBegin_RecentList, displayedBegin));
                displayedEnd_RecentList.Add(new IndexedFloatValue(displayedEnd_RecentList, displayedEnd));
                if (count + 1 > 5) { displayedBegin_RecentList.RemoveAt(0); displayedEnd_RecentList.RemoveAt(0); }
            }
        }//of public void DisplayCurve

        PointF MapPoint(DisplayedTimeAxis timeAxis, float time, float response)
        {
            float x = timeAxis.GetMappedDisplayedValue(time);
            float y = GetMappedDisplayedValue(response);
            // A point mapped to x 250000 is drawn at x 100000; y is clamped the same way.
            if (x > 100000) x = 100000; if (x < -100000) x = -100000;
            if (y > 100000) y = 100000; if (y < -100000) y = -100000;
            return new PointF(x, y);
        }//of PointF MapPoint

        /// <summary>
        /// Rebuilds a peak's paths (boundary between signal and baseline, the two baseline ends)
        /// in plot-area coordinates.
        /// </summary>
        void FillGraphPathOfPeak(Peak peak, DetectorPointList points, DisplayedTimeAxis timeAxis)
        {
            // The paths are recreated before the index check. An invalid index range returns with
            // the paths as CreateGraphicsPaths leaves them, and DisplayPeaks skips a boundary that
            // has no points.
            peak.CreateGraphicsPaths();
            if (peak.indexInMatrix_Begin < 0 || peak.indexInMatrix_End >= points.Count || peak.indexInMatrix_End <= peak.indexInMatrix_Begin)
                return;
            PointF baseBegin = MapPoint(timeAxis, points[peak.indexInMatrix_Begin].Time, peak.baseLineBeginResponse);
            PointF baseEnd = MapPoint(timeAxis, points[peak.indexInMatrix_End].Time, peak.baseLineEndResponse);
            // The outline holds the baseline start, every signal point from begin to end, and the
            // baseline end: begin 10 and end 20 give 13 points. AddPolygon closes the outline
            // along the baseline.
            PointF[] outline = new PointF[peak.indexInMatrix_End - peak.indexInMatrix_Begin + 3];
            outline[0] = baseBegin;
            for (int i = peak.indexInMatrix_Begin; i <= peak.indexInMatrix_End; i++)
                outline[i - peak.indexInMatrix_Begin + 1] = MapPoint(timeAxis, points[i].Time, points[i].Response);
            outline[outline.Length - 1] = baseEnd;
            peak.graphicsPath_Boundary.AddPolygon(outline);
            // Small circles mark both baseline ends; DisplayPeaks draws them for accepted peaks.
            int r = Peak.graphicsPath_BaselineEdgesRadious;
            peak.graphicsPath_BaselineLeft.AddEllipse(baseBegin.X - r, baseBegin.Y - r, 2 * r, 2 * r);
            peak.graphicsPath_BaselineRight.AddEllipse(baseEnd.X - r, baseEnd.Y - r, 2 * r, 2 * r);
        }//of void FillGraphPathOfPeak

        void DisplayPeaks(Graphics gf, DetectorData detectorData, DisplayedTimeAxis timeAxis, int allowedLength, Rectangle primaryScreen_Bounds)
        {
            DetectorPointList points = detectorData.detectorPointList_Conditioned;
            // WaitOne(0) only tests the event and never blocks. The event stays set until the
            // Reset after the loop, so every peak is rebuilt in this pass.
            bool rebuild = haveToFillGraphPathOfPeaks.WaitOne(0, false);
            Pen baseLinePen = new Pen(Color.Black, 1);
            Pen excludedPen = new Pen(Color.Gray, 1); excludedPen.DashStyle = DashStyle.Dash;
            for (int i = 0; i < detectorData.peakList.Count; i++)
            {
                Peak peak = detectorData.peakList[i];
                if (rebuild || peak.graphicsPath_Boundary == null)
                    FillGraphPathOfPeak(peak, points, timeAxis);
                if (peak.graphicsPath_Boundary.PointCount == 0)
                    continue;
                PointF[] outline = peak.graphicsPath_Boundary.PathPoints;
                // The first and last outline points are the baseline ends, as FillGraphPathOfPeak
                // builds them.
                PointF baseBegin = outline[0], baseEnd = outline[outline.Length - 1];
                // Filtered marks an accepted peak. It is filled with its own colour, or with the
                // axis colour at alpha 60.
                if (peak.function == Peak.enum_SupportedFunctions.Filtered)
                {
                    Color fill = peak.Colored ? peak.Color : Color.FromArgb(60, AxisColor);
                    gf.FillPath(new SolidBrush(fill), peak.graphicsPath_Boundary);
                    gf.DrawLine(baseLinePen, baseBegin, baseEnd);
                    gf.DrawPath(baseLinePen, peak.graphicsPath_BaselineLeft);
                    gf.DrawPath(baseLinePen, peak.graphicsPath_BaselineRight);
                }
                else
                    gf.DrawLine(excludedPen, baseBegin, baseEnd);
                if (peak.Selected)
                    gf.FillPath(new HatchBrush(HatchStyle.BackwardDiagonal, Color.Red, Color.Transparent), peak.graphicsPath_Boundary);
                // Set for every drawn peak, whether it is accepted or excluded.
                peak.graphicsPath_Boundary_Drawed = true;

                // A label is drawn only for an accepted peak whose apex index lies inside the
                // point list.
                if (!PeakDataDisplayed || peak.function != Peak.enum_SupportedFunctions.Filtered || peak.indexInMatrix_Max < 0 || peak.indexInMatrix_Max >= points.Count)
                    continue;
                // The label stands vertically above the apex, in the band the font helper fits.
                PointF apex = MapPoint(timeAxis, points[peak.indexInMatrix_Max].Time, points[peak.indexInMatrix_Max].Response);
                // The label ends 3 pixels above the apex. The helper may move both limits by ref
                // and returns the text in peakDataToDraw; an empty text skips the label.
                int bottomPosition = (int)apex.Y - 3;
                int startTop = bottomPosition - 10;
                string peakDataToDraw = "";
                Font font = GraphicRelateds.CalculateVerticalFontHeightFrom_PrimaryScreen_Bounds_And_AllowedLength(gf, peak, allowedLength, ref startTop, ref bottomPosition, primaryScreen_Bounds, this, ref peakDataToDraw);
                if (peakDataToDraw == "")
                    continue;
                SizeF size = gf.MeasureString(peakDataToDraw, font);
                // The label is centred on the apex and ends at bottomPosition. Its rectangle goes
                // into graphicsPath_PeakData, so a click on the label finds its peak.
                RectangleF labelRectangle = new RectangleF(apex.X - size.Height / 2, bottomPosition - size.Width, size.Height, size.Width);
                DrawVerticalString(gf, peakDataToDraw, font, new SolidBrush(AxisColor), labelRectangle);
                peak.graphicsPath_PeakData.AddRectangle(labelRectangle);
                peak.graphicsPath_PeakData_Drawed = true;
            }
            // The event is reset only after every peak has been rebuilt and drawn.
            haveToFillGraphPathOfPeaks.Reset();
        }//of void DisplayPeaks

        /// <summary>
        /// Draws the remarks and images of the detector data at their times and responses.
        /// </summary>
        void DisplayRemarks(Graphics gf, DetectorData detectorData, DisplayedTimeAxis timeAxis, Rectangle primaryScreen_Bounds)
        {
            for (int i = 0; i < detectorData.displayedObjectList.Count; i++)
            {
                DisplayedObject displayedObject = detectorData.displayedObjectList[i];
                // Higher responses map higher on screen, so the top-left corner takes time_Begin
                // with response_End and the bottom-right corner takes time_End with
                // response_Begin.
                PointF leftTop = MapPoint(timeAxis, displayedObject.time_Begin, displayedObject.response_End);
                PointF rightBottom = MapPoint(timeAxis, displayedObject.time_End, displayedObject.response_Begin);
                RectangleF rectangle = RectangleF.FromLTRB(leftTop.X, leftTop.Y, rightBottom.X, rightBottom.Y);
                // Only images and multi-line remarks are drawn; any other usage is skipped.
                if (displayedObject.usage == DisplayedObject.enum_Usage.Image)
                    GraphicRelateds.DisplayImage(displayedObject, rectangle, gf, primaryScreen_Bounds, Printings.enum_DisplaySurface.Screen);
                else if (displayedObject.usage == DisplayedObject.enum_Usage.MultiLineRemark)
                    displayedObject.DisplayMultiLineRemark(rectangle, gf, primaryScreen_Bounds, Printings.enum_DisplaySurface.Screen);
            }
        }//of void DisplayRemarks

        /// <summary>
        /// The peak of this curve's data under the point (picture-box coordinates), or null.
        /// </summary>
        Peak GetPointedPeak(DetectorData detectorData, Point point)
        {
            // Only this curve's own channel can be hit: IndexInList must equal the index of the
            // detector data.
            if (purpose != enum_Purposes.Generic || detectorData.peakList == null || IndexInList != detectorData.IndexInList)
                return null;
            DisplayedCurveList mainDisplayedCurveList = (DisplayedCurveList)parent;
            // The point is made list-local to match the paths, which were built under the list
            // transform.
            PointF local = new PointF(point.X - mainDisplayedCurveList.locatedRectangle.Left, point.Y - mainDisplayedCurveList.locatedRectangle.Top);
            for (int i = 0; i < detectorData.peakList.Count; i++)
            {
                Peak peak = detectorData.peakList[i];
                // A peak never painted has no path and cannot be hit.
                if (peak.graphicsPath_Boundary == null)
                    continue;
                RectangleF bounds = peak.graphicsPath_Boundary.GetBounds();
                // A flat peak is hard to hit: its band down to the baseline counts too.
                if (peak.graphicsPath_Boundary.IsVisible(local) || (local.X >= bounds.Left && local.X <= bounds.Right && local.Y >= bounds.Top - 3 && local.Y <= bounds.Bottom + 3))
                    return peak;
                // A click on a peak's label also counts as a hit on that peak.
                if (peak.graphicsPath_PeakData != null && peak.graphicsPath_PeakData.IsVisible(local))
                    return peak;
            }
            return null;
        }//of Peak GetPointedPeak

        /// <summary>
        /// Outlines the peak under the point; true when there is one.
        /// </summary>
        public bool CheckToDisplayPeak_DrawPath(Graphics gf, Rectangle clippedRectangle, DetectorData detectorData, Point point, SelectedObjectList selectedObjectList)
        {
            Peak peak = GetPointedPeak(detectorData, point);
            if (peak == null)
                return false;
            DisplayedCurveList mainDisplayedCurveList = (DisplayedCurveList)parent;
            Matrix originalTransformMatrix = gf.Transform;
            gf.Transform = mainDisplayedCurveList.translateMatrix;
            // The outline is drawn in red straight onto the given Graphics under the list
            // transform; the next full paint replaces it.
            gf.DrawPath(new Pen(Color.Red, 2), peak.graphicsPath_Boundary);
            gf.Transform = originalTransformMatrix;
            // The hovered peak is added unless the list already contains it.
            if (selectedObjectList != null && !selectedObjectList.Contains(peak))
                selectedObjectList.Add(new SelectedObject(selectedObjectList, peak, "Peak"));
            return true;
        }//of public bool CheckToDisplayPeak_DrawPath

        /// <summary>
        /// Selects the peak under the point (or toggles it), adding it to the list.
        /// </summary>
        public void CheckToSelectPointedObjects(Graphics gf, Rectangle clippedRectangle, DetectorData detectorData, Point point, SelectedObjectList selectedObjectList, bool toToggleSelection)
        {
            Peak peak = GetPointedPeak(detectorData, point);
            if (peak == null)
                return;
            // A toggle can turn a selected peak off; otherwise the peak is simply selected.
            if (toToggleSelection) peak.Selected = !peak.Selected;
            else peak.Selected = true;
            // Only a peak that ends up selected is added to the list.
            if (peak.Selected && !selectedObjectList.Contains(peak))
                selectedObjectList.Add(new SelectedObject(selectedObjectList, peak, "Peak"));
        }//of public void CheckToSelectPointedObjects

        /// <summary>
        /// Rebuilds the paths of one changed peak so its next paint shows the new shape.
        /// </summary>
        public void CheckToUpdatePeak(Graphics gf, Rectangle clippedRectangle, DetectorData detectorData, Peak peak, Rectangle primaryScreen_Bounds)
        {
            if (purpose != enum_Purposes.Generic || detectorData.peakList == null || !detectorData.peakList.Contains(peak))
                return;
            DisplayedCurveList mainDisplayedCurveList = (DisplayedCurveList)parent;
            // Both mappings are refreshed first, so the rebuilt path matches the current view.
            mainDisplayedCurveList.displayedTimeAxis.UpdateMappingData();
            UpdateMappingData();
            FillGraphPathOfPeak(peak, detectorData.detectorPointList_Conditioned, mainDisplayedCurveList.displayedTimeAxis);
        }//of public void CheckToUpdatePeak

        public int GetSelelectedPeakCount(DetectorData detectorData)
        {
            // Other channels and other purposes count zero, so the operations below do nothing for
            // them.
            if (purpose != enum_Purposes.Generic || detectorData.peakList == null || IndexInList != detectorData.IndexInList)
                return 0;
            int count = 0;
            for (int i = 0; i < detectorData.peakList.Count; i++)
                if (detectorData.peakList[i].Selected)
                    count++;
            return count;
        }//of public int GetSelelectedPeakCount

        /// <summary>
        /// Sets the function of the selected peaks of this curve's channel, logs each change and
        /// clears the selection.
        /// </summary>
        void SetFunctionOfSelectedPeaks(DetectorData detectorData, Peak.enum_SupportedFunctions function, DetectorData.enum_ModiLog_Type logType)
        {
            // With nothing selected, nothing is changed, logged or rebuilt.
            if (GetSelelectedPeakCount(detectorData) == 0)
                return;
            Sequence sequence = (Sequence)detectorData.Get_ParentObject("Sequence");
            Sample sample = (Sample)detectorData.Get_ParentObject("Sample");
            SampleRun sampleRun = (SampleRun)detectorData.Get_ParentObject("SampleRun");
            for (int i = 0; i < detectorData.peakList.Count; i++)
            {
                Peak peak = detectorData.peakList[i];
                if (!peak.Selected)
                    continue;
                // Every selected peak is deselected. Peaks that already have the target function
                // are not logged.
                peak.Selected = false;
                if (peak.function == function)
                    continue;
                peak.function = function;
                peak.OnRecordChanged();
                peak.MemberModified = true;
                // The log entry joins the sample name with the 1-based run, detector and peak
                // numbers, for example S1-2-1-5.
                if (sequence != null && sample != null && sampleRun != null)
                    sequence.AddModiLog(logType.ToString(), sample.Name + "-" + sampleRun.IndexInList_1_Based.ToString() + "-" + detectorData.IndexInList_1_Based.ToString() + "-" + peak.IndexInList_1_Based.ToString());
                // A peak linked to a standard component (-1 means none) makes the sample run
                // CheckToSet_AveragedReady.
                if (sample != null && peak.randomID_StdComponet != -1)
                    sample.CheckToSet_AveragedReady(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, null, peak, true);
            }
            // The percentages are recalculated once after all changes; the paths are rebuilt on
            // the next paint.
            detectorData.peakList.CalcPercentAreaAndPercentHeightOfFilteredPeaks();
            haveToFillGraphPathOfPeaks.Set();
        }//of void SetFunctionOfSelectedPeaks

        public void CheckToExcludeSelectedPeaks(Graphics gf, Rectangle clippedRectangle, DetectorData detectorData)
        {
            // Original marks a peak as excluded, which DisplayPeaks draws with a dashed baseline
            // only.
            SetFunctionOfSelectedPeaks(detectorData, Peak.enum_SupportedFunctions.Original, DetectorData.enum_ModiLog_Type.DetectorData_PeakExcluded);
        }//of public void CheckToExcludeSelectedPeaks

        public void CheckToAcceptSelectedPeaks(Graphics gf, Rectangle clippedRectangle, DetectorData detectorData)
        {
            SetFunctionOfSelectedPeaks(detectorData, Peak.enum_SupportedFunctions.Filtered, DetectorData.enum_ModiLog_Type.DetectorData_PeakAcceptted);
        }//of public void CheckToAcceptSelectedPeaks

        public void CheckToRemovePeaks(Graphics gf, Rectangle clippedRectangle, DetectorData detectorData)
        {
            if (GetSelelectedPeakCount(detectorData) == 0)
                return;
            // The selected peaks are removed by the detector data itself; the paths of the rest
            // are rebuilt on the next paint.
            detectorData.RemoveSelectedPeaks();
            haveToFillGraphPathOfPeaks.Set();
        }//of public void CheckToRemovePeaks

        /// <summary>
        /// Marks the start of a manual peak at the pointed time; false when the point is not on
        /// this curve's plot area.
        /// </summary>
        public bool CheckToAddNewPeak_StartPointMarked(Graphics gf, Rectangle clippedRectangle, DetectorData detectorData, Point point, SelectedObjectList selectedObjectList)
        {
            DisplayedCurveList mainDisplayedCurveList = (DisplayedCurveList)parent;
            // The point is in picture-box coordinates and must fall inside the list's plot
            // rectangle.
            if (purpose != enum_Purposes.Generic || IndexInList != detectorData.IndexInList || !mainDisplayedCurveList.locatedRectangle.Contains(point))
                return false;
            // Only the time is kept; the response at the mark is not used.
            newPeak_StartTime = mainDisplayedCurveList.displayedTimeAxis.GetPointedValue(point.X - mainDisplayedCurveList.locatedRectangle.Left);
            if (selectedObjectList != null)
                selectedObjectList.Add(new SelectedObject(selectedObjectList, this, "NewPeak_StartPoint"));
            return true;
        }//of public bool CheckToAddNewPeak_StartPointMarked

        /// <summary>
        /// Adds a manual peak from the marked start time to the pointed time: the baseline joins
        /// the signal at both ends, the peak is accepted and its data calculated. True when added.
        /// </summary>
        public bool CheckToAddNewPeak_EndPointMarked(Graphics gf, Rectangle clippedRectangle, DetectorData detectorData, Point point, SelectedObjectList selectedObjectList)
        {
            DisplayedCurveList mainDisplayedCurveList = (DisplayedCurveList)parent;
            // A start must already be marked.
            if (newPeak_StartTime < 0 || purpose != enum_Purposes.Generic || IndexInList != detectorData.IndexInList)
                return false;
            float endTime = mainDisplayedCurveList.displayedTimeAxis.GetPointedValue(point.X - mainDisplayedCurveList.locatedRectangle.Left);
            float beginTime = newPeak_StartTime;
            // The mark is cleared before the checks below, so a second click that adds nothing
            // needs a new start click.
            newPeak_StartTime = -1;
            // Either click order works, because the two times are swapped when needed.
            if (endTime < beginTime) { float t = endTime; endTime = beginTime; beginTime = t; }
            DetectorPointList points = detectorData.detectorPointList_Conditioned;
            int indexBegin = -1, indexEnd = -1;
            // indexBegin is the first point at or after the start and indexEnd the last at or
            // before the end: points at times 0, 1, 2 and so on with 1.5..4.2 give 2 and 4.
            for (int i = 0; i < points.Count; i++)
            {
                if (indexBegin == -1 && points[i].Time >= beginTime) indexBegin = i;
                if (points[i].Time <= endTime) indexEnd = i;
            }
            // At least three points are needed; 2..4 passes with a difference of 2.
            if (indexBegin == -1 || indexEnd - indexBegin < 2)
                return false;

            DetectorDataList detectorDataList = (DetectorDataList)detectorData.Get_ParentObject("DetectorDataList");
            // The peak list changes only while the list mutex is held. The insertion keeps the
            // peaks ordered by begin index.
            detectorDataList.tobeExclusivelyUsed.WaitOne();
            Peak peak = new Peak(detectorData.peakList);
            peak.indexInMatrix_Begin = indexBegin;
            peak.indexInMatrix_End = indexEnd;
            peak.baseLineBeginResponse = points[indexBegin].Response;
            peak.baseLineEndResponse = points[indexEnd].Response;
            int insertAt = 0;
            while (insertAt < detectorData.peakList.Count && detectorData.peakList[insertAt].indexInMatrix_Begin < indexBegin) insertAt++;
            detectorData.peakList.Insert(insertAt, peak);
            detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
            // The peak data are calculated outside the list mutex, since the calculation takes
            // the sequence's serialization mutex, which removal takes before the list mutex.
            StdComponet.enum_BaseLineType baseLineType = StdComponet.enum_BaseLineType.Baseline;
            peak.CalcBasicPeakData(points, false, ref baseLineType);
            peak.function = Peak.enum_SupportedFunctions.Filtered;
            peak.manualRecognized = true;
            detectorData.peakList.CalcPercentAreaAndPercentHeightOfFilteredPeaks();

            Sequence sequence = (Sequence)detectorData.Get_ParentObject("Sequence");
            Sample sample = (Sample)detectorData.Get_ParentObject("Sample");
            SampleRun sampleRun = (SampleRun)detectorData.Get_ParentObject("SampleRun");
            if (sequence != null && sample != null && sampleRun != null)
                sequence.AddModiLog(DetectorData.enum_ModiLog_Type.DetectorData_AddManualPeak.ToString(), sample.Name + "-" + sampleRun.IndexInList_1_Based.ToString() + "-" + detectorData.IndexInList_1_Based.ToString() + "-" + peak.IndexInList_Filtered_FromAll_1_Based.ToString());
            if (selectedObjectList != null)
                selectedObjectList.Clear();
            haveToFillGraphPathOfPeaks.Set();
            return true;
        }//of public bool CheckToAddNewPeak_EndPointMarked

        /// <summary>
        /// One click per end: the first marks the start, the second adds the peak.
        /// </summary>
        public bool CheckToAddNewPeakToPointedDetectorData(Graphics gf, Rectangle clippedRectangle, DetectorData detectorData, Point point, SelectedObjectList selectedObjectList)
        {
            // A start time of 0 or more means a start is marked.
            if (newPeak_StartTime >= 0)
                return CheckToAddNewPeak_EndPointMarked(gf, clippedRectangle, detectorData, point, selectedObjectList);
            CheckToAddNewPeak_StartPointMarked(gf, clippedRectangle, detectorData, point, selectedObjectList);
            // The first click always returns false, even when it marked a start.
            return false;
        }//of public bool CheckToAddNewPeakToPointedDetectorData

        /// <summary>
        /// Makes a standard component of each selected peak of this channel (named by its time),
        /// with the peak's time window, through the standards' dialog, and links the peak to it.
        /// lastAddedStdComponet is the dialog's "apply to all selected" template.
        /// </summary>
        public void AddToStandardComponentList(Graphics gf, Rectangle clippedRectangle, DetectorData detectorData, int selectedPeakCount, ref StdComponet lastAddedStdComponet, ref bool added_stdComponet_fixedTimeRange, ref System.Collections.ArrayList newAddedStdComponetList)
        {
            // Unlike the GPC variant, this loop starts even when no peak is selected.
            Sequence sequence = (Sequence)detectorData.Get_ParentObject("Sequence");
            for (int i = 0; i < detectorData.peakList.Count; i++)
            {
                Peak peak = detectorData.peakList[i];
                if (!peak.Selected)
                    continue;
                DetectorPointList points = detectorData.detectorPointList_Conditioned;
                // The component is named by the peak time rounded to 3 decimals, and its window is
                // the times of the peak's begin and end points.
                StdComponet stdComponet = sequence.standards.Add_StdComponet(peak.Time, Math.Round(peak.Time, 3).ToString(), points[peak.indexInMatrix_Begin].Time, points[peak.indexInMatrix_End].Time, selectedPeakCount, ref lastAddedStdComponet, ref added_stdComponet_fixedTimeRange);
                // A null result leaves the peak selected and unlinked.
                if (stdComponet == null)
                    continue;
                peak.randomID_StdComponet = stdComponet.randomID;
                peak.Selected = false;
                newAddedStdComponetList.Add(stdComponet);
            }
            haveToFillGraphPathOfPeaks.Set();
        }//of public void AddToStandardComponentList

        public StdComponet AddToGPCUnkownComponentList(Graphics gf, Rectangle clippedRectangle, DetectorData detectorData, int selectedPeakCount, ref StdComponet lastAddedStdComponet, ref bool added_stdComponet_fixedTimeRange)
        {
            if (GetSelelectedPeakCount(detectorData) == 0)
                return null;
            Sequence sequence = (Sequence)detectorData.Get_ParentObject("Sequence");
            StdComponet added = null;
            for (int i = 0; i < detectorData.peakList.Count; i++)
            {
                Peak peak = detectorData.peakList[i];
                if (!peak.Selected)
                    continue;
                DetectorPointList points = detectorData.detectorPointList_Conditioned;
                StdComponet stdComponet = sequence.standards.Add_StdComponet_GPCUnkown(peak.Time, Math.Round(peak.Time, 3).ToString(), points[peak.indexInMatrix_Begin].Time, points[peak.indexInMatrix_End].Time, selectedPeakCount, ref lastAddedStdComponet, ref added_stdComponet_fixedTimeRange);
                if (stdComponet == null)
                    continue;
                // Only the last component added is returned.
                added = stdComponet;
                peak.randomID_StdComponet_GPCUnkown = added.randomID;
                peak.Selected = false;
            }
            haveToFillGraphPathOfPeaks.Set();
            return added;
        }//of public StdComponet AddToGPCUnkownComponentList

        /// <summary>
        /// Adds a remark or image object to the detector data where it was placed (clippedRectangle,
        /// picture-box coordinates, kept as times and responses of this curve) and opens its dialog;
        /// an object whose dialog is closed without OK is not kept.
        /// </summary>
        public void AddDisplayedObject(Graphics gf, Rectangle clippedRectangle, DetectorData detectorData, DisplayedObject.enum_Usage usage)
        {
            if (purpose != enum_Purposes.Generic || IndexInList != detectorData.IndexInList || detectorData.displayedObjectList == null)
                return;
            DisplayedCurveList mainDisplayedCurveList = (DisplayedCurveList)parent;
            Rectangle listRectangle = mainDisplayedCurveList.locatedRectangle;
            DisplayedObject displayedObject = new DisplayedObject(detectorData.displayedObjectList, usage);
            // The placed rectangle becomes times along x and responses along y, with its bottom
            // giving response_Begin.
            displayedObject.time_Begin = mainDisplayedCurveList.displayedTimeAxis.GetPointedValue(clippedRectangle.Left - listRectangle.Left);
            displayedObject.time_End = mainDisplayedCurveList.displayedTimeAxis.GetPointedValue(clippedRectangle.Right - listRectangle.Left);
            displayedObject.response_Begin = GetPointedValue(clippedRectangle.Bottom - listRectangle.Top);
            displayedObject.response_End = GetPointedValue(clippedRectangle.Top - listRectangle.Top);
            // The object is added before its dialog opens and removed again on any result but OK.
            detectorData.displayedObjectList.Add(displayedObject);
            DisplayedObjectForm displayedObjectForm = new DisplayedObjectForm(displayedObject);
            // The dialog has no owner when no detector picture box is attached.
            if (displayedObjectForm.ShowDialog(pictureBox_DetectorCurve_Tag != null ? pictureBox_DetectorCurve_Tag.pictureBox_DetectorCurve : null) == DialogResult.OK)
                displayedObject.MemberModified = true;
            else
                detectorData.displayedObjectList.Remove(displayedObject);
            displayedObjectForm.Dispose();
        }//of public void AddDisplayedObject

        public bool IsEqual_DisplayedRange(DisplayedCurve displayedCurve, DisplayedCurveList.enum_Purposes_CopyFrom purposes_CopyFrom)
        {
            // Both ends are compared with exact float equality.
            return displayedBegin == displayedCurve.displayedBegin && displayedEnd == displayedCurve.displayedEnd;
        }//of public bool IsEqual_DisplayedRange

        /// <summary>
        /// The write order must match DeSerialize field for field.
        /// </summary>
        public override void Serialize(Stream stream, IFormatter formatter)
        {
            // The base fields come first, which DeSerialize reads in the same order.
            base.Serialize(stream, formatter);
            formatter.Serialize(stream, sourceObjectTypeName);
            formatter.Serialize(stream, sourceIndex);
            formatter.Serialize(stream, sourceRandomID);
            formatter.Serialize(stream, usage);
            formatter.Serialize(stream, purpose);
            formatter.Serialize(stream, curveDisplayed);
            formatter.Serialize(stream, axisDisplayed);
            formatter.Serialize(stream, peakDataDisplayed);
            formatter.Serialize(stream, peakNumberDisplayed);
            formatter.Serialize(stream, peakTimeDisplayed);
            formatter.Serialize(stream, peakNameDisplayed);
            formatter.Serialize(stream, peakAreaDisplayed);
            formatter.Serialize(stream, peakHeightDisplayed);
            formatter.Serialize(stream, peakConcentrationDisplayed);
            formatter.Serialize(stream, axisLocatedLeft);
            formatter.Serialize(stream, axisText);
            formatter.Serialize(stream, axisColor);
            formatter.Serialize(stream, curveLineWidth);
            // The range is always written, whether or not the reading list will apply it.
            formatter.Serialize(stream, displayedBegin);
            formatter.Serialize(stream, displayedEnd);
            // minimum is written before maximum, and DeSerialize reads them in that order.
            formatter.Serialize(stream, minimum);
            formatter.Serialize(stream, maximum);
        }//of public override void Serialize

        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            sourceObjectTypeName = (string)formatter.Deserialize(stream);
            sourceIndex = (int)formatter.Deserialize(stream);
            sourceRandomID = (int)formatter.Deserialize(stream);
            usage = (enum_Usages)formatter.Deserialize(stream);
            purpose = (enum_Purposes)formatter.Deserialize(stream);
            curveDisplayed = (bool)formatter.Deserialize(stream);
            axisDisplayed = (bool)formatter.Deserialize(stream);
            peakDataDisplayed = (bool)formatter.Deserialize(stream);
            peakNumberDisplayed = (bool)formatter.Deserialize(stream);
            peakTimeDisplayed = (bool)formatter.Deserialize(stream);
            peakNameDisplayed = (bool)formatter.Deserialize(stream);
            peakAreaDisplayed = (bool)formatter.Deserialize(stream);
            peakHeightDisplayed = (bool)formatter.Deserialize(stream);
            peakConcentrationDisplayed = (bool)formatter.Deserialize(stream);
            axisLocatedLeft = (bool)formatter.Deserialize(stream);
            axisText = (string)formatter.Deserialize(stream);
            axisColor = (Color)formatter.Deserialize(stream);
            curveLineWidth = (int)formatter.Deserialize(stream);
            // The range is always read to keep the stream order; it is applied only when the
            // list saves its displayed ranges.
            float begin = (float)formatter.Deserialize(stream);
            float end = (float)formatter.Deserialize(stream);
            // The parent must already be a DisplayedCurveList when this runs.
            DisplayedCurveList parentList = (DisplayedCurveList)parent;
            if (parentList.DisplayedRangeSaved)
            {
                displayedBegin = begin;
                displayedEnd = end;
            }
            minimum = (float)formatter.Deserialize(stream);
            maximum = (float)formatter.Deserialize(stream);
            // Reading clears the modified flag. The fields above are set directly, bypassing the
            // setters that notify and mark changes.
            MemberModified = false;
            return true;
        }//of public override bool DeSerialize

        public void CopyFrom(DisplayedCurve displayedCurve)
        {
            // Generic copies every setting, unchanged.
            CopyFrom(displayedCurve, DisplayedCurveList.enum_Purposes_CopyFrom.Generic);
        }//of public void CopyFrom(DisplayedCurve displayedCurve)

        /// <summary>
        /// InitialDisplayedRanges copies the range only; the plate thumbnail shows the curve and
        /// peak numbers and times without an axis; the other purposes copy everything.
        /// </summary>
        public void CopyFrom(DisplayedCurve displayedCurve, DisplayedCurveList.enum_Purposes_CopyFrom purposes_CopyFrom)
        {
            // The range and the limits are copied for every purpose, straight into the fields, so
            // no change is notified or marked.
            displayedBegin = displayedCurve.displayedBegin;
            displayedEnd = displayedCurve.displayedEnd;
            minimum = displayedCurve.minimum;
            maximum = displayedCurve.maximum;
            if (purposes_CopyFrom == DisplayedCurveList.enum_Purposes_CopyFrom.InitialDisplayedRanges)
                return;
            sourceObjectTypeName = displayedCurve.sourceObjectTypeName;
            sourceIndex = displayedCurve.sourceIndex;
            sourceRandomID = displayedCurve.sourceRandomID;
            usage = displayedCurve.usage;
            purpose = displayedCurve.purpose;
            curveDisplayed = displayedCurve.curveDisplayed;
            axisDisplayed = displayedCurve.axisDisplayed;
            peakDataDisplayed = displayedCurve.peakDataDisplayed;
            peakNumberDisplayed = displayedCurve.peakNumberDisplayed;
            peakTimeDisplayed = displayedCurve.peakTimeDisplayed;
            peakNameDisplayed = displayedCurve.peakNameDisplayed;
            peakAreaDisplayed = displayedCurve.peakAreaDisplayed;
            peakHeightDisplayed = displayedCurve.peakHeightDisplayed;
            peakConcentrationDisplayed = displayedCurve.peakConcentrationDisplayed;
            if (purposes_CopyFrom == DisplayedCurveList.enum_Purposes_CopyFrom.pictureBox_OpenedFormList_Plate_Paint
                || purposes_CopyFrom == DisplayedCurveList.enum_Purposes_CopyFrom.bitmap_Contained_Step)
            {
                axisDisplayed = false;
                peakDataDisplayed = true;
                peakNumberDisplayed = true;
                peakTimeDisplayed = true;
                peakNameDisplayed = false;
                peakAreaDisplayed = false;
                peakHeightDisplayed = false;
                peakConcentrationDisplayed = false;
            }
            // Axis side, title, colour and line width follow for every purpose except
            // InitialDisplayedRanges.
            axisLocatedLeft = displayedCurve.axisLocatedLeft;
            axisText = displayedCurve.axisText;
            axisColor = displayedCurve.axisColor;
            curveLineWidth = displayedCurve.curveLineWidth;
        }//of public void CopyFrom
    }//of public class DisplayedCurve : MBRObj
}//of namespace ChromManager
