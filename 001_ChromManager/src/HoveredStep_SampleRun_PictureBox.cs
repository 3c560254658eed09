/*
 * Shows a live, zoomable chart of the first detector's curves for one sample run and keeps it in
 * step with incoming acquisition data. IntialObject builds a private DisplayedCurveList from the
 * detector data and wires the events, and CheckToSubscribe_DaqUpdate_Delegate registers an
 * On_DaqUpdate object in the detector's update list. On_DaqUpdate then either invalidates only the
 * newly acquired time strip or scrolls the time window and asks for a full redraw. Painting, the
 * update methods and subscription take the same five mutexes in the same order and release them in
 * reverse, and haveToReArrangeLayOut decides whether the next paint lays out the whole chart or
 * redraws only the clip area.
 */
namespace ChromManager {
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using System.Drawing.Text;
    using System.Threading;
    public class HoveredStep_SampleRun_PictureBox : System.Windows.Forms.PictureBox {
        public delegate void Do_Refresh_Delegate();
        public delegate void Invalidate_Update_Delegate(float endTime_detectorPoint, Rectangle clippedRectangle);
        public delegate void On_DaqUpdate_Delegate(float beginTime_detectorPoint,  float endTime_detectorPoint);
        public delegate bool On_DaqUpdate_UpdateDisplayedDataRanges_Delegate();
        /// <summary>
        /// Context objects copied in by the owning user control before IntialObject runs; sampleRun
        /// and sequence_UserControl must be set first.
        /// </summary>
        public Sequence sequence = null;
        public StepList stepList = null;
        public SamplePlate samplePlate = null;
        public Sample sample = null;
        public SampleRun sampleRun = null;
        public GUI_TimeProgram gUI_TimeProgram = null;
        public DetectorData detectorData = null;
        public MainForm mainForm = null;
        public Sequence_Form sequence_Form = null;
        public Sequence_UserControl sequence_UserControl = null;
        public HoveredStep_SampleRun_UserControl hoveredStep_SampleRun_UserControl = null;
        /// <summary>
        /// Starts signalled, so the first paint performs a full layout. While set, Paint redraws
        /// the whole client area and then resets it, and On_DaqUpdate skips partial strip updates.
        /// </summary>
        public ManualResetEvent       haveToReArrangeLayOut      = new ManualResetEvent(true);
        public           On_DaqUpdate_Delegate          on_DaqUpdate_Delegate                = null;
        public           On_DaqUpdate_UpdateDisplayedDataRanges_Delegate   on_DaqUpdate_UpdateDisplayedDataRanges_Delegate   =null;
        public           Do_Refresh_Delegate           do_Do_Refresh_Delegate           =null;
        public           Invalidate_Update_Delegate    invalidate_Update_Delegate    =null;
        public          DisplayedCurveList           displayedCurveList     = null;
        /// <summary>
        /// Paint and the update handlers test this with a zero wait and return at once when it is
        /// not signalled.
        /// </summary>
        public ManualResetEvent       notAskedToBeDisposed       = new ManualResetEvent(true);
        /// <summary>
        /// Second mutex in the shared lock order, after the sample user control's usingDoLoad and
        /// before sequence.usingUserSerialization.
        /// </summary>
        public Mutex tobeExclusivelyUsed_PaintRelatedFunctions = new Mutex();
        /// <summary>
        /// Non-null exactly while this box is registered in the detector's on_DaqUpdateList; Paint
        /// and the update handlers do nothing while it is null.
        /// </summary>
        public On_DaqUpdate on_DaqUpdate = null;
        /// <summary>
        /// End time of the last strip handed to painting. On_DaqUpdate clamps the next strip's
        /// start to it so no span is skipped, and it goes back to 0 whenever the full range is
        /// reset.
        /// </summary>
        public float endTime_detectorPoint_Latest  = 0;
        public enum enum_MouseStatus { Pointer, AfterLButtomDown, SelectRect};
        public enum_MouseStatus mouseStatus                       = enum_MouseStatus.Pointer;
        public Point            mouseDownPoint                   = new Point();         

