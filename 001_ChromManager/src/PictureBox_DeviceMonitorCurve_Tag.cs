/*
 * Hosts the state and event handlers for one PictureBox that plots a detector's curves as data is
 * acquired, and lets the user pan, zoom and reset the view with the mouse. Acquisition calls
 * On_DaqUpdate, which invalidates only the newly acquired time strip or, when the time axis is
 * full, scrolls the axis and repaints everything. The mouse handlers change the displayed ranges
 * through GraphicRelateds, set haveToReArrangeLayOut and refresh, so the next paint lays out the
 * axes again. The inMouseProcessing event is set while the mouse is being handled so that
 * acquisition updates skip their redraw, and the list's tobeExclusivelyUsed mutex guards the
 * ranges shared with the acquisition side.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;


namespace ChromManager
{
    public class PictureBox_DeviceMonitorCurve_Tag
    {
        /// <summary>
        /// Mouse interaction states: Pointer is idle, AfterLButtomDown is a left press with no drag
        /// yet, SelectRect is a rubber-band drag, and MoveCursor is panning.
        /// </summary>
        public enum enum_MouseStatus { Pointer, AfterLButtomDown, SelectRect, MoveCursor };
        public object deviceCurve_UserControl = null;
        public PictureBox pictureBox_DeviceMonitorCurve = null;
        public Device device = null;
        public DetectorDataList detectorDataList = null;
        public DetectorData detectorData = null;
        /// <summary>
        /// Used as a flag rather than for waiting: it is set when layout must be recomputed and
        /// reset after the recompute. It starts set, so the first paint lays out the curve list.
        /// </summary>
        public ManualResetEvent haveToReArrangeLayOut = new ManualResetEvent(true);

        public enum_MouseStatus mouseStatus = enum_MouseStatus.Pointer;
        /// <summary>
        /// Cursor_Previous is restored when a pan ends on mouse-up or mouse-leave, and cursor_Move
        /// is shown while panning or wheel-scrolling.
        /// </summary>
        public Cursor cursor_Previous = null;
        public Cursor cursor_Move = null;
        /// <summary>
        /// Last pointer position seen while panning; each move's shift is measured from here.
        /// </summary>
        public Point point_PreviousMoveCursor = new Point();

        /// <summary>
        /// Anchor corner of the selection rectangle, taken at mouse-down.
        /// </summary>
        public Point mouseDownPoint = new Point();
        /// <summary>
        /// Rubber band currently on screen, kept so the same path can be drawn again in XOR mode to
        /// erase it.
        /// </summary>
        public System.Drawing.Drawing2D.GraphicsPath selectRectGraphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
        /// <summary>
        /// Set while a press or wheel step is being handled; On_DaqUpdate skips its redraw while
        /// this is set.
        /// </summary>
        public ManualResetEvent inMouseProcessing = new ManualResetEvent(false);


        /// <summary>
        /// Time of the previous mouse-up, used to treat two releases within 250 ms as a double
        /// click.
        /// </summary>
        public DateTime prevMouseUp_DateTime = DateTime.Now;

        /// <summary>
        /// Time of the last point drawn by On_DaqUpdate, used to clamp the start of the next strip.
        /// </summary>
        public float latest_endTime_detectorPoint = 0;
        public ManualResetEvent notProcessign_On_Paint = new ManualResetEvent(true);

        public PictureBox_DeviceMonitorCurve_Tag(PictureBox pictureBox_DeviceMonitorCurve)
        {
            this.pictureBox_DeviceMonitorCurve = pictureBox_DeviceMonitorCurve;
        }

        public void On_SizeChanged(object sender, EventArgs e)
        {
            haveToReArrangeLayOut.Set();
        }

        public void On_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            // First text box, 40 px tall, placed at the picture box's Left and Top.
            Rectangle rectangle = new Rectangle(this.pictureBox_DeviceMonitorCurve.Left, this.pictureBox_DeviceMonitorCurve.Top, this.pictureBox_DeviceMonitorCurve.Width, 40);

            Type device_Type = this.device.GetType();
            // The runtime class name is compared with the enum member's name, so only a device
            // class with that name gets the three-line banner.
            if (device_Type.Name == Device.enum_DeviceType.MP9401.ToString())
            {
                Font drawingFont = new System.Drawing.Font("Arial", 18);
                string drawingText;
                drawingText = "Wellcome to ChromManager Data Acquisition System !";
                // Each banner line is 30 px tall and starts 5 px below the previous line's Bottom,
                // so the lines sit at offsets 0, 35 and 70.
                rectangle = new Rectangle(rectangle.Left, rectangle.Top, rectangle.Width, 30);
                g.DrawString(drawingText, drawingFont, new SolidBrush(Color.Brown), rectangle);

                drawingFont = new System.Drawing.Font("Arial", 18);
                drawingText = "Sample Instruments Co.";
                rectangle = new Rectangle(rectangle.Left, rectangle.Bottom + 5, rectangle.Width, 30);
                g.DrawString(drawingText, drawingFont, new SolidBrush(Color.Blue), rectangle);

                drawingFont = new System.Drawing.Font("Arial", 18);
                drawingText = "http://www.instruments.example";
                rectangle = new Rectangle(rectangle.Left, rectangle.Bottom + 5, rectangle.Width, 30);
                g.DrawString(drawingText, drawingFont, new SolidBrush(Color.Blue), rectangle);
            }

            // The channels' curves with their axes follow, laid out again when flagged.
            if (haveToReArrangeLayOut.WaitOne(0, false))
            {
                GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(this, g, this.pictureBox_DeviceMonitorCurve.ClientRectangle, this.detectorData);
                haveToReArrangeLayOut.Reset();
            }
            GraphicRelateds.PaintObjects_DisplayedCurveList(this, g, e.ClipRectangle, this.detectorData);
        }

        /// <summary>
        /// Called for each acquisition step with the time range just acquired, or with -1 to mean
        /// "show the whole time axis". It returns without drawing if the control is being disposed,
        /// if a mouse action is in progress, or if the data mutex cannot be taken within 2 seconds.
        /// Every path that got the mutex releases it before returning.
        /// </summary>
        public void On_DaqUpdate(float beginTime_detectorPoint, float endTime_detectorPoint)
        {
            if (pictureBox_DeviceMonitorCurve.Disposing)
            {
                return;
            }
            if (inMouseProcessing.WaitOne(0, true))
            {
                return;
            }
            if (this.detectorDataList.tobeExclusivelyUsed.WaitOne(2000, true) == false)
            {
                return;
            }

            System.Drawing.Graphics g = pictureBox_DeviceMonitorCurve.CreateGraphics();
            pictureBox_DeviceMonitorCurve.Refresh();
            // If a strip starts after the last drawn end, it is pulled back so the strip joins the
            // previous one and no gap is left.
            if (beginTime_detectorPoint > latest_endTime_detectorPoint)
            {
                // Waveformの長さの途中で、分析開始を行った場合の対策
                beginTime_detectorPoint = latest_endTime_detectorPoint;
            }

            GraphicRelateds.Invisible_PositionTips(detectorData);

            if (haveToReArrangeLayOut.WaitOne(0, true))
            {
                GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(this, g, this.pictureBox_DeviceMonitorCurve.ClientRectangle, this.detectorData);
                haveToReArrangeLayOut.Reset();
            }

            Rectangle rectangle = pictureBox_DeviceMonitorCurve.ClientRectangle;

            if (beginTime_detectorPoint != -1 && endTime_detectorPoint != -1)
            {
                // Times are mapped to pixels on the axis and offset by the curve list's left edge.
                // For example, if the mapping gives 300 and 312 and that edge is 50, the strip
                // spans x 350 to 362.
                int left = (int)detectorData.displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(beginTime_detectorPoint) + this.detectorData.displayedCurveList.locatedRectangle.Left;
                int right = (int)detectorData.displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(endTime_detectorPoint) + this.detectorData.displayedCurveList.locatedRectangle.Left;
                // A strip narrower than one pixel has nothing new to draw, so the mutex is
                // released here before the early return.
                if (left == right)
                {
                    detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
                    return;
                }

                Rectangle timeAxisRectangle = detectorData.displayedCurveList.displayedTimeAxis.locatedRectangle;
                // When the new data runs past the axis's right edge, the view jumps forward to a
                // window 5.5 wide starting at the strip's start. For example, a begin of 10.0
                // shows 10.0 to 15.5, and the whole client area is repainted.
                if (right > timeAxisRectangle.Right)
                {
                    detectorData.displayedCurveList.displayedTimeAxis.displayedBegin = beginTime_detectorPoint;
                    detectorData.displayedCurveList.displayedTimeAxis.displayedEnd = beginTime_detectorPoint + 5.5F;

                    haveToReArrangeLayOut.Set();
                    pictureBox_DeviceMonitorCurve.Refresh();
                    rectangle = pictureBox_DeviceMonitorCurve.ClientRectangle;
                }
                else
                {
                    // Displayed
                    rectangle = new Rectangle(left, detectorData.displayedCurveList.locatedRectangle.Top, right - left, detectorData.displayedCurveList.locatedRectangle.Height);
                }
                // Recorded only for real ranges, not for the -1 case.
                latest_endTime_detectorPoint = endTime_detectorPoint;
            }
            else
            {
                pictureBox_DeviceMonitorCurve.Refresh();

                detectorData.displayedCurveList.displayedTimeAxis.displayedBegin = detectorData.displayedCurveList.displayedTimeAxis.minimum;
                detectorData.displayedCurveList.displayedTimeAxis.displayedEnd = detectorData.displayedCurveList.displayedTimeAxis.maximum;
                rectangle = pictureBox_DeviceMonitorCurve.ClientRectangle;
            }
            // Invalidate marks the region, and Update after the mutex is released makes the paint
            // happen now instead of on a later message.
            pictureBox_DeviceMonitorCurve.Invalidate(rectangle);

            this.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
            pictureBox_DeviceMonitorCurve.Update();
        }

        public void On_DeviceCurve_UserControl_Disposed()
        {
            GraphicRelateds.On_DetectorCurve_UserControl_Disposed(this, this.detectorData);
        }

        public void On_MouseEnter(object sender, EventArgs e)
        {
            pictureBox_DeviceMonitorCurve.Focus();
        }
        public void On_MouseLeave(object sender, EventArgs e)
        {
            GraphicRelateds.Invisible_PositionTips(detectorData);

            if (mouseStatus == enum_MouseStatus.MoveCursor)
            {
                Cursor.Current = this.cursor_Previous;

                mouseStatus = enum_MouseStatus.Pointer;
            }
        }

        public void On_DoubleClick(object sender, EventArgs e)
        {
            InitialDisplayedRanges_MonitorDefault(detectorData);
        }

        /// <summary>
        /// Resets the displayed ranges to the fixed defaults (0, 65, -200, 1250) while holding the
        /// data mutex, waiting as long as needed to get it. The loop walks the list from its last
        /// entry down to index 1 and sets each entry that is not the focused one. The focused
        /// entry, if not null, is then set on its own.
        /// </summary>
        public void InitialDisplayedRanges_MonitorDefault(DetectorData focused_DetectorData)
        {
            detectorDataList.tobeExclusivelyUsed.WaitOne();

            DetectorData detectorData = null;

            for (int cntr = this.detectorDataList.Count - 1; cntr > 0; cntr--)
            {
                detectorData = (DetectorData)this.detectorDataList[cntr];
                if (detectorData != focused_DetectorData)
                {
                    detectorData.SetDisplayedDataRanges(0, 65, -200, 1250);
                }
            }

            if (focused_DetectorData != null)
            {
                detectorData = (DetectorData)focused_DetectorData;
                detectorData.SetDisplayedDataRanges(0, 65, -200, 1250);
            }

            this.haveToReArrangeLayOut.Set();

            // The mutex is released before Refresh, which repaints synchronously with the new
            // ranges and the layout flagged just above.
            detectorDataList.tobeExclusivelyUsed.ReleaseMutex();

            this.pictureBox_DeviceMonitorCurve.Refresh();
        }

        /// <summary>
        /// Presses are ignored while panning. Otherwise inMouseProcessing is set, which stops
        /// acquisition redraws until the matching mouse-up, and any old rubber band is forgotten.
        /// </summary>
        public void On_MouseDown(object sender, MouseEventArgs e)
        {
            if (mouseStatus == enum_MouseStatus.MoveCursor)
            {
                return;
            }

            inMouseProcessing.Set();


            this.selectRectGraphicsPath.Reset();

            this.mouseDownPoint.X = e.X;
            this.mouseDownPoint.Y = e.Y;


            if (e.Button == MouseButtons.Left)
            {
                this.mouseStatus = enum_MouseStatus.AfterLButtomDown;
            }
        }

        public void On_MouseMove(object sender, MouseEventArgs e)
        {
            // Panning: the shift scales with the visible span, so 50 px of movement shifts the
            // view by one full span. For example, dragging 10 px right with a time span of 5.5
            // shifts time by 1.1.
            if (mouseStatus == enum_MouseStatus.MoveCursor)
            {
                GraphicRelateds.Invisible_PositionTips(detectorData);
                Cursor.Current = cursor_Move;


                float timeSpan = detectorData.displayedCurveList.displayedTimeAxis.displayedEnd - detectorData.displayedCurveList.displayedTimeAxis.displayedBegin;

                // The vertical scale comes from the first curve marked as displayed, or from entry
                // 0 if none is marked, so the list must not be empty.
                int i = -1;
                for (int cntr = 0; cntr < this.detectorData.displayedCurveList.Count; cntr++)
                {
                    if (this.detectorData.displayedCurveList[cntr].CurveDisplayed == true)
                    {
                        i = cntr;
                        break;
                    }
                }
                if (i == -1)
                {
                    i = 0;
                }
                DisplayedCurve displayed_Curve = detectorData.displayedCurveList[i];
                float dataRange = displayed_Curve.displayedEnd - displayed_Curve.displayedBegin;


                // The vertical shift is negated because screen Y grows downward while data values
                // grow upward.
                GraphicRelateds.TranslateDisplayedDataRanges(this, ((float)(e.X - point_PreviousMoveCursor.X)) / 50 * timeSpan,
                    -((float)(e.Y - point_PreviousMoveCursor.Y)) / 50 * dataRange);


                point_PreviousMoveCursor.X = e.X;
                point_PreviousMoveCursor.Y = e.Y;


                this.haveToReArrangeLayOut.Set(); // !!!!!Pictureboxサイズが拡大縮小したか？
                this.pictureBox_DeviceMonitorCurve.Refresh();
                return;
            }


            // マウスボタンを押したままの時

            if (e.Button == MouseButtons.Left)
            {
                Rectangle rectangle = GraphicRelateds.GetNormalizedRectangle(this.mouseDownPoint.X, this.mouseDownPoint.Y, e.X, e.Y);
                // Movement of 2 px or less is treated as jitter; anything larger turns a left
                // press into a rectangle selection.
                if (rectangle.Width > 2 || rectangle.Height > 2)
                {
                    System.Drawing.Graphics g = pictureBox_DeviceMonitorCurve.CreateGraphics();

                    if (this.mouseStatus == enum_MouseStatus.AfterLButtomDown)
                    {
                        this.mouseStatus = enum_MouseStatus.SelectRect;
                    }
                    if (this.mouseStatus == enum_MouseStatus.SelectRect)
                    {
                        // 枠外したすべてのグラフを消去（XOR）
                        MainForm.Win32_DrawGraphicsPath(g, this.selectRectGraphicsPath, true, "", "PS_SOLID", 1);
                        this.selectRectGraphicsPath.Reset();

                        rectangle = MainForm.GetNormalizedRectangle(this.mouseDownPoint.X, this.mouseDownPoint.Y, e.X, e.Y);
                        this.selectRectGraphicsPath.AddRectangle(rectangle);


                        // 枠内をグラフ表示
                        MainForm.Win32_DrawGraphicsPath(g, this.selectRectGraphicsPath, true, "", "PS_SOLID", 1);
                    }
                    g.Dispose();
                }

            }

            // The position tip follows the pointer whenever the mouse is not panning.
            GraphicRelateds.Display_PositionTips(detectorData, e.Location, false, true);
        }

        /// <summary>
        /// Each wheel step shifts the view vertically by Delta/1000 of the current data range. For
        /// example, a notch of 120 on a range of 1450 shifts it by 174. The time axis is unchanged.
        /// </summary>
        public void On_MouseWheel(object sender, MouseEventArgs e)
        {
            this.inMouseProcessing.Set();

            GraphicRelateds.Invisible_PositionTips(detectorData);
            Cursor.Current = cursor_Move;


            int i = -1;
            for (int cntr = 0; cntr < this.detectorData.displayedCurveList.Count; cntr++)
            {
                if (this.detectorData.displayedCurveList[cntr].CurveDisplayed == true)
                {
                    i = cntr;
                    break;
                }
            }
            if (i == -1)
            {
                i = 0;
            }
            DisplayedCurve displayed_Curve = detectorData.displayedCurveList[i];
            float dataRange = displayed_Curve.displayedEnd - displayed_Curve.displayedBegin;


            GraphicRelateds.TranslateDisplayedDataRanges(this, 0, ((float)e.Delta / 1000) * dataRange);


            this.haveToReArrangeLayOut.Set();
            this.pictureBox_DeviceMonitorCurve.Refresh();

            this.inMouseProcessing.Reset();
        }

        public void On_MouseUp(object sender, MouseEventArgs e)
        {

            if (mouseStatus == enum_MouseStatus.MoveCursor)
            {
                Cursor.Current = this.cursor_Previous;

                mouseStatus = enum_MouseStatus.Pointer;
            }

            // Double clicks are detected from the time between releases rather than from the
            // system setting: a left double release halves the vertical range through the 0.5
            // factor, and any other button uses 2.0.
            TimeSpan timeSpan = (DateTime.Now - this.prevMouseUp_DateTime);
            Boolean doubleClick = false;
            if (timeSpan.TotalMilliseconds < 250)
            {
                doubleClick = true;
            }

            if (doubleClick == true)
            {
                if (e.Button == MouseButtons.Left)
                {
                    GraphicRelateds.ExpandDisplayedDataRanges_Vertically(this, 0.5f);
                }
                else
                {
                    GraphicRelateds.ExpandDisplayedDataRanges_Vertically(this, 2.0f);
                }
                this.haveToReArrangeLayOut.Set();
                this.pictureBox_DeviceMonitorCurve.Refresh();
            }
            else
            {
                // A left press released without dragging is a plain click and just returns to
                // Pointer.
                if (mouseStatus == enum_MouseStatus.AfterLButtomDown)
                {
                    this.mouseStatus = enum_MouseStatus.Pointer;
                }
                else if (mouseStatus == enum_MouseStatus.SelectRect)
                {
                    System.Drawing.Graphics g = pictureBox_DeviceMonitorCurve.CreateGraphics();
                    // The XOR rubber band is erased before any zoom, so it does not remain on the
                    // repainted image.
                    MainForm.Win32_DrawGraphicsPath(g, this.selectRectGraphicsPath, true, "", "PS_SOLID", 1);
                    this.selectRectGraphicsPath.Reset();

                    Rectangle rectangle = MainForm.GetNormalizedRectangle(this.mouseDownPoint.X, this.mouseDownPoint.Y, e.X, e.Y);
                    // Only a selection wider and taller than 10 px zooms; a smaller drag just
                    // clears the rubber band.
                    if (rectangle.Width > 10 && rectangle.Height > 10)
                    {
                        GraphicRelateds.UpdateDisplayedDataRanges(this, rectangle);
                        this.haveToReArrangeLayOut.Set();
                        this.pictureBox_DeviceMonitorCurve.Refresh();
                    }

                    this.mouseStatus = enum_MouseStatus.Pointer;
                }
            }

            // Mouse handling is over, so acquisition updates may redraw again, and this release
            // becomes the reference for the next double-click test.
            inMouseProcessing.Reset();
            prevMouseUp_DateTime = DateTime.Now;
        }

    }
}
