/*
 * Lays out the printed pages as a grid on the picture box and handles the start of mouse drags on
 * them. CalculateMaxLineIndex turns the paper size into screen pixels from the DPI and the zoom,
 * fits as many pages per line as the width allows, and sets the form's two scroll bars.
 * Calculate_vScrollBar_PrintModule_Value reuses pagesPerLine, printedPageDispSize and
 * slit_PrintPage from that call, so it needs CalculateMaxLineIndex to have run first. On_MouseDown
 * records the press point and sets a mouse status that selects a curve range, moves a peak table
 * column, or moves or sizes an object. The two rubber-band methods then draw outlines from the
 * state it set.
 */
namespace ChromManager
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public partial class PictureBox_PrintModule : PictureBox
    {
        public PictureBox_PrintModule()
        {
            // Binds hidePopup_Delegate to HidePopup once, for the lifetime of the box.
            hidePopup_Delegate = new HidePopup_Delegate(HidePopup);
        }

        #region CalculateMaxLineIndex
        // Page size on screen from the paper size and zooming factor, pages per line from the box's width,
        // and the scroll bars' ranges from the number of lines
        public void CalculateMaxLineIndex()
        {
            // Values are in hundredths of an inch, so dividing the DPI by 100 below gives pixels
            // per unit.
            Size paperSize = PrintedPage.GetPaperSize(printModuleList.genericPageSettings.pageSettings);   // 1/100 inch
            float dpi;
            using (Graphics graphics = this.CreateGraphics())
            {
                dpi = graphics.DpiX;
            }
            // Example: at 96 dpi and a zoom of 50, the factor is 0.96 × 0.5 = 0.48, so an 850 ×
            // 1100 paper is shown as 408 × 528 pixels. The Max(1) keeps a page at least one pixel
            // wide and high at very small zooms.
            float factor = dpi / 100 * printModule.ZoomingFactor / 100;
            printedPageDispSize = new Size(Math.Max(1, (int)(paperSize.Width * factor)), Math.Max(1, (int)(paperSize.Height * factor)));
            // The gap in pixels between neighbouring pages, used both across and down.
            slit_PrintPage = 10;

            // n pages fit when n·w + (n−1)·s ≤ W, which is n ≤ (W+s)/(w+s). Example: a box width
            // of 1000, a page width of 408 and a gap of 10 give 1010 / 418 = 2 pages. The result
            // is at least 1 even when one page is wider than the box.
            pagesPerLine = Math.Max(1, (this.ClientSize.Width + slit_PrintPage) / (printedPageDispSize.Width + slit_PrintPage));
            // Capped at the page count, so a few pages don't make the horizontal range wider than
            // they are. The floor of 1 keeps the divisor below nonzero when the list is empty.
            pagesPerLine = Math.Min(pagesPerLine, Math.Max(1, printedPageList.Count));
            // Ceiling division: 5 pages at 2 per line make 3 lines, and 0 pages make 0 lines.
            int lineCount = (printedPageList.Count + pagesPerLine - 1) / pagesPerLine;

            // Each line or column counts one gap. Example: 3 lines of 528 + 10 make a vertical
            // total of 1614.
            SetScrollBar(printModule_Form.vScrollBar_PrintModule, lineCount * (printedPageDispSize.Height + slit_PrintPage), this.ClientSize.Height);
            SetScrollBar(printModule_Form.hScrollBar_PrintModule, pagesPerLine * (printedPageDispSize.Width + slit_PrintPage), this.ClientSize.Width);
        }

        /// <summary>
        /// Maximum is the content extent and LargeChange the visible extent, so the highest Value a
        /// WinForms scroll bar reaches is Maximum − LargeChange + 1. Example: a total of 1614 and a
        /// visible 600 give a highest value of 1015 and a SmallChange of 60. A Value left above
        /// that after the content shrinks is pulled back.
        /// </summary>
        private static void SetScrollBar(ScrollBar scrollBar, int total, int visible)
        {
            // Floored at 1, so LargeChange and SmallChange stay positive when the client area has
            // zero height or width.
            visible = Math.Max(1, visible);
            scrollBar.Minimum = 0;
            scrollBar.Maximum = Math.Max(0, total);
            scrollBar.LargeChange = visible;
            scrollBar.SmallChange = Math.Max(1, visible / 10);
            int maxValue = Math.Max(0, scrollBar.Maximum - visible + 1);
            if (scrollBar.Value > maxValue)
            {
                scrollBar.Value = maxValue;
            }
        }
        #endregion

        #region Calculate_vScrollBar_PrintModule_Value
        // The vertical scroll value that brings the line of this page to the top
        public int Calculate_vScrollBar_PrintModule_Value(PrintedPage printedPage)
        {
            int value = (printedPage.IndexInList / pagesPerLine) * (printedPageDispSize.Height + slit_PrintPage);
            VScrollBar vScrollBar = printModule_Form.vScrollBar_PrintModule;
            int maxValue = Math.Max(0, vScrollBar.Maximum - vScrollBar.LargeChange + 1);
            return Math.Max(0, Math.Min(value, maxValue));
        }
        #endregion

        #region On_MouseDown
        public void On_MouseDown(Object sender, MouseEventArgs e)
        {
            // Returns at once when using_On_Paint is signaled, when the previous paint invalidated
            // the box again, or before the first paint after creation.
            if (using_On_Paint.WaitOne(0, true) || invalidatedFromPainting_Previous || !havePaintedAfterCreating)
            {
                return;
            }
            // Any press that gets past the check above first closes an open popup.
            HidePopup();

            Point point = new Point(e.X, e.Y);
            // The origin that MoveDisplayedObject measures its dX and dY from.
            point_MouseDown = point;

            // the page under the mouse is the current page of the Edit menu's commands
            printModule_Form.barButtonItem_NewDisplayedObject.Tag = CheckForHoveredPrintedPage(point);

            // The hovered object is refreshed only in Pointer status; in any other status the
            // object found earlier stays hovered.
            if (mouseStatus == enum_MouseStatus.Pointer)
            {
                CheckToChangeHoveredDisplayedObject(point);
            }
            // Presses outside every object end here, after the popup has been hidden and the page
            // has been stored.
            if (displayedObject_Hovered == null)
            {
                return;
            }

            // The right button opens the hovered object's menu instead of starting a drag.
            if (e.Button == MouseButtons.Right)
            {
                ShowPopupMenu_displayedObject(e);
                return;
            }
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            // Set for every left press that reaches this point, including a peak table press where
            // no column is hovered and the switch starts nothing.
            using_Mouse.Set();

            switch (displayedObject_Hovered.hoveredPortion)
            {
                case DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath:
                    // A curve object starts a selection rectangle. The drawn flag is cleared so
                    // the first MoveSelectingRectangle_DisplayedObject_graphicsPath call draws no
                    // previous rectangle.
                    if (displayedObject_Hovered.usage == DisplayedObject.enum_Usage.DisplayedCurveList_PrintedPage || displayedObject_Hovered.usage == DisplayedObject.enum_Usage.DisplayedCurveList_CaliCurve_PrintedPage)
                    {
                        // drag a rectangle to zoom into the curves
                        mouseStatus = enum_MouseStatus.SelectingDisplayedRanges_DisplayedObject_graphicsPath;
                        displayedObject_MoveSelectingRectangle = displayedObject_Hovered;
                        drawed_selectingRectangle_Prev_displayedObject_MoveSelectingRectangle = false;
                    }
                    else if (displayedObject_Hovered.usage == DisplayedObject.enum_Usage.DetectorPeak_PrintedPage || displayedObject_Hovered.usage == DisplayedObject.enum_Usage.DetectorPeak_SelectedSamples_PrintedPage || displayedObject_Hovered.usage == DisplayedObject.enum_Usage.SummaryReport_PrintedPage)
                    {
                        // move or size a column header of the peak table
                        DisplayedPeakPropertyList displayedPeakPropertyList = displayedObject_Hovered.displayedPeakPropertyList;
                        DisplayedPeakProperty displayedPeakProperty = displayedPeakPropertyList.displayedPeakProperty_Hovered;
                        // Only a hovered column starts a drag. Its left or right edge resizes it
                        // and anywhere else moves it, and that choice is kept in the list's own
                        // mouseStatus. The box takes the same status as a curve selection.
                        if (displayedPeakProperty != null)
                        {
                            displayedPeakPropertyList.point_MouseDown = point;
                            displayedPeakPropertyList.displayedPeakProperty_Moving = displayedPeakProperty;
                            displayedPeakPropertyList.drawed_locationRectangle_Prev_displayedPeakProperty_Moving = false;
                            if (displayedPeakProperty.hoveredPortion == DisplayedPeakProperty.enum_HoveredPortion.DisplayedPeakProperty_graphicsPath_Left)
                            {
                                displayedPeakPropertyList.mouseStatus = DisplayedPeakPropertyList.enum_MouseStatus.Move_DisplayedPeakProperty_graphicsPath_Left;
                            }
                            else if (displayedPeakProperty.hoveredPortion == DisplayedPeakProperty.enum_HoveredPortion.DisplayedPeakProperty_graphicsPath_Right)
                            {
                                displayedPeakPropertyList.mouseStatus = DisplayedPeakPropertyList.enum_MouseStatus.Move_DisplayedPeakProperty_graphicsPath_Right;
                            }
                            else
                            {
                                displayedPeakPropertyList.mouseStatus = DisplayedPeakPropertyList.enum_MouseStatus.Move_DisplayedPeakProperty_graphicsPath;
                            }
                            mouseStatus = enum_MouseStatus.SelectingDisplayedRanges_DisplayedObject_graphicsPath;
                        }
                    }
                    break;
                // Edges and corners all go through StartToMoveDisplayedObject. MoveDisplayedObject
                // sizes only for the four edge statuses, and the corner statuses fall to its
                // default branch, which shifts the whole rectangle.
                case DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_Left:
                    StartToMoveDisplayedObject(enum_MouseStatus.Move_DisplayedObject_graphicsPath_Left);
                    break;
                case DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_Top:
                    StartToMoveDisplayedObject(enum_MouseStatus.Move_DisplayedObject_graphicsPath_Top);
                    break;
                case DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_Right:
                    StartToMoveDisplayedObject(enum_MouseStatus.Move_DisplayedObject_graphicsPath_Right);
                    break;
                case DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_Bottom:
                    StartToMoveDisplayedObject(enum_MouseStatus.Move_DisplayedObject_graphicsPath_Bottom);
                    break;
                case DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_LeftTop:
                    StartToMoveDisplayedObject(enum_MouseStatus.Move_DisplayedObject_graphicsPath_LeftTop);
                    break;
                case DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_RightTop:
                    StartToMoveDisplayedObject(enum_MouseStatus.Move_DisplayedObject_graphicsPath_RightTop);
                    break;
                case DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_LeftBottom:
                    StartToMoveDisplayedObject(enum_MouseStatus.Move_DisplayedObject_graphicsPath_LeftBottom);
                    break;
                case DisplayedObject.enum_HoveredPortion.DisplayedObject_graphicsPath_RightBottom:
                    StartToMoveDisplayedObject(enum_MouseStatus.Move_DisplayedObject_graphicsPath_RightBottom);
                    break;
            }
        }

        /// <summary>
        /// Remembers the object being moved and its current rectangle. Clearing the drawn flag
        /// means the first MoveDisplayedObject call has no previous outline to draw.
        /// </summary>
        private void StartToMoveDisplayedObject(enum_MouseStatus status)
        {
            mouseStatus = status;
            displayedObject_Moving = displayedObject_Hovered;
            locationRectangle_Prev_displayedObject_Moving = displayedObject_Moving.locationRectangle;
            drawed_locationRectangle_Prev_displayedObject_Moving = false;
        }
        #endregion

        #region MoveSelectingRectangle_DisplayedObject_graphicsPath
        // Rubber band of the range being selected in a curve object
        public void MoveSelectingRectangle_DisplayedObject_graphicsPath(RectangleF selectingRectangle)
        {
            // Draws straight onto the box outside painting, and disposes the Graphics at the end.
            Graphics graphics = this.CreateGraphics();
            GraphicsPath graphicsPath = new GraphicsPath();
            // The previous rectangle is drawn a second time before the new one; the flag is false
            // right after a press, so no rectangle is drawn twice on the first move.
            if (drawed_selectingRectangle_Prev_displayedObject_MoveSelectingRectangle)
            {
                graphicsPath.AddRectangle(selectingRectangle_Prev_displayedObject_MoveSelectingRectangle);
                MainForm.Win32_DrawGraphicsPath(graphics, graphicsPath, true, "Black", "PS_SOLID", 1);
                graphicsPath.Reset();
            }
            graphicsPath.AddRectangle(selectingRectangle);
            MainForm.Win32_DrawGraphicsPath(graphics, graphicsPath, true, "Black", "PS_SOLID", 1);

            // Kept for the next call, which draws this rectangle once more before its own.
            selectingRectangle_Prev_displayedObject_MoveSelectingRectangle = selectingRectangle;
            drawed_selectingRectangle_Prev_displayedObject_MoveSelectingRectangle = true;
            graphics.Dispose();
        }
        #endregion

        #region MoveDisplayedObject
        // An edge sizes the object, a corner moves it; the outline follows the mouse and On_MouseUp keeps it
        public void MoveDisplayedObject(Point point)
        {
            if (displayedObject_Moving == null)
            {
                return;
            }
            // Each call starts again from the object's stored rectangle and the press point, not
            // from the last outline. Example: dragging the left edge of a 100–300 rectangle by −30
            // gives a left of 70, while dragging it by +250 gives Min(350, 296) = 296, which keeps
            // the width at 4.
            Rectangle original = displayedObject_Moving.locationRectangle;
            int dX = point.X - point_MouseDown.X;
            int dY = point.Y - point_MouseDown.Y;
            int left = original.Left, top = original.Top, right = original.Right, bottom = original.Bottom;
            const int minSize = 4;

            switch (mouseStatus)
            {
                case enum_MouseStatus.Move_DisplayedObject_graphicsPath_Left:
                    left = Math.Min(left + dX, right - minSize);
                    break;
                case enum_MouseStatus.Move_DisplayedObject_graphicsPath_Top:
                    top = Math.Min(top + dY, bottom - minSize);
                    break;
                case enum_MouseStatus.Move_DisplayedObject_graphicsPath_Right:
                    right = Math.Max(right + dX, left + minSize);
                    break;
                case enum_MouseStatus.Move_DisplayedObject_graphicsPath_Bottom:
                    bottom = Math.Max(bottom + dY, top + minSize);
                    break;
                default:
                    // This branch covers the four corner statuses and any other status, and it
                    // moves all four sides by the same delta.
                    left += dX; right += dX; top += dY; bottom += dY;
                    break;
            }
            RectangleF newRectangle = RectangleF.FromLTRB(left, top, right, bottom);
            // When the outline hasn't changed since the last draw, nothing is drawn, so an
            // unchanged rectangle doesn't get its previous-then-new pair again.
            if (drawed_locationRectangle_Prev_displayedObject_Moving && newRectangle == locationRectangle_Prev_displayedObject_Moving)
            {
                return;
            }

            Graphics graphics = this.CreateGraphics();
            GraphicsPath graphicsPath = new GraphicsPath();
            if (drawed_locationRectangle_Prev_displayedObject_Moving)
            {
                graphicsPath.AddRectangle(locationRectangle_Prev_displayedObject_Moving);
                MainForm.Win32_DrawGraphicsPath(graphics, graphicsPath, true, "Blue", "PS_SOLID", 1);
                graphicsPath.Reset();
            }
            graphicsPath.AddRectangle(newRectangle);
            MainForm.Win32_DrawGraphicsPath(graphics, graphicsPath, true, "Blue", "PS_SOLID", 1);

            // Becomes the previous outline for the next call; On_MouseUp takes it from here.
            locationRectangle_Prev_displayedObject_Moving = newRectangle;
            drawed_locationRectangle_Prev_displayedObject_Moving = true;
            graphics.Dispose();
        }
        #endregion
    }
}