        /// <summary>
        /// Outline of the current drag selection, kept between mouse moves so the previous outline
        /// can be drawn again before it is replaced.
        /// </summary>
        public GraphicsPath    selectRectGraphicsPath      = new GraphicsPath();
        public HoveredStep_SampleRun_PictureBox() {  
        }
        /// <summary>
        /// Takes the parent Sample, the first GUI time program and its first detector data, builds
        /// the displayed curve list, and creates the delegates that cross-thread calls post through
        /// BeginInvoke.
        /// </summary>
        public void IntialObject() {
            sample = (Sample)sampleRun.Get_ParentObject("Sample");
            gUI_TimeProgram = sampleRun.runnableSectionList.Get_GUI_TimeProgram(0);
            detectorData = gUI_TimeProgram.detectorDataList[0];
            displayedCurveList = new DisplayedCurveList(this);
            Update_displayedCurveList();
            on_DaqUpdate_Delegate = new On_DaqUpdate_Delegate(On_DaqUpdate);
            on_DaqUpdate_UpdateDisplayedDataRanges_Delegate = new On_DaqUpdate_UpdateDisplayedDataRanges_Delegate(On_DaqUpdate_UpdateDisplayedDataRanges);
            do_Do_Refresh_Delegate = new Do_Refresh_Delegate(Do_Refresh);
            invalidate_Update_Delegate = new Invalidate_Update_Delegate(Invalidate_Update);
            this.SizeChanged += new System.EventHandler(HoveredStep_SampleRun_PictureBox_SizeChanged);
            this.DoubleClick += new System.EventHandler(this.HoveredStep_SampleRun_PictureBox_DoubleClick);
            this.MouseDown += new MouseEventHandler(this.HoveredStep_SampleRun_PictureBox_MouseDown);
            this.MouseMove += new MouseEventHandler(this.HoveredStep_SampleRun_PictureBox_MouseMove);
            this.MouseUp += new MouseEventHandler(this.HoveredStep_SampleRun_PictureBox_MouseUp);
        }
        /// <summary>
        /// Copies the detector's curve list into this box's own list and recomputes its time axis
        /// and value ranges, so any zoom is discarded. Every curve and axis is forced visible and
        /// points back to this box, and a full relayout is requested. The method always returns
        /// true.
        /// </summary>
        public bool Update_displayedCurveList() {
            displayedCurveList.CopyFrom(detectorData.displayedCurveList, DisplayedCurveList.enum_Purposes_CopyFrom.Update_displayedCurveList_pictureBox_HoveredStep);
            detectorData.InitialDisplayedRanges_displayedTimeAxis(displayedCurveList);
            detectorData.InitialDisplayedRanges(displayedCurveList);
            for(int m = 0; m < displayedCurveList.Count; m++) {
                displayedCurveList[m].CurveDisplayed = true;
                displayedCurveList[m].AxisDisplayed = true;
                displayedCurveList[m].pictureBox_HoveredStep_SampleRun_PictureBox = this;
            }
            displayedCurveList.TimeAxisDisplayed = true;
            haveToReArrangeLayOut.Set();
            return true;
        }
        public void HoveredStep_SampleRun_PictureBox_Paint(System.Object sender, System.Windows.Forms.PaintEventArgs e) {
            // Zero-wait probe of the detector list mutex: if another holder has it, this paint is
            // skipped instead of blocking the UI thread, and the mutex is released straight away
            // when it was obtained.
            if(!gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.WaitOne(0, true)) {
                return;
            }
            gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
            // A zero-width box has nothing to draw.
            if(this.ClientRectangle.Width == 0) {
                return;
            }
            sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne();
            // Not yet subscribed, or already unsubscribed, so there is nothing live to show.
            if(on_DaqUpdate == null) {
                sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return;
            }
            tobeExclusivelyUsed_PaintRelatedFunctions.WaitOne();
            if(!notAskedToBeDisposed.WaitOne(0, true)) {
                tobeExclusivelyUsed_PaintRelatedFunctions.ReleaseMutex();
                sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return;
            }
            sequence.usingUserSerialization.WaitOne();
            sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.WaitOne();
            // The detector list is awaited for at most 2000 ms. On timeout every mutex taken so
            // far is released in reverse order and the paint is dropped.
            if(!gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.WaitOne(2000, true)) {
                sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                sequence.usingUserSerialization.ReleaseMutex();
                tobeExclusivelyUsed_PaintRelatedFunctions.ReleaseMutex();
                sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return;
            }
            Rectangle   paintRectangle   = e.ClipRectangle;
            Graphics    graphics         = e.Graphics;
            try {
                Rectangle   clientRectangle  = this.ClientRectangle;
                // When a relayout is pending, the whole client rectangle is passed as the paint
                // area and the flag is cleared afterwards. Otherwise only the clip rectangle given
                // by the paint event is redrawn.
                if(haveToReArrangeLayOut.WaitOne(0, true)) {
                    detectorData.Draw_DisplayedCurveList(displayedCurveList, null, null, clientRectangle, graphics, clientRectangle, true, true, Screen.PrimaryScreen.Bounds);
                    haveToReArrangeLayOut.Reset();
                } else {
                    detectorData.Draw_DisplayedCurveList(displayedCurveList, null, null, clientRectangle, graphics, paintRectangle, false, true, Screen.PrimaryScreen.Bounds);
                }
            }
            catch {
                MessageBox.Show("exception checked");
            }
            gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
            sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
            sequence.usingUserSerialization.ReleaseMutex();
            tobeExclusivelyUsed_PaintRelatedFunctions.ReleaseMutex();
            sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
        }
        private void HoveredStep_SampleRun_PictureBox_SizeChanged(System.Object sender, System.EventArgs e) {
            // Setting the flag before the synchronous Refresh makes that repaint do a full layout
            // at the new size.
            haveToReArrangeLayOut.Set();
            this.Refresh();
        }
        /// <summary>
        /// Subscribes at most once: the null check runs under all five mutexes, so two callers
        /// cannot both add an entry. It uses its own lookups of the time program and detector data
        /// rather than the fields.
        /// </summary>
        public void CheckToSubscribe_DaqUpdate_Delegate() {
            sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne();
            tobeExclusivelyUsed_PaintRelatedFunctions.WaitOne();
            sequence.usingUserSerialization.WaitOne();
            sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.WaitOne();
            GUI_TimeProgram gUI_TimeProgram = sampleRun.runnableSectionList.Get_GUI_TimeProgram(0);
            DetectorData detectorData = gUI_TimeProgram.detectorDataList[0];
            gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.WaitOne();
            if(on_DaqUpdate != null) {
                gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
                sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                sequence.usingUserSerialization.ReleaseMutex();
                tobeExclusivelyUsed_PaintRelatedFunctions.ReleaseMutex();
                sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return;
            }
            on_DaqUpdate = new On_DaqUpdate(detectorData.on_DaqUpdateList, this, this);
            detectorData.on_DaqUpdateList.Add(on_DaqUpdate);
            gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
            sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
            sequence.usingUserSerialization.ReleaseMutex();
            tobeExclusivelyUsed_PaintRelatedFunctions.ReleaseMutex();
            sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
        }
        /// <summary>
        /// The unlocked null check returns early when nothing was subscribed. Otherwise the entry
        /// is removed and the field cleared under the same lock order.
        /// </summary>
        public void CheckToUnsubscribe_DaqUpdate_Delegate() {
            if(on_DaqUpdate == null) {
                return;
            }
            sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne();
            tobeExclusivelyUsed_PaintRelatedFunctions.WaitOne();
            sequence.usingUserSerialization.WaitOne();
            sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.WaitOne();
            GUI_TimeProgram gUI_TimeProgram = sampleRun.runnableSectionList.Get_GUI_TimeProgram(0);
            gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.WaitOne();
            DetectorData detectorData = gUI_TimeProgram.detectorDataList[0];
            detectorData.on_DaqUpdateList.Remove(on_DaqUpdate);
            this.on_DaqUpdate = null;
            gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
            sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
            sequence.usingUserSerialization.ReleaseMutex();
            tobeExclusivelyUsed_PaintRelatedFunctions.ReleaseMutex();
            sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
        }
        /// <summary>
        /// Called with the time span of newly acquired detector points; a value of -1 for either
        /// end resets the chart to the full time range.
        /// </summary>
        public void On_DaqUpdate(float beginTime_detectorPoint, float endTime_detectorPoint) {
            Rectangle   displayedRectangle   = displayedCurveList.displayedTimeAxis.locatedRectangle;
            // Both edges at 0 mean the time axis has not been laid out yet, so there is no pixel
            // position to map to.
            if(displayedRectangle.Left == 0 && displayedRectangle.Right== 0) {
                return;
            }
            sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne();
            if(on_DaqUpdate == null) {
                sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return;
            }
            tobeExclusivelyUsed_PaintRelatedFunctions.WaitOne();
            if(!notAskedToBeDisposed.WaitOne(0, true)) {
                tobeExclusivelyUsed_PaintRelatedFunctions.ReleaseMutex();
                sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return;
            }
            sequence.usingUserSerialization.WaitOne();
            sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.WaitOne();
            gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.WaitOne();
            // A full relayout is already pending, so this update is dropped and the next paint
            // draws everything.
            if(haveToReArrangeLayOut.WaitOne(0, true)) {
                gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
                sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                sequence.usingUserSerialization.ReleaseMutex();
                tobeExclusivelyUsed_PaintRelatedFunctions.ReleaseMutex();
                sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return;
            }
            // Pulls the strip back to the last drawn end. Example: latest 10, begin 12 and end 13
            // give a strip over 10 to 13.
            if(beginTime_detectorPoint > endTime_detectorPoint_Latest) {
                beginTime_detectorPoint   = endTime_detectorPoint_Latest;
            }            
            if(beginTime_detectorPoint != -1 && endTime_detectorPoint != -1) {
                // Times are mapped to x pixels on the time axis and shifted by the chart's left
                // edge.
                int clippedBegin       = (int) displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(beginTime_detectorPoint) + displayedCurveList.locatedRectangle.Left;
                int clippedEnd         = (int) displayedCurveList.displayedTimeAxis.GetMappedDisplayedValue(endTime_detectorPoint) + displayedCurveList.locatedRectangle.Left;
                // A strip narrower than one pixel is not drawn, and the latest end is left alone.
                // The begin clamp on the next call then widens that strip to cover this span.
                if(clippedBegin == clippedEnd || clippedBegin >clippedEnd) {
                    gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
                    sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                    sequence.usingUserSerialization.ReleaseMutex();
                    tobeExclusivelyUsed_PaintRelatedFunctions.ReleaseMutex();
                    sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                    return;
                }
                // The new data runs past the right edge, so the window is moved to start 2.5 time
                // units before begin (never below 0) and end 5 units after it. Example: begin 20
                // gives 17.5 to 25, and begin 1 gives 0 to 6.
                if(clippedEnd > displayedRectangle.Right) {
                    if(beginTime_detectorPoint - 2.5F < 0) {                             
                        displayedCurveList.displayedTimeAxis.displayedBegin  = 0;
                    } else {
                        displayedCurveList.displayedTimeAxis.displayedBegin  = beginTime_detectorPoint - 2.5F;
                    }                   
                    displayedCurveList.displayedTimeAxis.displayedEnd    = beginTime_detectorPoint + 2.5F * 2;
                    endTime_detectorPoint_Latest = endTime_detectorPoint;
                    haveToReArrangeLayOut.Set(); 
                    // The full repaint is posted rather than called, so it runs after this method
                    // has released the mutexes that Paint needs.
                    this.BeginInvoke(do_Do_Refresh_Delegate); 
                    gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
                    sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                    sequence.usingUserSerialization.ReleaseMutex();
                    tobeExclusivelyUsed_PaintRelatedFunctions.ReleaseMutex();
                    sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                }else { 
                    Rectangle clippedRectangle  = new Rectangle(clippedBegin, displayedCurveList.locatedRectangle.Top, clippedEnd - clippedBegin, displayedCurveList.locatedRectangle.Height);
                    // Only the new strip's full-height column is invalidated.
                    this.Invalidate(clippedRectangle);
                    endTime_detectorPoint_Latest = endTime_detectorPoint;
                    gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
                    sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                    sequence.usingUserSerialization.ReleaseMutex();
                    tobeExclusivelyUsed_PaintRelatedFunctions.ReleaseMutex();
                    sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                    // Update paints the invalidated strip synchronously, so it comes after all
                    // releases so that Paint can take the same mutexes.
                    this.Update();                    
                }
            }else {
                // The -1 case: show the axis from minimum to maximum and restart strip tracking
                // from 0.
                haveToReArrangeLayOut.Set();
                displayedCurveList.displayedTimeAxis.displayedBegin = displayedCurveList.displayedTimeAxis.minimum;
                displayedCurveList.displayedTimeAxis.displayedEnd   = displayedCurveList.displayedTimeAxis.maximum;
                endTime_detectorPoint_Latest = 0;
                this.BeginInvoke(do_Do_Refresh_Delegate);
                gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
                sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
                sequence.usingUserSerialization.ReleaseMutex();
                tobeExclusivelyUsed_PaintRelatedFunctions.ReleaseMutex();
                sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
            }
        }
        /// <summary>
        /// Rebuilds the displayed ranges from the detector data under the shared lock order and
        /// posts a full repaint. Returns false when the box is unsubscribed or not signalled by
        /// notAskedToBeDisposed.
        /// </summary>
        public bool On_DaqUpdate_UpdateDisplayedDataRanges() {
            sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.WaitOne();
            if(on_DaqUpdate == null) {
                sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return false;
            }
            tobeExclusivelyUsed_PaintRelatedFunctions.WaitOne();
            if(!notAskedToBeDisposed.WaitOne(0, true)) {
                tobeExclusivelyUsed_PaintRelatedFunctions.ReleaseMutex();
                sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
                return false;
            }
            sequence.usingUserSerialization.WaitOne();
            sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.WaitOne();
            gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.WaitOne();
            Update_displayedCurveList();
            endTime_detectorPoint_Latest = 0;
            this.BeginInvoke(do_Do_Refresh_Delegate);
            gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
            sequence_UserControl.pictureBox_SamplePlate_Tag.toUse_CheckToSetHoverStep.ReleaseMutex();
            sequence.usingUserSerialization.ReleaseMutex();
            tobeExclusivelyUsed_PaintRelatedFunctions.ReleaseMutex();
            sequence_UserControl.hoveredStep_Sample_UserControl.usingDoLoad.ReleaseMutex();
            return true;
        }
        /// <summary>
        /// Records the latest end, then invalidates the strip and paints it at once.
        /// </summary>
        private void Invalidate_Update(float endTime_detectorPoint, Rectangle clippedRectangle) {
            endTime_detectorPoint_Latest = endTime_detectorPoint;
            this.Invalidate(clippedRectangle);
            this.Update();
        }     
        /// <summary>
        /// Target of the BeginInvoke calls above, so that Refresh runs on the control's thread.
        /// </summary>
        private void Do_Refresh() {
            this.Refresh();
        }
        private void HoveredStep_SampleRun_PictureBox_DoubleClick(System.Object sender, System.EventArgs e) {
            // A double click discards any zoom and restores the initial ranges.
            this.On_DaqUpdate_UpdateDisplayedDataRanges();
        }
        public void barButtonItem_Open_PopupMenu_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            // Posts a request to sequence_Form to bring the form for this sample run to the front,
            // passing the run and true.
            Threadings.BeginInvoke(
                sequence.sequence_Form,
                sequence.sequence_Form.bringToFront_SampleRun_Form_Delegate,
                new object[2] {sampleRun,true}
            );
            
        }
        private void HoveredStep_SampleRun_PictureBox_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e) {
            // The left button records the drag anchor. The rectangle only counts as a selection
            // once MouseMove sees the drag grow.
            if(e.Button == MouseButtons.Left) {
                this.mouseDownPoint.X   = e.X;
                this.mouseDownPoint.Y   = e.Y;
                mouseStatus             = enum_MouseStatus.AfterLButtomDown;
            }else if(e.Button == MouseButtons.Right) {
                // The right button builds a one-item menu whose text comes from
                // mainForm.phraseList. Errors while building or showing the menu are caught and
                // ignored, and the menu opens 10 pixels up and left of the cursor.
                DevExpress.XtraBars.PopupMenu   popupMenu   = new DevExpress.XtraBars.PopupMenu(hoveredStep_SampleRun_UserControl.barManager1);
                try{
                    DevExpress.XtraBars.BarButtonItem   barButtonItem_Open   = new DevExpress.XtraBars.BarButtonItem(hoveredStep_SampleRun_UserControl.barManager1, mainForm.phraseList["Open"]);
                    barButtonItem_Open.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Open_PopupMenu_ItemClick);
                    popupMenu.AddItem(barButtonItem_Open);
                }catch(Exception ex){
                    ex.GetType();
                }
                try{
                    popupMenu.ShowPopup(this.PointToScreen(new Point(e.X-10, e.Y-10)));
                }catch(Exception exc) {
                    exc.GetType();
                }
            }
        }
        private void HoveredStep_SampleRun_PictureBox_MouseMove(System.Object sender, System.Windows.Forms.MouseEventArgs e) {
            if(e.Button == MouseButtons.Left) {
                Rectangle   normalized   = GraphicRelateds.GetNormalizedRectangle(mouseDownPoint.X, mouseDownPoint.Y, e.X, e.Y);
                // A drag that stays within 2 pixels in both directions is still treated as a
                // click.
                if(normalized.Width > 2 || normalized.Height > 2) {
                    if(mouseStatus == enum_MouseStatus.AfterLButtomDown) {
                        mouseStatus   = enum_MouseStatus.SelectRect;
                    }
                    if(mouseStatus == enum_MouseStatus.SelectRect) {
                        Graphics   graphics   = this.CreateGraphics();  
                        // The previous outline is drawn again with the same call before the path
                        // is reset and the new rectangle drawn.
                        MainForm.Win32_DrawGraphicsPath(graphics, selectRectGraphicsPath, true, "", "PS_SOLID", 1);
                        selectRectGraphicsPath.Reset();
                        normalized              = MainForm.GetNormalizedRectangle(mouseDownPoint.X, mouseDownPoint.Y, e.X, e.Y);
                        selectRectGraphicsPath.AddRectangle(normalized);
                        MainForm.Win32_DrawGraphicsPath(graphics, selectRectGraphicsPath, true, "", "PS_SOLID", 1);
                    }
                }
            }
        }   
        private void HoveredStep_SampleRun_PictureBox_MouseUp(System.Object sender, System.Windows.Forms.MouseEventArgs e) {
            if(mouseStatus == enum_MouseStatus.SelectRect) {
                Graphics   graphics   = this.CreateGraphics();
                // The last outline is drawn once more with the same call used while dragging,
                // before the path is cleared.
                MainForm.Win32_DrawGraphicsPath(graphics, selectRectGraphicsPath, true, "", "PS_SOLID", 1);                    
                selectRectGraphicsPath.Reset();
                Rectangle   normalized   = MainForm.GetNormalizedRectangle(mouseDownPoint.X, mouseDownPoint.Y, e.X, e.Y);
                // Selections of 10 pixels or less in either direction are ignored. The zoom is
                // applied only when the detector list mutex is free at once, and Refresh comes
                // after its release so that Paint can take it.
                if(normalized.Width > 10 && normalized.Height > 10) {
                    if(gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.WaitOne(0, true)) {
                        GraphicRelateds.UpdateDisplayedDataRanges(detectorData, displayedCurveList, normalized);
                        haveToReArrangeLayOut.Set();
                        gUI_TimeProgram.detectorDataList.tobeExclusivelyUsed.ReleaseMutex();
                        this.Refresh();
                    }
                }
            }
            // Every button release, including a right click or a plain click, returns to pointer
            // mode.
            mouseStatus = enum_MouseStatus.Pointer;
        }
    }
}
